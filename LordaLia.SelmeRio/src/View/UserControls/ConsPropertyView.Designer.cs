namespace LordaLia.SelmeRio.View.UserControls
{
    partial class ConsPropertyView
    {
        private System.ComponentModel.IContainer components = null;
        private Owl.Windows.Forms.PropertyGridRender prpGrid;
        private System.Windows.Forms.ImageList imlL;
        private System.Windows.Forms.ToolTip toolTip1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConsPropertyView));
            this.imlL = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.prpGrid = new Owl.Windows.Forms.PropertyGridRender();
            this.SuspendLayout();
            // 
            // imlL
            // 
            this.imlL.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlL.ImageStream")));
            this.imlL.TransparentColor = System.Drawing.Color.Transparent;
            this.imlL.Images.SetKeyName(0, "Difference");
            this.imlL.Images.SetKeyName(1, "Attention");
            // 
            // prpGrid
            // 
            this.prpGrid.BackColor = System.Drawing.SystemColors.Control;
            this.prpGrid.CommandsDisabledLinkColor = System.Drawing.Color.Black;
            this.prpGrid.CommandsForeColor = System.Drawing.Color.Black;
            this.prpGrid.CommandsVisibleIfAvailable = false;
            this.prpGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prpGrid.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.prpGrid.HelpBackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            this.prpGrid.HelpBackgroundImage = ((System.Drawing.Image)(resources.GetObject("prpGrid.HelpBackgroundImage")));
            this.prpGrid.LineColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.prpGrid.Location = new System.Drawing.Point(0, 0);
            this.prpGrid.Name = "prpGrid";
            this.prpGrid.ReadOnly = true;
            this.prpGrid.ReadOnlyColor = System.Drawing.Color.FromArgb(0, 0, 51, 102);
            this.prpGrid.Size = new System.Drawing.Size(483, 340);
            this.prpGrid.TabIndex = 0;
            this.prpGrid.ToolbarVisible = false;
            this.prpGrid.ToolStripRenderer = null;
            this.prpGrid.ViewBackColor = System.Drawing.Color.White;
            this.prpGrid.ViewForeColor = System.Drawing.Color.FromArgb(1, 0, 0);
            // 
            // ConsPropertyView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.prpGrid);
            this.Name = "ConsPropertyView";
            this.Size = new System.Drawing.Size(483, 340);
            this.Load += new System.EventHandler(this.ConsPropertyView_Load);
            this.ResumeLayout(false);
        }
    }
}
