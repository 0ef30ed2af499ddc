/*
 * Builds a topmost tool window with an optional system icon on the left, the message filling the
 * middle and an OK button at the bottom right. StartPosition is Manual, so the window's location
 * has to be set by the code that shows it. An empty caption falls back to the product name, or to
 * an empty title when AppInfo is null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// A small window with a message that does not stop the program; AppView.ToastNotificationShow
    /// places and shows it.
    /// </summary>
    internal class fToastNotification : Form
    {
        public fToastNotification(string text, string caption, MessageBoxIcon icon)
        {
            Text = string.IsNullOrEmpty(caption) ? App.AppInfo?.ProductName ?? string.Empty : caption;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(340, 110);
            BackColor = Color.LightSteelBlue;

            var img = GetIcon(icon);
            var picture = new PictureBox
            {
                Image = img?.ToBitmap(),
                SizeMode = PictureBoxSizeMode.CenterImage,
                Dock = DockStyle.Left,
                Width = img == null ? 8 : 48
            };
            var label = new Label
            {
                Text = text,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleLeft,
                Padding = new Padding(4)
            };
            var button = new Button
            {
                Text = CodeMsg.Common_Ok,
                DialogResult = DialogResult.OK,
                Size = new Size(75, 23),
                Anchor = AnchorStyles.Right | AnchorStyles.Bottom
            };
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            // The panel still has its default width here; the Right|Bottom anchor keeps this
            // margin as docking widens the panel.
            button.Location = new Point(bottom.Width - button.Width - 8, 4);
            // DialogResult alone closes only a modal form; Close also ends a form shown with Show.
            button.Click += (s, e) => Close();
            bottom.Controls.Add(button);

            // The bottom panel, added last, docks first, then the picture takes the left edge and
            // the label fills the rest.
            Controls.Add(label);
            Controls.Add(picture);
            Controls.Add(bottom);
            AcceptButton = button;
        }

        /// <summary>
        /// Icon values with no case here, such as None, give null, which hides the picture.
        /// </summary>
        private static Icon GetIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error;
                case MessageBoxIcon.Warning: return SystemIcons.Warning;
                case MessageBoxIcon.Information: return SystemIcons.Information;
                case MessageBoxIcon.Question: return SystemIcons.Question;
                default: return null;
            }
        }
    }
}
