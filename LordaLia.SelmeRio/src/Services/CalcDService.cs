using Proxy = LordaLia.SelmeRio.TariffProviderTaskProxy;
using ConsSer = LordaLia.SelmeRio.Model.Serialization;
using Cms = LordaLia.SelmeRio.Common.Helper;
using Tt = LordaLia.Tariff.TariffProviderContracts;

using System;
using System.Threading.Tasks;
using System.Reflection;
using System.ServiceModel;
using System.Linq;
using System.Collections.Concurrent;
using System.IO;
#if TARIFF_TEST_COMMON // the .ctst test export's library (LordaLia.Tariff.TariffTestCommon) is not in this build
using LordaLia.Tariff.TariffTestCommon;
#endif

namespace LordaLia.SelmeRio.Services
{
    class CalcDService
    {
        #region Fields

        private static readonly string _className = nameof(CalcDService);
        // В текущий момент только клиент предоставляет различные ресурсы для отмены синхронных операций, поэтому static.                                                          
        private static readonly ConcurrentDictionary<Proxy.TariffProviderClient, byte> _proxies = new();

        private readonly AppConfigurator _conf;
        private readonly Action<AppLoggingEnum, string, string> _logSave;
        #endregion
        #region Constructors
        public CalcDService(AppConfigurator cnf, Action<AppLoggingEnum, string, string> logSave)
        {
            _conf = cnf;
            _logSave = logSave;
        }
        #endregion
        #region ** Events **

        public event EventHandler<OperationCountEventArgs> AsyncOperationCountChanged;
        private void OnAsyncOperationCountChanged()
        {
            if (AsyncOperationCountChanged != null)
            {
                // The handler list is read again inside the posted lambda, not when the null check
                // runs. The event args are built on the UI thread, so the count they carry is the
                // one at dispatch time, not at the moment of the change.
                App.InvokeOnUIAsync(() => AsyncOperationCountChanged.Invoke(this, new OperationCountEventArgs(_proxies.Count)));
            }
        }

        #endregion

        #region ** properties **

        /// <summary>
        /// Counts only proxies not flagged as canceled. The event raised by
        /// OnAsyncOperationCountChanged passes the raw count instead, so after CancelAsync the
        /// two numbers differ until the pending calls return.
        /// </summary>
        public int AsyncOperationCount => _proxies.Keys.Sum(p => p.Canceled ? 0 : 1);

        #endregion
        #region ** public methods **

        public static string GetResultCalculationName(ResultCalculationEnum result) => AppView.Localizer.GetEnumResultCalculationName(result);

        /// <summary>
        /// Flags every tracked proxy, including those owned by other instances. Each pending method
        /// then returns Canceled once its own await completes.
        /// </summary>
        public void CancelAsync()
        {
            foreach (var p in _proxies.Keys)
            {
                p.Canceled = true;
            }
            OnAsyncOperationCountChanged();
        }

        /// <summary>
        /// Aborts only channels in the Opened state, so pending awaits end in an exception that
        /// ProxyCatchHandler maps to a result. Channels that are still opening or are faulted are
        /// left as they are.
        /// </summary>
        public void Exit()
        {
            foreach (var p in _proxies.Keys)
            {
                if (p.State == CommunicationState.Opened)
                {
                    p.Abort();
                }
            }
        }

