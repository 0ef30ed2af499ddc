/*
 * Display row for one station of a route trace. It copies the station id, name, road abbreviation
 * and distance when constructed. Image is not set by any constructor and is left to the caller.
 */
using System.Drawing;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.RouteModel;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.View
{
    // ReSharper disable once InconsistentNaming
    class RouteTraceViewElement
    {
        #region Construction

        private RouteTraceViewElement()
        {
        }

        /// <summary>
        /// Takes the station and distance from the trace entry and passes them to the main
        /// constructor.
        /// </summary>
        public RouteTraceViewElement(Trace<StationExtLight> trace) : this(trace.Station, trace.Distance)
        {
        }

        public RouteTraceViewElement(StationExtLight station, int distance)
        {
            Station = station;
            StnId = station.Id;
            StnName = station.Name;

            // The road abbreviation is looked up once, here. "???" is shown when App.DsApp has no
            // road for station.RoadId.
            var road = App.DsApp.GetRoad(station.RoadId);
            RoadAdminShort = (road != null ? road.Abbreviation : "???");
            Distance = distance;
        }

        #endregion Construction


        #region Properties

        public StationExtLight Station { get; private set; }
        public Image Image { get; set; }
        public string StnId { get; private set; }
        public string StnName { get; private set; }
        public string RoadAdminShort { get; private set; }
        public int Distance { get; private set; }

        #endregion Properties
    }
}
