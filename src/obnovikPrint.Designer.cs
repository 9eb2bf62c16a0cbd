namespace ElroTo
{
    partial class obnovikPrint
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up all used resources.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(obnovikPrint));
            this.dudCount = new System.Windows.Forms.DomainUpDown();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.textInput = new System.Windows.Forms.TextBox();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.lalAllPageNumber = new System.Windows.Forms.Label();
            this.txtPageNumber = new System.Windows.Forms.TextBox();
            this.picImage = new System.Windows.Forms.PictureBox();
            this.picBtnPrint = new System.Windows.Forms.PictureBox();
            this.labName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.picBtnClose = new System.Windows.Forms.PictureBox();
            this.picBtnSytleOne = new System.Windows.Forms.PictureBox();
            this.picBtnSytleTwo = new System.Windows.Forms.PictureBox();
            this.picBtnSytleFour = new System.Windows.Forms.PictureBox();
            this.picBtnRight = new System.Windows.Forms.PictureBox();
            this.picBtnLeft = new System.Windows.Forms.PictureBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.chkShowGren = new ElroTo.Controls.obnovikWidgetCheckBox();
            this.obnovikWidgetRadioButton2 = new ElroTo.obnovikWidgetRadioButton();
            this.obnovikWidgetRadioButton1 = new ElroTo.obnovikWidgetRadioButton();
            this.obnovikWidgetRadioButton3 = new ElroTo.obnovikWidgetRadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.picImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnPrint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnSytleOne)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnSytleTwo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnSytleFour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnLeft)).BeginInit();
            this.SuspendLayout();
            // 
            // dudCount
            // 
            this.dudCount.Location = new System.Drawing.Point(224, 122);
            this.dudCount.Name = "dudCount";
            this.dudCount.Size = new System.Drawing.Size(101, 21);
            this.dudCount.TabIndex = 2;
            this.dudCount.Text = "1";
            this.dudCount.Visible = false;
            this.dudCount.TextChanged += new System.EventHandler(this.dudCount_TextChanged);
            this.dudCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dudCount_KeyPress);
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(54, 249);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(393, 20);
            this.comboBox1.TabIndex = 3;
            this.comboBox1.Visible = false;
            // 
            // textInput
            // 
            this.textInput.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(223)))));
            this.textInput.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textInput.Enabled = false;
            this.textInput.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.textInput.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(3)))), ((int)(((byte)(3)))));
            this.textInput.Location = new System.Drawing.Point(126, 431);
            this.textInput.Name = "textInput";
            this.textInput.Size = new System.Drawing.Size(332, 22);
            this.textInput.TabIndex = 7;
            this.textInput.Text = "请输入1,2,3 或 2-4";
            this.textInput.WordWrap = false;
            this.textInput.TextChanged += new System.EventHandler(this.textInput_TextChanged);
            // 
            // lalAllPageNumber
            // 
            this.lalAllPageNumber.AutoSize = true;
            this.lalAllPageNumber.BackColor = System.Drawing.Color.Transparent;
            this.lalAllPageNumber.ForeColor = System.Drawing.Color.Black;
            this.lalAllPageNumber.Location = new System.Drawing.Point(746, 617);
            this.lalAllPageNumber.Name = "lalAllPageNumber";
            this.lalAllPageNumber.Size = new System.Drawing.Size(17, 12);
            this.lalAllPageNumber.TabIndex = 14;
            this.lalAllPageNumber.Text = "/0";
            // 
            // txtPageNumber
            // 
            this.txtPageNumber.BackColor = System.Drawing.Color.White;
            this.txtPageNumber.ForeColor = System.Drawing.Color.Black;
            this.txtPageNumber.Location = new System.Drawing.Point(719, 613);
            this.txtPageNumber.Name = "txtPageNumber";
            this.txtPageNumber.Size = new System.Drawing.Size(26, 21);
            this.txtPageNumber.TabIndex = 15;
            this.txtPageNumber.TextChanged += new System.EventHandler(this.txtPageNumber_TextChanged);
            this.txtPageNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPageNumber_KeyPress);
            // 
            // picImage
            // 
            this.picImage.BackColor = System.Drawing.Color.Transparent;
            this.picImage.BackgroundImage = global::ElroTo.Properties.Resources.zp_print_show_big;
            this.picImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picImage.Location = new System.Drawing.Point(540, 110);
            this.picImage.Name = "picImage";
            this.picImage.Size = new System.Drawing.Size(400, 491);
            this.picImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picImage.TabIndex = 11;
            this.picImage.TabStop = false;
            // 
            // picBtnPrint
            // 
            this.picBtnPrint.BackColor = System.Drawing.Color.Transparent;
            this.picBtnPrint.BackgroundImage = global::ElroTo.Properties.Resources.zp_print_print_normal;
            this.picBtnPrint.Location = new System.Drawing.Point(25, 55);
            this.picBtnPrint.Name = "picBtnPrint";
            this.picBtnPrint.Size = new System.Drawing.Size(108, 111);
            this.picBtnPrint.TabIndex = 16;
            this.picBtnPrint.TabStop = false;
            this.picBtnPrint.Visible = false;
            this.picBtnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            this.picBtnPrint.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picBtnPrint_MouseDown);
            this.picBtnPrint.MouseEnter += new System.EventHandler(this.picBtnPrint_MouseEnter);
            this.picBtnPrint.MouseLeave += new System.EventHandler(this.picBtnPrint_MouseLeave);
            this.picBtnPrint.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picBtnPrint_MouseUp);
            // 
            // labName
            // 
            this.labName.AutoSize = true;
            this.labName.BackColor = System.Drawing.Color.Transparent;
            this.labName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labName.Location = new System.Drawing.Point(145, 66);
            this.labName.Name = "labName";
            this.labName.Size = new System.Drawing.Size(42, 21);
            this.labName.TabIndex = 17;
            this.labName.Text = "打印";
            this.labName.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(144, 120);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 21);
            this.label1.TabIndex = 18;
            this.label1.Text = "份数";
            this.label1.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(28, 187);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 21);
            this.label3.TabIndex = 20;
            this.label3.Text = "打印机";
            this.label3.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(35, 326);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(74, 21);
            this.label4.TabIndex = 21;
            this.label4.Text = "页面范围";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(521, 71);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 27);
            this.label2.TabIndex = 28;
            this.label2.Text = "打印预览";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(872, 73);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(74, 21);
            this.label5.TabIndex = 29;
            this.label5.Text = "显示底纹";
            // 
            // picBtnClose
            // 
            this.picBtnClose.BackColor = System.Drawing.Color.Transparent;
            this.picBtnClose.BackgroundImage = global::ElroTo.Properties.Resources.zp_close_one_normal;
            this.picBtnClose.Location = new System.Drawing.Point(942, 0);
            this.picBtnClose.Name = "picBtnClose";
            this.picBtnClose.Size = new System.Drawing.Size(36, 30);
            this.picBtnClose.TabIndex = 30;
            this.picBtnClose.TabStop = false;
            this.picBtnClose.Click += new System.EventHandler(this.picBtnClose_Click);
            this.picBtnClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picBtnClose_MouseDown);
            this.picBtnClose.MouseEnter += new System.EventHandler(this.picBtnClose_MouseEnter);
            this.picBtnClose.MouseLeave += new System.EventHandler(this.picBtnClose_MouseLeave);
            this.picBtnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picBtnClose_MouseUp);
            // 
            // picBtnSytleOne
            // 
            this.picBtnSytleOne.BackColor = System.Drawing.Color.Transparent;
            this.picBtnSytleOne.BackgroundImage = global::ElroTo.Properties.Resources.zp_print_style_one_normal;
            this.picBtnSytleOne.Location = new System.Drawing.Point(45, 466);
            this.picBtnSytleOne.Name = "picBtnSytleOne";
            this.picBtnSytleOne.Size = new System.Drawing.Size(108, 133);
            this.picBtnSytleOne.TabIndex = 31;
            this.picBtnSytleOne.TabStop = false;
            this.picBtnSytleOne.Click += new System.EventHandler(this.picBtnSytleOne_Click);
            // 
            // picBtnSytleTwo
            // 
            this.picBtnSytleTwo.BackColor = System.Drawing.Color.Transparent;
            this.picBtnSytleTwo.BackgroundImage = global::ElroTo.Properties.Resources.zp_print_style_two_normal;
            this.picBtnSytleTwo.Location = new System.Drawing.Point(193, 479);
            this.picBtnSytleTwo.Name = "picBtnSytleTwo";
            this.picBtnSytleTwo.Size = new System.Drawing.Size(133, 108);
            this.picBtnSytleTwo.TabIndex = 32;
            this.picBtnSytleTwo.TabStop = false;
            this.picBtnSytleTwo.WaitOnLoad = true;
            this.picBtnSytleTwo.Click += new System.EventHandler(this.picBtnSytleTwo_Click);
            // 
            // picBtnSytleFour
            // 
            this.picBtnSytleFour.BackColor = System.Drawing.Color.Transparent;
            this.picBtnSytleFour.BackgroundImage = global::ElroTo.Properties.Resources.zp_print_style_four_normal;
            this.picBtnSytleFour.Location = new System.Drawing.Point(351, 468);
            this.picBtnSytleFour.Name = "picBtnSytleFour";
            this.picBtnSytleFour.Size = new System.Drawing.Size(108, 133);
            this.picBtnSytleFour.TabIndex = 33;
            this.picBtnSytleFour.TabStop = false;
            this.picBtnSytleFour.WaitOnLoad = true;
            this.picBtnSytleFour.Click += new System.EventHandler(this.picBtnSytleFour_Click);
            // 
            // picBtnRight
            // 
            this.picBtnRight.BackColor = System.Drawing.Color.Transparent;
            this.picBtnRight.BackgroundImage = global::ElroTo.Properties.Resources.zp_print_right_normal;
            this.picBtnRight.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBtnRight.Location = new System.Drawing.Point(776, 613);
            this.picBtnRight.Name = "picBtnRight";
            this.picBtnRight.Size = new System.Drawing.Size(12, 17);
            this.picBtnRight.TabIndex = 34;
            this.picBtnRight.TabStop = false;
            this.picBtnRight.Click += new System.EventHandler(this.picBtnRight_Click);
            this.picBtnRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picBtnRight_MouseDown);
            this.picBtnRight.MouseEnter += new System.EventHandler(this.picBtnRight_MouseEnter);
            this.picBtnRight.MouseLeave += new System.EventHandler(this.picBtnRight_MouseLeave);
            this.picBtnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picBtnRight_MouseUp);
            // 
            // picBtnLeft
            // 
            this.picBtnLeft.BackColor = System.Drawing.Color.Transparent;
            this.picBtnLeft.BackgroundImage = global::ElroTo.Properties.Resources.zp_print_left_normal;
            this.picBtnLeft.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBtnLeft.Location = new System.Drawing.Point(698, 613);
            this.picBtnLeft.Name = "picBtnLeft";
            this.picBtnLeft.Size = new System.Drawing.Size(12, 17);
            this.picBtnLeft.TabIndex = 35;
            this.picBtnLeft.TabStop = false;
            this.picBtnLeft.Click += new System.EventHandler(this.picBtnLeft_Click);
            this.picBtnLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picBtnLeft_MouseDown);
            this.picBtnLeft.MouseEnter += new System.EventHandler(this.picBtnLeft_MouseEnter);
            this.picBtnLeft.MouseLeave += new System.EventHandler(this.picBtnLeft_MouseLeave);
            this.picBtnLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picBtnLeft_MouseUp);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new System.Drawing.Point(46, 603);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(106, 21);
            this.label6.TabIndex = 37;
            this.label6.Text = "每版打印一页";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.Location = new System.Drawing.Point(204, 603);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(106, 21);
            this.label7.TabIndex = 38;
            this.label7.Text = "每版打印两页";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(359, 603);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(106, 21);
            this.label8.TabIndex = 39;
            this.label8.Text = "每版打印四页";
            // 
            // chkShowGren
            // 
            this.chkShowGren.BackColor = System.Drawing.Color.Transparent;
            this.chkShowGren.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkShowGren.BackgroundImage")));
            this.chkShowGren.Location = new System.Drawing.Point(833, 62);
            this.chkShowGren.Name = "chkShowGren";
            this.chkShowGren.Size = new System.Drawing.Size(40, 40);
            this.chkShowGren.TabIndex = 36;
            this.chkShowGren.Click += new System.EventHandler(this.chkShowGren_Click);
            // 
            // obnovikWidgetRadioButton2
            // 
            this.obnovikWidgetRadioButton2.BackColor = System.Drawing.Color.Transparent;
            this.obnovikWidgetRadioButton2.Location = new System.Drawing.Point(235, 372);
            this.obnovikWidgetRadioButton2.Name = "obnovikWidgetRadioButton2";
            this.obnovikWidgetRadioButton2.Size = new System.Drawing.Size(116, 42);
            this.obnovikWidgetRadioButton2.TabIndex = 23;
            // 
            // obnovikWidgetRadioButton1
            // 
            this.obnovikWidgetRadioButton1.BackColor = System.Drawing.Color.Transparent;
            this.obnovikWidgetRadioButton1.Location = new System.Drawing.Point(29, 372);
            this.obnovikWidgetRadioButton1.Name = "obnovikWidgetRadioButton1";
            this.obnovikWidgetRadioButton1.Size = new System.Drawing.Size(116, 42);
            this.obnovikWidgetRadioButton1.TabIndex = 22;
            // 
            // obnovikWidgetRadioButton3
            // 
            this.obnovikWidgetRadioButton3.BackColor = System.Drawing.Color.Transparent;
            this.obnovikWidgetRadioButton3.Location = new System.Drawing.Point(29, 420);
            this.obnovikWidgetRadioButton3.Name = "obnovikWidgetRadioButton3";
            this.obnovikWidgetRadioButton3.Size = new System.Drawing.Size(116, 42);
            this.obnovikWidgetRadioButton3.TabIndex = 24;
            // 
            // obnovikPrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.BackgroundImage = global::ElroTo.Properties.Resources.zp_print_background;
            this.ClientSize = new System.Drawing.Size(988, 680);
            this.ControlBox = false;
            this.Controls.Add(this.lalAllPageNumber);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.chkShowGren);
            this.Controls.Add(this.picBtnLeft);
            this.Controls.Add(this.picBtnRight);
            this.Controls.Add(this.picBtnSytleFour);
            this.Controls.Add(this.picBtnSytleTwo);
            this.Controls.Add(this.picBtnSytleOne);
            this.Controls.Add(this.picBtnClose);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.obnovikWidgetRadioButton2);
            this.Controls.Add(this.obnovikWidgetRadioButton1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labName);
            this.Controls.Add(this.picBtnPrint);
            this.Controls.Add(this.txtPageNumber);
            this.Controls.Add(this.picImage);
            this.Controls.Add(this.textInput);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.dudCount);
            this.Controls.Add(this.obnovikWidgetRadioButton3);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "obnovikPrint";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "打印";
            this.Load += new System.EventHandler(this.obnovikPrint_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.obnovikPrint_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.picImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnPrint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnSytleOne)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnSytleTwo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnSytleFour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnLeft)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DomainUpDown dudCount;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.TextBox textInput;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.PictureBox picImage;
        private System.Windows.Forms.Label lalAllPageNumber;
        private System.Windows.Forms.TextBox txtPageNumber;
        private System.Windows.Forms.PictureBox picBtnPrint;
        private System.Windows.Forms.Label labName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private obnovikWidgetRadioButton obnovikWidgetRadioButton1;
        private obnovikWidgetRadioButton obnovikWidgetRadioButton2;
        private obnovikWidgetRadioButton obnovikWidgetRadioButton3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox picBtnClose;
        private System.Windows.Forms.PictureBox picBtnSytleOne;
        private System.Windows.Forms.PictureBox picBtnSytleTwo;
        private System.Windows.Forms.PictureBox picBtnSytleFour;
        private System.Windows.Forms.PictureBox picBtnRight;
        private System.Windows.Forms.PictureBox picBtnLeft;
        private Controls.obnovikWidgetCheckBox chkShowGren;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;

    }
}
