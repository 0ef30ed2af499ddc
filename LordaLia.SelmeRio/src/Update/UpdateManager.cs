/*
 * Wraps one ClientUpdater to fetch application updates, a currency-rate file group and
 * tariff-module info for the running product. Every request identifies itself with the product
 * key, the package version and the current client id. Request methods only start the fetch and
 * return the updater's bool. Results arrive later through the updater's completion events, which
 * this class logs and then passes on through its own public handlers. Query and install methods
 * reuse the same product key and rates file id, so they act on what earlier fetches stored. Exit
 * disposes the updater, so it belongs at the end of the instance's use.
 */
using static LordaLia.SelmeRio.App;
using System;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.View;
using LordaLia.Update.AppUpdateClient;
using LordaLia.Update.AppUpdateProviderContracts;
using LordaLia.Update.Client;

namespace LordaLia.SelmeRio.Update
{
    internal class UpdateManager
    {
        /// <summary>
        /// ToStringInstallationType matches on the int value of each member (Full 0 through
        /// FullCopy 3), so reordering or inserting members changes how stored numbers are labelled.
        /// </summary>
        public enum InstallationTypeEnum
        {
            Full,
            Patch,
            Copy,
            FullCopy
        }

        /// <summary>
        /// The same id is used for fetching, the saved-info lookup, the executing check and
        /// installing. Changing it in one place only would make those calls refer to different file
        /// groups.
        /// </summary>
        private const string _ratesFileId = "CurrencyRate";

        /// <summary>
        /// These are public delegate fields, not events, so assigning one with = replaces any
        /// handler already set on it.
        /// </summary>
        public EventHandler<UpdateResult> UpdateInfoReceived;
        public EventHandler<FileResult> FileInfoReceived;
        public EventHandler<TariffModuleInfoResult> TariffModuleInfoReceived;

        private readonly ClientUpdater _clientUpdater;
        /// <summary>
        /// This value is sent as ClientId in every request and stays "Unknown" until UpdateClientId
        /// is set.
        /// </summary>
        private string _updateClientId = "Unknown";
        private readonly Action<AppLoggingEnum, string, string> _logAction;
        /// <summary>
        /// The program's AppInfo (App.AppInfo), read here under its own name.
        /// </summary>
        private static AppInfo AppInfo => App.AppInfo;

        public static string ToStringInstallationType(InstallationTypeEnum type)
        {
            return ToStringInstallationType((int)type);
        }
        /// <summary>
        /// Any value outside 0–3 falls to the fixed English text. For example, 1 returns the Patch
        /// message and 7 returns "Unknown installation type".
        /// </summary>
        public static string ToStringInstallationType(int type)
        {
            switch (type)
            {
                case (int)InstallationTypeEnum.Full:
                    return CodeMsg.Cl_UpdateManager_Full;
                case (int)InstallationTypeEnum.Patch:
                    return CodeMsg.Cl_UpdateManager_Patch;
                case (int)InstallationTypeEnum.Copy:
                    return CodeMsg.Cl_UpdateManager_Copy;
                case (int)InstallationTypeEnum.FullCopy:
                    return CodeMsg.Cl_UpdateManager_FullCopy;
                default:
                    return "Unknown installation type";
            }
        }

        private UpdateManager()
        {
        }

        public UpdateManager(string updateAppRootFolder, string updateFilesRootFolder, Action<AppLoggingEnum, string, string> logAction)
        {
            // A null logAction is replaced by a no-op, so no later call needs a null check.
            _logAction = logAction ?? LogEmptyAction;
            // The updater reports through LogUpdaterAction, which sends its messages to the same
            // log at ApplicationInfo level. The installer receives both root folders, and the
            // provider address comes from AppCnf.
            _clientUpdater = new ClientUpdater(LogUpdaterAction,
                new SelmeRioInstaller(updateAppRootFolder, updateFilesRootFolder), true,
                AppCnf.AppUpdateProviderUri, AppCnf.AppUpdateProviderEndPointName);
            // Handlers are attached once here and never detached; Exit only disposes the updater.
            _clientUpdater.GetFileGroupComplete += _clientUpdater_GetFileGroupComplete;
            _clientUpdater.GetUpdateComplete += _clientUpdater_GetUpdateComplete;
            _clientUpdater.GetTariffModuleInfoComplete += _clientUpdater_GetTariffModuleInfoComplete;
        }

        public string UpdateClientId
        {
            get { return _updateClientId; }
            set { _updateClientId = value; }
        }

