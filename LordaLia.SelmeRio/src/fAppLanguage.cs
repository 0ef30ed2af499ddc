using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// Asks for the interface language when the saved one is not among the installed cultures; the
    /// language selected when the window closes becomes the program's.
    /// </summary>
    public class fAppLanguage : Form
    {
        private readonly ComboBox _cmbLanguage;

        public fAppLanguage()
        {
            Text = App.AppInfo?.ProductName ?? string.Empty;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(300, 80);

            _cmbLanguage = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Location = new Point(12, 12),
                Width = 276,
                DisplayMember = nameof(CultureInfo.NativeName)
            };
            _cmbLanguage.Items.AddRange(App.AppCnf.EnabledCultures.Cast<object>().ToArray());
            if (_cmbLanguage.Items.Count > 0) _cmbLanguage.SelectedIndex = 0;

            var btnOk = new Button
            {
                Text = CodeMsg.Common_Ok,
                DialogResult = DialogResult.OK,
                Location = new Point(213, 45)
            };
            // shown by Application.Run, not as a dialog: a DialogResult does not close it
            btnOk.Click += (s, e) => Close();
            Controls.Add(_cmbLanguage);
            Controls.Add(btnOk);
            AcceptButton = btnOk;
            FormClosing += (s, e) =>
            {
                if (_cmbLanguage.SelectedItem is CultureInfo culture)
                {
                    App.AppCnf.CurrentUICulture = culture;
                }
            };
        }
    }
}
