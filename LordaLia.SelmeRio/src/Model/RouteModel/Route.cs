using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.DataModel;


namespace LordaLia.SelmeRio.Model.RouteModel
{
	/// <summary>
	/// Сегмент маршрута, вычисленного по алгоритму Дэйкстры
	/// </summary>
	/// <typeparam name="TStation">Тип станции</typeparam>
	/// <typeparam name="TAdmin">Тип администрации</typeparam>
	internal class RouteSegment<TStation, TAdmin> where TStation : class
		where TAdmin : class
	{
		/// <summary>
		/// Конструктор по умолчанию. Проставляет все значения типа PostsTypeEnum равным PostsTypeEnum.Auto,
		/// а все значения типа TransportationKindEnum равным TransportationKindEnum.Auto.
		/// </summary>
		public RouteSegment()
		{
			PostsType = PostsTypeEnum.Auto;
			TransportationKind = TransportationKindEnum.Auto;
		}
		/// <summary>
		/// Администрация участка маршрута
		/// </summary>
		public TAdmin RwAdmin { get; set; }
		
		/// <summary>
		/// Первая станция сегмента маршрута
		/// </summary>
		public TStation FirstStation { get; set; }
		
		/// <summary>
		/// Последняя станция сегмента маршрута
		/// </summary>
		public TStation LastStation { get; set; }
		
		/// <summary>
		/// Реальная дистанция сегмента
		/// </summary>
		public int RealLength { get; set; }
		
		/// <summary>
		/// Тарифная дистанция сегмента
		/// </summary>
		public int TariffLength { get; set; }
		
		/// <summary>
		/// Тип постоплаты сегмента
		/// </summary>
		public PostsTypeEnum PostsType { get; set; }		

		public TransportationKindEnum TransportationKind { get; set; }
	}

	/// <summary>
	/// Маршрут, построенный по алгоритму Дэйкстры
	/// </summary>
	internal class Route : INotifyPropertyChanged
	{
		#region Private Fields

		/// <summary>
		/// Шапка маршрута, содержит данные маршрута, которые вводит пользователь
		/// </summary>
		private readonly RouteHeader _header = new RouteHeader();
		
		/// <summary>
		/// Обозначает, что маршрут рассчитан с помощью алгоритма Дэйкстры
		/// </summary>
		private bool _isCalculated;
		
		/// <summary>
		/// Рассчитанная дистанция маршрута(км)
		/// </summary>
		private int _routeLength;
		
		/// <summary>
		/// Рассчитанная тарифная дистанция маршрута(км)
		/// </summary>
		private int _routeTariffLength;

		#endregion

		#region Public Methods

		/// <summary>
		/// Lists the border crossings as pairs: the last station before each change of
		/// administration, then the first station after it. A null route or an empty trace gives an
		/// empty list. Example: trace admins A,A,B,B,C gives [st2, st3, st4, st5].
		/// </summary>
		public static List<Station> GetBorderCrossings(Route route)
		{
			var stations = new List<Station>(30);
			if (route == null || route.RouteTrace.Count <= 0)
				return stations;
			int rwAdmin = route.RouteTrace[0].Station.Road.RwAdmin.RwAdminId;
			var trace = route.RouteTrace;
			for (int i = 0; i < trace.Count; i++)
			{
				// At i = 0 this never holds because rwAdmin starts from trace[0], so trace[i - 1]
				// is never read with i = 0.
				if (rwAdmin != trace[i].Station.Road.RwAdmin.RwAdminId)
				{
					stations.Add(trace[i - 1].Station);
					stations.Add(trace[i].Station);
					rwAdmin = trace[i].Station.Road.RwAdmin.RwAdminId;
				}
			}
			return stations;
		}

		/// <summary>
		/// Событие изменения свойства
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		private void OnNotifyPropertyChanged(string info)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
		}

		#endregion

		#region Cntr

		/// <summary>
		/// Конструктор по умолчанию
		/// </summary>
		public Route()
		{
			// Subscribed first so header changes made by the chained constructors already go
			// through the reset.
			_header.PropertyChanged += Header_PropertyChanged;
			RouteTrace = new List<Trace<Station>>();
			RwAdminsSegments = new List<RouteSegment<Station, RwAdmin>>();
		}

		/// <summary>
		/// Конструктор с инициализацией заголовка
		/// </summary>
		/// <param name="header">Заголовок маршрута</param>
		public Route(RouteHeader header)
			: this()
		{
			_header.SetHeader(header);
			_header.TypeFormation = header.TypeFormation;
			_header.TypeFormationAutoSelection = header.TypeFormationAutoSelection;
		}

