/*
 * Runs the main window of the backup and restore tool. It builds one list row per notebook read
 * from a source database, queues the selected rows with obnovikDataManage, and shows each row's
 * progress and outcome. Two modes share the fields mStrOption, mSrcDataPath and mTarDataPath:
 * backup reads from the USB path and writes to a saved local path, while restore does the reverse
 * and also allows deleting local notebooks. Switching mode swaps the paths, redraws the action
 * captions and rebuilds the list, directly the first time and later through a short-lived thread
 * that hands the work back to the UI thread. Job events name a row by index, update that row and
 * record the outcome per mode, so a rebuilt list shows it again.
 */
using ElroTo.Class;
using ElroTo.Controls;
using ElroTo.EBForm;
using ElroTo.SQLite;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ElroTo
{
    /// <summary>
    /// Borderless, double-buffered form that draws its own caption buttons and can be dragged by
    /// its top strip. It accepts no input until Load finishes, because the constructor disables it.
    /// </summary>
    public class obnovikMainForm : Form
    {
        /// <summary>
        /// ReleaseCapture and SendMessage are used together in obnovikMainForm_MouseDown to hand a
        /// mouse press to the system move loop.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// WM_SYSCOMMAND with SC_MOVE plus HTCAPTION (0xF010 + 0x2 = 0xF012) asks Windows to move
        /// the window as if its caption were being dragged. This gives the captionless form a drag
        /// area.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;

        public const int SC_MOVE = 0xF010;

        public const int HTCAPTION = 0x0002;

        private const int WS_CLIPCHILDREN = 0x02000000;

        private const int WS_MINIMIZEBOX = 0x20000;

        private const int WS_MAXIMIZEBOX = 0x10000;

        private const int WS_SYSMENU = 0x80000;

        private const int CS_DBLCLKS = 0x8;

        /// <summary>
        /// Used by initNewSize to add WS_EX_TRANSPARENT to the path box's extended style. The
        /// existing bits are kept by OR-ing with the current value.
        /// </summary>
        private const int GWL_EXSTYLE = -20;

        private const int WS_EX_TRANSPARENT = 0x20;

        #region VS2005 Win32 原生代码
        /// <summary>
        /// Read-modify-write pair for window style bits; see initNewSize.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern long SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        #endregion

        #region 窗体基础部件
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Scrolling container that holds one obnovikWidgetListItem per notebook; it is cleared
        /// before every rebuild.
        /// </summary>
        private Panel pal;
        private FolderBrowserDialog folderBrowserDialog1;
        private OpenFileDialog openFileDialog;
        private Label lalPathName;
        private PictureBox btnBrows;
        private PictureBox palbtnHelp;
        private PictureBox palbtnMin;
        private PictureBox palbtnClose;
        private PictureBox btnDelete;
        private PictureBox btnExcuse;
        private obnovikWidgetCheckBox btnChooseAll;
        private obnovikWidgetBackupPanel picBtnBackup;
        private obnovikWidgetRestorePanel picBtnResc;
        private Label label1;
        private PictureBox picDataStyle;
        private ToolTip toolTip1;
        /// <summary>
        /// Read-only box showing the path the user can change: the source database in restore mode
        /// and the target in backup mode.
        /// </summary>
        private RichTextBox richTextBox1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. initNewSize runs right after it and overrides several of these
        /// positions and sizes, such as the path box, so a change made here alone may not show.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(obnovikMainForm));
            this.pal = new Panel();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.openFileDialog = new OpenFileDialog();
            this.lalPathName = new Label();
            this.btnBrows = new PictureBox();
            this.palbtnHelp = new PictureBox();
            this.palbtnMin = new PictureBox();
            this.palbtnClose = new PictureBox();
            this.btnDelete = new PictureBox();
            this.btnExcuse = new PictureBox();
            this.label1 = new Label();
            this.picDataStyle = new PictureBox();
            this.toolTip1 = new ToolTip(this.components);
            this.richTextBox1 = new RichTextBox();
            this.picBtnResc = new obnovikWidgetRestorePanel();
            this.picBtnBackup = new obnovikWidgetBackupPanel();
            this.btnChooseAll = new obnovikWidgetCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.btnBrows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.palbtnHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.palbtnMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.palbtnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExcuse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDataStyle)).BeginInit();
            this.SuspendLayout();
            // 
            // pal
            // 
            this.pal.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            this.pal.AutoScroll = true;
            this.pal.BackColor = Color.Transparent;
            this.pal.Location = new Point(15, 122);
            this.pal.Name = "pal";
            this.pal.Size = new Size(662, 366);
            this.pal.TabIndex = 1;
            this.pal.Scroll += new ScrollEventHandler(this.pal_Scroll);
            this.pal.MouseUp += new MouseEventHandler(this.pal_MouseUp);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "notepad.db";
            this.openFileDialog.Filter = "Obnovik 文件|*.db";
            // 
            // lalPathName
            // 
            this.lalPathName.AutoSize = true;
            this.lalPathName.BackColor = Color.Transparent;
            this.lalPathName.Font = new Font("微软雅黑", 12F);
            this.lalPathName.ForeColor = Color.Black;
            this.lalPathName.Location = new Point(143, 506);
            this.lalPathName.Name = "lalPathName";
            this.lalPathName.Size = new Size(74, 21);
            this.lalPathName.TabIndex = 14;
            this.lalPathName.Text = "存储路径";
            // 
            // btnBrows
            // 
            this.btnBrows.BackColor = Color.Transparent;
            this.btnBrows.BackgroundImage = ElroTo.Properties.Resources.zp_list_normal;
            this.btnBrows.Location = new Point(556, 500);
            this.btnBrows.Name = "btnBrows";
            this.btnBrows.Size = new Size(81, 38);
            this.btnBrows.TabIndex = 17;
            this.btnBrows.TabStop = false;
            this.btnBrows.Click += new EventHandler(this.btnBrows_Click);
            this.btnBrows.MouseDown += new MouseEventHandler(this.btnBrows_MouseDown);
            this.btnBrows.MouseEnter += new EventHandler(this.btnBrows_MouseEnter);
            this.btnBrows.MouseLeave += new EventHandler(this.btnBrows_MouseLeave);
            this.btnBrows.MouseUp += new MouseEventHandler(this.btnBrows_MouseUp);
            // 
            // palbtnHelp
            // 
            this.palbtnHelp.BackColor = Color.Transparent;
            this.palbtnHelp.BackgroundImage = ElroTo.Properties.Resources.zp_three_help_normal;
            this.palbtnHelp.Location = new Point(579, 0);
            this.palbtnHelp.Name = "palbtnHelp";
            this.palbtnHelp.Size = new Size(35, 30);
            this.palbtnHelp.TabIndex = 18;
            this.palbtnHelp.TabStop = false;
            this.palbtnHelp.Click += new EventHandler(this.palbtnHelp_Click);
            this.palbtnHelp.MouseDown += new MouseEventHandler(this.palbtnHelp_MouseDown);
            this.palbtnHelp.MouseEnter += new EventHandler(this.palbtnHelp_MouseEnter);
            this.palbtnHelp.MouseLeave += new EventHandler(this.palbtnHelp_MouseLeave);
            this.palbtnHelp.MouseUp += new MouseEventHandler(this.palbtnHelp_MouseUp);
            // 
            // palbtnMin
            // 
            this.palbtnMin.BackColor = Color.Transparent;
            this.palbtnMin.BackgroundImage = ElroTo.Properties.Resources.zp_three_min_normal;
            this.palbtnMin.Location = new Point(614, 0);
            this.palbtnMin.Name = "palbtnMin";
            this.palbtnMin.Size = new Size(34, 30);
            this.palbtnMin.TabIndex = 19;
            this.palbtnMin.TabStop = false;
            this.palbtnMin.Click += new EventHandler(this.palbtnMin_Click);
            this.palbtnMin.MouseDown += new MouseEventHandler(this.palbtnMin_MouseDown);
            this.palbtnMin.MouseEnter += new EventHandler(this.palbtnMin_MouseEnter);
            this.palbtnMin.MouseLeave += new EventHandler(this.palbtnMin_MouseLeave);
            this.palbtnMin.MouseUp += new MouseEventHandler(this.palbtnMin_MouseUp);
            // 
            // palbtnClose
            // 
            this.palbtnClose.BackColor = Color.Transparent;
            this.palbtnClose.BackgroundImage = ElroTo.Properties.Resources.zp_three_close_normal;
            this.palbtnClose.Location = new Point(648, 0);
            this.palbtnClose.Name = "palbtnClose";
            this.palbtnClose.Size = new Size(35, 30);
            this.palbtnClose.TabIndex = 20;
            this.palbtnClose.TabStop = false;
            this.palbtnClose.Click += new EventHandler(this.palbtnClose_Click);
            this.palbtnClose.MouseDown += new MouseEventHandler(this.palbtnClose_MouseDown);
            this.palbtnClose.MouseEnter += new EventHandler(this.palbtnClose_MouseEnter);
            this.palbtnClose.MouseLeave += new EventHandler(this.palbtnClose_MouseLeave);
            this.palbtnClose.MouseUp += new MouseEventHandler(this.palbtnClose_MouseUp);
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = Color.Transparent;
            this.btnDelete.BackgroundImage = ElroTo.Properties.Resources.zp_exe_normal;
            this.btnDelete.Location = new Point(184, 550);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(154, 52);
            this.btnDelete.TabIndex = 21;
            this.btnDelete.TabStop = false;
            this.btnDelete.Visible = false;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.btnDelete.MouseDown += new MouseEventHandler(this.btnDelete_MouseDown);
            this.btnDelete.MouseEnter += new EventHandler(this.btnDelete_MouseEnter);
            this.btnDelete.MouseLeave += new EventHandler(this.btnDelete_MouseLeave);
            this.btnDelete.MouseUp += new MouseEventHandler(this.btnDelete_MouseUp);
            // 
            // btnExcuse
            // 
            this.btnExcuse.BackColor = Color.Transparent;
            this.btnExcuse.BackgroundImage = ElroTo.Properties.Resources.zp_exe_normal;
            this.btnExcuse.Location = new Point(348, 550);
            this.btnExcuse.Name = "btnExcuse";
            this.btnExcuse.Size = new Size(154, 52);
            this.btnExcuse.TabIndex = 22;
            this.btnExcuse.TabStop = false;
            this.btnExcuse.Click += new EventHandler(this.btnExcuse_Click);
            this.btnExcuse.MouseDown += new MouseEventHandler(this.btnExcuse_MouseDown);
            this.btnExcuse.MouseEnter += new EventHandler(this.btnExcuse_MouseEnter);
            this.btnExcuse.MouseLeave += new EventHandler(this.btnExcuse_MouseLeave);
            this.btnExcuse.MouseUp += new MouseEventHandler(this.btnExcuse_MouseUp);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("微软雅黑", 12F);
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(58, 506);
            this.label1.Name = "label1";
            this.label1.Size = new Size(42, 21);
            this.label1.TabIndex = 27;
            this.label1.Text = "全选";
            // 
            // picDataStyle
            // 
            this.picDataStyle.BackColor = Color.Transparent;
            this.picDataStyle.BackgroundImageLayout = ImageLayout.Stretch;
            this.picDataStyle.Image = ElroTo.Properties.Resources.zp_t4_data_title;
            this.picDataStyle.Location = new Point(12, 97);
            this.picDataStyle.Name = "picDataStyle";
            this.picDataStyle.Size = new Size(670, 24);
            this.picDataStyle.TabIndex = 28;
            this.picDataStyle.TabStop = false;
            // 
            // richTextBox1
            // 
            this.richTextBox1.BorderStyle = BorderStyle.None;
            this.richTextBox1.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.richTextBox1.Location = new Point(512, 565);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.ScrollBars = RichTextBoxScrollBars.None;
            this.richTextBox1.Size = new Size(102, 37);
            this.richTextBox1.TabIndex = 29;
            this.richTextBox1.Text = "";
            // 
            // picBtnResc
            // 
            this.picBtnResc.BackgroundImage = ((Image)(resources.GetObject("picBtnResc.BackgroundImage")));
            this.picBtnResc.Location = new Point(206, 37);
            this.picBtnResc.Name = "picBtnResc";
            this.picBtnResc.Size = new Size(199, 54);
            this.picBtnResc.TabIndex = 26;
            this.picBtnResc.Click += new EventHandler(this.ebnPanelReco_Click);
            // 
            // picBtnBackup
            // 
            this.picBtnBackup.BackgroundImage = ((Image)(resources.GetObject("picBtnBackup.BackgroundImage")));
            this.picBtnBackup.Location = new Point(7, 37);
            this.picBtnBackup.Name = "picBtnBackup";
            this.picBtnBackup.Size = new Size(199, 54);
            this.picBtnBackup.TabIndex = 25;
            this.picBtnBackup.Click += new EventHandler(this.ebnPanelBackup_Click);
            // 
            // btnChooseAll
            // 
            this.btnChooseAll.BackColor = Color.Transparent;
            this.btnChooseAll.BackgroundImage = ElroTo.Properties.Resources.zp_check_no_normal;
            this.btnChooseAll.Location = new Point(18, 496);
            this.btnChooseAll.Name = "btnChooseAll";
            this.btnChooseAll.Size = new Size(40, 40);
            this.btnChooseAll.TabIndex = 24;
            this.btnChooseAll.Click += new EventHandler(this.btnChooseAll_Click);
            // 
            // obnovikMainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = ElroTo.Properties.Resources.zp_usb_ok;
            this.ClientSize = new Size(689, 614);
            this.ControlBox = false;
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.palbtnClose);
            this.Controls.Add(this.palbtnMin);
            this.Controls.Add(this.palbtnHelp);
            this.Controls.Add(this.picDataStyle);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.picBtnResc);
            this.Controls.Add(this.picBtnBackup);
            this.Controls.Add(this.btnChooseAll);
            this.Controls.Add(this.btnExcuse);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnBrows);
            this.Controls.Add(this.lalPathName);
            this.Controls.Add(this.pal);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "obnovikMainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "备份还原";
            this.FormClosed += new FormClosedEventHandler(this.obnovikMainForm_FormClosed);
            this.Load += new EventHandler(this.obnovikMainForm_Load);
            this.Paint += new PaintEventHandler(this.obnovikMainForm_Paint);
            this.MouseDown += new MouseEventHandler(this.obnovikMainForm_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.btnBrows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.palbtnHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.palbtnMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.palbtnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExcuse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDataStyle)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Signatures used with BeginInvoke, so that setUSBState and setInitList can re-enter
        /// themselves on the UI thread.
        /// </summary>
        public delegate void setCallBack();

        public delegate void setCallBackInitList();

        #region 公共变量 Class: obnovikMainForm
        private Books mBooksValue = new Books();
        /// <summary>
        /// Job queue for backup and restore. getState() is checked before switching mode, browsing,
        /// running or deleting, and each of those is refused while it reports true. Its events
        /// report by row index.
        /// </summary>
        private obnovikDataManage mCLSDataManage = new obnovikDataManage();

        /// <summary>
        /// Rows of the list, indexed the same way as BookItemIndex and the row Name. Job events,
        /// btnExcuse_Click and ListItemClick look rows up by this index.
        /// </summary>
        private obnovikWidgetListItem[] obnovikListItem;

        /// <summary>
        /// Source and target paths. clickBackup and clickRecoBtn swap them between the USB path and
        /// the path from obnovikAppDef.readFile, and every new row copies them into its Books.
        /// </summary>
        private string mSrcDataPath = "";
        private string mTarDataPath = "";
        /// <summary>
        /// Current mode: "还原" for restore and "备份" for backup. It also forms the action button
        /// caption and selects which outcome list is read and written.
        /// </summary>
        private string mStrOption = "还原";

        /// <summary>
        /// Remembered outcomes per notebook, mBFBookList for backup and mHYBookList for restore.
        /// Entries are matched by BookId and BookTitle, so a rebuilt list can show the last state.
        /// </summary>
        private ArrayList mBFBookList = new ArrayList();
        private ArrayList mHYBookList = new ArrayList();

        /// <summary>
        /// True until the first list build. That build runs directly; later ones go through
        /// sThreadInitList.
        /// </summary>
        private bool mFristInitList = true;
        /// <summary>
        /// Select-all flag. It is flipped by btnChooseAll_Click and reset to false after runs,
        /// browsing, mode changes and single-row checks.
        /// </summary>
        private bool mChooseItem = false;
        /// <summary>
        /// Scratch list of Books from the last query. It is emptied at the end of initList once the
        /// rows hold the books.
        /// </summary>
        private ArrayList mBookList;

        /// <summary>
        /// Current state image (normal, hover or pressed) used as the base when redrawing the
        /// captions of both btnExcuse and btnDelete. Whichever button's mouse handler ran last
        /// decides which image it is.
        /// </summary>
        private Bitmap btnExcuseImage = ElroTo.Properties.Resources.zp_exe_normal;

        #endregion

        #region 窗体初始化，关闭事件
        public obnovikMainForm()
        {
            // Starts disabled so that no click reaches the form before Load has chosen a mode and
            // wired the job events; Load enables it at its end.
            this.Enabled = false;
            // Double buffering together with the empty OnPaintBackground lets OnPaint draw the
            // whole background in a single pass.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer |
                ControlStyles.OptimizedDoubleBuffer, true);//双缓冲
            this.UpdateStyles();
            InitializeComponent();
            // Must follow InitializeComponent because it repositions controls created there.
            initNewSize();
        }

        private void obnovikMainForm_Load(object sender, EventArgs e)
        {
            // Order matters: initUSB picks the starting mode and builds the first list, setEvent
            // then subscribes to job events, and the captions are drawn once mStrOption is set.
            // A first list that cannot be built is reported and the form still opens, so another
            // path can be chosen; any other exception is swallowed and leaves the form disabled.
            try
            {
                this.toolTip1.SetToolTip(palbtnHelp, "帮助");
                this.toolTip1.SetToolTip(palbtnMin, "最小化");
                this.toolTip1.SetToolTip(palbtnClose, "关闭");
                try
                {
                    initUSB();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("记事本列表读取失败：" + ex.Message, "提示");
                }

                setEvent();
                GrapBtnString();
                GrapBtnBroweString();
                GrapBtnDeleteString();
                this.Enabled = true;
                // The saved position is also updated after each drag in
                // obnovikMainForm_MouseDown.
                obnovikAppDef.mMainForm_X = this.Left;
                obnovikAppDef.mMainForm_Y = this.Top;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reapplies fixed positions and sizes. For example, the list panel grows from 662 to 665
        /// wide, and the path box moves to (234, 503) at 301×23, beside the label at (143, 506).
        /// </summary>
        private void initNewSize()
        {
            Size = new Size(689, 614);
            pal.Location = new Point(15, 122);
            pal.Size = new Size(665, 366);

            richTextBox1.Location = new Point(234, 503);
            richTextBox1.Size = new Size(301, 23);
            // Reading Handle creates the rich text box's window if it does not exist yet. The
            // current extended style is OR-ed with WS_EX_TRANSPARENT and written back.
            SetWindowLong(richTextBox1.Handle, GWL_EXSTYLE,
                                (IntPtr)(GetWindowLong(richTextBox1.Handle, GWL_EXSTYLE) | WS_EX_TRANSPARENT));

            lalPathName.Location = new Point(143, 506);
            lalPathName.Size = new Size(74, 21);

            btnBrows.Location = new Point(556, 500);
            btnBrows.Size = new Size(81, 38);

            palbtnHelp.Location = new Point(579, 0);
            palbtnHelp.Size = new Size(35, 30);

            palbtnMin.Location = new Point(614, 0);
            palbtnMin.Size = new Size(34, 30);

            palbtnClose.Location = new Point(648, 0);
            palbtnClose.Size = new Size(35, 30);

            btnDelete.Location = new Point(184, 550);
            btnDelete.Size = new Size(154, 52);

            btnExcuse.Location = new Point(348, 550);
            btnExcuse.Size = new Size(154, 52);

            label1.Location = new Point(58, 506);
            label1.Size = new Size(42, 21);

            picDataStyle.Location = new Point(12, 97);
            picDataStyle.Size = new Size(670, 24);

            picBtnResc.Location = new Point(206, 37);
            picBtnResc.Size = new Size(199, 54);

            picBtnBackup.Location = new Point(7, 37);
            picBtnBackup.Size = new Size(199, 54);

            btnChooseAll.Location = new Point(18, 496);
            btnChooseAll.Size = new Size(40, 40);
        }
        #endregion

        #region 判断USB插入不插入 private void initUSB()
        /// <summary>
        /// 判断USB插入不插入
        /// </summary>
        private void initUSB()
        {
            // With a USB device present the form opens in backup mode. Otherwise it opens in
            // restore mode and greys out the backup tab, because backup reads from the USB path.
            if (obnovikAppDef.getUSBState())
            {
                //执行备份
                clickBackup();
            }
            else
            {
                //执行还原
                clickRecoBtn();
                picBtnBackup.BackgroundImage = ElroTo.Properties.Resources.zp_tab_backup_dismis;
                picBtnBackup.Enabled = false;
            }
        }

        public void setUSBState()
        {
            // Public entry point for USB state changes. When called off the UI thread it re-posts
            // itself with BeginInvoke and returns, so the work below runs on the UI thread.
            if (this.InvokeRequired)
            {
                setCallBack callfun = new setCallBack(setUSBState);
                this.BeginInvoke(callfun);
            }
            else
            {
                // USB present re-enables the backup tab. USB absent greys the tab out and, if the
                // form is in backup mode, switches to restore first.
                if (obnovikAppDef.getUSBState())
                {
                    picBtnBackup.Enabled = true;
                    picBtnBackup.BackgroundImage = ElroTo.Properties.Resources.zp_tab_backup_normal;
                }
                else
                {
                    //从备份界面跳转到还原界面
                    // A running job keeps the backup list, whose rows its events name by index,
                    // so the switch waits until the job has ended.
                    if (mStrOption == "备份")
                    {
                        if (mCLSDataManage.getState())
                        {
                            new System.Threading.Thread(new System.Threading.ThreadStart(sThreadUSBState)).Start();
                        }
                        else
                        {
                            clickRecoBtn();
                        }
                    }
                    picBtnBackup.Enabled = false;
                    picBtnBackup.BackgroundImage = ElroTo.Properties.Resources.zp_tab_backup_dismis;
                }
            }
        }
        #endregion

        #region 刷新控件记事本列表
        #region  刷新控件记事本列表 private void initList()
        /// <summary>
        /// 刷新控件记事本列表
        /// 
        /// </summary>
        private void initList()
        {
            // Builds rows from the source database. Nothing is built when
            // obnovikFile.returnFileOn rejects mSrcDataPath, and callers clear pal before
            // calling.
            if (!obnovikFile.returnFileOn(mSrcDataPath))
            {
                return;
            }
            string sModel = "";
            // Sets the header image and sModel (T3V1 or T4V1), which is used below for each book's
            // drawing size.
            initDataStyle(ref sModel, mSrcDataPath);
            SQLiteLinks clsSQL = new SQLiteLinks();
            // Query errors are swallowed, so mBookList keeps its last value. Before any successful
            // load that value is null, which returns below; after one it is the list emptied by
            // the previous build, which gives zero rows.
            try
            {
                // Books titled 原笔迹网摘 are left out of the list.
                mBookList = (clsSQL.selectBooks(mSrcDataPath, null, "where title<>\'原笔迹网摘\'"));
            }
            catch
            {

            }
            if (mBookList == null) { return; }
            int iBookCount = mBookList.Count;
            // A fresh array replaces the old one, so rows from an earlier build can no longer be
            // reached by index.
            obnovikListItem = new obnovikWidgetListItem[iBookCount];
            // Layout is suspended while rows are added and resumed once at the end.
            pal.SuspendLayout();
            for (int i = 0; i < iBookCount; i++)
            {
                obnovikListItem[i] = new obnovikWidgetListItem();
                // Rows stack by index: if a row is 60 high, row 3 sits at Top 180. The row Name is
                // the index as text and matches BookItemIndex.
                obnovikListItem[i].Top = obnovikListItem[i].Height * i;
                obnovikListItem[i].Left = 0;
                obnovikListItem[i].Name = i.ToString();
                obnovikListItem[i].click += new obnovikWidgetListItem.clickEvent(ListItemClick);
                obnovikListItem[i].checkclick += new obnovikWidgetListItem.CheckClickEvent(ListCheckClick);

                //设置图片绘制大小
                Books clsTmpbook = (Books)mBookList[i];
                // Each book carries its own source, target and index, so the job queue and the row
                // handlers can work on it without reading the form's fields.
                clsTmpbook.BookDataSrc = mSrcDataPath;
                clsTmpbook.BookDataTar = mTarDataPath;
                clsTmpbook.BookItemIndex = i;
                // initDataStyle returns only T3V1 or T4V1, so one of these cases applies. The
                // values are the draw width and height handed to the row.
                switch (sModel)
                {
                    case "T3V1":
                        clsTmpbook.BookModel = "T3V1";
                        clsTmpbook.BookDrawWidth = 600;
                        clsTmpbook.BookDrawHeight = 715;
                        break;
                    case "T4V1":
                        clsTmpbook.BookModel = "T4V1";
                        clsTmpbook.BookDrawWidth = 767.6f;
                        clsTmpbook.BookDrawHeight = 941;
                        break;
                }
                // The state starts as waiting and is then overwritten by any remembered outcome with
                // the same id and title in the current mode.
                clsTmpbook.BooksState = (int)bookState.waite;
                // BookNowOption is 0 in restore mode and 1 in backup mode.
                if (mStrOption == "还原")
                {
                    clsTmpbook.BookNowOption = 0;
                }
                else
                {
                    clsTmpbook.BookNowOption = 1;
                }
                checkBookOption(ref clsTmpbook);
                // The id is passed through sqlText before being placed in the query text. The
                // latest page time becomes the modified date; a book without pages gives an empty
                // result and falls back to BookData.
                String sTempDate = clsSQL.getColumeValue("select max(modified_time) from pages where book_id=\'" + sqlText(clsTmpbook.BookId) + "\'", mSrcDataPath, "max(modified_time)").ToString();
                clsTmpbook.BookPageNumberCount =
                                    clsSQL.getCount
                                    (
                                            "select count(_id) from pages where book_id=\'"
                                            + sqlText(clsTmpbook.BookId)
                                            + "\'",
                                            mSrcDataPath
                                    );
                if (sTempDate != "")
                {
                    clsTmpbook.BookModifiDate = Int64.Parse(sTempDate);
                }
                else
                {
                    clsTmpbook.BookModifiDate = clsTmpbook.BookData;
                }
                obnovikListItem[i].setBooks(clsTmpbook);
                pal.Controls.Add(obnovikListItem[i]);
            }
            pal.ResumeLayout(false);
            pal.PerformLayout();
            // Rows keep their Books through setBooks, so the query list can be cleared once all
            // rows exist.
            mBookList.Clear();
        }

        private static string sqlText(object value)
        {
            // Turns any value into text and doubles each single quote so it fits inside a quoted
            // SQL literal; for example, it's becomes it''s. A null value becomes an empty string.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// 检查记事本列表是否出错
        /// </summary>
        /// <param name="book"></param>
        private void checkBookOption(ref Books book)
        {
            // Copies the remembered state of the first entry with the same BookId and BookTitle
            // from the current mode's list. Without a match, the state set by the caller is left
            // as it is.
            if (mStrOption == "还原")
            {
                for (int i = 0; i < mHYBookList.Count; i++)
                {
                    Books clsTempBook = (Books)mHYBookList[i];
                    if (book.BookId == clsTempBook.BookId && book.BookTitle == clsTempBook.BookTitle)
                    {
                        book.BooksState = clsTempBook.BooksState;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < mBFBookList.Count; i++)
                {
                    Books clsTempBook = (Books)mBFBookList[i];
                    if (book.BookId == clsTempBook.BookId && book.BookTitle == clsTempBook.BookTitle)
                    {
                        book.BooksState = clsTempBook.BooksState;
                        break;
                    }
                }
            }
        }
        #endregion

        #region 刷新顶部笔记本样式 private void initDataStyle(ref string sMode,string dataPath)
        /// <summary>
        /// 刷新顶部笔记本样式
        /// </summary>
        private void initDataStyle(ref string sMode, string dataPath)
        {
            SQLiteLinks clsSQL = new SQLiteLinks();
            // getDataStyle's flag chooses the header. 1 gives the T3 header and T3V1, and 2 gives
            // the T4 header and T4V1. Any other value clears the header image but still reports
            // T4V1, so rows still get a drawing size.
            int iflag = clsSQL.getDataStyle(dataPath);
            switch (iflag)
            {
                case 1:
                    picDataStyle.Image = ElroTo.Properties.Resources.zp_t3_data_title;
                    sMode = "T3V1";
                    break;
                case 2:
                    picDataStyle.Image = ElroTo.Properties.Resources.zp_t4_data_title;
                    sMode = "T4V1";
                    break;
                default:
                    picDataStyle.Image = null;
                    sMode = "T4V1";
                    //无数据
                    break;
            }
        }
        #endregion
        #endregion

        #region 窗体背景设定     private void btnClose_Click(object sender, EventArgs e)
        private void btnClose_Click(System.Object sender, EventArgs e)
        {

            // Ends the whole process at once rather than closing the form.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
        private void btnMin_Click(System.Object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }
        private void btnHelp_Click(System.Object sender, EventArgs e)
        {
            // Opens a help window whose picture is chosen from mStrOption.
            obnovikHelp help = new obnovikHelp();
            if (mStrOption == "还原")
            {
                help.setBackgroundImage(ElroTo.Properties.Resources.zp_help_reco);
            }
            else
            {
                help.setBackgroundImage(ElroTo.Properties.Resources.zp_help_backup);
            }
            help.Show();
        }

        private void obnovikMainForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The top 60 pixels act as a title bar. SendMessage runs the system move loop and
            // returns once the button is released, so the stored Left and Top are the position
            // after the drag.
            if (e.Y <= 60)
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
                obnovikAppDef.mMainForm_X = this.Left;
                obnovikAppDef.mMainForm_Y = this.Top;
            }
        }

        #endregion

        #region 选项卡按钮事件 相关 private void ebnPanelBackup_Click(object sender, EventArgs e)/private void ebnPanelReco_Click(object sender, EventArgs e)
        private void ebnPanelBackup_Click(object sender, EventArgs e)
        {
            picBtnBackup.Focus();
            // Refused while a job is running. Nothing happens when the form is already in backup
            // mode, so a second click does not rebuild the list.
            if (mCLSDataManage.getState())
            {
                MessageBox.Show("操作正在进行，请稍后...");
                return;
            }
            if (mStrOption.Equals("还原"))
            {
                clickBackup();
            }
        }
        #region 执行备份操作 private void clickBackup()
        /// <summary>
        /// 执行备份操作
        /// </summary>
        private void clickBackup()
        {
            if (!obnovikAppDef.getUSBState())
            {
                picBtnBackup.Enabled = false;
                picBtnBackup.BackgroundImage = ElroTo.Properties.Resources.zp_tab_backup_dismis;
                clickRecoBtn();
                return;
            }
            // Tab visuals: the restore tab is switched off and the backup tab on.
            picBtnResc.setState(false);
            picBtnBackup.setState(true);

            // Selection is reset because the list is about to be rebuilt.
            mChooseItem = false;
            btnChooseAll.setChecked(mChooseItem);
            btnDelete.Visible = false;
            btnExcuse.Visible = false;

            // With btnDelete hidden, the action button moves to x 268, so its centre (268 + 154 /
            // 2 = 345) sits near the middle of the 689-wide form.
            btnExcuse.Left = 268;
            btnExcuse.Top = 550;

            // Backup copies from the USB database to the saved local path.
            mSrcDataPath = obnovikAppDef.getUSBPath();
            mTarDataPath = obnovikAppDef.readFile();

            btnDelete.Visible = false;


            mStrOption = "备份";
            picBtnBackup.Enabled = true;

            // Called after mStrOption changes, because the caption is built from it.
            GrapBtnString();


            pal.Controls.Clear();
            // The path box shows the target, which is what Browse changes in this mode.
            this.richTextBox1.Text = mTarDataPath;
            btnExcuse.Visible = true;
            // The first build runs directly, during Load. Later builds go through sThreadInitList,
            // which posts initList back to the UI thread after this handler returns.
            if (mFristInitList)
            {
                initList();
                mFristInitList = false;
            }
            else
            {
                System.Threading.Thread NewThread = new System.Threading.Thread(new System.Threading.ThreadStart(sThreadInitList));
                NewThread.Start();
            }

        }
        #endregion

        private void ebnPanelReco_Click(object sender, EventArgs e)
        {
            picBtnResc.Focus();
            // Same guard as the backup tab; the mode switches only when the form is not already in
            // restore mode.
            if (mCLSDataManage.getState())
            {
                MessageBox.Show("操作正在进行，请稍后...");
                return;
            }
            if (!mStrOption.Equals("还原"))
            {
                clickRecoBtn();
            }
        }
        #region 执行还原操作 private void clickRecoBtn()
        /// <summary>
        /// 执行还原操作
        /// </summary>
        private void clickRecoBtn()
        {
            mChooseItem = false;
            btnChooseAll.setChecked(mChooseItem);
            btnDelete.Visible = false;
            // In restore mode both buttons show: delete spans x 184 to 338 and the action button x
            // 348 to 502, a pair centred near x 343.
            btnExcuse.Location = new Point(348, 550);

            // Restore reads from the saved local database and writes to the USB path. The path box
            // shows the source, which Browse changes in this mode.
            mSrcDataPath = obnovikAppDef.readFile();
            mTarDataPath = obnovikAppDef.getUSBPath();

            mStrOption = "还原";

            picBtnResc.setState(true);
            picBtnBackup.setState(false);

            GrapBtnString();
            // The delete caption is redrawn here because btnDelete becomes visible only in this
            // mode.
            GrapBtnDeleteString();
            pal.Controls.Clear();
            this.richTextBox1.Text = mSrcDataPath;
            btnExcuse.Visible = true;
            btnDelete.Visible = true;
            if (mFristInitList)
            {
                initList();
                mFristInitList = false;
            }
            else
            {
                System.Threading.Thread NewThread = new System.Threading.Thread(new System.Threading.ThreadStart(sThreadInitList));
                NewThread.Start();
            }


        }
        #endregion
        #region 刷新执行初始化列表委托
        public void setInitList()
        {
            // Marshals initList onto the UI thread with BeginInvoke when called from another
            // thread; the posted call runs after the current message has been handled.
            if (this.InvokeRequired)
            {
                setCallBackInitList callFun = new setCallBackInitList(setInitList);
                this.BeginInvoke(callFun);
            }
            else
            {
                initList();
            }
        }

        private void sThreadInitList()
        {
            // Runs on a short-lived thread. It waits 50 ms and then posts the rebuild to the UI
            // thread; it reaches controls only through setInitList.
            System.Threading.Thread.Sleep(50);
            setInitList();
        }

        private void sThreadUSBState()
        {
            // Checks the USB state again on the UI thread every half second while a job runs.
            System.Threading.Thread.Sleep(500);
            setUSBState();
        }
        #endregion
        #endregion
        #region 其他按钮事件 btnChooseAll，btnExcuse,mCLSDataManage

        #region 全选按钮事件 private void btnChooseAll_Click(object sender, EventArgs e)
        private void btnChooseAll_Click(object sender, EventArgs e)
        {
            btnChooseAll.Focus();
            // Does nothing when there are no rows.
            if (obnovikListItem == null) { return; }
            if (obnovikListItem.Length == 0) { return; }

            // The box is set to the new state (!mChooseItem), each row receives the previous
            // mChooseItem value, and the flag flips last. For example, starting from false, the
            // box shows checked, the rows get false, and mChooseItem becomes true.
            btnChooseAll.setChecked(!mChooseItem);

            for (int i = 0; i < obnovikListItem.Length; i++)
            {
                obnovikListItem[i].setBookCheck(mChooseItem);
            }
            if (mChooseItem)
            {
                mChooseItem = false;
            }
            else
            {
                mChooseItem = true;
            }
        }
        #endregion

        #region 操作按钮 private void btnExcuse_Click(object sender, EventArgs e)
        private void btnExcuse_Click(object sender, EventArgs e)
        {
            btnExcuse.Focus();
            // Runs the selected rows. It is refused while a job is busy, when there are no rows,
            // when nothing is selected, or when there is no USB device.
            if (mCLSDataManage.getState())
            {
                MessageBox.Show("操作正在进行，请稍后...");
                return;
            }
            if (obnovikListItem == null) { return; }
            if (obnovikListItem.Length == 0) { return; }

            bool isSelected = false;

            for (int i = 0; i < obnovikListItem.Length; i++)
            {
                if (obnovikListItem[i].getBookSelected())
                {
                    isSelected = true;
                    break;
                }
            }
            if (!isSelected)
            {
                MessageBox.Show("请选中记事本再进行操作", "提示");
                return;
            }

            if (!obnovikAppDef.getUSBState())
            {
                MessageBox.Show("请检查USB的连接状态！");
                // Without USB, the selected rows get setBookCheck(true) and the select-all state
                // is reset before returning.
                for (int i = 0; i < obnovikListItem.Length; i++)
                {
                    if (obnovikListItem[i].getBookSelected())
                    {
                        obnovikListItem[i].setBookCheck(true);
                    }
                }
                btnChooseAll.setChecked(false);
                mChooseItem = false;
                return;
            }
            // Rows are passed as index text, the form ListItemClick parses. A row that is already
            // running is cancelled by this path rather than queued again.
            for (int i = 0; i < obnovikListItem.Length; i++)
            {
                if (obnovikListItem[i].getBookSelected())
                {
                    ListItemClick(i.ToString());
                }
            }
            // Select-all is cleared after every run.
            btnChooseAll.setChecked(false);
            mChooseItem = false;
        }
        #endregion


        #region 绘制浏览字及操作字  private void GrapBtnBroweString()/private void GrapBtnString()/private void GrapBtnDeleteString()
        private void GrapBtnBroweString()
        {
            // Writes the Browse caption straight onto the bitmap currently assigned to btnBrows,
            // so the state image must be assigned first, as the mouse handlers do. Calling it
            // twice on the same bitmap draws the text twice.
            Image bmpImage = btnBrows.BackgroundImage;
            // Cleared here and reassigned after drawing, so the control sees a changed value and
            // repaints.
            btnBrows.BackgroundImage = null;

            Graphics graph = Graphics.FromImage(bmpImage);
            Color txtColor = Color.FromArgb(255, 255, 255);
            SolidBrush txtBrush = new SolidBrush(Color.FromArgb(txtColor.R, txtColor.G, txtColor.B));
            graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            graph.DrawString("浏览",
                        new Font(("微软雅黑"), 16, FontStyle.Regular),
                        txtBrush, new PointF(21, 6));

            btnBrows.BackgroundImage = bmpImage;
        }
        private void GrapBtnString()
        {
            // Builds a new bitmap the size of btnExcuseImage, stretches that image over
            // btnExcuse's client rectangle, and writes mStrOption followed by 选中 at (31, 9). The
            // caption therefore follows the mode set before the call.
            Bitmap tmpImage = new Bitmap(btnExcuseImage.Width, btnExcuseImage.Height);
            Graphics graph = Graphics.FromImage(tmpImage);
            Color txtColor = Color.FromArgb(255, 255, 255);
            SolidBrush txtBrush = new SolidBrush(Color.FromArgb(txtColor.R, txtColor.G, txtColor.B));
            graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;


            graph.DrawImage(btnExcuseImage, btnExcuse.ClientRectangle);
            graph.DrawString(mStrOption + "选中",
                        new Font(("微软雅黑"), 16, FontStyle.Regular),
                        txtBrush, new PointF(31, 9));


            btnExcuse.BackgroundImage = tmpImage;
        }
        private void GrapBtnDeleteString()
        {
            // Same as GrapBtnString but for btnDelete, with a fixed caption in a 15-point font at
            // (33, 11).
            Bitmap tmpImage = new Bitmap(btnExcuseImage.Width, btnExcuseImage.Height);
            Graphics graph = Graphics.FromImage(tmpImage);
            Color txtColor = Color.FromArgb(255, 255, 255);
            SolidBrush txtBrush = new SolidBrush(Color.FromArgb(txtColor.R, txtColor.G, txtColor.B));
            graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            graph.DrawImage(btnExcuseImage, btnDelete.ClientRectangle);
            graph.DrawString("删除选中",
                        new Font(("微软雅黑"), 15, FontStyle.Regular),
                        txtBrush, new PointF(33, 11));

            btnDelete.BackgroundImage = tmpImage;
        }
        #endregion
        #region 浏览文件路径 private void btnBrows_Click(object sender, EventArgs e)
        private void btnBrows_Click(object sender, EventArgs e)
        {
            btnBrows.Focus();
            // Refused while busy. In restore mode the user picks the source database file; in
            // backup mode the user picks the target folder. Select-all is cleared either way.
            if (mCLSDataManage.getState())
            {
                MessageBox.Show("操作正在进行，请稍后...");
                return;
            }
            if (mStrOption == "还原")
            {
                ReductionFilePath();
            }
            else
            {
                BackupFilePath();
            }
            btnChooseAll.setChecked(false);
            mChooseItem = false;

        }

        private void ReductionFilePath()
        {
            // Changing the source means a new book list, so the chosen file is saved through
            // obnovikAppDef.writeFile and the list is rebuilt at once. Cancel leaves everything
            // as it was.
            DialogResult result = openFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                this.richTextBox1.Text = openFileDialog.FileName;
                mSrcDataPath = openFileDialog.FileName;

                obnovikAppDef.writeFile(mSrcDataPath);

                pal.Controls.Clear();
                initList();
            }
        }

        private void BackupFilePath()
        {
            DialogResult result = folderBrowserDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                // obnovikFile.CheckFile checks the folder for this mode. On success the box shows
                // the folder, while mTarDataPath takes the returned file path.
                obnovikFileStruce fileStruce = obnovikFile.CheckFile(folderBrowserDialog1.SelectedPath, mStrOption, false);
                if (fileStruce.mValue)
                {
                    this.richTextBox1.Text = folderBrowserDialog1.SelectedPath;
                    mTarDataPath = fileStruce.mFilePath;

                    // The new target is saved and pushed into every existing row so that later
                    // runs use it. Rows are not rebuilt because the source has not changed.
                    obnovikAppDef.writeFile(mTarDataPath);
                    if (obnovikListItem != null)
                    {
                        for (int i = 0; i < obnovikListItem.Length; i++)
                        {
                            obnovikListItem[i].getBooks();
                            obnovikListItem[i].setBookTar(mTarDataPath);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("路径选择错误！");
                }

            }
        }

        #endregion

        #region 点击某项时的操作处理过程以及结果显示  private void ListItemClick(string value)
        private void ListItemClick(string value)
        {
            // Toggles one row by its index text. A running row is cancelled through
            // mCLSDataManage.Cancal; any other listed state (waiting, cancelled, failed or done)
            // is set to running and queued.
            try
            {
                if (!obnovikAppDef.getUSBState())
                {
                    MessageBox.Show("请检查USB的连接状态！");
                    return;
                }

                Books clsBooksTimp = obnovikListItem[int.Parse(value)].getBooks();
                switch (clsBooksTimp.BooksState)
                {
                    case (int)bookState.waite:
                        obnovikListItem[int.Parse(value)].setBookState((int)bookState.running);
                        break;
                    case (int)bookState.cancel_finish:
                        obnovikListItem[int.Parse(value)].setBookState((int)bookState.running);
                        break;
                    case (int)bookState.running:
                        obnovikListItem[int.Parse(value)].setBookState((int)bookState.cancel);
                        // The row's Books is fetched again after the state change, so the cancel
                        // request carries the new state.
                        clsBooksTimp = obnovikListItem[int.Parse(value)].getBooks();
                        mCLSDataManage.Cancal(clsBooksTimp);
                        return;
                    case (int)bookState.faild:
                        obnovikListItem[int.Parse(value)].setBookState((int)bookState.running);
                        break;
                    case (int)bookState.ok:
                        obnovikListItem[int.Parse(value)].setBookState((int)bookState.running);
                        break;
                }
                // Repaints so the running state shows before the checks below.
                obnovikListItem[int.Parse(value)].Refresh();
                //任务加入执行队列
                clsBooksTimp = obnovikListItem[int.Parse(value)].getBooks();
                // Before queuing, the target path is checked and normalised, and both source and
                // target must pass obnovikFile.returnFileOn. Any failure marks the row failed and
                // nothing is queued.
                if (!checkFilePath(ref clsBooksTimp))
                {
                    obnovikListItem[int.Parse(value)].setBookState((int)bookState.faild);
                    return;
                }
                if (!obnovikFile.returnFileOn(clsBooksTimp.BookDataSrc))
                {
                    obnovikListItem[int.Parse(value)].setBookState((int)bookState.faild);
                    return;
                }
                if (!obnovikFile.returnFileOn(clsBooksTimp.BookDataTar))
                {
                    obnovikListItem[int.Parse(value)].setBookState((int)bookState.faild);
                    return;
                }

                // The queued book is the checked one, with its target already replaced by
                // checkFilePath.
                mCLSDataManage.Add(clsBooksTimp);
                mCLSDataManage.startData();
            }
            catch
            {
                // Any exception during the steps above marks the row failed.
                obnovikListItem[int.Parse(value)].setBookState((int)bookState.faild);
            }
        }

        private void ListCheckClick()
        {
            // Checking a single row breaks select-all, so the box and the flag are reset.
            btnChooseAll.setChecked(false);
            mChooseItem = false;
        }
        #endregion
        #region 检查备份还原目录是否有误 检查备份还原目录是否有服误 private bool checkFilePath(ref Books book)
        private bool checkFilePath(ref Books book)
        {
            // A missing target is filled from the mode: the USB path for restore and the saved
            // local path for backup. CheckFile with true then validates it, and its returned
            // mFilePath replaces the target. Returns false on failure or on any exception; by then
            // the target may already have been filled.
            try
            {
                if (book.BookDataTar == null)
                {
                    if (mStrOption == "还原")
                    {
                        book.BookDataTar = obnovikAppDef.getUSBPath();
                    }
                    else
                    {
                        book.BookDataTar = obnovikAppDef.readFile();
                    }
                }
                obnovikFileStruce fileStruce = obnovikFile.CheckFile(book.BookDataTar, mStrOption, true);
                if (fileStruce.mValue)
                {
                    book.BookDataTar = fileStruce.mFilePath;
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        private void EventPageCancelled(string value)
        {

            // Moves a row from cancel to cancel_finish; rows in any other state are left alone.
            Books clsBooksTimp = obnovikListItem[int.Parse(value)].getBooks();
            switch (clsBooksTimp.BooksState)
            {
                case (int)bookState.cancel:
                    obnovikListItem[int.Parse(value)].setBookState((int)bookState.cancel_finish);
                    break;
            }
        }
        #region 备份还原记录处理过程 private void setEvent()
        private void setEvent()
        {
            // Subscribes to the four job events. It runs once, from Load, and each handler
            // receives the row index the job reported.
            mCLSDataManage.argPageBackupCancelled += new obnovikDataManage.cPageBackupCancelledEvent(mCLSDataManage_argPageBackupCancelled);
            mCLSDataManage.argPageBackupFail += new obnovikDataManage.cPageBackupFailEvent(mCLSDataManage_argPageBackupFail);
            mCLSDataManage.argPageBackupOver += new obnovikDataManage.cPageBackupEvent(mCLSDataManage_argPageBackupOver);
            mCLSDataManage.argPageBackupProgress += new obnovikDataManage.cPageBackupProgressEvent(mCLSDataManage_argPageBackupProgress);
        }

        private void mCLSDataManage_argPageBackupCancelled(int index)
        {
            // Each outcome handler sets the row state and then records it, so the state survives a
            // list rebuild.
            obnovikListItem[index].setBookState((int)bookState.cancel_finish);
            recordDataOption(obnovikListItem[index].getBooks(), (int)bookState.cancel_finish);
        }

        private void mCLSDataManage_argPageBackupFail(int index)
        {
            obnovikListItem[index].setBookState((int)bookState.faild);
            recordDataOption(obnovikListItem[index].getBooks(), (int)bookState.faild);
        }

        private void mCLSDataManage_argPageBackupOver(int index)
        {
            obnovikListItem[index].setBookState((int)bookState.ok);
            recordDataOption(obnovikListItem[index].getBooks(), (int)bookState.ok);
        }

        private void recordDataOption(Books obnovikListBook, int state)
        {
            // Upserts the outcome into the current mode's list, keyed by BookId and BookTitle. An
            // existing entry gets the new state and moves to the end; otherwise the row's own
            // Books is added. The mode is read when the event arrives.
            bool isAdd = false;
            int i;
            if (mStrOption == "还原")
            {
                for (i = 0; i < mHYBookList.Count; i++)
                {
                    Books clsTmpBook2 = (Books)mHYBookList[i];
                    if (obnovikListBook.BookId == clsTmpBook2.BookId && obnovikListBook.BookTitle == clsTmpBook2.BookTitle)
                    {
                        isAdd = true;
                        break;
                    }
                }
                if (isAdd)
                {
                    Books clsNewBook = (Books)mHYBookList[i];
                    clsNewBook.BooksState = state;
                    mHYBookList.RemoveAt(i);
                    mHYBookList.Add(clsNewBook);
                }
                else
                {
                    mHYBookList.Add(obnovikListBook);
                }
            }
            else
            {
                for (i = 0; i < mBFBookList.Count; i++)
                {
                    Books clsTmpBook2 = (Books)mBFBookList[i];
                    if (obnovikListBook.BookId == clsTmpBook2.BookId && obnovikListBook.BookTitle == clsTmpBook2.BookTitle)
                    {
                        isAdd = true;
                        break;
                    }
                }
                if (isAdd)
                {
                    Books clsNewBook = (Books)mBFBookList[i];
                    clsNewBook.BooksState = state;
                    mBFBookList.RemoveAt(i);
                    mBFBookList.Add(clsNewBook);
                }
                else
                {
                    mBFBookList.Add(obnovikListBook);
                }
            }
        }

        private void mCLSDataManage_argPageBackupProgress(int index, int value)
        {
            // Forwards the job's progress value to the row at the reported index.
            obnovikListItem[index].setBookProgress(value);
        }


        #endregion
        #endregion

        #region 控件事件  public void setSpritePageNumber(int iSpriteValue, string srcPath) / private void initSpritePageNumber(int iValue, string srcPath)
        private void palbtnClose_Click(object sender, EventArgs e)
        {
            // Ends the process immediately, as the FormClosed handler does.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        private void palbtnClose_MouseDown(object sender, MouseEventArgs e)
        {
            // The caption buttons swap between pressed, hover and normal images; both mouse-up and
            // mouse-leave restore the normal image.
            this.palbtnClose.BackgroundImage = ElroTo.Properties.Resources.zp_three_close_press;
        }

        private void palbtnClose_MouseEnter(object sender, EventArgs e)
        {
            this.palbtnClose.BackgroundImage = ElroTo.Properties.Resources.zp_three_close_hight;
        }

        private void palbtnClose_MouseLeave(object sender, EventArgs e)
        {
            this.palbtnClose.BackgroundImage = ElroTo.Properties.Resources.zp_three_close_normal;
        }

        private void palbtnClose_MouseUp(object sender, MouseEventArgs e)
        {
            this.palbtnClose.BackgroundImage = ElroTo.Properties.Resources.zp_three_close_normal;
        }

        private void palbtnMin_Click(object sender, EventArgs e)
        {
            // Focus moves to btnBrows before the form is minimized.
            this.btnBrows.Focus();
            this.WindowState = FormWindowState.Minimized;
        }

        private void palbtnMin_MouseDown(object sender, MouseEventArgs e)
        {
            this.palbtnMin.BackgroundImage = ElroTo.Properties.Resources.zp_three_min_press;
        }

        private void palbtnMin_MouseEnter(object sender, EventArgs e)
        {
            this.palbtnMin.BackgroundImage = ElroTo.Properties.Resources.zp_three_min_hight;
        }

        private void palbtnMin_MouseLeave(object sender, EventArgs e)
        {
            this.palbtnMin.BackgroundImage = ElroTo.Properties.Resources.zp_three_min_normal;
        }

        private void palbtnMin_MouseUp(object sender, MouseEventArgs e)
        {
            this.palbtnMin.BackgroundImage = ElroTo.Properties.Resources.zp_three_min_normal;
        }

        private void palbtnHelp_Click(object sender, EventArgs e)
        {
            this.palbtnHelp.Focus();
            // Opens a help window whose image is chosen from mStrOption.
            obnovikHelp help = new obnovikHelp();
            if (mStrOption == "还原")
            {
                help.setBackgroundImage(ElroTo.Properties.Resources.zp_help_reco);
            }
            else
            {
                help.setBackgroundImage(ElroTo.Properties.Resources.zp_help_backup);
            }
            help.Show();
        }

        private void palbtnHelp_MouseDown(object sender, MouseEventArgs e)
        {
            this.palbtnHelp.BackgroundImage = ElroTo.Properties.Resources.zp_three_help_press;
        }

        private void palbtnHelp_MouseEnter(object sender, EventArgs e)
        {
            this.palbtnHelp.BackgroundImage = ElroTo.Properties.Resources.zp_three_help_hight;
        }

        private void palbtnHelp_MouseLeave(object sender, EventArgs e)
        {
            this.palbtnHelp.BackgroundImage = ElroTo.Properties.Resources.zp_three_help_normal;
        }

        private void palbtnHelp_MouseUp(object sender, MouseEventArgs e)
        {
            this.palbtnHelp.BackgroundImage = ElroTo.Properties.Resources.zp_three_help_normal;
        }

        private void btnExcuse_MouseDown(object sender, MouseEventArgs e)
        {
            // Each mouse state swaps the shared base image and recomposes the action caption on
            // top of it.
            btnExcuseImage = ElroTo.Properties.Resources.zp_exe_press;
            GrapBtnString();
        }

        private void btnExcuse_MouseEnter(object sender, EventArgs e)
        {
            btnExcuseImage = ElroTo.Properties.Resources.zp_exe_hight;
            GrapBtnString();
        }

        private void btnExcuse_MouseLeave(object sender, EventArgs e)
        {
            btnExcuseImage = ElroTo.Properties.Resources.zp_exe_normal;
            GrapBtnString();
        }

        private void btnExcuse_MouseUp(object sender, MouseEventArgs e)
        {
            btnExcuseImage = ElroTo.Properties.Resources.zp_exe_normal;
            GrapBtnString();
        }

        private void btnBrows_MouseDown(object sender, MouseEventArgs e)
        {
            // The state image must be assigned before GrapBtnBroweString, which writes onto
            // whichever bitmap is current.
            btnBrows.BackgroundImage = ElroTo.Properties.Resources.zp_list_press;
            GrapBtnBroweString();
        }

        private void btnBrows_MouseEnter(object sender, EventArgs e)
        {
            btnBrows.BackgroundImage = ElroTo.Properties.Resources.zp_list_hight;
            GrapBtnBroweString();
        }

        private void btnBrows_MouseLeave(object sender, EventArgs e)
        {
            btnBrows.BackgroundImage = ElroTo.Properties.Resources.zp_list_normal;
            GrapBtnBroweString();
        }

        private void btnBrows_MouseUp(object sender, MouseEventArgs e)
        {
            btnBrows.BackgroundImage = ElroTo.Properties.Resources.zp_list_normal;
            GrapBtnBroweString();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Deletes the selected notebooks from their source database after a single
            // confirmation. It is refused when there are no rows, when nothing is selected, or
            // while a job is busy.
            btnDelete.Focus();
            if (obnovikListItem == null) { return; }
            if (obnovikListItem.Length == 0) { return; }

            bool isSelected = false;
            for (int i = 0; i < obnovikListItem.Length; i++)
            {
                if (obnovikListItem[i].getBookSelected())
                {
                    isSelected = true;
                    break;
                }
            }
            if (!isSelected)
            {
                MessageBox.Show("请选中记事本再进行删除操作", "提示");
                return;
            }
            if (mCLSDataManage.getState())
            {
                MessageBox.Show("操作正在进行，请稍后...");
                return;
            }
            bool isDelete = false;
            DialogResult dr = MessageBox.Show("确定要删除选中的记事本备份？", "删除", MessageBoxButtons.OKCancel);
            if (dr != DialogResult.OK) { return; }
            for (int i = 0; i < obnovikListItem.Length; i++)
            {
                if (obnovikListItem[i].getBookSelected())
                {
                    bool isPassed = true;
                    // Only T4V1 books with BookLock set ask for a password. Each attempt opens a
                    // new obnovikPassWord dialog built from BookData.
                    if (obnovikListItem[i].getBooks().BookModel == "T4V1" && obnovikListItem[i].getBooks().BookLock)
                    {
                        while (true)
                        {
                            obnovikPassWord aPassWord = new obnovikPassWord(obnovikListItem[i].getBooks().BookData, "请输入 " + obnovikListItem[i].getBooks().BookTitle + "  的密码");
                            aPassWord.ShowDialog();
                            // A null password with obnovikPassWord.mOk true means OK was pressed
                            // with no entry, so the user is asked again. A null password otherwise
                            // skips this book.
                            if (aPassWord.getPassWord() == null)
                            {
                                if (obnovikPassWord.mOk)
                                {

                                    MessageBox.Show("请输入密码！", "提示");

                                }
                                else
                                {
                                    isPassed = false;
                                    break;
                                }
                                continue;
                            }
                            else if (obnovikAppDef.getByteAgreement(aPassWord.getPassWord(), obnovikListItem[i].getBooks().BookLockKey))
                            {
                                // A matching password ends the loop and the book is deleted.
                                break;
                            }
                            // A wrong password offers another try; declining skips this book but
                            // carries on with the rest.
                            DialogResult dr2 = MessageBox.Show("输入错误，是否再次输入", "提示", MessageBoxButtons.YesNo);
                            if (dr2 != DialogResult.Yes)
                            {
                                isPassed = false;
                                break;
                            }
                        }
                    }
                    if (!isPassed) { continue; }

                    SQLiteLinks clsSQLLinks = new SQLiteLinks();

                    // Deletes by BookId from the book's own source path, which in restore mode is
                    // the local database.
                    clsSQLLinks.deleteBook(obnovikListItem[i].getBooks().BookId, obnovikListItem[i].getBooks().BookDataSrc);

                    isDelete = true;

                    // The remembered restore outcome for this book is dropped.
                    for (int j = 0; j < mHYBookList.Count; j++)
                    {
                        Books BooksItem = (Books)mHYBookList[j];
                        if (obnovikListItem[i].getBooks().BookId == BooksItem.BookId && obnovikListItem[i].getBooks().BookTitle == BooksItem.BookTitle)
                        {
                            mHYBookList.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
            // Any deletion rebuilds the restore list. clickRecoBtn does not change the backup tab,
            // so the tab is greyed out again here when no USB device is present.
            if (isDelete)
            {
                clickRecoBtn();
                if (!obnovikAppDef.getUSBState())
                {
                    picBtnBackup.BackgroundImage = ElroTo.Properties.Resources.zp_tab_backup_dismis;
                    picBtnBackup.Enabled = false;
                }
            }
        }

        private void btnDelete_MouseDown(object sender, MouseEventArgs e)
        {
            // The delete button's mouse states also set btnExcuseImage, so the action button's
            // next redraw uses whatever state was set here.
            this.btnExcuseImage = ElroTo.Properties.Resources.zp_exe_press;
            GrapBtnDeleteString();
        }

        private void btnDelete_MouseEnter(object sender, EventArgs e)
        {
            this.btnExcuseImage = ElroTo.Properties.Resources.zp_exe_hight;
            GrapBtnDeleteString();
        }

        private void btnDelete_MouseLeave(object sender, EventArgs e)
        {
            this.btnExcuseImage = ElroTo.Properties.Resources.zp_exe_normal;
            GrapBtnDeleteString();
        }

        private void btnDelete_MouseUp(object sender, MouseEventArgs e)
        {
            this.btnExcuseImage = ElroTo.Properties.Resources.zp_exe_normal;
            GrapBtnDeleteString();
        }

        private void obnovikMainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the form ends the process outright.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        private void pal_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void pal_Scroll(object sender, ScrollEventArgs e)
        {
            btnBrows.Focus();
        }

        private void obnovikMainForm_Paint(object sender, PaintEventArgs e)
        {

        }


        /// <summary>
        /// Background erasing is skipped. OnPaint covers the whole form with the background image
        /// instead, which, together with double buffering, avoids a separate erase pass.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.BackgroundImage != null)
            {
                // The image is stretched from its full pixel size to the form's Width and Height;
                // with no border, these equal the client area.
                e.Graphics.DrawImage(this.BackgroundImage, new Rectangle(0, 0, this.Width, this.Height), 0, 0, this.BackgroundImage.Width, this.BackgroundImage.Height, GraphicsUnit.Pixel);
            }
        }
        #endregion

    }
}
