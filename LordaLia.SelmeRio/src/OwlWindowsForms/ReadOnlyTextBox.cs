/*
 * A TextBox that stays read-only and hides its caret. The constructor sets the base ReadOnly, the
 * new property reports true and ignores writes, and the GotFocus handler calls HideCaret from
 * user32 on the control's handle.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LordaLia.SelmeRio.OwlWindowsForms
{
    public class ReadOnlyTextBox : TextBox
    {
        public ReadOnlyTextBox()
        {
            base.ReadOnly = true;
            GotFocus += TextBoxGotFocus;
        }

        /// <summary>
        /// This hides rather than overrides the base property, so code holding a plain TextBox
        /// reference still reaches the base setter.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool ReadOnly
        {
            get => true;
            set
            {
                // do nothing
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool HideCaret(IntPtr hWnd);

        private void TextBoxGotFocus(object sender, EventArgs args)
        {
            HideCaret(Handle);
        }
    }
}
