/*
 * Hosts a SharpMap MapBox and builds its map from a configuration folder. The constructor
 * registers NTS and ProjNet services globally and builds the transformations between a geographic
 * WGS84 system and the SRID 3857 system. It then parses colors and view settings and loads every
 * configured shape layer under the root layers kept by the draw-priority manager. Only after that
 * does it create the highlight, center-zoom, route and map-object helpers, which call back into
 * this control. MapBox mouse, zoom and center events keep the minimap rectangle and zoom notifier
 * in step and are raised again as this control's events; a click becomes a selection by walking
 * enabled, clickable layers from the top-most down. Setting SelectedObject rebuilds the layers
 * under the Selected root, and junction color changes rebuild the per-type style maps that the
 * single JunctionTheme draws with.
 */
using System;
using System.CodeDom;
using System.ComponentModel.Design;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using FileStorage;
using Common.Logging;
using GeoAPI;
using GeoAPI.CoordinateSystems;
using GeoAPI.CoordinateSystems.Transformations;
using GeoAPI.Geometries;
using NetTopologySuite;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using SharpMap.CoordinateSystems;
using SharpMap.Converters.WellKnownText;
using SharpMap.Data;
using SharpMap.Data.Providers;
using SharpMap;
using SharpMap.Layers;
using SharpMap.Rendering;
using SharpMap.Rendering.Thematics;
using SharpMap.Styles;
using LordaLia.Map.GartaRa.Common;
using LordaLia.Map.TMSymbolizers;
using Point = System.Drawing.Point;
using Common.Logging.Configuration;
using Common.Logging.Simple;
using ConsoleOutLogger = Common.Logging.Simple.ConsoleOutLogger;

namespace LordaLia.Map.GartaRa
{
    public partial class SharpControl : ITMSharpMapInner
    {
        /// <summary>
        /// Shared bold sans-serif font of size 8, exposed through DefaultFont and used as the
        /// starting LabelFont of every instance.
        /// </summary>
        private static readonly Font _defaultFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);

        private readonly MapBox _mBox;
        /// <summary>
        /// Created by the field initializer so that GetMapBox, called from the constructor, can
        /// size it and add it to the MapBox.
        /// </summary>
        private readonly MiniMap _miniMap = new MiniMap();
        private Owl.Windows.Forms.MultiColumnTreeExt.ToolTip _mbTooltip;
        /// <summary>
        /// An invisible child of the MapBox that every map tooltip is attached to, so one tooltip
        /// host serves all layers.
        /// </summary>
        private readonly Control _tltControl = new Control();
        /// <summary>
        /// Transforms from the geographic WGS84 system to the SRID 3857 system, both returned by
        /// GetCoordinateSystem; station coordinates pass through it before they are placed on the
        /// map.
        /// </summary>
        private readonly ICoordinateTransformation _mercTransf;
        /// <summary>
        /// Transforms the other way, from SRID 3857 map coordinates back to geographic WGS84.
        /// </summary>
        private readonly ICoordinateTransformation _mercToWgsTransf;
        private readonly DrawPriorityManager _priorManager;
        private GroupingManager _groupingManager;
        private FileStorageManager _storageManager;
        private readonly ExtResources _extRes;
        private readonly Localizer _localizer;
        private readonly RouteBuilder _routeBuilder;
        private readonly HighlightControl _hlControl;
        private readonly CenterZoomControl _czControl;
        private readonly RouteControl _rtControl;
        private readonly MapObjControl _moControl;
        /// <summary>
        /// Covers x and y from 0 to double.MaxValue, so SetSelectedMapObject reaches every feature
        /// whose coordinates are not negative.
        /// </summary>
        private readonly Envelope _maxMercEnvelope = new Envelope(0, double.MaxValue, 0, double.MaxValue);
        /// <summary>
        /// Starts empty and is grown once in the constructor to the default rectangle from the view
        /// settings; ZoomToBox falls back to it when it is given an empty rectangle.
        /// </summary>
        private readonly Envelope _defaultEnvelope = new Envelope();
        private readonly ZoomChangedNotifier _zoomNotifier = new ZoomChangedNotifier();
        private readonly SharpControlState _controlState = new SharpControlState();
        private readonly StationLabelThemeFactory _stationLabelThemeFactory = new StationLabelThemeFactory();

        /// <summary>
        /// Station index keyed by ESR code, filled once by LoadConfigSections; every station lookup
        /// in this control goes through it.
        /// </summary>
        private Dictionary<string, MStation> _MStns;      // stn layers name index
        private bool _navigatorVisible;
        private SelectedObjectExt _selObjExt;
        private int _stationIdx;
        /// <summary>
        /// Running counter used to give new layers unique names; LoadAllShapesViaConfig resets it
        /// to 0, and LayerIconCreate and LoadLayerData advance it.
        /// </summary>
        internal int _layerIdx;
        /// <summary>
        /// Holds the same list object the caller passed in, so UpdateJunctionSettings changes the
        /// caller's list and its JunctionColor items as well.
        /// </summary>
        private readonly List<JunctionColor> _junctionSettings;
        private ZoomSpecificSettings _highlightZoomSettings;
        private ConfigLayers _parsedConfig;
        private VectorStyle _stnConnTemplateStyle;
        private Font _innerFont;
        /// <summary>
        /// Outer key is a junction type cast to int and inner key a junction code; each value is a
        /// copy of the station-connection template style.
        /// </summary>
        private Dictionary<int, Dictionary<int, IStyle>> _stationConnThemeStyles;
        private Dictionary<int, UniqueValuesTheme<int>> _stationLabelThemes;
        private JunctionTheme _junctionTheme;
        private JunctionEnum _currentJunction;

        public SharpControl(string configFolder, List<JunctionColor> junctionSettings,
             Dictionary<LayerImageEnum, (Image Image, Point Offset)> images, Dictionary<CursorEnum, Cursor> cursors)
        {
            _junctionSettings = junctionSettings;
            _innerFont = DefaultFont;

            // The services must be registered globally before any transformation or geometry
            // factory is created, because TmLayers.GeomFactory below is taken from the registered
            // instance.
            var ntsGeometries = new NtsGeometryServices();

            var coorSystServ = new CoordinateSystemServices(new CoordinateSystemFactory(Encoding.ASCII),
                new CoordinateTransformationFactory(),
                SpatialReference.GetAllReferenceSystems());
            // setting global relationships
            GeometryServiceProvider.Instance = ntsGeometries;
            Session.Instance
                .SetGeometryServices(ntsGeometries)
                .SetCoordinateSystemServices(coorSystServ)
                .SetCoordinateSystemRepository(coorSystServ);
            
            // The tuple names are kept as returned: the first system is geographic WGS84 and the
            // second the SRID 3857 system, so _mercTransf goes from geographic to SRID 3857.
            var (mercCS, wgsCS) = GetCoordinateSystem();
            var transFact = new CoordinateTransformationFactory();
            _mercTransf = transFact.CreateFromCoordinateSystems(mercCS, wgsCS);
            _mercToWgsTransf = transFact.CreateFromCoordinateSystems(wgsCS, mercCS);

            // These static values must be in place before LoadAllShapesViaConfig, since loaded
            // layers and icon points use them.
            TmLayers.GeomFactory = GeometryServiceProvider.Instance.CreateGeometryFactory();
            TmLayers.MercTransf = _mercTransf;
            TmLayers.MercToWgsTransf = _mercToWgsTransf;

            // парсинг цветов для объектов
            ColorManager.ParseColors(configFolder);
            // The view settings supply the default rectangle and the extents and zoom limits that
            // GetMapBox applies.
            var viewSett = ConfigManager.ParseViewSettings(configFolder);
            _defaultEnvelope.ExpandToInclude(viewSett.DefaultRect);
            _mBox = GetMapBox(viewSett);
            // Needs the MapBox layer collections, so it must come after GetMapBox and before the
            // shapes are loaded under its root layers.
            _priorManager = new DrawPriorityManager(configFolder, _mBox.Map.Layers, _mBox.Map.BackgroundLayer);
            // Also parses the highlight zoom settings, which HighlightControl receives further
            // down, and fills the station index and junction theme; its false result, when the
            // templates fail to load, is not checked here.
            LoadAllShapesViaConfig(configFolder);

            _mBox.Map.BackColor = ColorManager.GetWaterColor();
            _mBox.MouseClick += MBox_MouseClick;
            _mBox.MouseDown += MBox_MouseDown;
            _mBox.MapZoomChanged += MBox_ZoomChanged;
            _mBox.MapCenterChanged += MBox_MapCenterChanged;
            _mBox.MouseHover += MBox_MouseHover;
            _mBox.MouseMove += MBox_HideToolTip;
            _mBox.MouseLeave += MBox_HideToolTip;
            // The tooltip is hidden on every move, leave, press and wheel, so it only stays up
            // while the mouse is still.
            _mBox.MouseDown += MBox_HideToolTip;
            _mBox.MouseWheel += MBox_HideToolTip;
            _miniMap.MiniMapChanged += MiniMap_MiniMapChanged;

            State = MapControlStateEnum.OK;

            // The UI culture of the constructing thread picks the localizer that the route helpers
            // below receive.
            var currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            _localizer = Localizer.GetLocalizer(currentCulture);

            _extRes = new ExtResources(images, cursors);
            _routeBuilder = new RouteBuilder(this, _extRes, _localizer);
            // Receives _highlightZoomSettings as it was after LoadAllShapesViaConfig parsed it;
            // the helpers are built last because they hold this control and may use its loaded
            // layers.
            _hlControl = new HighlightControl(this, _extRes, _zoomNotifier, _highlightZoomSettings);
            _czControl = new CenterZoomControl(this, _extRes);
            _rtControl = new RouteControl(this, _extRes, _localizer);
            _moControl = new MapObjControl(this);
        }

