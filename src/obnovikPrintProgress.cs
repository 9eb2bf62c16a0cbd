/*
 * Runs a print job for chosen book pages and shows its progress with a cancel button. Load sizes
 * the progress bar to the number of sheets, allocates one bitmap slot per sheet and starts
 * StartPrintImage. StartPrintImage reports each step and rendered sheet through argChange. Each
 * sheet is stored and printed as its own job, PrintPage reads the slots in the same order, and the
 * form closes after the last step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using ElroTo.Class;
using System.Drawing.Printing;
using System.Drawing.Imaging;


namespace ElroTo
{
    public class obnovikPrintProgress : Form
    {
        public static int mPageWidth = 735;
        public static int mPageHeight = 900;
        public static int mPage2Width = 525;
        public static int mPage2Height = 700;

        private int mSize = 0;
        private int[] mPrintPageNumber;
        private bool mBackground;
        private Books mBook;
        private int mStyle = 1;
        private string mPrinterName = "";

        private StartPrintImage startPrintImage;

        public delegate void setValueCallBack(int value, Bitmap bitmap);

        private Bitmap[] printBitmap;
        private int printBitmapIndex = 0;
        private int printBitmapIndex_t = 0;

        /// <summary>
        /// sSize becomes the copy count per sheet, sStyle the pages per sheet, and gr is passed to
        /// the renderer unchanged. A BookNowOption other than 0 or 1 keeps the designer text.
        /// </summary>
        public obnovikPrintProgress(int[] sPageNumber, int sSize, int sStyle, string printername, bool gr ,Books sBook)
        {
            InitializeComponent();

            mBackground = gr;

            mStyle = sStyle;
            mSize = sSize;
            mPrintPageNumber = sPageNumber;
            mPrinterName = printername;
            mBook = sBook;
            switch (mBook.BookNowOption)
            {
                case 1:
                    label1.Text = "正在进行打印输出，请不要断开USB连接...";
                    break;
                case 0:
                    label1.Text = "正在进行打印输出...";
                    break;
            }
        }

        private void obnovikPrintProgress_Load(object sender, EventArgs e)
        {
            // The sheet count is the page count divided by pages per sheet, rounded up: 5 pages at
            // four per sheet gives 5 / 4 + 1 = 2 sheets. Only the one-per-sheet case raises an
            // empty selection to 1.
            switch (mStyle)
            {
                case 1:
                    if (mPrintPageNumber.Length == 0)
                    {
                        progressBar1.Maximum = 1;
                    }
                    else
                    {
                        progressBar1.Maximum = mPrintPageNumber.Length;
                    }
                    break;
                case 2:
                    if (mPrintPageNumber.Length % 2 == 0)
                    {
                        progressBar1.Maximum = mPrintPageNumber.Length / 2;
                    }
                    else
                    {
                        progressBar1.Maximum = mPrintPageNumber.Length / 2 + 1;
                    }
                    break;
                case 4:
                    if (mPrintPageNumber.Length % 4 == 0)
                    {
                        progressBar1.Maximum = mPrintPageNumber.Length / 4;
                    }
                    else
                    {
                        progressBar1.Maximum = mPrintPageNumber.Length / 4 + 1;
                    }
                    break;
                default:
                    break;
            }

            // Allocates one slot per sheet, then adds one extra bar step that is filled after the
            // last sheet arrives, just before closing.
            printBitmap = new Bitmap[progressBar1.Maximum];
            progressBar1.Maximum = progressBar1.Maximum + 1;

            startPrintImage = new StartPrintImage();
            startPrintImage.argChange += this.startPrintImage_argChange;
            startPrintImage.startPrint(mPrintPageNumber, mSize, this.mStyle, this.mBackground, this.mBook);
        }

        private void startPrintImage_argChange(int value, Bitmap bitmap)
        {
            setValue(value, bitmap);
        }

        /// <summary>
        /// When called off the UI thread, it re-posts itself through BeginInvoke, so bar and
        /// printer calls run on the UI thread. The empty catch swallows any failure, including an
        /// out-of-range bar value.
        /// </summary>
        private void setValue(int value, Bitmap bitmap)
        {
            try
            {
                if (progressBar1.InvokeRequired)
                {
                    setValueCallBack cb = setValue;
                    BeginInvoke(cb, value, bitmap);
                }
                else
                {
                    progressBar1.Value = value;

                    printOk(bitmap);

                    // With 2 sheets, Maximum is 3, so a report of 2 ends the job: the bar fills to
                    // 3, then the form closes after two half-second pauses that block the UI
                    // thread.
                    if (progressBar1.Maximum - 1 == progressBar1.Value)
                    {
                        System.Threading.Thread.Sleep(500);

                        progressBar1.Value = value + 1;

                        System.Threading.Thread.Sleep(500);

                        Close();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A null bitmap only moves the bar. Otherwise the sheet goes to the named printer with
        /// mSize copies, and StandardPrintController keeps the status dialog from appearing. A
        /// sheet that cannot be printed stops the job, says so and closes the form.
        /// </summary>
        private void printOk(Bitmap bitmap)
        {
            try
            {
                if (bitmap == null)
                {
                    return;
                }

                printBitmap[this.printBitmapIndex_t] = bitmap;

                if (printBitmapIndex_t == printBitmap.Length)
                {
                    printBitmapIndex_t = 0;
                }
                else
                {
                    printBitmapIndex_t++;
                }

                printDocument1.DefaultPageSettings.PrinterSettings.PrinterName = mPrinterName;
                printDocument1.DefaultPageSettings.PrinterSettings.Copies = Convert.ToInt16(mSize);
                printDocument1.PrintController = new StandardPrintController();

                printDocument1.Print();
            }
            catch
            {
                startPrintImage.Stop();
                MessageBox.Show("打印失败，请检查打印机！", "提示");
                Close();
                return;
            }
        }

        /// <summary>
        /// Draws the next stored sheet at a fixed offset: 73,50 for one-page sheets and 50,50
        /// otherwise. The read index advances once per page, keeping step with the write index in
        /// printOk.
        /// </summary>
        private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            switch (this.mStyle)
            {
                case 1:
                    e.Graphics.DrawImage(printBitmap[this.printBitmapIndex], 73,50);
                    break;
                case 2:
                    e.Graphics.DrawImage(printBitmap[this.printBitmapIndex], 50, 50);
                    break;
                case 4:
                    e.Graphics.DrawImage(printBitmap[this.printBitmapIndex], 50, 50);
                    break;
            }
            if (printBitmapIndex == printBitmap.Length)
            {
                printBitmapIndex = 0;
            }
            else
            {
                printBitmapIndex++;
            }
        }

        /// <summary>
        /// Tells the renderer to stop, then closes the form without waiting for a print job in
        /// progress.
        /// </summary>
        private void btnEsc_Click(object sender, EventArgs e)
        {
            startPrintImage.Stop();
            Close();
        }

        private void obnovikPrintProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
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
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.btnEsc = new System.Windows.Forms.Button();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(23, 40);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(354, 16);
            this.progressBar1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "正在进行打印输出";
            // 
            // btnEsc
            // 
            this.btnEsc.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnEsc.Location = new System.Drawing.Point(292, 82);
            this.btnEsc.Name = "btnEsc";
            this.btnEsc.Size = new System.Drawing.Size(85, 34);
            this.btnEsc.TabIndex = 2;
            this.btnEsc.Text = "取消";
            this.btnEsc.UseVisualStyleBackColor = true;
            this.btnEsc.Click += new System.EventHandler(this.btnEsc_Click);
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // 
            // obnovikPrintProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(397, 133);
            this.Controls.Add(this.btnEsc);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "obnovikPrintProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "打印";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.obnovikPrintProgress_FormClosing);
            this.Load += new System.EventHandler(this.obnovikPrintProgress_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private ProgressBar progressBar1;
        private Label label1;
        private Button btnEsc;
        private PrintDocument printDocument1;
    }
}
