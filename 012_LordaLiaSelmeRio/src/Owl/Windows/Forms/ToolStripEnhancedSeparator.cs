using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// A menu separator that can carry a caption drawn on its own background, with or without the
    /// separator line.
    /// </summary>
    public class ToolStripEnhancedSeparator : ToolStripSeparator
    {
        [DefaultValue(false)]
        public bool ShowSeparatorLine { get; set; }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public new ToolStripItemDisplayStyle DisplayStyle
        {
            get => base.DisplayStyle;
            set => base.DisplayStyle = value;
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get => base.Text;
            set => base.Text = value;
        }

        private bool HasCaption => DisplayStyle != ToolStripItemDisplayStyle.None && DisplayStyle != ToolStripItemDisplayStyle.Image && !string.IsNullOrEmpty(Text);

        public override Size GetPreferredSize(Size constrainingSize)
        {
            var size = base.GetPreferredSize(constrainingSize);
            if (HasCaption)
            {
                var textSize = TextRenderer.MeasureText(Text, Font);
                size = new Size(System.Math.Max(size.Width, textSize.Width + Padding.Horizontal + 4), textSize.Height + Padding.Vertical + 4);
            }
            return size;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!HasCaption)
            {
                base.OnPaint(e);
                return;
            }

            var rect = new Rectangle(Point.Empty, Size);
            using (var back = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(back, rect);
            }

            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            if (TextAlign == ContentAlignment.MiddleRight || TextAlign == ContentAlignment.TopRight || TextAlign == ContentAlignment.BottomRight)
                flags |= TextFormatFlags.Right;
            else if (TextAlign == ContentAlignment.MiddleCenter || TextAlign == ContentAlignment.TopCenter || TextAlign == ContentAlignment.BottomCenter)
                flags |= TextFormatFlags.HorizontalCenter;
            var textRect = new Rectangle(rect.Left + 4, rect.Top, rect.Width - 8, rect.Height);
            TextRenderer.DrawText(e.Graphics, Text, Font, textRect, ForeColor, flags);

            if (ShowSeparatorLine)
            {
                using (var pen = new Pen(ForeColor))
                {
                    e.Graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
                }
            }
        }
    }
}
