/*
 * Serializable dispatch settings that default to Wagonload and category 2, so Consignment weight
 * sums use per-wagon totals unless changed.
 */
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    [DataContract]
    public class Dispatch
    {
        [DataMember] public DispatchTypeEnum DispatchBaseType { get; set; } = DispatchTypeEnum.Wagonload;
        [DataMember] public DispatchParameters DispatchParameters { get; set; }
        [DataMember] public int DispatchCategory { get; set; } = 2;
    }
}
