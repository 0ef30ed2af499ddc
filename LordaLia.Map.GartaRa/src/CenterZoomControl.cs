/*
 * Shows a center-zoom marker on the map. Making it visible swaps in a special cursor and waits for
 * a click. The clicked point is converted to world and transformed coordinates, the map is
 * recentered on it, and a single icon feature is moved there. The icon layer is built once and
 * attached to the MapIcons root group only while the marker is on, then detached when hidden. The
 * expected call order is Visible = true, then SetImageLocation, after which SetCenter can re-apply
 * the same center.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LordaLia.Map.GartaRa.Common;
using static LordaLia.Map.GartaRa.Common.TmLayers;

namespace LordaLia.Map.GartaRa
{
    internal sealed class CenterZoomControl
    {
        /// <summary>
        /// Showing moves the state from Off to ImagePlacement, a valid click moves it to On, and
        /// hiding returns it to Off from either state.
        /// </summary>
        public enum CenterZoomStateEnum
        {
            Off,
            ImagePlacement,
            On
        }
        private readonly SharpControl _shCntrl;
        private readonly ExtResources _extRes;
        private readonly TmVectorLayer _lrZoomImage;
        private bool _visible;
        private Cursor _cursorPrev = Cursors.Default;
        /// <summary>
        /// _coordinate is in the map's world units and feeds Map.Center; _wgsCoordinate is its
        /// MercToWgsTransf result and becomes the marker geometry.
        /// </summary>
        private GeoAPI.Geometries.Coordinate _coordinate;
        private GeoAPI.Geometries.Coordinate _wgsCoordinate;

        private CenterZoomControl() { }

        public CenterZoomControl(SharpControl shCntrl, ExtResources extRes)
        {
            _shCntrl = shCntrl;
            _extRes = extRes;
            // Set the center-zoom image layer & initialize.
            var (image, origin) = _extRes.GetImage(LayerImageEnum.Center);
            _lrZoomImage = _shCntrl.LayerIconCreate(StaticTypeEnum.MapIcons, image, origin, null);
            // One empty row is added up front so SetCenter can always overwrite Rows[0] instead of
            // creating features.
            var provider = (_lrZoomImage.DataSource as SharpMap.Data.Providers.GeometryFeatureProvider);
            var features = provider.Features;
            var feature = features.NewRow();
            feature["MapObjKey"] = string.Empty;
            feature["Tooltip"] = string.Empty;
            features.Rows.Add(feature);
            feature.AcceptChanges();
        } // constructor CenterZoomControl(SharpControl, ExtResources)

        public CenterZoomStateEnum State { get; private set; }

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible == value)
                    return;
                _visible = value;
                if (_visible)
                {
                    // The current cursor is saved so it can be restored after a successful click
                    // or when hiding during placement.
                    _cursorPrev = _shCntrl.Cursor;
                    _shCntrl.Cursor = _extRes.GetCenterZoomCursor();
                    State = CenterZoomStateEnum.ImagePlacement;
                }
                else
                {
                    // In the On state SetImageLocation has already restored the cursor, so
                    // restoring it again is skipped.
                    if (State == CenterZoomStateEnum.ImagePlacement)
                    {
                        // When turning off in the middle of the image placement, restore cursor.
                        _shCntrl.Cursor = _cursorPrev;
                    }

                    State = CenterZoomStateEnum.Off;
                    // Clear the center-zoom marker image layer.
                    if (_lrZoomImage.Parent != null)
                    {
                        // Remove the image from layer list.
                        _lrZoomImage.Parent.Layers.Remove(_lrZoomImage);
                        // Clear the associated layer group.
                        _lrZoomImage.Parent = null;
                    }
                    _shCntrl.RefreshMapImage();
                }
            }
        } // property Visible

        public void SetImageLocation(Point location)
        {
            // Clicks outside the placement phase are ignored, so later clicks do not move an
            // already placed marker.
            if (State != CenterZoomStateEnum.ImagePlacement)
                return;
            // Placement coordinates.
            _coordinate = _shCntrl.InnerControl.Map.ImageToWorld(location);
            _wgsCoordinate = MercToWgsTransf.MathTransform.Transform(_coordinate);
            // If the transform yields null, the state stays ImagePlacement and the placement
            // cursor stays active, so the user can click again.
            if (_wgsCoordinate == null)
            {
                _coordinate = null;
                return;
            }
            _shCntrl.Cursor = _cursorPrev;
            State = CenterZoomStateEnum.On;
            SetCenter();
        } // method SetImageLocation(Point)

        public void SetCenter()
        {
            if (State != CenterZoomStateEnum.On)
                return;
            var provider = (_lrZoomImage.DataSource as SharpMap.Data.Providers.GeometryFeatureProvider);
            var features = provider.Features;
            // This is the single placeholder row created in the constructor.
            var feature = (SharpMap.Data.FeatureDataRow)(object)features.Rows[0];
            feature.Geometry = GeomFactory.CreatePoint(_wgsCoordinate);
            feature.AcceptChanges();
            _shCntrl.InnerControl.Map.Center = _coordinate;
            // The layer is attached only when detached; hiding clears Parent, so the next
            // placement re-adds it instead of adding it twice.
            if (_lrZoomImage.Parent == null)
            {
                // Find/create the center-zoom layer group.
                var la = _shCntrl.PriorManager.GetRootLayer(StaticTypeEnum.MapIcons);
                // Add the image to the layer group.
                _lrZoomImage.Parent = la;
                la.Layers.Add(_lrZoomImage);
            }
            _shCntrl.RefreshMapImage();
        } // method SetCenter
    } // class CenterZoomControl
} // ns LordaLia.Map.GartaRa
