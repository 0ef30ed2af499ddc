/*
 * Shows the licensing state of each application module and of the installed license certificate,
 * and closes with a fade-out. The constructor fills every label once through Fill, Load then
 * subscribes to the modules manager's ModulesLicensedChanged event so that Fill reruns whenever
 * licensing changes, and FormClosing detaches that handler again. Importing a license file and
 * refreshing the used calculation count also end in Fill, so it is the single place that maps
 * module state to icons and texts. Closing runs through btnExit_Click, which starts the timer;
 * tmr_Tick lowers Opacity and finally calls Close, which FormClosing lets through only once the
 * form is nearly transparent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.Properties;
using LordaLia.SelmeRio.Services;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio
{
    public partial class fAboutLicense : Form
    {
        #region fielleds

        /// <summary>
        /// Used both as the opacity step per timer tick and as the threshold below which the form
        /// may close; from 1.0 it takes 16 ticks to reach about 0.04, which is below 0.06, so with
        /// the timer's default 100 ms interval the fade lasts about 1.6 seconds.
        /// </summary>
        readonly float opacityUnit = 0.06f;
        readonly ModulesManager _mngMan;
        #endregion

        #region construstors
        public fAboutLicense()
        {
            InitializeComponent();

            _mngMan = App.MngModules;

            lblDescription.Text = CodeMsg.fAbout_AppDescription;
            lblPackageType.Text = string.Empty;

            // Fill runs here because the change handler is attached only in Load, so this call
            // provides the initial state.
            Fill();

            lblTitle.Text = App.AppInfo.Description;
            lblCompany.Text = App.AppInfo.CompanyName;
            lnkWeb.Text = App.AppInfo.CompanyUri;
            lnkEmail.Text = App.AppInfo.CompanyEmail;
        }

        private void ModulesManager_ModulesLicensedChanged(object sender, EventArgs e)
        {
            Fill();
        }

        #endregion

        #region form

        private void fAboutLicense_Load(object sender, EventArgs e)
        {
            _mngMan.ModulesLicensedChanged += ModulesManager_ModulesLicensedChanged;
        }

        private void fAboutLicense_FormClosing(object sender, FormClosingEventArgs e)
        {
            _mngMan.ModulesLicensedChanged -= ModulesManager_ModulesLicensedChanged;

            //przy wygaszaniu aplikacji
            if (e.CloseReason != CloseReason.TaskManagerClosing && e.CloseReason != CloseReason.WindowsShutDown)
            {
                // Any close request other than a system shutdown or Task Manager kill is refused
                // while the form is still visible; only the Close issued by tmr_Tick after the
                // fade passes this check.
                e.Cancel = Opacity < opacityUnit ? false : true;
            }

        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            tmr.Enabled = true;
        }

        private void fAboutLicense_MouseClick(object sender, MouseEventArgs e)
        {
            // A click on the form's free area takes the same route as the exit button, so it also
            // starts the fade instead of closing at once.
            btnExit.PerformClick();
        }

        private void lnkWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            HelpManager.ShowWebCompanyMain();
        }

        private void lnkEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            HelpManager.SendEmail();
        }

        private void tmr_Tick(object sender, EventArgs e)
        {
            Opacity -= opacityUnit;
            // Checking against opacityUnit rather than zero stops the timer before Opacity would
            // be clamped at zero and keeps this check in line with the one in FormClosing.
            if (Opacity < opacityUnit)
            {
                tmr.Enabled = false;
                Close();
            }
        }

        private void btnUsedValueRefresh_Click(object sender, EventArgs e)
        {
            // The subject is null when no license is installed; it is passed on unchanged.
            var clientId = App.AppLicenseProv.AppLic?.Subject;
            // Not awaited: the button click returns immediately and the method re-enables the
            // button and updates the count on its own.
            ClientCalculationCountAsync(clientId);
        }

        private void btnCerImport_Click(object sender, EventArgs e)
        {
            var fileName = AppView.LicenseFileNameInput();
            if (string.IsNullOrWhiteSpace(fileName)) return;
            var certPass = AppView.LicensePasswordInputShow(fileName);
            // A null password means the input dialog was cancelled, so nothing is installed.
            if (certPass == null) return;

            var res = App.AppLicenseProv.LicenseInstall(fileName, certPass);
            // Only zero counts as success and only negative codes count as failure; any positive
            // result shows no message and does not refresh.
            if (res == 0)
            { //novy certifikat naimportovan a nasledne ulozen - nova zivotnost nastavena u klienta
                Fill();
                string txt = string.Format(CodeMsg.fAboutLicense_CerImportOk, System.IO.Path.GetFileName(fileName));
                App.LogSave(AppLoggingEnum.ApplicationInfo, "AppLicense", txt);
                MessageBox.Show(this, txt, CodeMsg.fAboutLicense_CerImport, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (res < 0)
            { //chyba importu certifikatu
                string txt = $"Error {res} while importing license {System.IO.Path.GetFileName(fileName)}";
                App.LogSave(AppLoggingEnum.ApplicationWarning, "AppLicense", txt);
                // The user message gets the numeric code as argument {0} and the full path on a
                // new line as {1}, while the log entry above keeps only the file name.
                txt = string.Format(CodeMsg.fAboutLicense_CerImportErr + " \r\n{1}", res, fileName);
                MessageBox.Show(this, txt, CodeMsg.fAboutLicense_CerImport, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnCopyNumber_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws on an empty string or when the clipboard is held by another
            // process; such failures are ignored and nothing is copied.
            try
            {
                Clipboard.SetText(txtLicenseNumber.Text);
            }
            catch { }
        }

        #endregion

        #region funcs
        private void Fill()
        {
            // Three icons encode every state: Check for enabled and licensed, CheckRed for demo or
            // unlicensed, Prohibition for disabled.
            var resOk = Resources.Check;
            var resOkRed = Resources.CheckRed;
            var resForbidden = Resources.Prohibition;

            bool updateDisabled = false;

            //about
            ModuleAppCommon modThis = (ModuleAppCommon)_mngMan.GetModule(ModulesTypeEnum.AppCommon);
            if (modThis != null)
            {
                lblPackageType.Text = modThis.LicenseInfo;
            }

            //mapa
            var modbase = _mngMan.GetModule(ModulesTypeEnum.Map);
            if (!modbase.Enabled)
            {
                pbxMap.Image = resForbidden;
                lblMap.Text = $"{modbase.ModuleName} ({CodeMsg.fAboutLicense_Forbidden})";
            }
            else
            {
                pbxMap.Image = resOk;
                lblMap.Text = modbase.ModuleName;
            }

            //logistika
            ModuleLogistic modLog = (ModuleLogistic)_mngMan.GetModule(ModulesTypeEnum.Logistic);
            if (!modLog.Enabled)
            {
                pbxLogistic.Image = resForbidden;
                lblLogistic.Text = $"{modLog.ModuleName} ({CodeMsg.fAboutLicense_Forbidden})";
            }
            else if (modLog.IsDemoMode())
            {
                pbxLogistic.Image = resOkRed;
                // The layer part reads the shared "all" text when every layer is enabled,
                // otherwise the count of allowed layers, for example "- 3".
                lblLogistic.Text = $"{modLog.ModuleName} ({CodeMsg.fAboutLicense_Demo})\t - {(modLog.IsAllLayersEnabled() ? CodeMsg.Common_All : modLog.AllowedLayers().Count.ToString())}";
            }
            else
            {
                pbxLogistic.Image = resOk;
                lblLogistic.Text = $"{modLog.ModuleName}\t - {(modLog.IsAllLayersEnabled() ? CodeMsg.Common_All : modLog.AllowedLayers().Count.ToString())}";
            }

            //archiv
            modbase = _mngMan.GetModule(ModulesTypeEnum.Archive);

            if (!modbase.Enabled)
            {
                pbxArchive.Image = resForbidden;
                lblArchive.Text = $"{modbase.ModuleName} ({CodeMsg.fAboutLicense_Forbidden})";
            }
            else if (modbase != null && modbase.Licensed)
            {
                pbxArchive.Image = resOk;
                lblArchive.Text = $"{modbase.ModuleName}";
            }
            else
            {
                pbxArchive.Image = resOkRed;
                lblArchive.Text = $"{modbase.ModuleName} ({CodeMsg.fAboutLicense_Forbidden})";
            }

            //cons
            ModuleCons modCons = (ModuleCons)_mngMan.GetModule(ModulesTypeEnum.Cons);

            if (!modCons.Enabled)
            {
                pbxTariff.Image = resForbidden;
                lblTariff.Text = $"{modCons.ModuleName} ({CodeMsg.fAboutLicense_Forbidden})";
                txtTariffMaxValue.Text = string.Empty;
                txtTariffUsedValue.Text = string.Empty;
                btnUsedValueRefresh.Visible = false;
            }
            else if (modCons.Licensed)
            {
                pbxTariff.Image = resOk;
                lblTariff.Text = modCons.ModuleName;
                // A CalcCount of -1 means no calculation limit, so neither a used count nor the
                // refresh button is shown.
                if (modCons.CalcCount == -1)
                {
                    txtTariffMaxValue.Text = CodeMsg.fAboutLicense_NotLimited;
                    txtTariffUsedValue.Text = string.Empty;
                    btnUsedValueRefresh.Visible = false;
                }
                else
                {
                    txtTariffMaxValue.Text = modCons.CalcCount.ToString();
                    txtTariffUsedValue.Text = modCons.CurrentCount.ToString();
                    // The refresh button is offered only for a licensed, limited tariff, the one
                    // case where the used count is compared with a real maximum.
                    btnUsedValueRefresh.Visible = true;
                }
            }
            else
            {
                pbxTariff.Image = resOkRed;
                lblTariff.Text = $"{modCons.ModuleName} ({CodeMsg.fAboutLicense_Demo})";

                txtTariffMaxValue.Text = modCons.CalcCount == -1 ? CodeMsg.fAboutLicense_NotLimited : modCons.CalcCount.ToString();
                txtTariffUsedValue.Text = modCons.CalcCount == -1 ? string.Empty : modCons.CurrentCount.ToString();
                btnUsedValueRefresh.Visible = false;
            }

            //update programu
            modbase = _mngMan.GetModule(ModulesTypeEnum.Update);

            if (!modbase.Enabled)
            {
                pbxUpdate.Image = resForbidden;
                lblUpdate.Text = $"{modbase.ModuleName} ({CodeMsg.fAboutLicense_Forbidden})";
                // Remembered for the certificate section below, where a disabled update module
                // turns the certificate display into the demo variant.
                updateDisabled = true;
            }
            else if (modbase != null && modbase.Licensed)
            {
                pbxUpdate.Image = resOk;
                lblUpdate.Text = $"{modbase.ModuleName}";
            }
            else
            {
                pbxUpdate.Image = resOkRed;
                lblUpdate.Text = $"{modbase.ModuleName} ({CodeMsg.fAboutLicense_Forbidden})";
            }

            //certifikat
            lblCertificate.ForeColor = Color.Black;
            AppLicense lic = App.AppLicenseProv.AppLic;
            if (lic == null)
            {
                pbxCertificate.Image = resForbidden;
                lblCertificate.Text = CodeMsg.fAboutLicense_Missing;
            }
            else
            {
                txtLicenseNumber.Text = lic.Subject;
                if (updateDisabled)
                {
                    pbxCertificate.Image = resOkRed;
                    lblCertificate.Text = $"{CodeMsg.fAboutLicense_Demo}: {lic.DateFrom.ToString(AppView.Localizer.ShortDateYYFormat)} - {lic.DateLast.ToString(AppView.Localizer.ShortDateYYFormat)}";
                }
                else
                {
                    pbxCertificate.Image = resOk;
                    lblCertificate.Text = $"{CodeMsg.fAboutLicense_Valid}: {lic.DateFrom.ToString(AppView.Localizer.ShortDateYYFormat)} - {lic.DateLast.ToString(AppView.Localizer.ShortDateYYFormat)}";
                }

                // Days counts whole days until the last valid date, so a certificate ending in 5
                // days (Days = 5) or already expired (negative Days) is shown in red, while one
                // ending in 7 days is not.
                if (((TimeSpan)(lic.DateLast - DateTime.Today)).Days < 7)
                {
                    lblCertificate.ForeColor = Color.Red;
                }
            }
        }

        async Task ClientCalculationCountAsync(string clientId)
        {
            // Disabling the button for the duration of the request keeps a second click from
            // starting an overlapping query.
            this.btnUsedValueRefresh.Enabled = false;
            // ConfigureAwait(true) resumes on the UI thread, which the following control updates
            // and Fill require.
            CalcResult<int> res = await App.VmCalc.ClientCalculationCountAsync(clientId).ConfigureAwait(true);
            this.btnUsedValueRefresh.Enabled = true;
            // On any non-Ok result the stored count stays as it was; the button has already been
            // re-enabled.
            if (res.Result != ResultCalculationEnum.Ok) return;
            //nastavim novou kapacitu
            var mod = (ModuleCons)_mngMan.GetModule(ModulesTypeEnum.Cons);
            // The fresh count is stored on the Cons module so that Fill, which reads CurrentCount,
            // shows it.
            mod.CurrentCount = res.Context;
            Fill();
        }
        #endregion
    }
}
