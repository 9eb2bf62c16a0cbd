/*
 * A 40x40 image-only checkbox whose state lives in mClicked. setChecked and the mouse handlers
 * pick the normal, hover or pressed image that matches that state. The control never toggles
 * itself: a mouse press only shows the pressed image, so the owner must call setChecked to change
 * the state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElroTo.Controls {
	public class obnovikWidgetCheckBox:UserControl {
		private IContainer components;
		bool mClicked;

		#region Override
		//清除所有正在使用的资源。
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}	
        #endregion
        #region InitializeComponent
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // obnovikWidgetCheckBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::ElroTo.Properties.Resources.zp_check_no_normal;
            this.DoubleBuffered = true;
            this.Name = "obnovikWidgetCheckBox";
            this.Size = new System.Drawing.Size(40, 40);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.obnovikWidgetCheckBox_MouseDown);
            this.MouseEnter += new System.EventHandler(this.obnovikWidgetCheckBox_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.obnovikWidgetCheckBox_MouseLeave);
            this.ResumeLayout(false);

		}

		#endregion

		public obnovikWidgetCheckBox() {
			InitializeComponent();
			// mClicked is still false at this point, so the constructor always shows the unchecked
			// normal image.
			if (mClicked)
				this.BackgroundImage = global::ElroTo.Properties.Resources.zp_check_yes_normal;
			else
				this.BackgroundImage = global::ElroTo.Properties.Resources.zp_check_no_normal;
		}

		public void setChecked(bool value) {
			mClicked = value;
			if (mClicked)
				this.BackgroundImage = global::ElroTo.Properties.Resources.zp_check_yes_normal;
			else
				this.BackgroundImage = global::ElroTo.Properties.Resources.zp_check_no_normal;
		}

		public bool getChecked() {
			return mClicked;
		}
		private void obnovikWidgetCheckBox_Load(object sender, EventArgs e) {

		}

		/// <summary>
		/// The pressed image stays until the mouse leaves or setChecked runs.
		/// </summary>
		private void obnovikWidgetCheckBox_MouseDown(object sender, MouseEventArgs e) {
			if (mClicked)
				this.BackgroundImage = global::ElroTo.Properties.Resources.zp_check_yes_press;
			else
				this.BackgroundImage = global::ElroTo.Properties.Resources.zp_check_no_press;
		}

		private void obnovikWidgetCheckBox_MouseEnter(object sender, EventArgs e) {
			if (mClicked)
				this.BackgroundImage = global::ElroTo.Properties.Resources.zp_check_yes_hight;
			else
				this.BackgroundImage = global::ElroTo.Properties.Resources.zp_check_no_hight;
		}

		/// <summary>
		/// Leaving restores the normal image for the current state, replacing any hover or pressed
		/// look.
		/// </summary>
		private void obnovikWidgetCheckBox_MouseLeave(object sender, EventArgs e) {
			if (mClicked)
				this.BackgroundImage = global::ElroTo.Properties.Resources.zp_check_yes_normal;
			else
				this.BackgroundImage = global::ElroTo.Properties.Resources.zp_check_no_normal;
		
		}
	}
}
