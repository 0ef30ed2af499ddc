/*
 * Lets a run of adjacent columns be drawn as one merged cell, with a row's own merge ranges taking
 * precedence over grid-wide ones, and adds optional gradient column headers and hidden selection
 * highlighting. Merge ranges are Points whose X is the first column index and Y the last.
 * OnCellPainting chooses default painting, the header gradient or RepaintCell for each cell, and
 * RepaintCell widens the painted area across the whole range. Painting state lives in instance
 * fields reused on every call. The two static helpers lay out an image beside text and map grid
 * alignments to TextFormatFlags.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Owl.Windows.Forms;

namespace Owl.Windows.Forms
{
    internal class DataGridViewExt : DataGridView
    {
        /// <summary>
        /// Draws an unscaled image and text inside bounds minus padding. A left or right image
        /// takes its width plus textImageGap from the text area, while a centred image leaves the
        /// text area unchanged, so the two overlap. Example: width 100, padding 2 per side, a 16
        /// wide left image and gap 4 put the text at X+22 with width 76.
        /// </summary>
        public static void DrawTextWithImage(Graphics graphics, Rectangle bounds, Padding padding, int textImageGap,
            String text, Font font, Color txtColor, TextFormatFlags txtFlags, Image image = null, 
            ContentAlignment imgFlags = ContentAlignment.MiddleCenter)
        {
            Rectangle textRect = new Rectangle(bounds.Left + padding.Left, bounds.Top + padding.Top,
                bounds.Width - padding.Horizontal, bounds.Height - padding.Vertical);
            if (image != null)
            {
                // The image size is capped to the text area only for working out offsets;
                // DrawImageUnscaled still draws the full image.
                int imageY = image.Size.Height > textRect.Height ? textRect.Height : image.Size.Height;
                int imageX = image.Size.Width > textRect.Width ? textRect.Width : image.Size.Width;
                // Stays 0 for top alignment, which puts the image at the top of the text area.
                int imageOffsetY = 0;
                int imageOffsetX;

                //	Vertical alignment
                StringAlignment align = imgFlags.GetLineAlignment();
                if (align == StringAlignment.Far)
                {
                    imageOffsetY = textRect.Height - imageY;
                }
                else if (align == StringAlignment.Center)
                {
                    imageOffsetY = (textRect.Height - imageY) / 2 - 1;
                }

                //	Horizontal alignment
                align = imgFlags.GetAlignment();
                if (align == StringAlignment.Far)
                {
                    imageOffsetX = textRect.X + textRect.Width - imageX;
                    textRect.Width -= imageX + textImageGap;
                    // Stops an image wider than the area from giving a negative width; a width of
                    // 0 later suppresses the text.
                    if (textRect.Width < 0) textRect.Width = 0;
                }
                else if (align == StringAlignment.Center)
                {
                    imageOffsetX = textRect.X + (textRect.Width - imageX) / 2;
                }
                else
                {
                    imageOffsetX = textRect.X;
                    textRect.Width -= imageX + textImageGap;
                    if (textRect.Width < 0) textRect.Width = 0;
                    textRect.X += imageX + textImageGap;
                }

                graphics.DrawImageUnscaled(image, imageOffsetX, textRect.Top + imageOffsetY);
            }

            // Blank or whitespace-only text, or a text area used up by the image, draws nothing
            // beyond the image.
            if (!String.IsNullOrWhiteSpace(text) 
            && textRect.Width > 0)
            {
                //	Text
                TextRenderer.DrawText((IDeviceContext)graphics,
                    text, font, textRect, txtColor, txtFlags);
            }
        }

        /// <summary>
        /// Top and left are the flag defaults, so they add no flags, and any value not listed, such
        /// as NotSet, is treated as top-left.
        /// </summary>
        public static TextFormatFlags GetTextFormatFlags(DataGridViewContentAlignment alignment)
        {
            TextFormatFlags txtFlags;
            switch (alignment)
            {
                case DataGridViewContentAlignment.TopLeft:
                    txtFlags = TextFormatFlags.Default;
                    break;
                case DataGridViewContentAlignment.TopCenter:
                    txtFlags = TextFormatFlags.HorizontalCenter;
                    break;
                case DataGridViewContentAlignment.TopRight:
                    txtFlags = TextFormatFlags.Right;
                    break;
                case DataGridViewContentAlignment.MiddleLeft:
                    txtFlags = TextFormatFlags.VerticalCenter;
                    break;
                case DataGridViewContentAlignment.MiddleCenter:
                    txtFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                    break;
                case DataGridViewContentAlignment.MiddleRight:
                    txtFlags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                    break;
                case DataGridViewContentAlignment.BottomLeft:
                    txtFlags = TextFormatFlags.Bottom;
                    break;
                case DataGridViewContentAlignment.BottomCenter:
                    txtFlags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                    break;
                case DataGridViewContentAlignment.BottomRight:
                    txtFlags = TextFormatFlags.Bottom | TextFormatFlags.Right;
                    break;
                default:
                    txtFlags = TextFormatFlags.Default;
                    break;
            }
            // Every result also expands tabs, shows ampersands literally, keeps the Graphics
            // clipping and drops TextRenderer's padding.
            return txtFlags | (TextFormatFlags.ExpandTabs | TextFormatFlags.NoPrefix | TextFormatFlags.PreserveGraphicsClipping |
                     TextFormatFlags.NoPadding);
        }


        private bool _selectionHide = false;
        /// <summary>
        /// Grid-wide merge ranges, used only for rows whose own collection is empty.
        /// </summary>
        private readonly MergedCellsCollection _mergedCells = new MergedCellsCollection();
        private bool _mergedCellsAllipsis = true;
        /// <summary>
        /// Shared by all merged-cell text drawing; RepaintCell resets its alignment on each call,
        /// and MergedCellsAllipsis sets its trimming.
        /// </summary>
        private readonly StringFormat strFormat = new StringFormat(StringFormat.GenericDefault);
        private Color _heasersBackColorBegin;
        private Color _heasersBackColorEnd;
        /// <summary>
        /// Scratch state for the cell being painted, overwritten on each OnCellPainting call.
        /// </summary>
        private DataGridViewRowExt rowPainting;
        private MergedCellsCollection mergesPainting;
        private DataGridViewCellStyle cellStyle;

        public DataGridViewExt()
        {
            // Rows built from the template are DataGridViewRowExt, so OnCellPainting can find
            // ranges per row.
            RowTemplate = new DataGridViewRowExt();
            // Sending the default through the setter sets strFormat trimming to the ellipsis,
            // matching the field.
            MergedCellsAllipsis = _mergedCellsAllipsis;
            AdvancedCellBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
        }

        [Browsable(true), Category("Appearance"), Description("Collection of indexes of merged cells")]
        public MergedCellsCollection MergedCells
        {
            get { return _mergedCells; }
        }

        [Browsable(true), Category("Appearance"), Description("Enables handling of text that extends beyond the width of merging cells")]
        public bool MergedCellsAllipsis
        {
            get { return _mergedCellsAllipsis; }
            set
            {
                _mergedCellsAllipsis = value;
                strFormat.Trimming = _mergedCellsAllipsis
                    ? StringTrimming.EllipsisCharacter : StringTrimming.None;
            }
        }

        [Browsable(true), Category("Appearance"), Description("Enables hiding of SelectionMode")]
        public bool SelectionHide
        {
            get { return _selectionHide; }
            set { _selectionHide = value; }
        }

        [Browsable(true), Category("Appearance"), Description("Headers gradient begin Color")]
        public Color HeadersBackColorBegin
        {
            get { return _heasersBackColorBegin; }
            set { _heasersBackColorBegin = value; this.Invalidate(); }
        }

        [Browsable(true), Category("Appearance"), Description("Headers gradient end Color")]
        public Color HeadersBackColorEnd
        {
            get { return _heasersBackColorEnd; }
            set { _heasersBackColorEnd = value; this.Invalidate(); }
        }

        /// <summary>
        /// Events already marked handled are left alone. Data cells may be merged, column headers
        /// get a vertical gradient only when visual styles are off and both colours are set, and
        /// everything else goes to base painting.
        /// </summary>
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            if (!e.Handled && e.RowIndex > -1 && e.ColumnIndex > -1)
            {
                DataGridViewCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex];
                // The change is made on the cell's own Style and stays there, making selection
                // colours equal the normal ones.
                if (cell.Selected && _selectionHide)
                {
                    cellStyle = cell.Style;
                    cellStyle.SelectionBackColor = cellStyle.BackColor;
                    cellStyle.SelectionForeColor = cellStyle.ForeColor;//Colors the text
                }
                Point mergePnt = new Point(-1, -1);
                rowPainting = Rows[e.RowIndex] as DataGridViewRowExt;
                mergesPainting = null;
                int curColIndex = e.ColumnIndex;
                int maxColIndex = Columns.Count - 1;
                //Searching for merges exactly to the row, then for the all
                if (rowPainting != null && rowPainting.MergedCells.Count > 0)
                    mergesPainting = rowPainting.MergedCells;
                else
                    mergesPainting = MergedCells;
                // A row with any ranges of its own ignores the grid-wide ones, and the first range
                // holding the current column wins.
                if (mergesPainting != null && mergesPainting.Count > 0)
                {
                    foreach (Point pnt in mergesPainting)
                    {
                        if (pnt.X <= curColIndex && curColIndex <= pnt.Y)
                        {
                            mergePnt = pnt;
                            break;
                        }
                    }
                    // Columns in no range, and ranges starting at or past the last column, get
                    // default painting; a range running past the last column is cut to it.
                    // Example: with 4 columns, (1,6) paints columns 1 to 3, and (3,5) falls back.
                    if ((mergePnt.X == -1 && mergePnt.Y == -1) || (mergePnt.X >= maxColIndex))
                        base.OnCellPainting(e);
                    else
                        RepaintCell(e, mergePnt.X, mergePnt.Y > maxColIndex ? maxColIndex : mergePnt.Y);
                }
                else
                    base.OnCellPainting(e);
            }
            else if (!e.Handled && e.RowIndex == -1 && e.ColumnIndex > -1 && !EnableHeadersVisualStyles && !_heasersBackColorBegin.IsEmpty && !_heasersBackColorEnd.IsEmpty)
            {

                using (LinearGradientBrush brush = new LinearGradientBrush(e.CellBounds, _heasersBackColorBegin, _heasersBackColorEnd, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }

                // Marking the event handled keeps default header painting from covering the
                // gradient, content and raised left and bottom edge.
                e.PaintContent(e.CellBounds);
                ControlPaint.DrawBorder3D(e.Graphics, e.CellBounds, Border3DStyle.RaisedOuter, Border3DSide.Left | Border3DSide.Bottom);
                e.Handled = true;
            }
            else if (!e.Handled)
            {
                base.OnCellPainting(e);
            }
        }

        /// <summary>
        /// Each cell of the span paints the whole span with the first cell's background and value,
        /// so all of them give the same picture. Visible column widths are walked left to the first
        /// column and right to the last. Example: range (1,3), painting column 2, columns 50 wide:
        /// the rectangle starts 50 left and is 150 wide.
        /// </summary>
        private void RepaintCell(DataGridViewCellPaintingEventArgs e, int mergePntX, int mergePntY)
        {
            DataGridViewCell cell = Rows[e.RowIndex].Cells[mergePntX];
            // Style, font and value come from the range's first cell, not the cell being painted.
            DataGridViewCellStyle style = cell.InheritedStyle;
            Rectangle startRect = e.CellBounds;
            for (int i = mergePntX; i < e.ColumnIndex; i++)
                if (Columns[i].Visible) startRect.X -= Columns[i].Width;
            Rectangle endRect = e.CellBounds;
            for (int i = e.ColumnIndex + 1; i <= mergePntY; i++)
                if (Columns[i].Visible) endRect.X += Columns[i].Width;
            // Selection colours apply only when the cell is selected and SelectionHide is off.
            bool selected = ((e.State & DataGridViewElementStates.Selected) > 0 && _selectionHide == false);
            Rectangle rect = new Rectangle(startRect.Left, startRect.Top, endRect.Left +
                                                                          endRect.Width - startRect.Left, startRect.Height);
            Font font = style.Font;
            strFormat.Alignment = style.Alignment.GetAlignment();
            strFormat.LineAlignment = style.Alignment.GetLineAlignment();

            using (Pen gridPen = new Pen(GridColor, 1))
            using (SolidBrush cellFore = selected ? new SolidBrush(style.SelectionBackColor) : new SolidBrush(style.BackColor))
            using (SolidBrush gridBrush = selected ? new SolidBrush(style.SelectionForeColor) : new SolidBrush(style.ForeColor))
            {
                e.Graphics.FillRectangle(cellFore, rect);
                // With no value or no font, only the background fill is drawn.
                if (cell.Value != null && font != null)
                {
                    // Image-and-text cells draw themselves into the merged rectangle; other values
                    // are drawn as strings through strFormat.
                    DataGridViewTextBoxImageCell txtImgCell = cell as DataGridViewTextBoxImageCell;
                    if (txtImgCell != null)
                    {
                        txtImgCell.RePaint(e.Graphics, rect, rect, e.RowIndex, e.State, txtImgCell.Value, txtImgCell.Value,
                                e.ErrorText, style, e.AdvancedBorderStyle, e.PaintParts);
                    }
                    else
                    {
                        e.Graphics.DrawString(cell.Value.ToString(), font, gridBrush, rect, strFormat);
                    }
                }
            }

            // Marking the event handled stops the grid from painting the single cell over the
            // merged drawing.
            e.Handled = true;
        }
    }
}
