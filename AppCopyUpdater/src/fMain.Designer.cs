namespace AppCopyUpdater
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
            this.pbCopy = new System.Windows.Forms.ProgressBar();
            this.lblFile = new System.Windows.Forms.Label();
            this.bwUpdate = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // pbCopy
            // 
            this.pbCopy.Location = new System.Drawing.Point(12, 12);
            this.pbCopy.Name = "pbCopy";
            this.pbCopy.Size = new System.Drawing.Size(360, 23);
            this.pbCopy.TabIndex = 0;
            // 
            // lblFile
            // 
            this.lblFile.AutoEllipsis = true;
            this.lblFile.Location = new System.Drawing.Point(12, 44);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(360, 20);
            this.lblFile.TabIndex = 1;
            // 
            // bwUpdate
            // 
            this.bwUpdate.WorkerReportsProgress = true;
            this.bwUpdate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwUpdate_DoWork);
            this.bwUpdate.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwUpdate_ProgressChanged);
            this.bwUpdate.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwUpdate_RunWorkerCompleted);
            // 
            // fMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 76);
            this.ControlBox = false;
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.pbCopy);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "fMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AppCopyUpdater";
            this.Shown += new System.EventHandler(this.fMain_Shown);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ProgressBar pbCopy;
        private System.Windows.Forms.Label lblFile;
        private System.ComponentModel.BackgroundWorker bwUpdate;
    }
}
