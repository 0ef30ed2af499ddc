/*
 * Wraps the calculation service for the UI. Each public method checks its input, forwards the
 * request with the current UI culture name, and returns the service's result. Before returning, it
 * reports failures in a dialog. A canceled result is returned without any message, while other
 * non-Ok codes show either AppView.ErrorCalculationShow or a MessageBox with the route error text.
 * The batch recalculation pushes successful results into the document archive on the UI thread.
 * The test helpers write tariff contracts to XML files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.RouteModel;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.Services;

namespace LordaLia.SelmeRio.View.ViewModel
{
	internal sealed class CalcViewModel
	{
		/// <summary>
		/// Shared by every method here; CalculationCancel calls CancelAsync on this same instance.
		/// </summary>
		private readonly CalcDService srvCalc;

		// конструктор
		public CalcViewModel(CalcDService srvCalc) => this.srvCalc = srvCalc;


		// вызывамые функции
		public void CalculationCancel() => srvCalc.CancelAsync();


		public async Task<CalcResult<int>> ClientCalculationCountAsync(string clientId)
		{
			// A blank or whitespace id fails fast with ErrorInParameters and an error dialog,
			// without calling the service.
			if (string.IsNullOrWhiteSpace(clientId))
			{
				var errResultErr = new CalcResult<int>(ResultCalculationEnum.ErrorInParameters);
				AppView.ErrorCalculationShow(AppView.GetAppMainForm(), errResultErr.Result);
				return errResultErr;
			}

			var result = await srvCalc.ClientCalculationCountAsync(clientId);

			// Cancel is checked first so that it shows no error dialog; only other non-Ok codes
			// reach the dialog below.
			if (result.Result == ResultCalculationEnum.Canceled) return result;   // calc canceled
			if (result.Result != ResultCalculationEnum.Ok)
				AppView.ErrorCalculationShow(AppView.GetAppMainForm(), result.Result);

			return result;
		}

		public async Task<CalcResult<RouteLight>> CalculateRouteAsync(DateTime onDate, RouteHeader header)
		{
			// An unvalidated header is rejected before the service is called: the caller gets
			// ErrorInParameters and the user sees the generic error dialog.
			if (!header.Validated)
			{
				var resErr = new CalcResult<RouteLight>(ResultCalculationEnum.ErrorInParameters);
				AppView.ErrorCalculationShow(AppView.GetAppMainForm(), resErr.Result);
				return resErr;
			}

			var result = await srvCalc.CalculateRouteAsync(onDate, header.GetLightObject(), App.CurrentUICulture.Name);

			if (result.Result == ResultCalculationEnum.Canceled) return result;   // calc canceled
			if (result.Result != ResultCalculationEnum.Ok)
			{
				// Service failures show two lines: the route error caption, then the readable name
				// of the result code from GetResultCalculationName.
				var msgw = $"{CodeMsg.Common_CalculatingRouteErr}\r\n{CalcDService.GetResultCalculationName(result.Result)}";
				MessageBox.Show(AppView.GetAppMainForm(), msgw, CodeMsg.Common_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			return result;
		}

		public async Task<CalcResult<RouteConsLight>> CalculateRouteConsAsync(DateTime onDate, RouteHeaderCons header)
		{
			if (!header.Validated)
			{
				var resErr = new CalcResult<RouteConsLight>(ResultCalculationEnum.ErrorInParameters);
				AppView.ErrorCalculationShow(AppView.GetAppMainForm(), resErr.Result);
				return resErr;
			}

			var result = await srvCalc.CalculateRouteConsAsync(onDate, header.GetLightObject(), App.CurrentUICulture.Name);

			if (result.Result == ResultCalculationEnum.Canceled) return result;   // calc canceled
			if (result.Result != ResultCalculationEnum.Ok)
			{
				var msgw = $"{CodeMsg.Common_CalculatingRouteErr}\r\n{CalcDService.GetResultCalculationName(result.Result)}";
				MessageBox.Show(AppView.GetAppMainForm(), msgw, CodeMsg.Common_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			return result;
		}

		public async Task<CalcResult<List<RouteConsLight>>> CalculateRoutesConsAsync(DateTime onDate, List<RouteHeaderConsLight> headers)
		{
			// A null list and an empty list are both parameter errors, so the service is only
			// called with at least one header.
			if (headers == null || headers.Count == 0)
			{
				var resErr = new CalcResult<List<RouteConsLight>>(ResultCalculationEnum.ErrorInParameters);
				AppView.ErrorCalculationShow(AppView.GetAppMainForm(), resErr.Result);
				return resErr;
			}

			var result = await srvCalc.CalculateRoutesConsAsync(onDate, headers, App.CurrentUICulture.Name);

			if (result.Result == ResultCalculationEnum.Canceled) return result;   // calc canceled
			if (result.Result != ResultCalculationEnum.Ok)
			{
				var msgw = $"{CodeMsg.Common_CalculatingRouteErr}\r\n{CalcDService.GetResultCalculationName(result.Result)}";
				MessageBox.Show(AppView.GetAppMainForm(), msgw, CodeMsg.Common_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			return result;
		}

		public async Task<CalcResult<DocCalcLight>> CalculateConsignmentAsync(DateTime onDate, Consignment cons, bool testing)
		{
			CalcResult<DocCalcLight> result;

			// A null consignment yields ErrorInParameters without a service call, but still passes
			// through the main-form show and error dialog below. The custom-route branch is taken
			// only when the route exists, is flagged custom and is already calculated; otherwise
			// the plain calculation runs.
			if (cons == null)
				result = new CalcResult<DocCalcLight>(ResultCalculationEnum.ErrorInParameters);

			else if (cons.CustomRoute != null && cons.CustomRoute.IsCustomRoute && cons.CustomRoute.IsCalculated())
				result = await srvCalc.CalculateConsWithRouteAsync(onDate, cons.GetLightObject(),
						cons.CustomRoute, App.CurrentUICulture.Name, testing);
			else
				result = await srvCalc.CalculateConsAsync(onDate, cons.GetLightObject(), App.CurrentUICulture.Name, testing);

			// The main form is shown for every outcome, including cancel and parameter errors,
			// before any error dialog appears over it.
			AppView.AppMainFormShow();

			if (result.Result == ResultCalculationEnum.Canceled) return result;
			if (result.Result != ResultCalculationEnum.Ok)
				AppView.ErrorCalculationShow(AppView.GetAppMainForm(), result.Result);

			return result;
		}

		public async Task<CalcResult<DocCalcLight>> CalculateConsignmentAsync(DateTime onDate, ConsLight cons, RouteConsLight route, bool testing)
		{
			CalcResult<DocCalcLight> result;

			// This uses the same routing as the overload above, but the route is passed
			// separately; a null, non-custom or uncalculated route falls back to
			// CalculateConsAsync.
			if (cons == null)
				result = new CalcResult<DocCalcLight>(ResultCalculationEnum.ErrorInParameters);
			else if (route != null && route.IsCustomRoute && route.IsCalculated())
				result = await srvCalc.CalculateConsWithRouteAsync(onDate, cons, route,
						App.CurrentUICulture.Name, testing);
			else
				result = await srvCalc.CalculateConsAsync(onDate, cons, App.CurrentUICulture.Name, testing);

			AppView.AppMainFormShow();

			if (result.Result == ResultCalculationEnum.Canceled) return result;
			if (result.Result != ResultCalculationEnum.Ok)
				AppView.ErrorCalculationShow(AppView.GetAppMainForm(), result.Result);

			return result;
		}

		public async Task ReCalculateConsignmentAsync(IEnumerable<(ConsLight cons, RouteConsLight route)> lstCons, DateTime onDate)
		{
			// Null or empty input returns at once and nothing is calculated.
			if (lstCons == null || lstCons.Count() == 0)
				return;

			foreach (var (cons, route) in lstCons)
			{
				CalcResult<DocCalcLight> result;
				// Here the route only needs IsCustomRoute; unlike the single-consignment
				// overloads, IsCalculated is not checked.
				if (route != null && route.IsCustomRoute)
				{
					// With ConfigureAwait(false) the rest of the loop may run off the UI thread,
					// which is why the archive update goes through App.InvokeOnUIAsync.
					result = await srvCalc.CalculateConsWithRouteAsync(onDate, cons, route,
							App.CurrentUICulture.Name, false).ConfigureAwait(false);
				}
				else
				{
					result = await srvCalc.CalculateConsAsync(onDate, cons,
							App.CurrentUICulture.Name, false).ConfigureAwait(false);
				}

				// A cancel stops the whole batch, and results already added stay in the archive.
				// Other failures are skipped without a message and the loop moves to the next
				// consignment.
				if (result.Result == ResultCalculationEnum.Canceled) break;

				// update calc results
				if (result.Result == ResultCalculationEnum.Ok)
				{
					// Each calc result of the document becomes a DocCalcTitleElement; for example,
					// a document with three CalcResults adds three title elements to the archive.
					var doc = result.Context;
					await App.InvokeOnUIAsync(() =>
						App.VmDocArchive.DocCalcsNewOnlyAdd(doc.CalcResults.Select(p => new DocCalcTitleElement(p)).ToList())).ConfigureAwait(false);
				}
			}
		}


		/// <summary>
		/// testing tariff methods
		/// </summary> 
		public LordaLia.Tariff.TariffProviderContracts.Consignment TestGetTariffCons(ConsLight cons) => srvCalc.TestGetTariffCons(cons);
		public LordaLia.Tariff.TariffProviderContracts.Route TestGetTariffRouteCons(RouteLight route) => srvCalc.TestGetTariffRouteCons(route);

		/// <summary>
		/// Saves the consignment as DataContract XML under SavedConsPath with a .trwc extension,
		/// and the route, if given, with .trwr; fileName "a" gives a.trwc and a.trwr. Returns the
		/// .trwc path on success, and an empty string on a null consignment or any exception.
		/// </summary>
		public string TestSaveTariffCons(string fileName, Tariff.TariffProviderContracts.Consignment cons, Tariff.TariffProviderContracts.Route route = null)
		{
			if (cons == null)
				return string.Empty;

			var fileNameOut = string.Empty;
			var filePathToSaveCons = Path.Combine(App.AppCnf.SavedConsPath, fileName + ".trwc");
			var filePathToSaveRoute = Path.Combine(App.AppCnf.SavedConsPath, fileName + ".trwr");
			try
			{
				var serializerCons = new DataContractSerializer(typeof(LordaLia.Tariff.TariffProviderContracts.Consignment));
				var xdocCons = new XDocument();
				using (XmlWriter writerCons = xdocCons.CreateWriter()) serializerCons.WriteObject(writerCons, cons);
				xdocCons.Save(filePathToSaveCons);
				// The consignment file is saved first; if the route write throws, the .trwc file
				// stays on disk, the method returns empty, and the error message names the .trwc
				// path.
				if (route != null)
				{
					var serializerRoute = new DataContractSerializer(typeof(LordaLia.Tariff.TariffProviderContracts.Route));
					var xdocRoute = new XDocument();
					using (XmlWriter writerRoute = xdocRoute.CreateWriter()) serializerRoute.WriteObject(writerRoute, route);
					xdocRoute.Save(filePathToSaveRoute);
				}

				// The success message names only the consignment path, even when a route file was
				// also written.
				var mesg = CodeMsg.Cl_AppView_ExportDocsSuccessfully + Environment.NewLine + filePathToSaveCons;
				MessageBox.Show(FormsViewManager.GetAppMainForm(), mesg, CodeMsg.Cl_AppView_ExportDocs, MessageBoxButtons.OK, MessageBoxIcon.None);
				fileNameOut = filePathToSaveCons;
			}
			catch (Exception ex)
			{
				var mesg = CodeMsg.Cl_AppView_ExportDocsErr + Environment.NewLine + filePathToSaveCons + Environment.NewLine + "***********************" + Environment.NewLine + ex.Message;
				MessageBox.Show(FormsViewManager.GetAppMainForm(), mesg, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return fileNameOut;
		}
	}
}
