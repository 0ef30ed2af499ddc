/*
 * Settable configuration of one map layer, with InnerLayerGroups nesting more layer configurations
 * into a tree. It covers where the layer's shape data lives on disk and in storage, its type,
 * whether users can edit it, whether clicks select it, and its template id.
 */
using System.Collections.Generic;

namespace LordaLia.Map.GartaRa.Common
{
    public class ConfigLayer
    {
        public string Shapes_diskFolder { get; set; } = string.Empty;
        public string Shape_diskFile { get; set; } = string.Empty;
        public string Shapes_storageDir { get; set; } = string.Empty;
        public string Shape_storageFile { get; set; } = string.Empty;
        public string InnerName { get; set; } = string.Empty;
        public LayerTypeEnum LayerType { get; set; } = LayerTypeEnum.Unknown;
        public string InnerDataType { get; set; } = string.Empty;
        public bool User_editable { get; set; }
        public string Debug { get; set; } = string.Empty;
        public int Template_id { get; set; }
        public bool Click_selectable { get; set; }
        public StaticTypeEnum StaticType { get; set; }
        /// <summary>
        /// Starts as null, unlike the string properties, which start empty.
        /// </summary>
        public List<ConfigLayer> InnerLayerGroups { get; set; }
    }
}
