/*
 * Serializable money amount: currency id, cost country id, rounding setting, cost, VAT and cost
 * with VAT. A CurrencyId of 0 marks the value as empty.
 */
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	public class CostValue
	{
		#region <Serializable objects>

		[DataMember]
		public int CurrencyId { get; set; }

		[DataMember]
		public int CostCountryId { get; set; }

		[DataMember]
		public decimal Cost { get; set; }

		[DataMember]
		public decimal Vat { get; set; }

		[DataMember]
		public decimal CostVat { get; set; }

		#endregion

		[DataMember]
		public int Round { get; set; } = -1;

		public CostValue()
		{ }

		public CostValue(CostValue cost)
		{
			// Copying an empty value leaves every field at its default, including Round at -1.
			if (cost.IsEmpty())
				return;

			CurrencyId = cost.CurrencyId;
			CostCountryId = cost.CostCountryId;
			Round = cost.Round;

			Cost = cost.Cost;
			Vat = cost.Vat;
			CostVat = cost.CostVat;
		}

		public CostValue(int currencyId, int costCountryId, int round, decimal cost, decimal vat, decimal costVat)
		{
			// A non-positive currency id leaves the object empty. For example, new CostValue(0, 5,
			// 2, 10m, 2m, 12m) keeps CurrencyId 0, Cost 0 and Round -1.
			if (currencyId <= 0)
				return;

			CurrencyId = currencyId;
			CostCountryId = costCountryId;
			Round = round;

			Cost = cost;
			Vat = vat;
			CostVat = costVat;
		}

		public bool IsEmpty()
		{
			return CurrencyId == 0;
		}
	}
}
