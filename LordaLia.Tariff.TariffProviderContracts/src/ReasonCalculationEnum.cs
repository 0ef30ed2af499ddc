using System;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    /// <summary>
    /// Flags enum: requests combine reasons bitwise; All equals 7, and 0 is not a named member.
    /// </summary>
    [DataContract]
    [Flags]
    public enum ReasonCalculationEnum
    {
        /// <summary>
        /// Расчет прямого маршрута
        /// </summary>
        [EnumMember]
        DirectRoute = 1,

        /// <summary>
        /// Расчет маршрута возврата
        /// </summary>
        [EnumMember]
        BackRoute = 2,

        /// <summary>
        /// Расчет подачи вагонов
        /// </summary>
        [EnumMember]
        WagonsSupply = 4,

        /// <summary>
        /// Все типы расчета
        /// </summary>
        [EnumMember]
        All = DirectRoute | BackRoute | WagonsSupply,
    }
}
