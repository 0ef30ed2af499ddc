/*
 * Hosts a CheckBox in tool strips and status strips and exposes both the hosted control and its
 * Checked state. The constructor wraps a new CheckBox, keeps a typed reference to it, and turns
 * off docking and auto-size so the host is not sized automatically.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace LordaLia.SelmeRio.OwlWindowsForms
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip
                                       | ToolStripItemDesignerAvailability.StatusStrip)]
    public class ToolStripCheckBox : ToolStripControlHost
    {
        private readonly CheckBox _checkBoxBase;

        public ToolStripCheckBox() : base(new CheckBox())
        {
            _checkBoxBase = (CheckBox)Control;
            Dock = DockStyle.None;
            AutoSize = false;
        }

        public CheckBox ControlBase => _checkBoxBase;

        public bool Checked
        {
            get => _checkBoxBase.Checked;
            set => _checkBoxBase.Checked = value;
        }
    }
}