        #region Public
        public MapControlStateEnum State { get; }

        public double CurrentZoom
        {
            get => _mBox.Map.Zoom;
            // Setting the zoom updates the zoom notifier and the minimap rectangle before the
            // redraw.
            set
            {
                _mBox.Map.Zoom = value;
                _zoomNotifier.ZoomChanged(_mBox.Map.Zoom);
                SetRect4MiniMap(_mBox.Map.Envelope);
                RefreshImpl(false);
            }
        }

        public bool UseZoomCenter
        {
            get => _czControl.Visible;
            set => _czControl.Visible = value;
        }

        public Cursor Cursor
        {
            get => _mBox.Cursor;
            set => _mBox.Cursor = value;
        }

        /// <summary>
        /// Converted by RectangleFromEnvelope, so Y is the top (maximum) edge of the maximum
        /// extents.
        /// </summary>
        public RectangleF DefaultRectangle => RectangleFromEnvelope(_mBox.Map.MaximumExtents);

        public double MaxZoom => _mBox.Map.MaximumZoom;
        public double MinZoom => _mBox.Map.MinimumZoom;

        public RectangleF CurrentRectangle => GetMapBoxEnvelope();

        /// <summary>
        /// Separator used when grouping identifiers are joined into one string.
        /// </summary>
        public string GroupingIdSplitString => "#";

        public bool NavigatorVisible
        {
            get => _navigatorVisible;
            // SetRect4MiniMap does nothing while the navigator is hidden, so turning it on syncs
            // the rectangle with the current view at once.
            set
            {
                _navigatorVisible = value;
                _miniMap.Visible = value;
                if (value)
                    SetRect4MiniMap(_mBox.Map.Envelope);
            }
        }

        public event MouseEventHandler MouseClick;
        public event MouseEventHandler MouseDown;
        public event SelecteObjectEventHandler SelectedObjectChanged;
        public event MapZoomHandler ZoomChanged;

        public static Font DefaultFont => _defaultFont;

        public JunctionEnum CurrentJunction
        {
            get => _currentJunction;
            set
            {
                // Setting the same value again neither changes the theme nor redraws.
                if (_currentJunction == value)
                    return;
                _currentJunction = value;
                // Before GenerateThemes has run there is no theme; the value is stored and only
                // takes effect on the next change.
                if (_junctionTheme == null)
                    return;
                switch (_currentJunction)
                {
                    // ByRoad styles connections by the plain value of the road code attribute;
                    // None uses no attribute; every other type reads the junction-type attribute
                    // as a bit mask.
                    case JunctionEnum.ByRoad:
                        _junctionTheme.AttributeName = "rway_kod";
                        _junctionTheme.CurrentJunctionType = _currentJunction;
                        _junctionTheme.AttributeIsMask = false;
                        break;
                    case JunctionEnum.None:
                        _junctionTheme.AttributeName = String.Empty;
                        _junctionTheme.CurrentJunctionType = JunctionEnum.None;
                        _junctionTheme.AttributeIsMask = false;
                        break;
                    default:
                        _junctionTheme.AttributeName = "junctionty";
                        _junctionTheme.CurrentJunctionType = _currentJunction;
                        _junctionTheme.AttributeIsMask = true;
                        break;
                }
                // Works for any type because ParseJunctionSettings creates a style map for every
                // JunctionEnum value, empty ones included.
                _junctionTheme.SetStyleMap(_stationConnThemeStyles[(int)_currentJunction]);
                RefreshImpl(false);
            }
        }

        public MapBox InnerControl => _mBox;

        public Font LabelFont
        {
            get => _innerFont;
            set => _innerFont = value;
        }

        public SelectedObjectExt SelectedObject
        {
            get => _selObjExt;
            // Three cases: no rows and selection layers present removes them and redraws; no rows
            // and nothing drawn only stores the value and raises the event; rows present replace
            // any old selection layers with new ones and redraw.
            internal set
            {
                // An equal selection, or null over null, changes nothing and raises no event.
                if (_selObjExt == null && value == null || _selObjExt != null && _selObjExt.Equals(value))
                    return;

                // The root group that holds only the layers drawn for the current selection.
                var stationList = _priorManager.GetRootLayer(StaticTypeEnum.Selected);
                if (value?.FDRows == null && stationList.Layers.Count > 0)
                {
                    SelectedLayersRemove();
                }
                else if (value?.FDRows == null)
                {
                    _selObjExt = value;
                    OnSelectedObjectChanged(_selObjExt?.SelectedObject);
                    return;
                }
                else
                {
                    if (stationList.Layers.Count > 0)
                        SelectedLayersRemove();
                    CreateSelectedLayers(value.FDRows);
                }

                RefreshImpl(false);
                // The value is stored after the redraw request and before the event, so handlers
                // already see the new SelectedObject.
                _selObjExt = value;
                OnSelectedObjectChanged(_selObjExt?.SelectedObject);
            }
        }

        public bool ShowProgressUpdate
        {
            get => _mBox.ShowProgressUpdate;
            set => _mBox.ShowProgressUpdate = value;
        }

        public bool AutoRefreshEnabled
        {
            get => _mBox.AutoRefreshEnabled;
            set => _mBox.AutoRefreshEnabled = value;
        }

        public RouteBuilder RouteBuilder => _routeBuilder;

        public RouteControl RouteControl => _rtControl;

        public MapObjControl MapObjControl => _moControl;

        internal DrawPriorityManager PriorManager => _priorManager;

        internal GroupingManager GroupingManager => _groupingManager;

        internal Localizer Localizer => _localizer;

        public void ZoomToLayers(List<TmLayers.ITmBaseLayer> layers)
        {
            // Goes straight to the MapBox; layers are not filtered here.
            _mBox.ZoomToBox(layers);
        }

