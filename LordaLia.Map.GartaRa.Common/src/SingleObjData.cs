/*
 * Describes one point object to place on the map: its id, style, position, caption and tooltip,
 * none of which can change after construction.
 */
using System.Drawing;

namespace LordaLia.Map.GartaRa.Common
{
    public class SingleObjData
    {
        public SingleObjData(string objId, StyleData styleData, PointF coord, string caption, string tooltip)
        {
            ObjId = objId;
            StyleData = styleData;
            Coord = coord;
            Caption = caption;
            Tooltip = tooltip;
        }

        /// <summary>
        /// The private constructor leaves every property at its default: null, or an empty point
        /// for Coord.
        /// </summary>
        private SingleObjData() { }

        public string ObjId { get; }
        public StyleData StyleData { get; }
        public PointF Coord { get; }
        public string Caption { get; }
        public string Tooltip { get; }
    }
}
