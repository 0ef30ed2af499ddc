/*
 * Serializable description of one application version update passed through the update service.
 * The Files array decides its shape: null means empty, a zero-length array means description only,
 * and any other array carries file entries.
 */
using System;
using System.Runtime.Serialization;

namespace LordaLia.Update.AppUpdateProviderContracts
{
    [DataContract]
    public class AppUpdate
    {
        [DataMember]
        public string AppId { get; set; }

        [DataMember]
        public Version AppVersion { get; set; }

        [DataMember]
        public int InstallationType { get; set; }

        [DataMember]
        public string StartupFile { get; set; }

        [DataMember]
        public string[] StartupFileParams { get; set; }

        [DataMember]
        public bool AdminRequired { get; set; }

        [DataMember]
        public DateTime DateCreated { get; set; }

        /// <summary>
        /// Детальное описание обновления
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Tag { get; set; }        

        [DataMember]
        public long Size { get; set; }

        [DataMember]
        public FileData[] Files { get; set; }      

        /// <summary>
        /// True only when Files is null; an empty array is not empty here.
        /// </summary>
        public bool IsEmpty()
        {
            return Files == null;
        }

        /// <summary>
        /// The &amp;&amp; stops before Files.Length when Files is null. For example, new
        /// FileData[0] gives true and null gives false.
        /// </summary>
        public bool IsInfo()
        {
            return IsEmpty() == false && Files.Length == 0;
        }
    }
}
