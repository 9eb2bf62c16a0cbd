// Backup, restore and delete through the main window's job queue, checked with SQL.
using System;
using System.Collections;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using ElroTo.Class;
using ElroTo.Controls;
using ElroTo.SQLite;
using Xunit;
using static ElroTo.Tests.StartTests;

namespace ElroTo.Tests
{
    /// <summary>
    /// Each test gets its own T4V1 Device and its own temp folder for backups. The static
    /// obnovikAppDef.mUSBList is emptied both before and after each test, so no test sees device
    /// entries left by another. Every window test registers its backup target with
    /// obnovikAppDef.writeFile before it builds obnovikMainForm.
    /// </summary>
    public class BackupTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts from a freshly made
        /// device folder.
        /// </summary>
        readonly Device device = new Device("T4V1");
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so each test's folder name is unique
        /// and holds only that test's files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "elroto-bak-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Removed in Dispose along with the rest of the per-test state, so it does not carry over
        /// into the next test.
        /// </summary>
        static readonly string Ini = Path.Combine(Application.StartupPath, "unte.ini");

        public BackupTests()
        {
            Directory.CreateDirectory(folder);
            // mUSBList is static and shared with the other test classes, so entries left by an
            // earlier test would otherwise show up as devices in this test's main window.
            obnovikAppDef.mUSBList.Clear();
        }

        public void Dispose()
        {
            obnovikAppDef.mUSBList.Clear();
            File.Delete(Ini);
            // Disposing the device pulls its mount first if a test left it plugged, and then
            // deletes the device's own folder.
            device.Dispose();
            // The delete is recursive, so it also removes the T4notepad.db backup and any
            // subfolders a test created.
            Directory.Delete(folder, true);
        }

        void UseDevice(string dbPath)
        {
            // Registers one device whose database is dbPath. Tests pass FolderDb to reach the file
            // directly, or DbPath after Plug to reach it through the mount.
            obnovikAppDef.mUSBList.Add(new obnovikUSB { mUSBMode = "T4V1", mUSBPath = dbPath, mDriver = "/" });
        }

        static obnovikWidgetListItem[] Rows(obnovikMainForm main)
        {
            // Reads the window's private obnovikListItem array through the reflection helper Field
            // from StartTests. The array holds one row per listed notebook, in list order.
            return (obnovikWidgetListItem[])Field(main, "obnovikListItem");
        }

        static bool Ended(obnovikWidgetListItem row)
        {
            // Only ok, faild and cancel_finish count as ended. waite, running and cancel do not,
            // so a row that has been asked to cancel is still waited on until it reports
            // cancel_finish.
            int state = row.getBooks().BooksState;
            return state == (int)bookState.ok || state == (int)bookState.faild || state == (int)bookState.cancel_finish;
        }

