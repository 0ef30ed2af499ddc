/*
 * Loads per-layer colors from the XML file Color.dat into a static map keyed by file-name
 * fragment, and applies them to vector layers whose source file name contains a fragment.
 * ParseColors must run first, because the other methods read the shared map, which stays null
 * until a parse completes. Attributes absent from the file become default(Color), which is empty,
 * so those style parts stay unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;

namespace LordaLia.Map.GartaRa
{
    internal class ColorManager
    {
        /// <summary>
        /// Any of the four colors may be empty, meaning that style part of the layer is left
        /// unchanged.
        /// </summary>
        private class ColorObject
        {
            public Color FillColor { get; set; }
            public Color LineColor { get; set; }
            public Color OutLineColor { get; set; }
            public Color PointColor { get; set; }

            public ColorObject(Color fillColor, Color lineColor, Color outLineColor, Color pointColor)
            {
                FillColor = fillColor;
                LineColor = lineColor;
                OutLineColor = outLineColor;
                PointColor = pointColor;
            }
        }

        /// <summary>
        /// Replaced only at the end of ParseColors, so a parse that throws keeps the previous map.
        /// </summary>
        private static Dictionary<string, ColorObject> _layersColor;

        internal static void ParseColors(string shapeRootFolder)
        {
            var path = Path.Combine(shapeRootFolder, "Color.dat");
            var baseColors = new Dictionary<string, ColorObject>();
            var xDoc = new XmlDocument();
            xDoc.Load(@path);

            // Expects a top-level element named root; children lacking a fileName attribute are
            // skipped.
            foreach (XmlNode child in xDoc.SelectSingleNode("root").ChildNodes)
            {
                if (child.Attributes["fileName"] is not null)
                {
                    var fillColor = child.Attributes["fillColor"] == null
                        ? default(Color)
                        : ColorTranslator.FromHtml(child.Attributes["fillColor"].Value);
                    var lineColor = child.Attributes["lineColor"] == null
                        ? default(Color)
                        : ColorTranslator.FromHtml(child.Attributes["lineColor"].Value);
                    var outLineColor = child.Attributes["outLineColor"] == null
                        ? default(Color)
                        : ColorTranslator.FromHtml(child.Attributes["outLineColor"].Value);
                    var pointColor = child.Attributes["pointColor"] == null
                        ? default(Color)
                        : ColorTranslator.FromHtml(child.Attributes["pointColor"].Value);

                    // A repeated fileName overwrites the earlier entry, so the last one in the
                    // file is kept.
                    baseColors[child.Attributes["fileName"].Value] =
                        new ColorObject(fillColor, lineColor, outLineColor, pointColor);
                }
            }

            _layersColor = baseColors;
        }

        internal static void SetVectorLayerColors(Common.TmLayers.TmVectorLayer layer)
        {
            // Case-insensitive substring test of each key against the file name, e.g. key water
            // matches WATER_AREA.shp; when several keys match, the first one enumerated is used.
            // DataSource must be a file-based provider.
            var colorObj = _layersColor.FirstOrDefault(x =>
                (layer.DataSource as SharpMap.Data.Providers.IFileBasedProvider).Filename.ToUpperInvariant()
                .Contains(x.Key.ToUpperInvariant())
            ).Value;
            if (colorObj is not null)
            {
                if (!colorObj.FillColor.IsEmpty)
                    layer.Style.Fill = new SolidBrush(colorObj.FillColor);
                if (!colorObj.LineColor.IsEmpty)
                    layer.Style.Line = new Pen(colorObj.LineColor);
                if (!colorObj.OutLineColor.IsEmpty)
                    layer.Style.Outline = new Pen(colorObj.OutLineColor);
                if (!colorObj.PointColor.IsEmpty)
                    layer.Style.PointColor = new SolidBrush(colorObj.PointColor);
            }
        }

        internal static Color GetWaterColor()
        {
            // Empty when no key contains WATER; the null-conditional covers the default pair,
            // whose Value is null.
            return _layersColor.FirstOrDefault(x => x.Key.ToUpperInvariant().Contains("WATER")).Value?.FillColor ?? default(Color);
        }
    }
}
