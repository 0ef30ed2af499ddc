/*
 * Lists a grid's columns in a CheckedListBox, one ColumnItem per column, in display order, with
 * each box checked when its column is visible. The user can reorder and tick them. Nothing reaches
 * the grid until OK runs Apply, which shows or hides the columns, sets their order and has
 * DgvConfig save the layout. Default asks DgvConfig to restore the grid's defaults and lists the
 * columns again. With no DgvConfig every column is listed and nothing is saved.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The column chooser of a grid: which columns are shown and in what order, kept in the grid's
    /// DgvConfig (ViewConfigurator) under its name. Its layout is built in code.
    /// </summary>
    public class fDgvColumnsConfig : fModalFormBase
    {
        private readonly DataGridView _grid;
        private readonly DgvConfig _config;
        private readonly CheckedListBox clbColumns = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        internal fDgvColumnsConfig(DataGridView grid, DgvConfig config)
        {
            _grid = grid;
            _config = config;
            Name = nameof(fDgvColumnsConfig);
            Text = CodeMsg.fDgvColumnsConfig_Columns;
            Size = new Size(300, 360);

            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 96, FlowDirection = FlowDirection.TopDown };
            var btnUp = new Button { Text = "\u25B2" };
            var btnDown = new Button { Text = "\u25BC" };
            var btnDefault = new Button { Text = CodeMsg.Cl_Restore_SetByDefault, AutoSize = true };
            var btnOk = new Button { Text = CodeMsg.Common_Ok, DialogResult = DialogResult.OK };
            var btnCancel = new Button { Text = CodeMsg.Common_Cancel, DialogResult = DialogResult.Cancel };
            btnUp.Click += (s, e) => Move(-1);
            btnDown.Click += (s, e) => Move(1);
            btnDefault.Click += (s, e) =>
            {
                _config?.RestoreDefault(_grid);
                FillList();
            };
            btnOk.Click += (s, e) => Apply();
            pnlButtons.Controls.AddRange(new Control[] { btnUp, btnDown, btnDefault, btnOk, btnCancel });
            Controls.Add(clbColumns);
            Controls.Add(pnlButtons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            FillList();
        }

        /// <summary>The columns the user may show or hide, in their display order.</summary>
        private void FillList()
        {
            clbColumns.Items.Clear();
            // Columns the config ignores are left out of the list, so Apply never sets their
            // visibility.
            foreach (var column in _grid.Columns.Cast<DataGridViewColumn>().Where(p => _config == null || !_config.IsColumnIgnored(p.Index)).OrderBy(p => p.DisplayIndex))
                clbColumns.Items.Add(new ColumnItem(column), column.Visible);
        }

        private void Move(int step)
        {
            var index = clbColumns.SelectedIndex;
            // Ignores a move with nothing selected or past either end, such as Up on the first
            // item.
            if (index < 0 || index + step < 0 || index + step >= clbColumns.Items.Count) return;
            var item = clbColumns.Items[index];
            // Removing and inserting loses the check state, so it is read first and put back; the
            // selection follows the item to its new place.
            var isChecked = clbColumns.GetItemChecked(index);
            clbColumns.Items.RemoveAt(index);
            clbColumns.Items.Insert(index + step, item);
            clbColumns.SetItemChecked(index + step, isChecked);
            clbColumns.SelectedIndex = index + step;
        }

        /// <summary>Shows the checked columns in the listed order and saves the layout.</summary>
        internal void Apply()
        {
            // The listed columns share out their own display indexes, sorted, in list order. For
            // example, three listed columns at 1, 3 and 4, moved into the order C, A, B, are given
            // 1, 3 and 4 in that order.
            var displayIndexes = clbColumns.Items.Cast<ColumnItem>().Select(p => p.Column.DisplayIndex).OrderBy(p => p).ToList();
            for (var i = 0; i < clbColumns.Items.Count; i++)
            {
                var column = ((ColumnItem)clbColumns.Items[i]).Column;
                column.DisplayIndex = displayIndexes[i];
                column.Visible = clbColumns.GetItemChecked(i);
            }
            // Runs after the new order and visibility are set, so the saved layout matches what
            // the grid shows.
            _config?.Save(_grid);
        }

        private class ColumnItem
        {
            public ColumnItem(DataGridViewColumn column) => Column = column;
            public DataGridViewColumn Column { get; }
            /// <summary>
            /// CheckedListBox shows items by ToString; a column without header text shows its Name.
            /// </summary>
            public override string ToString() => string.IsNullOrEmpty(Column.HeaderText) ? Column.Name : Column.HeaderText;
        }
    }
}
