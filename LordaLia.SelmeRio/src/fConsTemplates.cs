/*
 * Shows the archive's saved templates in a read-only dockable grid and routes every toolbar
 * button, row menu item, double-click and Enter key to the helper methods below. The constructor
 * styles the grid, restores its saved column layout and builds a per-row copy of the context menu.
 * Load copies the view model's ConsTemplates into a BindingAdvancedList, binds it, registers the
 * add-in menu and subscribes to CollectionChanged. Every Add or Remove in that collection rebuilds
 * the bound copy. Closing saves the layout, removes the add-in menu and normally unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using Owl.Windows.Forms;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.Properties;
using LordaLia.SelmeRio.View;
using WeifenLuo.WinFormsUI.Docking;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// Окно просмотра и выбора сохраненных коносаментов.
    /// </summary>
    public partial class fConsTemplates : DockContent, View.IModuleViewDocument
    {
        #region -- Fields --

        /// <summary>
        /// Key under which the grid's column layout is looked up, registered with the configurator
        /// and opened in the column settings dialog.
        /// </summary>
        private readonly string _viewConfigName = "ConsTemplate";

        /// <summary>
        /// Assigned only at the end of the constructor, so it is first usable from Load onward.
        /// </summary>
        private readonly View.ViewModel.DocArchiveViewModel _vmArchive;

        /// <summary>
        /// The grid is bound to this copy rather than to the view model collection, so changes
        /// reach the grid only when OnConsTemplatesChanged builds a new copy.
        /// </summary>
        private BindingAdvancedList<ConsTitleElement> _srtConsTemplates = null;
        private readonly DgvConfig _dgvConsSavedConfig;

        /// <summary>
        /// Created in Load and removed from the main add-in menu in FormClosing.
        /// </summary>
        private MenuArea _mnMenuAddInArea = null;

        /// <summary>
        /// Built once in the constructor and handed to every row that asks for a context menu.
        /// </summary>
        private readonly ContextMenuStrip cmnuAddInTemplateClone = null;
        #endregion


        #region -- Constructor --

        /// <summary>
        /// Конструктор.
        /// </summary>
        public fConsTemplates()
        {
            this.InitializeComponent();
            // Columns come only from the designer list, and each is bound through its
            // DataPropertyName to a ConsTitleElement property.
            this.dgvConsSaved.AutoGenerateColumns = false;

            // Selected rows take the application's menu highlight colour and keep the normal text
            // colour.
            this.dgvConsSaved.DefaultCellStyle.SelectionBackColor = AppView.ViewRenderer.ColorTable.MenuItemSelected;
            this.dgvConsSaved.DefaultCellStyle.SelectionForeColor = dgvConsSaved.DefaultCellStyle.ForeColor;

            // The designer leaves TrueImage and FalseImage null on the custom checkbox columns, so
            // each such column gets a check image for true and a minus image for false.
            Bitmap imgTrue = Resources.Check;
            Bitmap imgFalse = Resources.Minus;
            foreach (DataGridViewColumn column in dgvConsSaved.Columns)
            {
                if (column is DataGridViewCheckBoxCustomColumn dgvcBox)
                {
                    dgvcBox.TrueImage = imgTrue;
                    dgvcBox.FalseImage = imgFalse;
                }
            }

            // When no configuration is registered under this name, a new one is created and
            // registered, so later instances of the window find it.
            _dgvConsSavedConfig = (DgvConfig)AppView.ViewConfigurator.GetConfigurator(this._viewConfigName);
            if (this._dgvConsSavedConfig == null)
            {
                this._dgvConsSavedConfig = new DgvConfig(this._viewConfigName);
                AppView.ViewConfigurator.AddConfigurator(this._dgvConsSavedConfig);
            }
            // The designer layout is passed to SetAsDefault before Restore applies the stored
            // layout.
            this._dgvConsSavedConfig.SetAsDefault(this.dgvConsSaved);
            this._dgvConsSavedConfig.Restore(this.dgvConsSaved);
            // This runs after Restore and replaces the designer's "dd.MM.yy" format with the
            // localizer's short date format.
            this.dgvConsSaved.Columns[nameof(consDateConsCreated)].DefaultCellStyle.Format
                = AppView.Localizer.ShortDateYYFormat;

            // Must follow InitializeComponent, because the copy reads the text and images of the
            // designer menu items.
            this.cmnuAddInTemplateClone = this.GetAddInMenuClone();
            _vmArchive = App.VmDocArchive;
        }
        #endregion


        #region -- IModuleViewDocument --
        /// <summary>
        /// Тип модуля.
        /// </summary>
        public Modules.ModulesTypeEnum ModuleType
        {
            // The setter is empty, so assigning a module type has no effect.
            get { return Modules.ModulesTypeEnum.Cons; }
            set { }
        }

        /// <summary>
        /// Имя вида.
        /// </summary>
        public string ViewName
        {
            get { return this.Name; }
            set { }
        }
        #endregion


        #region -- Events --

        /// <summary>
        /// Когда страница актививируется в первый раз.
        /// </summary>
        private void fConsTemplates_Load(object sender, EventArgs e)
        {
            // The properties command is offered only in developer mode. When it is hidden, its
            // item is removed from the designer menu and, by the key set in GetAddInMenuClone,
            // from the row menu copy.
            this.tbtnSavedConsProperties.Visible = App.AppCnf.DeveloperModeEnabled;
            if (!this.tbtnSavedConsProperties.Visible)
            {
                this.cmnuAddInTemplate.Items.Remove(this.mnSavedShowProp);
                this.cmnuAddInTemplateClone.Items.RemoveByKey("mnCalculationProp");
            }

            // The add-in area wraps the designer menu, while grid rows use the copy.
            this._mnMenuAddInArea = new MenuArea(this.Name, this.cmnuAddInTemplate);
            AppView.MainAddInMenu.AddMenu(this._mnMenuAddInArea);
            this._mnMenuAddInArea.Create();

            BindingAdvancedList<ConsTitleElement> srtConsTemplates = new BindingAdvancedList<ConsTitleElement>();
            foreach (ConsTitleElement item in this._vmArchive.ConsTemplates)
            {
                srtConsTemplates.Add(item);
            }
            this._srtConsTemplates = srtConsTemplates;
            consTitleElementBindingSource.DataSource = this._srtConsTemplates;

            // Must run after binding, because it reads the binding source's Count.
            this.RefreshToolbar();
            // Subscribed only after the first fill, so later additions and removals rebuild the
            // list.
            this._vmArchive.ConsTemplates.CollectionChanged += this.OnConsTemplatesChanged;
        }

        private void fConsTemplates_FormClosing(object sender, FormClosingEventArgs e)
        {
            AppView.MainAddInMenu.RemoveMenu(this._mnMenuAddInArea);
            this.cmnuAddInTemplateClone?.Dispose();

            // The column layout is saved on every close, including closes during application exit.
            this._dgvConsSavedConfig.Save(this.dgvConsSaved);
            // While the application is exiting, the handler stays subscribed.
            if (!ExitManager.ExitInProcess())
            {
                this._vmArchive.ConsTemplates.CollectionChanged -= this.OnConsTemplatesChanged;
            }
        }

        private void mnSavedDelete_Click(object sender, EventArgs e)
        {
            this.DeleteSelectedCons();
        }

        private void mnSavedImport_Click(object sender, EventArgs e)
        {
            this.ImportSelectedCons();
        }

        private void mnSavedExport_Click(object sender, EventArgs e)
        {
            this.ExportSelectedCons();
        }

        private void mnuSavedShowProp_Click(object sender, EventArgs e)
        {
            // GetConsLight(null) uses the current selection and returns null after showing an
            // error. ShowPropSelectedCons ignores a null result.
            ConsLight consLight = AppView.Localizer.GetLocalConsignment(this.GetConsLight(null));
            this.ShowPropSelectedCons(consLight);
        }

        private void mnEditView_Click(object sender, EventArgs e)
        {
            AppView.DgvColumnsConfigShow(this.dgvConsSaved, this._viewConfigName);
        }

        private void mnEditName_Click(object sender, EventArgs e)
        {
            this.TemplateViewNameEdit();
        }

        /// <summary>
        /// The menu item, toolbar button, double-click and Enter all pass null, which means "use
        /// the selected row".
        /// </summary>
        private void mnSavedSelect_Click(object sender, EventArgs e)
        {
            this.SetSelectedCons(null);
        }

        private void dgvConsSaved_DoubleClick(object sender, EventArgs e)
        {
            this.SetSelectedCons(null);
        }

        private void dgvConsSaved_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Suppressing the key press keeps the grid's default Enter handling from moving
                // the current cell to the next row before the template opens.
                e.SuppressKeyPress = true;
                this.SetSelectedCons(null);
            }
        }

        private void dgvConsSaved_RowContextMenuStripNeeded(
            object sender, DataGridViewRowContextMenuStripNeededEventArgs e)
        {
            // Index -1 is the header row, which gets no menu.
            if (e.RowIndex == -1)
            {
                return;
            }

            // A right-click first moves the current position to the clicked row. With full-row
            // selection this also selects it, so the menu commands act on the row under the
            // pointer.
            consTitleElementBindingSource.Position = consTitleElementBindingSource.IndexOf(
                dgvConsSaved.Rows[e.RowIndex].DataBoundItem);

            if (dgvConsSaved.SelectedRows.Count > 0)
            {
                e.ContextMenuStrip = this.cmnuAddInTemplateClone;
            }
        }
        #endregion


        #region -- Help methods --

        /// <summary>
        /// Удаление коносаментов.
        /// </summary>
        private void DeleteSelectedCons()
        {
            if (dgvConsSaved.SelectedRows.Count == 0)
            {
                return;
            }

            // The question is shown only when the ExitConfirmation setting is on. Otherwise the
            // rows are deleted at once.
            if (App.AppCnf.ExitConfirmation
                && MessageBox.Show(this, CodeMsg.fConsTemplates_Delete, CodeMsg.Common_Attention,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // The items are collected before any removal, because each Remove raises
            // CollectionChanged. That rebuilds the bound list and changes SelectedRows while it
            // would still be being read.
            var rowsForDelete = new List<ConsTitleElement>();
            foreach (DataGridViewRow row in dgvConsSaved.SelectedRows)
            {
                if (row.DataBoundItem != null)
                {
                    rowsForDelete.Add((ConsTitleElement)row.DataBoundItem);
                }
            }

            rowsForDelete.ForEach(p => this._vmArchive.ConsTemplates.Remove(p));
        }

        /// <summary>
        ///  Импорт коносамента.
        /// </summary>
        private void ImportSelectedCons()
        {
            // The view model returns null when nothing is imported. The success message appears
            // only when the item is also added to the collection.
            ConsTitleElement item = this._vmArchive.ConsTemplateImport();

            if (item != null && this._vmArchive.TryConsTemplateAdd(item))
            {
                MessageBox.Show(CodeMsg.fConsTemplates_ImportOk, CodeMsg.fConsTemplates_Import, MessageBoxButtons.OK,
                    MessageBoxIcon.None);
            }
        }

        /// <summary> 
        /// Экспорт документа. 
        /// </summary>
        private void ExportSelectedCons()
        {
            // Export works on exactly one selected, bound row. Any other selection does nothing.
            if (dgvConsSaved.SelectedRows.Count != 1 || dgvConsSaved.SelectedRows[0].DataBoundItem == null)
            {
                return;
            }

            ConsTitleElement item = (ConsTitleElement)dgvConsSaved.SelectedRows[0].DataBoundItem;

            this._vmArchive.ConsTemplateExport(item);
        }

        /// <summary>
        /// Открыть диалог просмотра выбранной накладной.
        /// </summary>
        private void ShowPropSelectedCons(ConsLight consLight)
        {
            if (consLight == null)
            {
                return;
            }

            // When docked on the left, the properties window opens at the window's right edge,
            // level with its top, so it sits beside the list.
            if (this.DockState == DockState.DockLeft)
            {
                Rectangle bounds = this.GetBoundsIncludingAero();
                AppView.ConsPropertiesShow(consLight, new Point(bounds.Right, bounds.Top));
                return;
            }
            AppView.ConsPropertiesShow(consLight);
        }

        /// <summary>
        /// Переименовать выбранный коносамент.
        /// </summary>
        private void TemplateViewNameEdit()
        {
            ConsTitleElement item = this.GetConsTitleElement();
            if (item == null)
            {
                return;
            }

            // Continues only when the dialog returns OK with a result. The current sort is then
            // reapplied, because a new name can move the row, and the result is selected and
            // scrolled to the top.
            fConsSavePrompted view = AppView.ConsSavePromptedShow(item, 2, "");
            if (view.DialogResult != DialogResult.OK || view.ResultConsTitle == null)
            {
                return;
            }

            if (this._srtConsTemplates.SortDescriptions != null)
            {
                this._srtConsTemplates.ApplySort(this._srtConsTemplates.SortDescriptions);
            }
            consTitleElementBindingSource.Position = consTitleElementBindingSource.IndexOf(view.ResultConsTitle);
            dgvConsSaved.FirstDisplayedScrollingRowIndex = dgvConsSaved.SelectedRows[0].Index;
        }

        /// <summary>
        /// Выбрать сохраненный коносамент по двойному щелчку в списке
        /// </summary>
        private void SetSelectedCons(ConsTitleElement item)
        {
            ConsLight consLight = this.GetConsLight(item);
            if (consLight != null)
            {
                AppView.ConsInputShow(consLight, null);
            }
        }

        /// <summary>
        /// Возвращает коносамент по выделенной записи в списке.
        /// </summary>
        private ConsLight GetConsLight(ConsTitleElement item)
        {
            // A null argument falls back to the single selected row. GetConsTitleElement has
            // already shown an error when it returns null.
            if (item == null)
            {
                item = this.GetConsTitleElement();
            }
            if (item == null)
            {
                return null;
            }

            ConsLight consLight = item.GetLightObject();
            // ErrorLastName is checked after GetLightObject runs. A non-empty value is shown with
            // the recovery error text, and null is returned.
            if (string.IsNullOrEmpty(item.ErrorLastName))
            {
                return consLight;
            }

            MessageBox.Show(this, CodeMsg.fConsTemplates_RecoveryFatal + "\n" + item.ErrorLastName, CodeMsg.Common_Error,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            return null;
        }

        /// <summary>
        /// Выбранный элемент из списка.
        /// </summary>
        private ConsTitleElement GetConsTitleElement()
        {
            // Exactly one selected row with a bound item is required. For none, several or an
            // unbound row, the error message is shown here, so callers only check for null.
            if (dgvConsSaved.SelectedRows.Count == 1 && dgvConsSaved.SelectedRows[0].DataBoundItem != null)
            {
                return (ConsTitleElement)dgvConsSaved.SelectedRows[0].DataBoundItem;
            }
            MessageBox.Show(this, CodeMsg.fConsTemplates_CannotSelect, CodeMsg.Common_Error,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            return null;
        }

        /// <summary>
        /// Когда коллекция шаблонов коносаментов изменилась.
        /// </summary>
        private void OnConsTemplatesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove rebuild the bound copy. Replace, Move and Reset leave the grid
            // as it was.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add
                || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                BindingAdvancedList<ConsTitleElement> srtConsTemplates
                    = new BindingAdvancedList<ConsTitleElement>();
                foreach (ConsTitleElement item in this._vmArchive.ConsTemplates)
                {
                    srtConsTemplates.Add(item);
                }
                this._srtConsTemplates = srtConsTemplates;
                consTitleElementBindingSource.DataSource = this._srtConsTemplates;
                this.RefreshToolbar();
            }
        }

        /// <summary>
        /// Обновить список инструментов.
        /// </summary>
        private void RefreshToolbar()
        {
            // Enabled when the list has at least one item. Import and column settings are never
            // disabled here, and the row menu copy is not updated.
            bool isItems = this.consTitleElementBindingSource.Count > 0;
            this.tbtnSavedConsDelete.Enabled = isItems;
            this.tbtnSavedConsExport.Enabled = isItems;
            this.tbtnSavedConsProperties.Enabled = isItems;
            this.tbtnEditName.Enabled = isItems;
            this.tbtnSavedConsOpen.Enabled = isItems;
            this.mnSavedDelete.Enabled = isItems;
            this.mnSavedExport.Enabled = isItems;
            // The properties item is touched only while visible, because Load removes it from the
            // menu otherwise.
            if (this.tbtnSavedConsProperties.Visible)
            {
                this.mnSavedShowProp.Enabled = isItems;
            }
            this.mnEditName.Enabled = isItems;
            this.mnSavedSelect.Enabled = isItems;
        }

        /// <summary>
        /// Получить копию меню для выбранной строки
        /// (т.к. присваивать одно и то-же меню различным строкам
        /// нельзя, и приходится создавать копии).
        /// </summary>
        private ContextMenuStrip GetAddInMenuClone()
        {
            // Each item copies the text and image of its designer counterpart and calls the same
            // handler. Only the properties item is given the key "mnCalculationProp", which Load
            // uses to remove it.
            ContextMenuStrip cmnuClone = new ContextMenuStrip();

            cmnuClone.Items.AddRange(new ToolStripItem[]{
                new ToolStripMenuItem(this.mnSavedSelect.Text, this.mnSavedSelect.Image,
                    new EventHandler(this.mnSavedSelect_Click)),
                new ToolStripMenuItem(this.mnEditName.Text, this.mnEditName.Image,
                    new EventHandler(this.mnEditName_Click)),
                new ToolStripMenuItem(this.mnEditView.Text, this.mnEditView.Image,
                    new EventHandler(this.mnEditView_Click)),
                new ToolStripSeparator(),
                new ToolStripMenuItem(this.mnSavedShowProp.Text, this.mnSavedShowProp.Image,
                    new EventHandler(this.mnuSavedShowProp_Click),
                    "mnCalculationProp"),
                new ToolStripMenuItem(this.mnSavedExport.Text, this.mnSavedExport.Image,
                    new EventHandler(this.mnSavedExport_Click)),
                new ToolStripMenuItem(this.mnSavedImport.Text, this.mnSavedImport.Image,
                    new EventHandler(this.mnSavedImport_Click)),
                new ToolStripSeparator(),
                new ToolStripMenuItem(this.mnSavedDelete.Text, this.mnSavedDelete.Image,
                    new EventHandler(this.mnSavedDelete_Click))
            });

            return cmnuClone;
        }
        #endregion
    }
}