		/// <summary>
		/// Копировать маршрут (1 уровня)
		/// </summary>
		/// <param name="fromRoute">Маршрут источник</param>
		public Route(Route fromRoute)
			: this(fromRoute.Header)
		{
			// The field is set directly, bypassing the setter, so the lengths are copied rather
			// than recomputed.
			_isCalculated = fromRoute.IsCalculated;
			if (_isCalculated)
			{
				_routeLength = fromRoute.RouteLength;
				_routeTariffLength = fromRoute.RouteTariffLength;
				// Only the lists are new. The segment objects are shared with the source route.
				RouteTrace.AddRange(fromRoute.RouteTrace);
				RwAdminsSegments.AddRange(fromRoute.RwAdminsSegments);
			}
		}

		public Route(RouteLight route, string root)
			: this(new RouteHeader(route.Header, root))
		{
            _isCalculated = route.IsCalculated();
            // The trace and segments are restored only when the restore log is empty and the saved
            // route was calculated. Otherwise both lengths stay 0.
            if (RestoreManager.RestoreLog.Count != 0 || !_isCalculated) return;
            RouteTrace.AddRange(route.RouteTrace.Select(p => new Trace<Station>(Station.GetStation(p.Station, root, "RouteTrace"), p.Distance)));

            RwAdminsSegments.AddRange(route.RwAdminsSegments.Select(p =>
                                                                  {
                                                                      var segment = new RouteSegment<Station, RwAdmin>()
                                                                                        {
                                                                                            FirstStation = Station.GetStation(p.FirstStation, root, "RwAdminsSegments"),
                                                                                            LastStation = Station.GetStation(p.LastStation, root, "RwAdminsSegments"),
                                                                                            RealLength = p.RealLength,
                                                                                            TariffLength = p.TariffLength,
                                                                                            PostsType = (PostsTypeEnum) p.PostsType.Value,
                                                                                            TransportationKind = (TransportationKindEnum) p.TransportationKind.Value
                                                                                        };
                                                                        // When the first station is null, RwAdmin is left
                                                                        // null.
                                                                        if(segment.FirstStation != null)
                                                                            segment.RwAdmin = segment.FirstStation.Road.RwAdmin;
                                                                      return segment;
                                                                  }));
			// The lengths are taken from the saved data, not recomputed from the restored trace.
			_routeLength = route.RouteLength;
			_routeTariffLength = route.RouteTariffLength;
		}

		#endregion

		#region Event handlers

		private void Header_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any header edit makes the calculated result stale, so the trace, segments and
			// lengths are reset.
			IsCalculated = false;
			OnNotifyPropertyChanged(e.PropertyName);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Шапка маршрута, содержит данные маршрута, которые вводит пользователь
		/// </summary>
		public RouteHeader Header
		{
			get { return _header; }
		}

		/// <summary>
		/// Обозначает, что маршрут рассчитан с помощью алгоритма Дэйкстры
		/// </summary>
		public bool IsCalculated
		{
			get
			{
				return _isCalculated;
			}
			set
			{
				// Clear runs before the equality check, so setting false always empties the trace
				// and segments, even when the route was not calculated.
				if (!value)
				{
					Clear();
				}
				// A repeated value raises no PropertyChanged.
				if (_isCalculated == value) return;
				_isCalculated = value;
				if (_isCalculated)
				{
					// Setting true requires a non-empty RouteTrace. The route length is the
					// Distance of the last trace point, and the tariff length is the sum over
					// segments, e.g. 120 + 80 = 200.
					_routeLength = RouteTrace[RouteTrace.Count - 1].Distance;
					_routeTariffLength = RwAdminsSegments.Sum(p => p.TariffLength);
				}
				OnNotifyPropertyChanged("IsCalculated");
			}
		}

		/// <summary>
		/// Рассчитанная дистанция маршрута(км)
		/// </summary>
		public int RouteLength
		{
			get { return _routeLength; }
			private set { _routeLength = value; }
		}

		/// <summary>
		/// Рассчитанная тарифная дистанция маршрута(км)
		/// </summary>
		public int RouteTariffLength
		{
			get { return _routeTariffLength; }
			private set { _routeTariffLength = value; }
		}

		/// <summary>
		/// Путь маршрута (список станций и дистанций)
		/// </summary>
		public List<Trace<Station>> RouteTrace { get; private set; }

		/// <summary>
		/// Список администраций, через которые проходит маршрут
		/// </summary>
		public List<RouteSegment<Station, RwAdmin>> RwAdminsSegments { get; private set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Заголовок маршрута
		/// </summary>
		public override string ToString()
		{
			return _header.Name;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Обнулить маршрут
		/// </summary>
		private void Clear()
		{
			// Does not touch _isCalculated. The IsCalculated setter manages that flag.
			_routeLength = 0;
			_routeTariffLength = 0;
			RouteTrace.Clear();
			RwAdminsSegments.Clear();
		}


		#endregion
	}
}
