-- SelmeRio.db3: reference data (DataContextTypeEnum.AppData), opened read-only by DbManager.
-- Tables and columns as AppDataRepository reads them. Declared types fix the CLR type that
-- System.Data.SQLite returns: INT -> Int32, INTEGER -> Int64, REAL -> Double, BOOL -> Boolean,
-- TEXT -> String, BLOB -> byte[]. Column names are the application's own, so the DbMapper
-- (Resources.DbMapperData) needs no pairs for them.
-- Built into Data/SelmeRio.db3 at build time by Data/Data.targets.

CREATE TABLE s_DataProperty (PropertyName TEXT, Value TEXT);
-- Major.minor must equal [assembly: AssemblyVersionAppData].
INSERT INTO s_DataProperty VALUES ('DataVersion', '1.0');

-- CountryId 0 is the "world" entry (currency rates for any country).
CREATE TABLE Country (CountryId INTEGER PRIMARY KEY, Name TEXT, NameShort TEXT, Abbreviation2 TEXT,
  Abbreviation3 TEXT, TaMember INT, Flag BLOB);
INSERT INTO Country VALUES (0, 'World', 'World', '', '', 0, NULL);
INSERT INTO Country VALUES (20, 'Russian Federation', 'Russia', 'RU', 'RUS', 1, NULL);
INSERT INTO Country VALUES (21, 'Republic of Belarus', 'Belarus', 'BY', 'BLR', 1, NULL);
INSERT INTO Country VALUES (22, 'Ukraine', 'Ukraine', 'UA', 'UKR', 1, NULL);
INSERT INTO Country VALUES (25, 'Republic of Latvia', 'Latvia', 'LV', 'LVA', 1, NULL);
INSERT INTO Country VALUES (27, 'Republic of Kazakhstan', 'Kazakhstan', 'KZ', 'KAZ', 1, NULL);
INSERT INTO Country VALUES (51, 'Republic of Poland', 'Poland', 'PL', 'POL', 0, NULL);
INSERT INTO Country VALUES (85, 'Swiss Confederation', 'Switzerland', 'CH', 'CHE', 0, NULL);

CREATE TABLE Region (RegionId INTEGER PRIMARY KEY, CountryId INTEGER, Name TEXT);
INSERT INTO Region VALUES (1, 22, 'Kyiv region');
INSERT INTO Region VALUES (2, 22, 'Lviv region');
INSERT INTO Region VALUES (3, 21, 'Minsk region');
INSERT INTO Region VALUES (4, 21, 'Brest region');
INSERT INTO Region VALUES (5, 20, 'Moscow region');
INSERT INTO Region VALUES (6, 51, 'Lublin voivodeship');
INSERT INTO Region VALUES (7, 25, 'Riga');

-- Export (border) stations and the country on the other side.
CREATE TABLE Border (CountryId INT, ExpStationId TEXT);
INSERT INTO Border VALUES (51, '370001');
INSERT INTO Border VALUES (21, '130007');
INSERT INTO Border VALUES (22, '324106');

-- Station services of each administration; Mask is the service's bit in Station.StnServiceMask:
-- 1 wagonload (open storage), 2 wagonload (covered storage), 4 middle containers, 8 large containers.
CREATE TABLE StnService (StnServiceId INT, RwAdminId INTEGER, Mask INTEGER, Name TEXT, Abbreviation TEXT);
INSERT INTO StnService VALUES (1, 22, 1, 'Wagonloads, open storage', 'W');
INSERT INTO StnService VALUES (2, 22, 2, 'Wagonloads, covered storage', 'Wc');
INSERT INTO StnService VALUES (3, 22, 4, 'Containers 3 and 5 t', 'C5');
INSERT INTO StnService VALUES (4, 22, 8, 'Containers 20 and 40 ft', 'C40');
INSERT INTO StnService VALUES (5, 21, 1, 'Wagonloads, open storage', 'W');
INSERT INTO StnService VALUES (6, 21, 2, 'Wagonloads, covered storage', 'Wc');
INSERT INTO StnService VALUES (7, 21, 8, 'Containers 20 and 40 ft', 'C40');
INSERT INTO StnService VALUES (8, 20, 1, 'Wagonloads, open storage', 'W');
INSERT INTO StnService VALUES (9, 20, 8, 'Containers 20 and 40 ft', 'C40');

