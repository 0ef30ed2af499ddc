/*
 * Reads map configuration from XML files in a given folder and turns each region into typed
 * settings: layer trees and per-zoom-level layers, station-to-layer indexes, view extents and zoom
 * limits, draw priorities, and grouping and highlight icon tables. Each public method opens and
 * loads its file again on its own, so they share no state beyond the file-name constants and can
 * be called in any order. Layer parsing is recursive: each child layer inherits unset attributes
 * from its parent and is validated before its own children are parsed. Grouping and highlight
 * entries load their icons either from disk or through the FileStorageManager passed in.
 */
using FileStorage;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using LordaLia.Map.GartaRa.Common;
using LordaLia.Map.TMSymbolizers;

namespace LordaLia.Map.GartaRa
{
    /// <summary>
    /// Stateless helper; every method takes the config folder explicitly and returns freshly built
    /// objects.
    /// </summary>
    public static class ConfigManager
    {
        /// <summary>
        /// Name of the station index file read by GetStnLayerIdxs.
        /// </summary>
        public const string LayerIndexFileName = "LayerIndex.dat";
        /// <summary>
        /// Single file that holds the Layers, ViewSettings, Priority, GroupingSettings and
        /// HighlightSettings regions; each parser below selects its own region from it.
        /// </summary>
        public const string ConfigFileName = "Config.dat";
        public const string TemplateFileName = "Template.dat";
        public const string ColorFileName = "Color.dat";
        /// <summary>
        /// Has the same value as ConfigFileName, so draw priorities live in the same file that
        /// ParseDrawPriority opens through ConfigFileName.
        /// </summary>
        public const string DrawPriorityFileName = "Config.dat";

        #region Public methods

        /// <summary>
        /// Builds core layers from root/Layers/coreLayers and per-level layers from
        /// root/Layers/LODs; any invalid layer anywhere in the tree aborts the whole read with an
        /// exception.
        /// </summary>
        internal static ConfigLayers ReadConfig(string configFolder)
        {
            var configFilePath = Path.Combine(configFolder, ConfigFileName);

            var configLayers = new ConfigLayers();

            // Only this reader checks existence up front, so a missing folder gives a message that
            // names the folder.
            if (!File.Exists(configFilePath))
                throw new FileNotFoundException("Config file not found in " + configFolder + " folder");

            var doc = new XmlDocument();
            doc.Load(configFilePath);

            var coreLayersNodes = doc.SelectNodes("root/Layers/coreLayers/layer");
            foreach (XmlNode layerNode in coreLayersNodes)
            {
                var coreLayer = ParseLayerNode(layerNode);
                configLayers.CoreLayers.Add(coreLayer);
            }

            var LODsNodes = doc.SelectNodes("root/Layers/LODs/level");
            foreach (XmlNode LODNode in LODsNodes)
            {
                // The lodLevel attribute is required and must be an integer; int.Parse throws
                // otherwise.
                int level = int.Parse(LODNode.Attributes["lodLevel"].Value);
                var layerNodes = LODNode.SelectNodes("layer");
                foreach (XmlNode layerNode in layerNodes)
                {
                    // Several level elements with the same lodLevel merge into one list in
                    // document order; a level element with no layer children creates no dictionary
                    // entry at all.
                    if (configLayers.LODLayers.TryGetValue(level, out var layersInlevel))
                    {
                        layersInlevel.Add(ParseLayerNode(layerNode));
                        continue;
                    }

                    configLayers.LODLayers[level] = new List<ConfigLayer>
                    {
                        ParseLayerNode(layerNode)
                    };
                }

            }

            return configLayers;
        }

