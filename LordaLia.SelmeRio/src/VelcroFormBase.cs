/*
 * Keeps a form at a fixed offset from a chosen anchor point on its owner's bounds. Show records
 * the offset between the form's current position and that anchor, then subscribes to the owner's
 * Move and Resize events. Each of those events moves the form so the offset holds, and closing the
 * form removes both handlers.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// A tool window that sticks to a corner of its owner: it is placed there when shown and
    /// follows the owner when the owner moves or changes size.
    /// </summary>
    internal class VelcroFormBase : Form
    {
        private Form _owner;
        private FormsViewManager.FormPositionEnum _position;
        private Point _offset;

        public void Show(Form owner, FormsViewManager.FormPositionEnum position)
        {
            _owner = owner;
            _position = position;
            // The offset uses the form's Left and Top at the moment of the call, so the form must
            // already be placed before Show. For example, with RightTop, an owner whose Right is
            // 800 and Top is 100, and a form at (810, 100), the offset is (10, 0).
            _offset = new Point(Left - GetAnchor().X, Top - GetAnchor().Y);
            owner.Move += Owner_Changed;
            owner.Resize += Owner_Changed;
            FormClosed += (s, e) =>
            {
                owner.Move -= Owner_Changed;
                owner.Resize -= Owner_Changed;
            };
            Show(owner);
        }

        private Point GetAnchor()
        {
            var r = _owner.Bounds;
            switch (_position)
            {
                case FormsViewManager.FormPositionEnum.LeftBottom: return new Point(r.Left, r.Bottom);
                case FormsViewManager.FormPositionEnum.RightTop: return new Point(r.Right, r.Top);
                case FormsViewManager.FormPositionEnum.RightBottom: return new Point(r.Right, r.Bottom);
                case FormsViewManager.FormPositionEnum.Center: return new Point((r.Left + r.Right) / 2, (r.Top + r.Bottom) / 2);
                // Any other position anchors to the owner's top-left corner.
                default: return r.Location;
            }
        }

        private void Owner_Changed(object sender, System.EventArgs e)
        {
            // A minimized owner's Bounds do not show where it sits on screen, so the form keeps
            // its place until the owner next moves or resizes.
            if (_owner.WindowState == FormWindowState.Minimized) return;
            var anchor = GetAnchor();
            Location = new Point(anchor.X + _offset.X, anchor.Y + _offset.Y);
        }
    }
}
