/*
 * Display element for one route segment of a railway administration. It holds a country flag, the
 * real and tariff lengths, and multi-line text with the administration name, first and last
 * stations, posts type and transportation kind. The two segment-model constructors chain to the
 * station-based one and then add the type and kind lines. Collapsed starts as true.
 */
using System.Drawing;
using LordaLia.SelmeRio.Model.RouteModel;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View.Map;

namespace LordaLia.SelmeRio.View
{
    class RwAdminSegmentViewElement
    {
        #region Construction

        /// <summary>
        /// Every public constructor chains here, so each element starts collapsed.
        /// </summary>
        protected RwAdminSegmentViewElement()
        {
            Collapsed = true;
        }

        public RwAdminSegmentViewElement(RouteSegmentLight segment)
            : this(segment.FirstStation, segment.LastStation, segment.RealLength, segment.TariffLength)
        {
            // Shows the raw Key of PostsType and TransportationKind, while the MapStation
            // constructor shows localized names.
            RoadAdminName = RoadAdminName + "\n" + CodeMsg.Cl_RouteSegmentViewElementWiz_Type + "\t - " + segment.PostsType.Key
                + "\n" + CodeMsg.Common_TransportationType + "\t - " + segment.TransportationKind.Key;
        }

        public RwAdminSegmentViewElement(RouteSegment<MapStation, string> segment)
            : this(segment.FirstStation.Stn, segment.LastStation.Stn, segment.RealLength, segment.TariffLength)
        {
            var tmpType = AppView.Localizer.GetEnumPostsTypeName(segment.PostsType);
            var tmpKind = AppView.Localizer.GetEnumTransportationKindName(segment.TransportationKind);
            RoadAdminName = RoadAdminName + "\n" + CodeMsg.Cl_RouteSegmentViewElementWiz_Type + "\t - " + tmpType + "\n" + CodeMsg.Common_TransportationType + "\t - " + tmpKind;
        }

        public RwAdminSegmentViewElement(StationExtLight firstStation, StationExtLight lastStation, int distance, int tariffDistance)
            : this()
        {
            // When either station is null, the text is "???" and no flag is set, but both
            // distances are still stored. The chaining constructors then still append their type
            // and kind lines.
            if (firstStation != null && lastStation != null)
            {
                Image = App.DsApp.GetCountryFlag(firstStation.CountryId);
                Distance = distance;
                TariffDistance = tariffDistance;
                // Layout: short administration name, a blank line, then the first and last
                // stations as "id  name".
                var tmpRailAdminT = firstStation.RwAdminNameShort + "\n" +
                                    "\n" +
                                    CodeMsg.Common_StnFirst + "\t - " + firstStation.Id + "  " + firstStation.Name + "\n" +
                                    CodeMsg.Common_StnLast + "\t - " + lastStation.Id + "  " + lastStation.Name;

                RoadAdminName = tmpRailAdminT;
            }
            else
            {
                RoadAdminName = "???";
                Distance = distance;
                TariffDistance = tariffDistance;
            }
        }

        #endregion Construction


        #region Properties

        public Image Image { get; set; }
        public string RoadAdminName { get; private set; }
        /// <summary>
        /// Длина
        /// </summary>
        public int Distance { get; private set; }
        /// <summary>
        /// Участок тарифной длины
        /// </summary>
        public int TariffDistance { get; private set; }
        /// <summary>
        /// Развернуть
        /// </summary>
        public bool Collapsed { get; set; }

        #endregion Properties
    }
}
