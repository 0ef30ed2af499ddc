using System;
using System.Collections.Generic;
using System.Linq;
using LordaLia.SelmeRio.Model.RS;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;
using RsType = LordaLia.SelmeRio.DataModel.RollingStockType;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    /// <summary>
    /// Модель диспозиции
    /// </summary>
    public abstract class Dispatch
    {
        internal const DispatchComeBackEnum TypeWagonReturnDef = DispatchComeBackEnum.All;
        private DispatchParameters _parameters = new DispatchParameters();
        private DispatchWagonUsing _wagonUsing = new DispatchWagonUsing();
        private Consignment _parent = null;
        private DispatchViewGroup _viewGroup = null;

        private readonly Predicate<int> _filterEtsngGngCargo = code => true;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public Dispatch() : this(null, null)
        {
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public Dispatch(Consignment parent, DispatchParameters parameters)
        {
            // Set here again even though the property initializer already makes it true;
            // subclasses can override it in their own constructors.
            CargoAlwaysSame = true;
            // Все типы отображения включены
            UItypeSupported = uint.MaxValue;


            _parent = parent;
            // Если параметры предоставлены, то сохраняем их
            if (parameters != null)
            {
                _parameters = parameters;
            }
        }

        #region  Публичные абстрактные свойства


        /// <summary>
        /// Наименование из AppData.xml
        /// </summary>
        public abstract string Name { get; }


        /// <summary>
        /// Предоставление краткого описания диспозиции
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// Получение уникального идентификатора типа диспозиции
        /// </summary>
        public abstract DispatchTypeIdEnum DispatchTypeId { get; }

        /// <summary>
        /// Ключ диспозиции для упрощенного хранения
        /// </summary>
        public abstract string DispatchKey { get; }

        /// <summary>
        /// Получение базового типа диспозиции
        /// </summary>
        public abstract DispatchBaseTypeEnum DispatchBaseType { get; }


        /// <summary>
        /// Категория диспозиции (По ЭТРАН Приложение 29)
        /// </summary>
        public enum DispathCategoryContractsEnum
        {
            /// <summary>
            /// Нет
            /// </summary>
            None = 0,
            /// <summary>
            ///  Одиночная отправка порожнего вагона
            /// </summary>
            WagonSingle = 2,
            /// <summary>
            /// Отправка порожнего маршрута вагонов
            /// </summary>
            Route = 3,
            /// <summary>
            /// Отправка вагонов с контейнерами
            /// </summary>
            ContainerFull = 4,
            /// <summary>
            /// Отправка порожних контейнеров
            /// </summary>
            ContainerEmpty = 5,
            /// <summary>
            /// Групповая отправка порожних вагонов
            /// </summary>
            WagonGroupe = 6,
            /// <summary>
            /// Групповая отправка груженных вагонов со специальными технологическими ограничениями (для ТТ14)
            /// </summary>
            ContainerGroupeSpecial = 7,
            /// <summary>
            /// Отправка контрейлерной SET-платформы
            /// </summary>
            ContainerSet = 8,
            /// <summary>
            /// Отправка по поручению владельца контейнера
            /// </summary>
            ContainerOwners = 9,
            /// <summary>
            /// Возврат адгезионного вагона
            /// </summary>
            Adhesive = 10,
            /// <summary>
            /// Отправка устаревшего порожнего специализированного подвижного состава, 
            /// не вошедшего в ЕТСНГ, полученного в аренду на основании договора аренды
            /// </summary>
            NonUsed = 11,
            /// <summary>
            /// Отправка контейнеров по маршруту
            /// </summary>
            ContainerRoute = 14,
            /// <summary>
            /// Отправка контейнеров по группе
            /// </summary>
            ContainerGroupe = 15,
            /// <summary>
            /// Отправка по плану формирования
            /// </summary>
            TrainFormation = 16,
            // Categories the dispatches name that the list above does not hold; placeholder numbers.
            MiddleContainerLoad = 17,
            MiddleContainerEmpty = 18,
            LocomotiveLoaded = 19,
            LocomotiveAxises = 20,
            NonStandart = 21
        }

        /// <summary>
        /// Тип диспозиции
        /// </summary>
        [Flags]
        public enum DispatchTypeIdEnum : long
        {
            /// <summary>
            /// Вагоны (Отправка вагонов с грузом)
            /// </summary>
            WagonLoad = 1,
            /// <summary>
            /// Вагоны (Отправка порожних вагонов)
            /// </summary>
            WagonEmpty = 2,
            /// <summary>
            /// Контейнеры (Большетонажные Отправка вагонов с контейнерами)
            /// </summary>
            ContainerLargeLoad = 4,
            /// <summary>
            /// Контейнеры (Большетонажные Отправка порожних контейнеров)
            /// </summary>
            ContainerLargeEmpty = 8,
            /// <summary>
            /// Вагоны (Отправка адгезионного вагона)
            /// </summary>
            WagonClutch = 16,
            /// <summary>
            /// Вагоны (Отправка устаревшего порожнего специализированного подвижного состава) 
            /// </summary>
            WagonRsAxises = 32,
            /// <summary>
            /// Контейнеры (Среднетоннажные Отправка вагонов с контейнерами)
            /// </summary>
            ContainerMiddleLoad = 64,
            /// <summary>
            /// Контейнеры (Среднетоннажные Отправка порожних контейнеров)
            /// </summary>
            ContainerMiddleEmpty = 128,
            /// <summary>
            /// Вагоны (Отправка порожнего маршрута с грузовой установкой)
            /// </summary>
            WagonCargoSet = 256,
            /// <summary>
            /// Груз, перевозимый на открытых железнодорожных платформах, 
            /// предназначенный для перевозки автотранспортных средств("пиггибэк") 
            /// в составе транспортно-технологической системы («ПАКЕТ» ККГ)"
            /// </summary>
            WagonPiggyback = 512,
            /// <summary>
            /// Формирование поезда прямого грузового сообщения в составе вагонов с грузом
            /// </summary>
            TrainFormLoad = 1024,
            /// <summary>
            /// Формирование поезда прямого грузового сообщения в составе порожних вагонов
            /// </summary>
            TrainFormEmpty = 2048,
            /// <summary>
            /// Формирование поезда прямого грузового сообщения в составе устаревшего порожнего
            /// специализированного подвижного состава, не вошедшего в ЕТСНГ, полученного в аренду
            /// на основании договора аренды
            /// </summary>
            TrainFormRsAxises = 4096,
            /// <summary>
            /// Формирование поезда организованного порожнего грузового порожнего сообщения
            /// в составе локомотивов (двухсекционных локомотивов)"
            /// </summary>
            TrainFormLoc = 8192
        }

        #endregion

        #region Публичные методы

        /// <summary>
        /// Получить категорию диспозиции
        /// </summary>
        /// <returns></returns>
        public abstract int GetDispatchCategory();

        /// <summary>
        /// Получить информацию об отправке в формате Приложения 29 ЭТРАН
        /// </summary>
        /// <returns></returns>
        public abstract string GetDispatchInfo();

        /// <summary>
        /// Получение коллекций (MultipleRS) с вагонами для массовой постановки 
        /// под станционные пути или определенное направление
        /// </summary>
        /// <param name="wagons"></param>
        public abstract List<List<Wagon>> GetWagonsSet(List<Wagon> wagons);

        /// <summary>
        /// Сбросить назначения вагонам
        /// </summary>
        public abstract void ResetWagons();

        /// <summary>
        /// Корректировка реального веса груза для диспозиций перевозки по одному грузу
        /// </summary>
        /// <returns></returns>
        public abstract void CargosRealWeightCorrected(Cargo source);

        #endregion Публичные методы

        #region  Публичные свойства, поля и события

        /// <summary>
        /// Поддерживаемые группы назначения
        /// </summary>
        public uint UItypeSupported { get; protected set; }

        /// <summary>
        /// Идентификатор группы
        /// </summary>
        public int GroupId { get; protected set; }

        /// <summary>
        /// Порядок сортировки
        /// </summary>
        public int OrderId { get; protected set; }

        /// <summary>
        /// Группа диспозиций из AppData.xml
        /// </summary>
        public DispatchViewGroup ViewGroup
        {
            get => _viewGroup;
            set
            {
                if (_viewGroup != value)
                {
                    _viewGroup = value;
                    // GroupId follows the assigned group so filtering by GroupId stays consistent;
                    // a null group gives 0.
                    GroupId = _viewGroup == null ? 0 : _viewGroup.GroupId;
                }
            }
        }


        /// <summary>
        /// RollingStockId из TypeRSDesc.xsd по умолчанию
        /// </summary>
        public int RsIdDefault { get; protected set; }

        /// <summary>
        /// RollingStockId из TypeRSDesc.xsd по умолчанию для контейнера
        /// </summary>
        public int ContIdDefault { get; protected set; }


        /// <summary>
        /// Параметры назначения
        /// </summary>
        public DispatchParameters Parameters
        {
            get => _parameters;
            set
            {
                _parameters = value;
                // Setting the parameters immediately clears or defaults flags the dispatch does
                // not allow, so the stored object is changed in place.
                ParameterValuesCorrected();
            }
        }

        /// <summary>
        /// Объект родительской консигнации
        /// </summary>
        public Consignment Parent
        {
            get => _parent;
            set => _parent = value;
        }

        /// <summary>
        /// Назначение использования вагона (вагон с грузом и тд.)
        /// </summary>
        public DispatchWagonUsing WagonUsing
        {
            get => _wagonUsing;
            set => _wagonUsing = value;
        }

        /// <summary>
        /// Обязательная инициализация маршрута
        /// (На основании данных этого флага в Wizard-е 
        /// жестко устанавливается страница RouteStationPage)
        /// </summary>
        public bool RouteCalculationRequiredForValidation { get; protected set; }
        /// <summary>
        /// Доступность формы назначения маршрута отправителя
        /// </summary>
        public bool ConsignorsRouteEnabled { get; protected set; } = false;
        /// <summary>
        /// Доступность формы после перенаправления(Деконцентрация)
        /// </summary>
        public bool AfterDeconcentrationEnabled { get; protected set; } = false;
        /// <summary>
        /// Доступность формы для групповой отправки
        /// </summary>
        public bool GroupedDispatchEnabled { get; protected set; } = false;

        /// <summary>
        /// Форма подачи вагонов
        /// </summary>
        public bool WagonsSupplyEnabled { get; protected set; } = false;
        /// <summary>
        /// Доступность формы возвратного вагона
        /// </summary>
        public bool ComebackEnabled { get; protected set; } = false;
        /// <summary>
        /// Доступность формы установки контейнеров
        /// </summary>
        public bool ContSetWagonEnabled { get; protected set; } = false;
        /// <summary>
        /// Форма пересылки вагонов по дорогам
        /// </summary>
        public bool EscortEnabled { get; protected set; } = false;

        /// <summary>
        /// Доступность формы оборудования вагона
        /// </summary>
        public bool WagonEquipmentEnabled { get; protected set; } = false;

        /// <summary>
        /// Форма ввода информации по грузу 
        /// </summary>
        public bool CargoInputEnabled { get; protected set; } = false;
        /// <summary>
        /// Обязательное указание веса груза
        /// </summary>
        public bool CargoWeightNeeded { get; protected set; } = false;
        /// <summary>
        /// Для всех вагонов должен быть указан одинаковый груз
        /// </summary>
        public bool CargoAlwaysSame { get; protected set; } = true;
        /// <summary>
        /// Для всех контейнеров должен быть указан одинаковый 
        /// тип интермодального транспорта
        /// </summary>
        public bool BoxAlwaysIdetical { get; protected set; } = false;
        /// <summary>
        /// Доступность формы назначения вагона (вагон с грузом и тд.)
        /// </summary>
        public bool WagonUsingEnabled { get; protected set; } = false;
        /// <summary>
        /// Форма информации по грузу вагона
        /// На основании данных этого флага в Wizard-е страница WagonCargoPage
        /// будет добавлена после WagonAndRsPage, в противном случае после 
        /// RouteStationPage, а так же для отображения данной формы(Wagons) 
        /// на странице ContainerListEditPage
        /// </summary>
        public bool WagonCargoVisible { get; protected set; } = false;


        /// <summary>
        /// Доступность формы подмены вагонов (перегон грузового состава и подмена вагонов).
        /// Если true то между страницей WagonAndRsPage и RouteStationPge wizard-а будет вставляться 
        /// WagonSubstitutePage.
        /// </summary>
        public bool WagonSubstitutionEnabled { get; protected set; } = false;

        #endregion Публичные свойства, поля и события

        #region Публичные виртуальные методы

        /// <summary>
        /// Форма информации по весу груза
        /// </summary>
        public virtual bool CargoWeightEnabled()
        {
            return !Parameters.IsGroupedDispatch;
        }

        /// <summary>
        /// Создание копии объекта
        /// </summary>
        /// <returns></returns>
        public Dispatch Clone()
        {
            var dispatch = (Dispatch)MemberwiseClone();
            // MemberwiseClone shares Parameters and WagonUsing, so both are replaced with copies;
            // Parent and ViewGroup stay shared with the source.
            dispatch.Parameters = Parameters.Clone();
            dispatch.WagonUsing = WagonUsing.Clone();

            return dispatch;
        }

        /// <summary>
        /// Конструктор упрощенного объекта диспозиции
        /// </summary>
        public DispatchLight GetLightObject()
        {
            return new DispatchLight()
            {
                Name = Name,
                DispatchBaseType = (int)DispatchBaseType,
                DispatchKey = DispatchKey,
                DispatchParameters = Parameters.GetLightObject(),
                DispatchCategory = GetDispatchCategory()
            };
        }
        /// <summary>
        /// Фильтр для Rs. Для Wizard-a (Используется для вагонов и контейнеров)
        /// </summary>
        /// <param name="rsType"></param>
        public virtual bool FilterRollingStock(RsType rsType)
        {
            // BoxType 0 marks a type with no box kind; such types are never offered.
            return rsType != null 
                && rsType.AllowedDispatch.HasFlag(DispatchTypeId) 
                && rsType.BoxType != 0;
        }

        /// <summary>
        /// Фильтр для контейнеров. Для Wizard-a
        /// </summary>
        /// <param name="rsType"></param>
        public virtual bool FilterContainer(RsType rsType)
        {
            return rsType != null 
                && rsType.AllowedDispatch.HasFlag(DispatchTypeId) 
                && rsType.BoxType != 0 
                && (rsType.BoxType & BoxTypeEnum.Container) != 0;
        }

        /// <summary>
        /// Получение фильтра для Rs. Для Wizard-a
        /// </summary>
        /// <param name="cargo"></param>
        public virtual Predicate<RsType> GetFilterRsForCargo(Cargo cargo)
        {
            // No cargo, or empty cargo, puts no restriction on rolling stock.
            if (cargo == null || cargo.IsEmpty())
                return rs => true;

            var cls = CargoClassEnum.Empty;
            var clsBulk = CargoClassEnum.Empty;

            // Bulk cargo requires the BulkCargo bit; non-bulk cargo requires its absence, which is
            // checked through clsBulk.
            if (cargo.CargoBulk)
                cls |= CargoClassEnum.BulkCargo;
            else
                clsBulk = CargoClassEnum.BulkCargo;

            if (cargo.CargoDangerous)
                cls |= CargoClassEnum.DangerousCargo;
            if (cargo.Oversize.IsOversized)
                cls |= CargoClassEnum.OversizedCargo;
            if (cargo.CargoPerishable)
                cls |= CargoClassEnum.PerishableCargo;

            // Every class the cargo needs must be allowed by the stock, for example a dangerous
            // bulk cargo needs both bits set.
            return rs => (rs.AllowedCargo & cls) == cls && (rs.AllowedCargo & clsBulk) == 0;
        }

        /// <summary>
        /// Фильтр для ЕТСНГ. Для Wizard-a
        /// </summary>
        public virtual Predicate<int> GetFilterEtsngCargo()
        {
            return _filterEtsngGngCargo;
        }

        /// <summary>
        /// Фильтр для ГНГ. Для Wizard-a
        /// </summary>
        public virtual Predicate<int> GetFilterGngCargo()
        {
            return _filterEtsngGngCargo;
        }

        /// <summary>
        /// Получение вагона по умолчанию
        /// </summary>
        /// <returns></returns>
        public virtual Wagon GetDispatchWagon(RsType rsType, OwnershipTypeEnum ownership, int regRwAdminId)
        {
            if (!FilterRollingStock(rsType))
            {
                // When the given type does not pass the filter, the default RsIdDefault type is
                // used; this can be null if that id is not in the list.
                rsType = App.DsApp.RollingStockTypes.FirstOrDefault(p => p.RollingStockId == RsIdDefault);
            }
            var res = new Wagon(rsType, ownership, regRwAdminId, false)
            {
                Containers = { Count = 0 }
            };
            return res;
        }

        /// <summary>
        /// Получение вагона по умолчанию
        /// </summary>
        /// <returns></returns>
        public virtual Wagon GetDispatchWagon(Cargo cargo, OwnershipTypeEnum ownership, int regRwAdminId)
        {
            var rs = GetDefaultForCargo(cargo).Item1;
            var res = new Wagon(rs, ownership, regRwAdminId, false) { Containers = { Count = 0 } };
            // The wagon gets a copy, then the caller's cargo weight is set to the wagon's real
            // capacity, so the argument is changed as well.
            res.Cargoes.Add(new Cargo(cargo));
            cargo.RealWeight = res.RealFreightCapacity;
            return res;
        }

        /// <summary>
        /// GetDefaultForCargo выбирает RS по умолчанию для груза
        /// Также при этом можно узнать является вагон теплоизолированным или нет
        /// Логика такая : если у груза уже выбран вагон - то берем его. 
        /// Если даже если у вагона нет перегрузок и важно проверять его очень не важно. 
        /// Важно, что мы безопасно можем проверить на вхождение этого вагона в теплоизолированные 
        /// и после этого наш "сампл груза уже" корректен.
        /// если вагон у груза отсутствует - то мы пытаемся выбать по умолчанию из фильтра. дальше
        /// если нет совместимых с фильтром вагонов - то первый в списке.
        /// Этот метод возвращает описание вагона, и если диспозиция контейнерная - возвращает
        /// еще и первый попавшийся контейнер - иначе null
        /// отделить то, что используем с ним Контейнера - от того, что не используется - можно по принципу
        ///контейнер - не null, но ContainerCount = 0
        /// </summary>
        /// <param name="cargo"></param>
        public virtual Tuple<RsType, RsType> GetDefaultForCargo(Cargo cargo)
        {
            RsType rs = null;
            RsType rsCont = null;

            if (cargo != null && !cargo.IsEmpty())
            {
                var rollingStockid = cargo.RollingStockId;
                var cargoFilter = GetFilterRsForCargo(cargo);

                // Fallback order: the cargo's own stock (skipped when the cargo has no stock id),
                // then the filtered default, then any stock the filter accepts, then the default
                // whatever the filter says.
                rs = (rollingStockid != 0 ? App.DsApp.RollingStockTypes.FirstOrDefault(p => FilterRollingStock(p) && p.RollingStockId == rollingStockid) : null) ??
                    App.DsApp.RollingStockTypes.FirstOrDefault(p => FilterRollingStock(p) && cargoFilter(p) && p.RollingStockId == RsIdDefault) ??
                    App.DsApp.RollingStockTypes.FirstOrDefault(p => FilterRollingStock(p) && cargoFilter(p)) ??
                    App.DsApp.RollingStockTypes.FirstOrDefault(p => p.RollingStockId == RsIdDefault);

                if (DispatchBaseType == DispatchBaseTypeEnum.Containerload)
                {
                    // Same fallback chain for containers, using ContIdDefault.
                    rsCont = App.DsApp.RollingStockTypes.FirstOrDefault(p => FilterContainer(p) && p.RollingStockId == rollingStockid) ??
                        App.DsApp.RollingStockTypes.FirstOrDefault(p => FilterContainer(p) && cargoFilter(p) && p.RollingStockId == ContIdDefault) ??
                        App.DsApp.RollingStockTypes.FirstOrDefault(p => FilterContainer(p) && cargoFilter(p)) ??
                        App.DsApp.RollingStockTypes.FirstOrDefault(p => p.RollingStockId == ContIdDefault);
                }
            }
            else
            {
                // Without cargo, both defaults are returned whatever the dispatch type, so rsCont
                // may be non-null even for wagon dispatches.
                rs = App.DsApp.RollingStockTypes.FirstOrDefault(p => p.RollingStockId == RsIdDefault);
                rsCont = App.DsApp.RollingStockTypes.FirstOrDefault(p => p.RollingStockId == ContIdDefault);
            }

            return new Tuple<RsType, RsType>(rs, rsCont);
        }

        /// <summary>
        /// Проверка маршрута
        /// </summary>
        /// <param name="errMsg"></param>
        public virtual bool CheckRoute(out string errMsg)
        {
            errMsg = null;
            return true;
        }

        /// <summary>
        /// Просуммировать вес груза выбранной консигнации
        /// </summary>
        /// <returns>Вес в кг</returns>
        public virtual double GetCargoTotalWeight()
        {
            if (_parent == null)
            {
                return 0;
            }
            Func<Wagon, double> getWeight;

            if (GroupedDispatchEnabled && _parameters.IsGroupedDispatch)
            {
                // Additional wagons carry no counted cargo in a grouped dispatch.
                getWeight = p => p.WagonAdditional ? 0 : p.Cargoes.GetTotalWeight();
            }
            else
            {
                getWeight = p => p.Cargoes.GetTotalWeight();
            }

            // Outside a grouped dispatch only the first wagon counts, since every wagon is taken
            // to carry the same cargo; with no wagons the result is 0.
            var res = _parent.Wagons.Items.Count > 0 ? getWeight(_parent.Wagons.Items[0]) : 0;

            // Grouped dispatch replaces the first-wagon value with a sum over all non-additional
            // wagons.
            if (GroupedDispatchEnabled && _parameters.IsGroupedDispatch)
            {
                res = 0;
                _parent.Wagons.Items.ForEach(p => res += p.WagonAdditional ? 0 : p.Cargoes.GetTotalWeight());
            }

            return res;
        }

        /// <summary>
        /// Просуммировать количество сопровождающих выбранной консигнации
        /// </summary>
        /// <returns>Количество сопровождающих</returns>
        public virtual int GetTotalEscorts()
        {
            // When escort is disabled the total is 0 whatever the wagons hold.
            if (_parent == null || !EscortEnabled)
                return 0;

            var res = 0;
            // Only grouped dispatch sums every wagon, including additional ones; otherwise only
            // the first wagon's count is taken.
            if (_parameters.IsGroupedDispatch)
                _parent.Wagons.Items.ForEach(p => res += p.EscortCount);
            else if (_parent.Wagons.Items.Count > 0)
                res = _parent.Wagons.Items[0].EscortCount;

            return res;
        }

        /// <summary>
        /// Просуммировать вес оборудования выбранной консигнации
        /// </summary>
        /// <returns>Вес в кг</returns>
        public virtual double GetEquipmentTotalWeight()
        {
            if (_parent == null) { return 0; }
            Func<Wagon, double> getWeight;

            // As for the cargo total, summing requires the parameter flag, not only the
            // capability.
            if (GroupedDispatchEnabled && _parameters.IsGroupedDispatch)
                getWeight = p => p.WagonAdditional ? 0 : p.WagonEquipment.Weight;
            else
                getWeight = p => p.WagonEquipment.Weight;

            var res = _parent.Wagons.Items.Count > 0 ? getWeight(_parent.Wagons.Items[0]) : 0;

            if (GroupedDispatchEnabled && _parameters.IsGroupedDispatch)
            {
                res = 0;
                _parent.Wagons.Items.ForEach(p => res += p.WagonAdditional ? 0 : p.WagonEquipment.Weight);
            }

            return res;
        }


        /// <summary>
        /// Просуммировать вес тары выбранной консигнации
        /// </summary>
        /// <returns>Вес в кг</returns>
        public virtual double GetTareTotalWeight()
        {
            if (_parent == null) { return 0; }
            Func<Wagon, double> getWeight;

            // Same rule as for equipment: the sum applies only when grouped dispatch is both
            // allowed and chosen; otherwise the first wagon's tare is used.
            if (GroupedDispatchEnabled && _parameters.IsGroupedDispatch)
                getWeight = p => p.WagonAdditional ? 0 : p.TareWeight;
            else
                getWeight = p => p.TareWeight;

            var res = _parent.Wagons.Items.Count > 0 ? getWeight(_parent.Wagons.Items[0]) : 0;

            if (GroupedDispatchEnabled && _parameters.IsGroupedDispatch)
            {
                res = 0;
                _parent.Wagons.Items.ForEach(p => res += p.WagonAdditional ? 0 : p.TareWeight);
            }

            return res;
        }

        /// <summary>
        /// Получить план формирования для диспозиции
        /// </summary>
        /// <returns>План формирования</returns>
        public virtual FormationPlanEnum GetDispatchFormationPlan()
        {
            return FormationPlanEnum.Wagon;
        }

        #endregion  Публичные виртуальные методы

        #region  Скрытые методы

        private void ParameterValuesCorrected()
        {
            // A null parameters object is accepted and left as is.
            if (_parameters == null)
            {
                return;
            }

            if (!ConsignorsRouteEnabled)
            {
                _parameters.IsConsignorsRoute = false;
            }

            if (!AfterDeconcentrationEnabled)
            {
                _parameters.IsAfterDeconcentration = false;
            }

            if (!GroupedDispatchEnabled)
            {
                _parameters.IsGroupedDispatch = false;
            }

            // A dispatch that allows a comeback never keeps None; it is switched to All, while any
            // other chosen value is kept.
            if (ComebackEnabled && _parameters.IsComeback == DispatchComeBackEnum.None)
            {
                _parameters.IsComeback = TypeWagonReturnDef;
            }
            else if (!ComebackEnabled)
            {
                // Without comeback support the flag is forced to None.
                _parameters.IsComeback = DispatchComeBackEnum.None;
            }

            if (!ContSetWagonEnabled)
                _parameters.IsContSetWagon = false;
        }

        #endregion Скрытые методы

    }
}