CREATE TABLE RwAdmin (RwAdminId INTEGER PRIMARY KEY, CountryId INTEGER, Name TEXT, Abbreviation TEXT,
  Abbreviation_en TEXT);
INSERT INTO RwAdmin VALUES (20, 20, 'Russian Railways', 'RZD', 'RZD');
INSERT INTO RwAdmin VALUES (21, 21, 'Belarusian Railway', 'BCh', 'BCh');
INSERT INTO RwAdmin VALUES (22, 22, 'Ukrainian Railways', 'UZ', 'UZ');
INSERT INTO RwAdmin VALUES (25, 25, 'Latvian Railway', 'LDZ', 'LDZ');
INSERT INTO RwAdmin VALUES (51, 51, 'Polish State Railways', 'PKP', 'PKP');

-- RoadId is the road code the map data and the junction colours use.
CREATE TABLE Road (RoadId INTEGER PRIMARY KEY, CountryId INTEGER, RwAdminId INTEGER, Name TEXT,
  Abbreviation TEXT);
INSERT INTO Road VALUES (32, 22, 22, 'South-Western', 'SW');
INSERT INTO Road VALUES (35, 22, 22, 'Lviv', 'LV');
INSERT INTO Road VALUES (13, 21, 21, 'Belarusian', 'BEL');
INSERT INTO Road VALUES (17, 20, 20, 'Moscow', 'MSK');
INSERT INTO Road VALUES (51, 51, 51, 'PKP PLK', 'PLK');
INSERT INTO Road VALUES (9, 25, 25, 'Latvian', 'LDZ');

-- StationId is the 6-digit code. ObjectType 0 is a station, other values are other points.
CREATE TABLE Station (StationId TEXT PRIMARY KEY, RoadId INTEGER, RegionId INTEGER, Name TEXT,
  IsPort BOOL, StnServiceMask INTEGER, StnServiceText TEXT, IsExport BOOL, ObjectType INT);
INSERT INTO Station VALUES ('320005', 32, 1, 'KYIV-TOVARNYI', 0, 15, 'W, Wc, C5, C40', 0, 0);
INSERT INTO Station VALUES ('321300', 32, 1, 'DARNYTSIA', 0, 3, 'W, Wc', 0, 0);
INSERT INTO Station VALUES ('322100', 32, 1, 'FASTIV', 0, 1, 'W', 0, 0);
INSERT INTO Station VALUES ('370002', 35, 2, 'LVIV', 0, 15, 'W, Wc, C5, C40', 0, 0);
INSERT INTO Station VALUES ('370001', 35, 2, 'IZOV (EXP.)', 0, 0, '', 1, 0);
INSERT INTO Station VALUES ('324106', 32, 1, 'HORODYSHCHE (EXP.)', 0, 0, '', 1, 0);
INSERT INTO Station VALUES ('140007', 13, 3, 'MINSK-SORTIROVOCHNY', 0, 11, 'W, Wc, C40', 0, 0);
INSERT INTO Station VALUES ('130007', 13, 4, 'BREST-TSENTRALNY', 0, 9, 'W, C40', 1, 0);
INSERT INTO Station VALUES ('181102', 17, 5, 'MOSKVA-TOVARNAYA', 0, 9, 'W, C40', 0, 0);
INSERT INTO Station VALUES ('195007', 17, 5, 'KUNTSEVO II', 0, 1, 'W', 0, 0);
INSERT INTO Station VALUES ('511005', 51, 6, 'HRUBIESZOW LHS', 0, 0, '', 0, 0);
INSERT INTO Station VALUES ('090007', 9, 7, 'RIGA-KRASTS', 1, 0, '', 0, 0);

