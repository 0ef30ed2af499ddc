using GeoAPI.Geometries;

namespace LordaLia.Map.GartaRa
{
    /// <summary>
    /// A station of the map index: its ESR code, the layer that holds it, its position (longitude X,
    /// latitude Y, as in the shapes) once the layer is loaded, and the tooltip of the current highlight.
    /// </summary>
    internal class MStation
    {
        public MStation(string esr, string layerName)
        {
            Esr = esr;
            LayerName = layerName;
        }

        public string Esr { get; }

        public string LayerName { get; }

        public Coordinate Coordinate { get; set; }

        public string ToolTip { get; set; }
    }
}
