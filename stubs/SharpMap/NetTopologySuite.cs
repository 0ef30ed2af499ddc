// Stand-in for the old NetTopologySuite members that LordaLia.Map.GartaRa calls (NtsGeometryServices) and the geometries behind
// GeoAPI's interfaces; not the library. Points, lines, multi-lines and polygon rings, each with its envelope.
using System;
using System.Linq;
using GeoAPI;
using GeoAPI.CoordinateSystems.Transformations;
using GeoAPI.Geometries;

namespace NetTopologySuite
{
    public class NtsGeometryServices : IGeometryServices
    {
        public IGeometryFactory CreateGeometryFactory() => new Geometries.GeometryFactory();
    }
}

namespace NetTopologySuite.Geometries
{
    internal sealed class GeometryFactory : IGeometryFactory
    {
        public IPoint CreatePoint(Coordinate coordinate) => new Point(coordinate);

        public ILineString CreateLineString(Coordinate[] coordinates) => new LineString(coordinates);
    }

    internal abstract class Geometry : IGeometry
    {
        private Envelope _envelope;

        public abstract Coordinate[] Coordinates { get; }

        public Coordinate Coordinate => Coordinates.Length > 0 ? Coordinates[0] : null;

        public Envelope EnvelopeInternal
        {
            get
            {
                if (_envelope == null)
                {
                    _envelope = new Envelope();
                    foreach (var c in Coordinates)
                        _envelope.ExpandToInclude(c);
                }
                return _envelope;
            }
        }

        /// <summary>A copy with every vertex passed through the transform (null transform: the geometry itself).</summary>
        public static IGeometry Transform(IGeometry geometry, IMathTransform transform)
        {
            if (transform == null || geometry == null)
                return geometry;
            Coordinate[] Map(Coordinate[] cs) => cs.Select(transform.Transform).ToArray();
            switch (geometry)
            {
                case Point p: return new Point(transform.Transform(p.Coordinate));
                case LineString l: return new LineString(Map(l.Coordinates));
                case MultiLineString m: return new MultiLineString(m.Lines.Select(l => new LineString(Map(l.Coordinates))).ToArray());
                case Polygon pg: return new Polygon(pg.Rings.Select(Map).ToArray());
                default: throw new NotSupportedException(geometry.GetType().Name);
            }
        }
    }

    internal sealed class Point : Geometry, IPoint
    {
        private readonly Coordinate[] _coordinates;
        public Point(Coordinate coordinate) { _coordinates = new[] { new Coordinate(coordinate.X, coordinate.Y) }; }
        public override Coordinate[] Coordinates => _coordinates;
    }

    internal sealed class LineString : Geometry, ILineString
    {
        private readonly Coordinate[] _coordinates;
        public LineString(Coordinate[] coordinates) { _coordinates = coordinates.Select(c => new Coordinate(c.X, c.Y)).ToArray(); }
        public override Coordinate[] Coordinates => _coordinates;
    }

    internal sealed class MultiLineString : Geometry, IMultiLineString
    {
        public MultiLineString(LineString[] lines) { Lines = lines; }
        public LineString[] Lines { get; }
        public int NumGeometries => Lines.Length;
        public IGeometry this[int index] => Lines[index];
        public override Coordinate[] Coordinates => Lines.SelectMany(l => l.Coordinates).ToArray();
    }

    /// <summary>Area rings of a shapefile polygon (outer and holes, all parts), drawn with alternate fill.</summary>
    internal sealed class Polygon : Geometry
    {
        /// <summary>
        /// NTS's Polygon has one exterior ring plus holes, and several parts need a MultiPolygon.
        /// This one keeps a flat list of rings, which may come from several polygons.
        /// </summary>
        public Polygon(Coordinate[][] rings) { Rings = rings; }
        public Coordinate[][] Rings { get; }
        public override Coordinate[] Coordinates => Rings.SelectMany(r => r).ToArray();
    }
}
