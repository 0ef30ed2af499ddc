/*
 * Acts as a static front over one AppModel instance and the database layer (DatabaseModelManager).
 * GetModelOnDate must run first: it creates the model and loads its DbModel, and nearly every
 * other member then reads _appModel for in-memory lookups, the working date or the Calculator.
 * Calculation methods check their input, fetch user currency rates for the requested date and pass
 * the work to the Calculator with the UI culture name and a result key. When work has started,
 * they show the progress form. User route templates, consignment templates and the calculation
 * archive are loaded lazily under one shared lock, and the two template collections write their
 * Add and Remove changes back to the database. Exit stops the Calculator, drops the template
 * caches and closes the database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LordaLia.Tariff.TariffProviderContracts;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Calculation;
using LordaLia.SelmeRio.Model.Map;
using LordaLia.SelmeRio.Model.RouteModel;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.Update;
using LordaLia.SelmeRio.View;
using CurrencyRate = LordaLia.SelmeRio.DataModel.CurrencyRate;

namespace LordaLia.SelmeRio.Model
{
    /// <summary>
    /// Apart from GetModelOnDate, GetDataVersion, GetCurrencyRatio and the rate and note
    /// pass-throughs, members dereference _appModel and its DbModel, so they fail with a null
    /// reference until GetModelOnDate has run.
    /// </summary>
    internal static class AppModelManager
    {
        /// <summary>
        /// One lock is shared by all three lazy loaders, so loading one cache holds up a first load
        /// of any other cache until it finishes.
        /// </summary>
        private static readonly object s_lock = new object();

        /// <summary>
        /// Split on '*', this gives the four accepted tariff class strings.
        /// GetAllowableTariffClasses and IsTariffClassAllowable both read from this one value.
        /// </summary>
        private static readonly string _tariffClassValidatedString = "ВН*1*2*3";

        /// <summary>
        /// Stays null until GetModelOnDate assigns it. After that it is never replaced; only its
        /// working date changes.
        /// </summary>
        private static AppModel _appModel = null;

        /// <summary>
        /// Creates the single model for the given date, then loads its DbModel for the working date
        /// the new model reports. A second call throws, so this must be called once, at startup.
        /// </summary>
        public static AppModel GetModelOnDate(DateTime actualWorkingDate)
        {
            if (_appModel != null)
                throw new ApplicationException("The methord is used for first models loading only.");

            _appModel = AppModel.GeInstance(actualWorkingDate);
            _appModel.DbModel = DatabaseModelManager.GetDbModel(_appModel.ActualWorkingDate);
            return _appModel;
        }

        /// <summary>
        /// If the new date falls inside [ActualFromDate, ActualToDate), the date is set on the
        /// calling thread and null is returned, so callers must allow for a null Task. Any other
        /// date, including ActualToDate itself, is set on a background task instead.
        /// </summary>
        public static Task ChangeModelWorkingDate(DateTime newDate)
        {
            if (_appModel.ActualFromDate <= newDate && newDate < _appModel.ActualToDate)
            {
                _appModel.ActualWorkingDate = newDate;
                return null;
            }
            else
            {
                // The flag is raised before the task starts and lowered inside the task after the
                // assignment, so it stays true for the whole background change.
                ExitManager.TasksPerformed = true;
                return Task.Factory.StartNew(() =>
                                             {
                                                 _appModel.ActualWorkingDate = newDate;
                                                 ExitManager.TasksPerformed = false;
                                             });
            }
        }

        /// <summary>
        /// Looks up the same rolling stock id again in the current DbModel, so a caller holding an
        /// object from earlier data gets the matching current instance. If that id is gone, it
        /// returns null.
        /// </summary>
        public static RollingStockType RefreshRsType(RollingStockType oldObj)
        {
            if (oldObj == null) return null;

            int id = oldObj.RollingStockId;
            return _appModel.DbModel.RollingStockTypes.FirstOrDefault(p=>p.RollingStockId == id);
        }

        public static Version GetDataVersion(bool appData) => DatabaseModelManager.GetDataVersion(appData);

        /// <summary>
        /// The null-conditional calls let this run even before a model exists. Clearing the two
        /// template caches means the next Get call reloads them from the database.
        /// </summary>
        public static void Exit()
        {
            _appModel?.Calculator?.Exit();
            _userRouteHeaderTemplates = null;
            _userConsTemplates = null;
            DatabaseModelManager.DbClose();
        }

        #region Calculations

        public static ResultCalculationEnum ClientCalculationCountAsync(string clientId, string calculationsKey) => _appModel.Calculator.ClientCalculationCountAsync(clientId, calculationsKey);

        /// <summary>
        /// Validate runs only when the header is not already marked valid. Invalid input is
        /// reported before the configuration check, so a bad header gives ErrorInParameters even
        /// when route pre-calculation is switched off.
        /// </summary>
        public static ResultCalculationEnum CalculateRouteAsync(DateTime onDate, RouteHeader header, string calculationsKey)
        {
            if (!header.Validated && !header.Validate()) return ResultCalculationEnum.ErrorInParameters;
            if (!App.AppCnf.TariffProviderPreCalculateRoute) return ResultCalculationEnum.ErrorNotSupported;

            // Only the header's light object and the current UI culture name are passed on. The
            // Calculator never receives the full header.
            return _appModel.Calculator.CalculateRouteAsync(onDate, header.GetLightObject(), App.CurrentUICulture.Name, calculationsKey);
        }

        public static ResultCalculationEnum CalculateRouteConsAsync(DateTime onDate, RouteHeaderCons header, string calculationsKey)
        {
            if (!header.Validated && !header.Validate()) return ResultCalculationEnum.ErrorInParameters;
            if (!App.AppCnf.TariffProviderPreCalculateRoute) return ResultCalculationEnum.ErrorNotSupported;

            return _appModel.Calculator.CalculateRouteConsAsync(onDate, header.GetLightObject(), App.CurrentUICulture.Name, calculationsKey);
        }

        /// <summary>
        /// Unlike the single-header overloads, this one does no per-header validation and no
        /// configuration check. It rejects only a null or empty list.
        /// </summary>
        public static ResultCalculationEnum CalculateRouteConsAsync(DateTime onDate, List<RouteHeaderConsLight> headers, string calculationsKey)
        {
            if (headers == null || headers.Count == 0) return ResultCalculationEnum.ErrorInParameters;

            return _appModel.Calculator.CalculateRouteConsAsync(onDate, headers, App.CurrentUICulture.Name, calculationsKey);
        }

        /// <summary>
        /// The consignment goes to the route-aware calculation only when a custom route is set,
        /// flagged custom and already calculated; otherwise the standard calculation is used. Rates
        /// are always fetched for onDate.
        /// </summary>
        public static ResultCalculationEnum CalculateConsignmentAsync(DateTime onDate, Consignment cons, string key)
        {
            if (cons == null) return ResultCalculationEnum.ErrorInParameters;

            ResultCalculationEnum result;
            if (cons.CustomRoute != null && cons.CustomRoute.IsCustomRoute && cons.CustomRoute.IsCalculated())
                result = _appModel.Calculator.CalculateConsWithRouteAsync(onDate, cons.GetLightObject(), cons.CustomRoute, GetActualCurrencyRates(onDate), App.CurrentUICulture.Name, key);
            else
                result = _appModel.Calculator.CalculateConsAsync(onDate, cons.GetLightObject(), GetActualCurrencyRates(onDate), App.CurrentUICulture.Name, key);

            // The progress form opens only when the Calculator accepted the request. Any other
            // result is returned without showing it.
            if (result == ResultCalculationEnum.Success) AppView.ShowHideProgressForm(true);
            return result;
        }

        /// <summary>
        /// A null route or one not flagged custom sends the consignment to the standard
        /// calculation.
        /// </summary>
        public static ResultCalculationEnum CalculateConsignmentAsync(DateTime onDate, ConsLight cons, RouteConsLight route, string key)
        {
            if (cons == null) return ResultCalculationEnum.ErrorInParameters;

            ResultCalculationEnum result;
            if (route == null || !route.IsCustomRoute)
                result = _appModel.Calculator.CalculateConsAsync(onDate, cons, GetActualCurrencyRates(onDate), App.CurrentUICulture.Name, key);
            else
                result = _appModel.Calculator.CalculateConsWithRouteAsync(onDate, cons, route, GetActualCurrencyRates(onDate), App.CurrentUICulture.Name, key);

            if (result == ResultCalculationEnum.Success) AppView.ShowHideProgressForm(true);
            return result;
        }

        /// <summary>
        /// Queues one calculation per (archive item, date) pair. Each uses the key "AddToArchive*"
        /// plus the item id; for example, id 42 gives "AddToArchive*42", so each result can be
        /// matched to its archive entry. Results of the individual calls are ignored.
        /// </summary>
        public static void ReCalculateAndRemoveConsignmentAsync(ConsLight cons, RouteConsLight route,
                                                                IEnumerable<(long archiveItemId, DateTime calcDate)> calcs)
        {
            // calcs is enumerated here and again in the loop, so a lazy sequence is evaluated
            // twice.
            if (cons == null || calcs == null || calcs.Count()==0) return;

            foreach (var calc in calcs)
            { 
                if (route == null || !route.IsCustomRoute)
                    _appModel.Calculator.CalculateConsAsync(calc.calcDate, cons, GetActualCurrencyRates(calc.calcDate), App.CurrentUICulture.Name, string.Format("AddToArchive*{0}", calc.archiveItemId));
                else
                    _appModel.Calculator.CalculateConsWithRouteAsync(calc.calcDate, cons, route, GetActualCurrencyRates(calc.calcDate), App.CurrentUICulture.Name, string.Format("AddToArchive*{0}", calc.archiveItemId));
            }

            // Progress is shown when the Calculator reports pending operations, not when a call
            // here succeeded, so it also appears for work queued elsewhere.
            if (_appModel.Calculator.AsyncOperationCount > 0) AppView.ShowHideProgressForm(true);
        }

        /// <summary>
        /// Every date is queued under the same plain key "AddToArchive", so results are told apart
        /// only by their date. Rates are fetched again for each date.
        /// </summary>
        public static void ReCalculateConsignmentAsync(ConsLight cons, RouteConsLight route, IEnumerable<DateTime> dates)
        {
            if (cons == null || dates == null || dates.Count() == 0) return;

            const string calcKey = "AddToArchive";
            foreach (var calcDate in dates)
            {
                if (route == null || !route.IsCustomRoute)
                    _appModel.Calculator.CalculateConsAsync(calcDate, cons, GetActualCurrencyRates(calcDate), App.CurrentUICulture.Name, calcKey);
                else
                    _appModel.Calculator.CalculateConsWithRouteAsync(calcDate, cons, route, GetActualCurrencyRates(calcDate), App.CurrentUICulture.Name, calcKey);
            }

            if (_appModel.Calculator.AsyncOperationCount > 0) AppView.ShowHideProgressForm(true);
        }

        /// <summary>
        /// All consignments are calculated on one date, so the rates are fetched once and shared by
        /// every call.
        /// </summary>
        public static void ReCalculateConsignmentAsync(IEnumerable<(ConsLight cons, RouteConsLight route)> lstCons, DateTime onDate)
        {
            if (lstCons == null || lstCons.Count() == 0) return; 

            const string calcKey = "AddToArchive";
            var rates = AppModelManager.GetActualCurrencyRates(onDate);
            foreach (var item in lstCons)
            {
                var cons = item.cons;
                var route = item.route;

                if (route == null || !route.IsCustomRoute)
                    _appModel.Calculator.CalculateConsAsync(onDate, cons, rates, App.CurrentUICulture.Name, calcKey);
                else
                    _appModel.Calculator.CalculateConsWithRouteAsync(onDate, cons, route, rates, App.CurrentUICulture.Name, calcKey);
            }

            if (_appModel.Calculator.AsyncOperationCount > 0) AppView.ShowHideProgressForm(true);
        }

        public static LordaLia.Tariff.TariffProviderContracts.Consignment TestGetTariffCons(ConsLight cons) => _appModel.Calculator.TestGetTariffCons(cons);
        public static LordaLia.Tariff.TariffProviderContracts.Route TestGetTariffRouteCons(RouteLight route) => _appModel.Calculator.TestGetTariffRouteCons(route);
        #endregion Calculations

        #region Stations, Roads, RwAdmins, Countries
        /// <summary>
        /// Only text that parses as an integer station id can match; for example, "123" looks up id
        /// 123. Non-numeric text or an unknown id gives null.
        /// </summary>
        public static Station GetStation(string station) =>
            int.TryParse(station, out int id) && _appModel.DbModel.Stations.TryGetValue(id, out Station result) ? result : null;

        public static Station GetStation(int stationId)
        {
            _appModel.DbModel.Stations.TryGetValue(stationId, out Station result);
            return result;
        }

        public static Country GetCountry(int countryId) => _appModel.DbModel.Countries.FirstOrDefault(p => p.CountryId == countryId);

        /// <summary>
        /// Entries with CountryId zero or below are left out, and the rest are sorted by NameShort.
        /// A new list is built on each call.
        /// </summary>
        public static List<Country> GetCountriesOnly() => _appModel.DbModel.Countries.Where(p => p.CountryId > 0).OrderBy(q => q.NameShort).ToList();

        public static Image GetCountryFlag(int countryId) => _appModel.DbModel.Countries.FirstOrDefault(p => p.CountryId == countryId)?.CountryFlag;
        #endregion Stations, Roads, RwAdmins, Countries

        #region BorderCountries
        /// <summary>
        /// The map is keyed by station id, so this returns the border country tied to that station,
        /// or null when none is stored.
        /// </summary>
        public static Country GetBorderCountry(int expStationId)
        {
            _appModel.DbModel.BorderCountries.TryGetValue(expStationId, out Country result);
            return result;
        }
        #endregion BorderCountries

        #region Currencies
        /// <summary>
        /// Id 0 returns null without searching.
        /// </summary>
        public static Currency GetCurrency(int currencyId) => currencyId == 0 ? null : _appModel.DbModel.Currencies.FirstOrDefault(p => p.CurrencyId == currencyId);

        /// <summary>
        /// Returns an empty string, not null, when the currency is unknown.
        /// </summary>
        public static string GetCurrencyAbb(int currencyId)
        {
            Currency currency = GetCurrency(currencyId);
            return currency == null ? string.Empty : currency.AbbreviationLat;
        }

        public static Currency GetCurrencyByCountry(int countryId)
        {
            if (countryId == 0) return null;
            return _appModel.DbModel.Currencies.FirstOrDefault(p => p.Country.CountryId == countryId);
        }

        /// <summary>
        /// The converter is given GetCurrencyRatio as its ratio source together with the date.
        /// </summary>
        public static ICostConverter GetCurrencyConverter(DateTime onDate) => new CostConverter(onDate, GetCurrencyRatio);

        public static decimal GetCurrencyRatio(int currencyIdFrom, int currencyIdTo, DateTime onDate, int costCountry) => DatabaseModelManager.GetCurrencyRatio(currencyIdFrom, currencyIdTo, onDate, costCountry);
        #endregion Currencies 

        #region Gng, Etsng
        /// <summary>
        /// Searches by id first, then falls back to the code. For example, gngId 0 with gngCode 5
        /// skips the id search and matches GNG 5. If both are zero or below, it returns null.
        /// </summary>
        public static GngElement GetGng(int gngId, int gngCode)
        {
            GngElement gng = null;
            if (gngId > 0)
                gng = _appModel.DbModel.Gng.FirstOrDefault(p => p.Id == gngId);
            if (gng == null && gngCode > 0)
                gng = _appModel.DbModel.Gng.FirstOrDefault(p => p.GNG == gngCode);
            return gng;
        }

        public static List<GngElement> GetGngByEtsng(int etsng)
        {
            // The true flag asks for the ETSNG-to-GNG direction on the working date;
            // GetEtsngCodeByGng uses false for the reverse. The returned codes are then matched
            // against the in-memory GNG list, and codes with no GNG entry are dropped.
            List<int> codes = DatabaseModelManager.EtsngGngRelation(etsng, true, _appModel.ActualWorkingDate);
            return _appModel.DbModel.Gng.FindAll(p => codes.Exists(q => q == p.GNG));
        }

        public static GngElement GetGngByEtsngFirstOnly(int etsng)
        {
            // A non-positive code passed on makes GetGng return null.
            int code = DatabaseModelManager.EtsngGngRelationFirstOnly(etsng, true, _appModel.ActualWorkingDate);
            return GetGng(0, code);
        }

        public static List<RwAdmin> GetEtsngRwAdmins()
        {
            // Keeps only admins flagged as ETSNG directories and sorts them by country short name.
            var rwAdmins = _appModel.DbModel.RwAdmins.Where(p=>p.IsDirectoryEtsng).ToList();
            rwAdmins.Sort(new Comparison<RwAdmin>(RwAdmin.CompareByCountryNameShort));
            return rwAdmins;
        }

        public static List<EtsngElement> GetEtsngList(RwAdmin rwAdmin)
        {
            // A null admin, or the default one, is served from the in-memory ETSNG list as a copy.
            // Any other admin is read from the database for the working date.
            if (rwAdmin == null || rwAdmin.RwAdminId == _appModel.DefEtsngRwAdmin.RwAdminId)
                return _appModel.DbModel.Etsng.ToList();
            else
                return DatabaseModelManager.GetEtsngList(_appModel.ActualWorkingDate, rwAdmin);
        }

        public static EtsngElement GetEtsng(int etsngId, int etsng) => GetEtsng(_appModel.DefEtsngRwAdmin, etsngId, etsng);

        /// <summary>
        /// rwAdmin must not be null, because it is dereferenced at once.
        /// </summary>
        public static EtsngElement GetEtsng(RwAdmin rwAdmin, int etsngId, int etsng)
        {
            // Only the default admin's ETSNG list is kept in memory, so any other admin is queried
            // from the database.
            if (_appModel.DefEtsngRwAdmin.RwAdminId != rwAdmin.RwAdminId)
                return DatabaseModelManager.GetEtsng(_appModel.ActualWorkingDate, rwAdmin, etsngId, etsng);

            EtsngElement etsngElement = null;
            // Same order as GetGng: first by id, then by code, and null when neither value is
            // positive or neither matches.
            if (etsngId > 0) etsngElement = _appModel.DbModel.Etsng.FirstOrDefault(p => p.Id == etsngId);
            if (etsngElement == null && etsng > 0) etsngElement = _appModel.DbModel.Etsng.FirstOrDefault(p => p.ETSNG == etsng);
            return etsngElement;
        }

        public static List<int> GetEtsngCodeByGng(int gng) => DatabaseModelManager.EtsngGngRelation(gng, false, _appModel.ActualWorkingDate);

        public static int GetEtsngCodeByGngFirsOnly(int gng) => DatabaseModelManager.EtsngGngRelationFirstOnly(gng, false, _appModel.ActualWorkingDate);
        #endregion //Gng,Etsng 

        #region Other
        /// <summary>
        /// Builds a new list on each call, so callers can change it without affecting the shared
        /// string.
        /// </summary>
        public static List<string> GetAllowableTariffClasses() => _tariffClassValidatedString.Split('*').ToList();

        public static ValueTuple<string, byte[]> GetReasonContent(int reasonId) => DatabaseModelManager.GetReasonContent(reasonId);

        public static Tuple<string, byte[]> GetMapObjectContent(MapObjectTypeBase mapObject) => DatabaseModelManager.GetMapObjectContent(mapObject);

        /// <summary>
        /// The whole model is passed, not only its DbModel.
        /// </summary>
        public static CoeffClassifier GetCoeffClassifier(DateTime onDate) => DatabaseModelManager.GetCoeffClassifier(onDate, _appModel);

        /// <summary>
        /// etsngElement must not be null.
        /// </summary>
        public static DangerClassifierElement GetDangerClassifierElement(EtsngElement etsngElement)
            => GetDangerClassifierElement(etsngElement.DangerClass, etsngElement.DangerSubClass);

        public static DangerClassifierElement GetDangerClassifierElement(int dangerClass, int dangerSubClass) =>
           _appModel.DbModel.DangerClassifierElements.FirstOrDefault(p => p.DangerClass == dangerClass && p.DangerSubClass == dangerSubClass);

        public static RollingStockType GetRsType(int rsTypeId)
            => _appModel.DbModel.RollingStockTypes.FirstOrDefault(p => p.RollingStockId == rsTypeId);

        public static Road GetRoad(int roadId)
            => _appModel.DbModel.Roads.FirstOrDefault(p => p.RoadId == roadId);

        /// <summary>
        /// Ids 0 and 1 are excluded. An admin is kept only if at least one road with a positive
        /// RoadId belongs to it; visibleOnly adds the Visible filter on top.
        /// </summary>
        public static List<RwAdmin> GetRwAdminsActual(bool visibleOnly)
        {
            if (visibleOnly) return _appModel.DbModel.RwAdmins.Where(p => p.RwAdminId > 1 && p.Visible && _appModel.DbModel.Roads.FirstOrDefault(q => p.RwAdminId == q.RwAdmin.RwAdminId && q.RoadId > 0) != null).ToList();
            else return _appModel.DbModel.RwAdmins.Where(p => p.RwAdminId > 1 && _appModel.DbModel.Roads.FirstOrDefault(q => p.RwAdminId == q.RwAdmin.RwAdminId && q.RoadId > 0) != null).ToList();
        }

        public static RwAdmin GetRwAdmin(int rwAdminId)
            => _appModel.DbModel.RwAdmins.FirstOrDefault(p => p.RwAdminId == rwAdminId);

        public static string GetRwAdminAbb(int rwAdminId)
        {
            var rwAdmin = GetRwAdmin(rwAdminId);
            // Returns "???" for an unknown admin instead of null, so the result can be shown
            // directly.
            return rwAdmin != null ? rwAdmin.Abbreviation : "???";
        }

        public static OwnerElement GetOwner(int ownerId)
        => _appModel.DbModel.Owners.FirstOrDefault(p=>p.Id == ownerId);

        public static string GetNameCountry(int code) => GetCountry(code)?.NameShort ?? "???";

        internal static bool IsReasonExist(long ReasonId) => DatabaseModelManager.IsReasonExist(ReasonId);

        /// <summary>
        /// This is an exact, case-sensitive match against the split list. For example, "1" is
        /// accepted and "4" is not.
        /// </summary>
        public static bool IsTariffClassAllowable(string tariff) => _tariffClassValidatedString.Split('*').Contains(tariff);

        /// <summary>
        /// Object type 0 means station and 1 means map object. Notes for both kinds share one
        /// store, keyed by type and id.
        /// </summary>
        public static string GetObjectNote(Station station) => GetUserObjectNote(0, station.StationId);

        public static string GetObjectNote(MapObject obj) => GetUserObjectNote(1, obj.Id);

        public static void UserObjectNoteSave(Station station) => UserObjectNoteSave(0, station.StationId, station.Note);

        public static void UserObjectNoteSave(MapObject obj) => UserObjectNoteSave(1, obj.Id, obj.Note);

        private static string GetUserObjectNote(int objType, long objId) => DatabaseModelManager.GetUserObjectNote(objType, objId);

        private static void UserObjectNoteSave(int objType, long objId, string note) => DatabaseModelManager.UserObjectNoteSave(objType, objId, note);
        #endregion
  
        #region Rates
        public static DateTime GetDateLastUpdateRates() => DatabaseModelManager.GetDateLastUpdateRates();
   
        public static bool InstallRatesUpdate(DateTime onDate, List<RateItem> rates) => DatabaseModelManager.InstallRatesUpdate(onDate, rates);

        public static List<CurrencyRate> GetCurrencyRate(Currency currency) => DatabaseModelManager.GetCurrencyRate(currency, _appModel.DbModel);

        public static List<CurrencyRate> GetCurrencyRate(Currency currency, DateTime? dateFrom, DateTime? dateTo, bool onlyLast)
            => DatabaseModelManager.GetCurrencyRate(currency, _appModel.DbModel, dateFrom, dateTo, onlyLast);

        public static void CurrencyRateAdd(CurrencyRate newItem) => DatabaseModelManager.CurrencyRateAdd(newItem);

        public static void CurrencyRateUpdate(CurrencyRate item) => DatabaseModelManager.CurrencyRateUpdate(item);

        public static void CurrencyRateDelete(CurrencyRate item) => DatabaseModelManager.CurrencyRateDelete(item);

        /// <summary>
        /// Used by every calculation method. It supplies the user currency rates that apply on the
        /// given date.
        /// </summary>
        private static LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] GetActualCurrencyRates(DateTime onDate) => DatabaseModelManager.GetActualUserCurrencyRates(onDate);
        #endregion UserRates

        #region Routes
        /// <summary>
        /// Filled on first request and reset to null by Exit.
        /// </summary>
        private static ObservableCollection<RouteHeaderTitleElement> _userRouteHeaderTemplates = null;
        /// <summary>
        /// Double-checked lazy load: the unlocked check skips the lock once the cache is filled.
        /// The locked check stops a second thread from loading it again. Each template gets the
        /// flags of its start and end stations' countries, when a station and its country are
        /// found.
        /// </summary>
        public static ObservableCollection<RouteHeaderTitleElement> GetUserRouteHeaderTemplates()
        {
            if (_userRouteHeaderTemplates == null)
            {
                Monitor.Enter(s_lock);
                if (_userRouteHeaderTemplates == null)      //Double checked
                {
                    ObservableCollection<RouteHeaderTitleElement> temp = DatabaseModelManager.GetUserRouteHeaderTemplates();
                    foreach (var item in temp)
                    {
                        Station station = GetStation(item.StnFromEsr);
                        if (station != null && station.Country != null)
                            item.StnFromFlag = station.Country.CountryFlag;

                        station = GetStation(item.StnToEsr);
                        if (station != null && station.Country != null)
                            item.StnToFlag = station.Country.CountryFlag;
                    }
                    // The handler is attached before the collection is published, so every Add or
                    // Remove made through the returned collection reaches the database.
                    temp.CollectionChanged += UerRouteHeaderTemplates_CollectionChanged;
                    // The collection is assigned only after it is fully prepared, so the unlocked
                    // check never hands out a half-built one.
                    System.Threading.Interlocked.Exchange<ObservableCollection<RouteHeaderTitleElement>>(ref _userRouteHeaderTemplates, temp);
                }
                // The handler is attached while the lock is held, only by the caller that fills
                // the collection, so it is attached once.
                Monitor.Exit(s_lock);
            }
            return _userRouteHeaderTemplates;
        }

        /// <summary>
        /// Only Add and Remove are written back, with Add also storing the working date. Replace,
        /// Move and Reset are ignored, so clearing the collection deletes nothing from the
        /// database.
        /// </summary>
        private static void UerRouteHeaderTemplates_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (RouteHeaderTitleElement item in e.NewItems)
                    DatabaseModelManager.UserRouteHeaderTemplateAdd(_appModel.ActualWorkingDate, item);
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                foreach (object item in e.OldItems)
                    DatabaseModelManager.UserRouteHeaderTemplateDelete((RouteHeaderTitleElement)item);
            }
        }
        #endregion Routes

        #region ConsTemplates
        private static ObservableCollection<ConsTitleElement> _userConsTemplates = null;
        /// <summary>
        /// Same double-checked pattern as the route templates. Here the titles are localized before
        /// the change handler is attached and the collection is published.
        /// </summary>
        public static ObservableCollection<ConsTitleElement> GetUserConsTemlates()
        {
            if (_userConsTemplates == null)
            {
                Monitor.Enter(s_lock);
                if (_userConsTemplates == null)     //Double checked
                {
                    var temp = DatabaseModelManager.GetUserConsTemplates();
                    AppView.Localizer.LocalConsTitles(temp);
                    temp.CollectionChanged += UerConsTemplates_CollectionChanged;
                    System.Threading.Interlocked.Exchange<ObservableCollection<ConsTitleElement>>(ref _userConsTemplates, temp);
                }
                Monitor.Exit(s_lock);
            }
            return _userConsTemplates;
        }

        /// <summary>
        /// Mirrors the route-template handler: Add and Remove reach the database, and other actions
        /// are ignored.
        /// </summary>
        private static void UerConsTemplates_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                    DatabaseModelManager.UserConsTemplatesAdd((ConsTitleElement)item);
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                foreach (object item in e.OldItems)
                    DatabaseModelManager.UserConsTemplatesDelete((ConsTitleElement)item);
            }
        }
        #endregion//ConsTemplates
        
        #region CalcArchive

        /// <summary>
        /// Exit does not reset this cache, unlike the two template caches.
        /// </summary>
        private static  DocArchive _userDocCalcArchive = null;
        /// <summary>
        /// Loads the archive records, localizes their titles, then wraps them in a DocArchive
        /// before publishing. It uses the same double-checked locking as the template loaders.
        /// </summary>
        public static DocArchive GetUserDocArchive()
        {
            if (_userDocCalcArchive == null)
            {
                Monitor.Enter(s_lock);
                if (_userDocCalcArchive == null)     //Double checked
                {
                    var arch =  DatabaseModelManager.GetUserDocCalcArchive();
                    AppView.Localizer.LocalConsTitles(arch);
                    DocArchive dArch = new DocArchive(arch);
                    System.Threading.Interlocked.Exchange<DocArchive>(ref _userDocCalcArchive, dArch);
                }
                Monitor.Exit(s_lock);
            }
            return _userDocCalcArchive;
        }

    }
    #endregion //CalcArchive
}
