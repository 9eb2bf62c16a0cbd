/*
 * Renders one book row of a list and keeps it in step with a backup or restore job. setBooks
 * stores the Books record and passes its title, cover set, page count and state to the setter
 * methods. setBookState then picks the status text, button caption and button skin, and
 * GrapBtnString draws the skin and caption together into the button's image. A setter called from
 * another thread re-posts itself with BeginInvoke, so control updates run on the UI thread. Mouse
 * handlers swap between three cover images and arm a flag on mouse-down, so only a click on the
 * cover opens the book.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using System.IO;
using ElroTo.Class;

namespace ElroTo.Controls
{
    public partial class obnovikWidgetListItem : UserControl
    {
        /// <summary>
        /// The record this row shows and updates, set by setBooks; setters, the paint handler and
        /// the click handlers dereference it without a null check, so setBooks must run before the
        /// control paints or any state setter is called.
        /// </summary>
        Books mBook = null;
        /// <summary>
        /// Three cover images, filled by setBookCover: index 0 is normal, 1 is shown while pressed
        /// and 2 while the pointer is over the cover.
        /// </summary>
        Image[] mBookCoverImage = null;
        /// <summary>
        /// Status text that the Paint handler draws at (443,27); only setBookState assigns it.
        /// </summary>
        String labState = "";
        /// <summary>
        /// Caption that GrapBtnString draws onto the button image.
        /// </summary>
        public String btnExecueText = "";
        /// <summary>
        /// Current button skin, which GrapBtnString draws under the caption; setBookState and the
        /// button mouse handlers swap it.
        /// </summary>
        Bitmap backgroundImage = Properties.Resources.zp_list_normal;
        Bitmap bitmapBtn = Properties.Resources.zp_list_normal;
        /// <summary>
        /// Cover image the Paint handler currently draws; the mouse handlers switch it among the
        /// three entries of mBookCoverImage.
        /// </summary>
        Image bitmapCover = Properties.Resources.zp_list_normal;
        /// <summary>
        /// True while a job runs or is being cancelled (states 1 and 4), so the button handlers
        /// choose the zp_esc_ skins instead of the plain ones.
        /// </summary>
        bool mOpEsc = false;
        
        /// <summary>
        /// Mirrors the check box; setBookCheck stores the negation of its argument here.
        /// </summary>
        bool mBookSelected = false;
        /// <summary>
        /// These delegates let each setter re-post itself with BeginInvoke when it is called off
        /// the UI thread.
        /// </summary>
        public delegate void setBookNameCallBack(string value);
        public delegate void setBookCoverCallBack(int value);
        public delegate void setBookProgressCallBack(int value);
        public delegate void setBookStateCallBack(int value);
        public delegate void setBookCheckCallBack(bool value);
        public delegate void setBookCountCallBack(int value);
        public delegate void CheckClickEvent();
        /// <summary>
        /// Raised from chkChoose_Click only when a click leaves the row unselected.
        /// </summary>
        public event CheckClickEvent checkclick;
        public delegate void clickEvent(string value);
        /// <summary>
        /// Raised by the button with this control's Name, so one listener can tell the rows apart.
        /// </summary>
        public event clickEvent click;
        /// <summary>
        /// Set on mouse-down inside the cover area and consumed by the next Click, so a click
        /// elsewhere on the row does not open the book.
        /// </summary>
        bool mClickCoverOn = false;
        /// <summary>
        /// Last pointer position from MouseMove, kept because MouseHover carries no coordinates.
        /// </summary>
        int mouse_x;
        int mouse_y;

        /// <summary>
        /// Double buffering is switched on because the mouse handlers call Refresh on every move,
        /// which would otherwise show visible redraws.
        /// </summary>
        public obnovikWidgetListItem()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            InitializeComponent();
            DoubleBuffered = true;
        }
        /// <summary>
        /// 重写绘制背景，显示背景换肤
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint raises the Paint event, so obnovikWidgetListItem_Paint draws before
            // the stretched background below.
            base.OnPaint(e);
            // The whole image is scaled to the control's size; a 318x37 image, for example, is
            // drawn at twice its size into 636x74.
            if (this.BackgroundImage != null)
            {
                e.Graphics.DrawImage(this.BackgroundImage,
                   new Rectangle(0, 0,
                   this.Width, this.Height),
                   0, 0,
                   this.BackgroundImage.Width,
                   this.BackgroundImage.Height,
                    GraphicsUnit.Pixel);
            }
        }

        private void setNewSize()
        {
            this.Size = new Size(636, 92);
            this.prgBookProgress.Location = new System.Drawing.Point(439, 53);
            this.prgBookProgress.Size = new System.Drawing.Size(84, 10);
            this.btnExecue.Location = new System.Drawing.Point(541, 27);
            this.btnExecue.Size = new System.Drawing.Size(81, 38);
            this.chkChoose.Location = new System.Drawing.Point(3, 26);
            this.chkChoose.Size = new System.Drawing.Size(40, 40);

        }
        /// <summary>
        /// mBook is assigned first because setBookCover and setBookState read it. Off the UI thread
        /// the setters run later through BeginInvoke, while Maximum is set at once.
        /// </summary>
        public void setBooks(Books book)
        {
           mBook=book;
           setBookName(book.BookTitle);
           setBookCover(book.BookThumbnail_Id);
           setBookCount(book.BookPageNumberCount);
           setBookState(book.BooksState);
           // Progress is counted in pages, so setBookProgress takes values from 0 to
           // BookPageNumberCount; a larger value ends in its catch block.
           prgBookProgress.Maximum = book.BookPageNumberCount;
        }
        /// <summary>
        /// Writes straight into the shared Books record, so setBooks must have run first.
        /// </summary>
        public void setBookTar(string sTar)
        {
            mBook.BookDataTar = sTar;
        }
        public Books getBooks()
        {
            return mBook;
        }
        public void setRefresh()
        {
            this.Refresh();
        }
        /// <summary>
        /// The count is used only to carry the call across threads; on the UI thread this just
        /// hides the progress bar, which state 1 shows again.
        /// </summary>
        public void setBookCount(int value)
        {
            if (this.InvokeRequired)
            {
                setBookCountCallBack d = new setBookCountCallBack(setBookCount);
                this.BeginInvoke(d, new object[] { value });
            }
            else
            {
                prgBookProgress.Visible = false;
            }
        }
        public void setBookName(string value)
        {
            if (InvokeRequired)
            {
                setBookNameCallBack d = new setBookNameCallBack(setBookName);
                this.BeginInvoke(d, new object[] { value });
            }
            else
            {
                string sName = value;
                // Titles longer than five characters are cut: "ABCDEFGH" becomes "ABCDE...", while
                // a five-character title stays whole.
                if (value.Length > 5)
                {
                    sName = value.Substring(0, 5) + "...";
                }
                labTitle.Text = sName;
            }

        }
        public void setBookCover(int value)
        {
            if (this.InvokeRequired)
            {
                setBookCoverCallBack d = new setBookCoverCallBack(setBookCover);
                this.BeginInvoke(d, new object[] { value });
            }
            else
            {
                // Labels "3" and "1" get the generic template covers whatever the thumbnail id is;
                // otherwise the T3 or T4 helper resolves the id, depending on BookModel. The mouse
                // handlers index the result at 0, 1 and 2.
                mBookCoverImage = new Image[3];
                if (mBook.BookLabel == "3" || mBook.BookLabel == "1")
                {
                    mBookCoverImage[0] = Properties.Resources.zp_book_cover_template;
                    mBookCoverImage[1] = Properties.Resources.zp_book_cover_template_press;
                    mBookCoverImage[2] = Properties.Resources.zp_book_cover_template_hight;
                }
                else if (mBook.BookModel == "T3V1")
                {
                    mBookCoverImage = Books.getT3CoverImage(value);
                }
                else
                {
                    mBookCoverImage = Books.getT4CoverImage(value);
                }
                // Starts with the normal image, which the next paint shows.
                bitmapCover = mBookCoverImage[0];
            }
        }
        public void setBookProgress(int value)
        {
            if (prgBookProgress.InvokeRequired)
            {
                setBookProgressCallBack d = new setBookProgressCallBack(setBookProgress);
                this.BeginInvoke(d, new object[] { value });
            }
            else
            {
                    try
                    {
                         // ProgressBar throws ArgumentOutOfRangeException for values outside
                         // Minimum..Maximum; with Maximum 120, a value of 121 switches the row to
                         // the failed state instead of moving the bar.
                         prgBookProgress.Value = value;
                    }
                    catch
                    {
                        setBookState((int)bookState.faild);
                    }
                
            }
        }
        /// <summary>
        /// Every handled state sets labState, the button skin and mOpEsc; the caption image is then
        /// rebuilt and the row repainted at once. Values outside 0–5 only store BooksState and
        /// repaint.
        /// </summary>
        public void setBookState(int value)//备份等状态
        {
            if (this.InvokeRequired)
            {
                setBookStateCallBack d = new setBookStateCallBack(setBookState);
                this.BeginInvoke(d, new object[] { value });
            }
            else
            {
                // The new state is written back into the shared Books record before the display
                // changes.
                mBook.BooksState = value;
                switch (value)
                {
                    //未备份
                    case (int)bookState.waite:
                        // BookNowOption 0 selects the restore wording and caption; any other value
                        // selects the backup wording.
                        if (mBook.BookNowOption == 0)
                        {
                            labState = "未还原";
                            btnExecueText = "还原";
                        }
                        else
                        {
                            labState = "未备份";
                            btnExecueText = "备份";
                        }
                        mOpEsc = false;
                        backgroundImage = Properties.Resources.zp_list_normal;
                        break;
                    //正在备份
                    case (int)bookState.running:
                        if (mBook.BookNowOption == 0)
                        {
                            labState = "正在还原";
                        }
                        else
                        {
                            labState = "正在备份";
                        }
                        btnExecueText = "取消";
                        // Only this state shows the bar; states 2, 3 and 5 hide it and reset Value
                        // to 0, so the next run starts empty.
                        prgBookProgress.Visible = true;
                        btnExecue.Enabled = true;
                        // With the escape skin and the button enabled, the button acts as a cancel
                        // button while the job runs.
                        mOpEsc = true;
                        backgroundImage = Properties.Resources.zp_esc_list_normal;
                        break;
                    //备份成功
                    case (int)bookState.ok:
                        if (mBook.BookNowOption == 0)
                        {
                            labState = "还原成功";
                            btnExecueText = "还原";
                        }
                        else
                        {
                            labState = "备份成功";
                            btnExecueText = "备份";
                        }
                        // setBookCheck inverts its argument, so true here clears the check box and
                        // deselects the finished row.
                        setBookCheck(true);
                        prgBookProgress.Visible = false;
                        prgBookProgress.Value = 0;
                        btnExecue.Enabled = true;
                        mOpEsc = false;
                        backgroundImage = Properties.Resources.zp_list_normal;
                        break;
                    //备份失败
                    case (int)bookState.faild:
                        if (mBook.BookNowOption == 0)
                        {
                            labState = "还原失败";
                            btnExecueText = "还原";
                        }
                        else
                        {
                            labState = "备份失败";
                            btnExecueText = "备份";
                        }
                        setBookCheck(true);
                        prgBookProgress.Visible = false;
                        prgBookProgress.Value = 0;
                        btnExecue.Enabled = true;
                        mOpEsc = false;
                        backgroundImage = Properties.Resources.zp_list_normal;
                        break;
                    //正在取消
                    case (int)bookState.cancel:
                        labState = "正在取消";
                        // Disabling the button blocks a second cancel; btnExecueText is not
                        // changed here, so the caption left by the previous state stays.
                        btnExecue.Enabled = false;
                        mOpEsc = true;
                        backgroundImage = Properties.Resources.zp_esc_list_normal;
                        break;
                    //已取消备份
                    case (int)bookState.cancel_finish:
                        if (mBook.BookNowOption == 0)
                        {
                            labState = "还原已取消";
                            btnExecueText = "还原";
                        }
                        else
                        {
                            labState = "备份已取消";
                            btnExecueText = "备份";
                        }
                        setBookCheck(true);
                        prgBookProgress.Value = 0;
                        prgBookProgress.Visible = false;
                        btnExecue.Enabled = true;
                        mOpEsc = false;
                        backgroundImage = Properties.Resources.zp_list_normal;
                        break;
                }
                // Rebuilds the button image from the new skin and caption before the synchronous
                // Refresh.
                GrapBtnString();
                this.Refresh();
            }
        }

        /// <summary>
        /// Stores and shows the opposite of value: setBookCheck(true) unchecks the box and sets
        /// mBookSelected to false, while setBookCheck(false) checks it and sets it to true.
        /// </summary>
        public void setBookCheck(bool value)//勾选
        {
            if (this.chkChoose.InvokeRequired)
            {
                setBookCheckCallBack d = new setBookCheckCallBack(setBookCheck);
                this.BeginInvoke(d, new object[] { value });
            }
            else
            {
                chkChoose.setChecked(!value);
                mBookSelected = !value;
            }
        }
        /// <summary>
        /// Unlike setBookCheck, this applies value as given and does not marshal to the UI thread.
        /// </summary>
        public void setBookItemCheck(bool value)
        {
            chkChoose.setChecked(value);
            mBookSelected = value;
        }
        /// <summary>
        /// Fires for clicks anywhere on the row surface, but acts only when mouse-down armed
        /// mClickCoverOn inside the cover area.
        /// </summary>
        private void picBookCover_Click(object sender, EventArgs e)
        {
            if (mClickCoverOn == true)
            {
                picBookCoverClick();
                // Cleared after opening, so a later click outside the cover cannot reuse the armed
                // flag.
                mClickCoverOn = false;
            }
          
        }
        /// <summary>
        /// Shared by cover and title clicks. T3V1 books and unlocked books open a obnovikBrowse
        /// window at once; locked books of other models ask for a password first.
        /// </summary>
        private void picBookCoverClick()
        {
            if (mBook.BookModel != "T3V1")
            {
                if (mBook.BookLock == true)
                {
                    ElroTo.EBForm.obnovikPassWord epassword = new ElroTo.EBForm.obnovikPassWord(mBook.BookData);
                    epassword.ShowDialog();
                    // A null from getPassWord skips both opening the book and the error message.
                    if(epassword.getPassWord()!=null)
                    {
                        // The book opens only when obnovikAppDef.getByteAgreement accepts the
                        // entered password against BookLockKey; otherwise an error box is shown.
                        if (obnovikAppDef.getByteAgreement(epassword.getPassWord(), mBook.BookLockKey))
                        {
                            obnovikBrowse frmBrowse = new obnovikBrowse(mBook);
                            frmBrowse.Show();
                        }
                        else
                        {
                            MessageBox.Show("密码输入错误！ ", "提示");
                        }
                    }
                    
                }
                else
                {
                    obnovikBrowse frmBrowse = new obnovikBrowse(mBook);
                    frmBrowse.Show();
                }
            }
            else
            {
                obnovikBrowse frmBrowse = new obnovikBrowse(mBook);
                frmBrowse.Show();
            }
        }

        /// <summary>
        /// Passing the current selection to the inverting setBookCheck toggles it: a selected row
        /// becomes unselected and unchecked, and the reverse.
        /// </summary>
        private void chkChoose_Click(object sender, EventArgs e)//勾选事件
        {
            setBookCheck(mBookSelected);//设置勾选状态

            // So checkclick fires only when the click deselected the row, not when it selected it.
            if (mBookSelected == false)
            {
                if (checkclick != null)
                {
                    checkclick();
                }
            }
        }

        public bool getBookSelected()
        {
            return mBookSelected;
        }

        /// <summary>
        /// 绘制执行按钮的文字
        /// </summary>
        private void GrapBtnString()
        {
            // 81x38 matches btnExecue's size, so the composed image fills the button.
            Bitmap imgBtnGraphics = new Bitmap(81, 38);
            Graphics newGraphics = Graphics.FromImage(imgBtnGraphics);
            Color color = Color.FromArgb(255, 255, 255);
            SolidBrush brush = new SolidBrush(color);
            newGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // The skin goes down first, then the caption in white 13pt at (21,6); the result
            // replaces the button's BackgroundImage.
            newGraphics.DrawImage(backgroundImage, btnExecue.ClientRectangle);
            newGraphics.DrawString(btnExecueText, new Font ("微软雅黑", 13, FontStyle.Regular), brush, new Point(21, 6));
            btnExecue.BackgroundImage  = imgBtnGraphics;
        }
        
        /// <summary>
        /// The four button mouse handlers pick the press, highlight or normal skin, using the
        /// zp_esc_ set while mOpEsc is true, and redraw the caption on it.
        /// </summary>
        private void btnExecue_MouseDown(object sender, MouseEventArgs e)
        {
            if (mOpEsc == true)
            {
                backgroundImage = Properties.Resources.zp_esc_list_press;
            }
            else
            {
                backgroundImage = Properties.Resources.zp_list_press;
            }
            GrapBtnString();
        }

        private void btnExecue_MouseEnter(object sender, EventArgs e)
        {
            if (mOpEsc == true)
            {
                backgroundImage = Properties.Resources.zp_esc_list_hight;
            }
            else
            {
                backgroundImage = Properties.Resources.zp_list_hight;
            }
            GrapBtnString();
        }

        private void btnExecue_MouseLeave(object sender, EventArgs e)
        {
            if (mOpEsc == true)
            {
                backgroundImage = Properties.Resources.zp_esc_list_normal;
            }
            else
            {
                backgroundImage = Properties.Resources.zp_list_normal;
            }
            GrapBtnString();
        }

        private void btnExecue_MouseUp(object sender, MouseEventArgs e)
        {
            if (mOpEsc == true)
            {
                backgroundImage = Properties.Resources.zp_esc_list_normal;
            }
            else
            {
                backgroundImage = Properties.Resources.zp_list_normal;
            }
            GrapBtnString();
        }
        /// <summary>
        /// Clicks do nothing while the book's BookDataSrc file is missing; otherwise listeners
        /// receive this row's Name.
        /// </summary>
        private void btnExecue_Click(object sender, EventArgs e)
        {
            FileInfo fi = new System.IO.FileInfo(mBook.BookDataSrc);
            if (fi.Exists)
            {
                if (click != null)
                {

                    click(this.Name);
                }
            }

        }


        /// <summary>
        /// Load fixes the 636x74 layout and sets the tooltip text on the title label.
        /// </summary>
        private void obnovikWidgetListItem_Load(object sender, EventArgs e)
        {
            this.initNewSize();
            toolTip1.SetToolTip(this.labTitle, "点击查看");
        }

        private void initNewSize()
        {
            this.Size = new Size(636, 74);
            this.prgBookProgress.Location = new System.Drawing.Point(439, 55);
            this.prgBookProgress.Size = new System.Drawing.Size(84, 10);
            this.btnExecue.Location = new System.Drawing.Point(541, 18);
            this.btnExecue.Size = new System.Drawing.Size(81, 38);
            this.chkChoose.Location = new System.Drawing.Point(3, 17);
            this.chkChoose.Size = new System.Drawing.Size(40, 40);
            this.labTitle.Location = new System.Drawing.Point(169, 14);
        }

        /// <summary>
        /// Drawing order: the separator line stretched to 636x73, the cover scaled into 56x68 at
        /// (63,3), a lock badge at (87,35) for locked T4V1 books, then the page count, date and
        /// status text.
        /// </summary>
        private void obnovikWidgetListItem_Paint(object sender, PaintEventArgs e)
        {
            Bitmap bitmapBar = Properties.Resources.zp_list_line;
            Graphics g = e.Graphics;
            Bitmap tempBmp = new Bitmap(this.Width, this.Height);
            Graphics tempGraphics = Graphics.FromImage(tempBmp);
            tempGraphics.DrawImage(bitmapBar, this.ClientRectangle);
            // The line image is first stretched to the client size on a temporary bitmap, which is
            // then drawn into 636x73.
            g.DrawImage(tempBmp, new Rectangle(0, 0, 636, 73));
            tempGraphics.Dispose();
            tempBmp.Dispose();
            tempBmp = new Bitmap (56,68);
            Rectangle rect = new Rectangle(0,0,56,68);
            tempGraphics = Graphics.FromImage(tempBmp);
            // This fallback keeps DrawImage from receiving null before a cover is set.
            if (bitmapCover == null)
            {
                bitmapCover = Properties.Resources.zp_list_normal;
            }
            tempGraphics.DrawImage(bitmapCover, rect);
            g.DrawImage(tempBmp, 63, 3);
            if (mBook.BookModel == "T4V1" && mBook.BookLock == true)
            {
                tempBmp = new Bitmap(32, 32);
                rect = new Rectangle(0, 0, 32, 32);
                tempGraphics = Graphics.FromImage(tempBmp);
                tempGraphics.DrawImage(Properties.Resources.zp_book_lock, rect);
                g.DrawImage(tempBmp, 87, 35);
            }
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            SolidBrush brush = new SolidBrush(Color.FromArgb(110, 110, 110));
            // Grey page count; 120 pages, for example, gives "共120页".
            g.DrawString("共" + mBook.BookPageNumberCount.ToString() + "页", new Font("微软雅黑", 10, FontStyle.Regular), brush, new Point(169, 41));
            brush = new SolidBrush(Color.FromArgb(3, 3, 3));
            // obnovikAppDef.getLinuxTime turns BookModifiDate into the displayed text.
            String date = obnovikAppDef.getLinuxTime(mBook.BookModifiDate);
            g.DrawString(date, new Font("微软雅黑", 10.5f, FontStyle.Regular), brush, new Point(300, 27));
            g.DrawString(labState, new Font("微软雅黑", 10.5f, FontStyle.Regular), brush, new Point(443, 27));
            tempGraphics.Dispose();
            tempBmp.Dispose();
        }

        private void obnovikWidgetListItem_MouseDown(object sender, MouseEventArgs e)
        {
            // The comparisons are strict, so the cover hit box is x 64–117 and y 14–82; MouseMove,
            // MouseUp and the hover tooltip test the same box.
            if (e.X > 63 && e.X < 118 && e.Y > 13 && e.Y < 83)
            {
                FileInfo fi = new System.IO.FileInfo(mBook.BookDataSrc);
                if (fi.Exists)
                {
                    // The pressed cover and the armed click happen only when the book's source
                    // file exists, the same check the button makes.
                    bitmapCover = mBookCoverImage[1];
                    this.mClickCoverOn = true;
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Each move resets to the normal cover and switches to the highlight image inside the hit
        /// box, then repaints; the position is saved for MouseHover.
        /// </summary>
        private void obnovikWidgetListItem_MouseMove(object sender, MouseEventArgs e)
        {
            bitmapCover = mBookCoverImage[0];
            mouse_x = e.X;
            mouse_y = e.Y;
            if (e.X > 63 && e.X < 118 && e.Y > 13 && e.Y < 83)
            {
                bitmapCover = mBookCoverImage[2];
            }
            this.Refresh();
        }

        /// <summary>
        /// Releasing inside the box restores the normal cover; the armed flag is left for the Click
        /// handler.
        /// </summary>
        private void obnovikWidgetListItem_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.X > 63 && e.X < 118 && e.Y > 13 && e.Y < 83)
            {
                bitmapCover = mBookCoverImage[0];
                
                this.Refresh();
            }
        }

        /// <summary>
        /// Leaving the row always restores the normal cover.
        /// </summary>
        private void obnovikWidgetListItem_MouseLeave(object sender, EventArgs e)
        {
            bitmapCover = mBookCoverImage[0];
            this.Refresh();
        }

        /// <summary>
        /// The tooltip is turned off, then turned back on and shown only when the last known
        /// position was over the cover.
        /// </summary>
        private void obnovikWidgetListItem_MouseHover(object sender, EventArgs e)
        {
            this.toolTip1.Active = false;
           
            if (this.mouse_x > 63 && this.mouse_x < 118 && this.mouse_y > 13 && this.mouse_y < 83)
            {
                this.toolTip1.Active = true;
                toolTip1.Show(" 点击查看", this);
            }
        }

        /// <summary>
        /// The title opens the book through the same path as the cover, without the mouse-down
        /// arming or the file-exists check.
        /// </summary>
        private void labTitle_Click(object sender, EventArgs e)
        {
            picBookCoverClick();
        }

        /// <summary>
        /// The title tooltip set in Load is active only while the pointer is over the label.
        /// </summary>
        private void labTitle_MouseEnter(object sender, EventArgs e)
        {
            this.toolTip1.Active = true;
        }

        private void labTitle_MouseLeave(object sender, EventArgs e)
        {
            this.toolTip1.Active = false;
        }


    }
}
