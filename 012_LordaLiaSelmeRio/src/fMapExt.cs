using System;
using System.Windows.Forms;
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
        private readonly ContextMenuStrip _mnLayouts = new ContextMenuStrip();
        private MapLayoutMenuManager _mngLayouts;

        public fMapExt()
        {
            Name = nameof(fMapExt);
            Text = CodeMsg.Cl_ModulesManager_Map;
            DockAreas = DockAreas.Document;
            ShowHint = DockState.Document;

            var map = App.ViewMap?.Map;
            if (map != null && map.InnerControl != null)
            {
                map.InnerControl.Dock = DockStyle.Fill;
                Controls.Add(map.InnerControl);
                _mngLayouts = new MapLayoutMenuManager(_mnLayouts, App.ViewMap);
                MapEvents(map, true);
                Load += (s, e) => _mngLayouts.DefaultLayoutShow();
                // the map lives on in App.ViewMap: it is taken out before the form is disposed
                FormClosed += (s, e) => { MapEvents(map, false); Controls.Remove(map.InnerControl); };
            }
            else
            {
                Controls.Add(new Label { Text = CodeMsg.fMapExt_MapModuleErr, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
            }
            FormClosed += (s, e) => App.MngModules?.RemoveView(ModulesTypeEnum.Map, Name);
        }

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
                _mnLayouts.Show(App.ViewMap.Map.InnerControl, e.Location);
            }
        }

        public ModulesTypeEnum ModuleType
        {
            get { return ModulesTypeEnum.Map; }
            set { }
        }

        public string ViewName
        {
            get { return Name; }
            set { }
        }
    }
}
