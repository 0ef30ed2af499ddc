/*
 * Builds a borderless, topmost splash window that shows the product name, package version and
 * company from App.AppInfo, or an empty label when that is null. SplashClose lets a thread other
 * than the window's own close it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The start-up window shown on its own thread while the program loads; SplashClose closes it
    /// from any thread.
    /// </summary>
    public class fAppSplash : Form
    {
        public fAppSplash()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(400, 160);
            BackColor = Color.LightSteelBlue;

            var info = App.AppInfo;
            Controls.Add(new Label
            {
                Text = info == null ? string.Empty : $"{info.ProductName}\r\n{info.ProductPackageVersion}\r\n\r\n{info.CompanyName}",
                Font = new Font(Font.FontFamily, 12F, FontStyle.Bold),
                ForeColor = Color.White,
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill
            });
        }

        public void SplashClose()
        {
            if (IsDisposed) return;
            // From another thread the close is posted to the window's own thread with BeginInvoke,
            // which returns without waiting. A window already disposed returns at once instead.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(Close));
            }
            else
            {
                Close();
            }
        }
    }
}
