/*
 * Contract with one method that returns the database password as a string.
 */
namespace LordaLia.SelmeRio.Data.DataRepository
{
	interface IDbCriptor
	{
		string GetDbPassword();
	}
}
