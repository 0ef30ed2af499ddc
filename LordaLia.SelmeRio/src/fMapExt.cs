/*
 * Puts the shared map control of App.ViewMap into a document window with a toolbar of map settings
 * and route commands, or shows an error label when there is no map. The constructor moves the
 * map's inner control into the form, builds the toolbar, creates the layout menu manager and
 * subscribes to the map's events. On close, it unsubscribes and takes the control out again, so
 * the map outlives the form. Toolbar items write straight into map or view properties, and a route
 * built by clicks is opened as a new consignment. The view is removed from the modules manager on
 * close, whether or not a map was shown.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LordaLia.Map.GartaRa.Common;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.View;
using LordaLia.SelmeRio.View.Map;
using WeifenLuo.WinFormsUI.Docking;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The Map module's view: a dock document holding the map of App.ViewMap.
    /// </summary>
    public class fMapExt : DockContent, IModuleViewDocument
    {
        /// <summary>
        /// Filled by MapLayoutMenuManager and shown on a right click on the map.
        /// </summary>
        private readonly ContextMenuStrip _mnLayouts = new ContextMenuStrip();
        /// <summary>
        /// Set only in the map branch of the constructor, which is also the only place the Load
        /// handler that uses it is attached.
        /// </summary>
        private MapLayoutMenuManager _mngLayouts;

        public fMapExt()
        {
            Name = nameof(fMapExt);
            Text = CodeMsg.Cl_ModulesManager_Map;
            DockAreas = DockAreas.Document;
            ShowHint = DockState.Document;

            // Both App.ViewMap and its Map may be null, and the map branch also needs the inner
            // control.
            var map = App.ViewMap?.Map;
            if (map != null && map.InnerControl != null)
            {
                map.InnerControl.Dock = DockStyle.Fill;
                Controls.Add(map.InnerControl);
                // The toolbar is added after the filling map so that it is docked first and takes
                // the top strip; the map fills what is left.
                Controls.Add(MapTools(map));
                _mngLayouts = new MapLayoutMenuManager(_mnLayouts, App.ViewMap);
                // Paired with the unsubscription in FormClosed; otherwise the shared map would
                // keep calling into a closed form.
                MapEvents(map, true);
                // Runs after the manager is built, so the default layout is applied once the form
                // loads.
                Load += (s, e) => _mngLayouts.DefaultLayoutShow();
                // the map lives on in App.ViewMap: it is taken out before the form is disposed
                FormClosed += (s, e) => { MapEvents(map, false); Controls.Remove(map.InnerControl); };
            }
            else
            {
                // Without a map the form holds only this centred message.
                Controls.Add(new Label { Text = CodeMsg.fMapExt_MapModuleErr, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
            }
            // Attached in both branches; Name is the key the view was registered under.
            FormClosed += (s, e) => App.MngModules?.RemoveView(ModulesTypeEnum.Map, Name);
        }

        /// <summary>
        /// The map's own settings: station captions, junction colouring, one road highlighted,
        /// navigator, centre marker and the map objects' layers; a route put in by clicks (start,
        /// via, end) opens in a new calculation document.
        /// </summary>
        private ToolStrip MapTools(ITMSoftMap map)
        {
            // Captured by the handlers below, so they act on the view that existed when the
            // toolbar was built.
            var vwMap = App.ViewMap;
            var cmbCaption = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            // The items are the boxed enum values, so the map's current value can be selected by
            // equality and the handler can cast the item back.
            cmbCaption.Items.AddRange(Enum.GetValues(typeof(CaptionStyleEnum)).Cast<object>().ToArray());
            // The selection is set before the handler is attached, so it is not written back to
            // the map.
            cmbCaption.SelectedItem = map.StationsCaptionStyle;
            cmbCaption.SelectedIndexChanged += (s, e) => map.StationsCaptionStyle = (CaptionStyleEnum)cmbCaption.SelectedItem;
            var cmbJunction = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            cmbJunction.Items.AddRange(Enum.GetValues(typeof(JunctionStyleEnum)).Cast<object>().ToArray());
            cmbJunction.SelectedItem = map.JunctionStyle;
            cmbJunction.SelectedIndexChanged += (s, e) => map.JunctionStyle = (JunctionStyleEnum)cmbJunction.SelectedItem;
            // The roads are coloured in the ByRoad style: the one chosen stands out.
            var cmbRoad = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            // Roads show their Name in the list.
            cmbRoad.ComboBox.DisplayMember = nameof(Road.Name);
            // The empty first item stands for no road: the `as Road` cast gives null and
            // RoadIdSelected becomes 0.
            cmbRoad.Items.Add(string.Empty);
            cmbRoad.Items.AddRange(App.DsApp.Roads.Cast<object>().ToArray());
            cmbRoad.SelectedIndexChanged += (s, e) => vwMap.RoadIdSelected = (cmbRoad.SelectedItem as Road)?.RoadId ?? 0;
            // Checked is set in the initializer before CheckedChanged is subscribed, so the map's
            // current state is not written back.
            var btnNavigator = new ToolStripButton(CodeMsg.fMapExt_Navigator) { CheckOnClick = true, Checked = map.NavigatorVisible };
            btnNavigator.CheckedChanged += (s, e) => map.NavigatorVisible = btnNavigator.Checked;
            var btnCenter = new ToolStripButton(CodeMsg.fMapExt_Center) { CheckOnClick = true, Checked = map.CenterVisible };
            btnCenter.CheckedChanged += (s, e) => map.CenterVisible = btnCenter.Checked;
            var btnLayers = new ToolStripButton(CodeMsg.fMapExt_Layers) { CheckOnClick = true, Checked = vwMap.LayersVisibleCntrl.Visible };
            btnLayers.CheckedChanged += (s, e) => vwMap.LayersVisibleCntrl.Visible = btnLayers.Checked;
            var btnRoute = new ToolStripButton(CodeMsg.Cl_Map_RouteStart);
            btnRoute.Click += (s, e) => map.RouteInputState = InputRouteStateEnum.RouteBegin;
            var btnRouteVia = new ToolStripButton(CodeMsg.Cl_Map_RouteVia);
            btnRouteVia.Click += (s, e) => map.RouteInputState = InputRouteStateEnum.RouteVia;
            var btnRouteEnd = new ToolStripButton(CodeMsg.Cl_Map_RouteEnd);
            btnRouteEnd.Click += (s, e) => map.RouteInputState = InputRouteStateEnum.RouteEnd;
            var btnRouteCons = new ToolStripButton(CodeMsg.fMapExt_RouteCons);
            // GetRouteHeaderFromMap can give null when the route input is incomplete;
            // RouteConsShow then warns.
            btnRouteCons.Click += (s, e) => RouteConsShow(vwMap.GetRouteHeaderFromMap());
            // The routes on the map (MapRouteList's roots) in their colours: shown or hidden, deleted.
            var btnRoutes = new ToolStripDropDownButton(CodeMsg.Common_Route);
            btnRoutes.DropDownOpening += (s, e) =>
            {
                // The list is rebuilt on each opening, so it always shows the routes as they are
                // now.
                btnRoutes.DropDownItems.Clear();
                // The list is copied with ToList before menu items are made from it. Each root
                // route gets a check item that toggles its visibility and a Delete item that
                // removes it.
                foreach (var item in vwMap.MapRouteList.Where(p => p.IsRootItem()).ToList())
                {
                    var mnRoute = new ToolStripMenuItem(item.Name) { CheckOnClick = true, Checked = item.Visible, ForeColor = item.Color, ToolTipText = item.ToolTip };
                    mnRoute.CheckedChanged += (s2, e2) => item.Visible = mnRoute.Checked;
                    btnRoutes.DropDownItems.Add(mnRoute);
                    btnRoutes.DropDownItems.Add(new ToolStripMenuItem(CodeMsg.Common_Delete, null, (s2, e2) => vwMap.RemoveMapRouteListViewItem(item)));
                }
            };
            var btnClear = new ToolStripButton(CodeMsg.fMapExt_Clear);
            // This clears the view's highlights and the route being put in on the map.
            btnClear.Click += (s, e) => { vwMap.ClearHighlights(); map.ClearCreatingRoute(); };
            var tools = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Renderer = AppView.ViewRenderer };
            // The separator parts the display settings from the route commands.
            tools.Items.AddRange(new ToolStripItem[] { cmbCaption, cmbJunction, cmbRoad, btnNavigator, btnCenter, btnLayers, new ToolStripSeparator(), btnRoute, btnRouteVia, btnRouteEnd, btnRouteCons, btnRoutes, btnClear });
            // the route commands in the main menu too
            AppView.MainAddInMenuRegister(this, new[] { btnRoute, btnRouteVia, btnRouteEnd, btnRouteCons, btnClear }.Select(p => new ToolStripMenuItem(p.Text, null, (s, e) => p.PerformClick())).ToArray());
            return tools;
        }

        /// <summary>
        /// Shows a warning and stops on a null header. Otherwise it opens the consignment input for
        /// a new consignment taken from the profile, carrying the map's route.
        /// </summary>
        private static void RouteConsShow(LordaLia.SelmeRio.Model.Serialization.RouteHeaderConsLight header)
        {
            if (header == null)
            {
                MessageBox.Show(AppView.GetAppMainForm(), CodeMsg.fMapExt_InputErr, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var cons = App.DsApp.GetNewConsignmentFromProfile().GetLightObject();
            // the map gives the stations; the formation plan stays the dispatch's
            header.TypeFormation = cons.RouteHeader.TypeFormation;
            // The formation type is copied over before the header is replaced; in the other order,
            // the profile's value would be lost.
            cons.RouteHeader = header;
            AppView.ConsInputShow(cons, null);
        }

        /// <summary>
        /// With add true it subscribes the handlers, and with false it removes exactly the same
        /// ones. Five selection and property events go to ForcedSelectedObjectChanged, and the
        /// route property goes to RouteDetailShow.
        /// </summary>
        private void MapEvents(ITMSoftMap map, bool add)
        {
            var vwMap = App.ViewMap;
            if (add)
            {
                map.MouseClick += Map_MouseClick;
                map.SelectedStationChanged += vwMap.ForcedSelectedObjectChanged;
                map.SelectedObjectChanged += vwMap.ForcedSelectedObjectChanged;
                map.SelectedRouteChanged += vwMap.ForcedSelectedObjectChanged;
                map.ShowStationProperty += vwMap.ForcedSelectedObjectChanged;
                map.ShowObjectProperty += vwMap.ForcedSelectedObjectChanged;
                map.ShowRouteProperty += vwMap.RouteDetailShow;
            }
            else
            {
                map.MouseClick -= Map_MouseClick;
                map.SelectedStationChanged -= vwMap.ForcedSelectedObjectChanged;
                map.SelectedObjectChanged -= vwMap.ForcedSelectedObjectChanged;
                map.SelectedRouteChanged -= vwMap.ForcedSelectedObjectChanged;
                map.ShowStationProperty -= vwMap.ForcedSelectedObjectChanged;
                map.ShowObjectProperty -= vwMap.ForcedSelectedObjectChanged;
                map.ShowRouteProperty -= vwMap.RouteDetailShow;
            }
        }

        // a right click that is not on a station, route or object opens the layouts
        private void Map_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu is placed at the click point in the inner control's coordinates.
                _mnLayouts.Show(App.ViewMap.Map.InnerControl, e.Location);
            }
        }

        /// <summary>
        /// The setter ignores the value; this view is always of the Map module.
        /// </summary>
        public ModulesTypeEnum ModuleType
        {
            get { return ModulesTypeEnum.Map; }
            set { }
        }

        /// <summary>
        /// The setter ignores the value; the view's name is the form's Name, which is also passed
        /// to RemoveView.
        /// </summary>
        public string ViewName
        {
            get { return Name; }
            set { }
        }
    }
}
