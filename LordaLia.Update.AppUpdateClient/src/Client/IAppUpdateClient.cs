/*
 * Declares three request areas: application updates, file groups and the tariff module version.
 * Each has a synchronous call and an async call returning bool, whose result arrives through the
 * matching event with the same result type. Installs report failure through a bool return and an
 * out error text.
 */
using System;
using LordaLia.Update.AppUpdateProviderContracts;

namespace LordaLia.Update.Client
{
    /// <summary>
    /// The update client: gets application updates, file groups and the tariff module version from
    /// the update server, keeps them in its download folder and installs them.
    /// </summary>
    public interface IAppUpdateClient
    {
        event EventHandler<UpdateResult> GetUpdateComplete;
        event EventHandler<FileResult> GetFileGroupComplete;
        event EventHandler<TariffModuleInfoResult> GetTariffModuleInfoComplete;

        /// <summary>
        /// The result of GetUpdateAsync arrives through GetUpdateComplete as the same UpdateResult
        /// type that GetUpdate returns.
        /// </summary>
        bool GetUpdateAsync(ClientUpdateInfo info, bool infoOnly, string userData = "");
        UpdateResult GetUpdate(ClientUpdateInfo info, bool infoOnly);
        bool InstallUpdate(AppUpdateInfo appInfo, string appFolderPath, string dataPath, out string error);
        AppUpdateInfo FindSavedAllowableUpdate(string appId, Version appVersion);
        void ClearUpdateStorage(string appId, Version untilVersion);
        bool IsUpdateExecuting(string appId);

        /// <summary>
        /// The result of GetFileGroupAsync arrives through GetFileGroupComplete as the FileResult
        /// that GetFileGroup returns.
        /// </summary>
        bool GetFileGroupAsync(ClientUpdateInfo info, bool infoOnly, DateTime onDate, string filesGroupId, string userData = "");
        FileResult GetFileGroup(ClientUpdateInfo info, bool infoOnly, DateTime onDate, string filesGroupId);
        bool InstallFile(string appId, string fileId, out string error);
        FileUpdateInfo GetSavedFileInfo(string appId, string fileId);
        bool IsFilesExecuting(string appId, string fileId);

        /// <summary>
        /// The result of GetTariffModuleInfoAsync arrives through GetTariffModuleInfoComplete.
        /// </summary>
        bool GetTariffModuleInfoAsync(ClientUpdateInfo info);
        TariffModuleInfoResult GetTariffModuleInfo(ClientUpdateInfo info);
    }
}
