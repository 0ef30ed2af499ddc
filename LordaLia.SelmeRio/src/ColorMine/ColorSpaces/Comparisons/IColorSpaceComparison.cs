/*
 * Contract whose Compare method takes two IColorSpace values and returns a double.
 */
namespace ColorMine.ColorSpaces.Comparisons
{
	public interface IColorSpaceComparison
	{
		double Compare(IColorSpace a, IColorSpace b);
	}
}
