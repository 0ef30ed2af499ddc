/*
 * Builds finished routes as layer groups under the map's Route root layer and looks them up,
 * shows, recolours, zooms to and removes them by route id. RouteAdd resolves the route's way
 * stations to map stations, then assembles one group holding start, end and optional via icon
 * layers, a line layer through the station coordinates, and a single caption label. The group's
 * own layer name is the route id returned to callers and matched by every later method. Hiding or
 * removing a route also drops the map selection when it is that route's label.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using GeoAPI.Geometries;
using SharpMap.Data;
using SharpMap.Data.Providers;
using SharpMap.Layers;
using LordaLia.Map.GartaRa.Common;
using static LordaLia.Map.GartaRa.Common.TmLayers;

namespace LordaLia.Map.GartaRa
{
	/// <summary>
	/// Контрол построения маршрутов. Все методы, возвращающие TmLayerGroup, сериализуемы
	/// </summary>
	public sealed class RouteControl
	{
		private readonly SharpControl _shCntrl;
		private readonly ExtResources _extRes;
		private readonly Localizer _localizer;
		private readonly TmLayerGroup _root;

		/// <summary>
		/// Контрол построения маршрутов
		/// </summary>
		private RouteControl() { }
		internal RouteControl(SharpControl shCntrl, ExtResources extRes, Localizer localizer)
		{
			_shCntrl = shCntrl;
			_extRes = extRes;
			_localizer = localizer;
			// All routes added later become children of this shared root, so GetRouteLayer only
			// has to search its direct children.
			_root = _shCntrl.PriorManager.GetRootLayer(StaticTypeEnum.Route);
		}

		public string RouteAdd(RouteData route)
		{
			// Only the way stations that resolve to map stations are drawn; the line needs at
			// least two points, so otherwise no layers are created and null is returned.
			List<MStation> lstMStn = _shCntrl.GetMStations(route.WayStns);
			if (lstMStn == null || lstMStn.Count < 2) return null;

			TmLayerGroup lrgRout = new TmLayerGroup(StaticTypeEnum.Route, false, true);
			string routeId = lrgRout.LayerName;

			var idf = _extRes.GetImage(LayerImageEnum.RouteBegin);
			TmVectorLayer lrEsrFrom = _shCntrl.LayerIconCreate(StaticTypeEnum.RouteIcons, idf.image, idf.offset, lrgRout);
			_shCntrl.LayerIconAddStations(lrEsrFrom, new List<string> { route.StnFrom }, _localizer.COM_RouteStart);
			lrEsrFrom.CacheExtent = true;

			idf = _extRes.GetImage(LayerImageEnum.RouteEnd);
			TmVectorLayer lrEsrTo = _shCntrl.LayerIconCreate(StaticTypeEnum.RouteIcons, idf.image, idf.offset, lrgRout);
			_shCntrl.LayerIconAddStations(lrEsrTo, new List<string> { route.StnTo }, _localizer.COM_RouteEnd);
			lrEsrTo.CacheExtent = true;

			// The via icon layer is created only when there are via or border stations; both kinds
			// share it and differ only in their localized caption.
			if (route.ViaStns.Count > 0 || route.BorderStns.Count > 0)
			{
				idf = _extRes.GetImage(LayerImageEnum.RouteVia);
				TmVectorLayer lrEsrVia = _shCntrl.LayerIconCreate(StaticTypeEnum.RouteIcons, idf.image, idf.offset, lrgRout);
				if (route.ViaStns.Count > 0)
				{
					_shCntrl.LayerIconAddStations(lrEsrVia, route.ViaStns, _localizer.COM_RouteVia);
				}
				if (route.BorderStns.Count > 0)
				{
					_shCntrl.LayerIconAddStations(lrEsrVia, route.BorderStns, _localizer.COM_BorderStn);
				}
			}

			string lName = "Route_V_" + routeId;
			TmVectorLayer lrVector = new TmVectorLayer(lName, StaticTypeEnum.Route, false, false)
			{
				CacheExtent = true
			};
			var coordinates = lstMStn.Select(p => p.Coordinate).ToArray();
			FeatureDataTable fdVector = ((GeometryFeatureProvider)lrVector.DataSource).Features;
			FeatureDataRow fdrDgm = fdVector.NewRow();
			fdrDgm.Geometry = GeomFactory.CreateLineString(coordinates);
			fdVector.AddRow(fdrDgm);
			fdrDgm.AcceptChanges();

			// The style's existing pen is disposed before being replaced by a 3-pixel pen in the
			// route colour.
			lrVector.Style.Line?.Dispose();
			lrVector.Style.Line = new Pen(route.RouteColor, 3);
			lrVector.Style.Outline.LineJoin = LineJoin.Bevel;
			lrVector.Style.Line.LineJoin = LineJoin.Bevel;

			//выбираем произвольный индикатор, для корректного получения размера метки
			SizeF vSize;
			// A Graphics for the zero window handle is used only to measure the caption in the
			// control's label font.
			using (Graphics grp = Graphics.FromHwnd(System.IntPtr.Zero))
			{
				vSize = grp.MeasureString(route.Caption, _shCntrl.LabelFont);
			}

			// The negative height lifts the label by one text line above its anchor station.
			PointF vPos = new PointF(0, -vSize.Height);//произвольное смещение

			// Anchors the label about two thirds along the station list, never on the first
			// station. With 6 stations: 6*2/3 = 4, minus 1 gives index 3; with 2 stations: 4/3 =
			// 1, minus 1 gives 0, raised to 1. Because at least two stations exist, the index is
			// always in range.
			int nStn = System.Math.Max(1, lstMStn.Count * 2 / 3 - 1);
			//создаем метки вдоль маршрута, при реализации отображения данных по клику на маршрут
			//может быть понадобиться несколько меток  - строк, но базовый вариант - одна метка
			lName = "Route_L_" + routeId;
			TmLabelLayer lrLabel = CreateRouteLabelLayer(lName, routeId, route.Caption, route.Tooltip, lstMStn[nStn].Coordinate, vPos);
			lrLabel.Style.ForeColor = route.CaptionColor;
			lrLabel.Style.BackColor = new SolidBrush(route.RouteColor);

			// Each child gets its Parent set before being added, and the same is done for the
			// group under the root.
			lrVector.Parent = lrgRout;
			lrLabel.Parent = lrgRout;
			lrgRout.Layers.Add(lrVector);
			lrgRout.Layers.Add(lrLabel);
			lrgRout.Parent = _root;
			_root.Layers.Add(lrgRout);
			_shCntrl.RefreshMapImage();
			return routeId;
		}

		public void RouteShow(string routeId, bool isShow)
		{
			var lrGroup = GetRouteLayer(routeId);
			if (lrGroup == null || lrGroup.Style.Enabled == isShow) return;

			// A route being shown is moved to the end of the root's layer list; with a single
			// route there is nothing to reorder.
			if (isShow && _root.Layers.Count > 1)
			{
				int index = _root.Layers.IndexOf(lrGroup);
				_root.Layers.Move(index, _root.Layers.Count - 1);
			}

			lrGroup.Enabled = isShow;
			if (!isShow) RouteSelectedClear(routeId);
			_shCntrl.RefreshMapImage();
		}

		public bool SetRouteColor(string routeId, Color routeColor, Color backColor)
		{
			var lrGroup = GetRouteLayer(routeId);
			if (lrGroup == null) return false;

			bool isChange = false;
			// Every TmVectorLayer in the group is recoloured, which includes the icon layers,
			// since LayerIconCreate returns that type. The result is true only if at least one
			// vector or label layer was found.
			foreach (ITmBaseLayer tLayer in lrGroup.Layers)
			{
				if (tLayer is TmVectorLayer tmVect)
				{
					tmVect.Style.Line.Color = routeColor;
					isChange = true;
				}
				else if (tLayer is TmLabelLayer tmLabel)
				{
					tmLabel.Style.BackColor?.Dispose();
					tmLabel.Style.BackColor = new SolidBrush(backColor);
					tmLabel.Style.ForeColor = routeColor;
					isChange = true;
				}
			}
			if (isChange) _shCntrl.RefreshMapImage();
			return isChange;
		}

		public void ZoomToAllRoutes()
		{
			// Only enabled route groups take part in the zoom extent.
			List<ITmBaseLayer> layers = _root.Layers.Where(p => p.Enabled).Cast<ITmBaseLayer>().ToList();
			_shCntrl.ZoomToLayers(layers);
		}

		public void RouteRemove(string routeId)
		{
			var lrGroup = GetRouteLayer(routeId);
			if (lrGroup == null) return;
			RouteSelectedClear(routeId);

			_root.Layers.Remove(lrGroup);
			// The map is redrawn only if the removed route was visible; disposal comes after
			// removal from the root.
			if (lrGroup.Style.Enabled) _shCntrl.RefreshMapImage();
			lrGroup.Dispose();
		}

		public void Clear()
		{
			RouteSelectedClear(null);
			_root.Layers.Clear();
			_shCntrl.RefreshMapImage();
		}

		private TmLayerGroup GetRouteLayer(string routeId)
		{
			// Cast assumes every child of the root is a TmLayerGroup; null is returned when no
			// name matches.
			return _root.Layers.Cast<TmLayerGroup>().FirstOrDefault(p => p.LayerName == routeId);
		}

		private TmLabelLayer CreateRouteLabelLayer(string layerName, string routeId, string caption, string toolTip, Coordinate labelsPosition, PointF offset)
		{
			TmLabelLayer lrLabel = new TmLabelLayer(layerName, StaticTypeEnum.RouteLabel, false, true)
			{
                TextRenderingHint = TextRenderingHint.SystemDefault,
				CacheExtent = true
			};

			FeatureDataTable fdLabel = ((GeometryFeatureProvider)lrLabel.DataSource).Features;
			FeatureDataRow fdrLabel =  fdLabel.NewRow();
			// MapObjKey holds the route id, the value RouteSelectedClear compares with the
			// selected label's Data.
			fdrLabel["MapObjKey"] = routeId;
			fdrLabel["Caption"] = caption;
			fdrLabel["Tooltip"] = toolTip;
			fdrLabel.Geometry = GeomFactory.CreatePoint(labelsPosition);
			fdLabel.Rows.Add(fdrLabel);
			fdrLabel.AcceptChanges();

			lrLabel.Style.Font = SharpControl.DefaultFont;
			lrLabel.Style.Offset = offset;
			return lrLabel;
		}

		private void RouteSelectedClear(string routeId)
		{
			SelectedObjectExt selObjExt = _shCntrl.SelectedObject;
			if (selObjExt == null || selObjExt.SelectedObject.Type != StaticTypeEnum.RouteLabel) return;
			// A null routeId clears any selected route label; otherwise only the label of that
			// route is deselected.
			if (routeId == null || selObjExt.SelectedObject.Data == routeId) _shCntrl.SelectedObject = null;
		}
	}
}
