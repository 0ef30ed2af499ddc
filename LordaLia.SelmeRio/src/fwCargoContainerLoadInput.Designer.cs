namespace LordaLia.SelmeRio
{
    partial class fwCargoContainerLoadInput
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fwCargoContainerLoadInput));
            this.btnCalculate = new System.Windows.Forms.Button();
            this.btnCoeff = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.chkTestCtst = new System.Windows.Forms.CheckBox();
            this.btnGenTpc = new System.Windows.Forms.Button();
            this.ucInpContainer = new LordaLia.SelmeRio.View.UserControls.wInpContainer();
            this.ucInpWagon = new LordaLia.SelmeRio.View.UserControls.wInpWagon();
            this.ucInpCargo = new LordaLia.SelmeRio.View.UserControls.wInpCargo();
            this.ucInpCargoWeight = new LordaLia.SelmeRio.View.UserControls.wInpCargoWeight();
            this.dispatchBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dispatchBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCalculate
            // 
            resources.ApplyResources(this.btnCalculate, "btnCalculate");
            this.btnCalculate.Name = "btnCalculate";
            this.toolTip1.SetToolTip(this.btnCalculate, resources.GetString("btnCalculate.ToolTip"));
            this.btnCalculate.UseVisualStyleBackColor = true;
            this.btnCalculate.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnCoeff
            // 
            resources.ApplyResources(this.btnCoeff, "btnCoeff");
            this.btnCoeff.Name = "btnCoeff";
            this.toolTip1.SetToolTip(this.btnCoeff, resources.GetString("btnCoeff.ToolTip"));
            this.btnCoeff.UseVisualStyleBackColor = true;
            this.btnCoeff.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnBack.Name = "btnBack";
            this.toolTip1.SetToolTip(this.btnBack, resources.GetString("btnBack.ToolTip"));
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btn_Click);
            // 
            // chkTestCtst
            // 
            resources.ApplyResources(this.chkTestCtst, "chkTestCtst");
            this.chkTestCtst.FlatAppearance.BorderSize = 0;
            this.chkTestCtst.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gold;
            this.chkTestCtst.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gold;
            this.chkTestCtst.Image = global::LordaLia.SelmeRio.Properties.Resources.Test;
            this.chkTestCtst.Name = "chkTestCtst";
            this.toolTip1.SetToolTip(this.chkTestCtst, resources.GetString("chkTestCtst.ToolTip"));
            this.chkTestCtst.UseVisualStyleBackColor = true;
            this.chkTestCtst.CheckedChanged += new System.EventHandler(this.chkTestCtst_CheckedChanged);
            // 
            // btnGenTpc
            // 
            resources.ApplyResources(this.btnGenTpc, "btnGenTpc");
            this.btnGenTpc.Name = "btnGenTpc";
            this.toolTip1.SetToolTip(this.btnGenTpc, resources.GetString("btnGenTpc.ToolTip"));
            this.btnGenTpc.UseVisualStyleBackColor = true;
            this.btnGenTpc.Click += new System.EventHandler(this.btnGenTpc_Click);
            // 
            // ucInpContainer
            // 
            resources.ApplyResources(this.ucInpContainer, "ucInpContainer");
            this.ucInpContainer.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ucInpContainer.Name = "ucInpContainer";
            this.toolTip1.SetToolTip(this.ucInpContainer, resources.GetString("ucInpContainer.ToolTip"));
            // 
            // ucInpWagon
            // 
            resources.ApplyResources(this.ucInpWagon, "ucInpWagon");
            this.ucInpWagon.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ucInpWagon.DetailEditLocation = new System.Drawing.Point(0, 0);
            this.ucInpWagon.Name = "ucInpWagon";
            this.ucInpWagon.TareWeightVisibe = false;
            this.toolTip1.SetToolTip(this.ucInpWagon, resources.GetString("ucInpWagon.ToolTip"));
            // 
            // ucInpCargo
            // 
            resources.ApplyResources(this.ucInpCargo, "ucInpCargo");
            this.ucInpCargo.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ucInpCargo.CurrentCargo = null;
            this.ucInpCargo.Name = "ucInpCargo";
            this.toolTip1.SetToolTip(this.ucInpCargo, resources.GetString("ucInpCargo.ToolTip"));
            // 
            // ucInpCargoWeight
            // 
            resources.ApplyResources(this.ucInpCargoWeight, "ucInpCargoWeight");
            this.ucInpCargoWeight.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ucInpCargoWeight.Name = "ucInpCargoWeight";
            this.toolTip1.SetToolTip(this.ucInpCargoWeight, resources.GetString("ucInpCargoWeight.ToolTip"));
            // 
            // dispatchBindingSource
            // 
            this.dispatchBindingSource.AllowNew = false;
            this.dispatchBindingSource.DataSource = typeof(LordaLia.SelmeRio.Model.Dispatches.Dispatch);
            // 
            // fwCargoContainerLoadInput
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.CancelButton = this.btnBack;
            this.Controls.Add(this.btnGenTpc);
            this.Controls.Add(this.chkTestCtst);
            this.Controls.Add(this.ucInpCargoWeight);
            this.Controls.Add(this.ucInpWagon);
            this.Controls.Add(this.ucInpContainer);
            this.Controls.Add(this.ucInpCargo);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnCoeff);
            this.Controls.Add(this.btnCalculate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "fwCargoContainerLoadInput";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fwConsCargoInput_FormClosing);
            this.Load += new System.EventHandler(this.fwConsCargoInput_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dispatchBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button btnCalculate;
        private System.Windows.Forms.Button btnCoeff;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.BindingSource dispatchBindingSource;
        private View.UserControls.wInpCargoWeight ucInpCargoWeight;
        private View.UserControls.wInpCargo ucInpCargo;
        private View.UserControls.wInpWagon ucInpWagon;
        private View.UserControls.wInpContainer ucInpContainer;
        private System.Windows.Forms.CheckBox chkTestCtst;
        private System.Windows.Forms.Button btnGenTpc;
    }
}
