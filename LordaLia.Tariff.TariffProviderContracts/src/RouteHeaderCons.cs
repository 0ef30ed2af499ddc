using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс RouteHeaderCons описывает шапку маршрута перевозки
	/// </summary>
	[DataContract]
	public class RouteHeaderCons : RouteHeader
	{
        /// <summary>
        /// Станция отправления порожних вагонов под погрузку
        /// </summary>
        [DataMember]
        public Station StationFromWagonsSupply { get; set; }

        /// <summary>
        /// Станция отправления/назначения порожних вагонов
        /// 1. В случае, если грузовая точка отправления и назначения – одна, указывается станция отправления груза по последнему перевозочному документу по поездке
        /// 2. В случае, если грузовая точка отправления и назначения – различны, указывается станция назначения груза по последнему перевозочному документу по поездке.
        /// </summary>
        [DataMember]
        public Station StationToBack { get; set; }

        /// <summary>
        /// Получить для заданной причины шапку
        /// </summary>
        /// <param name="reason"></param>
        /// <returns></returns>
        public RouteHeader GetRouteHeader(ReasonCalculationEnum reason)
        {
            // Stays null when the reason is none of the three handled cases or a required station
            // is missing. Callers must check the result for null.
            RouteHeader header = null;
            switch (reason)
            {
                // Empty-wagon supply leg: it runs from the supply station to the loading station,
                // and both countries are set to CountrySource. Via stations are not carried over.
                case ReasonCalculationEnum.WagonsSupply when StationFromWagonsSupply != null && StationFrom != null:
                    header = new RouteHeader
                    {
                        StationFrom = StationFromWagonsSupply,
                        StationTo = this.StationFrom,
                        CountrySource = CountrySource,
                        CountryTarget = CountrySource,
                        TypeFormation = TypeFormation
                    };
                    break;
                // The direct leg keeps the original countries and adds the same Station objects
                // from ViaStations. A null ViaStations list adds no via stations.
                case ReasonCalculationEnum.DirectRoute when StationFrom != null && StationTo != null:
                    header = new RouteHeader
                    {
                        StationFrom = StationFrom,
                        StationTo = StationTo,
                        CountrySource = CountrySource,
                        CountryTarget = CountryTarget,
                        TypeFormation = TypeFormation
                    };
                    if (ViaStations != null)
                        header.ViaStations.AddRange(ViaStations);
                    break;
                // Return leg from the destination back to StationToBack: source and target
                // countries are swapped, and via stations are left out.
                case ReasonCalculationEnum.BackRoute when StationToBack != null && StationTo != null:
                    header = new RouteHeader
                    {
                        StationFrom = StationTo,
                        StationTo = StationToBack,
                        CountrySource = CountryTarget,
                        CountryTarget = CountrySource,
                        TypeFormation = TypeFormation
                    };
                    break;
            }
            return header;
        }
    }
}
