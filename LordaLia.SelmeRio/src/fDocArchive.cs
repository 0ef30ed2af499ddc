/*
 * Shows the view model's archive list in a read-only grid, bound to a copy that is rebuilt
 * whenever the list raises CollectionChanged. Toolbar commands act on the current row, and the
 * same commands appear in the main menu. Each command finds its entry through GetSelected, then
 * calls App.VmDocArchive, AppView or App.VmCalc. Recalculation and import first check the Archive
 * license. Closing the form unsubscribes from the list and removes the view from App.MngModules.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.Properties;
using LordaLia.SelmeRio.View;
using LordaLia.SelmeRio.View.UserControls;
using LordaLia.SelmeRio.View.ViewModel;
using WeifenLuo.WinFormsUI.Docking;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The Archive module's view, a dock document for the saved calculation documents: open one,
    /// rename, recalculate, delete, import and export (.rwd), and the consignment templates.
    /// </summary>
    public class fDocArchive : DockContent, IModuleViewDocument
    {
        /// <summary>
        /// The list's CollectionChanged event holds a reference to this form until FormClosed
        /// removes the handler.
        /// </summary>
        private readonly DocArchiveViewModel _vmArchive = App.VmDocArchive;
        private readonly DataGridView dgvArchive;
        private readonly BindingSource docArchiveBindingSource = new BindingSource();

        public fDocArchive()
        {
            Name = nameof(fDocArchive);
            Text = CodeMsg.Cl_ModulesManager_Archive;
            DockAreas = DockAreas.Document;
            ShowHint = DockState.Document;

            // Single full-row selection keeps the binding source's Current on the one highlighted
            // row, which every command reads.
            dgvArchive = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                BackgroundColor = System.Drawing.SystemColors.Window,
                DataSource = docArchiveBindingSource
            };
            AddColumn(nameof(DocArchiveTitleElement.Name), ControlMsg.Common_Name, 180);
            AddColumn(nameof(DocArchiveTitleElement.StnFromName), CodeMsg.Common_StnDeparture, 140);
            AddColumn(nameof(DocArchiveTitleElement.StnToName), CodeMsg.Common_StnDestination, 140);
            // AddColumn returns the column so its format can be set here; N2 shows totals with two
            // decimals and group separators.
            AddColumn(nameof(DocArchiveTitleElement.DocOnDate), CodeMsg.fDocArchive_OnDate, 80).DefaultCellStyle.Format = AppView.Localizer.ShortDateYYFormat;
            AddColumn(nameof(DocArchiveTitleElement.DocTotal), CodeMsg.Cl_Excel_Total, 100).DefaultCellStyle.Format = "N2";
            AddColumn(nameof(DocArchiveTitleElement.DocCurrency), CodeMsg.Common_Currency, 60);
            AddColumn(nameof(DocArchiveTitleElement.DocCount), CodeMsg.fDocArchive_DocCount, 80);
            AddColumn(nameof(DocArchiveTitleElement.Description), ControlMsg.Common_Description, 200);
            // A double click anywhere in the grid opens the current row.
            dgvArchive.DoubleClick += (s, e) => DocOpen();

            var tsArchive = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Renderer = AppView.ViewRenderer };
            tsArchive.Items.AddRange(new ToolStripItem[]
            {
                new ToolStripButton(CodeMsg.fDocArchive_Open, null, (s, e) => DocOpen()),
                new ToolStripButton(CodeMsg.fDocArchive_Rename, null, (s, e) => DocRename()),
                new ToolStripButton(CodeMsg.fDocArchive_Recalculate, Resources.ReCalculate, (s, e) => DocRecalculate()),
                new ToolStripButton(CodeMsg.Common_Delete, null, (s, e) => DocDelete()),
                new ToolStripSeparator(),
                new ToolStripButton(CodeMsg.fDocArchive_Export, null, (s, e) => _vmArchive.DocArchiveExport(GetSelected())),
                new ToolStripButton(CodeMsg.fDocArchive_Import, null, (s, e) => DocImport()),
                new ToolStripSeparator(),
                new ToolStripButton(CodeMsg.fDocArchive_Templates, null, (s, e) => AppView.ConsTemplatesShow())
            });
            Controls.Add(dgvArchive);
            Controls.Add(tsArchive);
            // the toolbar's commands in the main menu too
            AppView.MainAddInMenuRegister(this, tsArchive.Items.Cast<ToolStripItem>().Select(p => p is ToolStripButton btn
                ? new ToolStripMenuItem(btn.Text, btn.Image, (s, e) => btn.PerformClick()) : (ToolStripItem)new ToolStripSeparator()).ToArray());

            // The grid is bound before subscribing, so it has rows from the start.
            DocArchivesBind();
            _vmArchive.DocArchives.CollectionChanged += OnDocArchivesChanged;
            FormClosed += (s, e) =>
            {
                _vmArchive.DocArchives.CollectionChanged -= OnDocArchivesChanged;
                App.MngModules?.RemoveView(ModulesTypeEnum.Archive, Name);
            };
        }

        /// <summary>
        /// Fixed values; the setters discard whatever they are given.
        /// </summary>
        public ModulesTypeEnum ModuleType
        {
            get { return ModulesTypeEnum.Archive; }
            set { }
        }

        public string ViewName
        {
            get { return Name; }
            set { }
        }

        private DataGridViewColumn AddColumn(string property, string header, int width)
        {
            var column = new DataGridViewTextBoxColumn { DataPropertyName = property, Name = property, HeaderText = header, Width = width };
            dgvArchive.Columns.Add(column);
            return column;
        }

        /// <summary>The grid shows a copy of the archive list, made again whenever the list changes.</summary>
        private void DocArchivesBind()
        {
            // ToList takes a snapshot, which the grid shows until the next change rebuilds it.
            docArchiveBindingSource.DataSource = new BindingList<DocArchiveTitleElement>(_vmArchive.DocArchives.ToList());
        }

        private void OnDocArchivesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            DocArchivesBind();
        }

        private DocArchiveTitleElement GetSelected()
        {
            // With no current row the user is told, and null comes back, so each caller simply
            // returns.
            if (docArchiveBindingSource.Current is DocArchiveTitleElement item)
                return item;
            MessageBox.Show(this, CodeMsg.fDocArchive_CannotSelect, CodeMsg.Common_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return null;
        }

        /// <summary>Opens the selected entry's calculations in a calculation document.</summary>
        private void DocOpen()
        {
            var item = GetSelected();
            if (item == null) return;
            var doc = item.GetDocCalcLight();
            // A null result is reported together with item.ErrorLastName, and nothing opens.
            if (doc == null)
            {
                MessageBox.Show(this, CodeMsg.fDocArchive_RestoreCalculationFatal + "\n" + item.ErrorLastName, CodeMsg.Common_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            AppView.ConsInputShow(doc.SourceCosignment, doc);
        }

        private void DocRename()
        {
            var item = GetSelected();
            if (item == null) return;
            // The header is edited as a copy in mode 2. Only on OK are its three fields copied
            // back; TryDocArchiveReplaceName then stores them, and ResetCurrentItem redraws the
            // row.
            var header = new DocHeader(item.Name, item.Description, item.UserFilterKey);
            if (AppView.DocHeaderEditShow(header, 2) != DialogResult.OK) return;
            item.Name = header.Name;
            item.Description = header.Description;
            item.UserFilterKey = header.UserFilterKey;
            _vmArchive.TryDocArchiveReplaceName(item);
            docArchiveBindingSource.ResetCurrentItem();
        }

        /// <summary>
        /// Calculates the selected entry again on today's date; the new calculation joins the entry,
        /// and replaces the old ones when the user did not ask to add it as new.
        /// </summary>
        private async void DocRecalculate()
        {
            // async void lets this toolbar handler await the recalculation while the window stays
            // responsive.
            if (!App.MngModules.IsLicensed(ModulesTypeEnum.Archive, true)) return;
            var item = GetSelected();
            if (item == null) return;
            bool removeOld;
            using (var frm = new fDocCalcReCalcPrompted())
            {
                if (frm.ShowDialog(this) != DialogResult.Yes) return;
                // The choice is read before the prompt is disposed at the end of the using block.
                removeOld = frm.ResultRemoveOld;
            }
            var doc = item.GetDocCalcLight();
            // Without results there is no route to recalculate, so empty entries stop here.
            if (doc == null || doc.CalcResults.Count == 0)
            {
                MessageBox.Show(this, CodeMsg.fDocArchive_CalculationIsEmpty + "\n" + item.ErrorLastName, CodeMsg.Common_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The documents are listed before recalculating, so only these earlier ones can be
            // deleted afterwards.
            var oldDocs = item.Docs.ToList();
            // Only the first result's route is recalculated, on today's date.
            await App.VmCalc.ReCalculateConsignmentAsync(new[] { (doc.SourceCosignment, doc.CalcResults[0].Route) }, DateTime.Today);
            // The entry is looked up again by IdCons in the list as it stands after the await.
            var renewed = _vmArchive.DocArchives.FirstOrDefault(p => p.IdCons == item.IdCons);
            // Old documents are removed only when the user asked for it and the entry has gained a
            // document. With two documents before and three after, the two old ones are deleted
            // and the list refreshed; with still two, they are kept.
            if (removeOld && renewed != null && renewed.DocCount > oldDocs.Count)
            {
                oldDocs.ForEach(_vmArchive.DocCalcDelete);
                _vmArchive.DocArchivesRefresh();
            }
        }

        private void DocDelete()
        {
            var item = GetSelected();
            if (item == null) return;
            if (MessageBox.Show(this, CodeMsg.fDocArchive_DeleteCalculation + "\n" + item.Name, CodeMsg.Common_Attention,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // Only a Yes answer reaches the delete.
            _vmArchive.DocArchiveDelete(item);
        }

        private void DocImport()
        {
            if (!App.MngModules.IsLicensed(ModulesTypeEnum.Archive, true)) return;
            // A null import, or one that TryDocArchiveAdd refuses, ends silently; the message
            // appears only for an added entry.
            var item = _vmArchive.DocArchiveImport();
            if (item != null && _vmArchive.TryDocArchiveAdd(item))
            {
                MessageBox.Show(this, CodeMsg.fDocArchive_ImportSuccessfully + "\n" + item.Name, CodeMsg.Common_ImportDocument, MessageBoxButtons.OK, MessageBoxIcon.None);
            }
        }
    }
}
