/*
 * Shows one notebook page at a time in a borderless window. Each page is drawn as strokes over the
 * notebook template, with its title, date and a "current/total" counter. On load the page list is
 * read from SQLite, page 0 is rendered, and a thumbnail strip is built: the first ten thumbnails
 * load at once and the rest load on a worker thread that hands each image back to the UI thread.
 * mPageNumber is the shared 0-based index that every navigation path (half-window clicks, arrow
 * keys, thumbnail clicks) changes before calling initImage to re-render. Local books are checked
 * for the USB device on each page change and before printing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ElroTo.Class;
using ElroTo.Properties;
using ElroTo.SQLite;
using System.Drawing.Text;
using System.Threading;

namespace ElroTo
{
    public class obnovikBrowse : Form
    {
        /// <summary>
        /// These constants are used together in picBitmap_MouseDown. SC_MOVE + HTCAPTION gives
        /// 0xF012, and sending that as WM_SYSCOMMAND makes Windows drag the window as if its
        /// caption were held.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;
        /// <summary>
        /// Releasing the mouse capture first lets the system move loop started by SendMessage take
        /// over the pressed button.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Stretches the template background over the whole form, from the image's full pixel size
        /// to Width x Height, so one image fits both the T3 and T4 window sizes set in the
        /// constructor.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (BackgroundImage != null)
            {
                e.Graphics.DrawImage(BackgroundImage, new Rectangle(0, 0, Width, Height), 0, 0,
                BackgroundImage.Width, BackgroundImage.Height, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// The book being viewed. Its model string ("T3V1" or "T4V1"), page count, data source and
        /// template id drive the layout, the queries and the drawing.
        /// </summary>
        private Books mBook;

        /// <summary>
        /// Full page records with thumbnails, indexed like mPageList. Entries stay null until
        /// loaded: indexes below 10 are filled by initSmallPage on the UI thread and the rest by
        /// ThreadInitSmallPic.
        /// </summary>
        private Pages[] mPages;

        /// <summary>
        /// Page rows from initPage, ordered by page_number, so a list index equals the 0-based page
        /// position used by mPageNumber and pageImage.
        /// </summary>
        private ArrayList mPageList;

        /// <summary>
        /// 0-based index of the page on screen. It is always changed before initImage is called
        /// with it, and setBackImage reads it for the counter text.
        /// </summary>
        private int mPageNumber = 0;

        /// <summary>
        /// The thumbnail thread reads this flag after each loaded image. Load sets it true and the
        /// close button sets it false, which stops the thread at its next check. Each window has
        /// its own.
        /// </summary>
        private bool mStopInitSmallPic = false;

        private Cursor myCursor_left_normal;

        private Cursor myCursor_left_press;

        private Cursor myCursor_right_normal;

        private Cursor myCursor_right_press;

        /// <summary>
        /// Set by ValueChanged and consumed by the Scroll handler, so the thumbnails are rebuilt
        /// once per value change.
        /// </summary>
        private bool mSroGo = false;

        /// <summary>
        /// Guard that is cleared while a page flip runs; mouse clicks flip pages only while it is
        /// true.
        /// </summary>
        private bool mViewPage = true;

        /// <summary>
        /// Page-count threshold. Below 100, all thumbnails sit in a scrolling panel; at 100 or
        /// more, only M_MPAGE_BASE_SHOW of them are shown at a time, chosen by the scroll bar.
        /// </summary>
        private const int M_MPAGE_BASE_LEN = 100;

        private const int M_MPAGE_BASE_SHOW = 5;

        /// <summary>
        /// One thumbnail box per page. Each box's Name holds its index as text, which the click and
        /// hover handlers parse back.
        /// </summary>
        private PictureBox[] pageImage;

        /// <summary>
        /// 0 when the thumbnail strip is hidden and 1 when it is shown. picBtnCust_Click toggles on
        /// this value, and page flips reset it to 0.
        /// </summary>
        private int mImagePanel = 0;

        private IContainer components;

        private PictureBox picBitmap;

        private Panel palImagePanel;

        private PictureBox picBtnPrint;

        private PictureBox picBrowesPanel;

        private PictureBox picBtnClose;

        private PictureBox picBtnCust;

        private Panel palSmallPanel;

        private HScrollBar hScrollBar1;

        /// <summary>
        /// Has the same signature as setSmallPic, so the worker thread can marshal calls to it
        /// through BeginInvoke.
        /// </summary>
        public delegate void setCallBack(int index, Image image);

        /// <summary>
        /// Applies the layout for the book's model. "T4V1" gets initNewSize, "T3V1" gets
        /// initNewSize_Small, and any other or null model keeps the sizes from InitializeComponent.
        /// </summary>
        public obnovikBrowse(Books books)
        {
            InitializeComponent();
            mBook = books;
            string str;
            if ((str = books.BookModel) != null)
            {
                if (!(str == "T4V1"))
                {
                    if (!(str == "T3V1"))
                    {
                        return;
                    }
                }
                else
                {
                    initNewSize();
                    return;
                }

                initNewSize_Small();
            }


        }

        private void btnClose_Click(object sender, EventArgs e)
        {
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The call order matters: initPage fills mPageList before initImage renders page 0, and
        /// initSmallPage creates pageImage before initHsrocPage adds boxes from it to the panel.
        /// The stop flag is set true first so the thread started inside initSmallPage keeps
        /// running. A book with no pages only shows its blank template, and its pageImage stays
        /// null, which picBtnCust_Click checks.
        /// </summary>
        private void obnovikBrowse_Load(object sender, EventArgs e)
        {
            if (mBook.BookPageNumberCount > 0)
            {
                mStopInitSmallPic = true;
                initPage();
                initImage(mPageNumber);
                initSmallPage();
                initHsrocPage();
            }
            else
            {
                Image backImage;
                if (mBook.BookModel == "T3V1")
                {
                    backImage = Books.getT3ThumidImage(mBook.BookTempLate_Title_Id);
                }
                else
                {
                    backImage = Books.getT4ThumidImage(mBook.BookTempLate_Title_Id);
                }

                BackgroundImage = backImage;
            }

            // The cursors are built here, after rendering, so they stay null until Load finishes.
            initIco();
        }
        /// <summary>
        /// 新规格 T4
        /// </summary>
        private void initNewSize()
        {
            // Layout for T4 books at 572x700. picBitmap covers the full window, so page clicks
            // anywhere land on it. picBrowesPanel at y 857 lies below the 700-pixel height, so it
            // is outside the visible form.
            Size = new Size(572, 700);
            //快速浏览
            picBtnCust.Location = new Point(261, 651);
            picBtnCust.Size = new Size(32, 32);
            //关闭
            picBtnClose.Location = new Point(529, 0);
            picBtnClose.Size = new Size(36, 30);
            //快速查找
            picBrowesPanel.Location = new Point(362, 857);
            picBrowesPanel.Size = new Size(32, 32);
            //打印
            picBtnPrint.Location = new Point(516, 659);
            picBtnPrint.Size = new Size(38, 38);
            //缩略图面板
            palImagePanel.Location = new Point(15, 473);
            palImagePanel.Size = new Size(529, 179);
            //上下翻页控件
            hScrollBar1.Location = new Point(15, 134);
            hScrollBar1.Size = new Size(500, 18);
            //缩略图显示
            palSmallPanel.Location = new Point(15, 13);
            palSmallPanel.Size = new Size(500, 140);
            //图片内容
            picBitmap.Location = new Point(0, 0);
            picBitmap.Size = new Size(571, 700);

        }


        /// <summary>
        /// 新规格 T3
        /// </summary>
        private void initNewSize_Small()
        {
            // Layout for T3 books, 542 pixels wide. The close and print buttons move left by 35
            // and 30 pixels to stay at the right edge, and the strip panel starts at x 7 instead
            // of 15.
            Size = new Size(542, 700);
            //快速浏览
            picBtnCust.Location = new Point(254, 652);
            picBtnCust.Size = new Size(32, 32);
            //关闭
            picBtnClose.Location = new Point(494, 0);
            picBtnClose.Size = new Size(36, 30);
            //快速查找
            picBrowesPanel.Location = new Point(362, 857);
            picBrowesPanel.Size = new Size(32, 32);
            //打印
            picBtnPrint.Location = new Point(486, 659);
            picBtnPrint.Size = new Size(38, 38);
            //缩略图面板
            palImagePanel.Location = new Point(7, 473);
            palImagePanel.Size = new Size(529, 179);
            //上下翻页控件
            hScrollBar1.Location = new Point(15, 134);
            hScrollBar1.Size = new Size(500, 18);
            //缩略图显示
            palSmallPanel.Location = new Point(15, 13);
            palSmallPanel.Size = new Size(500, 140);
            //图片内容
            picBitmap.Location = new Point(0, 0);
            picBitmap.Size = new Size(542, 700);
        }


        /// <summary>
        /// 指针初始化
        /// </summary>
        private void initIco()
        {
            // Each resource bitmap becomes a cursor through the icon handle from GetHicon. The
            // four cursors are the normal and pressed forms of the left (previous page) and right
            // (next page) pointers used over picBitmap.
            myCursor_left_normal = new Cursor(Resources.zp_myCursor_left_normal.GetHicon());
            myCursor_left_press = new Cursor(Resources.zp_myCursor_left_press.GetHicon());
            myCursor_right_normal = new Cursor(Resources.zp_myCursor_right_normal.GetHicon());
            myCursor_right_press = new Cursor(Resources.zp_myCursor_right_press.GetHicon());


        }

        private void initHsrocPage()
        {
            // The scroll bar appears only for books of 100 or more pages. Smaller books hide it
            // and rely on the panel's auto scroll, set in initSmallPage.
            if (mPageList == null)
            {
                return;
            }

            //如果物理页数少，则不显示进度条
            if (mPageList.Count < M_MPAGE_BASE_LEN)
            {
                hScrollBar1.Hide();
                hScrollBar1.Visible = false;
                return;
            }

            hScrollBar1.Show();
            hScrollBar1.Visible = true;

            // Maximum equals the page count, so Value ranges over page indexes, and
            // hScrollBarInitImage shows pages Value to Value+4.
            hScrollBar1.Maximum = mPageList.Count;
            if (mPageList.Count < 6)
            {
                hScrollBar1.Visible = false;
                for (int i = 0; i < mPageList.Count; i++)
                {
                    palSmallPanel.Controls.Add(pageImage[i]);
                }
            }
            else
            {
                hScrollBar1.Visible = true;

                // Only the first M_MPAGE_BASE_SHOW (5) boxes go into the panel. Their Left values
                // stay at i * 100 from initSmallPage until hScrollBarInitImage moves them.
                for (int i = 0; i < M_MPAGE_BASE_SHOW; i++)
                {
                    palSmallPanel.Controls.Add(pageImage[i]);
                }
            }

        }

        private void hScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            mSroGo = true;
        }

        private void hScrollBar1_MouseCaptureChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the visible thumbnails only on the EndScroll event that ends a scroll (Mono
        /// gives every Scroll event an old value of -1), and only after ValueChanged has set
        /// mSroGo. The flag is then cleared, so the next rebuild waits for another value change.
        /// </summary>
        private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type != ScrollEventType.EndScroll)
                return;
            if (!mSroGo)
                return;
            hScrollBarInitImage();
            mSroGo = false;
        }

        private void hScrollBarInitImage()
        {
            //移动小图
            palSmallPanel.Visible = false;
            // The panel is hidden while all boxes are removed and up to five are added back, so it
            // redraws once when shown again at the end.
            palSmallPanel.Controls.Clear();

            //显示子图 /5是固定大小
            int vl = hScrollBar1.Value + M_MPAGE_BASE_SHOW;
            // Caps the end at Maximum (the page count) so the loop never indexes past pageImage.
            // For example, 103 pages with Value 100 gives vl 105, capped to 103, showing pages 100
            // to 102.
            if (vl > hScrollBar1.Maximum)
            {
                vl = hScrollBar1.Maximum;
            }
            for (int i = hScrollBar1.Value; i < vl; i++)
            {
                // Places the boxes side by side, 120 pixels apart from the panel's left edge. With
                // Value 40, page 40 sits at 0, page 42 at 240 and page 44 at 480.
                pageImage[i].Left = (i - hScrollBar1.Value) * 120;
                palSmallPanel.Controls.Add(pageImage[i]);
            }

            palSmallPanel.Visible = true;
        }

        /// <summary>
        /// 初始化小图
        /// </summary>
        private void initSmallPage()
        {
            if (mPageList == null)
            {
                return;
            }

            // Books under 100 pages put every thumbnail in the panel and let it scroll. Larger
            // books turn scrolling off because hScrollBarInitImage swaps in five boxes at a time.
            if (mPageList.Count < M_MPAGE_BASE_LEN)
            {
                palSmallPanel.AutoScroll = true;
            }
            else
            {
                palSmallPanel.AutoScroll = false;
            }

            mPages = new Pages[mPageList.Count];
            pageImage = new PictureBox[mPageList.Count];
            SQLiteLinks sqLiteLinks = new SQLiteLinks();
            string[] queryArray;
            int shows;
            // Number of thumbnails loaded synchronously before the window appears, at most 10;
            // ThreadInitSmallPic loads the rest.
            if (mPageList.Count > 10)
            {
                shows = 10;
            }
            else
            {
                shows = mPageList.Count;
            }


            for (int i = 0; i < mPageList.Count; i++)
            {
                // Each box starts with the normal frame as its background and no image. The
                // thumbnail is set later, and the frame image changes with hover, press and
                // selection.
                pageImage[i] = new PictureBox();
                pageImage[i].BackColor = Color.Transparent;
                pageImage[i].Top = 0;
                pageImage[i].Left = i * 100;
                pageImage[i].Width = 93;
                pageImage[i].Height = 124;

                // The index stored in Name is how obnovikBrowse_Click and the hover handlers
                // learn which page a box stands for.
                pageImage[i].Name = i.ToString();
                pageImage[i].Click += this.obnovikBrowse_Click;
                pageImage[i].MouseDown += this.obnovikBrowse_MouseDown;
                pageImage[i].MouseLeave += this.obnovikBrowse_MouseLeave;
                pageImage[i].MouseUp += this.obnovikBrowse_MouseUp;
                pageImage[i].MouseEnter += this.obnovikBrowse_MouseEnter;
                picBitmap.SizeMode = PictureBoxSizeMode.StretchImage;

                pageImage[i].BackgroundImage = Resources.zp_print_show_small_normal;
                pageImage[i].SizeMode = PictureBoxSizeMode.StretchImage;

                // For 100 pages or more, the boxes are created but not added here; initHsrocPage
                // and hScrollBarInitImage add them in groups.
                if (mPageList.Count < M_MPAGE_BASE_LEN)
                {
                    palSmallPanel.Controls.Add(pageImage[i]);
                }
            }



            for (int i = 0; i < shows; i++)
            {
                // Each page's full row, thumbnail bytes included, is queried again by its PageID.
                // When the query returns null or no row, the box keeps only its frame, while
                // mPages[i] still holds the list row.
                if (mPages[i] == null)
                {
                    mPages[i] = (Pages)mPageList[i];

                    queryArray = new String[] {obnovikAppPages.M_PAGE_ID, obnovikAppPages.M_PAGE_MODIFIED_TIME,
                        obnovikAppPages.M_PAGE_CONTENT, obnovikAppPages.M_PAGE_IMAGE_BUFFER, obnovikAppPages.M_PAGE_TEXT_BUFFER, obnovikAppPages.M_PAGE_THUMBNAIL };
                    ArrayList arrayList = sqLiteLinks.selectPages(mBook.BookDataSrc, queryArray,
                        "where _id='" + mPages[i].PageID + "'");

                    if (arrayList == null || arrayList.Count == 0)
                    {
                        continue;
                    }

                    mPages[i] = (Pages)arrayList[0];

                    // Decodes the stored thumbnail bytes and stamps a page-number badge on them,
                    // centred horizontally and placed 14 pixels above the bottom edge.
                    MemoryStream ms = new MemoryStream(mPages[i].PageThumbnail);
                    Image image = Image.FromStream(ms);
                    Graphics graphics = Graphics.FromImage(image);

                    Bitmap bitmap = Resources.zp_pagenumber_bkground;
                    graphics.DrawImage(bitmap,
                        new Point((image.Width - bitmap.Width) / 2, image.Height - bitmap.Height - 14));

                    Color ForeColor = Color.White;
                    SolidBrush drawBrush = new SolidBrush(ForeColor);
                    //开启抗锯齿
                    graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

                    // The 1-based page number is drawn in white over the badge and shifted by
                    // digit count to stay centred: +8 for one digit, +3 for two, -2 for three.
                    // Numbers with four or more digits match no case and get no text.
                    string numver = Convert.ToString(i + 1);
                    switch (numver.Length)
                    {
                        case 1:
                            graphics.DrawString(numver, new Font("微软雅黑", 14, FontStyle.Regular), drawBrush,
                                new PointF((image.Width - bitmap.Width) / 2 + 8, image.Height - bitmap.Height - 11));
                            break;
                        case 2:
                            graphics.DrawString(numver, new Font("微软雅黑", 14, FontStyle.Regular), drawBrush,
                                new PointF((image.Width - bitmap.Width) / 2 + 3, image.Height - bitmap.Height - 11));
                            break;
                        case 3:
                            graphics.DrawString(numver, new Font("微软雅黑", 14, FontStyle.Regular), drawBrush,
                                new PointF((image.Width - bitmap.Width) / 2 - 2, image.Height - bitmap.Height - 11));
                            break;
                    }


                    graphics.Dispose();
                    pageImage[i].Image = image;
                    pageImage[i].SizeMode = PictureBoxSizeMode.StretchImage;
                }
            }

            //隐藏上下页
            palImagePanel.Hide();

            //初始小图
            if (mPageList.Count > 10)
            {
                // Pages from index 10 onward load on a separate thread so the window does not wait
                // for them. The thread starts only when there are more than ten pages.
                Thread thread = new Thread(new ThreadStart(ThreadInitSmallPic));
                thread.Start();
            }
        }

        /// <summary>
        /// Runs on a worker thread with its own SQLiteLinks, loading each remaining thumbnail from
        /// index 10 and passing the decoded image to setSmallPic. It writes only the mPages entries
        /// from 10 upward, which initSmallPage does not touch. After each image is passed on, it
        /// reads mStopInitSmallPic and stops once the close button has set it false, or at once
        /// when the window is already gone. Pages whose query returns null or no row, as when the
        /// device is pulled out, are skipped without that check.
        /// </summary>
        private void ThreadInitSmallPic()
        {
            SQLiteLinks sqLiteLinks = new SQLiteLinks();
            string[] queryArray;

            for (int i = 10; i < mPageList.Count; i++)
            {
                if (mPages[i] == null)
                {
                    mPages[i] = (Pages)mPageList[i];

                    queryArray = new String[] {obnovikAppPages.M_PAGE_ID, obnovikAppPages.M_PAGE_CONTENT, obnovikAppPages.M_PAGE_IMAGE_BUFFER,
                        obnovikAppPages.M_PAGE_TEXT_BUFFER, obnovikAppPages.M_PAGE_MODIFIED_TIME,  obnovikAppPages.M_PAGE_THUMBNAIL};
                    ArrayList arrayList = sqLiteLinks.selectPages(mBook.BookDataSrc, queryArray,
                        "where _id='" + mPages[i].PageID + "'");
                    if (arrayList == null || arrayList.Count == 0)
                    {
                        continue;
                    }
                    mPages[i] = (Pages)arrayList[0];

                    MemoryStream ms = new MemoryStream(mPages[i].PageThumbnail);
                    Image image = Image.FromStream(ms);
                    try
                    {
                        setSmallPic(i, image);
                    }
                    catch (InvalidOperationException)
                    {
                        // The window was closed some other way, so there is nothing to load into.
                        break;
                    }
                    if (!mStopInitSmallPic)
                    {
                        break;
                    }
                }
            }
        }

        private void setSmallPic(int index, Image image)
        {
            // On the worker thread, the call is queued onto the UI thread with BeginInvoke, which
            // returns at once. The drawing below therefore runs only on the UI thread.
            if (InvokeRequired)
            {
                setCallBack setCallBack = setSmallPic;
                BeginInvoke(setCallBack, index, image);
            }
            else
            {
                // Uses the same badge and number stamping as initSmallPage, with identical
                // offsets, so thumbnails look alike whichever path loaded them.
                Graphics graphics = Graphics.FromImage(image);

                Bitmap bitmap = Resources.zp_pagenumber_bkground;
                graphics.DrawImage(bitmap,
                    new Point((image.Width - bitmap.Width) / 2, image.Height - bitmap.Height - 14));

                Color ForeColor = Color.White;
                SolidBrush drawBrush = new SolidBrush(ForeColor);
                //开启抗锯齿
                graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

                string numver = Convert.ToString(index + 1);
                switch (numver.Length)
                {
                    case 1:
                        graphics.DrawString(numver, new Font("微软雅黑", 14, FontStyle.Regular), drawBrush,
                            new PointF((image.Width - bitmap.Width) / 2 + 8, image.Height - bitmap.Height - 11));
                        break;
                    case 2:
                        graphics.DrawString(numver, new Font("微软雅黑", 14, FontStyle.Regular), drawBrush,
                            new PointF((image.Width - bitmap.Width) / 2 + 3, image.Height - bitmap.Height - 11));
                        break;
                    case 3:
                        graphics.DrawString(numver, new Font("微软雅黑", 14, FontStyle.Regular), drawBrush,
                            new PointF((image.Width - bitmap.Width) / 2 - 2, image.Height - bitmap.Height - 11));
                        break;
                }


                graphics.Dispose();
                pageImage[index].Image = image;
            }
        }

        /// <summary>
        /// Shows the page whose index is in the clicked box's Name. It hides the strip and resets
        /// mImagePanel so the next strip-button click opens it again.
        /// </summary>
        private void obnovikBrowse_Click(object sender, EventArgs e)
        {
            int number = int.Parse(((PictureBox)sender).Name);
            palImagePanel.Hide();
            mImagePanel = 0;
            mPageNumber = number;
            initImage(mPageNumber);
        }

        private void obnovikBrowse_MouseDown(object sender, MouseEventArgs e)
        {
            ((PictureBox)sender).BackgroundImage = Resources.zp_print_show_small;
        }

        private void obnovikBrowse_MouseLeave(object sender, EventArgs e)
        {

            int number = int.Parse(((PictureBox)sender).Name);
            // The current page keeps its selected frame when the pointer leaves; other boxes
            // return to the normal frame.
            if (mPageNumber == number)
            {
                return;
            }
            ((PictureBox)sender).BackgroundImage = Resources.zp_print_show_small_normal;
        }

        private void obnovikBrowse_MouseEnter(object sender, EventArgs e)
        {
            int number = int.Parse(((PictureBox)sender).Name);
            // The hover highlight is skipped for the current page so its selected frame is not
            // replaced.
            if (mPageNumber == number)
            {
                return;
            }
            ((PictureBox)sender).BackgroundImage = Resources.zp_print_show_small_hight;
        }

        /// <summary>
        /// Always restores the normal frame, even on the current page's box.
        /// </summary>
        private void obnovikBrowse_MouseUp(object sender, MouseEventArgs e)
        {
            ((PictureBox)sender).BackgroundImage = Resources.zp_print_show_small_normal;
        }

        /// <summary>
        /// Loads the page rows for this book, ordered by page_number. Later queries use each row's
        /// PageID to fetch the full record.
        /// </summary>
        private void initPage()
        {
            SQLiteLinks sqLiteLinks = new SQLiteLinks();
            mPageList = sqLiteLinks.selectPageNumber(mBook.BookDataSrc, null,
                "where book_id='" + mBook.BookId + "' order by page_number");
        }

        /// <summary>
        /// Renders the page at index sPageNumver into picBitmap; a local book without its device
        /// closes the window instead. The list row is queried again for its full record. A null
        /// result leaves the current picture unchanged, and any exception is caught and ignored,
        /// which also leaves the picture as it was.
        /// </summary>
        private void initImage(int sPageNumver)
        {
            try
            {
                //检查USB状态
                if (!getUSBState())
                {
                    this.Close();
                    return;
                }

                if (mPageList.Count == 0)
                {
                    return;
                }
                //获取页面数据
                Pages pages = (Pages)mPageList[sPageNumver];
                SQLiteLinks sqLiteLinks = new SQLiteLinks();
                String[] queryArray = new String[]{obnovikAppPages.M_PAGE_ID, obnovikAppPages.M_PAGE_TITLE, obnovikAppPages.M_PAGE_CONTENT,
                    obnovikAppPages.M_PAGE_MODIFIED_TIME, obnovikAppPages.M_PAGE_IMAGE_BUFFER,obnovikAppPages.M_PAGE_TEXT_BUFFER, obnovikAppPages.M_PAGE_THUMBNAIL};
                ArrayList arrayList = sqLiteLinks.selectPages(mBook.BookDataSrc, queryArray, "where _id='" + pages.PageID + "'");
                if (arrayList == null)
                {
                    return;
                }

                pages = (Pages)arrayList[0];
                //如果标题丢失
                if (pages.PageTitle == null || pages.PageTitle.Length == 0)
                {
                    // A page with a null or empty title gets one from getLink using the 1-based
                    // page number; for example, index 4 asks for page 5.
                    pages.PageTitle = sqLiteLinks.getLink(mBook.BookDataSrc, mBook.BookId, sPageNumver + 1);
                }

                setBackImage(pages.PageContent, pages.PageImageBuffer, pages.PageTextBuffer, pages.PageTitle, pages.PageModefiDate);
            }
            catch
            {

            }

        }

        /// <summary>
        /// Sets the form background to the model's template, then renders strokes and text from the
        /// stored buffers into a window-sized bitmap. It writes the date, title and "n/total"
        /// counter over that bitmap before placing it in picBitmap.
        /// </summary>
        private void setBackImage(byte[] sContent, byte[] sImageBuffer, string sTextBuffer, string title, long date)
        {
            if (mBook.BookModel == "T3V1")
            {
                BackgroundImage = Books.getT3ThumidImage(mBook.BookTempLate_Title_Id);
            }
            else
            {
                BackgroundImage = Books.getT4ThumidImage(mBook.BookTempLate_Title_Id);
            }

            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics graphics = Graphics.FromImage(bitmap);

            // T3 pages reserve a 54-pixel band at the top, so their strokes are drawn into Height
            // - 54 pixels starting at y 54. T4 strokes use the whole height.
            int plus = 0;

            switch (mBook.BookModel)
            {
                case "T3V1":
                    plus = 54;
                    break;
                case "T4V1":
                    plus = 0;
                    break;
            }
            // Both ratios passed are the window size over the book's drawing size, with the T3
            // band removed from the height.
            obnovikCreatImageT4.setMaxtri(Width / mBook.BookDrawWidth, (Height - plus) / mBook.BookDrawHeight);
            obnovikCreatImageT4.setSize(Width, Height - plus);
            Bitmap image = obnovikCreatImageT4.getBitmap(null, sContent, sImageBuffer, sTextBuffer);
            graphics.DrawImage(image, new Point(0, plus));

            Color ForeColor = Color.Black;
            SolidBrush drawBrush = new SolidBrush(ForeColor);
            //开启抗锯齿
            graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            //画标题
            ForeColor = Color.FromArgb(169, 157, 137);
            // The counter text; for example, page index 0 of 12 gives "1/12", which has length 4.
            string count = (mPageNumber + 1) + "/" + mBook.BookPageNumberCount;
            float add = 0;
            string dateStr = obnovikAppDef.getLinuxTime(date);

            switch (mBook.BookModel)
            {
                case "T3V1":
                    graphics.DrawString(dateStr, new Font("微软雅黑", 8, FontStyle.Regular), drawBrush, new PointF(430, 25));
                    graphics.DrawString(title, new Font("微软雅黑", 12, FontStyle.Regular), drawBrush, new PointF(20, 15));
                    // The counter's x position comes from its text length and moves left as the
                    // text grows. For a T3 "1/12" (length 4), add is 254, so it is drawn at 257.
                    // Lengths outside 3 to 7 match no case and leave add at 0, giving x 3.
                    switch (count.Length)
                    {
                        case 3:
                            add = 255;
                            break;
                        case 4:
                            add = 254;
                            break;
                        case 5:
                            add = 246;
                            break;
                        case 6:
                            add = 244;
                            break;
                        case 7:
                            add = 238;
                            break;
                    }
                    break;
                case "T4V1":
                    graphics.DrawString(dateStr, new Font("微软雅黑", 8, FontStyle.Regular), drawBrush, new PointF(458, 15));
                    graphics.DrawString(title, new Font("微软雅黑", 12, FontStyle.Regular), drawBrush, new PointF(20, 5));
                    // T4 uses its own offsets for the wider window; "1/5" (length 3) gets 262 and
                    // is drawn at x 265.
                    switch (count.Length)
                    {
                        case 3:
                            add = 262;
                            break;
                        case 4:
                            add = 260;
                            break;
                        case 5:
                            add = 252;
                            break;
                        case 6:
                            add = 248;
                            break;
                        case 7:
                            add = 244;
                            break;
                    }
                    break;
            }

            //画页码
            add = add + 3;
            // Every counter is drawn at y 680, near the bottom, 3 pixels right of the table value.
            graphics.DrawString(count, new Font("微软雅黑", 10, FontStyle.Regular), drawBrush, new PointF(add, 680));

            picBitmap.Image = bitmap;
            graphics.Dispose();
            // The rendered stroke bitmap has already been drawn into bitmap, so it is disposed
            // here; bitmap itself stays in picBitmap.
            image.Dispose();
        }

        /// <summary>
        /// Only books with BookNowOption 1 require the device; every other option value passes
        /// without a check.
        /// </summary>
        private bool getUSBState()
        {
            //只有本地化检查
            if (mBook.BookNowOption == 1)
            {
                if (!obnovikAppDef.getUSBState())
                {
                    return false;
                }
                else
                    return true;
            }
            return true;
        }

        /// <summary>
        /// Moves to the next page unless the last index (page count minus one) is already shown.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            if (mPageNumber == mBook.BookPageNumberCount - 1)
            {
                return;
            }
            mPageNumber++;
            initImage(mPageNumber);
        }

        /// <summary>
        /// Moves to the previous page unless page 0 is already shown.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            if (mPageNumber == 0)
            {
                return;
            }
            mPageNumber--;
            initImage(mPageNumber);
        }

        private void lblPageNumber_Click(object sender, EventArgs e)
        {
            palImagePanel.Show();
        }

        /// <summary>
        /// If the device is missing, a local book (option 1) shows a message asking to check the
        /// USB connection and stops. Other books open the print window for the current page either
        /// way.
        /// </summary>
        private void picBtnPrint_Click(object sender, EventArgs e)
        {
            //检查USB是否插入
            if (!obnovikAppDef.getUSBState())
            {
                if (mBook.BookNowOption == 1)
                {
                    MessageBox.Show("请检查USB连接状态！", "提示");
                    return;
                }
            }

            //打开打印机
            obnovikPrint obnovikPrint = new obnovikPrint(mBook, mPageNumber);
            obnovikPrint.Show();
        }

        private void picBtnPrint_MouseDown(object sender, MouseEventArgs e)
        {
            picBtnPrint.BackgroundImage = Resources.zp_brows_print_press;
        }

        private void picBtnPrint_MouseEnter(object sender, EventArgs e)
        {
            picBtnPrint.BackgroundImage = Resources.zp_brows_print_hight;
        }

        private void picBtnPrint_MouseLeave(object sender, EventArgs e)
        {
            picBtnPrint.BackgroundImage = Resources.zp_brows_print_normal;
        }

        private void picBtnPrint_MouseUp(object sender, MouseEventArgs e)
        {
            picBtnPrint.BackgroundImage = Resources.zp_brows_print_normal;
        }

        private void picBrowesPanel_Click(object sender, EventArgs e)
        {
            palImagePanel.Show();
        }

        private void picBrowesPanel_MouseDown(object sender, MouseEventArgs e)
        {
            picBrowesPanel.BackgroundImage = Resources.zp_brows_quick_press;
        }

        private void picBrowesPanel_MouseUp(object sender, MouseEventArgs e)
        {
            picBrowesPanel.BackgroundImage = Resources.zp_brows_quick_normal;
        }

        /// <summary>
        /// Form Top and Left are screen coordinates, like Control.MousePosition, so these tests
        /// split the window into halves: the left half gets the previous-page cursor and the right
        /// half the next-page cursor. The bottom 50 pixels, where the buttons are, are left alone,
        /// and nothing happens for a book without pages.
        /// </summary>
        private void picBitmap_MouseEnter(object sender, EventArgs e)
        {

            if (mBook.BookPageNumberCount <= 0)
            {
                return;
            }

            //如果接近底部则返回
            if (Control.MousePosition.Y > (Top + Height) - 50)
            {
                return;
            }

            if (Control.MousePosition.X > Left)
            {
                if (Control.MousePosition.X < (Left + Width / 2))
                {
                    picBitmap.Cursor = myCursor_left_normal;
                }
                else
                {
                    picBitmap.Cursor = myCursor_right_normal;
                }
            }
        }

        /// <summary>
        /// Uses the same halves as MouseEnter, but the top and bottom 50-pixel strips reset the
        /// cursor to the default; pressing in the top strip drags the window.
        /// </summary>
        private void picBitmap_MouseMove(object sender, MouseEventArgs e)
        {
            //如果接近底部则返回
            if (Control.MousePosition.Y > (Top + Height) - 50)
            {
                picBitmap.Cursor = Cursors.Default;
                return;
            }

            //如果接近顶部则返回
            if (Control.MousePosition.Y < (Top + 50))
            {
                picBitmap.Cursor = Cursors.Default;
                return;
            }

            if (Control.MousePosition.X > Left)
            {
                if (Control.MousePosition.X < (Left + Width / 2))
                {
                    picBitmap.Cursor = myCursor_left_normal;
                }
                else
                {
                    picBitmap.Cursor = myCursor_right_normal;
                }
            }
        }

        /// <summary>
        /// A press in the top 50-pixel strip drags the borderless window. Elsewhere, the left half
        /// goes back a page and the right half forward, bounded by page 0 and the last page.
        /// mViewPage is cleared around initImage and set back afterwards, and the strip is hidden
        /// with mImagePanel reset so the strip button reopens it next time.
        /// </summary>
        private void picBitmap_MouseDown(object sender, MouseEventArgs e)
        {
            if (mBook.BookPageNumberCount <= 0)
            {
                return;
            }

            //如果接近底部则返回
            if (Control.MousePosition.Y > (Top + Height) - 50)
            {
                return;
            }

            //如果接近顶部
            if (Control.MousePosition.Y < (Top + 50))
            {
                // Releasing capture and sending the caption-move command lets Windows drag the
                // form as if its title bar were held.
                ReleaseCapture();
                SendMessage(Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
                return;
            }

            if (Control.MousePosition.X > Left)
            {
                if (Control.MousePosition.X < (Left + Width / 2))
                {
                    picBitmap.Cursor = myCursor_left_press;
                    if (mPageNumber == 0)
                    {
                        return;
                    }
                    if (mViewPage)
                    {
                        palImagePanel.Hide();
                        mViewPage = false;
                        mPageNumber--;
                        initImage(mPageNumber);
                        mViewPage = true;
                        mImagePanel = 0;
                    }
                }
                else
                {

                    picBitmap.Cursor = myCursor_right_press;
                    if (mPageNumber == mBook.BookPageNumberCount - 1)
                    {
                        return;
                    }
                    if (mViewPage)
                    {
                        palImagePanel.Hide();
                        mViewPage = false;
                        mPageNumber++;
                        initImage(mPageNumber);
                        mViewPage = true;
                        mImagePanel = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Restores the normal left or right cursor after a press, using the same halves; the
        /// bottom strip is skipped.
        /// </summary>
        private void picBitmap_MouseUp(object sender, MouseEventArgs e)
        {
            //如果接近底部则返回
            if (Control.MousePosition.Y > (Top + Height) - 50)
            {
                return;
            }

            if (Control.MousePosition.X > Left)
            {
                if (Control.MousePosition.X < (Left + Width / 2))
                {
                    picBitmap.Cursor = myCursor_left_normal;
                }
                else
                {
                    picBitmap.Cursor = myCursor_right_normal;
                }
            }
        }

        /// <summary>
        /// Clearing the flag makes ThreadInitSmallPic stop after its current image rather than keep
        /// loading thumbnails for a closed window.
        /// </summary>
        private void picBtnClose_Click(object sender, EventArgs e)
        {
            mStopInitSmallPic = false;
            Close();
        }

        private void picBtnClose_MouseDown(object sender, MouseEventArgs e)
        {
            picBtnClose.BackgroundImage = Resources.zp_brows_close_press;
        }

        private void picBtnClose_MouseEnter(object sender, EventArgs e)
        {
            picBtnClose.BackgroundImage = Resources.zp_brows_close_hight;
        }

        private void picBtnClose_MouseLeave(object sender, EventArgs e)
        {
            picBtnClose.BackgroundImage = Resources.zp_brows_close_normal;
        }

        private void picBtnClose_MouseUp(object sender, MouseEventArgs e)
        {
            picBtnClose.BackgroundImage = Resources.zp_brows_close_normal;
        }

        /// <summary>
        /// Toggles the thumbnail strip. When opening it for a book of 100 or more pages, it moves
        /// the scroll bar to the current page and shows that page plus the next four. It then gives
        /// the current page's box the selected frame and the others the normal one, stopping at the
        /// first null box. When closing it for such books, it removes the boxes from the panel so
        /// the next opening rebuilds them.
        /// </summary>
        private void picBtnCust_Click(object sender, EventArgs e)
        {
            if (pageImage == null)
            {
                return;
            }

            if (mImagePanel == 0)
            {
                mImagePanel = 1;
                palImagePanel.Show();
                //显示小图
                if (mPageList.Count >= M_MPAGE_BASE_LEN)
                {
                    // Value is set to a page index, which stays within 0 to Maximum because
                    // Maximum is the page count.
                    hScrollBar1.Value = mPageNumber;
                    hScrollBarInitImage();
                }
                for (int i = 0; i < pageImage.Length; i++)
                {
                    if (pageImage[i] == null)
                    {
                        return;
                    }

                    if (i == mPageNumber)
                    {
                        pageImage[i].BackgroundImage = Resources.zp_print_show_small;
                    }
                    else
                    {
                        pageImage[i].BackgroundImage = Resources.zp_print_show_small_normal;
                    }
                }
            }
            else
            {
                mImagePanel = 0;
                palImagePanel.Hide();
                if (mPageList.Count >= M_MPAGE_BASE_LEN && palSmallPanel.Controls.Count > 0)
                {
                    palSmallPanel.Controls.Clear();
                }
            }
        }

        private void picBtnCust_MouseDown(object sender, MouseEventArgs e)
        {
            picBtnCust.BackgroundImage = Resources.zp_brows_quick_press;
        }

        private void picBtnCust_MouseLeave(object sender, EventArgs e)
        {
            picBtnCust.BackgroundImage = Resources.zp_brows_quick_normal;
        }

        private void picBtnCust_MouseUp(object sender, MouseEventArgs e)
        {
            picBtnCust.BackgroundImage = Resources.zp_brows_quick_normal;
        }

        /// <summary>
        /// The Left and Right arrows flip pages within bounds, hiding the strip and resetting its
        /// state just as the mouse flips do. A key flips a page only while mViewPage is true; the
        /// flag is cleared while the key is handled and set true again at the end.
        /// </summary>
        private void obnovikBrowse_KeyDown(object sender, KeyEventArgs e)
        {
            if (mViewPage)
            {
                mViewPage = false;
                if (mBook.BookPageNumberCount <= 0)
                {
                    return;
                }
                if (e.KeyCode == Keys.Left && mPageNumber != 0)
                {
                    mPageNumber--;
                    initImage(mPageNumber);
                    mImagePanel = 0;
                    palImagePanel.Hide();
                }
                if (e.KeyCode == Keys.Right && mPageNumber != mBook.BookPageNumberCount - 1)
                {
                    mPageNumber++;
                    initImage(mPageNumber);
                    mImagePanel = 0;
                    palImagePanel.Hide();
                }

            }
            mViewPage = true;
        }

        /// <summary>
        /// Disposes the designer component container before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls with the default layout used for unknown models and wires all the
        /// mouse, load and key handlers. The thumbnail strip starts hidden. The form has no border
        /// or control box, so picBitmap_MouseDown handles dragging and picBtnClose handles closing.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager =
                new ComponentResourceManager(typeof(obnovikBrowse));
            picBtnCust = new PictureBox();
            picBtnClose = new PictureBox();
            picBrowesPanel = new PictureBox();
            picBtnPrint = new PictureBox();
            palImagePanel = new Panel();
            hScrollBar1 = new HScrollBar();
            palSmallPanel = new Panel();
            picBitmap = new PictureBox();
            ((ISupportInitialize)picBtnCust).BeginInit();
            ((ISupportInitialize)picBtnClose).BeginInit();
            ((ISupportInitialize)picBrowesPanel).BeginInit();
            ((ISupportInitialize)picBtnPrint).BeginInit();
            palImagePanel.SuspendLayout();
            ((ISupportInitialize)picBitmap).BeginInit();
            SuspendLayout();
            picBtnCust.BackColor = Color.Transparent;
            picBtnCust.Image = Resources.zp_brows_quick_normal;
            picBtnCust.Location = new Point(254, 649);
            picBtnCust.Name = "picBtnCust";
            picBtnCust.Size = new Size(32, 32);
            picBtnCust.TabIndex = 13;
            picBtnCust.TabStop = false;
            picBtnCust.Click += this.picBtnCust_Click;
            picBtnCust.MouseDown += this.picBtnCust_MouseDown;
            picBtnCust.MouseLeave += this.picBtnCust_MouseLeave;
            picBtnCust.MouseUp += this.picBtnCust_MouseUp;

            picBtnClose.BackColor = Color.Transparent;
            picBtnClose.BackgroundImage = Resources.zp_brows_close_normal;
            picBtnClose.Location = new Point(502, 0);
            picBtnClose.Name = "picBtnClose";
            picBtnClose.Size = new Size(36, 30);
            picBtnClose.TabIndex = 12;
            picBtnClose.TabStop = false;
            picBtnClose.Click += this.picBtnClose_Click;
            picBtnClose.MouseDown += this.picBtnClose_MouseDown;
            picBtnClose.MouseEnter += this.picBtnClose_MouseEnter;
            picBtnClose.MouseLeave += this.picBtnClose_MouseLeave;
            picBtnClose.MouseUp += this.picBtnClose_MouseUp;

            picBrowesPanel.BackColor = Color.Transparent;
            picBrowesPanel.BackgroundImage = Resources.zp_brows_quick_normal;
            picBrowesPanel.Location = new Point(362, 857);
            picBrowesPanel.Name = "picBrowesPanel";
            picBrowesPanel.Size = new Size(32, 32);
            picBrowesPanel.TabIndex = 11;
            picBrowesPanel.TabStop = false;
            picBrowesPanel.Click += this.picBrowesPanel_Click;
            picBrowesPanel.MouseDown += this.picBrowesPanel_MouseDown;
            picBrowesPanel.MouseUp += this.picBrowesPanel_MouseUp;

            picBtnPrint.BackColor = Color.Transparent;
            picBtnPrint.BackgroundImage = Resources.zp_brows_print_normal;
            picBtnPrint.Location = new Point(494, 657);
            picBtnPrint.Name = "picBtnPrint";
            picBtnPrint.Size = new Size(38, 38);
            picBtnPrint.SizeMode = PictureBoxSizeMode.StretchImage;
            picBtnPrint.TabIndex = 10;
            picBtnPrint.TabStop = false;
            picBtnPrint.Click += this.picBtnPrint_Click;
            picBtnPrint.MouseDown += this.picBtnPrint_MouseDown;
            picBtnPrint.MouseEnter += this.picBtnPrint_MouseEnter;
            picBtnPrint.MouseLeave += this.picBtnPrint_MouseLeave;
            picBtnPrint.MouseUp += this.picBtnPrint_MouseUp;

            palImagePanel.BackColor = Color.Transparent;
            palImagePanel.BackgroundImage = Resources.zp_brows_showpanel;
            palImagePanel.Controls.Add(hScrollBar1);
            palImagePanel.Controls.Add(palSmallPanel);
            palImagePanel.Location = new Point(7, 473);
            palImagePanel.Name = "palImagePanel";
            palImagePanel.Size = new Size(529, 179);
            palImagePanel.TabIndex = 7;
            palImagePanel.Visible = false;
            hScrollBar1.LargeChange = 5;
            hScrollBar1.Location = new Point(15, 134);
            hScrollBar1.Name = "hScrollBar1";
            hScrollBar1.Size = new Size(500, 18);
            hScrollBar1.TabIndex = 14;
            hScrollBar1.Scroll += this.hScrollBar1_Scroll;
            hScrollBar1.ValueChanged += this.hScrollBar1_ValueChanged;
            hScrollBar1.MouseCaptureChanged += this.hScrollBar1_MouseCaptureChanged;
            palSmallPanel.Location = new Point(15, 13);
            palSmallPanel.Name = "palSmallPanel";
            palSmallPanel.Size = new Size(500, 140);
            palSmallPanel.TabIndex = 14;
            picBitmap.BackColor = Color.Transparent;
            picBitmap.BackgroundImageLayout = ImageLayout.None;
            picBitmap.Location = new Point(0, 0);
            picBitmap.Name = "picBitmap";
            picBitmap.Size = new Size(545, 700);
            picBitmap.SizeMode = PictureBoxSizeMode.StretchImage;
            picBitmap.TabIndex = 5;
            picBitmap.TabStop = false;
            picBitmap.MouseDown += this.picBitmap_MouseDown;
            picBitmap.MouseEnter += this.picBitmap_MouseEnter;
            picBitmap.MouseMove += this.picBitmap_MouseMove;
            picBitmap.MouseUp += this.picBitmap_MouseUp;

            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            ClientSize = new Size(545, 700);
            ControlBox = false;
            Controls.Add(picBtnCust);
            Controls.Add(picBtnClose);
            Controls.Add(picBrowesPanel);
            Controls.Add(picBtnPrint);
            Controls.Add(palImagePanel);
            Controls.Add(picBitmap);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            Name = "obnovikBrowse";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "浏览";
            Load += this.obnovikBrowse_Load;
            KeyDown += this.obnovikBrowse_KeyDown;
            ((ISupportInitialize)picBtnCust).EndInit();
            ((ISupportInitialize)picBtnClose).EndInit();
            ((ISupportInitialize)picBrowesPanel).EndInit();
            ((ISupportInitialize)picBtnPrint).EndInit();
            palImagePanel.ResumeLayout(false);
            ((ISupportInitialize)picBitmap).EndInit();
            ResumeLayout(false);

        }
    }
}
