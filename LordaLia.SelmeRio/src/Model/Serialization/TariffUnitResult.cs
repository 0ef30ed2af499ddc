/*
 * Detailed tariff log node. It adds schema identifiers and name, special rate, calculation basis,
 * wagon group, wagon and container counts, calculated and cargo weights, and a basic tariff pair
 * to the TariffResult costs.
 */
using System;
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	public class TariffUnitResult : TariffResult
	{
		#region <Serializable objects>

		[DataMember]
		public string Schema { get; set; } = string.Empty;

		[DataMember]
		public string SubSchema { get; set; } = string.Empty;

		[DataMember]
		public string SchemaName { get; set; } = string.Empty;

		[DataMember]
		public SpecialRateEnum SpecialRate { get; set; }

		[DataMember]
		public NormDocEnum Base4Calculate { get; set; } = NormDocEnum.BASE_NOT_FOUND;

		/// <summary>
		/// The group id starts at 1 rather than 0 when the object is built in code.
		/// </summary>
		[DataMember]
		public int WagonGroupID { get; set; } = 1;

		[DataMember]
		public int WagonCount { get; set; }

		[DataMember]
		public int ContainerCount { get; set; }

		[DataMember]
		public double WagonWeightCalc { get; set; }

		[DataMember]
		public double WagonCargoWeight { get; set; }

		[DataMember]
		public Tuple<int, decimal> BasicTariff { get; set; } = new Tuple<int, decimal>(0, 0);

		#endregion
	}
}
