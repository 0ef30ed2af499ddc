/*
 * Holds a consignment route as up to three legs (supply, outbound and return) plus a header, a
 * custom-route flag and comments, all serialized through DataMember properties. IsCalculated
 * requires a calculated outbound leg and accepts missing supply or return legs. GetLength,
 * GetTariffLength and GetEntireRoute each check it first and return 0 or null for an uncalculated
 * route. GetEntireRoute merges the present legs, in order, into a single RouteLight.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    /// <summary>
    /// Клас предназначен только для сериализации/десериализации
    /// </summary>
    /// <remarks>
    /// Сам маршрут для накладной
    /// </remarks>
    [DataContract]
    public class RouteConsLight
    {
        #region члены данных

        /// <summary>
        /// Leg fields; RouteTo is the only one a calculated route must have.
        /// </summary>
        private RouteHeaderConsLight _header;
        private RouteLight _routeSupply;
        private RouteLight _routeTo;
        private RouteLight _routeBack;
        private bool _isCustomRoute;
        private string _comments;

        #endregion

        #region конструкторы

        public RouteConsLight()
        {
        }

        /// <summary>
        /// сконструировать объект с заданным заголовком
        /// </summary>
        public RouteConsLight(RouteHeaderConsLight header)
        {
            // Only the header is set; all legs stay null, so IsCalculated is false until RouteTo
            // is assigned.
            _header = new RouteHeaderConsLight(header);
        }

        /// <summary>
        /// The given route becomes the outbound leg, and its header is the source for this object's
        /// header.
        /// </summary>
        public RouteConsLight(RouteLight route)
        {
            _header = new RouteHeaderConsLight(route.Header);
            _routeTo = route;
        }

        #endregion

        #region общедоступные свойства

        [DataMember]
        public RouteHeaderConsLight Header
        {
            get
            {
                return _header;
            }
            set
            {
                _header = value;
            }
        }

        [DataMember]
        public bool IsCustomRoute
        {
            get
            {
                return _isCustomRoute;
            }
            set
            {
                _isCustomRoute = value;
            }
        }

        [DataMember]
        public string Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                _comments = value;
            }
        }

        [DataMember]
        public RouteLight RouteSupply
        {
            get
            {
                return _routeSupply;
            }
            set
            {
                _routeSupply = value;
            }
        }

        [DataMember]
        public RouteLight RouteTo
        {
            get
            {
                return _routeTo;
            }
            set
            {
                _routeTo = value;
            }
        }

        [DataMember]
        public RouteLight RouteBack
        {
            get
            {
                return _routeBack;
            }
            set
            {
                _routeBack = value;
            }
        }

        #endregion

        #region общедоступные методы

        /// <summary>
        /// узнать посчитан ли маршрут
        /// </summary>
        /// <returns>true - если маршрут полностью посчитан, false в противном случае</returns>
        public bool IsCalculated()
        {
            // Supply and return legs count as done when absent, but the outbound leg must exist
            // and be calculated. For example, no supply leg, a calculated RouteTo and an
            // uncalculated RouteBack give false.
            if (
                (_routeSupply == null || _routeSupply.IsCalculated()) &
                (_routeTo != null && _routeTo.IsCalculated()) &
                (_routeBack == null || _routeBack.IsCalculated()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Получить реальную длину всего маршрута, если он посчитан
        /// </summary>
        /// <returns>длина маршрута или 0</returns>
        public int GetLength()
        {
            if (!IsCalculated())
            {
                return 0;
            }
            // Sums the present legs, e.g. supply 120, outbound 800 and return 780 give 1700.
            int result = 0;
            result += (_routeSupply == null ? 0 : _routeSupply.RouteLength);
            result += (_routeTo == null ? 0 : _routeTo.RouteLength);
            result += (_routeBack == null ? 0 : _routeBack.RouteLength);
            return result;
        }

        /// <summary>
        /// Получить тарифную длину всего маршрута, если он посчитан
        /// </summary>
        /// <returns>тарифная длина маршрута или 0</returns>
        public int GetTariffLength()
        {
            if (!IsCalculated())
            {
                return 0;
            }
            // Same sum as GetLength, taken over RouteTariffLength.
            int result = 0;
            result += (_routeSupply == null ? 0 : _routeSupply.RouteTariffLength);
            result += (_routeTo == null ? 0 : _routeTo.RouteTariffLength);
            result += (_routeBack == null ? 0 : _routeBack.RouteTariffLength);
            return result;
        }

        /// <summary>
        /// свести маршруты в 1 путем объединения след
        /// </summary>
        public RouteLight GetEntireRoute()
        {
            if (!IsCalculated())
            {
                return null;
            }
            RouteLight result = null;
            // The supply leg, when present, seeds the result with its header, lengths, trace and
            // RwAdminsSegments.
            if (_routeSupply != null)
            {
                result = new RouteLight(_routeSupply.Header)
                {
                    RouteLength = _routeSupply.RouteLength,
                    RouteTariffLength = _routeSupply.RouteTariffLength
                };
                result.RouteTrace.AddRange(_routeSupply.RouteTrace);
                result.RwAdminsSegments.AddRange(_routeSupply.RwAdminsSegments);
            }
            if (_routeTo != null)
            {
                if (result == null)
                {
                    result = new RouteLight(_routeTo.Header);
                    result.RouteTrace.AddRange(_routeTo.RouteTrace);
                }
                else
                {
                    // Appending the outbound leg moves the header's target side to it:
                    // CountryTarget, IsTaMemberTarget, StationTo and TypeFormation. Its via
                    // stations are added after those already present, and the traces are merged by
                    // RouteTraceLight.Combine.
                    result.Header.CountryTarget = _routeTo.Header.CountryTarget;
                    result.Header.IsTaMemberTarget = _routeTo.Header.IsTaMemberTarget;
                    result.Header.StationTo = _routeTo.Header.StationTo;
                    result.Header.TypeFormation = _routeTo.Header.TypeFormation;
                    result.Header.ViaStations.AddRange(_routeTo.Header.ViaStations);
                    RouteTraceLight.Combine(result.RouteTrace, _routeTo.RouteTrace);
                }
                // Lengths and segments are accumulated for every leg, whichever branch created the
                // result.
                result.RouteLength += _routeTo.RouteLength;
                result.RouteTariffLength += _routeTo.RouteTariffLength;
                result.RwAdminsSegments.AddRange(_routeTo.RwAdminsSegments);
            }
            if (_routeBack != null)
            {
                if (result == null)
                {
                    result = new RouteLight(_routeBack.Header);
                    result.RouteTrace.AddRange(_routeBack.RouteTrace);
                }
                else
                {
                    // The return leg moves CountryTarget, IsTaMemberTarget and StationTo, but
                    // keeps TypeFormation and the via stations from the earlier legs.
                    result.Header.CountryTarget = _routeBack.Header.CountryTarget;
                    result.Header.IsTaMemberTarget = _routeBack.Header.IsTaMemberTarget;
                    result.Header.StationTo = _routeBack.Header.StationTo;
                    RouteTraceLight.Combine(result.RouteTrace, _routeBack.RouteTrace);
                }
                result.RouteLength += _routeBack.RouteLength;
                result.RouteTariffLength += _routeBack.RouteTariffLength;
                result.RwAdminsSegments.AddRange(_routeBack.RwAdminsSegments);
            }
            return result;
        }

        /// <summary>
        /// Получить строковое представление для консигнации
        /// </summary>
        public override string ToString()
        {
            // Empty when no header is set, otherwise the header's own text.
            if (_header == null)
            {
                return string.Empty;
            }
            return _header.ToString();
        }

        #endregion
    }
}