        public async Task<CalcResult<int>> ClientCalculationCountAsync(string clientId)
        {
            const string method = nameof(ClientCalculationCountAsync);

            Proxy.TariffProviderClient proxy = null;
            try
            {
                // A blank client id is rejected before any proxy is created. Because proxy is
                // still null, the finally block removes nothing from the set and raises no event.
                if (string.IsNullOrWhiteSpace(clientId))
                {
                    return new CalcResult<int>(ResultCalculationEnum.ErrorInParameters, 0, null);
                }

                int count;
                // The proxy is assigned before it is added to the set. If the factory throws,
                // proxy stays null and the finally block skips the removal, which keeps adds and
                // removals paired.
                using (proxy = App.MngSrv.TariffClientFactory(_conf.TariffProviderUri))
                {
                    _proxies.TryAdd(proxy, 0);
                    OnAsyncOperationCountChanged();

                    // ConfigureAwait(false) lets the continuation run on a pool thread. UI-facing
                    // work after this point goes through App.InvokeOnUIAsync.
                    count = await proxy.GetClientCalculationCountAsync(clientId).ConfigureAwait(false);

                    // Canceled is only a flag set by CancelAsync, and the call has already
                    // finished by this point. Cancellation does not stop the remote request; it
                    // only discards its result and reports Canceled.
                    if (proxy.Canceled)
                    {
                        return new CalcResult<int>(ResultCalculationEnum.Canceled, 0, null);
                    }
                }

                // Reached only after the using block has disposed the proxy. The result is
                // returned while the proxy is still counted; the finally block removes it
                // afterwards.
                return new CalcResult<int>(ResultCalculationEnum.Ok, count, null);
            }
            catch (Exception ex)
            {
                // Any failure, including a fault raised while disposing the channel, becomes a
                // result value, so this method never throws to its caller.
                return new CalcResult<int>(ProxyCatchHandler(method, ex, showMessage: false), 0, null);
            }
            finally
            {
                if (proxy != null)
                {
                    // Exactly this proxy leaves the set; the proxies of other requests in flight
                    // stay.
                    _proxies.TryRemove(proxy, out _);
                    OnAsyncOperationCountChanged();
                }
            }
        }

        public async Task<CalcResult<ConsSer.RouteLight>> CalculateRouteAsync(DateTime onDate, ConsSer.RouteHeaderLight header, string cultureName)
        {
            const string method = nameof(CalculateRouteAsync);

            // A null header is rejected before the try block, so no proxy is created and nothing
            // is logged.
            if (header == null)
            {
                return new CalcResult<ConsSer.RouteLight>(ResultCalculationEnum.ErrorInParameters, null, null);
            }

            Proxy.TariffProviderClient proxy = null;
            try
            {
                var headerPr = Cms.TypesConverter.ConvertToTariffRouteHeader(header);
                // A null conversion result means the header could not be mapped to the tariff
                // contract, and it is reported as bad parameters.
                if (headerPr == null)
                {
                    return new CalcResult<ConsSer.RouteLight>(ResultCalculationEnum.ErrorInParameters, null, null);
                }

                Tt.RouteCalcResult calculationResult;
                using (proxy = App.MngSrv.TariffClientFactory(_conf.TariffProviderUri))
                {
                    _proxies.TryAdd(proxy, 0);
                    OnAsyncOperationCountChanged();

                    calculationResult = await proxy.CalculateRouteAsync(onDate, headerPr, cultureName).ConfigureAwait(false);

                    if (proxy.Canceled)
                    {
                        return new CalcResult<ConsSer.RouteLight>(ResultCalculationEnum.Canceled, null, null);
                    }
                }
                // A null response and a response that is not OK both fall through to
                // ErrorRequiredDataNotFound.
                if (calculationResult?.IsResaltOk == true)
                {
                    var routePr = Cms.TypesConverter.ConvertFromTariffRoute(calculationResult.CalculationOnDate, calculationResult.Route);
                    // Even when the server reports OK, a route that converts but is not calculated
                    // is treated as missing data, not as success.
                    if (routePr != null && routePr.IsCalculated())
                    {
                        return new CalcResult<ConsSer.RouteLight>(ResultCalculationEnum.Ok, routePr, null);
                    }
                }
                return new CalcResult<ConsSer.RouteLight>(ResultCalculationEnum.ErrorRequiredDataNotFound, null, null);
            }
            catch (Exception ex)
            {
                return new CalcResult<ConsSer.RouteLight>(ProxyCatchHandler(method, ex, false), null, null);
            }
            finally
            {
                if (proxy != null)
                {
                    _proxies.TryRemove(proxy, out _);
                    OnAsyncOperationCountChanged();
                }
            }
        }

