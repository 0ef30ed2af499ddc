/*
 * Edits a template name in a text box and commits it only through Accept. The OK button has no
 * DialogResult of its own, so the window stays open until Accept sets OK. In mode 2 the new name
 * goes through AppViewManager.TryConsTemplateReplaceName; in any other mode only the item's Name
 * changes before the item is handed back.
 */
using System.Drawing;
using System.Windows.Forms;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// Asks for a consignment template's name. Mode 2 renames a saved template in place; OK gives
    /// the template with its new name in ResultConsTitle.
    /// </summary>
    public class fConsSavePrompted : Form
    {
        private readonly ConsTitleElement _item;
        private readonly int _mode;
        private readonly TextBox _txtName;

        public fConsSavePrompted(ConsTitleElement item, int mode, string name)
        {
            _item = item;
            _mode = mode;
            Text = App.AppInfo?.ProductName ?? string.Empty;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 80);

            _txtName = new TextBox
            {
                Location = new Point(12, 12),
                Width = 336,
                Text = string.IsNullOrWhiteSpace(name) ? item?.Name : name
            };
            var btnOk = new Button { Text = CodeMsg.Common_Ok, Location = new Point(192, 45) };
            var btnCancel = new Button { Text = CodeMsg.Common_Cancel, DialogResult = DialogResult.Cancel, Location = new Point(273, 45) };
            btnOk.Click += (s, e) => Accept();

            Controls.Add(_txtName);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public ConsTitleElement ResultConsTitle { get; private set; }

        private void Accept()
        {
            var newName = _txtName.Text.Trim();
            // With no item, or an empty name after trimming, nothing happens and the window stays
            // open.
            if (_item == null || newName.Length == 0) return;

            var oldName = _item.Name;
            // The name is set before the replace call, which reads it from the item. On failure
            // the old name is put back, so the item ends unchanged and the window stays open.
            _item.Name = newName;
            if (_mode == 2 && !AppViewManager.TryConsTemplateReplaceName(_item))
            {
                _item.Name = oldName;
                return;
            }

            ResultConsTitle = _item;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
