/*
 * Draws a tree as a scrolling grid. The visible nodes are flattened into _rows, each with a row
 * rectangle in unscrolled content coordinates, and painting, hit testing, keyboard moves and
 * scrolling to the selection all read that list. RefreshRows rebuilds the list and sets the scroll
 * height; it must run after anything that changes which nodes show or how tall they are. A suspend
 * counter lets a batch of changes end in a single rebuild. Column widths are recomputed on each
 * paint and hit test, and the header is painted over the rows at the top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Owl.Windows.Forms.MultiColumnTreeExt
{
    /// <summary>
    /// A tree whose rows have several columns: a header, rows that open and close, a selected row,
    /// and click events per cell.
    /// </summary>
    public class MultiColumnTreeExt : ScrollableControl
    {
        /// <summary>
        /// Visible rows in display order. Each Bounds.Top counts from HeaderHeight in unscrolled
        /// content pixels, so AutoScrollPosition.Y must be added to get a screen position.
        /// </summary>
        private readonly List<(TreeNode Node, Rectangle Bounds)> _rows = new List<(TreeNode, Rectangle)>();
        private TreeNode _selectedNode;
        /// <summary>
        /// Batch counter: while it is above zero, RefreshRows returns at once without touching
        /// _rows.
        /// </summary>
        private int _suspend;

        public event EventHandler<TreeNodeSubItemEventArgs> SubItemClick;
        public event EventHandler<TreeNodeSubItemEventArgs> SubItemDoubleClick;

        public MultiColumnTreeExt()
        {
            // User painting with double buffering draws the whole control without flicker.
            // ResizeRedraw repaints on every size change, and Selectable lets the control take
            // focus for the arrow keys.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            Columns = new ColumnHeaderCollection(this);
            Nodes = new TreeNodeCollection(this, null);
            AutoScroll = true;
            BackColor = SystemColors.Window;
        }

        public ColumnHeaderCollection Columns { get; }
        public TreeNodeCollection Nodes { get; }

        /// <summary>Rows for which it returns false are hidden; null shows all.</summary>
        public Predicate<TreeNode> NodeFilter { get; set; }

        public int HeaderHeight { get; set; } = 24;
        public int Indent { get; set; } = 16;
        public bool FullRowSelect { get; set; }
        public bool ColumnOptionsVisible { get; set; }
        public CultureInfo Culture { get; set; }
        public Rectangle CurrentToolTipRect { get; set; }
        public int DropDownLeftPadding { get; set; }
        public bool NeedToolTip { get; set; }
        public Control SelectedHost { get; set; }
        public bool SelectedRowVisible { get; set; } = true;

        public ColorBlend HeaderBlendDropDownHot { get; set; }
        public ColorBlend HeaderBlendHot { get; set; }
        public ColorBlend HeaderBlendNormal { get; set; }
        public ColorBlend HeaderBlendPressed { get; set; }
        public ColorBlend HeaderBlendSelected { get; set; }
        public Color HeaderBorderColorActive { get; set; } = SystemColors.Highlight;
        public Color HeaderBorderColorNormal { get; set; } = SystemColors.ControlDark;
        public ColorBlend ItemBlendHot { get; set; }
        public ColorBlend ItemBlendPressed { get; set; }
        public ColorBlend ItemBlendSelectedFocused { get; set; }
        public ColorBlend ItemBlendSelectedHot { get; set; }
        public ColorBlend ItemBlendSelectedUnfocused { get; set; }
        public Color ItemBordeColorSelectedBlur { get; set; } = SystemColors.ControlDark;
        public Color ItemBorderColorHot { get; set; } = SystemColors.Highlight;
        public Color ItemBorderColorPressed { get; set; } = SystemColors.Highlight;
        public Color ItemBorderColorSelected { get; set; } = SystemColors.Highlight;
        public Color ItemBorderColorSelectedHot { get; set; } = SystemColors.Highlight;

        public TreeNode SelectedNode
        {
            get => _selectedNode;
            set
            {
                // Setting the same node again does nothing, and null clears the selection. A node
                // with no row (filtered out or under a closed parent) is still selected, but the
                // view does not scroll.
                if (_selectedNode == value) return;
                _selectedNode = value;
                EnsureVisible(value);
                Invalidate();
            }
        }

        public void ExpandAll()
        {
            // The counter turns any RefreshRows call made while nodes expand into a no-op, so the
            // single call afterwards lays everything out.
            _suspend++;
            foreach (var node in Nodes) node.ExpandAll();
            _suspend--;
            RefreshRows();
        }

        public void CollapseAll()
        {
            _suspend++;
            foreach (var node in Nodes) node.Collapse(false);
            _suspend--;
            RefreshRows();
        }

        /// <summary>
        /// These hide the base methods rather than override them, so only calls made through this
        /// type change the counter.
        /// </summary>
        public new void SuspendLayout()
        {
            _suspend++;
            base.SuspendLayout();
        }

        public new void ResumeLayout(bool performLayout)
        {
            // An unmatched resume stops the counter at zero. The rebuild call then runs every
            // time, but does nothing while an outer suspend is still open.
            if (_suspend > 0) _suspend--;
            base.ResumeLayout(performLayout);
            RefreshRows();
        }

        /// <summary>Lays the visible rows out again after a change of nodes or of their state.</summary>
        internal void RefreshRows()
        {
            if (_suspend > 0) return;
            _rows.Clear();
            // Rows start below the header, and y ends as the total content height, which becomes
            // the scroll range.
            int y = HeaderHeight;
            using (var g = CreateGraphics())
            {
                foreach (var node in Nodes) LayoutNode(g, node, ref y);
            }
            AutoScrollMinSize = new Size(0, y);
            Invalidate();
        }

        private void LayoutNode(Graphics g, TreeNode node, ref int y)
        {
            // A node rejected by NodeFilter or by any column's CustomFilter is skipped along with
            // all its descendants, because the recursion stops here.
            if (NodeFilter != null && !NodeFilter(node)) return;
            if (Columns.Any(c => c.CustomFilter != null && !c.CustomFilter(node))) return;

            int height = GetRowHeight(g, node);
            _rows.Add((node, new Rectangle(0, y, ClientSize.Width, height)));
            y += height;
            // Children get rows only under an expanded node.
            if (!node.IsExpanded) return;
            foreach (var child in node.Nodes) LayoutNode(g, child, ref y);
        }

        private int GetRowHeight(Graphics g, TreeNode node)
        {
            int height = 0;
            for (int i = 0; i < Columns.Count; i++)
            {
                var style = GetCellStyle(node, i);
                var font = style.Font ?? Font;
                var text = i == 0 ? node.Text : GetSubItem(node, i)?.Value as string;
                int lines = string.IsNullOrEmpty(text) ? 1 : text.Split('\n').Length;
                // Each cell needs its line count times the font height, plus vertical padding,
                // plus 4. For example, two lines in a 15-pixel font with 2+2 padding give 2 × 15 +
                // 4 + 4 = 38. Values that are not strings count as one line.
                int h = lines * font.Height + style.Padding.Vertical + 4;
                // Column 0 must also fit the node's Image with 2 pixels of room above and below.
                if (i == 0 && node.Image != null) h = Math.Max(h, node.Image.Height + 4);
                height = Math.Max(height, h);
            }
            // The row is as tall as its tallest cell, and never shorter than one line of the
            // control's font. With no columns, this minimum is the whole height.
            return Math.Max(height, Font.Height + 4);
        }

        private ItemStyle GetCellStyle(TreeNode node, int column)
        {
            // The node's own style always applies to column 0, and to the other columns only when
            // UseNodeStyleForSubItems is set. Otherwise the column's style is used, or a fresh
            // default.
            if (node.ItemStyle != null && (column == 0 || node.UseNodeStyleForSubItems)) return node.ItemStyle;
            return column < Columns.Count ? Columns[column].ItemStyle ?? new ItemStyle() : new ItemStyle();
        }

        private static SubItem GetSubItem(TreeNode node, int column)
        {
            // Column 0 shows node.Text wrapped in a new SubItem. Column n reads SubItems[n - 1],
            // and a column beyond the node's sub-items gives null.
            if (column == 0) return new SubItem(node) { Value = node.Text };
            return column - 1 < node.SubItems.Count ? node.SubItems[column - 1] : null;
        }

        /// <summary>Left edge and width of each column; a Fill column takes what the others leave.</summary>
        private List<(int Left, int Width)> GetColumnBounds()
        {
            var result = new List<(int, int)>(Columns.Count);
            // Example: a 500-pixel client with fixed columns of 100 and 150 and two Fill columns
            // gives each Fill column (500 - 250) / 2 = 125. The 20-pixel minimum can push the
            // total past the client width, and any remainder from the division is left unused.
            int fixedWidth = Columns.Where(c => c.SizeType != ColumnSizeType.Fill).Sum(c => c.Width);
            int fillCount = Columns.Count(c => c.SizeType == ColumnSizeType.Fill);
            int fillWidth = fillCount == 0 ? 0 : Math.Max(20, (ClientSize.Width - fixedWidth) / fillCount);
            // Columns sit side by side from x = 0 with no horizontal scroll offset, and HitTest's
            // glyph test relies on column 0 starting there.
            int x = 0;
            foreach (var column in Columns)
            {
                int w = column.SizeType == ColumnSizeType.Fill ? fillWidth : column.Width;
                result.Add((x, w));
                x += w;
            }
            return result;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Row rectangles store the client width, so they are rebuilt on every resize.
            RefreshRows();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            var columns = GetColumnBounds();
            // AutoScrollPosition.Y is zero or negative, so adding it moves rows up as the view
            // scrolls down.
            int scrollY = AutoScrollPosition.Y;

            foreach (var (node, bounds) in _rows)
            {
                var rowRect = new Rectangle(0, bounds.Top + scrollY, ClientSize.Width, bounds.Height);
                // Rows lying wholly above the header line or below the client area are not drawn.
                if (rowRect.Bottom < HeaderHeight || rowRect.Top > ClientSize.Height) continue;
                bool selected = node == _selectedNode && SelectedRowVisible;

                // Cell backgrounds go first so that a selected row's blend paints over them; text
                // and images come after both.
                for (int i = 0; i < columns.Count; i++)
                {
                    var cell = new Rectangle(columns[i].Left, rowRect.Top, columns[i].Width, rowRect.Height);
                    var style = GetCellStyle(node, i);
                    if (!style.BackColor.IsEmpty)
                    {
                        using (var back = new SolidBrush(style.BackColor)) g.FillRectangle(back, cell);
                    }
                }
                if (selected)
                {
                    FillBlend(g, rowRect, Focused ? ItemBlendSelectedFocused : ItemBlendSelectedUnfocused, SystemColors.Highlight);
                    using (var pen = new Pen(Focused ? ItemBorderColorSelected : ItemBordeColorSelectedBlur))
                        g.DrawRectangle(pen, rowRect.Left, rowRect.Top, rowRect.Width - 1, rowRect.Height - 1);
                }

                for (int i = 0; i < columns.Count; i++)
                {
                    var cell = new Rectangle(columns[i].Left, rowRect.Top, columns[i].Width, rowRect.Height);
                    var style = GetCellStyle(node, i);
                    if (i == 0)
                    {
                        // Column 0 is indented by the node's depth. The Indent-wide glyph slot is
                        // reserved on every row but drawn only when the node has children, so
                        // siblings line up.
                        int x = cell.Left + node.Level * Indent;
                        if (node.Nodes.Count > 0) DrawGlyph(g, new Rectangle(x, cell.Top, Indent, cell.Height), node.IsExpanded);
                        x += Indent;
                        // An expanded node uses ExpandedImage when it has one. The text area then
                        // starts 2 pixels after the image.
                        var image = node.IsExpanded && node.ExpandedImage != null ? node.ExpandedImage : node.Image;
                        if (image != null)
                        {
                            g.DrawImage(image, x, cell.Top + (cell.Height - image.Height) / 2, image.Width, image.Height);
                            x += image.Width + 2;
                        }
                        cell = new Rectangle(x, cell.Top, Math.Max(0, cell.Right - x), cell.Height);
                    }
                    var value = GetSubItem(node, i)?.Value;
                    var textRect = new Rectangle(cell.Left + style.Padding.Left, cell.Top + style.Padding.Top,
                        Math.Max(0, cell.Width - style.Padding.Horizontal), Math.Max(0, cell.Height - style.Padding.Vertical));
                    // An image value is drawn at its own size, centred in the padded cell. Any
                    // other non-null value becomes text using Culture, or the current culture when
                    // Culture is null.
                    if (value is Image img)
                    {
                        g.DrawImage(img, textRect.Left + (textRect.Width - img.Width) / 2, textRect.Top + (textRect.Height - img.Height) / 2, img.Width, img.Height);
                    }
                    else if (value != null)
                    {
                        // Text colour is SelectedForeColor on a selected row when that is set.
                        // Otherwise it is the style's ForeColor, and failing that, the control's
                        // ForeColor.
                        var color = selected && !style.SelectedForeColor.IsEmpty ? style.SelectedForeColor : style.ForeColor.IsEmpty ? ForeColor : style.ForeColor;
                        using (var format = style.CreateStringFormat())
                        using (var brush = new SolidBrush(color))
                        {
                            g.DrawString(Convert.ToString(value, Culture ?? CultureInfo.CurrentCulture), style.Font ?? Font, brush, textRect, format);
                        }
                    }
                }
            }

            // The header is drawn last so rows scrolled under it stay hidden.
            var headerRect = new Rectangle(0, 0, ClientSize.Width, HeaderHeight);
            FillBlend(g, headerRect, HeaderBlendNormal, SystemColors.Control);
            using (var pen = new Pen(HeaderBorderColorNormal))
            {
                // A column's image, when set, replaces its text in the header. A line closes each
                // column on its right, and another line runs under the whole header.
                for (int i = 0; i < columns.Count; i++)
                {
                    var column = Columns[i];
                    var cell = new Rectangle(columns[i].Left, 0, columns[i].Width, HeaderHeight);
                    var style = column.HeaderStyle ?? new ItemStyle();
                    if (column.Image != null)
                    {
                        g.DrawImage(column.Image, cell.Left + (cell.Width - column.Image.Width) / 2, (cell.Height - column.Image.Height) / 2, column.Image.Width, column.Image.Height);
                    }
                    else
                    {
                        using (var format = style.CreateStringFormat())
                        using (var brush = new SolidBrush(style.ForeColor.IsEmpty ? ForeColor : style.ForeColor))
                        {
                            g.DrawString(column.Text, style.Font ?? Font, brush, cell, format);
                        }
                    }
                    g.DrawLine(pen, cell.Right - 1, 0, cell.Right - 1, HeaderHeight - 1);
                }
                g.DrawLine(pen, 0, HeaderHeight - 1, ClientSize.Width, HeaderHeight - 1);
            }
        }

        private static void FillBlend(Graphics g, Rectangle rect, ColorBlend blend, Color defaultColor)
        {
            if (rect.Width <= 0 || rect.Height <= 0) return;
            // A usable gradient needs at least two colours and one position per colour. Otherwise
            // a single colour fills the rectangle: the blend's only colour if it has exactly one,
            // or else defaultColor.
            if (blend?.Colors == null || blend.Colors.Length < 2 || blend.Positions == null || blend.Positions.Length != blend.Colors.Length)
            {
                using (var brush = new SolidBrush(blend?.Colors != null && blend.Colors.Length == 1 ? blend.Colors[0] : defaultColor)) g.FillRectangle(brush, rect);
                return;
            }
            // The brush rectangle reaches one pixel past the fill above and below, so the first
            // and last pixel rows stay inside the gradient's range.
            using (var brush = new LinearGradientBrush(new Rectangle(rect.Left, rect.Top - 1, rect.Width, rect.Height + 2), blend.Colors[0], blend.Colors[blend.Colors.Length - 1], LinearGradientMode.Vertical))
            {
                // InterpolationColors replaces the two end colours given to the constructor with
                // the full blend.
                brush.InterpolationColors = blend;
                g.FillRectangle(brush, rect);
            }
        }

        private void DrawGlyph(Graphics g, Rectangle area, bool expanded)
        {
            // Draws an 8-by-8 box centred in the slot, with a horizontal bar always and a vertical
            // bar added when collapsed. This gives a plus for closed nodes and a minus for open
            // ones.
            var box = new Rectangle(area.Left + (area.Width - 9) / 2, area.Top + (area.Height - 9) / 2, 8, 8);
            using (var pen = new Pen(SystemColors.ControlDark))
            {
                g.FillRectangle(Brushes.White, box);
                g.DrawRectangle(pen, box);
                g.DrawLine(Pens.Black, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
                if (!expanded) g.DrawLine(Pens.Black, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
            }
        }

        private (TreeNode Node, int Column, bool OnGlyph) HitTest(Point pt)
        {
            // Points over the header hit nothing.
            if (pt.Y < HeaderHeight) return (null, -1, false);
            // Converts to content coordinates. For example, when scrolled down by 40 pixels,
            // AutoScrollPosition.Y is -40, so a click at 50 is tested against row position 90.
            int y = pt.Y - AutoScrollPosition.Y;
            var row = _rows.FirstOrDefault(r => r.Bounds.Top <= y && y < r.Bounds.Bottom);
            if (row.Node == null) return (null, -1, false);
            var columns = GetColumnBounds();
            // Column is -1 past the last column. The glyph is tested with the same Level * Indent
            // offset that OnPaint uses.
            int column = columns.FindIndex(c => c.Left <= pt.X && pt.X < c.Left + c.Width);
            int glyphLeft = row.Node.Level * Indent;
            bool onGlyph = column == 0 && row.Node.Nodes.Count > 0 && pt.X >= glyphLeft && pt.X < glyphLeft + Indent;
            return (row.Node, column, onGlyph);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Focus is taken first so arrow keys arrive here and the selection paints in its
            // focused colours.
            Focus();
            var hit = HitTest(e.Location);
            if (hit.Node == null) return;
            // A click on the glyph opens or closes the node and leaves the selection as it was.
            if (hit.OnGlyph)
            {
                if (hit.Node.IsExpanded) hit.Node.Collapse(true); else hit.Node.Expand();
                return;
            }
            SelectedNode = hit.Node;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var hit = HitTest(e.Location);
            // Clicks on the header, on empty space, beyond the last column or on a glyph raise no
            // event. For column 0 the event carries a SubItem built from the node's text.
            if (hit.Node != null && hit.Column >= 0 && !hit.OnGlyph)
                SubItemClick?.Invoke(this, new TreeNodeSubItemEventArgs(hit.Node, GetSubItem(hit.Node, hit.Column), hit.Column));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var hit = HitTest(e.Location);
            if (hit.Node != null && hit.Column >= 0 && !hit.OnGlyph)
                SubItemDoubleClick?.Invoke(this, new TreeNodeSubItemEventArgs(hit.Node, GetSubItem(hit.Node, hit.Column), hit.Column));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Arrow keys would otherwise go to dialog navigation; claiming them here routes them
            // to OnKeyDown.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || _rows.Count == 0) return;
            // With no selection, or with a selected node that has no row, index is -1, and both Up
            // and Down select the first row.
            int index = _rows.FindIndex(r => r.Node == _selectedNode);
            switch (e.KeyCode)
            {
                case Keys.Up:
                    SelectedNode = _rows[Math.Max(0, index - 1)].Node;
                    break;
                case Keys.Down:
                    SelectedNode = _rows[Math.Min(_rows.Count - 1, index + 1)].Node;
                    break;
                // Left closes an open node, or else moves to its parent. Right only expands and
                // never moves the selection.
                case Keys.Left:
                    if (_selectedNode == null) break;
                    if (_selectedNode.IsExpanded) _selectedNode.Collapse(true);
                    else if (_selectedNode.Parent != null) SelectedNode = _selectedNode.Parent;
                    break;
                case Keys.Right:
                    _selectedNode?.Expand();
                    break;
                // Other keys stay unhandled so the rest of the form can use them.
                default:
                    return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Selection colours depend on Focused, so any change of focus repaints.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        private void EnsureVisible(TreeNode node)
        {
            if (node == null) return;
            var row = _rows.FirstOrDefault(r => r.Node == node);
            if (row.Node == null) return;
            // Example: a row at content top 100, with the view scrolled by 120, shows at -20,
            // above the header. The view then scrolls to 76, so the row sits just under a 24-pixel
            // header. A row that runs past the bottom is scrolled so its bottom meets the client
            // bottom.
            int top = row.Bounds.Top + AutoScrollPosition.Y;
            if (top < HeaderHeight)
                AutoScrollPosition = new Point(0, row.Bounds.Top - HeaderHeight);
            else if (top + row.Bounds.Height > ClientSize.Height)
                AutoScrollPosition = new Point(0, row.Bounds.Bottom - ClientSize.Height);
        }
    }
}
