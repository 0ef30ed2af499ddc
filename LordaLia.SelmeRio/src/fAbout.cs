/*
 * Builds a fixed-size About dialog from App.AppInfo. It shows the product name as the caption, the
 * description in bold, the version, a fixed description text, the company name, and web and mail
 * links, with an OK button to close it.
 */
using System.Drawing;
using System.Windows.Forms;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The program's name, version, description and maker with its web and mail links.
    /// </summary>
    public class fAbout : Form
    {
        public fAbout()
        {
            Text = App.AppInfo.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            // The labels are placed at fixed points inside this 380×200 client area; the dialog
            // cannot be resized.
            ClientSize = new Size(380, 200);

            var lblTitle = new Label { Text = App.AppInfo.Description, Font = new Font(Font, FontStyle.Bold), Location = new Point(12, 12), AutoSize = true };
            var lblVersion = new Label { Text = App.AppInfo.ProductPackageVersion.ToString(), Location = new Point(12, 38), AutoSize = true };
            var lblDescription = new Label { Text = CodeMsg.fAbout_AppDescription, Location = new Point(12, 62), AutoSize = true };
            var lblCompany = new Label { Text = App.AppInfo.CompanyName, Location = new Point(12, 96), AutoSize = true };
            var lnkWeb = new LinkLabel { Text = App.AppInfo.CompanyUri, Location = new Point(12, 120), AutoSize = true };
            var lnkEmail = new LinkLabel { Text = App.AppInfo.CompanyEmail, Location = new Point(12, 144), AutoSize = true };
            // At the default button size of 75×23, the button's right edge is at 368 and its
            // bottom at 188, inside the client area.
            var btnOk = new Button { Text = CodeMsg.Common_Ok, DialogResult = DialogResult.OK, Location = new Point(293, 165) };
            // A click calls HelpManager rather than opening the link's own text.
            lnkWeb.LinkClicked += (s, e) => HelpManager.ShowWebCompanyMain();
            lnkEmail.LinkClicked += (s, e) => HelpManager.SendEmail();

            Controls.AddRange(new Control[] { lblTitle, lblVersion, lblDescription, lblCompany, lnkWeb, lnkEmail, btnOk });
            // OK is both the accept and the cancel button, so Enter and Esc each close a modal
            // dialog with DialogResult.OK.
            AcceptButton = btnOk;
            CancelButton = btnOk;
        }
    }
}
