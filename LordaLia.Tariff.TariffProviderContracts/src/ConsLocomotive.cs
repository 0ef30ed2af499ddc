/*
 * Serializable contract holding one declared locomotive type, which starts as
 * DispatchLocomotiveEnum.Default.
 */
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    [DataContract]
    public class ConsLocomotive
    {
        [DataMember]
        public DispatchLocomotiveEnum DeclaredType { get; set; } = DispatchLocomotiveEnum.Default;
    }
}
