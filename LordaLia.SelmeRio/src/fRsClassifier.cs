/*
 * Shows a dialog with a multi-column tree of rolling-stock types and a filter bar docked above it.
 * The tree is filled once from App.DsApp.RollingStockTypes: group nodes come first, then each
 * type, sorted by name, is put under containers, locomotives, a wagon kind or the wagons group.
 * Wagon kinds left empty are then removed. The tree decides which rows to show through its
 * NodeFilter, taken from the filter control's RsFilter; on a filter change the tree is only laid
 * out again and no nodes are rebuilt.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Owl.Windows.Forms.MultiColumnTreeExt;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.View;
using ColumnHeader = Owl.Windows.Forms.MultiColumnTreeExt.ColumnHeader;
using TreeNode = Owl.Windows.Forms.MultiColumnTreeExt.TreeNode;
using TreeNodeCollection = Owl.Windows.Forms.MultiColumnTreeExt.TreeNodeCollection;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The rolling-stock classifier: the types of the reference data grouped into wagons (by kind),
    /// locomotives and containers, narrowed by fRsClassifierFilter. Its layout is built in code.
    /// </summary>
    public class fRsClassifier : fModalFormBase
    {
        private readonly MultiColumnTreeExt trvRs = new MultiColumnTreeExt { Dock = DockStyle.Fill, FullRowSelect = true };
        private readonly fRsClassifierFilter rsFilter = new fRsClassifierFilter { Dock = DockStyle.Top };

        public fRsClassifier()
        {
            Name = nameof(fRsClassifier);
            Text = CodeMsg.fRsClassifier_Rs;
            Size = new Size(860, 520);

            // The first column holds the type names; the six data columns that follow match the
            // order of values in BuildNode.
            trvRs.Columns.Add(new ColumnHeader { Text = CodeMsg.fRsClassifier_Rs, Width = 300 });
            foreach (var header in new[] { CodeMsg.Common_RsType, CodeMsg.Common_LoadCapacityAbb, CodeMsg.fRsClassifier_Tare, CodeMsg.fRsClassifier_Length, CodeMsg.Common_RsAxles, CodeMsg.Common_ETSNG })
                trvRs.Columns.Add(new ColumnHeader { Text = header, Width = 80 });
            // The filter control changes this same RsFilter in place, so one assignment serves
            // every later change.
            trvRs.NodeFilter = rsFilter.Filter.Filter;
            rsFilter.FilterChanged += (s, e) =>
            {
                // Suspending and then resuming with a forced layout makes the tree lay its rows
                // out again under the changed filter.
                trvRs.SuspendLayout();
                trvRs.ResumeLayout(true);
            };

            // The tree is added first, so the filter bar docks first at the top and the tree fills
            // the rest.
            Controls.Add(trvRs);
            Controls.Add(rsFilter);

            BuildTree(App.DsApp.RollingStockTypes);
        }

        /// <summary>The filter the tree's rows are shown by.</summary>
        internal RsFilter Filter => rsFilter.Filter;

        internal TreeNodeCollection Nodes => trvRs.Nodes;

        private void BuildTree(List<RollingStockType> types)
        {
            trvRs.SuspendLayout();
            var wagons = AddGroup(trvRs.Nodes, CodeMsg.fRsClassifier_Wagons);
            // The order matters: FirstOrDefault picks the first kind whose flag the type has, so a
            // type flagged both Platform and Tank goes under Platforms.
            var kinds = new[]
            {
                (BoxTypeEnum.Platform, AddGroup(wagons.Nodes, CodeMsg.fRsClassifier_Platforms)),
                (BoxTypeEnum.Hopper, AddGroup(wagons.Nodes, CodeMsg.fRsClassifier_Hoppers)),
                (BoxTypeEnum.Tank, AddGroup(wagons.Nodes, CodeMsg.fRsClassifier_Tanks)),
                (BoxTypeEnum.Refrigerator, AddGroup(wagons.Nodes, CodeMsg.fRsClassifier_Refrigerators)),
                (BoxTypeEnum.Transporter, AddGroup(wagons.Nodes, CodeMsg.fRsClassifier_Transporters)),
            };
            var locomotives = AddGroup(trvRs.Nodes, CodeMsg.fRsClassifier_Locomotives);
            var containers = AddGroup(trvRs.Nodes, CodeMsg.fRsClassifier_Containers);

            foreach (var rs in types.OrderBy(p => p.Name))
            {
                TreeNode parent;
                // Containers are tested first with any shared bit, then locomotives with HasFlag.
                // When no wagon kind matches, the default tuple's Item2 is null and the type goes
                // straight under Wagons.
                if ((rs.BoxType & BoxTypeEnum.Container) != 0)
                    parent = containers;
                else if (rs.BoxType.HasFlag(BoxTypeEnum.Locomotive))
                    parent = locomotives;
                else
                    parent = kinds.FirstOrDefault(p => rs.BoxType.HasFlag(p.Item1)).Item2 ?? wagons;
                parent.Nodes.Add(BuildNode(rs));
            }
            // Kinds of wagons that the reference data has none of are not shown.
            foreach (var kind in kinds.Where(p => p.Item2.Nodes.Count == 0))
                wagons.Nodes.Remove(kind.Item2);
            trvRs.ResumeLayout(true);
        }

        private TreeNode AddGroup(TreeNodeCollection nodes, string text)
        {
            var node = new TreeNode(trvRs) { Text = text };
            // Groups are expanded before they are added, so the tree opens fully unfolded.
            node.Expand();
            nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Tag keeps the type itself. Numbers use the current culture; axles show as one value when
        /// min equals max (4) or as a range (4-8); an ETSNG code of 0 shows as an empty cell.
        /// </summary>
        private TreeNode BuildNode(RollingStockType rs)
        {
            var node = new TreeNode(trvRs) { Text = rs.Name, Tag = rs, Image = rs.WagonImage?.ToBitmap() };
            var culture = CultureInfo.CurrentCulture;
            foreach (var value in new object[]
                     {
                         AppView.Localizer.GetEnumBoxShortName(rs.BoxType), rs.FreightCapacity.ToString(culture), rs.Weight.ToString(culture),
                         rs.Length.ToString(culture), rs.AxisMin == rs.AxisMax ? rs.AxisMin.ToString() : rs.AxisMin + "-" + rs.AxisMax,
                         rs.CodeEtsng == 0 ? string.Empty : rs.CodeEtsng.ToString()
                     })
                node.SubItems.Add(new TextSubItem(node) { Value = value });
            return node;
        }
    }
}
