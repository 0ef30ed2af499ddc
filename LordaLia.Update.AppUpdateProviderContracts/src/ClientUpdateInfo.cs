/*
 * Identifies a calling client and the version it runs. AppId and ClientId are upper-cased with
 * invariant rules on every set, so "abc" is stored as "ABC" on any machine, and null stays null.
 */
using System;
using System.Runtime.Serialization;

namespace LordaLia.Update.AppUpdateProviderContracts
{
    [DataContract]
    public class ClientUpdateInfo
    {
        [DataMember]
        public string AppId 
        {
            get => _appId; 
            set => _appId = value?.ToUpperInvariant(); 
        }
        private string _appId;


        [DataMember]
        public Version AppVersion { get; set; }

        [DataMember]
        public string ClientId
        {
            get => _clientId;
            set => _clientId = value?.ToUpperInvariant();
        }
        private string _clientId;
    }
}
