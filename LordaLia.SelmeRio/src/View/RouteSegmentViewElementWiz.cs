/*
 * Turns a calculated consignment route into grid rows, one per railway-administration segment, and
 * writes user edits of those rows back into the route. Rows are built in supply, forward, back
 * order, the same order RouteConsSegments walks. RouteSegmentsCorrectAfterEdit pairs segments with
 * rows purely by that position. ReasonId marks the route part (1 supply, 0 forward, 2 back) and
 * decides which part's total tariff length absorbs a length edit. Forward rows use start, middle
 * and end arrows, switched by ImgToCorrection to red variants when the segment's administration
 * holds via stations.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.Properties;

namespace LordaLia.SelmeRio.View
{
    public class RouteSegmentViewElementWiz
    {
        public int ReasonId { get; private set; }
        public Image Reason { get; private set; }
        public string AdminShortName { get; private set; }
        public string Name { get; private set; }
        public bool IsStnViaInclude { get; private set; }
        public string StnViaToolTip { get; private set; }
        public Image Flag { get; private set; }
        public string Country { get; private set; }
        /// <summary>
        /// Length, PostsType and TransportationKind have public setters because they are the values
        /// the user edits and RouteSegmentsCorrectAfterEdit copies back.
        /// </summary>
        public int Length { get; set; }
        public PostsTypeEnum PostsType { get; set; }
        public TransportationKindEnum TransportationKind { get; set; }

        #region Images

        /// <summary>
        /// The arrows are loaded once into static fields so that ImgToCorrection can recognise them
        /// by instance.
        /// </summary>
        private static readonly Image imgNull = AppView.ImageNull;
        private static readonly Image imgStartTo = Resources.ArrowRightStart;
        private static readonly Image imgTo = Resources.ArrowRight;
        private static readonly Image imgEndTo = Resources.ArrowRightEnd;
        private static readonly Image imgStartToRed = Resources.ArrowRightStartRed;
        private static readonly Image imgToRed = Resources.ArrowRightRed;
        private static readonly Image imgEndToRed = Resources.ArrowRightEndRed;
        private static readonly Image imgBack = Resources.ArrowLeft;

        #endregion

        public static List<RouteSegmentViewElementWiz> GetRouteSegmentViewElements(RouteConsLight route)
        {
            List<RouteSegmentViewElementWiz> list = new List<RouteSegmentViewElementWiz>(20);
            // A missing or uncalculated route yields an empty list.
            if (route == null || !route.IsCalculated())
                return list;

            DataModel.Country country = null;

            //Supply - Подвод
            if (route.RouteSupply != null)
            {
                foreach (RouteSegmentLight seg in route.RouteSupply.RwAdminsSegments)
                {
                    // When the country is not found, the row falls back to the station's short
                    // country name and the empty image. Post type and transportation kind are cast
                    // from the integer values of the segment's pairs.
                    country = App.DsApp.GetCountry(seg.FirstStation.CountryId);
                    list.Add(new RouteSegmentViewElementWiz
                    {
                        ReasonId = 1,
                        Reason = imgTo,
                        AdminShortName = App.DsApp.GetRwAdminAbb(seg.FirstStation.RwAdminId),
                        Name = seg.FirstStation.Id + " " + seg.FirstStation.Name + " - " + seg.LastStation.Id + " " + seg.LastStation.Name,
                        Length = seg.TariffLength,
                        Country = country != null ? country.NameShort : seg.FirstStation.CountryNameShort,
                        Flag = country != null ? country.CountryFlag : imgNull,
                        PostsType = (PostsTypeEnum)seg.PostsType.Value,
                        TransportationKind = (TransportationKindEnum)seg.TransportationKind.Value
                    });
                }
            }

            //To
            int i = 0;
            // endTo is the index of the last forward segment. With three segments the arrows are
            // start, plain, end; with a single segment the start arrow wins because i == 0 is
            // tested first.
            int endTo = 0;
            if (route.RouteTo != null)
            {
                endTo = route.RouteTo.RwAdminsSegments.Count - 1;
                foreach (RouteSegmentLight seg in route.RouteTo.RwAdminsSegments)
                {
                    bool isViaInclude = false;
                    string first = string.Empty;
                    string second = string.Empty;
                    // Via stations are tied to a segment by the railway administration of its
                    // first station. Every match goes into the tooltip, but only those that are
                    // not the segment's own end stations are inserted into the name, e.g. 100 A -
                    // 200 V - 300 B.
                    foreach (StationExtLight sta in route.RouteTo.Header.ViaStations.Where(p => p.RwAdminId == seg.FirstStation.RwAdminId))
                    {
                        isViaInclude = true;
                        second += sta.Id + " " + sta.Name + "\r\n";
                        if (sta.Id != seg.FirstStation.Id && sta.Id != seg.LastStation.Id)
                        {
                            first += " - " + sta.Id + " " + sta.Name;
                        }
                    }

                    country = App.DsApp.GetCountry(seg.FirstStation.CountryId);
                    list.Add(new RouteSegmentViewElementWiz
                    {
                        ReasonId = 0,
                        Reason = (i == 0) ? ImgToCorrection(imgStartTo, isViaInclude)
                               : (endTo == i) ? ImgToCorrection(imgEndTo, isViaInclude)
                               : ImgToCorrection(imgTo, isViaInclude),
                        AdminShortName = App.DsApp.GetRwAdminAbb(seg.FirstStation.RwAdminId),
                        Name = seg.FirstStation.Id + " " + seg.FirstStation.Name + first + " - " + seg.LastStation.Id + " " + seg.LastStation.Name,
                        IsStnViaInclude = isViaInclude,
                        Length = seg.TariffLength,
                        Country = country != null ? country.NameShort : seg.FirstStation.CountryNameShort,
                        Flag = country != null ? country.CountryFlag : imgNull,
                        PostsType = (PostsTypeEnum)seg.PostsType.Value,
                        TransportationKind = (TransportationKindEnum)seg.TransportationKind.Value,
                        StnViaToolTip = CodeMsg.Cl_RouteSegmentViewElementWiz_Through + "\r\n" + second
                    });
                    i++;
                }
            }

            //Back
            i = 0;
            // The back part reuses the counters, but its rows always get the left arrow.
            if (route.RouteBack != null)
            {
                endTo = route.RouteBack.RwAdminsSegments.Count - 1;
                foreach (RouteSegmentLight seg in route.RouteBack.RwAdminsSegments)
                {
                    country = App.DsApp.GetCountry(seg.FirstStation.CountryId);
                    list.Add(new RouteSegmentViewElementWiz
                    {
                        ReasonId = 2,
                        Reason = imgBack,
                        AdminShortName = App.DsApp.GetRwAdminAbb(seg.FirstStation.RwAdminId),
                        Name = seg.FirstStation.Id + " " + seg.FirstStation.Name + " - " + seg.LastStation.Id + " " + seg.LastStation.Name,
                        Length = seg.TariffLength,
                        Country = country != null ? country.NameShort : seg.FirstStation.CountryNameShort,
                        Flag = country != null ? country.CountryFlag : imgNull,
                        PostsType = (PostsTypeEnum)seg.PostsType.Value,
                        TransportationKind = (TransportationKindEnum)seg.TransportationKind.Value
                    });
                    i++;
                }
            }

            return list;
        }

        /// <summary>
        /// Найти отличия и внести коррективы в сегменты
        /// </summary>
        public static bool RouteSegmentsCorrectAfterEdit(RouteConsLight route, List<RouteSegmentViewElementWiz> segments)
        {
            // Compares each route segment with the row at the same position and copies back
            // changed length, post type and transportation kind.
            bool isAnyCorrection = false;
            int indexSeg = 0;
            // The log entry starts with today's date in the short format and a changed label. A
            // segment's lines are appended only if something in it changed.
            string correctionMsg = string.Concat(DateTime.Today.ToString(AppView.Localizer.ShortDateYYFormat), " \t", CodeMsg.Cl_RouteSegmentViewElementWiz_Changed, "\r\n");
            int toLengthCorrection = 0;
            int supplyLengthCorrection = 0;
            int backLengthCorrection = 0;
            // segments must be the list GetRouteSegmentViewElements built for this route,
            // unreordered, because rows are taken by index. A shorter list makes the indexer throw
            // ArgumentOutOfRangeException.
            foreach (RouteSegmentLight routeSeg in RouteConsSegments(route))
            {
                bool isCorrection = false;
                string unitCorrectMsg = CodeMsg.Cl_RouteSegmentViewElementWiz_Segment + 
                    " - <" + routeSeg.FirstStation.Name + "> - <" + routeSeg.LastStation.Name + ">\r\n";
                RouteSegmentViewElementWiz unit = segments[indexSeg];

                //Корректировка длины
                if (routeSeg.TariffLength != unit.Length)
                {
                    isCorrection = true;
                    unitCorrectMsg += $"{CodeMsg.Cl_RouteSegmentViewElementWiz_Distance} \t{routeSeg.TariffLength} -> " + $"{unit.Length}\r\n";
                    // The difference old minus new is collected per route part; for example, 120
                    // edited to 100 adds 20 to that part.
                    if (unit.ReasonId == 0) { toLengthCorrection += (routeSeg.TariffLength - unit.Length); }
                    else if (unit.ReasonId == 1) { supplyLengthCorrection += (routeSeg.TariffLength - unit.Length); }
                    else if (unit.ReasonId == 2) { backLengthCorrection += (routeSeg.TariffLength - unit.Length); }
                    routeSeg.TariffLength = unit.Length;
                }
                //Корректировка типа перевозки
                if (routeSeg.PostsType.Value != (int)unit.PostsType)
                {
                    isCorrection = true;
                    // The new pair holds the localized name with the enum code, so the log line
                    // shows old and new names.
                    KeyValuePair<string, int> value = new KeyValuePair<string, int>(AppView.Localizer.GetEnumPostsTypeName(unit.PostsType), (int)unit.PostsType);
                    unitCorrectMsg += $"{CodeMsg.Cl_RouteSegmentViewElementWiz_Type} \t{routeSeg.PostsType.Key} -> " + $"{value.Key}\r\n";
                    routeSeg.PostsType = value;
                }
                //Корректировка вида перевозки
                if (routeSeg.TransportationKind.Value != (int)unit.TransportationKind)
                {
                    isCorrection = true;
                    KeyValuePair<string, int> value = new KeyValuePair<string, int>(AppView.Localizer.GetEnumTransportationKindName(unit.TransportationKind), (int)unit.TransportationKind);
                    unitCorrectMsg += $"{CodeMsg.Cl_RouteSegmentViewElementWiz_Kind} \t{routeSeg.TransportationKind.Key} -> " + $"{value.Key}\r\n";
                    routeSeg.TransportationKind = value;
                }
                if (isCorrection)
                {
                    isAnyCorrection = true;
                    correctionMsg += unitCorrectMsg;
                    // Any changed segment marks the whole route as custom.
                    route.IsCustomRoute = true;
                }
                indexSeg++;
            }

            //Запись сообщений о корректировке
            if (isAnyCorrection)
            {
                route.Comments += correctionMsg;
                if (toLengthCorrection != 0)
                {
                    // Each part's total tariff length drops by its collected difference, e.g. a
                    // total of 500 with a difference of 20 becomes 480. A lengthened segment gives
                    // a negative difference and raises the total.
                    route.RouteTo.RouteTariffLength -= toLengthCorrection;
                }
                if (supplyLengthCorrection != 0)
                {
                    route.RouteSupply.RouteTariffLength -= supplyLengthCorrection;
                }
                if (backLengthCorrection != 0)
                {
                    route.RouteBack.RouteTariffLength -= backLengthCorrection;
                }
            }

            return isAnyCorrection;
        }

        /// <summary>
        /// Посегментный проход маршрута
        /// </summary>
        /// <param name="route"></param>
        /// <returns></returns>
        static IEnumerable<RouteSegmentLight> RouteConsSegments(RouteConsLight route)
        {
            // Yields supply, forward and back segments in that order, matching the row order of
            // GetRouteSegmentViewElements. A null route or a null part yields nothing for it.
            if (route != null)
            {
                if (route.RouteSupply != null)
                {
                    foreach (var unit in route.RouteSupply.RwAdminsSegments)
                    {
                        yield return unit;
                    }
                }

                if (route.RouteTo != null)
                {
                    foreach (var unit in route.RouteTo.RwAdminsSegments)
                    {
                        yield return unit;
                    }
                }

                if (route.RouteBack != null)
                {
                    foreach (var unit in route.RouteBack.RwAdminsSegments)
                    {
                        yield return unit;
                    }
                }
            }
        }

        static Image ImgToCorrection(Image img, bool isViaInclude)
        {
            // Without via stations, or for a null image, the arrow is returned unchanged. The
            // match is against the static arrow instances the forward loop passes in, and the back
            // arrow or any other image also passes through.
            if (img == null || !isViaInclude)
            {
                return img;
            }
            if (img.Equals(imgStartTo))
            {
                return imgStartToRed;
            }
            if (img.Equals(imgTo))
            {
                return imgToRed;
            }
            if (img.Equals(imgEndTo))
            {
                return imgEndToRed;
            }

            return img;
        }
    }
}
