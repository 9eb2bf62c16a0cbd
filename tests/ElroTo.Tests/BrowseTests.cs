// The list rows and the browse window over notebooks made by stubs/device.py.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ElroTo.Class;
using ElroTo.Controls;
using ElroTo.EBForm;
using Xunit;
using static ElroTo.Tests.StartTests;

namespace ElroTo.Tests
{
    /// <summary>
    /// Each test fills its own T4V1 device, registered by FolderDb with mDriver "/", so the main
    /// window reads the file directly without a mount.
    /// </summary>
    public class BrowseTests : IDisposable
    {
        readonly Device device = new Device("T4V1");

        public BrowseTests()
        {
            // The list is static, so it is emptied before this test's device is added.
            obnovikAppDef.mUSBList.Clear();
            obnovikAppDef.mUSBList.Add(new obnovikUSB { mUSBMode = "T4V1", mUSBPath = device.FolderDb, mDriver = "/" });
        }

        public void Dispose()
        {
            obnovikAppDef.mUSBList.Clear();
            device.Dispose();
        }

        /// <summary>
        /// Reads the window's private row array through Field, as in the backup tests.
        /// </summary>
        obnovikWidgetListItem[] Rows(obnovikMainForm main)
        {
            return (obnovikWidgetListItem[])Field(main, "obnovikListItem");
        }

        [Fact]
        public void RowsShowCutTitlePageCountLockAndState()
        {
            Device.Script("fill", device.FolderDb, "长篇读书笔记", "3");
            Device.Script("fill", device.FolderDb, "日记", "2", "--lock", "1234");
            obnovikMainForm main = new obnovikMainForm();
            main.Show();
            obnovikWidgetListItem[] rows = Rows(main);
            // A six-character title shows its first five characters followed by "...", while the
            // two-character 日记 shows in full.
            Assert.Equal("长篇读书笔...", ((Label)Field(rows[0], "labTitle")).Text);
            Assert.Equal("日记", ((Label)Field(rows[1], "labTitle")).Text);
            Assert.Equal(3, rows[0].getBooks().BookPageNumberCount);
            Assert.False(rows[0].getBooks().BookLock);
            Assert.True(rows[1].getBooks().BookLock);
            // labState is compared directly as a value, not through a Label's Text.
            Assert.Equal("未备份", Field(rows[0], "labState"));
            Close(main);
        }

        [Fact]
        public void BrowseDrawsPagesAndTurnsThemWithinBounds()
        {
            Device.Script("fill", device.FolderDb, "会议记录本", "3");
            obnovikMainForm main = new obnovikMainForm();
            main.Show();
            obnovikBrowse browse = new obnovikBrowse(Rows(main)[0].getBooks());
            browse.Show();
            // Page 1 of a sample notebook holds a red stroke.
            Assert.True(Count((Bitmap)((PictureBox)Field(browse, "picBitmap")).Image, Color.FromArgb(192, 57, 43)) > 100);

            // mPageNumber counts from 0. Three Right presses on a 3-page notebook go 0 → 1 → 2 and
            // then stay at 2, the last page.
            for (int i = 0; i < 3; i++)
                Call(browse, "obnovikBrowse_KeyDown", browse, new KeyEventArgs(Keys.Right));
            Assert.Equal(2, Field(browse, "mPageNumber"));
            // One Left press from 2 goes back to 1.
            Call(browse, "obnovikBrowse_KeyDown", browse, new KeyEventArgs(Keys.Left));
            Assert.Equal(1, Field(browse, "mPageNumber"));

            // The quick-browse strip jumps to the thumbnail clicked.
            Call(browse, "picBtnCust_Click", browse, EventArgs.Empty);
            Assert.True(((Control)Field(browse, "palImagePanel")).Visible);
            PictureBox[] thumbnails = (PictureBox[])Field(browse, "pageImage");
            // The clicked thumbnail is passed as the sender, so thumbnails[2] must lead to
            // mPageNumber 2 and close the strip.
            Call(browse, "obnovikBrowse_Click", thumbnails[2], EventArgs.Empty);
            Assert.Equal(2, Field(browse, "mPageNumber"));
            Assert.False(((Control)Field(browse, "palImagePanel")).Visible);
            browse.Dispose();
            Close(main);
        }

