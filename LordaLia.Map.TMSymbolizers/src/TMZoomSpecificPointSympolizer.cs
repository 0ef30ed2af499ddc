/*
 * Shows a raster point symbol whose image and size come from ZoomSpecificSettings. It starts with
 * the zoom 0 image, and once zooming is enabled each ZoomChanged swaps image, size and offset. The
 * offset moves the symbol up by half the image height from the base offset. Size ignores
 * assignment, and Symbol hides the base setter.
 */
using SharpMap.Rendering.Symbolizer;
using System.Drawing;

namespace LordaLia.Map.TMSymbolizers
{
    public class TMZoomSpecificPointSympolizer : RasterPointSymbolizer, IZoomChangedNotifyTarget
    {
        private readonly ZoomSpecificSettings _settings;
        private Point _baseOffset;
        private bool _zoomingEnabled = false;
        private Image _zoomImage;
        private Size _zoomSize;
        private Size _size;
        public TMZoomSpecificPointSympolizer(ZoomSpecificSettings settings, Point baseOffset)
        {
            _settings = settings;
            _baseOffset = baseOffset;
            var offset = baseOffset;
            (var img, var siz) = _settings.GetImageForZoom(0);
            _zoomImage = img;
            _zoomSize = siz;
            offset.Y -= _zoomSize.Height / 2;
            Offset = offset;
            // Size is the image size scaled by the base Scale.
            _size = new Size((int)(Scale * _zoomSize.Width), (int)(Scale * _zoomSize.Height));
            base.Symbol = _zoomImage;
        }

        public new Image Symbol { get => base.Symbol; private set { } }


        public void SetZoomingEnabled(bool enabled, double currentZoom)
        {
            // A repeated value returns early; disabling leaves the last image in place, since
            // ZoomChanged then returns at once.
            if (_zoomingEnabled == enabled) return;
            _zoomingEnabled = enabled;
            ZoomChanged(currentZoom);
        }

        public void ZoomChanged(double newZoom)
        {
            if (_zoomingEnabled is false) return;
            (var img, var siz) = _settings.GetImageForZoom(newZoom);
            _zoomImage = img;
            _zoomSize = siz;
            _size = new Size((int)(Scale * _zoomSize.Width), (int)(Scale * _zoomSize.Height));
            // Example: base offset (3, 10) and height 20 give offset (3, 0). With no image the
            // offset is reset to zero.
            if (_zoomImage != null)
                Offset = new PointF(_baseOffset.X, _baseOffset.Y - _zoomSize.Height / 2);
            else
                Offset = new PointF(0, 0);
            base.Symbol = _zoomImage;
            return;
        }

        public override Size Size { get => _size; set { } }
    }
}
