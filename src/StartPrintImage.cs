/*
 * Renders selected notebook pages into printable sheet bitmaps on a background thread, placing
 * one, two or four pages per sheet according to the style. startPrint stores the page numbers,
 * style, template flag and book in fields and starts the worker. opationData then walks the page
 * list, using as many pages as fit on each sheet, and raises argChange once per finished sheet
 * with a running sheet count. For every page it sets the static obnovikCreatImageT4 renderer's
 * size and scale, draws the optional template underneath, then draws the page image and, through
 * addTitleTime, its title and date. Stop aborts the worker.
 */
using System.Threading;
using System.Drawing;
using ElroTo.Class;

namespace ElroTo
{
    class StartPrintImage
    {
        /// <summary>
        /// Handlers receive the 1-based sheet count and the finished sheet; the event is raised on
        /// the worker thread, so a form handling it must marshal to its own UI thread.
        /// </summary>
        public delegate void cEvent(int value, Bitmap bitmap);
        public event cEvent argChange;
        private int mSize;
        /// <summary>
        /// Pixel size of one page in each layout: the _1 pair is for one page per sheet, _2 for
        /// two, _3 for four; T3 pages are narrower than T4 pages of the same height.
        /// </summary>
        private int mT4_1_PageWidth = 571;
        private int mT4_1_PageHeight = 700;
        private int mT4_2_PageWidth = 500;
        private int mT4_2_PageHeight = 612;
        private int mT4_3_PageWidth = 300;
        private int mT4_3_PageHeight = 367;
        private int mT3_1_PageWidth = 542;
        private int mT3_1_PageHeight = 700;
        private int mT3_2_PageWidth = 482;
        private int mT3_2_PageHeight = 612;
        private int mT3_3_PageWidth = 284;
        private int mT3_3_PageHeight = 367;
        /// <summary>
        /// Layout style; the drawing code handles 1, 2 and 4, which is the number of pages per
        /// sheet.
        /// </summary>
        int mSytle = 1;
        private int[] mPageNumber;
        private bool mBackground;
        private Books mBook;
        private Thread sThread;
        /// <summary>
        /// Aborts the worker, so no further argChange is raised; sThread is assigned only in
        /// startPrint, so that must have run first.
        /// </summary>
        public void Stop()
        {
            sThread.Abort();
        }
        public void startPrint(int[] sPage, int sSize, int sSytle, bool gr, Books tBook)
        {
            mPageNumber = sPage;
            mSize = sSize;
            mSytle = sSytle;
            mBackground = gr;
            mBook = tBook;
            // All inputs reach the worker through the fields set above, which are assigned before
            // Start, so the new thread sees them.
            sThread = new Thread(opationData);
            sThread.Start();
        }
        /// <summary>
        /// Builds the blank sheet for the current model and style. A two-page sheet holds two
        /// sideways pages stacked: its width is one page's height and its height is two page widths
        /// plus a 20 pixel gap, so T4 gives 612 by 1020. A four-page sheet is a 2 by 2 grid with 20
        /// pixel gaps, so T4 gives 620 by 754 and T3 gives 588 by 754. Any other style returns
        /// null.
        /// </summary>
        private Bitmap initBitmap()
        {
            Bitmap dt = null;
            if (mBook.BookModel == "T3V1")
            {


                switch (mSytle)
                {
                    case 1:
                        dt = new Bitmap(mT3_1_PageWidth, mT3_1_PageHeight);
                        break;
                    case 2:
                        dt = new Bitmap(mT3_2_PageHeight, mT3_2_PageWidth * 2 + 20);
                        break;
                    case 4:
                        dt = new Bitmap(mT3_3_PageWidth * 2 + 20, mT3_3_PageHeight * 2 + 20);
                        break;
                }
                return dt;
            }
            switch (mSytle)
            {
                case 1:
                    dt = new Bitmap(mT4_1_PageWidth, mT4_1_PageHeight);
                    break;
                case 2:
                    dt = new Bitmap(mT4_2_PageHeight, mT4_2_PageWidth * 2 + 20);
                    break;
                case 4:
                    dt = new Bitmap(mT4_3_PageWidth * 2 + 20, mT4_3_PageHeight * 2 + 20);
                    break;
            }
            return dt;
        }
        /// <summary>
        /// Loops by sheet, not by page: cases 2 and 4 advance i themselves for each extra page they
        /// place, and the loop's own increment then moves past the last one used. With five pages
        /// in style 4, the first sheet takes indices 0 to 3 and the second takes index 4 alone; an
        /// empty list produces no sheets and no events.
        /// </summary>
        private void opationData()
        {
            // Counts finished sheets; argChange reports this count, not i.
            int sheetCount = 0;
            for (int i = 0; i < mPageNumber.Length; i++)
            {
                int mWidth = 0; int mHeight = 0;
                Bitmap bitmap = initBitmap();
                Graphics graphics = Graphics.FromImage(bitmap);
                int titleHeight = 0;
                switch (mSytle)
                {
                    case 1:
                        if (mBook.BookModel == "T3V1")
                        {
                            // T3V1 pages reserve a 54 pixel strip at the top for title and date,
                            // and the page image is rendered into the remaining height; T4 pages
                            // reserve none.
                            titleHeight = 54;
                            mWidth = mT3_1_PageWidth;
                            mHeight = mT3_1_PageHeight;
                        }
                        else
                        {
                            titleHeight = 0;
                            mWidth = mT4_1_PageWidth;
                            mHeight = mT4_1_PageHeight;
                        }
                        // The renderer is used through static calls, so its target size and scale
                        // are set right before each getBitmapByPageNumber call; on each axis the
                        // scale is the target size divided by the book's draw size.
                        obnovikCreatImageT4.setSize(mWidth, mHeight - titleHeight);
                        obnovikCreatImageT4.setMaxtri(mWidth / mBook.BookDrawWidth, (mHeight - titleHeight) / mBook.BookDrawHeight);
                        if (mBackground)
                        {
                            Bitmap mBitmap;
                            if (mBook.BookModel == "T3V1")
                            {
                                mBitmap = Books.getT3ThumidImage(mBook.BookTempLate_Title_Id);
                            }
                            else
                            {
                                mBitmap = Books.getT4ThumidImage(mBook.BookTempLate_Title_Id);
                            }
                            // The template is drawn first, at its own size from the origin, so the
                            // page strokes land on top of it; a missing template is skipped.
                            if (mBitmap != null)
                                graphics.DrawImage(mBitmap, new Rectangle(0, 0, mBitmap.Width, mBitmap.Height));
                        }
                        Class.Pages dtPage = null;
                        Bitmap Thumid = obnovikCreatImageT4.getBitmapByPageNumber(mBook, mPageNumber[i], ref dtPage);
                        if (Thumid != null)
                            graphics.DrawImage(Thumid, new Rectangle(0, titleHeight, mWidth, mHeight - titleHeight));
                        // In this style the title and date go straight onto the whole sheet.
                        bitmap = addTitleTime(bitmap, dtPage, mSytle, mPageNumber[i], mBook.BookModel);
                        break;
                    case 2:
                        if (mBook.BookModel == "T3V1")
                        {
                            // The 54 pixel strip scales with the page height: 54 × 612 / 700 = 47
                            // after integer division.
                            titleHeight = 54 * mT3_2_PageHeight / mT3_1_PageHeight;
                            mWidth = mT3_2_PageWidth;
                            mHeight = mT3_2_PageHeight;
                        }
                        else
                        {
                            titleHeight = 0;
                            mWidth = mT4_2_PageWidth;
                            mHeight = mT4_2_PageHeight;
                        }
                        bitmap = initBitmap();
                        graphics = Graphics.FromImage(bitmap);
                        Bitmap mThumidImage;
                        obnovikCreatImageT4.setSize(mWidth, mHeight - titleHeight);
                        obnovikCreatImageT4.setMaxtri(mWidth / mBook.BookDrawWidth, (mHeight - titleHeight) / mBook.BookDrawHeight);
                        graphics.RotateTransform(90);//旋转90度 
                        // With the 90 degree rotation, a page point (x, y) lands at sheet point
                        // (mHeight − y, x), so the page fills the top part of the sheet turned on
                        // its side; for T4 it covers x 0–612 and y 0–500.
                        graphics.TranslateTransform(0, -mHeight);
                        if (mBackground)
                        {
                            Bitmap mBitmap;
                            if (mBook.BookModel == "T3V1")
                            {
                                mBitmap = Books.getT3ThumidImage(mBook.BookTempLate_Title_Id);
                            }
                            else
                            {
                                mBitmap = Books.getT4ThumidImage(mBook.BookTempLate_Title_Id);
                            }
                            if (mBitmap != null)
                                graphics.DrawImage(mBitmap, new Rectangle(0, 0, mWidth, mHeight));
                        }
                        Class.Pages dtPage1 = null;
                        mThumidImage = obnovikCreatImageT4.getBitmapByPageNumber(mBook, mPageNumber[i], ref dtPage1);


                        // The rendered page is copied onto a bitmap titleHeight pixels taller, at
                        // offset titleHeight, so the title strip sits above the strokes; this
                        // composite is then scaled into the mWidth by mHeight slot. A page that
                        // renders to null leaves its slot empty.
                        Bitmap mThumid;
                        Graphics mGph;
                        if (mThumidImage != null)
                        {
                            mThumid = new Bitmap(mThumidImage.Width, mThumidImage.Height + titleHeight);

                            mGph = Graphics.FromImage(mThumid);
                            mGph.DrawImage(mThumidImage, 0, titleHeight);
                            mGph.Dispose();

                            // Title and date go on the single-page composite before it is scaled,
                            // so their coordinates are in that composite's pixels.
                            mThumid = addTitleTime(mThumid, dtPage1, mSytle, mPageNumber[i], mBook.BookModel);

                            graphics.DrawImage(mThumid, 0, 0, mWidth, mHeight);
                        }
                        graphics.ResetTransform();//清除坐标移动 
                        // Takes the next page number for the second half of the same sheet.
                        i++;
                        if (i < mPageNumber.Length)
                        {
                            obnovikCreatImageT4.setSize(mWidth, mHeight - titleHeight);
                            obnovikCreatImageT4.setMaxtri(mWidth / mBook.BookDrawWidth, (mHeight - titleHeight) / mBook.BookDrawHeight);
                            graphics.RotateTransform(90);//旋转90度 
                            // Translating by mWidth and drawing at x = 20 maps the second page to
                            // sheet y from mWidth + 20 to 2 × mWidth + 20, below a 20 pixel gap;
                            // for T4 that is y 520–1020.
                            graphics.TranslateTransform(mWidth, -mHeight);
                            if (mBackground)
                            {
                                Bitmap mBitmap;
                                if (mBook.BookModel == "T3V1")
                                {
                                    mBitmap = Books.getT3ThumidImage(mBook.BookTempLate_Title_Id);
                                }
                                else
                                {
                                    mBitmap = Books.getT4ThumidImage(mBook.BookTempLate_Title_Id);
                                }
                                if (mBitmap != null)
                                    graphics.DrawImage(mBitmap, new Rectangle(20, 0, mWidth, mHeight));
                            }
                            Class.Pages dtPage2 = null;
                            mThumidImage = obnovikCreatImageT4.getBitmapByPageNumber(mBook, mPageNumber[i], ref dtPage2);


                            if (mThumidImage != null)
                            {
                                mThumid = new Bitmap(mThumidImage.Width, mThumidImage.Height + titleHeight);

                                mGph = Graphics.FromImage(mThumid);
                                mGph.DrawImage(mThumidImage, 0, titleHeight);
                                mGph.Dispose();

                                mThumid = addTitleTime(mThumid, dtPage2, mSytle, mPageNumber[i], mBook.BookModel);

                                graphics.DrawImage(mThumid, 20, 0, mWidth, mHeight);
                            }
                            graphics.ResetTransform();//清除坐标移动 
                        }
                        break;
                    case 4:
                        bitmap = initBitmap();
                        graphics = Graphics.FromImage(bitmap);
                        if (mBook.BookModel == "T3V1")
                        {
                            // The strip is scaled the same way: 54 × 367 / 700 = 28 after integer
                            // division.
                            titleHeight = 54 * mT3_3_PageHeight / mT3_1_PageHeight;
                            mWidth = mT3_3_PageWidth;
                            mHeight = mT3_3_PageHeight;
                        }
                        else
                        {

                            titleHeight = 0;
                            mWidth = mT4_3_PageWidth;
                            mHeight = mT4_3_PageHeight;
                        }
                        obnovikCreatImageT4.setSize(mWidth, mHeight - titleHeight);
                        obnovikCreatImageT4.setMaxtri(mWidth / mBook.BookDrawWidth, (mHeight - titleHeight) / mBook.BookDrawHeight);
                        if (mBackground)
                        {
                            Bitmap mBitmap;
                            if (mBook.BookModel == "T3V1")
                            {
                                mBitmap = Books.getT3ThumidImage(mBook.BookTempLate_Title_Id);
                            }
                            else
                            {
                                mBitmap = Books.getT4ThumidImage(mBook.BookTempLate_Title_Id);
                            }
                            if (mBitmap != null)
                                graphics.DrawImage(mBitmap, new Rectangle(0, 0, mWidth, mHeight));
                        }
                        Class.Pages dtPage3 = null;
                        mThumidImage = obnovikCreatImageT4.getBitmapByPageNumber(mBook, mPageNumber[i], ref dtPage3);


                        if (mThumidImage != null)
                        {
                            mThumid = new Bitmap(mThumidImage.Width, mThumidImage.Height + titleHeight);

                            mGph = Graphics.FromImage(mThumid);
                            mGph.DrawImage(mThumidImage, 0, titleHeight);
                            mGph.Dispose();

                            mThumid = addTitleTime(mThumid, dtPage3, mSytle, mPageNumber[i], mBook.BookModel);


                            graphics.DrawImage(mThumid, 0, 0, mWidth, mHeight);
                        }

                        // Quadrants are filled in the order top-left, top-right, bottom-left,
                        // bottom-right, each mWidth by mHeight with 20 pixel gaps. Each later
                        // quadrant is drawn only while page numbers remain, so the last sheet may
                        // be partly empty.
                        i++;
                        if (i < mPageNumber.Length)
                        {
                            obnovikCreatImageT4.setSize(mWidth, mHeight - titleHeight);
                            obnovikCreatImageT4.setMaxtri(mWidth / mBook.BookDrawWidth, (mHeight - titleHeight) / mBook.BookDrawHeight);
                            if (mBackground)
                            {
                                Bitmap mBitmap;
                                if (mBook.BookModel == "T3V1")
                                {
                                    mBitmap = Books.getT3ThumidImage(mBook.BookTempLate_Title_Id);
                                }
                                else
                                {
                                    mBitmap = Books.getT4ThumidImage(mBook.BookTempLate_Title_Id);
                                }
                                if (mBitmap != null)
                                    graphics.DrawImage(mBitmap, new Rectangle(mWidth + 20, 0, mWidth, mHeight));
                            }
                            Class.Pages dtPage4 = null;
                            mThumidImage = obnovikCreatImageT4.getBitmapByPageNumber(mBook, mPageNumber[i], ref dtPage4);


                            if (mThumidImage != null)
                            {
                                mThumid = new Bitmap(mThumidImage.Width, mThumidImage.Height + titleHeight);

                                mGph = Graphics.FromImage(mThumid);
                                mGph.DrawImage(mThumidImage, 0, titleHeight);
                                mGph.Dispose();

                                mThumid = addTitleTime(mThumid, dtPage4, mSytle, mPageNumber[i], mBook.BookModel);
                                graphics.DrawImage(mThumid, mWidth + 20, 0, mWidth, mHeight);
                            }
                            i++;
                        }

                        // Runs only while page numbers remain; i is advanced after the second and
                        // third quadrants, and the fourth leaves the increment to the for loop.
                        if (i < mPageNumber.Length)
                        {
                            obnovikCreatImageT4.setSize(mWidth, mHeight - titleHeight);
                            obnovikCreatImageT4.setMaxtri(mWidth / mBook.BookDrawWidth, (mHeight - titleHeight) / mBook.BookDrawHeight);
                            if (mBackground)
                            {
                                Bitmap mBitmap;
                                if (mBook.BookModel == "T3V1")
                                {
                                    mBitmap = Books.getT3ThumidImage(mBook.BookTempLate_Title_Id);
                                }
                                else
                                {
                                    mBitmap = Books.getT4ThumidImage(mBook.BookTempLate_Title_Id);
                                }
                                if (mBitmap != null)
                                    graphics.DrawImage(mBitmap, new Rectangle(0, mHeight + 20, mWidth, mHeight));
                            }
                            Class.Pages dtPage5 = null;
                            mThumidImage = obnovikCreatImageT4.getBitmapByPageNumber(mBook, mPageNumber[i], ref dtPage5);


                            if (mThumidImage != null)
                            {
                                mThumid = new Bitmap(mThumidImage.Width, mThumidImage.Height + titleHeight);

                                mGph = Graphics.FromImage(mThumid);
                                mGph.DrawImage(mThumidImage, 0, titleHeight);
                                mGph.Dispose();

                                mThumid = addTitleTime(mThumid, dtPage5, mSytle, mPageNumber[i], mBook.BookModel);
                                graphics.DrawImage(mThumid, new Rectangle(0, mHeight + 20, mWidth, mHeight));
                            }
                            i++;
                        }
                        if (i < mPageNumber.Length)
                        {
                            obnovikCreatImageT4.setSize(mWidth, mHeight - titleHeight);
                            obnovikCreatImageT4.setMaxtri(mWidth / mBook.BookDrawWidth, (mHeight - titleHeight) / mBook.BookDrawHeight);
                            if (mBackground)
                            {
                                Bitmap mBitmap;
                                if (mBook.BookModel == "T3V1")
                                {
                                    mBitmap = Books.getT3ThumidImage(mBook.BookTempLate_Title_Id);
                                }
                                else
                                {
                                    mBitmap = Books.getT4ThumidImage(mBook.BookTempLate_Title_Id);
                                }
                                if (mBitmap != null)
                                    graphics.DrawImage(mBitmap, new Rectangle(mWidth + 20, mHeight + 20, mWidth, mHeight));
                            }
                            Class.Pages dtPage6 = null;
                            mThumidImage = obnovikCreatImageT4.getBitmapByPageNumber(mBook, mPageNumber[i], ref dtPage6);


                            if (mThumidImage != null)
                            {
                                mThumid = new Bitmap(mThumidImage.Width, mThumidImage.Height + titleHeight);

                                mGph = Graphics.FromImage(mThumid);
                                mGph.DrawImage(mThumidImage, 0, titleHeight);
                                mGph.Dispose();

                                mThumid = addTitleTime(mThumid, dtPage6, mSytle, mPageNumber[i], mBook.BookModel);
                                graphics.DrawImage(mThumid, new Rectangle(mWidth + 20, mHeight + 20, mWidth, mHeight));
                            }
                        }
                        break;
                }
                // The Graphics is released before the sheet is passed on; the worker hands the
                // bitmap to handlers and keeps no reference to it after the next sheet starts.
                graphics.Dispose();

                sheetCount = sheetCount + 1;

                // Pauses 100 ms between sheets before raising the event.
                Thread.Sleep(100);
                if (null != argChange)
                {
                    argChange(sheetCount, bitmap);
                }
            }
        }


