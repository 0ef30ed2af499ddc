using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывает результат подсчета - простого коэффициента
	/// </summary>
	[DataContract]
	public class CoeffUnit : CoeffBase
	{
		/// <summary>
		/// Значение результата при расчете фиксированном значении коэффициента 
		/// </summary>
		[DataMember]
		public CostValue Value { get; set; } = new CostValue();

		/// <summary>
		/// Значение результата при расчете фиксированном значении коэффициента на единицу
		/// </summary>
		[DataMember]
		public CostValue ValueUnit { get; set; } = new CostValue();

		/// <summary>
		/// Фиксированное значене коэффициента.
		/// </summary>
		[DataMember]
		public CostValue OriginalValue { get; set; } = new CostValue();

		/// <summary>
		/// Фиксированное значене коэффициента на единицу
		/// </summary>
		[DataMember]
		public CostValue OriginalValueUnit { get; set; } = new CostValue();
	}
}