        /// <summary>
        /// Maps each station's esr value to an MStation carrying its layer name, read from the
        /// children of root in the layer index file.
        /// </summary>
        internal static Dictionary<string, MStation> GetStnLayerIdxs(string configFolder)
        {
            var layerIdxFilePath = Path.Combine(configFolder, ConfigManager.LayerIndexFileName);
            var doc = new XmlDocument();
            doc.Load(layerIdxFilePath);
            XmlNode root = doc.SelectSingleNode("root");

            // 20000개 정도로 충분히 클 것으로 추정됨
            var layerIdxs = new Dictionary<string, MStation>(2_0__000);

            // Enum ToString yields the member name, so element names must match the Station member
            // exactly, including case.
            var stnEnumString = StaticTypeEnum.Station.ToString();
            // Only child elements named like the Station enum member and carrying both esr and
            // layerName are kept. Others are skipped silently.
            foreach (XmlNode layerIdxNode in root.ChildNodes)
            {
                var esrStr = layerIdxNode.Attributes["esr"]?.Value;
                var layerName = layerIdxNode.Attributes["layerName"]?.Value;
                if (layerIdxNode.Name == stnEnumString 
                    && esrStr is not null
                    && layerName is not null)
                {
                    // Dictionary.Add throws on a repeated key, so two station entries with the
                    // same esr abort the whole read.
                    layerIdxs.Add(esrStr, new MStation(esrStr, layerName));
                }
            }

            return layerIdxs;
        }

        /// <summary>
        /// Reads root/ViewSettings; the two rectangles come from attributes and the zoom limits
        /// from element text.
        /// </summary>
        internal static ViewSettings ParseViewSettings(string configFolder)
        {
            var configFilePath = Path.Combine(configFolder, ConfigFileName);

            var doc = new XmlDocument();
            doc.Load(configFilePath);

            var viewSettings2Node = doc.SelectSingleNode("root/ViewSettings");
            var defaultLayoutRectNode = viewSettings2Node.SelectSingleNode("defaultLayoutRect");
            var maxExtentRectNode = viewSettings2Node.SelectSingleNode("maxExtentRect");
            var maxZoomNode = viewSettings2Node.SelectSingleNode("maxMapBoxZoom");
            var minZoomNode = viewSettings2Node.SelectSingleNode("minMapBoxZoom");

            // Null comes back when any node or attribute is missing or any number fails to parse,
            // and it is turned into one generic exception here.
            var viewSettings = ParseViewSettingsNodes(defaultLayoutRectNode, maxExtentRectNode, maxZoomNode, minZoomNode);

            if (viewSettings is null)
            {
                throw new Exception("Error in ViewSettings config region!");
            }

            return viewSettings;
        }

        /// <summary>
        /// Returns (type, priority) pairs in document order, unsorted and with duplicates kept,
        /// from the children of root/Priority.
        /// </summary>
        internal static List<(StaticTypeEnum StaticType, int Drawpriority)> ParseDrawPriority(string configFolder)
        {
            var configFilePath = Path.Combine(configFolder, ConfigFileName);

            var doc = new XmlDocument();
            doc.Load(configFilePath);
            var priorityRegionNode = doc.SelectSingleNode("root/Priority");
            var priorityNodes = priorityRegionNode.ChildNodes;

            // 30 is only the initial capacity; the list grows if there are more entries.
            var list = new List<(StaticTypeEnum type, int priorityNumber)>(30);

            foreach (XmlNode itemNode in priorityNodes)
            {
                var nameStr = itemNode.Attributes["name"]?.Value;
                StaticTypeEnum name;
                int priorityNumber = 0;
                // Entries missing either attribute or with an unparseable value are skipped
                // silently. The name is matched case-insensitively against enum member names, not
                // the short keys used for staticKey, so "station" works here but "stn" does not.
                if (itemNode.Attributes["drawPriority"] is not null
                    && nameStr is not null
                    && Enum.TryParse(nameStr, true, out name)
                    && int.TryParse(itemNode.Attributes["drawPriority"]!.Value, out priorityNumber)
                    )
                    list.Add((name, priorityNumber));
            }

            return list;
        }

