/*
 * Wraps an AppDataRepository to serve reference data such as countries, currencies, stations,
 * roads, railway administrations, cargo codes and danger classes, mostly by forwarding lookups to
 * it. Load must run first: it fills the repository and builds the CoeffClassifier that
 * GetNewConsignmentFromProfile needs. Some lookups add filtering, sorting or a placeholder for a
 * missing record. A new consignment is built from the default dispatch, the repository's rolling
 * stock types and the current profile. Log messages go through the injected delegate, and
 * SelectedObjectChanged is raised only when a caller asks for it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LordaLia.SelmeRio.Data.DataRepository;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Dispatches;

namespace LordaLia.SelmeRio.Services
{
    sealed internal class AppDService
    {
        private readonly AppDataRepository _repoAppData;

        public AppDService(AppDataRepository repoAppData, AppConfigurator cnf, Action<AppLoggingEnum, string, string> logSave)
        {
            _repoAppData = repoAppData;
            _cnf = cnf;
            // A null logger is replaced by a no-op lambda, so later calls to _logSave need no null
            // check.
            _logSave = logSave ?? new Action<AppLoggingEnum, string, string>((f, n, m) => { });
        }

        private readonly string _className = nameof(AppDService);
        private readonly AppConfigurator _cnf;
       
        private readonly Action<AppLoggingEnum, string, string> _logSave;
        public event EventHandler SelectedObjectChanged;

        /// <summary>
        /// GetAllowableTariffClasses and IsTariffClassAllowable split this string on '*', so one
        /// string holds the whole allowed list.
        /// </summary>
        private static readonly string _tariffClassValidatedString = "ВН*1*2*3";
        
        public AppDataStateEnum State { get; set; }
        
        public List<RwAdmin> RwAdmins => _repoAppData.RwAdmins;
        public List<Road> Roads => _repoAppData.Roads;
        public List<RollingStockType> RollingStockTypes => _repoAppData.RollingStockTypes;
        public List<DangerClassifierElement> DangerClassifierElements => _repoAppData.DangerClassifierElements;
        public List<DangerUnElement> DangerUnElements => _repoAppData.DangerUnElements;
        public Dictionary<int, GngElement> GNGs => _repoAppData.GNGs;
        public List<Currency> Currencies => _repoAppData.Currencies;
        public CoeffClassifier CoeffClassifier { get; private set; }

        public RwAdmin DefEtsngRwAdmin
        {
            get => _repoAppData.DefEtsngRwAdmin;
            set
            {
                // Reassigning the same instance is ignored.
                if (ReferenceEquals(_repoAppData.DefEtsngRwAdmin, value))
                    return;
                _repoAppData.DefEtsngRwAdmin = value;
            }
        }

        public void Load()
        {
            // State stays Loading if the repository load throws, and in that case nothing is
            // logged.
            State = AppDataStateEnum.Loading;
           
            _repoAppData.Load();
            // This must follow _repoAppData.Load(), because it reads the coefficient elements that
            // the load fills; until Load runs, CoeffClassifier is null.
            CoeffClassifier = new CoeffClassifier(_repoAppData.CoeffClassifierElements);
            State = AppDataStateEnum.Loaded;

            _logSave(AppLoggingEnum.ApplicationInfo, _className + "_" + nameof(Load), "AppData loaded");
        }

        public void ForcedSelectedObjectChanged(object obj)
        {
            // The given object is passed as the sender, and the event is raised only when there
            // are subscribers.
            SelectedObjectChanged?.Invoke(obj,EventArgs.Empty);
        }

        public Consignment GetNewConsignmentFromProfile()
        {
            // Throws if Load has not run yet, because CoeffClassifier is still null.
            var consignment = new Consignment(new Model.RouteModel.RouteHeader(), CoeffClassifier.GetDefaultCoeff());

            var dispNew = DispatchViewGroup.GetDefaultDispatch();

            var rStockId = dispNew.RsIdDefault;
            var rStockType = _repoAppData.RollingStockTypes.FirstOrDefault(p => p.RollingStockId == rStockId);
            // If the dispatch's default type id is missing or its filter rejects that type, the
            // first type that passes the filter is used instead; this is null when none passes.
            if (rStockType == null || !dispNew.FilterRollingStock(rStockType))
                rStockType = _repoAppData.RollingStockTypes.FirstOrDefault(dispNew.FilterRollingStock);

            var defRwAdminId = App.Profiles.Current.PropDefRwAdmin;
            var defRwAdmin = _repoAppData.GetRwAdmins().FirstOrDefault(p => p.RwAdminId == defRwAdminId);

            // If the profile's default administration id matches no loaded administration, the tax
            // owner falls back to 22 while the wagon still gets the profile's ownership setting.
            var defTaxOwner = defRwAdmin != null ? defRwAdminId : 22;

            consignment.Wagons.Add(dispNew.GetDispatchWagon(rStockType, App.Profiles.Current.PropDefOwnershipRS, defTaxOwner));
            consignment.Dispatch = dispNew;

            return consignment;
        }

        public Station GetStation(string stnId)
        {
            return _repoAppData.GetStation(stnId);
        }

        public List<Station> GetStationVisibleOnly()
        {
            // Keeps only entries flagged IsStation whose road's administration is visible, and
            // orders them by StnId.
            return _repoAppData.GetStationOnly().Where(p => p.IsStation && p.Road.RwAdmin.Visible).OrderBy(p => p.StnId).ToList();
        }

        public Country GetCountry(int countryId)
        {
            return _repoAppData.GetCountry(countryId);
        }

        public string GetNameShortCountry(int countryId)
        {
            var ctr = _repoAppData.GetCountry(countryId);
            // A missing country gives "???" rather than null, so it is safe to show.
            return ctr?.NameShort ?? "???";
        }

        public List<Country> GetCountriesOnly()
        {
            // Ids of zero or below are left out, and the rest are sorted by short name.
            return _repoAppData.Countries.Where(p => p.CountryId > 0).OrderBy(q => q.NameShort).ToList();
        }

        public Image GetCountryFlag(int countryId)
        {
            return _repoAppData.GetCountry(countryId)?.CountryFlag;
        }

        public Country GetBorderCountry(string expStnId)
        {
            return _repoAppData.GetBorderCountry(expStnId);
        }

        public Currency GetCurrency(int currencyId)
        {
            return _repoAppData.GetCurrency(currencyId);
        }

        public string GetCurrencyAbb(int currencyId)
        {
            var crrncy = _repoAppData.GetCurrency(currencyId);
            return crrncy?.AbbreviationLat ?? string.Empty;
        }

        public Currency GetCurrencyByCountry(int countryId)
        {
            return _repoAppData.GetCurrencyByCountry(countryId);
        }

        public Model.Serialization.ICostConverter GetCurrencyConverter(DateTime onDate)
        {
            // Each call makes a new converter tied to the given date, which gets its rates through
            // App.VmCurrencyRate.GetCurrencyRatio.
            return new CostConverter(onDate, App.VmCurrencyRate.GetCurrencyRatio);
        }

        public GngElement GetGnv(int gngCode)
        {
            return _repoAppData.GetGnv(gngCode);
        }

        public List<GngElement> GetGnvByEtsng(int etsng)
        {
            return _repoAppData.GetGnvByEtsng(etsng);
        }

        public GngElement GetGnvByEtsngFirstOnly(int etsng)
        {
            return _repoAppData.GetGnvByEtsngFirstOnly(etsng);
        }

        public EtsngElement GetEtsng(RwAdmin rwAdmin, int etsngId, int etsng)
        {
            return _repoAppData.GetEtsng(rwAdmin, etsngId, etsng);
        }

        public EtsngElement GetEtsng(int etsngId, int etsng)
        {
            // Uses whatever DefEtsngRwAdmin holds at call time, so changing that property changes
            // the result.
            return _repoAppData.GetEtsng(_repoAppData.DefEtsngRwAdmin, etsngId, etsng);
        }

        public List<int> GetEtsngCodeByGng(int gng)
        {
            return _repoAppData.GetEtsngCodeByGnv(gng);
        }

        public List<EtsngElement> GetEtsngList(RwAdmin rwAdmin)
        {
            return _repoAppData.GetEtsngList(rwAdmin);
        }

        public List<RwAdmin> GetEtsngRwAdmins()
        {
            var lst = _repoAppData.RwAdmins.Where(p => p.IsDirectoryEtsng).ToList();
            // Sorts the filtered copy in place, leaving the repository's list unchanged.
            lst.Sort(RwAdmin.CompareByCountryNameShort);
            return lst;
        }

        public List<string> GetAllowableTariffClasses()
        {
            // Returns a new list on each call, split on '*', so callers may change it.
            return _tariffClassValidatedString.Split('*').ToList();
        }

        public bool IsTariffClassAllowable(string tariff)
        {
            // This is an exact match against the split list, not a substring test on the joined string.
            return _tariffClassValidatedString.Split('*').Contains(tariff);
        }

        public DangerClassifierElement GetDangerClassifierElement(EtsngElement etsngElement)
        {
            // A null etsngElement throws here, because its DangerClass is read before the
            // repository is called.
            return _repoAppData.GetDangerClassifierElement(etsngElement.DangerClass, etsngElement.DangerSubClass);
        }

        public DangerClassifierElement GetDangerClassifierElement(int dangerClass, int dangerSubClass)
        {
            return _repoAppData.GetDangerClassifierElement(dangerClass, dangerSubClass);
        }

        public RollingStockType GetRsType(int rsTypeId)
        {
            return _repoAppData.GetRsType(rsTypeId);
        }

        public Road GetRoad(int roadId)
        {
            return _repoAppData.GetRoad(roadId);
        }

        public RwAdmin GetRwAdmin(int rwAdminId)
        {
            return _repoAppData.GetRwAdmin(rwAdminId);
        }

        public List<RwAdmin> GetRwAdminsActual(bool visibleOnly)
        {
            // An administration qualifies only if its id is greater than 1 and at least one road
            // with RoadId > 0 belongs to it; visibleOnly also requires Visible. The road list is
            // scanned again for each administration.
            return visibleOnly
                ? _repoAppData.GetRwAdmins().Where(p => p.RwAdminId > 1 && p.Visible && _repoAppData.GetRoads().FirstOrDefault(q => p.RwAdminId == q.RwAdmin.RwAdminId && q.RoadId > 0) != null).ToList()
                : _repoAppData.GetRwAdmins().Where(p => p.RwAdminId > 1 && _repoAppData.GetRoads().FirstOrDefault(q => p.RwAdminId == q.RwAdmin.RwAdminId && q.RoadId > 0) != null).ToList();
        }

        public string GetRwAdminAbb(int rwAdminId)
        {
            var rwAdm = _repoAppData.GetRwAdmin(rwAdminId);
            // Like GetNameShortCountry, an unknown id gives "???" rather than null.
            return rwAdm?.Abbreviation ?? "???";
        }

        public OwnerElement GetOwner(int ownerId)
        {
            return _repoAppData.GetOwner(ownerId);
        }
    }
}