        public void ZoomToStations(List<string> esrStations)
        {
            // ESR codes missing from the station index are skipped, and an empty result leaves the
            // view unchanged.
            var mStmns = GetMStations(esrStations);
            ZoomToStations(mStmns);
        }

        /// <summary>
        /// Expects a rectangle in the form RectangleFromEnvelope returns: X is the left edge and Y
        /// the top edge in map units, with Y growing upward.
        /// </summary>
        public void ZoomToBox(RectangleF rect)
        {
            if (rect != RectangleF.Empty)
            {
                // в IRect у координаты Y индиация не совпадает с логической - мы используем обычный подход
                var envelope = new Envelope(rect.X, rect.X + rect.Width, rect.Y, rect.Y - rect.Height);
                _mBox.ZoomToBox(envelope);
            }
            else
            {
                // An empty rectangle returns the view to the default rectangle from the view
                // settings.
                _mBox.ZoomToBox(_defaultEnvelope);
            }
        }

        public bool SetLabelColumnName(StaticTypeEnum stType, string name)
        {
            var layer = _priorManager.GetRootLayer(stType);
            if (layer == null)
                return false;

            // A positive result is taken as the number of layers whose label column changed; zero
            // means nothing to redraw and false is returned.
            if (layer.SetLabelColumnName(name) > 0)
            {
                // Перезагрузка надписей с другими именами полей - 
                // создаются новые темы и устанавливаются в объекты TmTextLayer
                RefreshImpl(false);
                return true;
            }

            return false;
        }

        public void HighlightPosition(List<(PointF, string)> points)
        {
            if (points == null || points.Count == 0)
                return;
            _hlControl.HighlightPosition(points);
        }

        public void HighlightStations(List<StationData> dataStations, bool zooming)
        {
            if (dataStations == null || dataStations.Count == 0)
                return;

            // Only stations found in the index are highlighted; their ToolTip is overwritten with
            // the one from the matching StationData.
            var mStns = GetMStations(dataStations);
            if (mStns.Count == 0)
                return;

            _hlControl.HighlightStations(mStns, zooming);
        }

        public void HighlightClear()
        {
            _hlControl.ClearHighlights();
        }

        public void SetJunctionColors(List<JunctionColor> colors, bool redrawIfNeeded)
        {
            // Runs before UpdateJunctionSettings because it decides whether a redraw is needed by
            // comparing the stored settings with the new list; updating the stored settings first
            // would hide those differences.
            _stationConnThemeStyles = ReParseJunctionSettings(_stationConnThemeStyles, colors, _stnConnTemplateStyle, out var refreshNeeded);
            // Existing entries with the same code and type are updated in place and new ones are
            // appended.
            UpdateJunctionSettings(colors);
            _junctionTheme.SetStyleMap(_stationConnThemeStyles[(int)_currentJunction]);
            // Both flags are evaluated with the non-short-circuit operator; a redraw happens only
            // when asked for and when ReParseJunctionSettings found a change.
            if (redrawIfNeeded & refreshNeeded)
            {
                RefreshImpl(false);
            }
        }

        public void RefreshMapImage()
        {
            RefreshImpl(false);
        }

        public bool CreateIndexFile(string filePath, string configFolder, out string errorMsg)
        {
            bool result = true;
            Indexer indexer = new Indexer();
            errorMsg = string.Empty;

            // собираем все сладои в один LayerCollection
            LayerCollection lrCol = new LayerCollection();
            // The background layers go first so the index file lists them before the main layers.
            if (_mBox.Map.BackgroundLayer != null)
            {
                lrCol.AddCollection(_mBox.Map.BackgroundLayer);
            }
            lrCol.AddCollection(_mBox.Map.Layers);

            // Any failure while writing is reported through errorMsg with the full exception text
            // and a false result instead of being thrown.
            try
            {
                indexer.CreateIndexFile(filePath, lrCol);
            }
            catch (Exception e)
            {
                errorMsg = e.ToString();
                result = false;
            }
            return result;
        }

        #endregion


        #region Internal
        internal void ZoomToStations(List<MStation> mStmns)
        {
            // An empty list returns at once, which also avoids zooming to a null envelope.
            if (mStmns.Count == 0)
                return;

            var stationEnvelope = new Envelope();
            foreach (var st in mStmns)
            {
                // Station coordinates are geographic and are turned into map coordinates before
                // the box is built.
                var coor = _mercTransf.MathTransform.Transform(st.Coordinate);
                if (stationEnvelope.IsNull)
                {
                    stationEnvelope = new Envelope(coor);
                }
                else
                {
                    stationEnvelope.ExpandToInclude(coor);
                }
            }

            // расширить границы для красоты
            stationEnvelope.ExpandBy(1.1 * stationEnvelope.Width, 1.1 * stationEnvelope.Height);
            _mBox.ZoomToBox(stationEnvelope);
        }

        internal TmLayers.TmVectorLayer LayerIconCreate(StaticTypeEnum layerIconType, Image img, Point offset, TmLayers.TmLayerGroup parentLayer)
        {
            // Only route-icon and map-icon layers may carry icons; other types return null.
            if (layerIconType != StaticTypeEnum.RouteIcons && layerIconType != StaticTypeEnum.MapIcons)
                return null;

            // The layer is named from the running index; the counter is advanced even when no
            // parent is given.
            var layer = new TmLayers.TmVectorLayer((_layerIdx++).ToString(), layerIconType, false, false)
            {
                CacheExtent = false
            };
            
            // задание атрибутов
            ((DataTable)(layer.DataSource as GeometryFeatureProvider).Features).Columns.Add("esrKey");
            // задание символа и его смещения
            layer.Style.Symbol = (Image) img.Clone();
            layer.Style.SymbolOffset = offset;
            layer.SmoothingMode = SmoothingMode.None;
            // Without a parent the layer is returned but is not put into any layer collection
            // here.
            if (parentLayer != null)
            {
                layer.Parent = parentLayer;
                parentLayer.Layers.Add(layer);
            }

            return layer;
        }

        internal bool LayerIconAddStations(TmLayers.TmVectorLayer layer, List<string> esrStations, string tooltip)
        {
            if (layer == null)
                return false;

            // Codes missing from the station index are skipped and clear the tooltip of the
            // stations found; an empty match returns false without a redraw.
            var mStmns = GetMStations(esrStations);
            if (mStmns.Count == 0)
                return false;

            bool result = false;
            var dataTable = (layer.DataSource as GeometryFeatureProvider).Features;
            // The table must have columns named MapObjKey, esrKey and Tooltip; the station's ESR
            // code goes into both key columns.
            var objKeyIdx = dataTable.Columns["MapObjKey"].Ordinal;
            var esrKeyIdx = dataTable.Columns["esrKey"].Ordinal;
            var ttColIdx = dataTable.Columns["Tooltip"].Ordinal;
            foreach (var stn in mStmns)
            {
                // FeatureDataRow всегда добавляется в конец кол-ции, поэтому проблем с индексами
                // и ItemArray не предвидится
                var newRow = dataTable.NewRow();
                newRow[objKeyIdx] = stn.Esr;
                newRow[esrKeyIdx] = stn.Esr;
                newRow[ttColIdx] = tooltip;
                newRow.Geometry = TmLayers.GeomFactory.CreatePoint(stn.Coordinate);
                dataTable.Rows.Add(newRow);
                // Accepting each row marks it Unchanged, so a later Delete in
                // LayerIconRemoveStations only flags it instead of removing it from the collection
                // during that loop.
                newRow.AcceptChanges();
                result = true;
            }
            RefreshImpl(false);

            return result;
        }

