namespace LordaLia.Update.Client
{
    /// <summary>
    /// Installs what the update client saved under its download folders.
    /// </summary>
    public interface IInstaller
    {
        string RootDownloadUpdateFolder { get; }
        string RootDownloadFilesFolder { get; }
        string ErrorMessage { get; }
        bool InstallUpdate(AppUpdateInfo appInfo, string appInstallFolder, string appDataFolder);
        bool InstallFile(FileUpdateInfo info);
    }
}
