using System;
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Dispatches;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.Services;
using LordaLia.SelmeRio.View;
using LordaLia.SelmeRio.View.UserControls;
using WeifenLuo.WinFormsUI.Docking;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// A calculation document of the Cons module; each open document's name starts with
    /// "fwDocCalc". Above, the consignment input (route, wagon, cargo, wagon count and weight);
    /// below, the result of its last calculation: total, countries and the calculation log.
    /// </summary>
    public class fwDocCalc : DockContent, IModuleViewDocument
    {
        private readonly ComboBox cmbDispatch = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = nameof(Dispatch.Name) };
        private readonly InputRouteViewSimpl ucRoute = new InputRouteViewSimpl { Dock = DockStyle.Top };
        private readonly wInpWagon ucInpWagon = new wInpWagon { Dock = DockStyle.Top };
        private readonly wInpCargo ucInpCargo = new wInpCargo { Dock = DockStyle.Top };
        private readonly wInpCargoWeight ucInpCargoWeight = new wInpCargoWeight { Dock = DockStyle.Top };
        private readonly wDocResultGeneral ucResultGeneral = new wDocResultGeneral { Dock = DockStyle.Top };
        private readonly wDocResultShort ucResultShort = new wDocResultShort { Dock = DockStyle.Top, Height = 150 };
        private readonly DocResultLog ucResultLog = new DocResultLog { Dock = DockStyle.Fill };
        private readonly Button btnCalculate = new Button { Text = CodeMsg.fwDocCalc_CalculationOn, AutoSize = true };
        private readonly Button btnRoute = new Button { Text = CodeMsg.fwDocCalc_CustomRoute, AutoSize = true };
        private readonly Button btnCargo = new Button { Text = ControlMsg.wInpCargoWeight_Containers, AutoSize = true };
        private bool _logLoaded;
        private readonly Button btnProperties = new Button { Text = CodeMsg.fwDocCalc_ConsProperties, AutoSize = true };
        private readonly Button btnExport = new Button { Text = CodeMsg.Cl_AppView_ExportDoc, AutoSize = true };
        private readonly Button btnPrint = new Button { Text = CodeMsg.fwDocCalc_Print, AutoSize = true };
        private readonly Button btnMap = new Button { Text = CodeMsg.Cl_ModulesManager_Map, AutoSize = true };
        private readonly Button btnSave = new Button { Text = CodeMsg.Common_Save, AutoSize = true };
        private readonly Button btnTemplate = new Button { Text = CodeMsg.fwDocCalc_Template, AutoSize = true };

        public fwDocCalc(Consignment cons, DocCalcLight doc)
        {
            Consignment = cons;
            Name = nameof(fwDocCalc) + "_" + Guid.NewGuid().ToString("N");
            Text = string.IsNullOrEmpty(cons.Name) ? CodeMsg.fwDocCalc_New : cons.Name;
            DockAreas = DockAreas.Document;
            ShowHint = DockState.Document;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            buttons.Controls.AddRange(new Control[] { btnCalculate, btnRoute, btnCargo, btnProperties, btnSave, btnTemplate, btnExport, btnPrint, btnMap });
            // the buttons' commands in the main menu too (but the container input, whose button shows for container dispatches only)
            AppView.MainAddInMenuRegister(this, buttons.Controls.Cast<Button>().Where(p => p != btnCargo).Select(p => new ToolStripMenuItem(p.Text, null, (s, e) => p.PerformClick())).ToArray());
            // Docked controls are laid out from the last added: the log fills what is left.
            Controls.AddRange(new Control[] { ucResultLog, ucResultShort, ucResultGeneral, buttons, ucInpCargoWeight, ucInpCargo, ucInpWagon, ucRoute, cmbDispatch });

            ucResultLog.Load += (s, e) => { _logLoaded = true; ShowResultLog(); };
            btnCalculate.Click += async (s, e) => await CalculateAsync();
            btnRoute.Click += async (s, e) => await CalculateRouteAsync();
            btnCargo.Click += (s, e) => CargoContainerInputShow();
            btnProperties.Click += (s, e) => AppView.ConsPropertiesShow(Consignment.GetLightObject());
            // The report of the first result (with its log) to a file or a printer.
            btnExport.Click += (s, e) => ReportOut(AppViewManager.DocResultReportToFile);
            btnPrint.Click += (s, e) => ReportOut(AppViewManager.DocResultPrint);
            btnSave.Click += (s, e) => DocSave();
            btnTemplate.Click += (s, e) => TemplateSave();
            // The calculated route on the map and in its route list.
            btnMap.Click += (s, e) => App.ViewMap?.MapAddRoute(DocCalc?.CalcResults.FirstOrDefault()?.Route);
            // A new dispatch (a copy of the one chosen) sets the consignment's wagons anew.
            cmbDispatch.Items.AddRange(DispatchViewGroup.AvailableDispatches.ToArray());
            cmbDispatch.SelectedItem = DispatchViewGroup.AvailableDispatches.FirstOrDefault(p => p.DispatchKey == cons.Dispatch.DispatchKey);
            cmbDispatch.SelectionChangeCommitted += (s, e) =>
            {
                Consignment.Dispatch = ((Dispatch)cmbDispatch.SelectedItem).Clone();
                ShowInput();
            };

            AppView.ErrorManager.ErrorSource = cons;
            ucRoute.SetRouteHeader(cons.RouteHeader);
            ShowInput();
            if (doc != null) ShowResult(doc);
        }

        private void ShowInput()
        {
            var cons = Consignment;
            // The container input belongs to container-load dispatches.
            btnCargo.Visible = cons.Dispatch is DispatchContainerLargeLoad || cons.Dispatch is DispatchContainerMiddleLoad;
            ucInpWagon.SetCosignment(cons, cons.Wagons.Items[0]);
            ucInpCargo.SetFilterCargo(cons.Dispatch.GetFilterEtsngCargo(), cons.Dispatch.GetFilterGngCargo());
            // A wagon carries its cargo itself, or in its containers for a container dispatch.
            var wagon = cons.Wagons.Items[0];
            ucInpCargo.CurrentCargo = (wagon.Containers.Count > 0 ? wagon.Containers.Items[0].Cargoes : wagon.Cargoes).Items.FirstOrDefault();
            ucInpCargo.Enabled = ucInpCargo.CurrentCargo != null;
            ucInpCargoWeight.SetConsignment(cons);
        }

        public Consignment Consignment { get; }

        /// <summary>The document of the last calculation, null until one succeeded.</summary>
        public DocCalcLight DocCalc { get; private set; }

        public ModulesTypeEnum ModuleType
        {
            get { return ModulesTypeEnum.Cons; }
            set { }
        }

        public string ViewName
        {
            get { return Name; }
            set { }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            AppView.ErrorManager.ErrorSource = Consignment;
        }

        /// <summary>
        /// Validates the input (the error manager collects the messages) and, when the user may go
        /// on, calculates the consignment and shows its result.
        /// </summary>
        public async System.Threading.Tasks.Task<ResultCalculationEnum> CalculateAsync()
        {
            ucRoute.ApplyInput();
            AppView.ErrorManager.ErrorSource = Consignment;
            Consignment.Validate();
            if (!AppView.BeforeCalculation(this))
                return ResultCalculationEnum.ErrorInParameters;

            var result = await App.VmCalc.CalculateConsignmentAsync(App.ActualWorkingDate, Consignment, App.TestModeState == App.TestModeStateEnum.CtstGeneration);
            if (result.Result == ResultCalculationEnum.Ok)
            {
                ShowResult(result.Context);
                AppView.GetAppMainForm()?.ShowWarning(result.Context);
            }
            return result.Result;
        }

        /// <summary>Calculates the consignment's route alone and shows it in the route detail.</summary>
        private async System.Threading.Tasks.Task CalculateRouteAsync()
        {
            ucRoute.ApplyInput();
            AppView.ErrorManager.ErrorSource = Consignment.RouteHeader;
            Consignment.RouteHeader.Validate();
            if (!AppView.BeforeCalculation(this))
                return;
            var result = await App.VmCalc.CalculateRouteConsAsync(App.ActualWorkingDate, Consignment.RouteHeader);
            AppView.ErrorManager.ErrorSource = Consignment;
            if (result.Result == ResultCalculationEnum.Ok)
                AppView.RouteDetailShow(result.Context, RouteDirectionEnum.Full);
        }

        /// <summary>The container-load input; it calculates itself and is closed with OK then.</summary>
        private void CargoContainerInputShow()
        {
            using (var frm = new fwCargoContainerLoadInput { Tag = new object[] { Consignment } })
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    ShowResult(frm.DocCalc);
                    AppView.GetAppMainForm()?.ShowWarning(frm.DocCalc);
                }
            }
            AppView.ErrorManager.ErrorSource = Consignment;
            ucInpCargo.CurrentCargo = ucInpCargo.CurrentCargo;
            ucInpCargoWeight.SetConsignment(Consignment);
        }

        /// <summary>The calculated document into the archive, under a name and description asked for.</summary>
        private void DocSave()
        {
            if (DocCalc == null || !App.MngModules.IsLicensed(ModulesTypeEnum.Archive, true)) return;
            var header = new DocHeader(Text, string.Empty);
            if (AppView.DocHeaderEditShow(header, 0) != DialogResult.OK) return;
            var item = new DocArchiveTitleElement(DocCalc) { Name = header.Name, Description = header.Description };
            MessageBox.Show(this, App.VmDocArchive.TryDocArchiveAdd(item) ? CodeMsg.fwDocCalc_DocSavedSuccessfully : CodeMsg.fwDocCalc_DocAlreadySaved,
                Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>The consignment as a template, under a name asked for (a template saved before is refused).</summary>
        private void TemplateSave()
        {
            using (var frm = AppView.ConsSavePromptedShow(new ConsTitleElement(Consignment.GetLightObject()), 0, Text))
                if (frm.ResultConsTitle != null) AppViewManager.TryConsTemplateAdd(frm.ResultConsTitle);
        }

        private void ReportOut(Action<ConsLight, ConsCalcResult, ResultShortViewElement, bool, System.Drawing.Point> output)
        {
            var calc = DocCalc?.CalcResults.FirstOrDefault();
            if (calc != null) output(DocCalc.SourceCosignment, calc, new ResultShortViewElement(calc), true, Cursor.Position);
        }

        private void ShowResultLog()
        {
            var calc = DocCalc?.CalcResults.FirstOrDefault();
            ucResultLog.ShowResultLog(calc == null ? null : new ResultLogView(calc));
        }

        private void ShowResult(DocCalcLight doc)
        {
            DocCalc = doc;
            var calc = doc.CalcResults.FirstOrDefault();
            ucResultGeneral.SetConsignment(Consignment);
            ucResultShort.ShowResult(calc == null ? null : new ResultShortViewElement(calc));
            // The log's tree is taken up in its Load; before that the log is shown from there.
            if (_logLoaded)
                ShowResultLog();
            if (calc?.Route != null)
                AppView.RouteDetailUpdate(calc.Route, RouteDirectionEnum.Full);
        }
    }
}
