/*
 * Serializable dispatch options: flags plus text/id pairs for speed, return and filtered rolling
 * stock type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class DispatchParametersLight
    {
        /// <summary>
        /// The pair defaults have empty text; Speed and IsComeback start at id 0.
        /// </summary>
        [DataMember]
        public KeyValuePair<string, int> Speed { get; set; } = new KeyValuePair<string, int>(string.Empty, 0);

        [DataMember]
        public bool IsConsignorsRoute { get; set; }

        [DataMember]
        public bool IsAfterDeconcentration { get; set; }

        [DataMember]
        public KeyValuePair<string, int> IsComeback { get; set; } = new KeyValuePair<string, int>(string.Empty, 0);

        [DataMember]
        public bool IsGroupedDispatch { get; set; }

        [DataMember]
        public bool IsContSetWagon { get; set; }

        /// <summary>
        /// Starts at id 1 rather than 0, unlike the other pairs.
        /// </summary>
        [DataMember]
        public KeyValuePair<string, int> RsTypeFiltered { get; set; } = new KeyValuePair<string, int>(string.Empty, 1);
    }
}
