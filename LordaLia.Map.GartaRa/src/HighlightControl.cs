/*
 * Shows temporary highlight markers on the map, with one layer for arbitrary points with tooltips
 * and one for stations keyed by their Esr value. The constructor builds both layers once. Each
 * layer gets its own zoom-dependent point symbolizer, which is registered with the zoom notifier.
 * A layer is attached to the Highlight root layer only when a highlight call first fills it. Each
 * highlight call clears its layer, refills the layer's feature table, enables zoom scaling at the
 * current map zoom and redraws the map, while ClearHighlights detaches both layers and empties
 * them.
 */
using SharpMap.Layers;
using GeoAPI.Geometries;
using LordaLia.Map.TMSymbolizers;
using System.Collections.Generic;
using System.Drawing;
using LordaLia.Map.GartaRa.Common;
using static LordaLia.Map.GartaRa.Common.TmLayers;

namespace LordaLia.Map.GartaRa
{
    /// <summary>
    /// Keeps two temporary point layers, one for arbitrary positions and one for stations, attached
    /// under the Highlight root layer only while something is highlighted.
    /// </summary>
    internal sealed class HighlightControl
    {
        private readonly SharpControl _shCntrl;
        private readonly Envelope _maxExtents;
        private readonly TmLayerGroup _root;
        private readonly TmVectorLayer _lrHighlight;
        private readonly TmVectorLayer _lrStnHighlight;

        /// <summary>
        /// The parameterless form is private, so callers must supply the map control, resources and
        /// zoom objects the other members rely on.
        /// </summary>
        private HighlightControl()
        { }
        public HighlightControl(SharpControl shCntrl, ExtResources extRes, ZoomChangedNotifier zoomNotifier, ZoomSpecificSettings highlightZoomSettings)
        {
            _shCntrl = shCntrl;
            // Captured once here and used by the coordinate check to reject positions that fall
            // outside the map.
            _maxExtents = _shCntrl.InnerControl.Map.MaximumExtents;

            // highlight layer for map object positions
            var image = extRes.GetImage(LayerImageEnum.Highlight);
            // Each layer gets its own symbolizer instance, so each one must be registered with the
            // zoom notifier separately; the variable is reused for the station layer below.
            var highlightZoomSymboliezer = new TMZoomSpecificPointSympolizer(highlightZoomSettings, image.Item2)
            { SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None };
            _lrHighlight = new TmVectorLayer($"{LayerImageEnum.Highlight}", StaticTypeEnum.Highlight, false, false) { Style = { PointSymbolizer = highlightZoomSymboliezer } };
            zoomNotifier.RegisterTarget(highlightZoomSymboliezer);

            // highlight layer for stations
            image = extRes.GetImage(LayerImageEnum.FoundStations);
            highlightZoomSymboliezer = new TMZoomSpecificPointSympolizer(highlightZoomSettings, image.Item2)
            { SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None };
            _lrStnHighlight = new TmVectorLayer($"{LayerImageEnum.FoundStations}", StaticTypeEnum.Highlight, false, false) { Style = { PointSymbolizer = highlightZoomSymboliezer } };
            zoomNotifier.RegisterTarget(highlightZoomSymboliezer);

            // The root is only looked up here; the layers are added to it or removed from it later
            // by the highlight and clear calls.
            _root = _shCntrl.PriorManager.GetRootLayer(StaticTypeEnum.Highlight);
        }

        public void HighlightPosition(List<(PointF position, string toolTip)> points)
        {
            // A null or empty list returns before the layer is cleared, so an existing highlight
            // stays on screen.
            if (points == null || points.Count == 0) return;

            // validating geo coordinates
            points.RemoveAll(p => !ValidateMapObjectLatLongCoord(p.position));
            if (points.Count == 0) return;

            _lrHighlight.Clear();

            // just to make sure it is added in the root layer
            if (_lrHighlight.Parent == null)
            {
                _lrHighlight.Parent = _root;
                _root.Layers.Add(_lrHighlight);
            }

            var featureDataTable = (_lrHighlight.DataSource as SharpMap.Data.Providers.GeometryFeatureProvider).Features;
            foreach(var v in points)
            {
                var row = featureDataTable.NewRow();
                // Positions carry no map object key, unlike station rows, which store the
                // station's Esr value.
                row["MapObjKey"] = string.Empty;
                row["Tooltip"] = v.toolTip;
                row.Geometry = GeomFactory.CreatePoint(new Coordinate(v.position.X, v.position.Y));
                featureDataTable.AddRow(row);
                row.AcceptChanges();
            }

            // Enables zoom-dependent symbol sizing and passes the current map zoom, after the rows
            // are in place and before the redraw.
            if (_lrHighlight.Style.PointSymbolizer is TMZoomSpecificPointSympolizer pointSymbolizer)
                pointSymbolizer.SetZoomingEnabled(true, _shCntrl.InnerControl.Map.Zoom);

            _shCntrl.RefreshMapImage();
        }

        public void HighlightStations(List<MStation> mStns, bool zooming)
        {
            // Same early exit as for positions: no stations means the current station highlight is
            // left untouched.
            if (mStns == null || mStns.Count == 0) return;
            _lrStnHighlight.Clear();

            // just to make sure it is added in the root layer
            if (_lrStnHighlight.Parent == null)
            {
                _lrStnHighlight.Parent = _root;
                _root.Layers.Add(_lrStnHighlight);
            }

            var featureDataTable = (_lrStnHighlight.DataSource as SharpMap.Data.Providers.GeometryFeatureProvider).Features;
            foreach (var v in mStns)
            {
                var row = featureDataTable.NewRow();
                row["MapObjKey"] = v.Esr;
                row["Tooltip"] = v.ToolTip;
                row.Geometry = GeomFactory.CreatePoint(v.Coordinate);
                featureDataTable.AddRow(row);
                row.AcceptChanges();
            }

            if (_lrStnHighlight.Style.PointSymbolizer is TMZoomSpecificPointSympolizer pointSymbolizer)
                pointSymbolizer.SetZoomingEnabled(true, _shCntrl.InnerControl.Map.Zoom);

            // With zooming the map moves to the given stations; otherwise only the current view is
            // redrawn.
            if (zooming) _shCntrl.ZoomToStations(mStns);
            else _shCntrl.RefreshMapImage();
        }

        public void ClearHighlights()
        {
            // The Parent checks keep repeated calls from removing a layer that is not attached,
            // and resetting Parent lets the highlight methods attach it again later.
            if (_lrHighlight.Parent != null)
            {
                _lrHighlight.Parent = null;
                _root.Layers.Remove(_lrHighlight);
            }

            if (_lrStnHighlight.Parent != null)
            {
                _lrStnHighlight.Parent = null;
                _root.Layers.Remove(_lrStnHighlight);
            }

            _lrHighlight.Clear();
            _lrStnHighlight.Clear();
            _shCntrl.RefreshMapImage();
        }

        /// <summary>
        /// Проверка координат объекта - МЕРКАТОР
        /// </summary>
        /// <param name="coord"></param>
        /// <returns></returns>
        private bool ValidateMapObjectLatLongCoord(PointF coord)
        {
            // Converts the point with the Mercator transform, passing X as the first coordinate
            // and Y as the second, and accepts it only if the result lies inside the stored
            // maximum extents.
            return _maxExtents.Contains(MercTransf.MathTransform.Transform(new Coordinate(coord.X, coord.Y)));
        }
    }
}
