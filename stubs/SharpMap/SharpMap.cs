// Stand-in for SharpMap's core (Session, Map, MapViewport, coordinate-system services); not the library.
// Written from the callers: the view maths (zoom = view width in map units, centre, pixel size, image <-> world,
// extents, zoom to box) is real; GetMap draws the layers plainly with System.Drawing.
extern alias ProjNet2;

using System;
using System.Collections.Generic;
using System.Drawing;
using GeoAPI;
using GeoAPI.Geometries;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using SharpMap.CoordinateSystems;
using SharpMap.Layers;
using SharpMap.Styles;
using Pn = ProjNet2::ProjNet.CoordinateSystems;

namespace SharpMap
{
    public class Session
    {
        public static Session Instance { get; } = new Session();

        public IGeometryServices GeometryServices { get; private set; }
        public CoordinateSystemServices CoordinateSystemServices { get; private set; }
        public CoordinateSystemServices CoordinateSystemRepository { get; private set; }

        public Session SetGeometryServices(IGeometryServices services)
        {
            GeometryServices = services;
            return this;
        }

        public Session SetCoordinateSystemServices(CoordinateSystemServices services)
        {
            CoordinateSystemServices = services;
            return this;
        }

        public Session SetCoordinateSystemRepository(CoordinateSystemServices repository)
        {
            CoordinateSystemRepository = repository;
            return this;
        }
    }

    /// <summary>A fixed view: centre, zoom (view width in map units), image size and pixel aspect ratio.</summary>
    public class MapViewport
    {
        public MapViewport(Coordinate center, double zoom, Size size, double pixelAspectRatio)
        {
            Center = new Coordinate(center.X, center.Y);
            Zoom = zoom;
            Size = size;
            PixelAspectRatio = pixelAspectRatio;
        }

        public Coordinate Center { get; }
        public double Zoom { get; }
        public Size Size { get; }
        public double PixelAspectRatio { get; }
        public double PixelWidth => Zoom / Size.Width;
        public double PixelHeight => PixelWidth * PixelAspectRatio;
        /// <summary>Scale denominator at 96 dpi, for styles whose visibility is given in VisibilityUnits.Scale.</summary>
        public double MapScale => PixelWidth * 96 / 0.0254;

        public Envelope Envelope
        {
            get
            {
                var halfW = Zoom / 2;
                var halfH = Size.Height * PixelHeight / 2;
                return new Envelope(Center.X - halfW, Center.X + halfW, Center.Y - halfH, Center.Y + halfH);
            }
        }

        public Coordinate ImageToWorld(PointF p) =>
            new Coordinate(Center.X + (p.X - Size.Width / 2d) * PixelWidth, Center.Y + (Size.Height / 2d - p.Y) * PixelHeight);

        public PointF WorldToImage(Coordinate c) =>
            new PointF((float)((c.X - Center.X) / PixelWidth + Size.Width / 2d), (float)(Size.Height / 2d - (c.Y - Center.Y) / PixelHeight));

        internal bool IsVisible(IStyle style) =>
            style != null && style.Enabled && InRange(style.VisibilityUnits, style.MinVisible, style.MaxVisible);

        internal bool InRange(VisibilityUnits units, double min, double max)
        {
            var value = units == VisibilityUnits.Scale ? MapScale : Zoom;
            return min <= value && value <= max;
        }
    }

    public class Map
    {
        private Coordinate _center = new Coordinate(0, 0);
        private double _zoom = 1;
        private Size _size;

        public Map() : this(new Size(640, 480)) { }

        public Map(Size size)
        {
            _size = size;
        }

        public LayerCollection Layers { get; } = new LayerCollection();
        /// <summary>Drawn below Layers.</summary>
        public LayerCollection BackgroundLayer { get; } = new LayerCollection();
        public Color BackColor { get; set; } = Color.Transparent;
        public double PixelAspectRatio { get; set; } = 1;
        public double MinimumZoom { get; set; } = double.Epsilon;
        public double MaximumZoom { get; set; } = double.MaxValue;
        public Envelope MaximumExtents { get; set; }
        /// <summary>Keeps the view inside MaximumExtents (centred on an axis where the view is wider).</summary>
        public bool EnforceMaximumExtents { get; set; }

        public Size Size
        {
            get => _size;
            set { _size = value; Constrain(); }
        }

        /// <summary>Width of the view in map units.</summary>
        public double Zoom
        {
            get => _zoom;
            set { _zoom = value; Constrain(); }
        }

        public Coordinate Center
        {
            get => new Coordinate(_center.X, _center.Y);
            set { _center = new Coordinate(value.X, value.Y); Constrain(); }
        }

        public double PixelWidth => Viewport.PixelWidth;
        public double PixelHeight => Viewport.PixelHeight;
        public double MapScale => Viewport.MapScale;
        /// <summary>The visible area in map units.</summary>
        public Envelope Envelope => Viewport.Envelope;

