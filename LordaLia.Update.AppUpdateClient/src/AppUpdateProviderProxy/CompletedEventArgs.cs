// The completion arguments of the generated proxy's *Async calls (AppUpdateProvider_V2Client.cs).
namespace LordaLia.Update.AppUpdateClient.AppUpdateProviderProxy {
    using System.CodeDom.Compiler;
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal partial class GetVersionUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetVersionUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public LordaLia.Update.AppUpdateProviderContracts.AppUpdate Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((LordaLia.Update.AppUpdateProviderContracts.AppUpdate)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal partial class GetFileGroupUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetFileGroupUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public LordaLia.Update.AppUpdateProviderContracts.FileData Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((LordaLia.Update.AppUpdateProviderContracts.FileData)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal partial class GetVersionUpdateV2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetVersionUpdateV2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public LordaLia.Update.AppUpdateProviderContracts.AppUpdatePackageV2 Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((LordaLia.Update.AppUpdateProviderContracts.AppUpdatePackageV2)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal partial class GetFileGroupUpdateV2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetFileGroupUpdateV2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public LordaLia.Update.AppUpdateProviderContracts.FileUpdatePackageV2 Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((LordaLia.Update.AppUpdateProviderContracts.FileUpdatePackageV2)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal partial class GetTariffModuleVersionInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetTariffModuleVersionInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public LordaLia.Update.AppUpdateProviderContracts.TariffModuleInfo Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((LordaLia.Update.AppUpdateProviderContracts.TariffModuleInfo)(this.results[0]));
            }
        }
    }
}
