/*
 * Runs the main window, which hosts the docking area, the menus and the status strip and connects
 * them to the App and AppView services. The constructor keeps the form hidden, registers the dock
 * container and restores the saved layout. frm_Load then wires updater, calculation and module
 * events, shows licence notices, makes the form visible and opens any start-up document. While
 * running, another instance can pass a file path through WM_COPYDATA, and WndProc sends it to the
 * same viewers used at start-up. Menu clicks are dispatched by comparing the sender with the menu
 * fields, and updater events from other threads are marshalled back with Invoke.
 */
using Owl.OwlHelpers;
using Owl.Windows.Forms;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.Properties;
using LordaLia.SelmeRio.Services;
using LordaLia.SelmeRio.View;
using LordaLia.Update.Client;
using WeifenLuo.WinFormsUI.Docking;

namespace LordaLia.SelmeRio
{
    public partial class fMain : Form
    {
        /// <summary>
        /// Layout settings stored under the key "MainForm". The constructor either takes them from
        /// the configurator or creates and registers a new entry; frm_Closing saves them back.
        /// </summary>
        readonly FormConfig _cnfForm;
        /// <summary>
        /// Designer text of the rates-date label plus two spaces, captured once in frm_Load.
        /// Because the original text is kept, each call to SetViewRatesUpdateSaved rebuilds the
        /// label instead of appending another date to it.
        /// </summary>
        private string _mnCurrentDateText = string.Empty;
        #region Constructor

        public fMain()
        {
            // The form stays hidden until frm_Load has set up modules and notices and then sets
            // Visible to true.
            InitializeComponent();
            //Hide the Main form
            Visible = false;
            App.LogSave(AppLoggingEnum.Application, Name, "Initializing started.");
            //Providing access to the container everywhere
            AppView.SetFormContainer(DockContainer);
            stStatusMessage.Spring = true;
            mnMain.Location = new Point(3, 0);
            //General controls
            AppView.MainAddInMenu = new View.AddInMenuManager(mnAddInBegin, mnAddInEnd);
            // The "as" cast yields null both when no entry exists and when the entry is of another
            // type. In either case a new FormConfig is registered, and the designer layout is kept
            // because Restore is not called.
            _cnfForm = AppView.ViewConfigurator.GetConfigurator("MainForm") as FormConfig;
            if (_cnfForm == null)
            {
                _cnfForm = new FormConfig("MainForm");
                AppView.ViewConfigurator.AddConfigurator(_cnfForm);
            }
            else
            {
                _cnfForm.Restore(this, true, true);
            }

        }
        #endregion

        #region WndProc override

        private const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// Base handling runs first. Copied text is acted on only when no exit is in progress.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_COPYDATA && !ExitManager.ExitInProcess())
            {
                var startupArgs = new StartupArgs();
                // The text is split on "*" with empty parts dropped. Text that is empty or only
                // asterisks therefore gives zero arguments, and the window is just brought
                // forward.
                string[] args = ProcessUtils.ReceiveTextWndProc(m).Split(new[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
                if (args.Length == 0)
                {
                    ShowMe();
                }
                else if (startupArgs.SetArgs(args))
                {
                    // Only the "F" argument is used. The extension comparison is exact, so a path
                    // ending in ".RWC" matches neither branch, no viewer opens and ShowMe is not
                    // called.
                    StartupArg docArg = startupArgs.Find("F");
                    if (docArg.IsNotEmpty)
                    {
                        string extension = System.IO.Path.GetExtension((string)docArg.ParamValue);
                        if (extension == ".rwc")
                        {
                            AppView.ConsInputShow((string)docArg.ParamValue);
                            ShowMe();
                        }
                        else if (extension == ".rwd")
                        {
                            AppView.DocCalcFromFileShow((string)docArg.ParamValue);
                            ShowMe();
                        }
                    }
                }
            }
        }

        #endregion

        #region fMain

        /// <summary>
        /// Returning true marks the key as handled. Every shortcut is therefore swallowed until
        /// application data is loaded, and again while the application is exiting.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (!App.IsAppDataLoaded() || ExitManager.ExitInProcess())
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }


        /// <summary>
        /// A minimized window is only restored. Activate is called only when the window was not
        /// minimized.
        /// </summary>
        public void ShowMe()
        {
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            else
                Activate();
        }

