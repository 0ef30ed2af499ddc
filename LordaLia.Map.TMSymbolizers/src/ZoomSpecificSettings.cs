/*
 * Picks the image and size for a zoom from entries sorted by their starting zoom.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace LordaLia.Map.TMSymbolizers
{
    public interface IZoomChangedNotifyTarget
    {
        void SetZoomingEnabled(bool enabled, double currentZoom);
        void ZoomChanged(double zoom);
    }
    public class ZoomSpecificSettings
    {
        private readonly List<(double, (Image, Size))> _zoomings;
        public ZoomSpecificSettings(List<(double zoomFrom, (Image img, Size size) data)> zoomings)
        {
            _zoomings = zoomings;
            // Sorting is in place, so the caller's list is reordered too.
            _zoomings.Sort((a,b) => a.Item1.CompareTo(b.Item1));
        }

        public (Image img, Size size) GetImageForZoom(double zoom)
        {
            var (zoomFrom, data) = _zoomings.LastOrDefault((p) => (p.Item1 <= zoom));
            // With no match, the default tuple has zoomFrom 0, so the first entry is returned.
            // Example: starts 0 and 5 give the 0 entry at zoom 3 and the 5 entry at zoom 7.
            return (zoomFrom != 0d) ? data : _zoomings[0].Item2;
        }
    }
}
