/*
 * Serializable rolling stock type with capacity, minimum axles and a user-modified flag.
 */
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class RsTypeLight
    {
        [DataMember]
        public int RollingStockId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public float FreightCapacity { get; set; }

        [DataMember]
        public int AxisMin { get; set; }

        [DataMember]
        public bool IsUserModified { get; set; }

        /// <summary>
        /// Cargo data attached to this rolling stock type.
        /// </summary>
        [DataMember]
        public CargoLight AsCargo { get; set; }
    }
}