        private void frm_Load(object sender, EventArgs e)
        {
            App.LogSave(AppLoggingEnum.Application, Name, "Loading started.");
            _mnCurrentDateText = mnRateCurrentDate.Text + "  ";
            // The log-protocol label is visible only in developer mode; clicking it opens the file
            // log.
            stStatusProtocol.Visible = App.AppCnf.DeveloperModeEnabled;
            stDateTimeSeparator.Visible = false;

            if (!App.AppInfo.VersionInfoAvailable)
                stStatusVersion.Text = $"{CodeMsg.fMain_Ver} {App.AppInfo.ProductPackageVersion}";
            else
                stStatusVersion.Text = $"{CodeMsg.fMain_Ver} {App.AppInfo.ProductPackageVersion} " + CodeMsg.fMain_Ver2 + " " + App.AppInfo.VersionDate.ToShortDateString();

            // The recent-routes menu is built from mnObjSetting as its item template, and its size
            // is limited by RecentlyRoutesMaxNumber.
            AppView.SessionView.RecentlyRoutes = new MenuResentlyWithLinks<Model.Serialization.RouteHeaderConsLight>(App.AppCnf.RecentlyRoutesMaxNumber) { MenuTemplate = mnObjSetting };
            // When updates are allowed, a previously saved update enables the install item and the
            // status-bar icon. Otherwise the update menus stay hidden. FileInfoReceived is
            // subscribed in both cases because the rates download also reports through it.
            if (App.AppCnf.UpdateAppAllowed)
            {
                SetViewAppUpdateDownloadedExist(App.MngSrv.AppUpdater.FindSavedAllowableUpdate());
                App.MngSrv.AppUpdater.UpdateInfoReceived += UpdateManager_UpdateInfoReceived;
            }
            else
            {
                SetViewAppUpdateDownloadedExist(null);
                mnAppUpdate.Visible = false;
                mnAppUpdateHot.Visible = false;
            }
            App.MngSrv.AppUpdater.FileInfoReceived += UpdateManager_FileInfoReceived;
            ResumeLoad();
            //Initialization of modules
            try
            {
                // Exceptions from module loading are swallowed so the form still opens. If
                // LoadModules throws, the licence-change handler is not subscribed.
                App.MngModules.LoadModules();
                App.MngModules.ModulesLicensedChanged += ModulesManager_ModeleLicensedChanged;
            }
            catch
            {
                // ignored
            }


            // The handler is run once for the current document before subscribing, because the
            // event reports only later changes.
            IDockContent activateDock = FormsViewManager.DockPanel.ActiveDocument;
            AppView_ActiveDocumentChanged(activateDock, EventArgs.Empty);
            AppView.ActiveDocumentChanged += AppView_ActiveDocumentChanged;
            SetViewIfDemoMessage();
            Visible = true;
            App.MngModules.ModuleMapShow();
            // A file given at start (-f name.rwc|.rwd) opens as one passed on by another instance.
            StartupArg startDoc = App.StartupArgs.Find("F");
            // A file given at start-up goes through the same extension check as one received in
            // WndProc. A missing "F" argument leaves the extension null, and nothing opens.
            string startExtension = startDoc.IsNotEmpty ? System.IO.Path.GetExtension((string)startDoc.ParamValue) : null;
            if (startExtension == ".rwc")
                AppView.ConsInputShow((string)startDoc.ParamValue);
            else if (startExtension == ".rwd")
                AppView.DocCalcFromFileShow((string)startDoc.ParamValue);
            App.LogSave(AppLoggingEnum.Application, Name, "Loaded");
            App.SplashCloseAction = null;
        }

