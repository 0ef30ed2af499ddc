/*
 * Builds the map view of one leg of a consignment route, or of the whole route, by copying its end
 * stations, via stations and trace into MapStation objects and finding where the trace changes
 * railway administration. Its color is taken lazily from MapColorManager and given back when
 * replaced, and changes to color or visibility are pushed to the map.
 */
using System.Collections.Generic;
using System.Drawing;
using LordaLia.SelmeRio.Model.RouteModel;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.Model;

namespace LordaLia.SelmeRio.View.Map
{
    internal class MapRoute
    {
        private readonly ITMSoftMap _map;
        private Color _frontColor;
        private bool _visible;
        private readonly RouteLight _route;

        private static List<MapStation> GetBorderCrossings(List<Trace<MapStation>> trace)
        {
            List<MapStation> bc = new List<MapStation>(30);
            if( trace == null || trace.Count <= 0)
                return bc;
            int currentId = trace[0].Station.Stn.RwAdminId;
            int i = 0;
            foreach (var t in trace)
            {
                // On each change of RwAdminId the last station of the old administration and the
                // first of the new one are added, except for ids 0 and 1; e.g. ids 5,5,7 give
                // trace[1] and trace[2], and ids 1,5 give only trace[1].
                if (currentId != t.Station.Stn.RwAdminId)
                {
                    if(currentId != 0 && currentId != 1)
                        bc.Add(trace[i-1].Station); // br
                    currentId = t.Station.Stn.RwAdminId;
                    if(currentId != 0 && currentId != 1)
                        bc.Add(t.Station); // bl
                }
                i++;
            }
            return bc;
        }

        private bool _takeColor = true;

        public List<Trace<MapStation>> RouteTrace { get; } = new List<Trace<MapStation>>();
        public List<MapStation> BorderCrossings { get; } = new List<MapStation>();

        protected MapRoute(ITMSoftMap map)
        {
            _map = map;
            StationFrom = new MapStation();
            StationTo = new MapStation();
            ViaStations = new List<MapStation>();
        }

        public MapRoute(RouteConsLight sourceRoute, RouteDirectionEnum direction, bool takeColor = true) : this(App.ViewMap.Map)
        {
            SourceConsRoute = sourceRoute;
            Direction = direction;
            _takeColor = takeColor;
            switch (direction)
            {
                case RouteDirectionEnum.Supply:
                    _route = sourceRoute.RouteSupply;
                    break;
                case RouteDirectionEnum.To:
                    _route = sourceRoute.RouteTo;
                    break;
                case RouteDirectionEnum.Back:
                    _route = sourceRoute.RouteBack;
                    break;
                // Any other direction shows the entire route and is recorded as Full.
                default:
                    _route = sourceRoute.GetEntireRoute();
                    Direction = RouteDirectionEnum.Full;
                    break;
            }

            StationFrom = new MapStation(_route.Header.StationFrom);
            StationTo = new MapStation(_route.Header.StationTo);

            foreach (StationExtLight s in _route.Header.ViaStations)
            {
                ViaStations.Add(new MapStation(s));
            }

            _route.RouteTrace.ForEach(p => 
            {
                RouteTrace.Add(new Trace<MapStation>(new MapStation(p.Station), p.Distance));
            });

            BorderCrossings = GetBorderCrossings(RouteTrace);
        }

        public RouteConsLight SourceConsRoute { get; }
        public RouteLight Route => _route;
        public RouteDirectionEnum Direction { get; }
        public MapStation StationFrom { get; }
        public MapStation StationTo { get; }
        public List<MapStation> ViaStations { get; }
        public string RouteMapKey { get; set; }
        public Color FrontColor
        {
            get
            {
                // The first read takes the first free pool color, or a random one if all are in
                // use, and keeps it; without takeColor the color becomes white.
                if (_frontColor.IsEmpty)
                {
                    if(_takeColor)
                        _frontColor = MapColorManager.TakeFreeColor();
                    else
                        _frontColor = Color.White;
                }
                return _frontColor;
            }

            set
            {
                if (_frontColor == value)
                    return;
                // Only a pool color taken by this route is returned; clearing _takeColor
                // afterwards means a color set from outside is never put back into the pool.
                if(_takeColor && !_frontColor.IsEmpty)
                    MapColorManager.ReturnColor(_frontColor);
                _takeColor = false;
                _frontColor = value;
                // The map is refreshed only once RouteMapKey has been set.
                if(!string.IsNullOrEmpty(RouteMapKey))
			        _map.RefreshRouteColor(this);
            }
        }

        public bool TakeColor
        {
            get { return _takeColor; }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }

            set
            {
                // Only real changes reach ShowHideRoute on the map.
                if (_visible == value)
                    return;
                _visible = value;
                _map.ShowHideRoute(this, value);
            }
        }
    }
}