        /// <summary>
        /// Builds the grouping table from root/GroupingSettings: the type attribute selects the
        /// grouping mode and each child adds one zoom/group/image entry.
        /// </summary>
        internal static GroupingSettingsData ParseGroupingSettings(string configFolder, FileStorageManager storageManager)
        {
            var configFilePath = Path.Combine(configFolder, ConfigFileName);

            GroupingSettingsData data;

            var doc = new XmlDocument();
            doc.Load(configFilePath);
            var groupingSettingsNode = doc.SelectSingleNode("root/GroupingSettings");

            var groupingTypeStr = groupingSettingsNode.Attributes["type"].Value;
            // Enum.Parse without ignoreCase here, so the type value must match a GroupingTypeEnum
            // member exactly, and an unknown or missing value throws.
            var groupingType = (GroupingTypeEnum)Enum.Parse(typeof(GroupingTypeEnum), groupingTypeStr);

            data = new GroupingSettingsData(groupingType);
            foreach (XmlNode groupingNode in groupingSettingsNode.ChildNodes)
            {
                // Each child must carry exactly one of ImageDiskPath or ImageStoragePath; the
                // check runs before parsing so the message names the actual problem.
                if (!ValidateImagePathAttribute(groupingNode, out var error))
                    throw new Exception(error);
                var groupData = ParseGroupingData(groupingNode, configFolder, storageManager);
                // Null here means zoomValue or groupValue did not parse; an image that failed to
                // decode does not give null but an entry whose image is null.
                if (groupData is null)
                {
                    throw new Exception("Error in GroupingSettings config region!");
                }

                data.Add(groupData.Item1, groupData.Item2, groupData.Item3);
            }

            // DefaultImage must exist before SetImageToDefaultIfNull runs, so the default is
            // checked first and a table with no usable image is rejected.
            if (data.DefaultImage is null)
                throw new Exception("No grouping image set!");
            data.SetImageToDefaultIfNull();

            return data;
        }
        
        /// <summary>
        /// Builds per-zoom highlight icons from root/HighlightSettings, replacing any icon that
        /// failed to decode with the first one that did load.
        /// </summary>
        internal static ZoomSpecificSettings ParseHighlightSettings(string configFolder, FileStorageManager storageManager)
        {
            var configFilePath = Path.Combine(configFolder, ConfigFileName);

            var doc = new XmlDocument();
            doc.Load(configFilePath);
            var highlightSettingsNode = doc.SelectSingleNode("root/HighlightSettings");

            var settingsList = new List<Tuple<double, Image>>();
            Image? image = null;
            foreach (XmlNode highlightNode in highlightSettingsNode.ChildNodes)
            {
                if (!ValidateImagePathAttribute(highlightNode, out var error))
                    throw new Exception(error);
                var setting = ParseHighlightSettings(highlightNode, configFolder, storageManager);
                if (setting is null)
                {
                    throw new Exception("Error in HighlightSettings config region!");
                }

                // The first non-null image in document order becomes the fallback. Example:
                // entries zoom 5 (decode failed) and zoom 10 (image A) leave image as A, because
                // the first entry's null does not set it.
                if (image is null)
                    image = setting.Item2;
                settingsList.Add(setting);
            }

            // Reached when there are no children or every image failed to decode; the message text
            // is shared with the grouping reader.
            if (image is null)
                throw new Exception("No grouping image set!");

            // Continuing the example, the result is [(5, (A, A.Size)), (10, (A, A.Size))]; order
            // follows the document and each size is taken from the image actually used.
            return new ZoomSpecificSettings(settingsList
                .Select(p => p.Item2 is null
                    ? (p.Item1, (image, image.Size))
                    : (p.Item1, (p.Item2, p.Item2.Size))).ToList());
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates, fills and validates one layer, then recurses into its child nodes with itself
        /// as parent. Child nodes of any element name are treated as layers.
        /// </summary>
        private static ConfigLayer ParseLayerNode(XmlNode node, ConfigLayer? parentLayer = null)
        {
            ConfigLayer configLayer = new ConfigLayer();
            FillLayer(configLayer, node, parentLayer);

            
            // Validation sees only this node's own attributes plus its child count, so an invalid
            // parent fails before any child is read.
            if (!ValidateLayerSettings(configLayer, node.ChildNodes.Count))
                throw new ArgumentOutOfRangeException("Layer validation error");

            // Leaf layers keep InnerLayerGroups unset; only layers with children get a list.
            if (node.ChildNodes.Count == 0)
                return configLayer;

            configLayer.InnerLayerGroups = new List<ConfigLayer>();
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Passing configLayer lets each child inherit the attributes FillLayer copies from
                // its parent, and that applies at every depth.
                configLayer.InnerLayerGroups.Add(ParseLayerNode(childNode, configLayer));
            }

            return configLayer;
        }