        public async Task<CalcResult<ConsSer.RouteConsLight>> CalculateRouteConsAsync(DateTime onDate, ConsSer.RouteHeaderConsLight header, string cultureName)
        {
            const string method = nameof(CalculateRouteConsAsync);

            if (header == null)
            {
                return new CalcResult<ConsSer.RouteConsLight>(ResultCalculationEnum.ErrorInParameters, null, null);
            }

            Proxy.TariffProviderClient proxy = null;
            try
            {
                var headerConsPr = Cms.TypesConverter.ConvertToTariffRouteHeader(header);
                if (headerConsPr == null)
                {
                    return new CalcResult<ConsSer.RouteConsLight>(ResultCalculationEnum.ErrorInParameters, null, null);
                }

                Tt.RouteConsCalcResult calculationResult;
                using (proxy = App.MngSrv.TariffClientFactory(_conf.TariffProviderUri))
                {
                    _proxies.TryAdd(proxy, 0);
                    OnAsyncOperationCountChanged();

                    calculationResult = await proxy.CalculateRouteConsAsync(onDate, headerConsPr, cultureName).ConfigureAwait(false);

                    if (proxy.Canceled)
                    {
                        return new CalcResult<ConsSer.RouteConsLight>(ResultCalculationEnum.Canceled, null, null);
                    }
                }
                if (calculationResult?.IsResaltOk == true)
                {
                    var routePr = Cms.TypesConverter.ConvertFromTariffRoute(calculationResult.CalculationOnDate, calculationResult.Route);
                    if (routePr != null && routePr.IsCalculated())
                    {
                        return new CalcResult<ConsSer.RouteConsLight>(ResultCalculationEnum.Ok, routePr, null);
                    }
                }
                return new CalcResult<ConsSer.RouteConsLight>(ResultCalculationEnum.ErrorRequiredDataNotFound, null, null);
            }
            catch (Exception ex)
            {
                return new CalcResult<ConsSer.RouteConsLight>(ProxyCatchHandler(method, ex, false), null, null);
            }
            finally
            {
                if (proxy != null)
                {
                    _proxies.TryRemove(proxy, out _);
                    OnAsyncOperationCountChanged();
                }
            }


        }

        public async Task<CalcResult<System.Collections.Generic.List<ConsSer.RouteConsLight>>> CalculateRoutesConsAsync(DateTime onDate, System.Collections.Generic.List<ConsSer.RouteHeaderConsLight> headers, string cultureName)
        {
            const string method = nameof(CalculateRoutesConsAsync);

            // A null or empty list is rejected up front, so the server is never asked to price
            // zero routes.
            if (headers == null || headers.Count == 0)
            {
                return new CalcResult<System.Collections.Generic.List<ConsSer.RouteConsLight>>(ResultCalculationEnum.ErrorInParameters, null, null);
            }

            Tt.RouteHeaderCons[] headersPr = null;
            Proxy.TariffProviderClient proxy = null;
            try
            {
                headersPr = headers.Select(Cms.TypesConverter.ConvertToTariffRouteHeader).ToArray();
                // ToArray never returns null, so this branch never runs. Headers that fail to
                // convert instead reach the server as null elements of the array.
                if (headersPr == null)
                {
                    return new CalcResult<System.Collections.Generic.List<ConsSer.RouteConsLight>>(ResultCalculationEnum.ErrorInParameters, null, null);
                }

                Tt.RouteConsListCalcResult calculationResult;
                using (proxy = App.MngSrv.TariffClientFactory(_conf.TariffProviderUri))
                {
                    _proxies.TryAdd(proxy, 0);
                    OnAsyncOperationCountChanged();

                    calculationResult = await proxy.CalculateRouteConsListAsync(onDate, headersPr, cultureName).ConfigureAwait(false);

                    if (proxy.Canceled)
                    {
                        return new CalcResult<System.Collections.Generic.List<ConsSer.RouteConsLight>>(ResultCalculationEnum.Canceled, null, null);
                    }
                }
                // An empty response, or one where every entry failed, is reported as
                // ErrorInParameters rather than ErrorRequiredDataNotFound, unlike the single-route
                // methods.
                if (calculationResult.RouteConsCalcResults.Count == 0
                    || calculationResult.RouteConsCalcResults.All(p => p.IsResaltOk == false))
                {
                    return new CalcResult<System.Collections.Generic.List<ConsSer.RouteConsLight>>(ResultCalculationEnum.ErrorInParameters, null, null);
                }
                // A partial success is still Ok: failed entries are dropped, so the returned list
                // can be shorter than the headers list and its indexes may not match it.
                var routes = calculationResult
                    .RouteConsCalcResults
                    .Where(rs => rs.IsResaltOk)
                    .Select(rs => Cms.TypesConverter.ConvertFromTariffRoute(rs.CalculationOnDate, rs.Route))
                    .ToList();

                // Because the check above guarantees at least one entry is OK, routes is non-empty
                // here and the fallback below is not reached.
                if (routes.Count > 0)
                {
                    return new CalcResult<System.Collections.Generic.List<ConsSer.RouteConsLight>>(ResultCalculationEnum.Ok, routes, null);
                }

                return new CalcResult<System.Collections.Generic.List<ConsSer.RouteConsLight>>(ResultCalculationEnum.ErrorRequiredDataNotFound, null, null);
            }
            catch (Exception ex)
            {
                return new CalcResult<System.Collections.Generic.List<ConsSer.RouteConsLight>>(ProxyCatchHandler(method, ex, false), null, null);
            }
            finally
            {
                if (proxy != null)
                {
                    _proxies.TryRemove(proxy, out _);
                    OnAsyncOperationCountChanged();
                }
            }
        }

