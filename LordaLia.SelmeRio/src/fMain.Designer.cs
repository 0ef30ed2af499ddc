namespace LordaLia.SelmeRio
{
    partial class fMain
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
            System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fMain));
            System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
            System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
            System.Windows.Forms.ToolStripSeparator toolStripSeparator28;
            this.mnAddInBegin = new System.Windows.Forms.ToolStripSeparator();
            this.mnBeginMap = new System.Windows.Forms.ToolStripSeparator();
            this.stDateTimeSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tspMain = new System.Windows.Forms.ToolStripPanel();
            this.mnMain = new System.Windows.Forms.MenuStrip();
            this.mnObject = new System.Windows.Forms.ToolStripMenuItem();
            this.mnBeginDocArchive = new System.Windows.Forms.ToolStripSeparator();
            this.mnBeginDoc = new System.Windows.Forms.ToolStripSeparator();
            this.mnAddInEnd = new System.Windows.Forms.ToolStripSeparator();
            this.mnGeneralSeparator = new Owl.Windows.Forms.ToolStripEnhancedSeparator();
            this.mnObjSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAppUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAppUpdateCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAppUpdateDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAppUpdateInstall = new System.Windows.Forms.ToolStripMenuItem();
            this.mnRatesUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnRateCurrentDate = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnRatesUpdateDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.mnObjExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnReference = new System.Windows.Forms.ToolStripMenuItem();
            this.mnReferenceStations = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnReferenceCargo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnReferenceETCHG = new System.Windows.Forms.ToolStripMenuItem();
            this.mnReferenceGHG = new System.Windows.Forms.ToolStripMenuItem();
            this.mnReferenceStock = new System.Windows.Forms.ToolStripMenuItem();
            this.mnReferenceCurrency = new System.Windows.Forms.ToolStripMenuItem();
            this.mnReferenceRatio = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAboutHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAboutCoor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAboutWeb = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAboutContact = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAboutShowLicense = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAboutShowPrivacyPolicy = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAboutApplication = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAboutLicense = new System.Windows.Forms.ToolStripMenuItem();
            this.stStatus = new System.Windows.Forms.StatusStrip();
            this.stStatusProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.stStatusCancel = new System.Windows.Forms.ToolStripButton();
            this.stStatusMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.stStatusAppUpdateHot = new System.Windows.Forms.ToolStripDropDownButton();
            this.mnAppUpdateHot = new System.Windows.Forms.ToolStripMenuItem();
            this.stStatusVersion = new System.Windows.Forms.ToolStripStatusLabel();
            this.stStatusProtocol = new System.Windows.Forms.ToolStripStatusLabel();
            this.DockContainer = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.errLicense = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            toolStripSeparator28 = new System.Windows.Forms.ToolStripSeparator();
            this.tspMain.SuspendLayout();
            this.mnMain.SuspendLayout();
            this.stStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errLicense)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(toolStripSeparator3, "toolStripSeparator3");
            toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // toolStripSeparator9
            // 
            resources.ApplyResources(toolStripSeparator9, "toolStripSeparator9");
            toolStripSeparator9.Name = "toolStripSeparator9";
            // 
            // toolStripSeparator10
            // 
            resources.ApplyResources(toolStripSeparator10, "toolStripSeparator10");
            toolStripSeparator10.Name = "toolStripSeparator10";
            // 
            // toolStripSeparator28
            // 
            resources.ApplyResources(toolStripSeparator28, "toolStripSeparator28");
            toolStripSeparator28.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            toolStripSeparator28.Name = "toolStripSeparator28";
            // 
            // mnAddInBegin
            // 
            resources.ApplyResources(this.mnAddInBegin, "mnAddInBegin");
            this.mnAddInBegin.Name = "mnAddInBegin";
            // 
            // mnBeginMap
            // 
            resources.ApplyResources(this.mnBeginMap, "mnBeginMap");
            this.mnBeginMap.Name = "mnBeginMap";
            // 
            // stDateTimeSeparator
            // 
            resources.ApplyResources(this.stDateTimeSeparator, "stDateTimeSeparator");
            this.stDateTimeSeparator.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.stDateTimeSeparator.Name = "stDateTimeSeparator";
            // 
            // tspMain
            // 
            resources.ApplyResources(this.tspMain, "tspMain");
            this.tspMain.Controls.Add(this.mnMain);
            this.errLicense.SetError(this.tspMain, resources.GetString("tspMain.Error"));
            this.errLicense.SetIconAlignment(this.tspMain, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tspMain.IconAlignment"))));
            this.errLicense.SetIconPadding(this.tspMain, ((int)(resources.GetObject("tspMain.IconPadding"))));
            this.tspMain.Name = "tspMain";
            this.tspMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.tspMain.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // mnMain
            // 
            resources.ApplyResources(this.mnMain, "mnMain");
            // mnMain gets no errLicense settings (its error text was always empty): Mono's ErrorProvider puts its
            // icon window into the control's parent, and the parent here is a ToolStripPanel, which takes only tool strips.
            this.mnMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnObject,
            this.mnReference,
            this.mnAbout});
            this.mnMain.Name = "mnMain";
            this.mnMain.Stretch = false;
            // 
            // mnObject
            // 
            resources.ApplyResources(this.mnObject, "mnObject");
            this.mnObject.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnAddInBegin,
            this.mnBeginMap,
            this.mnBeginDocArchive,
            this.mnBeginDoc,
            this.mnAddInEnd,
            this.mnGeneralSeparator,
            this.mnObjSetting,
            this.mnAppUpdate,
            this.mnRatesUpdate,
            toolStripSeparator3,
            this.mnObjExit});
            this.mnObject.Name = "mnObject";
            // 
            // mnBeginDocArchive
            // 
            resources.ApplyResources(this.mnBeginDocArchive, "mnBeginDocArchive");
            this.mnBeginDocArchive.Name = "mnBeginDocArchive";
            // 
            // mnBeginDoc
            // 
            resources.ApplyResources(this.mnBeginDoc, "mnBeginDoc");
            this.mnBeginDoc.Name = "mnBeginDoc";
            // 
            // mnAddInEnd
            // 
            resources.ApplyResources(this.mnAddInEnd, "mnAddInEnd");
            this.mnAddInEnd.Name = "mnAddInEnd";
            // 
            // mnGeneralSeparator
            // 
            resources.ApplyResources(this.mnGeneralSeparator, "mnGeneralSeparator");
            this.mnGeneralSeparator.BackColor = System.Drawing.Color.LightSteelBlue;
            this.mnGeneralSeparator.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.mnGeneralSeparator.ForeColor = System.Drawing.Color.White;
            this.mnGeneralSeparator.Name = "mnGeneralSeparator";
            this.mnGeneralSeparator.ShowSeparatorLine = true;
            // 
            // mnObjSetting
            // 
            resources.ApplyResources(this.mnObjSetting, "mnObjSetting");
            this.mnObjSetting.Name = "mnObjSetting";
            this.mnObjSetting.Click += new System.EventHandler(this.mnObject_Click);
            // 
            // mnAppUpdate
            // 
            resources.ApplyResources(this.mnAppUpdate, "mnAppUpdate");
            this.mnAppUpdate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnAppUpdateCheck,
            this.mnAppUpdateDownload,
            this.mnAppUpdateInstall});
            this.mnAppUpdate.Image = global::LordaLia.SelmeRio.Properties.Resources.Update;
            this.mnAppUpdate.Name = "mnAppUpdate";
            // 
            // mnAppUpdateCheck
            // 
            resources.ApplyResources(this.mnAppUpdateCheck, "mnAppUpdateCheck");
            this.mnAppUpdateCheck.Name = "mnAppUpdateCheck";
            this.mnAppUpdateCheck.Click += new System.EventHandler(this.mnAbout_Click);
            // 
            // mnAppUpdateDownload
            // 
            resources.ApplyResources(this.mnAppUpdateDownload, "mnAppUpdateDownload");
            this.mnAppUpdateDownload.Name = "mnAppUpdateDownload";
            this.mnAppUpdateDownload.Click += new System.EventHandler(this.mnAbout_Click);
            // 
            // mnAppUpdateInstall
            // 
            resources.ApplyResources(this.mnAppUpdateInstall, "mnAppUpdateInstall");
            this.mnAppUpdateInstall.Name = "mnAppUpdateInstall";
            this.mnAppUpdateInstall.Click += new System.EventHandler(this.mnAbout_Click);
            // 
            // mnRatesUpdate
            // 
            resources.ApplyResources(this.mnRatesUpdate, "mnRatesUpdate");
            this.mnRatesUpdate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnRateCurrentDate,
            this.toolStripSeparator4,
            this.mnRatesUpdateDownload});
            this.mnRatesUpdate.Image = global::LordaLia.SelmeRio.Properties.Resources.UpdateRates;
            this.mnRatesUpdate.Name = "mnRatesUpdate";
            // 
            // mnRateCurrentDate
            // 
            resources.ApplyResources(this.mnRateCurrentDate, "mnRateCurrentDate");
            this.mnRateCurrentDate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.mnRateCurrentDate.Name = "mnRateCurrentDate";
            this.mnRateCurrentDate.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.mnRateCurrentDate.Tag = "";
            // 
            // toolStripSeparator4
            // 
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // mnRatesUpdateDownload
            // 
            resources.ApplyResources(this.mnRatesUpdateDownload, "mnRatesUpdateDownload");
            this.mnRatesUpdateDownload.Name = "mnRatesUpdateDownload";
            this.mnRatesUpdateDownload.Click += new System.EventHandler(this.mnAbout_Click);
            // 
            // mnObjExit
            // 
            resources.ApplyResources(this.mnObjExit, "mnObjExit");
            this.mnObjExit.Name = "mnObjExit";
            this.mnObjExit.Click += new System.EventHandler(this.mnObject_Click);
            // 
            // mnReference
            // 
            resources.ApplyResources(this.mnReference, "mnReference");
            this.mnReference.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnReferenceStations,
            this.toolStripSeparator2,
            this.mnReferenceCargo,
            this.mnReferenceStock,
            this.mnReferenceCurrency,
            this.mnReferenceRatio});
            this.mnReference.Name = "mnReference";
            // 
            // mnReferenceStations
            // 
            resources.ApplyResources(this.mnReferenceStations, "mnReferenceStations");
            this.mnReferenceStations.Image = global::LordaLia.SelmeRio.Properties.Resources.Stn_Search_Blue;
            this.mnReferenceStations.Name = "mnReferenceStations";
            this.mnReferenceStations.Click += new System.EventHandler(this.mnReference_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // mnReferenceCargo
            // 
            resources.ApplyResources(this.mnReferenceCargo, "mnReferenceCargo");
            this.mnReferenceCargo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnReferenceETCHG,
            this.mnReferenceGHG});
            this.mnReferenceCargo.Name = "mnReferenceCargo";
            // 
            // mnReferenceETCHG
            // 
            resources.ApplyResources(this.mnReferenceETCHG, "mnReferenceETCHG");
            this.mnReferenceETCHG.Image = global::LordaLia.SelmeRio.Properties.Resources.ETCHG;
            this.mnReferenceETCHG.Name = "mnReferenceETCHG";
            this.mnReferenceETCHG.Click += new System.EventHandler(this.mnReference_Click);
            // 
            // mnReferenceGHG
            // 
            resources.ApplyResources(this.mnReferenceGHG, "mnReferenceGHG");
            this.mnReferenceGHG.Image = global::LordaLia.SelmeRio.Properties.Resources.GHG;
            this.mnReferenceGHG.Name = "mnReferenceGHG";
            this.mnReferenceGHG.Click += new System.EventHandler(this.mnReference_Click);
            // 
            // mnReferenceStock
            // 
            resources.ApplyResources(this.mnReferenceStock, "mnReferenceStock");
            this.mnReferenceStock.Image = global::LordaLia.SelmeRio.Properties.Resources.Wagon;
            this.mnReferenceStock.Name = "mnReferenceStock";
            this.mnReferenceStock.Click += new System.EventHandler(this.mnReference_Click);
            // 
            // mnReferenceCurrency
            // 
            resources.ApplyResources(this.mnReferenceCurrency, "mnReferenceCurrency");
            this.mnReferenceCurrency.Image = global::LordaLia.SelmeRio.Properties.Resources.Currency;
            this.mnReferenceCurrency.Name = "mnReferenceCurrency";
            this.mnReferenceCurrency.Click += new System.EventHandler(this.mnReference_Click);
            // 
            // mnReferenceRatio
            // 
            resources.ApplyResources(this.mnReferenceRatio, "mnReferenceRatio");
            this.mnReferenceRatio.Image = global::LordaLia.SelmeRio.Properties.Resources.Ratio;
            this.mnReferenceRatio.Name = "mnReferenceRatio";
            this.mnReferenceRatio.Click += new System.EventHandler(this.mnReference_Click);
            // 
            // mnAbout
            // 
            resources.ApplyResources(this.mnAbout, "mnAbout");
            this.mnAbout.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnAboutHelp,
            toolStripSeparator9,
            this.mnAboutCoor,
            this.mnAboutWeb,
            this.mnAboutContact,
            this.mnAboutShowLicense,
            this.mnAboutShowPrivacyPolicy,
            toolStripSeparator10,
            this.mnAboutApplication,
            this.mnAboutLicense});
            this.mnAbout.Name = "mnAbout";
            // 
            // mnAboutHelp
            // 
            resources.ApplyResources(this.mnAboutHelp, "mnAboutHelp");
            this.mnAboutHelp.Name = "mnAboutHelp";
            this.mnAboutHelp.Click += new System.EventHandler(this.mnAbout_Click);
            // 
            // mnAboutCoor
            // 
            resources.ApplyResources(this.mnAboutCoor, "mnAboutCoor");
            this.mnAboutCoor.Name = "mnAboutCoor";
            this.mnAboutCoor.Click += new System.EventHandler(this.mnAbout_Click);
            // 
            // mnAboutWeb
            // 
            resources.ApplyResources(this.mnAboutWeb, "mnAboutWeb");
            this.mnAboutWeb.Name = "mnAboutWeb";
            this.mnAboutWeb.Click += new System.EventHandler(this.mnAbout_Click);
            // 
            // mnAboutContact
            // 
            resources.ApplyResources(this.mnAboutContact, "mnAboutContact");
            this.mnAboutContact.Name = "mnAboutContact";
            this.mnAboutContact.Click += new System.EventHandler(this.mnAbout_Click);
            // 
            // mnAboutShowLicense
            // 
            resources.ApplyResources(this.mnAboutShowLicense, "mnAboutShowLicense");
            this.mnAboutShowLicense.Name = "mnAboutShowLicense";
            this.mnAboutShowLicense.Click += new System.EventHandler(this.mnAbout_Click);
            // 
            // mnAboutShowPrivacyPolicy
            // 
            resources.ApplyResources(this.mnAboutShowPrivacyPolicy, "mnAboutShowPrivacyPolicy");
            this.mnAboutShowPrivacyPolicy.Name = "mnAboutShowPrivacyPolicy";
            this.mnAboutShowPrivacyPolicy.Click += new System.EventHandler(this.mnAbout_Click);
            // 
            // mnAboutApplication
            // 
            resources.ApplyResources(this.mnAboutApplication, "mnAboutApplication");
            this.mnAboutApplication.Name = "mnAboutApplication";
            this.mnAboutApplication.Click += new System.EventHandler(this.mnAbout_Click);
            // 
            // mnAboutLicense
            // 
            resources.ApplyResources(this.mnAboutLicense, "mnAboutLicense");
            this.mnAboutLicense.Name = "mnAboutLicense";
            this.mnAboutLicense.Click += new System.EventHandler(this.mnAbout_Click);
            // 
            // stStatus
            // 
            resources.ApplyResources(this.stStatus, "stStatus");
            this.errLicense.SetError(this.stStatus, resources.GetString("stStatus.Error"));
            this.errLicense.SetIconAlignment(this.stStatus, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("stStatus.IconAlignment"))));
            this.errLicense.SetIconPadding(this.stStatus, ((int)(resources.GetObject("stStatus.IconPadding"))));
            this.stStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stStatusProgress,
            this.stStatusCancel,
            toolStripSeparator28,
            this.stStatusMessage,
            this.stStatusAppUpdateHot,
            this.stDateTimeSeparator,
            this.stStatusVersion,
            this.stStatusProtocol});
            this.stStatus.Name = "stStatus";
            this.stStatus.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.stStatus.Stretch = false;
            // 
            // stStatusProgress
            // 
            resources.ApplyResources(this.stStatusProgress, "stStatusProgress");
            this.stStatusProgress.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.stStatusProgress.MarqueeAnimationSpeed = 50;
            this.stStatusProgress.Name = "stStatusProgress";
            this.stStatusProgress.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.stStatusProgress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // stStatusCancel
            // 
            resources.ApplyResources(this.stStatusCancel, "stStatusCancel");
            this.stStatusCancel.CheckOnClick = true;
            this.stStatusCancel.Image = global::LordaLia.SelmeRio.Properties.Resources.delete_16x;
            this.stStatusCancel.Name = "stStatusCancel";
            this.stStatusCancel.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.stStatusCancel.Click += new System.EventHandler(this.stStatusCancel_Click);
            // 
            // stStatusMessage
            // 
            resources.ApplyResources(this.stStatusMessage, "stStatusMessage");
            this.stStatusMessage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.stStatusMessage.ForeColor = System.Drawing.Color.White;
            this.stStatusMessage.Name = "stStatusMessage";
            // 
            // stStatusAppUpdateHot
            // 
            resources.ApplyResources(this.stStatusAppUpdateHot, "stStatusAppUpdateHot");
            this.stStatusAppUpdateHot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stStatusAppUpdateHot.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnAppUpdateHot});
            this.stStatusAppUpdateHot.Image = global::LordaLia.SelmeRio.Properties.Resources.UpdateHot;
            this.stStatusAppUpdateHot.Name = "stStatusAppUpdateHot";
            this.stStatusAppUpdateHot.Click += new System.EventHandler(this.stStatusAppUpdateHot_Click);
            // 
            // mnAppUpdateHot
            // 
            resources.ApplyResources(this.mnAppUpdateHot, "mnAppUpdateHot");
            this.mnAppUpdateHot.Name = "mnAppUpdateHot";
            this.mnAppUpdateHot.Click += new System.EventHandler(this.mnAppUpdateHot_Click);
            // 
            // stStatusVersion
            // 
            resources.ApplyResources(this.stStatusVersion, "stStatusVersion");
            this.stStatusVersion.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.stStatusVersion.Margin = new System.Windows.Forms.Padding(3, 3, 5, 2);
            this.stStatusVersion.Name = "stStatusVersion";
            // 
            // stStatusProtocol
            // 
            resources.ApplyResources(this.stStatusProtocol, "stStatusProtocol");
            this.stStatusProtocol.Name = "stStatusProtocol";
            this.stStatusProtocol.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.stStatusProtocol.Click += new System.EventHandler(this.StStatusProtocol_Click);
            // 
            // DockContainer
            // 
            resources.ApplyResources(this.DockContainer, "DockContainer");
            this.DockContainer.DefaultFloatWindowSize = new System.Drawing.Size(400, 600);
            this.DockContainer.DockBackColor = System.Drawing.SystemColors.Control;
            this.DockContainer.DockBottomPortion = 400D;
            this.DockContainer.DockLeftPortion = 400D;
            this.DockContainer.DockRightPortion = 400D;
            this.DockContainer.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingMdi;
            this.DockContainer.Theme = new DockTheme.PlainTheme();
            this.errLicense.SetError(this.DockContainer, resources.GetString("DockContainer.Error"));
            this.errLicense.SetIconAlignment(this.DockContainer, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("DockContainer.IconAlignment"))));
            this.errLicense.SetIconPadding(this.DockContainer, ((int)(resources.GetObject("DockContainer.IconPadding"))));
            this.DockContainer.Name = "DockContainer";
            this.DockContainer.ShowDocumentIcon = true;
            // 
            // errLicense
            // 
            this.errLicense.BlinkRate = 750;
            this.errLicense.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.errLicense.ContainerControl = this;
            resources.ApplyResources(this.errLicense, "errLicense");
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // fMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightBlue;
            this.Controls.Add(this.DockContainer);
            this.Controls.Add(this.stStatus);
            this.Controls.Add(this.tspMain);
            this.IsMdiContainer = true;
            this.Name = "fMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm_Closing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm_Closed);
            this.Load += new System.EventHandler(this.frm_Load);
            this.tspMain.ResumeLayout(false);
            this.mnMain.ResumeLayout(false);
            this.mnMain.PerformLayout();
            this.stStatus.ResumeLayout(false);
            this.stStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errLicense)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip mnMain;
        private System.Windows.Forms.ToolStripMenuItem mnObject;
        private System.Windows.Forms.ToolStripMenuItem mnObjSetting;
        private System.Windows.Forms.ToolStripMenuItem mnObjExit;
        private System.Windows.Forms.ToolStripMenuItem mnReference;
        private System.Windows.Forms.ToolStripMenuItem mnReferenceRatio;
        private System.Windows.Forms.ToolStripMenuItem mnReferenceCurrency;
        private System.Windows.Forms.ToolStripMenuItem mnReferenceETCHG;
        private System.Windows.Forms.ToolStripMenuItem mnReferenceGHG;
        private System.Windows.Forms.ToolStripMenuItem mnReferenceStock;
        private System.Windows.Forms.ToolStripMenuItem mnAbout;
        private System.Windows.Forms.ToolStripMenuItem mnAboutHelp;
        private System.Windows.Forms.ToolStripMenuItem mnAboutCoor;
        private System.Windows.Forms.ToolStripMenuItem mnAboutWeb;
        private System.Windows.Forms.ToolStripMenuItem mnAboutContact;
        private System.Windows.Forms.ToolStripMenuItem mnAboutApplication;
        private System.Windows.Forms.StatusStrip stStatus;
        private System.Windows.Forms.ToolStripStatusLabel stStatusMessage;
        private System.Windows.Forms.ToolStripStatusLabel stStatusProtocol;
        private WeifenLuo.WinFormsUI.Docking.DockPanel DockContainer;
        private System.Windows.Forms.ToolStripProgressBar stStatusProgress;
        private System.Windows.Forms.ToolStripPanel tspMain;
        private System.Windows.Forms.ToolStripButton stStatusCancel;
        private System.Windows.Forms.ToolStripMenuItem mnAppUpdate;
        private System.Windows.Forms.ToolStripMenuItem mnAppUpdateCheck;
        private System.Windows.Forms.ToolStripMenuItem mnAppUpdateDownload;
        private System.Windows.Forms.ToolStripMenuItem mnAppUpdateInstall;
        private System.Windows.Forms.ToolStripMenuItem mnRatesUpdate;
        private System.Windows.Forms.ToolStripMenuItem mnRatesUpdateDownload;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mnReferenceStations;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator stDateTimeSeparator;
        private System.Windows.Forms.ToolStripStatusLabel stStatusVersion;
        private System.Windows.Forms.ErrorProvider errLicense;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mnReferenceCargo;
        private System.Windows.Forms.ToolStripSeparator mnAddInBegin;
        private System.Windows.Forms.ToolStripSeparator mnBeginMap;
        private System.Windows.Forms.ToolStripSeparator mnBeginDocArchive;
        private System.Windows.Forms.ToolStripSeparator mnBeginDoc;
        private System.Windows.Forms.ToolStripSeparator mnAddInEnd;
        private Owl.Windows.Forms.ToolStripEnhancedSeparator mnGeneralSeparator;
        private System.Windows.Forms.ToolStripMenuItem mnAboutShowLicense;
        private System.Windows.Forms.ToolStripMenuItem mnAboutShowPrivacyPolicy;
        private System.Windows.Forms.ToolStripMenuItem mnAboutLicense;
        private System.Windows.Forms.ToolStripDropDownButton stStatusAppUpdateHot;
        private System.Windows.Forms.ToolStripMenuItem mnAppUpdateHot;
        private System.Windows.Forms.ToolStripStatusLabel mnRateCurrentDate;
    }
}
