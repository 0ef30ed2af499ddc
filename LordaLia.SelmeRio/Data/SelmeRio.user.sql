-- SelmeRio.user: the user's own data (DataContextTypeEnum.UserData), read and written by
-- CurrencyRateRepository, DocArchiveRepository and UserObjNoteRepository. Their INSERTs are positional,
-- so the column count and order below are the ones the code writes (INT -> Int32, INTEGER -> Int64,
-- REAL -> Double, BOOL -> Boolean, DATETIME -> DateTime, DECIMAL -> Decimal, TEXT -> String,
-- BLOB -> byte[]). Built by Data/Data.targets into Data/SelmeRio.user (the file a user starts with,
-- in the user settings folder) and Data/SelmeRio.user.inst (the copy UserDataTools restores from).

CREATE TABLE s_DataProperty (PropertyName TEXT, Value TEXT);
-- Major.minor must equal [assembly: AssemblyVersionUserData]; UserDataTools converts 1.0 to 1.1.
INSERT INTO s_DataProperty VALUES ('DataVersion', '1.1');

-- No Id column: rows are addressed by ROWID. Source: CurrencyRateSourceEnum (0 User, 1 Bank, 2 Tariff);
-- rows with Source > 0 are replaced by a downloaded rates update. CountryId 0 is a rate for any country.
CREATE TABLE CurrencyRate (CountryId INTEGER, Date DATETIME, CurrencyFromId INTEGER, CurrencyToId INTEGER,
  FromValue DECIMAL, ToValue DECIMAL, Source INT, Url TEXT);
INSERT INTO CurrencyRate VALUES (0, '2024-01-01 00:00:00', 978, 840, 1, 1.1050, 1, '');
INSERT INTO CurrencyRate VALUES (0, '2024-01-01 00:00:00', 756, 840, 1, 1.1880, 1, '');
INSERT INTO CurrencyRate VALUES (0, '2024-01-01 00:00:00', 980, 840, 100, 2.6300, 1, '');
INSERT INTO CurrencyRate VALUES (22, '2024-01-01 00:00:00', 980, 978, 100, 2.3800, 0, '');

-- Consignment templates (RecordType 0) and the conditions of archived calculations (RecordType 1).
-- SerObject is the DataContract XML of a ConsLight. The last three columns came with version 1.1.
CREATE TABLE ConsUser (Id TEXT, DateCreated DATETIME, Name TEXT, Description TEXT, DispatchName TEXT,
  RecordType INT, IsGrouped BOOL, IsConsignorsRoute BOOL, IsComeback BOOL, IsMultyCargo BOOL,
  EstimationCargo TEXT, IsCoeffByDefault BOOL, IsSpecial BOOL, StnFromName TEXT, StnFromCode TEXT,
  StnToCode TEXT, StnToName TEXT, CountrySourceCode INT, CountrySourceName TEXT, CountryTargetCode INT,
  CountryTargetName TEXT, FormationPlanName TEXT, WagonsSetCount INT, WagonsCount INT, ContainersCount INT,
  TotalExcortsCount INT, TotalEquipmentWeight REAL, TotalCargoWeight REAL, EtsngCode INT, EtsngName TEXT,
  GngCode INT, GngName TEXT, DangerClassMax INT, OversizeMax TEXT, DangerSubClass INT, DangerUnCode TEXT,
  DangerName TEXT, UserFilterKey TEXT, SerObject BLOB, AppVersion TEXT, DataVersion TEXT,
  CultureInfoName TEXT(10), DispatchKey TEXT(50) COLLATE RTRIM, FormationPlan INT NOT NULL ON CONFLICT FAIL DEFAULT 0);

-- Calculated documents of an archived condition (IdCons = ConsUser.Id). Id is given by the database.
CREATE TABLE DocsUser (Id INTEGER PRIMARY KEY, IdCons TEXT, OnDate DATETIME, DateCreated DATETIME, LenReal INT,
  LenTariff INT, LenRealBack INT, LenTariffBack INT, Total DECIMAL, TotalCurCode INT, TotalCurAbb TEXT,
  SerObject BLOB, AppVersion TEXT, DataVersion TEXT);

-- Route header templates; SerObject is the DataContract XML of a RouteHeaderConsLight.
CREATE TABLE RouteHeaderUser (Id TEXT, DateCreated DATETIME, OnDate DATETIME, StnFromEsr TEXT, StnFromName TEXT,
  StnToEsr TEXT, StnToName TEXT, RouteHeaderFlags INT, Detail TEXT, SerObject BLOB, AppVersion TEXT,
  DataVersion TEXT);

-- User notes on stations and map objects (ObjectTypeId: TypeObject).
CREATE TABLE ObjectNoteUser (ObjectTypeId INT, ObjectId INTEGER, Note TEXT);
