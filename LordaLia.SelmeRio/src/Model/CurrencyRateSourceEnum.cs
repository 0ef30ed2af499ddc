/*
 * Three sources a currency rate can come from; User is 0, the default.
 */
namespace LordaLia.SelmeRio.Model
{
	public enum CurrencyRateSourceEnum
	{
		User,
		Bank,
		Tariff,
	}
}
