using System;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    /// <summary>
    /// Описывает статистику вызова документа расчета стастуса текущего клиента
    /// </summary>
    [DataContract]
    public class ClientCalculationInfo
    {
        /// <summary>
        /// Идентификатор клиента
        /// </summary>
        [DataMember]
        public string ClientId { get; set; }

        /// <summary>
        /// Признак существования данных по клиенту
        /// </summary>
        [DataMember]
        public bool ClientExist { get; set; }

        /// <summary>
        /// Количество расчетов c начала месяца, когда выполнялась первая операция счета
        /// </summary>
        [DataMember]
        public int CurrentCalcCount { get; set; }

        /// <summary>
        /// Дата последнего расчета.
        /// </summary>
        [DataMember]
        public DateTime LastCalcTimeUTC { get; set; }

        /// <summary>
        /// Дата первого расчета.
        /// </summary>
        [DataMember]
        public DateTime FirstCalcTimeUTC { get; set; }
    }
}