-- Type holds BoxTypeEnum flags (Wagon 1, Locomotive 2, ContainerLarge 4, ContainerMiddle 8,
-- ContainerSmall 16, Platform 32, Hopper 64, Transporter 128, Refrigerator 256, Tank 512,
-- Special 1024, Universal 2048). DispatchType holds Dispatch.DispatchTypeIdEnum flags, AllowedCargo
-- CargoClassEnum flags, WagonUsing PurposeWagonUsingEnum flags. ImageId picks icon RsType_<n>. Ids 10, 20,
-- 431, 700 and 790 are the dispatches' default wagon, platform, locomotive and containers.
CREATE TABLE RollingStock (RollingStockId INTEGER PRIMARY KEY, Name TEXT, ImageId INT, AllowedCargo INT,
  DispatchType INTEGER, WagonUsing INT, Replaces INT, Type INT, FreightCapacity REAL, AxisMin INT,
  AxisMax INT, Length INT, Weight REAL, ETSNG INT, Number TEXT, Urod INT);
INSERT INTO RollingStock VALUES (10, 'Covered wagon', 1, 3, 7459, 1, 0, 2049, 68.0, 4, 4, 17, 24.0, 0, '2', 0);
INSERT INTO RollingStock VALUES (2, 'Gondola wagon', 2, 5, 7459, 1, 0, 2049, 69.0, 4, 4, 14, 22.5, 0, '6', 0);
INSERT INTO RollingStock VALUES (20, 'Platform', 3, 4, 7663, 3, 0, 33, 70.0, 4, 4, 19, 21.0, 0, '4', 0);
INSERT INTO RollingStock VALUES (4, 'Tank wagon', 4, 9, 7459, 1, 0, 513, 66.0, 4, 4, 12, 24.5, 0, '7', 0);
INSERT INTO RollingStock VALUES (5, 'Hopper', 5, 1, 7459, 1, 0, 65, 70.0, 4, 4, 14, 22.0, 0, '9', 0);
INSERT INTO RollingStock VALUES (6, 'Refrigerator wagon', 6, 18, 7459, 1, 1, 257, 46.0, 4, 4, 21, 38.0, 0, '8', 0);
INSERT INTO RollingStock VALUES (431, 'Locomotive', 7, 0, 12336, 0, 0, 2, 0.0, 4, 8, 34, 138.0, 0, '', 0);
INSERT INTO RollingStock VALUES (700, 'Container 20 ft', 8, 3, 12, 0, 0, 4, 24.0, 0, 0, 6, 2.2, 0, '', 0);
INSERT INTO RollingStock VALUES (9, 'Container 40 ft', 9, 3, 12, 0, 0, 4, 30.5, 0, 0, 12, 3.7, 0, '', 0);
INSERT INTO RollingStock VALUES (790, 'Container 5 t', 10, 3, 192, 0, 0, 8, 5.0, 0, 0, 2, 0.9, 0, '', 0);

CREATE TABLE Gng8 (GNG INT PRIMARY KEY, Name TEXT, Ett TEXT);
INSERT INTO Gng8 VALUES (10019900, 'Wheat and meslin, other', '100');
INSERT INTO Gng8 VALUES (26011100, 'Iron ores and concentrates, non-agglomerated', '260');
INSERT INTO Gng8 VALUES (27011100, 'Anthracite', '270');
INSERT INTO Gng8 VALUES (27011290, 'Bituminous coal, other', '270');
INSERT INTO Gng8 VALUES (27101241, 'Motor spirit (gasoline)', '271');
INSERT INTO Gng8 VALUES (28070000, 'Sulphuric acid; oleum', '280');
INSERT INTO Gng8 VALUES (44039100, 'Wood in the rough, oak', '440');
INSERT INTO Gng8 VALUES (72142000, 'Bars and rods of iron, hot-rolled', '721');

-- ETSNG cargo codes per administration; only rows with IsCargo = 1 are read as cargo.
CREATE TABLE Etsng (Id INT, ETSNG INT, RwAdminId INT, Name TEXT, CargoClass INT, TariffClass TEXT,
  DangerClass INT, DangerSubClass INT, WeightMin REAL, RollingStockId INT, IsCargo INT);
