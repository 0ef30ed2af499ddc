/*
 * Four formation plan kinds numbered 0 to 3; Shortest is 0 and the default.
 */
namespace LordaLia.SelmeRio.Model
{
	public enum FormationPlanEnum
	{
		Shortest,
		Wagon,
		LargeContainer,
		MiddleContainer,
	}
}
