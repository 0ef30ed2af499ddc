/*
 * Serializable trace point pairing a station with its cumulative distance. Combine appends one
 * trace onto another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class RouteTraceLight
    {
        [DataMember]
        public StationExtLight Station { get; set; } 

        [DataMember]
        public Int32 Distance { get; set; } 

        public override string ToString()
        {
            return String.Format("{0} \t{1}", this.Distance, this.Station);
        }

        /// <summary>
        /// Appends copies of the added points to total. When the junction station repeats, the
        /// copies are shifted so distances continue and the duplicate is dropped. Example: total
        /// ends at A with 120, added is A 0 and B 40, so only B is appended, at 160. Returns the
        /// final distance, or 0 for an empty total.
        /// </summary>
        public static int Combine(List<RouteTraceLight> total, List<RouteTraceLight> added)
        {
            if (added.Count > 0)
            {
                var rteAdded = added.Select(p => new RouteTraceLight() { Station = p.Station, Distance = p.Distance }).ToList();

                if (total.Count > 0 && total[total.Count - 1].Station.Id == rteAdded[0].Station.Id)
                {
                    int distOffset = total[total.Count - 1].Distance - rteAdded[0].Distance;
                    rteAdded.ForEach(p => { p.Distance += distOffset; });
                    rteAdded.RemoveAt(0);
                }
                total.AddRange(rteAdded);
            }

            if (total.Count > 0)
                return total[total.Count - 1].Distance;
            else
                return 0;
        }
    }
}
