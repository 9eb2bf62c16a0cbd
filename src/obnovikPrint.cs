/*
 * Drives the print dialog. The constructor stores the book and the one-based current page, and
 * Load fills the copies and printer lists. Each of the three range options rebuilds
 * mPrintPageNumber, the list of one-based page numbers to print. mPageNumber is a zero-based index
 * into that list for the preview: initPicImage renders the entry through obnovikCreatImageT4,
 * addTitleTime stamps it with title and date, and the arrows and page box move the index while
 * txtPN_bs keeps code-made page-box edits from rendering twice. The print button hands the list,
 * copies, pages per sheet, printer name and background flag to a modal obnovikPrintProgress
 * dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using ElroTo.Class;
using ElroTo.SQLite;

namespace ElroTo
{
    public partial class obnovikPrint : Form
    {
        /// <summary>
        /// 记录文本框原始内容
        /// </summary>
        private string mText = "";


////////////////////////////////////////////////////////////设置窗口移动
        
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll")]
        private static extern bool LockWindowUpdate(IntPtr hWndLock); 

        /// <summary>
        /// 移动窗口使用
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// SC_MOVE plus HTCAPTION (0xF010 + 0x0002 = 0xF012) is sent as the WM_SYSCOMMAND wParam in
        /// obnovikPrint_MouseDown so that dragging the borderless form moves it.
        /// </summary>
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

////////////////////////////////////////////////////////////


        /// <summary>
        /// 份数
        /// </summary>
        private int mSize=1;

        /// <summary>
        /// 打印样式
        /// </summary>
        private int mPrintStyle = 1;

        /// <summary>
        /// 未显示底纹时为True
        /// </summary>
        private bool mChoose = true;

        /// <summary>
        /// 当前页码
        /// </summary>
        private int mNowPageNumber;

        /// <summary>
        /// 打印页码
        /// </summary>
        private int[] mPrintPageNumber;

        /// <summary>
        /// 当前页码
        /// </summary>
        private int mPageNumber;

        /// <summary>
        /// 当前图书
        /// </summary>
        private Books mBook;

        /// <summary>
        /// 打印页
        /// </summary>
        private long[] mPrintPageID;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="sBook">传入书本信息</param>
        /// <param name="nowPageNumber">传入当前页码</param>
        public obnovikPrint(Books sBook, int nowPageNumber)
        {
            // The form stays disabled until obnovikPrint_Load has built the options and printer
            // list, so no clicks reach a half-initialized dialog.
            this.Enabled = false;
            InitializeComponent();
            // The caller passes a zero-based page index; adding one gives the same one-based form
            // that RadioButton1 puts into mPrintPageNumber, e.g. index 4 becomes page 5.
            mNowPageNumber = nowPageNumber + 1;
            mBook = sBook;

            // Must follow the assignment of mBook, because initNewSize reads mBook.BookModel to
            // size the preview.
            initNewSize();
        }

        /// <summary>
        /// Left empty so the default background fill is skipped and the form background is painted
        /// only once, by OnPaint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.BackgroundImage != null)
            {
                // Scales the entire source image to the form's width and height, so the artwork
                // fills the form whatever its size.
                e.Graphics.DrawImage(this.BackgroundImage, new Rectangle(0, 0, this.Width, this.Height),
                    0, 0, this.BackgroundImage.Width, this.BackgroundImage.Height, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// 初始化控融
        /// </summary>
        private void init()
        {
            // Hooks the custom radio buttons' argClick events to the handlers that keep the three
            // range options mutually exclusive.
            obnovikWidgetRadioButton1.argClick += new obnovikWidgetRadioButton.ClickEvent(obnovikWidgetRadioButton1_argClick);
            obnovikWidgetRadioButton2.argClick += new obnovikWidgetRadioButton.ClickEvent(obnovikWidgetRadioButton2_argClick);
            obnovikWidgetRadioButton3.argClick += new obnovikWidgetRadioButton.ClickEvent(obnovikWidgetRadioButton3_argClick);
            obnovikWidgetRadioButton1.setText("全部页面");
            obnovikWidgetRadioButton2.setText("当前页面");
            obnovikWidgetRadioButton3.setText("页码");
            // Selects the current-page option first, so a one-element page list and a preview
            // exist even for a book with no pages.
            obnovikWidgetRadioButton2_argClick();

            picBtnSytleOne.BackgroundImage = Properties.Resources.zp_print_style_one_press;
            mPrintStyle = 1;
            // With a page count of zero or less, only the current-page option remains selectable.
            if (mBook.BookPageNumberCount <= 0)
            {
                obnovikWidgetRadioButton1.Enabled = false;
                obnovikWidgetRadioButton3.Enabled = false;
            }

        }

        /// <summary>
        /// 全部页面
        /// </summary>
        void obnovikWidgetRadioButton1_argClick()
        {
            // Each handler sets exactly one of the three states to true before calling
            // obnovikSetBrows, which reads those states to decide what to rebuild.
            obnovikWidgetRadioButton1.setState(true);
            obnovikWidgetRadioButton2.setState(false);
            obnovikWidgetRadioButton3.setState(false);
            obnovikSetBrows();
        }

        /// <summary>
        /// 当前页面
        /// </summary>
        void obnovikWidgetRadioButton2_argClick()
        {
            obnovikWidgetRadioButton1.setState(false);
            obnovikWidgetRadioButton2.setState(true);
            obnovikWidgetRadioButton3.setState(false);
            obnovikSetBrows();
        }

        /// <summary>
        /// 输入页码
        /// </summary>
        void obnovikWidgetRadioButton3_argClick()
        {
            obnovikWidgetRadioButton1.setState(false);
            obnovikWidgetRadioButton2.setState(false);
            obnovikWidgetRadioButton3.setState(true);
            obnovikSetBrows();
        }

        /// <summary>
        /// 更改显示图片
        /// </summary>
        private void obnovikSetBrows()
        {
            // At most one state is true because the click handlers clear the other two, so only
            // one rebuild runs.
            if (obnovikWidgetRadioButton1.getState()) RadioButton1();
            if (obnovikWidgetRadioButton2.getState()) RadioButton2();
            if (obnovikWidgetRadioButton3.getState()) RadioButton3();
        }

        /// <summary>
        /// 全部页面
        /// </summary>
        private void RadioButton1()
        {
            // The counter shows the total, e.g. "/12" for a 12-page book, and the preview restarts
            // at the first entry.
            lalAllPageNumber.Text = "/" + mBook.BookPageNumberCount.ToString();
            txtPageNumber.Text = "1";
            txtPageNumber.Enabled = true;

            textInput.Enabled = false;
            // Writing the hint text back while the page-list option is off is ignored by
            // textInput_TextChanged, whose guard only parses in page-list mode.
            textInput.Text = "请输入1,2,3 或 2-4";


            mPageNumber = 0;
            picBtnRight.Enabled = true;
            picBtnLeft.Enabled = true;

            // Lists every page in order: a count of 3 gives {1, 2, 3}.
            mPrintPageNumber = new int[mBook.BookPageNumberCount];
            for (int i = 0; i < mPrintPageNumber.Length; i++)
            {
                mPrintPageNumber[i] = i + 1;
            }
            initPicImage();
        }

        /// <summary>
        /// 显示图像,打印首页
        /// </summary>
        private void initPicImage()
        {
            // The preview is composed on a fresh bitmap the size of the picture box; only this
            // composed bitmap outlives the method.
            Bitmap image = new Bitmap(picImage.Width, picImage.Height);
            Graphics graph = Graphics.FromImage(image);

            int T3Title = 0;
            // T3V1 books get a band at the top for the title: with the 380-pixel-wide T3V1 preview
            // set by initNewSize, 54 * 380 / 542 in integer arithmetic gives 37 pixels. Other
            // models, T4V1 included, keep 0.
            switch (mBook.BookModel)
            {
                case "T3V1":
                    T3Title = 54 * (picImage.Width) / 542;
                    break;
                case "T4V1": T3Title = 0;
                    break;
            }
            // These two calls configure obnovikCreatImageT4 before getBitmapByPageNumber renders,
            // so they are repeated on every render with the current box size and title band.
            obnovikCreatImageT4.setMaxtri(picImage.Width / mBook.BookDrawWidth, (picImage.Height - T3Title) / mBook.BookDrawHeight);

            obnovikCreatImageT4.setSize(picImage.Width, picImage.Height - T3Title);

            Pages reBookPages = new Pages();
            // Always renders the first entry of the list; reBookPages is filled with that page's
            // record, which addTitleTime uses for title and date.
            Image imgPage = obnovikCreatImageT4.getBitmapByPageNumber(mBook, mPrintPageNumber[0], ref reBookPages);
            // A null page image leaves the area blank, but the title and date are still drawn.
            if (imgPage != null) graph.DrawImage(imgPage, new Point(0, T3Title));
            picImage.Image = addTitleTime(image, reBookPages);
            // The Graphics and the page image are released here; the composed bitmap is kept as
            // picImage.Image.
            graph.Dispose();
            if (imgPage != null) imgPage.Dispose();

        }

        /// <summary>
        /// 显示图像
        /// </summary>
        /// <param name="pageNumber">要显示的图象位数</param>
        private void initPicImage(int pageNumber)
        {
            // Works like the parameterless version but renders the entry at the given zero-based
            // index into mPrintPageNumber; callers keep that index between 0 and Length - 1.
            Bitmap image = new Bitmap(picImage.Width, picImage.Height);
            Graphics graph = Graphics.FromImage(image);

            // Held as a float, but the right-hand side is computed in integers, so the T3V1 band
            // is still 37 for a 380-wide preview.
            float T3Title = 0;
            switch (mBook.BookModel)
            {
                case "T3V1": T3Title = 54 * (picImage.Width) / 542;
                    break;
                case "T4V1": T3Title = 0;
                    break;
            }
            obnovikCreatImageT4.setMaxtri(picImage.Width / mBook.BookDrawWidth, (picImage.Height - T3Title) / mBook.BookDrawHeight);

            obnovikCreatImageT4.setSize(picImage.Width, (int)(picImage.Height - T3Title));

            Pages reBookPages = new Pages();
            // The index comes from the arrows or the page box, e.g. index 1 with list {2, 3, 4}
            // renders page 3.
            Image imgPage = obnovikCreatImageT4.getBitmapByPageNumber(mBook, mPrintPageNumber[pageNumber], ref reBookPages);
            if (imgPage != null) graph.DrawImage(imgPage, new PointF(0, T3Title));

            picImage.Image = addTitleTime(image, reBookPages);
            graph.Dispose();
            if (imgPage != null) imgPage.Dispose();
        }

        /// <summary>
        /// 当前页
        /// </summary>
        private void RadioButton2()
        {
            // The current page is the only entry, so the counter reads "/1" and navigation and the
            // page box are disabled.
            lalAllPageNumber.Text = "/1";
            txtPageNumber.Text = "1";
            txtPageNumber.Enabled = false;
            picBtnRight.Enabled = false;
            picBtnLeft.Enabled = false;
            textInput.Enabled = false;
            textInput.Text = "请输入1,2,3 或 2-4";
            // mNowPageNumber is already one-based from the constructor.
            mPrintPageNumber = new int[] { mNowPageNumber };

            initPicImage();
        }

        /// <summary>
        /// 输入页码
        /// </summary>
        private void RadioButton3()
        {
            // Only enables input; the page list and preview are rebuilt in textInput_TextChanged
            // once the typed text parses.
            textInput.Enabled = true;

            // Clearing the text raises textInput_TextChanged while this option is already
            // selected; for blank text no error message is shown there.
            textInput.Text = "";
            textInput.Focus();
        }

        /// <summary>
        /// 输入内容变化时(检查输入的数据是否合法)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textInput_TextChanged(object sender, EventArgs e)
        {
            // The other options also write the hint text into this box; without this guard that
            // text would be parsed and rejected.
            if (!obnovikWidgetRadioButton3.getState()) return;

            // obnovikTool.DigitalPageNumber turns the typed list, in the form the hint shows such
            // as "1,2,3" or "2-4", into page numbers; null means it could not.
            int[] temp = obnovikTool.DigitalPageNumber(textInput.Text);
            // On failure the page list, preview and arrows are cleared; nonblank input is reported
            // and replaced by mText, the last accepted text, which raises this handler again and
            // re-parses that text.
            if (temp == null)
            {
                txtPageNumber.Enabled = true;

                mPageNumber = 0;
                mPrintPageNumber = new int[0];
                picBtnRight.Enabled = false;
                picBtnLeft.Enabled = false;
                picImage.Image = null;

                if (textInput.Text.Trim().Length != 0)
                {
                    MessageBox.Show("请正确输入页码", "提示！");
                    textInput.Text = mText;
                }
                return;
            }

            // Any page above the book's count rejects the whole entry, e.g. "3,9" in a 5-page
            // book, and restores the last accepted text.
            if (obnovikTool.getIntArrayMax(temp) > mBook.BookPageNumberCount)
            {
                MessageBox.Show("输入页码超出范围", "提示！");
                textInput.Text = mText;
                return;
            }

            for (int i = 0; i < temp.Length; i++)
            {
                // Zero is rejected separately because page numbers start at 1.
                if (temp[i] == 0)
                {
                    MessageBox.Show("输入页码超出范围,没有0页", "提示！");
                    textInput.Text = mText;
                    return;
                }
            }

            // Only text that passed every check becomes the fallback for later invalid input.
            mText = textInput.Text;

            // For a parsed list {2, 3, 4} the counter shows "/3", the page box shows 1 and the
            // preview shows page 2.
            lalAllPageNumber.Text = "/" + temp.Length.ToString();
            txtPageNumber.Text = "1";
            txtPageNumber.Enabled = true;

            mPageNumber = 0;
            picBtnRight.Enabled = true;
            picBtnLeft.Enabled = true;

            // Keeps the parsed numbers in the order given, which is the order the preview steps
            // through.
            mPrintPageNumber = new int[temp.Length];
            for (int i = 0; i < mPrintPageNumber.Length; i++)
            {
                mPrintPageNumber[i] = temp[i];
            }
            
            initPicImage();
        }

        /// <summary>
        /// 给图片加标题及时间
        /// </summary>
        /// <param name="image">要加的图象属性</param>
        /// <param name="page">页</param>
        /// <returns></returns>
        private Image addTitleTime(Image image, Pages page)
        {
            // If either argument is null the image is returned as it is, so a missing page record
            // leaves the preview without title and date.
            if (page == null) return image;
            if (image == null) return image;

            Graphics graph = Graphics.FromImage(image);
            Color penColor = Color.Black;
            SolidBrush sb = new SolidBrush(penColor);
            graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // A page without a stored title gets one from SQLiteLinks, keyed by the book's data
            // source, the book id and the one-based preview position mPageNumber + 1 rather than
            // the page number; the result is written back into the page record.
            if (page.PageTitle == null || page.PageTitle.Length == 0)
            {
                SQLiteLinks sql = new SQLiteLinks();
                //打印顺序页 (mPageNumber + 1)代表顺序标题编辑框数据加入 解决童字问题,    如果SQL更改链接数据，此处也要更改
                page.PageTitle = sql.getLink(mBook.BookDataSrc, mBook.BookId, (mPageNumber + 1));
            }

            // Title at (15, 5) in 9-point text and date at (320, 15) in 6-point text, both black
            // and anti-aliased, near the top of the preview.
            graph.DrawString(page.PageTitle, new Font("微软雅黑", 9, FontStyle.Regular), sb, new PointF(15, 5));

            // obnovikAppDef.getLinuxTime formats the page's PageModefiDate for display.
            string time = obnovikAppDef.getLinuxTime(page.PageModefiDate);

            graph.DrawString(time, new Font("微软雅黑", 6, FontStyle.Regular), sb, new PointF(320, 15));
            // Also assigns the result to picImage, so the preview is set even if a caller ignores
            // the return value.
            picImage.Image = image;
            graph.Dispose();
            return image;
        }

        /// <summary>
        /// 开始打印(打印正式操作方法)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Any exception from parsing the copies or from the progress dialog is caught and
            // ignored, leaving this dialog open.
            try
            {
                // An empty copies box counts as one copy; KeyPress and TextChanged on dudCount
                // keep the text to at most two digits.
                if (dudCount.Text.Length == 0) dudCount.Text = "1";
                mSize = int.Parse(dudCount.Text);
                // A cleared or unreadable page list prints nothing.
                if (mPrintPageNumber.Length == 0)
                {
                    MessageBox.Show("请正确输入页码", "提示！");
                    return;
                }
                mPrintPageID = new long[] { 1 };
                // The progress dialog receives the one-based page list, copies, pages per sheet
                // (1, 2 or 4), the selected printer name and whether the template background is
                // shown; it runs modally, so this form waits until it closes.
                obnovikPrintProgress progress = new obnovikPrintProgress(mPrintPageNumber, mSize,
                    mPrintStyle, comboBox1.Text, chkShowGren.getChecked(), mBook);
                progress.ShowDialog();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 打印窗口加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void obnovikPrint_Load(object sender, EventArgs e)
        {
            // init runs first so the default option and preview exist before the form is enabled
            // below.
            init();
            dudCount.Items.Clear();
            //加入归入列表方格
            for (int i = 99; i > 0; i--)
            {
                // Items are added from 99 down to 1, so index 0 holds "99" and index 98 holds "1".
                dudCount.Items.Add(i.ToString());
            }

            // Index 98 is "1", so the default is one copy.
            dudCount.SelectedIndex = 98;
            // Every installed printer is listed, and the one matching printDocument1's default
            // printer name is selected; with DropDownList style, setting Text picks the matching
            // item. If none matches, no printer is selected.
            foreach (string fPrinterName in PrinterSettings.InstalledPrinters)
            {
                comboBox1.Items.Add(fPrinterName);
                if (fPrinterName == printDocument1.PrinterSettings.PrinterName)
                {
                    comboBox1.Text = fPrinterName;
                }
            }
            // The form, and the controls the designer left hidden, become usable only after the
            // lists are filled.
            this.Enabled = true;
            labName.Visible = true;
            picBtnPrint.Visible = true;
            label1.Visible = true;
            dudCount.Visible = true;
            label3.Visible = true;
            comboBox1.Visible = true;

        }

        /// <summary>
        /// 初始化界面大小
        /// </summary>
        private void initNewSize()
        {
            // Repeats the designer's layout in code; only the preview box differs by book model.
            this.Size = new Size(988, 680);

            dudCount.Location = new System.Drawing.Point(224, 122);
            dudCount.Size = new System.Drawing.Size(101, 21);

            comboBox1.Location = new System.Drawing.Point(54, 249);
            comboBox1.Size = new System.Drawing.Size(393, 20);

            textInput.Location = new System.Drawing.Point(126, 431);
            textInput.Size = new System.Drawing.Size(332, 22);

            lalAllPageNumber.Location = new System.Drawing.Point(746, 617);
            lalAllPageNumber.Size = new System.Drawing.Size(17, 12);

            txtPageNumber.Location = new System.Drawing.Point(719, 613);
            txtPageNumber.Size = new System.Drawing.Size(26, 21);

            // T3V1 books get a 380-wide preview at x 549 instead of 400 wide at x 540, keeping
            // nearly the same centre (739 versus 740); the width also feeds the title band in
            // initPicImage.
            if (mBook.BookModel == "T3V1")
            {
                picImage.Location = new System.Drawing.Point(549, 110);
                picImage.Size = new System.Drawing.Size(380, 491);
            }
            else
            {
                picImage.Location = new System.Drawing.Point(540, 110);
                picImage.Size = new System.Drawing.Size(400, 491);
            }

            picBtnPrint.Location = new System.Drawing.Point(25, 55);
            picBtnPrint.Size = new System.Drawing.Size(108, 111);

            labName.Location = new System.Drawing.Point(145, 66);
            labName.Size = new System.Drawing.Size(42, 21);

            label1.Location = new System.Drawing.Point(144, 120);
            label1.Size = new System.Drawing.Size(42, 21);

            label3.Location = new System.Drawing.Point(28, 187);
            label3.Size = new System.Drawing.Size(58, 21);

            label4.Location = new System.Drawing.Point(35, 326);
            label4.Size = new System.Drawing.Size(74, 21);

            label2.Location = new System.Drawing.Point(521, 71);
            label2.Size = new System.Drawing.Size(92, 27);

            label5.Location = new System.Drawing.Point(872, 73);
            label5.Size = new System.Drawing.Size(74, 21);

            picBtnClose.Location = new System.Drawing.Point(942, 0);
            picBtnClose.Size = new System.Drawing.Size(36, 30);

            picBtnSytleOne.Location = new System.Drawing.Point(45, 466);
            picBtnSytleOne.Size = new System.Drawing.Size(108, 133);

            picBtnSytleTwo.Location = new System.Drawing.Point(193, 479);
            picBtnSytleTwo.Size = new System.Drawing.Size(133, 108);

            picBtnSytleFour.Location = new System.Drawing.Point(351, 468);
            picBtnSytleFour.Size = new System.Drawing.Size(108, 133);

            picBtnRight.Location = new System.Drawing.Point(776, 613);
            picBtnRight.Size = new System.Drawing.Size(11, 16);

            picBtnLeft.Location = new System.Drawing.Point(698, 613);
            picBtnLeft.Size = new System.Drawing.Size(11, 16);

            label6.Location = new System.Drawing.Point(46, 603);
            label6.Size = new System.Drawing.Size(106, 21);

            label7.Location = new System.Drawing.Point(204, 603);
            label7.Size = new System.Drawing.Size(106, 21);

            label8.Location = new System.Drawing.Point(359, 603);
            label8.Size = new System.Drawing.Size(106, 21);

            chkShowGren.Location = new System.Drawing.Point(833, 62);
            chkShowGren.Size = new System.Drawing.Size(40, 40);

            obnovikWidgetRadioButton3.Location = new System.Drawing.Point(29, 420);
            obnovikWidgetRadioButton3.Size = new System.Drawing.Size(80, 38);

            obnovikWidgetRadioButton2.Location = new System.Drawing.Point(235, 372);
            obnovikWidgetRadioButton2.Size = new System.Drawing.Size(116, 38);

            obnovikWidgetRadioButton1.Location = new System.Drawing.Point(29, 372);
            obnovikWidgetRadioButton1.Size = new System.Drawing.Size(116, 38);
        }

        /// <summary>
        /// The print button's image follows the mouse: pressed on down, highlighted on enter,
        /// normal on leave and up.
        /// </summary>
        private void picBtnPrint_MouseDown(object sender, MouseEventArgs e)
        {
            picBtnPrint.BackgroundImage = Properties.Resources.zp_print_print_press;
        }

        private void picBtnPrint_MouseEnter(object sender, EventArgs e)
        {
            picBtnPrint.BackgroundImage = Properties.Resources.zp_print_print_hight;
        }

        private void picBtnPrint_MouseLeave(object sender, EventArgs e)
        {
            picBtnPrint.BackgroundImage = Properties.Resources.zp_print_print_normal;
        }

        private void picBtnPrint_MouseUp(object sender, MouseEventArgs e)
        {
            picBtnPrint.BackgroundImage = Properties.Resources.zp_print_print_normal;
        }

        private void dudCount_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Digits and backspace (character 8) pass through; every other character is swallowed.
            // Pasted text bypasses this and is limited in dudCount_TextChanged.
            if (e.KeyChar >= '0' && e.KeyChar <= '9')
            {
            }
            else if (e.KeyChar == (char)8)
            {
            }
            else
            {
                e.Handled = true;
            }
        }

        private void picBtnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The close button uses the same pressed, highlighted and normal image cycle as the print
        /// button.
        /// </summary>
        private void picBtnClose_MouseDown(object sender, MouseEventArgs e)
        {
            picBtnClose.BackgroundImage = Properties.Resources.zp_close_one_press;
        }

        private void picBtnClose_MouseEnter(object sender, EventArgs e)
        {
            picBtnClose.BackgroundImage = Properties.Resources.zp_close_one_hight;
        }

        private void picBtnClose_MouseLeave(object sender, EventArgs e)
        {
            picBtnClose.BackgroundImage = Properties.Resources.zp_close_one_normal;
        }

        private void picBtnClose_MouseUp(object sender, MouseEventArgs e)
        {
            picBtnClose.BackgroundImage = Properties.Resources.zp_close_one_normal;
        }

        /// <summary>
        /// Styles 1, 2 and 4 are the pages per sheet handed to the progress dialog; each click
        /// shows one style pressed and the other two normal.
        /// </summary>
        private void picBtnSytleOne_Click(object sender, EventArgs e)
        {
            picBtnSytleOne.BackgroundImage = Properties.Resources.zp_print_style_one_press;
            picBtnSytleTwo.BackgroundImage = Properties.Resources.zp_print_style_two_normal;
            picBtnSytleFour.BackgroundImage = Properties.Resources.zp_print_style_four_normal;
            mPrintStyle = 1;
        }

        private void picBtnSytleTwo_Click(object sender, EventArgs e)
        {
            picBtnSytleOne.BackgroundImage = Properties.Resources.zp_print_style_one_normal;
            picBtnSytleTwo.BackgroundImage = Properties.Resources.zp_print_style_two_press;
            picBtnSytleFour.BackgroundImage = Properties.Resources.zp_print_style_four_normal;
            mPrintStyle = 2;
        }

        private void picBtnSytleFour_Click(object sender, EventArgs e)
        {
            picBtnSytleOne.BackgroundImage = Properties.Resources.zp_print_style_one_normal;
            picBtnSytleTwo.BackgroundImage = Properties.Resources.zp_print_style_two_normal;
            picBtnSytleFour.BackgroundImage = Properties.Resources.zp_print_style_four_press;
            mPrintStyle = 4;
        }

        /// <summary>
        /// The left arrow uses the same image cycle as the other buttons.
        /// </summary>
        private void picBtnLeft_MouseDown(object sender, MouseEventArgs e)
        {
            picBtnLeft.BackgroundImage = Properties.Resources.zp_print_left_press;
        }

        private void picBtnLeft_MouseEnter(object sender, EventArgs e)
        {
            picBtnLeft.BackgroundImage = Properties.Resources.zp_print_left_hight;
        }

        private void picBtnLeft_MouseLeave(object sender, EventArgs e)
        {
            picBtnLeft.BackgroundImage = Properties.Resources.zp_print_left_normal;
        }

        private void picBtnLeft_MouseUp(object sender, MouseEventArgs e)
        {
            picBtnLeft.BackgroundImage = Properties.Resources.zp_print_left_normal;
        }

        /// <summary>
        /// 打印显示左翻按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picBtnLeft_Click(object sender, EventArgs e)
        {
            // Clamps at the first entry, so clicking left on entry 1 re-renders entry 1.
            if (mPageNumber <= 0)
            {
                mPageNumber = 0;
            }
            else
            {
                mPageNumber--;
            }
            initPicImage(mPageNumber);
            // Set just before the page box changes, so its TextChanged handler skips once instead
            // of rendering the same page again; an unchanged box raises no TextChanged to skip.
            txtPN_bs = txtPageNumber.Text != Convert.ToString(mPageNumber + 1);
            txtPageNumber.Text = Convert.ToString(mPageNumber + 1);
        }

        private void picBtnRight_MouseEnter(object sender, EventArgs e)
        {
            picBtnRight.BackgroundImage = Properties.Resources.zp_print_right_hight;
        }

        private void picBtnRight_MouseDown(object sender, MouseEventArgs e)
        {
            picBtnRight.BackgroundImage = Properties.Resources.zp_print_right_press;
        }

        private void picBtnRight_MouseLeave(object sender, EventArgs e)
        {
            picBtnRight.BackgroundImage = Properties.Resources.zp_print_right_normal;
        }

        private void picBtnRight_MouseUp(object sender, MouseEventArgs e)
        {
            picBtnRight.BackgroundImage = Properties.Resources.zp_print_right_normal;
        }

        /// <summary>
        /// 打印显示右翻按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picBtnRight_Click(object sender, EventArgs e)
        {
            // Stops at the last entry: with three entries, a click at index 2 leaves the index at
            // 2.
            if (mPageNumber < mPrintPageNumber.Length-1)
            {
                mPageNumber ++;
            }
            
            initPicImage(mPageNumber);
            txtPN_bs = txtPageNumber.Text != Convert.ToString(mPageNumber + 1);
            txtPageNumber.Text = Convert.ToString(mPageNumber + 1);
        }

        private void obnovikPrint_MouseDown(object sender, MouseEventArgs e)
        {
            // Only presses in the top 60 pixels, the title area of this borderless form, start a
            // drag.
            if (e.Y <= 60)
            {
                // Mouse capture is released first, so the system move started by SC_MOVE +
                // HTCAPTION can track the mouse until the button is released.
                ReleaseCapture();
                SendMessage(this.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
            }
        }

        /// <summary>
        /// 显示底纹
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkShowGren_Click(object sender, EventArgs e)
        {
            // mChoose is true while the background is hidden, so a click turns it on; the checkbox
            // is set from mChoose, never read back.
            if (mChoose)
            {
                chkShowGren.setChecked(true);
                mChoose = false;

                // The template thumbnail comes from Books by the template title id, with separate
                // sources for T3V1 and other models.
                if (mBook.BookModel == "T3V1")
                {
                    picImage.BackgroundImage = Books.getT3ThumidImage(mBook.BookTempLate_Title_Id);
                }
                else
                {
                    picImage.BackgroundImage = Books.getT4ThumidImage(mBook.BookTempLate_Title_Id);
                }
            }
            else
            {
                chkShowGren.setChecked(false);
                mChoose = true;
                // Turning the option off restores the plain preview background from the designer.
                picImage.BackgroundImage = Properties.Resources.zp_print_show_big;
            }
        }

        /// <summary>
        /// 防止粘贴字符串超出限制
        /// </summary>
        private string sStrDudCount = "";


        /// <summary>
        /// 防止粘贴字符串超出限制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dudCount_TextChanged(object sender, EventArgs e)
        {
            // Text longer than two characters, as after a paste, is replaced by the last accepted
            // text; e.g. "99" followed by a pasted "100" goes back to "99". The reset raises this
            // handler again with two characters, which stores it.
            if (dudCount.Text.Length > 2)
            {
                dudCount.Text = sStrDudCount;
            }
            else
            {
                sStrDudCount = dudCount.Text;
            }
        }

        /// <summary>
        /// One-shot flag: set just before code writes txtPageNumber.Text so that the next
        /// TextChanged is skipped.
        /// </summary>
        private bool txtPN_bs;

        private void txtPageNumber_TextChanged(object sender, EventArgs e)
        {
            // Cleared on first use, so only the change caused by that one assignment is skipped.
            if (txtPN_bs)
            {
                txtPN_bs = false;
                return;
            }
            // Empty text is ignored, so the user can clear the box and type a new number.
            if (txtPageNumber.Text.Length == 0) return;
            int reInt = 1;
            try
            {
                // Text that does not convert, such as a number too large for an int, leaves reInt
                // at 1 and shows the first entry.
                reInt = System.Convert.ToInt32(txtPageNumber.Text);
            }
            catch{}
            if (mPrintPageNumber == null) return;

            // Accepts 1 up to the list length: typing 3 with the list {2, 4, 6} shows page 6 at
            // index 2.
            if (reInt <= mPrintPageNumber.Length && reInt > 0)
            {
                mPageNumber = reInt - 1;
                initPicImage(mPageNumber);
            }
            else
            {
                MessageBox.Show("页码输入有误", "提示！");
                // Out-of-range input is reported and the box is reset to the current position,
                // with the flag set so the reset does not run this check again.
                txtPN_bs = true;
                txtPageNumber.Text = Convert.ToString(mPageNumber + 1);
            }
        }

        private void txtPageNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Starts by swallowing every key and lets only 0 to 9 through, so backspace and
            // letters are blocked here.
            e.Handled = true;
            if (e.KeyChar >= '0' && e.KeyChar <= '9') e.Handled = false;
            return;
        }
    }
}
