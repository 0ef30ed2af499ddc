using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.RouteModel;

namespace LordaLia.SelmeRio.View.UserControls
{
    /// <summary>
    /// Input of a route's departure and destination stations, chosen from the visible stations
    /// by code or name; a station left empty stays null in the route header.
    /// </summary>
    public class InputRouteViewSimpl : UserControl
    {
        private readonly ComboBox _cmbFrom = NewStationCombo();
        private readonly ComboBox _cmbTo = NewStationCombo();
        private RouteHeader _header;

        public InputRouteViewSimpl()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            panel.Controls.Add(new Label { Text = ControlMsg.InputRouteViewSimpl_FromStn, AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
            panel.Controls.Add(_cmbFrom);
            panel.Controls.Add(new Label { Text = ControlMsg.InputRouteViewSimpl_ToStn, AutoSize = true, Margin = new Padding(12, 6, 3, 0) });
            panel.Controls.Add(_cmbTo);
            Controls.Add(panel);
            Height = 32;
            _cmbFrom.Validated += (s, e) => { if (_header != null) _header.StationFrom = FindStation(_cmbFrom); };
            _cmbTo.Validated += (s, e) => { if (_header != null) _header.StationTo = FindStation(_cmbTo); };
        }

        public void SetRouteHeader(RouteHeader header)
        {
            _header = header;
            var stations = App.DsApp.GetStationVisibleOnly().Cast<object>().ToArray();
            foreach (var cmb in new[] { _cmbFrom, _cmbTo })
            {
                cmb.Items.Clear();
                cmb.Items.AddRange(stations);
            }
            _cmbFrom.SelectedItem = header.StationFrom;
            _cmbTo.SelectedItem = header.StationTo;
        }

        /// <summary>Puts what is typed into the route header (as leaving the boxes does).</summary>
        public void ApplyInput()
        {
            _header.StationFrom = FindStation(_cmbFrom);
            _header.StationTo = FindStation(_cmbTo);
        }

        private static ComboBox NewStationCombo() => new ComboBox
        {
            Width = 240,
            AutoCompleteMode = AutoCompleteMode.SuggestAppend,
            AutoCompleteSource = AutoCompleteSource.ListItems
        };

        /// <summary>The station chosen, or the one whose code or name is typed.</summary>
        private static Station FindStation(ComboBox cmb)
        {
            var text = cmb.Text.Trim();
            if (text.Length == 0) return null;
            if (cmb.SelectedItem is Station stn && stn.ToString() == cmb.Text) return stn;
            return cmb.Items.Cast<Station>().FirstOrDefault(p => p.ToString() == text || p.StnId == text
                || string.Equals(p.Name, text, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