        /// <summary>
        /// Copies XML attributes onto the layer. click_selectable, editable, layerType, staticKey,
        /// debug and innerDataType fall back to the parent's value when absent; innerName, the four
        /// shape paths and template_id are never inherited. Without attribute or parent, a property
        /// keeps the value a new ConfigLayer starts with.
        /// </summary>
        private static void FillLayer(ConfigLayer layer, XmlNode node, ConfigLayer? parentLayer)
        {
            if (node.Attributes["click_selectable"] is not null)
            {
                // bool.Parse accepts only true or false, ignoring case, and throws on anything
                // else.
                layer.Click_selectable = bool.Parse(node.Attributes["click_selectable"].Value);
            }
            else if (parentLayer is not null)
            {
                layer.Click_selectable = parentLayer.Click_selectable;
            }

            if (node.Attributes["editable"] is not null)
            {
                layer.User_editable = bool.Parse(node.Attributes["editable"].Value);
            }
            else if (parentLayer is not null)
            {
                layer.User_editable = parentLayer.User_editable;
            }

            if (node.Attributes["layerType"] is not null)
            {
                // Matching ignores case, but a name that is not a LayerTypeEnum member makes
                // Enum.Parse throw.
                var layerTypeEnum = Enum.Parse(typeof(LayerTypeEnum), node.Attributes["layerType"].Value, true);
                if (layerTypeEnum is not null)
                    layer.LayerType = (LayerTypeEnum)layerTypeEnum;
                else
                    layer.LayerType = LayerTypeEnum.Unknown;
            }
            else if (parentLayer is not null)
            {
                layer.LayerType = parentLayer.LayerType;
            }

            if (node.Attributes["staticKey"] is not null)
            {
                // Keys are matched exactly and case-sensitively. An unrecognised key becomes Unknown,
                // which later fails validation.
                layer.StaticType = StaticKeyCorrection(node.Attributes["staticKey"].Value);
            }
            else if (parentLayer is not null)
            {
                layer.StaticType = parentLayer.StaticType;
            }

            if (node.Attributes["debug"] is not null)
            {
                layer.Debug = node.Attributes["debug"].Value;
            }
            else if (parentLayer is not null)
            {
                layer.Debug = parentLayer.Debug;
            }

            if (node.Attributes["innerDataType"] is not null)
            {
                layer.InnerDataType = node.Attributes["innerDataType"]!.Value;
            }
            else if (parentLayer is not null)
            {
                layer.InnerDataType = parentLayer.InnerDataType;
            }

            if (node.Attributes["innerName"] is not null)
            {
                layer.InnerName = node.Attributes["innerName"]!.Value;
            }

            if (node.Attributes["shape_diskFolder"] is not null)
            {
                layer.Shapes_diskFolder = node.Attributes["shape_diskFolder"]!.Value;
            }

            if (node.Attributes["shape_diskFile"] is not null)
            {
                layer.Shape_diskFile = node.Attributes["shape_diskFile"]!.Value;
            }

            if (node.Attributes["shape_storageDir"] is not null)
            {
                layer.Shapes_storageDir = node.Attributes["shape_storageDir"]!.Value;
            }

            if (node.Attributes["shape_storageFile"] is not null)
            {
                layer.Shape_storageFile = node.Attributes["shape_storageFile"]!.Value;
            }

            if (node.Attributes["template_id"] is not null)
            {
                // A non-integer template_id throws. A missing one leaves Template_id at its
                // initial value, and only a non-zero value takes part in the template rule of
                // ValidateLayerSettings.
                layer.Template_id = int.Parse(node.Attributes["template_id"].Value);
            }
        }
        
