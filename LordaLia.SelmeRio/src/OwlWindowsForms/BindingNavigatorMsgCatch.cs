/*
 * Intercepts one chosen window message on a BindingNavigator and lets subscribers decide what
 * happens to it through the message's Result. Set CatchedMessage first. Each matching message
 * raises MessageRecieved, and the Result a handler leaves decides the outcome: normal processing
 * runs, the message is dropped, or a pressed move button is clicked again.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LordaLia.SelmeRio.OwlWindowsForms
{
    /// <summary>
    ///     Class to creat to prevent BindingNavigator double click cause crashing problem.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class BindingNavigatorMsgCatch : BindingNavigator
    {
        private const int MK_LBUTTON = 0x0201;
        /// <summary>
        /// The message number to intercept; it stays 0 until a caller sets it.
        /// </summary>
        public int CatchedMessage;

        public delegate void WndProcMessage(object sender, ref Message message);

        public event WndProcMessage MessageRecieved;

        private void OnMessageRecieved(ref Message message)
        {
            if (MessageRecieved != null)
                MessageRecieved(this, ref message);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg != CatchedMessage)
            {
                base.WndProc(ref m);
            }
            else
            {
                OnMessageRecieved(ref m);
                // A Result of zero or above gets normal handling. Negative values other than the
                // click case below are dropped without reaching the base class.
                if (m.Result.ToInt64() >= 0)
                {
                    base.WndProc(ref m);
                }
                else
                {
                    // -1 (MAXINT for 64-Bit!) denotes double click
                    // -2 denotes click
                    if ((m.Result.ToInt64() == -2) && (CatchedMessage == MK_LBUTTON)) //Handle Click Only
                    {
                        base.WndProc(ref m);
                        // After base handling, only the first of the four move buttons found
                        // pressed is clicked, so at most one navigation step fires.
                        if (MoveFirstItem.Pressed) //Position First
                            MoveFirstItem.PerformClick();
                        else if (MovePreviousItem.Pressed) //Position Previous
                            MovePreviousItem.PerformClick();
                        else if (MoveNextItem.Pressed) //Position Next
                            MoveNextItem.PerformClick();
                        else if (MoveLastItem.Pressed) //Position Last
                            MoveLastItem.PerformClick();
                    }
                }
            }
        }
    }
}
