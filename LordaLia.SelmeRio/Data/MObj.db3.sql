-- MObj.db3: logistic map layers and objects (DataContextTypeEnum.MapObj), opened read-only by DbManager.
-- Tables and columns as LogisticRepository reads them (INT -> Int32, INTEGER -> Int64, REAL -> Double,
-- BOOL -> Boolean, TEXT -> String, BLOB -> byte[]). Built into Data/MObj.db3 by Data/Data.targets.

CREATE TABLE s_DataProperty (PropertyName TEXT, Value TEXT);
-- Major.minor must equal [assembly: AssemblyVersionMObjData].
INSERT INTO s_DataProperty VALUES ('DataVersion', '1.0');

-- Owner: MapObjectOwnerEnum (0 Systems, 1 Developers, 2 Users). GuideGroup: MapLayer.MapGuideGroupEnum
-- (0 Unknown, 1 Simple, 2 Complex). A layer with a ParentLayerId is a child of that layer.
CREATE TABLE MapLayer (LayerId TEXT PRIMARY KEY, Owner INT, InnerName TEXT, ParentLayerId TEXT, Text TEXT,
  ZoomingMin INT, ZoomingMax INT, Selectable BOOL, Image BLOB, MenuGroup INT, GuideGroup INT);
INSERT INTO MapLayer VALUES ('L_TERM', 0, 'Terminals', NULL, 'Container terminals', 0, 20, 1, NULL, 1, 1);
INSERT INTO MapLayer VALUES ('L_CORR', 0, 'Corridors', NULL, 'Transport corridors', 0, 20, 0, NULL, 2, 2);
INSERT INTO MapLayer VALUES ('L_CORR_1', 0, 'Corridor1', 'L_CORR', 'Kyiv - Minsk - Moscow', 0, 20, 0, NULL, 2, 0);

-- Templates (IsTemplate 1) come before the objects built from them (TemplateId). ObjectKind 2 is a
-- path line whose SequenceIds name, after the style part, the ids of objects read before it.
CREATE TABLE MapObject (Id INTEGER PRIMARY KEY, IsTemplate BOOL, Owner INT, TemplateId TEXT, ObjectKind INT,
  ColorRentKey TEXT, SequenceIds TEXT, PositionLong REAL, PositionLat REAL, LayerId TEXT, OffsetX INT,
  OffsetY INT, MapIcon BLOB, MapText TEXT, MapTextForeColor TEXT, MapTextBackColor TEXT, Text TEXT,
  ToolTip TEXT, UseTemplateValue BOOL, Hidden BOOL, LinkType INT, PositionX REAL, PositionY REAL,
  RelativeObjectKey TEXT);
INSERT INTO MapObject VALUES (1, 1, 0, 'TERMINAL', 1, NULL, NULL, NULL, NULL, 'L_TERM', 0, 0, NULL, NULL,
  '#000000', '#FFFFE0', 'Terminal', 'Container terminal', 1, 0, 1, 0.0, 0.0, NULL);
INSERT INTO MapObject VALUES (2, 1, 0, 'CORRIDOR', 2, NULL, NULL, NULL, NULL, 'L_CORR_1', 0, 0, NULL, NULL,
  '#0000FF', NULL, 'Corridor', NULL, 1, 0, 1, 0.0, 0.0, NULL);
INSERT INTO MapObject VALUES (3, 1, 0, 'POINT', 1, NULL, NULL, NULL, NULL, 'L_CORR_1', 0, 0, NULL, NULL,
  NULL, NULL, 'Point', NULL, 1, 0, 1, 0.0, 0.0, NULL);
INSERT INTO MapObject VALUES (101, 0, 0, 'TERMINAL', 1, NULL, NULL, 30.49, 50.44, NULL, 0, 0, NULL, 'Kyiv',
  NULL, NULL, NULL, 'Kyiv-Tovarnyi container terminal', 1, 0, NULL, NULL, NULL, NULL);
INSERT INTO MapObject VALUES (102, 0, 0, 'TERMINAL', 1, NULL, NULL, 24.02, 49.84, NULL, 0, 0, NULL, 'Lviv',
  NULL, NULL, NULL, 'Lviv container terminal', 1, 0, NULL, NULL, NULL, NULL);
INSERT INTO MapObject VALUES (103, 0, 0, 'TERMINAL', 1, NULL, NULL, 27.55, 53.90, NULL, 0, 0, NULL, 'Minsk',
  NULL, NULL, NULL, 'Minsk terminal', 1, 0, NULL, NULL, NULL, NULL);
INSERT INTO MapObject VALUES (201, 0, 0, 'POINT', 1, NULL, NULL, 30.49, 50.44, NULL, 0, 0, NULL, NULL,
  NULL, NULL, NULL, NULL, 1, 0, NULL, NULL, NULL, NULL);
INSERT INTO MapObject VALUES (202, 0, 0, 'POINT', 1, NULL, NULL, 27.55, 53.90, NULL, 0, 0, NULL, NULL,
  NULL, NULL, NULL, NULL, 1, 0, NULL, NULL, NULL, NULL);
