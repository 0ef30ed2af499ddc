/*
 * Shows a bar of four cargo check boxes and a transportation-type list that all write into one
 * RsFilter owned by this control. After each user change it raises FilterChanged only if the
 * RsFilter reports Changed, and it clears that flag first. Listeners read the rules from Filter
 * itself.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Dispatches;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The filter of the rolling-stock classifier: the cargos a type must carry and the
    /// transportation type it must allow, kept in an RsFilter. Its layout is built in code.
    /// </summary>
    public class fRsClassifierFilter : UserControl
    {
        private readonly ComboBox cmbDispatch = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };

        public fRsClassifierFilter()
        {
            var pnl = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(2) };
            pnl.Controls.Add(new Label { Text = CodeMsg.fRsClassifierFilter_Cargos, AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
            AddCargo(pnl, CodeMsg.fRsClassifierFilter_Bulk, CargoClassEnum.BulkCargo);
            AddCargo(pnl, CodeMsg.fRsClassifierFilter_Perishable, CargoClassEnum.PerishableCargo);
            AddCargo(pnl, CodeMsg.fRsClassifierFilter_Oversized, CargoClassEnum.OversizedCargo);
            AddCargo(pnl, CodeMsg.fRsClassifierFilter_Dangerous, CargoClassEnum.DangerousCargo);
            pnl.Controls.Add(new Label { Text = CodeMsg.fRsClassifierFilter_TransportationTypes, AutoSize = true, Margin = new Padding(12, 6, 3, 0) });
            cmbDispatch.Items.Add(CodeMsg.Common_All);
            cmbDispatch.Items.AddRange(Enum.GetValues(typeof(Dispatch.DispatchTypeIdEnum)).Cast<object>().ToArray());
            // Setting the index in code does not raise SelectionChangeCommitted, so the filter
            // starts unchanged.
            cmbDispatch.SelectedIndex = 0;
            cmbDispatch.SelectionChangeCommitted += (s, e) =>
            {
                // The All item is a string, so the pattern fails and 0 is stored.
                Filter.AllowedDispatch = cmbDispatch.SelectedItem is Dispatch.DispatchTypeIdEnum dispatch ? dispatch : 0;
                OnFilterChanged();
            };
            pnl.Controls.Add(cmbDispatch);
            Controls.Add(pnl);
            Height = 32;
        }

        /// <summary>Raised when the user changes the filter.</summary>
        public event EventHandler FilterChanged;

        public RsFilter Filter { get; } = new RsFilter();

        private void AddCargo(FlowLayoutPanel pnl, string text, CargoClassEnum cargo)
        {
            var chk = new CheckBox { Text = text, AutoSize = true };
            chk.CheckedChanged += (s, e) =>
            {
                // Only this cargo's bit is set or cleared. For example, with Bulk set, checking
                // Dangerous gives Bulk|Dangerous, and unchecking Bulk then leaves Dangerous.
                Filter.AllowedCargo = chk.Checked ? Filter.AllowedCargo | cargo : Filter.AllowedCargo & ~cargo;
                OnFilterChanged();
            };
            pnl.Controls.Add(chk);
        }

        private void OnFilterChanged()
        {
            // The flag is cleared before the event is raised, so each later change is judged on
            // its own.
            if (!Filter.Changed) return;
            Filter.Changed = false;
            FilterChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
