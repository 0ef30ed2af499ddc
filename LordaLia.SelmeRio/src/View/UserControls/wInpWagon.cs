/*
 * Offers the rolling stock types a consignment's dispatch allows in a drop-down list. The user's
 * pick goes to every wagon of the consignment through Wagons.SetAllRsTypeAs, not only to the wagon
 * shown. SetCosignment stores the consignment and the wagon, refills the list and preselects that
 * wagon's type.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.RS;

namespace LordaLia.SelmeRio.View.UserControls
{
    /// <summary>
    /// Input of a consignment's wagon: its rolling stock type, among those the dispatch allows;
    /// the type chosen is set on all the consignment's wagons.
    /// </summary>
    public class wInpWagon : UserControl
    {
        private readonly ComboBox _cmbRsType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260, DisplayMember = nameof(RollingStockType.Name) };

        public wInpWagon()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            panel.Controls.Add(new Label { Text = ControlMsg.wInpCargoWeight_Wagons, AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
            panel.Controls.Add(_cmbRsType);
            Controls.Add(panel);
            Height = 32;
            // Raised only for a user's choice, so the preselection made in SetCosignment changes
            // no wagon.
            _cmbRsType.SelectionChangeCommitted += (s, e) =>
            {
                if (Consignment != null && _cmbRsType.SelectedItem is RollingStockType rsType)
                    Consignment.Wagons.SetAllRsTypeAs(rsType);
            };
        }

        public Point DetailEditLocation { get; set; }

        public bool TareWeightVisibe { get; set; }

        public Consignment Consignment { get; private set; }

        public Wagon Wagon { get; private set; }

        public void SetCosignment(Consignment cons, Wagon wagon)
        {
            Consignment = cons;
            Wagon = wagon;
            _cmbRsType.Items.Clear();
            // The filter is read from cons.Dispatch, so the list depends on the consignment
            // passed, not on the wagon.
            _cmbRsType.Items.AddRange(App.DsApp.RollingStockTypes.Where(cons.Dispatch.FilterRollingStock).Cast<object>().ToArray());
            // A null wagon, or a wagon type the dispatch does not allow, leaves nothing selected.
            _cmbRsType.SelectedItem = wagon?.RsType;
        }
    }
}
