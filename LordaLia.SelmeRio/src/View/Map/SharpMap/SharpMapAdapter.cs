/*
 * Adapts a SharpControl map to the ITMSoftMap interface, translating the application's stations,
 * routes and map objects to and from the control's string-keyed data. The constructor loads tool
 * cursors and marker images from embedded resources, builds the control and wires its events. Any
 * failure there is caught and recorded in Error, with State set to Error; most public members then
 * return early through IsStateOk. Routes on the map are tracked in _routesOnMap by the key the
 * route control hands back, and the control's selection (a type plus a string id) is resolved back
 * to objects through the station dictionary and MapLayers. Redraws are batched by switching
 * AutoRefreshEnabled off around a group of changes and refreshing once at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using ColorMine.ColorSpaces;
using ColorMine.ColorSpaces.Comparisons;
using Owl.OwlHelpers;
using LordaLia.Map.GartaRa;
using LordaLia.Map.GartaRa.Common;
using static LordaLia.Map.GartaRa.Common.TmLayers;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Map;
using LordaLia.SelmeRio.Model.RouteModel;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.View.Map.SharpMap
{
    /// <summary>
    /// Colours rented from MapColorManager for routes and pathlines are handed back when those
    /// items are removed or hidden.
    /// </summary>
    internal sealed class SharpMapAdapter : ITMSoftMap
    {
        //
        // Private Data
        //
        private readonly MapLayers _mapLayers;
        /// <summary>
        /// Stations keyed by the id strings the map control reports for station selections and
        /// route endpoints; unknown ids resolve to null in GetStation.
        /// </summary>
        private readonly Dictionary<String, Station> _stns;

        /// <summary>
        /// Written only through the State property, so every change raises StateChanged.
        /// </summary>
        private MapControlStateEnum _state; //состояние карты

        private readonly List<ITmBaseLayer> _layersToZoom = new List<ITmBaseLayer>();

        /// <summary>
        /// Bitmap cache keyed by Icon instance, so each icon is converted once however many objects
        /// share it.
        /// </summary>
        private readonly Dictionary<Icon, Image> _iconsToImage = new Dictionary<Icon, Image>();

        /// <summary>
        /// Caches the caption colour chosen by GetTextColor for each pathline pen colour, since the
        /// CIEDE2000 comparison runs for every candidate colour.
        /// </summary>
        private readonly Dictionary<Color, Color> _calculatedDifColors = new Dictionary<Color, Color>();

        /// <summary>
        /// Stays (0, null) on success; a constructor failure stores -1 and the exception message.
        /// </summary>
        private (int Code, String Message) _error = (Code: 0, Message: null);

        private readonly Dictionary<CursorEnum, Cursor> _mapToolCursors;
        private readonly List<Color> _adapterColorList = new List<Color>(2) { Color.Black, Color.White }; // цвета для выборки основанного для определния TextColor: черный и белый

        /// <summary>
        /// Every route added through AddRoute, mapped to whether it is currently shown; removal and
        /// clearing also return rented colours based on these keys.
        /// </summary>
        private readonly Dictionary<MapRoute, Boolean> _routesOnMap = new Dictionary<MapRoute, Boolean>();

        private CaptionStyleEnum _stationCaptionType = CaptionStyleEnum.ESR;
        private JunctionStyleEnum _junctionStyle = JunctionStyleEnum.WholeNet;

        /// <summary>
        /// Stored on MouseDown and compared on MouseClick to tell a click apart from a drag.
        /// </summary>
        private Point _mouseDownPosition;

        /// <summary>
        /// Last selection reported by the control; right-click handling and GetSelectedObject read
        /// it, and it is replaced on every SelectedObjectChanged, including with null.
        /// </summary>
        private SelectedObject _selectedObject;

        /// <summary>
        /// Left null if the SharpControl constructor throws, in which case State is Error.
        /// </summary>
        private readonly SharpControl _shCntrl;
        private readonly RouteControl _rtCntrl;

        //
        // Adapter
        //
        private SharpMapAdapter()
        {
        }

        public SharpMapAdapter(String configFolder, List<JunctionStyleColor> styleColors, MapLayers mapLayers, Dictionary<String, Station> stns)
        {
            // A blank folder is the only input error thrown to the caller; it is checked before
            // the try block, so it is not turned into the Error state.
            _error = (0, null);

            if (String.IsNullOrWhiteSpace(configFolder))
            {
                throw new ArgumentNullException(nameof(configFolder));
            }

            _mapLayers = mapLayers;
            _stns = stns;

            try
            {
                // Resources are looked up under this type's name; a missing or malformed entry
                // throws inside the try and ends in the Error state.
                var rm = new ResourceManager(typeof(SharpMapAdapter));

                //
                // Создание курсоров
                //

                _mapToolCursors = new Dictionary<CursorEnum, Cursor>(16);
                // For each cursor kind, the icon is read from "Tool_<name>" and its hot spot from
                // "Tool_<name>_hot" as "x,y"; for example, "3,5" gives hot spot (3, 5). Split with
                // a limit of 2 keeps anything after the second comma inside the Y part, where
                // Int32.Parse would then fail.
                foreach (CursorEnum item in Enum.GetValues(typeof(CursorEnum)))
                {
                    var icon = (Icon)rm.GetObject("Tool_" + Enum.GetName(typeof(CursorEnum), item));
                    var hs = ((String)rm.GetObject("Tool_" + Enum.GetName(typeof(CursorEnum), item) + "_hot")).Split(",".ToCharArray(), 2).ToArray();
                    var hotSpot = new Point(Int32.Parse(hs[0]), Int32.Parse(hs[1]));
                    _mapToolCursors.Add(item, GetCursorFromIcon(icon, hotSpot));
                }

                //
                // Генерирование дополнительных данных по объектам на карте
                //

                var markObjData = new Dictionary<LayerImageEnum, (Image, Point)>(17);
                var imgNone = nameof(LayerImageEnum.None);
                foreach (LayerImageEnum item in Enum.GetValues(typeof(LayerImageEnum)))
                {
                    var imgName = Enum.GetName(typeof(LayerImageEnum), item);


                    // Members whose names start with "Base", and None, get no marker entry.
                    // Substring(0, 4) needs every name to be at least four characters long; a
                    // shorter name throws here.
                    if (imgName.Substring(0, 4) == "Base" || imgName == imgNone)
                    {
                        continue;
                    }

                    // The marker bitmap may be null if the icon resource is absent, but the
                    // "_offset" string must exist, because its Split would otherwise throw on
                    // null.
                    var img = ((Icon)rm.GetObject("Mark_" + imgName))?.ToBitmap();
                    var os = ((String)rm.GetObject("Mark_" + imgName + "_offset")).Split(",".ToCharArray(), 2).ToArray();
                    var offset = new Point(Int32.Parse(os[0]), Int32.Parse(os[1]));

                    markObjData.Add(item, (img, offset));
                }

                // The converted junction colours, marker images and cursors are handed over once
                // here; later junction colour changes go through SetJunctionStyleColor.
                _shCntrl = new SharpControl(configFolder, ConverJunctionColor(styleColors), markObjData, _mapToolCursors); //будет бросать исключение если не нашло данных для отображения
                InnerControl = _shCntrl.InnerControl;
                _rtCntrl = _shCntrl.RouteControl;

                // Handlers are attached only after the control was built successfully; in the
                // Error state none of the control's events reach this adapter.
                _shCntrl.MouseClick += InnerControl_MouseClick;
                _shCntrl.MouseDown += InnerControl_MouseDown;
                _shCntrl.SelectedObjectChanged += InnerControl_SelectedObjectChanged;
                _shCntrl.ZoomChanged += InnerControl_MapZoomChanged;
                // Route input state changes are re-raised with this adapter as the sender.
                _shCntrl.RouteBuilder.RouteInputStateChanged += (obj, e) => RouteInputStateChanged?.Invoke(this, e);

                // Takes over the control's own state; the setter raises StateChanged only if it
                // differs from the field's default value.
                State = _shCntrl.State;
            }
            catch (Exception error)
            {
                /* перехватили ошибку является задачей вызывающего блока */

                _error = (-1, error.Message);
                State = MapControlStateEnum.Error;
            }
        }

        #region Adapter::ITMSoftMap.[событие].{...}

        public event MouseEventHandler MouseClick;

        public event MapStationEventHandler ShowStationProperty;

        public event MapObjectEventHandler ShowObjectProperty;

        public event MapObjectsEventHandler ShowMapObjectList;

        public event MapRouteEventHandler ShowRouteProperty;

        public event EventHandler MapZoomChanged;

        public event EventHandler MapCurrentLayoutChanged;

        public event MapStationEventHandler SelectedStationChanged;

        public event MapObjectEventHandler SelectedObjectChanged;

        public event MapRouteEventHandler SelectedRouteChanged;

        public event EventHandler RouteInputStateChanged;

        public event EventHandler StateChanged;

        public event MapObjectEventHandler ObjectLocationChanged; // еще нет

        #endregion Adapter::ITMSoftMap.[событие].{...}

        #region Adapter::ITMSoftMap.[свойство].{...}

        public MapControlStateEnum State
        {
            get => _state;
            private set
            {
                // Setting the same value again raises no event.
                if (_state == value)
                {
                    return;
                }

                _state = value;
                OnStateChanged(EventArgs.Empty);
            }
        }

        public (Int32 Code, String Message) Error => _error;

        public Control InnerControl { get; }

        public RectangleF MapSize => _shCntrl.DefaultRectangle;

        public RectangleF MapCurrentLayout => _shCntrl.CurrentRectangle;

        /// <summary>
        /// Maps the control's zoom to a 0…1000000 scale on which MaxZoom is 0 and MinZoom is
        /// 1000000. Example: MinZoom 0, MaxZoom 10 and CurrentZoom 4 give (10 − 4) × 1000000 / 10 =
        /// 600000. Zooms outside the range are clamped to the ends.
        /// </summary>
        public Int32 MapZoom
        {
            get
            {
                if (_shCntrl.CurrentZoom < _shCntrl.MinZoom)
                {
                    return 1000000;
                }

                if (_shCntrl.CurrentZoom > _shCntrl.MaxZoom)
                {
                    return 0;
                }

                return (Int32)((_shCntrl.MaxZoom - _shCntrl.CurrentZoom) * 1000000 / (_shCntrl.MaxZoom - _shCntrl.MinZoom));
            }
            set
            {
                var range = _shCntrl.MaxZoom - _shCntrl.MinZoom;
                // Recomputes the current scaled value without clamping and writes the zoom only if
                // it differs, so assigning the value just read leaves the control's zoom
                // untouched.
                var newMapRateintProc = (Int32)((_shCntrl.MaxZoom - _shCntrl.CurrentZoom) * 1000000 / range);
                if (newMapRateintProc != value)
                {
                    // Inverse of the getter: with the range 0…10, the value 600000 gives 10 −
                    // 600000 × 10 / 1000000 = 4.
                    _shCntrl.CurrentZoom = _shCntrl.MaxZoom - (value * range) / 1000000;
                }
            }
        }

        public CaptionStyleEnum StationsCaptionStyle
        {
            get => _stationCaptionType;
            set
            {
                _stationCaptionType = value;
                // The label style chooses which station data column supplies the caption text.
                _shCntrl.SetLabelColumnName(StaticTypeEnum.StationLabel, ToStnLabelTextColumn(value));
            }
        }

        public JunctionStyleEnum JunctionStyle
        {
            get => _junctionStyle;
            set
            {
                _junctionStyle = value;
                // The control's enum differs from the interface's; WholeNet maps to
                // JunctionEnum.None.
                _shCntrl.CurrentJunction = ConvertjunctionEmum(_junctionStyle);
            }
        }

        public Boolean CenterVisible
        {
            get => _shCntrl.UseZoomCenter;
            set => _shCntrl.UseZoomCenter = value;
        }

        public Boolean NavigatorVisible
        {
            get => _shCntrl.NavigatorVisible;
            set => _shCntrl.NavigatorVisible = value;
        }

        public InputRouteStateEnum RouteInputState
        {
            get => _shCntrl.RouteBuilder.RouteInputState;
            set => _shCntrl.RouteBuilder.RouteInputState = value;
        }

        public Font FontDefObjectsText
        {
            get => _shCntrl.LabelFont;
            set => _shCntrl.LabelFont = value;
        }

        public Boolean SizeChangedEventEnabled
        {
            // Assumes InnerControl is a MapBox; any other control type throws
            // InvalidCastException.
            get => ((MapBox)InnerControl).SizeChangedEventEnabled;
            set => ((MapBox)InnerControl).SizeChangedEventEnabled = value;
        }

        #endregion Adapter::ITMSoftMap.[свойство].{...}

        #region Adapter::ITMSoftMap.[метод].{...}

        //ItmMap::+++

        public void ClearMap()
        {
            if (!IsStateOk())
            {
                return;
            }

            // Both helpers are called with false so they neither touch the refresh flag nor
            // redraw; one refresh follows at the end.
            _shCntrl.AutoRefreshEnabled = false;

            ClearMapRoutesImpl(false);
            ClearHighlightsImpl(false);

            // Refresh is switched back on unconditionally, not restored to its previous value as
            // the other methods do.
            _shCntrl.AutoRefreshEnabled = true;
            _shCntrl.RefreshMapImage();
        }

        public void ClearMapRoutes()
        {
            if (!IsStateOk())
            {
                return;
            }

            ClearMapRoutesImpl(true);
        }

        public void ClearCreatingRoute()
        {
            if (IsStateOk())
            {
                _shCntrl.RouteBuilder.Clear();
            }
        }

        public void ClearHighlights()
        {
            if (IsStateOk())
            {
                ClearHighlightsImpl(true);
            }
        }

        public Object GetSelectedObject()
        {
            // Returns the object behind the current selection, resolved by its type. Grouping
            // selections and unknown types give null, as does a station or object id that no
            // longer resolves.
            if (!IsStateOk() || _selectedObject == null)
            {
                return null;
            }

            if (_selectedObject.Type == StaticTypeEnum.Station)
            {
                return GetStation(_selectedObject.Data);
            }

            if (_selectedObject.Type == StaticTypeEnum.RouteLabel)
            {
                // Routes are matched by the key RouteAdd returned, not by reference.
                return _routesOnMap.Keys.FirstOrDefault(x => x.RouteMapKey == _selectedObject.Data);
            }

            if (_selectedObject.Type == StaticTypeEnum.SimpleMapObject || _selectedObject.Type == StaticTypeEnum.ComplexMapObject)
            {
                return FindMapObject(_selectedObject.Data);
            }

            return null;
        }

        public void ShowLayout(StationExtLight[] station)
        {
            if (!IsStateOk())
            {
                return;
            }

            // Passes only the station ids; the control decides the zoom box that contains them.
            var staIds = station.Select(x => x.Id).ToList();
            _shCntrl.ZoomToStations(staIds);
        }

        public void ShowLayout(RectangleF mapRectangle)
        {
            if (IsStateOk())
            {
                _shCntrl.ZoomToBox(mapRectangle);
            }
        }

        // геттер
        public RouteHeaderLight GetCreatingRoute()
        {
            // Does not check the state, so it relies on the control having been built.
            BuilderRouteHeader rout = _shCntrl.RouteBuilder.GetRouteHeader();

            if (rout == null)
            {
                return null;
            }

            // Stations not found in the dictionary come through as null, including null entries
            // inside ViaStations.
            RouteHeaderLight retVal = new RouteHeaderLight
            {
                StationFrom = GetStation(rout.EsrFrom)?.GetLightObject(),
                StationTo = GetStation(rout.EsrTo)?.GetLightObject(),
                ViaStations = rout.EsrVia.Select(p => GetStation(p)?.GetLightObject()).ToList()
            };

            return retVal; // возвращаем Копию данных
        }

        //+++

        public void AddRoute(MapRoute mapRoute)
        {
            if (!IsStateOk())
            {
                return;
            }

            // Saves the caller's refresh setting so nested batching is preserved; the map is still
            // redrawn explicitly at the end.
            Boolean temp = _shCntrl.AutoRefreshEnabled;
            _shCntrl.AutoRefreshEnabled = false;

            // The caption shows the route length with the km unit, and its colour is black or
            // white, whichever contrasts more with the route colour.
            var routeData = new RouteData
            {
                Caption = $"{mapRoute.Route.RouteLength} {CodeMsg.Common_Km}",
                Tooltip = GetRouteToolTipDef(mapRoute),
                CaptionColor = GetTextColor(mapRoute.FrontColor),
                RouteColor = mapRoute.FrontColor,
                StnFrom = mapRoute.StationFrom.Stn.Id,
                StnTo = mapRoute.StationTo.Stn.Id,
                ViaStns = mapRoute.ViaStations.Select(x => x.Stn.Id).ToList(),
                WayStns = mapRoute.RouteTrace.Select(p => p.Station.Stn.Id).ToList(),
                BorderStns = mapRoute.BorderCrossings.Select(x => x.Stn.Id).ToList()
            };

            // The key returned here links the MapRoute to the drawn route for later show, hide,
            // colour and remove calls. Adding the same MapRoute again replaces its key and marks
            // it visible.
            mapRoute.RouteMapKey = _rtCntrl.RouteAdd(routeData);
            _routesOnMap[mapRoute] = true;
            mapRoute.Visible = true;

            // The view is re-zoomed to fit all routes after every addition.
            _rtCntrl.ZoomToAllRoutes();

            _shCntrl.AutoRefreshEnabled = temp;

            _shCntrl.RefreshMapImage();
        }

        public void ShowHideRoute(MapRoute mapRoute, Boolean showRoute)
        {
            // Does nothing for a route not added through AddRoute, or one already in the requested
            // visibility, so no redraw happens then.
            if (!IsStateOk() || _routesOnMap.Count == 0 || !_routesOnMap.TryGetValue(mapRoute, out var vis) || vis == showRoute)
            {
                return;
            }

            Boolean temp = _shCntrl.AutoRefreshEnabled;
            _shCntrl.AutoRefreshEnabled = false;

            _rtCntrl.RouteShow(mapRoute.RouteMapKey, showRoute);
            _routesOnMap[mapRoute] = showRoute;
            mapRoute.Visible = showRoute;

            _rtCntrl.ZoomToAllRoutes();

            _shCntrl.AutoRefreshEnabled = temp;
            _shCntrl.RefreshMapImage();
        }

        public Boolean RefreshRouteColor(MapRoute mapRoute)
        {
            // Returns false for routes this adapter does not track; otherwise it returns the
            // control's own result.
            if (!IsStateOk() || _routesOnMap.Count == 0 || !_routesOnMap.TryGetValue(mapRoute, out var vis))
            {
                return false;
            }

            return _rtCntrl.SetRouteColor(mapRoute.RouteMapKey, mapRoute.FrontColor, GetTextColor(mapRoute.FrontColor));
        }

        public void RemoveRoute(MapRoute mapRoute)
        {
            if (!IsStateOk())
            {
                return;
            }

            // Unlike the show and hide paths, this neither changes the refresh flag nor redraws.
            _routesOnMap.Remove(mapRoute);
            _rtCntrl.RouteRemove(mapRoute.RouteMapKey);
            // Only routes that rented their colour give it back to the shared pool.
            if (mapRoute.TakeColor)
            {
                MapColorManager.ReturnColor(mapRoute.FrontColor);
            }
        }

        public void SetJunctionStyleColor(List<JunctionStyleColor> styleColors)
        {
            // Converts the style colours and passes true to the control together with the new
            // list.
            _shCntrl.SetJunctionColors(ConverJunctionColor(styleColors), true);
        }

        public void ShowMapObjects(IEnumerable<KeyValuePair<MapLayer, IEnumerable<MapObject>>> objs, Boolean zoomToObjs = false)
        {
            if (!IsStateOk())
            {
                return;
            }

            List<SingleObjData> singleObjs = new List<SingleObjData>();
            List<ComplexObjData> complexObjs = new List<ComplexObjData>();

            foreach (KeyValuePair<MapLayer, IEnumerable<MapObject>> item in objs)
            {
                MapLayer layer = item.Key;
                // Markers use the root layer's guide group to set the style's sectors flag.
                Boolean sectors = layer.GetRootLayer().GuideGroup == MapLayer.MapGuideGroupEnum.Simple;

                foreach (MapObject mapObject in item.Value)
                {
                    // Null entries and objects already visible are skipped, so repeated calls do
                    // not add duplicates of visible objects.
                    if (mapObject == null || mapObject.IsVisible())
                    {
                        continue;
                    }

                    if (mapObject is MapPathline pathline)
                    {
                        // Pathlines with no polylines have nothing to draw and get no map keys.
                        if (pathline.Polylines.Count == 0)
                        {
                            continue;
                        }

                        ComplexObjData obj = GetComplexData(pathline, layer);
                        complexObjs.Add(obj);

                        // A pathline uses the same id for both its line and its marker key.
                        pathline.MapPathlineKey = obj.ObjId;
                        pathline.MapMarkKey = obj.ObjId;
                    }
                    else
                    {
                        Image objImg = GetMapObjectImage(mapObject.MapIcon);
                        // Single objects get a fixed zero offset; the icon bitmap comes from the
                        // shared per-icon cache.
                        StyleData style = new StyleData(layer.Selectable, objImg, null, mapObject.ForeColor, mapObject.BackColor, Point.Empty, sectors);

                        SingleObjData obj = new SingleObjData(mapObject.Id.ToString(), style, mapObject.PositionLongLat, mapObject.MapText, mapObject.ToolTip);
                        singleObjs.Add(obj);

                        mapObject.MapMarkKey = obj.ObjId;
                    }
                }
            }

            // All new objects go to the control in one call, with the optional zoom to fit them.
            _shCntrl.MapObjControl.MapObjsAdd(singleObjs, complexObjs, zoomToObjs);
        }

        public void HideMapObjects(IEnumerable<KeyValuePair<MapLayer, IEnumerable<MapObject>>> objs)
        {
            if (!IsStateOk())
            {
                return;
            }

            List<SingleRemoveObjData> singleObjs = new List<SingleRemoveObjData>();

            foreach (KeyValuePair<MapLayer, IEnumerable<MapObject>> item in objs)
            {
                MapLayer layer = item.Key;
                Boolean sectors = layer.GetRootLayer().GuideGroup == MapLayer.MapGuideGroupEnum.Simple;

                foreach (MapObject mapObject in item.Value)
                {
                    // Only visible objects are removed; MapMarkKey is cleared before the removal
                    // is sent.
                    if (!mapObject.IsVisible())
                    {
                        continue;
                    }

                    mapObject.MapMarkKey = String.Empty;

                    if (mapObject is MapPathline pathline)
                    {
                        // Removal entries carry the object id with a style rebuilt the same way as
                        // in ShowMapObjects.
                        ComplexObjData obj = GetComplexData(pathline, layer);
                        SingleRemoveObjData singleObj = new SingleRemoveObjData(mapObject.Id.ToString(), obj.StyleData);
                        singleObjs.Add(singleObj);

                        pathline.MapPathlineKey = String.Empty;

                        // A colour rented for a pathline without its own ForeColor is returned to
                        // the pool under its rent key and then cleared.
                        if (!pathline.ForeColorRent.IsEmpty)
                        {
                            MapColorManager.ReturnColor(pathline.ColorRentKey, pathline.ForeColorRent);
                            pathline.ForeColorRent = Color.Empty;
                        }
                    }
                    else
                    {
                        Image objImg = GetMapObjectImage(mapObject.MapIcon);
                        StyleData style = new StyleData(layer.Selectable, objImg, null, mapObject.ForeColor, mapObject.BackColor, Point.Empty, sectors);

                        SingleRemoveObjData singleObj = new SingleRemoveObjData(mapObject.Id.ToString(), style);
                        singleObjs.Add(singleObj);
                    }
                }
            }

            _shCntrl.MapObjControl.MapObjsRemove(singleObjs);
        }

        public void HighlightMapObjects(IEnumerable<MapObject> objs)
        {
            // Only positions and tooltips are passed on; the objects need not be shown on the map.
            List<(PointF Position, String Tooltip)> points = objs.Select(p => (p.PositionLongLat, p.ToolTip)).ToList();
            _shCntrl.HighlightPosition(points);
        }

        public void HighlightStations(IEnumerable<StationExtLight> stations, StationExtLight mainStation = null)
        {
            if (!IsStateOk())
            {
                return;
            }

            List<StationData> stns = stations.Select(p => new StationData(p.Id, p.ToString())).ToList();

            if (mainStation != null)
            {
                // The main station, if given, is added after the others.
                stns.Add(new StationData(mainStation.Id, mainStation.ToString()));
            }

            _shCntrl.HighlightStations(stns, true); // центруем на станции
        }

        //ItmMap::---

        #endregion Adapter::ITMSoftMap.[метод].{...}

        #region Adapter::private.[event].{...}

        private void InnerControl_MapZoomChanged(MapZoomArg e)
        {
            MapZoomChanged?.Invoke(this, e);
        }

        private void InnerControl_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseDownPosition = e.Location;
        }

        private void InnerControl_MouseClick(object sender, MouseEventArgs e)
        {
            // A right click with a selection raises the property event that matches the selection
            // type; each branch returns after raising, and when no handler exists or the id does
            // not resolve, nothing is raised.
            if (e.Button == MouseButtons.Right && _selectedObject != null)
            {
                if (_selectedObject.Type == StaticTypeEnum.Station)
                {
                    MapStationEventHandler id = ShowStationProperty;

                    if (id != null)
                    {
                        Station myStation = GetStation(_selectedObject.Data);
                        if (myStation != null)
                        {
                            id?.Invoke(myStation);
                            return;
                        }
                    }
                }
                else if (_selectedObject.Type == StaticTypeEnum.RouteLabel)
                {
                    // The handler is copied to a local before the null check, so a handler removed
                    // in between cannot cause a null call.
                    var mapRoute = _routesOnMap.Keys.FirstOrDefault(p => p.RouteMapKey == _selectedObject.Data);
                    MapRouteEventHandler routeEvent = ShowRouteProperty;

                    if (mapRoute != null && routeEvent != null)
                    {
                        routeEvent?.Invoke(mapRoute);
                        return;
                    }
                }
                else if (_selectedObject.Type == StaticTypeEnum.SimpleMapObject || _selectedObject.Type == StaticTypeEnum.ComplexMapObject)
                {
                    MapObjectEventHandler id = ShowObjectProperty;
                    if (id != null && !String.IsNullOrWhiteSpace(_selectedObject.Data))
                    {
                        MapObject mapObject = FindMapObject(_selectedObject.Data);
                        if (mapObject != null)
                        {
                            id.Invoke(mapObject);
                            return;
                        }
                    }
                }
                else if (_selectedObject.Type == StaticTypeEnum.Grouping)
                {
                    List<MapObject> mapObjs = new List<MapObject>();

                    // A grouping selection packs several object ids into one string joined by the
                    // control's separator; ids that do not resolve are dropped, and the list is
                    // raised even if it ends up empty.
                    foreach (string i in _selectedObject.Data.Split(new string[] { _shCntrl.GroupingIdSplitString }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        MapObject mapObject = FindMapObject(i);
                        if (mapObject != null)
                        {
                            mapObjs.Add(mapObject);
                        }
                    }

                    OnShowGroupObjList(mapObjs);
                }
            }
            else
            {
                // Any other click is forwarded only if the pointer did not move since the button
                // went down, so a drag of the map raises no MouseClick.
                if (_mouseDownPosition == e.Location)
                {
                    OnMouseClick(e);
                }
            }
        }

        private void InnerControl_SelectedObjectChanged(SelectedObject selObj)
        {
            // Stored before raising events, so handlers that call GetSelectedObject already see
            // the new selection.
            _selectedObject = selObj;

            if (selObj == null)
            {
                // Clearing the selection is reported through SelectedObjectChanged only; no
                // station or route event is raised with null.
                OnSelectedObjectChanged(null);
                return;
            }

            // Each type raises only its own event, and only when its id resolves. Grouping
            // selections are stored but raise nothing here.
            if (selObj.Type == StaticTypeEnum.Station)
            {
                Station station = GetStation(selObj.Data);

                if (station != null)
                {
                    OnSelectedStationChanged(station);
                }
            }
            else if (selObj.Type == StaticTypeEnum.RouteLabel)
            {
                MapRoute route = _routesOnMap.Keys.FirstOrDefault(p => p.RouteMapKey == selObj.Data);
                if (route != null)
                {
                    OnSelectedRouteChanged(route);
                }
            }
            else if (selObj.Type == StaticTypeEnum.SimpleMapObject || selObj.Type == StaticTypeEnum.ComplexMapObject)
            {
                MapObject element = FindMapObject(selObj.Data);

                if (element != null)
                {
                    OnSelectedObjectChanged(element);
                }
            }
        }

        #endregion Adapter::private.[event].{...}

        private void OnMouseClick(MouseEventArgs e)
        {
            MouseClick?.Invoke(this, e);
        }

        private void OnSelectedObjectChanged(MapObject e)
        {
            SelectedObjectChanged?.Invoke(e);
        }

        private void OnSelectedStationChanged(Station station)
        {
            SelectedStationChanged?.Invoke(station);
        }

        private void OnSelectedRouteChanged(MapRoute mapRoute)
        {
            SelectedRouteChanged?.Invoke(mapRoute);
        }

        private void OnShowGroupObjList(List<MapObject> e)
        {
            ShowMapObjectList?.Invoke(e);
        }

        private void OnStateChanged(EventArgs e)
        {
            StateChanged?.Invoke(this, e);
        }

        private Boolean IsStateOk()
        {
            // Any state other than OK, including Error after a failed constructor, turns most
            // public calls into no-ops.
            return _state == MapControlStateEnum.OK;
        }

        //--------

        private Station GetStation(String stationId)
        {
            // TryGetValue leaves station null for unknown ids; a null id would throw from the
            // dictionary.
            _stns.TryGetValue(stationId, out Station station);
            return station;
        }

        /// <summary>
        /// When refreshedNeeded is true, this batches its own redraw and restores the caller's
        /// refresh flag; when false, the caller handles both.
        /// </summary>
        private void ClearMapRoutesImpl(Boolean refreshedNeeded)
        {
            Boolean temp = _shCntrl.AutoRefreshEnabled;
            if (refreshedNeeded)
            {
                _shCntrl.AutoRefreshEnabled = false;
            }

            // Clears the route being entered as well as all finished routes.
            _shCntrl.RouteBuilder.Clear();
            _rtCntrl.Clear();
            // Rented colours are returned before the dictionary is cleared, because afterwards the
            // routes are no longer reachable here.
            foreach (MapRoute item in _routesOnMap.Keys)
            {
                if (item.TakeColor)
                {
                    MapColorManager.ReturnColor(item.FrontColor);
                }
            }
            _routesOnMap.Clear();

            if (refreshedNeeded)
            {
                _shCntrl.AutoRefreshEnabled = temp;
                _shCntrl.RefreshMapImage();
            }
        }

        private void ClearHighlightsImpl(Boolean refreshedNeeded)
        {
            Boolean temp = _shCntrl.AutoRefreshEnabled;
            if (refreshedNeeded)
            {
                _shCntrl.AutoRefreshEnabled = false;
            }

            _shCntrl.HighlightClear();

            // After highlights are removed, the view goes back to fitting all routes, if there are
            // any.
            if (_routesOnMap.Count > 0)
            {
                _rtCntrl.ZoomToAllRoutes();
            }

            if (refreshedNeeded)
            {
                _shCntrl.AutoRefreshEnabled = temp;
                _shCntrl.RefreshMapImage();
            }
        }

        /// <summary>
        /// Builds the drawing data for a pathline: pen colour, caption colour, zoom-dependent
        /// widths and the polyline vertex lists.
        /// </summary>
        private ComplexObjData GetComplexData(MapPathline pline, MapLayer layer)
        {
            Color penColor = pline.ForeColor;

            // A pathline without its own colour rents a free colour under its rent key and records
            // it in ForeColorRent, so hiding it can return the colour.
            if (penColor.IsEmpty)
            {
                penColor = MapColorManager.TakeFreeColor(pline.ColorRentKey);
                pline.ForeColorRent = penColor;
            }

            if (!_calculatedDifColors.TryGetValue(penColor, out Color textColor))
            {
                textColor = GetTextColor(penColor);
                _calculatedDifColors[penColor] = textColor;
            }

            // WidthZooms needs at least three entries, since index 2 sets the base pen width.
            // Entry 0 is not copied; with four entries, minZooms and maxZooms hold entries 1 to 3.
            Int32 zoomCount = pline.WidthZooms.Length;
            Single[] minZooms = new Single[zoomCount - 1];
            Single[] maxZooms = new Single[zoomCount - 1];

            //
            //Prepare master styles data.
            //

            for (Int32 i = 1; i < zoomCount; i++) // Начало от первого q=1 так как одно значение сделаем базовым
            {
                minZooms[i - 1] = pline.WidthZooms[i].Item1;
                maxZooms[i - 1] = pline.WidthZooms[i].Item2;
            }

            // The pen width is taken from the first value of entry 2.
            Pen pen = new Pen(penColor) { Width = pline.WidthZooms[2].Item1 }; // самый большой зум это 3 - center (normal)
            if (pline.CompoundArray != null)
            {
                pen.CompoundArray = pline.CompoundArray;
            }

            SetPenStyle(pen, pline.Style);

            // The style's flag comes from this layer's own guide group, not the root layer's.
            var lType = layer.GuideGroup == MapLayer.MapGuideGroupEnum.Complex ? MapObjectLayerTypesEnum.Complex : MapObjectLayerTypesEnum.Simple;

            //
            //Завершается обработкой списка вершин для полилиний, если список полилиний определен для pathlines.
            //

            List<List<PointF>> fmtPolyLines = null;

            if (pline.Polylines.Count > 0)
            {
                fmtPolyLines = new List<List<PointF>>(pline.Polylines.Count);
                foreach (List<MapObject> item in pline.Polylines)
                {
                    // Empty vertex lists are dropped, so fmtPolyLines can have fewer lists than
                    // Polylines; it stays null when there are no polylines.
                    if (item.Count != 0)
                    {
                        var points = new List<PointF>(item.Count);
                        fmtPolyLines.Add(points);

                        foreach (MapObject mapObject in item)
                        {
                            points.Add(mapObject.PositionLongLat);
                        }
                    }
                }
            }

            StyleData style = new StyleData(lType == MapObjectLayerTypesEnum.Simple, null, textColor, pline.Offset, pen, minZooms, maxZooms, pline.CompoundArray);

            ComplexObjData complData = new ComplexObjData(pline.Id.ToString(), style, pline.PositionLongLat, pline.MapText, fmtPolyLines);

            return complData;
        }

        private MapObject FindMapObject(String mapObjectKey)
        {
            return _mapLayers.FindMapObject(mapObjectKey);
        }

        private String GetRouteToolTipDef(MapRoute route)
        {
            if (route == null)
            {
                return null;
            }

            // The formation type value is cast through Int32 to the localizer's enum. The tooltip
            // reads "<route> (<plan short name>, <direction>)".
            String formationplan = AppView.Localizer.GetEnumFormationPlanShortName((FormationPlanEnum)(Int32)route.Route.Header.TypeFormation.Value);
            String dir = AppView.Localizer.GetEnumRouteDirectionName(route.Direction);
            return $"{route.Route} ({formationplan}, {dir})";
        }

        private static Cursor GetCursorFromIcon(Icon icon, Point hotSpot)
        {
            try
            {
                // The icon's ICONINFO is copied, its hot spot replaced and fIcon set to false so
                // CreateIconIndirect returns a cursor handle.
                NativeMethods.IconInfo tmp = new NativeMethods.IconInfo();
                NativeMethods.GetIconInfo(icon.Handle, ref tmp);
                tmp.xHotspot = hotSpot.X;
                tmp.yHotspot = hotSpot.Y;
                tmp.fIcon = false;
                return new Cursor(NativeMethods.CreateIconIndirect(ref tmp));
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                // No user32 (Mono): the same cursor read from the icon saved as a .cur file, whose
                // directory entries carry the hot spot in place of planes and bit count.
                using (MemoryStream ms = new MemoryStream())
                {
                    icon.Save(ms);
                    Byte[] cur = ms.ToArray();
                    // In the saved icon image, the type field at offset 2 changes from icon (1) to
                    // cursor (2).
                    cur[2] = 2;
                    // The entry count is read from offset 4; directory entries of 16 bytes each
                    // follow the 6-byte header.
                    for (Int32 i = 0; i < BitConverter.ToUInt16(cur, 4); i++)
                    {
                        // Offsets 4 and 6 within an entry hold the hot spot X and Y as 16-bit
                        // values.
                        BitConverter.GetBytes((UInt16)hotSpot.X).CopyTo(cur, 6 + 16 * i + 4);
                        BitConverter.GetBytes((UInt16)hotSpot.Y).CopyTo(cur, 6 + 16 * i + 6);
                    }
                    return new Cursor(new MemoryStream(cur));
                }
            }
        }

        private Image GetMapObjectImage(Icon objIcon)
        {
            if (objIcon == null)
            {
                return null;
            }
            // A null icon gives no image; otherwise each Icon instance is converted once and
            // reused.
            if (!_iconsToImage.TryGetValue(objIcon, out Image objImage))
            {
                objImage = objIcon.ToBitmap();
                _iconsToImage.Add(objIcon, objImage);
            }

            return objImage;
        }

        private Color GetTextColor(Color routeColor)
        {
            // A transparent route gets a transparent caption colour, with no comparison.
            if (routeColor == Color.Transparent)
            {
                return routeColor;
            }

            Double maxSub = 0.0;  // максимально большое расстояние до между базовыми цветами белый и чорный и цветом маршрута
            Color chosenColor = Color.Empty; // Выбранный цвет где расстояния максимально большое

            Rgb rgb = new Rgb() // RGB цвет маршрута
            {
                R = (Double)routeColor.R,
                G = (Double)routeColor.G,
                B = (Double)routeColor.B
            };

            // CIEDE2000 colour difference from ColorMine measures how far the route colour is from
            // each candidate text colour.
            CieDe2000Comparison comp = new CieDe2000Comparison(); // метод сравнения цветов

            foreach (Color color in _adapterColorList)
            {
                Rgb newColor = new Rgb() // базовый цвет
                {
                    R = (Double)color.R,
                    G = (Double)color.G,
                    B = (Double)color.B
                };

                Double temp = comp.Compare(rgb, newColor); // расстояние между цветами
                // Strict comparison: on a tie the earlier candidate, black, is kept, and
                // Color.Empty remains only if no candidate is any distance away. Example: a pure
                // black route is 0 from black, so white is chosen.
                if (maxSub < temp) // если текущий новый цвет дает большее расстояние по RGB чем предидущий,
                {
                    maxSub = temp; // то сохраняем его как наиболее отдаленный
                    chosenColor = color;
                }
            }

            return chosenColor;
        }

        private void SetPenStyle(Pen pen, MapPathLineStyle style)
        {
            // Each style and its "Style" twin give the same dash style; unlisted values leave the
            // pen's current dash style as it is.
            switch (style)
            {
                default:
                    return;
                case MapPathLineStyle.Solid:
                case MapPathLineStyle.SolidStyle:
                    pen.DashStyle = DashStyle.Solid;
                    return;
                case MapPathLineStyle.Dash:
                case MapPathLineStyle.DashStyle:
                    pen.DashStyle = DashStyle.Dash;
                    return;
                case MapPathLineStyle.Dot:
                case MapPathLineStyle.DotStyle:
                    pen.DashStyle = DashStyle.Dot;
                    return;
            }
        }

        private List<JunctionColor> ConverJunctionColor(List<JunctionStyleColor> junction)
        {
            // Converts each style entry to the control's type, narrowing the width ratio to
            // Single.
            return junction.Select(x => new JunctionColor(ConvertjunctionEmum(x.Style), x.Code, x.Color, (Single)x.WhideRatio)).ToList();
        }

        private static String ToStnLabelTextColumn(CaptionStyleEnum state)
        {
            if (state == CaptionStyleEnum.Name)
            {
                // These are the station data column names the control reads label text from.
                return "name_ru";
            }
            else if (state == CaptionStyleEnum.ESR)
            {
                return "esr";
            }
            // Any other caption style gives an empty column name.
            return "";
        }

        private JunctionEnum ConvertjunctionEmum(JunctionStyleEnum value)
        {
            // Unlisted values fall back to None, the same as WholeNet.
            if (value == JunctionStyleEnum.WholeNet)
            {
                return JunctionEnum.None;
            }

            if (value == JunctionStyleEnum.ByRoad)
            {
                return JunctionEnum.ByRoad;
            }

            if (value == JunctionStyleEnum.ByTraction)
            {
                return JunctionEnum.ByTraction;
            }

            if (value == JunctionStyleEnum.ByWidth)
            {
                return JunctionEnum.ByWidth;
            }

            if (value == JunctionStyleEnum.ByType)
            {
                return JunctionEnum.ByType;
            }

            return JunctionEnum.None;
        }
    }
}
