/*
 * Coefficient node holding a plain decimal coefficient plus before and after sum pairs, both
 * starting at (0, 0).
 */
using System;
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	public class CoeffValueUnit : CoeffBase
	{
		#region <Serializable objects>

		[DataMember]
		public decimal CoeffValue { get; set; }

		[DataMember]
		public Tuple<int, decimal> SumBefore { get; set; } = new Tuple<int, decimal>(0, 0);

		[DataMember]
		public Tuple<int, decimal> SumAfter { get; set; } = new Tuple<int, decimal>(0, 0);

		#endregion

		/// <summary>
		/// Defaults to -1, the same default that CostValue.Round uses.
		/// </summary>
		[DataMember]
		public int Round { get; set; } = -1;
	}
}
