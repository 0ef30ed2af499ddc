/*
 * Lists the visible stations of the reference data, narrowed by the filter controls built in code
 * above a read-only grid. Every filter change calls ApplyFilter. It copies all control values into
 * the one shared StnSearchFilter, runs that filter's predicate over the station list loaded once
 * at construction, refills the grid and shows the count. Choosing an administration first refills
 * the road and service lists, because both depend on it. The ESR ranges text is restored from a
 * registered view configurator when the form opens and saved on close, together with the window
 * size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.View;
using LordaLia.SelmeRio.View.UserControls;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The station directory: finds the stations of the reference data by code or name prefix and
    /// by the extended filter (StnSearchFilter: admin, road, port, export, ESR ranges, services).
    /// Its layout is built in code.
    /// </summary>
    public class fwStnSearchExt : Form
    {
        /// <summary>
        /// The same key is used to look up the configurator and to register a new one, so settings
        /// saved on close are found on the next opening.
        /// </summary>
        private const string ViewConfigName = "fwStnSearchExt";

        /// <summary>
        /// One filter instance is overwritten by each ApplyFilter. Its ranges, in the filter's own
        /// string form, are what gets saved on close.
        /// </summary>
        private readonly StnSearchFilter _filter = new StnSearchFilter();
        private readonly StnSearchExtConfig _config;
        /// <summary>
        /// The station list is read once in the constructor, so searches never reload data. Its
        /// count is the total shown after the slash in the count label.
        /// </summary>
        private readonly List<Station> _stations;

        private readonly TextBox txtSearch = new TextBox { Width = 160 };
        private readonly CheckBox chkAllOccurrences = new CheckBox { Text = CodeMsg.fwStnSearchExt_AllOccurrences, AutoSize = true };
        private readonly ComboBox cmbRwAdmin = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 170 };
        private readonly ComboBox cmbRoad = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140, DisplayMember = nameof(Road.Name) };
        /// <summary>
        /// Items are All, Yes and No in that order. ApplyFilter passes SelectedIndex straight to
        /// StnIsPort (0, 1 or 2), so the order must not change. The same holds for cmbExp.
        /// </summary>
        private readonly ComboBox cmbPort = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 60 };
        private readonly ComboBox cmbExp = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 60 };
        private readonly TextBox txtRanges = new TextBox { Width = 200 };
        private readonly CheckedListBox clbServices = new CheckedListBox { Width = 250, Height = 64, CheckOnClick = true };
        private readonly CheckBox chkServicesOR = new CheckBox { Text = CodeMsg.fwStnSearchExt_ServicesOr, AutoSize = true, Checked = true };
        private readonly DataGridView dgvStations = new DataGridView();
        private readonly Label lblCount = new Label { Dock = DockStyle.Bottom, Height = 20 };
        private readonly Button btnMap = new Button { Text = CodeMsg.Cl_ModulesManager_Map, AutoSize = true };
        private readonly ErrorProvider errorProvider = new ErrorProvider();

        public fwStnSearchExt()
        {
            Name = nameof(fwStnSearchExt);
            Text = CodeMsg.Cl_AppView_StationDirectory;
            ShowInTaskbar = false;
            MinimumSize = new Size(700, 400);
            Size = AppView.SessionView.SizefwStnSearchExt.IsEmpty ? new Size(900, 560) : AppView.SessionView.SizefwStnSearchExt;

            _stations = App.DsApp.GetStationVisibleOnly();

            // The All text is a string at index 0, so "SelectedItem as RwAdmin" yields null for it
            // and ApplyFilter sends RwAdminId 0.
            var all = CodeMsg.Common_All;
            cmbRwAdmin.Items.Add(all);
            cmbRwAdmin.Items.AddRange(App.DsApp.GetRwAdminsActual(true).Cast<object>().ToArray());
            cmbRwAdmin.SelectedIndex = 0;
            cmbPort.Items.AddRange(new object[] { all, CodeMsg.Common_Yes, CodeMsg.Common_No });
            cmbPort.SelectedIndex = 0;
            cmbExp.Items.AddRange(new object[] { all, CodeMsg.Common_Yes, CodeMsg.Common_No });
            cmbExp.SelectedIndex = 0;
            // FillRoads and FillServices read cmbRwAdmin.SelectedItem, so they must run after its
            // SelectedIndex is set.
            FillRoads();
            FillServices();

            var pnlFilter = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
            pnlFilter.Controls.AddRange(new Control[]
            {
                NewLabel(ControlMsg.Common_Station), txtSearch, chkAllOccurrences,
                NewLabel(CodeMsg.Common_RwAdmin), cmbRwAdmin, NewLabel(CodeMsg.Common_Road), cmbRoad,
                NewLabel(CodeMsg.Common_StnPort), cmbPort, NewLabel(CodeMsg.Common_StnExport), cmbExp,
                NewLabel(CodeMsg.Common_ESR), txtRanges, clbServices, chkServicesOR, btnMap
            });
            // The flow break after cmbExp moves the ESR ranges, the services, the OR box and the
            // map button to a second row.
            pnlFilter.SetFlowBreak(cmbExp, true);

            dgvStations.Dock = DockStyle.Fill;
            dgvStations.ReadOnly = true;
            dgvStations.AllowUserToAddRows = false;
            dgvStations.AllowUserToDeleteRows = false;
            dgvStations.RowHeadersVisible = false;
            dgvStations.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvStations.AutoGenerateColumns = false;
            dgvStations.DefaultCellStyle.SelectionBackColor = AppView.ViewRenderer.ColorTable.MenuItemSelected;
            // Selected rows keep the normal text colour and are marked only by the menu highlight
            // background.
            dgvStations.DefaultCellStyle.SelectionForeColor = dgvStations.DefaultCellStyle.ForeColor;
            // Column names are the keys used to read cells. The double-click handler looks the
            // station up by Cells["StnId"].
            AddColumn("StnId", CodeMsg.Common_ESR, 70);
            AddColumn("Name", ControlMsg.Common_Name, 220);
            AddColumn("Road", CodeMsg.Common_Road, 120);
            AddColumn("RwAdmin", CodeMsg.Common_RwAdmin, 140);
            AddColumn("IsPort", CodeMsg.Common_StnPortShort, 50);
            AddColumn("IsExport", CodeMsg.Common_StnExportShort, 50);
            AddColumn("Services", string.Empty, 160);

            // The Fill grid is added before the top panel and the bottom label, so those two take
            // their edges first and the grid fills the remaining space.
            Controls.Add(dgvStations);
            Controls.Add(pnlFilter);
            Controls.Add(lblCount);

            // An existing configurator is reused. Otherwise a new one is created and registered so
            // that later lookups by this name find it.
            _config = AppView.ViewConfigurator.GetConfigurator(ViewConfigName) as StnSearchExtConfig;
            if (_config == null)
            {
                _config = new StnSearchExtConfig(ViewConfigName);
                AppView.ViewConfigurator.AddConfigurator(_config);
            }
            // When nothing was saved, Restore may give null, and the box then starts empty.
            txtRanges.Text = _config.Restore() ?? string.Empty;

            txtSearch.TextChanged += (s, e) => ApplyFilter();
            chkAllOccurrences.CheckedChanged += (s, e) => ApplyFilter();
            // Roads and services must be refilled before filtering. The refill resets the road to
            // All and drops checked services, so the filter must see the new lists.
            cmbRwAdmin.SelectionChangeCommitted += (s, e) => { FillRoads(); FillServices(); ApplyFilter(); };
            cmbRoad.SelectionChangeCommitted += (s, e) => ApplyFilter();
            cmbPort.SelectionChangeCommitted += (s, e) => ApplyFilter();
            cmbExp.SelectionChangeCommitted += (s, e) => ApplyFilter();
            // Ranges are applied when the box passes validation or on Enter, not on each
            // keystroke, so half-typed ranges are not parsed.
            txtRanges.Validated += (s, e) => ApplyFilter();
            txtRanges.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) ApplyFilter(); };
            // ItemCheck fires before the check state changes, so CheckedItems would still hold the
            // old state. BeginInvoke defers ApplyFilter until after the change.
            clbServices.ItemCheck += (s, e) => BeginInvoke(new Action(ApplyFilter));
            chkServicesOR.CheckedChanged += (s, e) => ApplyFilter();
            // The stations found are marked on the map, the one double-clicked as the main one.
            btnMap.Click += (s, e) => App.ViewMap?.ShowMarkStations(FoundStations.ToArray());
            // Double-clicking a header gives RowIndex -1, which the guard skips.
            dgvStations.CellDoubleClick += (s, e) =>
            {
                // The rows may be sorted: the station is found by its code.
                if (e.RowIndex >= 0) App.ViewMap?.ShowMarkStations(FoundStations.ToArray(), FoundStations.First(p => p.StnId == (string)dgvStations.Rows[e.RowIndex].Cells["StnId"].Value));
            };
            // The size is kept for the session and used by the next instance's constructor. An
            // empty saved size falls back to 900 by 560.
            FormClosed += (s, e) =>
            {
                AppView.SessionView.SizefwStnSearchExt = Size;
                _config.Save(_filter.StnRangeToString());
            };

            // The first search runs with every filter at its default, so the grid is filled when
            // the form opens.
            ApplyFilter();
        }

        /// <summary>
        /// The stations listed by the last search.
        /// </summary>
        internal List<Station> FoundStations { get; private set; } = new List<Station>();

        private static Label NewLabel(string text) => new Label { Text = text, AutoSize = true, Margin = new Padding(6, 6, 0, 0) };

        /// <summary>
        /// No DataPropertyName is set, because ApplyFilter adds rows as value lists in the same
        /// order as these columns.
        /// </summary>
        private void AddColumn(string name, string header, int width)
        {
            dgvStations.Columns.Add(new DataGridViewTextBoxColumn { Name = name, HeaderText = header, Width = width });
        }

        /// <summary>
        /// Lists roads whose administration exists and is visible, limited to the chosen
        /// administration when one is chosen, sorted by name after an All entry. The selection
        /// resets to All.
        /// </summary>
        private void FillRoads()
        {
            var rwAdmin = cmbRwAdmin.SelectedItem as RwAdmin;
            cmbRoad.Items.Clear();
            cmbRoad.Items.Add(CodeMsg.Common_All);
            cmbRoad.Items.AddRange(App.DsApp.Roads.Where(p => p.RwAdmin != null && p.RwAdmin.Visible && (rwAdmin == null || p.RwAdmin == rwAdmin))
                .OrderBy(p => p.Name).Cast<object>().ToArray());
            cmbRoad.SelectedIndex = 0;
        }

        /// <summary>
        /// The services of the chosen administration (a mask bit means a service only within its
        /// administration, so with no administration chosen there are none to choose).
        /// </summary>
        private void FillServices()
        {
            clbServices.Items.Clear();
            if (cmbRwAdmin.SelectedItem is RwAdmin rwAdmin)
                foreach (var service in rwAdmin.Services)
                    clbServices.Items.Add(new ServiceItem(service));
        }

        /// <summary>
        /// Reads every control into _filter, then rebuilds FoundStations, the grid rows and the
        /// count from the full station list.
        /// </summary>
        private void ApplyFilter()
        {
            _filter.SearchString = txtSearch.Text.Trim();
            _filter.SearchAllOccurrences = chkAllOccurrences.Checked;
            // Both fall back to 0 when All is selected, because neither string item is an RwAdmin
            // or a Road.
            _filter.RwAdminId = (cmbRwAdmin.SelectedItem as RwAdmin)?.RwAdminId ?? 0;
            _filter.RoadId = (cmbRoad.SelectedItem as Road)?.RoadId ?? 0;
            _filter.StnIsPort = cmbPort.SelectedIndex;
            _filter.StnIsExp = cmbExp.SelectedIndex;
            // When the text cannot be set as ranges, an error icon is shown next to the box, and
            // the search below still runs.
            if (_filter.SetEmrRanges(txtRanges.Text))
                errorProvider.SetError(txtRanges, string.Empty);
            else
                errorProvider.SetError(txtRanges, CodeMsg.fwStnFilter_RangesErr);
            _filter.StnServicesOR = chkServicesOR.Checked;
            // The mask ORs the bits of the checked services. For example, masks 0x1 and 0x4 give
            // 0x5, and no checked service gives 0.
            _filter.StnServices = (uint)clbServices.CheckedItems.Cast<ServiceItem>().Aggregate(0, (mask, p) => mask | p.Service.MaskService);

            FoundStations = _stations.FindAll(_filter.GetFilter());
            // Rows are cleared and re-added in the column order set by AddColumn. Port and export
            // show Yes or stay blank.
            dgvStations.Rows.Clear();
            foreach (var stn in FoundStations)
                dgvStations.Rows.Add(stn.StnId, stn.Name, stn.Road?.Name, stn.Road?.RwAdmin?.NameShort,
                    stn.IsPort ? CodeMsg.Common_Yes : string.Empty, stn.IsExport ? CodeMsg.Common_Yes : string.Empty, stn.StationServiceText);
            // For example, 12 matches out of 3400 stations reads "12 / 3400".
            lblCount.Text = FoundStations.Count + " / " + _stations.Count;
        }

        /// <summary>
        /// Wraps a service for the CheckedListBox, which shows each item's ToString as
        /// "abbreviation - name". ApplyFilter reads the wrapped service's mask back.
        /// </summary>
        private class ServiceItem
        {
            public ServiceItem(RwAdminService service) => Service = service;
            public RwAdminService Service { get; }
            public override string ToString() => Service.Abbreviation + " - " + Service.Name;
        }
    }
}