        public async Task<CalcResult<ConsSer.DocCalcLight>> CalculateConsAsync(DateTime onDate, ConsSer.ConsLight cons, string cultureName, bool testing)
        {
            const string method = nameof(CalculateConsAsync);

            if (cons == null)
            {
                return new CalcResult<ConsSer.DocCalcLight>(ResultCalculationEnum.ErrorInParameters, null, null);
            }

            Proxy.TariffProviderClient proxy = null;
            try
            {
                var tCons = Cms.TypesConverter.ConvertToTariffConsignment(cons);

                if (tCons == null)
                {
                    return new CalcResult<ConsSer.DocCalcLight>(ResultCalculationEnum.ErrorInParameters, null, null);
                }

                Tt.ConsCalcResult calculationResult;
                using (proxy = App.MngSrv.TariffClientFactory(_conf.TariffProviderUri))
                {
                    _proxies.TryAdd(proxy, 0);
                    OnAsyncOperationCountChanged();

                    // The third argument is always passed as null from this client.
                    calculationResult = await proxy.CalculateConsAsync(onDate, tCons, null, cultureName).ConfigureAwait(false);

                    if (proxy.Canceled)
                    {
                        return new CalcResult<ConsSer.DocCalcLight>(ResultCalculationEnum.Canceled, null, null);
                    }
                }
                if (calculationResult?.IsResaltOk == true)
                {
                    // The test case is saved from the converted consignment and the raw server
                    // result, before any client-side conversion. A failure to save is only logged
                    // and never changes the returned result.
                    if (testing)
                    {
                        TestGenerate(tCons, calculationResult);
                    }

                    ((Modules.ModuleCons)App.MngModules.GetModule(Modules.ModulesTypeEnum.Cons)).CurrentCount =
                        calculationResult.CalcCount;

                    // The calculation counter has already been updated above, so it changes even
                    // if this conversion throws and the method returns an error.
                    var extCalcRes = Cms.TypesConverter.ConvertFromTariffConsCalcResult(calculationResult);
                    var docCalc = new ConsSer.DocCalcLight(cons);
                    docCalc.CalcResults.Add(extCalcRes);
                    return new CalcResult<ConsSer.DocCalcLight>(ResultCalculationEnum.Ok, docCalc, null);
                }
                return new CalcResult<ConsSer.DocCalcLight>(ResultCalculationEnum.ErrorRequiredDataNotFound, null, null);

            }
            catch (Exception ex)
            {
                return new CalcResult<ConsSer.DocCalcLight>(ProxyCatchHandler(method, ex, false), null, null);
            }
            finally
            {
                if (proxy != null)
                {
                    _proxies.TryRemove(proxy, out _);
                    OnAsyncOperationCountChanged();
                }
            }
        }

