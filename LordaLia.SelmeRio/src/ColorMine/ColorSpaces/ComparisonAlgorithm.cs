/*
 * Delegate type for a function comparing two IColorSpace values into one double.
 */
namespace ColorMine.ColorSpaces
{
	public delegate double ComparisonAlgorithm(IColorSpace a, IColorSpace b);
}
