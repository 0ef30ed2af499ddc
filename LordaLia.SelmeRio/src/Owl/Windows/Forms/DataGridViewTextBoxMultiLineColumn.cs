/*
 * The template cell forces text wrapping, so every cell in this column wraps no matter what style
 * it inherits.
 */
using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// A text column whose cells wrap their text onto several lines.
    /// </summary>
    public class DataGridViewTextBoxMultiLineColumn : DataGridViewTextBoxColumn
    {
        public DataGridViewTextBoxMultiLineColumn()
        {
            CellTemplate = new DataGridViewTextBoxMultiLineCell();
        }
    }

    public class DataGridViewTextBoxMultiLineCell : DataGridViewTextBoxCell
    {
        public override DataGridViewCellStyle GetInheritedStyle(DataGridViewCellStyle inheritedCellStyle, int rowIndex, bool includeColors)
        {
            var style = base.GetInheritedStyle(inheritedCellStyle, rowIndex, includeColors);
            // WrapMode is set on the computed style after inheritance, so column, row or grid
            // settings cannot turn wrapping off.
            style.WrapMode = DataGridViewTriState.True;
            return style;
        }
    }
}