        /// <summary>
        /// Holds the closed set of short keys accepted in staticKey. A new StaticTypeEnum member
        /// can only be used from config once a key for it is added here.
        /// </summary>
        private static StaticTypeEnum StaticKeyCorrection(string staticKey)
        {
            return staticKey switch
            {
                "selected" => StaticTypeEnum.Selected,
                "highlight" => StaticTypeEnum.Highlight,
                "stn" => StaticTypeEnum.Station,
                "stnConn" => StaticTypeEnum.StationConnections,
                "stnInv" => StaticTypeEnum.UnvisStn,
                "stnLabel" => StaticTypeEnum.StationLabel,
                "routeLabel" => StaticTypeEnum.RouteLabel,
                "routeIcons" => StaticTypeEnum.RouteIcons,
                "route" => StaticTypeEnum.Route,
                "mapIcons" => StaticTypeEnum.MapIcons,
                "objGroup" => StaticTypeEnum.Grouping,
                "simpleMapObjectLabel" => StaticTypeEnum.SimpleMapObjectLabel,
                "complexMapObjectLabel" => StaticTypeEnum.ComplexMapObjectLabel,
                "simpleMapObject" => StaticTypeEnum.SimpleMapObject,
                "complexMapObject" => StaticTypeEnum.ComplexMapObject,
                "backgroundComplexMapObject" => StaticTypeEnum.BackgroundComplexMapObject,
                "countryLabel" => StaticTypeEnum.CountryLabel,
                "water" => StaticTypeEnum.Water,
                "border" => StaticTypeEnum.Border,
                _ => StaticTypeEnum.Unknown,
            };
        }

