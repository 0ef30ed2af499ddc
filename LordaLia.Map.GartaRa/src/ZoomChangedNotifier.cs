using System.Collections.Generic;
using LordaLia.Map.TMSymbolizers;

namespace LordaLia.Map.GartaRa
{
    /// <summary>
    /// Passes every zoom change of the map on to the registered targets, in registration order.
    /// </summary>
    internal class ZoomChangedNotifier
    {
        private readonly List<IZoomChangedNotifyTarget> _targets = new List<IZoomChangedNotifyTarget>();

        public void RegisterTarget(IZoomChangedNotifyTarget target)
        {
            if (!_targets.Contains(target))
                _targets.Add(target);
        }

        public void ZoomChanged(double zoom)
        {
            foreach (var target in _targets)
                target.ZoomChanged(zoom);
        }
    }
}
