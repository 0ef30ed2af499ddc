// Stand-in for SharpMap.Rendering (label collision filters, themes, symbolizers) as the map projects use them; not the
// library. Themes pick a style per row for real; symbolizers draw plainly with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using GeoAPI.Geometries;
using SharpMap.Data;
using SharpMap.Styles;

namespace SharpMap.Rendering
{
    /// <summary>A label as laid out on the image: its text, pixel box, priority and style.</summary>
    public class BaseLabel
    {
        public string Text { get; set; }
        public RectangleF Box { get; set; }
        public int Priority { get; set; }
        public LabelStyle Style { get; set; }
    }

    public static class LabelCollisionDetection
    {
        /// <summary>Removes from the list the labels that are not to be drawn.</summary>
        public delegate void LabelFilterMethod(List<BaseLabel> labels);

        /// <summary>Keeps labels by priority, dropping those whose box overlaps a kept one.</summary>
        public static void SimpleCollisionDetection(List<BaseLabel> labels) => RemoveOverlaps(labels, false);

        /// <summary>As SimpleCollisionDetection, with each box grown by its style's CollisionBuffer.</summary>
        public static void QuickAccurateCollisionDetectionMethod(List<BaseLabel> labels) => RemoveOverlaps(labels, true);

        /// <summary>As QuickAccurateCollisionDetectionMethod; the stand-in has one overlap test.</summary>
        public static void ThoroughCollisionDetection(List<BaseLabel> labels) => RemoveOverlaps(labels, true);

        private static void RemoveOverlaps(List<BaseLabel> labels, bool useBuffer)
        {
            var kept = new List<RectangleF>();
            var result = new List<BaseLabel>();
            foreach (var label in labels.OrderByDescending(l => l.Priority))
            {
                var box = label.Box;
                if (useBuffer && label.Style != null)
                    box.Inflate(label.Style.CollisionBuffer);
                if (kept.Any(k => k.IntersectsWith(box)))
                    continue;
                kept.Add(box);
                result.Add(label);
            }
            labels.Clear();
            labels.AddRange(result);
        }
    }
}

namespace SharpMap.Rendering.Thematics
{
    public interface ITheme
    {
        IStyle GetStyle(FeatureDataRow row);
    }

    /// <summary>Style by the value of one column; rows with no value or an unmapped one get the default style.</summary>
    public class UniqueValuesTheme<T> : ITheme
    {
        private readonly string _attributeName;
        private readonly Dictionary<T, IStyle> _styleMap;
        private readonly IStyle _default;

        public UniqueValuesTheme(string attributeName, Dictionary<T, IStyle> styleMap, IStyle defaultStyle)
        {
            _attributeName = attributeName;
            _styleMap = new Dictionary<T, IStyle>(styleMap);
            _default = defaultStyle;
        }

        public IStyle GetStyle(FeatureDataRow row)
        {
            if (!row.Table.Columns.Contains(_attributeName) || row.IsNull(_attributeName))
                return _default;
            var value = row[_attributeName];
            var key = value is T t ? t : (T)Convert.ChangeType(value, typeof(T));
            return _styleMap.TryGetValue(key, out var style) ? style : _default;
        }
    }
}

namespace SharpMap.Rendering.Symbolizer
{
    public interface ILineSymbolizer
    {
        /// <summary>Draws the line (in map units) on the viewport's image.</summary>
        void Render(MapViewport map, ILineal lineal, Graphics g);
    }

    public interface IPointSymbolizer
    {
        Size Size { get; set; }
        /// <summary>Draws the point (in map units) on the viewport's image.</summary>
        void Render(MapViewport map, IPoint point, Graphics g);
    }

    public abstract class BaseSymbolizer : IDisposable, ICloneable
    {
        public SmoothingMode SmoothingMode { get; set; } = SmoothingMode.AntiAlias;

        public bool IsDisposed { get; private set; }

        /// <summary>Called once the features are rendered; nothing is deferred in the stand-in.</summary>
        public virtual void Symbolize(Graphics g, MapViewport map) { }

        public abstract object Clone();

        protected virtual void ReleaseManagedResources() { }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            ReleaseManagedResources();
            IsDisposed = true;
        }
    }

    /// <summary>Draws an image at the point, centred there shifted by Offset, at Size (Symbol's size times Scale).</summary>
    public class RasterPointSymbolizer : BaseSymbolizer, IPointSymbolizer
    {
        private Size _size;

        public Image Symbol { get; set; }
        public PointF Offset { get; set; }
        public float Scale { get; set; } = 1f;

        public virtual Size Size
        {
            get => _size.IsEmpty && Symbol != null ? new Size((int)(Symbol.Width * Scale), (int)(Symbol.Height * Scale)) : _size;
            set => _size = value;
        }

        public void Render(MapViewport map, IPoint point, Graphics g)
        {
            if (Symbol == null || IsDisposed)
                return;
            var p = map.WorldToImage(point.Coordinate);
            var size = Size;
            g.SmoothingMode = SmoothingMode;
            g.DrawImage(Symbol, p.X + Offset.X - size.Width / 2f, p.Y + Offset.Y - size.Height / 2f, size.Width, size.Height);
        }

        public override object Clone() => MemberwiseClone();
    }
}
