/*
 * Builds the rows of the map guide: each map layer of one guide group becomes a LayerItemView that
 * holds an ObjItems list made from the layer's map objects. Each view also gets a grid formatter,
 * looked up by the layer's inner name in a list loaded once from an embedded XML resource.
 * GetLayerItemViews filters the layers by group and passes them to CreateLayerViewItems. That
 * method sends simple layers to one builder and sends composite layers, by inner name, to builders
 * that walk their child layers. Each builder turns property values into display columns plus an
 * uppercased combined text, and restores selection from saved choices. All builders reuse one
 * static StringBuilder, so they must not run concurrently.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Map;

namespace LordaLia.SelmeRio.View.Map.MapGuide
{
    internal static class GuideLayerGenerator
    {
        
        /// <summary>
        /// Shared scratch buffer, cleared before each object is formatted; every builder below
        /// writes into it.
        /// </summary>
        private static readonly StringBuilder sb = new StringBuilder();
        /// <summary>
        /// Replaced in the static constructor; after type initialization it holds every formatter
        /// read from the resource.
        /// </summary>
        private static readonly List<GridLayoutFormatter> _innerList = null;
        
        /// <summary>
        /// Compared with MapLayer.InnerName in CreateLayerViewItems to choose the builder for
        /// non-simple layers; the same inner name is also the key passed to GetFormatter for that
        /// layer.
        /// </summary>
        private const string _SpecialTraineInnerName = "SpecialTrains";
        private const string _CorridorsInnerName = "Corridors";
        private const string _FerriesInnerName = "Ferries";
        private const string _GasPipelinesInnerName = "GasPipelines";
        private const string _OilPipelinesInnerName = "OilPipelines";
        /// <summary>
        /// Runs once, before the first member is used; any exception here fails type
        /// initialization, and every later call into the class then throws
        /// TypeInitializationException.
        /// </summary>
        static GuideLayerGenerator()
        {
            // Must match the embedded resource name exactly; if it doesn't,
            // GetManifestResourceStream returns null and the load below fails.
            string resName = "LordaLia.SelmeRio.Model.AppData.xml";

            using (var stream = System.Reflection.Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(resName))
            {
                var doc = System.Xml.Linq.XDocument.Load(stream);
                // The culture is read once here, so formatters keep the UI culture that was
                // current at first use, even if it changes later.
                var culture = App.CurrentUICulture.Name;
                // First() throws when no GridFormatters element exists, and only the first one is
                // read; Descendants also picks up Formatter elements nested at any depth. Each
                // element is passed with the culture name to a GridLayoutFormatter constructor
                // that takes those two arguments.
                _innerList = doc
                .Descendants("GridFormatters")
                .First().Descendants("Formatter")
                .Select(p => (GridLayoutFormatter)Activator.CreateInstance(
                    Type.GetType(typeof(GridLayoutFormatter).Namespace + ".GridLayoutFormatter"),
                    p, culture)).ToList();
            }
        }
        
        /// <summary>
        /// Exact name match wins; otherwise Simple layers fall back to the formatter named
        /// SimpleObjFormatter and every other group gets null. For example, ("", Simple) returns
        /// SimpleObjFormatter unless a formatter named "" exists, while ("Foo", Corridors-type
        /// group) with no "Foo" returns null.
        /// </summary>
        public static GridLayoutFormatter GetFormatter(string formatterName, MapLayer.MapGuideGroupEnum groupType)
        {
            var result = _innerList.FirstOrDefault(p => p.FormatterName == formatterName);

            if (result != null)
            {
                return result;
            }
            else
            {
                if (groupType == MapLayer.MapGuideGroupEnum.Simple)
                {
                    result = _innerList.FirstOrDefault(p => p.FormatterName == "SimpleObjFormatter");
                }
                return result;
            }
        }

        public static List<LayerItemView> GetLayerItemViews(MapLayers layers, MapLayer.MapGuideGroupEnum groupType, List<SelectedMapGuideLayerItems> savedSeleted)
        {
            // A null collection yields null rather than an empty list, so callers must check for
            // it.
            if (layers == null)
            {
                return null;
            }
            // Lazy filter; it is enumerated exactly once, inside CreateLayerViewItems.
            IEnumerable<MapLayer> layers1 = layers.Where(p => p.GuideGroup == groupType);

            return CreateLayerViewItems(layers1, groupType, savedSeleted);
        }

        /// <summary>
        /// Merges already built simple-layer views into one extra entry covering all their objects,
        /// with a combined filter over every property those layers use. The capacities below are
        /// only sizing hints.
        /// </summary>
        public static LayerItemView CreateAllSimpleObjsItemView(LayerItems ivLayers)
        {
            List<MapObjectProperty> mapObjectPropertyList = new List<MapObjectProperty>(ivLayers.Count * 10);
            List<ObjItemView> objItemViewList = new List<ObjItemView>(2000);
            int num = 0;
            foreach (LayerItemView ivLayer in ivLayers)
            {
                objItemViewList.AddRange(ivLayer.ObjItems.ObjItemViews.OriginalList);
                // Selected counts are summed so the merged list starts with the total; layers with
                // 3 and 4 selected objects give 7.
                num += ivLayer.ObjItems.SelectedItemsCount;
                mapObjectPropertyList.AddRange(ivLayer.Source.UsedObjProperties);
            }
            // Layers that share a property would otherwise list it several times in the merged
            // filter.
            List<MapObjectProperty> list = mapObjectPropertyList.Distinct().ToList();
            // Multi-select is forced on here, whatever the individual layers' formatters allow.
            ObjItems objItems = new ObjItems(objItemViewList, true, num);
            string text = "<<< " + CodeMsg.fMapGuideSearch_AllObjects + " >>>";
            // No source layer and no image. The empty formatter name together with Simple makes
            // GetFormatter fall back to SimpleObjFormatter.
            LayerItemView allSimpleObjsItemView = new LayerItemView((MapLayer)null, objItems, true, text, (Image)null,
                GuideLayerGenerator.GetFormatter("", MapLayer.MapGuideGroupEnum.Simple));
            allSimpleObjsItemView.Filter = new AllSimpleObjFilter(ivLayers, list);
            return allSimpleObjsItemView;
        }
        
        /// <summary>
        /// Produces one LayerItemView per input layer, in input order, even when no object list
        /// could be built for it.
        /// </summary>
        private static List<LayerItemView> CreateLayerViewItems(IEnumerable<MapLayer> layers, MapLayer.MapGuideGroupEnum groupType, List<SelectedMapGuideLayerItems> savedSeleted)
        {
            List<LayerItemView> layerItemViewList = new List<LayerItemView>();
            using (IEnumerator<MapLayer> enumerator = layers.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    MapLayer current = enumerator.Current;
                    // The formatter is looked up with the groupType argument, not the layer's own
                    // GuideGroup; GetLayerItemViews filters so the two are equal.
                    GridLayoutFormatter formatter = GuideLayerGenerator.GetFormatter(current.InnerName, groupType);
                    
                    // Saved state is matched by layer Id; if several entries share the Id, the
                    // first one is used.
                    SelectedMapGuideLayerItems checkedItems = savedSeleted != null ? savedSeleted.FirstOrDefault(p => p.Id == current.LayerId) : null;
                    
                    ObjItems item;
                    // Simple layers are built from their own objects; any other group is
                    // dispatched by inner name to a builder that reads the child layers.
                    switch (current.GuideGroup)
                    {
                        case MapLayer.MapGuideGroupEnum.Simple:
                            item = GuideLayerGenerator.CreateSimpleObjItems(current, checkedItems, formatter);
                            break;
                        default:
                            switch (current.InnerName)
                            {
                                // These builders read formatter.MultiSelectEnabled, so the XML
                                // must define a formatter whose name equals each such layer's
                                // inner name.
                                case _SpecialTraineInnerName:
                                    item = GuideLayerGenerator.CreateTrainObjItems(current.ChildLayers, checkedItems, formatter);
                                    break;
                                case _CorridorsInnerName:
                                    item = GuideLayerGenerator.CreateCoridorObjItems(current.ChildLayers, checkedItems, formatter);
                                    break;
                                case _FerriesInnerName:
                                    item = GuideLayerGenerator.CreateFerriesObjItems(current.ChildLayers, checkedItems, formatter);
                                    break;
                                case _GasPipelinesInnerName:
                                    item = GuideLayerGenerator.CreateGasPipelinesObjItems(current.ChildLayers, checkedItems, formatter);
                                    break;
                                case _OilPipelinesInnerName:
                                    item = GuideLayerGenerator.CreateOilPipelinesObjItems(current.ChildLayers, checkedItems, formatter);
                                    break;
                                // An unrecognised inner name still produces a view, but with a
                                // null object list.
                                default:
                                    item = null;
                                    break;
                            }
                            break;
                    }
                    // The layer's own check mark comes only from the saved entry; without one it
                    // starts unchecked.
                    bool isChecked = checkedItems != null && checkedItems.Selected;
                    Image image = current.Image ?? AppView.ImageNull;
                    layerItemViewList.Add(new LayerItemView(current, item, isChecked, current.Text, image, formatter));
                }
            }
            return layerItemViewList;
        }

        /// <summary>
        /// Turns every visible object of a simple layer into a row with four columns: name, a
        /// three-line location, specialization and ESR.
        /// </summary>
        private static ObjItems CreateSimpleObjItems(MapLayer item, SelectedMapGuideLayerItems checkedItems, GridLayoutFormatter formatter)
        {
            var countCheked = 0;
            List<ObjItemView> result = new List<ObjItemView>(item.MapObjects.Count);
            foreach (var mapObj in item.MapObjects)
            {
                // Hidden objects get no row and never count as selected.
                if (mapObj.Hidden) continue;

                List<MapObjectPropertyValue> list = mapObj.PropertyValues;
                var _Country = list.FirstOrDefault(p => p.Property.InnerName == "Country").GetValue();
                var _Region = list.FirstOrDefault(p => p.Property.InnerName == "Region").GetValue();
                var _City = list.FirstOrDefault(p => p.Property.InnerName == "City").GetValue();
                var _Name = list.FirstOrDefault(p => p.Property.InnerName == "Name").GetValue();
                // Country, region and city are stacked on separate lines of a single cell.
                string _c3 = string.Format("{0}\r\n{1}\r\n{2}", _Country, _Region, _City);
                var _Specialization = list.FirstOrDefault(p => p.Property.InnerName == "Specialization").GetValue();
                var _ESR = list.FirstOrDefault(p => p.Property.InnerName == "ESR").GetValue();

                sb.Clear();
                sb.Append(_Name);
                // A separator keeps the fields apart in the combined text, so text at the end of
                // one field and the start of the next cannot run together.
                sb.Append("☺");
                sb.Append(_c3);
                sb.Append("☺");
                sb.Append(_Specialization);
                sb.Append("☺");
                sb.Append(_ESR);
                // The uppercased combined text is the first argument to ObjItemView; the separate
                // values are passed after the map object.
                var objItemView = new ObjItemView(sb.ToString().ToUpper(), mapObj, _Name,
                    _c3, _Specialization, _ESR);
                if (checkedItems != null && checkedItems.SelectedObjItems != null)
                {
                    // An empty saved list means every visible object is selected; for example, 5
                    // visible objects give countCheked 5. Otherwise only objects whose Id appears
                    // in the list are selected.
                    if (checkedItems.SelectedObjItems.Count == 0 ||
                         checkedItems.SelectedObjItems.FirstOrDefault(p => p.Id == mapObj.Id) != null)
                    {
                        objItemView.Selected = true;
                        objItemView.SelectedTmp = true;
                        countCheked++;
                    }
                }
                result.Add(objItemView);
            }
            // The selected count is handed over together with the formatter's multi-select flag.
            return new ObjItems(result, formatter.MultiSelectEnabled, countCheked);
        }
        
        /// <summary>
        /// Builds at most one row per child layer: the first object in it that is not hidden, has
        /// ObjectKind 2 and has non-blank MapText.
        /// </summary>
        private static ObjItems CreateTrainObjItems(List<MapLayer> list, SelectedMapGuideLayerItems checkedItems, GridLayoutFormatter formatter)
        {
            var countCheked = 0;
            List<ObjItemView> result = new List<ObjItemView>(10);
            foreach (var item in list)
                foreach (var mapObj in item.MapObjects)
                {
                    // Objects that fail this test are skipped, and the search goes on in the same
                    // child layer.
                    if (mapObj.Hidden || mapObj.ObjectKind != 2 || string.IsNullOrWhiteSpace(mapObj.MapText))
                        continue;
                    List<MapObjectPropertyValue> list1 = mapObj.PropertyValues;
                    var _Organization = list1
                    .FirstOrDefault(p => p.Property.InnerName == "Organization").GetValue();
                    var _Country = list1
                    .FirstOrDefault(p => p.Property.InnerName == "Country").GetValue();
                    // Organization and country share one two-line cell.
                    string _c3 = string.Format("{0}\r\n{1}", _Organization, _Country);
                    var _Name = list1.FirstOrDefault(p => p.Property.InnerName == "Name").GetValue();
                    var _Description = list1.FirstOrDefault(p => p.Property.InnerName == "Description").GetValue();
                    var _Type = list1.FirstOrDefault(p => p.Property.InnerName == "Type").GetValue();
                    var _Frequency = list1.FirstOrDefault(p => p.Property.InnerName == "Frequency").GetValue();
                    sb.Clear();
                    sb.Append(_c3);
                    sb.Append("☺");
                    sb.Append(_Name);
                    sb.Append("☺");
                    sb.Append(_Description);
                    sb.Append("☺");
                    sb.Append(_Type);
                    sb.Append("☺");
                    sb.Append(_Frequency);
                    var objItemView = new ObjItemView(sb.ToString().ToUpper(), mapObj, _Name,
                        _c3, _Description, _Type, _Frequency);
                    if (checkedItems != null && checkedItems.SelectedObjItems != null)
                    {
                        // An empty saved list selects only the first row added, because
                        // countCheked is no longer 0 afterwards. For example, with 3 child layers
                        // and an empty list, only the first child's row is selected and
                        // countCheked is 1. Id matches can still select several rows.
                        if ((checkedItems.SelectedObjItems.Count == 0 && countCheked == 0) ||
                            checkedItems.SelectedObjItems.FirstOrDefault(p => p.Id == mapObj.Id) != null)
                        {
                            objItemView.Selected = true;
                            objItemView.SelectedTmp = objItemView.Selected;
                            countCheked++;
                        }
                    }
                    result.Add(objItemView);
                    // Stops at the first qualifying object, so later objects in the same child
                    // layer are never shown.
                    break;
                }
            // Sorting happens after selection is decided, so the default-selected row need not be
            // first in the result.
            result.Sort((x, y) => x.C1.CompareTo(y.C1));
            return new ObjItems(result, formatter.MultiSelectEnabled, countCheked);
        }

        /// <summary>
        /// Same child-layer walk and default-selection rule as the train builder, but with name,
        /// description and transport types as columns, and no sorting.
        /// </summary>
        private static ObjItems CreateCoridorObjItems(List<MapLayer> list, SelectedMapGuideLayerItems checkedItems, GridLayoutFormatter formatter)
        {
            int countCheked = 0;
            List<ObjItemView> result = new List<ObjItemView>(10);
            foreach (var item in list)
                foreach (var mapObj in item.MapObjects)
                {
                    if (mapObj.Hidden || mapObj.ObjectKind != 2 || string.IsNullOrWhiteSpace(mapObj.MapText))
                        continue;
                    List<MapObjectPropertyValue> list1 = mapObj.PropertyValues;
                    var _Name = list1.FirstOrDefault(p => p.Property.InnerName == "Name").GetValue();
                    var _Description = list1.FirstOrDefault(p => p.Property.InnerName == "Description").GetValue();
                    // The TransportTypeNames property fills the type column.
                    var _Type = list1.FirstOrDefault(p => p.Property.InnerName == "TransportTypeNames").GetValue();
                    sb.Clear();
                    sb.Append(_Name);
                    sb.Append("☺");
                    sb.Append(_Description);
                    sb.Append("☺");
                    sb.Append(_Type);
                    var objItemView = new ObjItemView(sb.ToString().ToUpper(), mapObj, _Name,
                        _Description, _Type);
                    if (checkedItems != null && checkedItems.SelectedObjItems != null)
                    {
                        if ((checkedItems.SelectedObjItems.Count == 0 && countCheked == 0) ||
                            checkedItems.SelectedObjItems.FirstOrDefault(p => p.Id == mapObj.Id) != null)
                        {
                            objItemView.Selected = true;
                            objItemView.SelectedTmp = objItemView.Selected;
                            countCheked++;
                        }
                    }
                    result.Add(objItemView);
                    // Only the first qualifying object of each child layer becomes a row.
                    break;
                }
            return new ObjItems(result, formatter.MultiSelectEnabled, countCheked);

        }

        /// <summary>
        /// Same child-layer walk and selection rule, with three columns: name and description
        /// stacked in one cell, then specialization and frequency.
        /// </summary>
        private static ObjItems CreateFerriesObjItems(List<MapLayer> list, SelectedMapGuideLayerItems checkedItems, GridLayoutFormatter formatter)
        {
            int countCheked = 0;
            List<ObjItemView> result = new List<ObjItemView>(10);
            foreach (var item in list)
                foreach (var mapObj in item.MapObjects)
                {
                    if (mapObj.Hidden || mapObj.ObjectKind != 2 || string.IsNullOrWhiteSpace(mapObj.MapText))
                        continue;
                    List<MapObjectPropertyValue> list1 = mapObj.PropertyValues;
                    var _Name = list1.FirstOrDefault(p => p.Property.InnerName == "Name").GetValue();
                    var _Description = list1.FirstOrDefault(p => p.Property.InnerName == "Description")
                    .GetValue();
                    // The stacked name/description cell is also the start of the combined text.
                    string _c3 = string.Format("{0}\r\n{1}", _Name, _Description);
                    var _Specialization = list1.FirstOrDefault(p => p.Property.InnerName == "Specialization").GetValue();
                    var _Frequency = list1.FirstOrDefault(p => p.Property.InnerName == "Frequency").GetValue();
                    sb.Clear();
                    sb.Append(_c3);
                    sb.Append("☺");
                    sb.Append(_Specialization);
                    sb.Append("☺");
                    sb.Append(_Frequency);
                    var objItemView = new ObjItemView(sb.ToString().ToUpper(), mapObj, _c3, _Specialization, _Frequency);
                    if (checkedItems != null && checkedItems.SelectedObjItems != null)
                    {
                        if ((checkedItems.SelectedObjItems.Count == 0 && countCheked == 0) ||
                            checkedItems.SelectedObjItems.FirstOrDefault(p => p.Id == mapObj.Id) != null)
                        {
                            objItemView.Selected = true;
                            objItemView.SelectedTmp = objItemView.Selected;
                            countCheked++;
                        }
                    }
                    result.Add(objItemView);
                    // Only the first qualifying object of each child layer becomes a row.
                    break;
                }
            return new ObjItems(result, formatter.MultiSelectEnabled, countCheked);
        }

        /// <summary>
        /// Same walk and selection rule, with name, country and capacity as columns; rows keep
        /// child-layer order.
        /// </summary>
        private static ObjItems CreateGasPipelinesObjItems(List<MapLayer> list, SelectedMapGuideLayerItems checkedItems, GridLayoutFormatter formatter)
        {
            int countCheked = 0;
            List<ObjItemView> result = new List<ObjItemView>(10);
            foreach (var item in list)
                foreach (var mapObj in item.MapObjects)
                {
                    if (mapObj.Hidden || mapObj.ObjectKind != 2 || string.IsNullOrWhiteSpace(mapObj.MapText))
                        continue;
                    List<MapObjectPropertyValue> list1 = mapObj.PropertyValues;
                    var _Name = list1.FirstOrDefault(p => p.Property.InnerName == "Name").GetValue();
                    var _Country = list1.FirstOrDefault(p => p.Property.InnerName == "Country").GetValue();
                    var _Capacity = list1.FirstOrDefault(p => p.Property.InnerName == "Capacity").GetValue();
                    sb.Clear();
                    sb.Append(_Name);
                    sb.Append("☺");
                    sb.Append(_Country);
                    sb.Append("☺");
                    sb.Append(_Capacity);
                    var objItemView = new ObjItemView(sb.ToString().ToUpper(), mapObj, _Name,
                        _Country, _Capacity);
                    if (checkedItems != null && checkedItems.SelectedObjItems != null)
                    {
                        if ((checkedItems.SelectedObjItems.Count == 0 && countCheked == 0) ||
                            checkedItems.SelectedObjItems.FirstOrDefault(p => p.Id == mapObj.Id) != null)
                        {
                            objItemView.Selected = true;
                            objItemView.SelectedTmp = objItemView.Selected;
                            countCheked++;
                        }
                    }
                    result.Add(objItemView);
                    // Only the first qualifying object of each child layer becomes a row.
                    break;
                }
            return new ObjItems(result, formatter.MultiSelectEnabled, countCheked);
        }

        /// <summary>
        /// Same as the gas pipeline builder: name, country and capacity columns, one row per child
        /// layer, first row selected by default.
        /// </summary>
        private static ObjItems CreateOilPipelinesObjItems(List<MapLayer> list, SelectedMapGuideLayerItems checkedItems, GridLayoutFormatter formatter)
        {
            int countCheked = 0;
            List<ObjItemView> result = new List<ObjItemView>();
            foreach (var item in list)
                foreach (var mapObj in item.MapObjects)
                {
                    if (mapObj.Hidden || mapObj.ObjectKind != 2 || string.IsNullOrWhiteSpace(mapObj.MapText))
                        continue;
                    List<MapObjectPropertyValue> list1 = mapObj.PropertyValues;
                    var _Name = list1.FirstOrDefault(p => p.Property.InnerName == "Name").GetValue();
                    var _Country = list1.FirstOrDefault(p => p.Property.InnerName == "Country").GetValue();
                    var _Capacity = list1.FirstOrDefault(p => p.Property.InnerName == "Capacity").GetValue();
                    sb.Clear();
                    sb.Append(_Name);
                    sb.Append("☺");
                    sb.Append(_Country);
                    sb.Append("☺");
                    sb.Append(_Capacity);
                    var objItemView = new ObjItemView(sb.ToString().ToUpper(), mapObj, _Name,
                        _Country, _Capacity);
                    if (checkedItems != null && checkedItems.SelectedObjItems != null)
                    {
                        // Empty saved list: only the first row added is selected; otherwise rows
                        // are selected by Id match.
                        if ((checkedItems.SelectedObjItems.Count == 0 && countCheked == 0) ||
                            checkedItems.SelectedObjItems.FirstOrDefault(p => p.Id == mapObj.Id) != null)
                        {
                            objItemView.Selected = true;
                            objItemView.SelectedTmp = objItemView.Selected;
                            countCheked++;
                        }
                    }
                    result.Add(objItemView);
                    break;
                }
            return new ObjItems(result, formatter.MultiSelectEnabled, countCheked);
        }
    }
}
