/*
 * Pairs a caption with tooltip text; the parameterless constructor leaves both properties null.
 */
namespace LordaLia.Map.GartaRa.Common;

public class TooltipObj
{
    public TooltipObj()
    { }

    public TooltipObj(string caption, string tooltip)
    {
        Caption = caption;
        ToolTip = tooltip;
    }

    public string Caption { get; set; }

    public string ToolTip { get; set; }
}
