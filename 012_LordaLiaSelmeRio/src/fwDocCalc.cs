using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.View;
using WeifenLuo.WinFormsUI.Docking;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// A calculation document of the Cons module; each open document's name starts with
    /// "fwDocCalc".
    /// </summary>
    public class fwDocCalc : DockContent, IModuleViewDocument
    {
        public fwDocCalc()
        {
            Name = nameof(fwDocCalc);
            DockAreas = DockAreas.Document;
            ShowHint = DockState.Document;
        }

        public ModulesTypeEnum ModuleType
        {
            get { return ModulesTypeEnum.Cons; }
            set { }
        }

        public string ViewName
        {
            get { return Name; }
            set { }
        }
    }
}
