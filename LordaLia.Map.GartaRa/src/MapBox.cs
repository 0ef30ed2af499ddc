using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GeoAPI.Geometries;
using LordaLia.Map.GartaRa.Common;

namespace LordaLia.Map.GartaRa
{
    /// <summary>
    /// The control that shows the map: the image of SharpMap.Map at the control's size, zoomed by the
    /// mouse wheel (about the point under the mouse) and panned by dragging with the left button.
    /// Every change of the view made here is reported by MapZoomChanged and MapCenterChanged.
    /// </summary>
    public class MapBox : Control
    {
        public delegate void MapZoomHandler(double zoom, Envelope mapEnvelope);

        public delegate void MapCenterChangedHandler(Coordinate center);

        private readonly SharpMap.Map _map = new SharpMap.Map();
        private Image _image;
        private Point _dragStart;
        private Point _dragOffset;
        private bool _dragging;
        private readonly Timer _hoverTimer = new Timer { Interval = SystemInformation.MouseHoverTime };

        public event MapZoomHandler MapZoomChanged;

        public event MapCenterChangedHandler MapCenterChanged;

        public MapBox()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
                     ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            _map.Size = ClientSize;
            _hoverTimer.Tick += HoverTimer_Tick;
        }

        public SharpMap.Map Map => _map;

        /// <summary>
        /// With Ctrl held, a wheel step zooms this many times finer.
        /// </summary>
        public double FineZoomFactor { get; set; } = 10;

        /// <summary>
        /// Zoom per wheel step, in tenths: -2 makes a step forward show 0.8 of the width.
        /// </summary>
        public double WheelZoomMagnitude { get; set; } = -2;

        public float QueryGrowFactor { get; set; } = 5f;

        public bool ShowProgressUpdate { get; set; }

        /// <summary>
        /// When off, RefreshForce(false) leaves the image as it is; RefreshForce(true) still redraws.
        /// </summary>
        public bool AutoRefreshEnabled { get; set; } = true;

        /// <summary>
        /// When off, a change of the control's size only resizes the view, without a redraw or an event.
        /// </summary>
        public bool SizeChangedEventEnabled { get; set; } = true;

        public void RefreshForce(bool force)
        {
            if (!force && !AutoRefreshEnabled)
                return;
            var image = _map.GetMap();
            _image?.Dispose();
            _image = image;
            Invalidate();
        }

        public void ZoomToBox(Envelope box)
        {
            if (box == null || box.IsNull)
                return;
            _map.ZoomToBox(box);
            OnViewChanged(true);
        }

        /// <summary>
        /// Shows all the given layers that hold data; nothing happens when none does.
        /// </summary>
        public void ZoomToBox(List<TmLayers.ITmBaseLayer> layers)
        {
            var box = new Envelope();
            foreach (var layer in layers)
                box.ExpandToInclude(layer.Envelope);
            ZoomToBox(box);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (ClientSize.Width <= 0 || ClientSize.Height <= 0)
                return;
            _map.Size = ClientSize;
            if (SizeChangedEventEnabled)
                OnViewChanged(true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(_map.BackColor.IsEmpty ? BackColor : _map.BackColor);
            if (_image != null)
                e.Graphics.DrawImageUnscaled(_image, _dragOffset);
            base.OnPaint(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            var fine = (ModifierKeys & Keys.Control) == Keys.Control ? FineZoomFactor : 1;
            var scaleBase = 1 + WheelZoomMagnitude / (10 * fine);
            var before = _map.ImageToWorld(e.Location);
            _map.Zoom *= Math.Pow(scaleBase, e.Delta / 120.0);
            // the point under the mouse stays where it was
            var after = _map.ImageToWorld(e.Location);
            var center = _map.Center;
            _map.Center = new Coordinate(center.X + before.X - after.X, center.Y + before.Y - after.Y);
            OnViewChanged(true);
        }

        // MouseHover comes after every rest of the mouse on the map, not only once an entry: the timer raises it again.
        protected override void OnMouseHover(EventArgs e)
        {
            _hoverTimer.Stop();
            base.OnMouseHover(e);
        }

        private void HoverTimer_Tick(object sender, EventArgs e)
        {
            OnMouseHover(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _hoverTimer.Stop();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _hoverTimer.Stop();
            Focus();
            if (e.Button == MouseButtons.Left)
            {
                _dragging = true;
                _dragStart = e.Location;
                _dragOffset = Point.Empty;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            _hoverTimer.Stop();
            if (_dragging)
            {
                _dragOffset = IsPan(e.Location) ? new Point(e.X - _dragStart.X, e.Y - _dragStart.Y) : Point.Empty;
                Invalidate();
            }
            else
                _hoverTimer.Start();
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_dragging)
            {
                _dragging = false;
                var offset = new Point(e.X - _dragStart.X, e.Y - _dragStart.Y);
                _dragOffset = Point.Empty;
                if (IsPan(e.Location))
                {
                    var center = _map.Center;
                    _map.Center = new Coordinate(center.X - offset.X * _map.PixelWidth, center.Y + offset.Y * _map.PixelHeight);
                    OnViewChanged(false);
                }
            }
            base.OnMouseUp(e);
        }

        // The click that ends a pan is no click on the map.
        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && IsPan(e.Location)) return;
            base.OnMouseClick(e);
        }

        // A release within the drag size about the press is a click, as a mouse often moves a pixel while clicking; beyond it, a pan.
        private bool IsPan(Point location) =>
            Math.Abs(location.X - _dragStart.X) > SystemInformation.DragSize.Width / 2 || Math.Abs(location.Y - _dragStart.Y) > SystemInformation.DragSize.Height / 2;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _image?.Dispose();
                _hoverTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void OnViewChanged(bool zoomChanged)
        {
            RefreshForce(false);
            if (zoomChanged)
                MapZoomChanged?.Invoke(_map.Zoom, _map.Envelope);
            MapCenterChanged?.Invoke(_map.Center);
        }
    }
}
