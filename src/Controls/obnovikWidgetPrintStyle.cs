/*
 * Sizes a clickable control to one of three print-layout pictures, for one, two or four pages per
 * sheet. setImage stores the layout number and fits the size to that layout's normal picture. A
 * click then looks up the pressed picture for the stored number and fits the size to it. The
 * designer starts the control with the one-page picture as background.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElroTo.Controls
{
    public class obnovikWidgetPrintStyle : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Starts as the one-page normal picture, and the constructor sizes the control to it
        /// before any setImage call.
        /// </summary>
        private Bitmap bitmap = Properties.Resources.zp_print_style_one_normal;

        public obnovikWidgetPrintStyle()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            InitializeComponent();

            this.Width = bitmap.Width;
            this.Height = bitmap.Height;
        }

        /// <summary>
        /// Public flag written by setState; none of the control's pictures or sizes depend on it.
        /// </summary>
        public bool mClick = false;

        public void setState(bool value)
        {
            mClick = value;
        }

        /// <summary>
        /// Layout number. Only 1, 2 and 4 select a picture, so any other value, including the
        /// initial 0, leaves the size unchanged in both switches.
        /// </summary>
        private int mIndex = 0;

        public void setImage(int index)
        {
            Bitmap newImage = null ;

            this.mIndex = index;

            switch (index)
            {
                case 1:
                    newImage = Properties.Resources.zp_print_style_one_normal;
                    this.Width = newImage.Width;
                    this.Height = newImage.Height;

                    break;
                case 2:
                    newImage = Properties.Resources.zp_print_style_two_normal;
                    this.Width = newImage.Width;
                    this.Height = newImage.Height;

                    break;
                case 4:
                    newImage = Properties.Resources.zp_print_style_four_normal;
                    this.Width = newImage.Width;
                    this.Height = newImage.Height;

                    break;
            }
        }

        /// <summary>
        /// Uses the number last passed to setImage, so a click before any setImage call changes
        /// nothing.
        /// </summary>
        private void obnovikWidgetPrintStyle_Click(object sender, EventArgs e)
        {
            switch (mIndex)
            {
                case 1:
                    bitmap = Properties.Resources.zp_print_style_one_press;
                    this.Width = bitmap.Width;
                    this.Height = bitmap.Height;

                    break;
                case 2:
                    bitmap = Properties.Resources.zp_print_style_two_press;
                    this.Width = bitmap.Width;
                    this.Height = bitmap.Height;

                    break;
                case 4:
                    bitmap = Properties.Resources.zp_print_style_four_press;
                    this.Width = bitmap.Width;
                    this.Height = bitmap.Height;

                    break;
            }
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
            // obnovikWidgetPrintStyle
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Properties.Resources.zp_print_style_one_normal;            
            this.DoubleBuffered = true;
            this.Name = "obnovikWidgetPrintStyle";
            this.Size = new System.Drawing.Size(111, 135);
            this.Click += new System.EventHandler(this.obnovikWidgetPrintStyle_Click);
            this.ResumeLayout(false);

        }

        private IContainer components;
    }
}
