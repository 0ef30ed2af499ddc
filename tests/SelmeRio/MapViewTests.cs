/*
 * Builds the map view the way the application does and drives it through Windows Forms the way a
 * user would. Each test gets its own temporary user folder, which the map setting and the module
 * configurator point at, so saved layouts and guide templates start empty and are deleted
 * afterwards. CreateView opens the shipped map-object database, shows the view in a window and
 * fits the default layout, and the later helpers depend on that. MapControl reaches the SharpMap
 * control behind the adapter by reflection, and ImagePoint and StationPoint use it to turn
 * longitude and latitude into pixels. Click feeds those pixels back in as mouse events.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GeoAPI.Geometries;
using LordaLia.Map.GartaRa;
using LordaLia.Map.GartaRa.Common;
using LordaLia.SelmeRio;
using LordaLia.SelmeRio.Data.DataRepository;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Map;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.Properties;
using LordaLia.SelmeRio.View;
using LordaLia.SelmeRio.View.Map;
using LordaLia.SelmeRio.View.Map.SharpMap;
using SharpMap.Data;
using SharpMap.Data.Providers;
using SharpMap.Layers;
using SharpMap.Styles;
using Xunit;

namespace SelmeRio.Tests.SelmeRio
{
    /// <summary>
    /// The map view as App builds it (MapView over SharpMapAdapter on the shipped GartaRaData and MObj.db3 beside
    /// the exe), in a window, driven as the user drives it. One class, so the tests never run side by side.
    /// </summary>
    [Collection("App")]
    public class MapViewTests : IDisposable
    {
        /// <summary>
        /// Station codes used as keys both for the stations handed to the view and for looking up
        /// positions on the map.
        /// </summary>
        private const string Kyiv = "320005", Fastiv = "322100", Lviv = "370002";

        /// <summary>
        /// A fresh folder for each test instance, since xUnit builds a new instance per test.
        /// Dispose deletes it with everything the map saved there.
        /// </summary>
        private readonly string _userDir = Path.Combine(Path.GetTempPath(), "SelmeRioMap" + Guid.NewGuid().ToString("N"));
        private readonly List<Form> _forms = new List<Form>();
        /// <summary>
        /// These exact instances go into the view, so tests can use Assert.Same to show that
        /// selection and events return them rather than copies. The names are checked in the route
        /// header.
        /// </summary>
        private readonly Dictionary<string, Station> _stations = new[] { Kyiv, Fastiv, Lviv }
            .ToDictionary(p => p, p => new Station { StnId = p, Name = "Station " + p });

        /// <summary>
        /// Field initializers run before the constructor body, so this holds the setting's value
        /// before the constructor overrides it. Dispose puts it back.
        /// </summary>
        private readonly string _mapUserPath = Settings.Default.Map_UserPath;

        public MapViewTests(AppFixture app)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            Directory.CreateDirectory(_userDir);
            // Anything the map writes under its user path goes to the temporary folder. The count
            // of two layouts in the zoom test relies on there being no saved layouts file there.
            Settings.Default["Map_UserPath"] = _userDir;
        }

        public void Dispose()
        {
            // Forms go first so their controls are released before the setting is restored and the
            // folder is removed.
            _forms.ForEach(p => p.Dispose());
            Settings.Default["Map_UserPath"] = _mapUserPath;
            // Pooled SQLite connections are released before the folder is deleted, since an open
            // connection can keep a file in it locked.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(_userDir, true);
        }

        /// <summary>The view of App.StartAppContinue, shown in a window; with a logistic licence when layers are given.</summary>
        private MapView CreateView(string layers = null)
        {
            // The map-object database that ships with the program, found through the application's
            // configured database path.
            var db = new SQLiteDb(DataContextTypeEnum.MapObj);
            db.Open(Path.Combine(App.AppCnf.PathDbFiles, "MObj.db3"), null, string.Empty);
            // The callback ignores its arguments. Without a licence set below, the logistic module
            // offers no layers, which the licensed-layers test checks.
            var modules = new ModulesManager(new ViewConfigurator(_userDir), (t, m, s) => { });
            if (layers != null)
                modules.GetModule(ModulesTypeEnum.Logistic).SetTModule(new TModule("LOGISTIC", new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("Layers", layers) }));
            var view = new MapView(new LogisticRepository(db, null), modules, _stations, App.AppCnf, (t, m, s) => { });
            // Fails early with the map's own error message when the map did not start, instead of
            // failing later on a null or empty map.
            Assert.True(view.Map.State == MapControlStateEnum.OK, view.Map.Error.Message);
            var form = new Form { Width = 800, Height = 600 };
            _forms.Add(form);
            view.Map.InnerControl.Dock = DockStyle.Fill;
            form.Controls.Add(view.Map.InnerControl);
            form.Show();
            // Processes pending messages so the control has its window and its size before
            // ShowLayout fits the default layout into it. The pixel positions that Click uses
            // depend on that fit.
            Application.DoEvents();
            view.Map.ShowLayout(view.MapLayouts.Single(p => p.Default).LayoutView.Layout);
            return view;
        }

        /// <summary>
        /// Reads the adapter's private control field. This throws if view.Map is not a
        /// SharpMapAdapter.
        /// </summary>
        private static SharpControl MapControl(MapView view) =>
            (SharpControl)typeof(SharpMapAdapter).GetField("_shCntrl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view.Map);

        /// <summary>
        /// Longitude and latitude are projected with the map's Mercator transform, then mapped to
        /// the control's image and rounded to whole pixels. The result is only valid for the extent
        /// shown at the time of the call.
        /// </summary>
        private static Point ImagePoint(MapView view, double lon, double lat) =>
            Point.Round(MapControl(view).InnerControl.Map.WorldToImage(TmLayers.MercTransf.MathTransform.Transform(new Coordinate(lon, lat))));

        private static Point StationPoint(MapView view, string esr)
        {
            // Fails the test when the map does not know the station, instead of returning an empty
            // point.
            Assert.True(MapControl(view).GetStationLatLongCoordinate(esr, out var lonLat));
            return ImagePoint(view, lonLat.X, lonLat.Y);
        }

        /// <summary>
        /// A click of the user on the map, or a drag when released elsewhere: button down, then click
        /// and up at the release point, in the order Windows Forms raises them.
        /// </summary>
        private static void Click(MapView view, Point point, MouseButtons button = MouseButtons.Left, Point? release = null)
        {
            var down = new MouseEventArgs(button, 1, point.X, point.Y, 0);
            // With no release point, all three events carry the same position, which makes a plain
            // click.
            var up = release == null ? down : new MouseEventArgs(button, 1, release.Value.X, release.Value.Y, 0);
            // The protected Control handlers are invoked by reflection, which dispatches to the
            // map control's overrides just as real input would.
            foreach (var (name, e) in new[] { ("OnMouseDown", down), ("OnMouseClick", up), ("OnMouseUp", up) })
                typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view.Map.InnerControl, new object[] { e });
        }

        [Fact]
        public void MapModuleViewShowsDefaultLayoutAndOpensLayoutsOnRightClick()
        {
            // The map view shared by the whole application, not one built by CreateView.
            var view = App.ViewMap;
            var form = new fMapExt { Width = 800, Height = 600 };
            form.Show();
            Application.DoEvents();
            var def = view.MapLayouts.Single(p => p.Default).LayoutView.Layout;
            var cur = view.Map.MapCurrentLayout;
            // The current extent must contain the centre of the default layout, so the window
            // opened on that layout.
            Assert.True(cur.Contains(def.X + def.Width / 2, def.Y + def.Height / 2), cur + " " + def);

            // A right click near the corner, away from stations and routes, opens the layouts
            // menu.
            Click(view, new Point(2, 2), MouseButtons.Right);
            var menu = (ContextMenuStrip)typeof(fMapExt).GetField("_mnLayouts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            Assert.True(menu.Visible);
            // Every layout name must appear among the menu items. The menu may hold other items as
            // well.
            Assert.Subset(new HashSet<string>(menu.Items.Cast<ToolStripItem>().Select(p => p.Text)), new HashSet<string>(view.MapLayouts.Select(p => p.Name)));
            // Closed so the open menu does not carry over into the next test on the shared view.
            menu.Close();

            // closing the module's view leaves the map to the next one
            form.Close();
            // The shared map control survives the window: it is detached, not disposed.
            Assert.False(view.Map.InnerControl.IsDisposed);
            Assert.Null(view.Map.InnerControl.Parent);
        }

        [Fact]
        public void CalculatedRouteIsListedWithItsColourHiddenAndRemoved()
        {
            var view = App.ViewMap;
            // as the main window does when it opens
            if (!App.MngModules.IsVisible(ModulesTypeEnum.Map))
                App.MngModules.LoadModules();
            var form = new fMapExt { Width = 800, Height = 600 };
            _forms.Add(form);
            form.Show();
            Application.DoEvents();
            // a route as the calculation returns it: header and the trace over the stations
            var stns = new[] { Fastiv, Kyiv, "321300" }.Select(p => App.DsApp.GetStation(p).GetLightObject()).ToList();
            // Trace distances come out as 0, 35 and 70 for the three stations, so the last one
            // matches RouteLength.
            var route = new RouteLight(new RouteHeaderLight { StationFrom = stns[0], StationTo = stns[2] }) { RouteLength = 70 };
            route.RouteTrace.AddRange(stns.Select((p, i) => new RouteTraceLight { Station = p, Distance = i * 35 }));

            Assert.True(view.MapAddRoute(route, true));
            var item = Assert.Single(view.MapRouteList);
            Assert.True(item.Visible);
            // The listed length is the 70 set on the route.
            Assert.Equal(70, item.LengthReal);
            Assert.False(item.Color.IsEmpty);
            // The list item and the drawn route share one colour, which the setter below changes
            // as well.
            Assert.Equal(item.Color, item.SourceMapRoute.FrontColor);
            Assert.False(string.IsNullOrEmpty(item.SourceMapRoute.RouteMapKey));

            // a click on the route's caption selects the route
            var label = MapControl(view).InnerControl.Map.Layers.OfType<TmLayers.TmLayerGroup>().Single(p => p.StaticType == StaticTypeEnum.Route)
                .Layers.OfType<TmLayers.TmLayerGroup>().Single().Layers.OfType<TmLayers.TmLabelLayer>().Single();
            // The caption layer holds a single feature, the anchor the route's caption is drawn
            // from.
            var anchor = ((GeometryFeatureProvider)label.DataSource).Features.Rows.Cast<FeatureDataRow>().Single().Geometry.Coordinate;
            var caption = ImagePoint(view, anchor.X, anchor.Y);
            // The label style's offset is added, because the caption is drawn that far from its
            // anchor.
            Click(view, new Point(caption.X + (int)label.Style.Offset.X, caption.Y + (int)label.Style.Offset.Y));
            Assert.Same(item.SourceMapRoute, view.Map.GetSelectedObject());

            item.Color = Color.Red;
            Assert.Equal(Color.Red, item.SourceMapRoute.FrontColor);
            item.Visible = false;
            Assert.False(item.SourceMapRoute.Visible);
            // Removing the route also clears the selection that the caption click made.
            view.RemoveMapRouteListViewItem(item);
            Assert.Empty(view.MapRouteList);
            Assert.Null(view.Map.GetSelectedObject());
            form.Close();
        }

        [Fact]
        public void ShowsMapZoomsAndKeepsSavedLayouts()
        {
            var view = CreateView();
            Assert.InRange(view.Map.MapZoom, 1, 999999);
            view.Map.MapZoom = 500000;
            // A range rather than an exact value, allowing the map a small deviation from the zoom
            // it was asked for.
            Assert.InRange(view.Map.MapZoom, 499000, 501000);
            view.Map.NavigatorVisible = true;
            Assert.True(view.Map.NavigatorVisible);

            // the operative and the default layout when there is no UserMapLayouts.dat; one more saved
            Assert.Equal(2, view.MapLayouts.Count);
            // The layout captures what the view shows now, at zoom 500000.
            var layout = new MapLayout { Name = "Mine", LayoutView = view.GetCurrentLayoutView() };
            view.MapLayouts.Add(layout);
            Assert.True(view.SaveMapLayouts());

            // A second view reads the layouts file saved into the temporary user folder.
            var again = CreateView();
            var saved = again.MapLayouts.Single(p => p.Name == "Mine");
            Assert.Equal(layout.LayoutView.Layout, saved.LayoutView.Layout);
            again.Map.ShowLayout(saved.LayoutView.Layout);
            // Showing the restored layout must give back the first view's zoom, within two.
            Assert.InRange(again.Map.MapZoom, view.Map.MapZoom - 2, view.Map.MapZoom + 2);
        }

        [Fact]
        public void ClickSelectsStationAndRightClickAsksForItsProperties()
        {
            var view = CreateView();
            var selected = new List<Station>();
            var asked = new List<Station>();
            // Each list records the stations its event reports, so Assert.Single also proves the
            // event was raised only once.
            view.Map.SelectedStationChanged += selected.Add;
            view.Map.ShowStationProperty += asked.Add;

            var lviv = StationPoint(view, Lviv);
            Click(view, lviv);
            Assert.Same(_stations[Lviv], Assert.Single(selected));
            Assert.Same(_stations[Lviv], view.Map.GetSelectedObject());
            Click(view, lviv, MouseButtons.Right);
            Assert.Same(_stations[Lviv], Assert.Single(asked));
        }

        [Fact]
        public void RouteBuiltByClicksIsTakenIntoConsignment()
        {
            var view = CreateView();
            // Fits both stations into view so each has a pixel position that can be clicked.
            view.Map.ShowLayout(new[] { _stations[Fastiv].GetLightObject(), _stations[Lviv].GetLightObject() });
            view.Map.RouteInputState = InputRouteStateEnum.RouteBegin;
            // the map dragged first: only the drag's own release is no click
            Click(view, new Point(40, 40), MouseButtons.Left, new Point(70, 60));
            // a click whose mouse moves a pixel is still a click
            var fastiv = StationPoint(view, Fastiv);
            // The release point is one pixel to the right of the press.
            Click(view, fastiv, MouseButtons.Left, new Point(fastiv.X + 1, fastiv.Y));
            // the start taken, the builder waits for the end
            Assert.Equal(InputRouteStateEnum.RouteEnd, view.Map.RouteInputState);
            Click(view, StationPoint(view, Lviv));
            var header = view.GetRouteHeaderFromMap();
            Assert.Equal(Fastiv, header.StationFrom.Id);
            Assert.Equal("Station " + Fastiv, header.StationFrom.Name);
            Assert.Equal(Lviv, header.StationTo.Id);
            // Only the start and end were clicked, so there are no via stations.
            Assert.Empty(header.ViaStations);
        }

        [Fact]
        public void StationCaptionsByNameOrEsrAndHighlightsCleared()
        {
            var view = CreateView();
            var map = MapControl(view);
            var labels = map.InnerControl.Map.Layers.OfType<TmLayers.TmLayerGroup>().Single(p => p.StaticType == StaticTypeEnum.StationLabel).Layers.OfType<TmLayers.TmLabelLayer>().Single();
            view.Map.StationsCaptionStyle = CaptionStyleEnum.Name;
            Assert.Equal("name_ru", labels.LabelColumn);
            view.Map.StationsCaptionStyle = CaptionStyleEnum.ESR;
            Assert.Equal("esr", labels.LabelColumn);

            // One station is given in the list and one separately, and both end up in the
            // highlight layers.
            view.Map.HighlightStations(new[] { _stations[Lviv].GetLightObject() }, _stations[Kyiv].GetLightObject());
            var highlight = map.InnerControl.Map.Layers.OfType<TmLayers.TmLayerGroup>().Single(p => p.StaticType == StaticTypeEnum.Highlight);
            var rows = highlight.Layers.OfType<TmLayers.TmVectorLayer>().SelectMany(p => ((GeometryFeatureProvider)p.DataSource).Features.Rows.Cast<FeatureDataRow>());
            // The codes are sorted before comparing, so the order of the layers and rows does not
            // matter.
            Assert.Equal(new[] { Kyiv, Lviv }, rows.Select(p => (string)p[TmLayers._ObjKeyColumn]).OrderBy(p => p));
            view.ClearHighlights();
            // Clearing removes the highlight group's layers, not just their rows.
            Assert.Empty(highlight.Layers);
        }

        [Fact]
        public void OneRailwayOfTheMapLinesIsHighlighted()
        {
            var view = CreateView();
            // The line colours follow roads only in this junction style.
            view.Map.JunctionStyle = JunctionStyleEnum.ByRoad;
            view.RoadIdSelected = 32;
            Assert.Equal(32, view.RoadIdSelected);

            var lines = MapControl(view).InnerControl.Map.Layers.OfType<TmLayers.TmLayerGroup>().Single(p => p.StaticType == StaticTypeEnum.StationConnections).Layers.OfType<VectorLayer>().Single();
            var ds = new FeatureDataSet();
            // A query over the layer's whole envelope returns every connection line.
            lines.ExecuteIntersectionQuery(lines.Envelope, ds);
            // Each line's colour is taken from the theme, which picks the style per row.
            var colours = ds.Tables[0].Rows.Cast<FeatureDataRow>().Select(p => ((VectorStyle)lines.Theme.GetStyle(p)).Line.Color).ToList();
            // the South-Western railway's three lines out of Kyiv, the rest of the net in its colour
            Assert.Equal(3, colours.Count(p => p == App.AppCnf.JunctionStyRoadSelectedColor));
            Assert.All(colours.Where(p => p != App.AppCnf.JunctionStyRoadSelectedColor), p => Assert.Equal(App.AppCnf.JunctionStyleWholeNetColor, p));
        }

        [Fact]
        public void LicensedLayersFromMObjShowHideAndSelectTheirObjects()
        {
            // without a licence the logistic layers stay out
            Assert.Empty(CreateView().MapLayers);

            // With the licence, both logistic layers load from the map-object database.
            var view = CreateView("*");
            Assert.Equal(new[] { "L_CORR", "L_TERM" }, view.MapLayers.Select(p => p.LayerId).OrderBy(p => p));
            var terminals = view.GuideMap.SimpleLayers.LayerItemViews.Single();
            terminals.SelectedTmp = true;
            foreach (var item in terminals.ObjItems.ObjItemViews.OriginalList)
                item.SelectedTmp = true;
            // The tentative selection covers all three terminals. ApplySelectedItems then commits
            // it.
            Assert.Equal(3, terminals.ObjItems.SelectedItemsCount);
            view.GuideMap.ApplySelectedItems();
            view.LayersVisibleCntrl.Visible = true;
            var objects = view.MapLayers.Single(p => p.LayerId == "L_TERM").MapObjects;
            // The toolbar's Layers switch shows every committed object.
            Assert.All(objects, p => Assert.True(p.IsVisible()));

            var selected = new List<MapObject>();
            view.Map.SelectedObjectChanged += selected.Add;
            // The click point below is only meaningful in the extent of the Lviv layout.
            view.Map.ShowLayout(new[] { _stations[Lviv].GetLightObject() });
            Click(view, ImagePoint(view, 24.02, 49.84));
            // The selection event reports the object found at the clicked position, here the one
            // with Id 102.
            Assert.Equal(102, Assert.Single(selected).Id);

            view.LayersVisibleCntrl.Visible = false;
            Assert.All(objects, p => Assert.False(p.IsVisible()));
        }

        [Fact]
        public void CorridorOfMObjIsDrawnByItsZoomBands()
        {
            var view = CreateView("*");
            var corridors = view.GuideMap.ComplexLayers.LayerItemViews.Single();
            corridors.SelectedTmp = true;
            foreach (var item in corridors.ObjItems.ObjItemViews.OriginalList)
                item.SelectedTmp = true;
            view.GuideMap.ApplySelectedItems();
            view.LayersVisibleCntrl.Visible = true;
            var corridor = view.MapLayers.Single(p => p.LayerId == "L_CORR").ChildLayers.SelectMany(p => p.MapObjects).OfType<MapPathline>().Single();
            Assert.True(corridor.IsVisible());
            // The corridor's single polyline passes through these three objects in this order.
            Assert.Equal(new[] { 201L, 202L, 203L }, corridor.Polylines.Single().Select(p => p.Id));

            // the toolbar's Layers off takes the corridor's lines off the map
            view.LayersVisibleCntrl.Visible = false;
            // Both the regular and the background layer groups are searched, so lines in either
            // count.
            var lines = MapControl(view).InnerControl.Map.Layers.Concat(MapControl(view).InnerControl.Map.BackgroundLayer).OfType<TmLayers.TmLayerGroup>()
                .Where(p => p.StaticType == StaticTypeEnum.ComplexMapObject || p.StaticType == StaticTypeEnum.BackgroundComplexMapObject)
                .SelectMany(p => p.Layers).OfType<TmLayers.MapObjectLayer>().Select(p => (GeometryFeatureProvider)((VectorLayer)p.MapObjectVectorLayer).DataSource);
            Assert.Empty(lines.SelectMany(p => p.Features.Rows.Cast<object>()));
        }

        [Fact]
        public void GuideTemplateIsSavedAppliedAndDeleted()
        {
            var view = CreateView("*");
            var guide = view.GuideMap;
            var terminals = guide.SimpleLayers.LayerItemViews.Single();
            // A new template, filled from the tentative selection made below when it is saved.
            var template = guide.TemplateCreate("Kyiv only");
            terminals.SelectedTmp = true;
            // Of the terminals, only the one with Id 101 is chosen.
            terminals.ObjItems.ObjItemViews.OriginalList.Single(p => p.Source.Id == 101).SelectedTmp = true;
            // the corridor layer keeps its chosen objects but is left unchecked
            guide.ComplexLayers.LayerItemViews.Single().ObjItems.ObjItemViews.OriginalList.First().SelectedTmp = true;
            guide.TemplateSave(template);
            // Closing the view ends this view's session before a second view is built on the same
            // user folder.
            view.CloseView();

            var again = CreateView("*").GuideMap;
            var restored = again.Templates.Single();
            // The saved name comes back in upper case.
            Assert.Equal("KYIV ONLY", restored.Name);
            again.TemplateApply(restored);
            // The corridor layer was unchecked when saved, so applying the template leaves it
            // unchecked.
            Assert.False(again.ComplexLayers.LayerItemViews.Single().SelectedTmp);
            again.ApplySelectedItems();
            var objects = again.SimpleLayers.LayerItemViews.Single().ObjItems.ObjItemViews.OriginalList;
            // Only terminal 101 is allowed to show after the template is applied.
            Assert.Equal(new long[] { 101 }, objects.Where(p => p.Source.VisibleAllowed).Select(p => p.Source.Id));

            again.TemplateDelete(restored);
            again.UnloadLayers();
            // After deletion, a new view finds no templates in the user folder.
            Assert.Empty(CreateView("*").GuideMap.Templates);
        }
    }
}
