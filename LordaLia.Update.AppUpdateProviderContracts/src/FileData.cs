/*
 * Serializable file entry whose Hash follows its bytes. Setting Data stores an SHA-1 digest
 * string, and HashVerify recomputes it to check the pair. Length is set separately and drives
 * IsEmpty and IsInfo.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace LordaLia.Update.AppUpdateProviderContracts
{
    [DataContract]
    public class FileData
    {
        [DataMember] public string AppId { get; set; } = string.Empty;

        [DataMember] public string FileId { get; set; } = string.Empty;

        [DataMember] public string Name { get; set; } = string.Empty;

        [DataMember] public Version Version { get; set; }       
       
        [DataMember] public DateTime Modified { get; set; }

        [DataMember]
        public byte[] Data
        {
            get => _data;
            // Null or zero-length data clears Hash instead of hashing nothing. Otherwise Hash
            // becomes the SHA-1 digest as upper-case hex pairs joined by hyphens.
            set
            {
                _data = value;

                if (_data == null || _data.Length == 0)
                {
                    Hash = null;
                }
                else
                {
                    using (var sha = new SHA1Managed())
                    {
                        Hash = BitConverter.ToString(sha.ComputeHash(_data));
                    }
                }
            }
        }

        [DataMember] public string Hash { get; set; }

        [DataMember] public string Tag { get; set; } = string.Empty;

        [DataMember]
        public long Length { get; set; }

        /// <summary>
        /// A blank Hash passes only when there are also no bytes. Bytes without a hash, or a hash
        /// without bytes, fail. Otherwise the strings must match exactly, including case.
        /// </summary>
        public bool HashVerify()
        {
            if (string.IsNullOrWhiteSpace(Hash))
            {
                return _data == null || _data.Length == 0;
            }

            if (_data == null || _data.Length == 0)
            {
                return false;
            }

            using (var sha = new SHA1Managed())
            {
                return Hash == BitConverter.ToString(sha.ComputeHash(_data));
            }
        }

        public bool IsEmpty() => Length == 0;

        /// <summary>
        /// For example, Length = 100 with Data null is info-only, and Length = 0 is never info.
        /// </summary>
        public bool IsInfo() => IsEmpty() == false && (_data == null || _data.Length == 0);

        private byte[] _data;
    }
}
