namespace ElroTo.Controls
{
    partial class obnovikWidgetListItem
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(obnovikWidgetListItem));
            this.prgBookProgress = new System.Windows.Forms.ProgressBar();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labTitle = new System.Windows.Forms.Label();
            this.btnExecue = new System.Windows.Forms.PictureBox();
            this.chkChoose = new obnovikWidgetCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.btnExecue)).BeginInit();
            this.SuspendLayout();
            // 
            // prgBookProgress
            // 
            this.prgBookProgress.Location = new System.Drawing.Point(439, 54);
            this.prgBookProgress.Name = "prgBookProgress";
            this.prgBookProgress.Size = new System.Drawing.Size(84, 10);
            this.prgBookProgress.TabIndex = 6;
            // 
            // toolTip1
            // 
            this.toolTip1.Active = false;
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.Font = new System.Drawing.Font("微软雅黑", 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labTitle.Location = new System.Drawing.Point(169, 14);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(0, 23);
            this.labTitle.TabIndex = 10;
            this.labTitle.Click += new System.EventHandler(this.labTitle_Click);
            this.labTitle.MouseEnter += new System.EventHandler(this.labTitle_MouseEnter);
            this.labTitle.MouseLeave += new System.EventHandler(this.labTitle_MouseLeave);
            // 
            // btnExecue
            // 
            this.btnExecue.BackColor = System.Drawing.Color.Transparent;
            this.btnExecue.BackgroundImage = global::ElroTo.Properties.Resources.zp_list_normal;
            this.btnExecue.Location = new System.Drawing.Point(541, 18);
            this.btnExecue.Name = "btnExecue";
            this.btnExecue.Size = new System.Drawing.Size(81, 38);
            this.btnExecue.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnExecue.TabIndex = 8;
            this.btnExecue.TabStop = false;
            this.btnExecue.Click += new System.EventHandler(this.btnExecue_Click);
            this.btnExecue.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnExecue_MouseDown);
            this.btnExecue.MouseEnter += new System.EventHandler(this.btnExecue_MouseEnter);
            this.btnExecue.MouseLeave += new System.EventHandler(this.btnExecue_MouseLeave);
            this.btnExecue.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnExecue_MouseUp);
            // 
            // chkChoose
            // 
            this.chkChoose.BackColor = System.Drawing.Color.Transparent;
            this.chkChoose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkChoose.BackgroundImage")));
            this.chkChoose.Location = new System.Drawing.Point(3, 17);
            this.chkChoose.Name = "chkChoose";
            this.chkChoose.Size = new System.Drawing.Size(40, 40);
            this.chkChoose.TabIndex = 9;
            this.chkChoose.Click += new System.EventHandler(this.chkChoose_Click);
            // 
            // obnovikWidgetListItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.labTitle);
            this.Controls.Add(this.chkChoose);
            this.Controls.Add(this.btnExecue);
            this.Controls.Add(this.prgBookProgress);
            this.DoubleBuffered = true;
            this.Name = "obnovikWidgetListItem";
            this.Size = new System.Drawing.Size(636, 74);
            this.Load += new System.EventHandler(this.obnovikWidgetListItem_Load);
            this.Click += new System.EventHandler(this.picBookCover_Click);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.obnovikWidgetListItem_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.obnovikWidgetListItem_MouseDown);
            this.MouseLeave += new System.EventHandler(this.obnovikWidgetListItem_MouseLeave);
            this.MouseHover += new System.EventHandler(this.obnovikWidgetListItem_MouseHover);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.obnovikWidgetListItem_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.obnovikWidgetListItem_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.btnExecue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ProgressBar prgBookProgress;
        private System.Windows.Forms.PictureBox btnExecue;
        private obnovikWidgetCheckBox chkChoose;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labTitle;
    }
}