INSERT INTO Etsng VALUES (1, 11005, 22, 'Wheat', 1, '1', 0, 0, 60.0, 5, 1);
INSERT INTO Etsng VALUES (2, 151003, 22, 'Iron ore', 1, '1', 0, 0, 69.0, 2, 1);
INSERT INTO Etsng VALUES (3, 161005, 22, 'Anthracite', 1, '1', 0, 0, 69.0, 2, 1);
INSERT INTO Etsng VALUES (4, 161109, 22, 'Coal, other', 1, '1', 0, 0, 69.0, 2, 1);
INSERT INTO Etsng VALUES (5, 211145, 22, 'Gasoline', 8, '3', 3, 0, 45.0, 4, 1);
INSERT INTO Etsng VALUES (6, 484000, 22, 'Sulphuric acid', 8, '2', 8, 0, 60.0, 4, 1);
INSERT INTO Etsng VALUES (7, 81001, 22, 'Oak logs', 0, '2', 0, 0, 40.0, 20, 1);
INSERT INTO Etsng VALUES (8, 321009, 22, 'Steel bars', 0, '2', 0, 0, 60.0, 2, 1);
INSERT INTO Etsng VALUES (9, 690000, 22, 'Cargo group 69 (not a cargo)', 0, '2', 0, 0, 0.0, 0, 0);
INSERT INTO Etsng VALUES (21, 11005, 21, 'Wheat', 1, '1', 0, 0, 60.0, 5, 1);
INSERT INTO Etsng VALUES (22, 161005, 21, 'Anthracite', 1, '1', 0, 0, 69.0, 2, 1);
INSERT INTO Etsng VALUES (23, 211145, 21, 'Gasoline', 8, '3', 3, 0, 45.0, 4, 1);

CREATE TABLE EtsngGng8 (ETSNG INT, GNG INT);
INSERT INTO EtsngGng8 VALUES (11005, 10019900);
INSERT INTO EtsngGng8 VALUES (151003, 26011100);
INSERT INTO EtsngGng8 VALUES (161005, 27011100);
INSERT INTO EtsngGng8 VALUES (161109, 27011290);
INSERT INTO EtsngGng8 VALUES (211145, 27101241);
INSERT INTO EtsngGng8 VALUES (484000, 28070000);
INSERT INTO EtsngGng8 VALUES (81001, 44039100);
INSERT INTO EtsngGng8 VALUES (321009, 72142000);

-- ISO 4217 numeric codes; 756 CHF, 840 USD and 978 EUR are the code's main currencies.
CREATE TABLE Currency (CurrencyId INTEGER PRIMARY KEY, CountryId INTEGER, Name TEXT, Abbreviation3 TEXT);
INSERT INTO Currency VALUES (840, 0, 'US dollar', 'USD');
INSERT INTO Currency VALUES (978, 0, 'Euro', 'EUR');
INSERT INTO Currency VALUES (756, 85, 'Swiss franc', 'CHF');
INSERT INTO Currency VALUES (980, 22, 'Hryvnia', 'UAH');
INSERT INTO Currency VALUES (933, 21, 'Belarusian ruble', 'BYN');
INSERT INTO Currency VALUES (643, 20, 'Russian ruble', 'RUB');
INSERT INTO Currency VALUES (985, 51, 'Zloty', 'PLN');

-- Tariff parameter tree. Rows with DispatchType 0 are not loaded. CountryIds is '*'-separated;
-- a top group with several countries is repeated once per further country. Visible and Selectable
-- hold CoeffViewUsingEnum flags, SelectionMode CoeffSelectionModeEnum, Source CoeffSourceEnum.
CREATE TABLE CoeffClassifier (Id INTEGER PRIMARY KEY, ParentId INTEGER, IsGroup BOOL, Code INT, Name TEXT,
  CountryIds TEXT, Visible INT, Selectable INT, Selected BOOL, SelectionMode INT, DispatchType INTEGER,
  Source INT, Tag TEXT, Comments TEXT);
