/*
 * Dialog for a container-load consignment that the caller passes in Tag as the first element of an
 * object array. On Load the consignment is bound to the cargo, wagon, container and weight input
 * controls, and the dialog subscribes to the first cargo's PropertyChanged; FormClosing removes
 * that subscription. Cargo changes update the container's rolling-stock type, weight and bulk flag
 * and refresh the container filter. Calculate runs the asynchronous calculation, stores the
 * resulting document in DocCalc and closes with OK. Test-mode controls appear only when the
 * configuration enables them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LordaLia.SelmeRio.View.UserControls;
using Owl.Windows.Forms;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Dispatches;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Properties;


namespace LordaLia.SelmeRio
{
	public partial class fwCargoContainerLoadInput : fModalFormBase
	{
		Consignment _cons;
		Cargo _currentCargo;

		/// <summary>The document of the calculation that closed the dialog with OK.</summary>
		public Model.Serialization.DocCalcLight DocCalc { get; private set; }

		public fwCargoContainerLoadInput()
        {
			InitializeComponent();

			// Each shape is given the control, a colour, a width of 1 and two end points inset 10
			// px from its left and right edges, at y = 1 for the top or Height − 1 for the bottom,
			// with anchors for each end.
			var s = new DrawSimpleShape(ucInpContainer, Color.SteelBlue, 1, new Point(10, 1), new Point(ucInpContainer.Width - 10, 1), AnchorStyles.Left | AnchorStyles.Top, AnchorStyles.Right | AnchorStyles.Top);
			var s2 = new DrawSimpleShape(ucInpContainer, Color.SteelBlue, 1,
				new Point(10, ucInpContainer.Height - 1), new Point(ucInpContainer.Width - 10, ucInpContainer.Height - 1),
				AnchorStyles.Left | AnchorStyles.Bottom, AnchorStyles.Right | AnchorStyles.Bottom);


			var cargoWeightBorderTop = new DrawSimpleShape(ucInpCargoWeight, Color.SteelBlue, 1, new Point(10, 1), new Point(ucInpCargoWeight.Width - 10, 1), AnchorStyles.Left | AnchorStyles.Top, AnchorStyles.Right | AnchorStyles.Top);
			var cargoWeightBorderBottom = new DrawSimpleShape(ucInpCargoWeight, Color.SteelBlue, 1,
			new Point(10, ucInpCargoWeight.Height - 1), new Point(ucInpCargoWeight.Width - 10, ucInpCargoWeight.Height - 1),
				AnchorStyles.Left | AnchorStyles.Bottom, AnchorStyles.Right | AnchorStyles.Bottom);
		}

        private void CurrentCargo_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var cargo = sender as Cargo;
			// Events from any cargo other than the one bound in SetConsignment are ignored.
			if (cargo == null || cargo.Equals(_currentCargo) == false)
				return;

			if (e.PropertyName == "EtsngCode")
			{
				// Same container that holds _currentCargo: the first container of the first wagon.
				Model.RS.Container rs = _cons.Wagons.Items[0].Containers.Items[0];
				// Item2 of the dispatch default for this cargo is the rolling-stock type; it is
				// assigned only when it is non-null and differs from the current one.
				RollingStockType rsType = _cons.Dispatch.GetDefaultForCargo(_currentCargo).Item2;
				if (rsType!=null && rs.RsType != rsType)
					rs.RsType = rsType;

				// A weight of 0 is filled from the container's real freight capacity, so a weight
				// the user already entered is kept.
				if (_cons.Dispatch.CargoWeightNeeded && !_currentCargo.IsEmpty() && _currentCargo.RealWeight == 0)
					_currentCargo.RealWeight = rs.RealFreightCapacity;

				// Middle-load container dispatches do not allow bulk cargo, so the flag is cleared
				// once a cargo is chosen.
				if (!_currentCargo.IsEmpty() && _currentCargo.CargoBulk && _cons.Dispatch is DispatchContainerMiddleLoad)
					_currentCargo.CargoBulk = false;


				ucInpContainer.RefreshRsFilter();
			}
			else if (e.PropertyName == "CargoBulk" || e.PropertyName == "CargoPerishable" || e.PropertyName == "Oversize" || e.PropertyName == "CargoDangerous")
			{
				ucInpContainer.RefreshRsFilter();
			}
		}

		private void SetConsignment(Consignment consignment)
		{
			_cons = consignment;

			// No image when the coefficients and the special rate are both at their defaults,
			// otherwise a check mark.
			btnCoeff.Image = (_cons.CoeffCons.IsByDefault && _cons.SpecialRate.IsNotByDefault == false) ? null : Resources.Check;
			dispatchBindingSource.DataSource = _cons.Dispatch;
			AppView.ErrorManager.ErrorSource = _cons;

			ucInpCargoWeight.SetConsignment(_cons);
			
			// This subscription must be removed in FormClosing; CurrentCargo_PropertyChanged
			// relies on this field to filter events.
			_currentCargo = _cons.Wagons.Items[0].Containers.Items[0].Cargoes.Items[0];
			_currentCargo.PropertyChanged += CurrentCargo_PropertyChanged;

			// Oversize is always shown, and Perishable is added unless the dispatch is a middle
			// load, which gives Perishable | Oversize for other dispatches.
			wInpCargo.CargoAttributesVisibleEnum chkBoxVisible =
				(_cons.Dispatch is DispatchContainerMiddleLoad ? wInpCargo.CargoAttributesVisibleEnum.None : wInpCargo.CargoAttributesVisibleEnum.Perishable) |
				wInpCargo.CargoAttributesVisibleEnum.Oversize;
			ucInpCargo.SetVisible(chkBoxVisible);

			ucInpCargo.SetFilterCargo(_cons.Dispatch.GetFilterEtsngCargo(), _cons.Dispatch.GetFilterGngCargo());
			ucInpCargo.CurrentCargo = _currentCargo;

			ucInpWagon.SetCosignment(_cons, _cons.Wagons.Items[0]);
			ucInpContainer.SetContainer(_cons.Dispatch, _cons.Wagons.Items[0].Containers.Items[0]);

			// Validation runs after all controls are bound, so the error manager set above
			// receives the initial errors.
			_cons.Validate();
		}

		private void fwConsCargoInput_Load(object sender, EventArgs e)
		{
			// Without an object array whose first item is a Consignment, the dialog cancels itself
			// through btnBack.
			object[] tag = Tag as object[];
			if (tag != null && tag.Length > 0)
			{
				Consignment consignment = tag[0] as Consignment;
				if (consignment != null)
				{
					SetConsignment(consignment);
                    chkTestCtst.Visible = App.AppCnf.TestModeEnabled || App.AppCnf.TariffTestCreateModeEnabled;
					if (chkTestCtst.Visible)
					{
						chkTestCtst.Checked = App.TestModeState == App.TestModeStateEnum.CtstGeneration;
					}
					btnGenTpc.Visible = App.AppCnf.TestModeEnabled;
					return;
				}
			}
			btnBack.PerformClick();
		}

		private void fwConsCargoInput_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (_currentCargo != null)
				_currentCargo.PropertyChanged -= CurrentCargo_PropertyChanged;
		}


		private void btn_Click(object sender, EventArgs e)
		{
			Button btn = sender as Button;
			if (btn == null) return;

			if (btn.Equals(btnBack))
			{
				DialogResult = DialogResult.Cancel;
				Close();
				return;
			}
			else if (btn.Equals(btnCoeff))
			{
				Enabled = false; //Чтобы исключить одновременное открытие два окна

				// The null control places the coefficient window at the top-right corner of this
				// form.
				AppView.CoeffInputShow(_cons, false, GetInputFormLocation(null));
				Enabled = true;

				// After the coefficient dialog, a non-default state shows the red check image
				// instead of the plain one.
				btnCoeff.Image = (_cons.CoeffCons.IsByDefault && _cons.SpecialRate.IsNotByDefault == false) ? null : Resources.CheckRed;
				return;
			}
			else if (btn.Equals(btnCalculate))
			{
				ConsCalculate();
			}
		}

        private void chkTestCtst_CheckedChanged(object sender, EventArgs e)
        {
			if (chkTestCtst.Checked)
			{
				App.TestModeState = App.TestModeStateEnum.CtstGeneration;
			}
			else
			{
				App.TestModeState = App.TestModeStateEnum.None;
			}
		}

        private void btnGenTpc_Click(object sender, EventArgs e)
        {
			// Validate is called only when the consignment is not yet validated, and the export
			// stops if it fails.
			if (!_cons.Validated && !_cons.Validate())
			{
				return;
			}
			var tariffCons = App.VmCalc.TestGetTariffCons(_cons.GetLightObject());

			// Name is the corrected dispatch name, the departure and arrival stations in
			// parentheses, then the current time as yyyy.MM.dd_hh_mm_ss.
			var fileName = _cons.GetDispatchNameCorrected() + " (" +
						 _cons.RouteHeader.StationFrom.Name + "-" + $"{_cons.RouteHeader.StationTo.Name})_{DateTime.Now:yyyy.MM.dd_hh_mm_ss}";
			AppViewManager.TestSaveTariffCons(fileName, tariffCons);
		}

        private async void ConsCalculate()
		{
			// BeforeCalculation can stop the calculation before anything is sent.
			if (!AppView.BeforeCalculation(this))
				return;

			// The test-mode state marks the calculation as a test; CalcViewModel shows any error.
			var calc = await App.VmCalc.CalculateConsignmentAsync(App.ActualWorkingDate, _cons, App.TestModeState == App.TestModeStateEnum.CtstGeneration);
			var result = calc.Result;
			// On any non-Ok result the dialog stays open so the input can be corrected.
			if (result != Services.ResultCalculationEnum.Ok)
			{
				return;
			}
			// DocCalc is set before DialogResult, so the caller reads it only after an OK close.
			DocCalc = calc.Context;

			DialogResult = DialogResult.OK;
			Close();
		}


		/// <summary>
		/// X is the right edge of the form bounds, including the Aero frame; Y is the form top, or,
		/// for a given control, its position mapped to the screen through Parent plus the form's
		/// Location.Y.
		/// </summary>
		private Point GetInputFormLocation(Control cntrl)
		{
			Rectangle frect = this.GetBoundsIncludingAero();
			if (cntrl != null)
				return new Point(frect.Right, Parent.PointToScreen(cntrl.Location).Y + Location.Y);
			else
				return new Point(frect.Right, frect.Top);

		}
	}
}
