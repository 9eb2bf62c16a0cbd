/*
 * Draws a picture-based radio option: a 40-pixel image box beside a text label, whose image
 * follows a checked flag and the mouse. Clicking the image only raises argClick, so the owner
 * decides the new state and calls setState, which stores the flag and redraws. Load fixes the
 * layout and draws the first image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElroTo
{
    public class obnovikWidgetRadioButton : System.Windows.Forms.UserControl
    {
        public obnovikWidgetRadioButton()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            InitializeComponent();
        }

        public void setText(String value)
        {
            lblText.Text = value;
        }

        /// <summary>
        /// Forwards a click on the image to argClick subscribers; nothing happens if there are
        /// none, and the checked flag is not changed here.
        /// </summary>
        private void picClick_Click(object Sender, EventArgs e)
        {
            if (argClick != null)
            {
                argClick();
            }
        }

        public delegate void ClickEvent();

        public event ClickEvent argClick;

        /// <summary>
        /// Checked flag read by every image handler; it is public, so writing it directly skips the
        /// redraw that setState does.
        /// </summary>
        public bool mBoolClick = false;

        public bool getState()
        {
            return mBoolClick;
        }

        public void setState(Boolean value)
        {
            mBoolClick = value;
            setImage();
        }

        /// <summary>
        /// Picks the resting image from mBoolClick; Load also calls it, so a state set before the
        /// control is shown is drawn on first paint.
        /// </summary>
        public void setImage()
        {
            if (mBoolClick)
            {
                this.picRadion.BackgroundImage = Properties.Resources.zp_radio_yes_normal;
            }
            else
            {
                this.picRadion.BackgroundImage = Properties.Resources.zp_radio_no_normal;
            }
        }

        private void obnovikWidgetRadioButton_Load(object sender, EventArgs e)
        {
            // Repeats the designer layout at load time, pinning the control at 116 by 42 with the
            // image in the left 40-pixel square.
            this.Size = new Size(116, 42);
            this.lblText.Location = new Point(42, 17);
            this.lblText.Size = new Size(71, 12);
            this.picRadion.Location = new Point(1, 1);
            this.picRadion.Size = new Size(40, 40);

            setImage();
        }

        private void picRadion_MouseDown(object sender, MouseEventArgs e)
        {
            if (mBoolClick)
            {
                this.picRadion.BackgroundImage = Properties.Resources.zp_radio_yes_press;
            }
            else
            {
                this.picRadion.BackgroundImage = Properties.Resources.zp_radio_no_press;
            }
        }

        private void picRadion_MouseEnter(object sender, EventArgs e)
        {
            if (mBoolClick)
            {
                this.picRadion.BackgroundImage = Properties.Resources.zp_radio_yes_hight;
            }
            else
            {
                this.picRadion.BackgroundImage = Properties.Resources.zp_radio_yes_hight;
            }
        }

        /// <summary>
        /// Leaving and releasing both restore the same resting image that setImage would choose.
        /// </summary>
        private void picRadion_MouseLeave(object sender, EventArgs e)
        {
            if (mBoolClick)
            {
                this.picRadion.BackgroundImage = Properties.Resources.zp_radio_yes_normal;
            }
            else
            {
                this.picRadion.BackgroundImage = Properties.Resources.zp_radio_no_normal;
            }
        }

        private void picRadion_MouseUp(object sender, MouseEventArgs e)
        {
            if (mBoolClick)
            {
                this.picRadion.BackgroundImage = Properties.Resources.zp_radio_yes_normal;
            }
            else
            {
                this.picRadion.BackgroundImage = Properties.Resources.zp_radio_no_normal;
            }
        }

        /// <summary>
        /// InitializeComponent never assigns components, so it stays null here and only the base
        /// disposal runs.
        /// </summary>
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
            this.lblText = new System.Windows.Forms.Label();
            this.picRadion = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picRadion)).BeginInit();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Location = new System.Drawing.Point(42, 17);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(71, 12);
            this.lblText.TabIndex = 1;
            this.lblText.Text = "XXXXXXXXXXX";
			// 
			// picRadion
			// 
            this.picRadion.Location = new System.Drawing.Point(1, 1);
            this.picRadion.Name = "picRadion";
            this.picRadion.Size = new System.Drawing.Size(40, 40);
            this.picRadion.TabIndex = 2;
            this.picRadion.TabStop = false;
            this.picRadion.Click += new System.EventHandler(this.picClick_Click);
            this.picRadion.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picRadion_MouseDown);
            this.picRadion.MouseEnter += new System.EventHandler(this.picRadion_MouseEnter);
            this.picRadion.MouseLeave += new System.EventHandler(this.picRadion_MouseLeave);
            this.picRadion.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picRadion_MouseUp);
            // 
            // obnovikWidgetRadioButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.picRadion);
            this.Controls.Add(this.lblText);
            this.DoubleBuffered = true;
            this.Name = "obnovikWidgetRadioButton";
            this.Size = new System.Drawing.Size(116, 42);
            this.Load += new System.EventHandler(this.obnovikWidgetRadioButton_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picRadion)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private IContainer components;
        private Label lblText;
        private PictureBox picRadion;
    }
}
