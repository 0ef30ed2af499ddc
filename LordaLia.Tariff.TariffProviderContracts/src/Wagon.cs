using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    /// <summary>
    /// Вагон
    /// </summary>
    [DataContract]
    public class Wagon : BoxBase
    {
        [DataMember]
        public int Axis { get; set; }

        [DataMember]
        public int EscortCount { get; set; }

        [DataMember]
        public RsReplacesEnum Substitution { get; set; }

        [DataMember]
        public float EquipmentWeight { get; set; }

        /// <summary>
        /// Both oversize objects start out filled, so readers can use them without a null check
        /// unless a caller sets null on purpose.
        /// </summary>
        private Oversize _equipOversize = new Oversize();
        /// <summary>
        /// Получить габаритность оборудования вагона
        /// </summary>
        [DataMember]
        public Oversize EquipOversize { get { return _equipOversize; } set { _equipOversize = value; } }

        private Oversize _wagonOversize = new Oversize();
        /// <summary>
        /// Получить габаритность вагона
        /// </summary>
        [DataMember]
        public Oversize WagonOversize { get { return _wagonOversize; } set { _wagonOversize = value; } }

        [DataMember]
        public bool WagonAdditional { get; set; }

        /// <summary>
        /// Defaults to 1 rather than 0, so a wagon that never sets a purpose is sent as 1.
        /// </summary>
        private int _purposeWagonUsing = 1;
        /// <summary>
        /// Получить цель использования вагона
        /// </summary>
        [DataMember]
        public int PurposeWagonUsing { get { return _purposeWagonUsing; } set { _purposeWagonUsing = value; } }

        /// <summary>
        /// May be null; IsLoaded handles a null list like an empty one.
        /// </summary>
        [DataMember]
        public List<Container> Containers { get; set; }

        /// <summary>
        /// Проверяет груженость вагона, возвращает TRUE, если груженый
        /// </summary>
        /// <returns>Загружен вагон или нет</returns>
        public bool IsLoaded()
        {
            // Either cargo weight or at least one container makes a wagon loaded, so containers
            // with no weight still count; a null list is treated as empty.
            return GetCargoTotalWeight() > 0 || (Containers != null && Containers.Count > 0);
        }
    }

    /// <summary>
    /// Тип вагона который будет подан под погрузку
    /// </summary>
    [DataContract]
    public enum RsReplacesEnum
    {
        /// <summary>
        /// Без подмен
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Ref по заявке
        /// </summary>
        [EnumMember]
        RefInsteadCoveredRequest = 1,

        /// <summary>
        /// Ref по плану
        /// </summary>
        [EnumMember]
        RefInsteadCoveredPlan = 2,

        /// <summary>
        /// Вагоны-термосы
        /// </summary>
        [EnumMember]
        RefInsteadThermos = 4,

        /// <summary>
        /// Термосы по плану
        /// </summary>
        [EnumMember]
        ThermosInsteadCoveredPlan = 8,

        /// <summary>
        /// Специальные по плану
        /// </summary>
        [EnumMember]
        SpecialInsteadCoveredPlan = 16,
    }
}
