/*
 * Shows a calculation report as a multi-column tree and lets the user open and close its branches.
 * ShowResultLog rebuilds the tree from a ResultLogView, with BuildNode turning each item and its
 * children into nodes recursively and a spacer node after each country. ExpandResultLog,
 * double-click, Enter and Alt+plus then open or close branches, most of them through CollapseExt,
 * which restores the view where only top-level nodes are open. Clicking the document column raises
 * ShowNormDoc with that row's document string. All of this uses trLog and _docImage, which are set
 * only in the Load handler, so Load must run first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.Properties;
using Owl.Windows.Forms.MultiColumnTreeExt;
using TreeNode = Owl.Windows.Forms.MultiColumnTreeExt.TreeNode;

namespace LordaLia.SelmeRio.View.UserControls
{
    public partial class DocResultLog : UserControl
    {
        #region -- Fields -- //
        /// <summary>
        /// Same control as mcTreeLog, assigned in DocResultLog_Load; until then it is null and
        /// every method that touches the tree throws NullReferenceException.
        /// </summary>
        private MultiColumnTreeExt trLog;
        /// <summary>
        /// Header image of the document column, reused as the cell image in every row that has a
        /// document.
        /// </summary>
        private Image _docImage;
        /// <summary>
        /// Fixed at true, so BuildNode puts each sub-name in its own child node instead of
        /// appending it to the parent's text.
        /// </summary>
        private readonly bool _desAsNode = true;
        /// <summary>
        /// Toggle state for ExpandPulse; starts false, so the first pulse expands everything. Only
        /// ExpandPulse changes it.
        /// </summary>
        private bool _allExpanded;
        #endregion

        #region -- Events -- //
        public event EventHandler ShowNormDoc;
        private void OnShowNormDoc(NormDocEventArgs e)
        {
            ShowNormDoc?.Invoke(this, e);
        }
        #endregion

        #region -- Init ListView -- //

        public DocResultLog()
        {
            InitializeComponent();
        }

        private void DocResultLog_Load(object sender, EventArgs e)
        {
            // Localized captions replace the designer texts, and the document column's header
            // image is kept for the row cells.
            this.trLog = this.mcTreeLog;
            this.trLog.Columns[0].Text = ControlMsg.DocResultLog_ReportCap;
            this.trLog.Columns[1].Text = ControlMsg.DocResultLog_ValueCap;
            this.trLog.Columns[2].Text = ControlMsg.DocResultLog_CurrencyCap;
            this.trLog.Columns[3].ToolTip = ControlMsg.DocResultLog_DocToolTip;
            this.trLog.Columns[3].ToolTipTitle = ControlMsg.DocResultLog_DocToolTipTitle;
            this._docImage = this.trLog.Columns[3].Image;
            // A selection looks the same whether or not the tree has focus, and headers keep their
            // normal blend when hot, pressed or selected.
            this.trLog.ItemBlendSelectedUnfocused = this.trLog.ItemBlendSelectedFocused;
            this.trLog.HeaderBlendSelected = this.trLog.HeaderBlendNormal;
            this.trLog.HeaderBlendHot = this.trLog.HeaderBlendNormal;
            this.trLog.HeaderBlendPressed = this.trLog.HeaderBlendNormal;
            this.trLog.SubItemClick += trLog_SubItemClick;
            this.trLog.SubItemDoubleClick += trLog_SubItemDoubleClick;
            this.trLog.KeyPress += trLog_KeyPress;
            this.trLog.KeyDown += trLog_KeyDown;
        }

        [Browsable(true)]
        [DefaultValue(typeof(Font))]
        public Font CountryNodeFont { get; set; }

        [Browsable(true)]
        [DefaultValue(typeof(Color))]
        public Color CountryNodeBackColor { get; set; }

        [Browsable(true)]
        [DefaultValue(typeof(Color))]
        public Color CountryNodeForeColor { get; set; }

        /// <summary>
        /// A null log leaves the tree empty. Each country adds two top-level nodes, its own node
        /// and a spacer, so two countries give four. CollapseExt then leaves the countries open one
        /// level.
        /// </summary>
        internal void ShowResultLog(ResultLogView log)
        {
            this.trLog.Nodes.Clear();
            log?.Countries.ForEach(p =>
            {
                this.trLog.Nodes.Add(BuildNode(p, 0));
                this.trLog.Nodes.Add(BuildEmtyNode());
            });
            CollapseExt();
        }

        /// <summary>
        /// Toggles the part of the tree that matches result. Spacer nodes have a null Tag and are
        /// skipped. Any other top-level Tag is cast to LogViewItem, so it must be one. The loop
        /// stops at the first country whose CountryId matches; if none matches, nothing changes.
        /// </summary>
        internal void ExpandResultLog(CountryResultShortViewElement result)
        {
            if (result == null) return;

            this.trLog.SuspendLayout();
            foreach (TreeNode node in this.trLog.Nodes)
            {
                if (node.Tag != null && result.CountryId == ((LogViewItem)node.Tag).CountryId)
                {
                    // With children, the whole country toggles: if any direct child is open the
                    // tree returns to the default view, otherwise the country is fully expanded
                    // and selected.
                    if (result.Childs.Count > 0)
                    {
                        if (node.Nodes.Any(p => p.IsExpanded))
                        {
                            CollapseExt();
                        }
                        else
                        {
                            CollapseExt();
                            node.ExpandAll();
                            this.trLog.SelectedNode = null;
                            this.trLog.SelectedNode = node;
                        }
                    }
                    else
                    {
                        // Without children, the match is the country's direct child with the same
                        // ReasonCalculation. If no child matches, the tree only returns to the
                        // default view.
                        var findNode = node.Nodes.FirstOrDefault(p => p.Tag is LogViewItem logItem && result.ReasonCalculation == logItem.ReasonCalculation);
                        if (findNode != null)
                        {
                            if (findNode.IsExpanded)
                            {
                                CollapseExt();
                            }
                            else
                            {
                                CollapseExt();
                                findNode.ExpandAll();
                                this.trLog.SelectedNode = null;
                                this.trLog.SelectedNode = findNode;
                            }
                        }
                        else
                        {
                            CollapseExt();
                        }
                    }
                    break;
                }
            }
            this.trLog.ResumeLayout(true);
        }

        public void ExpandPulse()
        {
            this._allExpanded = !this._allExpanded;
            if (this._allExpanded)
            {
                this.trLog.ExpandAll();
            }
            else
            {
                this.trLog.CollapseAll();
            }
        }

        /// <summary>
        /// level counts depth from 0 for countries. Flag items get the Country* style properties,
        /// and other items at levels 0 to 2 get a bold copy of column 0's style, so level 3 and
        /// deeper stay plain. The three subitems fill the value, currency and document columns in
        /// column order.
        /// </summary>
        private TreeNode BuildNode(LogViewItem item, int level)
        {
            var res = new TreeNode(this.trLog)
            {
                Text = item.Name,
                Image = GetNodeImage(item),
                ExpandedImage = GetNodeImage(item),
                Tag = item
            };
            res.SubItems.Add(new TextSubItem(res) { Value = item.Value });
            res.SubItems.Add(new TextSubItem(res) { Value = item.Currency });
            // The document string stays in Tag even when no image is shown; trLog_SubItemClick
            // reads it from there.
            res.SubItems.Add(new ImageSubItem(res) { Tag = item.Document, Value = string.IsNullOrWhiteSpace(item.Document) ? null : this._docImage });


            if (item.ItemImageType == ResultLogView.LogItemImageTypeEnum.Flag)
            {
                var style = new ItemStyle(res.Owner.Columns[0].ItemStyle)
                {
                    Font = this.CountryNodeFont,
                    ForeColor = this.CountryNodeForeColor,
                    TabsForeColor = this.CountryNodeForeColor,
                    BackColor = this.CountryNodeBackColor
                };
                // The first tab stop becomes 20 instead of the column's 100, so text after a tab
                // sits closer to the country name.
                style.Tabs[0] = 20;
                style.TabFixed = true;
                style.TabFixed = false;
                res.ItemStyle = style;
            }
            else if (level < 3)
            {
                var style = new ItemStyle(res.Owner.Columns[0].ItemStyle);
                style.Font = new Font(style.Font, FontStyle.Bold);
                style.TabFixed = true;
                res.ItemStyle = style;
            }

            if (!this._desAsNode)
            {
                item.SubNames.ForEach(p => res.Text += $"\r\n{p.Item1}\t{p.Item2} {p.Item3}");
            }
            else
            {
                // Each tuple becomes a child with the text "  Item1<tab>Item2 Item3". The three
                // empty subitems give it a cell in every column. These nodes come before the nodes
                // built from Childs.
                foreach (var subNameTuple in item.SubNames)
                {
                    var subNode = new TreeNode(this.trLog)
                    {
                        Text = "  " + subNameTuple.Item1 + "\t" + subNameTuple.Item2 + " " + subNameTuple.Item3,
                    };
                    subNode.SubItems.Add(new TextSubItem(subNode));
                    subNode.SubItems.Add(new TextSubItem(subNode));
                    subNode.SubItems.Add(new TextSubItem(subNode));
                    res.Nodes.Add(subNode);
                }
            }
            
            // Recursion ends at items whose Childs is empty.
            item.Childs.ForEach(p =>
            {
                res.Nodes.Add(BuildNode(p, level + 1));
            });
            return res;
        }

        /// <summary>
        /// Spacer between countries. Its column 0 style has 8 more pixels of top padding, and its
        /// Tag stays null, which is how ExpandResultLog skips it.
        /// </summary>
        private TreeNode BuildEmtyNode()
        {
            var res = new TreeNode(this.trLog)
            {
                Text = string.Empty
            };
            var style = new ItemStyle(res.Owner.Columns[0].ItemStyle);
            var defPadding = style.Padding;
            style.Padding = new Padding(defPadding.Left, defPadding.Top + 8, defPadding.Right, defPadding.Bottom);
            res.ItemStyle = style;
            res.UseNodeStyleForSubItems = true;
            return res;
        }

        /// <summary>
        /// Types not handled here return null, so the node has no image.
        /// </summary>
        private Image GetNodeImage(LogViewItem item)
        {
            Image retImg = null;
            switch (item.ItemImageType)
            {
                case ResultLogView.LogItemImageTypeEnum.Flag:
                    retImg = App.DsApp.GetCountryFlag(item.CountryId);
                    break;
                case ResultLogView.LogItemImageTypeEnum.DirectRoute:
                    retImg = Resources.ArrowRight;
                    break;
                case ResultLogView.LogItemImageTypeEnum.BackRoute:
                    retImg = Resources.ArrowLeft;
                    break;
                case ResultLogView.LogItemImageTypeEnum.WagonsSupply:
                    retImg = Resources.WagonsSupply;
                    break;
            }
            return retImg;
        }

        private void trLog_SubItemClick(object sender, TreeNodeSubItemEventArgs e)
        {
            // Only subitems whose Tag is a string count. Of the subitems built here, only the
            // document subitem has its Tag set.
            if (!(e.SubItem?.Tag is string normDoc)) return;

            // The index check comes first, so Columns is never read at an index past its end.
            if (e.ColumnIndex < this.trLog.Columns.Count &&
                this.trLog.Columns[e.ColumnIndex].Name ==
                "LogDoc")
            {
                OnShowNormDoc(new NormDocEventArgs(normDoc));
            }
        }

        private void trLog_SubItemDoubleClick(object sender, TreeNodeSubItemEventArgs e)
        {
            // Nodes without children ignore double-clicks.
            if (e.SubItem?.Owner == null || e.SubItem.Owner.Nodes.Count == 0) return;

            if (e.ColumnIndex < this.trLog.Columns.Count &&
                this.trLog.Columns[e.ColumnIndex].Name ==
                "LogItem")
            {
                var n = e.SubItem.Owner;
                if (n.Level == 0)
                {
                    // A country that is closed, or open with all its children closed, is expanded
                    // fully. Otherwise the tree returns to the default view. Either way the
                    // country ends up selected.
                    if (!n.IsExpanded || n.Nodes.All(p => !p.IsExpanded))
                    {
                        CollapseExt();
                        n.ExpandAll();
                    }
                    else
                    {
                        CollapseExt();
                    }

                    this.trLog.SelectedNode = null;
                    this.trLog.SelectedNode = n;
                }
                else
                {
                    // Deeper nodes simply toggle, and collapsing one leaves the rest of the tree
                    // as it is.
                    if (n.IsExpanded)
                    {
                        n.Collapse(false);
                    }
                    else
                    {
                        n.ExpandAll();
                    }
                }
            }
        }

        private void trLog_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter toggles the selected node. Setting Handled keeps the key from being processed
            // further.
            if (e.KeyChar != '\r') return;
            if (this.trLog.SelectedNode == null) return;
            if (this.trLog.SelectedNode.IsExpanded)
            {
                this.trLog.SelectedNode.Collapse(false);
            }
            else
            {
                this.trLog.SelectedNode.ExpandAll();
            }
            e.Handled = true;
        }

        private void trLog_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt with the plus/equals key, with or without Ctrl, expands or collapses the whole
            // tree.
            if (e.KeyData == (Keys.Control | Keys.Alt | Keys.Oemplus) ||
                e.KeyData == (Keys.Alt | Keys.Oemplus))
            {
                this.ExpandPulse();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Default view: everything is collapsed, then each top-level node is opened again, so
        /// countries show their direct rows. Layout is suspended so the tree is not laid out after
        /// every single change.
        /// </summary>
        private void CollapseExt()
        {
            this.trLog.SuspendLayout();
            this.trLog.CollapseAll();
            foreach (TreeNode node in this.trLog.Nodes)
            {
                node.Expand();
            }
            this.trLog.ResumeLayout(false);
        }
        #endregion
    }
}
