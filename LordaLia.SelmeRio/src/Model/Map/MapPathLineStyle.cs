/*
 * Eight line styles numbered 0 to 7, each plain style followed by its Style variant.
 */
namespace LordaLia.SelmeRio.Model.Map
{
	public enum MapPathLineStyle
	{
		Solid = 0,
		SolidStyle,
		Dash,
		DashStyle,
		Dot,
		DotStyle,
		Pipe,
		PipeStyle
	}
}
