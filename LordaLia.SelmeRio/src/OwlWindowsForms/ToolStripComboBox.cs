/*
 * Hosts a ComboBoxExt in tool strips, context menus and status strips and passes DataSource,
 * DisplayMember and ValueMember straight to it. The constructor wraps a new ComboBoxExt, keeps a
 * typed reference, and disables docking and auto-size. It also makes the list drop-down only, so
 * users pick an item but cannot type text.
 */
using Owl.Windows.Forms;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace LordaLia.SelmeRio.OwlWindowsForms
{
    // Subclassed ToolStripComboBox to have access to ComboBox methods,
    // These are required if we want to set ComboBox data programmatically 
    // using DataSource.
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip |
                                       ToolStripItemDesignerAvailability.ContextMenuStrip |
                                       ToolStripItemDesignerAvailability.StatusStrip)]
    public class ToolStripComboBox : ToolStripControlHost
    {
        private readonly ComboBoxExt _comboBoxBase;

        public ToolStripComboBox()
            : base(new ComboBoxExt())
        {
            _comboBoxBase = (ComboBoxExt)Control;
            Dock = DockStyle.None;
            AutoSize = false;
            _comboBoxBase.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Typed as ComboBox, so callers need a cast to reach ComboBoxExt members.
        /// </summary>
        public ComboBox ControlBase => _comboBoxBase;

        /// <summary>
        /// Each of these properties reads and writes the hosted control directly, with no state
        /// kept here.
        /// </summary>
        public object DataSource
        {
            get => _comboBoxBase.DataSource;
            set => _comboBoxBase.DataSource = value;
        }

        public string DisplayMember
        {
            get => _comboBoxBase.DisplayMember;
            set => _comboBoxBase.DisplayMember = value;
        }

        public string ValueMember
        {
            get => _comboBoxBase.ValueMember;
            set => _comboBoxBase.ValueMember = value;
        }
    }
}
