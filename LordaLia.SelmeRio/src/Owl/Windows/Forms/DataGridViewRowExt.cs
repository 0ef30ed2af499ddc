/*
 * A grid row with its own merge ranges, which the grid's painting uses instead of grid-wide ones;
 * each added range raises CellValueChanged for its first cell.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    public class DataGridViewRowExt: DataGridViewRow
    {
        public DataGridViewRowExt()
        {
            _mergedCells.CollectionChanged += mergedCells_CollectionChanged;
        }

        [Browsable(true), Category("Appearance"), Description("Collection of indexes of merged cells")]
        public MergedCellsCollection MergedCells
        {
            get { return _mergedCells; }
        }

        private readonly MergedCellsCollection _mergedCells = new MergedCellsCollection();

        /// <summary>
        /// The first column of a range is not hidden, since it carries the merged value. Example:
        /// range (1,3) hides columns 2 and 3; indexes outside the row give false.
        /// </summary>
        public bool IsMergedCellHide(int columnIndex)
        {
            if (_mergedCells.Count > 0 && -1 < columnIndex && columnIndex < Cells.Count)
            {
                foreach (Point pnt in _mergedCells)
                    if (pnt.X < columnIndex && columnIndex <= pnt.Y) return true;
            }
            return false;
        }

        private void mergedCells_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh(e.NewItems);
        }

        private void Refresh(IList list)
        {
            // Ignores a row not in a grid and changes such as removals that carry no new items.
            if (DataGridView == null || list == null) return;
            var columnCount = DataGridView.Columns.Count;
            int rowIndex = Index;
            foreach (Point point in list)
            {
                if(point.X < columnCount) RaiseCellValueChanged(new DataGridViewCellEventArgs(point.X,rowIndex));
            }
        }
    }
}
