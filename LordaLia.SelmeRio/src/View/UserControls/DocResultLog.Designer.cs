namespace LordaLia.SelmeRio.View.UserControls
{
    partial class DocResultLog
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            Owl.Windows.Forms.MultiColumnTreeExt.ColumnHeader columnHeader1 = new Owl.Windows.Forms.MultiColumnTreeExt.ColumnHeader();
            Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle itemStyle1 = new Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle();
            Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle itemStyle2 = new Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle();
            Owl.Windows.Forms.MultiColumnTreeExt.ColumnHeader columnHeader2 = new Owl.Windows.Forms.MultiColumnTreeExt.ColumnHeader();
            Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle itemStyle3 = new Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle();
            Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle itemStyle4 = new Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle();
            Owl.Windows.Forms.MultiColumnTreeExt.ColumnHeader columnHeader3 = new Owl.Windows.Forms.MultiColumnTreeExt.ColumnHeader();
            Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle itemStyle5 = new Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle();
            Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle itemStyle6 = new Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle();
            Owl.Windows.Forms.MultiColumnTreeExt.ColumnHeader columnHeader4 = new Owl.Windows.Forms.MultiColumnTreeExt.ColumnHeader();
            Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle itemStyle7 = new Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle();
            Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle itemStyle8 = new Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle();
            Owl.Windows.Forms.MultiColumnTreeExt.ColumnHeader columnHeader5 = new Owl.Windows.Forms.MultiColumnTreeExt.ColumnHeader();
            Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle itemStyle9 = new Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle();
            Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle itemStyle10 = new Owl.Windows.Forms.MultiColumnTreeExt.ItemStyle();
            System.Drawing.Drawing2D.ColorBlend colorBlend1 = new System.Drawing.Drawing2D.ColorBlend();
            System.Drawing.Drawing2D.ColorBlend colorBlend2 = new System.Drawing.Drawing2D.ColorBlend();
            System.Drawing.Drawing2D.ColorBlend colorBlend3 = new System.Drawing.Drawing2D.ColorBlend();
            System.Drawing.Drawing2D.ColorBlend colorBlend4 = new System.Drawing.Drawing2D.ColorBlend();
            System.Drawing.Drawing2D.ColorBlend colorBlend5 = new System.Drawing.Drawing2D.ColorBlend();
            System.Drawing.Drawing2D.ColorBlend colorBlend6 = new System.Drawing.Drawing2D.ColorBlend();
            System.Drawing.Drawing2D.ColorBlend colorBlend7 = new System.Drawing.Drawing2D.ColorBlend();
            System.Drawing.Drawing2D.ColorBlend colorBlend8 = new System.Drawing.Drawing2D.ColorBlend();
            System.Drawing.Drawing2D.ColorBlend colorBlend9 = new System.Drawing.Drawing2D.ColorBlend();
            System.Drawing.Drawing2D.ColorBlend colorBlend10 = new System.Drawing.Drawing2D.ColorBlend();
            this.mcTreeLog = new Owl.Windows.Forms.MultiColumnTreeExt.MultiColumnTreeExt();
            this.SuspendLayout();
            // 
            // mcTreeLog
            // 
            this.mcTreeLog.ColumnOptionsVisible = false;
            columnHeader1.CustomFilter = null;
            itemStyle1.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            itemStyle1.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            itemStyle1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.LineLimit;
            itemStyle1.Padding = new System.Windows.Forms.Padding(1);
            itemStyle1.SelectedForeColor = System.Drawing.Color.Black;
            itemStyle1.TabFixed = true;
            itemStyle1.Tabs = null;
            itemStyle1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            columnHeader1.HeaderStyle = itemStyle1;
            columnHeader1.Image = null;
            itemStyle2.Alignment = System.Drawing.ContentAlignment.TopLeft;
            itemStyle2.AllowMultiline = true;
            itemStyle2.BackColor = System.Drawing.Color.White;
            itemStyle2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            itemStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(102)))), ((int)(((byte)(153)))));
            itemStyle2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.LineLimit;
            itemStyle2.Padding = new System.Windows.Forms.Padding(0, 0, 1, 0);
            itemStyle2.SelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(102)))), ((int)(((byte)(153)))));
            itemStyle2.TabFirstOffset = 350F;
            itemStyle2.TabFixed = false;
            itemStyle2.Tabs = new float[] {
        100F,
        100F,
        100F};
            itemStyle2.TabsForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(153)))), ((int)(((byte)(204)))));
            itemStyle2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            columnHeader1.ItemStyle = itemStyle2;
            columnHeader1.Name = "LogItem";
            columnHeader1.SizeType = Owl.Windows.Forms.MultiColumnTreeExt.ColumnSizeType.Fill;
            columnHeader1.Text = "Отчет о расчете";
            columnHeader1.ToolTipImage = null;
            columnHeader1.Width = 200;
            columnHeader2.CustomFilter = null;
            itemStyle3.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            itemStyle3.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            itemStyle3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.LineLimit;
            itemStyle3.Padding = new System.Windows.Forms.Padding(1);
            itemStyle3.SelectedForeColor = System.Drawing.Color.Black;
            itemStyle3.TabFixed = true;
            itemStyle3.Tabs = null;
            itemStyle3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            columnHeader2.HeaderStyle = itemStyle3;
            columnHeader2.Image = null;
            itemStyle4.Alignment = System.Drawing.ContentAlignment.MiddleRight;
            itemStyle4.BackColor = System.Drawing.Color.OldLace;
            itemStyle4.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            itemStyle4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.LineLimit;
            itemStyle4.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            itemStyle4.SelectedForeColor = System.Drawing.Color.Black;
            itemStyle4.TabFixed = true;
            itemStyle4.Tabs = null;
            itemStyle4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            columnHeader2.ItemStyle = itemStyle4;
            columnHeader2.Name = "LogCost";
            columnHeader2.Text = "Значение";
            columnHeader2.ToolTipImage = null;
            columnHeader2.Width = 90;
            columnHeader3.CustomFilter = null;
            itemStyle5.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            itemStyle5.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            itemStyle5.FormatFlags = System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.LineLimit;
            itemStyle5.Padding = new System.Windows.Forms.Padding(1);
            itemStyle5.SelectedForeColor = System.Drawing.Color.Black;
            itemStyle5.TabFixed = true;
            itemStyle5.Tabs = null;
            itemStyle5.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            columnHeader3.HeaderStyle = itemStyle5;
            columnHeader3.Image = null;
            itemStyle6.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            itemStyle6.BackColor = System.Drawing.Color.OldLace;
            itemStyle6.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            itemStyle6.FormatFlags = System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.LineLimit;
            itemStyle6.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            itemStyle6.SelectedForeColor = System.Drawing.Color.Black;
            itemStyle6.TabFixed = true;
            itemStyle6.Tabs = null;
            itemStyle6.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            columnHeader3.ItemStyle = itemStyle6;
            columnHeader3.Name = "LogCurrency";
            columnHeader3.Text = "Вал.";
            columnHeader3.ToolTipImage = null;
            columnHeader3.Width = 40;
            columnHeader4.CustomFilter = null;
            itemStyle7.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            itemStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            itemStyle7.FormatFlags = System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.LineLimit;
            itemStyle7.Padding = new System.Windows.Forms.Padding(1);
            itemStyle7.SelectedForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            itemStyle7.TabFixed = true;
            itemStyle7.Tabs = null;
            itemStyle7.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            columnHeader4.HeaderStyle = itemStyle7;
            columnHeader4.Image = global::LordaLia.SelmeRio.Properties.Resources.HelpDoc;
            itemStyle8.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            itemStyle8.BackColor = System.Drawing.Color.OldLace;
            itemStyle8.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            itemStyle8.FormatFlags = System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.LineLimit;
            itemStyle8.Padding = new System.Windows.Forms.Padding(0);
            itemStyle8.SelectedForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            itemStyle8.TabFixed = true;
            itemStyle8.Tabs = null;
            itemStyle8.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            columnHeader4.ItemStyle = itemStyle8;
            columnHeader4.Name = "LogDoc";
            columnHeader4.Text = "";
            columnHeader4.ToolTip = "Нормативные документы элементов расчета";
            columnHeader4.ToolTipImage = global::LordaLia.SelmeRio.Properties.Resources.HelpDoc;
            columnHeader4.ToolTipTitle = "Содержимое колонки";
            columnHeader4.Width = 25;
            columnHeader5.CustomFilter = null;
            itemStyle9.Alignment = System.Drawing.ContentAlignment.TopLeft;
            itemStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            itemStyle9.FormatFlags = System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.LineLimit;
            itemStyle9.Padding = new System.Windows.Forms.Padding(1);
            itemStyle9.SelectedForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            itemStyle9.TabFixed = true;
            itemStyle9.Tabs = null;
            itemStyle9.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            columnHeader5.HeaderStyle = itemStyle9;
            columnHeader5.Image = null;
            itemStyle10.Alignment = System.Drawing.ContentAlignment.TopLeft;
            itemStyle10.BackColor = System.Drawing.Color.White;
            itemStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            itemStyle10.FormatFlags = System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.LineLimit;
            itemStyle10.Padding = new System.Windows.Forms.Padding(0);
            itemStyle10.SelectedForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            itemStyle10.TabFixed = true;
            itemStyle10.Tabs = null;
            itemStyle10.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            columnHeader5.ItemStyle = itemStyle10;
            columnHeader5.Name = "ColumnEmpty";
            columnHeader5.Text = "";
            columnHeader5.ToolTipImage = null;
            columnHeader5.Width = 5;
            this.mcTreeLog.Columns.Add(columnHeader1);
            this.mcTreeLog.Columns.Add(columnHeader2);
            this.mcTreeLog.Columns.Add(columnHeader3);
            this.mcTreeLog.Columns.Add(columnHeader4);
            this.mcTreeLog.Columns.Add(columnHeader5);
            this.mcTreeLog.Culture = new System.Globalization.CultureInfo("en-US");
            this.mcTreeLog.CurrentToolTipRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.mcTreeLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mcTreeLog.DropDownLeftPadding = 1;
            this.mcTreeLog.FullRowSelect = true;
            colorBlend1.Colors = new System.Drawing.Color[] {
        System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(242)))), ((int)(((byte)(255))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(242)))), ((int)(((byte)(255))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(224)))), ((int)(((byte)(255))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(217)))), ((int)(((byte)(251)))))};
            colorBlend1.Positions = new float[] {
        0F,
        0.4F,
        0.4F,
        1F};
            this.mcTreeLog.HeaderBlendDropDownHot = colorBlend1;
            colorBlend2.Colors = new System.Drawing.Color[] {
        System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(247)))), ((int)(((byte)(255))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(247)))), ((int)(((byte)(255))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(237)))), ((int)(((byte)(255))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(183)))), ((int)(((byte)(231)))), ((int)(((byte)(251)))))};
            colorBlend2.Positions = new float[] {
        0F,
        0.4F,
        0.4F,
        1F};
            this.mcTreeLog.HeaderBlendHot = colorBlend2;
            colorBlend3.Colors = new System.Drawing.Color[] {
        System.Drawing.Color.LightBlue,
        System.Drawing.Color.LightSteelBlue,
        System.Drawing.Color.LightSteelBlue,
        System.Drawing.Color.SteelBlue};
            colorBlend3.Positions = new float[] {
        0F,
        0.2F,
        0.2F,
        1F};
            this.mcTreeLog.HeaderBlendNormal = colorBlend3;
            colorBlend4.Colors = new System.Drawing.Color[] {
        System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(228)))), ((int)(((byte)(249))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(228)))), ((int)(((byte)(249))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(214)))), ((int)(((byte)(247))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(138)))), ((int)(((byte)(209)))), ((int)(((byte)(245)))))};
            colorBlend4.Positions = new float[] {
        0F,
        0.4F,
        0.4F,
        1F};
            this.mcTreeLog.HeaderBlendPressed = colorBlend4;
            colorBlend5.Colors = new System.Drawing.Color[] {
        System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(252))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(252))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(241)))), ((int)(((byte)(249))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(236)))), ((int)(((byte)(246)))))};
            colorBlend5.Positions = new float[] {
        0F,
        0.4F,
        0.4F,
        1F};
            this.mcTreeLog.HeaderBlendSelected = colorBlend5;
            this.mcTreeLog.HeaderBorderColorActive = System.Drawing.Color.FromArgb(((int)(((byte)(147)))), ((int)(((byte)(201)))), ((int)(((byte)(227)))));
            this.mcTreeLog.HeaderBorderColorNormal = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(213)))), ((int)(((byte)(213)))));
            this.mcTreeLog.HeaderHeight = 30;
            this.mcTreeLog.Indent = 25;
            colorBlend6.Colors = new System.Drawing.Color[] {
        System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(250)))), ((int)(((byte)(253))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(245)))), ((int)(((byte)(253)))))};
            colorBlend6.Positions = new float[] {
        0F,
        1F};
            this.mcTreeLog.ItemBlendHot = colorBlend6;
            colorBlend7.Colors = new System.Drawing.Color[] {
        System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(189)))), ((int)(((byte)(227))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))))};
            colorBlend7.Positions = new float[] {
        0F,
        1F};
            this.mcTreeLog.ItemBlendPressed = colorBlend7;
            colorBlend8.Colors = new System.Drawing.Color[] {
        System.Drawing.Color.LemonChiffon,
        System.Drawing.Color.Khaki};
            colorBlend8.Positions = new float[] {
        0F,
        1F};
            this.mcTreeLog.ItemBlendSelectedFocused = colorBlend8;
            colorBlend9.Colors = new System.Drawing.Color[] {
        System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(246)))), ((int)(((byte)(253))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(232)))), ((int)(((byte)(250)))))};
            colorBlend9.Positions = new float[] {
        0F,
        1F};
            this.mcTreeLog.ItemBlendSelectedHot = colorBlend9;
            colorBlend10.Colors = new System.Drawing.Color[] {
        System.Drawing.Color.Gold,
        System.Drawing.Color.Gold};
            colorBlend10.Positions = new float[] {
        0F,
        1F};
            this.mcTreeLog.ItemBlendSelectedUnfocused = colorBlend10;
            this.mcTreeLog.ItemBordeColorSelectedBlur = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(217)))), ((int)(((byte)(217)))));
            this.mcTreeLog.ItemBorderColorHot = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(215)))), ((int)(((byte)(252)))));
            this.mcTreeLog.ItemBorderColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(140)))), ((int)(((byte)(175)))));
            this.mcTreeLog.ItemBorderColorSelected = System.Drawing.Color.Gold;
            this.mcTreeLog.ItemBorderColorSelectedHot = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(172)))), ((int)(((byte)(221)))));
            this.mcTreeLog.Location = new System.Drawing.Point(0, 0);
            this.mcTreeLog.Name = "mcTreeLog";
            this.mcTreeLog.NeedToolTip = false;
            this.mcTreeLog.NodeFilter = null;
            this.mcTreeLog.Padding = new System.Windows.Forms.Padding(1);
            this.mcTreeLog.SelectedHost = null;
            this.mcTreeLog.SelectedNode = null;
            this.mcTreeLog.SelectedRowVisible = true;
            this.mcTreeLog.Size = new System.Drawing.Size(537, 241);
            this.mcTreeLog.TabIndex = 0;
            // 
            // DocResultLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mcTreeLog);
            this.Name = "DocResultLog";
            this.Size = new System.Drawing.Size(537, 241);
            this.Load += new System.EventHandler(this.DocResultLog_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private Owl.Windows.Forms.MultiColumnTreeExt.MultiColumnTreeExt mcTreeLog;
    }
}
