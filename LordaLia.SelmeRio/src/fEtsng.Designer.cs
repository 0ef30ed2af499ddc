namespace LordaLia.SelmeRio
{
    partial class fEtsng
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fEtsng));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.etsngElementBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.btnClear = new System.Windows.Forms.Button();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.tlbMain = new System.Windows.Forms.ToolStrip();
            this.cmbRwAdmin = new LordaLia.SelmeRio.OwlWindowsForms.ToolStripComboBox();
            this.tbtnEtsng = new System.Windows.Forms.ToolStripButton();
            this.tbtnTranslation = new System.Windows.Forms.ToolStripButton();
            this.tbtnGng = new System.Windows.Forms.ToolStripButton();
            this.rwAdminBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gngElementBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.pnlDown = new System.Windows.Forms.Panel();
            this.txtDetail = new System.Windows.Forms.TextBox();
            this.btnDetail = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.pnlEtsng = new System.Windows.Forms.Panel();
            this.dgvEtsng = new System.Windows.Forms.DataGridView();
            this.eTSNGDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.weightMinDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tariffClassDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cargoClassDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dangerClassDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dangerSubClassDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rollingStockIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvGng = new System.Windows.Forms.DataGridView();
            this.gNGDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ettDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlTop = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.etsngElementBindingSource)).BeginInit();
            this.tlbMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rwAdminBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gngElementBindingSource)).BeginInit();
            this.pnlDown.SuspendLayout();
            this.pnlEtsng.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEtsng)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGng)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // etsngElementBindingSource
            // 
            this.etsngElementBindingSource.AllowNew = false;
            this.etsngElementBindingSource.DataSource = typeof(LordaLia.SelmeRio.DataModel.EtsngElement);
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.FlatAppearance.BorderSize = 0;
            this.btnClear.Image = global::LordaLia.SelmeRio.Properties.Resources.Eraser;
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // txtSearch
            // 
            resources.ApplyResources(this.txtSearch, "txtSearch");
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
            // 
            // tlbMain
            // 
            this.tlbMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlbMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmbRwAdmin,
            this.tbtnEtsng,
            this.tbtnTranslation,
            this.tbtnGng});
            resources.ApplyResources(this.tlbMain, "tlbMain");
            this.tlbMain.Name = "tlbMain";
            // 
            // cmbRwAdmin
            // 
            resources.ApplyResources(this.cmbRwAdmin, "cmbRwAdmin");
            this.cmbRwAdmin.DataSource = null;
            this.cmbRwAdmin.DisplayMember = "RwAdminId";
            this.cmbRwAdmin.Margin = new System.Windows.Forms.Padding(5, 0, 10, 0);
            this.cmbRwAdmin.Name = "cmbRwAdmin";
            this.cmbRwAdmin.ValueMember = "RwAdminId";
            // 
            // tbtnEtsng
            // 
            this.tbtnEtsng.Image = global::LordaLia.SelmeRio.Properties.Resources.ETCHG;
            resources.ApplyResources(this.tbtnEtsng, "tbtnEtsng");
            this.tbtnEtsng.Name = "tbtnEtsng";
            this.tbtnEtsng.CheckedChanged += new System.EventHandler(this.OnSetActualClassifier);
            this.tbtnEtsng.Click += new System.EventHandler(this.tbtnEtsngGng_Click);
            // 
            // tbtnTranslation
            // 
            this.tbtnTranslation.CheckOnClick = true;
            this.tbtnTranslation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbtnTranslation, "tbtnTranslation");
            this.tbtnTranslation.Margin = new System.Windows.Forms.Padding(10, 1, 10, 2);
            this.tbtnTranslation.Name = "tbtnTranslation";
            this.tbtnTranslation.CheckedChanged += new System.EventHandler(this.tbtnTranslation_CheckedChanged);
            // 
            // tbtnGng
            // 
            this.tbtnGng.Image = global::LordaLia.SelmeRio.Properties.Resources.GHG;
            resources.ApplyResources(this.tbtnGng, "tbtnGng");
            this.tbtnGng.Name = "tbtnGng";
            this.tbtnGng.CheckedChanged += new System.EventHandler(this.OnSetActualClassifier);
            this.tbtnGng.Click += new System.EventHandler(this.tbtnEtsngGng_Click);
            // 
            // rwAdminBindingSource
            // 
            this.rwAdminBindingSource.DataSource = typeof(LordaLia.SelmeRio.DataModel.RwAdmin);
            // 
            // gngElementBindingSource
            // 
            this.gngElementBindingSource.AllowNew = false;
            this.gngElementBindingSource.DataSource = typeof(LordaLia.SelmeRio.DataModel.GngElement);
            // 
            // pnlDown
            // 
            this.pnlDown.Controls.Add(this.txtDetail);
            this.pnlDown.Controls.Add(this.btnDetail);
            this.pnlDown.Controls.Add(this.btnCancel);
            this.pnlDown.Controls.Add(this.btnOk);
            resources.ApplyResources(this.pnlDown, "pnlDown");
            this.pnlDown.Name = "pnlDown";
            // 
            // txtDetail
            // 
            resources.ApplyResources(this.txtDetail, "txtDetail");
            this.txtDetail.Name = "txtDetail";
            this.txtDetail.ReadOnly = true;
            // 
            // btnDetail
            // 
            resources.ApplyResources(this.btnDetail, "btnDetail");
            this.btnDetail.Name = "btnDetail";
            this.btnDetail.UseVisualStyleBackColor = true;
            this.btnDetail.Click += new System.EventHandler(this.btnDetail_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // pnlEtsng
            // 
            this.pnlEtsng.Controls.Add(this.dgvEtsng);
            this.pnlEtsng.Controls.Add(this.dgvGng);
            resources.ApplyResources(this.pnlEtsng, "pnlEtsng");
            this.pnlEtsng.Name = "pnlEtsng";
            // 
            // dgvEtsng
            // 
            this.dgvEtsng.AllowUserToAddRows = false;
            this.dgvEtsng.AllowUserToDeleteRows = false;
            this.dgvEtsng.AllowUserToOrderColumns = true;
            this.dgvEtsng.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgvEtsng, "dgvEtsng");
            this.dgvEtsng.AutoGenerateColumns = false;
            this.dgvEtsng.BackgroundColor = System.Drawing.Color.White;
            this.dgvEtsng.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvEtsng.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvEtsng.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvEtsng.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.eTSNGDataGridViewTextBoxColumn,
            this.weightMinDataGridViewTextBoxColumn,
            this.tariffClassDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.cargoClassDataGridViewTextBoxColumn,
            this.dangerClassDataGridViewTextBoxColumn,
            this.dangerSubClassDataGridViewTextBoxColumn,
            this.rollingStockIdDataGridViewTextBoxColumn});
            this.dgvEtsng.DataSource = this.etsngElementBindingSource;
            this.dgvEtsng.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvEtsng.GridColor = System.Drawing.Color.DimGray;
            this.dgvEtsng.MultiSelect = false;
            this.dgvEtsng.Name = "dgvEtsng";
            this.dgvEtsng.ReadOnly = true;
            this.dgvEtsng.RowHeadersVisible = false;
            this.dgvEtsng.RowTemplate.Height = 18;
            this.dgvEtsng.RowTemplate.ReadOnly = true;
            this.dgvEtsng.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvEtsng.ShowCellToolTips = false;
            this.dgvEtsng.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvEtsng_CellDoubleClick);
            this.dgvEtsng.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvEtsng_CellFormatting);
            this.dgvEtsng.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvEtsng_ColumnHeaderMouseClick);
            this.dgvEtsng.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvEtsng_KeyDown);
            // 
            // eTSNGDataGridViewTextBoxColumn
            // 
            this.eTSNGDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.eTSNGDataGridViewTextBoxColumn.DataPropertyName = "ETSNG";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.MintCream;
            dataGridViewCellStyle1.Format = "000000";
            this.eTSNGDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.eTSNGDataGridViewTextBoxColumn, "eTSNGDataGridViewTextBoxColumn");
            this.eTSNGDataGridViewTextBoxColumn.Name = "eTSNGDataGridViewTextBoxColumn";
            this.eTSNGDataGridViewTextBoxColumn.ReadOnly = true;
            this.eTSNGDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // weightMinDataGridViewTextBoxColumn
            // 
            this.weightMinDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.weightMinDataGridViewTextBoxColumn.DataPropertyName = "WeightMin";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.NullValue = null;
            this.weightMinDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.weightMinDataGridViewTextBoxColumn, "weightMinDataGridViewTextBoxColumn");
            this.weightMinDataGridViewTextBoxColumn.Name = "weightMinDataGridViewTextBoxColumn";
            this.weightMinDataGridViewTextBoxColumn.ReadOnly = true;
            this.weightMinDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.weightMinDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tariffClassDataGridViewTextBoxColumn
            // 
            this.tariffClassDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.tariffClassDataGridViewTextBoxColumn.DataPropertyName = "TariffClass";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.tariffClassDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.tariffClassDataGridViewTextBoxColumn, "tariffClassDataGridViewTextBoxColumn");
            this.tariffClassDataGridViewTextBoxColumn.Name = "tariffClassDataGridViewTextBoxColumn";
            this.tariffClassDataGridViewTextBoxColumn.ReadOnly = true;
            this.tariffClassDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.tariffClassDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            resources.ApplyResources(this.nameDataGridViewTextBoxColumn, "nameDataGridViewTextBoxColumn");
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // cargoClassDataGridViewTextBoxColumn
            // 
            this.cargoClassDataGridViewTextBoxColumn.DataPropertyName = "CargoClass";
            resources.ApplyResources(this.cargoClassDataGridViewTextBoxColumn, "cargoClassDataGridViewTextBoxColumn");
            this.cargoClassDataGridViewTextBoxColumn.Name = "cargoClassDataGridViewTextBoxColumn";
            this.cargoClassDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dangerClassDataGridViewTextBoxColumn
            // 
            this.dangerClassDataGridViewTextBoxColumn.DataPropertyName = "DangerClass";
            resources.ApplyResources(this.dangerClassDataGridViewTextBoxColumn, "dangerClassDataGridViewTextBoxColumn");
            this.dangerClassDataGridViewTextBoxColumn.Name = "dangerClassDataGridViewTextBoxColumn";
            this.dangerClassDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dangerSubClassDataGridViewTextBoxColumn
            // 
            this.dangerSubClassDataGridViewTextBoxColumn.DataPropertyName = "DangerSubClass";
            resources.ApplyResources(this.dangerSubClassDataGridViewTextBoxColumn, "dangerSubClassDataGridViewTextBoxColumn");
            this.dangerSubClassDataGridViewTextBoxColumn.Name = "dangerSubClassDataGridViewTextBoxColumn";
            this.dangerSubClassDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // rollingStockIdDataGridViewTextBoxColumn
            // 
            this.rollingStockIdDataGridViewTextBoxColumn.DataPropertyName = "RollingStockId";
            resources.ApplyResources(this.rollingStockIdDataGridViewTextBoxColumn, "rollingStockIdDataGridViewTextBoxColumn");
            this.rollingStockIdDataGridViewTextBoxColumn.Name = "rollingStockIdDataGridViewTextBoxColumn";
            this.rollingStockIdDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dgvGng
            // 
            this.dgvGng.AllowUserToAddRows = false;
            this.dgvGng.AllowUserToDeleteRows = false;
            this.dgvGng.AllowUserToOrderColumns = true;
            this.dgvGng.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgvGng, "dgvGng");
            this.dgvGng.AutoGenerateColumns = false;
            this.dgvGng.BackgroundColor = System.Drawing.Color.White;
            this.dgvGng.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvGng.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvGng.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvGng.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.gNGDataGridViewTextBoxColumn,
            this.ettDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn1});
            this.dgvGng.DataSource = this.gngElementBindingSource;
            this.dgvGng.GridColor = System.Drawing.Color.DimGray;
            this.dgvGng.MultiSelect = false;
            this.dgvGng.Name = "dgvGng";
            this.dgvGng.ReadOnly = true;
            this.dgvGng.RowHeadersVisible = false;
            this.dgvGng.RowTemplate.Height = 18;
            this.dgvGng.RowTemplate.ReadOnly = true;
            this.dgvGng.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvGng.ShowCellToolTips = false;
            this.dgvGng.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvGng_CellDoubleClick);
            this.dgvGng.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvGng_ColumnHeaderMouseClick);
            this.dgvGng.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvGng_KeyDown);
            // 
            // gNGDataGridViewTextBoxColumn
            // 
            this.gNGDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.gNGDataGridViewTextBoxColumn.DataPropertyName = "GNG";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.Format = "00000000";
            this.gNGDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.gNGDataGridViewTextBoxColumn, "gNGDataGridViewTextBoxColumn");
            this.gNGDataGridViewTextBoxColumn.Name = "gNGDataGridViewTextBoxColumn";
            this.gNGDataGridViewTextBoxColumn.ReadOnly = true;
            this.gNGDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // ettDataGridViewTextBoxColumn
            // 
            this.ettDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ettDataGridViewTextBoxColumn.DataPropertyName = "Ett";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ettDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.ettDataGridViewTextBoxColumn, "ettDataGridViewTextBoxColumn");
            this.ettDataGridViewTextBoxColumn.Name = "ettDataGridViewTextBoxColumn";
            this.ettDataGridViewTextBoxColumn.ReadOnly = true;
            this.ettDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ettDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // nameDataGridViewTextBoxColumn1
            // 
            this.nameDataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn1.DataPropertyName = "Name";
            resources.ApplyResources(this.nameDataGridViewTextBoxColumn1, "nameDataGridViewTextBoxColumn1");
            this.nameDataGridViewTextBoxColumn1.Name = "nameDataGridViewTextBoxColumn1";
            this.nameDataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.LightYellow;
            this.pnlTop.Controls.Add(this.tlbMain);
            this.pnlTop.Controls.Add(this.txtSearch);
            this.pnlTop.Controls.Add(this.btnClear);
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Name = "pnlTop";
            // 
            // fEtsng
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.pnlEtsng);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlDown);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "fEtsng";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fEtsng_FormClosing);
            this.Load += new System.EventHandler(this.fEtsng_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.fEtsng_KeyPress);
            ((System.ComponentModel.ISupportInitialize)(this.etsngElementBindingSource)).EndInit();
            this.tlbMain.ResumeLayout(false);
            this.tlbMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rwAdminBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gngElementBindingSource)).EndInit();
            this.pnlDown.ResumeLayout(false);
            this.pnlDown.PerformLayout();
            this.pnlEtsng.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvEtsng)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGng)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ToolStrip tlbMain;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.BindingSource etsngElementBindingSource;
        private System.Windows.Forms.BindingSource gngElementBindingSource;
        private System.Windows.Forms.ToolStripButton tbtnTranslation;
        private System.Windows.Forms.Panel pnlDown;
        private System.Windows.Forms.TextBox txtDetail;
        private System.Windows.Forms.Button btnDetail;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Panel pnlEtsng;
        private System.Windows.Forms.DataGridView dgvEtsng;
        private System.Windows.Forms.DataGridView dgvGng;
        private LordaLia.SelmeRio.OwlWindowsForms.ToolStripComboBox cmbRwAdmin;
        private System.Windows.Forms.BindingSource rwAdminBindingSource;
        private System.Windows.Forms.ToolStripButton tbtnEtsng;
        private System.Windows.Forms.ToolStripButton tbtnGng;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.DataGridViewTextBoxColumn eTSNGDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn weightMinDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn tariffClassDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn cargoClassDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dangerClassDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dangerSubClassDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn rollingStockIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn gNGDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ettDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn1;
    }
}
