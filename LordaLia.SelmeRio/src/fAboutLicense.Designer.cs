using LordaLia.SelmeRio.Properties;

namespace LordaLia.SelmeRio
{
    partial class fAboutLicense
    {
        /// <summary>
        /// Vyžaduje se proměnná návrháře.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Uvolněte všechny používané prostředky.
        /// </summary>
        /// <param name="disposing">hodnota true, když by se měl spravovaný prostředek odstranit; jinak false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kód generovaný pomocí Návrháře Windows Form

        /// <summary>
        /// Metoda vyžadovaná pro podporu Návrháře - neupravovat
        /// obsah této metody v editoru kódu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fAboutLicense));
            this.label7 = new System.Windows.Forms.Label();
            this.lblMap = new System.Windows.Forms.Label();
            this.lblTariff = new System.Windows.Forms.Label();
            this.pbxMap = new System.Windows.Forms.PictureBox();
            this.pbxTariff = new System.Windows.Forms.PictureBox();
            this.pbxUpdate = new System.Windows.Forms.PictureBox();
            this.lblUpdate = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pbxCertificate = new System.Windows.Forms.PictureBox();
            this.lblCertificate = new System.Windows.Forms.Label();
            this.btnCerImport = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnCopyNumber = new System.Windows.Forms.Button();
            this.pbxLogistic = new System.Windows.Forms.PictureBox();
            this.lblLogistic = new System.Windows.Forms.Label();
            this.pbxArchive = new System.Windows.Forms.PictureBox();
            this.lblArchive = new System.Windows.Forms.Label();
            this.lblTariffMax = new System.Windows.Forms.Label();
            this.lblTariffUsed = new System.Windows.Forms.Label();
            this.txtTariffMaxValue = new System.Windows.Forms.TextBox();
            this.txtTariffUsedValue = new System.Windows.Forms.TextBox();
            this.btnUsedValueRefresh = new System.Windows.Forms.Button();
            this.lblPackageType = new System.Windows.Forms.Label();
            this.txtLicenseNumber = new System.Windows.Forms.TextBox();
            this.lnkEmail = new System.Windows.Forms.LinkLabel();
            this.lnkWeb = new System.Windows.Forms.LinkLabel();
            this.lblCompany = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.lblExit = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanelExt1 = new Owl.Windows.Forms.TableLayoutPanelExt();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.panelGradientBase2 = new LordaLia.SelmeRio.PanelGradientBase();
            this.panelGradientBase1 = new LordaLia.SelmeRio.PanelGradientBase();
            this.tmr = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbxMap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxTariff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxUpdate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxCertificate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxLogistic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxArchive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tableLayoutPanelExt1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lblMap
            // 
            resources.ApplyResources(this.lblMap, "lblMap");
            this.lblMap.Name = "lblMap";
            this.lblMap.Tag = "";
            // 
            // lblTariff
            // 
            resources.ApplyResources(this.lblTariff, "lblTariff");
            this.lblTariff.Name = "lblTariff";
            this.lblTariff.Tag = "";
            // 
            // pbxMap
            // 
            resources.ApplyResources(this.pbxMap, "pbxMap");
            this.pbxMap.Name = "pbxMap";
            this.pbxMap.TabStop = false;
            // 
            // pbxTariff
            // 
            resources.ApplyResources(this.pbxTariff, "pbxTariff");
            this.pbxTariff.Name = "pbxTariff";
            this.pbxTariff.TabStop = false;
            // 
            // pbxUpdate
            // 
            resources.ApplyResources(this.pbxUpdate, "pbxUpdate");
            this.pbxUpdate.Name = "pbxUpdate";
            this.pbxUpdate.TabStop = false;
            // 
            // lblUpdate
            // 
            resources.ApplyResources(this.lblUpdate, "lblUpdate");
            this.lblUpdate.Name = "lblUpdate";
            this.lblUpdate.Tag = "";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pbxCertificate
            // 
            resources.ApplyResources(this.pbxCertificate, "pbxCertificate");
            this.pbxCertificate.Name = "pbxCertificate";
            this.pbxCertificate.TabStop = false;
            // 
            // lblCertificate
            // 
            resources.ApplyResources(this.lblCertificate, "lblCertificate");
            this.lblCertificate.Name = "lblCertificate";
            // 
            // btnCerImport
            // 
            resources.ApplyResources(this.btnCerImport, "btnCerImport");
            this.btnCerImport.Name = "btnCerImport";
            this.toolTip1.SetToolTip(this.btnCerImport, resources.GetString("btnCerImport.ToolTip"));
            this.btnCerImport.UseVisualStyleBackColor = true;
            this.btnCerImport.Click += new System.EventHandler(this.btnCerImport_Click);
            // 
            // btnCopyNumber
            // 
            resources.ApplyResources(this.btnCopyNumber, "btnCopyNumber");
            this.btnCopyNumber.Name = "btnCopyNumber";
            this.toolTip1.SetToolTip(this.btnCopyNumber, resources.GetString("btnCopyNumber.ToolTip"));
            this.btnCopyNumber.UseVisualStyleBackColor = true;
            this.btnCopyNumber.Click += new System.EventHandler(this.btnCopyNumber_Click);
            // 
            // pbxLogistic
            // 
            resources.ApplyResources(this.pbxLogistic, "pbxLogistic");
            this.pbxLogistic.Name = "pbxLogistic";
            this.pbxLogistic.TabStop = false;
            // 
            // lblLogistic
            // 
            resources.ApplyResources(this.lblLogistic, "lblLogistic");
            this.lblLogistic.Name = "lblLogistic";
            this.lblLogistic.Tag = "";
            // 
            // pbxArchive
            // 
            resources.ApplyResources(this.pbxArchive, "pbxArchive");
            this.pbxArchive.Name = "pbxArchive";
            this.pbxArchive.TabStop = false;
            // 
            // lblArchive
            // 
            resources.ApplyResources(this.lblArchive, "lblArchive");
            this.lblArchive.Name = "lblArchive";
            this.lblArchive.Tag = "";
            // 
            // lblTariffMax
            // 
            resources.ApplyResources(this.lblTariffMax, "lblTariffMax");
            this.lblTariffMax.Name = "lblTariffMax";
            this.lblTariffMax.Tag = "";
            // 
            // lblTariffUsed
            // 
            resources.ApplyResources(this.lblTariffUsed, "lblTariffUsed");
            this.lblTariffUsed.Name = "lblTariffUsed";
            this.lblTariffUsed.Tag = "";
            // 
            // txtTariffMaxValue
            // 
            resources.ApplyResources(this.txtTariffMaxValue, "txtTariffMaxValue");
            this.txtTariffMaxValue.Name = "txtTariffMaxValue";
            this.txtTariffMaxValue.ReadOnly = true;
            // 
            // txtTariffUsedValue
            // 
            resources.ApplyResources(this.txtTariffUsedValue, "txtTariffUsedValue");
            this.txtTariffUsedValue.Name = "txtTariffUsedValue";
            this.txtTariffUsedValue.ReadOnly = true;
            // 
            // btnUsedValueRefresh
            // 
            resources.ApplyResources(this.btnUsedValueRefresh, "btnUsedValueRefresh");
            this.btnUsedValueRefresh.Name = "btnUsedValueRefresh";
            this.btnUsedValueRefresh.UseVisualStyleBackColor = true;
            this.btnUsedValueRefresh.Click += new System.EventHandler(this.btnUsedValueRefresh_Click);
            // 
            // lblPackageType
            // 
            resources.ApplyResources(this.lblPackageType, "lblPackageType");
            this.lblPackageType.Name = "lblPackageType";
            // 
            // txtLicenseNumber
            // 
            this.txtLicenseNumber.BackColor = System.Drawing.Color.White;
            this.txtLicenseNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtLicenseNumber, "txtLicenseNumber");
            this.txtLicenseNumber.Name = "txtLicenseNumber";
            this.txtLicenseNumber.ReadOnly = true;
            // 
            // lnkEmail
            // 
            resources.ApplyResources(this.lnkEmail, "lnkEmail");
            this.lnkEmail.Name = "lnkEmail";
            this.lnkEmail.TabStop = true;
            this.lnkEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkEmail_LinkClicked);
            // 
            // lnkWeb
            // 
            resources.ApplyResources(this.lnkWeb, "lnkWeb");
            this.lnkWeb.Name = "lnkWeb";
            this.lnkWeb.TabStop = true;
            this.lnkWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkWeb_LinkClicked);
            // 
            // lblCompany
            // 
            resources.ApplyResources(this.lblCompany, "lblCompany");
            this.lblCompany.Name = "lblCompany";
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.BackColor = System.Drawing.Color.Black;
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.FlatAppearance.BorderSize = 0;
            this.btnExit.Name = "btnExit";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // lblExit
            // 
            resources.ApplyResources(this.lblExit, "lblExit");
            this.lblExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblExit.Name = "lblExit";
            this.lblExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // tableLayoutPanelExt1
            // 
            resources.ApplyResources(this.tableLayoutPanelExt1, "tableLayoutPanelExt1");
            this.tableLayoutPanelExt1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelExt1.BackgroundGradientBegin = System.Drawing.Color.White;
            this.tableLayoutPanelExt1.BackgroundGradientEnd = System.Drawing.Color.White;
            this.tableLayoutPanelExt1.ColorAngle = 30F;
            this.tableLayoutPanelExt1.Controls.Add(this.lblTitle, 0, 1);
            this.tableLayoutPanelExt1.Controls.Add(this.lblDescription, 0, 0);
            this.tableLayoutPanelExt1.Name = "tableLayoutPanelExt1";
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // panelGradientBase2
            // 
            resources.ApplyResources(this.panelGradientBase2, "panelGradientBase2");
            this.panelGradientBase2.BackgroundGradientBegin = System.Drawing.Color.Green;
            this.panelGradientBase2.BackgroundGradientEnd = System.Drawing.Color.LightGreen;
            this.panelGradientBase2.ColorAngle = 0F;
            this.panelGradientBase2.Name = "panelGradientBase2";
            // 
            // panelGradientBase1
            // 
            resources.ApplyResources(this.panelGradientBase1, "panelGradientBase1");
            this.panelGradientBase1.BackgroundGradientBegin = System.Drawing.Color.Green;
            this.panelGradientBase1.BackgroundGradientEnd = System.Drawing.Color.LightGreen;
            this.panelGradientBase1.ColorAngle = 0F;
            this.panelGradientBase1.Name = "panelGradientBase1";
            // 
            // tmr
            // 
            this.tmr.Tick += new System.EventHandler(this.tmr_Tick);
            // 
            // fAboutLicense
            // 
            this.AcceptButton = this.btnExit;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnExit;
            this.ControlBox = false;
            this.Controls.Add(this.btnCopyNumber);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.tableLayoutPanelExt1);
            this.Controls.Add(this.lblExit);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.lnkEmail);
            this.Controls.Add(this.lnkWeb);
            this.Controls.Add(this.lblCompany);
            this.Controls.Add(this.panelGradientBase2);
            this.Controls.Add(this.panelGradientBase1);
            this.Controls.Add(this.txtLicenseNumber);
            this.Controls.Add(this.lblPackageType);
            this.Controls.Add(this.btnUsedValueRefresh);
            this.Controls.Add(this.txtTariffUsedValue);
            this.Controls.Add(this.txtTariffMaxValue);
            this.Controls.Add(this.lblTariffUsed);
            this.Controls.Add(this.lblTariffMax);
            this.Controls.Add(this.lblArchive);
            this.Controls.Add(this.pbxArchive);
            this.Controls.Add(this.lblLogistic);
            this.Controls.Add(this.pbxLogistic);
            this.Controls.Add(this.btnCerImport);
            this.Controls.Add(this.lblCertificate);
            this.Controls.Add(this.pbxCertificate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbxUpdate);
            this.Controls.Add(this.lblUpdate);
            this.Controls.Add(this.pbxTariff);
            this.Controls.Add(this.pbxMap);
            this.Controls.Add(this.lblTariff);
            this.Controls.Add(this.lblMap);
            this.Controls.Add(this.label7);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fAboutLicense";
            this.ShowInTaskbar = false;
            this.Tag = "";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fAboutLicense_FormClosing);
            this.Load += new System.EventHandler(this.fAboutLicense_Load);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.fAboutLicense_MouseClick);
            ((System.ComponentModel.ISupportInitialize)(this.pbxMap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxTariff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxUpdate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxCertificate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxLogistic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxArchive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tableLayoutPanelExt1.ResumeLayout(false);
            this.tableLayoutPanelExt1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblMap;
        private System.Windows.Forms.Label lblTariff;
        private System.Windows.Forms.PictureBox pbxMap;
        private System.Windows.Forms.PictureBox pbxTariff;
        private System.Windows.Forms.PictureBox pbxUpdate;
        private System.Windows.Forms.Label lblUpdate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pbxCertificate;
        private System.Windows.Forms.Label lblCertificate;
        private System.Windows.Forms.Button btnCerImport;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.PictureBox pbxLogistic;
        private System.Windows.Forms.Label lblLogistic;
        private System.Windows.Forms.PictureBox pbxArchive;
        private System.Windows.Forms.Label lblArchive;
        private System.Windows.Forms.Label lblTariffMax;
        private System.Windows.Forms.Label lblTariffUsed;
        private System.Windows.Forms.TextBox txtTariffMaxValue;
        private System.Windows.Forms.TextBox txtTariffUsedValue;
        private System.Windows.Forms.Button btnUsedValueRefresh;
        private System.Windows.Forms.Label lblPackageType;
        private System.Windows.Forms.TextBox txtLicenseNumber;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblDescription;
        private PanelGradientBase panelGradientBase1;
        private System.Windows.Forms.LinkLabel lnkEmail;
        private System.Windows.Forms.LinkLabel lnkWeb;
        private System.Windows.Forms.Label lblCompany;
        private PanelGradientBase panelGradientBase2;
        private System.Windows.Forms.Timer tmr;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Label lblExit;
        private Owl.Windows.Forms.TableLayoutPanelExt tableLayoutPanelExt1;
        private System.Windows.Forms.Button btnCopyNumber;
    }
}
