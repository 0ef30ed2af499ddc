using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// A date picker hosted on a tool strip.
    /// </summary>
    [System.Windows.Forms.Design.ToolStripItemDesignerAvailability(System.Windows.Forms.Design.ToolStripItemDesignerAvailability.ToolStrip | System.Windows.Forms.Design.ToolStripItemDesignerAvailability.StatusStrip)]
    public class ToolStripDateTime : ToolStripControlHost
    {
        public ToolStripDateTime()
            : base(new DateTimePickerText())
        {
        }

        /// <summary>
        /// The hosted picker, for setting its format, range and events directly.
        /// </summary>
        public DateTimePickerText DateTimePickerBase => (DateTimePickerText)Control;
    }

    /// <summary>
    /// The picker a ToolStripDateTime hosts.
    /// </summary>
    public class DateTimePickerText : DateTimePicker
    {
    }
}
