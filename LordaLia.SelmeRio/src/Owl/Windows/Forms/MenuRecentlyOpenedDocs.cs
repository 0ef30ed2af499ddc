/*
 * Keeps a most-recently-used list as the drop-down items of a parent menu item, newest first and
 * at most MaxItems long. Add keys each entry by the object's hash code, stored as the menu item's
 * Name, so adding an object already present moves its item to the top instead of duplicating it.
 * Clicking an item also moves it to the top, then passes the object in its Tag to the click
 * callback.
 */
using System;
using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    /// <summary>
    ///   Класс для работы с пунктом меню для последних документов.
    /// </summary>
    /// <typeparam name="T">Тип элемента меню.</typeparam>
    internal class MenuRecentlyOpenedDocs<T> where T : class
    {
        /// <summary>
        ///   Родительский.
        /// </summary>
        private readonly ToolStripDropDownItem _parentItem;
        /// <summary>
        /// Receives the source object of a clicked item; when null, clicks only reorder the list.
        /// </summary>
        private readonly Action<T> _actionClick;
        /// <summary>
        ///   Макс. кол-во элементов в списке.
        /// </summary>
        private int _maxItems;

        // ReSharper disable once UnusedMember.Local
        private MenuRecentlyOpenedDocs()
        {
        }

        public MenuRecentlyOpenedDocs(ToolStripDropDownItem parentItem, Action<T> actionClick,
            int maxItems)
        {
            _parentItem = parentItem;
            _actionClick = actionClick;
            _maxItems = maxItems;
        }

        public int MaxItems
        {
            get
            {
                return _maxItems;
            }
            set
            {
                // Zero, negative or unchanged values are ignored; shrinking trims from the end,
                // where the least recently added or used entries sit.
                if (_maxItems != value && value > 0)
                {
                    _maxItems = value;

                    if (_parentItem != null)
                        while (_parentItem.DropDownItems.Count > value)
                        {
                            // delete the end of list
                            _parentItem.DropDownItems.RemoveAt(_parentItem.DropDownItems.Count - 1);
                        }
                }
            }
        }

        public void Add(T newItem, string text)
        {
            // find hash in Items
            string name = newItem.GetHashCode().ToString();

            // ContainsKey matches on item Name, so two objects with equal hash codes count as one
            // entry.
            if (!_parentItem.DropDownItems.ContainsKey(name))
            {
                // not found. create new
                ToolStripDropDownItem newMenuItem = GetNewMenuItem(newItem, text, name);

                // add to begin
                _parentItem.DropDownItems.Insert(0, newMenuItem);
                // With MaxItems 3 and three items present, inserting a fourth makes the count 4,
                // so the last, oldest item is dropped.
                if (_parentItem.DropDownItems.Count > _maxItems)
                    _parentItem.DropDownItems.RemoveAt(_parentItem.DropDownItems.Count - 1);
            }
            else
            {
                // item exist. move to begin
                MoveToFirst(_parentItem.DropDownItems[name]);
            }
        }

        /// <summary>
        ///   Создать новый элемент меню.
        /// </summary>
        private ToolStripDropDownItem GetNewMenuItem(T sourceItem, string text, string name)
        {
            // The name argument becomes the item's Name, the key Add looks up; appearance is
            // copied from the parent item.
            var menuItem = new ToolStripMenuItem(text, null, OnItemClick, name)
                               {
                                   Alignment = _parentItem.Alignment,
                                   BackColor = _parentItem.BackColor,
                                   Font = _parentItem.Font,
                                   ForeColor = _parentItem.ForeColor,
                                   TextAlign = _parentItem.TextAlign,
                                   Tag = sourceItem
                               };
            return menuItem;
        }

        /// <summary>
        ///   Обработчик выбора элемента в меню.
        /// </summary>
        private void OnItemClick(object sender, EventArgs e)
        {
            MoveToFirst((ToolStripItem) sender);
            if (_actionClick != null)
            {
                var menu = sender as ToolStripItem;
                if (menu != null)
                {
                    // Tag holds the object given to Add; if it is not a T the callback is skipped.
                    var item = menu.Tag as T;
                    if (item != null) _actionClick(item);
                }
            }
        }

        private void MoveToFirst(ToolStripItem item)
        {
            _parentItem.DropDownItems.Remove(item);
            _parentItem.DropDownItems.Insert(0, item);
        }
    }
}
