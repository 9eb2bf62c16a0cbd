/*
 * Draws a tab-like panel whose background image shows whether it is the current one. setState
 * stores the flag and swaps the image at once. While the flag is true, the mouse handlers return
 * early so the current-state image stays; while it is false, they show press, hover and normal
 * images. The Load handler wired in InitializeComponent draws the first image from the flag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ElroTo.Controls
{
    public class obnovikWidgetRestorePanel : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Starts true, so a new panel shows the current-state image until setState(false) is
        /// called.
        /// </summary>
        private bool mState = true;

        public obnovikWidgetRestorePanel()
        {
            InitializeComponent();
        }

        public void setState(bool value)
        {
            mState = value;

            if (mState)
            {
                this.BackgroundImage = Properties.Resources.zp_tab_rectore_now;
            }
            else
            {
                this.BackgroundImage = Properties.Resources.zp_tab_rectore_normal;
            }
        }

        public bool getState()
        {
            return mState;
        }

        private void obnovikWidgetRestorePanel_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The press image appears only on a panel that is not current. Pressing does not change
        /// the state; the owner must call setState.
        /// </summary>
        private void obnovikWidgetRestorePanel_MouseDown(object sender, MouseEventArgs e)
        {
            if(mState)
            {
                return;
            }

            this.BackgroundImage = Properties.Resources.zp_tab_rectore_press;
        }

        private void obnovikWidgetRestorePanel_MouseEnter(object sender, EventArgs e)
        {
            if (mState)
            {
                return;
            }

            this.BackgroundImage = Properties.Resources.zp_tab_rectore_hight;
        }

        private void obnovikWidgetRestorePanel_MouseLeave(object sender, EventArgs e)
        {
            if (mState)
            {
                return;
            }

            this.BackgroundImage = Properties.Resources.zp_tab_rectore_normal;
        }

        private void obnovikWidgetRestorePanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (mState)
            {
                return;
            }

            this.BackgroundImage = Properties.Resources.zp_tab_rectore_normal;
        }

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
            this.SuspendLayout();
            // 
            // obnovikWidgetRestorePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "obnovikWidgetRestorePanel";
            this.Size = new System.Drawing.Size(168, 56);
            this.Load += new System.EventHandler(this.obnovikWidgetRestorePanel_Load_1);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.obnovikWidgetRestorePanel_MouseDown);
            this.MouseEnter += new System.EventHandler(this.obnovikWidgetRestorePanel_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.obnovikWidgetRestorePanel_MouseLeave);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.obnovikWidgetRestorePanel_MouseUp);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Handles Load by repeating setState's image choice without changing the flag, so a state
        /// set before the panel is shown is drawn correctly.
        /// </summary>
        private void obnovikWidgetRestorePanel_Load_1(object sender, EventArgs e)
        {
            if (mState)
            {
                this.BackgroundImage = Properties.Resources.zp_tab_rectore_now;
            }
            else
            {
                this.BackgroundImage = Properties.Resources.zp_tab_rectore_normal;
            }
        }

        private IContainer components;
    }
}
