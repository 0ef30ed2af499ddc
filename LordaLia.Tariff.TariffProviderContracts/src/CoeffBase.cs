using System;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывает подсчета базового - простого коэффициента
	/// </summary>
	[DataContract]
	public abstract class CoeffBase : LogUnitResult
	{
		/// <summary>
		/// тип применения расчетных коэффициентов
		/// </summary>
		[DataMember]
        public int CoeffType {get; set;}

		/// <summary>
		/// Код коэффициента
		/// </summary>		
        [DataMember]
        public int CodeTariff {get; set;}

		/// <summary>
		/// Спецификация коэффициента
		/// </summary>		
        [DataMember]
        public string Name { get; set; } = string.Empty;

		/// <summary>
		/// Тип мат. действия, 1 - умножение; 2 - сложение		
		/// </summary>		
        [DataMember]
        public int MathOperation {get; set;}

		/// <summary>
		/// Формула коэффициента		
		/// </summary>		
        [DataMember]
		public string Formula  { get; set; } = string.Empty;

		/// <summary>
		/// Курс валюты
		/// </summary>
		[DataMember]
		public decimal CurrencyRate { get; set; }

		/// <summary>
		/// Единицы измерения
		/// Item1 - код машинной величины
		/// Item2 - код машинного измерения
		/// Item3 - обозначение
		/// </summary>
		[DataMember]
		public Tuple<int, int, string> Measure { get; set; } = new Tuple<int, int, string>(0, 0, string.Empty);

		/// <summary>
		/// Исключающий код тарифа
		/// </summary>		
		[DataMember]
		public string ExclusiveTariffCode { get; set; }= string.Empty;

	}
}