        public async Task<CalcResult<ConsSer.DocCalcLight>> CalculateConsWithRouteAsync(DateTime onDate, ConsSer.ConsLight cons, ConsSer.RouteConsLight route, string cultureName, bool testing)
        {
            const string method = nameof(CalculateConsWithRouteAsync);

            if (cons == null)
            {
                return new CalcResult<ConsSer.DocCalcLight>(ResultCalculationEnum.ErrorInParameters, null, null);
            }

            Proxy.TariffProviderClient proxy = null;
            try
            {
                var tCons = Cms.TypesConverter.ConvertToTariffConsignment(cons);
                // Conversion runs before the null check, so a null or unconvertible route is
                // rejected here as bad parameters.
                Tt.RouteCons tRoute = Cms.TypesConverter.ConvertToTariffRouteCons(route);

                if (tCons == null || tRoute == null)
                {
                    return new CalcResult<ConsSer.DocCalcLight>(ResultCalculationEnum.ErrorInParameters, null, null);
                }

                Tt.ConsCalcResult calculationResult;
                using (proxy = App.MngSrv.TariffClientFactory(_conf.TariffProviderUri))
                {
                    _proxies.TryAdd(proxy, 0);
                    OnAsyncOperationCountChanged();

                    calculationResult = await proxy.CalculateConsWithRouteAsync(onDate, tCons, tRoute, null, cultureName).ConfigureAwait(false);

                    if (proxy.Canceled)
                    {
                        return new CalcResult<ConsSer.DocCalcLight>(ResultCalculationEnum.Canceled, null, null);
                    }
                }
                if (calculationResult?.IsResaltOk == true)
                {
                    if (testing)
                    {
                        TestGenerate(tCons, calculationResult);
                    }

                    ((Modules.ModuleCons)App.MngModules.GetModule(Modules.ModulesTypeEnum.Cons)).CurrentCount =
                        calculationResult.CalcCount;

                    var extCalcRes = Cms.TypesConverter.ConvertFromTariffConsCalcResult(calculationResult);
                    var docCalc = new ConsSer.DocCalcLight(cons);
                    docCalc.CalcResults.Add(extCalcRes);
                    return new CalcResult<ConsSer.DocCalcLight>(ResultCalculationEnum.Ok, docCalc, null);
                }
                return new CalcResult<ConsSer.DocCalcLight>(ResultCalculationEnum.ErrorRequiredDataNotFound, null, null);

            }
            catch (Exception ex)
            {
                return new CalcResult<ConsSer.DocCalcLight>(ProxyCatchHandler(method, ex, false), null, null);
            }
            finally
            {
                if (proxy != null)
                {
                    _proxies.TryRemove(proxy, out _);
                    OnAsyncOperationCountChanged();
                }
            }
        }
        #endregion

        #region ** Test **


        /// <summary>
        /// Test helper. Any conversion exception is swallowed and null is returned in its place.
        /// </summary>
        public Tt.Consignment TestGetTariffCons(ConsSer.ConsLight cons)
        {
            try
            {
                return Cms.TypesConverter.ConvertToTariffConsignment(cons);
            }
            catch { }
            return null;
        }
        public Tt.Route TestGetTariffRouteCons(ConsSer.RouteLight route)
        {
            try
            {
                return Cms.TypesConverter.ConvertToTariffRoute(route);
            }
            catch { }
            return null;
        }

        #endregion

        #region ** private methods **

