/*
 * Writes an XML index of station features. It walks a layer collection recursively through layer
 * groups. For every layer whose static type is Station, it queries the features inside a very
 * large envelope and writes one Station element per feature, holding the feature's esr value and
 * the layer name. Layers of other static types add nothing. The document is saved only after the
 * whole walk finishes without an exception.
 */
using GeoAPI.Geometries;
using SharpMap.Data;
using SharpMap.Layers;
using System;
using System.Xml;
using LordaLia.Map.GartaRa.Common;
using static LordaLia.Map.GartaRa.Common.TmLayers;

namespace LordaLia.Map.GartaRa
{
    internal class Indexer
    {
        /// <summary>
        /// Starts as a point at the origin; the constructor stretches it to Double.MaxValue, giving
        /// a query box from 0 to Double.MaxValue on both axes.
        /// </summary>
        private readonly Envelope _maxEnvelope = new Envelope(0, 0, 0, 0);

        public Indexer()
        {
            _maxEnvelope.ExpandToInclude(new Coordinate(Double.MaxValue, Double.MaxValue));
        }

        public void CreateIndexFile(string filePath, LayerCollection layerList)
        {
            // Create xml with root element
            var xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));
            xmlDoc.AppendChild(xmlDoc.CreateElement("root"));

            // create indexes for each item in layer list
            foreach (ITmBaseLayer baseLayer in layerList)
            {
                // Each top-level layer is walked depth-first, so element order in the file follows
                // layer order.
                Iterate(baseLayer, xmlDoc);
            }

            xmlDoc.Save(filePath);
        }

        void Iterate(ITmBaseLayer layer, XmlDocument xmlDoc)
        {
            if (layer is TmLayerGroup layerGroup)
            {
                foreach (ITmBaseLayer l in layerGroup.Layers)
                {
                    Iterate(l, xmlDoc);
                }
            }
            else
            {   // non-permanent layer - no indexes
                if (layer.StaticType == StaticTypeEnum.Unknown) return;

                if (layer.StaticType == StaticTypeEnum.Station)
                {
                    var queryResult = new FeatureDataSet();
                    ((TmVectorLayer)layer).ExecuteIntersectionQuery(_maxEnvelope, queryResult);

                    // station layer has no 'esr' column - index creating aborted
                    if (!queryResult.Tables[0].Columns.Contains("esr"))
                        throw new ApplicationException("Station layer '" + layer.LayerName + "' have no 'esr'"
                            + " column!\nIndex creating aborted!");

                    foreach (FeatureDataRow dataRow in queryResult.Tables[0])
                    {
                        // Each row yields its own element with no de-duplication, so an esr found
                        // twice gives two entries; for example, esr 12345 in layer A becomes a
                        // Station element with esr set to 12345 and layerName set to A.
                        var val = dataRow["esr"].ToString();

                        var xmlElem = xmlDoc.CreateElement(StaticTypeEnum.Station.ToString());
                        var xmlAttr_esr = xmlDoc.CreateAttribute("esr");
                        xmlAttr_esr.Value = val;
                        var xmlAttr_lName = xmlDoc.CreateAttribute("layerName");
                        xmlAttr_lName.Value = layer.LayerName;
                        xmlElem.Attributes.Append(xmlAttr_esr);
                        xmlElem.Attributes.Append(xmlAttr_lName);

                        xmlDoc.DocumentElement.AppendChild(xmlElem);
                    }
                }
            }
        }
    }
}
