/*
 * Post types with power-of-two values, so each is a single bit; Auto is 0.
 */
namespace LordaLia.SelmeRio.Model
{
	public enum PostsTypeEnum
	{
		Auto = 0,
		PostInternal = 1,
		PostTaTa = 2,
		Post3Ta = 4,
		Post33 = 8
	}
}
