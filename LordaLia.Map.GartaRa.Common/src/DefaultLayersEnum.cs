/*
 * Default map layers, numbered 0 to 5 as int values.
 */
namespace LordaLia.Map.GartaRa.Common;

public enum DefaultLayersEnum : int
{
    Icons = 0,
    MapObjRootLayer = 1,
    MapObjComplexRootLayer = 2,
    MapObjSimpleRootLayer = 3,
    RouteLayer = 4,
    Highlight = 5,
}
