/*
 * Covers consignment templates, the document archive, reading an archive file back, and exporting
 * a calculated result to xlsx, PDF and Word. Every test instance starts TariffProvider.exe under
 * mono on a free loopback port, points the TariffProviderUri setting at it and creates a temporary
 * folder. Dispose puts the setting back, ends the process and deletes the folder. Calculated runs
 * a consignment between the same two stations through App.VmCalc. The archive tests wrap their
 * writes in Licensed, which gives the Archive module a TModule and takes it away afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using LordaLia.SelmeRio;
using LordaLia.SelmeRio.Common.Helper;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.Properties;
using LordaLia.SelmeRio.Services;
using LordaLia.SelmeRio.View;
using LordaLia.SelmeRio.View.Report;
using Xunit;

namespace SelmeRio.Tests.SelmeRio
{
    /// <summary>
    /// Templates (.rwc), the archive (.rwd), and the export of a calculated result to .xlsx, PDF
    /// and Word and its print, on a result calculated by the tariff provider stand-in.
    /// </summary>
    [Collection("App")]
    public class ArchiveExportTests : IDisposable
    {
        private readonly Process _tariff;
        /// <summary>
        /// The setting's value before the test, put back in Dispose because Settings.Default is
        /// shared by every test in the collection.
        /// </summary>
        private readonly string _uriBefore = Settings.Default.TariffProviderUri;
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "selmerio_archive_" + Guid.NewGuid().ToString("N"));

        public ArchiveExportTests(AppFixture fixture)
        {
            // Port 0 lets the system choose a free port. The listener is stopped right away so the
            // provider process can bind that port itself.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var uri = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/TariffProvider";
            l.Stop();
            _tariff = Process.Start(new ProcessStartInfo("mono", $"\"{Path.Combine(AppFixture.ExeFolder, "TariffProvider.exe")}\" {uri}")
            { UseShellExecute = false, RedirectStandardOutput = true });
            // Waiting for the provider's first output line keeps the first calculation from being
            // sent before the provider has started.
            _tariff.StandardOutput.ReadLine();
            Settings.Default["TariffProviderUri"] = uri;
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Settings.Default["TariffProviderUri"] = _uriBefore;
            // A test may already have ended the process, so Kill runs only while it is still
            // alive.
            if (!_tariff.HasExited) _tariff.Kill();
            _tariff.Dispose();
            Directory.Delete(_folder, true);
        }

        /// <summary>A consignment Kyiv - Lviv (or the one given, again) calculated through CalcViewModel and the stand-in.</summary>
        private static async Task<(ConsLight cons, DocCalcLight doc)> Calculated(Consignment cons = null)
        {
            // When a consignment is passed in, it is calculated again. Two calls with the same one
            // give two results for one consignment id, as the join test needs.
            cons = cons ?? App.DsApp.GetNewConsignmentFromProfile();
            cons.RouteHeader.StationFrom = App.DsApp.GetStation("320005");
            cons.RouteHeader.StationTo = App.DsApp.GetStation("370002");
            var result = await App.VmCalc.CalculateConsignmentAsync(App.ActualWorkingDate, cons, false);
            Assert.Equal(ResultCalculationEnum.Ok, result.Result);
            return (cons.GetLightObject(), result.Context);
        }

        private string Write<T>(T item, string name)
        {
            var path = Path.Combine(_folder, name);
            // DataContractSerializer writes the item as XML. This is the file that
            // DocCalcFromFileShow and the import below read back.
            using (var fs = File.Create(path)) new DataContractSerializer(typeof(T)).WriteObject(fs, item);
            return path;
        }

        [Fact]
        public void TemplateIsSavedRenamedAndDeleted()
        {
            var vm = App.VmDocArchive;
            var module = (ModuleArchive)App.MngModules.GetModule(ModulesTypeEnum.Archive);
            var newCons = App.DsApp.GetNewConsignmentFromProfile();
            newCons.RouteHeader.StationFrom = App.DsApp.GetStation("320005");
            newCons.RouteHeader.StationTo = App.DsApp.GetStation("370002");
            var cons = newCons.GetLightObject();
            {
                var item = new ConsTitleElement(cons) { Name = "T1" };
                Assert.True(vm.TryConsTemplateAdd(item));
                item.Name = "T2";
                Assert.True(vm.TryConsTemplateReplaceName(item));
                // Init reloads the templates through the module, so the rename is checked as
                // stored and not only in memory.
                vm.Init(module);   // read back from the user file
                Assert.Equal("T2", vm.ConsTemplates.Single(p => p.IdCons == item.IdCons).Name);

                // Removing the entry from ConsTemplates is expected to delete the template, since
                // the next Init must no longer list it.
                vm.ConsTemplates.Remove(vm.ConsTemplates.Single(p => p.IdCons == item.IdCons));
                vm.Init(module);
                Assert.DoesNotContain(vm.ConsTemplates, p => p.IdCons == item.IdCons);
            }
        }

        /// <summary>The archive's writes with the Archive module's licence given, as the ticket server gives it.</summary>
        private static void Licensed(Action action)
        {
            var module = App.MngModules.GetModule(ModulesTypeEnum.Archive);
            // The TModule takes the module's own inner name. The finally block sets it back to
            // null even when the action throws, so later tests run without the licence.
            module.SetTModule(new TModule(module.InnerName, null));
            try { action(); }
            finally { module.SetTModule(null); }
        }

        [Fact]
        public async Task WithoutTheArchiveLicenceNothingIsSavedOrImported()
        {
            var vm = App.VmDocArchive;
            var (cons, doc) = await Calculated();
            // Without a TModule the add returns false, and after a refresh no entry exists for the
            // consignment.
            Assert.False(vm.TryDocArchiveAdd(new DocArchiveTitleElement(doc)));
            vm.DocArchivesRefresh();
            Assert.DoesNotContain(vm.DocArchives, p => p.IdCons == cons.ConsId);
        }

        [Fact]
        public async Task ANewCalculationOfAnArchivedConsignmentJoinsItsEntry()
        {
            var vm = App.VmDocArchive;
            var cons = App.DsApp.GetNewConsignmentFromProfile();
            var first = new DocArchiveTitleElement((await Calculated(cons)).doc);
            var second = new DocArchiveTitleElement((await Calculated(cons)).doc);
            Licensed(() =>
            {
                Assert.True(vm.TryDocArchiveAdd(first));
                Assert.True(vm.TryDocArchiveAdd(second));
                // Adding the same result a second time is refused. The two separate calculations
                // still share one entry, so DocCount is 2.
                Assert.False(vm.TryDocArchiveAdd(second));   // already kept
                vm.DocArchivesRefresh();
                var listed = vm.DocArchives.Single(p => p.IdCons == first.IdCons);
                Assert.Equal(2, listed.DocCount);
                // The entry is deleted while the licence is still given, so it does not remain for
                // other tests.
                vm.DocArchiveDelete(listed);
            });
        }

        [Fact]
        public async Task ArchiveFileIsImportedOpenedRenamedAndDeleted()
        {
            var vm = App.VmDocArchive;
            var (cons, doc) = await Calculated();
            Licensed(() =>
            {
                var item = new DocArchiveTitleElement(doc) { Name = "A1" };
                var path = Write(item, "a.rwd");

                // The file is opened as a calculation document, and its first result's cost must
                // match the one just calculated.
                using (var opened = AppView.DocCalcFromFileShow(path))
                    Assert.Equal(doc.CalcResults[0].Tariff.Cost, opened.DocCalc.CalcResults[0].Tariff.Cost);

                DocArchiveTitleElement imported;
                // The file is deserialized into a title element, which is then added to the
                // archive.
                using (var fs = File.OpenRead(path)) imported = (DocArchiveTitleElement)new DataContractSerializer(typeof(DocArchiveTitleElement)).ReadObject(fs);
                Assert.True(vm.TryDocArchiveAdd(imported));
                Assert.False(vm.TryDocArchiveAdd(imported));   // already in the archive
                var listed = vm.DocArchives.Single(p => p.IdCons == item.IdCons);
                // After the import the entry's DocCount equals the number of results in the
                // calculated document.
                Assert.Equal(doc.CalcResults.Count, listed.DocCount);
                Assert.NotNull(listed.GetDocCalcLight());

                listed.Name = "A2";
                Assert.True(vm.TryDocArchiveReplaceName(listed));
                vm.DocArchivesRefresh();
                listed = vm.DocArchives.Single(p => p.IdCons == item.IdCons);
                Assert.Equal("A2", listed.Name);

                vm.DocArchiveDelete(listed);
                vm.DocArchivesRefresh();
                Assert.DoesNotContain(vm.DocArchives, p => p.IdCons == item.IdCons);
            });
        }

        [Fact]
        public async Task ResultIsExportedToXlsxAndReadBack()
        {
            var (cons, doc) = await Calculated();
            {
                var result = doc.CalcResults[0];
                var path = Path.Combine(_folder, "r.xlsx");
                new ExcelHelper().ExportToFile(path, cons, result, new ResultShortViewElement(result), true);

                using (var xlsx = SpreadsheetDocument.Open(path, false))
                {
                    var cells = xlsx.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<Cell>().ToList();
                    // The title cell is found by text starting with the localized report title,
                    // and it must name the route as "from - to".
                    var title = cells.Single(c => c.CellValue != null && c.CellValue.Text.StartsWith(CodeMsg.Cl_Excel_ReportTitle));
                    Assert.Contains(result.Route.Header.StationFrom.Name + " - " + result.Route.Header.StationTo.Name, title.CellValue.Text);
                }
            }
        }

        [Fact]
        public async Task ResultIsExportedToPdfAndWord()
        {
            var (cons, doc) = await Calculated();
            {
                var result = doc.CalcResults[0];
                using (var report = new DocResultReportHelper(cons, result, new ResultShortViewElement(result), true))
                {
                    var pdf = Path.Combine(_folder, "r.pdf");
                    var docx = Path.Combine(_folder, "r.docx");
                    report.ExportToFile(pdf, DocResultReportHelper.ExportFileTypeEnum.PDF);
                    report.ExportToFile(docx, DocResultReportHelper.ExportFileTypeEnum.DOCX);
                    // Code page 1252 maps each byte to one character. This lets the %PDF header
                    // and the station name, which the test expects in the raw file, be searched as
                    // text.
                    var pdfText = File.ReadAllText(pdf, System.Text.Encoding.GetEncoding(1252));
                    Assert.StartsWith("%PDF", pdfText);
                    Assert.Contains(result.Route.Header.StationFrom.Name, pdfText);
                    using (var word = WordprocessingDocument.Open(docx, false))
                        Assert.Contains(result.Route.Header.StationTo.Name, word.MainDocumentPart.Document.InnerText);
                }
            }
        }
    }
}
