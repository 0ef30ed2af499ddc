/*
 * Builds the station list shown for a consignment route: the header's stations before a
 * calculation, or the stations along the calculated route after one. Before calculation it lists
 * the supply station, origin, each via station, destination and return station. After calculation
 * it adds the IsStnExp stations of the supply and back traces. It walks the forward trace, placing
 * via stations where they occur and border crossings between them. Each element takes a number
 * from a static counter shared by all instances.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.RouteModel;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.Properties;

namespace LordaLia.SelmeRio.View
{
    internal class RouteViaViewElementWiz
    {
        #region Images

        private static readonly Image imgNull = AppView.ImageNull;
        private static readonly Image imgStartTo = Resources.ArrowRightStart;
        private static readonly Image imgTo = Resources.ArrowRight;
        private static readonly Image imgEndTo = Resources.ArrowRightEnd;
        private static readonly Image imgToRed = Resources.ArrowRightRed;
        private static readonly Image imgBack = Resources.ArrowLeft;
        private static readonly Image imgBackEnd = Resources.ArrowLeftEnd;

        #endregion

        /// <summary>
        /// Shared id counter. GetNextId hands out the current value and then increments it, so the
        /// first element gets 0.
        /// </summary>
        static int id = 0;

        public static int GetNextId()
        {
            return id++;
        }

        internal static List<RouteViaViewElementWiz> GetRouteViaViewElement(RouteHeaderCons headerCons, RouteConsLight route)
        {
            List<RouteViaViewElementWiz> list = new List<RouteViaViewElementWiz>(20);

            // Without a header there is nothing to show, even for a calculated route.
            if (headerCons == null)
                return list;

            // An uncalculated route shows the header's stations as entered, and only the origin
            // and via stations are selectable.
            if (route == null || !route.IsCalculated())
            {
                //Подвод вагонов
                if (headerCons.StationFromWagonsSupply != null)
                    list.Add(new RouteViaViewElementWiz(headerCons.StationFromWagonsSupply, false) { Reason = imgTo });

                //Откуда
                if (headerCons.StationFrom != null)
                    list.Add(new RouteViaViewElementWiz(headerCons.StationFrom, false) { Reason = imgStartTo, IsSelectable = true });

                //Через
                foreach (var sta in headerCons.ViaStations)
                {
                    list.Add(new RouteViaViewElementWiz(sta, true) { IsSelectable = true });
                }

                //Куда
                if (headerCons.StationTo != null)
                    list.Add(new RouteViaViewElementWiz(headerCons.StationTo, false) { Reason = imgEndTo });

                if (headerCons.StationToBack != null)
                    list.Add(new RouteViaViewElementWiz(headerCons.StationToBack, false) { Reason = imgBackEnd });

                return list;
            }

            //Подвод вагонов
            if (headerCons.StationFromWagonsSupply != null)
                list.Add(new RouteViaViewElementWiz(headerCons.StationFromWagonsSupply, false) { Reason = imgTo });

            //Вагоны - подвод
            if (route.RouteSupply != null)
            {
                foreach (var seg in route.RouteSupply.RouteTrace.Where(p => p.Station.IsStnExp))
                {
                    list.Add(new RouteViaViewElementWiz(seg.Station, false) { Reason = imgTo });
                }
            }

            //Откуда
            if (headerCons.StationFrom != null)
                list.Add(new RouteViaViewElementWiz(headerCons.StationFrom, false) { Reason = imgStartTo, IsSelectable = true });

            //Вагоны
            int countViaStations = headerCons.ViaStations.Count;
            int indexVia = 0;
            // Only the next expected via id is compared against the trace, so via stations must
            // appear in the trace in their listed order. One that is never matched keeps all later
            // ones from being shown.
            string nextVia = indexVia < countViaStations ? headerCons.ViaStations[indexVia].StnId : string.Empty;

            // Border crossings of the forward route decide which IsStnExp stations of the trace
            // get a row.
            IReadOnlyList<StationExtLight> borderStations = RouteLight.GetBorderCrossings(route.RouteTo);
            foreach (var seg in route.RouteTo.RouteTrace)
            {
                string esr = seg.Station.Id;
                // A matched via station is shown from the header entry rather than the trace
                // entry, marked selectable, and the counter moves to the next via id.
                if (indexVia < countViaStations && esr == nextVia)
                {
                    list.Add(new RouteViaViewElementWiz(headerCons.ViaStations[indexVia], true) { IsSelectable = true });
                    indexVia++;
                    if (indexVia < countViaStations)
                    {
                        nextVia = headerCons.ViaStations[indexVia].StnId;
                    }
                    continue;
                }

                // Other trace stations get a row only when flagged IsStnExp and found among the
                // border crossings; the rest are skipped.
                if (seg.Station.IsStnExp)
                {
                    if (borderStations.FirstOrDefault(p => p.Id == esr) != null)
                    {
                        list.Add(new RouteViaViewElementWiz(seg.Station, false));
                    }
                    continue;
                }
            }

            //Куда
            if (headerCons.StationTo != null)
                list.Add(new RouteViaViewElementWiz(headerCons.StationTo, false) { Reason = imgEndTo });

            //Станция для доставки отдельным назначением, Вагоны - назад
            if (route.RouteBack != null)
            {
                // Back-trace IsStnExp stations are placed after the destination and before the
                // return station.
                foreach (var seg in route.RouteBack.RouteTrace.Where(p => p.Station.IsStnExp))
                {
                    list.Add(new RouteViaViewElementWiz(seg.Station, true));
                }
            }

            //Станция назад
            if (headerCons.StationToBack != null)
                list.Add(new RouteViaViewElementWiz(headerCons.StationToBack, false) { Reason = imgBack });

            return list;
        }

        /// <summary>
        /// Every element gets the next id and starts unselectable. The static builders set
        /// IsSelectable and Reason afterwards through initializers, overriding the constructor's
        /// arrow.
        /// </summary>
        public RouteViaViewElementWiz()
        {
            this.Id = GetNextId();
            this.IsSelectable = false;
        }

        /// <summary>
        /// Станция для формирования заказа
        /// </summary>
        /// <param name="station"></param>
        /// <param name="stnVia"></param>
        public RouteViaViewElementWiz(Station station, bool stnVia) : this()
        {
            // A header station: via stations get the red arrow and others the plain one, and the
            // station is kept as Source.
            this.Reason = stnVia ? imgToRed : imgTo;
            this.Flag = station.Country.CountryFlag;
            this.Name = station.StnId + " " + station.Name;
            this.IsStnVia = stnVia;
            this.IsStnResult = false;
            this.Source = station;
        }

        /// <summary>
        /// Станция из Результата (для отображения результата)
        /// </summary>
        /// <param name="station"></param>
        /// <param name="toBack"></param>
        public RouteViaViewElementWiz(StationLight station, bool toBack) : this()
        {
            this.Reason = toBack ? imgBack : imgTo;
            // A result station: the flag is looked up by station id and falls back to the empty
            // image when the station is not found. Source stays null, and IsStnResult marks the
            // element as coming from the calculation.
            Station stn = App.DsApp.GetStation(station.Id);
            this.Flag = stn == null ? imgNull : stn.Country.CountryFlag;
            this.Name = station.ToString();
            this.IsStnVia = false;
            this.IsStnResult = true;
            this.Source = null;
        }

        public int Id { get; private set; }
        public Image Reason { get; private set; }
        public Image Flag { get; private set; }
        public string Name { get; private set; }
        public bool IsSelectable { get; private set; }
        public bool IsStnVia { get; private set; }
        public bool IsStnResult { get; private set; }
        internal Station Source { get; private set; }
    }
}
