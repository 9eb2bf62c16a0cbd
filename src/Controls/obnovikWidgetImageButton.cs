/*
 * Draws a flat button that shows an image centred on the parent's background colour and looks
 * pressed while the mouse is held down. Every paint is first drawn into a bitmap kept while the
 * control keeps its size and then copied to the screen in one call. The mouse handlers only flip
 * the pressed flag and invalidate, so all drawing stays in OnPaint. The image's top-left pixel
 * colour is treated as transparent when it is drawn.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ElroTo.Controls
{
    public class obnovikWidgetImageButton : UserControl
    {

        Image image;
        /// <summary>
        /// True between mouse-down and mouse-up; it selects the fill colour, the one-pixel image
        /// shift and the border.
        /// </summary>
        bool bPushed;
        /// <summary>
        /// Created on the first paint at the client size of that moment and reused by every later
        /// paint until the client size changes; disposed with the control.
        /// </summary>
        private Bitmap m_bmpOffscreen;
        private System.ComponentModel.IContainer components;


        public obnovikWidgetImageButton()
        {
            InitializeComponent();
            bPushed = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {


            if (m_bmpOffscreen == null || m_bmpOffscreen.Size != this.ClientSize)
            {
                if (m_bmpOffscreen != null) m_bmpOffscreen.Dispose();
                m_bmpOffscreen = new Bitmap(this.ClientSize.Width,
                   this.ClientSize.Height);
            }

            Graphics gr_dc = Graphics.FromImage(m_bmpOffscreen);

            //清除   
            gr_dc.Clear(this.BackColor);

            Rectangle rect;

            Brush myBrush;

            // The normal state fills with the parent's colour so the button blends into its
            // container, while the pressed state uses light grey.
            if (!bPushed)
            {
                myBrush = new SolidBrush(this.Parent.BackColor);
            }
            else
            {
                myBrush = new SolidBrush(Color.LightGray);
            }
            gr_dc.FillRectangle(myBrush, this.ClientRectangle);
            if (image != null)
            {
                int x, y;

                // Integer centring: a 32x32 image in the default 126x43 control gives x = 47 and y
                // = 5.
                x = (this.Width - image.Width) / 2;
                y = (this.Height - image.Height) / 2;
                if (!bPushed)
                {
                    rect = new Rectangle(x, y, image.Width, image.Height);
                }
                else
                {
                    // The pressed state shifts the image one pixel right and down to suggest a
                    // press.
                    rect = new Rectangle(x + 1, y + 1, image.Width, image.Height);
                }
                ImageAttributes attriImg = new ImageAttributes();
                // Keying low and high on the same colour makes only pixels of exactly the top-left
                // colour transparent.
                attriImg.SetColorKey(BackgroundImageColor(image), BackgroundImageColor(image));
                gr_dc.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attriImg);

            }

            if (bPushed)
            {
                Rectangle rec = this.ClientRectangle;

                // DrawRectangle covers width+1 by height+1 pixels, so shrinking by one keeps the
                // right and bottom edges inside the client area.
                rec.Width -= 1;
                rec.Height -= 1;
                gr_dc.DrawRectangle(new Pen(Color.Black), rec);

            }
            gr_dc.Dispose();
            e.Graphics.DrawImage(m_bmpOffscreen, 0, 0);
            base.OnPaint(e);
        }


        /// <summary>
        /// Left empty so the background is not erased before OnPaint covers the whole client area,
        /// which avoids flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }


        protected override void OnMouseDown(MouseEventArgs e)
        {
            bPushed = true;
            this.Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            bPushed = false;
            this.Invalidate();
        }

        private Color BackgroundImageColor(Image image)
        {
            // Copies the image into a Bitmap so GetPixel can read the top-left pixel.
            Bitmap b = new Bitmap(image);
            Color color = b.GetPixel(0, 0);
            b.Dispose();
            return color;
        }
        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (m_bmpOffscreen != null))
            {
                m_bmpOffscreen.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // obnovikWidgetImageButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "obnovikWidgetImageButton";
            this.Size = new System.Drawing.Size(126, 43);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
