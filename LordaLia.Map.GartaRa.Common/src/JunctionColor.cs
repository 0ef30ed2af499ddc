/*
 * Pairs a junction kind and a numeric code with the colour and pen width scale used to draw it.
 */
using System.Drawing;
using System.Security.AccessControl;

namespace LordaLia.Map.GartaRa.Common
{
    public class JunctionColor
    {
        public JunctionColor(JunctionEnum junction, int code, Color color, float penWidthScale)
        {
            Junction = junction;
            Code = code;
            Color = color;
            PenWidthScale = penWidthScale;
        }

        public JunctionEnum Junction { get; set; }
        /// <summary>
        /// The -1 and Black initial values are always replaced by the only constructor.
        /// </summary>
        public int Code { get; set; } = -1;
        public Color Color { get; set; } = Color.Black;
        public float PenWidthScale { get; set; }
       
    }
}
