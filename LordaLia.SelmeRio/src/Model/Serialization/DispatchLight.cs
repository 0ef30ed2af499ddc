/*
 * Serializable dispatch description. In ConsLight, DispatchBaseType 0 means no calculation, 2
 * means containers, and other values mean wagon cargo.
 */
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class DispatchLight
    {
        [DataMember]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to 1, so a new dispatch takes the wagon-cargo paths in ConsLight.
        /// </summary>
        [DataMember]
        public int DispatchBaseType { get; set; } = 1;

        [DataMember]
        public string DispatchKey { get; set; } = string.Empty;

        [DataMember]
        public int DispatchCategory { get; set; } = 2;

        [DataMember]
        public DispatchParametersLight DispatchParameters { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
