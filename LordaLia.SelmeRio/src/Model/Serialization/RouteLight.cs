/*
 * Serializable route result: a station trace with distances, segments per rail administration, a
 * header and total real and tariff lengths. The route counts as calculated once the trace has
 * entries. GetBorderCrossings derives border stations from the trace alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class RouteLight
    {
        [DataMember]
        public List<RouteTraceLight> RouteTrace { get; set; } = new List<RouteTraceLight>();

        [DataMember]
        public List<RouteSegmentLight> RwAdminsSegments { get; set; } = new List<RouteSegmentLight>();

        public RouteLight()
        {
        }

        /// <summary>
        /// The given header is passed to the RouteHeaderLight constructor rather than stored
        /// directly.
        /// </summary>
        public RouteLight(RouteHeaderLight header)
        {
            this.Header = new RouteHeaderLight(header);
        }

        [DataMember]
        public RouteHeaderLight Header { get; set; }
        [DataMember]
        public Int32 RouteLength { get; set; }
        [DataMember]
        public Int32 RouteTariffLength { get; set; }

        public bool IsCalculated()
        {
            return RouteTrace.Count > 0;
        }

        public override string ToString()
        {
            if (Header == null)
                return string.Empty;
            return Header.ToString();
        }

        /// <summary>
        /// Walks the trace and records a change whenever a station carries a nonzero administration
        /// id that differs from the current one. Stations with id 0 never start a change. On a
        /// change it adds the last station of the old administration and the first of the new,
        /// skipping either side whose id is 0 or 1. Example: ids 5,5,7,7 add the stations at
        /// positions 1 and 2. Index i-1 is never -1 because position 0 sets the starting id.
        /// </summary>
        public static List<StationExtLight> GetBorderCrossings(RouteLight route)
        {
            List<StationExtLight> result = new List<StationExtLight>(30);

            if (route == null || route.RouteTrace.Count <= 0)
                return result;

            int rwAdminId = route.RouteTrace[0].Station.RwAdminId;

            List<RouteTraceLight> tracesInRouteOrder = route.RouteTrace;
            for (int i = 0; i < tracesInRouteOrder.Count; i++)
            {
                if (rwAdminId != tracesInRouteOrder[i].Station.RwAdminId && tracesInRouteOrder[i].Station.RwAdminId != 0)
                {
                    if (rwAdminId != 0 && rwAdminId != 1)
                        result.Add(tracesInRouteOrder[i - 1].Station);

                    rwAdminId = tracesInRouteOrder[i].Station.RwAdminId;

                    if (rwAdminId != 0 && rwAdminId != 1)
                        result.Add(tracesInRouteOrder[i].Station);
                }
            }
            return result;
        }
    }
}
