/*
 * Edits App.AppCnf live in a property grid and leaves the choice of keeping the edits to the
 * FormClosed handler. That handler saves the settings when DialogResult is OK and reloads the
 * saved values otherwise. So Cancel, the close box, and Reset followed by Cancel all end with the
 * stored settings. Restart saves, marks the dialog OK, closes it and then asks ExitManager for a
 * restart.
 */
using System.Drawing;
using System.Windows.Forms;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The program's settings (App.AppCnf) in a property grid. OK saves them, Cancel reloads the saved
    /// ones, Reset returns them to their defaults, Restart saves them and starts the program again.
    /// </summary>
    public class fAppSetting : Form
    {
        public fAppSetting()
        {
            Text = App.AppInfo?.ProductName ?? string.Empty;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(520, 480);

            var grid = new PropertyGrid
            {
                Dock = DockStyle.Fill,
                ToolbarVisible = false,
                SelectedObject = App.AppCnf
            };
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 36, Width = ClientSize.Width };
            var btnReset = new Button { Text = CodeMsg.fAppSettings_Reset, Location = new Point(8, 6) };
            var btnRestart = new Button { Text = CodeMsg.fAppSettings_Restart, Location = new Point(89, 6) };
            // OK and Cancel are anchored right so they follow the right edge when the window is
            // resized. Cancel at 437 plus the default button width of 75 ends 8 pixels before the
            // initial width of 520.
            var btnOk = new Button { Text = CodeMsg.Common_Ok, DialogResult = DialogResult.OK, Location = new Point(356, 6), Anchor = AnchorStyles.Right | AnchorStyles.Top };
            var btnCancel = new Button { Text = CodeMsg.Common_Cancel, DialogResult = DialogResult.Cancel, Location = new Point(437, 6), Anchor = AnchorStyles.Right | AnchorStyles.Top };
            btnReset.Click += (s, e) =>
            {
                App.AppCnf.ResetByDefault();
                // ResetByDefault only changes the values in memory, and Refresh makes the grid
                // show them. They are kept only if the dialog then closes with OK.
                grid.Refresh();
            };
            btnRestart.Click += (s, e) =>
            {
                App.AppCnf.SaveAll();
                // Setting OK before Close makes the FormClosed handler take its save branch
                // instead of reloading.
                DialogResult = DialogResult.OK;
                Close();
                ExitManager.Exit(ExitManager.ExitReasonEnum.Restart);
            };
            FormClosed += (s, e) =>
            {
                if (DialogResult == DialogResult.OK)
                    App.AppCnf.SaveAll();
                else
                    App.AppCnf.ReloadAll();
            };

            bottom.Controls.AddRange(new Control[] { btnReset, btnRestart, btnOk, btnCancel });
            // The Fill grid goes in before the bottom panel so the panel is docked first and the
            // grid fills the remaining space.
            Controls.Add(grid);
            Controls.Add(bottom);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }
    }
}
