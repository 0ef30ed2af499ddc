/*
 * Starts and stops a Windows Forms application in two phases and resolves its license. The static
 * App holds shared singletons. StartApp creates configuration, the file logger, the culture, a
 * splash screen on its own UI thread and the service manager. StartAppContinue then builds
 * modules, databases, profiles, the license provider, data services and view models, and starts
 * services in the background; Exit cancels that work, stops services and closes the databases.
 * AppLicenseProvider prefers a license key bound to the hardware ID and falls back to a store
 * certificate whose product-key extension matches; AppLicense gives both sources one shape, and
 * App passes license changes on to services and modules.
 */
using ClientLKProvider;
using Owl.Windows.Forms;
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BribeRel;
using LordaLia.SelmeRio.Data;
using LordaLia.SelmeRio.Data.DataRepository;
using LordaLia.SelmeRio.ExternalApps;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.OwlWindowsForms;
using LordaLia.SelmeRio.Services;
using LordaLia.SelmeRio.View;
using LordaLia.SelmeRio.View.Map;
using LordaLia.SelmeRio.View.ViewModel;

namespace LordaLia.SelmeRio {
    //---------------------------------------------------------------- class App
    static class App {
        /// <summary>
        /// Prefix for log names built in this class, joined to the method name with an underscore.
        /// </summary>
        private static readonly string _className = "App";
        private static string _logPathFile = string.Empty;

        /// <summary>
        /// Created once with the class and exposed read-only, so every caller shares the same
        /// startup arguments instance.
        /// </summary>
        private static readonly StartupArgs _startupArgs = new StartupArgs();
        public static StartupArgs StartupArgs { get { return _startupArgs; } }

        public static AppInfo AppInfo {get;private set;  }
        public static AppConfigurator AppCnf { get; private set; }
        private static IBribeRel _log;
        public static IBribeRel Log { get { return _log; } }

        public static Profiles Profiles { get; private set; }
        public static AppLicenseProvider AppLicenseProv { get; private set; }

        private static ServiceManager _mngSrv;
        public static ServiceManager MngSrv { get { return _mngSrv; } }
        private static ModulesManager _mngModules;
        public static ModulesManager MngModules { get { return _mngModules; } }
        private static DbManager _dbManager;
        private static MapView _viewMap;
        public static MapView ViewMap { get { return _viewMap; } }
        private static AppDService _dsApp;
        private static DocArchiveViewModel _vmDocArchive;
        public static DocArchiveViewModel VmDocArchive { get { return _vmDocArchive; } }
        private static CurrencyRateViewModel _vmCurrencyRate;
        public static CurrencyRateViewModel VmCurrencyRate { get { return _vmCurrencyRate; } }
        private static CalcViewModel _vmCalc;
        public static CalcViewModel VmCalc { get { return _vmCalc; } }
        public static AppDService DsApp { get { return _dsApp; } }

        /// <summary>
        /// Фактическая дата для работы (вычислении) в приложении
        /// </summary> 
        public static DateTime ActualWorkingDate { get; set; } = DateTime.Today;

        /// <summary>
        /// Reads the calling thread's UI culture, which StartApp sets from AppCnf.CurrentUICulture;
        /// on threads started earlier, or on the splash thread, it may differ.
        /// </summary>
        public static System.Globalization.CultureInfo CurrentUICulture { get { return System.Threading.Thread.CurrentThread.CurrentUICulture; } }

        /// <summary>
        /// Shared by the background update check started in StartAppContinue and by Exit, which
        /// cancels it.
        /// </summary>
        private static readonly CancellationTokenSource _cancelTokenSource = new CancellationTokenSource();
        public static CancellationTokenSource CancelTokenSource { get { return _cancelTokenSource; } }

        /// <summary>
        /// When left null, InvokeOnUIAsync runs actions directly on the caller's thread instead of
        /// posting them.
        /// </summary>
        public static SynchronizationContext SynchUIContext { get; set; }

        ///<summary> Состояния режима тестирования </summary>
        public enum TestModeStateEnum {
            None = 0,
            CtstGeneration = 1,
        }

