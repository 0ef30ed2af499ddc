using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс Cargo содержит информацию по грузу
	/// </summary>
	[DataContract]
	public class Cargo
	{
		/// <summary>
		/// Код ектнг
		/// </summary>
		[DataMember]
		public int EtsngCode { get; set; }

		/// <summary>
		/// ветка владельца маршрута ЕТСНГ
		/// </summary>
		[DataMember]
		public KeyValuePair<string, int> EtsngRwAdmin { get; set; }

		/// <summary>
		/// Грузогабаритный класс
		/// </summary>
		[DataMember]
		public int GngCode { get; set; }

		/// <summary>
		/// Опасный груз класс
		/// </summary>
		[DataMember]
		public int DangerClass { get; set; }

		/// <summary>
		/// Опасный груз подкласс
		/// </summary>
		[DataMember]
		public int DangerSubClass { get; set; }

		/// <summary>
		/// Код ООН
		/// </summary>
		[DataMember]
		public int DangerUnCode { get; set; }

		/// <summary>
		///  Вес груза нетто
		/// </summary>
		[DataMember]
		public float RealWeight { get; set; }

		/// <summary>
		/// Минимальная транспортная масса
		/// </summary>
		[DataMember]
		public float WeightMin { get; set; }

        /// <summary>
        /// Является ли груз навалочным
        /// </summary>
        [DataMember]
        public bool? CargoBulk { get; set; } = false;

        /// <summary>
        /// Является ли груз скоропортящимся
        /// </summary>
        [DataMember]
        public bool? CargoPerishable { get; set; } = false;

        /// <summary>
        /// Признак предварительного охлаждения скоропортящегося груза («Да», «Нет»).
        /// </summary>
        [DataMember]
        public bool? CargoPreсooling { get; set; } = false;

        /// <summary>
        /// Является ли груз крупногабаритным
        /// </summary>
        [DataMember]
        public Oversize Oversize { get; set; } = new Oversize();

        /// <summary>
        ///PEXX-10905 (ИИ-80). Схема 44#3 в тарифной базе. Параметры, приходящие при запросе расчета по поездке, кроме класса опасности
        ///Класс тарифа грузов |TariffClass
        ///Признак действия коэффициента на загрузку поезда скоропортящимися грузами | CargoPerishable
        ///Признак действия коэффициента на загрузку поезда навалочными грузами | CargoBulk
        ///Признак действия коэффициента на тариф за перевозки крупногабаритного груза (в соответствии с Правилами ГАБАРИТ)| Oversized
        /// </summary>
        [DataMember]
        public string TariffClass { get; set; } = string.Empty;

		/// <summary>
		/// ИИ-137 DZ011. Используется для сезонных коэффициентов
		/// </summary>
		[DataMember]
		public string Ett { get; set; } = string.Empty;

		/// <summary>
		///     Признак наличия выбранного класса опасного груза пользователем.
		/// </summary>
		[DataMember]
		public bool IsUsersTariffClass { get; set; }

		/// <summary>
		///     Признак наличия введенного пользователем минимального тоннажа на единицу вагона.
		/// </summary>
		[DataMember]
		public bool IsUsersWeightMin { get; set; }

        /// <summary>
        /// Не значимый груз
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            // Only the ETSNG code decides whether the cargo counts. A cargo with code 0 is empty
            // even when RealWeight, GngCode or danger fields are set, and a cargo with any
            // non-zero code is kept even with zero weight. BoxBase.GetCargoTotalWeight does not
            // check this and still adds the weight of empty cargoes. A caller that wants only
            // meaningful cargo must filter on this method itself.
            return EtsngCode == 0;
        }

    }
}
