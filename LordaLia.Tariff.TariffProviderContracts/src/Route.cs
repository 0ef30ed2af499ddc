using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    /// <summary>
    /// Данные об отправке на участке
    /// </summary>
    [DataContract]
    public class Route
    {
        public Route() { }

        /// <summary>
        /// Route calculations start from the header alone; the lengths and lists stay empty until
        /// the result is filled in.
        /// </summary>
        public Route(RouteHeader header)
        {
            Header = header;
        }

        [DataMember]
        public RouteHeader Header { get; set; }

        /// <summary>
        /// Длина маршрута в километрах
        /// </summary>
        [DataMember]
        public int RouteLength { get; set; }

        /// <summary>
        /// Протяженность тарифного направления в километрах
        /// </summary>
        [DataMember]
        public int RouteTariffLength { get; set; }

        /// <summary>
        /// Станции на маршруте
        /// </summary>
        [DataMember]
        public List<RouteTrace> RouteTrace { get; set; }

        /// <summary>
        /// Участки администраторов
        /// </summary>
        [DataMember]
        public List<RouteSegment> RwAdminsSegments { get; set; }

        /// <summary>
        /// Расчитан ли маршрут
        /// </summary>
        /// <returns></returns>
        public bool IsCalculated()
        {
            // Only a non-empty station trace counts; a route with lengths but a null or empty
            // trace still reports as not calculated.
            return (RouteTrace != null) && (RouteTrace.Count > 0);
        }
    }

    /// <summary>
    /// Участок железных дорог каждого администратора
    /// </summary>
    [DataContract]
    public class RouteSegment
    {
        /// <summary>
        /// Backing fields behind plain properties; the serializer goes through the DataMember
        /// properties, so these hold no extra rules.
        /// </summary>
        private Station _firstStation;
        private Station _lastStation;
        private int _realLength;
        private int _tariffLength;
        /// <summary>
        /// Left unset, both kinds stay at their zero member, Auto, which is how a segment with no
        /// kind given is represented.
        /// </summary>
        private PostsTypeEnum _postsType;
        private TransportationKindEnum _transportationKind;

        /// <summary>
        /// PostsTypeEnum and TransportationKindEnum carry no DataContract attribute, so they travel
        /// by their member names like any plain enum.
        /// </summary>
        [DataMember]
        public Station FirstStation { get { return _firstStation; } set { _firstStation = value; } }

        [DataMember]
        public Station LastStation { get { return _lastStation; } set { _lastStation = value; } }

        [DataMember]
        public int RealLength { get { return _realLength; } set { _realLength = value; } }

        [DataMember]
        public int TariffLength { get { return _tariffLength; } set { _tariffLength = value; } }

        [DataMember]
        public PostsTypeEnum PostsType { get { return _postsType; } set { _postsType = value; } }

        [DataMember]
        public TransportationKindEnum TransportationKind { get { return _transportationKind; } set { _transportationKind = value; } }
    }

    /// <summary>
    /// Станция
    /// </summary>
    [DataContract]
    public class Station
    {

        /// <summary>
        /// Конструктор
        /// </summary>
        private Station() { }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="id">Код станции</param>
        public Station(int id)
        {
            // RwAdminId stays 0 when only the code is given.
            Id = id;
        }

        /// <summary>
        /// Конструктор 
        /// </summary>
        /// <param name="id">Код станции</param>
        /// <param name="rwAdminId">ИД администратора станции</param>
        public Station(int id, int rwAdminId)
        {
            // Both values have private setters, so they are fixed once the station is built and
            // the serializer restores them by itself.
            Id = id;
            RwAdminId = rwAdminId;
        }

        /// <summary>
        /// Получить код станции
        /// </summary>
        [DataMember]
        public int Id { get; private set; }

        /// <summary>
        /// Получить ИД администратора станции
        /// </summary>
        [DataMember]
        public int RwAdminId { get; private set; }
    }

    /// <summary>
    /// Более детальная иформация о станциях на маршруте
    /// </summary>
    [DataContract]
    public class RouteTrace
    {
        /// <summary>
        /// Станция маршрута
        /// </summary>
        [DataMember]
        public Station Station { get; set; }

        /// <summary>
        /// Километр маршрута
        /// </summary>
        [DataMember]
        public int Distance { get; set; }
    }
}
