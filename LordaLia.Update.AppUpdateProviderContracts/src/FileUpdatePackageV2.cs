/*
 * Wraps one FileData with an integer status; IsInfo is true only for UpdateState.InfoOnlyUpdate.
 */
using System.Runtime.Serialization;

namespace LordaLia.Update.AppUpdateProviderContracts
{
    [DataContract]
    public class FileUpdatePackageV2
    {
        [DataMember] public FileData FileData { get; set; }

        [DataMember] public int UpdateStatus { get; set; }

        public bool IsInfo()
        {
            return UpdateStatus == (int)UpdateState.InfoOnlyUpdate;
        }
    }
}
