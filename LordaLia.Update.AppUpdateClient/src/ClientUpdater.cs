/*
 * Wraps an AppUpdateProviderService and an installer for fetching update info, file groups and
 * tariff-module info from the update server, either synchronously or asynchronously. Asynchronous
 * results come back through the provider's completion events, are turned into Client result
 * objects by the private handlers and helpers, and are raised again as this class's own events.
 * The local download store is laid out as root\appId\Ver_x.y.z.w folders that hold
 * AppUpdateInfo.dat. The newest saved version found there goes with every update request, and
 * saved info is read back from that store when the server offers nothing newer. Dispose sets a
 * flag that makes the handlers drop late completions, then cancels and exits the provider.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel.Configuration;
using Contracts = LordaLia.Update.AppUpdateProviderContracts;


namespace LordaLia.Update.AppUpdateClient
{
    /// <summary>
    /// Клиентский класс AppUpdateClient, предоставляющий набор методов для синхронного (асинхронного, с использованием Events) обмена с сервером обновлений,
    /// и получения файлов обновления 
    /// </summary>
    public class ClientUpdater : Client.IAppUpdateClient, IDisposable
    {
        /// <summary>
        /// Name of the info file read from each Ver_ folder by the lookups below.
        /// </summary>
        public const string UpdateInfoFileName = "AppUpdateInfo.dat";
        private readonly AppUpdateProviderService _updater;

        private readonly Action<string> _logSave;
        private readonly Client.IInstaller _installer;
        private readonly MsgLocalizer _localizer;
        /// <summary>
        /// Copied from the installer once in the constructor; every Ver_ folder path in this class
        /// is built under it.
        /// </summary>
        private string _updateRootDownloadFolder;
        /// <summary>
        /// Set by Dispose; the three event handlers check it so completions that arrive afterwards
        /// raise nothing.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Opens the executable's configuration and collects the names of client endpoints whose
        /// contract equals this exact string (case-sensitive ==); returns an empty list when none
        /// match.
        /// </summary>
        public static List<string> GetEndpointsNames()
        {
            string contractFullName = "AppUpdateProviderProxy.IAppUpdateProvider_V2";
            System.Configuration.Configuration config = System.Configuration.ConfigurationManager.
                     OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);

            ServiceModelSectionGroup serviceModel = ServiceModelSectionGroup.GetSectionGroup(config);

            List<string> endpointsList = new List<string>();
            foreach (ChannelEndpointElement el in serviceModel.Client.Endpoints)
            {
                if (el.Contract == contractFullName)
                {
                    endpointsList.Add(el.Name);
                }
            }
            return endpointsList;
        }

        /// <summary>
        /// Получает компанию, к которой принадлежит инициализирующая система
        /// </summary>
        /// <returns></returns>
        private static string GetCompanyName()
        {
            // The entry assembly is tried first; the executing assembly is used only when the
            // entry assembly has no AssemblyCompanyAttribute.
            var attr = Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyCompanyAttribute), true);
            if (attr == null)
            {
                attr = Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute), true);
            }

            if (attr != null)
            {
                return ((AssemblyCompanyAttribute)attr).Company;
            }

            // With no company attribute anywhere, Path.Combine skips the empty segment, so the
            // default root becomes CommonApplicationData\Updates.
            return string.Empty;
        }

        /// <summary>
        /// Default store root is CommonApplicationData\&lt;company&gt;\Updates, passed to the
        /// constructor that builds an Installer.
        /// </summary>
        public ClientUpdater(Action<string> logSave, bool verifyExecutableSign, string serviceUri = "", string endPointName = "")
            : this(logSave,
                           Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), GetCompanyName(), "Updates"),
                           verifyExecutableSign, serviceUri, endPointName)
        { }

        /// <summary>
        /// This Installer gets its own MsgLocalizer, separate from the one the main constructor
        /// shares with the provider service.
        /// </summary>
        public ClientUpdater(Action<string> logSave, string updateRootFolder, bool verifyExecutableSign, string serviceUri = "", string endPointName = "")
            : this(logSave, new Installer(updateRootFolder, verifyExecutableSign, new MsgLocalizer()),
                          verifyExecutableSign, serviceUri, endPointName)
        { }

        public ClientUpdater(Action<string> logSave, Client.IInstaller installer, bool verifyExecutableSign, string serviceUri = "", string endPointName = "")
        {
            // A null logger becomes a no-op, so every later _logSave.Invoke call can run without a
            // null check.
            _logSave = logSave ?? LogSaveEmpty;
            if (_localizer == null)
                _localizer = new MsgLocalizer();
            _installer = installer;
            _updateRootDownloadFolder = _installer.RootDownloadUpdateFolder;

            // The same localizer instance goes to the provider service, so setting CultureName
            // changes the messages of both.
            _updater = new AppUpdateProviderService(_installer, _localizer, verifyExecutableSign, serviceUri, endPointName);
            // Subscriptions route each provider completion through a handler that builds the
            // public result and raises the matching event.
            _updater.UpdateReceivingCompleted += _updater_UpdateReceivingCompleted;
            _updater.FileGroupReceivingCompleted += _updater_FileGroupReceivingCompleted;
            _updater.GetTariffModuleVersionInfoReceivingCompleted += _updater_GetTariffModuleInfoCompleted;
        }

        private void _updater_UpdateReceivingCompleted(object sender, AppUpdateProviderService.UpdateReceivingResultEventArgs e)
        {
            if (_disposed)
                return;

            Client.UpdateResult result;
            if (e.Result == Client.UpdateReceivingResultEnum.Ok)
            {
                if (e.AppUpdateInfo.IsEmpty() && e.LastSavedUpdateVersion != null &&
                    e.ClientInfo.AppVersion < e.LastSavedUpdateVersion)
                {
                    var info = Client.AppUpdateInfo.GetUpdateInfo(Path.Combine(_updateRootDownloadFolder, e.ClientInfo.AppId,
                   string.Format("Ver_{0}", e.LastSavedUpdateVersion), UpdateInfoFileName));
                    result = new Client.UpdateResult(info, e.SourceKey, e.Result, e.ErrorMessage);
                }
                else
                {
                    result = new Client.UpdateResult(e.AppUpdateInfo, e.SourceKey, e.Result, e.ErrorMessage);
                }
            }
            else
            {
                // Subscribers always get some text; with an empty server message the enum name is
                // used instead.
                var msg = string.IsNullOrWhiteSpace(e.ErrorMessage) ? e.Result.ToString() : e.ErrorMessage;
                result = new Client.UpdateResult(e.AppUpdateInfo, e.SourceKey, e.Result, msg);
            }
            OnGetUpdateComplete(result);
        }

        private void _updater_FileGroupReceivingCompleted(object sender, AppUpdateProviderService.FilesGroupReceivingResultEventArgs e)
        {
            if (_disposed)
                return;

            OnGetFileGroupComplete(GetFileResult(e));

        }

        private void _updater_GetTariffModuleInfoCompleted(object sender, AppUpdateProviderService.GetTariffModuleVersionInfoResultEventArgs e)
        {
            if (_disposed)
                return;

            OnGetTariffModuleInfoComplete(GetTariffModuleInfoResult(e));
        }


        /// <summary>
        /// Событие завершения вызова GetUpdateAsync 
        /// </summary>
        public event EventHandler<Client.UpdateResult> GetUpdateComplete;

        /// <summary>
        /// Событие завершения вызова GetFileGroupAsync 
        /// </summary>
        public event EventHandler<Client.FileResult> GetFileGroupComplete;

        /// <summary>
        /// Событие завершения вызова GetTariffModuleInfoAsync 
        /// </summary>
        public event EventHandler<Client.TariffModuleInfoResult> GetTariffModuleInfoComplete;

        protected void OnGetUpdateComplete(Client.UpdateResult e)
        {
            // Null-conditional invoke, so raising with no subscribers, or after Dispose cleared
            // the list, does nothing.
            GetUpdateComplete?.Invoke(this, e);
        }
        protected void OnGetFileGroupComplete(Client.FileResult e)
        {
            GetFileGroupComplete?.Invoke(this, e);
        }

        protected void OnGetTariffModuleInfoComplete(Client.TariffModuleInfoResult e)
        {
            GetTariffModuleInfoComplete?.Invoke(this, e);
        }

        /// <summary>
        /// Текущая локализация 
        /// </summary>
        public string CultureName
        {
            get { return _localizer.CultureName; }
            set { _localizer.CultureName = value; }
        }

        /// <summary>
        /// Описание последней ошибки в асинхронных методах
        /// </summary>
        public string LastErrorAsync { get { return _error; } }
        /// <summary>
        /// Updated only by the three async start methods, copied from the provider's
        /// LastErrorMessage after every start, including successful ones.
        /// </summary>
        string _error = string.Empty;

        /// <summary>
        /// Путь каталога загрузки файлов
        /// </summary>
        public string DownloadFolderPath
        {
            get { return _updateRootDownloadFolder; }
        }

        /// <summary>
        /// Путь каталога скачивания файлов инсталляции обновления
        /// </summary>
        public string DownloadFilesFolderPath
        {
            get { return _installer.RootDownloadFilesFolder; }
        }

        /// <summary>
        /// Начать получение обновления асинхронно
        /// </summary>
        /// <param name="info">Инфо о клиенте</param>
        /// <param name="infoOnly">Только получить информацию об обновлении</param>
        /// <param name="userData">Дополнительная учетная информация</param>
        public bool GetUpdateAsync(Contracts.ClientUpdateInfo info, bool infoOnly, string userData = "")
        {
            var result = true;


            // Highest Ver_ folder's saved version, or null when nothing is stored; sent along with
            // the request.
            Version versionLastSavedUpdate = GetVersionLastSavedUpdate(info.AppId);

            // A non-Ok value is logged and reported as false; the update result itself arrives
            // later via UpdateReceivingCompleted and GetUpdateComplete.
            var res = _updater.GetUpdateAsync(info, infoOnly, versionLastSavedUpdate, _localizer.CultureName, userData);
            if (res != Client.UpdateReceivingResultEnum.Ok)
            {
                _logSave.Invoke("GetUpdateAsync \tError: " + _updater.LastErrorMessage);
                result = false;
            }
            _error = _updater.LastErrorMessage;
            return result;
        }


        /// <summary>
        /// Синхронное получение обновления
        /// </summary>
        /// <param name="info">Инфо о клиенте</param>
        /// <param name="infoOnly">Только получить информацию об обновлении</param>
        /// <returns></returns>
        public Client.UpdateResult GetUpdate(Contracts.ClientUpdateInfo info, bool infoOnly)
        {
            // The branches below repeat the selection in _updater_UpdateReceivingCompleted; a
            // change to one must be made in both.
            var versionLastSavedUpdate = GetVersionLastSavedUpdate(info.AppId);

            var res = _updater.GetUpdate(info, infoOnly, versionLastSavedUpdate, _localizer.CultureName);

            Client.UpdateResult result;
            if (res.Result == Client.UpdateReceivingResultEnum.Ok)
            {
                if (res.AppUpdateInfo.IsEmpty() && res.LastSavedUpdateVersion != null &&
                    res.ClientInfo.AppVersion < res.LastSavedUpdateVersion)
                {
                    var info1 = Client.AppUpdateInfo.GetUpdateInfo(Path.Combine(_updateRootDownloadFolder, res.ClientInfo.AppId,
                   string.Format("Ver_{0}", res.LastSavedUpdateVersion), UpdateInfoFileName));
                    result = new Client.UpdateResult(info1, res.SourceKey, res.Result, res.ErrorMessage);
                }
                else
                {
                    result = new Client.UpdateResult(res.AppUpdateInfo, res.SourceKey, res.Result, res.ErrorMessage);
                }
            }
            else
            {
                var msg = string.IsNullOrWhiteSpace(res.ErrorMessage) ? res.Result.ToString() : res.ErrorMessage;
                result = new Client.UpdateResult(res.AppUpdateInfo, res.SourceKey, res.Result, msg);
            }
            // Only logs; the failed result is still returned to the caller.
            if (result.Error != Client.UpdateReceivingResultEnum.Ok)
            {
                _logSave.Invoke("GetUpdate \tError: " + result.ErrorMessage);
            }
            return result;
        }

        public bool InstallUpdate(Client.AppUpdateInfo appInfo, string appFolderPath, string dataPath, out string error)
        {
            // Installation is refused while the provider is still working on this app; the error
            // joins two localized messages.
            if (_updater.IsUpdateExecuting(appInfo.AppId))
            {
                error = _localizer.GetMsg("NowSearching") + "\r\n" + _localizer.GetMsg("AfterSearching");
                return false;
            }

            var result = _installer.InstallUpdate(appInfo, appFolderPath, dataPath);
            // The installer's ErrorMessage is passed out whether or not the install succeeded.
            error = _installer.ErrorMessage;
            return result;
        }

        /// <summary>
        /// Возвращает доступное приложению обновление из архива, или null 
        /// </summary>
        /// <param name="appId">гуид приложения</param>
        /// <param name="appVersion">версия приложения</param>
        /// <returns></returns>
        public Client.AppUpdateInfo FindSavedAllowableUpdate(string appId, Version appVersion)
        {
            // Returns the newest saved update that IsAllowableVersion accepts; a missing folder or
            // any exception while reading gives null.
            try
            {
                var updatesFolder = Path.Combine(_updateRootDownloadFolder, appId);
                if (!Directory.Exists(updatesFolder))
                {
                    return null;
                }

                var updateFolders = Directory.GetDirectories(updatesFolder, "Ver_*.*.*.*").ToList();
                // Ascending numeric sort followed by Reverse puts the highest version first, so
                // the first match is the newest allowable one.
                updateFolders.Sort(CompareVersionFolders);
                updateFolders.Reverse();

                Client.AppUpdateInfo info = null;
                foreach (var folder in updateFolders)
                {
                    info = Client.AppUpdateInfo.GetUpdateInfo(Path.Combine(folder, UpdateInfoFileName));
                    if (IsAllowableVersion(info, appVersion))
                    {
                        return info;
                    }
                }
            }
            catch { }
            return null;
        }

        public bool IsUpdateExecuting(string appId)
        {
            return _updater.IsUpdateExecuting(appId);
        }

        public void ClearUpdateStorage(string appId, Version untilVersion)
        {
            try
            {
                var updatesFolder = Path.Combine(_updateRootDownloadFolder, appId);
                if (!Directory.Exists(updatesFolder))
                {
                    return;
                }

                List<string> subfolders = Directory.GetDirectories(updatesFolder, "Ver_*.*.*.*").ToList();
                var directories = new List<string>(subfolders.Count);

                if (untilVersion == null)
                {
                    directories.AddRange(subfolders);
                }
                else
                {
                    foreach (var folder in subfolders)
                    {
                        // Substring(4) drops the "Ver_" prefix. A name that does not parse throws
                        // here, before any deletion, so nothing is removed in that case.
                        var version = new Version(Path.GetFileName(folder).Substring(4));
                        if (untilVersion.CompareTo(version) > 0)
                        {
                            directories.Add(folder);
                        }
                    }
                }
                // Deletion starts only after the whole list is built; an error partway through
                // leaves the remaining folders in place and is swallowed.
                directories.ForEach(p => Directory.Delete(p, true));
            }
            catch { }
        }

        private bool IsAllowableVersion(Client.AppUpdateInfo info, Version appVersion)
        {
            return (appVersion != null && info != null && appVersion < info.AppVersion &&
                (info.InstallationType == 0 || info.InstallationType == 3 ||
                (info.AppVersion.Major == appVersion.Major && info.AppVersion.Minor == appVersion.Minor)));
        }

        #region File
        /// <summary>
        /// Начать получение файлов для обновления
        /// </summary>
        /// <param name="info">Инфо о клиенте</param>
        /// <param name="infoOnly">Только получить информацию об обновлении</param>
        /// <param name="onDate">время для даты регистрирующей выборку файлов</param>
        /// <param name="filesGroupId">Id группы файлов</param>
        /// <param name="userData">Дополнительная учетная информация</param>
        public bool GetFileGroupAsync(Contracts.ClientUpdateInfo info, bool infoOnly, DateTime onDate, string filesGroupId, string userData = "")
        {
            // The date is sent as UTC; a value with Kind Unspecified is treated as local time by
            // ToUniversalTime.
            DateTime dateUTC = onDate.ToUniversalTime();
            var result = true;
            if (_updater.GetFilesGroupAsync(info, infoOnly, dateUTC, filesGroupId, userData) != Client.UpdateReceivingResultEnum.Ok)
            {
                result = false;
                _logSave.Invoke("GetFileGroupAsync error:" + _updater.LastErrorMessage);
            }
            _error = _updater.LastErrorMessage;
            return result;
        }

        /// <summary>
        /// Синхронное получение файла
        /// </summary>
        /// <param name="info">Инфо о клиенте</param>
        /// <param name="infoOnly">Только получить информацию об обновлении</param>
        /// <param name="onDate">время для даты регистрирующей выборку файлов</param>
        /// <param name="filesGroupId">Id группы файлов</param>
        public Client.FileResult GetFileGroup(Contracts.ClientUpdateInfo info, bool infoOnly, DateTime onDate, string filesGroupId)
        {
            DateTime dateUTC = onDate.ToUniversalTime();
            // The extra out date from the provider is not used here.
            var fResult = _updater.GetFilesGroup(info, infoOnly, dateUTC, filesGroupId, out DateTime nc);
            var res = this.GetFileResult(fResult);
            if (res.Error != Client.UpdateReceivingResultEnum.Ok)
            {
                _logSave.Invoke("GetFileGroup error:" + res.ErrorMessage);
            }
            return res;
        }


        /// <summary>
        /// Выполняет инсталляцию определенного файла
        /// </summary>
        public bool InstallFile(string appId, string fileId, out string error)
        {
            // Installs only when no file operation is running for this app and file id; otherwise
            // returns false with the localized busy message.
            var result = false;
            if (!_updater.IsFileExecuting(appId, fileId))
            {
                Client.FileUpdateInfo info = GetSavedFileInfo(appId, fileId);
                result = _installer.InstallFile(info);
                error = _installer.ErrorMessage;
            }
            else
            {
                error = _localizer.GetMsg("NowSearching") + " \r\n " + _localizer.GetMsg("AfterSearching");
            }
            return result;
        }

        /// <summary>
        /// Проверка наличия файла в инсталляционном кеше
        /// </summary>
        public Client.FileUpdateInfo GetSavedFileInfo(string appId, string fileId)
        {
            Client.FileUpdateInfo result = _updater.GetSavedFileInfo(appId, fileId, false);
            // Logging depends on the provider's LastErrorMessage being non-empty, not on whether
            // the result is null.
            if (!string.IsNullOrWhiteSpace(_updater.LastErrorMessage))
            {
                _logSave.Invoke("GetSavedFileInfo error:" + _updater.LastErrorMessage);
            }
            return result;
        }


        /// <summary>
        /// Проверка на исполняемость операции
        /// </summary> 
        public bool IsFilesExecuting(string appId, string fileId)
        {
            return _updater.IsFileExecuting(appId, fileId);
        }

        #endregion File

        #region TariffModule
        /// <summary>
        /// Асинхронное получение данных о версии тарифного модуля
        /// </summary>
        public bool GetTariffModuleInfoAsync(Contracts.ClientUpdateInfo info)
        {
            var result = true;

            // Unlike GetUpdateAsync, no extra user data is sent.
            var res = _updater.GetTariffModuleVersionInfoAsync(info, _localizer.CultureName, "");
            if (res != Client.UpdateReceivingResultEnum.Ok)
            {
                result = false;
                _logSave.Invoke("GetTariffModuleInfoAsync error:" + _updater.LastErrorMessage);
            }
            _error = _updater.LastErrorMessage;
            return result;
        }
        /// <summary>
        /// Синхронное получение данных о версии тарифного модуля
        /// </summary> 
        public Client.TariffModuleInfoResult GetTariffModuleInfo(Contracts.ClientUpdateInfo info)
        {
            var res = _updater.GetTariffModuleVersionInfo(info, _localizer.CultureName);

            // Converted by the same helper the async handler uses, so the sync and async results
            // have the same shape.
            Client.TariffModuleInfoResult result = GetTariffModuleInfoResult(res);
            if (result.Error != Client.UpdateReceivingResultEnum.Ok)
            {
                _logSave.Invoke("GetTariffModuleInfo error:" + result.ErrorMessage);
            }
            return result;
        }
        #endregion TariffModule

        /// <summary> 
        /// Выполняет отмену и освобождение всех ресурсов, используемых объектом.
        /// </summary> 
        public void Dispose()
        {
            if (!_disposed)
            {
                // The flag is set before cancelling, so any completion raised during CancelAsync
                // or Exit is dropped by the handlers.
                _disposed = true;
                // Only these two event lists are cleared here.
                GetUpdateComplete = null;
                GetFileGroupComplete = null;
                // Pending async work is cancelled before the provider is told to exit.
                _updater.CancelAsync();  //Прекращает выполнение асинхронной операции
                _updater.Exit();
            }
        }


        /// <summary>
        /// Получить версию последнего сохраненного обновления на клиенте
        /// </summary>
        private Version GetVersionLastSavedUpdate(string appId)
        {
            // The version comes from the AppUpdateInfo.dat in the highest Ver_ folder, not from
            // the folder name; a missing folder or an unreadable file gives null.
            var updatesFolder = Path.Combine(_updateRootDownloadFolder, appId);

            if (!Directory.Exists(updatesFolder))
            {
                return null;
            }
            var updateFolders = Directory.GetDirectories(updatesFolder, "Ver_*.*.*.*").ToList();
            if (updateFolders.Count == 0)
            {
                return null;
            }
            // Ascending sort, so the last element is the highest version.
            updateFolders.Sort(CompareVersionFolders);
            try
            {
                var info = Client.AppUpdateInfo.GetUpdateInfo(Path.Combine(updateFolders[updateFolders.Count - 1], UpdateInfoFileName));
                return info?.AppVersion;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Сравнивает каталоги обновлений по номеру версии в имени
        /// </summary>
        private static int CompareVersionFolders(string x, string y)
        {
            Version versionX, versionY;
            if (Version.TryParse(Path.GetFileName(x).Substring(4), out versionX) &&
                Version.TryParse(Path.GetFileName(y).Substring(4), out versionY))
            {
                return versionX.CompareTo(versionY);
            }
            return string.Compare(x, y);
        }

        private Client.FileResult GetFileResult(AppUpdateProviderService.FilesGroupReceivingResultEventArgs arg)
        {
            if (arg == null)
            {
                return null;
            }
            // Without a file, Modified falls back to DateTime.MinValue.
            var modif = arg.File?.Modified ?? default(DateTime);
            var isFileExist = arg.File != null && !arg.File.IsEmpty();
            // Success needs both an Ok result and a non-empty file; the non-short-circuit & gives
            // the same value as && here.
            var result = new Client.FileResult((arg.Result == Client.UpdateReceivingResultEnum.Ok) & isFileExist, modif, arg.SourceKey,
                arg.Result, arg.ErrorMessage, isFileExist, arg.FileId, arg.ClientInfo);
            return result;
        }

        private Client.TariffModuleInfoResult GetTariffModuleInfoResult(AppUpdateProviderService.GetTariffModuleVersionInfoResultEventArgs arg)
        {
            if (arg == null)
            {
                return null;
            }
            // On Ok with data, the UTC creation date is shown in local time. Otherwise the result
            // carries an empty description, Version 0.0 and a default date.
            var data = arg.TariffModuleInfo;
            if (arg.Result == Client.UpdateReceivingResultEnum.Ok && data != null)
            {
                return new Client.TariffModuleInfoResult(arg.SourceKey,
                      arg.Result, arg.ErrorMessage,
                      data.VersionDescription, data.Version,
                      data.VersionCreationDateUTC.ToLocalTime());
            }
            return new Client.TariffModuleInfoResult(arg.SourceKey,
                     arg.Result, arg.ErrorMessage,
                     string.Empty, new Version(), default(DateTime));
        }

        /// <summary>
        /// No-op logger used when the constructor receives null.
        /// </summary>
        private void LogSaveEmpty(string message) { }
    }
}
