/*
 * Shows a borderless, always-on-top help window that paints its picture stretched over the whole
 * form and can be dragged by its top strip. A caller may call setTimeUSB so the form checks the
 * device state every second and closes itself once the device reports connected.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ElroTo
{
    public partial class obnovikHelp : Form
    {
        /// <summary>
        /// When SC_MOVE plus HTCAPTION is sent as WM_SYSCOMMAND, Windows starts the move loop as if
        /// the caption bar were dragged, which a borderless form otherwise lacks.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);



        /// <summary>
        /// Left empty so the default background erase never runs; OnPaint covers the whole surface,
        /// which also means BackgroundImageLayout has no effect.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.BackgroundImage != null)
            {

                e.Graphics.DrawImage(this.BackgroundImage, new Rectangle(0, 0, this.Width, this.Height), 0, 0, this.BackgroundImage.Width, this.BackgroundImage.Height, GraphicsUnit.Pixel);
            }

        }

        public obnovikHelp()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint |//所有的绘图将被缓冲到一个缓冲区
 ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, //区和画到窗体上分开，可以减少闪烁
    true);

            this.UpdateStyles(); //强制立即应用任何挂起的样式更改
            InitializeComponent();
            initNewSize();
            DoubleBuffered = true;
        }
        private void initNewSize()
        {
            this.palBtnClose.Location = new System.Drawing.Point(647, 0);
            this.palBtnClose.Size = new System.Drawing.Size(36, 30);
            this.ClientSize = new System.Drawing.Size(689, 614);
        }
        private void obnovikHelp_MouseDown(object sender, MouseEventArgs e)
        {
            // Only presses within the top 60 pixels start a drag.
            if (e.Y <= 60)
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void palBtnClose_MouseDown(object sender, MouseEventArgs e)
        {
            palBtnClose.BackgroundImage = Properties.Resources.zp_close_one_press;
        }

        private void palBtnClose_MouseUp(object sender, MouseEventArgs e)
        {
            palBtnClose.BackgroundImage = Properties.Resources.zp_close_one_normal;
        }

        private void palBtnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void palBtnClose_MouseEnter(object sender, EventArgs e)
        {
            palBtnClose.BackgroundImage = Properties.Resources.zp_close_one_hight;
        }

        private void palBtnClose_MouseLeave(object sender, EventArgs e)
        {
            palBtnClose.BackgroundImage = Properties.Resources.zp_close_one_normal;
        }

        private void obnovikHelp_Load(object sender, EventArgs e)
        {
            // The designer sets StartPosition to Manual, so these offsets are honoured: 20 pixels
            // left of and 20 below the main form's stored position.
            Left = obnovikAppDef.mMainForm_X - 20;
            Top = obnovikAppDef.mMainForm_Y + 20;
        }
        public void setBackgroundImage(Image image)
        {
            this.BackgroundImage = image;
        }
        public void setTimeUSB()
        {
            // timer1 ticks every 1000 ms; the form then closes on the first tick where the device
            // reports connected, and stays open while it does not.
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (obnovikAppDef.getUSBState())
            {
                this.Close();
            }
        }
    }
}
