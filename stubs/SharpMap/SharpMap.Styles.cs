// Stand-in for SharpMap.Styles (the styles the map projects set and read); not the library.
// Plain holders of pens, brushes, fonts, symbols and visibility ranges; Clone copies the pens and brushes.
using System;
using System.Drawing;
using SharpMap.Rendering.Symbolizer;

namespace SharpMap.Styles
{
    /// <summary>What MinVisible/MaxVisible are compared with: the map's Zoom, or its scale denominator.</summary>
    public enum VisibilityUnits
    {
        ZoomLevel,
        Scale
    }

    public interface IStyle
    {
        bool Enabled { get; set; }
        double MinVisible { get; set; }
        double MaxVisible { get; set; }
        VisibilityUnits VisibilityUnits { get; set; }
    }

    public class Style : IStyle
    {
        public bool Enabled { get; set; } = true;
        public double MinVisible { get; set; }
        public double MaxVisible { get; set; } = double.MaxValue;
        public VisibilityUnits VisibilityUnits { get; set; }
    }

    public class VectorStyle : Style, ICloneable
    {
        public Pen Line { get; set; } = new Pen(Color.Black, 1);
        public Pen Outline { get; set; } = new Pen(Color.Black, 1);
        public bool EnableOutline { get; set; }
        public Brush Fill { get; set; } = new SolidBrush(Color.White);
        public Brush PointColor { get; set; } = new SolidBrush(Color.Red);
        public float PointSize { get; set; } = 10;
        /// <summary>Image drawn for points, centred on the point shifted by SymbolOffset (pixels).</summary>
        public Image Symbol { get; set; }
        public PointF SymbolOffset { get; set; }
        /// <summary>Pixel size of a point as drawn: the symbol's size, or PointSize square without a symbol.</summary>
        public Size SymbolSize => Symbol != null ? Symbol.Size : new Size((int)PointSize, (int)PointSize);
        public IPointSymbolizer PointSymbolizer { get; set; }
        public ILineSymbolizer LineSymbolizer { get; set; }

        public VectorStyle Clone()
        {
            var clone = (VectorStyle)MemberwiseClone();
            clone.Line = (Pen)Line?.Clone();
            clone.Outline = (Pen)Outline?.Clone();
            clone.Fill = (Brush)Fill?.Clone();
            clone.PointColor = (Brush)PointColor?.Clone();
            return clone;
        }

        object ICloneable.Clone() => Clone();
    }

    public class LabelStyle : Style, ICloneable
    {
        /// <summary>Which edge of the label box sits at the anchor point: Left puts the text to the right of it.</summary>
        public enum HorizontalAlignmentEnum
        {
            Left,
            Center,
            Right
        }

        /// <summary>Which edge of the label box sits at the anchor point: Top puts the text below it.</summary>
        public enum VerticalAlignmentEnum
        {
            Top,
            Middle,
            Bottom
        }

        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 10);
        public Color ForeColor { get; set; } = Color.Black;
        /// <summary>Fills the label box when set.</summary>
        public Brush BackColor { get; set; }
        /// <summary>Shift of the label box from the anchor, in pixels.</summary>
        public PointF Offset { get; set; }
        public bool CollisionDetection { get; set; }
        /// <summary>Extra room around a label box when testing for collisions.</summary>
        public SizeF CollisionBuffer { get; set; }
        public HorizontalAlignmentEnum HorizontalAlignment { get; set; } = HorizontalAlignmentEnum.Center;
        public VerticalAlignmentEnum VerticalAlignment { get; set; } = VerticalAlignmentEnum.Middle;

        public LabelStyle Clone()
        {
            var clone = (LabelStyle)MemberwiseClone();
            clone.Font = (Font)Font?.Clone();
            clone.BackColor = (Brush)BackColor?.Clone();
            return clone;
        }

        object ICloneable.Clone() => Clone();
    }
}
