/*
 * Stores the styling of map layers as named templates in a file and rebuilds SharpMap layers from
 * them. ViewConfigurator keeps a dictionary of named ViewConfigBase entries. It loads the
 * dictionary with DataContractSerializer when it is constructed or when Update is called, and
 * writes it back only when Flush is called. TemplateConfig is the entry type here: Save turns a
 * LayerCollection of vector and label layers into VectorSharpItem and LabelSharpItem records, and
 * Restore or GetTemplate build fresh layers from those records. The LayerType string written by
 * Save picks the branch taken on the way back, and the label filter delegate travels as a small
 * integer code.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using SharpMap.Data;
using SharpMap.Data.Providers;
using SharpMap.Layers;
using SharpMap.Rendering;
using SharpMap.Styles;

namespace LordaLia.Map.GartaRa
{
    public class TemplateManager
    {
        /// <summary>
        /// Result of loading the configuration file. NotInited is the enum's default value, so it
        /// also stays when no file existed.
        /// </summary>
        public enum State
        {
            NotInited,
            Error,
            Ok
        }

        /// <summary>
        /// The serializer treats the dictionary values as ViewConfigBase, so the concrete entry
        /// type and the item types its list holds are registered here as known types for both
        /// reading and writing.
        /// </summary>
        [KnownType(typeof(VectorSharpItem))]
        [KnownType(typeof(LabelSharpItem))]
        [KnownType(typeof(VectorSharpItem))]
        [KnownType(typeof(TemplateConfig))]
        [KnownType(typeof(FontStyle))]
        [KnownType(typeof(GraphicsUnit))]
        [DataContract]
        public abstract class ViewConfigBase
        {
            /// <summary>
            /// Used as the dictionary key in ViewConfigurator. Only subclasses can set it, and
            /// TemplateConfig does so through its named constructor.
            /// </summary>
            [DataMember]
            public string Name { get; protected set; } = string.Empty;
        }

        /// <summary>
        /// Holds named configurations keyed by Name, backed by one file written with
        /// DataContractSerializer. Adding and deleting change only the in-memory dictionary, and
        /// the file changes only when Flush is called.
        /// </summary>
        public class ViewConfigurator
        {
            /// <summary>
            /// Set before any read is tried, so Flush still has a target path after a failed or
            /// skipped load.
            /// </summary>
            private readonly string _configName;
            /// <summary>
            /// Replaced as a whole by each successful load. It starts empty, so lookups work and
            /// return nothing when no file exists.
            /// </summary>
            private Dictionary<string, ViewConfigBase> _dic = new Dictionary<string, ViewConfigBase>();

            private ViewConfigurator()
            {
            }

            /// <summary>
            /// A missing file leaves State as NotInited with an empty dictionary. A file that
            /// exists but can't be opened or deserialized sets State to Error and also leaves the
            /// dictionary empty, because _dic is assigned only after ReadObject returns.
            /// </summary>
            public ViewConfigurator(string configName) : this()
            {
                try
                {
                    _configName = configName;
                    // use if exist
                    if (File.Exists(_configName))
                    {
                        using (var stream = new FileStream(_configName, FileMode.Open))
                        {
                            var ser = new DataContractSerializer(typeof(Dictionary<string, ViewConfigBase>));
                            _dic = (Dictionary<string, ViewConfigBase>)ser.ReadObject(stream);
                        }
                        // Reached only after the whole dictionary was read and assigned.
                        State = State.Ok;
                    }
                }
                catch
                {
                    State = State.Error;
                }
            }

            /// <summary>
            /// Assigned only in the constructor, so Update and Flush never change it.
            /// </summary>
            public State State { get; }

            /// <summary>
            /// Returns null when no entry has this name. A null name makes TryGetValue throw
            /// ArgumentNullException.
            /// </summary>
            public ViewConfigBase GetConfigurator(string cfgName)
            {
                _dic.TryGetValue(cfgName, out var val);
                return val;
            }


            /// <summary>
            /// Builds a new list of the current values, so adding to or removing from it leaves the
            /// dictionary alone, while the entry objects themselves are shared.
            /// </summary>
            public List<ViewConfigBase> GetAllConfigurators()
            {
                return _dic.Select(p => p.Value).ToList();
            }

            /// <summary>
            /// When the name is already taken, returns false and keeps the existing entry. For
            /// example, adding a second config named "Roads" leaves the first one in place, so
            /// replacing an entry needs DeleteConfigurator first.
            /// </summary>
            public bool AddConfigurator(ViewConfigBase configurator)
            {
                if (_dic.ContainsKey(configurator.Name))
                {
                    return false;
                }
                _dic.Add(configurator.Name, configurator);
                return true;
            }

            /// <summary>
            /// A name that isn't present is ignored.
            /// </summary>
            public void DeleteConfigurator(string name)
            {
                _dic.Remove(name);
            }

            /// <summary>
            /// FileMode.Create truncates an existing file, so the whole dictionary is rewritten on
            /// each call. I/O and serialization errors are not caught and reach the caller; when
            /// none occurs, the result is true.
            /// </summary>
            public bool Flush()
            {
                var stam = true;
                using (var stream = new FileStream(_configName, FileMode.Create))
                {
                    var serializer = new DataContractSerializer(typeof(Dictionary<string, ViewConfigBase>));
                    serializer.WriteObject(stream, _dic);
                }
                return stam;
            }

            /// <summary>
            /// Reloads the dictionary from the file and discards any in-memory changes not yet
            /// flushed.
            /// </summary>
            public void Update()
            {
                // Any read or deserialization error is swallowed, leaving the current dictionary
                // as it was and State unchanged.
                try
                {
                    // With a single argument, Path.Combine returns the name as given.
                    var path = Path.Combine(_configName);
                    if (!File.Exists(path))
                    {
                        // A missing file keeps the current in-memory dictionary rather than
                        // clearing it.
                        return;
                    }
                    using (var stream = new FileStream(path, FileMode.Open))
                    {
                        var deserializer = new DataContractSerializer(typeof(Dictionary<string, ViewConfigBase>));
                        _dic = (Dictionary<string, ViewConfigBase>)deserializer.ReadObject(stream);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// A named template holding the styling of a set of map layers as serializable items,
        /// written out together with the configurator dictionary.
        /// </summary>
        [DataContract]
        public class TemplateConfig : ViewConfigBase
        {
            /// <summary>
            /// Kept in the order of the layers passed to Save, and Restore rebuilds layers in that
            /// same order.
            /// </summary>
            [DataMember]
            private List<BaseSharpItem> _layers = new List<BaseSharpItem>();

            public TemplateConfig()
            {

            }

            public TemplateConfig(string cfgName)
            {
                // Sets the dictionary key that ViewConfigurator will file this template under.
                Name = cfgName;
            }

            /// <summary>
            /// Replaces the stored items with a snapshot of the given layers, in their order. Each
            /// layer name must parse as an int, since it becomes TemplateId, or int.Parse throws.
            /// Vector styles must use SolidBrush for Fill and PointColor, or the casts throw.
            /// Because the list is cleared first, a throw partway through leaves only the items
            /// added before it.
            /// </summary>
            public void Save(LayerCollection layers)
            {
                _layers.Clear();
                foreach (var layer in layers)
                {
                    // Vector layers are tested first, and a matching layer goes no further because
                    // of the continue below.
                    var vectorlayer = layer as VectorLayer;
                    if (vectorlayer != null)
                    {
                        // Colors are taken out of the brushes and pens, and the symbol image is
                        // stored as PNG bytes, so the item holds only serializable values. Only
                        // file-based data sources give a Path; other sources store an empty
                        // string.
                        _layers.Add(new VectorSharpItem
                        {
                            LayerName = layer.LayerName,
                            LayerMaxVisible = layer.MaxVisible,
                            LayerMinVisible = layer.MinVisible,
                            VisibilityUnits = layer.VisibilityUnits,
                            StyleEnabled = vectorlayer.Style.Enabled,
                            LayerFillColor = ((SolidBrush)vectorlayer.Style.Fill).Color,
                            LineColor = vectorlayer.Style.Line.Color,
                            LineWidht = vectorlayer.Style.Line.Width,
                            OutLineEnabled = vectorlayer.Style.EnableOutline,
                            OutLineColor = vectorlayer.Style.Outline.Color,
                            OutLineWidht = vectorlayer.Style.Outline.Width,
                            PointSize = vectorlayer.Style.PointSize,
                            PointColor = ((SolidBrush)vectorlayer.Style.PointColor).Color,
                            Path = vectorlayer.DataSource is IFileBasedProvider ? ((IFileBasedProvider)vectorlayer.DataSource).Filename : "",
                            LayerType = "VectorLayer",
                            Antialias = vectorlayer.SmoothingMode,
                            CacheExtent = vectorlayer.CacheExtent,
                            TemplateId = int.Parse(vectorlayer.LayerName),
                            SymbolOffset = vectorlayer.Style.SymbolOffset,
                            SymbolImageArray = ImageToByteArr(vectorlayer.Style.Symbol),
                            ClipingEnabled = vectorlayer.ClippingEnabled,
                        });
                        // Without this, the vector layer would reach the label test, fail it and
                        // hit the unknown-type throw.
                        continue;
                    }

                    var labellayer = layer as LabelLayer;
                    if (labellayer != null)
                    {
                        // The filter delegate is stored as a code: 0 for simple, 1 for quick
                        // accurate, 2 for thorough, and Restore and GetTemplate map the same codes
                        // back. A filter matching none of the three stays 0, so it comes back as
                        // simple detection.
                        int filter = 0;
                        // Each comparison checks the layer's delegate for equality with a delegate
                        // made from the library method, so matching depends on the layer using
                        // exactly one of these three methods.
                        if (labellayer.LabelFilter == (LabelCollisionDetection.LabelFilterMethod)LabelCollisionDetection.SimpleCollisionDetection)
                        {
                            filter = 0;
                        }
                        else if (labellayer.LabelFilter == (LabelCollisionDetection.LabelFilterMethod)LabelCollisionDetection.QuickAccurateCollisionDetectionMethod)
                        {
                            filter = 1;
                        }
                        else if (labellayer.LabelFilter == (LabelCollisionDetection.LabelFilterMethod)LabelCollisionDetection.ThoroughCollisionDetection)
                        {
                            filter = 2;
                        }

                        // Alignment and VisibilityUnits are written here, and Restore applies them.
                        _layers.Add(new LabelSharpItem
                        {
                            LayerName = layer.LayerName,
                            LayerMaxVisible = layer.MaxVisible,
                            LayerMinVisible = layer.MinVisible,
                            VisibilityUnits = layer.VisibilityUnits,
                            HorizontalAlignment = labellayer.Style.HorizontalAlignment,
                            VerticalAlignment = labellayer.Style.VerticalAlignment,
                            Path = labellayer.DataSource is IFileBasedProvider ? ((IFileBasedProvider)labellayer.DataSource).Filename : string.Empty,
                            LayerType = "LabelLayer",
                            LabelColumn = labellayer.LabelColumn,
                            LabelFilter = filter,
                            Priority = labellayer.Priority,
                            PriorityColumn = labellayer.PriorityColumn,
                            StyleCollisionBuffer = labellayer.Style.CollisionBuffer,
                            StyleCollisionDetection = labellayer.Style.CollisionDetection,
                            StyleOffset = labellayer.Style.Offset,
                            Antialias = labellayer.SmoothingMode,
                            CacheExtent = labellayer.CacheExtent,
                            RotationColumn = labellayer.RotationColumn,
                            TemplateId = int.Parse(labellayer.LayerName),
                            TextRenderHint = labellayer.TextRenderingHint,
                            ForeColor = labellayer.Style.ForeColor,
                            LabelFont = labellayer.Style.Font,
                        });
                    }
                    else
                    {
                        // Reached for any layer that is neither a VectorLayer nor a LabelLayer.
                        throw new System.ArgumentOutOfRangeException("Uknown layer type!");
                    }
                }
            }

            /// <summary>
            /// Builds new layers from the stored items in stored order. Each call creates new
            /// layer, pen, brush and symbol image objects, but this method sets no DataSource on
            /// the layers it builds. A LabelFilter code outside 0 to 2 throws.
            /// </summary>
            public LayerCollection Restore()
            {
                LayerCollection lc = new LayerCollection();
                foreach (var layer in _layers)
                {
                    ILayer l = null;
                    if (layer.LayerType == "VectorLayer")
                    {
                        // Compared against the exact literals Save writes; the same strings pick
                        // the type-specific branch further down.
                        l = new VectorLayer(layer.LayerName);
                    }
                    else if (layer.LayerType == "LabelLayer")
                    {
                        l = new LabelLayer(layer.LayerName);
                    }

                    // Visibility range and units are shared by both layer types, so they are set
                    // before the type-specific part.
                    l.MaxVisible = layer.LayerMaxVisible;
                    l.MinVisible = layer.LayerMinVisible;
                    l.VisibilityUnits = layer.VisibilityUnits;

                    // The style's MaxVisible and MinVisible get the same values as the layer's.
                    // Lines, outlines and brushes are rebuilt from the stored colors and widths.
                    if (layer.LayerType == "VectorLayer")
                    {
                        ((VectorLayer)l).CacheExtent = ((VectorSharpItem)layer).CacheExtent;
                        ((VectorLayer)l).Style.Enabled = ((VectorSharpItem)layer).StyleEnabled;
                        ((VectorLayer)l).Style.Fill = new SolidBrush(((VectorSharpItem)layer).LayerFillColor);
                        ((VectorLayer)l).Style.MaxVisible = ((VectorSharpItem)layer).LayerMaxVisible;
                        ((VectorLayer)l).Style.MinVisible = ((VectorSharpItem)layer).LayerMinVisible;
                        ((VectorLayer)l).Style.Line = new Pen(((VectorSharpItem)layer).LineColor, ((VectorSharpItem)layer).LineWidht);
                        ((VectorLayer)l).Style.EnableOutline = ((VectorSharpItem)layer).OutLineEnabled;
                        ((VectorLayer)l).Style.Outline = new Pen(((VectorSharpItem)layer).OutLineColor, ((VectorSharpItem)layer).OutLineWidht);
                        ((VectorLayer)l).Style.PointSize = ((VectorSharpItem)layer).PointSize;
                        ((VectorLayer)l).Style.PointColor = new SolidBrush(((VectorSharpItem)layer).PointColor);
                        ((VectorLayer)l).Style.Symbol = ByteArrToImage(((VectorSharpItem)layer).SymbolImageArray);
                        ((VectorLayer)l).Style.SymbolOffset = ((VectorSharpItem)layer).SymbolOffset;
                        ((VectorLayer)l).SmoothingMode = ((VectorSharpItem)layer).Antialias;
                        ((VectorLayer)l).ClippingEnabled = ((VectorSharpItem)layer).ClipingEnabled;
                    }
                    else if (layer.LayerType == "LabelLayer")
                    {
                        ((LabelLayer)l).CacheExtent = ((LabelSharpItem)layer).CacheExtent;
                        ((LabelLayer)l).LabelColumn = ((LabelSharpItem)layer).LabelColumn;
                        ((LabelLayer)l).RotationColumn = ((LabelSharpItem)layer).RotationColumn;
                        ((LabelLayer)l).Style.Offset = ((LabelSharpItem)layer).StyleOffset;
                        ((LabelLayer)l).Priority = ((LabelSharpItem)layer).Priority;
                        ((LabelLayer)l).PriorityColumn = ((LabelSharpItem)layer).PriorityColumn;
                        ((LabelLayer)l).SmoothingMode = ((LabelSharpItem)layer).Antialias;

                        // For example, a stored code of 1 sets
                        // QuickAccurateCollisionDetectionMethod, while 3 or a negative code
                        // throws.
                        switch (((LabelSharpItem)layer).LabelFilter)
                        {
                            case 0:
                                ((LabelLayer)l).LabelFilter = LabelCollisionDetection.SimpleCollisionDetection;
                                break;
                            case 1:
                                ((LabelLayer)l).LabelFilter = LabelCollisionDetection.QuickAccurateCollisionDetectionMethod;
                                break;
                            case 2:
                                ((LabelLayer)l).LabelFilter = LabelCollisionDetection.ThoroughCollisionDetection;
                                break;
                            default:
                                throw new System.ArgumentOutOfRangeException("Uknown labelFilter");
                        }

                        ((LabelLayer)l).TextRenderingHint = ((LabelSharpItem)layer).TextRenderHint;
                        ((LabelLayer)l).Style.CollisionDetection = ((LabelSharpItem)layer).StyleCollisionDetection;
                        ((LabelLayer)l).Style.CollisionBuffer = ((LabelSharpItem)layer).StyleCollisionBuffer;
                        ((LabelLayer)l).Style.ForeColor = ((LabelSharpItem)layer).ForeColor;
                        ((LabelLayer)l).Style.Font = ((LabelSharpItem)layer).LabelFont;
                        ((LabelLayer)l).Style.HorizontalAlignment = ((LabelSharpItem)layer).HorizontalAlignment;
                        ((LabelLayer)l).Style.VerticalAlignment = ((LabelSharpItem)layer).VerticalAlignment;
                    }
                    else
                    {
                        throw new System.ArgumentOutOfRangeException("Uknown layer type!");
                    }
                    // Added only after all of its properties are set.
                    lc.Add(l);
                }
                return lc;
            }

            /// <summary>
            /// Builds one layer from the first item whose TemplateId equals id, setting the same
            /// properties as Restore. Returns null when no item has that id, and items sharing an
            /// id after the first are never reached.
            /// </summary>
            public ILayer GetTemplate(int id)
            {
                ILayer layer = null;
                // TemplateId came from int.Parse of the layer name in Save, so a layer saved under
                // the name "12" is found here with id 12.
                var baseItem = _layers.FirstOrDefault(x => x.TemplateId == id);
                if (baseItem != null)
                {
                    if (baseItem.LayerType == "VectorLayer")
                    {
                        layer = new VectorLayer(baseItem.LayerName);
                    }
                    else if (baseItem.LayerType == "LabelLayer")
                    {
                        layer = new LabelLayer(baseItem.LayerName);
                    }

                    layer.MaxVisible = baseItem.LayerMaxVisible;
                    layer.MinVisible = baseItem.LayerMinVisible;
                    layer.VisibilityUnits = baseItem.VisibilityUnits;

                    if (baseItem.LayerType == "VectorLayer")
                    {
                        ((VectorLayer)layer).CacheExtent = ((VectorSharpItem)baseItem).CacheExtent;
                        ((VectorLayer)layer).Style.Enabled = ((VectorSharpItem)baseItem).StyleEnabled;
                        ((VectorLayer)layer).Style.Fill = new SolidBrush(((VectorSharpItem)baseItem).LayerFillColor);
                        ((VectorLayer)layer).Style.MaxVisible = ((VectorSharpItem)baseItem).LayerMaxVisible;
                        ((VectorLayer)layer).Style.MinVisible = ((VectorSharpItem)baseItem).LayerMinVisible;
                        ((VectorLayer)layer).Style.Line = new Pen(((VectorSharpItem)baseItem).LineColor, ((VectorSharpItem)baseItem).LineWidht);
                        ((VectorLayer)layer).Style.EnableOutline = ((VectorSharpItem)baseItem).OutLineEnabled;
                        ((VectorLayer)layer).Style.Outline = new Pen(((VectorSharpItem)baseItem).OutLineColor, ((VectorSharpItem)baseItem).OutLineWidht);
                        ((VectorLayer)layer).Style.PointColor = new SolidBrush(((VectorSharpItem)baseItem).PointColor);
                        ((VectorLayer)layer).Style.PointSize = ((VectorSharpItem)baseItem).PointSize;
                        ((VectorLayer)layer).Style.Symbol = ByteArrToImage(((VectorSharpItem)baseItem).SymbolImageArray);
                        ((VectorLayer)layer).Style.SymbolOffset = ((VectorSharpItem)baseItem).SymbolOffset;
                        ((VectorLayer)layer).SmoothingMode = ((VectorSharpItem)baseItem).Antialias;
                        ((VectorLayer)layer).ClippingEnabled = ((VectorSharpItem)baseItem).ClipingEnabled;
                    }
                    else if (baseItem.LayerType == "LabelLayer")
                    {
                        ((LabelLayer)layer).CacheExtent = ((LabelSharpItem)baseItem).CacheExtent;
                        ((LabelLayer)layer).LabelColumn = ((LabelSharpItem)baseItem).LabelColumn;
                        ((LabelLayer)layer).RotationColumn = ((LabelSharpItem)baseItem).RotationColumn;
                        ((LabelLayer)layer).Priority = ((LabelSharpItem)baseItem).Priority;
                        ((LabelLayer)layer).PriorityColumn = ((LabelSharpItem)baseItem).PriorityColumn;
                        ((LabelLayer)layer).SmoothingMode = ((LabelSharpItem)baseItem).Antialias;

                        // Uses the same code table as Restore: 0, 1 and 2 map to the three
                        // filters, and any other value throws.
                        switch (((LabelSharpItem)baseItem).LabelFilter)
                        {
                            case 0:
                                ((LabelLayer)layer).LabelFilter = LabelCollisionDetection.SimpleCollisionDetection;
                                break;
                            case 1:
                                ((LabelLayer)layer).LabelFilter = LabelCollisionDetection.QuickAccurateCollisionDetectionMethod;
                                break;
                            case 2:
                                ((LabelLayer)layer).LabelFilter = LabelCollisionDetection.ThoroughCollisionDetection;
                                break;
                            default:
                                throw new System.ArgumentOutOfRangeException("Uknown labelFilter");
                        }

                        ((LabelLayer)layer).TextRenderingHint = ((LabelSharpItem)baseItem).TextRenderHint;
                        ((LabelLayer)layer).Style.CollisionDetection = ((LabelSharpItem)baseItem).StyleCollisionDetection;
                        ((LabelLayer)layer).Style.CollisionBuffer = ((LabelSharpItem)baseItem).StyleCollisionBuffer;
                        ((LabelLayer)layer).Style.ForeColor = ((LabelSharpItem)baseItem).ForeColor;
                        ((LabelLayer)layer).Style.Offset = ((LabelSharpItem)baseItem).StyleOffset;
                        ((LabelLayer)layer).Style.Font = ((LabelSharpItem)baseItem).LabelFont;
                        ((LabelLayer)layer).Style.HorizontalAlignment = ((LabelSharpItem)baseItem).HorizontalAlignment;
                        ((LabelLayer)layer).Style.VerticalAlignment = ((LabelSharpItem)baseItem).VerticalAlignment;
                    }
                    else
                    {
                        throw new System.ArgumentOutOfRangeException("Uknown layer type!");
                    }
                }
                return layer;
            }

            /// <summary>
            /// Returns the live list, so changes made by the caller alter what Restore, GetTemplate
            /// and serialization see.
            /// </summary>
            public List<BaseSharpItem> GetTemplates()
            {
                return _layers;
            }

            /// <summary>
            /// Stores the given list itself, not a copy, so later changes the caller makes to it
            /// show up here too.
            /// </summary>
            public void SaveTemplates(List<BaseSharpItem> items)
            {
                _layers = items;
            }

            /// <summary>
            /// Returns null for a null image, so a style without a symbol round-trips as null. Any
            /// other image is encoded as PNG, whatever its source format.
            /// </summary>
            private byte[] ImageToByteArr(Image img)
            {
                byte[] arr = null;
                if (img != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // ToArray copies the bytes before the stream is disposed, so the array
                        // stays valid after the using block.
                        img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        arr = ms.ToArray();
                    }
                }
                return arr;
            }

            /// <summary>
            /// A null array gives a null symbol. The stream is left open because the image needs it
            /// for its whole lifetime.
            /// </summary>
            private Image ByteArrToImage(byte[] arr)
            {
                Image img = null;
                if (arr != null)
                {
                    MemoryStream ms = new MemoryStream(arr);
                    // Both flags ask for embedded color management and validation of the image
                    // data. Bytes that are not a valid image make FromStream throw
                    // ArgumentException.
                    img = Image.FromStream(ms, true, true);
                }
                return img;
            }
        }

        /// <summary>
        /// Holds the fields shared by both item kinds. The DataMember attributes sit on the private
        /// fields, so serialized member names follow the field names, and renaming a field stops
        /// existing files from filling it.
        /// </summary>
        [DataContract]
        public class BaseSharpItem
        {
            /// <summary>
            /// Parsed from the layer name in Save and used as the lookup key in GetTemplate.
            /// </summary>
            [DataMember]
            private int _templateId;

            public int TemplateId
            {
                get { return _templateId; }
                set { _templateId = value; }
            }
            [DataMember]
            private string _layerName = "";
            public string LayerName
            {
                get { return _layerName; }
                set { _layerName = value; }
            }
            [DataMember]
            private double _layerMaxVisible;
            public double LayerMaxVisible
            {
                get { return _layerMaxVisible; }
                set { _layerMaxVisible = value; }
            }
            [DataMember]
            private double _layerMinVisible;
            public double LayerMinVisible
            {
                get { return _layerMinVisible; }
                set { _layerMinVisible = value; }
            }
            /// <summary>
            /// Filename of a file-based data source, or empty for any other source.
            /// </summary>
            [DataMember]
            private string _path = "";
            public string Path
            {
                get { return _path; }
                set { _path = value; }
            }
            /// <summary>
            /// Holds "VectorLayer" or "LabelLayer" as written by Save. Restore and GetTemplate
            /// compare it against these exact strings.
            /// </summary>
            [DataMember]
            private string _layerType = "";
            public string LayerType
            {
                get { return _layerType; }
                set { _layerType = value; }
            }
            [DataMember]
            private string _sourceWKT = "";
            public string SourceWKT
            {
                get { return _sourceWKT; }
                set { _sourceWKT = value; }
            }
            [DataMember]
            private string _targetWKT = "";
            public string TargetWKT
            {
                get { return _targetWKT; }
                set { _targetWKT = value; }
            }
            /// <summary>
            /// Applied to the rebuilt layer together with the min and max visible range.
            /// </summary>
            [DataMember]
            private VisibilityUnits _visibilityUnits;
            public VisibilityUnits VisibilityUnits
            {
                get { return _visibilityUnits; }
                set { _visibilityUnits = value; }
            }
        }

        /// <summary>
        /// Vector style in serializable form: pens and brushes are kept as color and width values,
        /// and the symbol as image bytes.
        /// </summary>
        [DataContract]
        public class VectorSharpItem : BaseSharpItem
        {
            [DataMember]
            private bool _cacheExtent;
            public bool CacheExtent
            {
                get { return _cacheExtent; }
                set { _cacheExtent = value; }
            }
            [DataMember]
            private bool _styleEnabled;
            public bool StyleEnabled
            {
                get { return _styleEnabled; }
                set { _styleEnabled = value; }
            }
            [DataMember]
            private Color _layerFillColor = Color.Empty;
            public Color LayerFillColor
            {
                get { return _layerFillColor; }
                set { _layerFillColor = value; }
            }

            [DataMember]
            private float _lineWidht;
            public float LineWidht
            {
                get { return _lineWidht; }
                set { _lineWidht = value; }
            }
            [DataMember]
            private Color _lineColor = Color.Empty;
            public Color LineColor
            {
                get { return _lineColor; }
                set { _lineColor = value; }
            }
            [DataMember]
            private bool _outLineEnabled;
            public bool OutLineEnabled
            {
                get { return _outLineEnabled; }
                set { _outLineEnabled = value; }
            }
            [DataMember]
            private float _outLineWidht;
            public float OutLineWidht
            {
                get { return _outLineWidht; }
                set { _outLineWidht = value; }
            }
            [DataMember]
            private Color _outLineColor = Color.Empty;
            public Color OutLineColor
            {
                get { return _outLineColor; }
                set { _outLineColor = value; }
            }
            /// <summary>
            /// Becomes the layer's SmoothingMode when restored.
            /// </summary>
            [DataMember]
            private SmoothingMode _antialias = SmoothingMode.None;
            public SmoothingMode Antialias
            {
                get { return _antialias; }
                set { _antialias = value; }
            }

            [DataMember]
            private float _pointSize;
            public float PointSize
            {
                get { return _pointSize; }
                set { _pointSize = value; }
            }
            [DataMember]
            private Color _pointColor = Color.Empty;
            public Color PointColor
            {
                get { return _pointColor; }
                set { _pointColor = value; }
            }

            [DataMember]
            private PointF _symbolOffset;
            public PointF SymbolOffset
            {
                get { return _symbolOffset; }
                set { _symbolOffset = value; }
            }

            /// <summary>
            /// PNG bytes from ImageToByteArr, or null when the style had no symbol.
            /// </summary>
            [DataMember]
            private byte[] _symbolImageArray;
            public byte[] SymbolImageArray
            {
                get { return _symbolImageArray; }
                set { _symbolImageArray = value; }
            }

            [DataMember]
            private bool _clipingEnabled;
            public bool ClipingEnabled
            {
                get { return _clipingEnabled; }
                set { _clipingEnabled = value; }
            }
        }

        /// <summary>
        /// Label layer settings in serializable form, with the filter delegate kept as the
        /// LabelFilter code.
        /// </summary>
        [DataContract]
        public class LabelSharpItem : BaseSharpItem
        {
            [DataMember]
            private bool _cacheExtent;
            public bool CacheExtent
            {
                get { return _cacheExtent; }
                set { _cacheExtent = value; }
            }
            [DataMember]
            private string _labelColumn = "";
            public string LabelColumn
            {
                get { return _labelColumn; }
                set { _labelColumn = value; }
            }
            [DataMember]
            private string _rotationColumn = "";
            public string RotationColumn
            {
                get { return _rotationColumn; }
                set { _rotationColumn = value; }
            }
            [DataMember]
            private PointF _styleOffset;
            public PointF StyleOffset
            {
                get { return _styleOffset; }
                set { _styleOffset = value; }
            }
            [DataMember]
            private int _priority;
            public int Priority
            {
                get { return _priority; }
                set { _priority = value; }
            }
            [DataMember]
            private string _priorityColumn = "";
            public string PriorityColumn
            {
                get { return _priorityColumn; }
                set { _priorityColumn = value; }
            }
            /// <summary>
            /// Holds code 0, 1 or 2 as mapped in Save. Restore and GetTemplate throw for any other
            /// value.
            /// </summary>
            [DataMember]
            private int _labelFilter;
            public int LabelFilter
            {
                get { return _labelFilter; }
                set { _labelFilter = value; }
            }
            [DataMember]
            private bool _styleCollisionDetection;
            public bool StyleCollisionDetection
            {
                get { return _styleCollisionDetection; }
                set { _styleCollisionDetection = value; }
            }
            /// <summary>
            /// Copied to and from the label style's CollisionBuffer, alongside the
            /// StyleCollisionDetection flag.
            /// </summary>
            [DataMember]
            private SizeF _styleCollisionBuffer;
            public SizeF StyleCollisionBuffer
            {
                get { return _styleCollisionBuffer; }
                set { _styleCollisionBuffer = value; }
            }
            [DataMember]
            private SmoothingMode _antialias = SmoothingMode.None;
            public SmoothingMode Antialias
            {
                get { return _antialias; }
                set { _antialias = value; }
            }
            [DataMember]
            private System.Drawing.Text.TextRenderingHint _textRenderHint;
            public System.Drawing.Text.TextRenderingHint TextRenderHint
            {
                get { return _textRenderHint; }
                set { _textRenderHint = value; }
            }
            [DataMember]
            private Color _foreColor = Color.Empty;
            public Color ForeColor
            {
                get { return _foreColor; }
                set { _foreColor = value; }
            }
            /// <summary>
            /// Unlike pens and brushes, which are created anew, Restore and GetTemplate hand this
            /// same Font instance to every layer they build from the item.
            /// </summary>
            [DataMember]
            private Font _labelFont = null;
            public Font LabelFont
            {
                get { return _labelFont; }
                set { _labelFont = value; }
            }
            /// <summary>
            /// Default used when the stored data holds no alignment.
            /// </summary>
            [DataMember]
            private LabelStyle.HorizontalAlignmentEnum _horizontalAlignment = LabelStyle.HorizontalAlignmentEnum.Center;
            public LabelStyle.HorizontalAlignmentEnum HorizontalAlignment
            {
                get { return _horizontalAlignment; }
                set { _horizontalAlignment = value; }
            }
            [DataMember]
            private LabelStyle.VerticalAlignmentEnum _verticalAlignment = LabelStyle.VerticalAlignmentEnum.Bottom;
            public LabelStyle.VerticalAlignmentEnum VerticalAlignment
            {
                get { return _verticalAlignment; }
                set { _verticalAlignment = value; }
            }
        }
    }
}
