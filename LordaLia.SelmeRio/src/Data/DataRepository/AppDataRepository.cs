/*
 * Loads reference data from one SQLite database into in-memory lists and dictionaries, then
 * answers lookups against them. Load runs a fixed sequence of loaders over one shared command, and
 * the order matters. Regions, borders, RwAdmin records, currencies and coefficient groups resolve
 * their country from Countries. Roads resolve their RwAdmin, and stations resolve their road and
 * region. The default ETSNG RwAdmin can only be chosen after the ETSNG flags are set. Only the
 * default RwAdmin's ETSNG list is held in memory; other RwAdmins and the ETSNG–GNG relation are
 * queried on each call, and UN danger elements are read on first access.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Dispatches;
using Region = LordaLia.SelmeRio.DataModel.Region;
namespace LordaLia.SelmeRio.Data.DataRepository
{
	/// <summary>
	/// Load fills the collections in place, and only Etsng is ever swapped for a new list. Only
	/// LoadWagonIcons and LoadDangerClissifierElements return early when their data is already
	/// present; every other loader appends on each call.
	/// </summary>
	internal sealed class AppDataRepository
	{
		private readonly SQLiteDb _db;
		private readonly AppConfigurator _cnf;
		/// <summary>
		/// Prefix for every log source name, combined as _className plus "_" plus the method name,
		/// for example "AppDataRepository_LoadCountry".
		/// </summary>
		private readonly string _className = "AppDataRepository";
		/// <summary>
		/// Defaults to a no-op, so every logging call can skip null checks; the constructor
		/// replaces it only with a non-null delegate.
		/// </summary>
		private readonly Action<AppLoggingEnum, string, string> _logSave = delegate
		{
		};
		/// <summary>
		/// One shared 1x1 placeholder for danger classes whose Image column is null or empty, so
		/// LoadDangerClissifierElements gives each element an image.
		/// </summary>
		private readonly Image _imageNull = new Bitmap(1, 1);
		/// <summary>
		/// Icons indexed by the RollingStock ImageId column. LoadWagonIcons fills them from the
		/// resources RsType_0 through RsType_18.
		/// </summary>
		private readonly List<Icon> _wagonIcons = new List<Icon>(43);
		/// <summary>
		/// This capacity and the ones below only size each collection up front; more rows simply
		/// make the collection grow.
		/// </summary>
		private const int CountriesCapacity = 250;
		public List<Country> Countries { get; } = new List<Country>(CountriesCapacity);

		private const int RwAdminsCapacity = 80;
		public List<RwAdmin> RwAdmins { get; } = new List<RwAdmin>(RwAdminsCapacity);

		private const int RegionsCapacity = 270;
		public List<Region> Regions { get; } = new List<Region>(RegionsCapacity);

		private const int RoadsCapacity = 50;
		public List<Road> Roads { get; } = new List<Road>(RoadsCapacity);

		private const int StationsCapacity = 20000;
		/// <summary>
		/// Keyed by StationId. LoadStation uses Add, so a duplicate id throws instead of
		/// overwriting.
		/// </summary>
		public Dictionary<string, Station> Stations { get; } = new Dictionary<string, Station>(StationsCapacity);

		private const int BordersCapacity = 200;
		/// <summary>
		/// Keyed by ExpStationId and filled by indexer assignment, so when an id repeats the last
		/// row read wins.
		/// </summary>
		public Dictionary<string, Country> BorderCountries { get; } = new Dictionary<string, Country>(BordersCapacity);
		private const int RollingStockTypesCapacity = 10;

		public List<RollingStockType> RollingStockTypes { get; } = new List<RollingStockType>(RollingStockTypesCapacity);

		private const int EtsngRwAdminsCapacity = 5;
		/// <summary>
		/// Setting an RwAdmin with a different RwAdminId reloads Etsng from the database through
		/// GetEtsngElements. A null value, or one with the current RwAdminId, is ignored and Etsng
		/// is left as it is. Query exceptions are not caught here and reach the caller.
		/// </summary>
		public RwAdmin DefEtsngRwAdmin
		{
			get { return _defEtsngRwAdmin; }
			set
			{
				if (value == null || _defEtsngRwAdmin?.RwAdminId == value.RwAdminId)
				{
					return;
				}
				_defEtsngRwAdmin = value;
				Etsng = GetEtsngElements(_defEtsngRwAdmin);
			}
		}
		private RwAdmin _defEtsngRwAdmin;

		private const int GngCapacity = 31313;
		/// <summary>
		/// Keyed by GNG code and filled by indexer assignment, so a repeated code keeps the last
		/// row.
		/// </summary>
		public Dictionary<int, GngElement> GNGs { get; } = new Dictionary<int, GngElement>(GngCapacity);
        private const int EtsngCapacity = 6000;

        /// <summary>
        /// Holds the elements of DefEtsngRwAdmin only, sorted ascending by ETSNG code. It is
        /// replaced as a whole when the default changes, so a caller holding the old list keeps the
        /// old contents.
        /// </summary>
        public List<EtsngElement> Etsng { get; private set; } = new List<EtsngElement>(EtsngCapacity);
		private const int CurrenciesCapacity = 20;
		public List<Currency> Currencies { get; } = new List<Currency>(CurrenciesCapacity);

		private const int CoeffClassifierElementsCapacity = 800;
		/// <summary>
		/// Holds both groups and leaf elements, plus the extra per-country group copies that
		/// LoadCoeffClassifierElements appends at the end.
		/// </summary>
		public List<ICoeffElement> CoeffClassifierElements { get; } = new List<ICoeffElement>(CoeffClassifierElementsCapacity);

		private const int DangerClassifierElementsCapacity = 40;
		public List<DangerClassifierElement> DangerClassifierElements { get; } = new List<DangerClassifierElement>(DangerClassifierElementsCapacity);

		public AppDataRepository(SQLiteDb db, AppConfigurator cnf, Action<AppLoggingEnum, string, string> logSave)
		{
			// Only the reference-data database is accepted. A null db or any other context type
			// throws ArgumentNullException.
			if (db == null || db.DataContextType != DataContextTypeEnum.AppData)
			{
				throw new ArgumentNullException();
			}
			_db = db;
			// cnf is stored without a check, but it must be non-null by the time Load runs,
			// because LoadRwAdmin and LoadStation read it.
			_cnf = cnf;
			if (logSave != null)
			{
				_logSave = logSave;
			}
		}

		private const int DangerUnElementsCapacity = 3400;
		/// <summary>
		/// Read from DangerUnClass on first access and cached for the life of the repository. If
		/// the query throws, nothing is cached and the next access tries again.
		/// </summary>
		public List<DangerUnElement> DangerUnElements
		{
			get
			{
				if (_dangerUnElements == null)
				{
					_dangerUnElements = GetDangerUnElements();
				}
				return _dangerUnElements;
			}
		}
		private List<DangerUnElement> _dangerUnElements;

		public List<OwnerElement> Owners { get; } = new List<OwnerElement>();
        private const int StnserviceCapacity = 500;

        /// <summary>
        /// Lookups read the collections this method fills; before Load they find nothing.
        /// </summary>
        internal void Load()
		{
			// One command serves every loader. Each loader overwrites CommandText and disposes its
			// reader before the next loader starts.
			using (var cmd = _db.Connection.CreateCommand())
			{
				try
				{
					// The icons must exist before LoadRollingStockTypes, which indexes into them.
					LoadWagonIcons();

					// Countries load first because the later loaders resolve CountryId against
					// them. Roads need RwAdmins, and Stations need both Roads and Regions.
					LoadCountry(cmd);
					LoadRegion(cmd);
					LoadBorder(cmd);
					LoadRwAdmin(cmd);
					LoadRoad(cmd);
					LoadStation(cmd);
					LoadRollingStockTypes(cmd);
					LoadGng(cmd);
					LoadEtsngRwAdmins(cmd);
					// This step must follow LoadEtsngRwAdmins, since it reads IsDirectoryEtsng. It
					// prefers the profile's saved RwAdmin when that RwAdmin has ETSNG rows, and
					// otherwise takes RwAdminId 22 without checking its flag. If neither exists,
					// the setter receives null, DefEtsngRwAdmin stays null and Etsng stays empty.
					var defEtsngAdminId = App.Profiles.Current.PropDefEtsngRwAdmin;
					DefEtsngRwAdmin = RwAdmins.FirstOrDefault(p => p.IsDirectoryEtsng && p.RwAdminId == defEtsngAdminId)
						?? RwAdmins.FirstOrDefault(p => p.RwAdminId == 22);
					LoadCurrency(cmd);
					LoadCoeffClassifierElements(cmd);
					LoadDangerClissifierElements(cmd);
					LoadOwner(cmd);
				}
				catch (Exception e)
				{
					// The exception is logged and rethrown with its stack intact. Any collections
					// already filled keep their partial contents.
					_logSave(AppLoggingEnum.ApplicationCritical, _className + "_Load", e.Message);
					throw;
				}
			}
		}

		private void LoadWagonIcons()
		{
			// Icons are loaded once per repository, even if Load runs again.
			if (_wagonIcons.Count != 0)
			{
				return;
			}
			ResourceManager rm = Properties.Resources.ResourceManager;
			for (int i = 0; i < 19; i++)
			{
				// ResourceManager.GetObject returns null for a missing name, so a missing icon
				// becomes a null entry and keeps the later indexes aligned.
				_wagonIcons.Add((Icon)rm.GetObject(string.Format("RsType_{0}", i)));
			}
		}

		private void LoadCountry(System.Data.SQLite.SQLiteCommand cmd)
		{
			var methodName = _className + "_LoadCountry";
			_logSave(AppLoggingEnum.Application, methodName, "Country start loading");

			// Display columns are resolved through the mapper rather than fixed names. CountryId
			// and Flag use fixed column names.
			var columnName = _db.Mapper.GetColumnName("Country", "Name");
			var columnNameShort = _db.Mapper.GetColumnName("Country", "NameShort");
			var columnAbbr2 = _db.Mapper.GetColumnName("Country", "Abbreviation2");
			var columnAbbr3 = _db.Mapper.GetColumnName("Country", "Abbreviation3");

			cmd.CommandText = "SELECT * FROM Country";
			using (var dr = cmd.ExecuteReader())
			{
				while (dr.Read())
				{
					// SQLite returns integer columns as long, so ids are unboxed as long before
					// being narrowed to int.
					var item = new Country
					{
						CountryId = (int)(long)dr["CountryId"],
						Name = (string)dr[columnName],
						NameShort = (string)dr[columnNameShort],
						Abbreviation2 = (string)dr[columnAbbr2],
						Abbreviation3 = (string)dr[columnAbbr3],
						IsTaMember = (int)dr["TaMember"] != 0
					};
					// The country is added before its flag is read, so a null or empty Flag still
					// leaves the country listed, with CountryFlag unset.
					Countries.Add(item);

					if (dr["Flag"] == DBNull.Value)
					{
						continue;
					}
					var lb = (byte[])dr["Flag"];
					if (lb.Length == 0)
					{
						continue;
					}
					// The stream stays open for the lifetime of the image, as Image.FromStream requires.
					var stream = new MemoryStream(lb, 0, lb.Length);
					stream.Write(lb, 0, lb.Length);
					// Write moves Position to the end of the stream, so Position is reset to zero
					// before the image is decoded.
					stream.Position = 0;
					item.CountryFlag = Image.FromStream(stream);
				}
			}
		}

		private void LoadRegion(System.Data.SQLite.SQLiteCommand cmd)
		{
			const string colCountryId = "CountryId";
			const string colRegionId = "RegionId";

			var methodName = _className + "_LoadRegion";
			_logSave(AppLoggingEnum.Application, methodName, "Region start loading");

			var columnName = _db.Mapper.GetColumnName("Region", "Name");

			// Sorting by CountryId lets the loop resolve each country once per run of equal ids.
			cmd.CommandText = "SELECT * FROM Region ORDER BY CountryId";
			using (var dr = cmd.ExecuteReader())
			{
				var curId = -1;
				Country curr = null;

				while (dr.Read())
				{
					var countryId = (int)(long)dr[colCountryId];

					// For example, rows with CountryId 5, 5, 7 search Countries twice, not three
					// times.
					if (curId != countryId)
					{
						curId = countryId;
						// An unknown CountryId gets one new blank Country, shared by that id's
						// consecutive regions, so Region.Country is never null.
						curr = Countries.FirstOrDefault(e => e.CountryId == curId) ?? new Country();
					}

					var item = new Region
					{
						RegionId = (int)(long)dr[colRegionId],
						Country = curr,
						Name = (string)dr[columnName]
					};
					Regions.Add(item);
				}
			}
		}

		private void LoadBorder(System.Data.SQLite.SQLiteCommand cmd)
		{
			const string colRegionId = "CountryId";

			var methodName = _className + "_LoadBorder";
			_logSave(AppLoggingEnum.Application, methodName, "Border start loading");

			cmd.CommandText = "SELECT * FROM Border ORDER BY CountryId";
			using (var dr = cmd.ExecuteReader())
			{
				var curId = -1;
				Country curr = null;

				while (dr.Read())
				{
					var countryId = (int)dr[colRegionId];

					if (curId != countryId)
					{
						curId = countryId;
						// Uses the same run-of-ids caching as LoadRegion, with a blank Country for
						// unknown ids.
						curr = Countries.Find(e => e.CountryId == curId) ?? new Country();
					}
					var stationId = (string)dr["ExpStationId"];

					// BorderCountries maps each ExpStationId to its country, and a repeated
					// station id takes the later row.
					BorderCountries[stationId] = curr;
				}
			}
		}

		private void LoadRwAdmin(System.Data.SQLite.SQLiteCommand cmd)
		{
			const string colCountryId = "CountryId";
			const string colRwAdminId = "RwAdminId";

			var methodName = _className + "_LoadRwAdmin";
			_logSave(AppLoggingEnum.Application, methodName, "RwAdmin start loading");

			var nameColumnName = _db.Mapper.GetColumnName("StnService", "Name");
			var abbrColumnName = _db.Mapper.GetColumnName("StnService", "Abbreviation");

			// All services are read first into a temporary list, then each RwAdmin takes its
			// matching subset.
			var services = new List<RwAdminService>(StnserviceCapacity);

			cmd.CommandText = "SELECT * FROM StnService WHERE StnServiceId < 31";
			using (var dr = cmd.ExecuteReader())
			{
				while (dr.Read())
				{

					var item = new RwAdminService
					{
						RwAdminId = (int)(long)dr[colRwAdminId],
						MaskService = (int)(long)dr["Mask"],
						Name = (string)dr[nameColumnName],
						Abbreviation = (string)dr[abbrColumnName]
					};
					services.Add(item);
				}
			}

			var columnName = _db.Mapper.GetColumnName("RwAdmin", "Name");
			var columnAbbr = _db.Mapper.GetColumnName("RwAdmin", "Abbreviation");

			cmd.CommandText = "SELECT * FROM RwAdmin";
			using (var dr = cmd.ExecuteReader())
			{
				// The profile is read once and used to hide the RwAdmins it lists.
				Profile profile = App.Profiles.Current;
				while (dr.Read())
				{
					var roadId = (int)(long)dr[colRwAdminId];
					var countryId = (int)(long)dr[colCountryId];
					var item = new RwAdmin
					{
						RwAdminId = roadId,
						Abbreviation = (string)dr[columnAbbr],
						AbbreviationLat = (string)dr["Abbreviation_en"],
						Country = Countries.FirstOrDefault(e => e.CountryId == countryId) ?? new Country(),
						NameShort = (string)dr[columnName],
						Services = services.Where(p => p.RwAdminId == roadId).ToList()
					};

					// Unused and Visible are set only for RwAdmins listed in the config or the
					// profile. Every other RwAdmin keeps the model's default values.
					if (_cnf.UnsRwAdmins.Contains(item.RwAdminId))
					{
						item.Unused = true;
					}

					if (profile.UnvisibleRwAdmins.Contains(item.RwAdminId))
					{
						item.Visible = false;
					}

					RwAdmins.Add(item);
				}
			}
			services.Clear();
		}

		private void LoadRoad(System.Data.SQLite.SQLiteCommand cmd)
		{
			const string colCountryId = "CountryId";
			const string colRwAdminId = "RwAdminId";

			var methodName = _className + "_LoadRoad";
			_logSave(AppLoggingEnum.Application, methodName, "Road start loading");

			var nameColumnName = _db.Mapper.GetColumnName("Road", "Name");
			var abbrColumnName = _db.Mapper.GetColumnName("Road", "Abbreviation");

			cmd.CommandText = "SELECT * FROM Road";
			using (var dr = cmd.ExecuteReader())
			{
				while (dr.Read())
				{
					_ = (long)dr[colCountryId];
					var rwAdminId = (int)(long)dr[colRwAdminId];

					var item = new Road
					{
						RoadId = (int)(long)dr["RoadId"],
						Name = (string)dr[nameColumnName],
						Abbreviation = (string)dr[abbrColumnName],
						RwAdmin = RwAdmins.FirstOrDefault(p => p.RwAdminId == rwAdminId) ?? new RwAdmin()
					};
					Roads.Add(item);
				}
			}
		}

		private void LoadStation(System.Data.SQLite.SQLiteCommand cmd)
		{
			const string colRoadId = "RoadId";
			const string colRegionId = "RegionId";
			const string colStationId = "StationId";

			var methodName = _className + "_LoadStation";
			_logSave(AppLoggingEnum.Application, methodName, "Station start loading");

			var columnName = _db.Mapper.GetColumnName("Station", "Name");

			// Sorting by RoadId lets consecutive stations reuse the road found for the previous
			// row.
			cmd.CommandText = "SELECT * FROM Station ORDER BY RoadId";
			using (var dr = cmd.ExecuteReader())
			{
				Road currRoad = null;

				while (dr.Read())
				{
					var roadId = (int)(long)dr[colRoadId];

					// Stations whose RoadId has no Road are skipped. Because currRoad then stays
					// null, each following row searches again; for example, two rows with a
					// missing road 3 cause two searches.
					if (currRoad == null || currRoad.RoadId != roadId)
					{
						currRoad = Roads.FirstOrDefault(e => e.RoadId == roadId);
						if (currRoad == null)
						{
							continue;
						}
					}

					var regionId = (int)(long)dr[colRegionId];
					var item = new Station
					{
						StnId = (string)dr[colStationId],
						Country = currRoad.RwAdmin.Country,
						Region = Regions.FirstOrDefault(e => e.RegionId == regionId) ?? new Region(),
						Road = currRoad,
						Name = (string)dr[columnName],
						IsPort = (bool)dr["IsPort"],
						StationServiceMask = (int)(long)dr["StnServiceMask"],
						StationServiceText = (string)dr["StnServiceText"],
						IsExport = (bool)dr["IsExport"],
						IsStation = (int)dr["ObjectType"] == 0
					};
					// A duplicate StationId makes Add throw ArgumentException, which Load logs and
					// rethrows.
					Stations.Add(item.StnId, item);


					// For RwAdminId above 1, a non-empty service text is rebuilt from the mask by
					// GetMaskTextString. Otherwise the stored text is kept.
					var curRwAdmin = item.Road.RwAdmin;
					if (curRwAdmin.RwAdminId > 1 && !string.IsNullOrEmpty(item.StationServiceText))
					{
						item.StationServiceText = curRwAdmin.GetMaskTextString(item.StationServiceMask);
					}
				}
			}

			// The tab.txt import runs only in developer or test mode, and it only sets
			// Station.HavePF.
			if (_cnf.DeveloperModeEnabled || _cnf.TestModeEnabled)
			{
				var tabFile = Path.Combine(_cnf.PathDbFiles, "tab.txt");
				Dev_StationHavePF(tabFile, Stations);
			}
		}

		/// <summary>
		/// Reads a station code table and sets HavePF on each station it matches. A data line must
		/// split into exactly five fields on '|', space or '$'. The first field is the code. The
		/// first valid line fixes the code width for the whole file: 6 characters are kept as is, 8
		/// characters lose their first two, and any other width throws. For example, "12345678"
		/// becomes key "345678". Every exception is logged here and not rethrown, so Load carries
		/// on.
		/// </summary>
		private void Dev_StationHavePF(string tabFile, Dictionary<string, Station> stations)
		{
			var methodName = _className + "_Dev_StationHavePF";
			// The set removes duplicate codes, so a code repeated in the file is matched and
			// counted once.
			var emrs = new HashSet<string>(20011);
			const int formatEmr6 = 6;
			const int formatEmr8 = 8;
			var separator = new char[] { '|', ' ', '$' };
			var errorCount = 0;
			var downloaded = 0;
			try
			{
				_logSave(AppLoggingEnum.ApplicationInfo, methodName, "File load: " + tabFile);
				if (!File.Exists(tabFile))
				{
					_logSave(AppLoggingEnum.ApplicationInfo, methodName, "File not found: " + tabFile);
					return;
				}
				using (var stream = File.OpenRead(tabFile))
				using (var sr = new StreamReader(stream, Encoding.GetEncoding(1251)))
				{
					int curFormat = 0; // 6 или 8 знаков	
					while (sr.ReadLine() is string line)
					{
						line = line.Trim();
						// Lines that do not start with a digit are treated as headers and skipped
						// silently, so they do not count as errors.
						if (string.IsNullOrEmpty(line) || !char.IsDigit(line[0])) // пустая строка или заголовок
						{
							continue;
						}
						string[] row = line.Split(separator, StringSplitOptions.RemoveEmptyEntries);
						if (row.Length != 5) // 5 колонок
						{
							errorCount++;
							continue;
						}
						// Only the first accepted line decides the format. Later lines are not
						// rechecked, so under the 8-character format a 6-character code is also
						// cut by two characters.
						if (curFormat == 0)
						{
							if (row[0].Length == 6)
							{
								curFormat = formatEmr6;
							}
							else if (row[0].Length == 8)
							{
								curFormat = formatEmr8;
							}
							else
							{
								throw new ApplicationException("Unknown EMR format");
							}
						}
						if (curFormat == formatEmr8)
						{
							row[0] = row[0].Substring(2);
						}
						emrs.Add(row[0]);
					}
				}
				// HavePF flags are set only after the whole file has been read, so a failure while
				// reading sets none of them. Each code with no matching station adds one to
				// errorCount.
				foreach (string emr in emrs)
				{
					if (stations.TryGetValue(emr, out Station station))
					{
						++downloaded;
						station.HavePF = true;
						continue;
					}
					errorCount++;
				}
				if (errorCount > 0)
				{
					_logSave(AppLoggingEnum.ApplicationWarning, methodName, string.Format("Error count: {0}", errorCount));
				}
				_logSave(AppLoggingEnum.ApplicationInfo, methodName, string.Format("The download of the tab.txt file is complete. Downloded: {0}", downloaded));
			}
			catch (Exception e)
			{
				_logSave(AppLoggingEnum.ApplicationCritical, methodName, "Error: " + e.Message);
			}
		}

		private void LoadRollingStockTypes(System.Data.SQLite.SQLiteCommand cmd)
		{
			var methodName = _className + "_LoadRollingStockTypes";
			_logSave(AppLoggingEnum.Application, methodName, "RollingStock start loading");

			var columnName = _db.Mapper.GetColumnName("RollingStock", "Name");
			cmd.CommandText = "SELECT * FROM RollingStock";
			using (var dr = cmd.ExecuteReader())
			{
				while (dr.Read())
				{
					// An ImageId at or beyond the number of loaded icons leaves WagonImage null.
					var imageId = (int)dr["ImageId"];
					var item = new RollingStockType
					{
						RollingStockId = (int)(long)dr["RollingStockId"],
						Name = (string)dr[columnName],
						AllowedCargo = (CargoClassEnum)(int)dr["AllowedCargo"],
						AllowedDispatch = (Dispatch.DispatchTypeIdEnum)(long)dr["DispatchType"],
						AllowedWagonUsing = (PurposeWagonUsingEnum)(int)dr["WagonUsing"],
						Replaces = (RsReplacesEnum)(int)dr["Replaces"],
						BoxType = (BoxTypeEnum)(int)dr["Type"],
						FreightCapacity = (float)(double)dr["FreightCapacity"],
						AxisMin = (int)dr["AxisMin"],
						AxisMax = (int)dr["AxisMax"],
						Length = (int)dr["Length"],
						Weight = (float)(double)dr["Weight"],
						CodeEtsng = (int)dr["ETSNG"],
						WagonNumber = (string)dr["Number"],
						Urod = (int)dr["Urod"],
						WagonImage = imageId < _wagonIcons.Count
							? _wagonIcons[imageId]
							: null
					};
					// NameShort is derived from the BoxType flags rather than read from a column.
					item.NameShort = GetBoxTypeShortName(item.BoxType);
					RollingStockTypes.Add(item);
				}
			}
		}

		/// <summary>
		/// Checks the flags in a fixed order, from Locomotive first to Tank last, and returns the
		/// localized short name of the first flag that is set. Zero, or a value with none of these
		/// flags, returns the Unknown name. For example, a value with both Platform and Tank set
		/// yields the Platform name.
		/// </summary>
		private string GetBoxTypeShortName(BoxTypeEnum rsType)
		{
			string defName = AppView.Localizer.GetEnumBoxShortName(BoxTypeEnum.Unknown);
			if (rsType == 0)
			{
				return defName;
			}
			if (rsType.HasFlag(BoxTypeEnum.Locomotive))
			{
				return AppView.Localizer.GetEnumBoxShortName(BoxTypeEnum.Locomotive);
			}
			if (rsType.HasFlag(BoxTypeEnum.ContainerLarge))
			{
				return AppView.Localizer.GetEnumBoxShortName(BoxTypeEnum.ContainerLarge);
			}
			if (rsType.HasFlag(BoxTypeEnum.ContainerMiddle))
			{
				return AppView.Localizer.GetEnumBoxShortName(BoxTypeEnum.ContainerMiddle);
			}
			if (rsType.HasFlag(BoxTypeEnum.ContainerSmall))
			{
				return AppView.Localizer.GetEnumBoxShortName(BoxTypeEnum.ContainerSmall);
			}
			if (rsType.HasFlag(BoxTypeEnum.Platform))
			{
				return AppView.Localizer.GetEnumBoxShortName(BoxTypeEnum.Platform);
			}
			if (rsType.HasFlag(BoxTypeEnum.Hopper))
			{
				return AppView.Localizer.GetEnumBoxShortName(BoxTypeEnum.Hopper);
			}
			if (rsType.HasFlag(BoxTypeEnum.Transporter))
			{
				return AppView.Localizer.GetEnumBoxShortName(BoxTypeEnum.Transporter);
			}
			if (rsType.HasFlag(BoxTypeEnum.Refrigerator))
			{
				return AppView.Localizer.GetEnumBoxShortName(BoxTypeEnum.Refrigerator);
			}
			if (rsType.HasFlag(BoxTypeEnum.Tank))
			{
				return AppView.Localizer.GetEnumBoxShortName(BoxTypeEnum.Tank);
			}
			return defName;
		}


		private void LoadGng(System.Data.SQLite.SQLiteCommand cmd)
		{
			var methodName = _className + "_LoadGng";
			_logSave(AppLoggingEnum.Application, methodName, "GNG nomenclature start loading");

			var columnName = _db.Mapper.GetColumnName("Gng8", "Name");
			// Only the three columns that are mapped below are selected.
			cmd.CommandText = $"SELECT GNG, {columnName}, Ett FROM Gng8";
			using (var dr = cmd.ExecuteReader())
			{
				while (dr.Read())
				{
					var item = new GngElement
					{
						GNG = (int)dr["GNG"],
						Name = (string)dr[columnName],
						Ett = (string)dr["Ett"]
					};
					// The code is zero-padded to eight digits and followed by the upper-cased
					// name. For example, GNG 1234 named "Abc" gives "00001234ABC".
					item.TransformedName = string.Format("{0:D8}{1}", item.GNG, item.Name.ToUpperInvariant());
					GNGs[item.GNG] = item;
				}
			}
		}

		private void LoadEtsngRwAdmins(System.Data.SQLite.SQLiteCommand cmd)
		{
			var methodName = _className + "_LoadEtsngRwAdmins";
			_logSave(AppLoggingEnum.Application, methodName, "EtsngRwAdmins start loading");

			// This method only flags RwAdmins that have ETSNG rows; ids with no loaded RwAdmin are
			// ignored. It must run after LoadRwAdmin.
			cmd.CommandText = "SELECT DISTINCT(RwAdminId) FROM Etsng";
			using (var dr = cmd.ExecuteReader())
			{
				while (dr.Read())
				{
					var id = (int)dr["RwAdminId"];
					var rwAdmin = RwAdmins.FirstOrDefault(p => p.RwAdminId == id);
					if (rwAdmin == null)
					{
						continue;
					}
					rwAdmin.IsDirectoryEtsng = true;
				}
			}
		}

		/// <summary>
		/// Maps one Etsng row. A null or differently typed column makes a cast throw.
		/// GetEtsngElements catches that exception, but GetEtsngElement does not.
		/// </summary>
		private EtsngElement FillEtsngElement(System.Data.SQLite.SQLiteDataReader dr, string cName, RwAdmin rwAdmin)
		{
			var item = new EtsngElement
			{
				Id = (int)dr["Id"],
				ETSNG = (int)dr["ETSNG"],
				EtsngRwAdmin = rwAdmin,
				Name = (string)dr[cName],
				CargoClass = (CargoClassEnum)(int)dr["CargoClass"],
				TariffClass = (string)dr["TariffClass"],
				DangerClass = (int)dr["DangerClass"],
				DangerSubClass = (int)dr["DangerSubClass"],
				WeightMin = (float)(double)dr["WeightMin"],
				RollingStockId = (int)dr["RollingStockId"]
			};

			// Builds a six-digit padded code plus the upper-cased name. For example, ETSNG 12
			// named "Coal" gives "000012COAL".
			item.TransformedName = string.Format("{0:D6}{1}", item.ETSNG, item.Name.ToUpperInvariant());
			return item;
		}

		private void LoadCurrency(System.Data.SQLite.SQLiteCommand cmd)
		{
			const string colCountryId = "CountryId";
			const string colCurrencyId = "CurrencyId";

			var methodName = _className + "_LoadCurrency";
			_logSave(AppLoggingEnum.Application, methodName, "Currency start loading");

			var columnName = _db.Mapper.GetColumnName("Currency", "Name");
			var columnAbbr = _db.Mapper.GetColumnName("Currency", "Abbreviation3");

			cmd.CommandText = "SELECT * FROM Currency";
			using (var dr = cmd.ExecuteReader())
			{
				while (dr.Read())
				{
					var countryId = (int)(long)dr[colCountryId];

					var item = new Currency
					{
						CurrencyId = (int)(long)dr[colCurrencyId],
						Name = (string)dr[columnName],
						AbbreviationLat = (string)dr[columnAbbr],
						Country = Countries.FirstOrDefault(e => e.CountryId == countryId) ?? new Country()
					};
					Currencies.Add(item);
				}
				// Sorted by name with the culture-sensitive string.Compare. This order decides
				// which currency GetCurrencyByCountry finds first.
				Currencies.Sort((p, q) => string.Compare(p.Name, q.Name));
			}
		}

		private void LoadCoeffClassifierElements(System.Data.SQLite.SQLiteCommand cmd)
		{
			var methodName = _className + "_LoadCoeffClassifierElements";
			_logSave(AppLoggingEnum.Application, methodName, "CoeffClassifierElements start loading");

			var lst = CoeffClassifierElements;
			var countries = Countries;

			var columnName = _db.Mapper.GetColumnName("CoeffClassifier", "Name");

			cmd.CommandText = "SELECT * FROM CoeffClassifier";
			using (var dr = cmd.ExecuteReader())
			{
				while (dr.Read())
				{
					if ((long)dr["DispatchType"] == 0)
					{
						continue;
					}
					ICoeffElement item;
					if ((bool)dr["IsGroup"])
					{
						item = new CoeffGroup((long)dr["Id"]);
					}
					else
					{
						item = new CoeffClassifierElement((long)dr["Id"]);
					}
					item.ParentId = (long)dr["ParentId"];
					item.Code = (int)dr["Code"];
					item.Name = (string)dr[columnName];
					var countryIdsStr = (string)dr["CountryIds"];
					if (!string.IsNullOrWhiteSpace(countryIdsStr))
					{
						// CountryIds is a '*'-separated list, so for example "12*40" becomes [12,
						// 40].
						var countryIdsPars = countryIdsStr.Split('*');
						if (countryIdsPars != null && countryIdsPars.Length > 0)
						{
							item.CountryIds = new int[countryIdsPars.Length];
							for (int k = 0; k < countryIdsPars.Length; k++)
							{
								item.CountryIds[k] = int.Parse(countryIdsPars[k]);
							}
						}
					}




					item.Visiable = (CoeffViewUsingEnum)(int)dr["Visible"];
					item.Selectable = (CoeffViewUsingEnum)(int)dr["Selectable"];
					item.SelectedDef = (bool)dr["Selected"];
					item.SelectionMode = (CoeffSelectionModeEnum)(int)dr["SelectionMode"];
					item.DispatchType = (long)dr["DispatchType"];
					item.Source = (CoeffSourceEnum)(int)dr["Source"];
					item.Tag = (dr["Tag"] != DBNull.Value) ? (string)dr["Tag"] : string.Empty;
					item.Comments = (dr["Comments"] != DBNull.Value) ? (string)dr["Comments"] : string.Empty;

					// A top-level group takes its country from the first listed id, and gets null
					// if that id is not in Countries.
					if (item.IsGroup && item.ParentId == 0 && item.CountryIds != null)
					{
						((CoeffGroup)item).Country = countries.FirstOrDefault(p => p.CountryId == item.CountryIds[0]);
					}

					lst.Add(item);
				}
				// The sort runs before the linking, so each group's Childs list fills in name
				// order.
				lst.Sort((p1, p2) => string.Compare(p1.Name, p2.Name));

				List<CoeffGroup> _extendedGroups = new List<CoeffGroup>(RollingStockTypesCapacity);
				foreach (var ce in lst)
				{
					if (ce.ParentId != 0)
					{
						var id = ce.ParentId;
						// Only groups can be parents. A child whose ParentId matches no group
						// keeps a null Parent but stays in the list.
						ce.Parent = lst.FirstOrDefault(p => (p.IsGroup) && (p.Id == id));
						if (ce.Parent != null)
						{
							((CoeffGroup)ce.Parent).Childs.Add(ce);
						}
						continue;
					}
					// This point is reached only for top-level entries, so only top-level groups
					// that list more than one country are copied.
					if ((ce.IsGroup) && ce.CountryIds != null && ce.CountryIds.Length > 1)
					{
						_extendedGroups.Add((CoeffGroup)ce);
					}
				}
				_extendedGroups.RemoveAll(p => (p.ParentId != 0) && (p.Parent == null));

				//формировать группы
				foreach (var gr in _extendedGroups)
				{
					// The loop starts at index 1 because index 0 is the group's own country. For
					// example, [12, 40, 56] adds copies for 40 and 56, if those countries exist.
					// The copies are appended after the sort, so they come last and are not sorted
					// by name.
					for (int i = 1; i < gr.CountryIds.Length; i++)
					{
						var country = countries.FirstOrDefault(p => p.CountryId == gr.CountryIds[i]);
						if (country != null)
						{
							lst.Add(new CoeffGroup(gr, country));
						}
					}
				}
			}
		}

		private void LoadDangerClissifierElements(System.Data.SQLite.SQLiteCommand cmd)
		{
			var methodName = _className + "_LoadDangerClissifierElements";

			// Classes are loaded once; a repeated Load leaves the existing list alone.
			if (DangerClassifierElements.Count > 0)
			{
				return;
			}

			_logSave(AppLoggingEnum.Application, methodName, "DangerClassifierElements start loading");

			var columnName = _db.Mapper.GetColumnName("DangerClass", "Name");
			var columnNameFull = _db.Mapper.GetColumnName("DangerClass", "NameFull");

			cmd.CommandText = "SELECT * FROM DangerClass";
			using (var dr = cmd.ExecuteReader())
			{
				while (dr.Read())
				{
					var term = new DangerClassifierElement
					{
						DangerClass = (int)dr["DangerClass"],
						DangerSubClass = (int)dr["DangerSubClass"],
						Name = (string)dr[columnName],
						NameFull = (string)dr[columnNameFull]
					};
					// A null or empty Image column gets the shared placeholder, and the stream of
					// a decoded image stays open for that image's lifetime.
					if (dr["Image"] != DBNull.Value)
					{
						var lb = (byte[])dr["Image"];
						if (lb.Length != 0)
						{
							var stream = new MemoryStream(lb, 0, lb.Length);
							stream.Write(lb, 0, lb.Length);
							stream.Position = 0;
							term.Image = Image.FromStream(stream);
						}
						else
						{
							term.Image = _imageNull;
						}
					}
					else
					{
						term.Image = _imageNull;
					}
					DangerClassifierElements.Add(term);
				}
			}
		}

		private void LoadOwner(System.Data.SQLite.SQLiteCommand cmd)
		{
			var methodName = _className + "_LoadOwner";
			_logSave(AppLoggingEnum.Application, methodName, "Owner start loading");

			var columnName = _db.Mapper.GetColumnName("Owner", "Name");

			cmd.CommandText = "SELECT * FROM Owner";
			using (var dr = cmd.ExecuteReader())
			{
				while (dr.Read())
				{
					Owners.Add(new OwnerElement((int)dr["Id"], (string)dr[columnName]));
				}
				// Owners are sorted by name with the culture-sensitive string.Compare.
				Owners.Sort((p, q) => string.Compare(p.Name, q.Name));
			}
		}

		/// <summary>
		/// Returns null for an unknown id. A null stnId makes the dictionary throw
		/// ArgumentNullException.
		/// </summary>
		public Station GetStation(string stnId)
		{
			Stations.TryGetValue(stnId, out var result);
			return result;
		}

		/// <summary>
		/// Returns the dictionary's live value collection, not a copy.
		/// </summary>
		public IEnumerable<Station> GetStationOnly()
		{
			return Stations.Values;
		}



		public Country GetCountry(int countryId)
		{
			return Countries.FirstOrDefault(p => p.CountryId == countryId);
		}

		public Country GetBorderCountry(string expStnId)
		{
			BorderCountries.TryGetValue(expStnId, out Country country);
			return country;
		}


		public Currency GetCurrency(int currencyId)
		{
			return Currencies.FirstOrDefault(p => p.CurrencyId == currencyId);
		}

		/// <summary>
		/// Returns the first match in name-sorted order. Country is never null here, because
		/// LoadCurrency substitutes a blank Country.
		/// </summary>
		public Currency GetCurrencyByCountry(int countryId)
		{
			return Currencies.FirstOrDefault(p => p.Country.CountryId == countryId);
		}

		public GngElement GetGnv(int gngCode)
		{
			if (GNGs.TryGetValue(gngCode, out GngElement res))
			{
				return res;
			}
			return null;
		}

		/// <summary>
		/// Queries EtsngGng8 on every call and drops any GNG code that has no loaded GngElement.
		/// </summary>
		public List<GngElement> GetGnvByEtsng(int etsng)
		{
			return EtsngGnvRelation(etsng, true)
				.Select(p => GetGnv(p))
				.Where(q => q != null)
				.ToList();
		}

		/// <summary>
		/// Takes the lowest GNG code for the ETSNG code. When there is none, 0 is looked up, which
		/// gives null unless a GNG 0 was loaded.
		/// </summary>
		public GngElement GetGnvByEtsngFirstOnly(int etsng)
		{
			int gng = EtsngGnvRelationFirstOnly(etsng, true);
			return GetGnv(gng);
		}


		/// <summary>
		/// The default RwAdmin is served from the in-memory list, by Id first and then by code. Any
		/// other RwAdmin goes to the database through GetEtsngElement. Both DefEtsngRwAdmin and
		/// rwAdmin must be non-null. A value of zero or below skips that criterion, so (0, 0)
		/// returns null.
		/// </summary>
		public EtsngElement GetEtsng(RwAdmin rwAdmin, int etsngId, int etsng)
		{
			if (DefEtsngRwAdmin.RwAdminId == rwAdmin.RwAdminId)
			{
				EtsngElement item = null;
				if (etsngId > 0)
				{
					item = Etsng.FirstOrDefault(p => p.Id == etsngId);
				}
				if (item == null && etsng > 0)
				{
					item = Etsng.FirstOrDefault(p => p.ETSNG == etsng);
				}
				return item;
			}
			return GetEtsngElement(rwAdmin, etsngId, etsng);
		}

		/// <summary>
		/// This runs the relation query the other way round and returns every ETSNG code for the
		/// GNG code.
		/// </summary>
		public List<int> GetEtsngCodeByGnv(int gng)
		{
			return EtsngGnvRelation(gng, false);
		}

		/// <summary>
		/// A null or default RwAdmin returns the shared Etsng list itself. Any other RwAdmin gets a
		/// new list from the database, and a query failure is logged and returns null.
		/// </summary>
		public List<EtsngElement> GetEtsngList(RwAdmin rwAdmin)
		{
			if (rwAdmin == null || rwAdmin.RwAdminId == DefEtsngRwAdmin.RwAdminId)
			{
				return Etsng;
			}
			try
			{
				return GetEtsngElements(rwAdmin);
			}
			catch (Exception e)
			{
				_logSave(AppLoggingEnum.ApplicationCritical, _className + "_GetEtsngList", e.Message);
			}
			return null;
		}

		public DangerClassifierElement GetDangerClassifierElement(int dangerClass, int dangerSubClass)
		{
			return DangerClassifierElements.FirstOrDefault(p => p.DangerClass == dangerClass && p.DangerSubClass == dangerSubClass);
		}

		public RollingStockType GetRsType(int rsTypeId)
		{
			return RollingStockTypes.FirstOrDefault(p => p.RollingStockId == rsTypeId);
		}

		public IEnumerable<Road> GetRoads()
		{
			return Roads;
		}
		public Road GetRoad(int roadId)
		{
			return Roads.FirstOrDefault(p => p.RoadId == roadId);
		}

		public IEnumerable<RwAdmin> GetRwAdmins()
		{
			return RwAdmins;
		}
		public RwAdmin GetRwAdmin(int rwAdminId)
		{
			return RwAdmins.FirstOrDefault(p => p.RwAdminId == rwAdminId);
		}

		public OwnerElement GetOwner(int ownerId)
		{
			return Owners.FirstOrDefault(p => p.Id == ownerId);
		}

		/// <summary>
		/// Reads the IsCargo = 1 rows of the given RwAdmin. A row whose mapping throws is logged as
		/// a warning and skipped. The result is sorted ascending by ETSNG code.
		/// </summary>
		private List<EtsngElement> GetEtsngElements(RwAdmin rwAdmin)
		{
			var methodName = _className + "_GetEtsngElements";
			_logSave(AppLoggingEnum.Application, methodName, string.Format("ETSNG nomenclature for {0} start loading", rwAdmin.RwAdminId));

			var columnName = _db.Mapper.GetColumnName("Etsng", "Name");
			var lst = new List<EtsngElement>(EtsngCapacity);

			// RwAdminId is an int, and it is formatted straight into the SQL text.
			using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM Etsng " + $"WHERE RwAdminId = {rwAdmin.RwAdminId} AND IsCargo = 1", _db.Connection))
			using (var dr = cmd.ExecuteReader())
			{
				while (dr.Read())
				{
					try
					{
						lst.Add(FillEtsngElement(dr, columnName, rwAdmin));
					}
					catch
					{
						var message = string.Format("EtsngId = {0} for RwAdminId = {1} already exists", (int)dr["Id"], rwAdmin.RwAdminId);
						_logSave(AppLoggingEnum.ApplicationWarning, methodName, message);
					}
				}
				lst.Sort((p, q) => p.ETSNG - q.ETSNG);

				return lst;
			}
		}

		/// <summary>
		/// Runs up to two single-row queries, by Id first and then by ETSNG code, and only if the
		/// first found nothing. It returns null when neither query finds a row.
		/// </summary>
		private EtsngElement GetEtsngElement(RwAdmin rwAdmin, int etsngId, int etsngCode)
		{
			EtsngElement term = null;
			using (var cmd = new System.Data.SQLite.SQLiteCommand(_db.Connection))
			{
				var columnName = _db.Mapper.GetColumnName("Etsng", "Name");
				if (etsngId > 0)
				{
					cmd.CommandText = "SELECT * FROM Etsng " + $"WHERE RwAdminId={rwAdmin.RwAdminId} AND Id = {etsngId} AND IsCargo = 1 LIMIT 1";

					using (var dr = cmd.ExecuteReader())
					{
						if (dr.Read())
						{
							term = FillEtsngElement(dr, columnName, rwAdmin);
						}
					}
				}
				if ((term == null) && (etsngCode > 0))
				{
					cmd.CommandText = "SELECT * FROM Etsng " + $"WHERE RwAdminId = {rwAdmin.RwAdminId} AND ETSNG = {etsngCode} AND IsCargo = 1 LIMIT 1";

					using (var dr = cmd.ExecuteReader())
					{
						if (dr.Read())
						{
							term = FillEtsngElement(dr, columnName, rwAdmin);
						}
					}
				}
				return term;
			}
		}

		/// <summary>
		/// Returns the code from the opposite column, taking the lowest when several rows match, or
		/// 0 when there is no row. The variable holds an ETSNG code in the GNG-to-ETSNG case.
		/// </summary>
		private int EtsngGnvRelationFirstOnly(int code, bool etsngToGng)
		{
			var gng = 0;
			using (var cmd = new System.Data.SQLite.SQLiteCommand(_db.Connection))
			{
				if (etsngToGng)
				{
					cmd.CommandText = string.Format("SELECT ETSNG, GNG FROM EtsngGng8 WHERE ETSNG = {0} ORDER BY GNG LIMIT 1", code);
					using (var dr = cmd.ExecuteReader())
					{
						gng = dr.Read() ? (int)dr["GNG"] : 0;
					}
				}
				else
				{
					cmd.CommandText = string.Format("SELECT ETSNG, GNG FROM EtsngGng8 WHERE GNG = {0} ORDER BY ETSNG LIMIT 1", code);
					using (var dr = cmd.ExecuteReader())
					{
						gng = dr.Read() ? (int)dr["ETSNG"] : 0;
					}
				}
			}
			return gng;
		}

		/// <summary>
		/// Returns every code from the opposite column in the database's own order, and an empty
		/// list when nothing matches.
		/// </summary>
		private List<int> EtsngGnvRelation(int code, bool etsngToGng)
		{
			var gng = new List<int>(RollingStockTypesCapacity);
			using (var cmd = new System.Data.SQLite.SQLiteCommand(_db.Connection))
			{
				string columnName = "GNG";
				if (etsngToGng)
				{
					cmd.CommandText = string.Format("SELECT ETSNG, GNG FROM EtsngGng8 WHERE ETSNG = {0}", code);
				}
				else
				{
					columnName = "ETSNG";
					cmd.CommandText = string.Format("SELECT ETSNG, GNG FROM EtsngGng8 WHERE GNG = {0}", code);
				}

				using (var dr = cmd.ExecuteReader())
				{
					while (dr.Read())
					{
						gng.Add((int)dr[columnName]);
					}
				}
			}
			return gng;
		}

		/// <summary>
		/// Reads every UN class row, with the name and packing-group columns resolved through the
		/// mapper, and sorts the rows by name with the culture-sensitive CompareTo.
		/// </summary>
		private List<DangerUnElement> GetDangerUnElements()
		{
			var lst = new List<DangerUnElement>(DangerUnElementsCapacity);
			var columlName = _db.Mapper.GetColumnName("DangerUnClass", "NAME");
			var columlGroup = _db.Mapper.GetColumnName("DangerUnClass", "GROUP_PACK");
			using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM DangerUnClass", _db.Connection))
			using (var dr = cmd.ExecuteReader())
			{
				while (dr.Read())
				{
					var term = new DangerUnElement
					{
						DangerUnCode = (int)dr["UN_NUMBER"],
						Name = (string)dr[columlName],
						DangerClass = (int)dr["CLASS"],
						DangerSubClass = (int)dr["SUBCLASS"],
						DangerMark = (string)dr["CLASS_CODE"],
						Prohibited = (string)dr[columlGroup]
					};
					lst.Add(term);
				}
				lst.Sort((p, q) => p.Name.CompareTo(q.Name));
				return lst;
			}
		}
	}
}
