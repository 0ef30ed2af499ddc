/*
 * Holds layer configurations in two groups, a flat core list and lists keyed by an integer level,
 * and offers one lazy enumeration over both.
 */
using System.Collections.Generic;
using LordaLia.Map.GartaRa.Common;

namespace LordaLia.Map.GartaRa
{
    internal class ConfigLayers
    {
        public List<ConfigLayer> CoreLayers { get; private set; }

        public Dictionary<int, List<ConfigLayer>> LODLayers { get; private set; }

        public ConfigLayers()
        {
            CoreLayers = new List<ConfigLayer>();
            LODLayers = new Dictionary<int, List<ConfigLayer>>();
        }

        /// <summary>
        /// Yields core layers first, then each level's list in dictionary enumeration order;
        /// changing either collection during enumeration throws.
        /// </summary>
        public IEnumerable<ConfigLayer> ConfigLayersBypass()
        {
            foreach (var configLayer in CoreLayers)
                yield return configLayer;
            foreach (var configs in LODLayers.Values)
                foreach (var configLayer in configs)
                    yield return configLayer;
        }
    }
}