        public string UpdateInfoFileName
        {
            get { return "AppUpdateInfo.dat"; }
        }

        /// <summary>
        /// The returned bool is the updater's answer to starting the request, not the update
        /// itself, which comes through UpdateInfoReceived. userData tags the debug log name here,
        /// and the completion handler builds its log name from e.UserData.
        /// </summary>
        public bool GetUpdateAsync(bool infoOnly, string userData)
        {
            _logAction(AppLoggingEnum.Debug, "Updater_" + userData, "Get new AppUpdate");
            return _clientUpdater.GetUpdateAsync(
                new ClientUpdateInfo
                {
                    AppId = AppInfo.ProductKey,
                    AppVersion = AppInfo.ProductPackageVersion,
                    ClientId = _updateClientId,
                }
                , infoOnly, userData);
        }

        /// <summary>
        /// Sends the date of the last stored rates from App.VmCurrencyRate along with the rates
        /// file id. The outcome comes through FileInfoReceived.
        /// </summary>
        public bool GetFileGroupAsync(bool infoOnly, string userData)
        {
            _logAction(AppLoggingEnum.Debug, "Updater_" + userData, "Get new CurrencyRate");
            return _clientUpdater.GetFileGroupAsync(
                new ClientUpdateInfo
                {
                    AppId = AppInfo.ProductKey,
                    AppVersion = AppInfo.ProductPackageVersion,
                    ClientId = _updateClientId,
                }
                , infoOnly,
                App.VmCurrencyRate.GetDateLastUpdateRates(), _ratesFileId, userData);
        }

        /// <summary>
        /// The answer comes through TariffModuleInfoReceived; userData only names the request in the log.
        /// </summary>
        public bool GetTariffModuleInfoAsync(string userData)
        {
            _logAction(AppLoggingEnum.Debug, "Updater_" + userData, "Get tariff module info");
            return _clientUpdater.GetTariffModuleInfoAsync(
                new ClientUpdateInfo
                {
                    AppId = AppInfo.ProductKey,
                    AppVersion = AppInfo.ProductPackageVersion,
                    ClientId = _updateClientId,
                });
        }

        /// <summary>
        /// ToString uses this to mark whether the described version is already saved locally.
        /// </summary>
        public AppUpdateInfo FindSavedAllowableUpdate()
        {
            return _clientUpdater.FindSavedAllowableUpdate(
                AppInfo.ProductKey, AppInfo.ProductPackageVersion);
        }

        public void ClearUpdateStorage()
        {
            _clientUpdater.ClearUpdateStorage(AppInfo.ProductKey, AppInfo.ProductPackageVersion);
        }

        public FileUpdateInfo GetSavedFileInfo()
        {
            return _clientUpdater.GetSavedFileInfo(AppInfo.ProductKey, _ratesFileId);
        }

        public bool IsUpdateExecuting()
        {
            return _clientUpdater.IsUpdateExecuting(AppInfo.ProductKey);
        }

        public bool IsFilesExecuting()
        {
            return _clientUpdater.IsFilesExecuting(AppInfo.ProductKey, _ratesFileId);
        }

        /// <summary>
        /// Installs into the application path and the database-files path. On failure the updater's
        /// text comes back in errorMessage.
        /// </summary>
        public bool InstallUpdate(AppUpdateInfo info, out string errorMessage)
        {
            return _clientUpdater.InstallUpdate(info, AppInfo.PathName, AppCnf.PathDbFiles, out errorMessage);
        }

        /// <summary>
        /// Acts on the rates file group saved by an earlier GetFileGroupAsync, not on a new
        /// download.
        /// </summary>
        public bool InstallFile(out string errorMessage)
        {
            return _clientUpdater.InstallFile(AppInfo.ProductKey, _ratesFileId, out errorMessage);
        }

        public void Exit()
        {
            _clientUpdater.Dispose();
        }

