/*
 * Sends tariff calculations to a remote service asynchronously, using one client proxy per
 * request, and turns each completion callback into one of this class's typed events. Each public
 * Calculate method converts the light model to the service type, creates a proxy through
 * ServiceManager, subscribes the matching handler, starts the call, and registers the proxy in
 * _proxies. When the service answers, the handler calls proxyResult, which maps errors,
 * cancellation and faults to a ResultCalculationEnum, unregisters and closes the proxy, and
 * otherwise runs the per-operation success converter. Consignment requests find their context
 * again through a GUID demand key stored in _demands, and in _testDemands for "Test" keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using LordaLia.Tariff.TariffProviderContracts;
using LordaLia.Tariff.TariffTestCommon;
using LordaLia.SelmeRio.Common.Helper;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.Services;
using LordaLia.SelmeRio.TariffProviderProxy;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Calculation
{
    /// <summary>
    /// The public methods return only whether a call could be started. The real outcome of every
    /// request arrives later through one of the completion events below, with the caller's
    /// calculationsKey carried back in the event arguments.
    /// </summary>
    internal class AppCalculator
    {
        #region Events

        /// <summary>
        /// Raised with the caller's calculationsKey so a listener can tell apart several requests
        /// that are running at once.
        /// </summary>
        public event EventHandler<CalculateAsyncCompletedEventArgs<int>> ClientCalculationCountCompleted;

        public event EventHandler<CalculateAsyncCompletedEventArgs<RouteLight>> CalculateRouteCompleted;

        public event EventHandler<CalculateAsyncCompletedEventArgs<RouteConsLight>> CalculateRouteConsCompleted;

        public event EventHandler<CalculateAsyncCompletedEventArgs<List<RouteConsLight>>> CalculateRouteConsListCompleted;

        public event EventHandler<CalculateAsyncCompletedEventArgs<DocCalcLight>> CalculateConsCompleted;

        /// <summary>
        /// Raised whenever a proxy is registered, canceled or finished with while not canceled, so
        /// listeners can reread AsyncOperationCount.
        /// </summary>
        public event EventHandler AsyncOperationCountChanged;

        private void OnClientCalculationCountCompleted(CalculateAsyncCompletedEventArgs<int> arg)
        {
            ClientCalculationCountCompleted?.Invoke(this, arg);
        }

        private void OnCalculateRouteCompleted(CalculateAsyncCompletedEventArgs<RouteLight> arg)
        {
            CalculateRouteCompleted?.Invoke(this, arg);
        }
        private void OnCalculateRouteConsCompleted(CalculateAsyncCompletedEventArgs<RouteConsLight> arg)
        {
            CalculateRouteConsCompleted?.Invoke(this, arg);
        }
        private void OnCalculateRouteConsListCompleted(CalculateAsyncCompletedEventArgs<List<RouteConsLight>> arg)
        {
            CalculateRouteConsListCompleted?.Invoke(this, arg);
        }
        private void OnCalculateConsCompleted(CalculateAsyncCompletedEventArgs<DocCalcLight> arg)
        {
            CalculateConsCompleted?.Invoke(this, arg);
        }

        private void OnAsyncOperationCountChanged()
        {
            AsyncOperationCountChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Holds every proxy whose call has been started and whose completion has not yet been
        /// handled. Canceled proxies stay here until their callback reaches proxyResult.
        /// </summary>
        private readonly List<TariffProviderClient> _proxies = new List<TariffProviderClient>();
        /// <summary>
        /// Maps the GUID sent to the service as user state to the caller's calculationsKey and the
        /// original ConsLight. The GUID is used instead of calculationsKey, so two requests with
        /// the same key cannot overwrite each other's entry.
        /// </summary>
        private readonly Dictionary<string, Tuple<string, ConsLight>> _demands = new Dictionary<string, Tuple<string, ConsLight>>(4);
        /// <summary>
        /// Filled only for calculationsKey values starting with "Test". It keeps the converted
        /// Consignment so that a successful result can be saved as a test file.
        /// </summary>
        private readonly Dictionary<string, Tuple<string, Consignment>> _testDemands = new Dictionary<string, Tuple<string, Consignment>>(4);

        public AppCalculator()
        {
            // The address is read once here. Every proxy this instance creates later uses the same
            // URI.
            TariffProviderUri = App.AppCnf.TariffProviderUri;
        }

        private string TariffProviderUri { get; }

        #region AsyncBusy
        public int AsyncOperationCount
        {
            // Canceled proxies count as zero. For example, three registered proxies with one
            // canceled give a count of 2.
            get { return _proxies.Sum(p => p.Canceled ? 0 : 1); }
        }
        public void CancelAsync()
        {
            // Only sets the flag on each proxy. Each flagged call still completes, and proxyResult
            // then reports it as Canceled instead of running the success converter.
            _proxies.ForEach(p => p.Canceled = true);
            OnAsyncOperationCountChanged();
        }
        #endregion
        
        /// <summary>
        /// Detaches the listeners of CalculateConsCompleted and AsyncOperationCountChanged, then
        /// aborts every proxy whose channel is still open.
        /// </summary>
        public void Exit()
        {
            CalculateConsCompleted = null;
            AsyncOperationCountChanged = null;
            _proxies.ForEach(p => 
            {
                if (p.State == CommunicationState.Opened)
                {
                    p.Abort();
                }
            });
        }
        /// <summary>
        /// Returns Ok as soon as the call is sent, and the count itself arrives through
        /// ClientCalculationCountCompleted. Here calculationsKey is passed directly as the user
        /// state, so the service returns it unchanged in the completion arguments.
        /// </summary>
        public ResultCalculationEnum ClientCalculationCountAsync(string clientId, string calculationsKey)
        {
            ResultCalculationEnum result = ResultCalculationEnum.Ok;
            TariffProviderClient proxy = null;
            try
            {
                proxy = ServiceManager.TariffProviderClientFactory(TariffProviderUri);
                proxy.GetClientCalculationCountCompleted += proxy_GetClientCalculationCountCompleted;
                proxy.GetClientCalculationCountAsync(clientId, calculationsKey);
                // The proxy is registered only after the call has started. If the factory or the
                // call throws, the proxy never enters _proxies and the count stays unchanged.
                _proxies.Add(proxy);
                OnAsyncOperationCountChanged();
            }
            catch (Exception ex)
            {
                result = ResultCalculationEnum.CalculatorNotOpened;
                App.LogSave(App.AppLoggingEnum.ApplicationCritical, "AppCalculator", ex.Message);
                // CloseCommunication ignores null, which covers a failure inside the factory
                // before the proxy was assigned.
                CloseCommunication(proxy);
            }

            return result;
        }
       
        /// <summary>
        /// A null header is rejected before any conversion or proxy creation takes place.
        /// </summary>
        public ResultCalculationEnum CalculateRouteAsync(DateTime onDate, RouteHeaderLight header, string cultureName, string calculationsKey)
        {
            if (header == null) return ResultCalculationEnum.ErrorInParameters;

            ResultCalculationEnum result = ResultCalculationEnum.Ok;
            TariffProviderClient proxy = null;
            RouteHeader tariffHeader = null;
            try
            {
                tariffHeader = TypesConverter.ConvertToTariffRouteHeader(header);
                proxy = ServiceManager.TariffProviderClientFactory(TariffProviderUri);
                proxy.CalculateRouteCompleted += proxy_CalculateRouteCompleted;
                proxy.CalculateRouteAsync(onDate, tariffHeader, cultureName, calculationsKey);
                _proxies.Add(proxy);
                OnAsyncOperationCountChanged();
            }
            catch (Exception ex)
            {
                // A null tariffHeader means the conversion itself threw. No proxy exists yet, so
                // the failure is reported as bad input without logging or closing anything.
                if (tariffHeader == null)
                {
                    result = ResultCalculationEnum.ErrorInParameters;
                }
                else
                {
                    result = ResultCalculationEnum.CalculatorNotOpened;
                    App.LogSave(App.AppLoggingEnum.ApplicationCritical, "AppCalculator", ex.Message);
                    CloseCommunication(proxy);
                }
            }
            return result;
        }
        /// <summary>
        /// Works like CalculateRouteAsync, but for the consignment route header. Its result arrives
        /// through CalculateRouteConsCompleted.
        /// </summary>
        public ResultCalculationEnum CalculateRouteConsAsync(DateTime onDate, RouteHeaderConsLight header, string cultureName, string calculationsKey)
        {
            if (header == null) return ResultCalculationEnum.ErrorInParameters;

            ResultCalculationEnum result = ResultCalculationEnum.Ok;
            TariffProviderClient proxy = null;
            RouteHeaderCons tariffHeader = null;
            try
            {
                tariffHeader = TypesConverter.ConvertToTariffRouteHeader(header);
                proxy = ServiceManager.TariffProviderClientFactory(TariffProviderUri);
                proxy.CalculateRouteConsCompleted += proxy_CalculateRouteConsCompleted;
                proxy.CalculateRouteConsAsync(onDate, tariffHeader, cultureName, calculationsKey);
                _proxies.Add(proxy);
                OnAsyncOperationCountChanged();
            }
            catch (Exception ex)
            {
                if (tariffHeader == null)
                {
                    result = ResultCalculationEnum.ErrorInParameters;
                }
                else
                {
                    result = ResultCalculationEnum.CalculatorNotOpened;
                    App.LogSave(App.AppLoggingEnum.ApplicationCritical, "AppCalculator", ex.Message);
                    CloseCommunication(proxy);
                }
            }
            return result;
        }
        /// <summary>
        /// Sends the whole batch in a single service call. Every header is converted before a proxy
        /// is created, so one failing conversion leaves tariffHeaders null and reports
        /// ErrorInParameters for the entire list.
        /// </summary>
        public ResultCalculationEnum CalculateRouteConsAsync(DateTime onDate, List<RouteHeaderConsLight> headers, string cultureName, string calculationsKey)
        {
            if (headers == null || headers.Count == 0) return ResultCalculationEnum.ErrorInParameters;

            ResultCalculationEnum result = ResultCalculationEnum.Ok;
            TariffProviderClient proxy = null;
            RouteHeaderCons[] tariffHeaders = null;
            try
            {
                // The method-group overload resolves to the RouteHeaderConsLight conversion, which
                // gives one RouteHeaderCons for each input header in the same order.
                tariffHeaders = headers.Select(TypesConverter.ConvertToTariffRouteHeader).ToArray();
                proxy = ServiceManager.TariffProviderClientFactory(TariffProviderUri);
                proxy.CalculateRouteConsListCompleted += proxy_CalculateRouteConsListCompleted;
                proxy.CalculateRouteConsListAsync(onDate, tariffHeaders, cultureName, calculationsKey);
                _proxies.Add(proxy);
                OnAsyncOperationCountChanged();
            }
            catch (Exception ex)
            {
                if (tariffHeaders == null)
                {
                    result = ResultCalculationEnum.ErrorInParameters;
                }
                else
                {
                    result = ResultCalculationEnum.CalculatorNotOpened;
                    App.LogSave(App.AppLoggingEnum.ApplicationCritical, "AppCalculator", ex.Message);
                    CloseCommunication(proxy);
                }
            }
            return result;
        }
        /// <summary>
        /// Unlike the route methods, this sends a fresh GUID as the user state and keeps
        /// calculationsKey locally in _demands. proxy_CalculateConsCompleted uses that GUID to
        /// recover the key and the original ConsLight.
        /// </summary>
        public ResultCalculationEnum CalculateConsAsync(DateTime onDate, ConsLight cons, CurrencyRate[] userRates, string cultureName, string calculationsKey)
        {
            if (cons == null) return ResultCalculationEnum.ErrorInParameters;

            ResultCalculationEnum result = ResultCalculationEnum.Ok;
            TariffProviderClient proxy = null;
            Consignment tariffCons = null;
            try
            {
                tariffCons = TypesConverter.ConvertToTariffConsignment(cons);
                // A new GUID for every call makes each demand key unique, so the Add below cannot
                // collide with an existing entry.
                string demandKey = Guid.NewGuid().ToString();
                _demands.Add(demandKey, new Tuple<string, ConsLight>(calculationsKey, cons));

                // A calculationsKey beginning with "Test" makes the success path save the request
                // and its result as a test file through TestGenerate.
                if (calculationsKey.StartsWith("Test"))
                {
                    _testDemands.Add(demandKey, new Tuple<string, Consignment>(calculationsKey, tariffCons));
                }

                proxy = ServiceManager.TariffProviderClientFactory(TariffProviderUri);
                proxy.CalculateConsCompleted += proxy_CalculateConsCompleted;
                proxy.CalculateConsAsync(onDate, tariffCons, userRates, cultureName, demandKey);
                _proxies.Add(proxy);
                OnAsyncOperationCountChanged();
            }
            catch (Exception ex)
            {
                // As in the route methods, a null tariffCons means the conversion failed before
                // any proxy was created.
                if (tariffCons == null)
                {
                    result = ResultCalculationEnum.ErrorInParameters;
                }
                else
                {
                    result = ResultCalculationEnum.CalculatorNotOpened;
                    App.LogSave(App.AppLoggingEnum.ApplicationCritical, "AppCalculator", ex.Message);
                    CloseCommunication(proxy);
                }
            }
            return result;
        }
        /// <summary>
        /// Combines a consignment with a route that was already calculated. The completion comes
        /// back through a separate handler but is raised on the same CalculateConsCompleted event
        /// as CalculateConsAsync.
        /// </summary>
        public ResultCalculationEnum CalculateConsWithRouteAsync(DateTime onDate, ConsLight cons, RouteConsLight route, CurrencyRate[] userRates, string cultureName, string calculationsKey)
        {
            if (cons == null || route == null) return ResultCalculationEnum.ErrorInParameters;

            ResultCalculationEnum result = ResultCalculationEnum.Ok;
            TariffProviderClient proxy = null;
            Consignment tariffCons = null;
            try
            {
                tariffCons = TypesConverter.ConvertToTariffConsignment(cons);
                // Both conversions happen before the demand entry is added, so a conversion
                // failure does not leave an entry behind.
                RouteCons tariffRoute = TypesConverter.ConvertToTariffRouteCons(route);
                string demandKey = Guid.NewGuid().ToString();
                _demands.Add(demandKey, new Tuple<string, ConsLight>(calculationsKey, cons));

                if (calculationsKey.StartsWith("Test"))
                {
                    _testDemands.Add(demandKey, new Tuple<string, Consignment>(calculationsKey, tariffCons));
                }

                proxy = ServiceManager.TariffProviderClientFactory(TariffProviderUri);
                proxy.CalculateConsWithRouteCompleted += proxy_CalculateConsWithRouteCompleted;
                proxy.CalculateConsWithRouteAsync(onDate, tariffCons, tariffRoute, userRates, cultureName, demandKey);
                _proxies.Add(proxy);
                OnAsyncOperationCountChanged();
            }
            catch (Exception ex)
            {
                if (tariffCons == null)
                {
                    result = ResultCalculationEnum.ErrorInParameters;
                }
                else
                {
                    result = ResultCalculationEnum.CalculatorNotOpened;
                    App.LogSave(App.AppLoggingEnum.ApplicationCritical, "AppCalculator", ex.Message);
                    CloseCommunication(proxy);
                }
            }
            return result;
        }
        /// <summary>
        /// Gives the localized display name of a result code. The completion handlers below use it
        /// as the log text when a failure has no exception message of its own.
        /// </summary>
        public static string GetResultCalculationName(ResultCalculationEnum result)
        {
            return AppView.Localizer.GetEnumResultCalculationName(result);
        }
        #region Proxy Results


        #region GetClientCalculationCount

        /// <summary>
        /// The user state is the calculationsKey given to ClientCalculationCountAsync, and it is
        /// handed to proxyResult for the error paths.
        /// </summary>
        void proxy_GetClientCalculationCountCompleted(object sender, GetClientCalculationCountCompletedEventArgs e)
        {
            CalculateAsyncCompletedEventArgs<int> cargs = proxyResult(sender, e, proxyResultOkCalcCount, (string)e.UserState);
            if (cargs != null)
            {
                OnClientCalculationCountCompleted(cargs);
            }
        }
        /// <summary>
        /// proxyResult reaches this only when the call has no Error, was not cancelled and the
        /// proxy is still open, so reading Result here does not hit the stored failure.
        /// </summary>
        CalculateAsyncCompletedEventArgs<int> proxyResultOkCalcCount(AsyncCompletedEventArgs e)
        {
            GetClientCalculationCountCompletedEventArgs arg = (GetClientCalculationCountCompletedEventArgs)e;
            return new CalculateAsyncCompletedEventArgs<int>(ResultCalculationEnum.Ok, arg.Result, (string)arg.UserState);
        }

        #endregion

        #region CalculateRoute

        void proxy_CalculateRouteCompleted(object sender, CalculateRouteCompletedEventArgs e)
        {
            CalculateAsyncCompletedEventArgs<RouteLight> cargs = proxyResult(sender, e, proxyResultOkRoute, (string)e.UserState);
            if (cargs != null)
            {
                OnCalculateRouteCompleted(cargs);
            }
        }

        /// <summary>
        /// The service result carries the calculation date next to the route, and both go into the
        /// conversion back to RouteLight.
        /// </summary>
        CalculateAsyncCompletedEventArgs<RouteLight> proxyResultOkRoute(AsyncCompletedEventArgs e)
        {
            CalculateRouteCompletedEventArgs arg = (CalculateRouteCompletedEventArgs)e;
            RouteLight route = TypesConverter.ConvertFromTariffRoute(arg.Result.CalculationOnDate, arg.Result.Route);
            return new CalculateAsyncCompletedEventArgs<RouteLight>(ResultCalculationEnum.Ok, route, (string)arg.UserState);
        }

        #endregion
        #region CalculateRouteCons

        void proxy_CalculateRouteConsCompleted(object sender, CalculateRouteConsCompletedEventArgs e)
        {
            CalculateAsyncCompletedEventArgs<RouteConsLight> cargs = proxyResult(sender, e, proxyResultOkRouteCons, (string)e.UserState);
            if (cargs != null)
            {
                OnCalculateRouteConsCompleted(cargs);
            }
        }

        /// <summary>
        /// Mirrors proxyResultOkRoute for the consignment route, and produces a RouteConsLight.
        /// </summary>
        CalculateAsyncCompletedEventArgs<RouteConsLight> proxyResultOkRouteCons(AsyncCompletedEventArgs e)
        {
            CalculateRouteConsCompletedEventArgs arg = (CalculateRouteConsCompletedEventArgs)e;
            RouteConsLight route = TypesConverter.ConvertFromTariffRoute(arg.Result.CalculationOnDate, arg.Result.Route);
            return new CalculateAsyncCompletedEventArgs<RouteConsLight>(ResultCalculationEnum.Ok, route, (string)arg.UserState);
        }

        #endregion
        #region CalculateRouteConsList

        void proxy_CalculateRouteConsListCompleted(object sender, CalculateRouteConsListCompletedEventArgs e)
        {
            CalculateAsyncCompletedEventArgs<List<RouteConsLight>> cargs = proxyResult(sender, e, proxyResultOkListRoute, (string)e.UserState);
            if (cargs != null)
            {
                OnCalculateRouteConsListCompleted(cargs);
            }
        }

        /// <summary>
        /// Failed entries are dropped without a report. For example, three results of which two
        /// have IsResaltOk give a list of two routes with Ok, while an empty list or all failures
        /// give ErrorInParameters with a null list.
        /// </summary>
        CalculateAsyncCompletedEventArgs<List<RouteConsLight>> proxyResultOkListRoute(AsyncCompletedEventArgs e)
        {
            CalculateRouteConsListCompletedEventArgs arg = (CalculateRouteConsListCompletedEventArgs)e;
            var key = (string)arg.UserState;

            if (arg.Result.RouteConsCalcResults.Count == 0 ||
                arg.Result.RouteConsCalcResults.All(p => !p.IsResaltOk))
            {
                return new CalculateAsyncCompletedEventArgs<List<RouteConsLight>>(ResultCalculationEnum.ErrorInParameters, null, key);
            }

            var route = arg.Result.RouteConsCalcResults
                .Where(rs => rs.IsResaltOk)
                .Select(rs => TypesConverter.ConvertFromTariffRoute(rs.CalculationOnDate, rs.Route))
                .ToList();

            return new CalculateAsyncCompletedEventArgs<List<RouteConsLight>>(ResultCalculationEnum.Ok, route, key);
        }

        #endregion
        #region CalculateCons

        /// <summary>
        /// The user state here is the GUID demand key, not the calculationsKey. The key is
        /// translated through _demands, so listeners receive the caller's own key.
        /// </summary>
        void proxy_CalculateConsCompleted(object sender, CalculateConsCompletedEventArgs e)
        {
            var key = (string)e.UserState;
            if (key != null && _demands.TryGetValue(key, out var consSearch))
            {
                var cargs = proxyResult(sender, e, proxyResultOkCons, consSearch.Item1);
                // The entry is removed only after proxyResult, because proxyResultOkCons reads
                // _demands[key] with the indexer. Removing it first would raise
                // KeyNotFoundException, which proxyResult would turn into ErrorInnerException.
                _demands.Remove(key);
                if (cargs != null)
                {
                    OnCalculateConsCompleted(cargs);
                }
            }
        }
        /// <summary>
        /// Builds the success result in three steps. For "Test" keys it first writes a test file,
        /// it then stores the service's CalcCount on the Cons module, and finally it wraps the
        /// converted result in a new DocCalcLight created from the original ConsLight.
        /// </summary>
        CalculateAsyncCompletedEventArgs<DocCalcLight> proxyResultOkCons(AsyncCompletedEventArgs e)
        {
            CalculateConsCompletedEventArgs arg = (CalculateConsCompletedEventArgs)e;
            var consSearch = _demands[(string)arg.UserState];
            var key = consSearch.Item1;
            if (arg.Result.IsResaltOk)
            {
                // The test entry is removed before the file is written, so a failure inside
                // TestGenerate, which TestGenerate only logs, still does not leave the entry
                // behind.
                if (key.StartsWith("Test") && _testDemands.TryGetValue((string)arg.UserState, out var item))
                {
                    _testDemands.Remove((string)arg.UserState);
                    TestGenerate(key, item.Item2, arg.Result);
                }

                ((ModuleCons)ModulesManager.GetModule(ModulesTypeEnum.Cons)).CurrentCount = arg.Result.CalcCount;
                ConsCalcResult result = TypesConverter.ConvertFromTariffConsCalcResult(arg.Result);
                // The DocCalcLight is built from the ConsLight the caller first passed in, with
                // this calculation added to its CalcResults.
                var cons = new DocCalcLight(consSearch.Item2);
                cons.CalcResults.Add(result);
                return new CalculateAsyncCompletedEventArgs<DocCalcLight>(ResultCalculationEnum.Ok, cons, key);
            }
            else
            {
                // Only the generic ErrorInnerException name is logged. The listener receives that
                // code with null data.
                App.LogSave(App.AppLoggingEnum.ApplicationCritical, "AppCalculator", GetResultCalculationName(ResultCalculationEnum.ErrorInnerException));
                return new CalculateAsyncCompletedEventArgs<DocCalcLight>(ResultCalculationEnum.ErrorInnerException, null, key);
            }
        }

        #endregion
        #region CalculateConsWithRoute

        /// <summary>
        /// Matches CalculateConsWithRouteAsync calls through the same GUID lookup as
        /// proxy_CalculateConsCompleted, and raises the shared CalculateConsCompleted event.
        /// </summary>
        void proxy_CalculateConsWithRouteCompleted(object sender, CalculateConsWithRouteCompletedEventArgs e)
        {
            var key = (string)e.UserState;
            if (key != null && _demands.TryGetValue(key, out var consSearch))
            {
                var cargs = proxyResult(sender, e, proxyResultOkConsWithRoute, (string)consSearch.Item1);
                _demands.Remove(key);
                if (cargs != null)
                {
                    OnCalculateConsCompleted(cargs);
                }
            }
        }

        /// <summary>
        /// Follows the same steps as proxyResultOkCons, with the same test-file handling, module
        /// count update and DocCalcLight wrapping, but reads the with-route completion arguments.
        /// </summary>
        CalculateAsyncCompletedEventArgs<DocCalcLight> proxyResultOkConsWithRoute(AsyncCompletedEventArgs e)
        {
            CalculateConsWithRouteCompletedEventArgs arg = (CalculateConsWithRouteCompletedEventArgs)e;
            var consSearch = _demands[(string)arg.UserState];
            var key = consSearch.Item1;

            if (arg.Result.IsResaltOk)
            {
                if (key.StartsWith("Test") && _testDemands.TryGetValue((string)arg.UserState, out var item))
                {
                    _testDemands.Remove((string)arg.UserState);
                    TestGenerate(key, item.Item2, arg.Result);
                }

                ((ModuleCons)ModulesManager.GetModule(ModulesTypeEnum.Cons)).CurrentCount = arg.Result.CalcCount;
                ConsCalcResult result = TypesConverter.ConvertFromTariffConsCalcResult(arg.Result);
                var cons = new DocCalcLight(consSearch.Item2);
                cons.CalcResults.Add(result);
                return new CalculateAsyncCompletedEventArgs<DocCalcLight>(ResultCalculationEnum.Ok, cons, key);
            }
            else
            {
                App.LogSave(App.AppLoggingEnum.ApplicationCritical, "AppCalculator", GetResultCalculationName(ResultCalculationEnum.ErrorInnerException));
                return new CalculateAsyncCompletedEventArgs<DocCalcLight>(ResultCalculationEnum.ErrorInnerException, null, key);
            }
        }

        #endregion

        /// <summary>
        /// Shared completion step for every operation. It decides the outcome code, calls
        /// proxyResultOk only for a clean reply, and then unregisters and closes the proxy whatever
        /// the outcome. Because key is used for all error results, listeners can match failures to
        /// their requests.
        /// </summary>
        CalculateAsyncCompletedEventArgs<TResult> proxyResult<TAsyncSource, TResult>(object sender, TAsyncSource e, Func<AsyncCompletedEventArgs, CalculateAsyncCompletedEventArgs<TResult>> proxyResultOk, string key)
            where TAsyncSource : AsyncCompletedEventArgs
        {
            TariffProviderClient proxy = sender as TariffProviderClient;
            CalculateAsyncCompletedEventArgs<TResult> result;
            try
            {
                if (e.Error != null)
                {
                    // Rethrowing the stored error lets the catch blocks below sort it by exception
                    // type.
                    throw e.Error;
                }
                else if (e.Cancelled || proxy.Canceled)
                {
                    // A cancellation counts whether it comes from the completion arguments or from
                    // the local flag set by CancelAsync.
                    result = new CalculateAsyncCompletedEventArgs<TResult>(ResultCalculationEnum.Canceled, default(TResult), key);
                }
                else if (proxy.State != CommunicationState.Opened)
                {
                    // A channel that is no longer open, for example one aborted by Exit, is
                    // reported as CalculatorNotOpened and the reply is not read.
                    result = new CalculateAsyncCompletedEventArgs<TResult>(ResultCalculationEnum.CalculatorNotOpened, default(TResult), key);
                    App.LogSave(App.AppLoggingEnum.ApplicationCritical, "AppCalculator", GetResultCalculationName(ResultCalculationEnum.CalculatorNotOpened));
                }
                else
                {
                    result = proxyResultOk(e);
                }
            }
            catch (FaultException<ArgumentException> fa)
            {
                result = new CalculateAsyncCompletedEventArgs<TResult>(ResultCalculationEnum.ErrorInParameters, default(TResult), key);
                App.LogSave(App.AppLoggingEnum.ApplicationWarning, "AppCalculator", fa.Message);
            }
            catch (FaultException<NotImplementedException> )
            {
                result = new CalculateAsyncCompletedEventArgs<TResult>(ResultCalculationEnum.ErrorNotSupported, default(TResult), key);
                App.LogSave(App.AppLoggingEnum.ApplicationWarning, "AppCalculator", CodeMsg.Cl_AppCalculator_NotSuppoted);
            }
            catch (FaultException f)
            {
                // The fault code name "TicketError" is the only one given its own result; any
                // other fault counts as a communication error.
                if (f.Code != null && f.Code.Name == "TicketError")
                {
                    result = new CalculateAsyncCompletedEventArgs<TResult>(ResultCalculationEnum.ErrorTicket, default(TResult), key);
                }
                else
                {
                    result = new CalculateAsyncCompletedEventArgs<TResult>(ResultCalculationEnum.ErrorCommunication, default(TResult), key);
                }
                App.LogSave(App.AppLoggingEnum.ApplicationWarning, "AppCalculator", f.Message);
            }
            catch (TargetInvocationException ti)
            {
                result = new CalculateAsyncCompletedEventArgs<TResult>(ResultCalculationEnum.ErrorCommunication, default(TResult), key);
                // The inner exception usually holds the real cause, so its message is logged when
                // present.
                string msg = ti.InnerException != null ? ti.InnerException.Message : ti.Message;
                App.LogSave(App.AppLoggingEnum.ApplicationCritical, "AppCalculator", msg);
            }
            catch (CommunicationException ce)
            {
                result = new CalculateAsyncCompletedEventArgs<TResult>(ResultCalculationEnum.ErrorCommunication, default(TResult), key);
                App.LogSave(App.AppLoggingEnum.ApplicationCritical, "AppCalculator", ce.Message);
            }
            catch (Exception ex)
            {
                result = new CalculateAsyncCompletedEventArgs<TResult>(ResultCalculationEnum.ErrorInnerException, default(TResult), key);
                App.LogSave(App.AppLoggingEnum.ApplicationCritical, "AppCalculator", ex.Message);
            }

            // Every catch assigns result without rethrowing, so this cleanup runs for each
            // completion that reaches proxyResult.
            _proxies.Remove(proxy);
            // A canceled proxy already counts as zero in AsyncOperationCount, so removing it does
            // not change the count and no event is raised.
            if (!proxy.Canceled)
            {
                OnAsyncOperationCountChanged();
            }
            CloseCommunication(proxy);

            return result;
        }
        #endregion

        /// <summary>
        /// Closes an open channel gracefully in the background and aborts it if the close fails. A
        /// channel in any other state is aborted right away, and null is ignored.
        /// </summary>
        private void CloseCommunication(ICommunicationObject communication)
        {
            if (communication != null)
            {
                if (communication.State == CommunicationState.Opened)
                {
                    try
                    {
                        // The channel is passed as the async state, so the callback gets it back
                        // through AsyncState to finish or abort the close.
                        communication.BeginClose(
                            p =>
                            {
                                try
                                {
                                    ((ICommunicationObject)p.AsyncState).EndClose(p);
                                }
                                catch
                                {
                                    ((ICommunicationObject)p.AsyncState).Abort();
                                }
                            }, communication);
                    }
                    catch (Exception)
                    {
                        // Used when BeginClose itself throws synchronously, so the channel is
                        // never left half-closed.
                        communication.Abort();
                    }
                }
                else
                {
                    communication.Abort();
                }
            }
        }



        #region For Test

        /// <summary>
        /// Returns null instead of throwing when the conversion fails, and discards the exception.
        /// </summary>
        public Consignment TestGetTariffCons(ConsLight cons)
        {
            try
            {
                return TypesConverter.ConvertToTariffConsignment(cons);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Like TestGetTariffCons, but converts a route to its tariff type. It also returns null on
        /// any conversion error.
        /// </summary>
        public Route TestGetTariffRouteCons(RouteLight route)
        {
            try
            {
                return TypesConverter.ConvertToTariffRoute(route);
            }
            catch { }
            return null;
        }


        /// <summary>
        /// Saves a request together with its service result as a test document. Any failure is only
        /// logged as a warning, so the calculation result is still delivered to listeners.
        /// </summary>
        private void TestGenerate(string calculationsKey, Consignment cons, ConsCalcResult result)
        {
            try
            {
                TestManager manager = new TestManager();

                // The header compares by result and always uses the calculation date the service
                // returned, so a replayed test uses that same date.
                TestDoc test = new TestDoc()
                {
                    Header = new TestHeader()
                    {
                        Description = "Test description",
                        AlwaysOnDate = true,
                        CompareMode = CompareModeEnum.Result,
                        OnDate = result.CalculationOnDate,
                        DateCreated = DateTime.Today,
                    },
                    Consignment = cons,
                    CalcResult = result
                };

                // Path.Combine with a single element returns it unchanged, so the file is named
                // after the consignment id and resolved against the current working directory.
                string fileName = Path.Combine(new string[] {
                                                        cons.ConsId + ".ctst"
                                                    });

                // SaveTest signals failure through its return value, and the reason is taken from
                // the manager's LastMessage.
                if (!manager.SaveTest(test, fileName))
                {
                    App.LogSave(App.AppLoggingEnum.ApplicationWarning, "AppCalculator_TestGenerate", manager.LastMessage);
                }

            }
            catch (Exception ex)
            {
                App.LogSave(App.AppLoggingEnum.ApplicationWarning, "AppCalculator_TestGenerate", ex.Message);
            }
        }

        #endregion
    }
}
