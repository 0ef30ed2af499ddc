namespace LordaLia.SelmeRio.Model
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Text;
	using Common;
	using DataModel;
	using Dispatches;
	using RouteModel;
	using RS;
	using Serialization;
	using View;

	/// <summary>
	/// Класс занимается хранением/манипуляцией данных относящихся к конкретной модели отправки
	/// представляет собой существенную часть приложения
	/// этапы создание модели --> выбор отправок --> планирование формирования и проч. --> расчет тарифа
	/// </summary>
	public class Consignment: IVerify
	{
		// маршрут отправки
		RouteHeaderCons	_routeHeader;

		// если пользователь решает сам скорректировать ограничения на маршрут накладной
		// вступают в силу когда не пустой, если есть маршрут тарифного расчета - он изменяется
		public RouteConsLight _customRoute;

		// отправка
		Dispatch _dispatch;

		// совокупность данных отраженных в накладной выбранного вида отправки
		readonly RS.Wagons _wagons;

		// данные специальных тарифов
		private SpecialRate _specialRate = new SpecialRate();

		// данные коэф. в накладной 
		private ConsCoeff	_coeffCons;
		/// <summary>
		/// данные навигатора локомотива
		/// </summary>
		private RS.Locomotive _locomotive = new RS.Locomotive();

		/// <summary>
		/// информация об оценке груза
		/// </summary>
		private CargoEstimation _cargoEstimation = new CargoEstimation();

		#region DispatchChanged ConsignmentChanged
		public event EventHandler DispatchChanged;
		public event EventHandler ConsignmentChanged;

		private void OnDispatchChanged(EventArgs e)
		{
			DispatchChanged?.Invoke(this, e);
		}

		private void OnConsignmentChanged(EventArgs e)
		{
			ConsignmentChanged?.Invoke(this, e);
		}
		#endregion DispatchTypeChanged

		#region private fields
		// id накладной - в случае отсутствия накладной равен ""
		// любое изменение реквизитов вызывает смену ID, любая операция с реквизитами диспетчера
		// завершенной или уже обсчитанной корректировки накладной вызывает смену ID.

		private string _consId = string.Empty;

		// наименования накладной, 
		// например - на фрагмент пути конкретной накладной
		// обязательно при любых действиях с накладной
		private string _name = string.Empty;

		// общее описание выбранных параметров отправки
		// генерится само в случае если поле пустое
		// обязательно при любых действиях с накладной
		private string _description = string.Empty;

		// дата котировки
		private DateTime _modelDate = DateTime.Today.Date;

		// время создания, при каждом снятии флага ConsChanged пересчитывается
		private DateTime _dateCreated = DateTime.Today.Date;

		/// <summary>
		/// при изменении параметра модели накладной - если для нее не задано имя - автоматически
		/// стереть имя и описание..
		/// </summary>
		private readonly bool _nameAutoClearing = true;
		#endregion private fields

		#region constructor/ destructor
		// для создания новой пустой модели отправки
		Consignment()
		{
			_consId = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// для создания пустой модели отправки по базовому маршруту
		/// </summary>
		/// <param name="routeHeader"></param>
		/// <param name="defCoeff"></param>
		public Consignment(RouteHeader routeHeader, ConsCoeff defCoeff)
			: this()
		{
			_dateCreated = DateTime.Today.Date;
			_modelDate = App.ActualWorkingDate;

			_wagons = new RS.Wagons();
			_coeffCons = defCoeff;

			_routeHeader = new RouteHeaderCons(routeHeader);
			PostConstructor();
		}

		/// <summary>
		/// для создания пустой модели отправки по базовому маршруту
		/// </summary>
		/// <param name="routeHeader"></param>
		public Consignment(RouteHeader routeHeader)
			: this()
		{
			_dateCreated = DateTime.Today.Date;
			_modelDate = App.ActualWorkingDate;

			_wagons = new RS.Wagons();
			_coeffCons = App.DsApp.CoeffClassifier.GetDefaultCoeff();

			_routeHeader = new RouteHeaderCons(routeHeader);
			PostConstructor();
		}

		/// <summary>
		/// при создании по образу и подобию
		/// </summary>
		public Consignment(Consignment cons)
		{
			_consId = cons.ConsId;
			_name = cons.Name;
			_description = cons.Description;
			_dateCreated = cons.DateCreated;
			_modelDate = cons.ModelDate;

			_routeHeader = cons.RouteHeader.Clone();

			_wagons = new RS.Wagons(cons.Wagons);
			_dispatch = cons.Dispatch.Clone() ;

			_coeffCons = new ConsCoeff(cons.CoeffCons);
			_specialRate = new SpecialRate(cons.SpecialRate);

			_locomotive = new RS.Locomotive(cons.Locomotive);
			_cargoEstimation = new CargoEstimation(cons.CargoEstimation);

			PostConstructor();
		}

		/// <summary>
		/// восстановить из легкого объекта
		/// </summary>
		/// <param name="cons"></param>
		public Consignment(ConsLight cons, string rootPath)
		{
			_consId = cons.ConsId;
			_name = cons.Name;
			_description = cons.Description;
			_dateCreated = cons.DateCreated;
			// The quote date is the current working date rather than the saved ModelDate.
			_modelDate = App.ActualWorkingDate;

			_routeHeader = new RouteHeaderCons(cons.RouteHeader, rootPath + RestoreLogElement.PathDelimiter + CodeMsg.Common_Route);

			// When the saved dispatch key is no longer found, the returned substitute is used and
			// a warning is written to the restore log.
			Dispatch dispatch = DispatchViewGroup.GetDispatch(cons.Dispatch);
			if (dispatch.DispatchKey != cons.Dispatch.DispatchKey)
			{
				RestoreLogElement logItem = new RestoreLogElement
				{
					State = ErrorStateEnum.Warning,
					SourcePath = rootPath + RestoreLogElement.PathDelimiter + CodeMsg.Common_Dispatch,
					PropertyName = CodeMsg.Common_TransportationType,
					ErrName = CodeMsg.Common_Dispatch + " <" + cons.Dispatch.Name + "> - " + CodeMsg.Cl_Restore_NotExist,
					CorrectionName = CodeMsg.Cl_Restore_Replacement + " - " + dispatch.Name
				};
				RestoreManager.RestoreLog.Add(logItem);
			}

			dispatch.Parameters = new DispatchParameters(cons.Dispatch.DispatchParameters, rootPath + RestoreLogElement.PathDelimiter + CodeMsg.Cl_Consignment_TranspotationParam);
			_dispatch = dispatch;

			_wagons = new RS.Wagons(cons.GetWagons().ToList(), rootPath + RestoreLogElement.PathDelimiter + CodeMsg.Common_Wagons);

			// Formation type is refreshed only for container dispatches, after the wagons are
			// restored.
			if (dispatch.DispatchBaseType == DispatchBaseTypeEnum.Containerload)
			{
				SetTypeFormation();
			}

			_coeffCons = new ConsCoeff(cons.CoeffCons, rootPath + RestoreLogElement.PathDelimiter + CodeMsg.Common_Coefficients);
			_specialRate = new SpecialRate(cons.SpecialRate, rootPath + RestoreLogElement.PathDelimiter + CodeMsg.Common_Clients);

			_locomotive = new RS.Locomotive(cons.Locomotive, rootPath + RestoreLogElement.PathDelimiter + CodeMsg.Common_Locomotive);
			_cargoEstimation = new CargoEstimation(cons.CargoEstimation, rootPath + RestoreLogElement.PathDelimiter + CodeMsg.Common_CargoEstimation);
			PostConstructor();
		}

		// после каждого конструктора - подготовка всех объектов
		void PostConstructor()
		{
			// _dispatch is null when the consignment is built from a route header only; the
			// dispatch is then assigned later through the Dispatch property.
			if (_dispatch != null)
			{
				_dispatch.Parent = this;
				_dispatch.Parameters.PropertyChanged += DispatchParameters_PropertyChanged;
			}

			_routeHeader.ValidatedMessage += OnValidatedMessage;
			_routeHeader.PropertyChanged += HeaderPropertyChanged;

			_wagons.ValidatedMessage += OnValidatedMessage;
			_wagons.CountChanged += WagonsCountChanged;

			_wagons.WagonPropertyChannged += BoxPropertyChannged;
			_wagons.Items.ForEach(p =>
					{
						p.Containers.ContainerPropertyChanged += BoxPropertyChannged;
						p.Containers.CountChanged += Containers_CountChanged;
					});
			_wagons.CargoPropertyChannged += CargoPropertyChannged;

			_specialRate.PropertyChanged += SpecialRatePropertyChanged;
			_coeffCons.PropertyChanged += CoeffConsPropertyChanged;

			_locomotive.PropertyChanged += LocomotivePropertyChanged;
			_cargoEstimation.PropertyChanged += CargoEstimationPropertyChanged;
		}

		/// <summary>
		/// отслеживание измений всех сущностей раздела route 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void HeaderPropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				// Changes of the Validated flag itself are not edits, so they neither set
				// ConsChanged nor drop the custom route.
				case "Validated":
					return;
				case "TypeFormationAutoSelection":
					if (_routeHeader.TypeFormationAutoSelection &&
						_dispatch != null)
					{
						_routeHeader.TypeFormation = _dispatch.GetDispatchFormationPlan();
					}
					break;
				case "StationWagonsSupply":
					if (_dispatch != null && !_dispatch.WagonsSupplyEnabled)
					{
						_routeHeader.StationFromWagonsSupply = null;
					}
					break;
				case "StationToBack":
					if (_dispatch != null)
					{
						if (_dispatch.ComebackEnabled == false)
						{
							_routeHeader.StationToBack = null;
						}
						else
						{
							DispatchVerifyIsComeback();
						}
					}
					break;
			}

			ConsChanged = true;

			// если маршрут изменился - свой убираем
			SetCustomRoute(null);
		}

		/// <summary>
		/// отслеживание измений всех сущностей dispatch
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void DispatchParameters_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "RsTypeFiltered")
			{
				// A change of the rolling stock filter rebuilds the wagons; for container
				// dispatches the formation type and default coefficients are also restored.
				_dispatch.ResetWagons();

				// восстанавливаем
				if (_dispatch.DispatchBaseType == DispatchBaseTypeEnum.Containerload)
				{
					SetTypeFormation();
					_coeffCons.PropertyChanged -= CoeffConsPropertyChanged;
					_coeffCons = App.DsApp.CoeffClassifier.GetDefaultCoeff();
					_coeffCons.PropertyChanged += CoeffConsPropertyChanged;
				}
			}
			ConsChanged = true;
		}

		/// <summary>
		/// отслеживание всех остальных изменений в модели
		/// </summary>
		void CargoPropertyChannged(object sender, PropertyChangedEventArgs e)
		{
			if (_dispatch != null)
			{
				// при изменении фактического веса - кэп копейки, весь вес на минимальную
				if (e.PropertyName == nameof(Cargo.RealWeight) || _dispatch.CargoAlwaysSame)
				{
					// все равно копируем
					_dispatch.CargosRealWeightCorrected(sender as Cargo);
				}
			}
			ConsChanged = true;
		}

		/// <summary>
		/// отслеживание всех остальных изменений с корректировками
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void BoxPropertyChannged(object sender, PropertyChangedEventArgs e)
		{
			// никаких предарительных проверок иначе ломается 
			if (_dispatch == null || (sender is RS.Wagon w && w.WagonAdditional))
			{
				ConsChanged = true;
				return;
			}

			// _reCall blocks re-entry: SetAllRsTypeAs changes RsType on the other boxes, which
			// raises this handler again for each of them.
			if (e.PropertyName == nameof(RS.Container.RsType) &&
					_reCall == false &&
					_dispatch.BoxAlwaysIdetical)
			{
				_reCall = true;
				if (_dispatch.DispatchBaseType == DispatchBaseTypeEnum.Containerload)
				{
					if (sender is RS.Container c)
					{
						// The containers of every wagon are set to the same type.
						_wagons.Items.ForEach(p => p.Containers.SetAllRsTypeAs(c.RsType));
					}
				}
				else if (_dispatch.DispatchBaseType != DispatchBaseTypeEnum.Containerload)
				{
					if (sender is Wagon wg)
					{
						_wagons.SetAllRsTypeAs(wg.RsType);
					}
				}

				// Cleared only after the copy, so no nested call starts a second copy while this
				// one runs.
				_reCall = false;
			}
			ConsChanged = true;
		}

		void WagonsCountChanged(object sender, EventArgs e)
		{
			if (_dispatch != null)
			{
				// Grouped dispatch is turned on automatically with more than one wagon, but it is
				// never turned off here when the count drops.
				if (_dispatch.GroupedDispatchEnabled && _wagons.Items.Count > 1)
				{
					_dispatch.Parameters.IsGroupedDispatch = true;
				}
			}

			// переподписка
			if (_wagons.Items.Count > oldWagonCount)
			{
				_wagons.Items.ForEach(p =>
						{
							p.Containers.ContainerPropertyChanged -= BoxPropertyChannged;
							p.Containers.ContainerPropertyChanged += BoxPropertyChannged;
							p.Containers.CountChanged -= Containers_CountChanged;
							p.Containers.CountChanged += Containers_CountChanged;
						});
			}

			// Kept up to date on every count change, including decreases, so the next increase is
			// measured from the current size.
			oldWagonCount = _wagons.Items.Count;
			ConsChanged = true;
		}

		private void Containers_CountChanged(object sender, EventArgs e)
		{
			ConsChanged = true;
		}

		private void SpecialRatePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ConsChanged = true;
		}

		private void CargoEstimationPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ConsChanged = true;
		}

		private void LocomotivePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ConsChanged = true;
		}

		private void CoeffConsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ConsChanged = true;
		}
		#endregion constructor/ destructor

		#region public properties

		/// <summary>
		/// id накладной - в случае отсутствия накладной равен ""
		/// любое изменение реквизитов вызывает смену ID, любая операция с реквизитами диспетчера
		/// завершенной или уже обсчитанной корректировки накладной вызывает смену ID.
		/// </summary>
		public string ConsId
		{
			get { return _consId; }
			set { _consId = value; }
		}

		// наименования накладной, 
		// например - на фрагмент пути конкретной накладной
		// обязательно при любых действиях с накладной
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		// общее описание выбранных параметров отправки
		// генерится само в случае если поле пустое
		// обязательно при любых действиях с накладной
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// дата котировки
		/// </summary>
		public DateTime ModelDate
		{
			get { return _modelDate; }
			set { _modelDate = value; }
		}

		/// <summary>
		/// время создания, при каждом снятии флага ConsChanged пересчитывается
		/// </summary>
		public DateTime DateCreated
		{
			get { return _dateCreated; }
			set { _dateCreated = value; }
		}

		/// <summary>
		/// маршрут отправки
		/// </summary>
		internal RouteHeaderCons RouteHeader
		{
			get { return _routeHeader; }
			set { _routeHeader = value; }
		}

		/// <summary>
		/// пользовательский маршрут
		/// </summary>
		public RouteConsLight CustomRoute
		{
			get { return _customRoute; }
		}

		/// <summary>
		/// установить пользовательский маршрут - в случае успеха true
		/// в случае неуспеха - свое перебить не получится
		/// обнуление там где идет изменение каких то маршрутных параметров - 
		/// откат на умолчательные значения маршрутов (первоначальных котировок)
		/// </summary>
		/// <param name="route"></param>
		/// <returns></returns>
		public bool SetCustomRoute(RouteConsLight route)
		{
			bool res = false;
			if (route == null)
			{
				_customRoute = route;
			}
			else
			{
				RouteHeaderConsLight rh = route.Header;
				// The custom route is accepted only when countries, all four stations, formation
				// type and the number of via stations match the current route header; otherwise
				// the current custom route is left unchanged and false is returned.
				if (rh.CountrySource.Value == _routeHeader.CountryFrom.CountryId)
				{
					if (rh.CountryTarget.Value == _routeHeader.CountryTo.CountryId)
					{
						if (StnCompare(rh.StationFrom, _routeHeader.StationFrom))
						{
							if (StnCompare(rh.StationTo, _routeHeader.StationTo))
							{
								if (StnCompare(rh.StationFromWagonsSupply, _routeHeader.StationFromWagonsSupply))
								{
									if (StnCompare(rh.StationToBack, _routeHeader.StationToBack))
									{
										if (rh.TypeFormation.Value == (int)_routeHeader.TypeFormation &&
											rh.ViaStations.Count == _routeHeader.ViaStations.Count)
										{
											// остальное пока не проверяем
											res = true;
											_customRoute = route;
										}
									}
								}
							}
						}
					}
				}
			}

			return res;
		}

		/// <summary>
		/// отправка
		/// </summary>
		internal Dispatch Dispatch
		{
			get { return _dispatch; }
			set
			{
				// снимаем и отменяем предыдущие подписки навигации
				if (value == null) return;

				if(_dispatch != null)
				{
					 // Detaches the old dispatch first so its parameter changes no longer reach
					 // this consignment.
					 _dispatch.Parent = null;
					_dispatch.Parameters.PropertyChanged -= DispatchParameters_PropertyChanged;
				}

				_dispatch = value;

				_dispatch.Parent = this;
				_dispatch.Parameters.PropertyChanged += DispatchParameters_PropertyChanged;

				// Changing the dispatch redistributes wagons, realigns the formation type, clears
				// stations the new dispatch does not allow, clears special rates and restores
				// default coefficients before DispatchChanged is raised.
				_dispatch.ResetWagons();
				SetTypeFormation();

				if (_routeHeader != null)
				{
					if (!_dispatch.WagonsSupplyEnabled)
					{
						_routeHeader.StationFromWagonsSupply = null;
					}

					if (!_dispatch.ComebackEnabled)
					{
						_routeHeader.StationToBack = null;
					}
				}

				_specialRate.Clear();
				// A new default coefficient object is assigned here with the same
				// CoeffConsPropertyChanged subscription that PostConstructor adds.
				_coeffCons.PropertyChanged -= CoeffConsPropertyChanged;
				_coeffCons = App.DsApp.CoeffClassifier.GetDefaultCoeff();
				_coeffCons.PropertyChanged += CoeffConsPropertyChanged;
				// перераспределили вагоны, подогнали тип формирования, _specialRate = null; - обнуляем
				OnDispatchChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// доступ к вагонам и контейнерам
		/// </summary>
		internal RS.Wagons Wagons
		{
			get { return _wagons; }
		}

		/// <summary>
		/// специальные тарифы - для любой комбинации отправок - если забиты данные - действуют на реквизиты
		/// ориентировано на неопсобленые отправки... можно на обезличеные, без егошных клиентов но начиная от контейнерных
		/// и обезличенных - разные коэффициенты для контейнера и вагона
		/// </summary>
		public SpecialRate SpecialRate
		{
			get { return _specialRate; }
			set { _specialRate = value; }
		}

		/// <summary>
		/// коэффициенты в накладной - если вагонные - то на вагонах, если контейнерные - то на контейнерах
		/// </summary>
		public ConsCoeff CoeffCons
		{
			get { return _coeffCons; }
			set { _coeffCons = value; }
		}

		/// <summary>
		/// информация о навигаторе локомотива
		/// </summary>
		public RS.Locomotive Locomotive
		{
			get { return _locomotive; }
			set { _locomotive = value; }
		}

		/// <summary>
		/// оценка груза
		/// </summary>
		public CargoEstimation CargoEstimation
		{
			get { return _cargoEstimation; }

			set { _cargoEstimation = value; }
		}

		public bool ConsChangedTracking
		{
			get { return _consChangedTracking; }
			set { _consChangedTracking = value; }
		}

		public bool ConsChanged
		{
			get { return _consChanged; }
			set
			{
				// Only a real transition with tracking on goes further, so repeated sets to true
				// fire ConsignmentChanged once and keep one new id until the flag is set back to
				// false.
				if ((_consChanged == value) || !_consChangedTracking) return;

				_consChanged = value;
				if (_consChanged)
				{
					// Setting the flag to true gives a new id, resets the creation date to today
					// and, with _nameAutoClearing on, empties name and description; setting it to
					// false only raises the event.
					ConsId = Guid.NewGuid().ToString();
					_dateCreated = DateTime.Today.Date;
					if (_nameAutoClearing)
					{
						_name = string.Empty;
						_description = string.Empty;
					}
				}
				OnConsignmentChanged(EventArgs.Empty);
			}
		}
		#endregion public properties

		#region public methods

		/// <summary>
		/// Получить имя отправки корректированное для записи в файл
		/// </summary>
		public string GetDispatchNameCorrected()
		{
			string res = Dispatch.Name;
			// For wagonload dispatches the name depends on the count: more than one wagon gives
			// the group name.
			if (Dispatch.DispatchKey == "DispatchWagonLoad")
			{
				res = Wagons.Count > 1 ? CodeMsg.Cl_Dispatch_Group : CodeMsg.Cl_Dispatch_Wagon;
			}

			// потому как при записи имени в файл - символ '/' является разделителем директорий
			res = res.Replace('/', '-');
			return res;
		}
		#endregion public methods

		#region serialization methods
		/// <summary>
		/// получить легкий объект для сохранения
		/// </summary>
		/// <returns></returns>
		public ConsLight GetLightObject()
		{
			return new ConsLight()
			{
				ConsId = _consId,
				DateCreated = _dateCreated,
				ModelDate = _modelDate,
				Name = _name,
				Description = string.IsNullOrWhiteSpace(_description) ? GetDefDescription() : _description,

				// для пущей уверенности в комментариях
				CultureName = App.CurrentUICulture.Name,

				Dispatch = _dispatch.GetLightObject(),
				WagonsSet = _wagons.GetLightObject(_dispatch),
				RouteHeader = _routeHeader.GetLightObject(),
				SpecialRate = _specialRate.GetLightObject(),
				CoeffCons = _coeffCons.GetLightObject(),
				Locomotive = _locomotive.GetLightObject(),
				CargoEstimation = _cargoEstimation.GetLightObject()
			};
		}
		#endregion serialization members

		#region IVerify Members
		public event ValidateMessageEventHandler ValidatedMessage;
		void OnValidatedMessage(object sender, string moduleName, int messageId, ErrorStateEnum state)
		{
			if (ValidatedMessage != null)
				ValidatedMessage(sender, moduleName, messageId, state);
		}

		bool _validated = false;
		public bool Validated
		{
			get { return _validated; }
		}

		const int FIRST_CRITICAL = 0;
		public int FirstCriticalMessageId
		{
			get { return FIRST_CRITICAL; }
		}

		public bool Validate()
		{
			_validated = false;
			// Clears the summary message for this module before the partial checks post their own
			// results.
			OnValidatedMessage(this, nameof(Consignment), 0, ErrorStateEnum.Empty);

			bool res = true;

			// эта проверка мягко говоря - не в тему, но пусть будет
			if (_routeHeader.Validated == false)
			{
				res = _routeHeader.Validate();
			}
			RouteHeaderVerifyTypeFormation();
			RouteHeaderVerifyStationServiceFrom();
			RouteHeaderVerifyStationServiceTo();

			if (_wagons.Validated == false)
			{
				// The wagons result does not affect the return value; their messages go through
				// ValidatedMessage.
				_wagons.Validate();
			}
			// Comeback and station service checks only post warnings and never make validation
			// fail.
			DispatchVerifyIsComeback();
			res &= DispatchVerifyIsContSetWagon();

			res &= CargoValidate();

			_validated = res;
			return res;
		}

		private void RouteHeaderVerifyTypeFormation()
		{
			// A warning only; the formation type may differ from the plan that the dispatch
			// suggests.
			bool compair = _routeHeader.TypeFormation == _dispatch.GetDispatchFormationPlan();
			OnValidatedMessage(_routeHeader, "RoutePlan", 0, ErrorStateEnum.Empty);
			if (!compair)
			{
				OnValidatedMessage(_routeHeader, "RoutePlan", 1, ErrorStateEnum.Warning);
			}
		}
		private void RouteHeaderVerifyStationServiceFrom()
		{
			RouteHeaderVerifyStationService(true);
		}
		private void RouteHeaderVerifyStationServiceTo()
		{
			RouteHeaderVerifyStationService(false);
		}
		private void RouteHeaderVerifyStationService(bool fromSrtation)
		{
			int messageId = 0;
			string moduleName;
			Station actualStation;
			if (fromSrtation)
			{
				moduleName = "RouteServiceFrom";
				actualStation = _routeHeader.StationFrom;
			}
			else
			{
				moduleName = "RouteServiceTo";
				actualStation = _routeHeader.StationTo;
			}
			OnValidatedMessage(_routeHeader, moduleName, 0, ErrorStateEnum.Empty);

			// A null station, or a service mask that overlaps the one the road administration
			// expects for this dispatch, raises no warning.
			if (actualStation == null || (actualStation.Road.RwAdmin.GetDispatchMaskSevice(_dispatch) & actualStation.StationServiceMask) != 0)
			{
				// все ок
				return;
			}

			if (_dispatch.DispatchBaseType == DispatchBaseTypeEnum.Wagonload)
			{
				messageId = 1;
			}

			else if (_dispatch.DispatchBaseType == DispatchBaseTypeEnum.Containerload)
			{
				FormationPlanEnum formationPlan = _dispatch.GetDispatchFormationPlan();
				// Container dispatches with any other formation plan leave messageId 0, so no
				// warning is posted.
				if (formationPlan == FormationPlanEnum.LargeContainer)
				{
					messageId = 3;
				}
				else if (formationPlan == FormationPlanEnum.MiddleContainer)
				{
					messageId = 4;
				}
				else if (formationPlan == FormationPlanEnum.Wagon)
				{
					messageId = 5;
				}
			}

			if (messageId > 0)
			{
				OnValidatedMessage(_routeHeader, moduleName, messageId, ErrorStateEnum.Warning);
			}
		}

		private void DispatchVerifyIsComeback()
		{
			// Both comeback messages are cleared first so that a passing check removes earlier
			// warnings.
			OnValidatedMessage(_dispatch, "Dispatch", 1, ErrorStateEnum.Empty);
			OnValidatedMessage(_dispatch, "Dispatch", 2, ErrorStateEnum.Empty);

			if (_dispatch.ComebackEnabled == false || _routeHeader.StationToBack == null) { return; }


			// пункт назначения задан - и игтоги "туда-сюда" не обнулены - есть сомнения, но хорошо ли это или плохо ...
			if (_dispatch.DispatchBaseType == DispatchBaseTypeEnum.Wagonload)
			{
				if (_wagons.Items.FirstOrDefault(p => p.WagonAdditional == false && p.Ownership == OwnershipTypeEnum.Common) != null)
				{
					OnValidatedMessage(_dispatch, "Dispatch", 1, ErrorStateEnum.Warning);
				}
			}
			else if (_dispatch.DispatchBaseType == DispatchBaseTypeEnum.Containerload)
			{
				// Only wagons carrying more than one container are checked.
				foreach (var wg in _wagons.Items.Where(q => q.WagonAdditional == false && q.Containers.Count > 1))
				{
					// ошибка - можно описать лучше, у общего нет контейнера
					if (wg.Containers.Items.FirstOrDefault(p => p.Ownership == OwnershipTypeEnum.Common) != null)
					{
						OnValidatedMessage(_dispatch, "Dispatch", 2, ErrorStateEnum.Warning);
					}
				}
			}
		}

		private bool DispatchVerifyIsContSetWagon()
		{
			bool res = true;
			OnValidatedMessage(_dispatch, "Dispatch", 3, ErrorStateEnum.Empty);

			if (_dispatch.DispatchBaseType != DispatchBaseTypeEnum.Containerload || _dispatch.Parameters.IsContSetWagon == false) { return res; }

			// Containers on one wagon must match in type, ownership, real weight and cargo type;
			// the first mismatch stops the scan with one critical message.
			WagonsSetReasonEnum reasons = WagonsSetReasonEnum.ContainerTypeDiff |
				WagonsSetReasonEnum.ContainerBelongingDiff |
				WagonsSetReasonEnum.CargoRealWeightDiff |
				WagonsSetReasonEnum.CargoTypeDiff;

			// для всех вагонов со сцами контейнерами
			foreach (var wg in _wagons.Items.Where(q => q.WagonAdditional == false && q.Containers.Count > 1))
			{
				int hash0 = wg.Containers.Items[0].GetCompaireHash(reasons);
				if (wg.Containers.Items.All(p => p.GetCompaireHash(reasons) == hash0) == false)
				{
					// проставить на роутхедре!
					OnValidatedMessage(_dispatch, "Dispatch", 3, ErrorStateEnum.Critical);
					res = false;
					break;
				}
			}
			return res;
		}

		/// <summary>
		/// проверка грузов - выводим предупреждения/сообщения об ошибках
		/// </summary>
		/// <returns></returns>
		private bool CargoValidate()
		{
			OnValidatedMessage(null, "Cargo", 0, ErrorStateEnum.Empty);
			if (_dispatch.CargoInputEnabled == false)
			{
				return true;
			}

			bool res = true;
			// A total weight of exactly zero, when weight is required, is critical.
			if (_dispatch.CargoWeightNeeded && _dispatch.GetCargoTotalWeight() == 0.0)
			{
				res = false;
				OnValidatedMessage(null, "Cargo", 9, ErrorStateEnum.Critical);
			}

			// Shared across every box so that each message is posted at most once per validation;
			// an index is set to false once its message has fired. Indexes 0 and 3 are never used.
			bool[] mes = new bool[9] { true, true, true, true, true, true, true, true, true };
			if (_dispatch.DispatchBaseType == DispatchBaseTypeEnum.Containerload)
			{
				// For container dispatches cargo is read from the containers, not from the wagons.
				_wagons.Items.ForEach(a => a.Containers.Items.ForEach(p => { res &= CargoValidate(p, mes); }));
			}
			else
			{
				_wagons.Items.ForEach(p => { res &= CargoValidate(p, mes); });
			}
			return res;
		}

		/// <summary>
		/// проверка
		/// </summary>
		/// <param name="box"></param>
		/// <param name="mes"></param>
		/// <returns></returns>
		private bool CargoValidate(BoxBase box, bool[] mes)
		{
			bool res = true;
			bool wagonAdd = box is RS.Wagon w && w.WagonAdditional;
			box.Cargoes.Items.ForEach(q =>
			{
				if (mes[8])
				{
					// это считаем нормой - не указывается ничего про вагоны доп - и порожняку
					if (_dispatch.CargoWeightNeeded && q.RealWeight == 0.0f)
					{
						// A zero weight is an error on a container, or on a wagon whose
						// IsCorrectZeroCargoWeight is false.
						if (box is RS.Container || ((box is RS.Wagon wg) && wg.IsCorrectZeroCargoWeight() == false))
						{
							res = false;
							mes[8] = false;
							OnValidatedMessage(box, "Cargo", 8, ErrorStateEnum.Critical);
						}
					}
				}

				if (_dispatch.CargoInputEnabled && wagonAdd == false)
				{
					if (mes[1] && q.EtsngCode == 0)
					{
						res = false;
						mes[1] = false;
						OnValidatedMessage(q, "Cargo", 1, ErrorStateEnum.Critical);
					}
					if (mes[2] && q.GngCode == 0)
					{
						res = false;
						mes[2] = false;
						OnValidatedMessage(q, "Cargo", 2, ErrorStateEnum.Critical);
					}
				}

				// Compatibility of cargo class with the rolling stock is checked only once an
				// ETSNG code is set; such mismatches are warnings and do not change res.
				if (q.EtsngCode > 0)
				{
					if (mes[4] && q.CargoBulk && (box.RsType.AllowedCargo & CargoClassEnum.BulkCargo) != CargoClassEnum.BulkCargo)
					{
						mes[4] = false;
						OnValidatedMessage(q, "Cargo", 4, ErrorStateEnum.Warning);
					}

					if (mes[5] && q.CargoPerishable && (box.RsType.AllowedCargo & CargoClassEnum.PerishableCargo) != CargoClassEnum.PerishableCargo)
					{
						mes[5] = false;
						OnValidatedMessage(q, "Cargo", 5, ErrorStateEnum.Warning);
					}

					if (mes[6] && q.Oversize.IsOversized && (box.RsType.AllowedCargo & CargoClassEnum.OversizedCargo) != CargoClassEnum.OversizedCargo)
					{
						mes[6] = false;
						OnValidatedMessage(q, "Cargo", 6, ErrorStateEnum.Warning);
					}

					if (mes[7] && q.CargoDangerous && (box.RsType.AllowedCargo & CargoClassEnum.DangerousCargo) != CargoClassEnum.DangerousCargo)
					{
						mes[7] = false;
						OnValidatedMessage(q, "Cargo", 7, ErrorStateEnum.Warning);
					}
				}
			});
			return res;
		}

		/// <summary>
		/// скомпоновать автоговоря описание накладной - для загрузки в статус
		/// </summary>
		/// <returns></returns>
		private string GetDefDescription()
		{
			// Returns an empty string unless the last Validate succeeded.
			if (_validated == false)
			{
				return string.Empty;
			}
			_sb.Clear();

			_sb.AppendFormat("{0}: {1} - {2}", CodeMsg.Common_Route, _routeHeader.StationFrom.Name, _routeHeader.StationTo.Name);
			if (_routeHeader.ViaStations.Count == 1)
			{
				_sb.AppendFormat(" ({0} {1})", CodeMsg.Cl_AppView_Through, _routeHeader.ViaStations[0].Name);
			}
			else if (_routeHeader.ViaStations.Count > 1)
			{
				string name = string.Format(CodeMsg.Cl_Consignment_ThroughCount, _routeHeader.ViaStations.Count.ToString());
				_sb.AppendFormat(" ({0})", name);
			}
			_sb.Append("\r\n");

			// Uses the first container of the first wagon, or the first wagon, as the sample for
			// the summary.
			BoxBase box = _dispatch.DispatchBaseType == DispatchBaseTypeEnum.Containerload ? (BoxBase)_wagons.Items[0].Containers.Items[0] : _wagons.Items[0];
			Cargo cargo = null;

			if (box.Cargoes.Count > 0)
			{
				cargo = box.Cargoes.Items[0];
				if (cargo.IsEmpty())
				{
					_sb.Append(CodeMsg.Common_Conductors);
				}
				else if (box.Cargoes.Count > 1)
				{
					_sb.AppendFormat("{0}: {1} {2} :", CodeMsg.Common_ETSNG, CodeMsg.Cl_AppView_Multicargo, box.Cargoes.Count.ToString());
					box.Cargoes.Items.ForEach(p =>
					{
						// Codes are zero-padded: 123 gives "000123" (D6) and, for GNG, "00000123"
						// (D8).
						_sb.AppendFormat(" {0} {1},", p.EtsngCode.ToString("D6"), p.EtsngName);
					});
					// Removes the trailing comma left by the last item.
					_sb.Remove(_sb.Length - 1, 1);   // лишняя запятая

					_sb.Append("\r\n");
					_sb.AppendFormat("{0}: {1} {2} :", CodeMsg.Common_GNG, CodeMsg.Cl_AppView_Multicargo, box.Cargoes.Count.ToString());
					box.Cargoes.Items.ForEach(p =>
					{
						_sb.AppendFormat(" {0} {1},", p.GngCode.ToString("D8"), p.GngName);
					});
					_sb.Remove(_sb.Length - 1, 1);   // лишняя запятая
				}
				else
				{
					cargo = box.Cargoes.Items[0];
					_sb.AppendFormat("{0}: {1} {2}\r\n", CodeMsg.Common_ETSNG, cargo.EtsngCode.ToString("D6"), cargo.EtsngName);
					_sb.AppendFormat("{0}: {1} {2}", CodeMsg.Common_GNG, cargo.GngCode.ToString("D8"), cargo.GngName);
				}
				_sb.Append("\r\n");
			}

			_sb.AppendFormat("{0}: {1}, {2}\r\n", CodeMsg.Common_RS, box.Name, AppView.Localizer.GetEnumOwnershipTypeName(box.Ownership));

			return _sb.ToString();
		}

		// вспомогательный объект склейки
		static readonly StringBuilder _sb = new StringBuilder();
		#endregion IVerify Members

		#region private methods
		/// <summary>
		/// установить тип формирования - из упратляющих параметров
		/// </summary>
		private void SetTypeFormation()
		{
			if (_routeHeader == null)
			{
				return;
			}
			// The formation type is overwritten only while auto selection is on.
			if (_routeHeader.TypeFormationAutoSelection && _dispatch != null)
			{
				_routeHeader.TypeFormation = _dispatch.GetDispatchFormationPlan();
			}
		}

		/// <summary>
		/// сравнивает легкую станцию и обычную станцию
		/// </summary>
		/// <param name="stn1"></param>
		/// <param name="stn2"></param>
		/// <returns></returns>
		private bool StnCompare(StationLight stn1, Station stn2)
		{
			// Two nulls count as equal and one null as different; only when both are present are
			// their ids compared.
			bool res = stn1 == null && stn2 == null || stn1 != null && stn2 != null;
			if (res && stn1 != null)
			{
				res = stn1.Id == stn2.StnId;
			}
			return res;
		}

		/// <summary>
		/// перехватить повторяющиеся вызовы изменения параметров
		/// </summary>
		bool _reCall = false;

		/// <summary>
		/// предыдущее кол-во вагонов/контейнеров - для переподписки.
		/// </summary>
		private int oldWagonCount = 0;

		/// <summary>
		/// если изменены параметры отправки - значит изменения все же имели место
		/// </summary>
		private bool _consChanged = false;
		/// <summary>
		/// Starts false, so ConsChanged ignores every set (no new id, no name clearing, no event)
		/// until ConsChangedTracking is switched on.
		/// </summary>
		private bool _consChangedTracking = false;
		#endregion private methods
	}
}
