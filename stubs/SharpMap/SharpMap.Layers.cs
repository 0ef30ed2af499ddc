// Stand-in for SharpMap.Layers (Layer, VectorLayer, LabelLayer, LayerGroup, LayerCollection) as the map projects use them;
// not the library. Data sit in data coordinates and go through CoordinateTransformation into map units for extents,
// queries and drawing; drawing is plain System.Drawing (points, symbols, lines, polygons, text).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using GeoAPI.CoordinateSystems.Transformations;
using GeoAPI.Geometries;
using ProjNet.CoordinateSystems.Transformations;
using SharpMap.Data;
using SharpMap.Data.Providers;
using SharpMap.Rendering;
using SharpMap.Rendering.Thematics;
using SharpMap.Styles;
using Geometry = NetTopologySuite.Geometries.Geometry;
using Polygon = NetTopologySuite.Geometries.Polygon;

namespace SharpMap.Layers
{
    public interface ILayer
    {
        string LayerName { get; set; }
        bool Enabled { get; set; }
        double MinVisible { get; set; }
        double MaxVisible { get; set; }
        VisibilityUnits VisibilityUnits { get; set; }
        /// <summary>Extent in map units; null when the layer holds no features.</summary>
        Envelope Envelope { get; }
    }

    public class LayerCollection : ObservableCollection<ILayer>
    {
        public void AddCollection(LayerCollection layers)
        {
            foreach (var layer in layers)
                Add(layer);
        }
    }

    /// <summary>Enabled and the visibility range are those of the layer's Style.</summary>
    public abstract class Layer : ILayer, IDisposable
    {
        private IStyle _style;

        protected Layer(string layerName, IStyle style)
        {
            LayerName = layerName;
            _style = style;
        }

        public string LayerName { get; set; }
        public IStyle Style { get => _style; set => _style = value; }
        public bool Enabled { get => _style.Enabled; set => _style.Enabled = value; }
        public double MinVisible { get => _style.MinVisible; set => _style.MinVisible = value; }
        public double MaxVisible { get => _style.MaxVisible; set => _style.MaxVisible = value; }
        public VisibilityUnits VisibilityUnits { get => _style.VisibilityUnits; set => _style.VisibilityUnits = value; }
        /// <summary>Data coordinates to map units.</summary>
        public ICoordinateTransformation CoordinateTransformation { get; set; }
        /// <summary>Map units to data coordinates; made from CoordinateTransformation when not set.</summary>
        public ICoordinateTransformation ReverseCoordinateTransformation { get; set; }
        public string Proj4Projection { get; set; }

        public abstract Envelope Envelope { get; }

        public abstract void Render(Graphics g, MapViewport map);

        protected bool IsDisposed { get; private set; }

        protected virtual void ReleaseManagedResources() { }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            ReleaseManagedResources();
            IsDisposed = true;
        }

        /// <summary>The box through the transform: envelope of its four corners.</summary>
        protected static Envelope TransformBox(Envelope box, IMathTransform transform)
        {
            if (transform == null || box == null || box.IsNull)
                return box;
            var result = new Envelope();
            result.ExpandToInclude(transform.Transform(new Coordinate(box.MinX, box.MinY)));
            result.ExpandToInclude(transform.Transform(new Coordinate(box.MinX, box.MaxY)));
            result.ExpandToInclude(transform.Transform(new Coordinate(box.MaxX, box.MinY)));
            result.ExpandToInclude(transform.Transform(new Coordinate(box.MaxX, box.MaxY)));
            return result;
        }

        protected Envelope ToMapBox(Envelope dataBox) => TransformBox(dataBox, CoordinateTransformation?.MathTransform);

        protected Envelope ToDataBox(Envelope mapBox)
        {
            var reverse = ReverseCoordinateTransformation ?? (CoordinateTransformation as ProjNetTransformation)?.Reverse();
            return TransformBox(mapBox, reverse?.MathTransform);
        }

        /// <summary>Rows of the provider that fall in the view, with their geometry in map units.</summary>
        protected IEnumerable<(FeatureDataRow Row, IGeometry Geometry)> FeaturesInView(IProvider provider, MapViewport map)
        {
            var ds = new FeatureDataSet();
            provider.ExecuteIntersectionQuery(ToDataBox(map.Envelope), ds);
            foreach (FeatureDataRow row in ds.Tables[0])
                yield return (row, Geometry.Transform(row.Geometry, CoordinateTransformation?.MathTransform));
        }

