// The client side of LordaLia.Update.AppUpdateProviderContracts' IAppUpdateProvider_V2 in the shape the generated proxy
// (AppUpdateProvider_V2Client.cs) uses: each operation sync and as a Begin/End pair, with the same
// names, parameters, actions and data contracts as the service, so both meet on the wire.
namespace LordaLia.Update.AppUpdateClient.AppUpdateProviderProxy {
    using System.ServiceModel;
    using System.CodeDom.Compiler;


    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="AppUpdateProviderProxy.IAppUpdateProvider_V2", SessionMode=SessionMode.Allowed)]
    internal interface IAppUpdateProvider_V2 {
        
        [OperationContractAttribute(Action="http://tempuri.org/IAppUpdateProvider_V2/GetVersionUpdate", ReplyAction="http://tempuri.org/IAppUpdateProvider_V2/GetVersionUpdateResponse")]
        [FaultContractAttribute(typeof(string), Action="http://tempuri.org/IAppUpdateProvider_V2/GetVersionUpdateStringFault", Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        LordaLia.Update.AppUpdateProviderContracts.AppUpdate GetVersionUpdate(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.Version downloadedVersion, string cultureName);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAppUpdateProvider_V2/GetVersionUpdate", ReplyAction="http://tempuri.org/IAppUpdateProvider_V2/GetVersionUpdateResponse")]
        System.IAsyncResult BeginGetVersionUpdate(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.Version downloadedVersion, string cultureName, System.AsyncCallback callback, object asyncState);
        
        LordaLia.Update.AppUpdateProviderContracts.AppUpdate EndGetVersionUpdate(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://tempuri.org/IAppUpdateProvider_V2/GetFileGroupUpdate", ReplyAction="http://tempuri.org/IAppUpdateProvider_V2/GetFileGroupUpdateResponse")]
        [FaultContractAttribute(typeof(string), Action="http://tempuri.org/IAppUpdateProvider_V2/GetFileGroupUpdateStringFault", Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        LordaLia.Update.AppUpdateProviderContracts.FileData GetFileGroupUpdate(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.DateTime onDate, string filesKey);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAppUpdateProvider_V2/GetFileGroupUpdate", ReplyAction="http://tempuri.org/IAppUpdateProvider_V2/GetFileGroupUpdateResponse")]
        System.IAsyncResult BeginGetFileGroupUpdate(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.DateTime onDate, string filesKey, System.AsyncCallback callback, object asyncState);
        
        LordaLia.Update.AppUpdateProviderContracts.FileData EndGetFileGroupUpdate(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://tempuri.org/IAppUpdateProvider_V2/GetVersionUpdateV2", ReplyAction="http://tempuri.org/IAppUpdateProvider_V2/GetVersionUpdateV2Response")]
        [FaultContractAttribute(typeof(string), Action="http://tempuri.org/IAppUpdateProvider_V2/GetVersionUpdateV2StringFault", Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        LordaLia.Update.AppUpdateProviderContracts.AppUpdatePackageV2 GetVersionUpdateV2(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.Version downloadedVersion, string cultureName);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAppUpdateProvider_V2/GetVersionUpdateV2", ReplyAction="http://tempuri.org/IAppUpdateProvider_V2/GetVersionUpdateV2Response")]
        System.IAsyncResult BeginGetVersionUpdateV2(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.Version downloadedVersion, string cultureName, System.AsyncCallback callback, object asyncState);
        
        LordaLia.Update.AppUpdateProviderContracts.AppUpdatePackageV2 EndGetVersionUpdateV2(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://tempuri.org/IAppUpdateProvider_V2/GetFileGroupUpdateV2", ReplyAction="http://tempuri.org/IAppUpdateProvider_V2/GetFileGroupUpdateV2Response")]
        [FaultContractAttribute(typeof(string), Action="http://tempuri.org/IAppUpdateProvider_V2/GetFileGroupUpdateV2StringFault", Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        LordaLia.Update.AppUpdateProviderContracts.FileUpdatePackageV2 GetFileGroupUpdateV2(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.DateTime onDate, string filesKey);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAppUpdateProvider_V2/GetFileGroupUpdateV2", ReplyAction="http://tempuri.org/IAppUpdateProvider_V2/GetFileGroupUpdateV2Response")]
        System.IAsyncResult BeginGetFileGroupUpdateV2(LordaLia.Update.AppUpdateProviderContracts.ClientUpdateInfo client, bool infoOnly, System.DateTime onDate, string filesKey, System.AsyncCallback callback, object asyncState);
        
        LordaLia.Update.AppUpdateProviderContracts.FileUpdatePackageV2 EndGetFileGroupUpdateV2(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://tempuri.org/IAppUpdateProvider_V2/GetTariffModuleVersionInfo", ReplyAction="http://tempuri.org/IAppUpdateProvider_V2/GetTariffModuleVersionInfoResponse")]
        [FaultContractAttribute(typeof(string), Action="http://tempuri.org/IAppUpdateProvider_V2/GetTariffModuleVersionInfoStringFault", Name="string", Namespace="http://schemas.microsoft.com/2003/10/Serialization/")]
        LordaLia.Update.AppUpdateProviderContracts.TariffModuleInfo GetTariffModuleVersionInfo(string cultureName);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAppUpdateProvider_V2/GetTariffModuleVersionInfo", ReplyAction="http://tempuri.org/IAppUpdateProvider_V2/GetTariffModuleVersionInfoResponse")]
        System.IAsyncResult BeginGetTariffModuleVersionInfo(string cultureName, System.AsyncCallback callback, object asyncState);
        
        LordaLia.Update.AppUpdateProviderContracts.TariffModuleInfo EndGetTariffModuleVersionInfo(System.IAsyncResult result);
    }
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal interface IAppUpdateProvider_V2Channel : IAppUpdateProvider_V2, System.ServiceModel.IClientChannel {
    }
}
