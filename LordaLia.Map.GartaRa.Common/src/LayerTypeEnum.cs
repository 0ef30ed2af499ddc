/*
 * Unknown is -1, so a default value of this type is Vector, not Unknown.
 */
namespace LordaLia.Map.GartaRa.Common;

public enum LayerTypeEnum
{
    Unknown = -1,
    Vector = 0,
    Label = 1
}
