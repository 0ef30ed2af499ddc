/*
 * Builds one root layer group per configured static type, in draw-priority order, and adds each
 * group to either the main or the background layer collection of the map. GetRootLayer later finds
 * groups by type in the same two tables. When no background collection is passed, every group goes
 * to the main collection.
 */
using System.Collections.Generic;
using SharpMap.Layers;
using LordaLia.Map.GartaRa.Common;
using static LordaLia.Map.GartaRa.Common.TmLayers;

namespace LordaLia.Map.GartaRa
{
    internal class DrawPriorityManager
    {
        private readonly Dictionary<StaticTypeEnum, TmLayerGroup> _rootLayers;

        private readonly Dictionary<StaticTypeEnum, TmLayerGroup> _rootBackLayers;

        public DrawPriorityManager( string configFolder,LayerCollection mapLayers, LayerCollection mapBackLayers)
        {
            _rootLayers = new Dictionary<StaticTypeEnum, TmLayerGroup>(47);
            // A null table here is what routes all groups to mapLayers below.
            _rootBackLayers = mapBackLayers is not null ? new Dictionary<StaticTypeEnum, TmLayerGroup>(47) : null;

            var priorParsed = ConfigManager.ParseDrawPriority(configFolder);
            // Ascending order, so groups with lower priorities are added to the collections first.
            priorParsed.Sort((p, q) => (p.Drawpriority - q.Drawpriority));
            foreach (var priorSet in priorParsed)
            {
                var staticType = priorSet.StaticType;
                var draw = priorSet.Drawpriority;
                // Named from type and priority, e.g. Root_Water_3.
                var rootLayer = new TmLayerGroup(string.Format("Root_{0}_{1}", staticType, draw), staticType, true, true);
                if (rootLayer.StaticType == StaticTypeEnum.Selected)
                    rootLayer.Editable = false;

                if (_rootBackLayers is not null && IsBackGroundLayer(rootLayer))
                {
                    rootLayer.Editable = false;
                    rootLayer.ClickSelectable = false;
                    mapBackLayers.Add(rootLayer);
                    // Add throws if two entries share a static type; the same holds for the main
                    // table below.
                    _rootBackLayers.Add(staticType, rootLayer);
                }
                else
                {
                    mapLayers.Add(rootLayer);
                    _rootLayers.Add(staticType, rootLayer);
                }
            }
        }

        public TmLayerGroup GetRootLayer(StaticTypeEnum staticType)
        {
            // The main table is checked before the background table; returns null when neither
            // holds the type.
            if (_rootLayers.TryGetValue(staticType, out var layer))
                return layer;
            if (_rootBackLayers is not null && _rootBackLayers.TryGetValue(staticType, out var backLayer))
                return backLayer;
            return null;
        }

        private bool IsBackGroundLayer(ILayer layer)
        {
            // Water, Border and CountryLabel groups count as background; anything that is not an
            // ITmBaseLayer does not.
            return layer is ITmBaseLayer tmlayer
                    && (tmlayer.StaticType == StaticTypeEnum.Water
                    || tmlayer.StaticType == StaticTypeEnum.Border
                    || tmlayer.StaticType == StaticTypeEnum.CountryLabel);
        }

    }
}
