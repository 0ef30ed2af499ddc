/*
 * Pairs two AppUpdate records with an integer status whose values come from the UpdateState enum
 * declared below.
 */
using System.Runtime.Serialization;

namespace LordaLia.Update.AppUpdateProviderContracts
{
    [DataContract]
    public class AppUpdatePackageV2
    {
        [DataMember] public AppUpdate LatestVersion { get; set; }

        [DataMember] public AppUpdate AvailableVersion { get; set; }

        /// <summary>
        /// Kept as int, so IsInfo casts the enum value to int before comparing.
        /// </summary>
        [DataMember] public int UpdateStatus { get; set; }

        public bool IsInfo()
        {
            return UpdateStatus == (int)UpdateState.InfoOnlyUpdate;
        }
    }

    public enum UpdateState
    {
        Unknown = 0,
        FullUpdate = 1,
        InfoOnlyUpdate = 2,
        NoNewUpdates = 4,
        ServiceError = 5,
        UnknowId = 6
    }
}
