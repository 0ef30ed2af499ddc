/*
 * Route input states; None is 0 and the default, and RouteBegin to RouteEnd are 5 to 7.
 */
namespace LordaLia.Map.GartaRa.Common;

public enum InputRouteStateEnum
{
    None = 0,
    RouteBegin = 5,
    RouteVia = 6,
    RouteEnd = 7,
}
