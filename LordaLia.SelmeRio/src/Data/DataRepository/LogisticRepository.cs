/*
 * Reads map layers, map object templates and map objects from a SQLite map database and links them
 * into a layer tree. GetMapLayers reads every MapLayer row, then hands its command to
 * LoadMapObjects to read all MapObject rows. LoadMapObjects uses a second command on the same
 * connection to call LoadMapObjectProperties for templates and FillMapObjectPropertyValues for
 * objects. Loaded objects are then assigned to layers by LayerId and child layers are attached to
 * parents by ParentLayerId. Only root layers allowed by the module are returned, together with all
 * templates. Some row problems, such as a missing template or a bad color string, are logged
 * through the callback and that row or value is skipped.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;

using LordaLia.SelmeRio.Model.Map;
using LordaLia.SelmeRio.Modules;

namespace LordaLia.SelmeRio.Data.DataRepository
{
	/// <summary>
	/// /// Репозиторий по работе с логистикой (слоями карты)
	/// </summary>
	internal sealed class LogisticRepository
	{
		#region Determinations

		/// <summary>
		/// Requires a database opened for the map-object context; a null database and one of
		/// another context type both raise ArgumentNullException. A null logAction keeps the no-op
		/// default in _logAction.
		/// </summary>
		public LogisticRepository(SQLiteDb db, Action<AppLoggingEnum, string, string> logAction)
		{
			if (db == null || db.DataContextType != DataContextTypeEnum.MapObj)
				throw new ArgumentNullException();
			_db = db;
			if (logAction != null)
				_logAction = logAction;
		}

		private readonly SQLiteDb _db;
		private readonly string _className = "LogisticRepository";
		private readonly Action<AppLoggingEnum, string, string> _logAction = (f, n, m) => { };

		#endregion Determinations

		public Tuple<string, byte[]> GetMapObjectContent(MapObjectTypeBase obj)
		{
			return null;
		}

		/// <summary>
		/// Загружает слои карты приложения
		/// </summary>
		/// <returns></returns>
		public (List<MapLayer> layers, List<MapObjectTemplate> templates) GetMapLayers(ModuleLogistic module)
		{
			var sMethodName = _className + "_GetMapLayers";
			// A disabled module gets two empty lists and the database is not touched.
			if (!module.Enabled)
			{
				return (new List<MapLayer>(), new List<MapObjectTemplate>());
			}
			_logAction(AppLoggingEnum.Application, sMethodName, "MapLayer start loading");
			var loadLayers = new List<MapLayer>();
			using (var cmd = new SQLiteCommand("SELECT * FROM MapLayer", _db.Connection))
			{
				using (var reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						string innerName = reader["InnerName"] == DBNull.Value ? string.Empty : (string)reader["InnerName"];
						Image image = null;
						if (reader["Image"] != DBNull.Value)
						{
							byte[] imageBlob = (byte[])reader["Image"];
							// The stream is built on the blob and is then rewritten with the same
							// bytes; the position is reset so reading starts at byte 0.
							// The stream stays open for the life of the image, as Image.FromStream requires.
							var ms = new MemoryStream(imageBlob, 0, imageBlob.Length);
							ms.Write(imageBlob, 0, imageBlob.Length);
							ms.Position = 0;
							image = Image.FromStream(ms);
						}
						// Owner is stored as an integer and cast to the enum; Zooming packs
						// ZoomingMin into X and ZoomingMax into Y.
						var layer = new MapLayer((MapObjectOwnerEnum)((int)reader["Owner"]), (string)reader["LayerId"])
						{
							InnerName = innerName,
							ParentLayerId = reader["ParentLayerId"] == DBNull.Value ? string.Empty : (string)reader["ParentLayerId"],
							Text = reader["Text"] == DBNull.Value ? string.Empty : (string)reader["Text"],
							Zooming = new Point((int)reader["ZoomingMin"], (int)reader["ZoomingMax"]),
							Selectable = (bool)reader["Selectable"],
							Image = image,
							MenuGroup = (int)reader["MenuGroup"]
						};
						// A GuideGroup value outside MapGuideGroupEnum, for example an undefined
						// 99, becomes Unknown instead of an undefined enum value.
						int guidGroup = (int)reader["GuideGroup"];
						if (Enum.IsDefined(typeof(MapLayer.MapGuideGroupEnum), guidGroup))
							layer.GuideGroup = (MapLayer.MapGuideGroupEnum)guidGroup;
						else
							layer.GuideGroup = MapLayer.MapGuideGroupEnum.Unknown;
						loadLayers.Add(layer);
					}
				}

				(List<MapObject> allMapObjects, List<MapObjectTemplate> allMapObjTemplates) = this.LoadMapObjects(cmd);

				// The layer reader is already disposed when LoadMapObjects reuses the same command
				// with new text. Hidden objects are dropped here, so they are never attached to
				// any layer.
				allMapObjects.RemoveAll(p => p.Hidden);

				// распределение объектов по слоям
				foreach (var layer in loadLayers)
				{
					// Serves as a set of the templates met on this layer; the int values are never
					// read.
					var usedTemplates = new Dictionary<MapObjectTemplate, int>(5);
					// Besides filtering by LayerId, the lambda sets each matching object's
					// ParentLayer and records its template, so these side effects happen while
					// AddRange enumerates the query.
					layer.MapObjects.AddRange(allMapObjects.Where(p =>
					{
						if (p.LayerId != layer.LayerId)
							return false;
						p.ParentLayer = layer;
						if (p.GetTemplate() != null)
							usedTemplates[p.GetTemplate()] = 0;
						return true;
					}));

					var usedProperties = new List<MapObjectProperty>(20);
					foreach (var kv in usedTemplates)
						usedProperties.AddRange(kv.Key.Properties);

					// The layer's property list is the union of the properties of its objects'
					// templates, with repeats removed by Distinct.
					layer.UsedObjProperties = usedProperties.Distinct().ToList();
				}

				// определение родительских слоев
				foreach (var layer in loadLayers)
				{
					// A layer whose ParentLayerId matches no loaded LayerId keeps ParentLayer null
					// and stays a root layer.
					var parentLayer = loadLayers.FirstOrDefault(p => p.LayerId == layer.ParentLayerId);
					layer.ParentLayer = parentLayer;
					if (parentLayer != null)
					{
						parentLayer.ChildLayers.Add(layer);
						// The child's properties are merged into the parent's, so a parent lists
						// its own properties plus those of the children processed so far.
						parentLayer.UsedObjProperties = parentLayer.UsedObjProperties.Union(layer.UsedObjProperties).ToList();
					}
				}

				// удаление слоев, у которых родительский слой определен
				loadLayers.RemoveAll(p => p.ParentLayer != null);

				// Фильтрация на основании прав пользователя
				if (!module.IsAllLayersEnabled())
				{
					// Only root layers remain in loadLayers at this point, with children reachable
					// through ChildLayers, so removing a root also hides its subtree. InnerName is
					// upper-cased before the lookup, so allowed names must be upper case to match.
					var lNames = module.AllowedLayers();
					loadLayers.RemoveAll(p => !lNames.Contains(p.InnerName.ToUpperInvariant()));
				}

				return (loadLayers, allMapObjTemplates);
			}
		}

		/// <summary>
		/// Reads all MapObject rows in one pass and returns the non-template objects plus the
		/// templates. Sorting by IsTemplate DESC puts every template row first, so each object row
		/// can find its template in the dictionary. Sorting next by ObjectKind places path rows
		/// (kind 2) after objects of smaller kinds, which are already in result when a path
		/// resolves its sequence.
		/// </summary>
		private (List<MapObject> mapObjs, List<MapObjectTemplate> templates) LoadMapObjects(SQLiteCommand cmd)
		{
			var sMethodName = _className + "_LoadMapObjects";
			_logAction(AppLoggingEnum.Application, sMethodName, "MapObject start loading");
			cmd.CommandText = "SELECT * FROM MapObject ORDER BY IsTemplate DESC, ObjectKind";
			// A second command on the same connection runs the property queries while the main
			// reader is still open.
			var cmdSelProps = new SQLiteCommand(cmd.Connection);

			// Holds the template or object built from the current row, so the shared columns read
			// after the branch are applied to either one.
			MapObjectTypeBase sobj = null;
			var badPathObjectIds = new List<string>();
			var templates = new Dictionary<string, MapObjectTemplate>(100);
			var result = new List<MapObject>();
			using (var reader = cmd.ExecuteReader())
			{
				while (reader.Read())
				{
					MapObjectTemplate tmpl = null;
					if ((bool)reader["IsTemplate"])
					{
						tmpl = new MapObjectTemplate((MapObjectOwnerEnum)((int)reader["Owner"]), (string)reader["TemplateId"])
						{
							Id = (long)reader["Id"]
						};
						var props = this.LoadMapObjectProperties(cmdSelProps, tmpl.Id);
						tmpl.Properties.AddRange(props);
						// Dictionary.Add throws on a repeated TemplateGuid, so two template rows
						// with the same key abort the load.
						templates.Add(tmpl.TemplateGuid, tmpl);

						sobj = tmpl;
					}
					else
					{
						// An object whose template is absent is logged and skipped entirely,
						// including the shared columns below.
						if (!templates.TryGetValue((string)reader["TemplateId"], out tmpl))
						{
							_logAction(AppLoggingEnum.ApplicationWarning, "DbModel_MapObject",
								String.Format("Template for MapObjectId={0} is absent", (long)reader["Id"]));
							continue;
						}

						MapObject obj = null;
						switch ((int)reader["ObjectKind"])
						{
							case 2:
								{
									// The list collects this path's messages, so it is emptied
									// before each path and its entries are logged right after.
									badPathObjectIds.Clear();
									var vehPath = new MapPathline(tmpl)
									{
										Id = (long)reader["Id"]
									};
									vehPath.ColorRentKey = reader["ColorRentKey"] == DBNull.Value ? string.Empty : (string)reader["ColorRentKey"];
									vehPath.SetFromSequanceIds(reader["SequenceIds"] == DBNull.Value ? string.Empty : (string)reader["SequenceIds"],
										result, badPathObjectIds);
									// Missing coordinates default to 0, and the doubles are
									// narrowed to float.
									var longX = (float)(reader["PositionLong"] == DBNull.Value ? 0.0 : (double)reader["PositionLong"]);
									var lat = (float)(reader["PositionLat"] == DBNull.Value ? 0.0 : (double)reader["PositionLat"]);
									vehPath.PositionLongLat = new PointF(longX, lat);
									badPathObjectIds.ForEach(p => _logAction(AppLoggingEnum.ApplicationWarning, "DbModel_MapObject", p));
									obj = vehPath;
									break;
								}
							default:
								{
									obj = new MapObject(tmpl)
									{
										Id = (long)reader["Id"]
									};
									var longX = (float)(reader["PositionLong"] == DBNull.Value ? 0.0 : (double)reader["PositionLong"]);
									var lat = (float)(reader["PositionLat"] == DBNull.Value ? 0.0 : (double)reader["PositionLat"]);
									obj.PositionLongLat = new PointF(longX, lat);
									break;
								}
						}

						// Stored values from MapObjectPropValue replace the object's property
						// values, matched by property id.
						this.FillMapObjectPropertyValues(cmdSelProps, obj);
						result.Add(obj);
						sobj = obj;
					}

					sobj.LayerId = reader["LayerId"] == DBNull.Value ? string.Empty : (string)reader["LayerId"];
					var offsetX = reader["OffsetX"] == DBNull.Value ? 0 : (int)reader["OffsetX"];
					var offsetY = reader["OffsetY"] == DBNull.Value ? 0 : (int)reader["OffsetY"];
					sobj.Offset = new Point(offsetX, offsetY);
					var mapIcon = reader["MapIcon"];
					if (mapIcon != DBNull.Value)
					{
						var imageBlob = (byte[])mapIcon;
						using (var ms = new MemoryStream(imageBlob, 0, imageBlob.Length))
						{
							ms.Write(imageBlob, 0, imageBlob.Length);
							ms.Position = 0;
							sobj.MapIcon = new Icon(ms);
						}
					}

					sobj.MapText = reader["MapText"] == DBNull.Value ? string.Empty : (string)reader["MapText"];
					// Color columns hold HTML color strings; a NULL, blank or unparsable value
					// yields Color.Empty.
					sobj.ForeColor = reader["MapTextForeColor"] == DBNull.Value ? Color.Empty : this.GetColorFromHtmlString((string)reader["MapTextForeColor"]);
					sobj.BackColor = reader["MapTextBackColor"] == DBNull.Value ? Color.Empty : this.GetColorFromHtmlString((string)reader["MapTextBackColor"]);
					sobj.Text = reader["Text"] == DBNull.Value ? string.Empty : (string)reader["Text"];
					sobj.ToolTip = reader["ToolTip"] == DBNull.Value ? string.Empty : (string)reader["ToolTip"];
					sobj.UseTemplateValues = (bool)reader["UseTemplateValue"];
					sobj.Hidden = (bool)reader["Hidden"];
					sobj.ContentType = string.Empty;

					// A NULL LinkType falls back to enum value 1, NULL positions fall back to 0
					// and a NULL relative key to an empty string.
					var mapLinkType = (MapObjectLinkTypeEnum)(reader["LinkType"] == DBNull.Value ? 1 : ((int)reader["LinkType"]));
					var posX = reader["PositionX"] == DBNull.Value ? 0.0f : (float)(double)reader["PositionX"];
					var posY = reader["PositionY"] == DBNull.Value ? 0.0f : (float)(double)reader["PositionY"];
					var relativeObjKey = reader["RelativeObjectKey"] == DBNull.Value ? String.Empty : (String)reader["RelativeObjectKey"];
					sobj.MapLink = new MapObjectLink(mapLinkType, relativeObjKey, new PointF(posX, posY));
				}
				_logAction(AppLoggingEnum.Application, sMethodName, "MapObject loaded");
				return (result, templates.Values.ToList());
			}
		}

		/// <summary>
		/// Loads a template's property definitions joined with their stored values, and each row's
		/// ValueString becomes that property's default. Rows whose ValueType gives no property from
		/// GetMapObjectProperty are skipped. Because of the inner join, a property without a
		/// matching MapObjectPropValue row is not returned.
		/// </summary>
		private List<MapObjectProperty> LoadMapObjectProperties(SQLiteCommand cmd, long objectId)
		{
			var props = new List<MapObjectProperty>(10);
			cmd.CommandText = "SELECT * FROM MapObjectProperty, MapObjectPropValue " +
				$"WHERE MapObjectProperty.[ObjectId]={objectId} AND MapObjectPropValue.[ObjectId]={objectId} AND " +
				"MapObjectPropValue.[PropertyId]=MapObjectProperty.[Id]";
			using (var reader = cmd.ExecuteReader())
			{
				while (reader.Read())
				{
					var p = MapObjectProperty.GetMapObjectProperty((string)reader["ValueType"]);
					if (p != null)
					{
						p.Id = (long)reader["Id"];
						p.InnerName = (string)reader["Name"];
						p.Text = (string)reader["Text"];
						p.Format = reader["Format"] == DBNull.Value ? string.Empty : (string)reader["Format"];
						p.Len = (int)reader["Len"];
						p.Visible = (bool)reader["Visible"];
						p.DisplayOrder = (int)reader["DisplayOrder"];
						p.SetDefaultValue(reader["ValueString"] == DBNull.Value ? string.Empty : (string)reader["ValueString"]);
						props.Add(p);
					}
				}
				return props;
			}
		}

		/// <summary>
		/// For each stored value row, looks up the object's property value with the same property
		/// id and sets it when ValueString is not NULL. A row with no matching property is only
		/// logged.
		/// </summary>
		private void FillMapObjectPropertyValues(DbCommand cmd, MapObject obj)
		{
			cmd.CommandText = $"SELECT * FROM MapObjectPropValue WHERE ObjectId={obj.Id}";
			using (var reader = cmd.ExecuteReader())
			{
				while (reader.Read())
				{
					long propId = (long)reader["PropertyId"];
					var pv = obj.PropertyValues.FirstOrDefault(p => p.Property.Id == propId);
					if (pv != null)
					{
						if (reader["ValueString"] != DBNull.Value)
							pv.SetValue((string)reader["ValueString"]);
					}
					else
					{
						var sMethodName = this._className + "_FillMapObjectPropertyValues";
						_logAction(AppLoggingEnum.ApplicationWarning, sMethodName,
							$"ValueString for Property.Id = {propId} of the MapObjectId={obj.Id} is wrong");
					}
				}
			}
		}

		/// <summary>
		/// Parses an HTML color string such as "#FF0000", or a known color name, with
		/// ColorTranslator.FromHtml. Blank input or a parse exception gives Color.Empty, and the
		/// exception is logged rather than rethrown.
		/// </summary>
		private Color GetColorFromHtmlString(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return Color.Empty;
			try
			{
				return ColorTranslator.FromHtml(text);
			}
			catch
			{
				var sMethodName = this._className + "_GetColorFromHtmlString";
				_logAction(AppLoggingEnum.ApplicationWarning, sMethodName, "Format of color string <" + text + "> is wrong");
			}
			return Color.Empty;
		}
	}
}
