/*
 * Keeps a set of named menu areas whose items are placed into one host drop-down menu between two
 * marker items. The constructor checks the markers and records their shared parent menu. AddMenu
 * passes that parent and both markers to each area, and the bulk methods forward to every
 * registered area in the order it was added. An area added after CreateAll stays outside the menu
 * until CreateAll or its own Create runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LordaLia.SelmeRio.View
{
    public class AddInMenuManager
    {
        #region Properties
        private readonly ToolStripMenuItem _target;
        private readonly ToolStripItem _itemBegin;
        private readonly ToolStripItem _itemEnd;
        private readonly bool _state = false;
        private readonly List<MenuArea> _areas = new List<MenuArea>(20);
        #endregion

        #region Constructor
        protected AddInMenuManager() { }
        public AddInMenuManager(ToolStripItem itemBegin, ToolStripItem itemEnd)
        {
            // Both markers must sit in the same parent, and that parent must be a menu item.
            // Otherwise State stays false and AddMenu hands out null references, so Create on
            // those areas does nothing.
            if (itemBegin == null || itemEnd == null || itemBegin.OwnerItem == null || !itemBegin.OwnerItem.Equals(itemEnd.OwnerItem) || !(itemBegin.OwnerItem is ToolStripMenuItem))
            {
                return;
            }
            _itemBegin = itemBegin;
            _itemEnd = itemEnd;
            _target = (ToolStripMenuItem)itemEnd.OwnerItem;
            _state = true;
        }
        public bool State => _state;
        #endregion

        #region Methods
        public void AddMenu(MenuArea area)
        {
            if (string.IsNullOrWhiteSpace(area?.Name) || area.Source == null)
            {
                return;
            }
            area.Target = _target;
            area.ItemBegin = _itemBegin;
            area.ItemEnd = _itemEnd;
            _areas.Add(area);
        }
        public void RemoveMenu(string areaName)
        {
            RemoveMenuImp(GetMenuArea(areaName));
        }
        public void RemoveMenu(MenuArea area)
        {
            RemoveMenuImp(area);
        }
        public MenuArea GetMenuArea(string name)
        {
            // Names are not checked for duplicates when areas are added, so with two areas of one
            // name the first one added is returned.
            return _areas.FirstOrDefault(p => p.Name == name);
        }
        public void CreateAll()
        {
            _areas.ForEach(p => p.Create());
        }
        public void SetVisibleAll(bool visible)
        {
            _areas.ForEach(p => p.SetVisible(visible));
        }
        public void RemoveAll()
        {
            // Areas stay registered after this, so CreateAll can put their items back; RemoveMenu
            // also drops the area from the list.
            _areas.ForEach(p => p.Remove());
        }

        private void RemoveMenuImp(MenuArea area)
        {
            if (area != null)
            {
                area.Remove();
                _areas.Remove(area);
            }
        }
        #endregion
    }
}
