/*
 * Road record with placeholder names, ordered by RoadId.
 */
using System;

namespace LordaLia.SelmeRio.DataModel
{
    public class Road : IComparable<Road>
    {
        #region Public properties
        public int RoadId { get; set; }
        public string Name { get; set; } = "???";
        public string Abbreviation { get; set; } = "???";
        public RwAdmin RwAdmin { get; set; }
        #endregion

        #region Public methods
        public int CompareTo(Road other)
        {
            // Null sorts before any road.
            if (other == null) return 1;
            // The sign of the difference gives the order: RoadId 3 against 7 returns -4, so 3
            // sorts first.
            return RoadId - other.RoadId;
        }
        #endregion
    }
}