        public MapViewport Viewport => new MapViewport(_center, _zoom, _size, PixelAspectRatio);

        public Coordinate ImageToWorld(PointF p) => Viewport.ImageToWorld(p);

        public PointF WorldToImage(Coordinate c) => Viewport.WorldToImage(c);

        /// <summary>Union of the envelopes of all layers that hold data; the null envelope when none does.</summary>
        public Envelope GetExtents()
        {
            var extents = new Envelope();
            foreach (var layer in BackgroundLayer)
                extents.ExpandToInclude(layer.Envelope);
            foreach (var layer in Layers)
                extents.ExpandToInclude(layer.Envelope);
            return extents;
        }

        public void ZoomToExtents() => ZoomToBox(GetExtents());

        /// <summary>Centres on the box and zooms so the whole box fits the image; a null box is ignored.</summary>
        public void ZoomToBox(Envelope box)
        {
            if (box == null || box.IsNull)
                return;
            _center = box.Centre;
            _zoom = Math.Max(box.Width, box.Height * _size.Width / (_size.Height * PixelAspectRatio));
            Constrain();
        }

        /// <summary>Draws background layers, then layers, in collection order.</summary>
        public Image GetMap()
        {
            // This stub renders an empty map when Layers holds nothing. SharpMap's Map throws an
            // InvalidOperationException when there are no layers to render.
            var image = new Bitmap(Math.Max(1, _size.Width), Math.Max(1, _size.Height));
            using (var g = Graphics.FromImage(image))
            {
                g.Clear(BackColor);
                var viewport = Viewport;
                foreach (var layer in BackgroundLayer)
                    (layer as Layer)?.Render(g, viewport);
                foreach (var layer in Layers)
                    (layer as Layer)?.Render(g, viewport);
            }
            return image;
        }

        private void Constrain()
        {
            _zoom = Math.Min(Math.Max(_zoom, MinimumZoom), MaximumZoom);
            var ext = MaximumExtents;
            if (!EnforceMaximumExtents || ext == null || ext.IsNull || _size.Width <= 0 || _size.Height <= 0)
                return;
            var heightPerWidth = _size.Height * PixelAspectRatio / _size.Width;
            _zoom = Math.Min(_zoom, Math.Max(ext.Width, ext.Height / heightPerWidth));
            var halfW = _zoom / 2;
            var halfH = _zoom * heightPerWidth / 2;
            var x = 2 * halfW >= ext.Width ? ext.Centre.X : Math.Min(Math.Max(_center.X, ext.MinX + halfW), ext.MaxX - halfW);
            var y = 2 * halfH >= ext.Height ? ext.Centre.Y : Math.Min(Math.Max(_center.Y, ext.MinY + halfH), ext.MaxY - halfH);
            _center = new Coordinate(x, y);
        }
    }
}

namespace SharpMap.CoordinateSystems
{
    public class CoordinateSystemServices
    {
        public CoordinateSystemServices(CoordinateSystemFactory coordinateSystemFactory,
            CoordinateTransformationFactory coordinateTransformationFactory,
            IEnumerable<KeyValuePair<int, string>> definitions)
        {
            CoordinateSystemFactory = coordinateSystemFactory;
            CoordinateTransformationFactory = coordinateTransformationFactory;
            Definitions = new Dictionary<int, string>();
            foreach (var pair in definitions)
                Definitions[pair.Key] = pair.Value;
        }

        public CoordinateSystemFactory CoordinateSystemFactory { get; }
        public CoordinateTransformationFactory CoordinateTransformationFactory { get; }
        /// <summary>WKT by SRID.</summary>
        public Dictionary<int, string> Definitions { get; }
    }
}

namespace SharpMap.Converters.WellKnownText
{
    /// <summary>The reference systems the map uses: WGS 84 (4326) and Web Mercator (3857), WKT taken from ProjNET.</summary>
    public static class SpatialReference
    {
        /// <summary>
        /// Only SRIDs 4326 and 3857 are yielded here, and SridToProj4 gives null for any other
        /// SRID. SharpMap's SpatialReference covers the many systems of its built-in table.
        /// </summary>
        public static IEnumerable<KeyValuePair<int, string>> GetAllReferenceSystems()
        {
            yield return new KeyValuePair<int, string>(4326, Pn.GeographicCoordinateSystem.WGS84.WKT);
            yield return new KeyValuePair<int, string>(3857, Pn.ProjectedCoordinateSystem.WebMercator.WKT);
        }

        public static string SridToProj4(int srid)
        {
            switch (srid)
            {
                case 4326: return "+proj=longlat +datum=WGS84 +no_defs";
                case 3857: return "+proj=merc +a=6378137 +b=6378137 +lat_ts=0 +lon_0=0 +x_0=0 +y_0=0 +k=1 +units=m +nadgrids=@null +no_defs";
                default: return null;
            }
        }
    }
}
