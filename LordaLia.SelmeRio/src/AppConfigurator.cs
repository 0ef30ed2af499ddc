/*
 * Wraps the application's saved user settings (Settings.Default) and a few fixed values in typed
 * properties that the rest of the program reads and changes. The static constructor runs once
 * before first use. It migrates settings from an earlier install when flagged, and records the GPS
 * style and UI culture so RestartNeeded can later tell whether either has changed. If reading the
 * settings throws, it deletes the per-user config file and flags a restart instead. The instance
 * constructor takes an AppInfo, derives the data folder, and creates the per-user settings and
 * Temp folders through CreateCompanyFolderPath. Several getters compute a value once and cache it
 * in a field, and setters change Settings.Default only in memory until SaveAll writes it out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml.Linq;
using LordaLia.SelmeRio.Properties;
using LordaLia.SelmeRio.View;
using LordaLia.SelmeRio.View.Map;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// app configurato
    /// </summary>
    internal class AppConfigurator
    {
        /// <summary>
        /// Static bounds exposed through MinAllowableDate and MaxAllowableDate, identical for every
        /// instance.
        /// </summary>
        private static readonly DateTime _minAllowableDate = new DateTime(2017, 1, 5);

        private static readonly DateTime _maxAllowableDate = new DateTime(2099, 12, 31);
        /// <summary>
        /// Only the property is read-only: callers get the same list object and can still add or
        /// remove entries.
        /// </summary>
        public List<int> UnsRwAdmins { get; } = new List<int>(2) { 20, 21 };
        private readonly AppInfo _appInfo;
        /// <summary>
        /// Fixed color returned by JunctionStyleWholeNetColor; unlike most values here it is not
        /// kept in Settings, so the user cannot change it.
        /// </summary>
        private readonly Color _junctionStyleWholeNetColor = Color.FromArgb(191, 191, 200);
        private readonly string _pathUsersSettings;
        private readonly string _pathDbFiles;
        /// <summary>
        /// Value of Map_SettingsGpsStyle recorded at startup, which RestartNeeded compares against
        /// the live setting. The initializer value of true only survives if the static
        /// constructor's try block throws before the assignment.
        /// </summary>
        private static readonly bool _currentMapGpsStyle = true;
        /// <summary>
        /// Culture name recorded at startup for RestartNeeded. It is not readonly because the
        /// CurrentUICulture getter resets it to null when the stored name matches no enabled
        /// culture, which switches off the culture check in RestartNeeded.
        /// </summary>
        private static string _prevCurrentUICultureSetting = null;
        /// <summary>
        /// Becomes true only when the static constructor has managed to delete an unreadable user
        /// config file.
        /// </summary>
        private static readonly bool _restartNeeded = false;

        //определение этого поля должно находится до определения любого другого поля, см. http://msdn.microsoft.com/en-us/library/aa645758(v=vs.71).aspx
        //static здесь всё таки нужен, это вроде как предупрждает
        //выполнение static конструкторов вызванных из статических полей (в том числе) может привести к неожиданным результатам,
        //например если обращение к данному конструктору идет из конструкторов этого класса вызванного по другой ссылке,
        //поэтому значения полей будут браться не обязательно из конфигфайла
        static AppConfigurator()
        {
            // Any exception from reading Settings.Default, such as a damaged user config file,
            // goes to the catch below, and the recorded values keep their initializer values.
            try
            {
                // Upgrade copies values from the previous version's config. Clearing the flag and
                // saving at once stops the upgrade from running again on every start.
                if (Settings.Default.UpgradeRequired)
                {
                    Settings.Default.Upgrade();
                    Settings.Default.UpgradeRequired = false;
                    Settings.Default.Save(); //странно что требуется ручной вызов, я думал это все что потом происходит перед закрытием окна
                }
                // These values are recorded after the upgrade, so they hold the migrated values
                // rather than the defaults.
                _currentMapGpsStyle = Settings.Default.Map_SettingsGpsStyle;
                _prevCurrentUICultureSetting = Settings.Default.CurrentUICulture;
            }
            catch
            {
                // Opens the per-user config, roaming and local, only to get its file path.
                // Deleting that file lets the next start fall back to default values. If the
                // delete itself fails, the error is ignored and no restart is flagged.
                var cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                if (cfg.HasFile)
                {
                    try
                    {
                        File.Delete(cfg.FilePath);
                        _restartNeeded = true;
                    }
                    catch
                    {
                    }
                }
            }
        }

        public static bool RestartNeeded
        {
            get
            {
                // Example: the app starts with culture "ru" recorded, and the CurrentUICulture
                // setter later stores "en"; since "en" differs from "ru", this returns true. A
                // recorded value of null makes the culture part false whatever is stored.
                return (_restartNeeded ||
                        _currentMapGpsStyle != Settings.Default.Map_SettingsGpsStyle ||
                        (_prevCurrentUICultureSetting != null && _prevCurrentUICultureSetting != Settings.Default.CurrentUICulture));
            }
        }

        /// <summary>
        /// appInfo must not be null, because its PathName and ProductName are read at once.
        /// Building the instance creates folders on disk as a side effect.
        /// </summary>
        public AppConfigurator(AppInfo appInfo)
        {
            _appInfo = appInfo;

            // The data folder is only derived here, under the install path; nothing creates it.
            _pathDbFiles = Path.Combine(_appInfo.PathName, "Data");

            //UserLocal не роуминг (значения по идее 'урезанные')
            //Roaming столько же сколько рабочий стол + конфиги программ
            //так что тут у нас роуминг
            //кроме того почему-то домен тормозит unc пути
            _pathUsersSettings = CreateCompanyFolderPath(AllUsers, _appInfo.ProductName);
            // UserTempPath is fixed for the instance's lifetime. Directory.CreateDirectory also
            // creates any missing parent folders, which matters if CreateCompanyFolderPath
            // returned a path it could not create.
            UserTempPath = Path.Combine(_pathUsersSettings, "Temp");
            if (!Directory.Exists(UserTempPath))
            {
                Directory.CreateDirectory(UserTempPath);
            }
        }

        public bool AllUsers
        {
            get
            {
                // Always false, so each CreateCompanyFolderPath(AllUsers, …) call takes the
                // per-user ApplicationData branch. Only RootAppUpdateFolder passes true.
                return false;
            }
        }

        public DateTime MinAllowableDate
        {
            get { return _minAllowableDate; }
        }

        public DateTime MaxAllowableDate
        {
            get { return _maxAllowableDate; }
        }

        /// <summary>
        /// Динамична ли валюта клиента.
        /// </summary>
        public bool DynamicCurrencyList
        {
            // A constant: no setting or other state affects this value.
            get { return true; }
        }

        //не доступны пользователю
        [Browsable(false)]
        public bool DeveloperModeEnabled
        {
            // Held only in this instance's field, not in Settings, so it starts as false for each
            // new AppConfigurator. [Browsable(false)] hides it from a PropertyGrid.
            get { return _developerModeEnabled; }
            set { _developerModeEnabled = value; }
        }

        private bool _developerModeEnabled;

        [Browsable(false)]
        public bool TestModeEnabled
        {
            // Like DeveloperModeEnabled, this lives only in memory and is hidden from a
            // PropertyGrid.
            get { return _testModeEnabled; }
            set { _testModeEnabled = value; }
        }

        private bool _testModeEnabled;

        /// <summary>
        /// Lets the consignment input offer the .ctst test generation outside the tariff test mode.
        /// </summary>
        [Browsable(false)]
        public bool TariffTestCreateModeEnabled { get; set; }

        //доступны пользователю
        public bool ExitConfirmation
        {
            // This and the other setters below change Settings.Default only in memory; the value
            // reaches disk when SaveAll runs.
            get { return Settings.Default.General_ExitConfirmation; }
            set { Settings.Default.General_ExitConfirmation = value; }
        }

        public bool DocCalcNewWindow
        {
            get { return Settings.Default.General_DocCalcNewWindow; }
            set { Settings.Default.General_DocCalcNewWindow = value; }
        }

        public bool MapSettingsAutoSave
        {
            get { return Settings.Default.Map_SettingsAutoSave; }
            set { Settings.Default.Map_SettingsAutoSave = value; }
        }

        public CultureInfo CurrentUICulture
        {
            get
            {
                // A culture found once is cached for the instance's lifetime. A null result is not
                // cached, so the next read searches again.
                if (_currentUICulture != null)
                {
                    return _currentUICulture;
                }

                string curruentUICultureSetting = Settings.Default.CurrentUICulture;
                // Exact match on CultureInfo.Name. For example, a stored "en-US" finds nothing if
                // only "en" is enabled, and the getter then returns null.
                _currentUICulture = EnabledCultures.FirstOrDefault(p => (p.Name == curruentUICultureSetting));

                //если так и не нашли
                if (_currentUICulture == null)
                {
                    _prevCurrentUICultureSetting = null;
                }

                return _currentUICulture;
            }
            set
            {
                // Ignores null, the culture already current, and any culture that EnabledCultures
                // does not contain. Only the name is stored, and nothing here changes the running
                // thread's culture; RestartNeeded reports the change instead.
                if ((value != null) && (!value.Equals(_currentUICulture)) && (EnabledCultures.Contains(value)))
                {
                    Settings.Default.CurrentUICulture = value.Name;
                    _currentUICulture = value;
                }
            }
        }

        private CultureInfo _currentUICulture;

        public List<CultureInfo> EnabledCultures
        {
            get
            {
                if (_enabledCultures != null)
                {
                    return _enabledCultures;
                }
                // Built once per instance. The first entry is always the internal culture; the
                // rest come from satellite resource assemblies.
                _enabledCultures = new List<CultureInfo>(1) { new CultureInfo(_appInfo.InternalCulture) };
                // Searches every folder under the startup folder for this product's satellite
                // resource assembly.
                var resourcesAssemblies = Directory.GetFiles(Application.StartupPath, _appInfo.ProductName + ".resources.dll",
                    SearchOption.AllDirectories);
                foreach (var resourcesAssemblyPath in resourcesAssemblies)
                {
                    try
                    {
                        // The culture name is taken from the name of the folder that holds the
                        // assembly. Example: <startup>\de\<ProductName>.resources.dll gives
                        // CultureInfo("de"). A folder name that is not a valid culture throws and
                        // is skipped.
                        var parts = Path.GetDirectoryName(resourcesAssemblyPath).Split(Path.DirectorySeparatorChar);
                        _enabledCultures.Add(new CultureInfo(parts[parts.Length - 1]));
                    }
                    catch //ignore
                    {
                    }
                }

                return _enabledCultures;
            }
        }

        private List<CultureInfo> _enabledCultures;

        public int RecentlyRoutesMaxNumber
        {
            get
            {
                int value = Settings.Default.General_RecentlyRoutesMaxNumber;
                // A stored value of zero or less reads as 1, so callers always get a positive
                // limit.
                return value > 0 ? value : 1;
            }
            set
            {
                // Ignores unchanged and non-positive values. A new value is also pushed into the
                // open session's RecentlyRoutes list so it applies at once, which needs
                // AppView.SessionView to exist already.
                if (Settings.Default.General_RecentlyRoutesMaxNumber != value && value > 0)
                {
                    Settings.Default.General_RecentlyRoutesMaxNumber = value;
                    AppView.SessionView.RecentlyRoutes.MaxItems = value;
                }
            }
        }

        public Font MapSettingsFontDefMapObjectsText
        {
            get { return Settings.Default.Map_SettingsFontDefMapObjectsText; }
            set { Settings.Default.Map_SettingsFontDefMapObjectsText = value; }
        }

        public bool MapSettingsGpsStyle
        {
            get { return Settings.Default.Map_SettingsGpsStyle; }
            set { Settings.Default.Map_SettingsGpsStyle = value; }
        }

        public List<JunctionStyleColor> JunctionStyleColors
        {
            get
            {
                // Not kept in Settings. A missing or empty list is replaced with the built-in
                // defaults when read, so callers never see an empty list.
                if (_junctionStyleColors == null || _junctionStyleColors.Count == 0)
                {
                    _junctionStyleColors = GetDefStyleColors();
                }
                return _junctionStyleColors;
            }
            set
            {
                // Null or empty input is ignored, so the defaults or the last good list remain.
                if (value != null && value.Count > 0)
                {
                    _junctionStyleColors = value;
                }
            }
        }

        private List<JunctionStyleColor> _junctionStyleColors;

        public Color JunctionStyleWholeNetColor
        {
            get { return _junctionStyleWholeNetColor; }
        }

        public Color JunctionStyRoadSelectedColor
        {
            get
            {
                Color color = Settings.Default.Map_SettingsRoadColor;
                // Color.IsEmpty is true for an unset Color, such as a missing setting, and then
                // red is used.
                return color.IsEmpty ? Color.Red : color;
            }
            set { Settings.Default.Map_SettingsRoadColor = value; }
        }

        public string SavedConsPath
        {
            get { return Settings.Default.General_SavedConsPath; }
            set
            {
                // Writes only when the value differs, so setting the same path again changes
                // nothing.
                if (Settings.Default.General_SavedConsPath != value)
                {
                    Settings.Default.General_SavedConsPath = value;
                }
            }
        }

        //path for each user of computer separately or of domain users
        public string UsersSettingsPath => _pathUsersSettings;

        /// <summary>
        /// Assigned once in the constructor, and the folder is created there.
        /// </summary>
        public string UserTempPath { get; }

        public string ProfileUserPath
        {
            get
            {
                var value = Settings.Default.Profile_UserPath;
                // An empty setting falls back to the per-user settings folder built in the
                // constructor.
                value = string.IsNullOrEmpty(value) ? _pathUsersSettings : value;
                return value;
            }
        }

        public string ProfileAdminPath
        {
            get
            {
                var value = Settings.Default.Profile_AdminPath;
                // An empty setting falls back to the application's install folder rather than the
                // user folder.
                value = string.IsNullOrEmpty(value) ? _appInfo.PathName : value;
                return value;
            }
        }

        public string ProfileStartupName
        {
            get { return Settings.Default.Profile_StartupName; }
            set { Settings.Default.Profile_StartupName = value; }
        }

        public string UserMapLayoutsPath
        {
            get
            {
                // Same fallback as ProfileUserPath: an empty setting means the per-user settings
                // folder.
                var value = Settings.Default.Map_UserPath;
                value = string.IsNullOrEmpty(value) ? _pathUsersSettings : value;
                return value;
            }
        }

        public string ViewConfiguratorPath
        {
            get
            {
                // An empty setting means the per-user settings folder, as for the other user
                // paths.
                string v = Settings.Default.ViewConfigurator_UserPath;
                if (!string.IsNullOrEmpty(v))
                {
                    return v;
                }

                return _pathUsersSettings;
            }
        }

        /*только чтение*/
        public string PathDbFiles
        {
            // Fixed in the constructor as <install path>\Data and has no setter.
            get { return _pathDbFiles; }
        }

        public string Provider
        {
            get { return Settings.Default.Provider; }
        }

        public string ConnectionParameters
        {
            get { return Settings.Default.ConnectionParameters; }
        }

        public string LogObjectName
        {
            get { return Settings.Default.LogObjectName; }
        }

        public int LogObjectFlags
        {
            get { return Settings.Default.LogObjectFlags; }
            set { Settings.Default.LogObjectFlags = value; }
        }

        public string LogObjectParameters
        {
            get
            {
                string value = Settings.Default.LogObjectParameters;
                if (!string.IsNullOrEmpty(value))
                {
                    // A leading ';' means the file part is missing, so a default log file in the
                    // settings folder is put in front. Example: ";x" becomes
                    // "<settings>\<ProductName>.log;x". Null, empty and other values are returned
                    // unchanged.
                    if (value.StartsWith(";"))
                    {
                        value = Path.Combine(_pathUsersSettings, _appInfo.ProductName + ".log") + value;
                    }
                }

                return value;
            }
        }

        public bool TariffProviderLocalAutorun
        {
            get { return Settings.Default.TariffProviderLocalAutorun; }
            set { Settings.Default.TariffProviderLocalAutorun = value; }
        }

        public string TariffProviderHostFileName
        {
            get
            {
                return Settings.Default.TariffProviderHostFileName;
            }
        }

        public string TariffProviderUri
        {
            get { return Settings.Default.TariffProviderUri; }
        }

        public string RootAppUpdateFolder
        {
            get
            {
                // Computed on first read and then cached. Passing true takes the machine-wide
                // branch of CreateCompanyFolderPath, which can grant Everyone full control on the
                // folders it creates.
                if (_rootAppUpdateFolder == null)
                {
                    _rootAppUpdateFolder = CreateCompanyFolderPath(true, "Updates");
                }
                return _rootAppUpdateFolder;
            }
        }

        private string _rootAppUpdateFolder;

        public string RootFilesUpdateFolder
        {
            get
            {
                if (_rootFilesUpdateFolder == null)
                {
                    // Same "Updates" child folder, but AllUsers is false, so this one sits in the
                    // per-user ApplicationData tree.
                    _rootFilesUpdateFolder = CreateCompanyFolderPath(AllUsers, "Updates");
                }
                return _rootFilesUpdateFolder;
            }
        }

        private string _rootFilesUpdateFolder;

        public bool UpdateAppAllowed
        {
            get
            {
                // Decided once per instance. The default is true, and it stays true if the file is
                // missing or cannot be loaded or parsed.
                if (_updateAppAllowed == null)
                {
                    _updateAppAllowed = true;
                    string file = Path.Combine(_appInfo.PathName, "AppCommon.cnf");
                    if (File.Exists(file))
                    {
                        try
                        {
                            XDocument doc = XDocument.Load(file);
                            bool AppUpdateAllowed = true;
                            string AppUpdateAllowedDomainUserName = null;
                            // Only direct children of the root element are read, by unqualified
                            // name. If an element appears more than once, the last one wins.
                            foreach (XElement element in doc.Root.Elements())
                            {
                                if (element.Name == "AppUpdateAllowed")
                                {
                                    // bool.Parse accepts only "True" or "False", case-insensitive;
                                    // any other text throws and leaves the default of true.
                                    AppUpdateAllowed = bool.Parse(element.Value);
                                }
                                else if (element.Name == "AppUpdateAllowedDomainUserName")
                                {
                                    AppUpdateAllowedDomainUserName = element.Value;
                                }
                            }
                            _updateAppAllowed = AppUpdateAllowed || (AppUpdateAllowedDomainUserName == WindowsIdentity.GetCurrent().Name);
                        }
                        catch
                        {
                        }
                    }
                }
                return _updateAppAllowed.Value;
            }
        }

        private bool? _updateAppAllowed;

        public bool UpdateAutoCheck
        {
            get { return Settings.Default.Update_AutoCheck; }
            set { Settings.Default.Update_AutoCheck = value; }
        }

        public bool UpdateAutoDownload
        {
            get { return Settings.Default.Update_AutoDownload; }
            set { Settings.Default.Update_AutoDownload = value; }
        }

        public bool UpdateNotifyAfterDownloaded
        {
            get { return Settings.Default.Update_NotifyAfterDownloaded; }
            set { Settings.Default.Update_NotifyAfterDownloaded = value; }
        }

        public int UpdateAutoCheckOffset
        {
            get { return Settings.Default.Update_AutoCheckOffset; }
            set
            {
                // Accepts only 10 to 600 inclusive; other values are silently dropped, and the
                // getter returns whatever is stored.
                if (Settings.Default.Update_AutoCheckOffset != value && value >= 10 && value <= 600)
                {
                    Settings.Default.Update_AutoCheckOffset = value;
                }
            }
        }

        public bool UpdateNotifyAfterAppStart
        {
            get { return Settings.Default.Update_NotifyAfterAppStart; }
            set { Settings.Default.Update_NotifyAfterAppStart = value; }
        }

        public bool UpdateRatesAutoCheck
        {
            get
            {
                return Settings.Default.Update_RatesAutoCheck;
            }
            set
            {
                Settings.Default.Update_RatesAutoCheck = value;
            }
        }

        public bool UpdateRatesAutoDownload
        {
            get
            {
                return Settings.Default.Update_RatesAutoDownload;
            }
            set
            {
                Settings.Default.Update_RatesAutoDownload = value;
            }
        }

        public bool UpdateRatesRemind
        {
            get
            {
                return Settings.Default.Update_RatesRemind;
            }
            set
            {
                Settings.Default.Update_RatesRemind = value;
            }
        }

        public int UpdateRatesRemindAfter
        {
            get
            {
                return Settings.Default.Update_RatesRemindAfter;
            }
            set
            {
                // Accepts only 1 to 30 inclusive; out-of-range values are silently dropped.
                if (Settings.Default.Update_RatesRemindAfter != value && value >= 1 && value <= 30)
                {
                    Settings.Default.Update_RatesRemindAfter = value;
                }
            }
        }


        public string AppUpdateProviderUri
        {
            get { return Settings.Default.Update_AppUpdateProviderUri; }
        }

        public string AppUpdateProviderEndPointName
        {
            get { return Settings.Default.Update_AppUpdateProviderEndPointName; }
        }

        public string TicketServerUri
        {
            get { return Settings.Default.TicketServerUri; }
        }

        public bool TicketServerUseDefaultWebProxy
        {
            get { return Settings.Default.TicketServerUseDefaultWebProxy; }
        }

        public void SaveAll()
        {
            // Mono serializes no value for a setting still at its default or never read, and its provider
            // writes those empty; setting each value again has it written as it stands.
            if (Type.GetType("Mono.Runtime") != null)
                foreach (SettingsPropertyValue value in Settings.Default.PropertyValues)
                    value.PropertyValue = value.PropertyValue;
            // Writes all user-scoped values to the per-user config file, the same file the static
            // constructor reads and may delete on the next start.
            Settings.Default.Save();
        }

        public void ReloadAll()
        {
            // Rereads the saved values and discards unsaved changes. Fields cached by this class,
            // such as the current culture and junction colors, are not refreshed.
            Settings.Default.Reload();
        }

        public void ResetByDefault()
        {
            // Returns all settings to their defaults. Values cached by this class and the values
            // recorded at startup stay as they were.
            Settings.Default.Reset();
        }


        private List<JunctionStyleColor> GetDefStyleColors()
        {
            // Returns a new list on each call, so a caller that changes the result does not affect
            // later defaults. Entries are grouped by JunctionStyleEnum kind, each with a numeric
            // key and a color, and some with an extra trailing argument.
            return new List<JunctionStyleColor>()
            {
                // DISTANCE
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 1, ColorTranslator.FromHtml("#0080C0")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 8, ColorTranslator.FromHtml("#008080")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 9, ColorTranslator.FromHtml("#FF80FF")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 10, ColorTranslator.FromHtml("#FF8000")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 12, ColorTranslator.FromHtml("#008000")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 13, ColorTranslator.FromHtml("#808000")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 17, ColorTranslator.FromHtml("#FF8000")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 24, ColorTranslator.FromHtml("#008080")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 28, ColorTranslator.FromHtml("#800080")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 32, ColorTranslator.FromHtml("#008080")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 35, ColorTranslator.FromHtml("#804000")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 39, ColorTranslator.FromHtml("#8000FF")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 40, ColorTranslator.FromHtml("#008000")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 43, ColorTranslator.FromHtml("#008080")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 45, ColorTranslator.FromHtml("#0000A0")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 46, ColorTranslator.FromHtml("#808080")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 48, ColorTranslator.FromHtml("#0080C0")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 51, ColorTranslator.FromHtml("#800080")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 55, ColorTranslator.FromHtml("#FF8000")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 56, ColorTranslator.FromHtml("#0000A0")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 57, ColorTranslator.FromHtml("#8080FF")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 58, ColorTranslator.FromHtml("#0000A0")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 61, ColorTranslator.FromHtml("#FF80FF")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 63, ColorTranslator.FromHtml("#808040")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 68, ColorTranslator.FromHtml("#804000")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 70, ColorTranslator.FromHtml("#400080")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 73, ColorTranslator.FromHtml("#FF80FF")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 74, ColorTranslator.FromHtml("#8080FF")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 75, ColorTranslator.FromHtml("#008000")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 76, ColorTranslator.FromHtml("#8000FF")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 80, ColorTranslator.FromHtml("#008040")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 83, ColorTranslator.FromHtml("#800080")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 88, ColorTranslator.FromHtml("#008080")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 91, ColorTranslator.FromHtml("#8080FF")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 92, ColorTranslator.FromHtml("#008040")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 94, ColorTranslator.FromHtml("#FF8040")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 96, ColorTranslator.FromHtml("#800000")),
                new JunctionStyleColor(JunctionStyleEnum.ByRoad, 99, ColorTranslator.FromHtml("#408080")),
                //TRACTION
                new JunctionStyleColor(JunctionStyleEnum.ByTraction,0,ColorTranslator.FromHtml("#808080")),
                new JunctionStyleColor(JunctionStyleEnum.ByTraction,1,ColorTranslator.FromHtml("#00FF00")),
                new JunctionStyleColor(JunctionStyleEnum.ByTraction,2, ColorTranslator.FromHtml("#FF0000")),
                //TYPE
                new JunctionStyleColor(JunctionStyleEnum.ByType,0,ColorTranslator.FromHtml("#7F7F7F")),
                new JunctionStyleColor(JunctionStyleEnum.ByType,1, ColorTranslator.FromHtml("#00FF00")),
                new JunctionStyleColor(JunctionStyleEnum.ByType,2, ColorTranslator.FromHtml("#FF0000"),2),
                new JunctionStyleColor(JunctionStyleEnum.ByType,3,ColorTranslator.FromHtml("#FF00FF"),2),
                //WIDTH
                new JunctionStyleColor(JunctionStyleEnum.ByWidth,0,ColorTranslator.FromHtml("#808080")),
                new JunctionStyleColor(JunctionStyleEnum.ByWidth,1,ColorTranslator.FromHtml("#00FF00"),2),
                new JunctionStyleColor(JunctionStyleEnum.ByWidth,2,ColorTranslator.FromHtml("#FF0000"),2),
                new JunctionStyleColor(JunctionStyleEnum.ByWidth,3,ColorTranslator.FromHtml("#FF00FF"),2)
            };
        }

        private string CreateCompanyFolderPath(bool allUsers, string childFolder)
        {
            string path = null;
            // AllUsers picks the machine-wide CommonApplicationData folder; otherwise the roaming
            // per-user ApplicationData folder is used.
            var paramFolder = allUsers ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.ApplicationData;
            try
            {
                if (paramFolder == Environment.SpecialFolder.ApplicationData)
                {
                    // Per-user branch: <ApplicationData>\<CompanyName>\<childFolder>, created if
                    // missing, with no change to access rules.
                    path = Path.Combine(Environment.GetFolderPath(paramFolder, Environment.SpecialFolderOption.Create), _appInfo.CompanyName, childFolder);
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }
                else
                {
                    path = Path.Combine(Environment.GetFolderPath(paramFolder, Environment.SpecialFolderOption.Create), _appInfo.CompanyName);
                    // When the user is an admin, the company folder is processed even if it
                    // exists, so a missing Everyone rule is added on later runs. CreateDirectory
                    // does nothing to a folder that already exists.
                    if (!Directory.Exists(path) || App.UserIsAdmin)
                    {
                        Directory.CreateDirectory(path);
                        SetDirAccessToEveryoneAsNeeded(path);
                    }
                    // The child folder gets the Everyone rule only when this call creates it.
                    path = Path.Combine(path, childFolder);
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                        SetDirAccessToEveryoneAsNeeded(path);
                    }
                }
            }
            catch //мог вылететь UnauthorizedAccessException (как вариант из-за отсутствия доступа к сетевому домену)
            {
                // The fallback gives the same layout without the Create option and makes no
                // directories, so the returned path may not exist.
                path = Path.Combine(Environment.GetFolderPath(paramFolder), _appInfo.CompanyName, childFolder);
            }
            return path;
        }

        private void SetDirAccessToEveryoneAsNeeded(string dirPath)
        {
            // Reads the folder's ACL, including inherited rules, keyed by security identifier. Any
            // exception here goes to the caller's catch in CreateCompanyFolderPath.
            DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
            DirectorySecurity dirSec = dirInfo.GetAccessControl();
            var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            // Skips the write when an Allow rule with FullControl already exists for the Everyone
            // (World) SID, so repeated calls add nothing.
            if (!dirSec.GetAccessRules(true, true, typeof(SecurityIdentifier)).Cast<FileSystemAccessRule>().Any(
                rule => rule.IdentityReference.Value == everyone.Value && rule.AccessControlType == AccessControlType.Allow && rule.FileSystemRights.HasFlag(FileSystemRights.FullControl)))
            {
                // The new rule inherits to both files and subfolders, so content created later in
                // the folder gets the same access.
                dirSec.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                    PropagationFlags.None, AccessControlType.Allow));
                dirInfo.SetAccessControl(dirSec);
            }
        }
    }
}