        /// <summary>
        /// Draws a page's title and modification date onto image in black and returns the same
        /// bitmap. It returns image untouched when page or image is null, and draws nothing for a
        /// style other than 1, 2 or 4.
        /// </summary>
        private Bitmap addTitleTime(Bitmap image, Class.Pages page, int style, int pageNumber, string model)
        {
            if (page == null)
                return image;

            if (image == null)
                return image;

            Graphics mGraphics = Graphics.FromImage(image);
            Color color = Color.Black;//颜色
            SolidBrush brush = new SolidBrush(color);
            mGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;//抗锯齿
            // The date text comes from obnovikAppDef.getLinuxTime applied to the page's
            // modification value.
            string date = obnovikAppDef.getLinuxTime(page.PageModefiDate);

            // A page without a title gets one from SQLiteLinks.getLink for this book and page
            // number, and it is written back onto the page object, so later uses of the same
            // object see it.
            if (page.PageTitle == null || page.PageTitle.Length == 0)
            {
                SQLite.SQLiteLinks eLink = new ElroTo.SQLite.SQLiteLinks();
                page.PageTitle = eLink.getLink(mBook.BookDataSrc, mBook.BookId, pageNumber);
            }
            // Positions and point sizes shrink with the layout. For one page per sheet the date is
            // at (430, 25) and the title at (20, 15); two pages use smaller fonts; for four pages
            // both move closer to the corner to match the smaller composite.
            if (style == 1)
            {
                mGraphics.DrawString(date, new Font("微软雅黑", 8, FontStyle.Regular), brush, new PointF(430, 25));
                mGraphics.DrawString(page.PageTitle, new Font("微软雅黑", 12, FontStyle.Regular), brush, new PointF(20, 15));

            }
            else if (style == 2)
            {
                mGraphics.DrawString(date, new Font("微软雅黑", 7, FontStyle.Regular), brush, new PointF(380, 25));
                mGraphics.DrawString(page.PageTitle, new Font("微软雅黑", 10, FontStyle.Regular), brush, new PointF(20, 15));
            }
            else if (style == 4)
            {
                mGraphics.DrawString(date, new Font("微软雅黑", 6, FontStyle.Regular), brush, new PointF(220, 12));
                mGraphics.DrawString(page.PageTitle, new Font("微软雅黑", 7, FontStyle.Regular), brush, new PointF(8, 10));
            }
            mGraphics.Dispose();

            return image;
        }


