/*
 * Serializable result of calculating one consignment: route, dates, culture, totals and
 * per-country results, each holding country units with their log trees. Route length is summed
 * over the countries. Applied tariff codes are gathered by having each country walk its matching
 * units. The currency converter for the calculation date is fetched from the application on first
 * use and then kept.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	public class ConsCalcResult
	{
		#region <Serializable >

		[DataMember]
		public string SourceConsId { get; set; } = string.Empty;
		/// <summary>
		/// Left out of the data contract, so Id is not written and reads back as 0.
		/// </summary>
		[IgnoreDataMember]
		public long Id { get; set; }
		[DataMember]
		public bool IsResultOk { get; set; }
		[DataMember]
		public System.DateTime CalculationOnDate { get; set; }
		[DataMember]
		public System.DateTime DateCreated { get; set; }
		[DataMember]
		public string CultureName { get; set; }
		[DataMember]
		public RouteConsLight Route { get; set; }
		[DataMember]
		public List<CountryResult> CountryResults { get { return _countryResults; } set { _countryResults = value; } }

		/// <summary>
		/// Read-only property. The private backing field below carries the DataMember, so the
		/// notification is serialized through that field.
		/// </summary>
		public CalcNotification CalcNotification { get { return _calcNotification; } }

		[DataMember]
		public ReasonCalculationEnum ReasonCalculation { get; set; } = ReasonCalculationEnum.DirectRoute;

		[DataMember]
		public int GroupCount { get { return _groupCount; } set { _groupCount = value; } }

		[DataMember]
		public CostValue Tariff { get { return _tariff; } set { _tariff = value; } }

		[DataMember]
		public int TravelTime { get; set; }

		[DataMember]
		public int TravelTimeBack { get; set; }

		[DataMember]
		public float CargoWeight { get; set; }

		#endregion

		private List<CountryResult> _countryResults = new List<CountryResult>();
		[DataMember]
		private CalcNotification _calcNotification = new CalcNotification();
		private ICostConverter _currencyConverter;
		private int _groupCount = 1;
		private CostValue _tariff = new CostValue();

		public ConsCalcResult()
		{ }

		[IgnoreDataMember]
		public ICostConverter CurrencyConverter
		{
			get
			{
				// Cached after the first call, so changing CalculationOnDate later does not fetch
				// a new converter.
				if (_currencyConverter == null)
					_currencyConverter = App.DsApp.GetCurrencyConverter(this.CalculationOnDate);

				return _currencyConverter;
			}
		}

		public int GetRouteLength()
		{
			return _countryResults.Sum(p => p.GetRouteLength());
		}

		public List<KeyValuePair<int, string>> GetApplyedCodeTariffs(ReasonCalculationEnum reason)
		{
			List<KeyValuePair<int, string>> coeffs = new List<KeyValuePair<int, string>>(20);

			// A failed result yields an empty list. Otherwise codes are deduplicated across all
			// countries, and the first name found for a code is kept.
			if (IsResultOk)
			{
				foreach (var cntr in CountryResults)
					cntr.ApplyedCodeTariffsFill(reason, coeffs);
			}

			return coeffs;
		}
	}
}
