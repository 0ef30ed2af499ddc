/*
 * Lets the user pick a danger classification for a Cargo passed in through Tag, either from a
 * searchable grid of UN entries or from a tree of danger classes and subclasses. The constructor
 * binds a sortable, filtered list to the grid and builds the tree from the classifier elements.
 * Load takes the cargo and preselects its current class, subclass and UN code. OK writes the
 * selection from whichever tab is active back through SetCargogDanger, then closes the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Owl.Windows.Forms;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model;

namespace LordaLia.SelmeRio
{
    public partial class fDangerClassifier : fModalFormBase
    {
        /// <summary>
        /// Set in Load from the first element of the Tag array.
        /// </summary>
        private Cargo _cargo = null!;
        /// <summary>
        /// Holds the search text in upper case. The grid filter lambda reads this field on every
        /// evaluation, so assigning it and calling FilterRefresh reapplies the filter. An empty
        /// value matches every name, because Contains with an empty string is true.
        /// </summary>
        private string _currentFilteringText = string.Empty;
        private readonly SortableBindingList<DangerUnElement> srtBinding;

        public fDangerClassifier()
        {
            InitializeComponent();

            // .NET BUG FIX *********************************************************************************************
            dgvUn.AutoGenerateColumns = false;

            // Selected rows take their background from the application renderer but keep the
            // normal text colour.
            dgvUn.DefaultCellStyle.SelectionBackColor = AppView.ViewRenderer.ColorTable.MenuItemSelected;
            dgvUn.DefaultCellStyle.SelectionForeColor = dgvUn.DefaultCellStyle.ForeColor;

            //***********************************************************************************************************

            srtBinding = new SortableBindingList<DangerUnElement>(App.DsApp.DangerUnElements, System.ComponentModel.ListSortDirection.Ascending)
            {
                Filter = p => p.Name.ToUpperInvariant().Contains(_currentFilteringText),
                TargetBindingSource = dangerUnElementBindingSource
            };
            // Replaces the designer's type-only data source with the live sortable list, so grid
            // rows are DangerUnElement items from App.DsApp.
            dangerUnElementBindingSource.DataSource = srtBinding;

            // Tworze drzewo klasyfikatora
            List<DangerClassifierElement> dangers = App.DsApp.DangerClassifierElements;

            // Tracks the last top-level class node so that following subclass entries attach under
            // it. This relies on the list putting each class entry (DangerSubClass 0) before its
            // subclasses. Subclass entries that come before any class entry are dropped.
            TreeNode? tmpNode = null;

            foreach (var p in dangers)
            {
                if (p.DangerSubClass == 0)
                {
                    tmpNode = new TreeNode(string.Format("{0}   {1}", p.DangerClass, p.Name))
                    {
                        Tag = p
                    };

                    trvClassifier.Nodes.Add(tmpNode);
                }
                else if (tmpNode is not null)
                {
                    // For example, class 2, subclass 1 and name X gives the label "2/2.1   X".
                    TreeNode subClassNode = new TreeNode(string.Format("{0}/{1}.{2}   {3}", p.DangerClass, p.DangerClass, p.DangerSubClass, p.Name))
                    {
                        Tag = p
                    };
                    tmpNode.Nodes.Add(subClassNode);
                }
            }

            // Zdarzenia
            trvClassifier.AfterSelect += trvClassifier_AfterSelect;
        }

        /// <summary>
        /// Selects the tree node whose tagged element matches. Subclass 0 searches only top-level
        /// class nodes. Any other subclass searches the children of every class node. If nothing
        /// matches, the current selection is left unchanged. Setting SelectedNode fires
        /// AfterSelect, which refreshes lblDetail.
        /// </summary>
        private void ClassiffierShow(int dangerCode, int dangerSubClass)
        {
            foreach (TreeNode node in trvClassifier.Nodes)
            {
                if (dangerSubClass != 0)
                {
                    foreach (TreeNode subNode in node.Nodes)
                    {
                        if (subNode.Tag is not null)
                        {
                            DangerClassifierElement dangerTmp = (DangerClassifierElement)subNode.Tag;
                            if (dangerTmp.DangerClass == dangerCode && dangerTmp.DangerSubClass == dangerSubClass)
                            {
                                trvClassifier.SelectedNode = subNode;
                                return;
                            }
                        }
                    }
                }
                else
                {
                    if (node.Tag is not null)
                    {
                        DangerClassifierElement dangerTmp = (DangerClassifierElement)node.Tag;
                        if (dangerTmp.DangerClass == dangerCode)
                        {
                            trvClassifier.SelectedNode = node;
                            return;
                        }
                    }
                }
            }
        }

        #region " Zdarzenia formularza "

        private void fDangerClassifier_Load(object? sender, EventArgs e)
        {
            // Expects Tag to hold an object array whose first item is a Cargo. Without it the form
            // stays in browse mode, and btnOk is made visible only when a cargo exists.
            if (Tag is object[] args && args.Length > 0)
            {
                _cargo = (Cargo)args[0];
            }

            if (_cargo is null)
            {
                return;
            }

            btnOk.Visible = true;

            ClassiffierShow(_cargo.DangerClass, _cargo.DangerSubClass);

            if (_cargo.DangerUnCode != 0)
            {
                // Searches the sortable list for the cargo's UN code and moves the binding
                // position to that item, which selects its grid row.
                var dg = srtBinding.FirstOrDefault(p => p.DangerUnCode == _cargo.DangerUnCode);
                if (dg is not null)
                {
                    dangerUnElementBindingSource.Position = dangerUnElementBindingSource.IndexOf(dg);
                }
            }


        }

        private void tbClassifier_Selected(object sender, TabControlEventArgs e)
        {
            // pnlExt shows the mark and prohibition fields of the current UN row, so it is shown
            // only on the UN tab.
            if (e.TabPage!.Name == "tbpUn")
            {
                pnlExt.Visible = true;
                txtSearch.Focus();
            }
            else
            {
                pnlExt.Visible = false;
                trvClassifier.Focus();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // On the general tab a tagged tree node is required. On the UN tab the current grid
            // row is used. With no selection the cargo is left unchanged.
            if (tbClassifier.SelectedTab!.Name == "tbpGeneral" && trvClassifier.SelectedNode is not null && trvClassifier.SelectedNode.Tag is not null)
            {
                _cargo.SetCargogDanger((DangerClassifierElement)trvClassifier.SelectedNode.Tag);
            }
            else if (tbClassifier.SelectedTab.Name == "tbpUn")
            {
                DangerUnElement? tmp = (DangerUnElement?)dgvUn.CurrentRow?.DataBoundItem;
                if (tmp is not null)
                {
                    _cargo.SetCargogDanger(tmp);
                }
            }

            // Closes the form through btnCancel's click handler.
            btnCancel.PerformClick();
        }

        #endregion

        #region " Zdarzenia kontrolek "

        // "------------------------------------- T A B   K L A S Y F I K A T O R A   O G Ó L N E G O -------------------------------------"

        private void trvClassifier_AfterSelect(object? sender, TreeViewEventArgs e)
        {
            if (trvClassifier.SelectedNode is not null)
            {
                // Every node built in the constructor carries a DangerClassifierElement in Tag.
                lblDetail.Text = ((DangerClassifierElement)trvClassifier.SelectedNode.Tag).NameFull;

                lblDetail.Image = ((DangerClassifierElement)trvClassifier.SelectedNode.Tag).Image;
            }
            else
            {
                lblDetail.Text = string.Empty;
            }
        }

        // "-------------------------------------------- T A B   K L A S Y F I K A T O R A   U N ------------------------------------------"

        private void txtSearch_TextChanged(object? sender, EventArgs e)
        {
            // The text is upper-cased with the same invariant rules as the names in the filter, so
            // matching ignores case.
            _currentFilteringText = txtSearch.Text.ToUpperInvariant();
            srtBinding.FilterRefresh();
        }

        private void dgvUn_SelectionChanged(object? sender, EventArgs e)
        {
            // Fills the side panel from the current row, or clears both boxes when there is no
            // row, for example when the filter leaves the grid empty.
            if (dgvUn.CurrentRow is not null)
            {
                DangerUnElement tmp = (DangerUnElement)dgvUn.CurrentRow.DataBoundItem;

                if (tmp is not null)
                {
                    txtDangerMark.Text = tmp.DangerMark;
                    txtProhibited.Text = tmp.Prohibited;
                    return;
                }
            }

            txtDangerMark.Text = string.Empty;
            txtProhibited.Text = string.Empty;
        }

        private void dgvUn_DoubleClick(object? sender, EventArgs e)
        {
            // A double-click acts as OK and applies the current row.
            btnOk.PerformClick();
        }

        private void btnDescription_Click(object? sender, EventArgs e)
        {
            DangerUnElement? tmp = (DangerUnElement?)dgvUn.CurrentRow?.DataBoundItem;

            if (tmp is not null)
            {
                // Selects the tree node for the row's class and subclass before switching tabs.
                // The tab change then hides pnlExt and moves focus to the tree.
                ClassiffierShow(tmp.DangerClass, tmp.DangerSubClass);
                tbClassifier.SelectedTab = tbClassifier.TabPages["tbpGeneral"];
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Setting the text raises TextChanged, which clears the filter so all rows show again.
            txtSearch.Text = string.Empty;
        }

        #endregion
    }
}
