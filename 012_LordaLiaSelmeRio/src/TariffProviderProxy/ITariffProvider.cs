// The generated-proxy contract of TariffProviderClient (event/APM style). It meets 008's ITariffProvider
// on the wire: contract name ITariffProvider in http://tempuri.org/, so actions, message parts and faults
// are the same as the service's. The service returns List<T> where this side reads T[] (same XML).
namespace LordaLia.SelmeRio.TariffProviderProxy {
    
    
    [System.ServiceModel.ServiceContractAttribute(SessionMode=System.ServiceModel.SessionMode.Allowed)]
    public interface ITariffProvider {
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException))]
        [System.ServiceModel.FaultContractAttribute(typeof(System.NotImplementedException))]
        LordaLia.Tariff.TariffProviderContracts.ConsCalcResult CalculateCons(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginCalculateCons(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName, System.AsyncCallback callback, object asyncState);
        
        LordaLia.Tariff.TariffProviderContracts.ConsCalcResult EndCalculateCons(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException))]
        [System.ServiceModel.FaultContractAttribute(typeof(System.NotImplementedException))]
        LordaLia.Tariff.TariffProviderContracts.ConsCalcResult CalculateConsWithRoute(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.RouteCons route, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginCalculateConsWithRoute(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.RouteCons route, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName, System.AsyncCallback callback, object asyncState);
        
        LordaLia.Tariff.TariffProviderContracts.ConsCalcResult EndCalculateConsWithRoute(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException))]
        [System.ServiceModel.FaultContractAttribute(typeof(System.NotImplementedException))]
        LordaLia.Tariff.TariffProviderContracts.RouteCalcResult CalculateRoute(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeader routeHeader, string cultureName);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginCalculateRoute(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeader routeHeader, string cultureName, System.AsyncCallback callback, object asyncState);
        
        LordaLia.Tariff.TariffProviderContracts.RouteCalcResult EndCalculateRoute(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException))]
        [System.ServiceModel.FaultContractAttribute(typeof(System.NotImplementedException))]
        LordaLia.Tariff.TariffProviderContracts.RouteConsCalcResult CalculateRouteCons(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons routeHeader, string cultureName);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginCalculateRouteCons(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons routeHeader, string cultureName, System.AsyncCallback callback, object asyncState);
        
        LordaLia.Tariff.TariffProviderContracts.RouteConsCalcResult EndCalculateRouteCons(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException))]
        [System.ServiceModel.FaultContractAttribute(typeof(System.NotImplementedException))]
        LordaLia.Tariff.TariffProviderContracts.RouteConsListCalcResult CalculateRouteConsList(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons[] routeHeaders, string cultureName);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginCalculateRouteConsList(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons[] routeHeaders, string cultureName, System.AsyncCallback callback, object asyncState);
        
        LordaLia.Tariff.TariffProviderContracts.RouteConsListCalcResult EndCalculateRouteConsList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException))]
        [System.ServiceModel.FaultContractAttribute(typeof(System.NotImplementedException))]
        LordaLia.Tariff.TariffProviderContracts.CodeTariff[] GetCodeTariff(string cultureName);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetCodeTariff(string cultureName, System.AsyncCallback callback, object asyncState);
        
        LordaLia.Tariff.TariffProviderContracts.CodeTariff[] EndGetCodeTariff(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(System.ArgumentException))]
        [System.ServiceModel.FaultContractAttribute(typeof(System.NotImplementedException))]
        int GetClientCalculationCount(string clientID);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetClientCalculationCount(string clientID, System.AsyncCallback callback, object asyncState);
        
        int EndGetClientCalculationCount(System.IAsyncResult result);
    }
    
    /// <summary>
    /// The results of a completed call as InvokeAsync hands them on; Result throws the call's error.
    /// </summary>
    public abstract class TariffProviderCompletedEventArgs<T> : System.ComponentModel.AsyncCompletedEventArgs {
        
        private readonly object[] results;
        
        protected TariffProviderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public T Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((T)(this.results[0]));
            }
        }
    }
    
    public class CalculateConsCompletedEventArgs : TariffProviderCompletedEventArgs<LordaLia.Tariff.TariffProviderContracts.ConsCalcResult> {
        public CalculateConsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public class CalculateConsWithRouteCompletedEventArgs : TariffProviderCompletedEventArgs<LordaLia.Tariff.TariffProviderContracts.ConsCalcResult> {
        public CalculateConsWithRouteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public class CalculateRouteCompletedEventArgs : TariffProviderCompletedEventArgs<LordaLia.Tariff.TariffProviderContracts.RouteCalcResult> {
        public CalculateRouteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public class CalculateRouteConsCompletedEventArgs : TariffProviderCompletedEventArgs<LordaLia.Tariff.TariffProviderContracts.RouteConsCalcResult> {
        public CalculateRouteConsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public class CalculateRouteConsListCompletedEventArgs : TariffProviderCompletedEventArgs<LordaLia.Tariff.TariffProviderContracts.RouteConsListCalcResult> {
        public CalculateRouteConsListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public class GetCodeTariffCompletedEventArgs : TariffProviderCompletedEventArgs<LordaLia.Tariff.TariffProviderContracts.CodeTariff[]> {
        public GetCodeTariffCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public class GetClientCalculationCountCompletedEventArgs : TariffProviderCompletedEventArgs<int> {
        public GetClientCalculationCountCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
}
