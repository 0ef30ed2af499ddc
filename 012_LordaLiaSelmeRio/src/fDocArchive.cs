using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.View;
using WeifenLuo.WinFormsUI.Docking;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The Archive module's view, a dock document for the saved calculation documents.
    /// </summary>
    public class fDocArchive : DockContent, IModuleViewDocument
    {
        public fDocArchive()
        {
            Name = nameof(fDocArchive);
            Text = CodeMsg.Cl_ModulesManager_Archive;
            DockAreas = DockAreas.Document;
            ShowHint = DockState.Document;
            FormClosed += (s, e) => App.MngModules?.RemoveView(ModulesTypeEnum.Archive, Name);
        }

        public ModulesTypeEnum ModuleType
        {
            get { return ModulesTypeEnum.Archive; }
            set { }
        }

        public string ViewName
        {
            get { return Name; }
            set { }
        }
    }
}
