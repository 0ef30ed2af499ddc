/*
 * When Image is set, the base cell paints everything except its content, and then
 * DataGridViewExt.DrawTextWithImage draws the formatted text together with the image. Clone
 * carries the image settings over so template copies keep them. RePaint lets outside code run the
 * same painting into bounds it chooses.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// A text cell that draws an image beside its text.
    /// </summary>
    public class DataGridViewTextBoxImageCell : DataGridViewTextBoxCell
    {
        public Image Image { get; set; }

        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleLeft;

        public int TextImageGap { get; set; } = 2;

        /// <summary>
        /// Copies the three added properties, which base.Clone does not know about. The image
        /// object is shared, not copied.
        /// </summary>
        public override object Clone()
        {
            var cell = (DataGridViewTextBoxImageCell)base.Clone();
            cell.Image = Image;
            cell.ImageAlign = ImageAlign;
            cell.TextImageGap = TextImageGap;
            return cell;
        }

        /// <summary>
        /// Paints the cell into the given bounds, e.g. over several merged cells.
        /// </summary>
        public void RePaint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Paint is protected, so this public wrapper is how other code reaches it, for example
            // with bounds spanning several cells.
            Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Without an image the cell paints exactly like a plain text cell.
            if (Image == null)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle,
                paintParts & ~DataGridViewPaintParts.ContentForeground);

            // Selected cells use SelectionForeColor so the text matches the selection background.
            bool selected = (cellState & DataGridViewElementStates.Selected) != 0;
            // The flags come from the cell alignment, and EndEllipsis cuts off text that does not
            // fit with a trailing ellipsis.
            var flags = DataGridViewExt.GetTextFormatFlags(cellStyle.Alignment) | TextFormatFlags.EndEllipsis;
            DataGridViewExt.DrawTextWithImage(graphics, cellBounds, cellStyle.Padding, TextImageGap, formattedValue?.ToString(), cellStyle.Font,
                selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor, flags, Image, ImageAlign);
        }
    }
}
