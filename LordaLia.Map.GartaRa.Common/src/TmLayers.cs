/*
 * Defines the SharpMap layer types the map uses: vector and label layers whose features live in an
 * in-memory GeometryFeatureProvider table with key, caption and tooltip columns, groups that
 * bundle such layers, and a layer for stacks of objects sharing one coordinate. Hit testing runs
 * through FindObject, which turns a click location and the map size of one pixel into a box around
 * each symbol or label. GetObjTooltip and CreateSelectedLayers build on a found row; the latter
 * yields a copy of the row in a front layer and a magenta block under it in a back layer. The
 * static transformations must be set before any layer is built or queried, because constructors
 * copy MercTransf and the hit tests call both.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using GeoAPI.CoordinateSystems.Transformations;
using GeoAPI.Geometries;

using SharpMap.Data;
using SharpMap.Data.Providers;
using SharpMap.Layers;
using SharpMap.Rendering.Symbolizer;
using SharpMap.Styles;
using IProvider = SharpMap.Data.Providers.IProvider;

#endregion Using

// ReSharper disable InconsistentNaming
namespace LordaLia.Map.GartaRa.Common
{
    /// <summary>
    /// Holder for the shared column names, sizing constants, coordinate transformations and the
    /// nested layer types; it keeps no instance state of its own.
    /// </summary>
    public class TmLayers
    {
        /// <summary>
        /// Column in every default layer table that carries the object key returned in
        /// SelectedObjectExt; the vector and label constructors create it together with the caption
        /// and tooltip columns.
        /// </summary>
        public const string _ObjKeyColumn = "MapObjKey";
        public const string _CaptionColumn = "Caption";
        public const string _TooltipColumn = "Tooltip";
        /// <summary>
        /// Added only by GroupingLayer's constructor, together with the group tooltip caption
        /// column.
        /// </summary>
        public const string _UniqThemeColumn = "StyleIdx";
        /// <summary>
        /// Read from station rows when building the station tooltip, which joins the esr value and
        /// this column with a space.
        /// </summary>
        public const string _StationShortNameColumn = "name_ru";
        public const string _StationEsrColumn = "esr";
        public const string _EsrKeyIconsColumn = "esrKey";
        public const string _StationLayerEsrKey = "esr";
        public const string _NonRoadJunctionColumn = "junctionty";
        public const string _RoadJunctionColumn = "rway_kod";
        public const string _StationLabelPositionColumn = "labelPosit";
        /// <summary>
        /// Separator placed between object ids when GroupingLayer reports a click on a stack of
        /// several objects.
        /// </summary>
        public const string _GroupingIdSplitString = "#";
        public const string _GroupTooltipCaptionColumn = "GroupTooltipCaption";

        private const int _baseLabelHaloUp = 3;
        private const int _baseLabelHaloDown = 4;
        private const int _baseLabelHaloLeft = 4;
        private const int _baseLabelHaloRight = 4;

        /// <summary>
        /// Pixels added to the symbol's width and height for the magenta backing bitmap behind a
        /// selected vector object; a 20x20 symbol gets a 24x24 block.
        /// </summary>
        private const int _mapObjSelectionSizePlus = 4;
        /// <summary>
        /// Pixels added to the measured text size for the backing block behind a selected label;
        /// text measuring 60x14 gets a 70x24 block.
        /// </summary>
        private const int _mapObjLabelSelectionSizePlus = 10;

        public const int _tooltipXOffset = 8;
        private const int _tooltipYOffset = -8;

        public static IGeometryFactory GeomFactory { get; set; }
        /// <summary>
        /// Forward transformation copied into each layer's CoordinateTransformation when it is
        /// built and used by TmLabelLayer.FindObject to place each label; it must be set before
        /// constructing layers, because constructors copy the value current at that moment.
        /// </summary>
        public static ICoordinateTransformation MercTransf { get; set; }
        /// <summary>
        /// Applied by the vector hit tests to the corners of the click box before that box is
        /// compared with feature coordinates.
        /// </summary>
        public static ICoordinateTransformation MercToWgsTransf { get; set; }

        /// <summary>
        /// Extra state shared by vector, label and group layers: the object category that drives
        /// hit testing, the edit and click flags, and the owning group.
        /// </summary>
        public interface ITmBaseLayer : ILayer
        {
            StaticTypeEnum StaticType { get; }
            bool Editable { get; set; }
            bool ClickSelectable { get; set; }
            TmLayerGroup Parent { get; set; }
        }

        /// <summary>
        /// Hit-test and selection operations implemented by the vector and label layers; group
        /// layers don't implement it.
        /// </summary>
        public interface ITmLayerOperations
        {
            /// <summary>
            /// A null result means nothing was hit; both implementations derive their tooltip from
            /// this result, so a null here also means no tooltip.
            /// </summary>
            SelectedObjectExt FindObject(Coordinate wgsLocation, double pixelWidth, double pixelHeight);
            TooltipObj GetObjTooltip(Coordinate wgsLocation, double pixelWidth, double pixelHeight);
            (ITmBaseLayer tmBaseLayer, TmVectorLayer tmVectLayerSelected) CreateSelectedLayers(FeatureDataRow FDRow);
            /// <summary>
            /// Returns whether any features existed before emptying; the implementations throw for
            /// data sources that aren't a GeometryFeatureProvider.
            /// </summary>
            bool Clear();
        }

        /// <summary>
        /// Point and line layer whose features live in a GeometryFeatureProvider; its hit test
        /// picks the geometry used for matching according to StaticType.
        /// </summary>
        [Serializable]
        public class TmVectorLayer : VectorLayer, ITmBaseLayer, ITmLayerOperations
        {
            public StaticTypeEnum StaticType { get; }
            public TmLayerGroup Parent { get; set; }
            public bool Editable { get; set; }
            public bool ClickSelectable { get; set; }


            /// <summary>
            /// Convenience constructor that passes isEmpty as false, so the default feature table
            /// is built.
            /// </summary>
            public TmVectorLayer(string layerName, StaticTypeEnum staticType, bool editable, bool clickSelectable)
                : this(layerName, staticType, editable, clickSelectable, false)
            {
            }

            /// <summary>
            /// With isEmpty true only the flags and smoothing are set, and DataSource and
            /// CoordinateTransformation stay unset; CreateSelectedLayers relies on this and assigns
            /// both in its initializer. Otherwise the layer gets an empty table with key, caption
            /// and tooltip columns and the current MercTransf.
            /// </summary>
            public TmVectorLayer(string layerName, StaticTypeEnum staticType, bool editable, bool clickSelectable, bool isEmpty)
                : base(layerName)
            {
                StaticType = staticType;
                Editable = editable;
                ClickSelectable = clickSelectable;
                SmoothingMode = SmoothingMode.AntiAlias;

                if (isEmpty)
                {
                    return;
                }

                var features = new FeatureDataTable();
                features.Columns.Add(_ObjKeyColumn);
                features.Columns.Add(_CaptionColumn);
                features.Columns.Add(_TooltipColumn);

                DataSource = new GeometryFeatureProvider(features);
                CoordinateTransformation = MercTransf;
            }

            /// <summary>
            /// Stations are matched through the provider's spatial query on a box sized from the
            /// station symbol; icon-style objects by scanning every row against a box sized and
            /// shifted by the symbol and its offset. Any other StaticType returns null.
            /// </summary>
            public virtual SelectedObjectExt FindObject(Coordinate wgsLocation, double pixelWidth, double pixelHeight)
            {
                var wgsLocalEnv = new Envelope(wgsLocation);

                if (StaticType == StaticTypeEnum.Station)
                {
                    // Half the symbol width in pixels times the map size of a pixel gives the
                    // half-size of the box; a 10 px symbol at 5 units per pixel gives 25 units on
                    // either side of the click.
                    var deltaX = Style.SymbolSize.Width * pixelWidth / 2;
                    var deltaY = Style.SymbolSize.Width * pixelHeight / 2;
                    var envMax = wgsLocalEnv.Clone();
                    envMax.ExpandBy(deltaX, deltaY);

                    // Quick rejection: when the expanded box misses the layer's whole extent, no
                    // provider query is made.
                    if (!Envelope.Intersects(envMax))
                    {
                        return null;
                    }

                    // Both corners are transformed separately and the envelope is rebuilt from
                    // them, so the box passed to the provider is in the transformed space.
                    var invertedStationEnv = new Envelope(MercToWgsTransf.MathTransform.Transform(new Coordinate(envMax.MinX, envMax.MinY)),
                                                          MercToWgsTransf.MathTransform.Transform(new Coordinate(envMax.MaxX, envMax.MaxY)));
                    var iproviderStation = (IProvider)DataSource;

                    // Reverse moves the last returned id to the front, so the station chosen is
                    // the last one the provider reports for the box; only that one row goes into
                    // the result.
                    var stationSelectedInView = iproviderStation.GetObjectIDsInView(invertedStationEnv).Reverse().ToList();
                    if (stationSelectedInView.Count > 0)
                    {
                        var firstSelectROw = iproviderStation.GetFeature(stationSelectedInView[0]);
                        // Stations are keyed by their esr column, not by the object-key column
                        // used by the other types.
                        return new SelectedObjectExt(StaticType,
                                                     this,
                                                     firstSelectROw[_StationEsrColumn].ToString(),
                                                     new List<(SharpMap.Layers.ILayer, FeatureDataRow)> { (this, firstSelectROw) });
                    }

                    return null;
                }

                if (StaticType == StaticTypeEnum.SimpleMapObject || StaticType == StaticTypeEnum.ComplexMapObject || StaticType == StaticTypeEnum.MapIcons ||
                    StaticType == StaticTypeEnum.RouteIcons || StaticType == StaticTypeEnum.Highlight || StaticType == StaticTypeEnum.Grouping)
                {
                    Size objSymbolSize;
                    PointF objSymbolOffset;

                    // The raster point symbolizer is used when it holds an image, otherwise the
                    // plain style symbol; with neither there is no clickable footprint and the
                    // method returns null.
                    if (Style.PointSymbolizer is RasterPointSymbolizer rps && rps.Symbol != null)
                    {
                        objSymbolSize = Style.PointSymbolizer.Size;
                        objSymbolOffset = rps.Offset;
                    }
                    else if (Style.Symbol != null)
                    {
                        objSymbolSize = Style.SymbolSize;
                        objSymbolOffset = Style.SymbolOffset;
                    }
                    else
                    {
                        return null;
                    }

                    // The box is the symbol's pixel rectangle scaled by the pixel size and shifted
                    // by the offset, with the X offset subtracted and the Y offset added; sizes
                    // are halved in integer arithmetic, so a 15 px width counts as 7. Example: a
                    // 16x16 symbol with offset (0,-8) at 2 units per pixel spans X from -16 to +16
                    // and Y from -32 to 0 around the click.
                    var ignoreIconEnvMin = new Coordinate(wgsLocation.CoordinateValue.X + pixelWidth * (-objSymbolOffset.X - (objSymbolSize.Width / 2)),
                                                          wgsLocation.CoordinateValue.Y + pixelHeight * (objSymbolOffset.Y - (objSymbolSize.Height / 2)));
                    var ignoreIconEnvMax = new Coordinate(wgsLocation.CoordinateValue.X + pixelWidth * (-objSymbolOffset.X + (objSymbolSize.Width / 2)),
                                                          wgsLocation.CoordinateValue.Y + pixelHeight * (objSymbolOffset.Y + (objSymbolSize.Height / 2)));

                    var invertedIconEnv = new Envelope(MercToWgsTransf.MathTransform.Transform(ignoreIconEnvMin),
                                                       MercToWgsTransf.MathTransform.Transform(ignoreIconEnvMax));

                    // Rows are tested in table order and the first whose coordinate falls inside
                    // wins, so among overlapping icons the earliest-added row is returned.
                    foreach (FeatureDataRow featureDataRow in ((GeometryFeatureProvider)DataSource).Features)
                    {
                        // Only the geometry's Coordinate value is tested, not its full shape.
                        if (!invertedIconEnv.Intersects(featureDataRow.Geometry.Coordinate))
                        {
                            continue;
                        }

                        var objKey = featureDataRow[_ObjKeyColumn].ToString();
                        return new SelectedObjectExt(StaticType, this, objKey, new List<(SharpMap.Layers.ILayer, FeatureDataRow)> { (this, featureDataRow) });
                    }

                    return null;
                }

                return null;
            }

            /// <summary>
            /// The tooltip text comes from the row FindObject picks: esr plus short name for
            /// stations, the Tooltip column for the simpler icon types. ComplexMapObject and
            /// Grouping fall through to null here.
            /// </summary>
            public virtual TooltipObj GetObjTooltip(Coordinate wgsLocation, double pixelWidth, double pixelHeight)
            {
                if (StaticType == StaticTypeEnum.Station)
                {
                    var stationSelFirst = FindObject(wgsLocation, pixelWidth, pixelHeight);
                    if (stationSelFirst == null)
                    {
                        return null;
                    }

                    // FDRows[0] is the single row FindObject placed in its list.
                    var fdr = stationSelFirst.FDRows[0].Row;
                    return new TooltipObj(null, $"{fdr[_StationEsrColumn]} {fdr[_StationShortNameColumn]}");
                }

                if (StaticType == StaticTypeEnum.SimpleMapObject || StaticType == StaticTypeEnum.MapIcons || StaticType == StaticTypeEnum.RouteIcons || StaticType == StaticTypeEnum.Highlight)
                {
                    var objSelFirst = FindObject(wgsLocation, pixelWidth, pixelHeight);
                    if (objSelFirst == null)
                    {
                        return null;
                    }

                    var fdr = objSelFirst.FDRows[0].Row;

                    return new TooltipObj(null, fdr[_TooltipColumn].ToString());
                }

                return null;
            }

            /// <summary>
            /// Builds two layers to highlight one row: a front copy drawn with the row's resolved
            /// style and a back layer that shows a magenta block under it. The schema comes from
            /// feature 0 of this layer, so the layer needs at least one feature, and FDRow must
            /// match that column layout because values are copied by position through ItemArray.
            /// </summary>
            public virtual (ITmBaseLayer tmBaseLayer, TmVectorLayer tmVectLayerSelected) CreateSelectedLayers(FeatureDataRow FDRow)
            {
                var newLayerName = LayerName + "_SelFront";
                // Clone copies the table's columns but not its rows, so the new table starts
                // empty.
                var features = ((FeatureDataTable)((IProvider)DataSource).GetFeature(0).Table).Clone();
                var fdRow = features.NewRow();
                fdRow.ItemArray = FDRow.ItemArray;
                fdRow.Geometry = FDRow.Geometry;
                features.AddRow(fdRow);

                // With a theme set, the style is the one the theme yields for this row, so the
                // highlight looks like the drawn object; the theme must return a VectorStyle, and
                // it is also handed to the front layer.
                var styleForSel = Theme == null ? Style : (VectorStyle)Theme.GetStyle(FDRow);
                var layerSelFront = new TmVectorLayer(newLayerName, StaticType, false, false, true)
                {
                    Style         = styleForSel.Clone(),
                    Theme         = Theme,
                    DataSource    = new GeometryFeatureProvider(features),
                    CoordinateTransformation = MercTransf
                };

                newLayerName = LayerName + "_SelBack";

                // Without a symbol image the block is sized from PointSize truncated to int; a
                // PointSize of 8.6 gives 8, then 12 with the margin.
                var symbolSize = Style.Symbol != null ? Style.SymbolSize : new Size((int)Style.PointSize, (int)Style.PointSize);
                var backImg = new Bitmap(symbolSize.Width + _mapObjSelectionSizePlus, symbolSize.Height + _mapObjSelectionSizePlus);
                using (var gr = Graphics.FromImage(backImg))
                {
                    gr.FillRectangle(Brushes.Magenta, 0, 0, backImg.Width, backImg.Height);
                }

                // A second empty table gives the back layer its own copy of the row, so the two
                // layers don't share one table.
                features = features.Clone();
                fdRow = features.NewRow();
                fdRow.ItemArray = FDRow.ItemArray;
                fdRow.Geometry = FDRow.Geometry;
                features.AddRow(fdRow);

                // The back layer gets no theme and keeps the default style its base class creates,
                // which the following lines adjust.
                var layerSelBack = new TmVectorLayer(newLayerName, StaticType, false, false, true)
                {
                    DataSource               = new GeometryFeatureProvider(features),
                    CoordinateTransformation = MercTransf
                };

                layerSelBack.Style.MaxVisible = Style.MaxVisible;
                layerSelBack.Style.MinVisible = Style.MinVisible;
                layerSelBack.Style.Symbol     = backImg;
                // The block uses the object's symbol offset so it sits under the icon.
                layerSelBack.Style.SymbolOffset = Style.SymbolOffset;

                // Callers receive the front layer first and the back layer second.
                return (layerSelFront, layerSelBack);
            }

            /// <summary>
            /// Returns true only when rows were removed; a null DataSource gives false rather than
            /// an error.
            /// </summary>
            public bool Clear()
            {
                if (DataSource == null)
                {
                    return false;
                }

                if (!(DataSource is GeometryFeatureProvider geomFeatureProvider))
                {
                    throw new ArgumentException($"Clear with datasource type: {DataSource.GetType()} is not supported");
                }
                var retVal = geomFeatureProvider.Features.Count > 0;
                geomFeatureProvider.Features.Clear();
                return retVal;
            }


            //                                      Копия при переносе                                            
            public void LoadTemplate(VectorLayer vector)
            {
                #region copy from layer
                // Settings are taken from the template by plain assignment, and nothing is cloned
                // in this method, so DataSource, Style, themes and transformations refer to the
                // objects the template holds.
                this.CacheExtent = vector.CacheExtent;
                this.ClippingEnabled = vector.ClippingEnabled;
                this.CoordinateTransformation = vector.CoordinateTransformation;
                this.DataSource = vector.DataSource;
                this.Enabled = vector.Enabled;
                this.MaxVisible = vector.MaxVisible;
                this.MinVisible = vector.MinVisible;
                this.Proj4Projection = vector.Proj4Projection;
                this.ReverseCoordinateTransformation = vector.ReverseCoordinateTransformation;
                this.SmoothingMode = vector.SmoothingMode;
                this.Style = vector.Style;
                this.Theme = vector.Theme;
                this.Themes = vector.Themes;
                this.VisibilityUnits = vector.VisibilityUnits;
                // Runs after Style is taken over, so the assigned style gets the template's
                // visibility units; moved above, it would change the style being replaced.
                this.Style.VisibilityUnits = vector.VisibilityUnits;
                #endregion copy from layer
            }
        }

        /// <summary>
        /// Text layer over the same three-column table, drawing the caption column by default; its
        /// hit test measures each label's rendered text.
        /// </summary>
        public class TmLabelLayer : LabelLayer, ITmBaseLayer, ITmLayerOperations
        {
            public StaticTypeEnum StaticType { get; }
            public bool Editable { get; set; }
            public bool ClickSelectable { get; set; }
            public TmLayerGroup Parent { get; set; }


            public TmLabelLayer(string layerName, StaticTypeEnum staticType, bool editable, bool clickSelectable)
                : this(layerName, staticType, editable, clickSelectable, false)
            {
            }

            /// <summary>
            /// Same isEmpty behaviour as the vector layer; only a filled layer gets LabelColumn set
            /// to the caption column.
            /// </summary>
            public TmLabelLayer(string layerName, StaticTypeEnum staticType, bool editable, bool clickSelectable, bool isEmpty)
                : base(layerName)
            {
                StaticType = staticType;
                Editable = editable;
                ClickSelectable = clickSelectable;
                SmoothingMode = SmoothingMode.AntiAlias;

                if (isEmpty)
                {
                    return;
                }

                LabelColumn = _CaptionColumn;

                var features = new FeatureDataTable();
                features.Columns.Add(_ObjKeyColumn);
                features.Columns.Add(_CaptionColumn);
                features.Columns.Add(_TooltipColumn);

                DataSource = new GeometryFeatureProvider(features);
                CoordinateTransformation = MercTransf;
            }

            /// <summary>
            /// Only SimpleMapObject, ComplexMapObject and RouteLabel are hit-tested; each row's
            /// label box is rebuilt from the text size in pixels, the style offset and the pixel
            /// size, and the first row whose box contains the location is returned.
            /// </summary>
            public SelectedObjectExt FindObject(Coordinate wgsLocation, double pixelWidth, double pixelHeight)
            {
                if (StaticType == StaticTypeEnum.SimpleMapObject || StaticType == StaticTypeEnum.ComplexMapObject || StaticType == StaticTypeEnum.RouteLabel)
                {
                    var offset = Style.Offset;
                    var font = Style.Font;

                    var wgsLocalEnv = new Envelope(wgsLocation);
                    foreach (FeatureDataRow featureDataRow in ((GeometryFeatureProvider)DataSource).Features)
                    {
                        // Each feature coordinate goes through the forward transformation before
                        // the box is built around it.
                        var labelCoordMerc = MercTransf.MathTransform.Transform(featureDataRow.Geometry.Coordinate);

                        // Text is measured in pixels with the style font for every row on every
                        // call.
                        var metrics = TextRenderer.MeasureText(featureDataRow[LabelColumn].ToString(), font);

                        // this is not cool, we have label size in pixels (for 96dpi display) only
                        var lblMercMin = new Coordinate(labelCoordMerc.CoordinateValue.X + (offset.X - metrics.Width / 2) * pixelWidth,
                                                        labelCoordMerc.CoordinateValue.Y - (offset.Y - metrics.Height / 2) * pixelHeight);
                        // The X offset is added and the Y offset subtracted, with integer halving
                        // of the text size. Example: text 60x14, offset (10,0), 2 units per pixel
                        // spans X from -40 to +80 and Y from +14 to -14 around the label point;
                        // the Envelope orders the corners.
                        var lblMercMax = new Coordinate(labelCoordMerc.CoordinateValue.X + (offset.X + metrics.Width / 2) * pixelWidth,
                                                        labelCoordMerc.CoordinateValue.Y - (offset.Y + metrics.Height / 2) * pixelHeight);
                        var lblMercEnv = new Envelope(lblMercMin, lblMercMax);

                        // The location is a zero-size envelope, so this is a point-in-box test.
                        if (wgsLocalEnv.Intersects(lblMercEnv))
                        {
                            return new SelectedObjectExt(StaticType,
                                                         this,
                                                         featureDataRow[_ObjKeyColumn].ToString(),
                                                         new List<(SharpMap.Layers.ILayer, FeatureDataRow)> { (this, featureDataRow) });
                        }
                    }

                    return null;
                }

                return null;
            }

            /// <summary>
            /// Only route labels give tooltips, taken from the tooltip column of the found row.
            /// </summary>
            public TooltipObj GetObjTooltip(Coordinate wgsLocation, double pixelWidth, double pixelHeight)
            {
                if (StaticType != StaticTypeEnum.RouteLabel)
                {
                    return null;
                }

                var objSelFirst = FindObject(wgsLocation, pixelWidth, pixelHeight);
                if (objSelFirst == null)
                {
                    return null;
                }

                return new TooltipObj(null, objSelFirst.FDRows[0].Row[_TooltipColumn].ToString());
            }

            /// <summary>
            /// Mirrors the vector version, but the front copy is a label layer that carries over
            /// the label column, filter, priority, rotation and smoothing settings, and the back
            /// block is sized from the measured label text.
            /// </summary>
            public (ITmBaseLayer tmBaseLayer, TmVectorLayer tmVectLayerSelected) CreateSelectedLayers(FeatureDataRow FDRow)
            {
                var newLayerName = LayerName + "_SelFront";
                var features = ((FeatureDataTable)((IProvider)DataSource).GetFeature(0).Table).Clone();
                var fdRow = features.NewRow();
                fdRow.ItemArray = FDRow.ItemArray;
                fdRow.Geometry = FDRow.Geometry;
                features.AddRow(fdRow);

                var layerSelFront = new TmLabelLayer(newLayerName, StaticType, false, false, true)
                {
                    LabelColumn              = LabelColumn,
                    LabelFilter              = LabelFilter,
                    PriorityColumn           = PriorityColumn,
                    Priority                 = Priority,
                    RotationColumn           = RotationColumn,
                    SmoothingMode            = SmoothingMode,
                    Style                    = Style.Clone(),
                    DataSource               = new GeometryFeatureProvider(features),
                    CoordinateTransformation = MercTransf
                };

                newLayerName = LayerName + "_SelBack";

                // The label column is read by ordinal from the selected row's values, then
                // measured in pixels with this layer's font.
                var textSize = TextRenderer.MeasureText(FDRow.ItemArray[features.Columns[LabelColumn].Ordinal].ToString(), Style.Font);

                var backImg = new Bitmap(textSize.Width + _mapObjLabelSelectionSizePlus, textSize.Height + _mapObjLabelSelectionSizePlus);
                using (var gr = Graphics.FromImage(backImg))
                {
                    gr.FillRectangle(Brushes.Magenta, 0, 0, backImg.Width, backImg.Height);
                }

                features = features.Clone();
                fdRow = features.NewRow();
                fdRow.ItemArray = FDRow.ItemArray;
                fdRow.Geometry = FDRow.Geometry;
                features.AddRow(fdRow);

                // The block behind a label is a vector layer whose symbol offset is the label
                // style's Offset.
                var layerSelBack = new TmVectorLayer(newLayerName, StaticType, false, false, true)
                {
                    DataSource               = new GeometryFeatureProvider(features),
                    CoordinateTransformation = MercTransf
                };

                layerSelBack.Style.MaxVisible = Style.MaxVisible;
                layerSelBack.Style.MinVisible = Style.MinVisible;
                layerSelBack.Style.Symbol     = backImg;
                layerSelBack.Style.SymbolOffset = Style.Offset;

                return (layerSelFront, layerSelBack);
            }

            /// <summary>
            /// Same contract as the vector layer's Clear.
            /// </summary>
            public bool Clear()
            {
                if (DataSource == null)
                {
                    return false;
                }

                if (!(DataSource is GeometryFeatureProvider geomFeatureProvider))
                {
                    throw new ArgumentException($"Clear with datasource type: {DataSource.GetType()} is not supported");
                }
                var retVal = geomFeatureProvider.Features.Count > 0;
                geomFeatureProvider.Features.Clear();
                return retVal;
            }

            /// <summary>
            /// Returns 1 when the column was switched and 0 when the layer's own table lacks it; a
            /// layer without a GeometryFeatureProvider skips the check and accepts the name.
            /// TmLayerGroup adds these results up.
            /// </summary>
            public int SetLabelColumnName(string name)
            {
                var featureCollection = (DataSource as GeometryFeatureProvider)?.Features.Columns;
                if (featureCollection  != null && !featureCollection.Contains(name))
                {
                    return 0;
                }
                LabelColumn = name;
                return 1;
            }
            //                                      Копия при переносе                                            
            public void LoadTemplate(LabelLayer label, Font defaultFont)
            {
                #region copy from layer
                // As in the vector version, values are assigned without cloning in this block;
                // only the font below is cloned.
                this.CacheExtent = label.CacheExtent;
                this.LabelColumn = label.LabelColumn;
                this.Priority = label.Priority;
                this.PriorityColumn = label.PriorityColumn;
                this.RotationColumn = label.RotationColumn;
                this.SmoothingMode = label.SmoothingMode;
                this.LabelFilter = label.LabelFilter;
                this.Style = label.Style;
                this.CoordinateTransformation = label.CoordinateTransformation;
                this.DataSource = label.DataSource;
                this.Enabled = label.Enabled;
                this.MaxVisible = label.MaxVisible;
                this.MinVisible = label.MinVisible;
                this.Proj4Projection = label.Proj4Projection;
                this.ReverseCoordinateTransformation = label.ReverseCoordinateTransformation;
                this.SmoothingMode = label.SmoothingMode;
                this.Style = label.Style;
                this.Theme = label.Theme;
                this.VisibilityUnits = label.VisibilityUnits;
                this.Style.VisibilityUnits = label.VisibilityUnits;
                #endregion copy from layer

                // The font ends up as a clone, either of the template's font or of defaultFont
                // when the template has none, so the layer holds a Font object distinct from the
                // one passed in; defaultFont must be non-null in that case.
                if (label.Style.Font == null)
                {
                    // don't taintClone current font!
                    Style.Font = (Font)defaultFont.Clone();
                }
                else
                {
                    Style.Font = (Font)label.Style.Font.Clone();
                }
            }
        }

        /// <summary>
        /// Layer group carrying the same extra state; MapObjectLayer sets itself as Parent of the
        /// layers it creates.
        /// </summary>
        public class TmLayerGroup : LayerGroup, ITmBaseLayer
        {
            public TmLayerGroup Parent { get; set; }
            public bool Editable { get; set; }
            public bool ClickSelectable { get; set; }
            public StaticTypeEnum StaticType { get; }

            /// <summary>
            /// The setter passes the value to each direct child only when it changes the group's
            /// own state; setting the same value again does nothing, even if children were switched
            /// individually in the meantime.
            /// </summary>
            public new bool Enabled
            {
                get => base.Enabled;
                set
                {
                    if (base.Enabled != value)
                    {
                        base.Enabled = value;
                        foreach (var layer in Layers)
                        {
                            layer.Enabled = value;
                        }
                    }
                }
            }

            /// <summary>
            /// Process-wide counter for generated names; each construction without a name takes the
            /// next number, giving LG_1, LG_2 and so on.
            /// </summary>
            static int _layerIdx = 1;
            static string GetUniqLayerName() => $"LG_{_layerIdx++}";


            public TmLayerGroup(StaticTypeEnum staticType, bool editable, bool clickSelectable)
                : this(GetUniqLayerName(), staticType, editable, clickSelectable)
            {
            }

            public TmLayerGroup(string layerName, StaticTypeEnum staticType, bool editable, bool clickSelectable)
                : base(layerName)
            {
                StaticType = staticType;
                Editable = editable;
                ClickSelectable = clickSelectable;
                CoordinateTransformation = MercTransf;
            }

            /// <summary>
            /// Walks the child layers recursively and returns how many label layers accepted the
            /// name; vector layers and other types are skipped. Example: a nested group holding two
            /// label layers, one lacking the column, adds 1.
            /// </summary>
            public int SetLabelColumnName(string name)
            {
                var res = 0;
                foreach (var layer in Layers)
                {
                    switch (layer)
                    {
                        case TmLayerGroup tmLayerGroup:
                            res += tmLayerGroup.SetLabelColumnName(name);
                            break;

                        case TmLabelLayer tmLabelLayer:
                            res += tmLabelLayer.SetLabelColumnName(name);
                            break;
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// Pairs a vector layer for the object's geometry or icon with a label layer for its
        /// caption under one group, both sharing type, visibility range and parent link.
        /// </summary>
        public class MapObjectLayer : TmLayerGroup
        {
            readonly TmLabelLayer _labelLayer;
            readonly TmVectorLayer _vectorLayer;

            /// <summary>
            /// The group is click-selectable if either child is; pen must be non-null, since its
            /// color also fills the label background.
            /// </summary>
            public MapObjectLayer(StaticTypeEnum staticType,
                                  Image img,
                                  Font font,
                                  PointF imgOffset,
                                  PointF captionOffset,
                                  Pen pen,
                                  Color foreColor,
                                  string layerName,
                                  bool editable,
                                  bool vectorClickSelectable,
                                  bool labelClickSelectable,
                                  double minVisible,
                                  double maxVisible,
                                  ILineSymbolizer vectorLineSymolizer)
                : base(layerName, staticType, editable, vectorClickSelectable || labelClickSelectable)
            {
                // vector layer
                _vectorLayer = new TmVectorLayer(layerName + "_vect", staticType, editable, vectorClickSelectable)
                {
                    MaxVisible = maxVisible,
                    MinVisible = minVisible,
                    Parent = this
                };
                _vectorLayer.Style.Line = pen;

                // Without an image PointSize becomes 0, so points get no marker; the line
                // symbolizer is applied only together with an image.
                if (img != null)
                {
                    _vectorLayer.Style.LineSymbolizer = vectorLineSymolizer;
                    _vectorLayer.Style.Symbol = img;
                    _vectorLayer.Style.SymbolOffset = imgOffset;
                }
                else
                {
                    _vectorLayer.Style.PointSize = 0;
                }

                // label layer
                _labelLayer = new TmLabelLayer(layerName + "_label", staticType, editable, labelClickSelectable)
                {
                    MaxVisible = maxVisible,
                    MinVisible = minVisible,
                    Parent = this
                };
                _labelLayer.Style.Offset          = captionOffset;
                _labelLayer.Style.Font            = font;
                _labelLayer.Style.BackColor       = new SolidBrush(pen.Color);
                _labelLayer.Style.ForeColor       = foreColor;

                // group layer
                MaxVisible = maxVisible;
                MinVisible = minVisible;

                // The vector layer is added before the label layer.
                Layers.Add(_vectorLayer);
                Layers.Add(_labelLayer);
            }

            public TmLabelLayer MapObjectLabelsLayer => _labelLayer;

            public TmVectorLayer MapObjectVectorLayer => _vectorLayer;

            /// <summary>
            /// Both children are disposed here, then the base cleanup runs.
            /// </summary>
            protected override void ReleaseManagedResources()
            {
                _labelLayer?.Dispose();
                _vectorLayer?.Dispose();
                base.ReleaseManagedResources();
            }
        }

        /// <summary>
        /// Vector layer for stacks of objects sharing one coordinate; GroupedObjsData maps each
        /// stack coordinate to its members and is filled by the caller, separately from the feature
        /// table.
        /// </summary>
        public class GroupingLayer : TmVectorLayer
        {
            public Dictionary<Coordinate, List<GroupData>> GroupedObjsData { get; } = new Dictionary<Coordinate, List<GroupData>>();

            public GroupingLayer(string layerName, bool editable, bool clickSelectable)
                : base(layerName, StaticTypeEnum.Grouping, editable, clickSelectable)
            {
                // Adds the group caption and style-index columns to the table the base constructor
                // created; the cast holds because the base builds a GeometryFeatureProvider when
                // isEmpty is false.
                var dataTable = (DataSource as GeometryFeatureProvider).Features as DataTable;
                dataTable.Columns.Add(_GroupTooltipCaptionColumn);
                dataTable.Columns.Add(_UniqThemeColumn);
            }

            /// <summary>
            /// Uses the same symbol-based box as the base, but tests it against the dictionary keys
            /// instead of rows. A stack of several objects yields one result whose key joins all
            /// ids, e.g. "12#15", with no rows; a single object is reported as a SimpleMapObject of
            /// its own layer with an empty row list.
            /// </summary>
            public override SelectedObjectExt FindObject(Coordinate wgsLocation, double pixelWidth, double pixelHeight)
            {
                Size objSymbolSize;
                PointF objSymbolOffset;

                if (Style.PointSymbolizer is RasterPointSymbolizer rps && rps.Symbol != null)
                {
                    objSymbolSize = Style.PointSymbolizer.Size;
                    objSymbolOffset = rps.Offset;
                }
                else if (Style.Symbol != null)
                {
                    objSymbolSize = Style.SymbolSize;
                    objSymbolOffset = Style.SymbolOffset;
                }
                else
                {
                    return null;
                }

                var ignoreIconEnvMin = new Coordinate(wgsLocation.CoordinateValue.X + pixelWidth * (-objSymbolOffset.X - (objSymbolSize.Width / 2)),
                                                      wgsLocation.CoordinateValue.Y + pixelHeight * (objSymbolOffset.Y - (objSymbolSize.Height / 2)));
                var ignoreIconEnvMax = new Coordinate(wgsLocation.CoordinateValue.X + pixelWidth * (-objSymbolOffset.X + (objSymbolSize.Width / 2)),
                                                      wgsLocation.CoordinateValue.Y + pixelHeight * (objSymbolOffset.Y + (objSymbolSize.Height / 2)));

                var invertedIconEnv = new Envelope(MercToWgsTransf.MathTransform.Transform(ignoreIconEnvMin),
                                                   MercToWgsTransf.MathTransform.Transform(ignoreIconEnvMax));

                // The dictionary's enumeration order decides which stack wins when several keys
                // fall inside the box.
                foreach (var groupedObjsData in GroupedObjsData)
                {
                    if (!invertedIconEnv.Intersects(groupedObjsData.Key))
                    {
                        continue;
                    }

                    if (groupedObjsData.Value.Count > 1)
                    {
                        return new SelectedObjectExt(StaticType, this, string.Join(_GroupingIdSplitString, groupedObjsData.Value.Select(x => x.ObjId)), null);
                    }
                    else
                    {
                        var objKey = groupedObjsData.Value[0].ObjId;
                        var layer = groupedObjsData.Value[0].ObjSingleLayer;
                        return new SelectedObjectExt(StaticTypeEnum.SimpleMapObject,
                                                     layer,
                                                     objKey,
                                                     new List<(SharpMap.Layers.ILayer, FeatureDataRow)>());
                    }
                }
                return null;
            }

            public override TooltipObj GetObjTooltip(Coordinate wgsLocation, double pixelWidth, double pixelHeight)
            {
                // The base hit test is used because this class's FindObject returns no rows, while
                // the base, for the Grouping type, returns the matching table row whose caption
                // and tooltip columns are read here.
                var tmVectLayerSelFront = base.FindObject(wgsLocation, pixelWidth, pixelHeight);
                if (tmVectLayerSelFront == null)
                {
                    return null;
                }

                var row = tmVectLayerSelFront.FDRows[0].Row;
                return new TooltipObj { Caption = row[_GroupTooltipCaptionColumn].ToString(), ToolTip = row[_TooltipColumn].ToString() };
            }

            public override (ITmBaseLayer tmBaseLayer, TmVectorLayer tmVectLayerSelected) CreateSelectedLayers(FeatureDataRow FDRow)
            {
                // Stacks of more than one object, and coordinates missing from the dictionary, get
                // no highlight layers; the lookup needs the row coordinate to equal a stored key.
                if (!GroupedObjsData.TryGetValue(FDRow.Geometry.Coordinate, out var groupData) || groupData.Count > 1)
                {
                    return (null, null);
                }

                return base.CreateSelectedLayers(FDRow);
            }

            public FeatureDataRow GetFeatureRowByObjId(string objId)
            {
                // FirstOrDefault on the dictionary yields a default pair with a null Value when no
                // stack holds the id.
                var pair = GroupedObjsData.FirstOrDefault(x => x.Value.Any(y => y.ObjId == objId));
                if (pair.Value == null || !(DataSource is GeometryFeatureProvider geomFeatureProvider))
                {
                    return null;
                }

                var mercCoordinate = pair.Key;
                // The row is found by 2D coordinate equality with the stack key, so Z values are
                // ignored and the first equal row is returned.
                foreach (FeatureDataRow featureDataRow in geomFeatureProvider.Features.Rows)
                {
                    if (featureDataRow.Geometry.Coordinate.Equals2D(mercCoordinate))
                    {
                        return featureDataRow;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// One member of a stack: the layer that holds the object on its own, its id, its tooltip
        /// text and its style index string.
        /// </summary>
        public class GroupData
        {
            public GroupData(ITmBaseLayer objSinglelayer, string id, string toolTip, string styleIdx)
            {
                ObjSingleLayer = objSinglelayer;
                ObjId = id;
                ObjToolTip = toolTip;
                StyleIdx = styleIdx;
            }

            public ITmBaseLayer ObjSingleLayer { get; }
            public string ObjId { get; }
            public string ObjToolTip { get; }
            public string StyleIdx { get; }
        }
    }
}
// ReSharper restore InconsistentNaming
