/*
 * Replaces a grid check box with one of two images chosen from the cell's value. The column holds
 * the images and installs a template cell, and that cell's Paint looks the images up through
 * OwningColumn. Where no image applies, the normal check box is drawn.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// A check box column that shows TrueImage or FalseImage in place of the check box.
    /// </summary>
    public class DataGridViewCheckBoxCustomColumn : DataGridViewCheckBoxColumn
    {
        public DataGridViewCheckBoxCustomColumn()
        {
            CellTemplate = new DataGridViewCheckBoxCustomCell();
        }

        public Image TrueImage { get; set; }

        public Image FalseImage { get; set; }

        /// <summary>
        /// base.Clone copies only the base column's settings, so the images are set on the copy by
        /// hand. The copy shares the same Image objects.
        /// </summary>
        public override object Clone()
        {
            var column = (DataGridViewCheckBoxCustomColumn)base.Clone();
            column.TrueImage = TrueImage;
            column.FalseImage = FalseImage;
            return column;
        }
    }

    public class DataGridViewCheckBoxCustomCell : DataGridViewCheckBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            var column = OwningColumn as DataGridViewCheckBoxCustomColumn;
            // Only true or CheckState.Checked counts as checked. Indeterminate, null and any other
            // value show FalseImage.
            bool isTrue = formattedValue is bool b ? b : formattedValue is CheckState cs && cs == CheckState.Checked;
            var image = column == null ? null : (isTrue ? column.TrueImage : column.FalseImage);
            // A cell that is not in this column type, or that has no image for its current state,
            // paints as an ordinary check box.
            if (image == null)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            // Everything except the content foreground is painted. Background, border and
            // selection stay, while the check box itself is left out.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle,
                paintParts & ~DataGridViewPaintParts.ContentForeground);

            var area = new Rectangle(cellBounds.Left + cellStyle.Padding.Left, cellBounds.Top + cellStyle.Padding.Top,
                cellBounds.Width - cellStyle.Padding.Horizontal, cellBounds.Height - cellStyle.Padding.Vertical);
            int x = area.Left, y = area.Top;
            var align = cellStyle.Alignment.GetAlignment();
            var lineAlign = cellStyle.Alignment.GetLineAlignment();
            // The image is placed at its own size inside the padded area. For example, with a
            // 100-pixel-wide area and a 16-pixel image, centred alignment moves x right by 42.
            if (align == StringAlignment.Center) x += (area.Width - image.Width) / 2;
            else if (align == StringAlignment.Far) x = area.Right - image.Width;
            if (lineAlign == StringAlignment.Center) y += (area.Height - image.Height) / 2;
            else if (lineAlign == StringAlignment.Far) y = area.Bottom - image.Height;
            graphics.DrawImage(image, x, y, image.Width, image.Height);
        }
    }
}
