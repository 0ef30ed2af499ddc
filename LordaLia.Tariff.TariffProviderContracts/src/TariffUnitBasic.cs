using System;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывает результат подсчета кодового тарифа
	/// </summary>
	[DataContract]
	public class TariffUnitBasic : LogUnitResult
	{
		/// <summary>
		/// Код кодового тарифа
		/// </summary>
		[DataMember]
		public string Name { get; set; } = string.Empty;

		/// <summary>
		/// Единицы измерения
		/// Item1 - код машинной величины
		/// Item2 - код машинного измерения
		/// Item3 - обозначение
		/// </summary>
		[DataMember]
		public Tuple<int, int, string> Measure { get; set; } = new Tuple<int, int, string>(0, 0, string.Empty);

		/// <summary>
		/// Базовый тариф
		/// Item1 - код расчетной валюты базового тарифа
		/// Item2 - значение базового тарифа
		/// </summary>
		[DataMember]
		public Tuple<int, decimal> TariffBasic  { get; set; } = new Tuple<int, decimal>(0, 0);

		/// <summary>
		/// формула
		/// </summary>
		[DataMember]
		public string Formula  { get; set; } = string.Empty;
	}
}
