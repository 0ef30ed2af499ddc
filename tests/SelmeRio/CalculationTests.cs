/*
 * Tests the calculation document of the running application against TariffProvider.exe. Each test
 * instance starts the provider under mono on a free loopback port and registers it in the
 * TariffProviderUri setting, and Dispose restores the setting and ends the process. NewCons builds
 * a consignment from the profile with route, wheat cargo, weight and wagon count filled in. The
 * tests pass it either to AppView's input forms or straight to the calculation services. The
 * checks range from validation messages and typed input, through the File menu's add-in area and
 * the property grid, to tariff totals, route detail and the error reported once the provider is
 * gone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using LordaLia.SelmeRio;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Properties;
using LordaLia.SelmeRio.Services;
using LordaLia.SelmeRio.View;
using LordaLia.SelmeRio.View.UserControls;
using Xunit;

namespace SelmeRio.Tests.SelmeRio
{
    /// <summary>
    /// The calculation document: input and its validation, the calculation through CalcViewModel,
    /// CalcDService and the tariff provider stand-in (started here on a free port), its result and
    /// the route detail.
    /// </summary>
    [Collection("App")]
    public class CalculationTests : IDisposable
    {
        private const string Kyiv = "320005", Lviv = "370002";
        /// <summary>
        /// The ETSNG code set on the cargo by NewCons, and the code the container test expects on
        /// the container's cargo.
        /// </summary>
        private const int Wheat = 11005;
        private readonly Process _tariff;
        private readonly string _uriBefore = Settings.Default.TariffProviderUri;

        public CalculationTests(AppFixture fixture)
        {
            // The port from FreePort goes into one URI, which is used both as the provider's
            // argument and as the setting.
            var uri = "http://127.0.0.1:" + FreePort() + "/TariffProvider";
            _tariff = Process.Start(new ProcessStartInfo("mono", $"\"{Path.Combine(AppFixture.ExeFolder, "TariffProvider.exe")}\" {uri}")
            { UseShellExecute = false, RedirectStandardOutput = true });
            _tariff.StandardOutput.ReadLine();   // "listening on ..." once the host is open
            Settings.Default["TariffProviderUri"] = uri;
        }

        public void Dispose()
        {
            // The setting is restored first, because Settings.Default is shared with the other
            // test classes of the collection.
            Settings.Default["TariffProviderUri"] = _uriBefore;
            if (!_tariff.HasExited) _tariff.Kill();
            _tariff.Dispose();
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            // Port 0 makes the system pick a free port, which is read before the listener is
            // stopped so the provider can bind it.
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>A new consignment from the profile, as a new calculation document starts it, with the route and cargo put in.</summary>
        private static Consignment NewCons(string from, string to, int wagons)
        {
            var cons = App.DsApp.GetNewConsignmentFromProfile();
            // A null from leaves the departure station empty instead of looking it up.
            cons.RouteHeader.StationFrom = from == null ? null : App.DsApp.GetStation(from);
            cons.RouteHeader.StationTo = App.DsApp.GetStation(to);
            var wagon = cons.Wagons.Items[0];
            // The cargo sits either directly in the first wagon or, when the wagon has none, as
            // the first cargo of its first container.
            var cargo = wagon.Cargoes.Items.FirstOrDefault() ?? wagon.Containers.Items[0].Cargoes.Items[0];
            cargo.SetEtsng(App.DsApp.GetEtsng(0, Wheat));
            // The GNG code is the first one mapped from the same ETSNG code, so both codes
            // describe the same cargo.
            cargo.SetGng(App.DsApp.GetGnvByEtsngFirstOnly(Wheat));
            cargo.RealWeight = 60;
            // The wagon count is set last, after the cargo and its 60 weight.
            cons.Wagons.Count = wagons;
            return cons;
        }

        [Fact]
        public void EmptyStationIsACriticalInputError()
        {
            using (var doc = AppView.ConsInputShow(null, null))
            {
                // A document opened without a consignment must fail validation, with the route's
                // error number 1 among the failed messages.
                Assert.False(doc.Consignment.Validate());
                Assert.True(AppView.ErrorManager.ExistFailedMessages());
                Assert.Contains(AppView.ErrorManager.GetFailedMessageDescriptions(), p => p.EndsWith(InputErrorManager.GetErrorText("Route", 1)));
            }
        }

        [Fact]
        public async Task CalculationShowsTheTotalTheTariffProviderComputed()
        {
            var one = NewCons(Kyiv, Lviv, 1);
            var two = NewCons(Kyiv, Lviv, 2);
            // No input message may be left: BeforeCalculation would ask in a message box.
            foreach (var cons in new[] { one, two })
            {
                // The error manager reports on its ErrorSource, so it is pointed at each
                // consignment before that one is validated. The failed and warning texts become
                // the assertion messages.
                AppView.ErrorManager.ErrorSource = cons;
                Assert.True(cons.Validate(), string.Join("; ", AppView.ErrorManager.GetFailedMessageDescriptions()));
                Assert.False(AppView.ErrorManager.ExistWarningMessages(), string.Join("; ", AppView.ErrorManager.GetWarningMessageDescriptions()));
            }
            // These calls go to SrvCalc directly, with "en" as the language, so no form or dialog
            // takes part.
            var resOne = await App.MngSrv.SrvCalc.CalculateConsAsync(App.ActualWorkingDate, one.GetLightObject(), "en", false);
            var resTwo = await App.MngSrv.SrvCalc.CalculateConsAsync(App.ActualWorkingDate, two.GetLightObject(), "en", false);
            Assert.Equal(ResultCalculationEnum.Ok, resOne.Result);
            Assert.Equal(ResultCalculationEnum.Ok, resTwo.Result);
            var totalOne = resOne.Context.CalcResults[0].Tariff.Cost;
            Assert.True(totalOne > 0);
            // Two wagons instead of one must change the cost, which shows that the wagon count
            // reaches the provider.
            Assert.NotEqual(totalOne, resTwo.Context.CalcResults[0].Tariff.Cost);
            Assert.NotEmpty(resOne.Context.CalcResults[0].CountryResults);
            using (var view = new wDocResultShort())
            {
                view.ShowResult(new ResultShortViewElement(resOne.Context.CalcResults[0]));
                // The short result view must show the total in the current culture's N2 format,
                // such as 1,234.50 under an English culture.
                Assert.Contains(view.Controls.OfType<System.Windows.Forms.Label>(), p => p.Text.Contains(totalOne.ToString("N2")));
            }
        }

        /// <summary>Brest - Minsk as a route by clicks on the map brings it: stations of an administration the profile hides.</summary>
        [Fact]
        public void RouteInputKeepsTheHeadersStationsAndPutsInTheViaStation()
        {
            using (var doc = AppView.ConsInputShow(NewCons("130007", "140007", 1).GetLightObject(), null))
            {
                var input = doc.Controls.OfType<InputRouteViewSimpl>().Single();
                // The via box is found by layout, as the only ComboBox in the last FlowLayoutPanel
                // of the route input.
                var via = input.Controls.OfType<System.Windows.Forms.FlowLayoutPanel>().Last().Controls.OfType<System.Windows.Forms.ComboBox>().Single();
                via.Text = "FASTIV";
                // Applying "FASTIV" must resolve it to station 322100 while both header stations
                // stay as they were.
                input.ApplyInput();
                var header = doc.Consignment.RouteHeader;
                Assert.Equal("130007", header.StationFrom?.StnId);
                Assert.Equal("140007", header.StationTo?.StnId);
                Assert.Equal(new[] { "322100" }, header.ViaStations.Select(p => p.StnId));
            }
        }

        /// <summary>Each count typed into the document's wagon box is taken when the box is left, also after an earlier typed one.</summary>
        [Fact]
        public void TypedWagonCountsAreTakenOneAfterAnother()
        {
            using (var doc = AppView.ConsInputShow(NewCons(Kyiv, Lviv, 1).GetLightObject(), null))
            {
                // The form is shown so its controls can take focus. Moving focus to the weight box
                // makes the count box lose focus and take the typed text.
                doc.Show();
                // the wagon count and, after it, the total weight
                var boxes = doc.Controls.OfType<wInpCargoWeight>().Single().Controls[0].Controls.OfType<System.Windows.Forms.NumericUpDown>().ToList();
                var text = boxes[0].Controls.OfType<System.Windows.Forms.TextBox>().Single();
                // Typing 3 and then 2 checks that a count typed after an earlier one is also
                // taken.
                foreach (var typed in new[] { 3, 2 })
                {
                    text.Focus();
                    text.Text = typed.ToString();
                    boxes[1].Focus();
                    Assert.Equal(typed, doc.Consignment.Wagons.Count);
                }
            }
        }

        /// <summary>A document's commands stand in the File menu's add-in area while it is open, and a closed one leaves the menu as it was.</summary>
        [Fact]
        public void AClosedDocumentTakesItsCommandsOutOfTheFileMenu()
        {
            var begin = new System.Windows.Forms.ToolStripSeparator();
            var end = new System.Windows.Forms.ToolStripSeparator();
            // A File menu whose two separators mark the add-in area between Open and Exit.
            var file = new System.Windows.Forms.ToolStripMenuItem("File", null, new System.Windows.Forms.ToolStripMenuItem("Open"), begin, end, new System.Windows.Forms.ToolStripMenuItem("Exit"));
            var menuBefore = AppView.MainAddInMenu;
            AppView.MainAddInMenu = new AddInMenuManager(begin, end);
            try
            {
                var items = file.DropDownItems.Cast<System.Windows.Forms.ToolStripItem>().ToList();
                var doc = AppView.ConsInputShow(null, null);
                doc.Show();
                // While open, the document is expected to place 8 items into the menu.
                Assert.Equal(items.Count + 8, file.DropDownItems.Count);
                doc.Close();
                // After Close the menu must hold the same item objects in the same order as
                // before.
                Assert.Equal(items, file.DropDownItems.Cast<System.Windows.Forms.ToolStripItem>());
            }
            finally
            {
                // The fixture's menu manager is restored for the other tests even when an
                // assertion fails.
                AppView.MainAddInMenu = menuBefore;
            }
        }

        [Fact]
        public void ContainerDispatchPutsTheCargoIntoAContainerOfItsKind()
        {
            var cons = NewCons(Kyiv, Lviv, 1);
            // The first available dispatch of type DispatchContainerLargeLoad is taken, and a
            // clone of it is set on the consignment.
            var dispatch = LordaLia.SelmeRio.Model.Dispatches.DispatchViewGroup.AvailableDispatches.First(p => p is LordaLia.SelmeRio.Model.Dispatches.DispatchContainerLargeLoad);
            cons.Dispatch = dispatch.Clone();
            var container = cons.Wagons.Items[0].Containers.Items[0];
            // The first wagon must then hold a container whose type the dispatch accepts, with the
            // wheat cargo inside it.
            Assert.True(cons.Dispatch.FilterContainer(container.RsType));
            Assert.Equal(11005, container.Cargoes.Items[0].EtsngCode);
        }

        [Fact]
        public void ConsignmentPropertiesShowItsWagonsAndTariffParameters()
        {
            var cons = NewCons(Kyiv, Lviv, 2);
            using (var frm = AppView.ConsPropertiesShow(cons.GetLightObject(), System.Drawing.Point.Empty))
            {
                // The grid is expanded, then walked up from its selected item to the root, and
                // searched through all descendants by label.
                var grid = frm.Controls[0].Controls.OfType<System.Windows.Forms.PropertyGrid>().Single();
                grid.ExpandAllGridItems();
                var root = grid.SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                // The group of two wagons must list exactly "Wagon 1" and "Wagon 2" under the
                // localized wagon word.
                var group = GridItems(root).Single(p => p.Label == CodeMsg.fwDocCalc_Group + " 1");
                Assert.Equal(new[] { ControlMsg.Common_Wagon + " 1", ControlMsg.Common_Wagon + " 2" }, group.GridItems.Cast<System.Windows.Forms.GridItem>().Select(p => p.Label));
                var list = GridItems(root).Single(p => p.Label == ControlMsg.Common_CoeffList);
                // The coefficient list item's value must be the consignment's code pairs, in the
                // same order.
                Assert.Equal(cons.CoeffCons.Codes, (IEnumerable<KeyValuePair<string, int>>)list.Value);
            }
        }

        /// <summary>
        /// Depth-first flattening: each item is followed by all of its descendants before its next
        /// sibling.
        /// </summary>
        private static IEnumerable<System.Windows.Forms.GridItem> GridItems(System.Windows.Forms.GridItem item) =>
            item.GridItems.Cast<System.Windows.Forms.GridItem>().SelectMany(p => new[] { p }.Concat(GridItems(p)));

        [Fact]
        public async Task CommunicationErrorWhenTheTariffProviderDoesNotAnswer()
        {
            // Killing the provider and waiting for its exit leaves no listener behind the URI.
            // Dispose then sees HasExited and skips Kill.
            _tariff.Kill();
            _tariff.WaitForExit();
            var result = await App.MngSrv.SrvCalc.CalculateConsAsync(App.ActualWorkingDate, NewCons(Kyiv, Lviv, 1).GetLightObject(), "en", false);
            // The result is compared through the localizer, so it must map to the communication
            // error's resource text.
            Assert.Equal(Resources.ResultCalculationEnum_ErrorCommunication, AppView.Localizer.GetEnumResultCalculationName(result.Result));
        }

        [Fact]
        public async Task RouteCalculationFillsTheRouteDetail()
        {
            var cons = NewCons(Kyiv, Lviv, 1);
            Assert.True(cons.RouteHeader.Validate());
            // Both the single-route call and the list form must succeed for the same header.
            var result = await App.VmCalc.CalculateRouteConsAsync(App.ActualWorkingDate, cons.RouteHeader);
            Assert.Equal(ResultCalculationEnum.Ok, result.Result);
            var routes = await App.VmCalc.CalculateRoutesConsAsync(App.ActualWorkingDate, new[] { cons.RouteHeader.GetLightObject() }.ToList());
            Assert.Equal(ResultCalculationEnum.Ok, routes.Result);
            using (var detail = AppView.RouteDetailShow(result.Context, RouteDirectionEnum.Full))
            {
                Assert.True(result.Context.GetEntireRoute().RouteTrace.Count >= 2);
                // The detail view must show the same number of trace points as the calculated
                // entire route, which has at least two.
                Assert.Equal(result.Context.GetEntireRoute().RouteTrace.Count, detail.Route.GetEntireRoute().RouteTrace.Count);
            }
        }
    }
}
