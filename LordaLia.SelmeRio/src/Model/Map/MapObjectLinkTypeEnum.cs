/*
 * Kinds of map object link; Empty is 0, so an unset value reads as Empty.
 */
namespace LordaLia.SelmeRio.Model.Map
{
	public enum MapObjectLinkTypeEnum
	{
		Empty,
		Relative,
		Absolute,
	}
}
