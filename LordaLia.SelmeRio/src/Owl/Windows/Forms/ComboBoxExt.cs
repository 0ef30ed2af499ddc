using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// The combo box that ToolStripComboBox hosts, so DataSource binding can be used on a strip.
    /// </summary>
    public class ComboBoxExt : ComboBox
    {
    }
}
