/*
 * Drives SharpControl on the shipped GartaRaData folder, which is found by walking up from the
 * test binary's folder. CreateMap builds the control with blank images and cross cursors and
 * records every SelectedObjectChanged event in _selected. The helpers find a layer group by its
 * StaticType, turn lon/lat into image pixels through MercTransf and the map's WorldToImage, and
 * fake user input by invoking Control's protected handlers by reflection. The tests cover loading,
 * zooming, the tooltip, caption placement, junction colours, reading config under a comma culture,
 * adding, selecting and removing map objects, and grouping.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GeoAPI.Geometries;
using LordaLia.Map.GartaRa;
using LordaLia.Map.GartaRa.Common;
using SharpMap.Data;
using SharpMap.Data.Providers;
using SharpMap.Layers;
using SharpMap.Styles;
using Xunit;

namespace SelmeRio.Tests.Map
{
    /// <summary>
    /// The map control on the shipped GartaRaData, driven as SelmeRio's SharpMapAdapter drives it. One class, so
    /// the tests never run side by side (the layers share their static transforms).
    /// </summary>
    public class SharpControlTests
    {
        /// <summary>
        /// ESR codes as they appear in the data's esr column; the tooltip shows one followed by the
        /// station name.
        /// </summary>
        private const string Kyiv = "320005", Fastiv = "322100", Lviv = "370002", Izov = "370001", Darnytsia = "321300";

        private static readonly string DataFolder = FindDataFolder();

        /// <summary>
        /// xUnit builds a new instance for each test, so each test sees only its own selections.
        /// </summary>
        private readonly List<SelectedObject> _selected = new List<SelectedObject>();

        private static string FindDataFolder()
        {
            // Stops at the first ancestor holding LordaLia.SelmeRio/Data/GartaRaData; at the root,
            // Parent is null and the loop ends.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var path = Path.Combine(dir.FullName, "LordaLia.SelmeRio", "Data", "GartaRaData");
                if (Directory.Exists(path))
                    return path;
            }
            throw new DirectoryNotFoundException("GartaRaData");
        }

        private SharpControl CreateMap(List<JunctionColor> junctions = null)
        {
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            // Covers every value of both enums, so the control finds an entry for each layer image
            // and cursor kind.
            var images = new Dictionary<LayerImageEnum, (Image Image, Point Offset)>();
            foreach (LayerImageEnum item in Enum.GetValues(typeof(LayerImageEnum)))
                images[item] = (new Bitmap(12, 12), new Point(0, 0));
            var cursors = Enum.GetValues(typeof(CursorEnum)).Cast<CursorEnum>().ToDictionary(c => c, c => Cursors.Cross);
            var map = new SharpControl(DataFolder, junctions ?? new List<JunctionColor>(), images, cursors);
            // Every change is appended, a null selection too, which
            // AddsSelectsAndRemovesMapObjects relies on.
            map.SelectedObjectChanged += o => _selected.Add(o);
            return map;
        }

        /// <summary>
        /// Searches background layers as well; Single throws unless exactly one group has that
        /// type.
        /// </summary>
        private static TmLayers.TmLayerGroup Root(SharpControl map, StaticTypeEnum type) =>
            map.InnerControl.Map.Layers.Concat(map.InnerControl.Map.BackgroundLayer).OfType<TmLayers.TmLayerGroup>().Single(l => l.StaticType == type);

        /// <summary>
        /// Coordinate takes lon as X and lat as Y; it goes to Mercator first, then to pixels of the
        /// current view.
        /// </summary>
        private static PointF ImagePoint(SharpControl map, double lon, double lat) =>
            map.InnerControl.Map.WorldToImage(TmLayers.MercTransf.MathTransform.Transform(new Coordinate(lon, lat)));

        private static PointF StationPoint(SharpControl map, string esr)
        {
            // Fails the test if the ESR is unknown; lonLat comes back with lon in X and lat in Y.
            Assert.True(map.GetStationLatLongCoordinate(esr, out var lonLat));
            return ImagePoint(map, lonLat.X, lonLat.Y);
        }

        /// <summary>A left click of the user on the map box: button down, click and up at one point.</summary>
        private static void Click(SharpControl map, PointF point)
        {
            // Rounds to the nearest pixel; one click, no wheel delta.
            var e = new MouseEventArgs(MouseButtons.Left, 1, (int)Math.Round(point.X), (int)Math.Round(point.Y), 0);
            // These handlers are protected, hence reflection; down, click, up is the order of a
            // real click.
            foreach (var name in new[] { "OnMouseDown", "OnMouseClick", "OnMouseUp" })
                typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(map.InnerControl, new object[] { e });
        }

        /// <summary>
        /// Scans every feature in the provider's full extents; First throws if nothing matches.
        /// </summary>
        private static FeatureDataRow Row(IProvider provider, Func<FeatureDataRow, bool> match) =>
             provider.GetObjectIDsInView(provider.GetExtents()).Select(provider.GetFeature).First(match);

        [Fact]
        public void LoadsShippedMapFromDiskAndStorage()
        {
            var map = CreateMap();

            Assert.Equal(MapControlStateEnum.OK, map.State);
            var stations = Assert.IsType<TmLayers.TmVectorLayer>(Assert.Single(Root(map, StaticTypeEnum.Station).Layers));
            // A null extent counts as 0, so an empty layer fails on the count instead of throwing.
            Assert.Equal(12, stations.DataSource.GetExtents().IsNull ? 0 : stations.DataSource.GetObjectIDsInView(stations.DataSource.GetExtents()).Count);
            var lines = Assert.IsType<TmLayers.TmVectorLayer>(Assert.Single(Root(map, StaticTypeEnum.StationConnections).Layers));
            Assert.EndsWith("stnconn.shp", ((IFileBasedProvider)lines.DataSource).Filename);
            Assert.Equal(11, lines.DataSource.GetObjectIDsInView(lines.DataSource.GetExtents()).Count);
            Assert.IsType<TmLayers.TmLabelLayer>(Assert.Single(Root(map, StaticTypeEnum.StationLabel).Layers));
            // Color.dat colours the countries, and its water entry the map's background
            var countries = (TmLayers.TmVectorLayer)Assert.Single(Root(map, StaticTypeEnum.Border).Layers);
            // ToArgb is compared because Color equality also compares names, which differ between
            // FromHtml and a brush colour.
            Assert.Equal(ColorTranslator.FromHtml("#F3EFE4").ToArgb(), ((SolidBrush)countries.Style.Fill).Color.ToArgb());
            Assert.Equal(ColorTranslator.FromHtml("#B7D3EA").ToArgb(), map.InnerControl.Map.BackColor.ToArgb());

            Assert.True(map.GetStationLatLongCoordinate(Lviv, out var lviv));
            Assert.Equal(24.0, lviv.X, 3);
            Assert.Equal(49.84, lviv.Y, 3);
        }

        [Fact]
        public void ZoomsToBoxAndToStations()
        {
            var map = CreateMap();
            // Y is the top edge: the centre traced below is (2700000 + 400000, 6600000 − 300000) =
            // (3100000, 6300000).
            var box = new RectangleF(2700000, 6600000, 800000, 600000);
            map.ZoomToBox(box);
            var current = map.CurrentRectangle;
            Assert.Equal(box.X + box.Width / 2, current.X + current.Width / 2, 0);
            Assert.Equal(box.Y - box.Height / 2, current.Y - current.Height / 2, 0);
            // The view may be larger than the box but not smaller, allowing 1 unit for rounding.
            Assert.True(current.Width >= box.Width - 1 && current.Height >= box.Height - 1);

            // One pair far apart (Fastiv, Lviv) and one close together (Kyiv, Darnytsia).
            foreach (var stations in new[] { new[] { Fastiv, Lviv }, new[] { Kyiv, Darnytsia } })
            {
                map.ZoomToStations(stations.ToList());
                var size = map.InnerControl.Map.Size;
                foreach (var esr in stations)
                {
                    var p = StationPoint(map, esr);
                    Assert.InRange(p.X, 0, size.Width);
                    Assert.InRange(p.Y, 0, size.Height);
                }
            }
            // Kyiv and Darnytsia lie 10 km apart (16 km on the map): the view closes in on them
            Assert.InRange(map.CurrentZoom, 5000, 100000);
        }

        [Fact]
        public void HoverOverAStationShowsItsTooltip()
        {
            var map = CreateMap();
            // A shown form gives the control a real size and handle; DoEvents lets it lay out
            // before the zoom.
            using (var form = new Form { Width = 700, Height = 500 })
            {
                map.InnerControl.Dock = DockStyle.Fill;
                form.Controls.Add(map.InnerControl);
                form.Show();
                Application.DoEvents();
                map.ZoomToStations(new List<string> { Fastiv, Lviv, Izov });

                var lviv = StationPoint(map, Lviv);
                // OnMouseHover gets no position, so the cursor is first placed on Lviv's pixel.
                Cursor.Position = map.InnerControl.PointToScreen(Point.Round(lviv));
                typeof(Control).GetMethod("OnMouseHover", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(map.InnerControl, new object[] { EventArgs.Empty });
                var tooltip = (Owl.Windows.Forms.MultiColumnTreeExt.ToolTip)typeof(SharpControl)
                    .GetField("_mbTooltip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(map);
                // The tooltip is attached to the one child whose type is exactly Control, not a
                // subclass of it.
                var anchor = map.InnerControl.Controls.Cast<Control>().Single(c => c.GetType() == typeof(Control));
                Assert.Equal("370002 LVIV", tooltip.GetToolTip(anchor));
            }
        }

        [Fact]
        public void StationCaptionSitsOnTheSideItsLabelPositNames()
        {
            var map = CreateMap();
            var labels = (TmLayers.TmLabelLayer)Assert.Single(Root(map, StaticTypeEnum.StationLabel).Layers);
            // each caption sits on the side of its station that labelPosit names: LVIV (8) below it
            var style = (LabelStyle)labels.Theme.GetStyle(Row(labels.DataSource, r => (string)r["esr"] == Lviv));
            Assert.Equal(LabelStyle.VerticalAlignmentEnum.Top, style.VerticalAlignment);
            Assert.Equal(LabelStyle.HorizontalAlignmentEnum.Center, style.HorizontalAlignment);
        }

        [Fact]
        public void ColoursJunctionsByType()
        {
            // by type: the 2-bit field at bit 2 of junctionty, the traction bits above it left out
            var map = CreateMap(new List<JunctionColor> { new JunctionColor(JunctionEnum.ByType, (0x14 >> 2) & 0b11, Color.Red, 1f) });
            var lines = (TmLayers.TmVectorLayer)Assert.Single(Root(map, StaticTypeEnum.StationConnections).Layers);
            var kyivFastiv = Row(lines.DataSource, r => Convert.ToInt32(r["junctionty"]) == 0x14);
            var lvivIzov = Row(lines.DataSource, r => Convert.ToInt32(r["junctionty"]) == 0x28);
            // Lviv–Izov has type 2, with no colour entry, so after the switch it keeps this same
            // style object.
            var template = lines.Theme.GetStyle(lvivIzov);

            map.CurrentJunction = JunctionEnum.ByType;
            Assert.Equal(Color.Red.ToArgb(), ((VectorStyle)lines.Theme.GetStyle(kyivFastiv)).Line.Color.ToArgb());
            Assert.Same(template, lines.Theme.GetStyle(lvivIzov));
        }

        [Fact]
        public void ZoomValuesWithADotAreReadUnderACommaCulture()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "gartara_" + Guid.NewGuid().ToString("N"))).FullName;
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // A shipped image, so ImageDiskPath names a file that exists.
                var image = Path.Combine(DataFolder, "Images", "group.png");
                File.WriteAllText(Path.Combine(folder, "Config.dat"), "<root><GroupingSettings type=\"Pixel\"><item zoomValue=\"1200000.5\" groupValue=\"30\" ImageDiskPath=\"" + image +
                    "\" /></GroupingSettings><HighlightSettings><item zoomValue=\"0.5\" ImageDiskPath=\"" + image + "\" /></HighlightSettings></root>");
                // ru-RU uses a comma as decimal separator, so 1200000.5 and 0.5 come out right
                // only if parsing ignores the thread culture.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
                // Private static parsers taking the folder and a FileStorageManager; null is
                // passed for the latter.
                object Parse(string name) => typeof(ConfigManager).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(string), typeof(global::FileStorage.FileStorageManager) }, null)
                    .Invoke(null, new object[] { folder, null });

                Assert.Equal(1200000.5, Assert.Single(((GroupingSettingsData)Parse("ParseGroupingSettings")).Zoom));
                Assert.NotNull(Parse("ParseHighlightSettings"));
            }
            finally
            {
                // Restores the culture and removes the folder even when an assertion fails.
                Thread.CurrentThread.CurrentCulture = culture;
                Directory.Delete(folder, true);
            }
        }

        private static StyleData ObjectStyle(bool allowGrouping) =>
            new StyleData(true, new Bitmap(16, 16), null, Color.Black, Color.Yellow, Point.Empty, allowGrouping);

        [Fact]
        public void AddsSelectsAndRemovesMapObjects()
        {
            var map = CreateMap();
            var style = ObjectStyle(false);
            // Id "17" at lon 26, lat 49 (PointF X is lon, Y is lat).
            map.MapObjControl.MapObjsAdd(new List<SingleObjData> { new SingleObjData("17", style, new PointF(26.0f, 49.0f), "Depot", "Depot 17") }, null, true);

            var layer = (TmLayers.MapObjectLayer)Assert.Single(Root(map, StaticTypeEnum.SimpleMapObject).Layers);
            Assert.Single(((GeometryFeatureProvider)layer.MapObjectVectorLayer.DataSource).Features.Rows.Cast<object>());
            // Clicking the object's own pixel selects it: Type is SimpleMapObject and Data is its
            // id.
            Click(map, ImagePoint(map, 26.0, 49.0));
            Assert.Equal(StaticTypeEnum.SimpleMapObject, _selected.Last().Type);
            Assert.Equal("17", _selected.Last().Data);

            map.MapObjControl.MapObjsRemove(new List<SingleRemoveObjData> { new SingleRemoveObjData("17", style) });
            Assert.Empty(((GeometryFeatureProvider)layer.MapObjectVectorLayer.DataSource).Features.Rows);
            Assert.Empty(((GeometryFeatureProvider)layer.MapObjectLabelsLayer.DataSource).Features.Rows);
            // Removing the selected object raises SelectedObjectChanged with null.
            Assert.Null(_selected.Last());

            // lines of two colours are drawn each in its own
            ComplexObjData Line(string id, Color colour) => new ComplexObjData(id, new StyleData(true, null, Color.Black, Point.Empty, new Pen(colour), new[] { 0f }, new[] { float.MaxValue }, null),
                new PointF(26.0f, 49.0f), id, new List<List<PointF>> { new List<PointF> { new PointF(26.0f, 49.0f), new PointF(27.0f, 50.0f) } });
            map.MapObjControl.MapObjsAdd(null, new List<ComplexObjData> { Line("21", Color.Red), Line("22", Color.Blue) }, false);
            // Each colour gets its own MapObjectLayer; colours are sorted by name, so Blue comes
            // before Red.
            Assert.Equal(new[] { Color.Blue, Color.Red }, Root(map, StaticTypeEnum.ComplexMapObject).Layers.Cast<TmLayers.MapObjectLayer>()
                .Select(p => ((VectorLayer)p.MapObjectVectorLayer).Style.Line.Color).OrderBy(p => p.Name));
        }

        [Fact]
        public void GroupsNearbyObjectsWhenZoomedOut()
        {
            var map = CreateMap();
            var style = ObjectStyle(true);
            map.MapObjControl.MapObjsAdd(new List<SingleObjData>
            {
                new SingleObjData("a", style, new PointF(26.0f, 49.0f), "A", "Object A"),
                new SingleObjData("b", style, new PointF(26.1f, 49.05f), "B", "Object B"),
            }, null, false);
            map.ZoomToBox(new RectangleF(2700000, 6400000, 1, 1));
            // The objects lie 0.1° of lon and 0.05° of lat apart; both views are centred on A.
            var center = TmLayers.MercTransf.MathTransform.Transform(new Coordinate(26.0, 49.0));

            // wider than the first grouping zoom: one group icon for both
            map.InnerControl.Map.Center = center;
            map.CurrentZoom = 1500000;
            Click(map, ImagePoint(map, 26.0, 49.0));
            Assert.Equal(StaticTypeEnum.Grouping, _selected.Last().Type);
            // The group's Data joins the member ids with '#'.
            Assert.Equal("a#b", _selected.Last().Data);

            // closer in: the objects themselves
            map.InnerControl.Map.Center = center;
            map.CurrentZoom = 500000;
            Click(map, ImagePoint(map, 26.0, 49.0));
            Assert.Equal(StaticTypeEnum.SimpleMapObject, _selected.Last().Type);
            Assert.Equal("a", _selected.Last().Data);
        }
    }
}
