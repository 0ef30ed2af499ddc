using System;
using System.Windows.Forms;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.View;
using WeifenLuo.WinFormsUI.Docking;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The Map module's view: a dock document holding the map of App.ViewMap.
    /// </summary>
    public class fMapExt : DockContent, IModuleViewDocument
    {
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
            }
            else
            {
                Controls.Add(new Label { Text = CodeMsg.fMapExt_MapModuleErr, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
            }
            FormClosed += (s, e) => App.MngModules?.RemoveView(ModulesTypeEnum.Map, Name);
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
