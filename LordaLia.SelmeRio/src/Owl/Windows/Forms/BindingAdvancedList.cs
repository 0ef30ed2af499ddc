/*
 * Keeps a BindingList<T> in an order built from a whole ListSortDescriptionCollection: one primary
 * key followed by tie-breaking keys. ApplySort rebuilds the items in sorted order and records the
 * collection, and the Core overrides report from that record. Single-property sorts from
 * BindingList go through the same method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// A binding list that can be sorted by one or several properties at once.
    /// </summary>
    public class BindingAdvancedList<T> : BindingList<T>, IBindingListView
    {
        /// <summary>
        /// Only a successful ApplySort sets this, and RemoveSortCore clears it; null means
        /// unsorted.
        /// </summary>
        private ListSortDescriptionCollection _sortDescriptions;

        public ListSortDescriptionCollection SortDescriptions => _sortDescriptions;

        public bool SupportsAdvancedSorting => true;

        public bool SupportsFiltering => false;

        /// <summary>Only "no filter" (null or empty) is accepted.</summary>
        public string Filter
        {
            get => null;
            set
            {
                if (!string.IsNullOrEmpty(value)) throw new NotSupportedException();
            }
        }

        public void RemoveFilter()
        {
        }

        /// <summary>
        /// Sorts by the descriptions in order; a null collection leaves the order as it is.
        /// </summary>
        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            if (sorts == null || sorts.Count == 0) return;

            // The first usable description becomes OrderBy and each later one becomes ThenBy. So
            // [Name ascending, Age descending] sorts by Name and breaks ties by Age in reverse.
            // LINQ ordering is stable, so rows that tie on every key keep their present order.
            IOrderedEnumerable<T> ordered = null;
            foreach (ListSortDescription sort in sorts)
            {
                var prop = sort.PropertyDescriptor;
                if (prop == null) continue;
                var comparer = Comparer<object>.Create(SortableBindingList<T>.CompareValues);
                if (ordered == null)
                    ordered = sort.SortDirection == ListSortDirection.Ascending ? Items.OrderBy(p => prop.GetValue(p), comparer) : Items.OrderByDescending(p => prop.GetValue(p), comparer);
                else
                    ordered = sort.SortDirection == ListSortDirection.Ascending ? ordered.ThenBy(p => prop.GetValue(p), comparer) : ordered.ThenByDescending(p => prop.GetValue(p), comparer);
            }
            // Every description lacked a property, so nothing changes and the old sort record
            // stays.
            if (ordered == null) return;

            // The ordering is evaluated lazily over Items, so it must be copied out before
            // ClearItems empties that source.
            var list = ordered.ToList();
            // Change events are off while the list is emptied and refilled. The saved setting is
            // then restored, and one ResetBindings makes bound controls reread everything.
            bool raise = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            ClearItems();
            foreach (var item in list) Add(item);
            RaiseListChangedEvents = raise;
            _sortDescriptions = sorts;
            ResetBindings();
        }

        protected override bool SupportsSortingCore => true;

        protected override bool IsSortedCore => _sortDescriptions != null;

        protected override PropertyDescriptor SortPropertyCore => _sortDescriptions != null && _sortDescriptions.Count > 0 ? _sortDescriptions[0].PropertyDescriptor : null;

        protected override ListSortDirection SortDirectionCore => _sortDescriptions != null && _sortDescriptions.Count > 0 ? _sortDescriptions[0].SortDirection : ListSortDirection.Ascending;

        /// <summary>
        /// Sorts requested through BindingList.ApplySort arrive here and are wrapped in a
        /// one-element collection.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            ApplySort(new ListSortDescriptionCollection(new[] { new ListSortDescription(prop, direction) }));
        }

        protected override void RemoveSortCore()
        {
            // Only the record is dropped; the items keep the order the last sort left them in.
            _sortDescriptions = null;
        }
    }
}
