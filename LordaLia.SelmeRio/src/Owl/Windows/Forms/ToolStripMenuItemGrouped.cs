using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// A menu item checked as one of a group: clicking it checks it and unchecks the other grouped
    /// items of the same menu. A click on the item already checked raises ClickOnCheckedItem
    /// instead of Click.
    /// </summary>
    public class ToolStripMenuItemGrouped : ToolStripMenuItem
    {
        public event EventHandler ClickOnCheckedItem;

        public ToolStripMenuItemGrouped()
        {
        }

        public ToolStripMenuItemGrouped(string text, Image image, EventHandler onClick)
            : base(text, image, onClick)
        {
        }

        protected override void OnClick(EventArgs e)
        {
            if (Checked)
            {
                ClickOnCheckedItem?.Invoke(this, e);
                return;
            }

            if (Owner != null)
            {
                foreach (var item in Owner.Items.OfType<ToolStripMenuItemGrouped>().Where(p => p != this))
                {
                    item.Checked = false;
                }
            }
            Checked = true;
            base.OnClick(e);
        }
    }
}
