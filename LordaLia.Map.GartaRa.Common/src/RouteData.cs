/*
 * Mutable description of a route to draw: its caption, tooltip and colours, its start and end
 * stations, and lists of via, way and border stations.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LordaLia.Map.GartaRa.Common
{
    public class RouteData
    {
        public RouteData() { }

        public string Caption { get; set; }
        public string Tooltip { get; set; }
        public Color CaptionColor { get; set; }
        public Color RouteColor { get; set; }
        public string StnFrom { get; set; }
        public string StnTo { get; set; }
        /// <summary>
        /// The station lists start null, and nothing here creates them.
        /// </summary>
        public List<string> ViaStns { get; set; }
        public List<string> WayStns { get; set; }
        public List<string> BorderStns { get; set; }
    }
}
