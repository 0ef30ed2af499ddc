/*
 * Serializable locomotive setting holding a declared type as a text/id pair.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class ConsLocomotiveLight
    {
        /// <summary>
        /// Defaults to id 1 with empty text.
        /// </summary>
        [DataMember]
        public KeyValuePair<string, int> DeclaredType { get; set; } = new KeyValuePair<string, int>(string.Empty, 1);
    }
}
