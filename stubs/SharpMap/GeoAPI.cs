// Stand-in for the GeoAPI geometry and coordinate-system interfaces that the map projects call; not the library.
// Written from the callers: coordinates, envelopes, point/line geometries, their factory and the transform contract.
using System;
using System.Drawing;
using GeoAPI.Geometries;
using SharpMap;

namespace GeoAPI
{
    public interface IGeometryServices
    {
        IGeometryFactory CreateGeometryFactory();
    }

    public static class GeometryServiceProvider
    {
        public static IGeometryServices Instance { get; set; }
    }
}

namespace GeoAPI.CoordinateSystems
{
    /// <summary>A coordinate system made by ProjNet's CoordinateSystemFactory.</summary>
    public interface ICoordinateSystem
    {
    }
}

namespace GeoAPI.CoordinateSystems.Transformations
{
    public interface IMathTransform
    {
        Coordinate Transform(Coordinate coordinate);
    }

    public interface ICoordinateTransformation
    {
        IMathTransform MathTransform { get; }
    }
}

namespace GeoAPI.Geometries
{
    /// <summary>A 2D position; equal (and hashed) by X and Y, so it serves as a dictionary key.</summary>
    [Serializable]
    public class Coordinate
    {
        /// <summary>
        /// Only X and Y exist here, whereas GeoAPI's Coordinate also carries a Z field that stays
        /// NaN unless it is set.
        /// </summary>
        public double X;
        public double Y;

        public Coordinate() { }

        public Coordinate(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Coordinate CoordinateValue
        {
            get => this;
            set { X = value.X; Y = value.Y; }
        }

        public bool Equals2D(Coordinate other) => other != null && X == other.X && Y == other.Y;

        public double Distance(Coordinate other)
        {
            var dx = X - other.X;
            var dy = Y - other.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public override bool Equals(object obj) => Equals2D(obj as Coordinate);

        public override int GetHashCode() => X.GetHashCode() * 397 ^ Y.GetHashCode();

        public override string ToString() => $"({X}, {Y})";
    }

    /// <summary>An axis-aligned box; the parameterless one is the null (empty) envelope.</summary>
    [Serializable]
    public class Envelope
    {
        private double _minX, _maxX = -1, _minY, _maxY = -1;

        public Envelope() { }

        public Envelope(Coordinate p) : this(p.X, p.X, p.Y, p.Y) { }

        public Envelope(Coordinate p1, Coordinate p2) : this(p1.X, p2.X, p1.Y, p2.Y) { }

        public Envelope(double x1, double x2, double y1, double y2)
        {
            _minX = Math.Min(x1, x2);
            _maxX = Math.Max(x1, x2);
            _minY = Math.Min(y1, y2);
            _maxY = Math.Max(y1, y2);
        }

        public bool IsNull => _maxX < _minX;
        public double MinX => _minX;
        public double MaxX => _maxX;
        public double MinY => _minY;
        public double MaxY => _maxY;
        public double Width => IsNull ? 0 : _maxX - _minX;
        public double Height => IsNull ? 0 : _maxY - _minY;
        public Coordinate Centre => IsNull ? null : new Coordinate((_minX + _maxX) / 2, (_minY + _maxY) / 2);

        public Envelope Clone() => IsNull ? new Envelope() : new Envelope(_minX, _maxX, _minY, _maxY);

        public void ExpandBy(double deltaX, double deltaY)
        {
            if (IsNull)
                return;
            _minX -= deltaX;
            _maxX += deltaX;
            _minY -= deltaY;
            _maxY += deltaY;
            if (_minX > _maxX || _minY > _maxY)
            {
                _minX = _minY = 0;
                _maxX = _maxY = -1;
            }
        }

        public void ExpandToInclude(Coordinate p) => ExpandToInclude(new Envelope(p));

        public void ExpandToInclude(Envelope other)
        {
            if (other == null || other.IsNull)
                return;
            if (IsNull)
            {
                _minX = other._minX; _maxX = other._maxX; _minY = other._minY; _maxY = other._maxY;
                return;
            }
            _minX = Math.Min(_minX, other._minX);
            _maxX = Math.Max(_maxX, other._maxX);
            _minY = Math.Min(_minY, other._minY);
            _maxY = Math.Max(_maxY, other._maxY);
        }

        public bool Intersects(Envelope other)
        {
            if (IsNull || other == null || other.IsNull)
                return false;
            return !(other._minX > _maxX || other._maxX < _minX || other._minY > _maxY || other._maxY < _minY);
        }

        public bool Intersects(Coordinate p) => !IsNull && p.X >= _minX && p.X <= _maxX && p.Y >= _minY && p.Y <= _maxY;

        public bool Contains(Coordinate p) => Intersects(p);

        public override string ToString() => IsNull ? "Env[Null]" : $"Env[{_minX} : {_maxX}, {_minY} : {_maxY}]";
    }

    /// <summary>
    /// GeoAPI's IGeometry has many more members, such as spatial predicates, area and length, but
    /// only these three exist here.
    /// </summary>
    public interface IGeometry
    {
        /// <summary>The first vertex.</summary>
        Coordinate Coordinate { get; }
        Coordinate[] Coordinates { get; }
        Envelope EnvelopeInternal { get; }
    }

    public interface IPoint : IGeometry { }

    public interface ILineal : IGeometry { }

    public interface ILineString : ILineal { }

    public interface IMultiLineString : ILineal
    {
        int NumGeometries { get; }
        IGeometry this[int index] { get; }
    }

    public interface IGeometryFactory
    {
        IPoint CreatePoint(Coordinate coordinate);
        ILineString CreateLineString(Coordinate[] coordinates);
    }

    public static class GeoAPIEx
    {
        public static Coordinate TopLeft(Envelope envelope) => new Coordinate(envelope.MinX, envelope.MaxY);

        public static Coordinate BottomRight(Envelope envelope) => new Coordinate(envelope.MaxX, envelope.MinY);

        /// <summary>The line's vertices (map units) as image pixels of the viewport.</summary>
        public static PointF[] TransformToImage(this ILineString line, MapViewport map)
        {
            var coordinates = line.Coordinates;
            var points = new PointF[coordinates.Length];
            for (var i = 0; i < coordinates.Length; i++)
                points[i] = map.WorldToImage(coordinates[i]);
            return points;
        }
    }
}