        /// <summary>
        /// Builds a 600 by 800 sheet for a page with no content. It is blank when templates are
        /// off; for style 1 the template image itself is returned in place of the blank; for styles
        /// 2 and 4 the template is drawn into the top-left 300 by 400 area of the blank. It reads
        /// mBook and mBackground, so startPrint must have set them.
        /// </summary>
        private Bitmap noPage()
        {
            Bitmap bitmap = new Bitmap(600, 800);
            if (!mBackground)
                return bitmap;
            switch (mSytle)
            {
                case 1:

                    if (mBook.BookModel == "T3V1")
                    {
                        bitmap = Books.getT3ThumidImage(mBook.BookTempLate_Title_Id);
                    }
                    else
                    {
                        bitmap = Books.getT4ThumidImage(mBook.BookTempLate_Title_Id);
                    }
                    break;
                case 2:

                    Bitmap bm = new Bitmap(300, 400);
                    if (mBook.BookModel == "T3V1")
                    {
                        bm = Books.getT3ThumidImage(mBook.BookTempLate_Title_Id);
                    }
                    else
                    {
                        bm = Books.getT4ThumidImage(mBook.BookTempLate_Title_Id);
                    }

                    Graphics graph = Graphics.FromImage(bitmap);
                    graph.DrawImage(bm, new Rectangle(0, 0, 300, 400));
                    break;
                case 4:
                    bm = new Bitmap(150, 200);
                    if (mBook.BookModel == "T3V1")
                    {
                        bm = Books.getT3ThumidImage(mBook.BookTempLate_Title_Id);
                    }
                    else
                    {
                        bm = Books.getT4ThumidImage(mBook.BookTempLate_Title_Id);
                    }

                    graph = Graphics.FromImage(bitmap);
                    graph.DrawImage(bm, new Rectangle(0, 0, 300, 400));

                    break;
            }
            return bitmap;

        }
        private void grap(Bitmap bitmap, int style)
        {
            switch (style)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
            }
        }
    }
}
