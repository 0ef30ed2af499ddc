/*
 * Delegate types for the map's events; each hands its handler the one station, object, object list
 * or route concerned.
 */
using System.Collections.Generic;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Map;

namespace LordaLia.SelmeRio.View.Map
{
    internal delegate void MapStationEventHandler(Station station);

    internal delegate void MapObjectEventHandler(MapObject mapObject);

    internal delegate void MapObjectsEventHandler(List<MapObject> mapObjects);

    internal delegate void MapRouteEventHandler(MapRoute mapRoute);
}
