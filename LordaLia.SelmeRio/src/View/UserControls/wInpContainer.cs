/*
 * Offers the container types a dispatch allows in a drop-down list and writes the user's pick into
 * the current container's RsType. SetContainer stores the dispatch and the container, then fills
 * the list. RefreshRsFilter refills it from App.DsApp.RollingStockTypes through
 * Dispatch.FilterContainer whenever what the dispatch allows may have changed.
 */
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Dispatches;
using LordaLia.SelmeRio.Model.RS;

namespace LordaLia.SelmeRio.View.UserControls
{
    /// <summary>
    /// Input of a dispatch's container: its type, among those the dispatch allows.
    /// </summary>
    public class wInpContainer : UserControl
    {
        private readonly ComboBox _cmbRsType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260, DisplayMember = nameof(RollingStockType.Name) };

        public wInpContainer()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            panel.Controls.Add(new Label { Text = ControlMsg.wInpCargoWeight_Containers, AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
            panel.Controls.Add(_cmbRsType);
            Controls.Add(panel);
            Height = 32;
            // SelectionChangeCommitted is raised only for a choice the user makes, so setting
            // SelectedItem in RefreshRsFilter writes nothing back to the container.
            _cmbRsType.SelectionChangeCommitted += (s, e) =>
            {
                if (CurrentContainer != null && _cmbRsType.SelectedItem is RollingStockType rsType)
                    CurrentContainer.RsType = rsType;
            };
        }

        public Dispatch Dispatch { get; private set; }

        public Container CurrentContainer { get; private set; }

        public void SetContainer(Dispatch dispatch, Container container)
        {
            Dispatch = dispatch;
            CurrentContainer = container;
            RefreshRsFilter();
        }

        /// <summary>Shows the container types again after the cargo changed what the dispatch allows.</summary>
        public void RefreshRsFilter()
        {
            // Until SetContainer has run, there is nothing to filter by and the list stays as it
            // is.
            if (Dispatch == null) return;
            _cmbRsType.Items.Clear();
            _cmbRsType.Items.AddRange(App.DsApp.RollingStockTypes.Where(Dispatch.FilterContainer).Cast<object>().ToArray());
            // When the container is null, or its type is not among the allowed ones, nothing is
            // selected. The container keeps its old type until the user picks one.
            _cmbRsType.SelectedItem = CurrentContainer?.RsType;
        }
    }
}
