using System;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывает результат подсчета тарифа
	/// </summary>
	[DataContract]
	public class TariffResult : LogUnitResult
	{
		/// <summary>
		/// Результат одного тарифа (группы вагонов) 
		/// </summary>
		[DataMember]
		public CostValue Tariff { get; set; } = new CostValue();

		/// <summary>
		/// Единицы измерения
		/// Item1 - код машинной величины
		/// Item2 - код машинного измерения
		/// Item3 - обозначение
		/// </summary>
		[DataMember]
		public Tuple<int, int, string> Measure { get; set; } = new Tuple<int, int, string>(0, 0, string.Empty);

		/// <summary>
		/// Цена единицы измерения введенная оператором
		/// </summary>
		[DataMember]
		public CostValue TariffUnit { get; set; } = new CostValue();
	}
}
