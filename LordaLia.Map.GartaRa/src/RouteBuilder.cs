using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LordaLia.Map.GartaRa.Common;
using static LordaLia.Map.GartaRa.Common.TmLayers;

namespace LordaLia.Map.GartaRa
{
	/// <summary>
	/// Построитель маршрутов
	/// </summary>
	public sealed class RouteBuilder
	{
		//статический объект, для порядка добавления получаем сразу при создании
		private readonly SharpControl _shCntrl;
		private readonly ExtResources _extRes;
		private readonly Localizer _localizer;
		private readonly TmLayerGroup _lrGroupRout;
		private readonly TmVectorLayer _lrEsrFrom;
		private readonly TmVectorLayer _lrEsrTo;
		private readonly TmVectorLayer _lrEsrVia;
		/// <summary>
		/// None means no click handler is attached. The state setter attaches and detaches it
		/// only when entering or leaving this value.
		/// </summary>
		private InputRouteStateEnum _routeInputState = InputRouteStateEnum.None;

		private string _esrFrom;
		private string _esrTo;

		public event EventHandler RouteInputStateChanged;

		/// <summary>
		/// Транзитные станции маршрута ЕСР
		/// </summary>
		private readonly List<string> _esrVia = new List<string>();

		/// <summary>
		/// Построитель маршрутов
		/// </summary>
		private RouteBuilder() { }
		internal RouteBuilder(SharpControl shCntrl, ExtResources extRes, Localizer localizer)
		{
			_shCntrl = shCntrl;
			_extRes = extRes;
			_localizer = localizer;
			// One group and its three icon layers are created once and reused for every build.
			// Only their contents and their attachment to the map change.
			_lrGroupRout = new TmLayerGroup(StaticTypeEnum.RouteIcons, false, false);

			var idf = _extRes.GetImage(LayerImageEnum.RouteBegin);
			_lrEsrFrom = _shCntrl.LayerIconCreate(StaticTypeEnum.RouteIcons, idf.image, idf.offset, _lrGroupRout);

			idf = _extRes.GetImage(LayerImageEnum.RouteEnd);
			_lrEsrTo = _shCntrl.LayerIconCreate(StaticTypeEnum.RouteIcons, idf.image, idf.offset, _lrGroupRout);

			idf = _extRes.GetImage(LayerImageEnum.RouteVia);
			_lrEsrVia = _shCntrl.LayerIconCreate(StaticTypeEnum.RouteIcons, idf.image, idf.offset, _lrGroupRout);
		}