        internal bool LayerIconRemoveStations(TmLayers.TmVectorLayer layer, List<string> esrKeys)
        {
            if (layer == null)
                return false;

            bool result = false;
            var dataTable = (layer.DataSource as GeometryFeatureProvider).Features;
            foreach (FeatureDataRow row in dataTable.Rows)
            {
                string key = row["esrKey"].ToString();
                // Rows are matched by the text of their esrKey cell; matching rows are flagged as
                // deleted while the loop keeps enumerating.
                if (esrKeys.Contains(key))
                {
                    row.Delete();
                    result = true;
                }
            }

            // Accepting the changes is what removes the flagged rows from the table.
            dataTable.AcceptChanges();
            RefreshImpl(false);
            return result;
        }

        #endregion

        #region MapBox events
        private void MBox_ZoomChanged(double zoom, Envelope mapEnvelope)
        {
            // With center zoom on, SetCenter moves the view, so the envelope passed in no longer
            // matches and the current one is read instead.
            if (_czControl.State == CenterZoomControl.CenterZoomStateEnum.On)
            {
                _czControl.SetCenter();
                mapEnvelope = _mBox.Map.Envelope;
            }
            _zoomNotifier.ZoomChanged(zoom);
            SetRect4MiniMap(mapEnvelope);
            // The public event is raised last, after the zoom notifier and minimap already have
            // the new state.
            ZoomChanged?.Invoke(new MapZoomArg(zoom));
        }

        private void MBox_MapCenterChanged(GeoAPI.Geometries.Coordinate center)
        {
            SetRect4MiniMap(_mBox.Map.Envelope);
        }

        private void MBox_MouseDown(object sender, MouseEventArgs e)
        {
            MouseDown?.Invoke(this, e);
        }

        private void MBox_MouseClick(object sender, MouseEventArgs e)
        {
            // While an image is being placed, the click positions it and refreshes zoom-dependent
            // state; no selection is made and MouseClick is not raised.
            if (_czControl.State == CenterZoomControl.CenterZoomStateEnum.ImagePlacement)
            {
                _czControl.SetImageLocation(e.Location);
                _zoomNotifier.ZoomChanged(_mBox.Map.Zoom);
                SetRect4MiniMap(_mBox.Map.Envelope);
                return;
            }

            // A click on empty map gives null and so clears the selection before MouseClick is
            // raised.
            SelectedObject = FindObjectsUnderCursor(e.Location);
            OnMouseClick(e);
        }

        private void OnMouseClick(MouseEventArgs e)
        {
            MouseClick?.Invoke(this, e);
        }

        private void MBox_MouseHover(object sender, EventArgs e)
        {
            // Ignored until the layers have loaded, since the hit test walks the map layers.
            if (!_controlState.CoreLoaded)
                return;

            // The hover event carries no position, so the current mouse position is converted into
            // MapBox client coordinates.
            var ptInControl = _mBox.PointToClient(Control.MousePosition);
            var tipObj = GetToolTip(ptInControl);

            if (tipObj == null || string.IsNullOrWhiteSpace(tipObj.ToolTip))
                return;

            // if tool tip can appear in first click - set point where first click in map
            ptInControl.X += 8;
            ptInControl.Y += 8;
            _mbTooltip.SetToolTip(_tltControl, tipObj.ToolTip);
            _mbTooltip.SetToolTipTitle(_tltControl, tipObj.Caption);
            _mbTooltip.show(_tltControl, ptInControl);
        }

        // The tip goes when the mouse moves, leaves the map, pans or zooms; the next rest shows the tip of what is under it.
        private void MBox_HideToolTip(object sender, EventArgs e)
        {
            _mbTooltip.Hide(_tltControl);
        }

        private void OnSelectedObjectChanged(SelectedObject e)
        {
            SelectedObjectChanged?.Invoke(e);
        }

        private void MiniMap_MiniMapChanged(Rectangle e)
        {
            // Ignored until the layers have loaded.
            if (!_controlState.CoreLoaded)
                return;

            // при ручной прорисовке - инициализировать значения здесь
            var mbEnv = _mBox.Map.GetExtents();
            // Maps the center of the minimap rectangle to world X. Example: extents MinX 0 and
            // width 1000, minimap 200 pixels wide, rectangle Left 50 and Width 20: the center
            // pixel is 60 and x = 0 + 60 * 1000 / 200 = 300. Width / 2 is integer division.
            var x = (float)(mbEnv.MinX + (e.Left + e.Width / 2) * mbEnv.Width / _miniMap.ClientSize.Width);
            // Pixel rows grow downward while world Y grows upward, so the offset is subtracted
            // from MaxY.
            var y = (float)(mbEnv.MaxY - (e.Top + e.Height / 2) * mbEnv.Height / _miniMap.ClientSize.Height);
            var coor = new GeoAPI.Geometries.Coordinate(x, y);
            _mBox.Map.Center = coor;
            RefreshMapImage();
        }
        #endregion

        #region Setup
        private bool LoadAllShapesViaConfig(string configFolder)
        {
            // The control state is reset before anything is loaded, so CoreLoaded stays false if
            // loading stops early.
            _controlState.Reset();

            // The storage manager is created and opened once and reused by later loads.
            if (_storageManager == null)
            {
                _storageManager = new FileStorageManager(configFolder);
                _storageManager.Open();
            }

            // station index and group setting parsing
            LoadConfigSections(configFolder, out var viewSett, out var groupingSett, _storageManager);

            // grouping
            _groupingManager?.Dispose();
            _groupingManager = new GroupingManager(this, groupingSett);

            var templatesConfigName = System.IO.Path.Combine(configFolder, "Template.dat");
            var templateConfig = LoadTemplatesConfig(templatesConfigName);
            // Template load failure returns false before the layers are built and before the
            // loaded flags are set.
            if (templateConfig.State != TemplateManager.State.Ok)
                return false;

            var mapTemplates = (TemplateManager.TemplateConfig)templateConfig.GetConfigurator("Template");

            // Layer numbering starts again at 0 for every full load.
            _layerIdx = 0;
            // Themes and style maps are built before the layers, since they come from the template
            // and the parsed config.
            GenerateThemes(mapTemplates, _junctionSettings);

            foreach (var configLayer in _parsedConfig.ConfigLayersBypass())
            {
                var stMainLyr = _priorManager.GetRootLayer(configLayer.StaticType);
                // Every static type named in the config must have a root layer in the priority
                // manager; an unknown type stops the load with an exception.
                if (stMainLyr == null)
                    throw new ApplicationException(string.Format("Unknow type: {0}", configLayer.StaticType));

                foreach (var cLayer in configLayer.InnerLayerGroups)
                {
                    // The returned layers are flattened across nested groups and all go into this
                    // root layer.
                    var layers = LoadLayerData(cLayer, mapTemplates, ref _layerIdx, stMainLyr, configFolder);
                    foreach (var layer in layers)
                    {
                        stMainLyr.Layers.Add(layer);
                    }
                }
            }

            var maxEnvelope = _mBox.Map.MaximumExtents;
            var mercTopPoint = GeoAPIEx.TopLeft(maxEnvelope);
            var mercBottomPoint = GeoAPIEx.BottomRight(maxEnvelope);
            // The maximum extents are in map coordinates; their corners are transformed back to
            // geographic so they can be compared with the stored geographic station coordinates.
            var mercMaxCorrectGeom = new Envelope(_mercToWgsTransf.MathTransform.Transform(mercTopPoint), _mercToWgsTransf.MathTransform.Transform(mercBottomPoint));
            foreach (var stn in _MStns)
            {
                // Границы для отображения станций на миникарте. совпадают с границами pgn fгеометрии
                // Поэтому есть шанс, что некоторые станции будут попадать за границы pgn
                // тогда, если координаты станции выходят за пределы контрольны границ, координаты станции сдвигаются к центру
                if (!ValidateGeomCoordinate(mercMaxCorrectGeom, stn.Value.Coordinate, out var validCoor))
                {
                    // A station outside those bounds, or with no coordinate, gets the center of
                    // the bounds.
                    stn.Value.Coordinate = validCoor;
                }
            }
            // Setting these flags is what lets the hover and minimap handlers act.
            _controlState.CoreLoaded = true;
            _controlState.LodLoaded = true;
            _controlState.StartUpLoaded = true;
            return true;
        }

