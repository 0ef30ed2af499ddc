/*
 * Pairs a junction style and code with a display color and a width ratio that stays between 1 and
 * 10; Clone copies all four values through the four-argument constructor.
 */
using System;
using System.Drawing;

namespace LordaLia.SelmeRio.View.Map
{
    public class JunctionStyleColor
    {
        private int _whidwRatio;
        public JunctionStyleColor(JunctionStyleEnum style, Int32 code, Color color)
        {
            _whidwRatio = 1;
            Style = style;
            Code = code;
            Color = color;
        }

        public JunctionStyleColor(JunctionStyleEnum style, Int32 code, Color color, Int32 whideRatio) : 
            this(style, code, color)
        {
            // The chained constructor has already set the ratio to 1, so a value such as 0 or 11
            // leaves it at 1.
            if(0 < whideRatio && whideRatio <= 10)
            {
                _whidwRatio = whideRatio;
            }
        }
        public JunctionStyleEnum Style { get; }
        public Int32 Code { get; }
        public Color Color { get; set; }
        public Int32 WhideRatio
        {
            get { return _whidwRatio; }
            set { _whidwRatio = 0 < value && value <= 10 ? value : 1; }
        }
        public JunctionStyleColor Clone()
        {
            return new JunctionStyleColor(Style, Code, Color, _whidwRatio);
        }
    }
}
