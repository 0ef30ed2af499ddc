/*
 * Wraps a layer's rows in a sortable binding list and listens to each row's PropertyChanged to
 * keep a count of staged check marks. The count starts from the value the caller passes in, not
 * from the rows themselves. With multi-select off, checking a row clears the staged mark of every
 * other row, and each such change re-enters the handler and lowers the count.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Owl.Windows.Forms;

namespace LordaLia.SelmeRio.View.Map.MapGuide
{
    /// <summary>
    /// The object rows of a map-guide layer with the count of staged check marks. With
    /// multi-select off, checking a row unchecks the others.
    /// </summary>
    public class ObjItems
    {
        private readonly bool _multiSelectEnabled;

        public ObjItems(List<ObjItemView> items, bool multiSelectEnabled, int selectedItemsCount)
        {
            _multiSelectEnabled = multiSelectEnabled;
            ObjItemViews = new SortableBindingList<ObjItemView>(items, ListSortDirection.Ascending);
            SelectedItemsCount = selectedItemsCount;
            foreach (var item in ObjItemViews.OriginalList)
            {
                item.PropertyChanged += Item_PropertyChanged;
            }
        }

        public SortableBindingList<ObjItemView> ObjItemViews { get; }

        /// <summary> Rows whose staged mark is on. </summary>
        public int SelectedItemsCount { get; private set; }

        public void Clear()
        {
            foreach (var item in ObjItemViews.OriginalList)
            {
                item.PropertyChanged -= Item_PropertyChanged;
            }
            // Handlers are removed before the reload, so rows that are dropped stop changing the
            // count.
            ObjItemViews.ReloadList(null);
            SelectedItemsCount = 0;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ObjItemView.SelectedTmp))
            {
                return;
            }

            var item = (ObjItemView)sender;
            if (!item.SelectedTmp)
            {
                // Unchecking a row lowers the count by one, with no check against going below
                // zero.
                SelectedItemsCount--;
                return;
            }

            SelectedItemsCount++;
            if (!_multiSelectEnabled)
            {
                // The matches are copied with ToList because each change re-enters this handler.
                // For example, with row A checked and a count of 1, checking B raises the count to
                // 2, and clearing A brings it back to 1.
                foreach (var other in ObjItemViews.OriginalList.Where(p => p != item && p.SelectedTmp).ToList())
                {
                    other.SelectedTmp = false;
                }
            }
        }
    }
}