		public InputRouteStateEnum RouteInputState
		{
			get => _routeInputState;
			set
			{
				if (_routeInputState == value) return;
				//нажали кнопку первый раз, создаем алгоритм реакции на ЛКМ
				if (_routeInputState == InputRouteStateEnum.None) _shCntrl.MouseClick += shCntrl_MouseClick;
				_routeInputState = value;
				//корректируем значок курсора
				_shCntrl.Cursor = _extRes.GetRouteInputStateCursor(_routeInputState);
				// Leaving input mode detaches the handler but keeps the group on the map, so the
				// markers stay visible until Clear.
				if (_routeInputState == InputRouteStateEnum.None)
				{
					_shCntrl.MouseClick -= shCntrl_MouseClick;
				}
				else if (_lrGroupRout.Parent == null)
				{
					//если объект не включен в карту, включаем его в базовый слой. После первого нажима или обнуления
					//необходимо его снова включить. Если нажали стоп в процессе построения маршрута, автоматически
					//ничего не срабатывает, так как слой еще в дереве. Может быть другой вариант, когда отменяется полное
					//построение маршрута. В этом случае необходимо удалить слой (либо, очистив слой, переинициализировать построитель
					//маршрута)
					TmLayerGroup rootLayer = _shCntrl.PriorManager.GetRootLayer(StaticTypeEnum.RouteIcons);
					// The group is reattached after Clear has detached it, so each new build
					// starts on the map again.
					_lrGroupRout.Parent = rootLayer;
					rootLayer.Layers.Add(_lrGroupRout);
				}
				RouteInputStateChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public BuilderRouteHeader GetRouteHeader()
		{
			BuilderRouteHeader routeHeader = null;
			// A header is made only when both ends are set. The builder is cleared either way, so
			// this call also ends the build.
			if (_esrFrom != null && _esrTo != null) routeHeader = new BuilderRouteHeader(_esrFrom, _esrTo, _esrVia);
			Clear();
			return routeHeader;
		}

		public bool Clear()
		{
			// Input mode is ended first so the click handler is gone before the layers are
			// emptied.
			RouteInputState = InputRouteStateEnum.None;
			// False means the group was not on the map, so there was nothing to clear.
			if (_lrGroupRout.Parent == null) return false;
			_lrGroupRout.Parent.Layers.Remove(_lrGroupRout);
			_lrGroupRout.Parent = null;

			if (_esrFrom != null)
			{
				_esrFrom = null;
				_lrEsrFrom.Clear();
			}

			if (_esrTo != null)
			{
				_esrTo = null;
				_lrEsrTo.Clear();
			}

			if (_esrVia.Count > 0)
			{
				_esrVia.Clear();
				_lrEsrVia.Clear();
			}
			_shCntrl.RefreshMapImage();
			return true;
		}

		private void shCntrl_MouseClick(object sender, MouseEventArgs e)
		{
			var selObj = _shCntrl.SelectedObject?.SelectedObject;
			// Only clicks that leave a station selected are handled; other clicks are ignored.
			if (selObj != null && selObj.Type == StaticTypeEnum.Station) CreatingRouteProcess(selObj.Data);
		}

		private void CreatingRouteProcess(string esr)
		{
			if (esr == null) return;

			//если станция содержится в ЕСР-идентификаторах, то этот идентификатор необходимо удалить
			if (_esrVia.Contains(esr))
			{
				//только если состояние ручного построения одиночных станций
				//если первый или конечный, то после иконки маршрута будет не корректным
				_shCntrl.LayerIconRemoveStations(_lrEsrVia, new List<string> { esr });
				_esrVia.Remove(esr);
				//чтобы одинарный щелчок по транзитной вписанной станции, сразу ее и удалял, отменяем остальную обработку
				if (_routeInputState == InputRouteStateEnum.RouteVia) return;
			}
			//если станция была обозначена одной из конечных, то ее необходимо удалить и сменить метку, если она была последней
			else if (_esrFrom == esr) //удаляем начальную станцию
			{
				//чтобы корректно сменить метку, удаляем их старой, а затем добавляем новую
				_lrEsrFrom.Clear();
				_esrFrom = null;
				// Clicking the current start in start mode only removes it and does not re-add it.
				if (_routeInputState == InputRouteStateEnum.RouteBegin) //если была реакция на клик по станции, выходим
				{
					_shCntrl.RefreshMapImage();
					return;
				}
			}
			else if (_esrTo == esr) //удаляем конечную станцию
			{
				_lrEsrTo.Clear();
				_esrTo = null;
				if (_routeInputState == InputRouteStateEnum.RouteEnd) //если была реакция на клик по станции, выходим
				{
					_shCntrl.RefreshMapImage();
					return;
				}
			}

			if (_routeInputState == InputRouteStateEnum.RouteBegin)
			{
				if (_esrFrom != null)
				{
					//необходимо вначале удалить прошлый маркер
					_lrEsrFrom.Clear();
					_esrFrom = null;
					//а потом вставлять новый. Если такой метод не удается, образуется двойная метка маршрута
				}
				// The id is stored only when the icon was actually placed, so the field and the
				// marker layer stay in step.
				if (_shCntrl.LayerIconAddStations(_lrEsrFrom, new List<string> { esr }, _localizer.COM_RouteStart)) _esrFrom = esr;
				//если получилось добавить иконку и конечная станция определена, после вставки ЕСР ручной режим отменяем
				if (_esrTo != null) RouteInputState = InputRouteStateEnum.None; else RouteInputState = InputRouteStateEnum.RouteEnd;
			}
			else if (_routeInputState == InputRouteStateEnum.RouteVia)
			{
				if (_shCntrl.LayerIconAddStations(_lrEsrVia, new List<string> { esr }, _localizer.COM_RouteVia)) _esrVia.Add(esr);
			}
			else if (_routeInputState == InputRouteStateEnum.RouteEnd)
			{
				if (_esrTo != null)
				{
					//удаляем прошлый маркер
					_lrEsrTo.Clear();
					_esrTo = null;
				}
				if (_shCntrl.LayerIconAddStations(_lrEsrTo, new List<string> { esr }, _localizer.COM_RouteEnd)) _esrTo = esr;
				if (_esrFrom != null) RouteInputState = InputRouteStateEnum.None; else RouteInputState = InputRouteStateEnum.RouteBegin;
			}
		}
	}

	/// <summary>
	/// Заголовок созданного маршрута
	/// </summary>
	public class BuilderRouteHeader
	{
		private readonly string _esrFrom;
		private readonly string _esrTo;
		private readonly List<string> _esrVia = new List<string>();

		private BuilderRouteHeader() { }

		public BuilderRouteHeader(string esrFrom, string esrTo, List<string> esrVia)
		{
			_esrFrom = esrFrom;
			_esrTo = esrTo;
			// The via list is copied, so later changes to the builder's list do not alter this
			// header.
			_esrVia.AddRange(esrVia);
		}

		/// <summary>
		/// Станция отправления ЕСР
		/// </summary>
		public string EsrFrom => _esrFrom;

		/// <summary>
		/// Станция назначения ЕСР
		/// </summary>
		public string EsrTo => _esrTo;

		/// <summary>
		/// ЕСР идентификаторы - транзитные станции
		/// </summary>
		public List<string> EsrVia => _esrVia;
	}
}
