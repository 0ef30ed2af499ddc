#nullable enable
namespace LordaLia.Map.GartaRa
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using global::GeoAPI.Geometries;
    using global::SharpMap.Data;
    using global::SharpMap.Data.Providers;
    using global::SharpMap.Layers;
    using global::SharpMap.Rendering.Symbolizer;
    using LordaLia.Map.GartaRa.Common;
    using static LordaLia.Map.GartaRa.Common.TmLayers;
    using LordaLia.Map.TMSymbolizers;

    public sealed class MapObjControl
    {
        private readonly SharpControl _shCntrl;
        private readonly TmLayerGroup _rootSimple;
        private readonly TmLayerGroup _rootComplex;

        /// <summary>
        /// The counter is static, so layer names are unique across all MapObjControl instances in
        /// the process. It starts at 1 and never resets.
        /// </summary>
        private static int _layerIdx = 1;
        private static string GetUniqLayerName() {
            return $"MObj_{_layerIdx++}";
        }

        // Словарь "стиль объекта-слой"
        private readonly Dictionary<StyleData, MapObjectLayer> _lrByStyle = [];

        /// <summary>
        /// The private constructor means an instance can only be created through the internal
        /// constructor, with a SharpControl.
        /// </summary>
        private MapObjControl() {
            // no default constructor
        }

        /// <summary>
        /// Получает корневые слои для простых и сложных объектов.
        /// </summary>
        internal MapObjControl(SharpControl shCntrl) {
            _shCntrl = shCntrl;
            // Both root layers are fetched once here and reused for the lifetime of this object.
            _rootSimple = _shCntrl.PriorManager.GetRootLayer(StaticTypeEnum.SimpleMapObject);
            _rootComplex = _shCntrl.PriorManager.GetRootLayer(StaticTypeEnum.ComplexMapObject);
        }

        // Добавляет простые объекты (одиночные) и/или сложные объекты (ломанные)
        // (простые группируем по стилю и создаем набор слоёв уже в зависимости от стилей)
        public void MapObjsAdd(List<SingleObjData>? sObjs, List<ComplexObjData>? xObjs, bool zoomToObjs) {
            // Layers from both kinds of objects are collected so a single zoom or refresh covers
            // everything added in this call.
            List<ITmBaseLayer> lays = new List<ITmBaseLayer>();
            if (sObjs != null && sObjs.Count > 0) {
                lays.AddRange(SingleObjsAdd(sObjs));
            }

            if (xObjs != null && xObjs.Count > 0) {
                lays.AddRange(ComplexObjAdd(xObjs));
            }
            // Only one of the two calls runs: either zoom to the new layers or redraw the current
            // view.
            if (zoomToObjs) {
                _shCntrl.ZoomToLayers(lays);
            } else {
                _shCntrl.RefreshMapImage();
            }
        }

        /// <summary>
        /// Добавляет слои простых объектов по "группам" с одинаковым стилем
        /// </summary>
        /// <param name="objs">Список объектов</param>
        /// <returns>Слои, в которые добавлены объекты</returns>
        private List<ITmBaseLayer> SingleObjsAdd(List<SingleObjData> objs) {
            List<ITmBaseLayer> lays = [];

            // Objects share a layer exactly when their StyleData values are equal under
            // StyleData's own equality.
            ILookup<StyleData, SingleObjData> lookupByStyle = objs.ToLookup(p => p.StyleData, p => p);

            List<(MapObjectLayer lay, List<SingleObjData> lst)> toGroupList = [];

            // Перебираем "группы" объектов имеющих один и тот же стиль отображения
            // 1 элемент - стиль
            // 2 элемент - список объектов для этого стиля
            foreach (IGrouping<StyleData, SingleObjData> group in lookupByStyle) {
                StyleData style = group.Key;

                // Если стиля в словаре нет - создаем его и отображаем на карте
                if (!_lrByStyle.TryGetValue(style, out MapObjectLayer? lr)) {
                    lr = CreateLayer(style);
                    lr.Parent = _rootSimple;
                    _rootSimple.Layers.Add(lr);
                    _lrByStyle[style] = lr;
                }

                // The casts require layers built by CreateLayer, whose data sources are
                // GeometryFeatureProviders. Column ordinals are looked up once per style group
                // rather than once per row.
                FeatureDataTable ftVect = ((GeometryFeatureProvider)((VectorLayer)lr.MapObjectVectorLayer).DataSource).Features;
                int veMapObjKeyCol = ftVect.Columns["MapObjKey"].Ordinal;
                int veTooltipCol = ftVect.Columns["Tooltip"].Ordinal;

                FeatureDataTable ftCapt = ((GeometryFeatureProvider)((LabelLayer)lr.MapObjectLabelsLayer).DataSource).Features;
                int laKeyCol = ftCapt.Columns["MapObjKey"].Ordinal;
                int laCapCol = ftCapt.Columns["Caption"].Ordinal;

                // Перебираем объекты группы
                foreach (SingleObjData obj in group) {
                    Coordinate crd = new Coordinate(obj.Coord.X, obj.Coord.Y);

                    FeatureDataRow r1 = ftVect.NewRow();
                    r1[veTooltipCol] = obj.Tooltip;
                    r1[veMapObjKeyCol] = obj.ObjId;
                    r1.Geometry = GeomFactory.CreatePoint(crd);
                    ftVect.AddRow(r1);
                    // Each row is committed right after it is added, so a later AcceptChanges in
                    // removal does not treat it as pending.
                    r1.AcceptChanges();

                    r1 = ftCapt.NewRow();
                    r1[laCapCol] = obj.Caption;
                    r1[laKeyCol] = obj.ObjId;
                    r1.Geometry = GeomFactory.CreatePoint(crd);
                    ftCapt.AddRow(r1);
                    r1.AcceptChanges();
                }

                if (style.AllowGrouping) {
                    // The group is copied into a list so the grouping manager gets its own list
                    // rather than the lookup's grouping.
                    toGroupList.Add((lr, [.. group]));
                }

                lays.Add((ITmBaseLayer)lr.MapObjectVectorLayer);
                lays.Add((ITmBaseLayer)lr.MapObjectLabelsLayer);
            }

            // Only styles with AllowGrouping are passed to the grouping manager. The call is
            // skipped when there are none.
            if (toGroupList.Count > 0) {
                this._shCntrl.GroupingManager.AddSimpleObjData(toGroupList);
            }

            return lays;
        }

        /// <summary>
        /// Добавляет слои сложных объектов (ломанных) по "группам" с одинаковым стилем
        /// </summary>
        /// <param name="objs">Список объектов</param>
        /// <returns>Слои, в которые добавлены объекты</returns>
        private List<ITmBaseLayer> ComplexObjAdd(List<ComplexObjData> objs) {
            List<ITmBaseLayer> lays = [];

            ILookup<StyleData, ComplexObjData> lookupByStyle = objs.ToLookup(p => p.StyleData, p => p);

            // Перебираем "группы" объектов имеющих один и тот же стиль отображения
            // 1 элемент - стиль
            // 2 элемент - список объектов для этого стиля
            foreach (IGrouping<StyleData, ComplexObjData> group in lookupByStyle) {
                StyleData style = group.Key;

                // Если стиля в словаре нет - создаем его и отображаем на карте
                if (!_lrByStyle.TryGetValue(style, out MapObjectLayer? lr)) {
                    lr = CreateLayer(style);
                    lr.Parent = _rootComplex;
                    _rootComplex.Layers.Add(lr);
                    _lrByStyle[style] = lr;
                }

                FeatureDataTable ftVect = ((GeometryFeatureProvider)((VectorLayer)lr.MapObjectVectorLayer).DataSource).Features;
                FeatureDataTable ftCapt = ((GeometryFeatureProvider)((LabelLayer)lr.MapObjectLabelsLayer).DataSource).Features;

                // Перебираем объекты группы
                foreach (ComplexObjData obj in group) {
                    // Null objects and objects without segments get neither lines nor a label.
                    if (obj == null || obj.Segments == null) {
                        continue;
                    }

                    FeatureDataRow r1;
                    foreach (List<PointF> seg in obj.Segments) {
                        List<Coordinate> coords = [];
                        foreach (PointF p in seg) {
                            coords.Add(new Coordinate(p.X, p.Y));
                        }
                        // Segments with fewer than two points cannot form a line and are skipped.
                        // The label row below is still added for the object.
                        if (coords.Count > 1) {
                            r1 = ftVect.NewRow();
                            r1["MapObjKey"] = obj.ObjId;
                            // Complex objects always get an empty tooltip.
                            r1["Tooltip"] = string.Empty;
                            r1.Geometry = GeomFactory.CreateLineString([.. coords]);
                            ftVect.AddRow(r1);
                            r1.AcceptChanges();
                        }
                    }

                    r1 = ftCapt.NewRow();
                    r1["MapObjKey"] = obj.ObjId;
                    r1["Caption"] = obj.Caption;
                    r1.Geometry = GeomFactory.CreatePoint(new Coordinate(obj.LabelCoord.X, obj.LabelCoord.Y));
                    ftCapt.AddRow(r1);
                    r1.AcceptChanges();
                }

                lays.Add((ITmBaseLayer)lr.MapObjectVectorLayer);
                lays.Add((ITmBaseLayer)lr.MapObjectLabelsLayer);
            }
            return lays;
        }

        /// <summary>
        /// Удаляет объекты карты по их id
        /// </summary>
        /// <param name="objs">Список объектов для удаления</param>
        public void MapObjsRemove(List<SingleRemoveObjData> objs) {
            // A null or empty list returns without touching the selection or redrawing the map.
            if (objs == null || objs.Count == 0) {
                return;
            }
            // ! Проверка надо ли снимать выделение объекта будет внутри !
            SelectedObjClear(objs);

            var lookupByKey = objs.ToLookup(p => p.StyleData, p => p);

            // 1-Слой, 2-Список объектов для удаления, сгруппированы по стилю
            List<(MapObjectLayer lay, SingleRemoveObjData obj)> removeFromGroups = [];

            foreach (var group in lookupByKey) {
                var sKey = group.Key;
                // Styles that never had a layer have nothing to delete and are skipped.
                if (!_lrByStyle.TryGetValue(sKey, out var lay)) {
                    continue;
                }

                FeatureDataTable ftVect = ((GeometryFeatureProvider)((VectorLayer)lay.MapObjectVectorLayer).DataSource).Features;
                int veMapObjKeyCol = ftVect.Columns["MapObjKey"].Ordinal;

                FeatureDataTable ftCapt = ((GeometryFeatureProvider)((LabelLayer)lay.MapObjectLabelsLayer).DataSource).Features;

                // Delete() only marks a row, so Rows.Count and the indexes stay fixed during this
                // loop. The marked rows are dropped together by AcceptChanges after the loop.
                for (int i = 0; i < ftVect.Rows.Count; i++) {
                    string rowObjId = ftVect.Rows[i][veMapObjKeyCol].ToString();
                    SingleRemoveObjData? o;
                    // ObjIds are compared as strings. Every row whose key matches is deleted, so a
                    // key that was added twice is removed twice.
                    if ((o = group.FirstOrDefault(x => x.ObjId == rowObjId)) != null) {
                        // Удаляем
                        ftVect.Rows[i].Delete();
                        // Если требуется, добавляем в список для удаления из "групповалок"
                        if (sKey.AllowGrouping) {
                            removeFromGroups.Add((lay, o));
                        }
                    }
                }

                // Label rows are matched by their own key, since an object may have several
                // vector rows but only one label row.
                int laKeyCol = ftCapt.Columns["MapObjKey"].Ordinal;
                for (int j = 0; j < ftCapt.Rows.Count; j++) {
                    string capObjId = ftCapt.Rows[j][laKeyCol].ToString();
                    if (group.Any(x => x.ObjId == capObjId)) {
                        ftCapt.Rows[j].Delete();
                    }
                }

                // Commits the deletions in both tables. The deleted rows leave Rows here, which is
                // why this happens after the index loop and not inside it.
                ftVect.AcceptChanges();
                ftCapt.AcceptChanges();
            }

            if (removeFromGroups.Count > 0) {
                this._shCntrl.GroupingManager.RemoveMapObjectList(removeFromGroups);
            }

            this._shCntrl.RefreshMapImage();
        }

        /// <summary>
        /// Создает слой по переданным данным
        /// может быть для одиночных объектов
        /// или сложных
        /// цвет, стиль линии, заливка за основу х-ки для всех объектов
        /// </summary>
        /// <param name="sData">Данные о стиле объекта</param>
        /// <returns></returns>
        private MapObjectLayer CreateLayer(StyleData sData) {
            // Одиночный объект
            if (sData.IsSimpleStyle) {
                Pen p1 = new Pen(sData.BackColor);
                return CreateLayerMapObject(
                    StaticTypeEnum.SimpleMapObject,
                    false,
                    sData.Selectable,
                    sData.Selectable,
                    sData.Font,
                    p1,
                    sData.ForeColor,
                    sData.Image,
                    sData.Offset,
                    new PointF(0f, 0f),
                    null,
                    null,
                    sData.AllowGrouping);
            }


            // Сложный объект с активацией отображения в зависимости от идентификатора класса
            if (sData.Selectable) {
                return CreateLayerMapObject(
                    StaticTypeEnum.ComplexMapObject,
                    false,
                    false,
                    true,
                    sData.Font,
                    sData.Pen,
                    sData.ForeColor,
                    sData.Image,
                    sData.Offset,
                    new PointF(0f, 0f),
                    sData.WidthRange,
                    sData.ZoomRange,
                    sData.AllowGrouping);
            }

            // Сложный объект
            return CreateLayerMapObject(
                StaticTypeEnum.BackgroundComplexMapObject,
                false,
                false,
                false,
                sData.Font,
                sData.Pen,
                sData.ForeColor,
                sData.Image,
                sData.Offset,
                new PointF(0f, 0f),
                sData.WidthRange,
                sData.ZoomRange,
                sData.AllowGrouping);
        }

        /// <summary>
        /// Проверяет тип выделенного объекта для удаления
        /// и если среди коллекции удаляемых объектов есть объект
        /// с таким же id снимает выделение с объекта
        /// </summary>
        /// <param name="sData"></param>
        private void SelectedObjClear(List<SingleRemoveObjData> sData) {
            SelectedObject? selObj = _shCntrl.SelectedObject?.SelectedObject;
            // Only selections of SimpleMapObject or ComplexMapObject type are checked. A
            // selection of any other type is left as it is.
            if (selObj == null || (selObj.Type != StaticTypeEnum.SimpleMapObject &&
                selObj.Type != StaticTypeEnum.ComplexMapObject)) {
                return;
            }

            string selObjId = selObj.Data;
            // The selected object's Data is compared with the removal ObjIds. One match is enough
            // to clear the selection.
            if (sData.Any(p => p.ObjId == selObjId)) {
                _shCntrl.SelectedObject = null;
            }
        }

        /// <summary>
        /// Создает слой объектов карты с заданным стилем отображения
        /// </summary>
        /// <param name="staticType"></param>
        /// <param name="editable"></param>
        /// <param name="vectorClickSelectable">Данный тип слоёв можно выделить кликом по вектору"</param>
        /// <param name="labelClickSelectable">Данный тип слоёв можно выделить кликом по подписи</param>
        /// <param name="font">Стиль шрифта</param>
        /// <param name="pen">Стиль пера</param>
        /// <param name="foreColor">Цвет шрифта</param>
        /// <param name="img">Пиктограмма для слоёв для выделения (можно будет переделать на PointSymbolizer)</param>
        /// <param name="imageOffset">Смещение пиктограммы </param>
        /// <param name="captionOffset">Смещение подписи </param>
        /// <param name="widthRange"></param>
        /// <param name="zoomRange"></param>
        /// <param name="allowGrouping"></param>
        private MapObjectLayer CreateLayerMapObject(
            StaticTypeEnum staticType,
            bool editable,
            bool vectorClickSelectable,
            bool labelClickSelectable,
            Font font,
            Pen pen,
            Color foreColor,
            Image img,
            PointF imageOffset,
            PointF captionOffset,
            float[]? widthRange,
            float[]? zoomRange,
            bool allowGrouping) {

            // Without grouping the layer is visible at every scale. With grouping its visibility
            // range comes from the grouping manager.
            double minVisible = 0;
            double maxVisible = double.MaxValue;
            if (allowGrouping) {
                minVisible = this._shCntrl.GroupingManager.MapObjMinVisible;
                maxVisible = this._shCntrl.GroupingManager.MapObjMaxVisible;
            }
            // A null font falls back to SharpControl.DefaultFont.
            Font f1 = font ?? SharpControl.DefaultFont;

            // The caller's pen is changed in place, including its CompoundArray below. Every layer
            // built from the same StyleData pen sees these changes.
            pen.MiterLimit = 20;
            ILineSymbolizer? smb = null;
            // A two-element compound array [a, b] becomes [a, a, a, b]. For example, [0, 1]
            // becomes [0, 0, 0, 1]: an empty band followed by a band that spans the whole width.
            if (pen.CompoundArray.Length == 2) {
                float[] f = pen.CompoundArray;
                pen.CompoundArray = [f[0], f[0], f[0], f[1]];
            }

            // A zoom-dependent symbolizer is built only when both ranges are non-empty. Otherwise
            // smb stays null and the layer gets no symbolizer.
            if (widthRange != null && widthRange.Length > 0 && zoomRange != null && zoomRange.Length > 0) {
                smb = new TMCompaundLineSymbolizer(pen, GetPenWidthForZoom, widthRange, zoomRange);
            }

            string lrName = GetUniqLayerName();

            return new MapObjectLayer(
                staticType,
                img,
                f1,
                imageOffset,
                captionOffset,
                pen,
                foreColor,
                lrName,
                editable,
                vectorClickSelectable,
                labelClickSelectable,
                minVisible,
                maxVisible,
                smb);
        }

        /// <summary>
        /// Вычисляем толщину линии на основании зума
        /// </summary>
        /// <param name="widthRange"></param>
        /// <param name="zoomRange"></param>
        /// <returns></returns>
        private float GetPenWidthForZoom(float[] widthRange, float[] zoomRange) {
            // The width comes from fixed scale bands. Above the last scale (5618748.45) the width
            // is widthRange[0]. Below the first scale (435678.36) it is the last element of
            // widthRange.
            float width = 0;
            List<Tuple<double, double>> list = [// текущий масштаб карты, каким для него соответствует масштаб
                new Tuple<double, double>(145d, 435678.35578947375d),
                new Tuple<double, double>(20d, 1682619.8568421053d),
                new Tuple<double, double>(5d, 5618748.450526316d)];

            double sc = _shCntrl.CurrentZoom;

            // если больше, то самую мелкую линию, т.е. минимальная ширина
            if (sc > list[list.Count - 1].Item2) {
                width = widthRange[0];
            }
            // если меньше первого масштаба, то максимальная ширина
            else if (sc < list[0].Item2) {
                width = widthRange[widthRange.Length - 1];
            }
            // Выбираем ближайший масштаб для группировки и ставим соответствующую ему толщину линии
            else {
                Tuple<double, double>? left = null, right = null;

                // Ищем промежуток list, в который попадает масштаб
                foreach (Tuple<double, double> tpl in list) {
                    // Если sc не больше масштаба из списка
                    if (sc <= tpl.Item2) {
                        break;
                    }
                    left = tpl;
                }

                // Масштаб, который начинается с zoomRange[i], и у которого конечный = list[left]
                foreach (float zr in zoomRange) {
                    if (zr >= left!.Item1) {
                        right = new Tuple<double, double>(zr, left.Item2);
                        break;
                    }
                }

                // When no zoomRange value reaches left.Item1, the first zoomRange value is used
                // instead.
                if (right == null) {
                    right = new Tuple<double, double>(zoomRange[0], left!.Item2);
                }

                // The width is widthRange at the last index whose zoomRange value is at most
                // right.Item1. In the example above that is widthRange[2]. widthRange must
                // therefore be at least as long as zoomRange.
                for (int i = 0; i < zoomRange.Length; i++) {
                    if (zoomRange[i] > right.Item1) {
                        break;
                    }
                    width = widthRange[i];
                }
            }
            return width;
        }
    }
}
