/*
 * Holds an sRGB colour; converting it to sRGB needs no work.
 */
namespace ColorMine.ColorSpaces
{
	/// <summary>
	/// sRGB colour, channels 0..255.
	/// </summary>
	public class Rgb : IColorSpace
	{
		public double R { get; set; }
		public double G { get; set; }
		public double B { get; set; }

		public Rgb ToRgb()
		{
			// Returns this same instance, so changing the result changes this colour.
			return this;
		}
	}
}
