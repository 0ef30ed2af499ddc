/*
 * Paints a menu item that cannot be selected as a captioned band. It fills the background, draws
 * the text placed by TextAlign and cut with an ellipsis when too long, and can add a line along
 * its bottom edge.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// A menu separator that carries a caption drawn on its own background, with or without a
    /// separator line under it. It stands in a menu like an item but cannot be selected.
    /// </summary>
    public class ToolStripEnhancedSeparator : ToolStripMenuItem
    {
        [DefaultValue(false)]
        public bool ShowSeparatorLine { get; set; }

        public override bool CanSelect => false;

        protected override void OnPaint(PaintEventArgs e)
        {
            var rect = new Rectangle(Point.Empty, Size);
            using (var back = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(back, rect);
            }

            // The caption is drawn only for display styles that include text. Image or None leave
            // just the background and the line.
            if (DisplayStyle == ToolStripItemDisplayStyle.Text || DisplayStyle == ToolStripItemDisplayStyle.ImageAndText)
            {
                var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
                // Left alignments add no flag, because the text is drawn from the left by default.
                if (TextAlign == ContentAlignment.MiddleRight || TextAlign == ContentAlignment.TopRight || TextAlign == ContentAlignment.BottomRight)
                    flags |= TextFormatFlags.Right;
                else if (TextAlign == ContentAlignment.MiddleCenter || TextAlign == ContentAlignment.TopCenter || TextAlign == ContentAlignment.BottomCenter)
                    flags |= TextFormatFlags.HorizontalCenter;
                // The caption is inset 4 pixels on each side, so a 120-pixel item gives it 112
                // pixels.
                TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(rect.Left + 4, rect.Top, rect.Width - 8, rect.Height), ForeColor, flags);
            }

            if (ShowSeparatorLine)
            {
                using (var pen = new Pen(ForeColor))
                {
                    // Bottom - 1 is the last pixel row inside the item. Bottom itself would fall
                    // outside it.
                    e.Graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
                }
            }
        }
    }
}
