using System.Collections.ObjectModel;
using System.IO;
using FileStorage;
using GeoAPI.Geometries;
using LordaLia.Map.GartaRa.Common;
using SharpMap.Data.Providers;
using SharpMap.Layers;

namespace LordaLia.Map.GartaRa
{
    /// <summary>
    /// Loading of one shape layer named in the config: the shapes come from a file on disk or out of
    /// a FileStorage container; the layer takes its template's style, the colours of Color.dat, and by
    /// its static type the junction theme (station connections), the station positions (stations) or
    /// the caption placement theme (station labels).
    /// </summary>
    public partial class SharpControl
    {
        private TmLayers.ITmBaseLayer LoadSingleLayerByName(ConfigLayer layer, ref int layerIdx,
            TemplateManager.TemplateConfig templateConfig, TmLayers.TmLayerGroup parentLayer,
            StorageFileInfo storageFileInfo, FileInfo fileInfo)
        {
            var provider = OpenShapeFile(storageFileInfo, fileInfo);
            if (provider == null)
                return null;

            var template = templateConfig.GetTemplate(layer.Template_id);
            var layerName = (layerIdx++).ToString();

            if (layer.LayerType == LayerTypeEnum.Vector && template is VectorLayer vectorTemplate)
            {
                var vectorLayer = new TmLayers.TmVectorLayer(layerName, layer.StaticType, layer.User_editable, layer.Click_selectable, true)
                {
                    Parent = parentLayer
                };
                vectorLayer.LoadTemplate(vectorTemplate);
                vectorLayer.DataSource = provider;
                vectorLayer.CoordinateTransformation = _mercTransf;
                ColorManager.SetVectorLayerColors(vectorLayer);

                if (layer.StaticType == StaticTypeEnum.StationConnections)
                    vectorLayer.Theme = _junctionTheme;
                else if (layer.StaticType == StaticTypeEnum.Station)
                    SetStationCoordinates(provider, layerName);
                return vectorLayer;
            }

            if (layer.LayerType == LayerTypeEnum.Label && template is LabelLayer labelTemplate)
            {
                var labelLayer = new TmLayers.TmLabelLayer(layerName, layer.StaticType, layer.User_editable, layer.Click_selectable, true)
                {
                    Parent = parentLayer
                };
                labelLayer.LoadTemplate(labelTemplate, _innerFont);
                labelLayer.DataSource = provider;
                labelLayer.CoordinateTransformation = _mercTransf;

                if (layer.StaticType == StaticTypeEnum.StationLabel)
                {
                    // one placement theme per template, built from the first layer's style
                    if (!_stationLabelThemes.TryGetValue(layer.Template_id, out var theme))
                    {
                        theme = _stationLabelThemeFactory.CreateTheme(labelLayer.Style);
                        _stationLabelThemes[layer.Template_id] = theme;
                    }
                    labelLayer.Theme = theme;
                }
                return labelLayer;
            }

            // no template of the layer's type
            return null;
        }

        /// <summary>
        /// The shape file with its .dbf beside it, from the storage when its info is given, else from disk;
        /// null when the files are not there.
        /// </summary>
        private IFileBasedProvider OpenShapeFile(StorageFileInfo storageFileInfo, FileInfo fileInfo)
        {
            if (storageFileInfo != null)
            {
                var dbfInfo = _storageManager.GetFileInfo(Path.ChangeExtension(storageFileInfo.FullName, ".dbf"));
                using (var shpStream = _storageManager.GetFile(storageFileInfo))
                using (var dbfStream = _storageManager.GetFile(dbfInfo))
                {
                    return shpStream == null || dbfStream == null ? null : new ShapeFile(storageFileInfo.FullName, shpStream, dbfStream);
                }
            }

            if (fileInfo == null || !fileInfo.Exists)
                return null;
            return new ShapeFile(fileInfo.FullName);
        }

        /// <summary>
        /// Stations of the index that the index places in this layer get the position of their feature.
        /// </summary>
        private void SetStationCoordinates(IProvider provider, string layerName)
        {
            var extents = provider.GetExtents();
            if (extents.IsNull)
                return;
            Collection<uint> ids = provider.GetObjectIDsInView(extents);
            foreach (var id in ids)
            {
                var row = provider.GetFeature(id);
                var esr = row[TmLayers._StationEsrColumn].ToString();
                if (_MStns.TryGetValue(esr, out var mStn) && mStn.LayerName == layerName && row.Geometry != null)
                {
                    var coordinate = row.Geometry.Coordinate;
                    mStn.Coordinate = new Coordinate(coordinate.X, coordinate.Y);
                }
            }
        }
    }
}