        /// <summary>
        /// Layout is saved before the exit decision, so it is stored even if the exit is then
        /// cancelled. Only a user close can be cancelled, using the result of ExitManager.Exit.
        /// Other close reasons still call Exit, but the result is ignored.
        /// </summary>
        private void frm_Closing(object sender, FormClosingEventArgs e)
        {
            if (App.AppCnf.MapSettingsAutoSave)
            {
                if (AppView.ViewConfigurator.GetConfigurator("MainForm") is FormConfig conf)
                    conf.Save(this);
            }
            if (e.CloseReason == CloseReason.UserClosing)
                e.Cancel = !ExitManager.Exit(ExitManager.ExitReasonEnum.UserClosing);
            else
                ExitManager.Exit(ExitManager.ExitReasonEnum.Unknown);
            // Handlers are removed only when the close goes ahead, so a cancelled close leaves the
            // form responding to events.
            if (!e.Cancel)
            {
                AppView.ActiveDocumentChanged -= AppView_ActiveDocumentChanged;
                App.MngModules.ModulesLicensedChanged -= ModulesManager_ModeleLicensedChanged;
                App.MngSrv.AppUpdater.UpdateInfoReceived -= UpdateManager_UpdateInfoReceived;
                App.MngSrv.AppUpdater.FileInfoReceived -= UpdateManager_FileInfoReceived;
            }
        }

        private void frm_Closed(object sender, FormClosedEventArgs e)
        {
            App.SplashCloseAction = null;
        }

