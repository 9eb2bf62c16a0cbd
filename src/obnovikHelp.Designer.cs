namespace ElroTo
{
    partial class obnovikHelp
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
            this.palBtnClose = new System.Windows.Forms.Panel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // palBtnClose
            // 
            this.palBtnClose.BackColor = System.Drawing.Color.Transparent;
            this.palBtnClose.BackgroundImage = global::ElroTo.Properties.Resources.zp_close_one_normal;
            this.palBtnClose.Location = new System.Drawing.Point(647, 0);
            this.palBtnClose.Name = "palBtnClose";
            this.palBtnClose.Size = new System.Drawing.Size(36, 30);
            this.palBtnClose.TabIndex = 1;
            this.palBtnClose.Click += new System.EventHandler(this.palBtnClose_Click);
            this.palBtnClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.palBtnClose_MouseDown);
            this.palBtnClose.MouseEnter += new System.EventHandler(this.palBtnClose_MouseEnter);
            this.palBtnClose.MouseLeave += new System.EventHandler(this.palBtnClose_MouseLeave);
            this.palBtnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.palBtnClose_MouseUp);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // obnovikHelp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::ElroTo.Properties.Resources.zp_help;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(689, 614);
            this.ControlBox = false;
            this.Controls.Add(this.palBtnClose);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "obnovikHelp";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "帮助";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.obnovikHelp_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.obnovikHelp_MouseDown);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel palBtnClose;
        private System.Windows.Forms.Timer timer1;
    }
}
