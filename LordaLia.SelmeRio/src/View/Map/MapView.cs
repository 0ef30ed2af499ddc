/*
 * Presents the logistics map: it builds a SharpMapAdapter over the GartaRaData folder, loads map
 * layers and object templates from the repository whenever the logistic module's license state
 * changes, and stores user map layouts as a DataContract XML file. The _mapLayers and
 * _mapObjectTemplates instances are handed to the adapter and the guide map once and are
 * afterwards refilled in place, never replaced. Routes are added in batches that share one header;
 * each batch becomes a tree of MapRouteListViewItem nodes that is also flattened into the bindable
 * MapRouteList, and removal walks that tree to take the matching MapRoute objects off the map. The
 * selected road id recolors junction styles by editing a working copy of the configured colors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;
using LordaLia.Map.GartaRa.Common;
using LordaLia.SelmeRio.Data.DataRepository;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Map;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View.Map.MapGuide;
using LordaLia.SelmeRio.View.Map.SharpMap;


namespace LordaLia.SelmeRio.View.Map
{
	// * MapView - представление карты и сопутствующих объектов

	internal class MapView
	{
		/// <summary>
		/// Order matters here: the color lists must exist before the adapter is built from them,
		/// the adapter must exist before LoadMapLayouts (which may call GetCurrentLayoutView on
		/// it), and the handler is invoked once by hand after subscribing so the layers match the
		/// module's current state without waiting for the first event.
		/// </summary>
		public                         MapView(LogisticRepository repoMap, ModulesManager mngModules, Dictionary<string, Station> stns, AppConfigurator cnf, Action<AppLoggingEnum, string, string> logSave)
		{
			this._repoMap = repoMap;
			this._mngModules = mngModules;
			this._cnf = cnf;
			this._logSave = logSave;
			if (this._jsColorsDef == null)
			{
				this._jsColorsDef = this._cnf.JunctionStyleColors;
				// The working copy holds clones, so RoadIdSelected can change colors and widths
				// without touching the configured defaults it later restores from.
				this._jsColorsCur = this._jsColorsDef.Select<JunctionStyleColor, JunctionStyleColor>((JunctionStyleColor p) => p.Clone()).ToList();
			}
			this._layersVisibleCntrl = null;
			this._mapRouteList.Clear();
			// _mapLayers is still empty at this point; it is passed by reference and filled later
			// by LoadMapLayers.
			this._map = new SharpMapAdapter(Path.Combine(this._cnf.PathDbFiles, "GartaRaData"), this._jsColorsDef, this._mapLayers, stns);
			if (this._map.State != MapControlStateEnum.Error && this._cnf.MapSettingsFontDefMapObjectsText != null)
			{
				this._map.FontDefObjectsText = this._cnf.MapSettingsFontDefMapObjectsText;
			}
			this.LoadMapLayouts();
			this._lgModule = (ModuleLogistic)this._mngModules.GetModule(ModulesTypeEnum.Logistic);
			this._lgModule.ModuleLicensedChanged += this.LogisticModule_ModuleLicensedChanged;
			this.LogisticModule_ModuleLicensedChanged(null, null);
		}

		/// <summary>
		/// When the module is enabled, layers and templates are reloaded from the repository.
		/// Otherwise both are emptied and the guide map is re-initialised with the now empty layer
		/// set, so it holds nothing from the previous load.
		/// </summary>
		private void                   LogisticModule_ModuleLicensedChanged(object sender, EventArgs e)
		{
			if (this._lgModule.Enabled)
			{
				this.LoadMapLayers();
			}
			else
			{
				this._mapObjectTemplates.Clear();
				this._mapLayers.UnloadLayers();
				this._guideMap.Init(this._mapLayers);
			}
		}

		/// <summary>
		/// Unloads the guide map before the shared layer set that it was initialised from.
		/// </summary>
		public void                    CloseView()
		{
			this._guideMap.UnloadLayers();
			this._mapLayers.UnloadLayers();
		}

		public void                    ForcedSelectedObjectChanged(object obj)
		{
			App.DsApp.ForcedSelectedObjectChanged(obj);
		}

		public ITMSoftMap              Map
		{
			get
			{
				return this._map;
			}
		}

		public MapLayers               MapLayers
		{
			get
			{
				return this._mapLayers;
			}
		}

		public List<MapObjectTemplate> MapObjectTemplates
		{
			get
			{
				return this._mapObjectTemplates;
			}
		}

		public GuideMap                GuideMap
		{
			get
			{
				return this._guideMap;
			}
		}

		/// <summary>
		/// Created lazily on first access from the current layer set and map; the constructor
		/// resets it to null.
		/// </summary>
		public ILayersVisibleCntrl     LayersVisibleCntrl
		{
			get
			{
				if (this._layersVisibleCntrl == null)
				{
					this._layersVisibleCntrl = new MapLayersVisibleCntrl(this._mapLayers, this._map);
				}
				return this._layersVisibleCntrl;
			}
		}

		public List<MapLayout>         MapLayouts
		{
			get
			{
				return this._mapLayouts;
			}
		}

		/// <summary>
		/// A null list returns true without writing. FileMode.Create truncates any existing file,
		/// so the file always holds exactly the current list. Any exception is logged as an IO
		/// warning and reported as false rather than thrown.
		/// </summary>
		public bool                    SaveMapLayouts()
		{
			if (this._mapLayouts == null)
			{
				return true;
			}
			string path = Path.Combine(this._cnf.UserMapLayoutsPath, "UserMapLayouts.dat");
			bool result;
			try
			{
				using (FileStream fileStream = new FileStream(path, FileMode.Create))
				{
					DataContractSerializer serializer = new DataContractSerializer(typeof(List<MapLayout>));
					serializer.WriteObject(fileStream, this._mapLayouts);
				}
				result = true;
			}
			catch (Exception ex)
			{
				this._logSave(AppLoggingEnum.IoAccessWarning, "SaveMapLayouts", ex.Message);
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Clears before adding so a repeated license change does not duplicate templates or
		/// layers; the repository returns both lists together for the logistic module.
		/// </summary>
		private void                   LoadMapLayers()
		{
			this._mapObjectTemplates.Clear();
			this._mapLayers.UnloadLayers();
			var layersData = this._repoMap.GetMapLayers(this._lgModule);
			List<MapLayer> layers = layersData.Item1;
			List<MapObjectTemplate> templates = layersData.Item2;
			this._mapObjectTemplates.AddRange(templates);
			this._mapLayers.AddRange(layers);
			this._guideMap.Init(this._mapLayers);
		}

		/// <summary>
		/// Every path ends with a non-empty list that has a default entry. A missing file or any
		/// read error is logged and leaves an empty list, which the finally block fills with two
		/// built-in layouts.
		/// </summary>
		private void                   LoadMapLayouts()
		{
			try
			{
				string path = Path.Combine(this._cnf.UserMapLayoutsPath, "UserMapLayouts.dat");
				if (File.Exists(path))
				{
					using (FileStream fileStream = new FileStream(path, FileMode.Open))
					{
						using (XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(fileStream, new XmlDictionaryReaderQuotas()))
						{
							DataContractSerializer serializer = new DataContractSerializer(typeof(List<MapLayout>));
							this._mapLayouts = (List<MapLayout>)serializer.ReadObject(reader, false);
						}
						// Returning inside try still runs the finally block, so loaded layouts
						// also get the LayoutView and default checks.
						return;
					}
				}
				this._logSave(AppLoggingEnum.IoAccessWarning, "LoadMapLayouts", "File\t" + path + " does not exist.");
				this._mapLayouts = new List<MapLayout>();
			}
			catch (Exception ex)
			{
				this._logSave(AppLoggingEnum.IoAccessWarning, "LoadMapLayouts", ex.Message);
				this._mapLayouts = new List<MapLayout>();
			}
			finally
			{
				// Built-in layouts share one fixed rectangle and differ only in flags: the first
				// is Operative, the second is Default.
				if (this._mapLayouts.Count == 0)
				{
					this._mapLayouts.AddRange(
						new MapLayout[]
						{
							new MapLayout()
							{
								Name = CodeMsg.Cl_MapLayout_Operatinal,
								Operative = true,
								Default = false,
								LayoutView = new LayoutView()
								{
									LastView = null,
									Layout = new RectangleF(2366756f, 6844052f, 2315212f, 1361589f),
								},
							},
							new MapLayout()
							{
								Name = CodeMsg.Cl_MapLayout_Ukraine,
								Operative = false,
								Default = true,
								LayoutView = new LayoutView()
								{
									LastView = null,
									Layout = new RectangleF(2366756f, 6844052f, 2315212f, 1361589f),
								},
							},
						});
				}
				else
				{
					// Layouts read from file without a view get the map's current extent, or the
					// fixed rectangle when the map is not OK.
					this._mapLayouts.ForEach(delegate (MapLayout p)
					{
						MapLayout q = p;
						if (q.LayoutView == null)
						{
							q.LayoutView = this.GetCurrentLayoutView();
						}
					});
				}
				// If no layout is marked Default the first one becomes it; the list is never empty
				// here, so index 0 exists.
				if (this._mapLayouts.FirstOrDefault((MapLayout p) => p.Default) == null)
				{
					this._mapLayouts[0].Default = true;
				}
			}
		}

		/// <summary>
		/// Returns the live extent only when the map state is OK; in any other state it falls back
		/// to the same fixed rectangle used for the built-in layouts.
		/// </summary>
		public LayoutView              GetCurrentLayoutView()
		{
			return new LayoutView()
			{
				LastView = null,
				Layout = ((this._map.State == MapControlStateEnum.OK) ? this._map.MapCurrentLayout : new RectangleF(2366756f, 6844052f, 2315212f, 1361589f))
			};
		}

		/// <summary>
		/// Yields null when the map is not OK, when no route is being created, or when either end
		/// station is null or empty; only a route with both ends wraps into a header.
		/// </summary>
		public RouteHeaderConsLight    GetRouteHeaderFromMap()
		{
			if (this._map.State != MapControlStateEnum.OK)
			{
				return null;
			}
			RouteHeaderLight routeHeaderLight = this._map.GetCreatingRoute();
			if (routeHeaderLight != null && routeHeaderLight.StationFrom != null && !routeHeaderLight.StationFrom.IsEmpty() && routeHeaderLight.StationTo != null && !routeHeaderLight.StationTo.IsEmpty())
			{
				return new RouteHeaderConsLight(routeHeaderLight);
			}
			return null;
		}

		/// <summary>
		/// Single-route overloads default clearMap to false, so existing routes stay visible; the
		/// list overload defaults to true. A null or uncalculated route returns false before
		/// anything reaches the map.
		/// </summary>
		public bool                    MapAddRoute(RouteLight route, bool clearMap = false)
		{
			return route != null && route.IsCalculated() && this.MapAddRoute(new RouteConsLight(route), clearMap);
		}

		public bool                    MapAddRoute(RouteConsLight route, bool clearMap = false)
		{
			return route != null && route.IsCalculated() && this.MapAddRoute(new List<RouteConsLight>(1) {route }, clearMap);
		}

		public bool                    MapAddRoute(List<RouteConsLight> routes, bool clearMap = true)
		{
			// Rejects the call when the map module is not visible, the list is null or empty, or
			// any route starts or ends at one of the two fixed station ids checked by
			// IsExistCrimeaI.
			if (!this._mngModules.IsVisible(ModulesTypeEnum.Map, true) || routes == null || routes.Count == 0 || this.IsExistCrimeaI(routes))
			{
				return false;
			}
			// The map is shown and old routes hidden before the header check below, so a batch
			// rejected there still leaves earlier routes hidden.
			this._mngModules.ModuleMapShow();
			if (clearMap)
			{
				this.UnvisibleAllRoutes();
			}
			bool result = true;
			// Every route in a batch must equal the first route's header and be calculated; for
			// example two routes with different headers return false and add nothing to the map.
			if (routes.Count > 1)
			{
				RouteHeaderConsLight hdr = routes[0].Header;
				result = routes.All((RouteConsLight p) => hdr.Equals(p.Header) && p.IsCalculated());
			}
			if (!result)
			{
				return result;
			}
			MapRouteListViewItem root = null;
			MapRouteListViewItem mrl = null;
			foreach (RouteConsLight routeConsLight in routes)
			{
				string text = AppView.Localizer.GetEnumRouteDirectionName(RouteDirectionEnum.Full) + "\r\n" + routeConsLight.Header.GetStationList();
				// A route with no Supply and no Back leg becomes one leaf item drawn as its To
				// direction. Otherwise a Full group item without a map route of its own gets one
				// child per existing leg.
				if (routeConsLight.RouteSupply == null && routeConsLight.RouteBack == null)
				{
					MapRoute mapRoute = new MapRoute(routeConsLight, RouteDirectionEnum.To, true);
					this._map.AddRoute(mapRoute);
					mrl = new MapRouteListViewItem(true, routeConsLight, RouteDirectionEnum.To, mapRoute, root)
					{
						Visible = mapRoute.Visible,
						ToolTip = text
					};
				}
				else
				{
					mrl = new MapRouteListViewItem(true, routeConsLight, RouteDirectionEnum.Full, null, root)
					{
						Visible = true,
						ToolTip = text
					};
					Color frontColor = default(Color);
					if (routeConsLight.RouteSupply != null)
					{
						MapRoute mapRoute = new MapRoute(routeConsLight, RouteDirectionEnum.Supply, true);
						this._map.AddRoute(mapRoute);
						frontColor = mapRoute.FrontColor;
						text = AppView.Localizer.GetEnumRouteDirectionName(RouteDirectionEnum.Supply) + "\r\n" + routeConsLight.RouteSupply.Header.GetStationList();
						mrl.Childs.Add(new MapRouteListViewItem(false, routeConsLight, RouteDirectionEnum.Supply, mapRoute, mrl)
						{
							Visible = mapRoute.Visible,
							ToolTip = text
						});
					}
					// When a Supply leg exists, frontColor is no longer empty and the To leg is
					// built with false as third argument and given the Supply leg's front color;
					// without a Supply leg it is built like the other legs.
					if (routeConsLight.RouteTo != null)
					{
						MapRoute mapRoute;
						if (frontColor.IsEmpty)
						{
							mapRoute = new MapRoute(routeConsLight, RouteDirectionEnum.To, true);
						}
						else
						{
							mapRoute = new MapRoute(routeConsLight, RouteDirectionEnum.To, false)
							{
								FrontColor = frontColor
							};
						}
						this._map.AddRoute(mapRoute);
						text = AppView.Localizer.GetEnumRouteDirectionName(RouteDirectionEnum.To) + "\r\n" + routeConsLight.RouteTo.Header.GetStationList();
						mrl.Childs.Add(new MapRouteListViewItem(false, routeConsLight, RouteDirectionEnum.To, mapRoute, mrl)
						{
							Visible = mapRoute.Visible,
							ToolTip = text
						});
					}
					if (routeConsLight.RouteBack != null)
					{
						MapRoute mapRoute = new MapRoute(routeConsLight, RouteDirectionEnum.Back, true);
						this._map.AddRoute(mapRoute);
						text = AppView.Localizer.GetEnumRouteDirectionName(RouteDirectionEnum.Back) + "\r\n" + routeConsLight.RouteBack.Header.GetStationList();
						mrl.Childs.Add(new MapRouteListViewItem(false, routeConsLight, RouteDirectionEnum.Back, mapRoute, mrl)
						{
							Visible = mapRoute.Visible,
							ToolTip = text
						});
					}
				}
				mrl.AllChildsCountRefresh();
				// The first route's item becomes the root and later route items become its
				// children. For two routes with To and Back legs: root R1 has children To1, Back1,
				// R2, and R2 has children To2, Back2.
				if (root == null)
				{
					root = mrl;
				}
				else
				{
					root.Childs.Add(mrl);
					root.AllChildsCountRefresh();
				}
			}
			// Flattens the tree two levels deep, giving for the example above R1, To1, Back1, R2,
			// To2, Back2 in that order.
			this._mapRouteList.Add(root);
			root.Childs.ForEach(delegate (MapRouteListViewItem p)
			{
				this._mapRouteList.Add(p);
				p.Childs.ForEach(delegate (MapRouteListViewItem q)
				{
					this._mapRouteList.Add(q);
				});
			});
			return result;
		}

		/// <summary>
		/// Shows a toast and stops at the first route whose start or end station id matches either
		/// fixed id.
		/// </summary>
		private bool                   IsExistCrimeaI(List<RouteConsLight> routes)
		{
			foreach (RouteConsLight routeConsLight in routes)
			{
				string id = routeConsLight.Header.StationFrom.Id;
				string id2 = routeConsLight.Header.StationTo.Id;
				if (id == "859800" || id == "859904" || id2 == "859800" || id2 == "859904")
				{
					AppView.ToastNotificationShow(CodeMsg.Cl_MapLayout_CannotDisplayRoute + "\r\n" + CodeMsg.Cl_MapLayout_VirtualCrime + "\r\n", "",  MessageBoxButtons.OK,  MessageBoxIcon.Asterisk);
					return true;
				}
			}
			return false;
		}

		public void                    MapRemoveRoute(RouteConsLight route)
		{
			// Finds the group-header item built for this route; when none is found, null is passed
			// on and nothing is removed.
			MapRouteListViewItem viewItem = this._mapRouteList.FirstOrDefault((MapRouteListViewItem p) => p.SourceRoute.Equals(route) && p.IsGroupHeader());
			this.RemoveMapRouteListViewItem(viewItem);
		}

		public void                    RemoveMapRouteListViewItem(MapRouteListViewItem viewItem)
		{
			// Non-root items that have lost their parent are ignored, as is null.
			if (viewItem == null || (!viewItem.IsRootItem() && viewItem.Parent == null))
			{
				return;
			}
			MapRouteListViewItem mapRouteListViewItem = viewItem;
			// A root with no children is a single-leg route: its map route and list entry go
			// directly.
			if (mapRouteListViewItem.IsRootItem() && mapRouteListViewItem.Childs.Count == 0)
			{
				this._map.RemoveRoute(mapRouteListViewItem.SourceMapRoute);
				this._mapRouteList.Remove(mapRouteListViewItem);
				return;
			}
			// Removing a leg removes the whole group it belongs to, so a leaf is replaced by its
			// parent.
			if (!mapRouteListViewItem.IsGroupHeader())
			{
				mapRouteListViewItem = mapRouteListViewItem.Parent;
			}
			// When the root is removed, the first remaining group header is detached and becomes
			// the new top item, later headers are moved under it, and the root's own legs are
			// taken off the map and out of the list.
			if (mapRouteListViewItem.IsRootItem())
			{
				MapRouteListViewItem groupHeader = null;
				mapRouteListViewItem.Childs.ForEach(delegate (MapRouteListViewItem p)
				{
					if (p.IsGroupHeader())
					{
						if (groupHeader == null)
						{
							groupHeader = p;
							p.Parent = null;
							return;
						}
						p.Parent = groupHeader;
						groupHeader.Childs.Add(p);
						return;
					}
					else
					{
						this._map.RemoveRoute(p.SourceMapRoute);
						this._mapRouteList.Remove(p);
					}
				});
				if (mapRouteListViewItem.SourceMapRoute != null)
				{
					this._map.RemoveRoute(mapRouteListViewItem.SourceMapRoute);
				}
				this._mapRouteList.Remove(mapRouteListViewItem);
				return;
			}
			// For a non-root group, its legs go first, then it is detached from its parent so the
			// root no longer refers to it.
			mapRouteListViewItem.Childs.ForEach(delegate (MapRouteListViewItem p)
			{
				this._map.RemoveRoute(p.SourceMapRoute);
				this._mapRouteList.Remove(p);
			});
			if (mapRouteListViewItem.Parent != null)
			{
				mapRouteListViewItem.Parent.Childs.Remove(mapRouteListViewItem);
			}
			if (mapRouteListViewItem.SourceMapRoute != null)
			{
				this._map.RemoveRoute(mapRouteListViewItem.SourceMapRoute);
			}
			this._mapRouteList.Remove(mapRouteListViewItem);
		}

		/// <summary>
		/// Clears map content, the route list and guide highlights; ClearMapRoutes leaves
		/// highlights, ClearHighlights leaves routes.
		/// </summary>
		public void                    ClearMap()
		{
			this._map.ClearMap();
			this._mapRouteList.Clear();
			this._guideMap.HighlightClearOnly();
		}

		public void                    ClearHighlights()
		{
			this._map.ClearHighlights();
			this._guideMap.HighlightClearOnly();
		}

		public void                    ClearMapRoutes()
		{
			this._map.ClearMapRoutes();
			this._mapRouteList.Clear();
		}

		/// <summary>
		/// Only hides the items; they stay in MapRouteList and on the map.
		/// </summary>
		public void                    UnvisibleAllRoutes()
		{
			foreach (MapRouteListViewItem mapRouteListViewItem in this._mapRouteList)
			{
				mapRouteListViewItem.Visible = false;
			}
		}

		public void                    ShowMarkStations(Station[] stations)
		{
			this.ShowMarkStations(stations, null);
		}

		/// <summary>
		/// Converts stations to light objects; a null main station is passed on as null.
		/// </summary>
		public void                    ShowMarkStations(Station[] stations, Station mainStation)
		{
			StationExtLight[] array = (from p in stations
						   select p.GetLightObject()).ToArray<StationExtLight>();
			this.ShowMarkStations(array, (mainStation == null) ? null : mainStation.GetLightObject());
		}

		/// <summary>
		/// Does nothing when the map module is not visible; otherwise shows it before highlighting.
		/// </summary>
		public void                    ShowMarkStations(StationExtLight[] stations, StationExtLight mainStation)
		{
			if (!this._mngModules.IsVisible(ModulesTypeEnum.Map, true))
			{
				return;
			}
			this._mngModules.ModuleMapShow();
			this._map.HighlightStations(stations, mainStation);
		}

		public void                    SetObjectsVisible(bool visible)
		{
			this.LayersVisibleCntrl.Visible = visible;
		}

		public void                    RouteDetailShow(MapRoute mapRoute)
		{
			AppView.RouteDetailShow(mapRoute.SourceConsRoute, mapRoute.Direction);
		}

		public void                    RouteDetailUpdate(MapRoute mapRoute)
		{
			AppView.RouteDetailUpdate(mapRoute.SourceConsRoute, mapRoute.Direction);
		}

		public BindingList<MapRouteListViewItem>   MapRouteList
		{
			get { return _mapRouteList; }
		}


		/// <summary>
		/// Setting the same id, or any id while the map is missing or not OK, is ignored. An id
		/// with no matching color entry is treated as 0.
		/// </summary>
		public int                     RoadIdSelected
		{
			get { return _roadIdSelected; }
			set
			{
				if (_roadIdSelected == value || _map == null || _map.State != MapControlStateEnum.OK) { return; }
				var item = _jsColorsCur.FirstOrDefault(p => p.Code == value);
				if (item == null)
				{
					value = 0;
				}

				// Zero restores every ByRoad entry from fresh clones of the defaults.
				if (value == 0)
				{
					_jsColorsCur.RemoveAll(p => p.Style == JunctionStyleEnum.ByRoad);
					_jsColorsCur.AddRange(_jsColorsDef.Where(p => p.Style == JunctionStyleEnum.ByRoad).Select(p => p = p.Clone()));
				}
				else if (_roadIdSelected == 0)
				{
					var clr = _cnf.JunctionStyleWholeNetColor;
					foreach (var currItem in _jsColorsCur.Where(p => p.Style == JunctionStyleEnum.ByRoad))
					{
						if (currItem.Code == value)
						{
							currItem.Color = _cnf.JunctionStyRoadSelectedColor;
							currItem.WhideRatio = 2;
						}
						else
						{
							currItem.Color = clr;
							currItem.WhideRatio = 1;
						}
					}
				}
				else
				{
					// Switching between two roads, for example 5 to 7, resets only road 5 and
					// highlights 7, since the others already carry the whole-net color.
					var curRoad = _jsColorsCur.FirstOrDefault(p => p.Code == _roadIdSelected);
					curRoad.Color = _cnf.JunctionStyleWholeNetColor;
					curRoad.WhideRatio = 1;

					item.Color = _cnf.JunctionStyRoadSelectedColor;
					item.WhideRatio = 2;
				}
				// Only ByRoad entries are sent to the map, and the new id is stored after the
				// colors are applied.
				_map.SetJunctionStyleColor(_jsColorsCur.Where(p => p.Style == JunctionStyleEnum.ByRoad).ToList());
				_roadIdSelected = value;
			}
		}


		private const string                          dataFileName   = "UserMapLayouts.dat";
		private const string                          crimeaI        = "859800";
		private const string                          crimeaII       = "859904";

		private readonly LogisticRepository                           _repoMap;
		private readonly ModulesManager                               _mngModules;
		private readonly AppConfigurator                              _cnf;
		private readonly Action<AppLoggingEnum, string, string>       _logSave;
		private readonly ModuleLogistic                               _lgModule;
		private readonly GuideMap                                     _guideMap = new GuideMap();
		private readonly ITMSoftMap                                   _map;
		private List<MapLayout>                                       _mapLayouts;
		/// <summary>
		/// Flat, bindable view of every route tree node; the map routes it refers to are added and
		/// removed together with its entries.
		/// </summary>
		private readonly BindingList<MapRouteListViewItem>            _mapRouteList = new BindingList<MapRouteListViewItem>();
		private readonly MapLayers                                    _mapLayers = new MapLayers();
		private readonly List<MapObjectTemplate>                      _mapObjectTemplates = new List<MapObjectTemplate>();
		private ILayersVisibleCntrl                                   _layersVisibleCntrl;
        /// <summary>
        /// Zero means no road is selected.
        /// </summary>
        private int                                                   _roadIdSelected;
		/// <summary>
		/// Configured junction colors, kept unchanged as the source for restoring defaults.
		/// </summary>
		private readonly List<JunctionStyleColor>                     _jsColorsDef;
        /// <summary>
        /// Working clones that RoadIdSelected edits and sends to the map.
        /// </summary>
        private readonly List<JunctionStyleColor>                     _jsColorsCur;
    }
}
