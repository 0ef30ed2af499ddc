namespace LordaLia.SelmeRio
{
    partial class fConsTemplates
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
            System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fConsTemplates));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pnlsTop = new System.Windows.Forms.ToolStripPanel();
            this.tlbSavedCons = new System.Windows.Forms.ToolStrip();
            this.tsSeparatorBack = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnSavedConsOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnSavedConsDelete = new System.Windows.Forms.ToolStripButton();
            this.tbtnSavedConsImport = new System.Windows.Forms.ToolStripButton();
            this.tbtnSavedConsExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnEditName = new System.Windows.Forms.ToolStripButton();
            this.tbtnEditView = new System.Windows.Forms.ToolStripButton();
            this.tbtnSavedConsProperties = new System.Windows.Forms.ToolStripButton();
            this.cmnuAddInTemplate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnSavedSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.mnEditName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnEditView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnSavedSep = new System.Windows.Forms.ToolStripSeparator();
            this.mnSavedShowProp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnSavedExport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnSavedImport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnSavedDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvConsSaved = new System.Windows.Forms.DataGridView();
            this.consDateConsCreated = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.consStnFromToView = new Owl.Windows.Forms.DataGridViewTextBoxMultiLineColumn();
            this.consName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.consDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.consCargoNameView = new Owl.Windows.Forms.DataGridViewTextBoxMultiLineColumn();
            this.consCountryFromToView = new Owl.Windows.Forms.DataGridViewTextBoxMultiLineColumn();
            this.consDispatchName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.consIsGrouped = new Owl.Windows.Forms.DataGridViewCheckBoxCustomColumn();
            this.consIsMultyCargo = new Owl.Windows.Forms.DataGridViewCheckBoxCustomColumn();
            this.consIsComeback = new Owl.Windows.Forms.DataGridViewCheckBoxCustomColumn();
            this.consIsConsignorsRoute = new Owl.Windows.Forms.DataGridViewCheckBoxCustomColumn();
            this.consEstimationCargo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.consIsSpecial = new Owl.Windows.Forms.DataGridViewCheckBoxCustomColumn();
            this.consIsCoeff = new Owl.Windows.Forms.DataGridViewCheckBoxCustomColumn();
            this.consFormationPlanName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.consWgonsCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.consTotalExcortsCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.consTotalEquipmentWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.consContainersCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.consTotalCargoWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.consOversizeMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DangerUnCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.consDangerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.consUserFilterKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.consTitleElementBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.dataGridViewTextBoxMultiLineColumn1 = new Owl.Windows.Forms.DataGridViewTextBoxMultiLineColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.pnlsTop.SuspendLayout();
            this.tlbSavedCons.SuspendLayout();
            this.cmnuAddInTemplate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConsSaved)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consTitleElementBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            // 
            // pnlsTop
            // 
            this.pnlsTop.Controls.Add(this.tlbSavedCons);
            resources.ApplyResources(this.pnlsTop, "pnlsTop");
            this.pnlsTop.Name = "pnlsTop";
            this.pnlsTop.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.pnlsTop.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // tlbSavedCons
            // 
            resources.ApplyResources(this.tlbSavedCons, "tlbSavedCons");
            this.tlbSavedCons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlbSavedCons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsSeparatorBack,
            this.tbtnSavedConsOpen,
            this.toolStripSeparator4,
            this.tbtnSavedConsDelete,
            this.tbtnSavedConsImport,
            this.tbtnSavedConsExport,
            this.toolStripSeparator5,
            this.tbtnEditName,
            this.tbtnEditView,
            toolStripSeparator2,
            this.tbtnSavedConsProperties});
            this.tlbSavedCons.Name = "tlbSavedCons";
            this.tlbSavedCons.Stretch = true;
            // 
            // tsSeparatorBack
            // 
            this.tsSeparatorBack.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.tsSeparatorBack.Name = "tsSeparatorBack";
            this.tsSeparatorBack.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            resources.ApplyResources(this.tsSeparatorBack, "tsSeparatorBack");
            // 
            // tbtnSavedConsOpen
            // 
            this.tbtnSavedConsOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnSavedConsOpen.Image = global::LordaLia.SelmeRio.Properties.Resources.DocTemplate;
            resources.ApplyResources(this.tbtnSavedConsOpen, "tbtnSavedConsOpen");
            this.tbtnSavedConsOpen.Name = "tbtnSavedConsOpen";
            this.tbtnSavedConsOpen.Click += new System.EventHandler(this.mnSavedSelect_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Margin = new System.Windows.Forms.Padding(4, 0, 5, 0);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // tbtnSavedConsDelete
            // 
            this.tbtnSavedConsDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnSavedConsDelete.Image = global::LordaLia.SelmeRio.Properties.Resources.delete_16x;
            resources.ApplyResources(this.tbtnSavedConsDelete, "tbtnSavedConsDelete");
            this.tbtnSavedConsDelete.Name = "tbtnSavedConsDelete";
            this.tbtnSavedConsDelete.Click += new System.EventHandler(this.mnSavedDelete_Click);
            // 
            // tbtnSavedConsImport
            // 
            this.tbtnSavedConsImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnSavedConsImport.Image = global::LordaLia.SelmeRio.Properties.Resources.ImportXML;
            resources.ApplyResources(this.tbtnSavedConsImport, "tbtnSavedConsImport");
            this.tbtnSavedConsImport.Name = "tbtnSavedConsImport";
            this.tbtnSavedConsImport.Click += new System.EventHandler(this.mnSavedImport_Click);
            // 
            // tbtnSavedConsExport
            // 
            this.tbtnSavedConsExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnSavedConsExport.Image = global::LordaLia.SelmeRio.Properties.Resources.OpenFolder;
            resources.ApplyResources(this.tbtnSavedConsExport, "tbtnSavedConsExport");
            this.tbtnSavedConsExport.Name = "tbtnSavedConsExport";
            this.tbtnSavedConsExport.Click += new System.EventHandler(this.mnSavedExport_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // tbtnEditName
            // 
            this.tbtnEditName.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnEditName.Image = global::LordaLia.SelmeRio.Properties.Resources.SaveAs;
            resources.ApplyResources(this.tbtnEditName, "tbtnEditName");
            this.tbtnEditName.Name = "tbtnEditName";
            this.tbtnEditName.Click += new System.EventHandler(this.mnEditName_Click);
            // 
            // tbtnEditView
            // 
            this.tbtnEditView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnEditView.Image = global::LordaLia.SelmeRio.Properties.Resources.DgvConfig;
            resources.ApplyResources(this.tbtnEditView, "tbtnEditView");
            this.tbtnEditView.Name = "tbtnEditView";
            this.tbtnEditView.Click += new System.EventHandler(this.mnEditView_Click);
            // 
            // tbtnSavedConsProperties
            // 
            this.tbtnSavedConsProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnSavedConsProperties.Image = global::LordaLia.SelmeRio.Properties.Resources.Properties;
            resources.ApplyResources(this.tbtnSavedConsProperties, "tbtnSavedConsProperties");
            this.tbtnSavedConsProperties.Name = "tbtnSavedConsProperties";
            this.tbtnSavedConsProperties.Click += new System.EventHandler(this.mnuSavedShowProp_Click);
            // 
            // cmnuAddInTemplate
            // 
            this.cmnuAddInTemplate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnSavedSelect,
            this.mnEditName,
            this.mnEditView,
            this.mnSavedSep,
            this.mnSavedShowProp,
            this.mnSavedExport,
            this.mnSavedImport,
            this.toolStripSeparator3,
            this.mnSavedDelete});
            this.cmnuAddInTemplate.Name = "cmnuMainShow";
            resources.ApplyResources(this.cmnuAddInTemplate, "cmnuAddInTemplate");
            // 
            // mnSavedSelect
            // 
            this.mnSavedSelect.Image = global::LordaLia.SelmeRio.Properties.Resources.DocTemplate;
            this.mnSavedSelect.Name = "mnSavedSelect";
            resources.ApplyResources(this.mnSavedSelect, "mnSavedSelect");
            this.mnSavedSelect.Click += new System.EventHandler(this.mnSavedSelect_Click);
            // 
            // mnEditName
            // 
            this.mnEditName.Image = global::LordaLia.SelmeRio.Properties.Resources.SaveAs;
            this.mnEditName.Name = "mnEditName";
            resources.ApplyResources(this.mnEditName, "mnEditName");
            this.mnEditName.Click += new System.EventHandler(this.mnEditName_Click);
            // 
            // mnEditView
            // 
            this.mnEditView.Image = global::LordaLia.SelmeRio.Properties.Resources.DgvConfig;
            this.mnEditView.Name = "mnEditView";
            resources.ApplyResources(this.mnEditView, "mnEditView");
            this.mnEditView.Click += new System.EventHandler(this.mnEditView_Click);
            // 
            // mnSavedSep
            // 
            this.mnSavedSep.Name = "mnSavedSep";
            resources.ApplyResources(this.mnSavedSep, "mnSavedSep");
            // 
            // mnSavedShowProp
            // 
            this.mnSavedShowProp.Image = global::LordaLia.SelmeRio.Properties.Resources.Properties;
            this.mnSavedShowProp.Name = "mnSavedShowProp";
            resources.ApplyResources(this.mnSavedShowProp, "mnSavedShowProp");
            this.mnSavedShowProp.Click += new System.EventHandler(this.mnuSavedShowProp_Click);
            // 
            // mnSavedExport
            // 
            this.mnSavedExport.Image = global::LordaLia.SelmeRio.Properties.Resources.OpenFolder;
            this.mnSavedExport.Name = "mnSavedExport";
            resources.ApplyResources(this.mnSavedExport, "mnSavedExport");
            this.mnSavedExport.Click += new System.EventHandler(this.mnSavedExport_Click);
            // 
            // mnSavedImport
            // 
            this.mnSavedImport.Image = global::LordaLia.SelmeRio.Properties.Resources.ImportXML;
            this.mnSavedImport.Name = "mnSavedImport";
            resources.ApplyResources(this.mnSavedImport, "mnSavedImport");
            this.mnSavedImport.Click += new System.EventHandler(this.mnSavedImport_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // mnSavedDelete
            // 
            this.mnSavedDelete.Image = global::LordaLia.SelmeRio.Properties.Resources.delete_16x;
            this.mnSavedDelete.Name = "mnSavedDelete";
            resources.ApplyResources(this.mnSavedDelete, "mnSavedDelete");
            this.mnSavedDelete.Click += new System.EventHandler(this.mnSavedDelete_Click);
            // 
            // dgvConsSaved
            // 
            this.dgvConsSaved.AllowUserToAddRows = false;
            this.dgvConsSaved.AllowUserToDeleteRows = false;
            this.dgvConsSaved.AllowUserToOrderColumns = true;
            this.dgvConsSaved.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.LightCyan;
            this.dgvConsSaved.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvConsSaved.AutoGenerateColumns = false;
            this.dgvConsSaved.BackgroundColor = System.Drawing.Color.White;
            this.dgvConsSaved.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvConsSaved.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            resources.ApplyResources(this.dgvConsSaved, "dgvConsSaved");
            this.dgvConsSaved.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvConsSaved.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.consDateConsCreated,
            this.consStnFromToView,
            this.consName,
            this.consDescription,
            this.consCargoNameView,
            this.consCountryFromToView,
            this.consDispatchName,
            this.consIsGrouped,
            this.consIsMultyCargo,
            this.consIsComeback,
            this.consIsConsignorsRoute,
            this.consEstimationCargo,
            this.consIsSpecial,
            this.consIsCoeff,
            this.consFormationPlanName,
            this.consWgonsCount,
            this.consTotalExcortsCount,
            this.consTotalEquipmentWeight,
            this.consContainersCount,
            this.consTotalCargoWeight,
            this.consOversizeMax,
            this.DangerUnCode,
            this.consDangerName,
            this.consUserFilterKey});
            this.dgvConsSaved.DataSource = this.consTitleElementBindingSource;
            this.dgvConsSaved.Name = "dgvConsSaved";
            this.dgvConsSaved.ReadOnly = true;
            this.dgvConsSaved.RowHeadersVisible = false;
            this.dgvConsSaved.RowTemplate.DefaultCellStyle.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.dgvConsSaved.RowTemplate.Height = 30;
            this.dgvConsSaved.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvConsSaved.RowContextMenuStripNeeded += new System.Windows.Forms.DataGridViewRowContextMenuStripNeededEventHandler(this.dgvConsSaved_RowContextMenuStripNeeded);
            this.dgvConsSaved.DoubleClick += new System.EventHandler(this.dgvConsSaved_DoubleClick);
            this.dgvConsSaved.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvConsSaved_KeyDown);
            // 
            // consDateConsCreated
            // 
            this.consDateConsCreated.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consDateConsCreated.DataPropertyName = "DateConsCreated";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            dataGridViewCellStyle2.Format = "dd.MM.yy";
            this.consDateConsCreated.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.consDateConsCreated, "consDateConsCreated");
            this.consDateConsCreated.Name = "consDateConsCreated";
            this.consDateConsCreated.ReadOnly = true;
            this.consDateConsCreated.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // consStnFromToView
            // 
            this.consStnFromToView.DataPropertyName = "StnFromToView";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.consStnFromToView.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.consStnFromToView, "consStnFromToView");
            this.consStnFromToView.Name = "consStnFromToView";
            this.consStnFromToView.ReadOnly = true;
            this.consStnFromToView.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // consName
            // 
            this.consName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.consName.DataPropertyName = "Name";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.consName.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.consName, "consName");
            this.consName.Name = "consName";
            this.consName.ReadOnly = true;
            // 
            // consDescription
            // 
            this.consDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.consDescription.DataPropertyName = "Description";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.consDescription.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.consDescription, "consDescription");
            this.consDescription.Name = "consDescription";
            this.consDescription.ReadOnly = true;
            // 
            // consCargoNameView
            // 
            this.consCargoNameView.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.consCargoNameView.DataPropertyName = "CargoNameView";
            resources.ApplyResources(this.consCargoNameView, "consCargoNameView");
            this.consCargoNameView.Name = "consCargoNameView";
            this.consCargoNameView.ReadOnly = true;
            // 
            // consCountryFromToView
            // 
            this.consCountryFromToView.DataPropertyName = "CountryFromToView";
            resources.ApplyResources(this.consCountryFromToView, "consCountryFromToView");
            this.consCountryFromToView.Name = "consCountryFromToView";
            this.consCountryFromToView.ReadOnly = true;
            // 
            // consDispatchName
            // 
            this.consDispatchName.DataPropertyName = "DispatchName";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.consDispatchName.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.consDispatchName, "consDispatchName");
            this.consDispatchName.Name = "consDispatchName";
            this.consDispatchName.ReadOnly = true;
            // 
            // consIsGrouped
            // 
            this.consIsGrouped.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consIsGrouped.DataPropertyName = "IsGrouped";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            dataGridViewCellStyle7.NullValue = false;
            this.consIsGrouped.DefaultCellStyle = dataGridViewCellStyle7;
            this.consIsGrouped.FalseImage = null;
            resources.ApplyResources(this.consIsGrouped, "consIsGrouped");
            this.consIsGrouped.Name = "consIsGrouped";
            this.consIsGrouped.ReadOnly = true;
            this.consIsGrouped.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.consIsGrouped.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.consIsGrouped.TrueImage = null;
            // 
            // consIsMultyCargo
            // 
            this.consIsMultyCargo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consIsMultyCargo.DataPropertyName = "IsMultyCargo";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            dataGridViewCellStyle8.NullValue = false;
            this.consIsMultyCargo.DefaultCellStyle = dataGridViewCellStyle8;
            this.consIsMultyCargo.FalseImage = null;
            resources.ApplyResources(this.consIsMultyCargo, "consIsMultyCargo");
            this.consIsMultyCargo.Name = "consIsMultyCargo";
            this.consIsMultyCargo.ReadOnly = true;
            this.consIsMultyCargo.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.consIsMultyCargo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.consIsMultyCargo.TrueImage = null;
            // 
            // consIsComeback
            // 
            this.consIsComeback.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consIsComeback.DataPropertyName = "IsComeback";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            dataGridViewCellStyle9.NullValue = false;
            this.consIsComeback.DefaultCellStyle = dataGridViewCellStyle9;
            this.consIsComeback.FalseImage = null;
            resources.ApplyResources(this.consIsComeback, "consIsComeback");
            this.consIsComeback.Name = "consIsComeback";
            this.consIsComeback.ReadOnly = true;
            this.consIsComeback.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.consIsComeback.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.consIsComeback.TrueImage = null;
            // 
            // consIsConsignorsRoute
            // 
            this.consIsConsignorsRoute.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consIsConsignorsRoute.DataPropertyName = "IsConsignorsRoute";
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            dataGridViewCellStyle10.NullValue = false;
            this.consIsConsignorsRoute.DefaultCellStyle = dataGridViewCellStyle10;
            this.consIsConsignorsRoute.FalseImage = null;
            resources.ApplyResources(this.consIsConsignorsRoute, "consIsConsignorsRoute");
            this.consIsConsignorsRoute.Name = "consIsConsignorsRoute";
            this.consIsConsignorsRoute.ReadOnly = true;
            this.consIsConsignorsRoute.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.consIsConsignorsRoute.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.consIsConsignorsRoute.TrueImage = null;
            // 
            // consEstimationCargo
            // 
            this.consEstimationCargo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consEstimationCargo.DataPropertyName = "EstimationCargo";
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.consEstimationCargo.DefaultCellStyle = dataGridViewCellStyle11;
            resources.ApplyResources(this.consEstimationCargo, "consEstimationCargo");
            this.consEstimationCargo.Name = "consEstimationCargo";
            this.consEstimationCargo.ReadOnly = true;
            this.consEstimationCargo.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // consIsSpecial
            // 
            this.consIsSpecial.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consIsSpecial.DataPropertyName = "IsSpecial";
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            dataGridViewCellStyle12.NullValue = false;
            this.consIsSpecial.DefaultCellStyle = dataGridViewCellStyle12;
            this.consIsSpecial.FalseImage = null;
            resources.ApplyResources(this.consIsSpecial, "consIsSpecial");
            this.consIsSpecial.Name = "consIsSpecial";
            this.consIsSpecial.ReadOnly = true;
            this.consIsSpecial.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.consIsSpecial.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.consIsSpecial.TrueImage = null;
            // 
            // consIsCoeff
            // 
            this.consIsCoeff.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consIsCoeff.DataPropertyName = "IsCoeff";
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            dataGridViewCellStyle13.NullValue = false;
            this.consIsCoeff.DefaultCellStyle = dataGridViewCellStyle13;
            this.consIsCoeff.FalseImage = null;
            resources.ApplyResources(this.consIsCoeff, "consIsCoeff");
            this.consIsCoeff.Name = "consIsCoeff";
            this.consIsCoeff.ReadOnly = true;
            this.consIsCoeff.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.consIsCoeff.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.consIsCoeff.TrueImage = null;
            // 
            // consFormationPlanName
            // 
            this.consFormationPlanName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consFormationPlanName.DataPropertyName = "FormationPlanName";
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.consFormationPlanName.DefaultCellStyle = dataGridViewCellStyle14;
            resources.ApplyResources(this.consFormationPlanName, "consFormationPlanName");
            this.consFormationPlanName.Name = "consFormationPlanName";
            this.consFormationPlanName.ReadOnly = true;
            // 
            // consWgonsCount
            // 
            this.consWgonsCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consWgonsCount.DataPropertyName = "WgonsCount";
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.consWgonsCount.DefaultCellStyle = dataGridViewCellStyle15;
            resources.ApplyResources(this.consWgonsCount, "consWgonsCount");
            this.consWgonsCount.Name = "consWgonsCount";
            this.consWgonsCount.ReadOnly = true;
            this.consWgonsCount.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // consTotalExcortsCount
            // 
            this.consTotalExcortsCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consTotalExcortsCount.DataPropertyName = "TotalExcortsCount";
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.consTotalExcortsCount.DefaultCellStyle = dataGridViewCellStyle16;
            resources.ApplyResources(this.consTotalExcortsCount, "consTotalExcortsCount");
            this.consTotalExcortsCount.Name = "consTotalExcortsCount";
            this.consTotalExcortsCount.ReadOnly = true;
            this.consTotalExcortsCount.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // consTotalEquipmentWeight
            // 
            this.consTotalEquipmentWeight.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consTotalEquipmentWeight.DataPropertyName = "TotalEquipmentWeight";
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.consTotalEquipmentWeight.DefaultCellStyle = dataGridViewCellStyle17;
            resources.ApplyResources(this.consTotalEquipmentWeight, "consTotalEquipmentWeight");
            this.consTotalEquipmentWeight.Name = "consTotalEquipmentWeight";
            this.consTotalEquipmentWeight.ReadOnly = true;
            this.consTotalEquipmentWeight.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // consContainersCount
            // 
            this.consContainersCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consContainersCount.DataPropertyName = "ContainersCount";
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.consContainersCount.DefaultCellStyle = dataGridViewCellStyle18;
            resources.ApplyResources(this.consContainersCount, "consContainersCount");
            this.consContainersCount.Name = "consContainersCount";
            this.consContainersCount.ReadOnly = true;
            this.consContainersCount.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // consTotalCargoWeight
            // 
            this.consTotalCargoWeight.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consTotalCargoWeight.DataPropertyName = "TotalCargoWeight";
            dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.consTotalCargoWeight.DefaultCellStyle = dataGridViewCellStyle19;
            resources.ApplyResources(this.consTotalCargoWeight, "consTotalCargoWeight");
            this.consTotalCargoWeight.Name = "consTotalCargoWeight";
            this.consTotalCargoWeight.ReadOnly = true;
            this.consTotalCargoWeight.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // consOversizeMax
            // 
            this.consOversizeMax.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consOversizeMax.DataPropertyName = "OversizeMax";
            dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.consOversizeMax.DefaultCellStyle = dataGridViewCellStyle20;
            resources.ApplyResources(this.consOversizeMax, "consOversizeMax");
            this.consOversizeMax.Name = "consOversizeMax";
            this.consOversizeMax.ReadOnly = true;
            this.consOversizeMax.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // DangerUnCode
            // 
            this.DangerUnCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.DangerUnCode.DataPropertyName = "DangerUnCode";
            dataGridViewCellStyle21.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.DangerUnCode.DefaultCellStyle = dataGridViewCellStyle21;
            resources.ApplyResources(this.DangerUnCode, "DangerUnCode");
            this.DangerUnCode.Name = "DangerUnCode";
            this.DangerUnCode.ReadOnly = true;
            this.DangerUnCode.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // consDangerName
            // 
            this.consDangerName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.consDangerName.DataPropertyName = "DangerName";
            dataGridViewCellStyle22.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.consDangerName.DefaultCellStyle = dataGridViewCellStyle22;
            resources.ApplyResources(this.consDangerName, "consDangerName");
            this.consDangerName.Name = "consDangerName";
            this.consDangerName.ReadOnly = true;
            this.consDangerName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // consUserFilterKey
            // 
            this.consUserFilterKey.DataPropertyName = "UserFilterKey";
            dataGridViewCellStyle23.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle23.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.consUserFilterKey.DefaultCellStyle = dataGridViewCellStyle23;
            resources.ApplyResources(this.consUserFilterKey, "consUserFilterKey");
            this.consUserFilterKey.Name = "consUserFilterKey";
            this.consUserFilterKey.ReadOnly = true;
            // 
            // consTitleElementBindingSource
            // 
            this.consTitleElementBindingSource.AllowNew = false;
            this.consTitleElementBindingSource.DataSource = typeof(LordaLia.SelmeRio.Model.Serialization.ConsTitleElement);
            // 
            // dataGridViewTextBoxMultiLineColumn1
            // 
            this.dataGridViewTextBoxMultiLineColumn1.DataPropertyName = "StnFromToView";
            dataGridViewCellStyle24.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewTextBoxMultiLineColumn1.DefaultCellStyle = dataGridViewCellStyle24;
            resources.ApplyResources(this.dataGridViewTextBoxMultiLineColumn1, "dataGridViewTextBoxMultiLineColumn1");
            this.dataGridViewTextBoxMultiLineColumn1.Name = "dataGridViewTextBoxMultiLineColumn1";
            this.dataGridViewTextBoxMultiLineColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "StnFromTo";
            dataGridViewCellStyle25.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle25;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // fConsTemplates
            // 
            this.AllowEndUserDocking = false;
            this.AutoHidePortion = 400D;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvConsSaved);
            this.Controls.Add(this.pnlsTop);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "fConsTemplates";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fConsTemplates_FormClosing);
            this.Load += new System.EventHandler(this.fConsTemplates_Load);
            this.pnlsTop.ResumeLayout(false);
            this.pnlsTop.PerformLayout();
            this.tlbSavedCons.ResumeLayout(false);
            this.tlbSavedCons.PerformLayout();
            this.cmnuAddInTemplate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvConsSaved)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consTitleElementBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStripPanel pnlsTop;
        private System.Windows.Forms.ContextMenuStrip cmnuAddInTemplate;
        private System.Windows.Forms.ToolStripMenuItem mnSavedSelect;
        private System.Windows.Forms.ToolStripSeparator mnSavedSep;
        private System.Windows.Forms.ToolStripMenuItem mnSavedShowProp;
        private System.Windows.Forms.ToolStripMenuItem mnSavedExport;
        private System.Windows.Forms.ToolStripMenuItem mnSavedImport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem mnSavedDelete;
        private System.Windows.Forms.ToolStrip tlbSavedCons;
        private System.Windows.Forms.ToolStripButton tbtnSavedConsDelete;
        private System.Windows.Forms.ToolStripButton tbtnSavedConsImport;
        private System.Windows.Forms.ToolStripButton tbtnSavedConsExport;
        private System.Windows.Forms.ToolStripButton tbtnSavedConsProperties;
        private System.Windows.Forms.ToolStripButton tbtnSavedConsOpen;
        private System.Windows.Forms.ToolStripSeparator tsSeparatorBack;
        private System.Windows.Forms.BindingSource consTitleElementBindingSource;
        private System.Windows.Forms.DataGridView dgvConsSaved;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private Owl.Windows.Forms.DataGridViewTextBoxMultiLineColumn dataGridViewTextBoxMultiLineColumn1;
        private System.Windows.Forms.ToolStripButton tbtnEditName;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mnEditName;
        private System.Windows.Forms.ToolStripButton tbtnEditView;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem mnEditView;
        private System.Windows.Forms.DataGridViewTextBoxColumn consDateConsCreated;
        private Owl.Windows.Forms.DataGridViewTextBoxMultiLineColumn consStnFromToView;
        private System.Windows.Forms.DataGridViewTextBoxColumn consName;
        private System.Windows.Forms.DataGridViewTextBoxColumn consDescription;
        private Owl.Windows.Forms.DataGridViewTextBoxMultiLineColumn consCargoNameView;
        private Owl.Windows.Forms.DataGridViewTextBoxMultiLineColumn consCountryFromToView;
        private System.Windows.Forms.DataGridViewTextBoxColumn consDispatchName;
        private Owl.Windows.Forms.DataGridViewCheckBoxCustomColumn consIsGrouped;
        private Owl.Windows.Forms.DataGridViewCheckBoxCustomColumn consIsMultyCargo;
        private Owl.Windows.Forms.DataGridViewCheckBoxCustomColumn consIsComeback;
        private Owl.Windows.Forms.DataGridViewCheckBoxCustomColumn consIsConsignorsRoute;
        private System.Windows.Forms.DataGridViewTextBoxColumn consEstimationCargo;
        private Owl.Windows.Forms.DataGridViewCheckBoxCustomColumn consIsSpecial;
        private Owl.Windows.Forms.DataGridViewCheckBoxCustomColumn consIsCoeff;
        private System.Windows.Forms.DataGridViewTextBoxColumn consFormationPlanName;
        private System.Windows.Forms.DataGridViewTextBoxColumn consWgonsCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn consTotalExcortsCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn consTotalEquipmentWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn consContainersCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn consTotalCargoWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn consOversizeMax;
        private System.Windows.Forms.DataGridViewTextBoxColumn DangerUnCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn consDangerName;
        private System.Windows.Forms.DataGridViewTextBoxColumn consUserFilterKey;
    }
}
