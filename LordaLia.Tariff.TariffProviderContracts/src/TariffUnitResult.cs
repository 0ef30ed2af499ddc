using System;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывает результат подсчета тарифа
	/// </summary>
	[DataContract]
	public class TariffUnitResult : TariffResult
	{
		/// <summary>
		/// Схема уже в формате схемы тарифа 44#3
		/// </summary>
		[DataMember]
		public string Schema { get; set; } = string.Empty;

		/// <summary>
		/// Под схема
		/// "1" - под схема по длине
		/// "2" - под схема по грузоподьемности
		/// </summary>
		[DataMember]
		public string SubSchema { get; set; } = string.Empty;

		/// <summary>
		/// Название схемы
		/// </summary>
		[DataMember]
		public string SchemaName { get; set; } = string.Empty;

		/// <summary>
		/// Код спец. группы для расчёта "чистого здания" и "чистый вес"
		/// </summary>
		[DataMember]
		public int SpecialRate { get; set; }

		/// <summary>
		/// Базис расчета 1 - расчет идет по весу, 2 - за вагон
		/// 99 - не определен
		/// </summary>
		[DataMember]
		public int Base4Calculate { get; set; } = 99;
		
		/// <summary>
		/// Код группы вагонов
		/// </summary>
		[DataMember]
		public int WagonGroupID { get; set; } = 1;

		/// <summary>
		/// количество вагонов в группе
		/// </summary>
		[DataMember]
		public int WagonCount { get; set; }
		
		/// <summary>
		/// количество конетйнеров в группе
		/// </summary>
		[DataMember]
		public int ContainerCount { get; set; }

		/// <summary>
		/// Расчетная загрузка в тоннах.
		/// </summary>
		[DataMember]
		public double WagonWeightCalc { get; set; }
		
		/// <summary>
		/// Фактический вес всех грузов в группе.
		/// </summary>
		[DataMember]
		public double WagonCargoWeight { get; set; }
		
		/// <summary>
		/// Базовый тариф
		/// Item1 - код расчетной валюты базового тарифа
		/// Item2 - значение базового тарифа
		/// </summary>
		[DataMember]
		public Tuple<int, decimal> BasicTariff { get; set; } = new Tuple<int, decimal>(0, 0);
	}
}
