/*
 * Holds layer icons with their draw offsets, plus cursors, copied from caller-supplied
 * dictionaries at construction, and answers lookups by enum key.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LordaLia.Map.GartaRa.Common;

namespace LordaLia.Map.GartaRa
{
    /// <summary>
    /// 外部资源配置管理器
    /// </summary>
    internal class ExtResources
    {
        private readonly Dictionary<LayerImageEnum, (Image Icon, Point IconOffset)> _images
                = new Dictionary<LayerImageEnum, (Image Icon, Point IconOffset)>();
        private readonly Dictionary<CursorEnum, Cursor> _cursors = new Dictionary<CursorEnum, Cursor>();

        private ExtResources() { }
        public ExtResources(Dictionary<LayerImageEnum, (Image Icon, Point IconOffset)> images,
                            Dictionary<CursorEnum, Cursor> cursors)
        {
            // Copies the entries, so later changes to the passed dictionaries are not seen here;
            // the images and cursors themselves are shared.
            foreach (var pair in images)
                _images[pair.Key] = pair.Value;
            foreach (var pair in cursors)
                _cursors[pair.Key] = pair.Value;
        }

        public (Image image, Point offset) GetImage(LayerImageEnum imageType)
        {
            if (_images.TryGetValue(imageType, out var img))
                return img;
            // An unknown key gives a null image and a zero offset.
            return default;
        }

        public Cursor GetRouteInputStateCursor(InputRouteStateEnum state)
        {
            // A state with no matching cursor falls through to the default cursor, but a listed
            // state whose cursor was not supplied throws KeyNotFoundException.
            if (state == InputRouteStateEnum.RouteBegin) return _cursors[CursorEnum.RouteBegin];
            else if (state == InputRouteStateEnum.RouteVia) return _cursors[CursorEnum.RouteVia];
            else if (state == InputRouteStateEnum.RouteEnd) return _cursors[CursorEnum.RouteEnd];
            return Cursors.Default;
        }

        /// <summary>
        /// Throws KeyNotFoundException if the Center cursor was not supplied.
        /// </summary>
        public Cursor GetCenterZoomCursor()
        {
            return _cursors[CursorEnum.Center];
        }


    }
}
