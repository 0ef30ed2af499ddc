namespace LordaLia.SelmeRio.TariffProviderProxy {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TariffProviderClient : System.ServiceModel.ClientBase<ITariffProvider>, ITariffProvider {
        
        private System.ServiceModel.ClientBase<ITariffProvider>.BeginOperationDelegate onBeginCalculateConsDelegate;
        
        private System.ServiceModel.ClientBase<ITariffProvider>.EndOperationDelegate onEndCalculateConsDelegate;
        
        private System.Threading.SendOrPostCallback onCalculateConsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ITariffProvider>.BeginOperationDelegate onBeginCalculateConsWithRouteDelegate;
        
        private System.ServiceModel.ClientBase<ITariffProvider>.EndOperationDelegate onEndCalculateConsWithRouteDelegate;
        
        private System.Threading.SendOrPostCallback onCalculateConsWithRouteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ITariffProvider>.BeginOperationDelegate onBeginCalculateRouteDelegate;
        
        private System.ServiceModel.ClientBase<ITariffProvider>.EndOperationDelegate onEndCalculateRouteDelegate;
        
        private System.Threading.SendOrPostCallback onCalculateRouteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ITariffProvider>.BeginOperationDelegate onBeginCalculateRouteConsDelegate;
        
        private System.ServiceModel.ClientBase<ITariffProvider>.EndOperationDelegate onEndCalculateRouteConsDelegate;
        
        private System.Threading.SendOrPostCallback onCalculateRouteConsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ITariffProvider>.BeginOperationDelegate onBeginCalculateRouteConsListDelegate;
        
        private System.ServiceModel.ClientBase<ITariffProvider>.EndOperationDelegate onEndCalculateRouteConsListDelegate;
        
        private System.Threading.SendOrPostCallback onCalculateRouteConsListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ITariffProvider>.BeginOperationDelegate onBeginGetCodeTariffDelegate;
        
        private System.ServiceModel.ClientBase<ITariffProvider>.EndOperationDelegate onEndGetCodeTariffDelegate;
        
        private System.Threading.SendOrPostCallback onGetCodeTariffCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ITariffProvider>.BeginOperationDelegate onBeginGetClientCalculationCountDelegate;
        
        private System.ServiceModel.ClientBase<ITariffProvider>.EndOperationDelegate onEndGetClientCalculationCountDelegate;
        
        private System.Threading.SendOrPostCallback onGetClientCalculationCountCompletedDelegate;

        public TariffProviderClient() {
        }
        
        public TariffProviderClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TariffProviderClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TariffProviderClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TariffProviderClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        /// <remarks/>
        public event System.EventHandler<CalculateConsCompletedEventArgs> CalculateConsCompleted;

        /// <remarks/>
        public event System.EventHandler<CalculateConsWithRouteCompletedEventArgs> CalculateConsWithRouteCompleted;

        /// <remarks/>
        public event System.EventHandler<CalculateRouteCompletedEventArgs> CalculateRouteCompleted;

        /// <remarks/>
        public event System.EventHandler<CalculateRouteConsCompletedEventArgs> CalculateRouteConsCompleted;

        /// <remarks/>
        public event System.EventHandler<CalculateRouteConsListCompletedEventArgs> CalculateRouteConsListCompleted;

        /// <remarks/>
        public event System.EventHandler<GetCodeTariffCompletedEventArgs> GetCodeTariffCompleted;

        /// <remarks/>
        public event System.EventHandler<GetClientCalculationCountCompletedEventArgs> GetClientCalculationCountCompleted;

        /// <remarks/>
        public LordaLia.Tariff.TariffProviderContracts.ConsCalcResult CalculateCons(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName) {
            return base.Channel.CalculateCons(onDate, cons, userRates, cultureName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCalculateCons(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCalculateCons(onDate, cons, userRates, cultureName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public LordaLia.Tariff.TariffProviderContracts.ConsCalcResult EndCalculateCons(System.IAsyncResult result) {
            return base.Channel.EndCalculateCons(result);
        }
        
        private System.IAsyncResult OnBeginCalculateCons(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.DateTime onDate = ((System.DateTime)(inValues[0]));
            LordaLia.Tariff.TariffProviderContracts.Consignment cons = ((LordaLia.Tariff.TariffProviderContracts.Consignment)(inValues[1]));
            LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates = ((LordaLia.Tariff.TariffProviderContracts.CurrencyRate[])(inValues[2]));
            string cultureName = ((string)(inValues[3]));
            return this.BeginCalculateCons(onDate, cons, userRates, cultureName, callback, asyncState);
        }
        
        private object[] OnEndCalculateCons(System.IAsyncResult result) {
            LordaLia.Tariff.TariffProviderContracts.ConsCalcResult retVal = this.EndCalculateCons(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCalculateConsCompleted(object state) {
            if ((this.CalculateConsCompleted != null)) {
                System.ServiceModel.ClientBase<ITariffProvider>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITariffProvider>.InvokeAsyncCompletedEventArgs)(state));
                this.CalculateConsCompleted(this, new CalculateConsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CalculateConsAsync(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName) {
            this.CalculateConsAsync(onDate, cons, userRates, cultureName, null);
        }
        
        /// <remarks/>
        public void CalculateConsAsync(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName, object userState) {
            if ((this.onBeginCalculateConsDelegate == null)) {
                this.onBeginCalculateConsDelegate = new System.ServiceModel.ClientBase<ITariffProvider>.BeginOperationDelegate(this.OnBeginCalculateCons);
            }
            if ((this.onEndCalculateConsDelegate == null)) {
                this.onEndCalculateConsDelegate = new System.ServiceModel.ClientBase<ITariffProvider>.EndOperationDelegate(this.OnEndCalculateCons);
            }
            if ((this.onCalculateConsCompletedDelegate == null)) {
                this.onCalculateConsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCalculateConsCompleted);
            }
            base.InvokeAsync(this.onBeginCalculateConsDelegate, new object[] {
                        onDate,
                        cons,
                        userRates,
                        cultureName}, this.onEndCalculateConsDelegate, this.onCalculateConsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public LordaLia.Tariff.TariffProviderContracts.ConsCalcResult CalculateConsWithRoute(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.RouteCons route, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName) {
            return base.Channel.CalculateConsWithRoute(onDate, cons, route, userRates, cultureName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCalculateConsWithRoute(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.RouteCons route, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCalculateConsWithRoute(onDate, cons, route, userRates, cultureName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public LordaLia.Tariff.TariffProviderContracts.ConsCalcResult EndCalculateConsWithRoute(System.IAsyncResult result) {
            return base.Channel.EndCalculateConsWithRoute(result);
        }
        
        private System.IAsyncResult OnBeginCalculateConsWithRoute(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.DateTime onDate = ((System.DateTime)(inValues[0]));
            LordaLia.Tariff.TariffProviderContracts.Consignment cons = ((LordaLia.Tariff.TariffProviderContracts.Consignment)(inValues[1]));
            LordaLia.Tariff.TariffProviderContracts.RouteCons route = ((LordaLia.Tariff.TariffProviderContracts.RouteCons)(inValues[2]));
            LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates = ((LordaLia.Tariff.TariffProviderContracts.CurrencyRate[])(inValues[3]));
            string cultureName = ((string)(inValues[4]));
            return this.BeginCalculateConsWithRoute(onDate, cons, route, userRates, cultureName, callback, asyncState);
        }
        
        private object[] OnEndCalculateConsWithRoute(System.IAsyncResult result) {
            LordaLia.Tariff.TariffProviderContracts.ConsCalcResult retVal = this.EndCalculateConsWithRoute(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCalculateConsWithRouteCompleted(object state) {
            if ((this.CalculateConsWithRouteCompleted != null)) {
                System.ServiceModel.ClientBase<ITariffProvider>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITariffProvider>.InvokeAsyncCompletedEventArgs)(state));
                this.CalculateConsWithRouteCompleted(this, new CalculateConsWithRouteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CalculateConsWithRouteAsync(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.RouteCons route, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName) {
            this.CalculateConsWithRouteAsync(onDate, cons, route, userRates, cultureName, null);
        }
        
        /// <remarks/>
        public void CalculateConsWithRouteAsync(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.Consignment cons, LordaLia.Tariff.TariffProviderContracts.RouteCons route, LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] userRates, string cultureName, object userState) {
            if ((this.onBeginCalculateConsWithRouteDelegate == null)) {
                this.onBeginCalculateConsWithRouteDelegate = new System.ServiceModel.ClientBase<ITariffProvider>.BeginOperationDelegate(this.OnBeginCalculateConsWithRoute);
            }
            if ((this.onEndCalculateConsWithRouteDelegate == null)) {
                this.onEndCalculateConsWithRouteDelegate = new System.ServiceModel.ClientBase<ITariffProvider>.EndOperationDelegate(this.OnEndCalculateConsWithRoute);
            }
            if ((this.onCalculateConsWithRouteCompletedDelegate == null)) {
                this.onCalculateConsWithRouteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCalculateConsWithRouteCompleted);
            }
            base.InvokeAsync(this.onBeginCalculateConsWithRouteDelegate, new object[] {
                        onDate,
                        cons,
                        route,
                        userRates,
                        cultureName}, this.onEndCalculateConsWithRouteDelegate, this.onCalculateConsWithRouteCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public LordaLia.Tariff.TariffProviderContracts.RouteCalcResult CalculateRoute(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeader routeHeader, string cultureName) {
            return base.Channel.CalculateRoute(onDate, routeHeader, cultureName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCalculateRoute(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeader routeHeader, string cultureName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCalculateRoute(onDate, routeHeader, cultureName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public LordaLia.Tariff.TariffProviderContracts.RouteCalcResult EndCalculateRoute(System.IAsyncResult result) {
            return base.Channel.EndCalculateRoute(result);
        }
        
        private System.IAsyncResult OnBeginCalculateRoute(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.DateTime onDate = ((System.DateTime)(inValues[0]));
            LordaLia.Tariff.TariffProviderContracts.RouteHeader routeHeader = ((LordaLia.Tariff.TariffProviderContracts.RouteHeader)(inValues[1]));
            string cultureName = ((string)(inValues[2]));
            return this.BeginCalculateRoute(onDate, routeHeader, cultureName, callback, asyncState);
        }
        
        private object[] OnEndCalculateRoute(System.IAsyncResult result) {
            LordaLia.Tariff.TariffProviderContracts.RouteCalcResult retVal = this.EndCalculateRoute(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCalculateRouteCompleted(object state) {
            if ((this.CalculateRouteCompleted != null)) {
                System.ServiceModel.ClientBase<ITariffProvider>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITariffProvider>.InvokeAsyncCompletedEventArgs)(state));
                this.CalculateRouteCompleted(this, new CalculateRouteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CalculateRouteAsync(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeader routeHeader, string cultureName) {
            this.CalculateRouteAsync(onDate, routeHeader, cultureName, null);
        }
        
        /// <remarks/>
        public void CalculateRouteAsync(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeader routeHeader, string cultureName, object userState) {
            if ((this.onBeginCalculateRouteDelegate == null)) {
                this.onBeginCalculateRouteDelegate = new System.ServiceModel.ClientBase<ITariffProvider>.BeginOperationDelegate(this.OnBeginCalculateRoute);
            }
            if ((this.onEndCalculateRouteDelegate == null)) {
                this.onEndCalculateRouteDelegate = new System.ServiceModel.ClientBase<ITariffProvider>.EndOperationDelegate(this.OnEndCalculateRoute);
            }
            if ((this.onCalculateRouteCompletedDelegate == null)) {
                this.onCalculateRouteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCalculateRouteCompleted);
            }
            base.InvokeAsync(this.onBeginCalculateRouteDelegate, new object[] {
                        onDate,
                        routeHeader,
                        cultureName}, this.onEndCalculateRouteDelegate, this.onCalculateRouteCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public LordaLia.Tariff.TariffProviderContracts.RouteConsCalcResult CalculateRouteCons(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons routeHeader, string cultureName) {
            return base.Channel.CalculateRouteCons(onDate, routeHeader, cultureName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCalculateRouteCons(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons routeHeader, string cultureName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCalculateRouteCons(onDate, routeHeader, cultureName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public LordaLia.Tariff.TariffProviderContracts.RouteConsCalcResult EndCalculateRouteCons(System.IAsyncResult result) {
            return base.Channel.EndCalculateRouteCons(result);
        }
        
        private System.IAsyncResult OnBeginCalculateRouteCons(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.DateTime onDate = ((System.DateTime)(inValues[0]));
            LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons routeHeader = ((LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons)(inValues[1]));
            string cultureName = ((string)(inValues[2]));
            return this.BeginCalculateRouteCons(onDate, routeHeader, cultureName, callback, asyncState);
        }
        
        private object[] OnEndCalculateRouteCons(System.IAsyncResult result) {
            LordaLia.Tariff.TariffProviderContracts.RouteConsCalcResult retVal = this.EndCalculateRouteCons(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCalculateRouteConsCompleted(object state) {
            if ((this.CalculateRouteConsCompleted != null)) {
                System.ServiceModel.ClientBase<ITariffProvider>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITariffProvider>.InvokeAsyncCompletedEventArgs)(state));
                this.CalculateRouteConsCompleted(this, new CalculateRouteConsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CalculateRouteConsAsync(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons routeHeader, string cultureName) {
            this.CalculateRouteConsAsync(onDate, routeHeader, cultureName, null);
        }
        
        /// <remarks/>
        public void CalculateRouteConsAsync(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons routeHeader, string cultureName, object userState) {
            if ((this.onBeginCalculateRouteConsDelegate == null)) {
                this.onBeginCalculateRouteConsDelegate = new System.ServiceModel.ClientBase<ITariffProvider>.BeginOperationDelegate(this.OnBeginCalculateRouteCons);
            }
            if ((this.onEndCalculateRouteConsDelegate == null)) {
                this.onEndCalculateRouteConsDelegate = new System.ServiceModel.ClientBase<ITariffProvider>.EndOperationDelegate(this.OnEndCalculateRouteCons);
            }
            if ((this.onCalculateRouteConsCompletedDelegate == null)) {
                this.onCalculateRouteConsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCalculateRouteConsCompleted);
            }
            base.InvokeAsync(this.onBeginCalculateRouteConsDelegate, new object[] {
                        onDate,
                        routeHeader,
                        cultureName}, this.onEndCalculateRouteConsDelegate, this.onCalculateRouteConsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public LordaLia.Tariff.TariffProviderContracts.RouteConsListCalcResult CalculateRouteConsList(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons[] routeHeaders, string cultureName) {
            return base.Channel.CalculateRouteConsList(onDate, routeHeaders, cultureName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCalculateRouteConsList(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons[] routeHeaders, string cultureName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCalculateRouteConsList(onDate, routeHeaders, cultureName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public LordaLia.Tariff.TariffProviderContracts.RouteConsListCalcResult EndCalculateRouteConsList(System.IAsyncResult result) {
            return base.Channel.EndCalculateRouteConsList(result);
        }
        
        private System.IAsyncResult OnBeginCalculateRouteConsList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.DateTime onDate = ((System.DateTime)(inValues[0]));
            LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons[] routeHeaders = ((LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons[])(inValues[1]));
            string cultureName = ((string)(inValues[2]));
            return this.BeginCalculateRouteConsList(onDate, routeHeaders, cultureName, callback, asyncState);
        }
        
        private object[] OnEndCalculateRouteConsList(System.IAsyncResult result) {
            LordaLia.Tariff.TariffProviderContracts.RouteConsListCalcResult retVal = this.EndCalculateRouteConsList(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCalculateRouteConsListCompleted(object state) {
            if ((this.CalculateRouteConsListCompleted != null)) {
                System.ServiceModel.ClientBase<ITariffProvider>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITariffProvider>.InvokeAsyncCompletedEventArgs)(state));
                this.CalculateRouteConsListCompleted(this, new CalculateRouteConsListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CalculateRouteConsListAsync(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons[] routeHeaders, string cultureName) {
            this.CalculateRouteConsListAsync(onDate, routeHeaders, cultureName, null);
        }
        
        /// <remarks/>
        public void CalculateRouteConsListAsync(System.DateTime onDate, LordaLia.Tariff.TariffProviderContracts.RouteHeaderCons[] routeHeaders, string cultureName, object userState) {
            if ((this.onBeginCalculateRouteConsListDelegate == null)) {
                this.onBeginCalculateRouteConsListDelegate = new System.ServiceModel.ClientBase<ITariffProvider>.BeginOperationDelegate(this.OnBeginCalculateRouteConsList);
            }
            if ((this.onEndCalculateRouteConsListDelegate == null)) {
                this.onEndCalculateRouteConsListDelegate = new System.ServiceModel.ClientBase<ITariffProvider>.EndOperationDelegate(this.OnEndCalculateRouteConsList);
            }
            if ((this.onCalculateRouteConsListCompletedDelegate == null)) {
                this.onCalculateRouteConsListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCalculateRouteConsListCompleted);
            }
            base.InvokeAsync(this.onBeginCalculateRouteConsListDelegate, new object[] {
                        onDate,
                        routeHeaders,
                        cultureName}, this.onEndCalculateRouteConsListDelegate, this.onCalculateRouteConsListCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public LordaLia.Tariff.TariffProviderContracts.CodeTariff[] GetCodeTariff(string cultureName) {
            return base.Channel.GetCodeTariff(cultureName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCodeTariff(string cultureName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCodeTariff(cultureName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public LordaLia.Tariff.TariffProviderContracts.CodeTariff[] EndGetCodeTariff(System.IAsyncResult result) {
            return base.Channel.EndGetCodeTariff(result);
        }
        
        private System.IAsyncResult OnBeginGetCodeTariff(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string cultureName = ((string)(inValues[0]));
            return this.BeginGetCodeTariff(cultureName, callback, asyncState);
        }
        
        private object[] OnEndGetCodeTariff(System.IAsyncResult result) {
            LordaLia.Tariff.TariffProviderContracts.CodeTariff[] retVal = this.EndGetCodeTariff(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCodeTariffCompleted(object state) {
            if ((this.GetCodeTariffCompleted != null)) {
                System.ServiceModel.ClientBase<ITariffProvider>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITariffProvider>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCodeTariffCompleted(this, new GetCodeTariffCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetCodeTariffAsync(string cultureName) {
            this.GetCodeTariffAsync(cultureName, null);
        }
        
        /// <remarks/>
        public void GetCodeTariffAsync(string cultureName, object userState) {
            if ((this.onBeginGetCodeTariffDelegate == null)) {
                this.onBeginGetCodeTariffDelegate = new System.ServiceModel.ClientBase<ITariffProvider>.BeginOperationDelegate(this.OnBeginGetCodeTariff);
            }
            if ((this.onEndGetCodeTariffDelegate == null)) {
                this.onEndGetCodeTariffDelegate = new System.ServiceModel.ClientBase<ITariffProvider>.EndOperationDelegate(this.OnEndGetCodeTariff);
            }
            if ((this.onGetCodeTariffCompletedDelegate == null)) {
                this.onGetCodeTariffCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCodeTariffCompleted);
            }
            base.InvokeAsync(this.onBeginGetCodeTariffDelegate, new object[] {
                        cultureName}, this.onEndGetCodeTariffDelegate, this.onGetCodeTariffCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public int GetClientCalculationCount(string clientID) {
            return base.Channel.GetClientCalculationCount(clientID);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetClientCalculationCount(string clientID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetClientCalculationCount(clientID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndGetClientCalculationCount(System.IAsyncResult result) {
            return base.Channel.EndGetClientCalculationCount(result);
        }
        
        private System.IAsyncResult OnBeginGetClientCalculationCount(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string clientID = ((string)(inValues[0]));
            return this.BeginGetClientCalculationCount(clientID, callback, asyncState);
        }
        
        private object[] OnEndGetClientCalculationCount(System.IAsyncResult result) {
            int retVal = this.EndGetClientCalculationCount(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetClientCalculationCountCompleted(object state) {
            if ((this.GetClientCalculationCountCompleted != null)) {
                System.ServiceModel.ClientBase<ITariffProvider>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITariffProvider>.InvokeAsyncCompletedEventArgs)(state));
                this.GetClientCalculationCountCompleted(this, new GetClientCalculationCountCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetClientCalculationCountAsync(string clientID) {
            this.GetClientCalculationCountAsync(clientID, null);
        }
        
        /// <remarks/>
        public void GetClientCalculationCountAsync(string clientID, object userState) {
            if ((this.onBeginGetClientCalculationCountDelegate == null)) {
                this.onBeginGetClientCalculationCountDelegate = new System.ServiceModel.ClientBase<ITariffProvider>.BeginOperationDelegate(this.OnBeginGetClientCalculationCount);
            }
            if ((this.onEndGetClientCalculationCountDelegate == null)) {
                this.onEndGetClientCalculationCountDelegate = new System.ServiceModel.ClientBase<ITariffProvider>.EndOperationDelegate(this.OnEndGetClientCalculationCount);
            }
            if ((this.onGetClientCalculationCountCompletedDelegate == null)) {
                this.onGetClientCalculationCountCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetClientCalculationCountCompleted);
            }
            base.InvokeAsync(this.onBeginGetClientCalculationCountDelegate, new object[] {
                        clientID}, this.onEndGetClientCalculationCountDelegate, this.onGetClientCalculationCountCompletedDelegate, userState);
        }
    }
}
