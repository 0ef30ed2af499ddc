/*
 * WCF service contract for update queries. Operations take the client's details or a culture name
 * and return the serializable records of this namespace, declaring faults that carry a string. The
 * V2 operations wrap results with an UpdateState status, while the others return a bare AppUpdate
 * or FileData.
 */
using System;
using System.ServiceModel;

namespace LordaLia.Update.AppUpdateProviderContracts
{
    /// <summary>
    /// SessionMode.Allowed lets a binding use sessions without requiring them.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed)]
    public interface IAppUpdateProvider_V2
    {
        [OperationContract]
        [FaultContract(typeof (string))]
        AppUpdate GetVersionUpdate(ClientUpdateInfo client, bool infoOnly, Version downloadedVersion = null, string cultureName = null);

        [OperationContract]
        [FaultContract(typeof(string))]
        FileData GetFileGroupUpdate(ClientUpdateInfo client, bool infoOnly, DateTime onDate, string filesKey);

        [OperationContract]
        [FaultContract(typeof (string))]
        AppUpdatePackageV2 GetVersionUpdateV2(ClientUpdateInfo client, bool infoOnly, Version downloadedVersion = null, string cultureName = null);

        [OperationContract]
        [FaultContract(typeof(string))]
        FileUpdatePackageV2 GetFileGroupUpdateV2(ClientUpdateInfo client, bool infoOnly, DateTime onDate, string filesKey);

        [OperationContract]
        [FaultContract(typeof(string))]
        TariffModuleInfo GetTariffModuleVersionInfo(string cultureName = null);
    }
}
