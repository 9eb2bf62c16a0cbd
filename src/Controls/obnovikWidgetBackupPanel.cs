/*
 * A tab-style backup button that draws its state with background images. While mState is true it
 * shows the "now" image and ignores the mouse. Otherwise, while enabled, it switches between
 * normal, hover and pressed images. setState changes the selection and redraws at once.
 */
namespace ElroTo.Controls
{
    using ElroTo.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class obnovikWidgetBackupPanel : UserControl
    {
        private IContainer components;
        /// <summary>
        /// True when this tab is the selected one; it starts false.
        /// </summary>
        private bool mState;

        public obnovikWidgetBackupPanel()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public bool getState()
        {
            return this.mState;
        }

        /// <summary>
        /// The image is picked at load time so a state set before the control is shown is already
        /// drawn.
        /// </summary>
        private void obnovikWidgetBackupPanel_Load(object sender, EventArgs e)
        {
            if (this.mState)
            {
                base.BackgroundImage = Resources.zp_tab_backup_now;
            }
            else
            {
                base.BackgroundImage = Resources.zp_tab_backup_normal;
            }
        }

        /// <summary>
        /// Disabled or selected panels keep their current image on every mouse event.
        /// </summary>
        private void obnovikWidgetBackupPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (base.Enabled && !this.mState)
            {
                base.BackgroundImage = Resources.zp_tab_backup_press;
            }
        }

        private void obnovikWidgetBackupPanel_MouseEnter(object sender, EventArgs e)
        {
            if (base.Enabled && !this.mState)
            {
                base.BackgroundImage = Resources.zp_tab_backup_hight;
            }
        }

        private void obnovikWidgetBackupPanel_MouseLeave(object sender, EventArgs e)
        {
            if (base.Enabled && !this.mState)
            {
                base.BackgroundImage = Resources.zp_tab_backup_normal;
            }
        }

        private void obnovikWidgetBackupPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (base.Enabled && !this.mState)
            {
                base.BackgroundImage = Resources.zp_tab_backup_normal;
            }
        }

        private void InitializeComponent()
        {
            base.SuspendLayout();
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.DoubleBuffered = true;
            base.Name = "obnovikWidgetBackupPanel";
            base.Size = new Size(145, 48);
            base.Load += new EventHandler(this.obnovikWidgetBackupPanel_Load);
            base.MouseDown += new MouseEventHandler(this.obnovikWidgetBackupPanel_MouseDown);
            base.MouseEnter += new EventHandler(this.obnovikWidgetBackupPanel_MouseEnter);
            base.MouseLeave += new EventHandler(this.obnovikWidgetBackupPanel_MouseLeave);
            base.MouseUp += new MouseEventHandler(this.obnovikWidgetBackupPanel_MouseUp);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Sets the state and swaps the image immediately, without waiting for the next mouse
        /// event.
        /// </summary>
        public void setState(bool value)
        {
            this.mState = value;
            if (this.mState)
            {
                base.BackgroundImage = Resources.zp_tab_backup_now;
            }
            else
            {
                base.BackgroundImage = Resources.zp_tab_backup_normal;
            }
        }
    }
}
