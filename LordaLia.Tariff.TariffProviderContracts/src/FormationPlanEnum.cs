using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    /// <summary>
    /// Тип формирования груза
    /// </summary>
    [DataContract]
    public enum FormationPlanEnum
    {
        /// <summary>
        /// Минимум контейнеров или вагонов
        /// </summary>
        [EnumMember]
        Shortest = 0,

        /// <summary>
        /// Твёрдый план - вагоны
        /// </summary>
        [EnumMember]
        Wagon = 1,

        /// <summary>
        /// Твёрдый план – 20-и и 40-футовые контейнеры
        /// </summary>
        [EnumMember]
        LargeContainer = 2,

        /// <summary>
        /// Твёрдый план – 20-и, 30-и и 40-футовые контейнеры и комбинации
        /// </summary>
        [EnumMember]
        MiddleContainer = 3,
    }
}
