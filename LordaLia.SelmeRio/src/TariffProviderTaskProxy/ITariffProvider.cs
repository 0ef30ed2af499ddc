// The generated-proxy contract of TariffProviderClient (Task style). It meets LordaLia.Tariff.TariffProviderContracts' ITariffProvider on the
// wire: contract name ITariffProvider in http://tempuri.org/, so actions, message parts and faults are the
// same as the service's. CheckConnection is this client's own extra and not in the contracts.
// The XxxAsync members the proxy calls on its channel are the extension methods below: each runs the
// operation on a pool thread, as Mono's WCF client cannot carry Task-returning operations.
namespace LordaLia.SelmeRio.TariffProviderTaskProxy {
    
    
    /// <summary>
    /// SessionMode.Allowed lets this contract run on bindings with or without sessions. Every
    /// operation here is a plain request-reply call that blocks until the service answers or the
    /// channel fails.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(SessionMode=System.ServiceModel.SessionMode.Allowed)]
    public interface ITariffProvider {
        
        /// <summary>
        /// ArgumentException and NotImplementedException are declared as faults. A service fault of
        /// either type therefore reaches the caller as FaultException&lt;T&gt; with that detail
        /// type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException))]
        [System.ServiceModel.FaultContractAttribute(typeof(System.NotImplementedException))]
        LordaLia.Tariff.TariffProviderContracts.ConsCalcResult CalculateCons(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName);
        
        /// <summary>
        /// Has the same faults as CalculateCons, with a route part added to the request.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException))]
        [System.ServiceModel.FaultContractAttribute(typeof(System.NotImplementedException))]
        LordaLia.Tariff.TariffProviderContracts.ConsCalcResult CalculateConsWithRoute(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.RouteCons route, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException))]
        [System.ServiceModel.FaultContractAttribute(typeof(System.NotImplementedException))]
        LordaLia.Tariff.TariffProviderContracts.RouteCalcResult CalculateRoute(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeader routeHeader, string cultureName);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException))]
        [System.ServiceModel.FaultContractAttribute(typeof(System.NotImplementedException))]
        LordaLia.Tariff.TariffProviderContracts.RouteConsCalcResult CalculateRouteCons(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons routeHeader, string cultureName);
        
        /// <summary>
        /// Sends all route headers in one request and gets one result back for the whole list.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException))]
        [System.ServiceModel.FaultContractAttribute(typeof(System.NotImplementedException))]
        LordaLia.Tariff.TariffProviderContracts.RouteConsListCalcResult CalculateRouteConsList(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons[] routeHeaders, string cultureName);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException))]
        [System.ServiceModel.FaultContractAttribute(typeof(System.NotImplementedException))]
        LordaLia.Tariff.TariffProviderContracts.CodeTariff[] GetCodeTariff(string cultureName);
        
        /// <summary>
        /// Returns a bare int for the given client ID and declares the same two typed faults.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException))]
        [System.ServiceModel.FaultContractAttribute(typeof(System.NotImplementedException))]
        int GetClientCalculationCount(string clientID);
        
        /// <summary>
        /// No fault contract is declared, so any fault this call raises reaches the caller without
        /// a typed detail.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        string CheckConnection(string text);
    }
    
    /// <summary>
    /// Each extension wraps the blocking channel call in Task.Run. The call holds a pool thread
    /// until it returns, and whatever the channel throws is stored in the task and rethrown on
    /// await. No cancellation token is taken, so a task ends only when the channel returns, faults
    /// or hits its own timeouts.
    /// </summary>
    internal static class TariffProviderTaskExtensions {
        
        /// <summary>
        /// The lambda captures cons and userRates by reference, so the caller should not change
        /// them until the task has completed.
        /// </summary>
        public static System.Threading.Tasks.Task<LordaLia.Tariff.TariffProviderContracts.ConsCalcResult> CalculateConsAsync(this ITariffProvider channel, System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName) {
            return System.Threading.Tasks.Task.Run(() => channel.CalculateCons(onDate, cons, userRates, cultureName));
        }
        
        /// <summary>
        /// Works the same way as CalculateConsAsync, with the route passed through unchanged.
        /// </summary>
        public static System.Threading.Tasks.Task<LordaLia.Tariff.TariffProviderContracts.ConsCalcResult> CalculateConsWithRouteAsync(this ITariffProvider channel, System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.RouteCons route, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName) {
            return System.Threading.Tasks.Task.Run(() => channel.CalculateConsWithRoute(onDate, cons, route, userRates, cultureName));
        }
        
        /// <summary>
        /// The route header is captured by reference, like every argument here.
        /// </summary>
        public static System.Threading.Tasks.Task<LordaLia.Tariff.TariffProviderContracts.RouteCalcResult> CalculateRouteAsync(this ITariffProvider channel, System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeader routeHeader, string cultureName) {
            return System.Threading.Tasks.Task.Run(() => channel.CalculateRoute(onDate, routeHeader, cultureName));
        }
        
        /// <summary>
        /// Only one route header goes into a single request.
        /// </summary>
        public static System.Threading.Tasks.Task<LordaLia.Tariff.TariffProviderContracts.RouteConsCalcResult> CalculateRouteConsAsync(this ITariffProvider channel, System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons routeHeader, string cultureName) {
            return System.Threading.Tasks.Task.Run(() => channel.CalculateRouteCons(onDate, routeHeader, cultureName));
        }
        
        public static System.Threading.Tasks.Task<LordaLia.Tariff.TariffProviderContracts.RouteConsListCalcResult> CalculateRouteConsListAsync(this ITariffProvider channel, System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons[] routeHeaders, string cultureName) {
            // The whole array goes to the service in one call, and a null or empty array is passed
            // on as it is.
            return System.Threading.Tasks.Task.Run(() => channel.CalculateRouteConsList(onDate, routeHeaders, cultureName));
        }
        
        public static System.Threading.Tasks.Task<LordaLia.Tariff.TariffProviderContracts.CodeTariff[]> GetCodeTariffAsync(this ITariffProvider channel, string cultureName) {
            // The culture name is passed through unchanged to the synchronous call.
            return System.Threading.Tasks.Task.Run(() => channel.GetCodeTariff(cultureName));
        }
        
        public static System.Threading.Tasks.Task<int> GetClientCalculationCountAsync(this ITariffProvider channel, string clientID) {
            // The task's result is the int the service returns.
            return System.Threading.Tasks.Task.Run(() => channel.GetClientCalculationCount(clientID));
        }
        
        public static System.Threading.Tasks.Task<string> CheckConnectionAsync(this ITariffProvider channel, string text) {
            // A completed task shows the channel reached the service and got a reply; a failure
            // surfaces as the task's exception.
            return System.Threading.Tasks.Task.Run(() => channel.CheckConnection(text));
        }
    }
}
