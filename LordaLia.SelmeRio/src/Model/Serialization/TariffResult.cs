/*
 * Tariff log node with a total CostValue, a per-unit CostValue and a measure triple.
 * TariffUnitResult extends it, and LogUnitResult lists it as a known type.
 */
using System;
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	public class TariffResult : LogUnitResult
	{
		#region <Serializable objects>

		[DataMember]
		public CostValue Tariff { get; set; } = new CostValue();

		[DataMember]
		public Tuple<MeasureUnitEnum, MeasureUnitEnum, string> Measure { get; set; } = new Tuple<MeasureUnitEnum, MeasureUnitEnum, string>(MeasureUnitEnum.NONE, MeasureUnitEnum.NONE, string.Empty);

		[DataMember]
		public CostValue TariffUnit { get; set; } = new CostValue();

		#endregion

	}
}
