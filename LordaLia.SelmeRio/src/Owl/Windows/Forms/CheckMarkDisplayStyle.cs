/*
 * Two ways to draw a check mark: CheckBox is 0 and RadioButton is 1.
 */
namespace Owl.Windows.Forms
{
	public enum CheckMarkDisplayStyle
	{
		CheckBox,
		RadioButton
	}
}
