using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Owl.Windows.Forms;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.Services;
using LordaLia.SelmeRio.View;
using LordaLia.Update.Client;
using WeifenLuo.WinFormsUI.Docking;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The one entry point of the program's views: the main window and its dock panel
    /// (FormsViewManager), the view configuration (AppViewManager), the shared view objects, and
    /// the screens opened by the menus and the documents.
    /// </summary>
    internal static class AppView
    {
        private static ViewLocalizer _localizer;
        private static readonly SessionView _sessionView = new SessionView();
        private static readonly InputErrorManager _errorManager = new InputErrorManager();
        private static ToolStripProfessionalRenderer _viewRenderer;
        private static Image _imageNull;
        private static Form _progressForm;

        #region Main window and dock panel

        public static fMain GetAppMainForm() => FormsViewManager.GetAppMainForm();

        public static void AppMainFormShow() => FormsViewManager.AppMainFormShow();

        public static void SetFormContainer(DockPanel dockPanel) => FormsViewManager.SetFormContainer(dockPanel);

        public static event EventHandler ActiveDocumentChanged
        {
            add => FormsViewManager.ActiveDocumentChanged += value;
            remove => FormsViewManager.ActiveDocumentChanged -= value;
        }

        public static ViewConfigurator ViewConfigurator => AppViewManager.ViewConfigurator;

        #endregion

        #region Shared view objects

        public static ViewLocalizer Localizer => _localizer ?? (_localizer = new ViewLocalizer(App.CurrentUICulture));

        public static SessionView SessionView => _sessionView;

        public static AddInMenuManager MainAddInMenu { get; set; }

        /// <summary>
        /// A view's commands in the main menu's add-in area, registered when the view loads and
        /// removed when it closes, as fConsTemplates does with its own; fMain shows the area while
        /// the view is active.
        /// </summary>
        public static void MainAddInMenuRegister(Form view, params ToolStripItem[] items)
        {
            var source = new ContextMenuStrip();
            source.Items.AddRange(items);
            view.Load += (s, e) =>
            {
                var area = new MenuArea(view.Name, source);
                MainAddInMenu.AddMenu(area);
                area.Create();
                view.FormClosing += (s2, e2) => MainAddInMenu.RemoveMenu(area);
            };
            view.FormClosed += (s, e) => source.Dispose();
        }

        public static InputErrorManager ErrorManager => _errorManager;

        public static ToolStripProfessionalRenderer ViewRenderer => _viewRenderer ?? (_viewRenderer = new ToolStripProfessionalRenderer(new CustomProfessionalColors()));

        /// <summary>A transparent 1x1 image for cells and rows that have no image.</summary>
        public static Image ImageNull => _imageNull ?? (_imageNull = new Bitmap(1, 1));

        #endregion

        #region Messages

        public static void ToastNotificationShow(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            ToastNotificationShow(GetAppMainForm(), text, caption, buttons, icon);
        }

        /// <summary>
        /// Shows the message in a small window at the bottom right of the owner's screen without
        /// stopping the caller; it closes on its button.
        /// </summary>
        public static void ToastNotificationShow(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            var toast = new fToastNotification(text, caption, icon);
            var ownerForm = owner as Form;
            var area = ownerForm != null ? Screen.FromControl(ownerForm).WorkingArea : Screen.PrimaryScreen.WorkingArea;
            toast.Location = new Point(area.Right - toast.Width - 8, area.Bottom - toast.Height - 8);
            if (ownerForm != null && ownerForm.Visible)
                toast.Show(ownerForm);
            else
                toast.Show();
        }

        public static void ErrorCalculationShow(IWin32Window owner, ResultCalculationEnum result)
        {
            MessageBox.Show(owner, CodeMsg.Cl_AppView_ErrorCalculation + "\r\n" + Localizer.GetEnumResultCalculationName(result),
                CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ModuleNotInstalledShow(ModuleBase module)
        {
            MessageBox.Show(GetAppMainForm(),
                $"{CodeMsg.Cl_ModulesManager_Module} \"{module?.DisplayName}\" {CodeMsg.Cl_ModulesManager_NotInstalled}\r\n{CodeMsg.Cl_ModulesManager_Contact}",
                CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>What a module without its licence refuses: the module as the licence screen shows it, forbidden.</summary>
        public static void ModuleNotLicensedShow(ModuleBase module)
        {
            MessageBox.Show(GetAppMainForm(), $"{module?.DisplayName} ({CodeMsg.fAboutLicense_Forbidden})\r\n{CodeMsg.Cl_ModulesManager_Contact}",
                CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Shows or hides the "calculation in progress" window over the main window.
        /// </summary>
        public static void ShowHideProgressForm(bool show)
        {
            if (!show)
            {
                _progressForm?.Close();
                _progressForm = null;
                return;
            }
            if (_progressForm != null) return;

            var owner = GetAppMainForm();
            _progressForm = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ControlBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterParent,
                Size = new Size(300, 80),
                Text = CodeMsg.Cl_AppView_CalculationInProgress
            };
            _progressForm.Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Dock = DockStyle.Fill });
            if (owner != null && owner.Visible)
            {
                _progressForm.StartPosition = FormStartPosition.Manual;
                _progressForm.Location = new Point(owner.Left + (owner.Width - _progressForm.Width) / 2, owner.Top + (owner.Height - _progressForm.Height) / 2);
                _progressForm.Show(owner);
            }
            else
            {
                _progressForm.Show();
            }
        }

        #endregion

        #region Calculation

        /// <summary>
        /// Checks the input errors collected by ErrorManager before a calculation: critical ones
        /// stop it, warnings let the user decide.
        /// </summary>
        public static bool BeforeCalculation(IWin32Window owner)
        {
            if (_errorManager.ExistFailedMessages())
            {
                var msg = CodeMsg.Common_DataInputCriticalErr + "\r\n" + string.Join("\r\n", _errorManager.GetFailedMessageDescriptions());
                MessageBox.Show(owner, msg, CodeMsg.Common_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (_errorManager.ExistWarningMessages())
            {
                var msg = CodeMsg.Common_WarningMsgsExist + "\r\n" + string.Join("\r\n", _errorManager.GetWarningMessageDescriptions())
                    + "\r\n" + CodeMsg.Common_ContinueCalculation;
                return MessageBox.Show(owner, msg, CodeMsg.Common_Attention, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
            }
            return true;
        }

        #endregion

        #region Screens

        public static void CargoClassifierShow(bool etsngShow)
        {
            FormsViewManager.ShowForm(nameof(fEtsng), FormsViewManager.FormPositionEnum.Center, false, true, new object[] { etsngShow });
        }

        public static void WStnSearchExtShow()
        {
            FormsViewManager.ShowForm(nameof(fwStnSearchExt), FormsViewManager.FormPositionEnum.Center);
        }

        public static void RsClassifierShow()
        {
            FormsViewManager.ShowForm(nameof(fRsClassifier), FormsViewManager.FormPositionEnum.Center, false, true);
        }

        public static void CoeffClassifierShow()
        {
            FormsViewManager.ShowForm(nameof(fCoeffClassifier), FormsViewManager.FormPositionEnum.Center, false, true);
        }

        /// <summary>
        /// Lets the user choose the consignment's tariff parameters in a window at location; the
        /// choice goes into cons.CoeffCons when confirmed.
        /// </summary>
        public static void CoeffInputShow(Consignment cons, bool readOnly, Point location)
        {
            using (var frm = new fCoeffClassifier(cons, readOnly) { StartPosition = FormStartPosition.Manual, Location = location })
            {
                frm.ShowDialog(GetAppMainForm());
            }
        }

        /// <summary>
        /// Lets the user choose the grid's columns and their order; the layout is kept in the
        /// grid's DgvConfig named configName.
        /// </summary>
        public static void DgvColumnsConfigShow(DataGridView dgv, string configName)
        {
            using (var frm = new fDgvColumnsConfig(dgv, ViewConfigurator.GetConfigurator(configName) as DgvConfig))
            {
                frm.ShowDialog(dgv.FindForm());
            }
        }

        public static void CurrencyRateShow()
        {
            FormsViewManager.ShowForm(nameof(fCurrencyRate), FormsViewManager.FormPositionEnum.Center, false, true);
        }

        public static void AboutLicenseShow()
        {
            FormsViewManager.ShowForm(nameof(fAboutLicense), FormsViewManager.FormPositionEnum.Center, false, true);
        }

        /// <summary>
        /// Shows the update found and lets the user install it; DialogResult is OK when the user
        /// chose to install.
        /// </summary>
        public static Form AppUpdateShow(AppUpdateInfo info)
        {
            var frm = new fAppUpdate(info);
            frm.ShowDialog(GetAppMainForm());
            return frm;
        }

        public static fConsSavePrompted ConsSavePromptedShow(ConsTitleElement item, int mode, string name)
        {
            var frm = new fConsSavePrompted(item, mode, name);
            frm.ShowDialog(GetAppMainForm());
            return frm;
        }

        /// <summary>
        /// Opens a rate's source document (a web page or a file) with the program the system gives
        /// it.
        /// </summary>
        public static void ShowDocument(Type callerType, string url)
        {
            if (string.IsNullOrWhiteSpace(url)) return;
            Process.Start(url);
        }

        public static string LicenseFileNameInput()
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Title = CodeMsg.Cl_AppView_SelectCertificate;
                dlg.Filter = CodeMsg.Common_CertificateFiles + "|*.pfx;*.p12;*.key|" + CodeMsg.Common_AllFiles + "|*.*";
                dlg.CheckFileExists = true;
                dlg.RestoreDirectory = true;
                return dlg.ShowDialog(GetAppMainForm()) == DialogResult.OK ? dlg.FileName : null;
            }
        }

        /// <summary>
        /// Downloads the newest currency rates ("CurrencyRate" file group); the result arrives
        /// through AppUpdater.FileInfoReceived.
        /// </summary>
        public static void RatesGetNewUpdate(string userData, bool infoOnly)
        {
            App.MngSrv.AppUpdater.GetFileGroupAsync(infoOnly, userData);
        }

        /// <summary>
        /// Installs the saved currency rates into the user file and shows their new date in the
        /// main window's menu.
        /// </summary>
        public static void RatesUpdateInstall(bool showMessage)
        {
            bool ok = App.MngSrv.AppUpdater.InstallFile(out string error);
            if (ok)
                GetAppMainForm()?.SetViewRatesUpdateSaved();
            if (!showMessage) return;
            if (ok)
                ToastNotificationShow(CodeMsg.Cl_AppView_RateUpdatedSuccessfully, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                ToastNotificationShow(CodeMsg.Cl_AppView_RateUpdatedErr + "\r\n" + error, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }


        /// <summary>Opens the consignment of a template file (.rwc) in a new calculation document.</summary>
        public static void ConsInputShow(string path)
        {
            var item = AppViewManager.ConsTemplateFromFile(path);
            if (item != null)
                ConsInputShow(item.GetLightObject(), null);
        }

        /// <summary>
        /// Opens a calculation document with the consignment (a new one from the profile when
        /// null) and the result of its calculation, when given.
        /// </summary>
        public static fwDocCalc ConsInputShow(ConsLight cons, DocCalcLight doc)
        {
            var consignment = cons == null ? App.DsApp.GetNewConsignmentFromProfile() : new Consignment(cons, cons.Name);
            var frm = new fwDocCalc(consignment, doc);
            if (FormsViewManager.DockPanel != null)
                frm.Show(FormsViewManager.DockPanel);
            return frm;
        }

        /// <summary>Opens the calculations of an archive file (.rwd) in a new calculation document.</summary>
        public static fwDocCalc DocCalcFromFileShow(string path)
        {
            var item = AppViewManager.DocArchiveTitleFromFile(path);
            if (item == null)
                return null;
            var doc = item.GetDocCalcLight();
            if (doc == null)
            {
                MessageBox.Show(GetAppMainForm(), CodeMsg.fDocArchive_RestoreCalculationFatal + "\n" + item.ErrorLastName, CodeMsg.Common_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return ConsInputShow(doc.SourceCosignment, doc);
        }

        /// <summary>The saved consignment templates, a dock document.</summary>
        public static void ConsTemplatesShow() => FormsViewManager.DockableFormShow(nameof(fConsTemplates), true, null);

        /// <summary>Edits a document's name, description and filter key (mode 0 add, 2 edit); OK when saved.</summary>
        public static DialogResult DocHeaderEditShow(DocHeader header, int mode)
        {
            using (var frm = new fDocHeaderEdit { Tag = new object[] { mode, header } })
                return frm.ShowDialog(GetAppMainForm());
        }

        public static void ConsPropertiesShow(ConsLight cons) => ConsPropertiesShow(cons, Cursor.Position);

        /// <summary>Shows all the properties of the consignment in a window at the location.</summary>
        public static Form ConsPropertiesShow(ConsLight cons, Point location)
        {
            var view = new View.UserControls.ConsPropertyView { Dock = DockStyle.Fill };
            var frm = new Form
            {
                Text = cons.Name, ShowInTaskbar = false, FormBorderStyle = FormBorderStyle.SizableToolWindow,
                StartPosition = FormStartPosition.Manual, Location = location, Size = new Size(420, 520)
            };
            frm.Controls.Add(view);
            view.SetConsignment(cons, true);
            frm.Show(GetAppMainForm());
            return frm;
        }

        /// <summary>Shows the route detail window (one for the program) with the route's part for the direction.</summary>
        public static fwRouteDetail RouteDetailShow(RouteConsLight route, RouteDirectionEnum direction)
        {
            var frm = (fwRouteDetail)FormsViewManager.ShowForm(nameof(fwRouteDetail), FormsViewManager.FormPositionEnum.Center);
            frm.SetRoute(route, direction);
            return frm;
        }

        /// <summary>Shows the route in the route detail window when that is open.</summary>
        public static void RouteDetailUpdate(RouteConsLight route, RouteDirectionEnum direction)
        {
            (FormsViewManager.LoadedForms.FirstOrDefault(p => p is fwRouteDetail) as fwRouteDetail)?.SetRoute(route, direction);
        }

        public static void AppSettingShow()
        {
            using (var frm = new fAppSetting())
                frm.ShowDialog(GetAppMainForm());
        }

        public static void AboutShow()
        {
            using (var frm = new fAbout())
                frm.ShowDialog(GetAppMainForm());
        }

        public static void PdfDocumentShow(string path, string title)
        {
            if (!System.IO.File.Exists(path))
            {
                MessageBox.Show(GetAppMainForm(), path, CodeMsg.Common_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            new fPdfView(path, title).Show(GetAppMainForm());
        }

        /// <summary>
        /// Asks for the password of the licence file; null when the user cancels.
        /// </summary>
        public static string LicensePasswordInputShow(string fileName)
        {
            using (var frm = new Form { Text = System.IO.Path.GetFileName(fileName), FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(300, 70) })
            {
                var txt = new TextBox { UseSystemPasswordChar = true, Location = new Point(12, 12), Width = 276 };
                var btnOk = new Button { Text = CodeMsg.Common_Ok, DialogResult = DialogResult.OK, Location = new Point(132, 40) };
                var btnCancel = new Button { Text = CodeMsg.Common_Cancel, DialogResult = DialogResult.Cancel, Location = new Point(213, 40) };
                frm.Controls.AddRange(new Control[] { txt, btnOk, btnCancel });
                frm.AcceptButton = btnOk;
                frm.CancelButton = btnCancel;
                return frm.ShowDialog(GetAppMainForm()) == DialogResult.OK ? txt.Text : null;
            }
        }

        #endregion

        /// <summary>
        /// Closes the program's views and saves its state: modules, forms, view configuration and
        /// settings, then stops the services and closes the data files.
        /// </summary>
        public static void Exit()
        {
            ShowHideProgressForm(false);
            App.MngModules?.Exit();
            ViewConfigurator.Flush();
            App.AppCnf.SaveAll();
            App.Exit();
        }
    }
}
