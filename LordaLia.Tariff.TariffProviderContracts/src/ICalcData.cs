/*
 * WCF service contract that fetches calculation info for a list of client IDs and replaces
 * licenses in batches. Both operations declare string and NotImplementedException faults.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace LordaLia.Tariff.TariffProviderContracts
{
    [ServiceContract(SessionMode = SessionMode.Allowed)]
    public interface ICalcData
    {
        [OperationContract]
        [FaultContract(typeof(string))]
        [FaultContract(typeof(System.NotImplementedException))]
        List<ClientCalculationInfo> GetClientCalculationInfo(List<string> clientID);

        [OperationContract]
        [FaultContract(typeof(string))]
        [FaultContract(typeof(System.NotImplementedException))]
        void ReplaceLicenses(List<ReplaceLicensesRequest> requests);
    }
}