        protected Envelope ProviderEnvelope(IProvider provider)
        {
            var extents = provider?.GetExtents();
            return extents == null || extents.IsNull ? null : ToMapBox(extents);
        }
    }

    public class VectorLayer : Layer
    {
        public VectorLayer(string layerName) : base(layerName, new VectorStyle()) { }

        public IProvider DataSource { get; set; }
        public new VectorStyle Style { get => (VectorStyle)base.Style; set => base.Style = value; }
        /// <summary>Style per row; Style when not set.</summary>
        public ITheme Theme { get; set; }
        public IList<ITheme> Themes { get; set; }
        public SmoothingMode SmoothingMode { get; set; } = SmoothingMode.AntiAlias;
        public bool CacheExtent { get; set; }
        public bool ClippingEnabled { get; set; }

        public override Envelope Envelope => ProviderEnvelope(DataSource);

        /// <summary>Features whose envelope meets the box (map units), as a table added to the set.</summary>
        public void ExecuteIntersectionQuery(Envelope box, FeatureDataSet ds) => DataSource.ExecuteIntersectionQuery(ToDataBox(box), ds);

        public override void Render(Graphics g, MapViewport map)
        {
            if (DataSource == null || !map.IsVisible(Style))
                return;
            g.SmoothingMode = SmoothingMode;
            foreach (var (row, geometry) in FeaturesInView(DataSource, map))
            {
                var style = Theme == null ? Style : Theme.GetStyle(row) as VectorStyle;
                if (map.IsVisible(style))
                    Draw(g, map, style, geometry);
            }
        }

        private static void Draw(Graphics g, MapViewport map, VectorStyle style, IGeometry geometry)
        {
            // Only points, lines and multi-lines, and NetTopologySuite polygons match a case here.
            // Multi-polygons, multi-points and geometry collections fall through and are not
            // drawn. SharpMap's VectorLayer draws those as well.
            switch (geometry)
            {
                case IPoint point:
                    if (style.PointSymbolizer != null)
                    {
                        style.PointSymbolizer.Render(map, point, g);
                        break;
                    }
                    var p = map.WorldToImage(point.Coordinate);
                    if (style.Symbol != null)
                    {
                        var size = style.SymbolSize;
                        g.DrawImage(style.Symbol, p.X + style.SymbolOffset.X - size.Width / 2f, p.Y + style.SymbolOffset.Y - size.Height / 2f, size.Width, size.Height);
                    }
                    else if (style.PointSize > 0 && style.PointColor != null)
                    {
                        g.FillEllipse(style.PointColor, p.X - style.PointSize / 2, p.Y - style.PointSize / 2, style.PointSize, style.PointSize);
                    }
                    break;
                case ILineal lineal:
                    if (style.LineSymbolizer != null)
                    {
                        style.LineSymbolizer.Render(map, lineal, g);
                        break;
                    }
                    var lines = lineal is IMultiLineString multi ? Enumerable.Range(0, multi.NumGeometries).Select(i => (ILineString)multi[i]) : new[] { (ILineString)lineal };
                    foreach (var line in lines)
                    {
                        var points = line.TransformToImage(map);
                        if (points.Length < 2)
                            continue;
                        if (style.EnableOutline && style.Outline != null)
                            g.DrawLines(style.Outline, points);
                        if (style.Line != null)
                            g.DrawLines(style.Line, points);
                    }
                    break;
                case Polygon polygon:
                    using (var path = new GraphicsPath(FillMode.Alternate))
                    {
                        foreach (var ring in polygon.Rings.Where(r => r.Length > 2))
                            path.AddPolygon(ring.Select(map.WorldToImage).ToArray());
                        if (style.Fill != null)
                            g.FillPath(style.Fill, path);
                        if (style.EnableOutline && style.Outline != null)
                            g.DrawPath(style.Outline, path);
                    }
                    break;
            }
        }
    }

    public class LabelLayer : Layer
    {
        public LabelLayer(string layerName) : base(layerName, new LabelStyle()) { }

        public IProvider DataSource { get; set; }
        public new LabelStyle Style { get => (LabelStyle)base.Style; set => base.Style = value; }
        public ITheme Theme { get; set; }
        /// <summary>Column whose text is drawn; nothing is drawn when empty or missing.</summary>
        public string LabelColumn { get; set; }
        /// <summary>Thins out the labels when the style has CollisionDetection.</summary>
        public LabelCollisionDetection.LabelFilterMethod LabelFilter { get; set; } = LabelCollisionDetection.SimpleCollisionDetection;
        public int Priority { get; set; }
        /// <summary>Column of each label's priority; Priority when not set.</summary>
        public string PriorityColumn { get; set; }
        /// <summary>Column of each label's angle in degrees.</summary>
        public string RotationColumn { get; set; }
        public SmoothingMode SmoothingMode { get; set; } = SmoothingMode.AntiAlias;
        public TextRenderingHint TextRenderingHint { get; set; } = TextRenderingHint.AntiAlias;
        public bool CacheExtent { get; set; }

        public override Envelope Envelope => ProviderEnvelope(DataSource);

        public override void Render(Graphics g, MapViewport map)
        {
            if (DataSource == null || string.IsNullOrEmpty(LabelColumn) || !map.IsVisible(Style))
                return;
            g.SmoothingMode = SmoothingMode;
            g.TextRenderingHint = TextRenderingHint;
            var labels = new List<BaseLabel>();
            var angles = new Dictionary<BaseLabel, float>();
            foreach (var (row, geometry) in FeaturesInView(DataSource, map))
            {
                var columns = row.Table.Columns;
                if (!columns.Contains(LabelColumn))
                    return;
                var style = Theme == null ? Style : Theme.GetStyle(row) as LabelStyle;
                var text = row[LabelColumn].ToString();
                if (!map.IsVisible(style) || text.Length == 0 || geometry == null)
                    continue;
                var anchor = map.WorldToImage(geometry is IPoint ? geometry.Coordinate : geometry.EnvelopeInternal.Centre);
                var size = g.MeasureString(text, style.Font);
                var x = anchor.X + style.Offset.X - size.Width * (int)style.HorizontalAlignment / 2f;
                var y = anchor.Y + style.Offset.Y - size.Height * (int)style.VerticalAlignment / 2f;
                var label = new BaseLabel
                {
                    Text = text,
                    Box = new RectangleF(x, y, size.Width, size.Height),
                    Priority = PriorityColumn != null && columns.Contains(PriorityColumn) && !row.IsNull(PriorityColumn) ? Convert.ToInt32(row[PriorityColumn]) : Priority,
                    Style = style
                };
                labels.Add(label);
                if (RotationColumn != null && columns.Contains(RotationColumn) && !row.IsNull(RotationColumn))
                    angles[label] = Convert.ToSingle(row[RotationColumn]);
            }
            if (Style.CollisionDetection)
                LabelFilter?.Invoke(labels);
            foreach (var label in labels)
            {
                var state = g.Save();
                if (angles.TryGetValue(label, out var angle))
                {
                    var box = label.Box;
                    g.TranslateTransform(box.X + box.Width / 2, box.Y + box.Height / 2);
                    g.RotateTransform(-angle);
                    g.TranslateTransform(-(box.X + box.Width / 2), -(box.Y + box.Height / 2));
                }
                if (label.Style.BackColor != null)
                    g.FillRectangle(label.Style.BackColor, label.Box);
                using (var brush = new SolidBrush(label.Style.ForeColor))
                    g.DrawString(label.Text, label.Style.Font, brush, label.Box.Location);
                g.Restore(state);
            }
        }
    }

    /// <summary>Draws its layers in order, when its own style is visible; its extent is theirs.</summary>
    public class LayerGroup : Layer
    {
        public LayerGroup(string layerName) : base(layerName, new Style()) { }

        public LayerCollection Layers { get; } = new LayerCollection();

        public override Envelope Envelope
        {
            get
            {
                var extents = new Envelope();
                foreach (var layer in Layers)
                    extents.ExpandToInclude(layer.Envelope);
                return extents.IsNull ? null : extents;
            }
        }

        public override void Render(Graphics g, MapViewport map)
        {
            if (!map.IsVisible(Style))
                return;
            foreach (var layer in Layers.ToList())
                (layer as Layer)?.Render(g, map);
        }
    }
}
