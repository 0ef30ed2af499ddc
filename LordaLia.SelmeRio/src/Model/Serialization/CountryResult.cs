/*
 * Per-country part of a calculation result, holding country units and a tariff. Travel time and
 * route length are summed over the units, and tariff-code collection is filtered by calculation
 * reason.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	public class CountryResult
	{
		#region <Serializable >

		[DataMember]
		public int CountryId { get; set; }
		[DataMember]
		public string CountryName { get; set; }

		[DataMember]
		public List<CountryUnit> CountryUnits { get { return _countryUnits; } set { _countryUnits = value; } }

		[DataMember]
		public CostValue Tariff { get { return _tariff; } set { _tariff = value; } }

		#endregion
		private List<CountryUnit> _countryUnits = new List<CountryUnit>();
		private CostValue _tariff;
		private int _travelTime;
		private int _routeLength;

		public CountryResult()
		{ }

		public int GetTravelTime()
		{
			// The sum is cached only once it is nonzero. A zero total is recomputed on every call,
			// and once a value is cached, later changes to the units are not reflected.
			if (_travelTime == 0)
				_travelTime = _countryUnits.Sum(p => p.TravelTime);

			return _travelTime;
		}

		public int GetRouteLength()
		{
			if (_routeLength == 0)
				_routeLength = _countryUnits.Sum(p => p.RouteLength);

			return _routeLength;
		}

		public void ApplyedCodeTariffsFill(ReasonCalculationEnum reason, List<KeyValuePair<int, string>> coeffs)
		{
			foreach (var unit in _countryUnits)
			{
				// HasFlag is true when every bit of the unit's reason is set in reason, so a unit
				// whose reason value is 0 always passes.
				if (reason.HasFlag(unit.ReasonCalculation))
					unit.ApplyedCodeTariffsFill(coeffs);
			}
		}
	}
}