INSERT INTO MapObject VALUES (203, 0, 0, 'POINT', 1, NULL, NULL, 37.62, 55.75, NULL, 0, 0, NULL, NULL,
  NULL, NULL, NULL, NULL, 1, 0, NULL, NULL, NULL, NULL);
INSERT INTO MapObject VALUES (301, 0, 0, 'CORRIDOR', 2, NULL, '/S0/W(2,1000000;4,4000000)#201,202,203', 30.49, 50.44, NULL, 0, 0,
  NULL, 'Corridor 1', NULL, NULL, NULL, 'Kyiv - Minsk - Moscow', 1, 0, NULL, NULL, NULL, NULL);

-- Properties of a template (ObjectId is the template's Id). ValueType: STRING, INT or SHORTARRAY.
CREATE TABLE MapObjectProperty (Id INTEGER PRIMARY KEY, ObjectId INTEGER, Name TEXT, Text TEXT, ValueType TEXT,
  Format TEXT, Len INT, Visible BOOL, DisplayOrder INT);
INSERT INTO MapObjectProperty VALUES (1, 1, 'Country', 'Country', 'STRING', NULL, 50, 1, 1);
INSERT INTO MapObjectProperty VALUES (2, 1, 'Region', 'Region', 'STRING', NULL, 50, 1, 2);
INSERT INTO MapObjectProperty VALUES (3, 1, 'City', 'City', 'STRING', NULL, 50, 1, 3);
INSERT INTO MapObjectProperty VALUES (4, 1, 'Name', 'Name', 'STRING', NULL, 100, 1, 4);
INSERT INTO MapObjectProperty VALUES (5, 1, 'Specialization', 'Specialization', 'STRING', NULL, 100, 1, 5);
INSERT INTO MapObjectProperty VALUES (6, 1, 'ESR', 'Station code', 'STRING', NULL, 6, 1, 6);
INSERT INTO MapObjectProperty VALUES (11, 2, 'Name', 'Name', 'STRING', NULL, 100, 1, 1);
INSERT INTO MapObjectProperty VALUES (12, 2, 'Description', 'Description', 'STRING', NULL, 200, 1, 2);
INSERT INTO MapObjectProperty VALUES (13, 2, 'TransportTypeNames', 'Transport', 'SHORTARRAY', NULL, 100, 1, 3);

-- Default values of template properties (ObjectId = template) and values of objects.
CREATE TABLE MapObjectPropValue (ObjectId INTEGER, PropertyId INTEGER, ValueString TEXT);
INSERT INTO MapObjectPropValue VALUES (1, 1, '');
INSERT INTO MapObjectPropValue VALUES (1, 2, '');
INSERT INTO MapObjectPropValue VALUES (1, 3, '');
INSERT INTO MapObjectPropValue VALUES (1, 4, '');
INSERT INTO MapObjectPropValue VALUES (1, 5, 'Containers');
INSERT INTO MapObjectPropValue VALUES (1, 6, '');
INSERT INTO MapObjectPropValue VALUES (2, 11, '');
INSERT INTO MapObjectPropValue VALUES (2, 12, '');
INSERT INTO MapObjectPropValue VALUES (2, 13, 'Rail');
INSERT INTO MapObjectPropValue VALUES (101, 1, 'Ukraine');
INSERT INTO MapObjectPropValue VALUES (101, 2, 'Kyiv region');
INSERT INTO MapObjectPropValue VALUES (101, 3, 'Kyiv');
INSERT INTO MapObjectPropValue VALUES (101, 4, 'Kyiv-Tovarnyi terminal');
INSERT INTO MapObjectPropValue VALUES (101, 6, '320005');
INSERT INTO MapObjectPropValue VALUES (102, 1, 'Ukraine');
INSERT INTO MapObjectPropValue VALUES (102, 2, 'Lviv region');
INSERT INTO MapObjectPropValue VALUES (102, 3, 'Lviv');
INSERT INTO MapObjectPropValue VALUES (102, 4, 'Lviv terminal');
INSERT INTO MapObjectPropValue VALUES (102, 6, '370002');
INSERT INTO MapObjectPropValue VALUES (103, 1, 'Belarus');
INSERT INTO MapObjectPropValue VALUES (103, 2, 'Minsk region');
INSERT INTO MapObjectPropValue VALUES (103, 3, 'Minsk');
INSERT INTO MapObjectPropValue VALUES (103, 4, 'Minsk terminal');
INSERT INTO MapObjectPropValue VALUES (103, 5, 'Containers, wagonloads');
INSERT INTO MapObjectPropValue VALUES (103, 6, '140007');
INSERT INTO MapObjectPropValue VALUES (301, 11, 'Corridor 1');
INSERT INTO MapObjectPropValue VALUES (301, 12, 'Kyiv - Minsk - Moscow');
INSERT INTO MapObjectPropValue VALUES (301, 13, 'Rail*Containers');
