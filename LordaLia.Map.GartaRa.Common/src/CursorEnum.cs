/*
 * Cursor kinds numbered 4 to 7; the route members share 5, 6 and 7 with InputRouteStateEnum.
 */
namespace LordaLia.Map.GartaRa.Common;

public enum CursorEnum
{
    Center = 4,
    RouteBegin = 5,
    RouteVia = 6,
    RouteEnd = 7,
}
