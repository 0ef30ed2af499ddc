/*
 * Event arguments that carry the new map zoom value to zoom-change handlers.
 */
using System;

namespace LordaLia.Map.GartaRa.Common
{
    public class MapZoomArg : EventArgs
    {
        public MapZoomArg(double _new)
        {
            ZoomCurrent = _new;
        }

        public double ZoomCurrent { get; set; }
    }

}
