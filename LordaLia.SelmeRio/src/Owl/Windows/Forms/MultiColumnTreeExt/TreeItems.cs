/*
 * Holds the data behind a multi-column tree control: column headers with sizing and text styles,
 * rows that carry child rows and per-column cells, and the collections that link them to the
 * owning control. Adding, removing or clearing rows in a node collection asks the tree to rebuild
 * its rows. Expanding or collapsing a node does the same. An inserted row gets its Parent set
 * first. ItemStyle turns its settings into a StringFormat for drawing. Inserting a column header
 * invalidates the owning control.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Owl.Windows.Forms.MultiColumnTreeExt
{
    public enum ColumnSizeType
    {
        /// <summary>The column keeps its Width.</summary>
        Fixed,
        /// <summary>The column takes the width the other columns leave.</summary>
        Fill
    }

    /// <summary>
    /// How a header or a cell draws its text: font, colours, alignment, padding and tab stops.
    /// </summary>
    public class ItemStyle
    {
        public ItemStyle()
        {
        }

        /// <summary>
        /// A null source leaves every default in place. The Tabs array is cloned, so changing one
        /// style's tab stops later leaves the other unchanged. Font and the other reference values
        /// are shared between the two styles.
        /// </summary>
        public ItemStyle(ItemStyle source)
        {
            if (source == null) return;
            Alignment = source.Alignment;
            AllowMultiline = source.AllowMultiline;
            BackColor = source.BackColor;
            Font = source.Font;
            ForeColor = source.ForeColor;
            FormatFlags = source.FormatFlags;
            Padding = source.Padding;
            SelectedForeColor = source.SelectedForeColor;
            TabFirstOffset = source.TabFirstOffset;
            TabFixed = source.TabFixed;
            Tabs = (float[])source.Tabs?.Clone();
            TabsForeColor = source.TabsForeColor;
            Trimming = source.Trimming;
        }

        public ContentAlignment Alignment { get; set; } = ContentAlignment.MiddleLeft;
        public bool AllowMultiline { get; set; }
        public Color BackColor { get; set; } = Color.Empty;
        public Font Font { get; set; }
        public Color ForeColor { get; set; } = Color.Empty;
        public StringFormatFlags FormatFlags { get; set; }
        public Padding Padding { get; set; }
        public Color SelectedForeColor { get; set; } = Color.Empty;
        public float TabFirstOffset { get; set; }
        public bool TabFixed { get; set; }
        public float[] Tabs { get; set; }
        public Color TabsForeColor { get; set; } = Color.Empty;
        public StringTrimming Trimming { get; set; } = StringTrimming.EllipsisCharacter;

        /// <summary>
        /// Builds a new StringFormat on each call, and the caller owns it. Setting AllowMultiline
        /// clears NoWrap even when FormatFlags contains it: with FormatFlags = NoWrap and
        /// AllowMultiline = true, the text wraps. Tab stops are set only when Tabs has at least one
        /// entry, so TabFirstOffset does nothing without them.
        /// </summary>
        internal StringFormat CreateStringFormat()
        {
            var format = new StringFormat(FormatFlags) { Trimming = Trimming };
            if (AllowMultiline) format.FormatFlags &= ~StringFormatFlags.NoWrap;
            format.Alignment = Alignment.GetAlignment();
            format.LineAlignment = Alignment.GetLineAlignment();
            if (Tabs != null && Tabs.Length > 0) format.SetTabStops(TabFirstOffset, Tabs);
            return format;
        }
    }

    public class ColumnHeader
    {
        public string Name { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public string ToolTip { get; set; }
        public string ToolTipTitle { get; set; }
        public Image ToolTipImage { get; set; }
        public Image Image { get; set; }
        public ItemStyle ItemStyle { get; set; } = new ItemStyle();
        public ItemStyle HeaderStyle { get; set; } = new ItemStyle();
        public ColumnSizeType SizeType { get; set; } = ColumnSizeType.Fixed;
        public int Width { get; set; } = 100;
        /// <summary>Rows for which it returns false are hidden.</summary>
        public Predicate<TreeNode> CustomFilter { get; set; }
    }

    public class ColumnHeaderCollection : Collection<ColumnHeader>
    {
        /// <summary>
        /// Invalidated after each inserted header, so the control repaints with the new column; it
        /// has to be set for inserts to succeed.
        /// </summary>
        private readonly Control _owner;

        internal ColumnHeaderCollection(Control owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, ColumnHeader item)
        {
            base.InsertItem(index, item);
            _owner.Invalidate();
        }
    }

    /// <summary>A cell of a row in a column after the first.</summary>
    public class SubItem
    {
        public SubItem(TreeNode owner)
        {
            Owner = owner;
        }

        public TreeNode Owner { get; }
        public object Value { get; set; }
        public object Tag { get; set; }
    }

    public class TextSubItem : SubItem
    {
        public TextSubItem(TreeNode owner) : base(owner) { }
    }

    public class ImageSubItem : SubItem
    {
        public ImageSubItem(TreeNode owner) : base(owner) { }
    }

    public class TreeNodeCollection : Collection<TreeNode>
    {
        private readonly TreeNode _parent;
        private readonly MultiColumnTreeExt _tree;

        internal TreeNodeCollection(MultiColumnTreeExt tree, TreeNode parent)
        {
            _tree = tree;
            _parent = parent;
        }

        /// <summary>
        /// Add goes through here too, so every added row gets its Parent and a refresh.
        /// </summary>
        protected override void InsertItem(int index, TreeNode item)
        {
            // Parent is set before the base insert, so Level and the ancestor chain are already
            // right when RefreshRows rebuilds the rows.
            item.Parent = _parent;
            base.InsertItem(index, item);
            // A collection made for a node with no tree skips the refresh.
            _tree?.RefreshRows();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _tree?.RefreshRows();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _tree?.RefreshRows();
        }
    }

    /// <summary>
    /// A row of the tree: its text and image in the first column, SubItems in the others, and
    /// child rows.
    /// </summary>
    public class TreeNode
    {
        /// <summary>
        /// Changed only by Expand, Collapse and ExpandAll, and each of them refreshes the owner's
        /// rows afterwards.
        /// </summary>
        private bool _expanded;

        public TreeNode(MultiColumnTreeExt owner)
        {
            Owner = owner;
            Nodes = new TreeNodeCollection(owner, this);
        }

        public MultiColumnTreeExt Owner { get; }
        public TreeNode Parent { get; internal set; }
        public TreeNodeCollection Nodes { get; }
        public List<SubItem> SubItems { get; } = new List<SubItem>();
        public string Text { get; set; } = string.Empty;
        public Image Image { get; set; }
        public Image ExpandedImage { get; set; }
        public object Tag { get; set; }
        /// <summary>The row's own style for its first column; null takes the column's.</summary>
        public ItemStyle ItemStyle { get; set; }
        /// <summary>The other cells take the row's ItemStyle too.</summary>
        public bool UseNodeStyleForSubItems { get; set; }

        /// <summary>
        /// Counted by walking up the parents. A node with no Parent is 0, its child is 1 and its
        /// grandchild is 2.
        /// </summary>
        public int Level => Parent == null ? 0 : Parent.Level + 1;

        public bool IsExpanded => _expanded;

        public void Expand()
        {
            _expanded = true;
            Owner?.RefreshRows();
        }

        /// <summary>
        /// With ignoreChildren false, the whole subtree is collapsed. With true, only this node
        /// closes, and its children keep their expanded state, so they show open again after the
        /// next Expand.
        /// </summary>
        public void Collapse(bool ignoreChildren)
        {
            _expanded = false;
            if (!ignoreChildren)
            {
                // Each nested call refreshes the rows too, so a node with two descendants causes
                // three refreshes.
                foreach (var node in Nodes) node.Collapse(false);
            }
            Owner?.RefreshRows();
        }

        /// <summary>
        /// Sets this node and every descendant expanded. As with Collapse, each recursive call
        /// refreshes on its own, so a node with three descendants refreshes four times.
        /// </summary>
        public void ExpandAll()
        {
            _expanded = true;
            foreach (var node in Nodes) node.ExpandAll();
            Owner?.RefreshRows();
        }

        public override string ToString() => Text;
    }

    public class TreeNodeSubItemEventArgs : EventArgs
    {
        /// <summary>
        /// The arguments are stored as given; nothing checks them against each other or the
        /// columns.
        /// </summary>
        public TreeNodeSubItemEventArgs(TreeNode node, SubItem subItem, int columnIndex)
        {
            Node = node;
            SubItem = subItem;
            ColumnIndex = columnIndex;
        }

        public TreeNode Node { get; }
        /// <summary>The clicked cell; for the first column a cell standing for the row itself.</summary>
        public SubItem SubItem { get; }
        public int ColumnIndex { get; }
    }
}
