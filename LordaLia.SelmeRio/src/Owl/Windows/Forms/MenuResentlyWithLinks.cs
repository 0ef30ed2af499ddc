using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// Класс для работы с пунктом меню для последних документов.
    /// Создается (связывается) набор пунктов из одного дочернего меню,
    /// обработчик выбора задается в LinkItems.
    /// при закрытии дочернего меню все пункты дочернего меню убираются!!!
    /// Реализация сделана не по универсальной схеме
    /// </summary>
    /// <typeparam name="T">Тип элемента меню.</typeparam>
    public class MenuResentlyWithLinks<T> where T : class
    {
        /// <summary>
        ///   Макс. кол-во элементов в списке.
        /// </summary>
        private int _maxItems;
        /// <summary>
        /// Вид пункта меню (шаблон для подстановки). Подставляется бэкгроунд, фонт и т.д.
        /// </summary>
        private ToolStripItem _menuTemplate;
        // формат (hashItem : элемент меню)
        private readonly List<Tuple<string, ToolStripItem>> _items;
        /// <summary>
        /// Родительский пункт, к которому привязаны элементы. Обнуляется при вызове ClearAll
        /// </summary>
        private ToolStripDropDownItem _parent;

        /// <summary>
        /// The default keeps up to 10 entries.
        /// </summary>
        public MenuResentlyWithLinks() : this(10) { } 

        public MenuResentlyWithLinks(int maxItems)
        {
            _maxItems = maxItems;
            // Entries are held here, not in a menu, and are placed into a linked drop-down only
            // while it is open.
            _items = new List<Tuple<string, ToolStripItem>>(2 * _maxItems);
        }

        public int MaxItems
        {
            get
            {
                return _maxItems;
            }
            set
            {
                // Zero, negative or unchanged values are ignored; the oldest entries past the new
                // limit are dropped.
                if (_maxItems != value && value > 0)
                {
                    _maxItems = value;
                    if (_maxItems < _items.Count)
                        _items.RemoveRange(_maxItems, _items.Count - _maxItems);
                }
            }
        }

        public ToolStripItem MenuTemplate
        {
            get { return _menuTemplate; }
            // A null value is ignored, so only ClearAll removes the template.
            set { if (value != null) _menuTemplate = value; }
        }

        public void Add(T newItem, string text)
        {
            // find hash in Items
            string hash = newItem.GetHashCode().ToString();
            // Matching is by hash-code string, so items with equal hashes are treated as the same
            // document.
            Tuple<string, ToolStripItem> element = _items.FirstOrDefault(p => p.Item1 == hash);
           
            if (element == null)
            {
                // not found. create new
                element = new Tuple<string, ToolStripItem>(hash, GetNewMenuItem(newItem, text, hash) );

                // add to begin
                _items.Insert(0,element);
                // A single insert can exceed the limit by one at most, so dropping the last entry
                // keeps the cap.
                if (_items.Count > _maxItems)
                    _items.RemoveAt(_items.Count - 1);
            }
            else
            {
                MoveToFirst(element);
            }
        }

        public void ClearAll()
        {
           // After this, links and the current parent are gone, so clicks run no action until
           // LinkItems is called again and a drop-down opens.
           _menuTemplate = null;
           _items.Clear();
           _dicActions.Clear();
           _parent = null;
        }
        // Связка элементов с обработчиками или очистка элементов меню
        private readonly Dictionary<ToolStripDropDownItem, Action<T>> _dicActions =
            new Dictionary<ToolStripDropDownItem, Action<T>>(23);

        public void LinkItems(ToolStripDropDownItem target, Action<T> action)
        {
            // Null targets and targets already linked are ignored, so handlers are never attached
            // twice.
            if(target == null || _dicActions.ContainsKey(target))
                return;

           _dicActions.Add(target, action);
            target.DropDownOpening += ItemDropDownOpening;
            target.DropDownClosed += ItemDropDownClosed;
        }

        public void LinkItemsRemove(ToolStripDropDownItem target)
        {
            if (target == null || !_dicActions.ContainsKey(target))
                return;
            target.DropDownOpening -= ItemDropDownOpening;
            target.DropDownClosed -= ItemDropDownClosed;
             _dicActions.Remove(target);
        }
        /// <summary>
        /// Создать новый элемент меню.
        /// </summary>
        private ToolStripDropDownItem GetNewMenuItem(T sourceItem, string text, string name)
        {
            // Styling is copied only if a template is set when the item is created; later template
            // changes do not restyle it.
            var menuItem = new ToolStripMenuItem(text, null, OnItemClick, name)
            {
                Tag = sourceItem
            };
            if (_menuTemplate != null)
            {
                menuItem.Alignment = _menuTemplate.Alignment;
                menuItem.BackColor = _menuTemplate.BackColor;
                menuItem.Font = _menuTemplate.Font;
                menuItem.ForeColor = _menuTemplate.ForeColor;
                menuItem.TextAlign = _menuTemplate.TextAlign;
            }
           
            return menuItem;
        }

        /// <summary>
        /// Обработчик выбора элемента в меню.
        /// </summary>
        private void OnItemClick(object sender, EventArgs e)
        {
            var menu = (ToolStripDropDownItem)sender;
            MoveToFirst(menu);
            Action<T> action;
            // The action comes from whichever linked drop-down was opened last, because one set of
            // menu items is shared between all targets.
            if(_parent != null && _dicActions.TryGetValue(_parent, out action))
            {
                var item = menu.Tag as T;
                if (item != null) 
                    action(item);
            }
        }

        private void MoveToFirst(Tuple<string, ToolStripItem> element)
        {
            _items.Remove(element);
            _items.Insert(0, element);
        }

        private void MoveToFirst(ToolStripItem menu)
        {
            // Menu items are matched by reference, so items not in the list are ignored.
            Tuple<string, ToolStripItem> element = _items.FirstOrDefault(p => p.Item2.Equals(menu));
                if (element != null)
                    MoveToFirst(element);
        }

        #region Обработка событий связанных DropDown элементов

        /// <summary>
        /// The same ToolStripItem objects are placed into each target as it opens; the order
        /// follows the list, most recent first.
        /// </summary>
        private void ItemDropDownOpening(object sender, EventArgs e)
        {
            // Add to dirDownItems
           ((ToolStripDropDownItem)sender).DropDownItems.AddRange(_items.Select(p=>p.Item2).ToArray());
            _parent = sender as ToolStripDropDownItem;
        }

        /// <summary>
        /// Clearing on close releases the shared items so another linked drop-down can show them.
        /// </summary>
        private static void ItemDropDownClosed(object sender, EventArgs e)
        {
            ((ToolStripDropDownItem)sender).DropDownItems.Clear();
        }
        #endregion
    }

}
