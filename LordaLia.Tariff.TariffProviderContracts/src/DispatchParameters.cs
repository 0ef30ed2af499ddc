/*
 * Holds the dispatch settings passed to the tariff service as data contracts: one parameter class
 * and the enums for comeback mode, locomotive, speed and dispatch type. The class refers to the
 * speed and comeback enums. An instance built in code starts with Freight speed and no comeback.
 */
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    [DataContract]
    public class DispatchParameters
    {
        /// <summary>
        /// Starts as Freight, so code that never sets Speed still holds a named member rather than
        /// 0.
        /// </summary>
        [DataMember]
        public DispatchSpeedEnum Speed { get; set; } = DispatchSpeedEnum.Freight;

        [DataMember]
        public bool IsConsignorsRoute { get; set; }

        [DataMember]
        public bool IsAfterDeconcentration { get; set; }

        [DataMember]
        public bool IsContSetWagon { get; set; }

        /// <summary>
        /// When unset, this holds None, the member with value 0.
        /// </summary>
        [DataMember]
        public DispatchComeBackEnum IsComeback { get; set; }
    }

    [DataContract]
    public enum DispatchComeBackEnum
    {
        [EnumMember]
        None,
        [EnumMember]
        All,
        [EnumMember]
        ExceptCommon
    }

    /// <summary>
    /// After Empty, every value is a single bit from 1 to 32, although the enum carries no Flags
    /// attribute.
    /// </summary>
    [DataContract]
    public enum DispatchLocomotiveEnum
    {
        [EnumMember]
        Empty = 0,
        [EnumMember]
        Default = 1,
        [EnumMember]
        OwnDiesel = 2,
        [EnumMember]
        OwnElectric = 4,
        [EnumMember]
        RwLocomotive = 8,
        [EnumMember]
        RwDiesel = 16,
        [EnumMember]
        RwElectric = 32
    }

    /// <summary>
    /// No member has value 0, so default(DispatchSpeedEnum) matches no named speed.
    /// </summary>
    [DataContract]
    public enum DispatchSpeedEnum
    {
        [EnumMember]
        Freight = 1,
        [EnumMember]
        High = 2,
        [EnumMember]
        Passenger = 3,
        [EnumMember]
        Standard = 4,
    }

    [DataContract]
    public enum DispatchTypeEnum
    {
        [EnumMember]
        Empty = 0,
        [EnumMember]
        Wagonload = 1,
        [EnumMember]
        Containerload = 2,
        [EnumMember]
        Small = 3,
        [EnumMember]
        Via_lines = 4,
        /// <summary>No dispatch type chosen: the same value as Empty, outside the data contract.</summary>
        Default = Empty
    }
}
