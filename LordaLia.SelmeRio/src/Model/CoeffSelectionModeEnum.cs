/*
 * Two selection modes for coefficients; Multiple is 0 and therefore the default.
 */
namespace LordaLia.SelmeRio.Model
{
	public enum CoeffSelectionModeEnum
	{
		Multiple,
		Single,
	}
}
