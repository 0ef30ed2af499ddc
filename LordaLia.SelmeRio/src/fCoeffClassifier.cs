/*
 * Fills a TreeView from App.DsApp.CoeffClassifier and keeps each element in its node's Tag, which
 * every other method reads back. SetChecked and the AfterCheck handler share the _checking flag,
 * so check changes made by code do not re-enter the handler. In consignment mode, SaveCoeff runs
 * from OK before the form closes and reads the checks back into CoeffCons. The by-default check
 * box swaps the tree's checks for the classifier's default codes and locks the tree.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.View;
using LordaLia.SelmeRio.View.UserControls;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The tree of tariff parameters (CoeffClassifier): opened from the Reference menu it shows the
    /// parameters of the classifier; opened for a consignment it lets the user choose its
    /// parameters or keep the default ones. Its layout is built in code.
    /// </summary>
    public class fCoeffClassifier : fModalFormBase
    {
        private readonly TreeView trvCoeff = new TreeView { Dock = DockStyle.Fill, ShowNodeToolTips = true, HideSelection = false };
        private readonly CheckBox chkByDefault = new CheckBox { Text = ControlMsg.ConsPropertyView_CoeffByDefault, Dock = DockStyle.Top, Height = 24 };
        private readonly Consignment _cons;
        /// <summary>
        /// True while code sets Checked, because each change raises AfterCheck again and the
        /// handler must not react to its own changes.
        /// </summary>
        private bool _checking;

        /// <summary>The classifier as the Reference menu shows it.</summary>
        public fCoeffClassifier() : this(null, true)
        {
        }

        /// <summary>
        /// The parameters of the consignment; OK (unless readOnly) puts the choice in its CoeffCons.
        /// </summary>
        public fCoeffClassifier(Consignment cons, bool readOnly)
        {
            _cons = cons;
            Name = nameof(fCoeffClassifier);
            Text = ControlMsg.Common_CoeffList;
            Size = new Size(460, 440);

            trvCoeff.CheckBoxes = cons != null;
            // The stage decides which elements appear: children whose Visiable lacks the stage's
            // flag are left out of the tree.
            var stage = cons == null ? CoeffViewUsingEnum.InClassifier : CoeffViewUsingEnum.BeforeCalculation;
            foreach (var group in App.DsApp.CoeffClassifier.GetRoots(stage))
                trvCoeff.Nodes.Add(BuildNode(group, stage));
            trvCoeff.ExpandAll();
            Controls.Add(trvCoeff);

            // Without a consignment the tree gets no check boxes, no AfterCheck handler and no
            // buttons.
            if (cons == null) return;

            chkByDefault.Checked = cons.CoeffCons.IsByDefault;
            SetChecked(cons.CoeffCons.IsByDefault ? App.DsApp.CoeffClassifier.GetDefaultCoeff().Codes : cons.CoeffCons.Codes);
            // When readOnly is set, neither the tree nor the check box can be changed, so the
            // handler below never runs from the user.
            trvCoeff.Enabled = !readOnly && !chkByDefault.Checked;
            chkByDefault.Enabled = !readOnly;
            // Unchecking leaves the default codes ticked, so the user edits from them rather than
            // from an empty tree.
            chkByDefault.CheckedChanged += (s, e) =>
            {
                if (chkByDefault.Checked)
                    SetChecked(App.DsApp.CoeffClassifier.GetDefaultCoeff().Codes);
                trvCoeff.Enabled = !chkByDefault.Checked;
            };
            trvCoeff.AfterCheck += trvCoeff_AfterCheck;
            Controls.Add(chkByDefault);

            // RightToLeft flow puts the first added button, Cancel, at the right edge and OK to
            // its left.
            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var btnCancel = new Button { Text = CodeMsg.Common_Cancel, DialogResult = DialogResult.Cancel };
            var btnOk = new Button { Text = CodeMsg.Common_Ok, DialogResult = DialogResult.OK, Enabled = !readOnly };
            // OK's DialogResult closes the form only after this handler, so the codes are written
            // first. Cancel leaves CoeffCons untouched.
            btnOk.Click += (s, e) => SaveCoeff();
            pnlButtons.Controls.AddRange(new Control[] { btnCancel, btnOk });
            Controls.Add(pnlButtons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private TreeNode BuildNode(ICoeffElement element, CoeffViewUsingEnum stage)
        {
            var group = element as CoeffGroup;
            // A parameter shows its code and name; a group shows its country's short name, or its
            // own name when it has no country.
            var node = new TreeNode(group == null ? element.Code + "  " + element.Name : group.Country?.NameShort ?? group.Name)
            {
                Tag = element,
                ToolTipText = element.Comments
            };
            if (group != null)
                foreach (var child in group.Childs.Where(p => p.Visiable.HasFlag(stage)))
                    node.Nodes.Add(BuildNode(child, stage));
            return node;
        }

        /// <summary>
        /// Flattens the tree depth first, each node before its descendants, so callers see every
        /// level.
        /// </summary>
        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(p => new[] { p }.Concat(AllNodes(p.Nodes)));

        private void SetChecked(List<KeyValuePair<string, int>> codes)
        {
            _checking = true;
            foreach (var node in AllNodes(trvCoeff.Nodes))
            {
                var element = (ICoeffElement)node.Tag;
                // Nodes match by code only; the name half of each pair is ignored, and every group
                // ends unchecked. With one pair whose value is 5, every parameter node with code 5
                // is checked and all others are cleared.
                node.Checked = !element.IsGroup && codes.Any(p => p.Value == element.Code);
            }
            _checking = false;
        }

        private void trvCoeff_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (_checking) return;
            var element = (ICoeffElement)e.Node.Tag;
            // Set before changing the clicked node or its siblings, whose AfterCheck events then
            // return at once. A parameter at the root has no parent node, so single choice is not
            // applied to it.
            _checking = true;
            // Groups and the parameters that cannot be chosen before the calculation stay
            // unchecked; in a group of single choice a checked parameter unchecks the others.
            if (element.IsGroup || !element.Selectable.HasFlag(CoeffViewUsingEnum.BeforeCalculation))
                e.Node.Checked = false;
            else if (e.Node.Checked && element.Parent?.SelectionMode == CoeffSelectionModeEnum.Single && e.Node.Parent != null)
                foreach (TreeNode sibling in e.Node.Parent.Nodes)
                    if (sibling != e.Node) sibling.Checked = false;
            _checking = false;
        }

        private void SaveCoeff()
        {
            var coeff = _cons.CoeffCons;
            // Checked parameters become (Name, Code) pairs, and the comparer collapses pairs it
            // counts as equal. ToList evaluates the tree before Codes is cleared.
            var codes = chkByDefault.Checked
                ? App.DsApp.CoeffClassifier.GetDefaultCoeff().Codes
                : AllNodes(trvCoeff.Nodes).Where(p => p.Checked).Select(p => (ICoeffElement)p.Tag)
                    .Select(p => new KeyValuePair<string, int>(p.Name, p.Code)).Distinct(ConsCoeff.CoeffCodeComparer).ToList();
            // The existing Codes list is cleared and refilled rather than replaced, so every
            // reference to that list sees the new codes.
            coeff.Codes.Clear();
            coeff.Codes.AddRange(codes);
            coeff.IsByDefault = chkByDefault.Checked;
        }
    }
}
