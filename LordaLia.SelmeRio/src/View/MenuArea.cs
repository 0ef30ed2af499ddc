/*
 * Moves the items of a context-menu strip into a host drop-down menu just after a begin marker,
 * tags them with the area name, and can show, hide or move them back. Create, Remove and
 * SetVisible find the area's items by scanning between the two markers for that tag, so both
 * markers must stay in the host menu while the area is created. Visibility is tracked both for the
 * whole area and for single items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LordaLia.SelmeRio.View
{
    public class MenuArea
    {
        #region Properties
        private readonly string _name;
        private readonly ContextMenuStrip _source;
        private bool _isCreated;
        private bool _areaVisibleState;
        /// <summary>
        /// Items hidden one by one through SetItemVisible; SetVisible(true) skips them, and Remove
        /// empties the list.
        /// </summary>
        private readonly List<ToolStripItem> _unvisibleItems = new List<ToolStripItem>();
        #endregion

        #region Constructor
        protected MenuArea() { }

        public MenuArea(string name, ContextMenuStrip source)
        {
            _name = name;
            _source = source;
        }
        #endregion

        #region Methods
        public string Name => _name;
        public ContextMenuStrip Source => _source;
        public ToolStripMenuItem Target { get; set; }
        public ToolStripItem ItemBegin { get; set; }
        public ToolStripItem ItemEnd { get; set; }

        public bool IsCreated()
        {
            return _isCreated;
        }
        public virtual void Create()
        {
            if (_isCreated || Source == null || Target == null || ItemBegin == null || ItemEnd == null)
            {
                return;
            }
            // Insertion starts right after the begin marker and keeps source order: with the
            // marker at index 3 and source items A and B, A lands at 4 and B at 5.
            int index = Target.DropDownItems.IndexOf(ItemBegin);
            // The loop always reads the first source item and ends only because each Insert takes
            // that item out of the source strip.
            while (_source.Items.Count > 0)
            {
                index++;
                ToolStripItem item = Source.Items[0];
                item.Tag = _name;
                Target.DropDownItems.Insert(index, item);
                // New items start hidden and appear only after SetVisible(true).
                item.Visible = false;
            }
            _isCreated = true;
        }
        public virtual void Remove()
        {
            _unvisibleItems.Clear();
            if (!_isCreated)
            {
                return;
            }
            int indexBegin = Target.DropDownItems.IndexOf(ItemBegin);
            int indexEnd = Target.DropDownItems.IndexOf(ItemEnd);
            // Walks backwards because each item is taken out of the host list, which would
            // shift later indexes.
            for (int i = indexEnd - 1; i > indexBegin; i--)
            {
                ToolStripItem item = Target.DropDownItems[i];
                if ((string)item.Tag == _name)
                {
                    // Items come back in reverse order, so a later Create reverses the source
                    // order. Mono's Add leaves the item in the host list, so it is taken out first.
                    Target.DropDownItems.RemoveAt(i);
                    _source.Items.Add(item);
                }
            }
            _isCreated = false;
        }
        public virtual void SetVisible(bool visible)
        {
            if (!_isCreated)
            {
                return;
            }
            _areaVisibleState = visible;
            int indexBegin = Target.DropDownItems.IndexOf(ItemBegin);
            int indexEnd = Target.DropDownItems.IndexOf(ItemEnd);
            for (int i = indexBegin + 1; i < indexEnd; i++)
            {
                ToolStripItem item = Target.DropDownItems[i];
                if ((string)item.Tag == _name)
                {
                    // Showing the area leaves individually hidden items hidden, while hiding the
                    // area hides them all.
                    if (visible && _unvisibleItems.Contains(item))
                    {
                        continue;
                    }
                    item.Visible = visible;
                }
            }
        }
        public void SetItemVisible(ToolStripItem item, bool value)
        {
            if (!_isCreated)
            {
                return;
            }
            // While the area is hidden the item's Visible is left alone here; the recorded choice
            // takes effect at the next SetVisible(true).
            if (_areaVisibleState)
            {
                item.Visible = value;
            }
            if (value)
            {
                _unvisibleItems.Remove(item);
            }
            else if (!_unvisibleItems.Contains(item))
            {
                _unvisibleItems.Add(item);
            }
        }
        #endregion
    }
}