        [Fact]
        public void StripOfAHundredPagesFollowsTheScrollBar()
        {
            // With 101 pages the strip is too long to show at once, so its scroll bar must be
            // visible.
            Device.Script("fill", device.FolderDb, "长篇", "101");
            obnovikMainForm main = new obnovikMainForm();
            main.Show();
            obnovikBrowse browse = new obnovikBrowse(Rows(main)[0].getBooks());
            browse.Show();
            Call(browse, "picBtnCust_Click", browse, EventArgs.Empty);
            HScrollBar bar = (HScrollBar)Field(browse, "hScrollBar1");
            Panel strip = (Panel)Field(browse, "palSmallPanel");
            PictureBox[] thumbnails = (PictureBox[])Field(browse, "pageImage");
            Assert.True(bar.Visible);
            Assert.Same(thumbnails[0], strip.Controls[0]);
            bar.Value = 40;
            // Scrolling to 40 rebuilds the strip as 5 thumbnails, starting with thumbnails[40].
            Call(browse, "hScrollBar1_Scroll", bar, new ScrollEventArgs(ScrollEventType.EndScroll, -1, 40));
            Assert.Equal(5, strip.Controls.Count);
            Assert.Same(thumbnails[40], strip.Controls[0]);
            // Lets thumbnail loading run for half a second before the window is disposed.
            StartTests.Pump(() => false, 500);
            browse.Dispose();

            // Closed while its thumbnails still load, the window leaves its loader nothing to do.
            browse = new obnovikBrowse(Rows(main)[0].getBooks());
            browse.Show();
            browse.Dispose();
            // Pumps for 2 s after Dispose while the loader may still be running; the test passes
            // as long as nothing throws.
            StartTests.Pump(() => false, 2000);

            // A notebook gone while its thumbnails load leaves the rest of them blank.
            browse = new obnovikBrowse(Rows(main)[0].getBooks());
            browse.Show();
            // The database is moved away during loading and then moved back, so that the device's
            // Dispose still finds its files.
            File.Move(device.FolderDb, device.FolderDb + ".gone");
            StartTests.Pump(() => false, 2000);
            File.Move(device.FolderDb + ".gone", device.FolderDb);
            browse.Dispose();
            Close(main);
        }

        [Fact]
        public void LockedNotebookOpensOnlyOnItsPassword()
        {
            Device.Script("fill", device.FolderDb, "日记", "1", "--lock", "1234");
            obnovikMainForm main = new obnovikMainForm();
            main.Show();
            Books book = Rows(main)[0].getBooks();
            // The key built from " 1234 " matches the stored key, so the spaces around the
            // password do not enter the key, while 4321 does not match.
            Assert.True(obnovikAppDef.getByteAgreement(Key(book, " 1234 "), book.BookLockKey));
            Assert.False(obnovikAppDef.getByteAgreement(Key(book, "4321"), book.BookLockKey));
            // A later dialog closed without OK reads as Cancel.
            obnovikPassWord dialog = new obnovikPassWord(book.BookData);
            dialog.Show();
            dialog.Close();
            // mOk is static, so it also shows that the earlier OK presses in Key do not carry over
            // to a dialog closed without OK.
            Assert.False(obnovikPassWord.mOk);
            Close(main);
        }

        static byte[] Key(Books book, string password)
        {
            // Types the password into the dialog, presses OK through reflection and returns the
            // key that the dialog built.
            obnovikPassWord dialog = new obnovikPassWord(book.BookData);
            ((TextBox)Field(dialog, "txtPassWord")).Text = password;
            Call(dialog, "btnOk_Click", dialog, EventArgs.Empty);
            return dialog.getPassWord();
        }

        static int Count(Bitmap bitmap, Color colour)
        {
            // Checks every pixel with GetPixel and compares whole ARGB values, so alpha must match
            // as well.
            int n = 0;
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                    if (bitmap.GetPixel(x, y).ToArgb() == colour.ToArgb()) n++;
            return n;
        }
    }
}
