/*
 * Serializable wagon built on the box base, with axles, escorts, equipment weight, oversize data
 * and its containers.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class WagonLight : BoxBaseLight
    {
        [DataMember]
        public int Axis { get; set; }

        [DataMember]
        public int EscortCount { get; set; }

        [DataMember]
        public KeyValuePair<string, int> Substitution { get; set; }

        [DataMember]
        public float EquipmentWeight { get; set; }

        /// <summary>
        /// Both oversize members start as new objects, so a new wagon never holds null there.
        /// </summary>
        [DataMember]
        public OversizeLight WagonOversize { get; set; } = new OversizeLight();

        [DataMember]
        public OversizeLight EquipOversize { get; set; } = new OversizeLight();

        [DataMember]
        public KeyValuePair<string, int> PurposeWagonUsing { get; set; }

        /// <summary>
        /// When set, ConsLight leaves this wagon out of weights, container lists and the
        /// cargo-sameness check.
        /// </summary>
        [DataMember]
        public bool WagonAdditional { get; set; }

        /// <summary>
        /// Not initialized here, so it stays null unless assigned or deserialized; ConsLight's
        /// container paths enumerate it.
        /// </summary>
        [DataMember]
        public List<ContainerLight> Containers { get; set; }
    }
}
