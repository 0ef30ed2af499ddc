/*
 * Abstract data-contract base for coefficient nodes in the calculation log tree. It adds a tariff
 * code, name, math operation, formula text, exclusive tariff code, currency rate and a measure
 * triple to the LogUnitResult fields.
 */
using System;
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	public abstract class CoeffBase : LogUnitResult
	{
		#region <Serializable objects>

		[DataMember]
		public CoeffTypeEnum CoeffType { get; set; }

		/// <summary>
		/// CountryUnit collects nonzero values of this code into the applied-tariff list, paired
		/// with the node's DocumentLink.
		/// </summary>
		[DataMember]
		public int CodeTariff { get; set; }

		[DataMember]
		public string Name { get; set; } = string.Empty;

		[DataMember]
		public MathOperationEnum MathOperation { get; set; }

		[DataMember]
		public string Formula { get; set; } = string.Empty;

		[DataMember]
		public string ExclusiveTariffCode { get; set; } = string.Empty;

		[DataMember]
		public decimal CurrencyRate { get; set; }

		[DataMember]
		public Tuple<MeasureUnitEnum, MeasureUnitEnum, string> Measure { get; set; } = new Tuple<MeasureUnitEnum, MeasureUnitEnum, string>(MeasureUnitEnum.NONE, MeasureUnitEnum.NONE, string.Empty);

		#endregion

	}
}
