using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    /// <summary>
    /// Класс БойБейс содержит информацию по вагонам / контейнерам
    /// </summary>
    [DataContract]
    public class BoxBase
    {
        /// <summary>
        /// 2 или 4 оси
        /// </summary>
        [DataMember]
        public RsType RsType { get; set; }

        /// <summary>
        /// Код типа вагона или базовые/дополнительные контейнеры
        /// </summary>
        [DataMember]
        public int RegRwAdmin { get; set; }

        /// <summary>
        /// Принадлежность 1 - ОАО РЖД; 0 - частный парк
        /// </summary>
        [DataMember]
        public OwnershipTypeEnum Ownership { get; set; }

        /// <summary>
        /// Грузоподъемность
        /// </summary>
        [DataMember]
        public float RealFreightCapacity { get; set; }

        /// <summary>
        /// Номер документом означающий данные о вагоне/контейнере
        /// </summary>
        [DataMember]
        public string Number { get; set; }

        /// <summary>
        /// Длина
        /// </summary>
        [DataMember]
        public int Length { get; set; }

        /// <summary>
        /// Общий вес грузов
        /// </summary>
        /// <returns></returns>
        public float GetCargoTotalWeight()
        {
            // Starts at zero, so a null or empty cargo list gives a total weight of 0.
            float result = 0;
            // DataContractSerializer does not run field initializers, so Cargoes is null when the
            // member is missing from the message.
            if (Cargoes != null)
            {
               // Every cargo counts, including those whose IsEmpty is true; for example, 20.5 and
               // 30 give 50.5.
               result = Cargoes.Sum(p => p.RealWeight);
            }
            return result;
        }

        /// <summary>
        /// Перечень грузов
        /// </summary>
        [DataMember]
        public List<Cargo> Cargoes { get; set; } = new List<Cargo>();

        /// <summary>
        /// Тара
        /// </summary>
        [DataMember]
        public float TareWeight { get; set; }

        /// <summary>
        /// Владелец
        /// </summary>
        [DataMember]
        public int Owner { get; set; }
    }
}
