using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.RouteModel;

namespace LordaLia.SelmeRio.View.UserControls
{
    /// <summary>
    /// Input of a route's departure, destination and via stations, chosen from the visible stations
    /// (and those the header already holds) by code or name; a station left empty stays null in the
    /// route header. A via station is added to the list with Process entry, and taken out of it by
    /// a double click.
    /// </summary>
    public class InputRouteViewSimpl : UserControl
    {
        private readonly ComboBox _cmbFrom = NewStationCombo();
        private readonly ComboBox _cmbTo = NewStationCombo();
        private readonly ComboBox _cmbVia = NewStationCombo();
        private readonly ListBox _lstVia = new ListBox { Width = 240, Height = 30, IntegralHeight = false };
        private RouteHeader _header;

        public InputRouteViewSimpl()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            panel.Controls.Add(new Label { Text = ControlMsg.InputRouteViewSimpl_FromStn, AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
            panel.Controls.Add(_cmbFrom);
            panel.Controls.Add(new Label { Text = ControlMsg.InputRouteViewSimpl_ToStn, AutoSize = true, Margin = new Padding(12, 6, 3, 0) });
            panel.Controls.Add(_cmbTo);
            var via = new FlowLayoutPanel { Dock = DockStyle.Bottom, WrapContents = false, Height = 36 };
            via.Controls.Add(new Label { Text = ControlMsg.InputRouteViewSimpl_ViaStn, AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
            via.Controls.Add(_cmbVia);
            var btnVia = new Button { Text = ControlMsg.InputRouteViewSimpl_ProcessEntry, AutoSize = true };
            btnVia.Click += (s, e) => ApplyVia();
            via.Controls.Add(btnVia);
            via.Controls.Add(_lstVia);
            _lstVia.DoubleClick += (s, e) =>
            {
                _lstVia.Items.Remove(_lstVia.SelectedItem);
                ApplyVia();
            };
            Controls.Add(panel);
            Controls.Add(via);
            Height = 68;
            _cmbFrom.Validated += (s, e) => { if (_header != null) _header.StationFrom = FindStation(_cmbFrom); };
            _cmbTo.Validated += (s, e) => { if (_header != null) _header.StationTo = FindStation(_cmbTo); };
        }

        public void SetRouteHeader(RouteHeader header)
        {
            _header = header;
            var stations = App.DsApp.GetStationVisibleOnly()
                .Union(new[] { header.StationFrom, header.StationTo }.Concat(header.ViaStations).Where(p => p != null)).Cast<object>().ToArray();
            foreach (var cmb in new[] { _cmbFrom, _cmbTo, _cmbVia })
            {
                cmb.Items.Clear();
                cmb.Items.AddRange(stations);
            }
            _cmbFrom.SelectedItem = header.StationFrom;
            _cmbTo.SelectedItem = header.StationTo;
            _lstVia.Items.Clear();
            _lstVia.Items.AddRange(header.ViaStations.Cast<object>().ToArray());
        }

        /// <summary>Puts what is typed into the route header (as leaving the boxes does).</summary>
        public void ApplyInput()
        {
            _header.StationFrom = FindStation(_cmbFrom);
            _header.StationTo = FindStation(_cmbTo);
            ApplyVia();
        }

        /// <summary>The via station typed joins the list; the list is the header's via stations.</summary>
        private void ApplyVia()
        {
            var stn = FindStation(_cmbVia);
            if (stn != null && !_lstVia.Items.Contains(stn))
                _lstVia.Items.Add(stn);
            _cmbVia.Text = string.Empty;
            _header.ViaStations.Clear();
            _header.ViaStations.AddRange(_lstVia.Items.Cast<Station>());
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
