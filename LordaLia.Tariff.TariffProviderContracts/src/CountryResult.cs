using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Результат расчета по тарифу
	/// </summary>
	[DataContract]
	public class CountryResult
	{
        /// <summary>
        /// Код страны
        /// </summary>
        [DataMember]
        public int CountryId { get; set; }

        /// <summary>
        /// Название страны
        /// </summary>
        [DataMember]
        public string CountryName { get; set; }
        
        /// <summary>
		/// Входящие компоненты расчета
		/// </summary>
		[DataMember]
		public List<CountryUnit> CountryUnits { get; set; } = new List<CountryUnit>(1);

		/// <summary>
		/// Результат подсчета
		/// </summary>
		[DataMember]
		public CostValue Tariff { get; set; } = new CostValue();

		/// <summary>
		/// Получить общее расчетное время по стране
		/// </summary>
		/// <returns></returns>
		public int GetTravelTime()
		{
			// Takes the longest unit time, not the sum: units of 3 and 5 give 5. An empty
			// CountryUnits list throws InvalidOperationException.
			return CountryUnits.Max(p => p.TravelTime);
		}
	}
}
