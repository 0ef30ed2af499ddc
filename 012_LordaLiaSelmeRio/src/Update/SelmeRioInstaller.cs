using LordaLia.Update.AppUpdateClient;

namespace LordaLia.SelmeRio.Update
{
    /// <summary>
    /// The update client's installer with this program's folders: application updates are kept under
    /// the update root, data files (rates) under the files root; executables must be signed.
    /// </summary>
    internal class SelmeRioInstaller : Installer
    {
        public SelmeRioInstaller(string updateAppRootFolder, string updateFilesRootFolder)
            : base(updateAppRootFolder, updateFilesRootFolder, true, new MsgLocalizer())
        {
        }
    }
}
