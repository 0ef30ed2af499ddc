using System;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    /// <summary>
    /// Формат вывода результатов расчёта
    /// </summary>
    [DataContract]
    [Flags]
    public enum FormViewEnum
    {
        /// <summary>
        /// Не возвращать тариф
        /// </summary>
        [EnumMember]
        None = 0x00,

        /// <summary>
        /// Краткий тариф
        /// </summary>
        [EnumMember]
        Short = 0x01,

        /// <summary>
        /// Полный тариф
        /// </summary>
        [EnumMember]
        Full = 0x02,

        /// <summary>
        /// Выводить все сообщения
        /// </summary>
        [EnumMember]
        All = Short | Full
    }
}
