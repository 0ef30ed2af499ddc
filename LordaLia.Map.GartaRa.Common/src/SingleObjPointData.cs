/*
 * Links one point object, with its id, position, caption and tooltip, to the layer it belongs to.
 */
using System.Drawing;
using static LordaLia.Map.GartaRa.Common.TmLayers;

namespace LordaLia.Map.GartaRa.Common
{
    public class SingleObjPointData
    {
        public SingleObjPointData(ITmBaseLayer layer, string objId, PointF coord, string caption, string tooltip)
        {
            ObjId = objId;
            Layer = layer;
            Coord = coord;
            Caption = caption;
            Tooltip = tooltip;
        }

        private SingleObjPointData() { }

        /// <summary>
        /// ObjId is the only property with a setter, so the id can change after construction while
        /// the rest stays fixed.
        /// </summary>
        public string ObjId { get; set; }
        public ITmBaseLayer Layer { get; }
        public PointF Coord { get; }
        public string Caption { get; }
        public string Tooltip { get; }
    }
}