        static object Scalar(string db, string sql)
        {
            // Opens a new connection for every query, so each check reads what the job has written
            // so far. The using block closes the connection again before Dispose deletes the
            // folder.
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + db))
            {
                c.Open();
                // ExecuteScalar returns the first column of the first row. SQLite hands back
                // counts as long, which is why the expected values are written as 2L, 5L and so
                // on.
                return new SQLiteCommand(sql, c).ExecuteScalar();
            }
        }

        [Fact]
        public void BackupCopiesSelectedNotebooksWithTheirPages()
        {
            // The two fills give 3 + 2 = 5 pages, the total the page, page_number and datas counts
            // below expect. Only the second notebook is locked, with the password 1234.
            Device.Script("fill", device.FolderDb, "会议记录本", "3");
            Device.Script("fill", device.FolderDb, "日记", "2", "--lock", "1234");
            UseDevice(device.FolderDb);
            // Names the backup target before the main window is built; target below is the same
            // file.
            obnovikAppDef.writeFile(folder + @"\T4notepad.db");
            string target = Path.Combine(folder, "T4notepad.db");

            obnovikMainForm main = new obnovikMainForm();
            main.Show();
            // Choosing all rows and then executing queues both notebooks at once, rather than one
            // row click at a time.
            Call(main, "btnChooseAll_Click", main, EventArgs.Empty);
            Call(main, "btnExcuse_Click", main, EventArgs.Empty);
            obnovikWidgetListItem[] rows = Rows(main);
            // Pump keeps the UI message loop running for up to 15000 ms, until both rows have
            // ended or the time is up.
            Assert.True(Pump(() => Ended(rows[0]) && Ended(rows[1]), 15000));
            Assert.Equal((int)bookState.ok, rows[0].getBooks().BooksState);
            Assert.Equal((int)bookState.ok, rows[1].getBooks().BooksState);
            Assert.Equal(2L, Scalar(target, "select count(*) from books"));
            Assert.Equal(5L, Scalar(target, "select count(*) from pages"));
            // The join on both _id and book_id checks that every copied page also has a
            // page_number row pointing back at the same book.
            Assert.Equal(5L, Scalar(target, "select count(*) from page_number n join pages p on p._id = n._id and p.book_id = n.book_id"));
            Assert.Equal(5L, Scalar(target, "select count(*) from datas d join pages p on p._id = d.page_id"));
            // The untitled page 2 links to the copy of page 1 and takes its title.
            Assert.Equal("会议记录本 第1页", Scalar(target, "select p.title_text from pages p join page_number n on p._id = n._id where n.book_id = 1 and n.page_number = 2"));
            Assert.Equal(Scalar(target, "select _id from page_number where book_id = 1 and page_number = 1"),
                Scalar(target, "select link_page_number from page_number where book_id = 1 and page_number = 2"));
            // hex() lets the two binary lock keys be compared as text, so the locked notebook's
            // key must be copied byte for byte.
            Assert.Equal(Scalar(device.FolderDb, "select hex(lock_key) from books where _id = 2"), Scalar(target, "select hex(lock_key) from books where _id = 2"));

            // Close is the StartTests helper that shuts the window down after the checks.
            Close(main);
        }

        [Fact]
        public void BackupKeepsAnotherCopyOfTheTitleAndReplacesItsOwn()
        {
            Device.Script("fill", device.FolderDb, "会议记录本", "3");
            UseDevice(device.FolderDb);
            string target = Path.Combine(folder, "T4notepad.db");
            // The target starts as the empty database shipped beside the program. The two fills
            // then give it book 1 其他 with 1 page and book 2 会议记录本 with 2 pages, before any backup
            // runs.
            File.Copy(Path.Combine(Application.StartupPath, "T4notepad.db"), target);
            Device.Script("fill", target, "其他", "1");
            Device.Script("fill", target, "会议记录本", "2");
            obnovikAppDef.writeFile(folder + @"\T4notepad.db");
            obnovikMainForm main = new obnovikMainForm();
            main.Show();
            // The device holds only one notebook, so row 0 is its 3-page 会议记录本.
            obnovikWidgetListItem row = Rows(main)[0];

            // The target's 会议记录本 has another id: it is kept, and the target's book 1 moves aside.
            Call(main, "ListItemClick", "0");
            // A single row click starts a backup of that row alone, and the test waits for it to
            // end.
            Assert.True(Pump(() => Ended(row), 10000));
            Assert.Equal((int)bookState.ok, row.getBooks().BooksState);
            // Ordered by _id: 1 is the device's 会议记录本, 2 is the target's own 会议记录本 kept under its
            // id, and 3 is 其他, moved aside from id 1.
            Assert.Equal("会议记录本|会议记录本|其他", Scalar(target, "select group_concat(title, '|') from (select title from books order by _id)"));
            // The 1-page 其他 now sits under id 3, which shows its pages moved together with the
            // book.
            Assert.Equal(1L, Scalar(target, "select count(*) from pages where book_id = 3"));
            Assert.Equal(3L, Scalar(target, "select count(*) from pages where book_id = 1"));

            // Now the copy with the same id is replaced.
            Call(main, "ListItemClick", "0");
            Assert.True(Pump(() => Ended(row), 10000));
            // The second run leaves 3 books and 3 + 2 + 1 = 6 pages and page_number rows. The copy
            // under id 1 was therefore replaced in place, not added again.
            Assert.Equal(3L, Scalar(target, "select count(*) from books"));
            Assert.Equal(6L, Scalar(target, "select count(*) from pages"));
            Assert.Equal(6L, Scalar(target, "select count(*) from page_number"));
            Close(main);
        }

        [Fact]
        public void CancellingARunningRowStopsItsCopy()
        {
            // Each notebook has 30 pages, so each copy takes long enough to be cancelled part-way
            // through.
            Device.Script("fill", device.FolderDb, "长篇", "30");
            Device.Script("fill", device.FolderDb, "短篇", "30");
            UseDevice(device.FolderDb);
            obnovikAppDef.writeFile(folder + @"\T4notepad.db");
            obnovikMainForm main = new obnovikMainForm();
            main.Show();
            obnovikWidgetListItem row = Rows(main)[0];
            // A click on an idle row starts its job; clicking the same row again while it is
            // queued or running cancels it.
            Call(main, "ListItemClick", "0");
            // The test waits until the row is running and then one more second, so that some pages
            // have already been copied before the cancel.
            Assert.True(Pump(() => row.getBooks().BooksState == (int)bookState.running, 2000));
            Pump(() => false, 1000);
            Call(main, "ListItemClick", "0");
            Assert.True(Pump(() => Ended(row), 5000));
            Assert.Equal((int)bookState.cancel_finish, row.getBooks().BooksState);
            // A count below 30 shows that the copy stopped before it finished.
            Assert.True((long)Scalar(Path.Combine(folder, "T4notepad.db"), "select count(*) from pages") < 30);

            // Another row cancelled before its copy has begun.
            row = Rows(main)[1];
            Call(main, "ListItemClick", "1");
            // The second click arrives at once, while the row is still queued, and the row must
            // still end in cancel_finish.
            Call(main, "ListItemClick", "1");
            Assert.True(Pump(() => Ended(row), 3000));
            Assert.Equal((int)bookState.cancel_finish, row.getBooks().BooksState);
            Close(main);
        }

        [Fact]
        public void PullingTheDeviceOutFailsTheRunningRow()
        {
            Device.Script("fill", device.FolderDb, "长篇", "10");
            // Plug mounts the device folder at MountPoint, and UseDevice points at DbPath through
            // that mount. Pull therefore takes the database away under the running job.
            device.Plug();
            UseDevice(device.DbPath);
            obnovikAppDef.writeFile(folder + @"\T4notepad.db");
            obnovikMainForm main = new obnovikMainForm();
            main.Show();
            obnovikWidgetListItem row = Rows(main)[0];
            Call(main, "ListItemClick", "0");
            Pump(() => false, 1000);
            // As the login form's pull handler does.
            device.Pull();
            obnovikAppDef.mUSBList.Clear();
            // setUSBState, called after the list is emptied, is how the window learns that the
            // device is gone.
            main.setUSBState();
            Assert.True(Pump(() => row.getBooks().BooksState == (int)bookState.faild, 5000));
            // The window goes back to restore once the job has ended, and the outcome is kept
            // for the backup list.
            Assert.True(Pump(() => "还原".Equals(Field(main, "mStrOption")), 3000));
            // The first entry of mBFBookList must still hold faild after the window has switched
            // modes.
            Assert.Equal((int)bookState.faild, ((Books)((ArrayList)Field(main, "mBFBookList"))[0]).BooksState);
            Close(main);
        }

        [Fact]
        public void PullingTheDeviceOutDuringARestoreWritesNothingToIt()
        {
            string backup = Path.Combine(folder, "T4notepad.db");
            // The backup file is the empty shipped database with one 10-page notebook added, so it
            // lists exactly one row to restore.
            File.Copy(Path.Combine(Application.StartupPath, "T4notepad.db"), backup);
            Device.Script("fill", backup, "长篇", "10");
            device.Plug();
            UseDevice(device.DbPath);
            obnovikAppDef.writeFile(folder + @"\T4notepad.db");
            obnovikMainForm main = new obnovikMainForm();
            main.Show();
            // ebnPanelReco_Click switches the window to its restore list, which is built from the
            // backup file; the test waits until that list has its one row.
            Call(main, "ebnPanelReco_Click", main, EventArgs.Empty);
            Assert.True(Pump(() => Rows(main).Length == 1, 2000));
            obnovikWidgetListItem row = Rows(main)[0];
            Call(main, "ListItemClick", "0");
            Pump(() => false, 1000);
            device.Pull();
            Assert.True(Pump(() => Ended(row), 5000));
            Assert.Equal((int)bookState.faild, row.getBooks().BooksState);
            // The device database has no books at all, so the failed restore wrote nothing to it.
            Assert.Equal(0L, Scalar(device.FolderDb, "select count(*) from books"));
            Close(main);
        }

        [Fact]
        public void RestoreOfAVersion1DatabaseConvertsItsLockData()
        {
            // The T3V1 device's database serves as a backup in the older layout, and writeFile
            // names it as the backup path.
            Device t3 = new Device("T3V1");
            try
            {
                Device.Script("fill", t3.FolderDb, "课堂笔记", "2");
                Device.Script("fill", device.FolderDb, "设备上的本子", "1");
                UseDevice(device.FolderDb);
                obnovikAppDef.writeFile(t3.FolderDb);
                obnovikMainForm main = new obnovikMainForm();
                main.Show();
                Call(main, "ebnPanelReco_Click", main, EventArgs.Empty);
                // Waiting on BookModel shows that the restore list has been filled from the T3
                // file, not from the T4 device.
                Assert.True(Pump(() => Rows(main)[0].getBooks().BookModel == "T3V1", 2000));
                Call(main, "btnChooseAll_Click", main, EventArgs.Empty);
                Call(main, "btnExcuse_Click", main, EventArgs.Empty);
                obnovikWidgetListItem row = Rows(main)[0];
                Assert.True(Pump(() => Ended(row), 10000));
                Assert.Equal((int)bookState.ok, row.getBooks().BooksState);
                // The device's own notebook 1 moves aside for the restored one.
                Assert.Equal("设备上的本子", Scalar(device.FolderDb, "select title from books where _id = 2"));
                Assert.Equal(1L, Scalar(device.FolderDb, "select count(*) from pages where book_id = 2"));
                // Expected values: lock 0, thumbnail_id 1, template_title_id 0, and a 16-byte
                // lock_key, the length of the digest that obnovikMD5.md5rawUTF8 returns.
                Assert.Equal("0|1|0|16", Scalar(device.FolderDb, "select lock || '|' || thumbnail_id || '|' || template_title_id || '|' || length(lock_key) from books where title = '课堂笔记'"));
                Assert.Equal(2L, Scalar(device.FolderDb, "select count(*) from pages where book_id = 1"));
                Close(main);
            }
            finally
            {
                // finally disposes the second device even when an assert fails; the class's own
                // device is left to Dispose.
                t3.Dispose();
            }
        }

        [Fact]
        public void RestoreToAFolderUsesTheNotepadDbInsideIt()
        {
            UseDevice(device.FolderDb);
            Directory.CreateDirectory(Path.Combine(folder, "a"));
            // Given a folder, "还原" and true, CheckFile creates notepad.db inside that folder and
            // returns it as mFilePath with mValue true.
            obnovikFileStruce seeded = obnovikFile.CheckFile(folder + @"\a", "还原", true);
            Assert.True(seeded.mValue);
            Assert.Equal(folder + @"\a\notepad.db", seeded.mFilePath);
            Assert.True(File.Exists(Path.Combine(folder, "a", "notepad.db")));

            // A notepad.db already there is kept as it is.
            File.AppendAllText(Path.Combine(folder, "a", "notepad.db"), "kept");
            // The appended "kept" marker must survive the second call, which shows that an
            // existing file is not created again.
            Assert.True(obnovikFile.CheckFile(folder + @"\a", "还原", true).mValue);
            Assert.EndsWith("kept", File.ReadAllText(Path.Combine(folder, "a", "notepad.db")));
        }

        [Fact]
        public void DeletingANotebookLeavesNoneOfItsPages()
        {
            Device.Script("fill", device.FolderDb, "一", "2");
            Device.Script("fill", device.FolderDb, "二", "3");
            // Deleting book 1 removes 一 and its 2 pages. What is left is 二 with 3 rows in each of
            // pages, page_number and datas.
            new SQLiteLinks().deleteBook(1, device.FolderDb);
            Assert.Equal(1L, Scalar(device.FolderDb, "select count(*) from books"));
            Assert.Equal(3L, Scalar(device.FolderDb, "select count(*) from pages"));
            Assert.Equal(3L, Scalar(device.FolderDb, "select count(*) from page_number"));
            Assert.Equal(3L, Scalar(device.FolderDb, "select count(*) from datas"));
        }
    }
}
