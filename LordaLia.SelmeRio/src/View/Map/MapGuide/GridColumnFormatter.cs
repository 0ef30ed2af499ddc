/*
 * Reads one column's display settings from an XML element, picking culture-specific header text
 * and tooltip where present, and later applies them to a WinForms grid column. The constructor
 * parses every value once into read-only fields, and FormatColumn only copies those fields onto
 * the column it is given, so one instance can format any number of columns.
 */
using System.Windows.Forms;
using System.Xml.Linq;

namespace LordaLia.SelmeRio.View.Map.MapGuide
{
    public class GridColumnFormatter
    {
        private readonly string _columnName = string.Empty;
        private readonly string _headerText = string.Empty;
        private readonly string _headerToolTip = string.Empty;
        private readonly bool _visible;
        private readonly DataGridViewAutoSizeColumnMode _autoSizeMode;
        private readonly int _fillWeight;
        private readonly int _width;

        private GridColumnFormatter() { }

        public GridColumnFormatter(XElement eColumn, string cultureName)
        {
            try
            {
                XElement localizedElement = null;

                // For "en-US" the suffix is empty, so the base elements are read; for "fr-FR" it
                // looks up "HeaderText_fr-FR" first and falls back to "HeaderText" when that
                // element is absent.
                string cultureSuffix = cultureName == "en-US" ? string.Empty : "_" + cultureName;

                _columnName = eColumn.Element("Name").Value;

                localizedElement = eColumn.Element("HeaderText" + cultureSuffix);

                _headerText = localizedElement != null ? localizedElement.Value : eColumn.Element("HeaderText").Value;

                localizedElement = eColumn.Element("HeaderToolTip" + cultureSuffix);

                _headerToolTip = localizedElement != null ? localizedElement.Value : eColumn.Element("HeaderToolTip").Value;

                _visible = bool.Parse(eColumn.Element("Visible").Value);
                // The element text must match a DataGridViewAutoSizeColumnMode member name with
                // exact casing, such as "Fill", because Enum.Parse is case-sensitive here.
                _autoSizeMode = (DataGridViewAutoSizeColumnMode)System.Enum.Parse(typeof(DataGridViewAutoSizeColumnMode), eColumn.Element("AutoSizeMode").Value);
                _fillWeight = int.Parse(eColumn.Element("FillWeight").Value);
                _width = int.Parse(eColumn.Element("Width").Value);
            }
            catch { }
        }

        public string ColumnName
        {
            get { return _columnName; }
        }

        public void FormatColumn(DataGridViewColumn column)
        {
            column.HeaderText = _headerText;
            column.ToolTipText = _headerToolTip;

            column.Visible = _visible;
            column.AutoSizeMode = _autoSizeMode;

            // Zero or less counts as unset and leaves the column's existing fill weight and width;
            // DataGridView rejects a fill weight of zero.
            if (_fillWeight > 0)
                column.FillWeight = _fillWeight;
            if (_width > 0)
                column.Width = _width;
        }

    }
}
