using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// A binding list over a copy of the original items that can be sorted by any property and
    /// shows only the items that pass Filter.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private readonly List<T> _originalList = new List<T>();
        private readonly ListSortDirection _defaultDirection;
        private bool _isSorted;
        private PropertyDescriptor _sortProperty;
        private ListSortDirection _sortDirection;

        public SortableBindingList(IEnumerable<T> list, ListSortDirection direction)
        {
            _defaultDirection = direction;
            _sortDirection = direction;
            ReloadList(list);
        }

        /// <summary>All items, whatever the filter.</summary>
        public List<T> OriginalList => _originalList;

        /// <summary>Items for which it returns false are hidden; null shows all.</summary>
        public Predicate<T> Filter { get; set; }

        /// <summary>The binding source over this list, whose current item is kept across a sort.</summary>
        public BindingSource TargetBindingSource { get; set; }

        /// <summary>The current item of TargetBindingSource when the last sort started.</summary>
        public T BeforeSortingCurrentItem { get; private set; }

        public void ReloadList(IEnumerable<T> list)
        {
            _originalList.Clear();
            if (list != null) _originalList.AddRange(list);
            FilterRefresh();
        }

        /// <summary>Rebuilds the visible items from the original list, filter and sort.</summary>
        public void FilterRefresh()
        {
            IEnumerable<T> items = Filter == null ? _originalList : _originalList.Where(p => Filter(p));
            if (_isSorted && _sortProperty != null)
            {
                items = Sort(items, _sortProperty, _sortDirection);
            }
            Fill(items);
        }

        protected override bool SupportsSortingCore => true;

        protected override bool IsSortedCore => _isSorted;

        protected override PropertyDescriptor SortPropertyCore => _sortProperty;

        protected override ListSortDirection SortDirectionCore => _sortDirection;

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            if (TargetBindingSource?.Current is T current) BeforeSortingCurrentItem = current;
            // A new column starts with the list's default direction.
            if (_sortProperty == null || _sortProperty.Name != prop.Name)
            {
                direction = _defaultDirection;
            }
            _sortProperty = prop;
            _sortDirection = direction;
            _isSorted = true;
            Fill(Sort(this.ToList(), prop, direction));
        }

        protected override void RemoveSortCore()
        {
            _isSorted = false;
            _sortProperty = null;
            FilterRefresh();
        }

        private static IEnumerable<T> Sort(IEnumerable<T> items, PropertyDescriptor prop, ListSortDirection direction)
        {
            return direction == ListSortDirection.Ascending
                ? items.OrderBy(p => prop.GetValue(p), Comparer<object>.Create(CompareValues))
                : items.OrderByDescending(p => prop.GetValue(p), Comparer<object>.Create(CompareValues));
        }

        internal static int CompareValues(object x, object y)
        {
            if (x == null) return y == null ? 0 : -1;
            if (y == null) return 1;
            if (x is IComparable cx) return cx.CompareTo(y);
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
        }

        private void Fill(IEnumerable<T> items)
        {
            var list = items.ToList();
            bool raise = RaiseListChangedEvents;
            // Mono's CurrencyManager keeps its position on a reset, so the clearing and the first
            // item are announced: that moves the bindings to the first row of a shorter list.
            ClearItems();
            if (list.Count > 0) Add(list[0]);
            RaiseListChangedEvents = false;
            foreach (var item in list.Skip(1)) Add(item);
            RaiseListChangedEvents = raise;
            ResetBindings();
        }
    }
}
