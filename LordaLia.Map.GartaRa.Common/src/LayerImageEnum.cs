/*
 * Here RouteEnd is 2 and RouteVia is 3, the reverse of their order elsewhere.
 */
namespace LordaLia.Map.GartaRa.Common;

public enum LayerImageEnum
{
    None = 0,
    RouteBegin = 1,
    RouteEnd = 2,
    RouteVia = 3,
    FoundStations = 4,
    FoundStationsMain = 5,
    Center = 6,
    Highlight = 7
}