INSERT INTO CoeffClassifier VALUES (1, 0, 1, 0, 'Ukraine', '22', 5, 0, 0, 0, 511, 0, NULL, NULL);
INSERT INTO CoeffClassifier VALUES (2, 1, 0, 101, 'Cargo in own wagons', '22', 5, 5, 0, 0, 3, 0, NULL, 'Owner''s wagons');
INSERT INTO CoeffClassifier VALUES (3, 1, 0, 102, 'Express delivery', '22', 5, 5, 0, 0, 511, 0, NULL, NULL);
INSERT INTO CoeffClassifier VALUES (4, 1, 1, 0, 'Container trains', '22', 5, 0, 0, 1, 76, 0, NULL, NULL);
INSERT INTO CoeffClassifier VALUES (5, 4, 0, 201, 'Container train (sender)', '22', 5, 5, 0, 1, 76, 1, 'CT', NULL);
INSERT INTO CoeffClassifier VALUES (6, 4, 0, 202, 'Regular container train', '22', 5, 5, 1, 1, 76, 0, 'CT', NULL);
INSERT INTO CoeffClassifier VALUES (7, 0, 1, 0, 'Belarus', '21*25', 5, 0, 0, 0, 511, 0, NULL, NULL);
INSERT INTO CoeffClassifier VALUES (8, 7, 0, 301, 'Transit discount', '21', 5, 5, 0, 0, 511, 0, NULL, NULL);
INSERT INTO CoeffClassifier VALUES (9, 0, 0, 999, 'Not used', '', 0, 0, 0, 0, 0, 0, NULL, NULL);

CREATE TABLE DangerClass (DangerClass INT, DangerSubClass INT, Name TEXT, NameFull TEXT, Image BLOB);
INSERT INTO DangerClass VALUES (0, 0, '-', 'Not dangerous', NULL);
INSERT INTO DangerClass VALUES (1, 0, '1', 'Explosives', NULL);
INSERT INTO DangerClass VALUES (1, 1, '1.1', 'Explosives with a mass explosion hazard', NULL);
INSERT INTO DangerClass VALUES (2, 0, '2', 'Gases', NULL);
INSERT INTO DangerClass VALUES (2, 1, '2.1', 'Flammable gases', NULL);
INSERT INTO DangerClass VALUES (2, 3, '2.3', 'Toxic gases', NULL);
INSERT INTO DangerClass VALUES (3, 0, '3', 'Flammable liquids', NULL);
INSERT INTO DangerClass VALUES (4, 0, '4', 'Flammable solids and substances', NULL);
INSERT INTO DangerClass VALUES (4, 1, '4.1', 'Flammable solids', NULL);
INSERT INTO DangerClass VALUES (4, 2, '4.2', 'Substances liable to spontaneous combustion', NULL);
INSERT INTO DangerClass VALUES (6, 0, '6', 'Toxic and infectious substances', NULL);
INSERT INTO DangerClass VALUES (6, 1, '6.1', 'Toxic substances', NULL);
INSERT INTO DangerClass VALUES (8, 0, '8', 'Corrosive substances', NULL);
INSERT INTO DangerClass VALUES (9, 0, '9', 'Miscellaneous dangerous substances', NULL);

CREATE TABLE Owner (Id INT PRIMARY KEY, Name TEXT);
INSERT INTO Owner VALUES (1, 'Ukrzaliznytsia');
INSERT INTO Owner VALUES (2, 'Belarusian Railway');
INSERT INTO Owner VALUES (3, 'Private owner');

CREATE TABLE DangerUnClass (UN_NUMBER INT, NAME TEXT, CLASS INT, SUBCLASS INT, CLASS_CODE TEXT, GROUP_PACK TEXT);
INSERT INTO DangerUnClass VALUES (1005, 'AMMONIA, ANHYDROUS', 2, 3, '2TC', '');
INSERT INTO DangerUnClass VALUES (1203, 'MOTOR SPIRIT or GASOLINE or PETROL', 3, 0, 'F1', 'II');
INSERT INTO DangerUnClass VALUES (1830, 'SULPHURIC ACID', 8, 0, 'C1', 'II');
INSERT INTO DangerUnClass VALUES (1361, 'CARBON, animal or vegetable origin', 4, 2, 'S2', 'II');
INSERT INTO DangerUnClass VALUES (3077, 'ENVIRONMENTALLY HAZARDOUS SUBSTANCE, SOLID, N.O.S.', 9, 0, 'M7', 'III');
