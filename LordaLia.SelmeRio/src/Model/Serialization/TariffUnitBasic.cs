/*
 * Log node for a basic tariff entry: name, measure triple, a TariffBasic pair starting at (0, 0)
 * and formula text. It derives directly from LogUnitResult, not from TariffResult.
 */
using System;
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	public class TariffUnitBasic : LogUnitResult
	{
		#region <Serializable objects>

		[DataMember]
		public string Name { get; set; } = string.Empty;

		[DataMember]
		public Tuple<MeasureUnitEnum, MeasureUnitEnum, string> Measure { get; set; } = new Tuple<MeasureUnitEnum, MeasureUnitEnum, string>(MeasureUnitEnum.NONE, MeasureUnitEnum.NONE, string.Empty);

		[DataMember]
		public Tuple<int, decimal> TariffBasic { get; set; } = new Tuple<int, decimal>(0, 0);

		[DataMember]
		public string Formula { get; set; } = string.Empty;

		#endregion
	}
}
