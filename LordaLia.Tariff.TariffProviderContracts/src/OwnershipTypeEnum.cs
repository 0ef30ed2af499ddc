/*
 * Data-contract ownership kinds; Common is 0, so an unset value reads as Common.
 */
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    [DataContract]
    public enum OwnershipTypeEnum
    {
        [EnumMember]
        Common = 0,

        [EnumMember]
        Owner = 1,

        [EnumMember]
        Rent = 2
    };
}
