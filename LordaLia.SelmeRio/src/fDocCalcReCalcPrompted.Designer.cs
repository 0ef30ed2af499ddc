namespace LordaLia.SelmeRio
{
    partial class fDocCalcReCalcPrompted
    {
        /// <summary>
        /// Required designer variable.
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fDocCalcReCalcPrompted));
            this.pnlBottom = new LordaLia.SelmeRio.PanelGradientBase();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.panelGradientBase1 = new LordaLia.SelmeRio.PanelGradientBase();
            this.chkAddAsNew = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.BackColor = System.Drawing.Color.White;
            this.pnlBottom.BackgroundGradientBegin = System.Drawing.Color.LightSteelBlue;
            this.pnlBottom.BackgroundGradientEnd = System.Drawing.Color.White;
            this.pnlBottom.ColorAngle = 45F;
            this.pnlBottom.Controls.Add(this.btnYes);
            this.pnlBottom.Controls.Add(this.btnNo);
            this.pnlBottom.Name = "pnlBottom";
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.BackColor = System.Drawing.SystemColors.Control;
            this.btnYes.Name = "btnYes";
            this.btnYes.UseVisualStyleBackColor = false;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // btnNo
            // 
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.BackColor = System.Drawing.SystemColors.Control;
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnNo.Name = "btnNo";
            this.btnNo.UseVisualStyleBackColor = false;
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // panelGradientBase1
            // 
            resources.ApplyResources(this.panelGradientBase1, "panelGradientBase1");
            this.panelGradientBase1.BackgroundGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.panelGradientBase1.BackgroundGradientEnd = System.Drawing.Color.White;
            this.panelGradientBase1.ColorAngle = 0F;
            this.panelGradientBase1.Name = "panelGradientBase1";
            // 
            // chkAddAsNew
            // 
            resources.ApplyResources(this.chkAddAsNew, "chkAddAsNew");
            this.chkAddAsNew.Checked = true;
            this.chkAddAsNew.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAddAsNew.Name = "chkAddAsNew";
            this.chkAddAsNew.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.label1.Name = "label1";
            // 
            // fDocCalcReCalcPrompted
            // 
            this.AcceptButton = this.btnYes;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnNo;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkAddAsNew);
            this.Controls.Add(this.panelGradientBase1);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fDocCalcReCalcPrompted";
            this.ShowInTaskbar = false;
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private PanelGradientBase pnlBottom;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnNo;
        private PanelGradientBase panelGradientBase1;
        private System.Windows.Forms.CheckBox chkAddAsNew;
        private System.Windows.Forms.Label label1;
    }
}
