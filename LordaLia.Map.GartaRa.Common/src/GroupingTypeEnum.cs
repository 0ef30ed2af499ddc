/*
 * Three grouping modes, numbered 0 to 2; Pixel is the default.
 */
namespace LordaLia.Map.GartaRa.Common;

public enum GroupingTypeEnum
{
    Pixel = 0,
    ImgAndPixel = 1,
    Percent = 2,
}
