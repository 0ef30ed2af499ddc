/*
 * Switches a whole set of map layers on or off by comparing each layer's and object's
 * VisibleAllowed with what is currently shown. Show and Hide first collect layer/object pairs into
 * lists, updating the layers' Visible flags as they go. They then pass each list to the map in one
 * HideMapObjects or ShowMapObjects call, hiding before showing. Complex guide group layers are
 * handled as whole subtrees through LayersTreeBypassingImp, while other root layers are compared
 * object by object. Nothing happens unless the map reports the OK state.
 */
using System.Collections.Generic;
using System.Linq;
using LordaLia.Map.GartaRa.Common;
using LordaLia.SelmeRio.Model.Map;

namespace LordaLia.SelmeRio.View.Map
{
    class MapLayersVisibleCntrl : ILayersVisibleCntrl
    {
        private readonly MapLayers _layers;
        private readonly ITMSoftMap _map;
        private bool _visible;

        public MapLayersVisibleCntrl(MapLayers layers, ITMSoftMap map)
        {
            _layers = layers;
            _map = map;
        }

        /// <summary>
        /// Позволяет задать свойство видимости всего набора слоёв
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                // Assigning the same value again does nothing; a new value is stored even when
                // Validate then fails and nothing is redrawn.
                if (_visible == value)
                    return;
                _visible = value;
                if (_visible)
                    Show();
                else Hide();
            }
        }

        public void Show()
        {
            if (!Validate())
                return;
            List<KeyValuePair<MapLayer, IEnumerable<MapObject>>> hideList = new List<KeyValuePair<MapLayer, IEnumerable<MapObject>>>();
            List<KeyValuePair<MapLayer, IEnumerable<MapObject>>> showList = new List<KeyValuePair<MapLayer, IEnumerable<MapObject>>>(); ;
            // For plain root layers an object is shown when it is allowed but not visible, and
            // hidden when it is visible but not allowed; objects already in the right state go
            // into neither list.
            foreach (var l in _layers.RootLayers.Where(p => p.GuideGroup != MapLayer.MapGuideGroupEnum.Complex))
            {
                List<MapObject> showObj = new List<MapObject>();
                List<MapObject> hideObj = new List<MapObject>();
                foreach (var mObj in l.MapObjects)
                {
                    if (mObj.VisibleAllowed && !mObj.IsVisible())
                        showObj.Add(mObj);
                    else if (!mObj.VisibleAllowed && mObj.IsVisible())
                        hideObj.Add(mObj);
                }
                if (showObj.Count > 0)
                    showList.Add(new KeyValuePair<MapLayer, IEnumerable<MapObject>>(l, showObj));
                if(hideObj.Count > 0)
                    hideList.Add(new KeyValuePair<MapLayer, IEnumerable<MapObject>>(l, hideObj));
                // Only the layer flag is set here; the map changes come from the per-object lists
                // above.
                l.Visible = l.VisibleAllowed;
            }
            foreach(var l in _layers.RootLayers.Where(p => p.GuideGroup == MapLayer.MapGuideGroupEnum.Complex))
            {
                if (l.VisibleAllowed)
                {
                    List<MapObject> lMapObjects;
                    // A layer already marked visible is not sent again, but its descendants are
                    // still checked one by one.
                    if (!l.Visible)
                    {
                        // Objects marked Hidden are left out when a layer is turned on, while the
                        // whole object list is sent when a layer is turned off.
                        lMapObjects = l.MapObjects.Where(p => !p.Hidden).ToList();
                        showList.Add(new KeyValuePair<MapLayer, IEnumerable<MapObject>>(l, lMapObjects));
                        l.Visible = true;
                    }
                    foreach (var cl in LayersTreeBypassingImp(l.ChildLayers))
                    {
                        if (cl.VisibleAllowed)
                        {
                            if (!cl.Visible)
                            {
                                lMapObjects = cl.MapObjects.Where(p => !p.Hidden).ToList();
                                showList.Add(new KeyValuePair<MapLayer, IEnumerable<MapObject>>(cl, lMapObjects));
                                cl.Visible = true;
                            }
                        }
                        else if (cl.Visible)
                        {
                            hideList.Add(new KeyValuePair<MapLayer, IEnumerable<MapObject>>(cl, cl.MapObjects));
                            cl.Visible = false;
                        }
                    }
                }
                else if (l.Visible)
                {
                    hideList.Add(new KeyValuePair<MapLayer, IEnumerable<MapObject>>(l, l.MapObjects));
                    l.Visible = false;
                    foreach (var cl in LayersTreeBypassingImp(l.ChildLayers).Where(p => p.Visible))
                    {
                        hideList.Add(new KeyValuePair<MapLayer, IEnumerable<MapObject>>(cl, cl.MapObjects));
                        cl.Visible = false;
                    }
                }
            }
            // Empty lists are not sent, so a pass with nothing to change makes no map request.
            if (hideList.Count > 0)
                _map.HideMapObjects(hideList);
            if (showList.Count > 0)
                _map.ShowMapObjects(showList, false);
        }

        public void Hide()
        {
            if (!Validate())
                return;
            List<KeyValuePair<MapLayer, IEnumerable<MapObject>>> hideList = new List<KeyValuePair<MapLayer, IEnumerable<MapObject>>>();
            foreach (var l in _layers.RootLayers.Where(p => p.Visible))
            {
                // Root layers are queued even if none of their objects is visible, while
                // descendants below are queued only when they have visible objects.
                List<MapObject> lMapObjects = l.MapObjects.Where(p => p.IsVisible()).ToList();
                hideList.Add(new KeyValuePair<MapLayer, IEnumerable<MapObject>>(l, lMapObjects));
                l.Visible = false;
                if (l.GuideGroup == MapLayer.MapGuideGroupEnum.Complex)
                {
                    foreach (var cl in LayersTreeBypassingImp(l.ChildLayers).Where(p => p.Visible))
                    {
                        lMapObjects = cl.MapObjects.Where(p => p.IsVisible()).ToList();
                        if (lMapObjects.Count > 0)
                            hideList.Add(new KeyValuePair<MapLayer, IEnumerable<MapObject>>(cl, lMapObjects));
                        cl.Visible = false;
                    }
                }
            }
            if (hideList.Count > 0)
                _map.HideMapObjects(hideList);
        }

        private bool Validate()
        {
            // A null map gives null, which is not OK, so Show and Hide then do nothing.
            return _map?.State == MapControlStateEnum.OK;
        }

        /// <summary>
        /// Обходит всё дерево слоёв от входной точки до самых последних листьев
        /// и возвращает абсолютно все слои дерева
        /// </summary>
        /// <param name="layers">
        /// Список слоёв, самый первый слой вернётся как есть,
        /// со всеми потомками не только родительским
        /// </param>
        /// <returns>Перечисление всех слоёв дерева</returns>
        private IEnumerable<MapLayer> LayersTreeBypassingImp(IEnumerable<MapLayer> layers)
        {
            // Depth-first, parent before children: roots A(B(C)) and D yield A, B, C, D; null
            // entries are skipped.
            foreach (var lr in layers)
            {
                if (lr != null)
                {
                    yield return lr;
                    foreach (var c in LayersTreeBypassingImp(lr.ChildLayers))
                        yield return c;
                }
            }
        }
    }
}
