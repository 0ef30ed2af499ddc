/*
 * Three map-object layer kinds; Complex is 0 and thus the default.
 */
namespace LordaLia.Map.GartaRa.Common;

public enum MapObjectLayerTypesEnum
{
    Complex = 0,
    BackgroundComplex = 1,
    Simple = 2,
}
