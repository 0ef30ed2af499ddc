using System;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывает результат подсчета коэффициента
	/// </summary>
	[DataContract]
	public class CoeffValueUnit : CoeffBase
	{
		/// <summary>
		/// Суммарный коэффициент
		/// </summary>
		[DataMember]
		public decimal CoeffValue { get; set; }

		/// <summary>
		/// Общая сумма до применения коэффициента
		/// </summary>
		[DataMember]
		public Tuple<int, decimal> SumBefore { get; set; } = new Tuple<int, decimal>(0, decimal.Zero);

		/// <summary>
		/// Общая сумма после применения коэффициента.
		/// </summary>
		[DataMember]
		public Tuple<int, decimal> SumAfter { get; set; } = new Tuple<int, decimal>(0, decimal.Zero);

		/// <summary>
		/// Последовательный коэффициент. Чтобы видеть место его применения.
		/// </summary>
		[DataMember]
		public int Round { get; set; } = -1;
	}
}
