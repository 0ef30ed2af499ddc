using System;
using System.Drawing;
using System.Windows.Forms;

namespace LordaLia.Map.GartaRa
{
    /// <summary>
    /// Navigator: the whole map as a picture with a frame round the part the map box shows. Clicking or
    /// dragging moves the frame there (its centre follows the mouse) and reports the new frame.
    /// </summary>
    public class MiniMap : Panel
    {
        public delegate void MiniMapChangedHandler(Rectangle activeRectangle);

        private Rectangle _activeRectangle;
        private bool _dragging;

        public event MiniMapChangedHandler MiniMapChanged;

        public MiniMap()
        {
            DoubleBuffered = true;
            BackgroundImageLayout = ImageLayout.Stretch;
        }

        /// <summary>
        /// Sets the frame of the visible part, in pixels of this control.
        /// </summary>
        public void SetNextActiveRectangle(Rectangle rect)
        {
            _activeRectangle = rect;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(Color.Red, 2))
            {
                e.Graphics.DrawRectangle(pen, _activeRectangle);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            _dragging = true;
            MoveActiveRectangle(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragging)
                MoveActiveRectangle(e.Location);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!_dragging)
                return;
            _dragging = false;
            MoveActiveRectangle(e.Location);
            MiniMapChanged?.Invoke(_activeRectangle);
        }

        private void MoveActiveRectangle(Point center)
        {
            _activeRectangle.X = center.X - _activeRectangle.Width / 2;
            _activeRectangle.Y = center.Y - _activeRectangle.Height / 2;
            Invalidate();
        }
    }
}
