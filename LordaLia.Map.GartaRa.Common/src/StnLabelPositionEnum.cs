/*
 * Template comes first at 0, then the nine grid positions from TopLeft to BottomRight.
 */
namespace LordaLia.Map.GartaRa.Common;

public enum StnLabelPositionEnum
{
    Template,
    TopLeft,
    Top,
    TopRight,
    Left,
    Center,
    Right,
    BottomLeft,
    Bottom,
    BottomRight
}
