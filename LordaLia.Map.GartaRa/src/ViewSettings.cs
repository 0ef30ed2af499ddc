/*
 * Holds the map's maximum extent, its default view rectangle and its zoom limits, all fixed at
 * construction.
 */
using System.Drawing;

namespace LordaLia.Map.GartaRa
{
    /// <summary>
    /// 存储Map视角配置信息
    /// </summary>
    internal class ViewSettings
    {
        private readonly double _maxZoom;
        private readonly double _minZoom;
        private readonly GeoAPI.Geometries.Envelope _maxExtent;
        private readonly GeoAPI.Geometries.Envelope _defaultRect;
        public GeoAPI.Geometries.Envelope DefaultRect => _defaultRect;

        public GeoAPI.Geometries.Envelope MaxExtent => _maxExtent;

        public double MaxZoom => _maxZoom;

        public double MinZoom => _minZoom;

        public ViewSettings(PointF extentLeftUpper, PointF extentRightBottom,PointF defaultLeftUpper,PointF defaultRightBottom, double maxZoom, double minZoom)
        {
            // Envelope takes the min and max of the two corners, so corner order does not matter:
            // (-180,90) and (180,-90) give X -180..180 and Y -90..90. Float coordinates widen to
            // double.
            _maxExtent = new GeoAPI.Geometries.Envelope(
                new GeoAPI.Geometries.Coordinate(extentLeftUpper.X, extentLeftUpper.Y),
                new GeoAPI.Geometries.Coordinate(extentRightBottom.X, extentRightBottom.Y)
            );

            _defaultRect = new GeoAPI.Geometries.Envelope(
                new GeoAPI.Geometries.Coordinate(defaultLeftUpper.X, defaultLeftUpper.Y),
                new GeoAPI.Geometries.Coordinate(defaultRightBottom.X, defaultRightBottom.Y)
            );

            // Zoom limits are stored as given, without checking that minZoom is at most maxZoom.
            _maxZoom = maxZoom;
            _minZoom = minZoom;
        }
    }
}
