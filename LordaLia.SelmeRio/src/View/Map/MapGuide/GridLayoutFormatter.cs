/*
 * Builds a grid layout from an XML formatter element: its name, multi-select flag, row height and
 * one GridColumnFormatter for each Column element under Columns, all parsed with the same culture.
 * FormatGrid then applies that layout to the columns already present in a DataGridView, so the
 * grid's columns must exist before it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace LordaLia.SelmeRio.View.Map.MapGuide
{
    public class GridLayoutFormatter
    {
        private readonly int _rowHeight = 18;
        private readonly List<GridColumnFormatter> _columns = new List<GridColumnFormatter>();

        private GridLayoutFormatter() { }

        public GridLayoutFormatter(XElement eFormatter, string cultureName)
        {
            try
            {
                FormatterName = eFormatter.Element("FormatterName").Value;

                MultiSelectEnabled = bool.Parse(eFormatter.Element("MultiSelectEnabled").Value);

                _rowHeight = int.Parse(eFormatter.Element("RowHeight").Value);

                var columns = from p in eFormatter.Element("Columns").Descendants("Column") select (GridColumnFormatter)Activator.CreateInstance(Type.GetType(typeof(GridColumnFormatter).Namespace + ".GridColumnFormatter"), new object[] { p, cultureName });

                if (columns != null)
                    _columns = columns.ToList();
            }
            catch { }
        }

        public string FormatterName { get; }

        public bool MultiSelectEnabled { get; }

        public void FormatGrid(DataGridView dgv)
        {
            // Layout is suspended while the row height and column settings change, then resumed
            // without forcing an immediate layout pass.
            dgv.SuspendLayout();

            dgv.RowTemplate.Height = _rowHeight;

            foreach (DataGridViewColumn cln in dgv.Columns)
            {
                // Matching is by substring and the first formatter in XML order wins, so a
                // formatter named "Id" also claims a column named "LayerId"; columns with no match
                // are hidden.
                GridColumnFormatter gcf = _columns.FirstOrDefault(p => cln.Name.Contains(p.ColumnName));

                if (gcf != null)
                    gcf.FormatColumn(cln);
                else
                    cln.Visible = false;
            }

            dgv.ResumeLayout(false);
        }

    }
}