        /// <summary>
        /// Returns false, making ParseLayerNode throw, in any of these cases: the static type is
        /// Unknown; the layer has a non-zero Template_id but no shape path; the layer has no
        /// children and no shape path; the same pair has both folder and file set (disk folder with
        /// disk file, or storage dir with storage file); or the layer has children and a storage
        /// dir but neither disk attribute. Example: a layer with children and only shape_diskFolder
        /// passes, while one with children and only shape_storageDir fails.
        /// </summary>
        private static bool ValidateLayerSettings(ConfigLayer layer, int childCount)
        {
            if (layer.StaticType == StaticTypeEnum.Unknown ||
                layer.Template_id != 0 && string.IsNullOrWhiteSpace(layer.Shapes_diskFolder) && string.IsNullOrWhiteSpace(layer.Shape_diskFile) && string.IsNullOrWhiteSpace(layer.Shapes_storageDir) && string.IsNullOrWhiteSpace(layer.Shape_storageFile) ||
                childCount == 0 && string.IsNullOrWhiteSpace(layer.Shapes_diskFolder) && string.IsNullOrWhiteSpace(layer.Shape_diskFile) && string.IsNullOrWhiteSpace(layer.Shapes_storageDir) && string.IsNullOrWhiteSpace(layer.Shape_storageFile) ||
                (!string.IsNullOrWhiteSpace(layer.Shapes_diskFolder) || !string.IsNullOrWhiteSpace(layer.Shapes_storageDir)) && (childCount > 0 && !((!string.IsNullOrWhiteSpace(layer.Shapes_diskFolder) || !string.IsNullOrWhiteSpace(layer.Shape_diskFile)) ^ (!string.IsNullOrWhiteSpace(layer.Shapes_storageDir) && !string.IsNullOrWhiteSpace(layer.Shape_storageFile)))) ||
                (!string.IsNullOrWhiteSpace(layer.Shapes_diskFolder) && !string.IsNullOrWhiteSpace(layer.Shape_diskFile)) || (!string.IsNullOrWhiteSpace(layer.Shapes_storageDir) && !string.IsNullOrWhiteSpace(layer.Shape_storageFile)))
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Every node and every attribute is checked for presence first, so the parsing step below
        /// can read Value without null checks.
        /// </summary>
        private static ViewSettings? ParseViewSettingsNodes(XmlNode defaultRect, XmlNode maxExtent, XmlNode maxZoom, XmlNode minZoom)
        {
            if (defaultRect is null || maxExtent is null || maxZoom is null || minZoom is null ||
                defaultRect.Attributes["LeftUpperX"] is null ||
                defaultRect.Attributes["LeftUpperY"] is null ||
                defaultRect.Attributes["RightBottomX"] is null ||
                defaultRect.Attributes["RightBottomY"] is null ||
                maxExtent.Attributes["LeftUpperX"] is null ||
                maxExtent.Attributes["LeftUpperY"] is null ||
                maxExtent.Attributes["RightBottomX"] is null ||
                maxExtent.Attributes["RightBottomY"] is null ||
                String.IsNullOrWhiteSpace(maxZoom.InnerText) ||
                String.IsNullOrWhiteSpace(minZoom.InnerText)
                )
                return null;

            // Invariant culture makes "12.5" parse the same on every machine locale; one bad value
            // fails the whole set.
            if (float.TryParse(defaultRect.Attributes["LeftUpperX"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var def_Lu_X)
                && float.TryParse(defaultRect.Attributes["LeftUpperY"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var def_Lu_Y)
                && float.TryParse(defaultRect.Attributes["RightBottomX"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var def_Rb_X)
                && float.TryParse(defaultRect.Attributes["RightBottomY"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var def_Rb_Y)
                && float.TryParse(maxExtent.Attributes["LeftUpperX"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var ext_Lu_X)
                && float.TryParse(maxExtent.Attributes["LeftUpperY"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var ext_Lu_Y)
                && float.TryParse(maxExtent.Attributes["RightBottomX"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var ext_Rb_X)
                && float.TryParse(maxExtent.Attributes["RightBottomY"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var ext_Rb_Y)
                && double.TryParse(maxZoom.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out var maxZoomValue)
                && double.TryParse(minZoom.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out var minZoomValue))
            {
                var defaultLeftUpper = new PointF(def_Lu_X, def_Lu_Y);
                var defaultRightBottom = new PointF(def_Rb_X, def_Rb_Y);

                var maxExtentLeftUpper = new PointF(ext_Lu_X, ext_Lu_Y);
                var maxExtentRightBottom = new PointF(ext_Rb_X, ext_Rb_Y);

                // The constructor takes the max extent corners before the default layout corners,
                // the reverse of the order in which they are parsed.
                return new ViewSettings(maxExtentLeftUpper, maxExtentRightBottom, defaultLeftUpper, defaultRightBottom, maxZoomValue, minZoomValue);
            }

            return null;
        }
        
        /// <summary>
        /// Returns (zoom, group, image), or null when zoomValue or groupValue do not parse or
        /// neither path attribute exists. A missing file throws, while a file that exists but
        /// cannot be decoded yields a null image.
        /// </summary>
        private static Tuple<double, int, Image?>? ParseGroupingData(XmlNode node, string configFolder, FileStorageManager storageManager)
        {
            Tuple<double, int, Image?>? output = null;

            if (node.Attributes["ImageDiskPath"] is not null)
            {
                // Path.Combine returns the second argument unchanged when it is rooted, so an
                // absolute ImageDiskPath ignores configFolder.
                var imagePath = Path.Combine(configFolder, node.Attributes["ImageDiskPath"].Value);
                if (!File.Exists(imagePath))
                    throw new Exception("Grouping icon file missing on disk, path: " + imagePath);
                // zoomValue uses invariant culture, but groupValue is parsed with the current
                // culture's integer rules.
                if (double.TryParse(node.Attributes["zoomValue"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double zoomValue)
                    && int.TryParse(node.Attributes["groupValue"].Value, out int groupValue))
                {
                    Image image;
                    try
                    {
                        image = Image.FromFile(imagePath);
                    }
                    catch
                    {
                        image = null;
                    }
                    output = new Tuple<double, int, Image>(zoomValue, groupValue, image);
                }
            }
            else if (node.Attributes["ImageStoragePath"] is not null)
            {
                // The storage key is built the same way as a disk path, from configFolder plus the
                // attribute, and passed to GetFile as is.
                var imagePath = Path.Combine(configFolder, node.Attributes["ImageStoragePath"].Value);
                var stream = storageManager.GetFile(imagePath);
                if (stream is null)
                    throw new Exception("Grouping icon file missing in storage, path: " + imagePath);
                if (double.TryParse(node.Attributes["zoomValue"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double zoomValue)
                    && int.TryParse(node.Attributes["groupValue"].Value, out int groupValue))
                {
                    Image image;
                    try
                    {
                        image = Image.FromStream(stream);
                    }
                    catch
                    {
                        image = null;
                    }
                    output = new Tuple<double, int, Image>(zoomValue, groupValue, image);
                }
            }

            return output;
        }
        
        /// <summary>
        /// Same shape as ParseGroupingData but without a group value. Disk is checked before
        /// storage, and the caller's validation guarantees exactly one of the two attributes is
        /// present.
        /// </summary>
        private static Tuple<double, Image?>? ParseHighlightSettings(XmlNode node, string configFolder, FileStorageManager storageManager)
        {

            if (node.Attributes["ImageDiskPath"] is not null)
            {
                var imagePath = Path.Combine(configFolder, node.Attributes["ImageDiskPath"].Value);
                if (!File.Exists(imagePath))
                    throw new Exception("Highlight icon file missing on disk, path: " + imagePath);
                // An unparseable zoom returns null, which the caller turns into a region-wide
                // exception.
                if (!double.TryParse(node.Attributes["zoomValue"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double zoomValue))
                    return null;

                Image image;
                try
                {
                    image = Image.FromFile(imagePath);
                }
                catch
                {
                    // A decode failure is not fatal here; the public reader later swaps in the
                    // first image that did load.
                    image = null;
                }

                return new Tuple<double, Image>(zoomValue, image);
            }
            else if (node.Attributes["ImageStoragePath"] is not null)
            {
                var imagePath = Path.Combine(configFolder, node.Attributes["ImageStoragePath"].Value);
                // A null stream counts as a missing file and throws with the combined path in the
                // message.
                var stream = storageManager.GetFile(imagePath);
                if (stream is null)
                    throw new Exception("Highlight icon file missing in storage, path: " + imagePath);
                if (!double.TryParse(node.Attributes["zoomValue"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double zoomValue))
                    return null;

                Image image;
                try
                {
                    image = Image.FromStream(stream);
                }
                catch
                {
                    image = null;
                }

                return new Tuple<double, Image>(zoomValue, image);
            }

            // Reached only when neither path attribute exists, which ValidateImagePathAttribute
            // already rejects for the callers shown.
            return null;
        }
        
        /// <summary>
        /// Passes only when exactly one of ImageDiskPath and ImageStoragePath is present. On
        /// success error stays empty; otherwise it holds a message that says which of the two cases
        /// occurred.
        /// </summary>
        private static bool ValidateImagePathAttribute(XmlNode node, out string error)
        {
            bool noError = true;
            error = string.Empty;
            if (node.Attributes["ImageDiskPath"] is not null && node.Attributes["ImageStoragePath"] is not null)
            {
                noError = false;
                error = "Disk and Storage attributes can not be used at same time.";
            }
            else if (node.Attributes["ImageDiskPath"] is null && node.Attributes["ImageStoragePath"] is null)
            {
                noError = false;
                error = "ImageDiskPath or ImageStoragePath attribute missing.";
            }

            return noError;
        }
        #endregion
    }
}