        private static TestModeStateEnum _testModeState = TestModeStateEnum.None;
        ///<summary> Состояние режима тестирования </summary>
        public static TestModeStateEnum TestModeState {
            get { return _testModeState; }
            set {
                // Writes are silently ignored unless developer or test mode is enabled in the
                // configuration, so the state stays None in normal runs.
                if (AppCnf.DeveloperModeEnabled || AppCnf.TestModeEnabled) _testModeState = value;
            }
        }

        /// <summary> Признак - пользователь является Администратором </summary> 
        public static bool UserIsAdmin { get { return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator); } }

        private static string _userHardwareId = null;
        /// <summary> Hardware ID пользователя </summary> 
        public static string UserHardwareId {
            get {
                // Computed once on first read and cached; the board serial is used when available,
                // otherwise the machine ID, followed by processor ID and disk serial. GetSid
                // returns this value, so license keys are tied to this machine.
                if (_userHardwareId == null) _userHardwareId = "DeviceId" + (HardwareInfo.GetBoarSN() ?? HardwareInfo.GetMachineID()) + HardwareInfo.GetProcessorId(true) + HardwareInfo.GetHDDSerialNo(true);
                return _userHardwareId;
            }
        }

        private static Action _splashCloseAction = null;

        public static Action SplashCloseAction {
            get { return _splashCloseAction; }
            set {
                // Re-assigning the same delegate does nothing, which prevents closing the splash
                // twice.
                if (_splashCloseAction == value) return;
                // Any previous action runs before it is replaced, so assigning a new action or
                // null first closes the current splash.
                _splashCloseAction?.Invoke();
                _splashCloseAction = value;
                // Clearing the action is the signal to show the main form; this also happens on
                // the error path in StartApp.
                if (_splashCloseAction == null) AppView.AppMainFormShow();
            }
        }

