using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывает шабку маршрута перевозки
	/// </summary>
	[KnownType(typeof(RouteHeaderCons))]
	[DataContract]
	public class RouteHeader
	{
		/// <summary>
		/// Страна отправления
		/// </summary>
		[DataMember]
		public Country CountrySource { get; set; }
		
		/// <summary>
		/// Страна назначения
		/// </summary>
		[DataMember]
		public Country CountryTarget { get; set; }

		/// <summary>
		/// Станция отправления
		/// </summary>
		[DataMember]
		public Station StationFrom { get; set; }

		/// <summary>
		/// Станция назначения
		/// </summary>
		[DataMember]
		public Station StationTo { get; set; }

		/// <summary>
		/// Промежуточная станция
		/// </summary>
		[DataMember]
		public List<Station> ViaStations { get; set; } = new List<Station>();

		/// <summary>
		/// Тип формирования
		/// </summary>
		[DataMember]
		public FormationPlanEnum TypeFormation { get; set; }
	}
}
