using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LordaLia.SelmeRio.Properties;

namespace LordaLia.SelmeRio
{
    partial class fDangerClassifier
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fDangerClassifier));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            btnCancel = new Button();
            btnOk = new Button();
            tbClassifier = new TabControl();
            tbpUn = new TabPage();
            btnClear = new Button();
            dgvUn = new DataGridView();
            dangerUnCodeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dangerClassDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dangerSubClassDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dangerMarkDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            prohibitedDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            nameFullDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            imageDataGridViewImageColumn = new DataGridViewImageColumn();
            dangerUnElementBindingSource = new BindingSource(components);
            txtSearch = new TextBox();
            tbpGeneral = new TabPage();
            lblDetail = new Label();
            trvClassifier = new TreeView();
            pnlExt = new Panel();
            btnDescription = new Button();
            txtProhibited = new TextBox();
            txtDangerMark = new TextBox();
            label9 = new Label();
            label8 = new Label();
            tbClassifier.SuspendLayout();
            tbpUn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvUn).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dangerUnElementBindingSource).BeginInit();
            tbpGeneral.SuspendLayout();
            pnlExt.SuspendLayout();
            SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnOk
            // 
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.Name = "btnOk";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += btnOk_Click;
            // 
            // tbClassifier
            // 
            resources.ApplyResources(tbClassifier, "tbClassifier");
            tbClassifier.Controls.Add(tbpUn);
            tbClassifier.Controls.Add(tbpGeneral);
            tbClassifier.Name = "tbClassifier";
            tbClassifier.SelectedIndex = 0;
            tbClassifier.Selected += tbClassifier_Selected;
            // 
            // tbpUn
            // 
            tbpUn.BackColor = Color.LightSteelBlue;
            tbpUn.Controls.Add(btnClear);
            tbpUn.Controls.Add(dgvUn);
            tbpUn.Controls.Add(txtSearch);
            tbpUn.ForeColor = Color.Black;
            resources.ApplyResources(tbpUn, "tbpUn");
            tbpUn.Name = "tbpUn";
            // 
            // btnClear
            // 
            resources.ApplyResources(btnClear, "btnClear");
            btnClear.BackColor = Color.Transparent;
            btnClear.FlatAppearance.BorderSize = 0;
            btnClear.FlatAppearance.MouseOverBackColor = Color.Gold;
            btnClear.Image = Resources.Eraser;
            btnClear.Name = "btnClear";
            btnClear.UseVisualStyleBackColor = false;
            btnClear.Click += btnClear_Click;
            // 
            // dgvUn
            // 
            dgvUn.AllowUserToAddRows = false;
            dgvUn.AllowUserToDeleteRows = false;
            dgvUn.AllowUserToOrderColumns = true;
            dgvUn.AllowUserToResizeColumns = false;
            dgvUn.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = Color.Gainsboro;
            dgvUn.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(dgvUn, "dgvUn");
            dgvUn.AutoGenerateColumns = false;
            dgvUn.BackgroundColor = Color.White;
            dgvUn.BorderStyle = BorderStyle.None;
            dgvUn.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dgvUn.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvUn.Columns.AddRange(new DataGridViewColumn[] { dangerUnCodeDataGridViewTextBoxColumn, dangerClassDataGridViewTextBoxColumn, dangerSubClassDataGridViewTextBoxColumn, nameDataGridViewTextBoxColumn, dangerMarkDataGridViewTextBoxColumn, prohibitedDataGridViewTextBoxColumn, nameFullDataGridViewTextBoxColumn, imageDataGridViewImageColumn });
            dgvUn.DataSource = dangerUnElementBindingSource;
            dgvUn.MultiSelect = false;
            dgvUn.Name = "dgvUn";
            dgvUn.ReadOnly = true;
            dgvUn.RowHeadersVisible = false;
            dgvUn.RowTemplate.Height = 18;
            dgvUn.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvUn.SelectionChanged += dgvUn_SelectionChanged;
            dgvUn.DoubleClick += dgvUn_DoubleClick;
            // 
            // dangerUnCodeDataGridViewTextBoxColumn
            // 
            dangerUnCodeDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dangerUnCodeDataGridViewTextBoxColumn.DataPropertyName = "DangerUnCode";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dangerUnCodeDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(dangerUnCodeDataGridViewTextBoxColumn, "dangerUnCodeDataGridViewTextBoxColumn");
            dangerUnCodeDataGridViewTextBoxColumn.Name = "dangerUnCodeDataGridViewTextBoxColumn";
            dangerUnCodeDataGridViewTextBoxColumn.ReadOnly = true;
            dangerUnCodeDataGridViewTextBoxColumn.Resizable = DataGridViewTriState.False;
            // 
            // dangerClassDataGridViewTextBoxColumn
            // 
            dangerClassDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dangerClassDataGridViewTextBoxColumn.DataPropertyName = "DangerClass";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleRight;
            dangerClassDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(dangerClassDataGridViewTextBoxColumn, "dangerClassDataGridViewTextBoxColumn");
            dangerClassDataGridViewTextBoxColumn.Name = "dangerClassDataGridViewTextBoxColumn";
            dangerClassDataGridViewTextBoxColumn.ReadOnly = true;
            dangerClassDataGridViewTextBoxColumn.Resizable = DataGridViewTriState.False;
            dangerClassDataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dangerSubClassDataGridViewTextBoxColumn
            // 
            dangerSubClassDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dangerSubClassDataGridViewTextBoxColumn.DataPropertyName = "DangerSubClass";
            resources.ApplyResources(dangerSubClassDataGridViewTextBoxColumn, "dangerSubClassDataGridViewTextBoxColumn");
            dangerSubClassDataGridViewTextBoxColumn.Name = "dangerSubClassDataGridViewTextBoxColumn";
            dangerSubClassDataGridViewTextBoxColumn.ReadOnly = true;
            dangerSubClassDataGridViewTextBoxColumn.Resizable = DataGridViewTriState.False;
            dangerSubClassDataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            resources.ApplyResources(nameDataGridViewTextBoxColumn, "nameDataGridViewTextBoxColumn");
            nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dangerMarkDataGridViewTextBoxColumn
            // 
            dangerMarkDataGridViewTextBoxColumn.DataPropertyName = "DangerMark";
            resources.ApplyResources(dangerMarkDataGridViewTextBoxColumn, "dangerMarkDataGridViewTextBoxColumn");
            dangerMarkDataGridViewTextBoxColumn.Name = "dangerMarkDataGridViewTextBoxColumn";
            dangerMarkDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // prohibitedDataGridViewTextBoxColumn
            // 
            prohibitedDataGridViewTextBoxColumn.DataPropertyName = "Prohibited";
            resources.ApplyResources(prohibitedDataGridViewTextBoxColumn, "prohibitedDataGridViewTextBoxColumn");
            prohibitedDataGridViewTextBoxColumn.Name = "prohibitedDataGridViewTextBoxColumn";
            prohibitedDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // nameFullDataGridViewTextBoxColumn
            // 
            nameFullDataGridViewTextBoxColumn.DataPropertyName = "NameFull";
            resources.ApplyResources(nameFullDataGridViewTextBoxColumn, "nameFullDataGridViewTextBoxColumn");
            nameFullDataGridViewTextBoxColumn.Name = "nameFullDataGridViewTextBoxColumn";
            nameFullDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // imageDataGridViewImageColumn
            // 
            imageDataGridViewImageColumn.DataPropertyName = "Image";
            resources.ApplyResources(imageDataGridViewImageColumn, "imageDataGridViewImageColumn");
            imageDataGridViewImageColumn.Name = "imageDataGridViewImageColumn";
            imageDataGridViewImageColumn.ReadOnly = true;
            // 
            // dangerUnElementBindingSource
            // 
            dangerUnElementBindingSource.DataSource = typeof(DataModel.DangerUnElement);
            // 
            // txtSearch
            // 
            resources.ApplyResources(txtSearch, "txtSearch");
            txtSearch.Name = "txtSearch";
            txtSearch.ShortcutsEnabled = false;
            txtSearch.TextChanged += txtSearch_TextChanged;
            // 
            // tbpGeneral
            // 
            tbpGeneral.BackColor = Color.LightSteelBlue;
            tbpGeneral.Controls.Add(lblDetail);
            tbpGeneral.Controls.Add(trvClassifier);
            tbpGeneral.ForeColor = Color.Black;
            resources.ApplyResources(tbpGeneral, "tbpGeneral");
            tbpGeneral.Name = "tbpGeneral";
            // 
            // lblDetail
            // 
            lblDetail.BackColor = Color.Gainsboro;
            lblDetail.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(lblDetail, "lblDetail");
            lblDetail.FlatStyle = FlatStyle.Flat;
            lblDetail.Name = "lblDetail";
            // 
            // trvClassifier
            // 
            resources.ApplyResources(trvClassifier, "trvClassifier");
            trvClassifier.FullRowSelect = true;
            trvClassifier.HideSelection = false;
            trvClassifier.LineColor = Color.SteelBlue;
            trvClassifier.Name = "trvClassifier";
            // 
            // pnlExt
            // 
            resources.ApplyResources(pnlExt, "pnlExt");
            pnlExt.BackColor = Color.FromArgb(215, 228, 242);
            pnlExt.Controls.Add(btnDescription);
            pnlExt.Controls.Add(txtProhibited);
            pnlExt.Controls.Add(txtDangerMark);
            pnlExt.Controls.Add(label9);
            pnlExt.Controls.Add(label8);
            pnlExt.Name = "pnlExt";
            // 
            // btnDescription
            // 
            resources.ApplyResources(btnDescription, "btnDescription");
            btnDescription.Name = "btnDescription";
            btnDescription.UseVisualStyleBackColor = true;
            btnDescription.Click += btnDescription_Click;
            // 
            // txtProhibited
            // 
            resources.ApplyResources(txtProhibited, "txtProhibited");
            txtProhibited.Name = "txtProhibited";
            // 
            // txtDangerMark
            // 
            resources.ApplyResources(txtDangerMark, "txtDangerMark");
            txtDangerMark.Name = "txtDangerMark";
            txtDangerMark.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.BackColor = SystemColors.GradientInactiveCaption;
            label9.ForeColor = Color.FromArgb(0, 0, 51, 102);
            label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.BackColor = SystemColors.GradientInactiveCaption;
            label8.ForeColor = Color.FromArgb(0, 0, 51, 102);
            label8.Name = "label8";
            // 
            // fDangerClassifier
            // 
            AcceptButton = btnOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.LightSteelBlue;
            CancelButton = btnCancel;
            Controls.Add(pnlExt);
            Controls.Add(tbClassifier);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Name = "fDangerClassifier";
            Load += fDangerClassifier_Load;
            tbClassifier.ResumeLayout(false);
            tbpUn.ResumeLayout(false);
            tbpUn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgvUn).EndInit();
            ((System.ComponentModel.ISupportInitialize)dangerUnElementBindingSource).EndInit();
            tbpGeneral.ResumeLayout(false);
            pnlExt.ResumeLayout(false);
            pnlExt.PerformLayout();
            ResumeLayout(false);
        }

        private Button btnCancel;
        private Button btnOk;
        private TabControl tbClassifier;
        private TabPage tbpUn;
        private TabPage tbpGeneral;
        private TreeView trvClassifier;
        private TextBox txtSearch;
        private Label lblDetail;
        private DataGridView dgvUn;
        private BindingSource dangerUnElementBindingSource;
        private DataGridViewTextBoxColumn dangerUnCodeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dangerClassDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dangerSubClassDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dangerMarkDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn prohibitedDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameFullDataGridViewTextBoxColumn;
        private DataGridViewImageColumn imageDataGridViewImageColumn;
        private Panel pnlExt;
        private Button btnDescription;
        private TextBox txtProhibited;
        private TextBox txtDangerMark;
        private Label label9;
        private Label label8;
        private Button btnClear;

        #endregion
    }
}
