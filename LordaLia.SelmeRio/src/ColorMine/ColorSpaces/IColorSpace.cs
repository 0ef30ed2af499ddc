namespace ColorMine.ColorSpaces
{
	/// <summary>
	/// A colour in some colour space; every space can give its sRGB value.
	/// </summary>
	public interface IColorSpace
	{
		Rgb ToRgb();
	}
}
