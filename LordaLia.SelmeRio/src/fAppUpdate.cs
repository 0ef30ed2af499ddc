/*
 * Builds the update prompt from the downloaded AppUpdateInfo, formatted by App.MngSrv.AppUpdater.
 * Install records OK both in the form's DialogResult and in the static
 * Program.ExternalDialogResult.
 */
using System.Drawing;
using System.Windows.Forms;
using LordaLia.SelmeRio.View;
using LordaLia.Update.Client;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// Shows a downloaded update and asks whether to install it. Install closes the window with
    /// DialogResult OK and sets Program.ExternalDialogResult to OK.
    /// </summary>
    public class fAppUpdate : Form
    {
        public fAppUpdate(AppUpdateInfo info)
        {
            Text = App.AppInfo?.ProductName ?? string.Empty;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 260);

            var txtInfo = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Location = new Point(12, 12),
                Size = new Size(396, 200),
                Text = CodeMsg.fMain_NewUpdateExist + "\r\n\r\n" + App.MngSrv.AppUpdater.ToString(info)
            };
            var btnInstall = new Button { Text = CodeMsg.Common_Ok, Location = new Point(252, 225) };
            var btnCancel = new Button { Text = CodeMsg.Common_Cancel, DialogResult = DialogResult.Cancel, Location = new Point(333, 225) };
            // Install is usable only when update details are present and
            // App.AppCnf.UpdateAppAllowed is set. With updates disallowed, the text also says so.
            btnInstall.Enabled = info != null && App.AppCnf.UpdateAppAllowed;
            if (!App.AppCnf.UpdateAppAllowed)
            {
                txtInfo.Text += "\r\n\r\n" + CodeMsg.fAppUpdate_UpdateDisable;
            }
            btnInstall.Click += (s, e) =>
            {
                // Cancel and the close box never touch Program.ExternalDialogResult, so it keeps
                // whatever value it held before the window opened; only this handler sets it.
                Program.ExternalDialogResult = DialogResult.OK;
                DialogResult = DialogResult.OK;
                Close();
            };

            // at start it runs by Application.Run, where a DialogResult does not close it
            btnCancel.Click += (s, e) => Close();

            Controls.Add(txtInfo);
            Controls.Add(btnInstall);
            Controls.Add(btnCancel);
            // Enter is routed to Install and Escape to Cancel.
            AcceptButton = btnInstall;
            CancelButton = btnCancel;
        }
    }
}
