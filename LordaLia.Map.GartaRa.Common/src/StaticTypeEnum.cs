/*
 * Kinds of map content, numbered 0 through 18 with no gaps, plus UnvisStn set far apart at 10000.
 */
namespace LordaLia.Map.GartaRa.Common;

public enum StaticTypeEnum
{
    /// <summary>
    /// Because Unknown is 0, a default value of this type reads as Unknown.
    /// </summary>
    Unknown = 0,
    Selected = 1,
    Highlight = 2,
    Station = 3,
    StationLabel = 4,
    RouteLabel = 5,
    RouteIcons = 6,
    Route = 7,
    MapIcons = 8,
    Grouping = 9,
    SimpleMapObjectLabel = 10,
    ComplexMapObjectLabel = 11,
    SimpleMapObject = 12,
    ComplexMapObject = 13,
    BackgroundComplexMapObject = 14,
    StationConnections = 15,
    CountryLabel = 16,
    Water = 17,
    Border = 18,
    UnvisStn = 10000,
}
