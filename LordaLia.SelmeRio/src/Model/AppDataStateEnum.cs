/*
 * Four data states numbered 0 to 3 in order; Empty is the default.
 */
namespace LordaLia.SelmeRio.Model
{
	public enum AppDataStateEnum
	{
		Empty,
		Loading,
		Loaded,
		Error,
	}
}
