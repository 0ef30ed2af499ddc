using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    /// <summary>
    /// Тип подвижного состава
    /// </summary>
    [DataContract]
    public class RsType
    {
        /// <summary>
        /// Идентификатор подвижного состава
        /// </summary>
        [DataMember]
        public int RollingStockId { get; set; }
    };
}
