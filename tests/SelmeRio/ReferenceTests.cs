/*
 * Checks the reference lookups and pickers against the reference data loaded by the shared App
 * fixture: station search, cargo classifiers, the rolling-stock tree, coefficient input, user
 * currency rates and the grid column chooser. Most tests create the real form and show it so its
 * load code fills the controls. They then reach private controls by reflection through Field,
 * drive them by setting selections and calling PerformClick, and assert on the object handed in
 * through Tag or the constructor. The expected codes, names and orders come from that loaded data,
 * so they move if the data does.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LordaLia.SelmeRio;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Dispatches;
using LordaLia.SelmeRio.View;
using Xunit;

namespace SelmeRio.Tests.SelmeRio
{
    [Collection("App")]
    public class ReferenceTests
    {
        public ReferenceTests(AppFixture fixture) { }

        [Fact]
        public void StationSearchFindsByPrefixRangeAndServices()
        {
            var stations = App.DsApp.GetStationVisibleOnly();
            // "32" matches four stations by id, returned in the order of the station list.
            var filter = new StnSearchFilter { SearchString = "32" };
            Assert.Equal(new[] { "320005", "321300", "322100", "324106" }, stations.FindAll(filter.GetFilter()).Select(p => p.StnId));

            // Lower-case "kyiv" finds the station named KYIV-TOVARNYI, so name matching ignores
            // case.
            filter.SearchString = "kyiv";
            Assert.Equal("320005", Assert.Single(stations.FindAll(filter.GetFilter())).StnId);

            filter.SearchString = "ZZZ";
            Assert.Empty(stations.FindAll(filter.GetFilter()));

            // The search text is emptied so that only the EMR range filters.
            filter.SearchString = string.Empty;
            Assert.True(filter.SetEmrRanges("370000-379999"));
            Assert.Equal(new[] { "370001", "370002" }, stations.FindAll(filter.GetFilter()).Select(p => p.StnId));
            // Bounds given high before low are refused with false.
            Assert.False(filter.SetEmrRanges("379999-370000"));

            // Clear drops both the search text and the range before road administration and
            // services are tried.
            filter.Clear();
            filter.RwAdminId = 22;
            // The services are bit flags combined as 4 | 8 = 12, with StnServicesOR set to false.
            filter.StnServices = 4 | 8;
            filter.StnServicesOR = false;
            Assert.Equal(new[] { "320005", "370002" }, stations.FindAll(filter.GetFilter()).Select(p => p.StnId));
        }

        [Fact]
        public void EtsngClassifierSetsTheChosenCodesOnTheCargo()
        {
            var cargo = new Cargo();
            // Passed to the form as a predicate over codes; it rejects just 161005.
            Predicate<int> etsngFilter = p => p != 161005;
            // Joins the grid's Name column values with "|", so two lists compare as one string.
            Func<DataGridView, string> names = grid => string.Join("|", grid.Rows.Cast<DataGridViewRow>().Select(p => p.Cells.Cast<DataGridViewCell>().First(c => c.OwningColumn.DataPropertyName == "Name").Value));
            string before;
            // The first opening passes only the flag in Tag, with no cargo and no filter; it
            // records the full list, then switches to the GNG grid and picks a row before Cancel.
            using (var frm = new fEtsng { Tag = new object[] { true } })
            {
                frm.Show();
                before = names(Field<DataGridView>(frm, "dgvEtsng"));
                Field<ToolStripButton>(frm, "tbtnGng").PerformClick();
                var gngGrid = Field<DataGridView>(frm, "dgvGng");
                gngGrid.CurrentCell = gngGrid.Rows[1].Cells[0];
                Field<Button>(frm, "btnCancel").PerformClick();
            }
            // The second Tag item is the cargo to fill, and the fourth is the code filter.
            using (var frm = new fEtsng { Tag = new object[] { true, cargo, null, etsngFilter, null } })
            {
                frm.Show();
                var grid = Field<DataGridView>(frm, "dgvEtsng");
                // The filtered list equals the full one without its Anthracite row, so the filter
                // took out just that entry.
                Assert.Equal(before.Replace("|Anthracite", ""), names(grid));
                grid.CurrentCell = grid.Rows[4].Cells[0];
                // Typed after the row is chosen.
                Field<TextBox>(frm, "txtSearch").Text = "16";
                var btnOk = Field<Button>(frm, "btnOk");
                // The first OK sets only the ETSNG code, leaving GngCode at 0 and the form open.
                btnOk.PerformClick();
                Assert.Equal(161109, cargo.EtsngCode);
                Assert.Equal(0, cargo.GngCode);
                // A second OK sets the GNG code and hides the form.
                btnOk.PerformClick();
                Assert.Equal(27011290, cargo.GngCode);
                Assert.False(frm.Visible);
            }
        }

        [Fact]
        public void DangerClassifierPutsTheChosenClassOrUnNumberOnTheCargo()
        {
            var cargo = new Cargo();
            using (var frm = new fDangerClassifier { Tag = new object[] { cargo } })
            {
                frm.Show();
                var tabs = Field<TabControl>(frm, "tbClassifier");
                // Classes are picked in the tree on the general tab.
                tabs.SelectedTab = tabs.TabPages["tbpGeneral"];
                var tree = Field<TreeView>(frm, "trvClassifier");
                // Finds the class-4 node, then its subclass-2 child, by the elements kept in the
                // nodes' Tag.
                var classNode = tree.Nodes.Cast<TreeNode>().Single(p => ((DangerClassifierElement)p.Tag).DangerClass == 4);
                tree.SelectedNode = classNode.Nodes.Cast<TreeNode>().Single(p => ((DangerClassifierElement)p.Tag).DangerSubClass == 2);
                Field<Button>(frm, "btnOk").PerformClick();
            }
            // Choosing from the tree leaves the UN code at 0.
            Assert.Equal((4, 2, 0), (cargo.DangerClass, cargo.DangerSubClass, cargo.DangerUnCode));

            using (var frm = new fDangerClassifier { Tag = new object[] { cargo } })
            {
                frm.Show();
                // Opened again with the same cargo, the form starts on the UN tab.
                Assert.Equal("tbpUn", Field<TabControl>(frm, "tbClassifier").SelectedTab.Name);
                Field<TextBox>(frm, "txtSearch").Text = "sulph";
                // "sulph" narrows the UN grid to one row, and OK takes that row.
                Assert.Equal(1, Field<DataGridView>(frm, "dgvUn").Rows.Count);
                Field<Button>(frm, "btnOk").PerformClick();
            }
            // The UN choice replaces the class and subclass set before.
            Assert.Equal((8, 0, 1830), (cargo.DangerClass, cargo.DangerSubClass, cargo.DangerUnCode));
        }

        [Fact]
        public void RsClassifierGroupsTheTypesAndFiltersThemByCargoAndDispatch()
        {
            using (var frm = new fRsClassifier())
            {
                // Only nodes tagged with a RollingStockType count; the group nodes above them are
                // skipped.
                var nodes = Descendants(frm.Nodes).Where(p => p.Tag is RollingStockType).ToList();
                Assert.Equal(App.DsApp.RollingStockTypes.Count, nodes.Count);
                // Tank wagon sits under the group titled with the tanks text.
                Assert.Equal(CodeMsg.fRsClassifier_Tanks, nodes.Single(p => p.Text == "Tank wagon").Parent.Text);

                frm.Filter.AllowedCargo = CargoClassEnum.DangerousCargo;
                // Filter is a predicate applied to the nodes directly; dangerous cargo leaves only
                // Tank wagon.
                Assert.Equal(new[] { "Tank wagon" }, nodes.Where(frm.Filter.Filter).Select(p => p.Text));

                // Cleared first, so the cargo condition doesn't mix with the dispatch one.
                frm.Filter.Clear();
                frm.Filter.AllowedDispatch = Dispatch.DispatchTypeIdEnum.ContainerLargeLoad;
                Assert.Equal(new[] { "Platform", "Container 20 ft", "Container 40 ft" }, nodes.Where(frm.Filter.Filter).Select(p => p.Text));
            }
        }

        [Fact]
        public void CoeffInputPutsTheChosenParametersOnTheConsignment()
        {
            var cons = App.DsApp.GetNewConsignmentFromProfile();
            // a dispatch chosen again brings default coefficients, whose input is still a change of the consignment
            cons.Dispatch = DispatchViewGroup.GetDefaultDispatch();
            // Tracking on and the flag cleared, so a true ConsChanged at the end can only come
            // from the form.
            cons.ConsChangedTracking = true;
            cons.ConsChanged = false;
            Assert.True(cons.CoeffCons.IsByDefault);
            using (var frm = new fCoeffClassifier(cons, false))
            {
                frm.Show();
                // Takes the roots' children and their own children, two levels below the roots.
                var nodes = Field<TreeView>(frm, "trvCoeff").Nodes.Cast<TreeNode>().SelectMany(p => p.Nodes.Cast<TreeNode>())
                    .SelectMany(p => new[] { p }.Concat(p.Nodes.Cast<TreeNode>())).ToList();
                // First throws if no node carries the code.
                TreeNode Node(int code) => nodes.First(p => ((ICoeffElement)p.Tag).Code == code);
                Assert.True(Node(202).Checked);

                // Unticking "by default" lets coefficients be chosen by hand.
                Field<CheckBox>(frm, "chkByDefault").Checked = false;
                Node(201).Checked = true;
                Node(101).Checked = true;
                // Ticking 201 unticks 202, so the two can't be chosen together.
                Assert.False(Node(202).Checked);
                ((Button)frm.AcceptButton).PerformClick();
            }
            // The consignment then holds just the hand-picked 101 and 201, sorted for the
            // comparison.
            Assert.False(cons.CoeffCons.IsByDefault);
            Assert.Equal(new[] { 101, 201 }, cons.CoeffCons.Codes.Select(p => p.Value).OrderBy(p => p));
            Assert.True(cons.ConsChanged);
        }

        [Fact]
        public void UserCurrencyRateIsAddedEditedAndDeletedAndGivesTheRatio()
        {
            var vm = App.VmCurrencyRate;
            // Currencies are looked up by numeric code.
            var eur = vm.GetCurrency(978);
            var usd = vm.GetCurrency(840);
            var onDate = new DateTime(2025, 6, 2);
            // The ratio the loaded rates give for this pair on onDate, before any user rate is
            // added.
            Assert.Equal(1.105m, vm.GetCurrencyRatio(978, 840, onDate, 0));

            // Dated one day before onDate.
            var rate = new CurrencyRate { Date = new DateTime(2025, 6, 1), Source = CurrencyRateSourceEnum.User, CurrencyFrom = eur, CurrencyTo = usd, ValueFrom = 1, ValueTo = 1.2m };
            vm.CurrencyRateAdd(rate);
            try
            {
                Assert.Equal(1.2m, vm.GetCurrencyRatio(978, 840, onDate, 0));
                // Before the user rate's date, the loaded ratio still applies.
                Assert.Equal(1.105m, vm.GetCurrencyRatio(978, 840, new DateTime(2025, 5, 31), 0));
                // The added rate is listed by Id among the rates from an earlier start date.
                Assert.Contains(vm.GetCurrencyRate(eur, new DateTime(2025, 1, 1), null, false), p => p.Id == rate.Id);
                // A second rate with the same date, source and currency pair is refused.
                Assert.Throws<ArgumentException>(() => vm.CurrencyRateAdd(new CurrencyRate { Date = rate.Date, Source = rate.Source, CurrencyFrom = eur, CurrencyTo = usd, ValueFrom = 1, ValueTo = 1 }));

                rate.ValueTo = 1.3m;
                // The same object, changed in place and updated, gives the new ratio.
                vm.CurrencyRateUpdate(rate);
                Assert.Equal(1.3m, vm.GetCurrencyRatio(978, 840, onDate, 0));
            }
            finally
            {
                // Deleted in finally so a failed check doesn't leave the rate in the user data.
                vm.CurrencyRateDelete(rate);
            }
            Assert.Equal(1.105m, vm.GetCurrencyRatio(978, 840, onDate, 0));
        }

        [Fact]
        public void ColumnChooserShowsTheCheckedColumnsInTheListedOrderAndSavesThem()
        {
            // A host form gives the grid a parent while the chooser edits it.
            using (var host = new Form())
            {
                var grid = new DataGridView();
                foreach (var name in new[] { "Code", "Name", "Date" })
                    grid.Columns.Add(name, name);
                host.Controls.Add(grid);
                var config = new DgvConfig("ReferenceTests.Columns");
                // Records the current layout as the default that RestoreDefault brings back.
                config.SetAsDefault(grid);
                using (var frm = new fDgvColumnsConfig(grid, config))
                {
                    frm.Show();
                    var list = Field<CheckedListBox>(frm, "clbColumns");
                    // Unticks Name, at index 1.
                    list.SetItemChecked(1, false);
                    // With Date selected, the panel's first button moves it above Name.
                    list.SelectedIndex = 2;
                    ((Button)frm.Controls.OfType<FlowLayoutPanel>().Single().Controls[0]).PerformClick();
                    Assert.Equal(new[] { "Code", "Date", "Name" }, list.Items.Cast<object>().Select(p => p.ToString()));
                    // Tick states move with their items: Name, now last, stays unticked.
                    Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(list.GetItemChecked));
                    ((Button)frm.AcceptButton).PerformClick();
                }
                // (Mono keeps a column's DisplayIndex as it is, so the order is checked in the list.)
                Assert.False(grid.Columns["Name"].Visible);
                // The saved configuration records Name as hidden too.
                Assert.False(config.ColumnConfigItems.Single(p => p.ColumnName == "Name").Visible);

                // Restoring the default shows Name again.
                config.RestoreDefault(grid);
                Assert.True(grid.Columns["Name"].Visible);
            }
        }

        /// <summary>
        /// Walks the tree depth first, each node before its children; an empty collection gives
        /// nothing.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Owl.Windows.Forms.MultiColumnTreeExt.TreeNode> Descendants(Owl.Windows.Forms.MultiColumnTreeExt.TreeNodeCollection nodes) =>
            nodes.SelectMany(p => new[] { p }.Concat(Descendants(p.Nodes)));

        /// <summary>
        /// Reads a private instance field by name; GetField returns null for a wrong name or a
        /// field declared on a base class, and GetValue then throws NullReferenceException.
        /// </summary>
        private static T Field<T>(Form frm, string name) =>
            (T)frm.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
    }
}
