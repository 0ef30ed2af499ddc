namespace LordaLia.Update.AppUpdateClient.AppUpdateProviderProxy {
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    using System;
    
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal class AppUpdateProvider_V2Client : System.ServiceModel.ClientBase<IAppUpdateProvider_V2>, IAppUpdateProvider_V2 {
        
        private BeginOperationDelegate onBeginGetVersionUpdateDelegate;
        
        private EndOperationDelegate onEndGetVersionUpdateDelegate;
        
        private System.Threading.SendOrPostCallback onGetVersionUpdateCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetFileGroupUpdateDelegate;
        
        private EndOperationDelegate onEndGetFileGroupUpdateDelegate;
        
        private System.Threading.SendOrPostCallback onGetFileGroupUpdateCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetVersionUpdateV2Delegate;
        
        private EndOperationDelegate onEndGetVersionUpdateV2Delegate;
        
        private System.Threading.SendOrPostCallback onGetVersionUpdateV2CompletedDelegate;
        
        private BeginOperationDelegate onBeginGetFileGroupUpdateV2Delegate;
        
        private EndOperationDelegate onEndGetFileGroupUpdateV2Delegate;
        
        private System.Threading.SendOrPostCallback onGetFileGroupUpdateV2CompletedDelegate;
        
        private BeginOperationDelegate onBeginGetTariffModuleVersionInfoDelegate;

        private EndOperationDelegate onEndGetTariffModuleVersionInfoDelegate;

        private System.Threading.SendOrPostCallback onGetTariffModuleVersionInfoCompletedDelegate;

        public bool Canceled { get; set; }

        public LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo ClientInfo { get; set; }

        public string FileId { get; set; }

        public Version LastSavedUpdateVersion { get; set; }

        public bool InfoOnly { get; set; }

        public AppUpdateProvider_V2Client() {
        }

        public AppUpdateProvider_V2Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public AppUpdateProvider_V2Client(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public AppUpdateProvider_V2Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public AppUpdateProvider_V2Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<GetVersionUpdateCompletedEventArgs> GetVersionUpdateCompleted;
        
        public event System.EventHandler<GetFileGroupUpdateCompletedEventArgs> GetFileGroupUpdateCompleted;
        
        public event System.EventHandler<GetVersionUpdateV2CompletedEventArgs> GetVersionUpdateV2Completed;
        
        public event System.EventHandler<GetFileGroupUpdateV2CompletedEventArgs> GetFileGroupUpdateV2Completed;

        public event System.EventHandler<GetTariffModuleVersionInfoCompletedEventArgs> GetTariffModuleVersionInfoCompleted;

        public LordaLia.Update.AppUpdateProviderContracts.AppUpdate GetVersionUpdate(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.Version downloadedVersion, string cultureName) {
            return base.Channel.GetVersionUpdate(client, infoOnly, downloadedVersion, cultureName);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVersionUpdate(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.Version downloadedVersion, string cultureName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVersionUpdate(client, infoOnly, downloadedVersion, cultureName, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public LordaLia.Update.AppUpdateProviderContracts.AppUpdate EndGetVersionUpdate(System.IAsyncResult result) {
            return base.Channel.EndGetVersionUpdate(result);
        }
        
        private System.IAsyncResult OnBeginGetVersionUpdate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client = ((LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo)(inValues[0]));
            bool infoOnly = ((bool)(inValues[1]));
            System.Version downloadedVersion = ((System.Version)(inValues[2]));
            string cultureName = ((string)(inValues[3]));
            return this.BeginGetVersionUpdate(client, infoOnly, downloadedVersion, cultureName, callback, asyncState);
        }
        
        private object[] OnEndGetVersionUpdate(System.IAsyncResult result) {
            LordaLia.Update.AppUpdateProviderContracts.AppUpdate retVal = this.EndGetVersionUpdate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVersionUpdateCompleted(object state) {
            if ((this.GetVersionUpdateCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetVersionUpdateCompleted(this, new GetVersionUpdateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetVersionUpdateAsync(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.Version downloadedVersion, string cultureName) {
            this.GetVersionUpdateAsync(client, infoOnly, downloadedVersion, cultureName, null);
        }
        
        public void GetVersionUpdateAsync(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.Version downloadedVersion, string cultureName, object userState) {
            if ((this.onBeginGetVersionUpdateDelegate == null)) {
                this.onBeginGetVersionUpdateDelegate = new BeginOperationDelegate(this.OnBeginGetVersionUpdate);
            }
            if ((this.onEndGetVersionUpdateDelegate == null)) {
                this.onEndGetVersionUpdateDelegate = new EndOperationDelegate(this.OnEndGetVersionUpdate);
            }
            if ((this.onGetVersionUpdateCompletedDelegate == null)) {
                this.onGetVersionUpdateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVersionUpdateCompleted);
            }
            base.InvokeAsync(this.onBeginGetVersionUpdateDelegate, new object[] {
                        client,
                        infoOnly,
                        downloadedVersion,
                        cultureName}, this.onEndGetVersionUpdateDelegate, this.onGetVersionUpdateCompletedDelegate, userState);
        }

        public LordaLia.Update.AppUpdateProviderContracts.FileData GetFileGroupUpdate(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.DateTime onDate, string filesKey) {
            return base.Channel.GetFileGroupUpdate(client, infoOnly, onDate, filesKey);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetFileGroupUpdate(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.DateTime onDate, string filesKey, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetFileGroupUpdate(client, infoOnly, onDate, filesKey, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public LordaLia.Update.AppUpdateProviderContracts.FileData EndGetFileGroupUpdate(System.IAsyncResult result) {
            return base.Channel.EndGetFileGroupUpdate(result);
        }
        
        private System.IAsyncResult OnBeginGetFileGroupUpdate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client = ((LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo)(inValues[0]));
            bool infoOnly = ((bool)(inValues[1]));
            System.DateTime onDate = ((System.DateTime)(inValues[2]));
            string filesKey = ((string)(inValues[3]));
            return this.BeginGetFileGroupUpdate(client, infoOnly, onDate, filesKey, callback, asyncState);
        }
        
        private object[] OnEndGetFileGroupUpdate(System.IAsyncResult result) {
            LordaLia.Update.AppUpdateProviderContracts.FileData retVal = this.EndGetFileGroupUpdate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetFileGroupUpdateCompleted(object state) {
            if ((this.GetFileGroupUpdateCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetFileGroupUpdateCompleted(this, new GetFileGroupUpdateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetFileGroupUpdateAsync(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.DateTime onDate, string filesKey) {
            this.GetFileGroupUpdateAsync(client, infoOnly, onDate, filesKey, null);
        }
        
        public void GetFileGroupUpdateAsync(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.DateTime onDate, string filesKey, object userState) {
            if ((this.onBeginGetFileGroupUpdateDelegate == null)) {
                this.onBeginGetFileGroupUpdateDelegate = new BeginOperationDelegate(this.OnBeginGetFileGroupUpdate);
            }
            if ((this.onEndGetFileGroupUpdateDelegate == null)) {
                this.onEndGetFileGroupUpdateDelegate = new EndOperationDelegate(this.OnEndGetFileGroupUpdate);
            }
            if ((this.onGetFileGroupUpdateCompletedDelegate == null)) {
                this.onGetFileGroupUpdateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetFileGroupUpdateCompleted);
            }
            base.InvokeAsync(this.onBeginGetFileGroupUpdateDelegate, new object[] {
                        client,
                        infoOnly,
                        onDate,
                        filesKey}, this.onEndGetFileGroupUpdateDelegate, this.onGetFileGroupUpdateCompletedDelegate, userState);
        }
        
        public LordaLia.Update.AppUpdateProviderContracts.AppUpdatePackageV2 GetVersionUpdateV2(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.Version downloadedVersion, string cultureName) {
            return base.Channel.GetVersionUpdateV2(client, infoOnly, downloadedVersion, cultureName);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVersionUpdateV2(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.Version downloadedVersion, string cultureName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVersionUpdateV2(client, infoOnly, downloadedVersion, cultureName, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public LordaLia.Update.AppUpdateProviderContracts.AppUpdatePackageV2 EndGetVersionUpdateV2(System.IAsyncResult result) {
            return base.Channel.EndGetVersionUpdateV2(result);
        }
        
        private System.IAsyncResult OnBeginGetVersionUpdateV2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client = ((LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo)(inValues[0]));
            bool infoOnly = ((bool)(inValues[1]));
            System.Version downloadedVersion = ((System.Version)(inValues[2]));
            string cultureName = ((string)(inValues[3]));
            return this.BeginGetVersionUpdateV2(client, infoOnly, downloadedVersion, cultureName, callback, asyncState);
        }
        
        private object[] OnEndGetVersionUpdateV2(System.IAsyncResult result) {
            LordaLia.Update.AppUpdateProviderContracts.AppUpdatePackageV2 retVal = this.EndGetVersionUpdateV2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVersionUpdateV2Completed(object state) {
            if ((this.GetVersionUpdateV2Completed != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetVersionUpdateV2Completed(this, new GetVersionUpdateV2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVersionUpdateV2Async(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.Version downloadedVersion, string cultureName) {
            this.GetVersionUpdateV2Async(client, infoOnly, downloadedVersion, cultureName, null);
        }
        
        public void GetVersionUpdateV2Async(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.Version downloadedVersion, string cultureName, object userState) {
            if ((this.onBeginGetVersionUpdateV2Delegate == null)) {
                this.onBeginGetVersionUpdateV2Delegate = new BeginOperationDelegate(this.OnBeginGetVersionUpdateV2);
            }
            if ((this.onEndGetVersionUpdateV2Delegate == null)) {
                this.onEndGetVersionUpdateV2Delegate = new EndOperationDelegate(this.OnEndGetVersionUpdateV2);
            }
            if ((this.onGetVersionUpdateV2CompletedDelegate == null)) {
                this.onGetVersionUpdateV2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVersionUpdateV2Completed);
            }
            base.InvokeAsync(this.onBeginGetVersionUpdateV2Delegate, new object[] {
                        client,
                        infoOnly,
                        downloadedVersion,
                        cultureName}, this.onEndGetVersionUpdateV2Delegate, this.onGetVersionUpdateV2CompletedDelegate, userState);
        }
        
        public LordaLia.Update.AppUpdateProviderContracts.FileUpdatePackageV2 GetFileGroupUpdateV2(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.DateTime onDate, string filesKey) {
            return base.Channel.GetFileGroupUpdateV2(client, infoOnly, onDate, filesKey);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetFileGroupUpdateV2(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.DateTime onDate, string filesKey, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetFileGroupUpdateV2(client, infoOnly, onDate, filesKey, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public LordaLia.Update.AppUpdateProviderContracts.FileUpdatePackageV2 EndGetFileGroupUpdateV2(System.IAsyncResult result) {
            return base.Channel.EndGetFileGroupUpdateV2(result);
        }
        
        private System.IAsyncResult OnBeginGetFileGroupUpdateV2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client = ((LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo)(inValues[0]));
            bool infoOnly = ((bool)(inValues[1]));
            System.DateTime onDate = ((System.DateTime)(inValues[2]));
            string filesKey = ((string)(inValues[3]));
            return this.BeginGetFileGroupUpdateV2(client, infoOnly, onDate, filesKey, callback, asyncState);
        }
        
        private object[] OnEndGetFileGroupUpdateV2(System.IAsyncResult result) {
            LordaLia.Update.AppUpdateProviderContracts.FileUpdatePackageV2 retVal = this.EndGetFileGroupUpdateV2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetFileGroupUpdateV2Completed(object state) {
            if ((this.GetFileGroupUpdateV2Completed != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetFileGroupUpdateV2Completed(this, new GetFileGroupUpdateV2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetFileGroupUpdateV2Async(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.DateTime onDate, string filesKey) {
            this.GetFileGroupUpdateV2Async(client, infoOnly, onDate, filesKey, null);
        }
        
        public void GetFileGroupUpdateV2Async(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.DateTime onDate, string filesKey, object userState) {
            if ((this.onBeginGetFileGroupUpdateV2Delegate == null)) {
                this.onBeginGetFileGroupUpdateV2Delegate = new BeginOperationDelegate(this.OnBeginGetFileGroupUpdateV2);
            }
            if ((this.onEndGetFileGroupUpdateV2Delegate == null)) {
                this.onEndGetFileGroupUpdateV2Delegate = new EndOperationDelegate(this.OnEndGetFileGroupUpdateV2);
            }
            if ((this.onGetFileGroupUpdateV2CompletedDelegate == null)) {
                this.onGetFileGroupUpdateV2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetFileGroupUpdateV2Completed);
            }
            base.InvokeAsync(this.onBeginGetFileGroupUpdateV2Delegate, new object[] {
                        client,
                        infoOnly,
                        onDate,
                        filesKey}, this.onEndGetFileGroupUpdateV2Delegate, this.onGetFileGroupUpdateV2CompletedDelegate, userState);
        }
        
        public LordaLia.Update.AppUpdateProviderContracts.TariffModuleInfo GetTariffModuleVersionInfo(string cultureName) {
            return base.Channel.GetTariffModuleVersionInfo(cultureName);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetTariffModuleVersionInfo(string cultureName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTariffModuleVersionInfo(cultureName, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public LordaLia.Update.AppUpdateProviderContracts.TariffModuleInfo EndGetTariffModuleVersionInfo(System.IAsyncResult result) {
            return base.Channel.EndGetTariffModuleVersionInfo(result);
        }
        
        private System.IAsyncResult OnBeginGetTariffModuleVersionInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string cultureName = ((string)(inValues[0]));
            return this.BeginGetTariffModuleVersionInfo(cultureName, callback, asyncState);
        }
        
        private object[] OnEndGetTariffModuleVersionInfo(System.IAsyncResult result) {
            LordaLia.Update.AppUpdateProviderContracts.TariffModuleInfo retVal = this.EndGetTariffModuleVersionInfo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetTariffModuleVersionInfoCompleted(object state) {
            if ((this.GetTariffModuleVersionInfoCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetTariffModuleVersionInfoCompleted(this, new GetTariffModuleVersionInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetTariffModuleVersionInfoAsync(string cultureName) {
            this.GetTariffModuleVersionInfoAsync(cultureName, null);
        }
        
        public void GetTariffModuleVersionInfoAsync(string cultureName, object userState) {
            if ((this.onBeginGetTariffModuleVersionInfoDelegate == null)) {
                this.onBeginGetTariffModuleVersionInfoDelegate = new BeginOperationDelegate(this.OnBeginGetTariffModuleVersionInfo);
            }
            if ((this.onEndGetTariffModuleVersionInfoDelegate == null)) {
                this.onEndGetTariffModuleVersionInfoDelegate = new EndOperationDelegate(this.OnEndGetTariffModuleVersionInfo);
            }
            if ((this.onGetTariffModuleVersionInfoCompletedDelegate == null)) {
                this.onGetTariffModuleVersionInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTariffModuleVersionInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetTariffModuleVersionInfoDelegate, new object[] {
                        cultureName}, this.onEndGetTariffModuleVersionInfoDelegate, this.onGetTariffModuleVersionInfoCompletedDelegate, userState);
        }
    }
}
