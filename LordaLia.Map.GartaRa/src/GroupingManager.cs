/*
 * Clusters point map objects into one grouping layer per configured zoom band, and keeps each
 * layer's feature table in step as objects are added and removed. GroupingManager builds one
 * GroupingItem per zoom entry and sends every add, remove and row lookup to all of them. Each item
 * projects objects to Mercator and shifts them by their marker's pixel offset. It then joins each
 * object to the nearest group centre inside a size envelope and writes one feature row per group
 * at the group's WGS84 position. A row holds a count caption, a tooltip of at most ten member
 * tooltips and a style key, and a single-member group takes the style key of its only member.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

using GeoAPI.Geometries;

using LordaLia.Map.GartaRa.Common;
using static LordaLia.Map.GartaRa.Common.TmLayers;

using SharpMap.Data;
using SharpMap.Layers;
using SharpMap.Rendering.Thematics;
using SharpMap.Styles;

namespace LordaLia.Map.GartaRa
{
	class GroupingManager : IDisposable
	{
		private readonly SharpControl _shCntr;
		private readonly TmLayerGroup _hostLayer;
		private readonly List<GroupingItem> _groupingItems = new List<GroupingItem>();

		/// <summary>
		/// Set to the first configured zoom, which is the lower visibility bound of the first
		/// grouping layer.
		/// </summary>
		public double MapObjMaxVisible { get; } = double.MaxValue;

		/// <summary>
		/// Each zoom entry opens a band up to the next entry, and the last band is unbounded. For
		/// example, Zoom [1000, 5000] gives layers visible over 1000–5000 and 5000–double.MaxValue.
		/// GroupingValue and GroupingImage are read at the same index, so they need at least as
		/// many entries as Zoom. An empty Zoom list throws when Zoom[0] is read.
		/// </summary>
		internal GroupingManager(SharpControl sharpControl, GroupingSettingsData settings)
		{
			_shCntr = sharpControl;
			var zooms = settings.Zoom;
			MapObjMaxVisible = settings.Zoom[0];

			_hostLayer = _shCntr.PriorManager.GetRootLayer(StaticTypeEnum.Grouping);

			for (var idx = 0; idx < zooms.Count; idx++)
			{
				var curZoom = zooms[idx];
				var nextZoom = idx == zooms.Count - 1 ? double.MaxValue : zooms[idx + 1];
				var item = new GroupingItem(_shCntr, settings.Type,
					settings.GroupingValue[idx], settings.GroupingImage[idx], curZoom, nextZoom);
				_groupingItems.Add(item);
				item.Layer.Parent = _hostLayer;
				_hostLayer.Layers.Add(item.Layer);
			}
		}

		public double MapObjMinVisible { get; }

		/// <summary>
		/// Every item regroups the objects from scratch at its own scale, but merges the result
		/// into the rows already in its layer.
		/// </summary>
		public void AddSimpleObjData(List<(MapObjectLayer Layer, List<SingleObjData> Data)> uniqLayers)
		{
			_groupingItems.ForEach(p => p.AddSimpleObjData(uniqLayers));
		}

		public void RemoveMapObjectList(List<(MapObjectLayer layer, SingleRemoveObjData Data)> objs)
		{
			foreach (GroupingItem item in _groupingItems)
			{
				item.RemoveGroupedMapObjectList(objs);
			}
		}

		/// <summary>
		/// Returns null when gLayer does not belong to this manager. For a hit on a group, the
		/// object id in Data is looked up in every item, so the result carries the matching row
		/// from each zoom layer.
		/// </summary>
		public SelectedObjectExt FindObjects(GroupingLayer gLayer, Coordinate wgs84Location, double pixelWidth, double pixelHeight)
		{
			var item = _groupingItems.FirstOrDefault(p => p.Layer.LayerName == gLayer.LayerName);
			if (item == null)
			{
				return null;
			}

			var result = gLayer.FindObject(wgs84Location, pixelWidth, pixelHeight);
			if ((result != null)
				&& (result.SelectedObject.Type == StaticTypeEnum.Grouping))
			{
				var objId = result.SelectedObject.Data;
				foreach (GroupingItem it in _groupingItems)
				{
					var (layer, row) = it.GetFeatureRowByObjId(objId);
					if (layer is not null)
					{
						result.FDRows.Add((layer, row));
					}
				}
			}

			return result;
		}

		#region sub classes

		class GroupingItem
		{
			private GroupingItem() { }

			private readonly SharpControl _shCntr;
			private readonly GroupingTypeEnum _groupType;
			private readonly int _groupingValue;
			private readonly Image _groupImage;
			/// <summary>
			/// The lower bound of the band also sets the pixel size used for grouping in
			/// AddSimpleObjData.
			/// </summary>
			private readonly double _zoomMin;
			private readonly double _zoomMax;
			private readonly GroupingLayer _grLayer;

			public GroupingItem(SharpControl sharpControl, GroupingTypeEnum groupType, 
				int groupingValue, Image groupImage, double zoomMin, double zoomMax)
			{
				_shCntr = sharpControl;
				_groupType = groupType;
				_groupingValue = groupingValue;
				_groupImage = groupImage;
				_zoomMin = zoomMin;
				_zoomMax = zoomMax;

				// The image is needed both as the layer symbol and for the envelope sizes of the
				// ImgAndPixel and Percent types.
				if (_groupImage is null)
				{
					throw new ApplicationException("GroupingItem: Image is null.");
				}

				_grLayer = new(GetUniqLayerName(), false, clickSelectable: true)
				{
					MinVisible = _zoomMin,
					MaxVisible = _zoomMax,
				};

				_grLayer.Style.Symbol = _groupImage;
			}

			public GroupingLayer Layer { get { return _grLayer; } }

			/// <summary>
			/// The counter is static, so names are unique across all items of all managers.
			/// FindObjects relies on that to match layers by name.
			/// </summary>
			private static string GetUniqLayerName()
			{
				return $"GroupingZ_{_layerIdx++}";
			}

			/// <summary>
			/// Group centres, shifted by marker offset; _groupKeys maps each one back to its
			/// unshifted Mercator position.
			/// </summary>
			private readonly List<Coordinate> _groupPointsCoord = new List<Coordinate>();
			private readonly Dictionary<Coordinate, Coordinate> _groupKeys = new Dictionary<Coordinate, Coordinate>();

			public void AddSimpleObjData(List<(MapObjectLayer Layer, List<SingleObjData> Data)> uniqLayers)
			{
				// Only objects passed in this call are grouped against each other.
				_groupPointsCoord.Clear();
				_groupKeys.Clear();

				Dictionary<Coordinate, List<SingleObjPointData>> grData = new Dictionary<Coordinate, List<SingleObjPointData>>();

				// The zoom is divided by the control width to give map units per pixel. Example:
				// zoom 1000 on a 500 px control gives 2 units per pixel, and a grouping value of
				// 20 then gives a delta of 40 units.
				_pixelWidth = _zoomMin / _shCntr.InnerControl.Width;
				_pixelHeight = _shCntr.InnerControl.Map.PixelAspectRatio * _pixelWidth;

				_widthDelta = _pixelWidth * _groupingValue;
				_heightDelta = _pixelHeight * _groupingValue;

				var mercatorTrans = MercTransf.MathTransform;
				foreach (var (uniqLayer, objDataList) in uniqLayers)
				{
					// The first time a source layer appears, its style is cloned so that the
					// visibility changes leave the source layer alone. The theme is then rebuilt
					// over the enlarged style set.
					if (!_styles.ContainsKey(uniqLayer.LayerName))
					{
						var vecStyle = ((VectorStyle)uniqLayer.MapObjectVectorLayer.Style).Clone();
						vecStyle.MinVisible = _grLayer.Style.MinVisible;
						vecStyle.MaxVisible = _grLayer.Style.MaxVisible;
						_styles[uniqLayer.LayerName] = vecStyle;

						_grLayer.Theme = new UniqueValuesTheme<string>("StyleIdx", _styles, _grLayer.Style);
					}

					var symbolOffset = new PointF();
					if (uniqLayer.MapObjectVectorLayer.Style.Symbol != null)
					{
						symbolOffset = uniqLayer.MapObjectVectorLayer.Style.SymbolOffset;
					}

					foreach (var objData in objDataList)
					{
						// The symbol offset, in pixels, is added in map units after projecting,
						// so grouping works on where the marker is drawn, not on the raw object
						// position.
						var rawInMercator = mercatorTrans.Transform(new Coordinate(objData.Coord.X, objData.Coord.Y));
						// Y is subtracted because pixel Y grows downward while Mercator Y grows
						// upward.
						var coordInMercator = new Coordinate(rawInMercator.X + symbolOffset.X * _pixelWidth, rawInMercator.Y - symbolOffset.Y * _pixelHeight);
						// On a miss grCoord stays equal to this object's own coordinate, so the
						// object opens a new group keyed by its unshifted position and becomes a
						// candidate centre for later objects.
						if (!TryIntersectWithGroup(coordInMercator, out var grCoord))
						{
							_groupPointsCoord.Add(coordInMercator);
							_groupKeys[coordInMercator] = rawInMercator;
						}
						// Switches to the unshifted position of the group's first member, which
						// becomes the key of the group.
						grCoord = _groupKeys[grCoord];
						if (!grData.TryGetValue(grCoord, out var innerData))
						{
							innerData = new List<SingleObjPointData>();
							grData.Add(grCoord, innerData);
						}
						var item = new SingleObjPointData(uniqLayer, objData.ObjId, objData.Coord, objData.Caption, objData.Tooltip);
						innerData.Add(item);
					}
				}

				AddGroupData(grData);
			}

			public void RemoveGroupedMapObjectList(List<(MapObjectLayer layer, SingleRemoveObjData removeData)> objs)
			{
				List<KeyValuePair<Coordinate, List<GroupData>>> removeList = new();
				foreach (KeyValuePair<Coordinate, List<GroupData>> pair in _grLayer.GroupedObjsData)
				{
					foreach (var item in pair.Value)
					{
						// On a miss, FirstOrDefault gives a (null, null) tuple, so the null test
						// tells a match from a miss.
						var (curLayer, curRemove) = objs.FirstOrDefault(p => p.removeData.ObjId == item.ObjId);
						if ((curLayer is not null) || (curRemove is not null))
						{
							removeList.Add(pair);
							break;
						}
					}
				}

				var fdt = (_grLayer.DataSource as SharpMap.Data.Providers.GeometryFeatureProvider).Features;
				var groupedTooltipIndex = fdt.Columns["GroupTooltipCaption"].Ordinal;
				var simpleTooltipIndex = fdt.Columns["Tooltip"].Ordinal;
				var styleIndex = fdt.Columns["StyleIdx"].Ordinal;

				var totalObj = _shCntr.Localizer.Gp_TotalObjects;
				foreach (FeatureDataRow row in fdt.Rows)
				{
					var rowX = row.Geometry.Coordinate.X;
					var rowY = row.Geometry.Coordinate.Y;
					// A row is matched to a group only when its point equals the group key
					// exactly.
					var pair = removeList.FirstOrDefault(x => (x.Key.CoordinateValue.X == rowX) && (x.Key.CoordinateValue.Y == rowY));
					if (pair.Key is not null)
					{
						var groupedRemove = pair.Value.Where(x => objs.FirstOrDefault(p => p.removeData.ObjId == x.ObjId) is (var localLayer, var localRemove)
							&& ((localLayer is not null) || (localRemove is not null))).ToList();
						var gr = _grLayer.GroupedObjsData[pair.Key];
						// There are three outcomes. If nothing is left, the group and its row go.
						// If one member is left, the row shows that member as a plain object.
						// Otherwise the count caption is updated.
						if (gr.Count - groupedRemove.Count == 0)
						{
							_grLayer.GroupedObjsData.Remove(pair.Key);
							row.Delete();
						}
						else if (gr.Count - groupedRemove.Count == 1)
						{
							foreach (var item in groupedRemove)
							{
								gr.Remove(item);
							}
							var data = gr[0];

							if (data is not null)
							{
								row[simpleTooltipIndex] = data.ObjToolTip;
								row[styleIndex] = data.StyleIdx;
							}
							else
							{
								row[simpleTooltipIndex] = string.Empty;
								row[styleIndex] = null;
							}
							row[groupedTooltipIndex] = null;
						}
						else
						{
							var removed = false;
							foreach (var item in groupedRemove)
							{
								// The tooltip lists at most ten entries, so it is rebuilt only
								// when a removed entry sat at index 11 or lower in the list at the
								// moment it was removed.
								removed |= gr.IndexOf(item) <= _GroupTooltipmaxRowCount + 1;
								gr.Remove(item);
							}
							row[groupedTooltipIndex] = $"{totalObj} - {gr.Count}";
							if (removed)
							{
								row[simpleTooltipIndex] = GetGroupedTooltip(gr, _GroupTooltipmaxRowCount);
							}
						}
					}
				}

				// Commits the edits and the rows marked deleted in the loop above.
				fdt.AcceptChanges();
			}

			public SelectedObjectExt FindObject(Coordinate wgs84Location, double pixelWidth, double pixelHeight)
			{
				return _grLayer.FindObject(wgs84Location, pixelWidth, pixelHeight);
			}

			/// <summary>
			/// Returns (null, null) when this layer has no row for the id.
			/// </summary>
			public (ILayer? Layer, FeatureDataRow? Row) GetFeatureRowByObjId(string objId)
			{
				var row = _grLayer.GetFeatureRowByObjId(objId);
				if (row is not null)
				{
					return (_grLayer, row);
				}

				return (null, null);
			}

			/// <summary>
			/// Shared by all items and cleared on each call.
			/// </summary>
			private static readonly StringBuilder _sb = new(); // string builder for group tooltip

			/// <summary>
			/// With one member, that member's tooltip is returned as is. Otherwise up to count
			/// tooltips are returned one per line, plus "..." if more remain. For example, 12
			/// members and a count of 10 give 10 lines and then "...".
			/// </summary>
			private string GetGroupedTooltip(List<GroupData> data, int count)
			{
				if (data.Count() == 1)
				{
					return data[0].ObjToolTip;
				}

				_sb.Clear();
				int idx = 0;
				foreach (var item in data)
				{
					idx++;
					if (idx > count)
					{
						_sb.AppendLine("...");
						break;
					}
					_sb.AppendLine(item.ObjToolTip);
				}

				string result = _sb.ToString();

				return result;
			}

			private static int _layerIdx = 1;

			/// <summary>
			/// Theme styles keyed by source layer name, one per layer seen so far.
			/// </summary>
			private readonly Dictionary<string, IStyle> _styles = new(43);

			private double _pixelWidth;
			private double _pixelHeight;
			private double _widthDelta;
			private double _heightDelta;

			/// <summary>
			/// Each group key is converted from Mercator to WGS84. A group whose WGS84 point
			/// already has an entry in the layer gets the new members appended and its row
			/// rewritten. Any other group gets a new row.
			/// </summary>
			private void AddGroupData(Dictionary<Coordinate, List<SingleObjPointData>> data)
			{
				if (data == null || data.Count == 0)
				{
					return;
				}

				var fdt = (_grLayer.DataSource as SharpMap.Data.Providers.GeometryFeatureProvider).Features;

				var mapExtents = _shCntr.InnerControl.Map.MaximumExtents;
				var groupedTooltipIndex = fdt.Columns["GroupTooltipCaption"].Ordinal;
				var simpleTooltipIndex = fdt.Columns["Tooltip"].Ordinal;
				var styleIndex = fdt.Columns["StyleIdx"].Ordinal;

				var totalObj = _shCntr.Localizer.Gp_TotalObjects;
				var wgsTransform = MercToWgsTransf.MathTransform;
				foreach (var item in data)
				{
					var geom = wgsTransform.Transform(item.Key);
					// The match needs exact coordinate equality, so groups merge across calls only
					// when they land on the same point.
					var groupExists = _grLayer.GroupedObjsData.Any(p => (p.Key.X == geom.X) && (p.Key.Y == geom.Y));
					List<GroupData> val = new();
					foreach (var innerItem in item.Value)
					{
						val.Add(new GroupData(innerItem.Layer, innerItem.ObjId, innerItem.Tooltip, innerItem.Layer.LayerName));
					}

					if (groupExists)
					{
						var groupedValue = _grLayer.GroupedObjsData[geom];
						groupedValue.AddRange(val);
						foreach (FeatureDataRow row in fdt.Rows)
						{
							if (row.Geometry.Coordinate.X == geom.X && row.Geometry.Coordinate.Y == geom.Y)
							{
								row[groupedTooltipIndex] = $"{totalObj} - {groupedValue.Count}";
								row[simpleTooltipIndex] = GetGroupedTooltip(groupedValue, _GroupTooltipmaxRowCount);
								// Once the group has more than one member, the style key is
								// cleared. Only a single-member group keeps a member's key.
								row[styleIndex] = groupedValue.Count() > 1 ? null : val[0].StyleIdx;
								row.AcceptChanges();
								break;
							}
						}
					}
					else
					{
						_grLayer.GroupedObjsData[geom] = val;
						FeatureDataRow newRow = fdt.NewRow();
						newRow[simpleTooltipIndex] = GetGroupedTooltip(val, _GroupTooltipmaxRowCount);
						if (val.Count() > 1)
						{
							// Grouped rows get 0 as their style key, while single-object rows take
							// that object's key.
							newRow[styleIndex] = 0;
							newRow[groupedTooltipIndex] = $"{totalObj} - {val.Count}";
						}
						else
						{
							newRow[styleIndex] = val[0].StyleIdx;
						}
						newRow.Geometry = GeomFactory.CreatePoint(geom);

						fdt.Rows.Add(newRow);
						newRow.AcceptChanges();
					}
				}
			}

			// trying to intersect objCoord enveloped with group coordinate if group point coordinate envelope contains objCoord
			public bool TryIntersectWithGroup(Coordinate objCoord, out Coordinate groupCoord)
			{
				// groupCoord starts as objCoord, so a miss hands the caller the object's own
				// position. Of the centres that fall inside the object's envelope, the one nearest
				// objCoord wins.
				groupCoord = objCoord;
				if (_groupPointsCoord.Count == 0)
				{
					return false;
				}

				var enc = GetObjEnvelope(objCoord);

				var result = false;
				// trying to find nearest intersected objCoord
				var dist = double.MaxValue;
				foreach (var item in _groupPointsCoord)
				{
					if (enc.Intersects(item))
					{
						var curDist = enc.Centre.Distance(item);
						if (dist > curDist)
						{
							dist = curDist;
							groupCoord = item;
							result = true;
						}
					}
				}

				return result;
			}

			/// <summary>
			/// Pixel type: the point is widened by widthDelta and heightDelta on each side, so a
			/// delta of 40 gives an 80×80 box. ImgAndPixel type: the image size plus the grouping
			/// value is used, in pixels. Percent type: widthDelta is scaled by image size over 100,
			/// so a delta of 40 and a 32 px image give 12.8 units.
			/// </summary>
			private Envelope GetObjEnvelope(Coordinate objCoord)
			{
				var objEnv = new Envelope(objCoord);
				if (_groupType == GroupingTypeEnum.Pixel)
				{
					objEnv.ExpandBy(_widthDelta, _heightDelta);
				}
				else if (_groupType == GroupingTypeEnum.ImgAndPixel)
				{
					objEnv.ExpandBy(_pixelWidth * (_groupImage.Width + _groupingValue), _pixelHeight * (_groupImage.Height + _groupingValue));
				}
				else if (_groupType == GroupingTypeEnum.Percent)
				{
					objEnv.ExpandBy(_widthDelta * _groupImage.Width / 100, _widthDelta * _groupImage.Height / 100);
				}
				else
				{
					throw new NotSupportedException($"Checking intersection with settings type - {_groupType} is not supported");
				}

				return objEnv;
			}

		}   // class GroupingItem

		#endregion
		/// <summary>
		/// Caps the number of member tooltips shown in a group tooltip before "..." is added.
		/// </summary>
		private const int _GroupTooltipmaxRowCount = 10;

		public void Dispose()
		{
		}
	}
}
