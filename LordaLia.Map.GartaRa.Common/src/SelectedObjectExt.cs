using SharpMap.Data;
using SharpMap.Layers;
using System;
using System.Collections.Generic;
using static LordaLia.Map.GartaRa.Common.TmLayers;

namespace LordaLia.Map.GartaRa.Common
{
    /// <summary>
    /// Расширенный класс данных для выделеленных на карте объектов
    /// </summary>
    public sealed class SelectedObjectExt
    {
        private SelectedObjectExt()
        { }

        /// <summary>
        /// Создание данных
        /// </summary>
        /// <param name="type">Статика объекта</param>
        /// <param name="selLayer">Слой с объектом</param>
        public SelectedObjectExt(StaticTypeEnum type, ITmBaseLayer selLayer, string data, List<(ILayer layer, FeatureDataRow Row)> fdRows)
        {
            // Null data becomes empty so the nested equality compares strings rather than null.
            var d = data ?? string.Empty;
            SelectedObject = new SelectedObject(type, d);
            SelectedLayer = selLayer;
            FDRows = fdRows;
        }

        /// <summary>
        /// Тип статики объекта
        /// </summary>
        public SelectedObject SelectedObject { get; }

        public ITmBaseLayer SelectedLayer { get; }

        public List<(ILayer layer, FeatureDataRow Row)> FDRows { get; }
        /// <summary>
        /// Equal when layer names and the nested selected object match; FDRows are not compared,
        /// and two null layers count as the same layer.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is SelectedObjectExt otherSoe))
                return false;
            return otherSoe.SelectedLayer?.LayerName == this.SelectedLayer?.LayerName && otherSoe.SelectedObject.Equals(this.SelectedObject);
        }

        public override int GetHashCode()
        {
            // Hashed on the layer name only, which Equals also compares, so equal instances hash alike.
            return this.SelectedLayer?.LayerName?.GetHashCode() ?? 0;
        }
    }
}
