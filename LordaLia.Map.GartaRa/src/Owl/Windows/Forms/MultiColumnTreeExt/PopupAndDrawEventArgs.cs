/*
 * Two event-argument types: one holds a settable Size for a popup, the other hands drawing code a
 * Graphics and Rectangle fixed at construction.
 */
using System.Drawing;

namespace Owl.Windows.Forms.MultiColumnTreeExt
{
    public class PopupEventArgs : System.EventArgs
    {
        public PopupEventArgs() { }
        /// <summary>
        /// Stays Size.Empty (0 by 0) unless a handler assigns it.
        /// </summary>
        public Size Size { get; set; }
    }

    public class DrawEventArgs : System.EventArgs
    {
        public DrawEventArgs(System.Drawing.Graphics g, System.Drawing.Rectangle rect)
        {
            this.Graphics = g;
            this.Rectangle = rect;
        }

        public System.Drawing.Graphics Graphics { get; }
        public System.Drawing.Rectangle Rectangle { get; }
    }
}