        /// <summary>
        /// With no captured UI context the action runs at once on the calling thread. Otherwise it
        /// is posted, and the task completes only after it has run, carrying any exception it
        /// threw.
        /// </summary>
        private static Task InvokeOnUIAsync(Action action)
        {
            if (App.SynchUIContext == null)
            {
                action();
                return Task.CompletedTask;
            }

            var tcs = new TaskCompletionSource<bool>();
            App.SynchUIContext.Post(_ =>
            {
                try
                {
                    action();
                    tcs.SetResult(true);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            }, null);
            return tcs.Task;
        }

        /// <summary>
        /// The order of the checks matters. The generic FaultException&lt;T&gt; types must be
        /// tested before the base FaultException, because they derive from it and would otherwise
        /// be caught by the general branch.
        /// </summary>
        private ResultCalculationEnum ProxyCatchHandler(string method, Exception e, bool showMessage)
        {
            var source = _className + '_' + method;

            if (e is FaultException<ArgumentException> exTask)
            {
                _logSave(AppLoggingEnum.ApplicationWarning, source, exTask.Message);
                return ResultCalculationEnum.ErrorInParameters;
            }
            if (e is FaultException<NotImplementedException>)
            {
                _logSave(AppLoggingEnum.ApplicationWarning, source, View.CodeMsg.Cl_AppCalculator_NotSuppoted);
                return ResultCalculationEnum.ErrorNotSupported;
            }
            if (e is FaultException exFault)
            {
                _logSave(AppLoggingEnum.ApplicationWarning, source, exFault.Message);

                // A fault whose code name is "TICKETERROR", compared without regard to case, maps
                // to ErrorTicket. Every other fault maps to ErrorCommunication.
                return exFault.Code != null && exFault.Code.Name.ToUpperInvariant() == "TICKETERROR"
                    ? ResultCalculationEnum.ErrorTicket
                    : ResultCalculationEnum.ErrorCommunication;
            }
            if (e is TargetInvocationException exTarget)
            {
                // Logs the inner exception's message when there is one, since that names the real
                // cause.
                var mes = exTarget.InnerException != null ? exTarget.InnerException.Message : exTarget.Message;
                _logSave(AppLoggingEnum.ApplicationCritical, source, mes);

                return ResultCalculationEnum.ErrorCommunication;
            }
            if (e is CommunicationException exCom)
            {
                _logSave(AppLoggingEnum.ApplicationCritical, source, exCom.Message);

                return ResultCalculationEnum.ErrorCommunication;
            }
            // Anything not recognised above is logged as critical and reported as an internal
            // error, not as a communication failure.
            _logSave(AppLoggingEnum.ApplicationCritical, source, e.Message);

            return ResultCalculationEnum.ErrorInnerException;

        }
        private void TestGenerate(Tt.Consignment cons, Tt.ConsCalcResult result)
        {
            const string method = nameof(TestGenerate);
            string source = _className + '_' + method;

#if TARIFF_TEST_COMMON
            try
            {
                TestManager testManager = new();
                TestDoc testDoc = new()
                {
                    Header = new TestHeader()
                    {
                        Description = "Test description",
                        AlwaysOnDate = true,
                        CompareMode = 1,
                        OnDate = result.CalculationOnDate,
                        DateCreated = DateTime.Today,
                    },
                    Consignment = cons,
                    CalcResult = result
                };

                // Path.Combine with a single argument returns it unchanged, so the file name is
                // just the consignment id plus ".ctst" and its location is left to SaveTest. A
                // test for the same id overwrites or collides with the previous one, depending on
                // SaveTest.
                string testFileName = Path.Combine(cons.ConsId + ".ctst");
                if (!testManager.SaveTest(testDoc, testFileName))
                {
                    _logSave(AppLoggingEnum.ApplicationWarning, source, testManager.LastMessage);
                }

            }
            catch (Exception ex)
            {
                _logSave(AppLoggingEnum.ApplicationWarning, source, ex.Message);
            }
#endif

        }

        #endregion
    }

    #region ** ClientTassarEventArgs **

    class OperationCountEventArgs(int count) : EventArgs
    {
        public int Count { get; } = count;
    }
    /// <summary>
    /// Result of a service call. Context is null or default unless Result is Ok, and every call in
    /// this service passes a null Tag.
    /// </summary>
    class CalcResult<T> : EventArgs
    {
        public CalcResult(ResultCalculationEnum result) : this(result, default, null) { }
        public CalcResult(ResultCalculationEnum result, T context, string tag)
        {
            Result = result;
            Context = context;
            Tag = tag;
        }
        public ResultCalculationEnum Result { get; }
        public T Context { get; }
        public string Tag { get; }
    }

    #endregion
}