        /// <summary>
        /// Builds a tab-aligned, multi-line description and returns an empty string for null or
        /// empty info. The admin-rights line is appended only when AdminRequired is set.
        /// </summary>
        public string ToString(AppUpdateInfo info)
        {
            if (info == null || info.IsEmpty())
                return string.Empty;

            string yesNo = CodeMsg.Common_No;
            // An info-only answer counts as saved only if a saved update has the same AppVersion.
            // For example, info for 2.1 with 2.1 saved gives Yes, while 2.0 saved gives No. A full
            // update always shows Yes.
            if (info.IsInfo())
            {
                AppUpdateInfo saveInfo = FindSavedAllowableUpdate();
                if ((saveInfo != null) && (saveInfo.AppVersion == info.AppVersion))
                    yesNo = CodeMsg.Common_Yes;
            }
            else
            {
                yesNo = CodeMsg.Common_Yes;
            }
            string isAdmin = info.AdminRequired ? CodeMsg.Cl_UpdateManager_AdminRights : string.Empty;

            return string.Format("{0}\t\t{1}\r\n", CodeMsg.Cl_UpdateManager_InfoVersion, info.AppVersion)
                 + CodeMsg.Cl_UpdateManager_InfoDescription + "\t\t" + info.Description + "\r\n"
                 + CodeMsg.Cl_UpdateManager_InfoSaved + "\t" + yesNo + "\r\n"
                 + CodeMsg.Cl_UpdateManager_InfoCreated + "\t\t" + info.DateCreated.ToString(AppView.Localizer.ShortDateYYFormat) + "\r\n"
                 + CodeMsg.Cl_UpdateManager_InfoType + "\t" + ToStringInstallationType(info.InstallationType) + "\r\n"
                 + isAdmin;
        }

        private void LogUpdaterAction(string message)
        {
            _logAction(AppLoggingEnum.ApplicationInfo, "Updater", message);
        }

        private void LogEmptyAction(AppLoggingEnum flags, string logName, string message)
        {
        }

        /// <summary>
        /// A warning is logged whenever ErrorMessage is non-blank, even if Error is Ok. The result
        /// is described only for Ok. Subscribers are called in every case, so they must check
        /// e.Error themselves.
        /// </summary>
        private void _clientUpdater_GetUpdateComplete(object sender, UpdateResult e)
        {
            string logName = "Updater_AppUpdate_" + e.UserData;
            if (string.IsNullOrWhiteSpace(e.ErrorMessage) == false)
                _logAction(AppLoggingEnum.ApplicationWarning, logName, string.Format("{0} \t{1}", e.Error, e.ErrorMessage));

            if (e.Error == UpdateReceivingResultEnum.Ok)
            {
                string msg;
                // Three Ok outcomes are told apart here: a null UpdateInfo, an empty one meaning
                // nothing newer, and a real one that is either info-only or a full update.
                if (e.UpdateInfo == null)
                    msg = "Recieved Null";
                else if(e.UpdateInfo.IsEmpty())
                    msg = "Recieved no new update";
                else
                    msg = e.UpdateInfo.IsInfo() ? string.Format("Recieved new info ver. {0}", e.UpdateInfo.AppVersion) : string.Format("Recieved new update ver. {0}", e.UpdateInfo.AppVersion);
                _logAction(AppLoggingEnum.ApplicationInfo, logName, msg);
            }

            if (UpdateInfoReceived != null)
                UpdateInfoReceived(sender, e);
        }

        /// <summary>
        /// Unlike the update handler, the warning here depends on Error rather than on
        /// ErrorMessage.
        /// </summary>
        private void _clientUpdater_GetFileGroupComplete(object sender, FileResult e)
        {
            string logName = "Updater_CurrencyRate_" + e.UserData;
            if (e.Error != UpdateReceivingResultEnum.Ok)
                _logAction(AppLoggingEnum.ApplicationWarning, logName, string.Format("{0} \t{1}", e.Error, e.ErrorMessage));
            else
            {
                string msg;
                // Of Ok results, only a newer file that was also saved is logged as a file. A
                // newer file that was not saved is logged as info with its date.
                if (e.NewerVersion == false)
                    msg = "Recieved no new update";
                else if(e.Saved == false)
                    msg = string.Format("Recieved new info date={0}", e.FileDate);
                else
                    msg = string.Format("Recieved new file ver. {0}", e.FileDate);
                _logAction(AppLoggingEnum.ApplicationInfo, logName, msg);
            }
            // As with updates, subscribers are called on errors too.
            if (FileInfoReceived != null)
                FileInfoReceived(sender, e);
        }

        /// <summary>
        /// Tariff results are passed on without logging, and the null-conditional call skips them
        /// when nothing is subscribed.
        /// </summary>
        private void _clientUpdater_GetTariffModuleInfoComplete(object sender, TariffModuleInfoResult e)
        {
            TariffModuleInfoReceived?.Invoke(sender, e);
        }
    }
}