        private List<TmLayers.ITmBaseLayer> LoadLayerData(
            ConfigLayer layer,
            TemplateManager.TemplateConfig templateConfig,
            ref int layerIdx,
            TmLayers.TmLayerGroup parentLayer,
            string rootFolder)
        {
            var rLayers = new List<TmLayers.ITmBaseLayer>();
            // A layer is empty when none of its four shape sources is set.
            var lrIsEmpty = string.IsNullOrWhiteSpace(layer.Shapes_diskFolder) && string.IsNullOrWhiteSpace(layer.Shape_diskFile) &&
                            string.IsNullOrWhiteSpace(layer.Shapes_storageDir) && string.IsNullOrWhiteSpace(layer.Shape_storageFile);

            // группа с фалом темплейта
            if (layer.Template_id != 0 && !lrIsEmpty)
            {
                if (!string.IsNullOrWhiteSpace(layer.Shapes_diskFolder))
                {
                    var dInfo = new DirectoryInfo(Path.Combine(rootFolder, layer.Shapes_diskFolder));
                    // Every .shp file in the folder and its subfolders becomes its own layer, and
                    // any file that fails to load stops the whole load.
                    foreach (var fileInfo in dInfo.EnumerateFiles("*.shp", SearchOption.AllDirectories))
                    {
                        var voyageLayer = LoadSingleLayerByName(layer, ref layerIdx, templateConfig, parentLayer, null, fileInfo);
                        if (voyageLayer == null)
                            throw new Exception(string.Format("Error loading {0} file!", fileInfo));
                        rLayers.Add(voyageLayer);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(layer.Shape_diskFile))
                {
                    var fName = Path.Combine(rootFolder, layer.Shape_diskFile);
                    var voyageLayer = LoadSingleLayerByName(layer, ref layerIdx, templateConfig, parentLayer, null, new FileInfo(fName));
                    if (voyageLayer == null)
                        throw new Exception("Error loading " + fName + " file!");
                    rLayers.Add(voyageLayer);
                }
                else if (!string.IsNullOrWhiteSpace(layer.Shapes_storageDir))
                {
                    // Same as the disk folder case, but the files are listed through the storage
                    // manager.
                    var sInfoes = _storageManager.GetFilesInfo(Path.Combine(rootFolder, layer.Shapes_storageDir), ".shp", SearchOption.AllDirectories);
                    foreach (var minfoe in sInfoes)
                    {
                        var voyageLayer = LoadSingleLayerByName(layer, ref layerIdx, templateConfig, parentLayer, minfoe, null);
                        if (voyageLayer == null)
                            throw new Exception("Error loading " + minfoe.FullName + " file!");
                        rLayers.Add(voyageLayer);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(layer.Shape_storageFile))
                {
                    var fName = Path.Combine(rootFolder, layer.Shape_storageFile);
                    var voyageLayer = LoadSingleLayerByName(layer, ref layerIdx, templateConfig, parentLayer, _storageManager.GetFileInfo(fName), null);
                    if (voyageLayer == null)
                        throw new Exception("Error loading " + fName + " file!");
                    rLayers.Add(voyageLayer);
                }
            }
            // обычная многоуровневая группа, без файлов явных файлов шейпов, как правило для группировок
            else if (layer.Template_id == 0 && lrIsEmpty)
            {
                // The group name gets the running index so names stay unique; the index is shared
                // by reference through the recursion.
                var groupLayer = new TmLayers.TmLayerGroup($"{layer.InnerName}_{layerIdx++}", layer.StaticType,
                    layer.User_editable, layer.Click_selectable)
                {
                    Parent = parentLayer
                };
                foreach (var layerInner in layer.InnerLayerGroups)
                {
                    var layrs = LoadLayerData(layerInner, templateConfig, ref layerIdx, groupLayer, rootFolder);
                    foreach (var layr in layrs)
                    {
                        rLayers.Add(layr);
                    }
                }
            }
            else
            {
                // A template with no source, or a source with no template, is rejected.
                throw new ArgumentException("Invalid config layer attributs");
            }
            return rLayers;
        }

        private TemplateManager.ViewConfigurator LoadTemplatesConfig(string template)
        {
            return new TemplateManager.ViewConfigurator(template);
        }

        private void LoadConfigSections(string configFolder,
            out ViewSettings viewSett,
            out GroupingSettingsData groupingSett, FileStorageManager storageManager)
        {
            // viewSett is never assigned anything but null here.
            viewSett = null;
            groupingSett = null;
            // station index and group setting parsing
            if (!_controlState.StationIndexParserd)
            {
                _MStns = ConfigManager.GetStnLayerIdxs(configFolder);
                _controlState.StationIndexParserd = true;
            }

            if (!_controlState.GroupSettingsParsed)
            {
                groupingSett = ConfigManager.ParseGroupingSettings(configFolder, storageManager);
                _controlState.GroupSettingsParsed = true;
            }
            
            if (!_controlState.HighlightSettingsParsed)
            {
                _highlightZoomSettings = ConfigManager.ParseHighlightSettings(configFolder, storageManager);
                _controlState.HighlightSettingsParsed = true;
            }

            if (!_controlState.ConfigParsed)
            {
                _parsedConfig = ConfigManager.ReadConfig(configFolder);
                _controlState.ConfigParsed = true;
            }
        }

        private void GenerateThemes(TemplateManager.TemplateConfig templateConfig, List<JunctionColor> junctionSettings)
        {
            // Each piece is built only once; a later call keeps the existing template style, style
            // maps, junction theme and label theme dictionary.
            if (_stnConnTemplateStyle == null)
            {
                _stnConnTemplateStyle = GetStnConnectionTemplateStyle(templateConfig);
            }
            if (_stationConnThemeStyles == null)
            {
                _stationConnThemeStyles = ParseJunctionSettings(junctionSettings, _stnConnTemplateStyle);
            }
            if (_junctionTheme == null)
            {
                // The theme starts with the None type's style map and no attribute name.
                _junctionTheme = new JunctionTheme(String.Empty, _stationConnThemeStyles[(int)JunctionEnum.None], _stnConnTemplateStyle, false);
            }
            if (_stationLabelThemes == null)
            {
                // Sized to the number of label position values other than 0.
                _stationLabelThemes = new Dictionary<int, UniqueValuesTheme<int>>(
                    ((int[])Enum.GetValues(typeof(StnLabelPositionEnum))).Except(new [] { 0 }).Count());
            }
        }

        private Dictionary<int, Dictionary<int, IStyle>> ParseJunctionSettings(List<JunctionColor> junctionSettings, VectorStyle stnConnTemplateStyle)
        {
            // The cast needs JunctionEnum to have int as its underlying type.
            var junctionEnumValues = ((int[])Enum.GetValues(typeof(JunctionEnum)));
            var stationConnThemeStyles = new Dictionary<int, Dictionary<int, IStyle>>(junctionEnumValues.Length);
            // Every junction type gets a style map, even one with no settings, so lookups by type
            // never miss.
            foreach (var type in junctionEnumValues)
            {
                stationConnThemeStyles[type] = new Dictionary<int, IStyle>(
                    junctionSettings.Count(x => (int) x.Junction == type));
            }
            // Settings are grouped by junction type; a type's sized map is replaced by one filled
            // with its own styles.
            foreach (var settingGroup in junctionSettings.ToLookup(x => (int)x.Junction))
            {
                // type == 0 - стиль по умолчанию
                if (settingGroup.Key == 0)
                    continue;

                stationConnThemeStyles[settingGroup.Key] = new Dictionary<int, IStyle>(settingGroup.Count());
                foreach (var junkCol in settingGroup)
                {
                    // Each style is a clone of the template with its line width scaled and its
                    // color replaced. Example: template width 2 and PenWidthScale 1.5 give width
                    // 3. A second setting with the same code overwrites the first.
                    var newStyle = stnConnTemplateStyle.Clone();
                    newStyle.Line.Width = newStyle.Line.Width * junkCol.PenWidthScale;
                    newStyle.Line.Color = junkCol.Color;
                    stationConnThemeStyles[settingGroup.Key][junkCol.Code] = newStyle;
                }
            }

            return stationConnThemeStyles;
        }

        private VectorStyle GetStnConnectionTemplateStyle(TemplateManager.TemplateConfig templateConfig)
        {
            // The template comes from the first core vector layer of type StationConnections, via
            // the template id of its first inner group.
            var confLayer = _parsedConfig.CoreLayers.FirstOrDefault(
                x =>
                    x.LayerType == LayerTypeEnum.Vector &&
                    x.StaticType == StaticTypeEnum.StationConnections);
            if (confLayer == null)
                return null;
            if (confLayer.InnerLayerGroups.Count == 0)
                return null;
            var defaultTemplateId = confLayer.InnerLayerGroups[0].Template_id;
            // The template is cast to VectorLayer to take its style.
            ILayer defStyle = templateConfig.GetTemplate(defaultTemplateId);
            if (defStyle != null)
                return ((VectorLayer)defStyle).Style;

            return null;
        }

        private MapBox GetMapBox(ViewSettings settings)
        {
            // WheelZoomMagnitude is negative and the size is a starting size only.
            var mBox = new MapBox
            {
                Cursor = Cursors.Default,
                FineZoomFactor = 10,
                Location = new Point(0, 0),
                QueryGrowFactor = 5F,
                BackColor = ColorManager.GetWaterColor(),
                ShowProgressUpdate = false,
                Size = new Size(546, 337),
                TabIndex = 0,
                Text = "mapBox1",
                WheelZoomMagnitude = -2
            };
            // The view settings fix the largest extent the map may show and the zoom range.
            mBox.Map.MaximumExtents = settings.MaxExtent;
            mBox.Map.EnforceMaximumExtents = true;
            mBox.Map.MaximumZoom = settings.MaxZoom;
            mBox.Map.MinimumZoom = settings.MinZoom;
            

            // параметры миникарты
            _miniMap.BackgroundImage = Properties.Resources.MapImage;
            _miniMap.Visible = false;
            _miniMap.BorderStyle = BorderStyle.Fixed3D;
            // высота выбирается произвольно
            _miniMap.SetBounds(0, 0, 200, (int) Math.Round(200/(settings.MaxExtent.Width/settings.MaxExtent.Height)));
            // 1 задание ширины
            _miniMap.Left = mBox.ClientSize.Width - _miniMap.Width;
            _miniMap.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _miniMap.Cursor = Cursors.Default;
          
            // 3 добавление миникарты на основную карту
            mBox.Controls.Add(_miniMap);

            _mbTooltip = new Owl.Windows.Forms.MultiColumnTreeExt.ToolTip
            {
                ShowShadow = false,
                AnimationSpeed = 0,
                OwnerDraw = false,
            };
            // доп. приём - добавление невидимого элемента управления, к которому будут привязываться 
            // подсказки MultiColumnTreeExt.ToolTip одновременно действующие во многих группах
            mBox.Controls.Add(_tltControl);
            return mBox;
        }

        private void SetMiniMapSettings(ViewSettings viewSett)
        {
            // When called from another thread the call is repeated on the minimap's UI thread and
            // this call returns.
            if (_miniMap.InvokeRequired)
            {
                _miniMap.Invoke(new Action<ViewSettings>(SetMiniMapSettings), viewSett);
                return;
            }
            // Applies the same minimap settings as GetMapBox, using the current MapBox width.
            _miniMap.BackgroundImage = Properties.Resources.MapImage;
            _miniMap.Visible = false;
            _miniMap.BorderStyle = BorderStyle.Fixed3D;
            _miniMap.SetBounds(0, 0, 200, (int)Math.Round(200 / (viewSett.MaxExtent.Width / viewSett.MaxExtent.Height)));
            _miniMap.Left = _mBox.ClientSize.Width - _miniMap.Width;
            _miniMap.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _miniMap.Cursor = Cursors.Default;
        }

        #endregion

        #region MiniMap
        // задаёт на миникарте прямоугольник текущей видимой области карты
        private bool SetRect4MiniMap(Envelope mapEnvelop)
        {
            // Nothing is computed while the navigator is hidden; the NavigatorVisible setter syncs
            // it when shown again.
            if (!_navigatorVisible)
                return true;

            try
            {
                var extMap = _mBox.Map.GetExtents();
                var miniMapSize = _miniMap.ClientSize;
                // Scales map coordinates to minimap pixels against the full map extents. Example:
                // extents x 0..1000 and y 0..500 on a 200 by 100 minimap, view x 200..400 and y
                // 100..300: rectangle X is 40 and width 40.
                int rectX = (int)((mapEnvelop.MinX - extMap.MinX) * miniMapSize.Width / extMap.Width);
                int rectY = (int)((mapEnvelop.MaxY - extMap.MinY) * miniMapSize.Height / extMap.Height);
                int rectWigth = (int)((double)mapEnvelop.Width * miniMapSize.Width / extMap.Width);
                int rectHeight = (int)((double)mapEnvelop.Height * miniMapSize.Height / extMap.Height);
                // rectY is measured up from the bottom, so subtracting it from the height gives
                // the pixel row of the top edge. In the example rectY is 60, the top row is 40 and
                // the height 40.
                _miniMap.SetNextActiveRectangle(new Rectangle(rectX, miniMapSize.Height - rectY,
                    rectWigth, rectHeight));
            }
            catch (ArgumentOutOfRangeException)
            {
                // An out-of-range error while setting the rectangle is rethrown as a new
                // ArgumentOutOfRangeException.
                throw new ArgumentOutOfRangeException();
            }
            return true;
        }
        #endregion

        #region Helpers
        private (ICoordinateSystem mercCS, ICoordinateSystem wgsCS) GetCoordinateSystem()
        {
            // The second system of the pair is looked up in the registered reference systems by
            // this SRID.
            var selectedSRID = 3857;
            var spheroid = SpatialReference.SridToProj4(selectedSRID);

            var srsCodeArray = SpatialReference.GetAllReferenceSystems();

            var rsFact = new CoordinateSystemFactory();
            // The first system is built from an inline WKT for geographic WGS84 in degrees.
            var mercCS = rsFact.CreateFromWkt(
                  "GEOGCS[\"GCS_WGS_1984\", DATUM[\"D_WGS_1984\", SPHEROID[\"WGS_1984\", 6378137, 298.257223563]], PRIMEM[\"Greenwich\", 0], UNIT[\"Degree\", 0.0174532925199433]]"
                  ); // WGS84
            // First throws if no reference system with this SRID is registered.
            var wgsCS = rsFact.CreateFromWkt(srsCodeArray.First(x => x.Key == selectedSRID).Value);

            return (mercCS, wgsCS);
        }

        internal List<MStation> GetMStations(List<string> esrStations)
        {
            // Order follows the input, unknown codes are skipped and a repeated code adds the same
            // station again.
            var result = new List<MStation>(esrStations.Count);
            foreach (var esr in esrStations)
            {
                if (_MStns.TryGetValue(esr, out var mStn))
                {
                    // The stations are the shared objects in the index, so clearing their ToolTip
                    // stays in effect after this call.
                    mStn.ToolTip = string.Empty;
                    result.Add(mStn);
                }
            }

            return result;
        }

        private List<MStation> GetMStations(List<StationData> stns)
        {
            var result = new List<MStation>(stns.Count);
            foreach (var stn in stns)
            {
                if (_MStns.TryGetValue(stn.StationESR, out var mStn))
                {
                    // Writes the caller's tooltip into the shared station object, replacing any
                    // earlier one.
                    mStn.ToolTip = stn.ToolTip;
                    result.Add(mStn);
                }
            }

            return result;
        }

        private void RefreshImpl(bool forceRefresh)
        {
            // Every redraw in this control goes through here; the callers in this file always pass
            // false.
            _mBox.RefreshForce(forceRefresh);
        }

        private RectangleF GetMapBoxEnvelope()
        {
            return RectangleFromEnvelope(_mBox.Map.Envelope);
        }

        private RectangleF RectangleFromEnvelope(Envelope env)
        {
            // Uses the top (maximum) Y as the rectangle's Y, the same form ZoomToBox takes back.
            return new RectangleF((float)env.MinX, (float)env.MaxY, (float)env.Width, (float)env.Height);
        }

        private SelectedObjectExt FindObjectsUnderCursor(Point point)
        {
            var map = _mBox.Map;
            // The click position is converted to map coordinates; the pixel size lets layers build
            // a tolerance of a few pixels around it.
            var queryPoint = map.ImageToWorld(new PointF(point.X, point.Y));
            var mapZoom = map.Zoom;
            var pixelWidth = map.PixelWidth;
            var pixelHeight = map.PixelHeight;
            // Layers are tried from the top-most down, and the first layer that reports an object
            // decides the result.
            foreach (var layer in ClickableLayerBypassing(map.Layers, mapZoom))
            {
                SelectedObjectExt selObj = null;
                if (layer is TmLayers.GroupingLayer gLayer)
                {
                    // Grouping layers are hit-tested by the grouping manager rather than by the
                    // layer.
                    selObj = _groupingManager.FindObjects(gLayer, queryPoint, pixelWidth, pixelHeight);
                }
                else if (layer is TmLayers.ITmLayerOperations tLayer)
                {
                    selObj = tLayer.FindObject(queryPoint, pixelWidth, pixelHeight);
                }


                if (selObj != null)
                    return selObj;
            }

            return null;
        }

        private TooltipObj GetToolTip(Point point)
        {
            var map = _mBox.Map;
            var queryPoint = map.ImageToWorld(new PointF(point.X, point.Y));
            var mapZoom = map.Zoom;
            var pixelWidth = map.PixelWidth;
            var pixelHeight = map.PixelHeight;

            // все видимые, но не только кликабельные
            foreach (TmLayers.ITmBaseLayer layer in AllEnabledLayerBypassing(map.Layers, mapZoom))
            {
                if (layer is TmLayers.ITmLayerOperations tLayer)
                {
                    var tipObj = tLayer.GetObjTooltip(queryPoint, pixelWidth, pixelHeight);
                    if (tipObj != null)
                    {
                        return tipObj;
                    }
                }
            }

            return null;
        }

        private void CreateSelectedLayers(List<(ILayer lLayer, FeatureDataRow gFeature)> items)
        {
            var slcCollection = _priorManager.GetRootLayer(StaticTypeEnum.Selected);
            foreach (var item in items)
            {
                if (item.lLayer is TmLayers.ITmLayerOperations tmLayer)
                {
                    // Each source layer builds its own selection layers for the row; items whose
                    // layer lacks these operations, or that return a null half, are skipped.
                    var (stPoint, slcLayer) = tmLayer.CreateSelectedLayers(item.gFeature);
                    if (stPoint != null && slcLayer != null)
                    {
                        stPoint.Parent = slcCollection;
                        slcLayer.Parent = slcCollection;
                        // The selection layer is added before the point layer, so the point comes
                        // later in the collection.
                        slcCollection.Layers.Add(slcLayer);
                        slcCollection.Layers.Add(stPoint);
                    }
                }
            }
        }

        private void SelectedLayersRemove()
        {
            var slcCollection = _priorManager.GetRootLayer(StaticTypeEnum.Selected);
            foreach (var lr in slcCollection.Layers)
            {
                // Layers that hold resources are disposed before the collection is cleared.
                if (lr is IDisposable tVectorLayer)
                {
                    tVectorLayer.Dispose();
                }
            }
            slcCollection.Layers.Clear();
        }

        private IEnumerable<ILayer> ClickableLayerBypassing(IEnumerable<ILayer> layerCol, double mapZoom)
        {
            // The collection is reversed so the last-added layer, drawn on top, is tried first. A
            // layer passes when it is enabled, has an envelope, the zoom lies strictly between its
            // MinVisible and MaxVisible, and it is a click-selectable TM layer.
            foreach (var lr in layerCol.Reverse().Where(p => p.Enabled && p.Envelope != null &&
                                                             p.MinVisible < mapZoom && mapZoom < p.MaxVisible &&
                                                             p is TmLayers.ITmBaseLayer tBase &&
                                                             tBase.ClickSelectable))
            {
                yield return lr;
                // A group is returned before its children, and a group that fails the filter hides
                // all of its children.
                if (lr is TmLayers.TmLayerGroup lrGroup)
                {
                    foreach (var lr1 in ClickableLayerBypassing(lrGroup.Layers, mapZoom))
                    {
                        yield return lr1;
                    }
                }
            }
        }

        private IEnumerable<ILayer> AllEnabledLayerBypassing(IEnumerable<ILayer> layerCol, double mapZoom)
        {
            // Same walk as ClickableLayerBypassing without the click-selectable test.
            foreach (var lr in layerCol.Reverse().Where(p => p.Enabled && p.Envelope != null &&
                                                             p.MinVisible < mapZoom && mapZoom < p.MaxVisible))
            {
                yield return lr;
                if (lr is TmLayers.TmLayerGroup lrGroup)
                {
                    foreach (var lr1 in AllEnabledLayerBypassing(lrGroup.Layers, mapZoom))
                    {
                        yield return lr1;
                    }
                }
            }
        }

        private IEnumerable<ILayer> AllLayerBypassing(IEnumerable<ILayer> layerCol)
        {
            foreach (var lr in layerCol.Reverse())
            {
                yield return lr;
                if (lr is TmLayers.TmLayerGroup lrGroup)
                {
                    foreach (var lr1 in AllLayerBypassing(lrGroup.Layers))
                    {
                        yield return lr1;
                    }
                }
            }
        }

        private Dictionary<int, Dictionary<int, IStyle>> ReParseJunctionSettings(
            Dictionary<int, Dictionary<int, IStyle>> oldSettings, List<JunctionColor> junctionSettings,
            VectorStyle stnConnTemplateStyle, out bool refreshNeeded)
        {
            refreshNeeded = false;
            var jtCodeTypeComparer = new JunctionSettingsTypeComparer();
            var codeComparer = new JunctionSettingsTypeGroupComparer();
            // New styles are parsed from the given list; the union by type key keeps the new entry
            // when a type appears in both.
            var newSettings = ParseJunctionSettings(junctionSettings, stnConnTemplateStyle);
            var resSettings = newSettings.Union(oldSettings, jtCodeTypeComparer);
            var result = new Dictionary<int, Dictionary<int, IStyle>>(resSettings.Count());
            foreach (var typeGroup in resSettings.ToLookup(x => x.Key))
            {
                // Only types present in both old and new maps are kept; since
                // ParseJunctionSettings makes an entry for every JunctionEnum value, that is every
                // type.
                if (!oldSettings.ContainsKey(typeGroup.Key) || !newSettings.ContainsKey(typeGroup.Key))
                    continue;
                // Within a type, codes from the new list win and codes found only in the old map
                // are carried over. Example: old codes 1 and 2, new code 2 in another color: the
                // result has old style 1 and new style 2.
                var items = newSettings[typeGroup.Key].Union(oldSettings[typeGroup.Key], codeComparer);
                var itemsDict = new Dictionary<int, IStyle>(items.Count());
                foreach (var item in items)
                {
                    itemsDict.Add(item.Key, item.Value);
                }

                result[typeGroup.Key] = itemsDict;
            }

            // The redraw check runs only when the stored junction type matches the one the theme
            // is using.
            if (_currentJunction != _junctionTheme.CurrentJunctionType)
                return result;

            // A redraw is needed when any stored setting has no exact match in the new list by
            // type, code, color and width scale. A setting found only in the new list does not
            // trigger it by itself.
            foreach (var item in _junctionSettings)
            {
                var match = junctionSettings.FirstOrDefault(x => x.Junction == item.Junction &&
                                        x.Code == item.Code && x.Color == item.Color && x.PenWidthScale == item.PenWidthScale);
                if (match == null)
                {
                    refreshNeeded = true;
                    break;
                }
            }

            return result;
        }

        private void UpdateJunctionSettings(List<JunctionColor> settings)
        {
            for (var i = 0; i < settings.Count; i++)
            {
                var setting = settings[i];
                // Settings are matched by code and junction type; color and width scale are copied
                // into the stored object, and unmatched settings are appended.
                var match = _junctionSettings.FirstOrDefault(x => x.Code == setting.Code && x.Junction == setting.Junction);
                if (match != null)
                {
                    match.Color = setting.Color;
                    match.PenWidthScale = setting.PenWidthScale;
                }
                else
                {
                    _junctionSettings.Add(setting);
                }
            }
        }

        // подгонка координат маяков под соответствующей внутренней геометрии
        internal bool ValidateGeomCoordinate(Envelope maxExtents, Coordinate coord, out Coordinate validCoor)
        {
            // A null coordinate, or one outside the bounds, is replaced with the center of the
            // bounds and false is returned.
            if (coord != null && maxExtents.Contains(coord))
            {
                validCoor = coord;
                return true;
            }
            validCoor = maxExtents.Centre;
            return false;
        }

        public PointF TransformImageToLatLong(PointF coord)
        {
            // Turns a MapBox pixel into map coordinates, then into geographic WGS84.
            var merc = _mBox.Map.ImageToWorld(coord);
            var wsg = _mercToWgsTransf.MathTransform.Transform(merc);
            // The result puts geographic Y in the PointF's X and geographic X in its Y.
            return new PointF((float)wsg.CoordinateValue.Y, (float)wsg.CoordinateValue.X);
        }

        public PointF TransformLatLongToMercator(PointF coord)
        {
            // The input X and Y go into the transform as given; the result's Y is written to X and
            // its X to Y.
            var res = _mercTransf.MathTransform.Transform(new Coordinate(coord.X, coord.Y));
            return new PointF((float)res.CoordinateValue.Y, (float)res.CoordinateValue.X);
        }

        public bool GetStationLatLongCoordinate(string esr, out PointF stationCoord)
        {
            stationCoord = new PointF();
            if (_MStns.TryGetValue(esr, out var mStn))
            {
                // Returns the stored station coordinate as is, which LoadAllShapesViaConfig may
                // have moved to the center of the map bounds.
                stationCoord.X = (float) mStn.Coordinate.CoordinateValue.X;
                stationCoord.Y = (float) mStn.Coordinate.CoordinateValue.Y;
                return true;
            }
            return false;
        }

        public void ZoomToLatLong(PointF coord)
        {
            // The geographic point is transformed to map coordinates and wrapped in an envelope of
            // zero size for the zoom.
            var newEnvelope = new Envelope(_mercTransf.MathTransform.Transform(new Coordinate(coord.X, coord.Y)));
            _mBox.ZoomToBox(newEnvelope);
        }

        public RectangleF GetMapExtent() => RectangleFromEnvelope(_mBox.Map.GetExtents());

        public bool SetSelectedMapObject(TmLayers.MapObjectLayer layer, string objKey)
        {
            if (layer == null)
                return false;

            SelectedObjectExt selObj = null;
            var mpObjVL = layer.MapObjectVectorLayer;
            var provider = mpObjVL.DataSource;
            // Every feature of the layer's object layer is fetched through the all-covering
            // envelope, and the ID list is reversed before scanning.
            var fIDs = provider.GetObjectIDsInView(_maxMercEnvelope).Reverse().ToList();
            if (fIDs.Count > 0)
            {
                // The column index of MapObjKey is read from the table of feature 0 and used for
                // every feature.
                var objColIdx = provider.GetFeature(0).Table.Columns["MapObjKey"].Ordinal;
                foreach (var fID in fIDs)
                {
                    var fd = provider.GetFeature(fID);
                    // Features are compared by the text of their MapObjKey cell; the first match
                    // in reversed order is selected.
                    if (fd.ItemArray[objColIdx].ToString() != objKey)
                        continue;
                    // The selection lists the given layer with the matching row, so
                    // CreateSelectedLayers later calls into that layer.
                    selObj = new SelectedObjectExt(mpObjVL.StaticType, mpObjVL,
                        fd.ItemArray[objColIdx].ToString(),
                        new List<(ILayer lLayer, FeatureDataRow gFeature)> { (layer, fd) });
                    break;
                }
            }

            if (selObj != null)
            {
                var stnVL = layer.MapObjectVectorLayer;
                provider = stnVL.DataSource;
                fIDs = provider.GetObjectIDsInView(_maxMercEnvelope).Reverse().ToList();
                if (fIDs.Count > 0)
                {
                    var objColIdx = provider.GetFeature(0).Table.Columns["MapObjKey"].Ordinal;
                    foreach (var fID in fIDs)
                    {
                        var fd = provider.GetFeature(fID);
                        if (fd.ItemArray[objColIdx].ToString() != objKey)
                            continue;
                        selObj = new SelectedObjectExt(stnVL.StaticType, stnVL,
                            fd.ItemArray[objColIdx].ToString(),
                            new List<(ILayer lLayer, FeatureDataRow gFeature)> { (layer, fd) });
                        break;
                    }
                }
            }
            if (selObj != null)
            {
                // Setting the property builds the selection layers, redraws and raises
                // SelectedObjectChanged; with no match the current selection is left alone.
                SelectedObject = selObj;
            }
            
            return selObj != null;
        }

        #endregion

        #region Comparers
        /// <summary>
        /// Compares only the junction type keys, so a Union keeps one style map per type, the first
        /// it meets.
        /// </summary>
        private class JunctionSettingsTypeComparer : IEqualityComparer<KeyValuePair<int, Dictionary<int, IStyle>>>
        {
            public bool Equals(KeyValuePair<int, Dictionary<int, IStyle>> val1, KeyValuePair<int, Dictionary<int, IStyle>> val2)
            {
                return val1.Key == val2.Key;
            }

            public int GetHashCode(KeyValuePair<int, Dictionary<int, IStyle>> item)
            {
                return item.Key.GetHashCode();
            }
        }

        /// <summary>
        /// Compares only junction codes, so a Union of two style maps keeps the first style seen
        /// for each code.
        /// </summary>
        private class JunctionSettingsTypeGroupComparer : IEqualityComparer<KeyValuePair<int, IStyle>>
        {
            public bool Equals(KeyValuePair<int, IStyle> val1, KeyValuePair<int, IStyle> val2)
            {
                return val1.Key == val2.Key;
            }

            public int GetHashCode(KeyValuePair<int, IStyle> item)
            {
                return item.Key.GetHashCode();
            }
        }
        #endregion
    }
}