        //---------------------------------------------------------------- StartApp
        /// <summary> Запуск приложения (часть 1) (!!! Порядок команд менять нельзя !!!) </summary> 
        public static bool StartApp() {
            // A second call returns true without rebuilding anything, because AppInfo is only set
            // once here.
            if (AppInfo != null) return true;
            // Общая инфорамация и конфигурация приложения
            AppInfo = new AppInfo("AppUpdateInfo.dat");
            AppCnf = new AppConfigurator(AppInfo);

            // Запускается логгер, сразу записывается сообщение о начале работы приложения
            _logPathFile = Path.Combine(AppCnf.UsersSettingsPath, AppInfo.ProductName + ".log");

            // The logger must exist before any LogSave call, including those from ServiceManager
            // and everything in StartAppContinue; it is created outside the try, so a failure here
            // propagates to the caller.
            _log = new FileLogger(_logPathFile, (uint)AppCnf.LogObjectFlags);
            LogSave(AppLoggingEnum.ApplicationInfo, "Application", $"{AppInfo} - started");
            try {
                System.Globalization.CultureInfo culture = AppCnf.CurrentUICulture;
                // No stored culture means first launch: the language form runs a modal message
                // loop on this thread, then the culture is read again from the configuration it
                // updated.
                if (culture == null) {
                    //-------- Окно выбора языка
                    Application.Run(new fAppLanguage());
                    culture = AppCnf.CurrentUICulture;
                }
                //-------- Заставка
                Form f = null;
                // The splash gets its own thread with its own message loop so it stays responsive
                // while this thread keeps loading; culture is set on that thread first so the
                // splash is localized.
                Task.Run(() => {
                    Thread.CurrentThread.CurrentUICulture = culture;
                    Thread.CurrentThread.CurrentCulture = culture;
                    fAppSplash formSplash = new fAppSplash();
                    // Storing the splash close method lets later code close it by setting
                    // SplashCloseAction to another value or null.
                    SplashCloseAction = formSplash.SplashClose;
                    f = formSplash;
                    Application.Run(formSplash);
                });
                // Ожидаем запуск формы заставки!
                while (f == null || (!f.Created || !f.Visible)) Thread.Sleep(50);
                // Default cultures apply to threads created after this point, including task
                // threads used later; the current thread is set explicitly as well.
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
                System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
                Thread.CurrentThread.CurrentCulture = culture;
                InputLanguage.CurrentInputLanguage = InputLanguage.FromCulture(culture);

                // The service manager is created in phase one because StartAppContinue uses it for
                // the calculator view model and the license handler calls SetLicense on it.
                _mngSrv = new ServiceManager(AppCnf, LogSave);

                return true;
            }
            catch {
                // Clearing the action closes the splash and asks for the main form before the
                // installer error message is shown.
                SplashCloseAction = null;
                MessageBox.Show(CodeMsg.Cl_Program_RunInstaller, CodeMsg.Cl_Program_InstallErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        //---------------------------------------------------------------- StartAppContinue
        /// <summary> Запуск приложения (часть 2 - окончательная) (!!! Порядок команд менять нельзя !!!) </summary> 
        public static void StartAppContinue() {
            const string methodName = nameof(StartAppContinue);

            try {
                // Must come before the license provider, because AppLicense_LicenseChanged calls
                // SetModulesLicense on it and MapView and DocArchiveViewModel need the modules.
                _mngModules = new ModulesManager(AppView.ViewConfigurator, LogSave);

                _dbManager = new DbManager(AppCnf.CurrentUICulture.TwoLetterISOLanguageName, AppCnf, LogSave);
                // Databases are opened before any repository asks GetDb for a data context.
                _dbManager.Open();

                Profiles = new Profiles(AppCnf, LogSave);

                AppLicenseProv = new AppLicenseProvider(AppInfo.ProductKey, AppCnf.AllUsers);
                AppLicenseProv.LicenseChanged += AppLicense_LicenseChanged;
                // The provider's constructor stores the initial license without raising
                // LicenseChanged, so the handler is called once by hand to push that license to
                // modules and services.
                AppLicense_LicenseChanged(null, EventArgs.Empty);

                // This repository is shared: MapView takes its stations and the currency view
                // model its countries and currencies, all after Load has run on the data service.
                AppDataRepository dbAppData = new AppDataRepository(_dbManager.GetDb(DataContextTypeEnum.AppData), AppCnf, LogSave);
                _dsApp = new AppDService(dbAppData, AppCnf, LogSave);
                _dsApp.Load();

                _viewMap = new MapView(new LogisticRepository(_dbManager.GetDb(DataContextTypeEnum.MapObj), LogSave), _mngModules, dbAppData.Stations, AppCnf, LogSave);

                _vmDocArchive = new DocArchiveViewModel(new DocArchiveRepository(_dbManager.GetDb(DataContextTypeEnum.UserData), LogSave), _dsApp, AppCnf, LogSave);
                _vmDocArchive.Init((ModuleArchive)_mngModules.GetModule(ModulesTypeEnum.Archive));

                _vmCurrencyRate = new CurrencyRateViewModel(new CurrencyRateRepository(_dbManager.GetDb(DataContextTypeEnum.UserData), dbAppData.Countries, dbAppData.Currencies, LogSave));

                _vmCalc = new CalcViewModel(_mngSrv.SrvCalc);

                // Runs off the UI thread; exceptions here are not caught by the surrounding try,
                // which only covers the synchronous construction above.
                Task.Run(() => {
                    _mngSrv.Start(AppLicenseProv.AppLic);

                    // Запуск "Системы информирования партнеров о тарифах перевозки грузов в своем регионе (TariffProvider)
                    ExternalAppInfo extApp = ExternalAppsManager.GetInfo("TariffProvider");
                    // TariffProvider is launched minimized only if it is not already running and
                    // local autorun is enabled in the configuration.
                    if (!extApp.Running && AppCnf.TariffProviderLocalAutorun) ExternalAppsManager.RunApp(extApp, ProcessWindowStyle.Minimized);

                    // Запуск проверки обновления
                    if (_mngModules.IsLicensed(ModulesTypeEnum.Update)) _mngSrv.StartCheckUpdate(_cancelTokenSource.Token, TaskScheduler.Default);
                });
            }
            catch (Exception ex) {
                LogSave(AppLoggingEnum.ApplicationFatal, _className + "_" + methodName, "Error: " + ex.Message);
                // Any failure while building the objects above is logged as fatal and ends the
                // application with the start-error reason.
                ExitManager.Exit(ExitManager.ExitReasonEnum.ErrorAppStart);
            }
        }

        public static void Exit() {
            try {
                // Запуск отменяется: проверка обновле6ния
                try {
                    // Cancellation comes first so the update check stops before services shut
                    // down; Cancel can throw AggregateException from registered callbacks, and
                    // Handle rethrows anything that is not an OperationCanceledException into the
                    // outer catch.
                    _cancelTokenSource?.Cancel();
                }
                catch (AggregateException ex) {
                    ex.Handle(e => e is OperationCanceledException);
                }

                // Errors from here or from ending TariffProvider are swallowed, and the finally
                // block still runs.
                _mngSrv.Exit();

                // Завершение  "Системы информирования партнеров о тарифах перевозки грузов в своем регионе (TariffProvider)
                ExternalAppsManager.EndApp(ExternalAppsManager.GetInfo("TariffProvider"), false);
            }
            catch (Exception) {
            }
            finally {
                // Ожидаение завершения запущенных дочерних тасков
                Task.WaitAll();
                // Databases are closed last, after services that might use them have been told to
                // exit.
                _dbManager.Close();
            }
        }

        /// <summary>
        /// Throws if called before StartAppContinue has created the database manager.
        /// </summary>
        public static Version GetDataVersion(DataContextTypeEnum dataType) { return _dbManager.GetDb(dataType).DataVersion; }

        /// <summary>
        /// Returns false before StartAppContinue creates the data service and until its state
        /// reaches Loaded.
        /// </summary>
        public static bool IsAppDataLoaded() { return _dsApp != null && _dsApp.State == AppDataStateEnum.Loaded; }

        public static void LogSave(AppLoggingEnum flags, string logName, string message) {
            // Each line is written as the log name, a tab, then the message; calling this before
            // StartApp has created the logger throws a NullReferenceException.
            _log.Save(24u, logName + " \t" + message);
        }

        //---------------------------------------------------------------- FileLogShow
        public static void FileLogShow() {
            // Does nothing until StartApp has set the log path.
            if (string.IsNullOrWhiteSpace(_logPathFile)) return;
            try {
                // Opens the log file with its associated program through the shell; any failure is
                // ignored.
                Process.Start(_logPathFile);
            }
            catch { }
        }
        public static Task InvokeOnUIAsync(Action action) {
            // Если не задан синхронизатор (например, в тестах) - выполнить напрямую
            if (SynchUIContext == null) {
                // Without a context, exceptions from the action propagate synchronously to the
                // caller rather than through the returned task.
                action();
                return Task.CompletedTask;
            }

            var tcs = new TaskCompletionSource<bool>();
            // Post queues the action on the UI thread and returns immediately; the task completes
            // only after the action has run there, and an exception is carried by the task, so
            // awaiting it rethrows on the awaiting side.
            SynchUIContext.Post(_ =>
            {
                try {
                    action();
                    tcs.SetResult(true);
                }
                catch (Exception ex) {
                    tcs.SetException(ex);
                }
            }, null);
            return tcs.Task;
        }

        private static void AppLicense_LicenseChanged(object sender, EventArgs e) {
            // A missing license clears module licensing; a present license leaves modules
            // unchanged here, while services always receive the current value, null included.
            if (AppLicenseProv.AppLic == null) _mngModules?.SetModulesLicense(null);
            _mngSrv.SetLicense(AppLicenseProv.AppLic);
        }
    }

    internal class AppLicenseProvider {
        /// <summary>
        /// Store name used when searching certificates; the importer command line passes the same
        /// name as a literal.
        /// </summary>
        private const string ClientCertificateStoreName = "My";
        /// <summary>
        /// Certificates are searched by this extension, whose data must contain the product key.
        /// </summary>
        private const string OidProductKey = "2.7.186.13";
        /// <summary>
        /// External program run by InstallLicenseCertificate; it is launched by file name through
        /// the shell.
        /// </summary>
        private const string CertificateImporterName = "CerImporter.exe";

        /// <summary>
        /// Set directly by the constructor, without raising LicenseChanged; later changes go
        /// through the AppLic setter, which does raise it.
        /// </summary>
        private AppLicense _appLic;

        public event EventHandler LicenseChanged;
        protected void OnLicenseChanged() {
            LicenseChanged?.Invoke(this, EventArgs.Empty);
        }

        private readonly string _productKey = string.Empty;
        private readonly bool _allUsers = true;
        private readonly string _className = "AppLicenseProvider";

        /// <summary>
        /// Leaves the product key empty and loads no license.
        /// </summary>
        protected AppLicenseProvider() : base() { 
        }

        public AppLicenseProvider(string productKey, bool allUsers) : base() { 
            _productKey = productKey;
            _allUsers = allUsers;

            // Looks up the license at construction, which logs through App.Log, so App's logger
            // must already exist.
            _appLic = GetLicense();
        }

        /// <summary>
        /// The private setter raises LicenseChanged, which App handles by forwarding the license to
        /// services and modules.
        /// </summary>
        public SelmeRio.AppLicense AppLic { get { return _appLic; } private set { _appLic = value; OnLicenseChanged(); } }

        public int LicenseInstall(string pathName, string pwd) {
            int ret;
            // The extension is compared in lower case, so ".KEY" also takes the license key path;
            // every other extension is treated as a certificate.
            if (Path.GetExtension(pathName).ToLower() == ".key") {
                ret = InstallLicenseKey(pathName, pwd);
            }
            else {
                ret = InstallLicenseCertificate(pathName, pwd);
                if (ret == (int)LicenseKeyAnswersEnum.SucceededExecution) {
                    ILKProvider lkProvider = LKProvider.GetProvider(_productKey);
                    lkProvider.AllUsers = _allUsers;
                    // After a successful certificate install any stored license key is removed, so
                    // GetLicense no longer finds a key and falls back to the certificate.
                    lkProvider.LicenseKeyRemove();
                    string msg = $"{_className}_{nameof(LicenseInstall)} \tThe license key removed.";
                    App.Log.Save(uint.MaxValue, msg);
                }
            }

            // Получаем установленную информацию о лицензии
            if (ret == (int)LicenseKeyAnswersEnum.SucceededExecution) {
                // Only success reloads the license and raises LicenseChanged; on failure the
                // current license stays as it is.
                AppLic = GetLicense();
            }

            return ret;
        }

        //---------------------------------------------------------------- GetLicense
        /// <summary> 
        /// Получение установленной лицензии
        /// </summary>
        /// <returns>Результат</returns>
        private AppLicense GetLicense() {
            // A fresh provider is obtained for each call and scoped by the all-users flag.
            ILKProvider lkProvider = LKProvider.GetProvider(_productKey);
            lkProvider.AllUsers = _allUsers;
            string sid = GetSid();
            (int rc, string msg, LicenseKey key) = lkProvider.GetLicenseKey(sid);

            if (rc == (int)LicenseKeyAnswersEnum.SucceededExecution) {
                // Seconds since midnight go into the log line, e.g. 13:00:05 gives 46805.
                int sec = Convert.ToInt32(DateTime.Now.TimeOfDay.TotalSeconds);
                msg = $"{_className}_{nameof(GetLicense)} \tThe license key ({sec}) is ok.";
                App.Log.Save(uint.MaxValue, msg);
                return new AppLicense(key);
            }
            else {
                msg = $"{_className}_{nameof(GetLicense)} \tError: {rc} \t{msg}";
                App.Log.Save(uint.MaxValue, msg);
                // When no valid key is found, the certificate store is searched; null means
                // neither source holds a license.
                X509Certificate2 cer = GetLicenseCertificate();
                if (cer != null) return new AppLicense(cer);
                else return null;
            }
        }

        //---------------------------------------------------------------- InstallLicenseKey
        /// <summary> 
        /// Установить лицензию
        /// </summary>
        private int InstallLicenseKey(string pathName, string pwd) {
            // Stays -1 only if no code is ever assigned.
            int rc = -1;
            try {
                string sid = GetSid();
                ILKProvider lkProvider = LKProvider.GetProvider(_productKey);
                lkProvider.AllUsers = _allUsers;
                (int code, string msg) = lkProvider.LicenseKeyInstall(pathName, pwd, sid);
                // Non-zero codes are logged, but the code is returned either way for the caller to
                // interpret.
                if (code != 0) {
                    msg = $"{_className}_{nameof(InstallLicenseKey)} \tError: {code} \t{msg}";
                    App.Log.Save(uint.MaxValue, msg);
                }
                rc = code;
            }
            catch (Exception ex) {
                // Any exception from the provider is reported as LicenseKeyFileNotFound, whatever
                // its actual cause.
                rc = (int)LicenseKeyAnswersEnum.LicenseKeyFileNotFound;
                string msg = $"{_className}_{nameof(InstallLicenseKey)} \tError: {rc} \t{ex.Message}";
                App.Log.Save(uint.MaxValue, msg);
            }

            return rc;
        }

        //---------------------------------------------------------------- InstallLicenseCertificate
        /// <summary> 
        /// Установить лицензию
        /// </summary>
        private int InstallLicenseCertificate(string pathName, string pwd) {
            // A blank path or null password returns -1 without starting the importer; an empty
            // password is allowed.
            if(string.IsNullOrWhiteSpace(pathName) || pwd == null) return -1;
            
            int rc;
            try {
                // CerImporter takes a Windows path; under Unix MONO_IOMAP=all opens the backslash form.
                if (Environment.OSVersion.Platform == PlatformID.Unix) pathName = pathName.Replace('/', '\\');
                // Создать процесс установки  лицензии
                string args = "-f=\"" + EscapeArgument(pathName) + "\" -w=\"" + EscapeArgument(pwd) + "\" -n=\"My\" -k=\"" + _productKey + "\" -a -c " + (_allUsers == true ? string.Empty : "-u");

                Process cerImporter = new Process();
                cerImporter.StartInfo.Arguments = args;
                cerImporter.StartInfo.FileName = CertificateImporterName;
                // Shell execution is needed for the runas verb, which requests elevation when
                // installing for all users.
                cerImporter.StartInfo.UseShellExecute = true;
                if (_allUsers == true) cerImporter.StartInfo.Verb = "runas";

                cerImporter.Start();
                // Blocks the calling thread until the importer exits.
                cerImporter.WaitForExit();
                rc = cerImporter.ExitCode;
                // A Unix exit status is one byte: CerImporter's -2 arrives as 254.
                if (Environment.OSVersion.Platform == PlatformID.Unix && rc > 127) rc -= 256;

                // Перед установкой ЛК удаляем ЛК, т.к. если в ЛС  2 ЛК, то приложение запускаает ЛК из ЛК
                if (rc == (int)LicenseKeyAnswersEnum.SucceededExecution) {
                    ILKProvider lkProvider = LKProvider.GetProvider(_productKey);
                    lkProvider.AllUsers = _allUsers;
                    lkProvider.LicenseKeyRemove();
                }
            }
            catch (System.ComponentModel.Win32Exception ex) {
                // The Win32 error 1223 maps to SucceededExecutionWithError; every other launch
                // failure maps to CertificateImporterRunFailure.
                rc = ex.NativeErrorCode == 1223 ? (int)LicenseKeyAnswersEnum.SucceededExecutionWithError
                                                : (int)LicenseKeyAnswersEnum.CertificateImporterRunFailure;
                string msg = $"{_className}_{nameof(InstallLicenseCertificate)} \tError: {rc} \t{ex.Message}";
                App.Log.Save(uint.MaxValue, msg);
            }
            catch (Exception ex) {
                // Any other exception is reported as LicenseKeyFileNotFound.
                rc = (int)LicenseKeyAnswersEnum.LicenseKeyFileNotFound;
                string msg = $"{_className}_{nameof(InstallLicenseCertificate)} \tError: {rc} \t{ex.Message}";
                App.Log.Save(uint.MaxValue, msg);
            }

            return rc;
        }

        private static string EscapeArgument(string value) {
            // Doubles backslashes that precede a quote and escapes the quote, e.g. a\"b becomes
            // a\\\"b, so the importer reads the quote as text.
            string escaped = Regex.Replace(value, @"(\\*)""", "$1$1\\\"");
            // Doubles trailing backslashes so the closing quote added by the caller is not
            // escaped, e.g. C:\dir\ becomes C:\dir\\.
            return Regex.Replace(escaped, @"(\\+)$", "$1$1");
        }

        //---------------------------------------------------------------- GetLicenseCertificate
        private X509Certificate2 GetLicenseCertificate() {
            X509Certificate2 cer = null;
            X509Store certStore = null;

            try {
                // All-users mode searches the local machine store, otherwise the current user's
                // store.
                StoreLocation storeLocation = _allUsers ? StoreLocation.LocalMachine : StoreLocation.CurrentUser;
                certStore = new X509Store(ClientCertificateStoreName, storeLocation);
                // OpenExistingOnly makes a missing store throw, which the catch turns into a null
                // result.
                certStore.Open(OpenFlags.OpenExistingOnly);

                if (certStore.Certificates.Count > 0) {
                    // validOnly is false, so expired or untrusted certificates are also returned.
                    X509Certificate2Collection certs = certStore.Certificates.Find(X509FindType.FindByExtension, OidProductKey, false);
                    foreach (X509Certificate2 cert in certs) {
                        X509Extension ext = cert.Extensions[OidProductKey];
                        // Three layouts are accepted: first byte 0xC with the length at byte 1 and
                        // text from byte 2; first byte 0x30 and third 0xC with the length at byte
                        // 3 and text from byte 4; otherwise all bytes are read as text.
                        if (ext.RawData.Length > 1 && ext.RawData[0] == 0xC) {
                            // Only the extracted text is upper-cased; _productKey is compared as
                            // given, so it matches only if it is already upper case. The first
                            // match ends the search.
                            if (Encoding.UTF8.GetString(ext.RawData, 2, ext.RawData[1]).ToUpperInvariant() == _productKey) {
                                cer = cert; break;
                            }
                        }
                        else if (ext.RawData.Length > 4 && ext.RawData[0] == 0x30 && ext.RawData[2] == 0xC) {
                            if (Encoding.UTF8.GetString(ext.RawData, 4, ext.RawData[3]).ToUpperInvariant() == _productKey) {
                                cer = cert; break;
                            }
                        }
                        else {
                            if (Encoding.UTF8.GetString(ext.RawData).ToUpperInvariant() == _productKey) {
                                cer = cert; break;
                            }
                        }
                    }
                }
            }
            catch (Exception) {
            }
            finally {
                // The store is closed whether or not the search succeeded or threw.
                if (certStore != null) certStore.Close();
            }

            return cer;
        }

        /// <summary>
        /// Получить идентификатор пользователя
        /// </summary>
        private string GetSid() {
            // The hardware ID serves as the user identifier, so installed keys are bound to the
            // machine.
            return App.UserHardwareId;
        }
    }

    //------------------------------------------------------------------------
    internal class AppLicense {
        public AppLicense(X509Certificate2 cer) {
            // Certificate licenses are reported with the ProductKey type; Subject uses the
            // formatted name, while the number below hashes the raw Subject string.
            LicenseType = (int)LicenseKeyTypeEnum.ProductKey;
            DateFrom = cer.NotBefore;
            DateLast = cer.NotAfter;
            Subject = cer.SubjectName.Format(false);
            Certificate = cer;
            using (MD5 md5 = MD5.Create()) { 
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(cer.Subject));
                StringBuilder sb = new StringBuilder(3 * hash.Length);
                int step = 0;
                // A dash is inserted before every fifth byte, so the 16-byte MD5 hash becomes four
                // groups of eight hex digits, e.g. 0A1B2C3D-4E5F6071-8293A4B5-C6D7E8F9, 35
                // characters in all.
                for (int i = 0; i < hash.Length; i++) {
                    step++;
                    if (step == 5) {
                        sb.Append("-");
                        step = 1;
                    }
                    sb.Append(hash[i].ToString("X2"));
                }
                LicenseNumber = sb.ToString();
            }
        }

        public AppLicense(LicenseKey key) {
            // Key licenses have no certificate, so Certificate is null; the key's DateTo becomes
            // DateLast.
            LicenseType = (int)LicenseKeyTypeEnum.LicenseKey;
            LicenseNumber = key.LicenseNumber;
            DateFrom = key.DateFrom;
            DateLast = key.DateTo;
            Subject = key.Subject;
            Certificate = null;
        }

        public int LicenseType { get; }
        public string LicenseNumber { get; }
        public DateTime DateFrom { get; }
        public DateTime DateLast { get; }
        public string Subject { get; }
        public X509Certificate2 Certificate { get; }
    }
}
