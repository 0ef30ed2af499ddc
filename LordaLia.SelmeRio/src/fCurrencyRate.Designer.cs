namespace LordaLia.SelmeRio
{
    partial class fCurrencyRate
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fCurrencyRate));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.lblShort = new System.Windows.Forms.Label();
            this.currencyBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cmbCountry = new System.Windows.Forms.ComboBox();
            this.cmbCurrency = new System.Windows.Forms.ComboBox();
            this.tlbMain = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tlbFilter = new System.Windows.Forms.ToolStripButton();
            this.tlbDateFrom = new Owl.Windows.Forms.ToolStripDateTime();
            this.tlbDateTo = new Owl.Windows.Forms.ToolStripDateTime();
            this.tlbLast = new System.Windows.Forms.ToolStripButton();
            this.tlbExecute = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tlbUpdate = new System.Windows.Forms.ToolStripDropDownButton();
            this.mnRateCurrentDate = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnRatesUpdateInstall = new System.Windows.Forms.ToolStripMenuItem();
            this.btnExit = new System.Windows.Forms.Button();
            this.dgvRate = new System.Windows.Forms.DataGridView();
            this.dateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.valueFromDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.currencyFromDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.valueToDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.currencyToDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.countryDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sourceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.idDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.currencyRateBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.miniToolStrip = new System.Windows.Forms.ToolStrip();
            this.cmnuMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnShowDoc = new System.Windows.Forms.ToolStripMenuItem();
            this.currencyRateBindingSourceWork = new System.Windows.Forms.BindingSource(this.components);
            this.countryBindingSourceWork = new System.Windows.Forms.BindingSource(this.components);
            this.currencyBindingSourceWork = new System.Windows.Forms.BindingSource(this.components);
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyBindingSource)).BeginInit();
            this.tlbMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currencyRateBindingSource)).BeginInit();
            this.cmnuMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyRateBindingSourceWork)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.countryBindingSourceWork)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currencyBindingSourceWork)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.lblShort);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.cmbCountry);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.cmbCurrency);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.tlbMain);
            this.toolStripContainer1.ContentPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripContainer1.TopToolStripPanelVisible = false;
            // 
            // lblShort
            // 
            resources.ApplyResources(this.lblShort, "lblShort");
            this.lblShort.BackColor = System.Drawing.Color.Transparent;
            this.lblShort.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.currencyBindingSource, "AbbreviationLat", true));
            this.lblShort.ForeColor = System.Drawing.Color.White;
            this.lblShort.Name = "lblShort";
            // 
            // currencyBindingSource
            // 
            this.currencyBindingSource.DataSource = typeof(LordaLia.SelmeRio.DataModel.Currency);
            // 
            // cmbCountry
            // 
            this.cmbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCountry.DropDownWidth = 200;
            resources.ApplyResources(this.cmbCountry, "cmbCountry");
            this.cmbCountry.FormattingEnabled = true;
            this.cmbCountry.Name = "cmbCountry";
            // 
            // cmbCurrency
            // 
            this.cmbCurrency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCurrency.DropDownWidth = 230;
            resources.ApplyResources(this.cmbCurrency, "cmbCurrency");
            this.cmbCurrency.FormattingEnabled = true;
            this.cmbCurrency.Name = "cmbCurrency";
            // 
            // tlbMain
            // 
            this.tlbMain.GripMargin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.tlbMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlbMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.tlbFilter,
            this.tlbDateFrom,
            this.tlbDateTo,
            this.tlbLast,
            this.tlbExecute,
            this.toolStripSeparator2,
            this.tlbUpdate});
            resources.ApplyResources(this.tlbMain, "tlbMain");
            this.tlbMain.Name = "tlbMain";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tlbFilter
            // 
            this.tlbFilter.CheckOnClick = true;
            this.tlbFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlbFilter.Image = global::LordaLia.SelmeRio.Properties.Resources.Filter;
            resources.ApplyResources(this.tlbFilter, "tlbFilter");
            this.tlbFilter.Name = "tlbFilter";
            this.tlbFilter.CheckedChanged += new System.EventHandler(this.tlbFilter_CheckedChanged);
            // 
            // tlbDateFrom
            // 
            resources.ApplyResources(this.tlbDateFrom, "tlbDateFrom");
            this.tlbDateFrom.AutoToolTip = true;
            this.tlbDateFrom.Name = "tlbDateFrom";
            // 
            // tlbDateTo
            // 
            resources.ApplyResources(this.tlbDateTo, "tlbDateTo");
            this.tlbDateTo.AutoToolTip = true;
            this.tlbDateTo.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.tlbDateTo.Name = "tlbDateTo";
            // 
            // tlbLast
            // 
            this.tlbLast.CheckOnClick = true;
            this.tlbLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tlbLast, "tlbLast");
            this.tlbLast.Image = global::LordaLia.SelmeRio.Properties.Resources.Check;
            this.tlbLast.Name = "tlbLast";
            // 
            // tlbExecute
            // 
            this.tlbExecute.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tlbExecute, "tlbExecute");
            this.tlbExecute.Image = global::LordaLia.SelmeRio.Properties.Resources.Execute;
            this.tlbExecute.Name = "tlbExecute";
            this.tlbExecute.Click += new System.EventHandler(this.OnFilterExecute);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tlbUpdate
            // 
            this.tlbUpdate.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tlbUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlbUpdate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnRateCurrentDate,
            this.toolStripSeparator4,
            this.mnRatesUpdateInstall});
            this.tlbUpdate.Image = global::LordaLia.SelmeRio.Properties.Resources.UpdateRates;
            resources.ApplyResources(this.tlbUpdate, "tlbUpdate");
            this.tlbUpdate.Margin = new System.Windows.Forms.Padding(2, 1, 10, 2);
            this.tlbUpdate.Name = "tlbUpdate";
            this.tlbUpdate.Click += new System.EventHandler(this.mnUpdate_Click);
            // 
            // mnRateCurrentDate
            // 
            resources.ApplyResources(this.mnRateCurrentDate, "mnRateCurrentDate");
            this.mnRateCurrentDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mnRateCurrentDate.Name = "mnRateCurrentDate";
            this.mnRateCurrentDate.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.mnRateCurrentDate.ReadOnly = true;
            this.mnRateCurrentDate.ShortcutsEnabled = false;
            this.mnRateCurrentDate.Tag = "";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // mnRatesUpdateInstall
            // 
            this.mnRatesUpdateInstall.Name = "mnRatesUpdateInstall";
            resources.ApplyResources(this.mnRatesUpdateInstall, "mnRatesUpdateInstall");
            this.mnRatesUpdateInstall.Click += new System.EventHandler(this.mnUpdate_Click);
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.Name = "btnExit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.OnExit);
            // 
            // dgvRate
            // 
            this.dgvRate.AllowUserToAddRows = false;
            this.dgvRate.AllowUserToDeleteRows = false;
            this.dgvRate.AllowUserToResizeColumns = false;
            this.dgvRate.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgvRate, "dgvRate");
            this.dgvRate.AutoGenerateColumns = false;
            this.dgvRate.BackgroundColor = System.Drawing.Color.White;
            this.dgvRate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvRate.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvRate.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvRate.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dateDataGridViewTextBoxColumn,
            this.valueFromDataGridViewTextBoxColumn,
            this.currencyFromDataGridViewTextBoxColumn,
            this.valueToDataGridViewTextBoxColumn,
            this.currencyToDataGridViewTextBoxColumn,
            this.countryDataGridViewTextBoxColumn,
            this.sourceDataGridViewTextBoxColumn,
            this.idDataGridViewTextBoxColumn});
            this.dgvRate.DataSource = this.currencyRateBindingSource;
            this.dgvRate.MultiSelect = false;
            this.dgvRate.Name = "dgvRate";
            this.dgvRate.RowHeadersVisible = false;
            this.dgvRate.RowTemplate.Height = 18;
            this.dgvRate.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvRate.ShowCellToolTips = false;
            this.dgvRate.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvRate_CellFormatting);
            this.dgvRate.RowContextMenuStripNeeded += new System.Windows.Forms.DataGridViewRowContextMenuStripNeededEventHandler(this.OnRowContextMenuStripNeeded);
            this.dgvRate.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvRate_RowPostPaint);
            this.dgvRate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvRate_KeyDown);
            this.dgvRate.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dgvRate_MouseDoubleClick);
            // 
            // dateDataGridViewTextBoxColumn
            // 
            this.dateDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dateDataGridViewTextBoxColumn.DataPropertyName = "Date";
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.MintCream;
            dataGridViewCellStyle1.Format = "dd.MM.yyyy";
            this.dateDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dateDataGridViewTextBoxColumn, "dateDataGridViewTextBoxColumn");
            this.dateDataGridViewTextBoxColumn.Name = "dateDataGridViewTextBoxColumn";
            this.dateDataGridViewTextBoxColumn.ReadOnly = true;
            this.dateDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // valueFromDataGridViewTextBoxColumn
            // 
            this.valueFromDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.valueFromDataGridViewTextBoxColumn.DataPropertyName = "ValueFrom";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.valueFromDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.valueFromDataGridViewTextBoxColumn, "valueFromDataGridViewTextBoxColumn");
            this.valueFromDataGridViewTextBoxColumn.Name = "valueFromDataGridViewTextBoxColumn";
            this.valueFromDataGridViewTextBoxColumn.ReadOnly = true;
            this.valueFromDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.valueFromDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // currencyFromDataGridViewTextBoxColumn
            // 
            this.currencyFromDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.currencyFromDataGridViewTextBoxColumn.DataPropertyName = "CurrencyFrom";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.currencyFromDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.currencyFromDataGridViewTextBoxColumn, "currencyFromDataGridViewTextBoxColumn");
            this.currencyFromDataGridViewTextBoxColumn.Name = "currencyFromDataGridViewTextBoxColumn";
            this.currencyFromDataGridViewTextBoxColumn.ReadOnly = true;
            this.currencyFromDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.currencyFromDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // valueToDataGridViewTextBoxColumn
            // 
            this.valueToDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.valueToDataGridViewTextBoxColumn.DataPropertyName = "ValueTo";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.valueToDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.valueToDataGridViewTextBoxColumn, "valueToDataGridViewTextBoxColumn");
            this.valueToDataGridViewTextBoxColumn.Name = "valueToDataGridViewTextBoxColumn";
            this.valueToDataGridViewTextBoxColumn.ReadOnly = true;
            this.valueToDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.valueToDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // currencyToDataGridViewTextBoxColumn
            // 
            this.currencyToDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.currencyToDataGridViewTextBoxColumn.DataPropertyName = "CurrencyTo";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.currencyToDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.currencyToDataGridViewTextBoxColumn, "currencyToDataGridViewTextBoxColumn");
            this.currencyToDataGridViewTextBoxColumn.Name = "currencyToDataGridViewTextBoxColumn";
            this.currencyToDataGridViewTextBoxColumn.ReadOnly = true;
            this.currencyToDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.currencyToDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // countryDataGridViewTextBoxColumn
            // 
            this.countryDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.countryDataGridViewTextBoxColumn.DataPropertyName = "Country";
            resources.ApplyResources(this.countryDataGridViewTextBoxColumn, "countryDataGridViewTextBoxColumn");
            this.countryDataGridViewTextBoxColumn.Name = "countryDataGridViewTextBoxColumn";
            this.countryDataGridViewTextBoxColumn.ReadOnly = true;
            this.countryDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // sourceDataGridViewTextBoxColumn
            // 
            this.sourceDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.sourceDataGridViewTextBoxColumn.DataPropertyName = "Source";
            resources.ApplyResources(this.sourceDataGridViewTextBoxColumn, "sourceDataGridViewTextBoxColumn");
            this.sourceDataGridViewTextBoxColumn.Name = "sourceDataGridViewTextBoxColumn";
            this.sourceDataGridViewTextBoxColumn.ReadOnly = true;
            this.sourceDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.sourceDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // idDataGridViewTextBoxColumn
            // 
            this.idDataGridViewTextBoxColumn.DataPropertyName = "Id";
            resources.ApplyResources(this.idDataGridViewTextBoxColumn, "idDataGridViewTextBoxColumn");
            this.idDataGridViewTextBoxColumn.Name = "idDataGridViewTextBoxColumn";
            // 
            // currencyRateBindingSource
            // 
            this.currencyRateBindingSource.DataSource = typeof(LordaLia.SelmeRio.DataModel.CurrencyRate);
            // 
            // miniToolStrip
            // 
            resources.ApplyResources(this.miniToolStrip, "miniToolStrip");
            this.miniToolStrip.CanOverflow = false;
            this.miniToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.miniToolStrip.Name = "miniToolStrip";
            // 
            // cmnuMain
            // 
            this.cmnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnShowDoc});
            this.cmnuMain.Name = "contextMenuStrip1";
            resources.ApplyResources(this.cmnuMain, "cmnuMain");
            // 
            // mnShowDoc
            // 
            this.mnShowDoc.Name = "mnShowDoc";
            resources.ApplyResources(this.mnShowDoc, "mnShowDoc");
            this.mnShowDoc.Click += new System.EventHandler(this.OnRowContextMenuClick);
            // 
            // currencyRateBindingSourceWork
            // 
            this.currencyRateBindingSourceWork.AllowNew = false;
            this.currencyRateBindingSourceWork.DataSource = typeof(LordaLia.SelmeRio.DataModel.CurrencyRate);
            // 
            // countryBindingSourceWork
            // 
            this.countryBindingSourceWork.AllowNew = false;
            this.countryBindingSourceWork.DataSource = typeof(LordaLia.SelmeRio.DataModel.Country);
            // 
            // currencyBindingSourceWork
            // 
            this.currencyBindingSourceWork.AllowNew = false;
            this.currencyBindingSourceWork.DataSource = typeof(LordaLia.SelmeRio.DataModel.Currency);
            // 
            // fCurrencyRate
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.dgvRate);
            this.Controls.Add(this.toolStripContainer1);
            this.MaximizeBox = false;
            this.Name = "fCurrencyRate";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyBindingSource)).EndInit();
            this.tlbMain.ResumeLayout(false);
            this.tlbMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currencyRateBindingSource)).EndInit();
            this.cmnuMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.currencyRateBindingSourceWork)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.countryBindingSourceWork)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currencyBindingSourceWork)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.BindingSource currencyBindingSource;
        private System.Windows.Forms.DataGridView dgvRate;
        private System.Windows.Forms.BindingSource currencyRateBindingSource;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip miniToolStrip;
        private System.Windows.Forms.ToolStrip tlbMain;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private Owl.Windows.Forms.ToolStripDateTime tlbDateFrom;
        private Owl.Windows.Forms.ToolStripDateTime tlbDateTo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label lblShort;
        private System.Windows.Forms.ComboBox cmbCountry;
        private System.Windows.Forms.ComboBox cmbCurrency;
        private System.Windows.Forms.ToolStripButton tlbFilter;
        private System.Windows.Forms.ToolStripButton tlbExecute;
        private System.Windows.Forms.ToolStripButton tlbLast;
        private System.Windows.Forms.ContextMenuStrip cmnuMain;
        private System.Windows.Forms.ToolStripMenuItem mnShowDoc;
        private System.Windows.Forms.BindingSource currencyRateBindingSourceWork;
        private System.Windows.Forms.BindingSource countryBindingSourceWork;
        private System.Windows.Forms.BindingSource currencyBindingSourceWork;
        private System.Windows.Forms.ToolStripDropDownButton tlbUpdate;
        private System.Windows.Forms.ToolStripTextBox mnRateCurrentDate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mnRatesUpdateInstall;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn valueFromDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn currencyFromDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn valueToDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn currencyToDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn countryDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sourceDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn idDataGridViewTextBoxColumn;
    }
}
