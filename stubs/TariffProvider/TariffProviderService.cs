// Stand-in tariff provider (not the real service). Every answer is computed from the request: the route
// runs through the stations given (from, via, to), split where the railway administration changes; the
// freight of each part comes from its length, the wagons and the cargo weight of each wagon group. The
// stand-in has no railway map and no tariff tables: a leg's length is taken from its two station codes
// and the rates are the plain ones below.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using LordaLia.Tariff.TariffProviderContracts;

namespace LordaLia.Tariff.TariffProvider
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    class TariffProviderService : ITariffProvider
    {
        const int CurrencyId = 756;            // CHF, the currency of the international tariffs
        const decimal RatePerWagonKm = 0.35m;  // per wagon and tariff km
        const decimal RatePerTonKm = 0.012m;   // per tonne of cargo and tariff km (loaded legs only)
        const int KmPerDay = 330;              // delivery speed; one more day for dispatch
        const string ProviderInfo = "TariffProvider stand-in";

        int _calcCount;

        public RouteCalcResult CalculateRoute(DateTime onDate, RouteHeader routeHeader, string cultureName = "")
        {
            var route = BuildRoute(Check(routeHeader));
            Log($"CalculateRoute {route.RouteTrace.Count} stations, {route.RouteLength} km");
            return new RouteCalcResult { IsResaltOk = true, CalculationOnDate = onDate, ProviderInfo = ProviderInfo, Route = route };
        }

        public RouteConsCalcResult CalculateRouteCons(DateTime onDate, RouteHeaderCons routeHeader, string cultureName = "")
        {
            var route = BuildRouteCons((RouteHeaderCons)Check(routeHeader));
            Log($"CalculateRouteCons {route.RouteTo.RouteLength} km");
            return new RouteConsCalcResult { IsResaltOk = true, CalculationOnDate = onDate, ProviderInfo = ProviderInfo, Route = route };
        }

        public RouteConsListCalcResult CalculateRouteConsList(DateTime onDate, List<RouteHeaderCons> routeHeaders, string cultureName = "")
        {
            if (routeHeaders == null || routeHeaders.Count == 0) throw Fault("No route headers.");
            var result = new RouteConsListCalcResult { CalculationOnDate = onDate, ProviderInfo = ProviderInfo };
            // A header without its stations gets a failed entry of its own; the others are calculated.
            result.RouteConsCalcResults.AddRange(routeHeaders.Select(h => new RouteConsCalcResult
            {
                IsResaltOk = IsComplete(h), CalculationOnDate = onDate, ProviderInfo = ProviderInfo, Route = IsComplete(h) ? BuildRouteCons(h) : null
            }));
            result.IsResaltOk = result.RouteConsCalcResults.Any(p => p.IsResaltOk);
            Log($"CalculateRouteConsList {result.RouteConsCalcResults.Count(p => p.IsResaltOk)} of {routeHeaders.Count}");
            return result;
        }

        public ConsCalcResult CalculateCons(DateTime onDate, Consignment cons, CurrencyRate[] userRates, string cultureName = "")
        {
            if (cons == null) throw Fault("No consignment.");
            return Calculate(onDate, cons, BuildRouteCons((RouteHeaderCons)Check(cons.RouteHeader)), cultureName);
        }

        public ConsCalcResult CalculateConsWithRoute(DateTime onDate, Consignment cons, RouteCons route, CurrencyRate[] userRates, string cultureName = "")
        {
            if (cons == null) throw Fault("No consignment.");
            // The client's own route is priced as it stands; without a calculated main leg the route is built here.
            if (route?.RouteTo == null || !route.RouteTo.IsCalculated())
                route = BuildRouteCons((RouteHeaderCons)Check(cons.RouteHeader));
            return Calculate(onDate, cons, route, cultureName);
        }

        public List<CodeTariff> GetCodeTariff(string cultureName = "")
        {
            throw new FaultException<NotImplementedException>(new NotImplementedException("The stand-in has no tariff codes."), "The stand-in has no tariff codes.");
        }

        public int GetClientCalculationCount(string clientID)
        {
            if (string.IsNullOrWhiteSpace(clientID)) throw Fault("No client id.");
            Log($"GetClientCalculationCount {clientID}: {_calcCount}");
            return _calcCount;
        }

        ConsCalcResult Calculate(DateTime onDate, Consignment cons, RouteCons route, string cultureName)
        {
            var groups = (cons.WagonsSet ?? new List<List<Wagon>>()).Where(g => g != null && g.Count > 0).ToList();
            if (groups.Count == 0) throw Fault("The consignment has no wagons.");

            var result = new ConsCalcResult
            {
                IsResaltOk = true, CalculationOnDate = onDate, CultureName = cultureName, ProviderInfo = ProviderInfo,
                SourceConsId = cons.ConsId, Route = route, GroupCount = groups.Count, CargoWeight = cons.GetCargoTotalWeight(),
                TravelTime = Days(route.RouteTo), TravelTimeBack = Days(route.RouteBack),
                CalcCount = Interlocked.Increment(ref _calcCount)
            };
            // Empty wagons run the supply and back legs, so only the loaded leg pays for the cargo.
            Price(result, route.RouteSupply, ReasonCalculationEnum.WagonsSupply, groups, null);
            Price(result, route.RouteTo, ReasonCalculationEnum.DirectRoute, groups, cons);
            Price(result, route.RouteBack, ReasonCalculationEnum.BackRoute, groups, null);
            result.Tariff = Cost(result.CountryResults.Sum(p => p.Tariff.Cost));
            Log($"Calculate {cons.ConsId}: {groups.Sum(g => g.Count)} wagons, {result.CargoWeight} t, {route.RouteTo?.RouteTariffLength} km -> {result.Tariff.Cost} CHF");
            return result;
        }

        static void Price(ConsCalcResult result, Route route, ReasonCalculationEnum reason, List<List<Wagon>> groups, Consignment loaded)
        {
            if (route == null || !route.IsCalculated()) return;

            var segments = route.RwAdminsSegments != null && route.RwAdminsSegments.Count > 0 ? route.RwAdminsSegments : Segments(route.RouteTrace);
            foreach (var seg in segments)
            {
                // The part on the first station's railway is the source country's, the rest the target country's.
                var country = seg.FirstStation.RwAdminId == route.Header?.StationFrom?.RwAdminId ? route.Header.CountrySource : route.Header?.CountryTarget;
                int countryId = country?.Code ?? 0;
                var countryResult = result.CountryResults.FirstOrDefault(p => p.CountryId == countryId);
                if (countryResult == null)
                    result.CountryResults.Add(countryResult = new CountryResult { CountryId = countryId, CountryName = "Country " + countryId });

                for (int g = 0; g < groups.Count; g++)
                {
                    decimal weight = loaded == null ? 0 : (decimal)loaded.GetCargoTotalWeight(groups[g]);
                    decimal cost = Math.Round(seg.TariffLength * (groups[g].Count * RatePerWagonKm + weight * RatePerTonKm), 2);
                    countryResult.CountryUnits.Add(new CountryUnit
                    {
                        GroupIndex = g, ReasonCalculation = reason, CountryId = countryId, CountryName = countryResult.CountryName,
                        RouteLength = seg.TariffLength, PostsType = seg.PostsType, TransportationKind = seg.TransportationKind,
                        StationFromId = seg.FirstStation.Id, StationToId = seg.LastStation.Id, TravelTime = Days(seg.RealLength),
                        Comment = $"{groups[g].Count} wagons, {weight} t, {seg.TariffLength} km", Tariff = Cost(cost)
                    });
                    countryResult.Tariff = Cost(countryResult.Tariff.Cost + cost);
                }
            }
        }

        static RouteCons BuildRouteCons(RouteHeaderCons header)
        {
            header.ViaStations = header.ViaStations ?? new List<Station>();
            return new RouteCons(header)
            {
                RouteSupply = BuildRoute(header.GetRouteHeader(ReasonCalculationEnum.WagonsSupply)),
                RouteTo = BuildRoute(header.GetRouteHeader(ReasonCalculationEnum.DirectRoute)),
                RouteBack = BuildRoute(header.GetRouteHeader(ReasonCalculationEnum.BackRoute)),
            };
        }

        static Route BuildRoute(RouteHeader header)
        {
            if (header == null) return null;

            var stations = new List<Station> { header.StationFrom };
            stations.AddRange((header.ViaStations ?? new List<Station>()).Where(p => p != null));
            stations.Add(header.StationTo);

            var route = new Route(header) { RouteTrace = new List<RouteTrace>() };
            int distance = 0;
            for (int i = 0; i < stations.Count; i++)
            {
                if (i > 0) distance += LegLength(stations[i - 1], stations[i]);
                route.RouteTrace.Add(new RouteTrace { Station = stations[i], Distance = distance });
            }
            route.RouteLength = route.RouteTariffLength = distance;
            route.RwAdminsSegments = Segments(route.RouteTrace);
            return route;
        }

        /// <summary>
        /// One segment per run of stations on the same railway administration; the leg that crosses a
        /// border belongs to the railway it leaves. Several segments make an export, transits and an import.
        /// </summary>
        static List<RouteSegment> Segments(List<RouteTrace> trace)
        {
            var segments = new List<RouteSegment>();
            for (int i = 1; i < trace.Count; i++)
            {
                var last = segments.LastOrDefault();
                if (last == null || last.FirstStation.RwAdminId != trace[i - 1].Station.RwAdminId)
                    segments.Add(last = new RouteSegment { FirstStation = trace[i - 1].Station, PostsType = PostsTypeEnum.PostInternal, TransportationKind = TransportationKindEnum.Normal });
                last.LastStation = trace[i].Station;
                last.RealLength = last.TariffLength += trace[i].Distance - trace[i - 1].Distance;
            }
            if (segments.Count > 1)
                for (int i = 0; i < segments.Count; i++)
                    segments[i].TransportationKind = i == 0 ? TransportationKindEnum.Exports : i == segments.Count - 1 ? TransportationKindEnum.Imports : TransportationKindEnum.Transit;
            return segments;
        }

        // No railway map here: the length of a leg is taken from its two station codes.
        static int LegLength(Station a, Station b) => a.Id == b.Id ? 0 : 20 + Math.Abs(a.Id - b.Id) % 980;

        static int Days(int km) => 1 + (km + KmPerDay - 1) / KmPerDay;

        static int Days(Route route) => route == null || !route.IsCalculated() ? 0 : Days(route.RouteTariffLength);

        static CostValue Cost(decimal cost) => new CostValue(CurrencyId, 2, cost, 0, cost);

        static bool IsComplete(RouteHeader header) => header?.StationFrom != null && header.StationTo != null && header.CountrySource != null && header.CountryTarget != null;

        static RouteHeader Check(RouteHeader header)
        {
            if (!IsComplete(header)) throw Fault("The route needs its countries and a station from and to.");
            return header;
        }

        static FaultException<ArgumentException> Fault(string message) => new FaultException<ArgumentException>(new ArgumentException(message), message);

        static void Log(string text) => Console.WriteLine($"{DateTime.Now:HH:mm:ss} {text}");
    }
}
