/*
 * Coefficient node that carries money amounts: current and original values, each as a total and a
 * per-unit CostValue, all starting as empty CostValue objects whose CurrencyId is 0.
 */
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	public class CoeffUnit : CoeffBase
	{
		#region <Serializable objects>

		[DataMember]
		public CostValue Value { get; set; } = new CostValue();

		[DataMember]
		public CostValue ValueUnit { get; set; } = new CostValue();

		[DataMember]
		public CostValue OriginalValue { get; set; } = new CostValue();

		[DataMember]
		public CostValue OriginalValueUnit { get; set; } = new CostValue();

		#endregion
	}
}