        //Resume the loading
        private void ResumeLoad()
        {
            // Enables the UI, subscribes to the calculation count and refreshes the rates date. It
            // then shows at most one licence toast, checked in this order: no licence gives the
            // demo-extend notice; an expired licence, or no module both loaded and licensed, gives
            // the demo notice; expiry within 7 days gives a warning.
            Enabled = true;
            SetUserInterfaceEnabled(true);
            App.MngSrv.SrvCalc.AsyncOperationCountChanged += TrCalc_AsyncOperationCountChanged;
            SetViewRatesUpdateSaved();
            var lic = App.AppLicenseProv.AppLic;
            if (lic == null)
            {
                App.SplashCloseAction = null;
                AppView.ToastNotificationShow(CodeMsg.fMain_DemoExtend, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (lic.DateLast < DateTime.Today || !App.MngModules.Modules.Any(p => p.Loaded && p.Licensed))
            {
                App.SplashCloseAction = null;
                AppView.ToastNotificationShow(CodeMsg.fMain_Demo, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The check uses whole days. With DateLast three days ahead, Days is 3 and the warning
            // shows; it also shows on the last day, where Days is 0. With DateLast seven days
            // ahead, Days is 7 and no warning appears.
            if ((lic.DateLast - DateTime.Today).Days < 7)
            {
                App.SplashCloseAction = null;
                AppView.ToastNotificationShow($"{string.Format(CodeMsg.fMain_LicenseExpire, lic.DateLast.ToShortDateString())}", CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Hides every add-in menu area, then shows the area named after the activated form. This
        /// happens only for the Map or Archive default view, any form whose name starts with
        /// fwDocCalc, or fConsTemplates. A sender that is not IDockContent, such as null, leaves
        /// all areas hidden.
        /// </summary>
        private void AppView_ActiveDocumentChanged(object sender, EventArgs e)
        {
            if (ExitManager.ExitInProcess())
                return;
            AppView.MainAddInMenu.SetVisibleAll(false);
            if (!(sender is IDockContent content))
                return;
            // Module documents also mark their module and view as selected in the modules manager.
            if (content.DockHandler.Form is IModuleViewDocument document)
                App.MngModules.SetSelected(document.ModuleType, document.ViewName);
            var name = content.DockHandler.Form.Name;
            if (name == App.MngModules.GetModule(ModulesTypeEnum.Map).DefViewName
                || name == App.MngModules.GetModule(ModulesTypeEnum.Archive).DefViewName
                || name.StartsWith(nameof(fwDocCalc))
                || name == nameof(fConsTemplates))
                AppView.MainAddInMenu.GetMenuArea(name)?.SetVisible(true);
        }


        /// <summary>
        /// e.Count is the number of running asynchronous calculations. At zero the progress bar and
        /// cancel button are hidden, the bar is reset to Blocks, the message is cleared and the
        /// progress form is hidden.
        /// </summary>
        private void TrCalc_AsyncOperationCountChanged(object sender, OperationCountEventArgs e)
        {

            if (e.Count == 0)
            {
                stStatusCancel.Visible = false;
                stStatusProgress.Visible = false;
                stStatusProgress.Style = ProgressBarStyle.Blocks;
                stStatusMessage.Text = string.Empty;
                AppView.ShowHideProgressForm(false);
            }
            else
            {
                // The marquee and cancel button are switched on only on the first non-zero count.
                // Later counts just update the text, for example "… - 2".
                if (!stStatusProgress.Visible)
                {
                    stStatusProgress.Style = ProgressBarStyle.Marquee;
                    stStatusProgress.Visible = true;
                    stStatusCancel.Visible = true;
                }
                stStatusMessage.Text = $"{CodeMsg.fMain_CalculationProgress} - {e.Count}";
            }
        }

        /// <summary>
        /// Returns true only when a toast was shown, and looks only at the first calculation
        /// result, which must be OK. A Demo-category notification takes precedence over one with
        /// MessageCode "-1". The toast shows the message text, a line of asterisks, then the
        /// description.
        /// </summary>
        public bool ShowWarning(Model.Serialization.DocCalcLight doc)
        {
            if (doc == null || doc.CalcResults.Count == 0 || !doc.CalcResults[0].IsResultOk) return false;
            var res = doc.CalcResults[0];
            //Если демо-режим, то статусом будет демо-режим
            Model.Serialization.NotificationItem noti = res.CalcNotification.Notifications.FirstOrDefault(p => p.Category == Model.Serialization.NotificationCategoryEnum.Demo);
            //Если не демо-режим, то отлавливаем уведомление MessageCode = "-1"
            if (noti == null)
                noti = res.CalcNotification.Notifications.FirstOrDefault(p => p.MessageCode == "-1");
            if (noti != null)
            {
                string message = noti.MessageText + "\r\n*****************************************************\r\n" + noti.Description;
                AppView.ToastNotificationShow(this, message, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return true;
            }
            return false;
        }



        #endregion

        #region Menu actions

        /// <summary>
        /// The same handler serves several items, and the clicked item is found by comparing the
        /// sender with the menu fields.
        /// </summary>
        private void mnObject_Click(object sender, EventArgs e)
        {
            if (sender.Equals(mnObjSetting))
                AppView.AppSettingShow();
            else if (sender.Equals(mnObjExit))
                Close();
        }

        private void mnReference_Click(object sender, EventArgs e)
        {
            // ETCHG and GHG open the same cargo classifier, with true for ETCHG and false for GHG.
            if (sender.Equals(mnReferenceRatio))
                AppView.CoeffClassifierShow();
            else if (sender.Equals(mnReferenceCurrency))
                AppView.CurrencyRateShow();
            else if (sender.Equals(mnReferenceETCHG))
                AppView.CargoClassifierShow(true);
            else if (sender.Equals(mnReferenceGHG))
                AppView.CargoClassifierShow(false);
            else if (sender.Equals(mnReferenceStock))
                AppView.RsClassifierShow();
            else if (sender.Equals(mnReferenceStations))
                AppView.WStnSearchExtShow();
        }

        /// <summary>
        /// Serves the About items and also the update and rates-download items. Both update
        /// downloads are tagged "View", so the event handlers treat their results as user requests.
        /// </summary>
        private void mnAbout_Click(object sender, EventArgs e)
        {
            if (mnAboutHelp.Equals(sender))
                HelpManager.ShowAppDoc(HelpManager.DocTypeEnum.HelpDoc);
            else if (mnAboutCoor.Equals(sender))
                HelpManager.ShowWebContacts();
            else if (mnAboutWeb.Equals(sender))
                HelpManager.ShowWebCompanyMain();
            else if (mnAboutContact.Equals(sender))
                HelpManager.SendEmail();
            else if (mnAboutApplication.Equals(sender))
                AppView.AboutShow();
            else if (mnAboutLicense.Equals(sender))
                AppView.AboutLicenseShow();
            else if (mnAboutShowLicense.Equals(sender))
                HelpManager.ShowAppDoc(HelpManager.DocTypeEnum.LicenseDoc);
            else if (mnAboutShowPrivacyPolicy.Equals(sender))
                HelpManager.ShowAppDoc(HelpManager.DocTypeEnum.PolicyDoc);
            else if (mnAppUpdateCheck.Equals(sender))
                GetNewAppUpdate(true);
            else if (mnAppUpdateDownload.Equals(sender))
                GetNewAppUpdate(false);
            else if (mnAppUpdateInstall.Equals(sender))
                ShowInstallAppUpdate();
            else if (mnRatesUpdateDownload.Equals(sender))
                AppView.RatesGetNewUpdate("View", false);
        }


        private void ModulesManager_ModeleLicensedChanged(object sender, EventArgs e)
        {
            SetViewIfDemoMessage();
        }

        /// <summary>
        /// Clears the status-bar error first, then adds one line per module in demo mode, in the
        /// form "name\t - text\r\n". Concatenating onto the null start gives a plain string. The
        /// error icon reappears only when at least one module is in demo mode.
        /// </summary>
        private void SetViewIfDemoMessage()
        {
            errLicense.SetError(stStatus, string.Empty);
            string message = null;
            bool b;
            foreach (ModuleBase modul in App.MngModules.Modules)
            {
                if (modul.IsDemoMode())
                    message += modul.DisplayName + "\t - " + CodeMsg.Cl_ModulesManager_Demo + "\r\n";
            }
            if (!string.IsNullOrEmpty(message))
                errLicense.SetError(stStatus, message);

            // The app-update and rates menus need the Update module licensed. The app-update menu
            // also requires UpdateAppAllowed.
            b = App.MngModules.IsLicensed(ModulesTypeEnum.Update);
            mnAppUpdate.Enabled = b && App.AppCnf.UpdateAppAllowed;
            mnRatesUpdate.Enabled = b;
        }

        #endregion

        #region UpdateManager

        /// <summary>
        /// Results may arrive on a worker thread and are re-invoked on the UI thread. Results for
        /// another product key are ignored.
        /// </summary>
        private void UpdateManager_UpdateInfoReceived(object sender, UpdateResult e)
        {
            if (InvokeRequired)
                Invoke(new EventHandler<UpdateResult>(UpdateManager_UpdateInfoReceived), sender, e);
            else
            {
                if (e.Error == UpdateReceivingResultEnum.Ok)
                {
                    if (e.UpdateInfo?.AppId == App.AppInfo.ProductKey)
                    {
                        // A "Schedule" request stays silent unless a real update, neither empty
                        // nor info-only, arrived; in that case the install dialog opens. A "View"
                        // request always gives feedback: a message for empty or info-only results,
                        // otherwise the install dialog.
                        if (e.UserData == "Schedule")
                        {
                            if (!e.UpdateInfo.IsEmpty() && !e.UpdateInfo.IsInfo())
                            {
                                SetViewAppUpdateDownloadedExist(e.UpdateInfo);
                                ShowInstallAppUpdate();
                            }
                        }
                        else if (e.UserData == "View")
                        {
                            if (e.UpdateInfo.IsEmpty())
                                ShowMessageNewAppUpdate(e.UpdateInfo);
                            else if (e.UpdateInfo.IsInfo())
                                ShowMessageNewAppUpdate(e.UpdateInfo);
                            else
                            {
                                SetViewAppUpdateDownloadedExist(e.UpdateInfo);
                                ShowInstallAppUpdate();
                            }
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(e.ErrorMessage))
                {
                    // Receive errors are shown only for user-started requests; scheduled failures
                    // stay silent.
                    if (e.UserData == "View")
                        AppView.ToastNotificationShow(this, e.ErrorMessage, CodeMsg.fMain_UpdateReceiveErr, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// infoOnly is true for "Check" and false for "Download". It is skipped with a warning
        /// while another update search runs.
        /// </summary>
        private void GetNewAppUpdate(bool infoOnly)
        {
            if (IsFindAppUpdateExecuted()) return;
            App.MngSrv.AppUpdater.GetUpdateAsync(infoOnly, "View");
        }

        /// <summary>
        /// Offers the saved update. Confirming with OK starts an exit with the Update reason.
        /// </summary>
        private void ShowInstallAppUpdate()
        {
            if (IsFindAppUpdateExecuted()) return;
            if (AppView.AppUpdateShow(App.MngSrv.AppUpdater.FindSavedAllowableUpdate()).DialogResult == DialogResult.OK)
                ExitManager.Exit(ExitManager.ExitReasonEnum.Update);
        }

        /// <summary>
        /// The details message needs a non-empty info and UpdateNotifyAfterDownloaded. In every
        /// other case, including an info-only result with the flag off, the "no new update" message
        /// is shown.
        /// </summary>
        private void ShowMessageNewAppUpdate(AppUpdateInfo info)
        {
            if (info != null && !info.IsEmpty() && App.AppCnf.UpdateNotifyAfterDownloaded)
            {
                string message = $"{CodeMsg.fMain_NewUpdateExist}\r\n*******************************\r\n{App.MngSrv.AppUpdater.ToString(info)}";
                MessageBox.Show(this, message, CodeMsg.fMain_UpdateReceive, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
                MessageBox.Show(this, CodeMsg.fMain_NewUpdateNotExist, CodeMsg.fMain_UpdateReceive, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Non-null info means a downloaded update is available. This enables Install and shows the
        /// status-bar icon (only when updates are allowed), with the version in its tooltip.
        /// </summary>
        private void SetViewAppUpdateDownloadedExist(AppUpdateInfo info)
        {
            if (info != null)
            {
                mnAppUpdateInstall.Enabled = true;
                stStatusAppUpdateHot.Visible = App.AppCnf.UpdateAppAllowed;
                stStatusAppUpdateHot.ToolTipText = $"{CodeMsg.fMain_UpdateDownloaded} {info.AppVersion}"; ;
            }
            else
            {
                mnAppUpdateInstall.Enabled = false;
                stStatusAppUpdateHot.Visible = false;
                stStatusAppUpdateHot.ToolTipText = string.Empty;
            }
        }

        /// <summary>
        /// Returns true, after warning the user, when the updater is already running, so callers
        /// start nothing new.
        /// </summary>
        private bool IsFindAppUpdateExecuted()
        {
            if (App.MngSrv.AppUpdater.IsUpdateExecuting())
            {
                MessageBox.Show(this, CodeMsg.fMain_AlreadySearchUpdate, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return true;
            }
            return false;
        }
        #endregion

        #region FileUpdateProvider

        /// <summary>
        /// Marshalled to the UI thread like the app-update handler. Results whose Info is null or
        /// belongs to another product are dropped.
        /// </summary>
        private void UpdateManager_FileInfoReceived(object sender, FileResult e)
        {
            if (InvokeRequired)
                Invoke(new EventHandler<FileResult>(UpdateManager_FileInfoReceived), sender, e);
            else
            {
                if (e.Info?.AppId != App.AppInfo.ProductKey)
                    return;
                if (e.Error == UpdateReceivingResultEnum.Ok)
                {
                    // "Rates are actual" is shown only for user-started requests, while a newer
                    // saved file is installed whatever started the download. Errors are shown
                    // regardless of UserData.
                    if (!e.NewerVersion && e.UserData == "View") // и запрос был инициирован пользователем
                        AppView.ToastNotificationShow(FormsViewManager.GetAppMainForm(), CodeMsg.fMain_RatesAreActual, ""
                            , MessageBoxButtons.OK, MessageBoxIcon.Information);
                    if (e.NewerVersion && e.Saved) // обновление выгружено
                        AppView.RatesUpdateInstall(true);
                }
                else if (!string.IsNullOrWhiteSpace(e.ErrorMessage))
                {
                    AppView.ToastNotificationShow(e.ErrorMessage, CodeMsg.fMain_RatesDownloadErr
                        , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        public void SetViewRatesUpdateSaved()
        {
            // Public so other views can refresh the date after rates change. It relies on the
            // prefix captured in frm_Load.
            mnRateCurrentDate.Text = _mnCurrentDateText + App.VmCurrencyRate.GetDateLastUpdateRates().ToShortDateString();
        }
        #endregion

        #region Визуальные контроллы

        private void SetUserInterfaceEnabled(bool enabled)
        {
            tspMain.Enabled = enabled;
        }

        private void StStatusProtocol_Click(object sender, EventArgs e)
        {
            App.FileLogShow();
        }

        private void stStatusCancel_Click(object sender, EventArgs e)
        {
            // Cancels running calculations; the progress UI is hidden later, when the operation
            // count drops to zero.
            App.VmCalc.CalculationCancel();
        }

        private void stStatusAppUpdateHot_Click(object sender, EventArgs e)
        {
            // A click on the icon itself also opens its drop-down, which holds the install item.
            stStatusAppUpdateHot.ShowDropDown();
        }

        private void mnAppUpdateHot_Click(object sender, EventArgs e)
        {
            ShowInstallAppUpdate();
        }

        #endregion

    }
}
