// The start and the device jobs: detection, the main window's modes, the help window, the kept
// path and the seeded templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ElroTo.Class;
using ElroTo.Controls;
using ElroTo.USB;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElroTo.Tests
{
    /// <summary>
    /// Drives the program's start-up and device handling through its real forms, reaching private
    /// fields and handlers by reflection through Field and Call instead of clicking. The tests
    /// share the static list obnovikAppDef.mUSBList and the unte.ini file in the startup folder,
    /// which are cleared before and after each test; with parallel runs turned off for the
    /// assembly, this keeps one test's devices or kept path from leaking into the next. Results
    /// that arrive later, such as daemon events or windows changed by posted work, are awaited with
    /// Pump, which keeps the message loop running meanwhile. Main windows are released through
    /// Close, and Dismissing answers message boxes so a modal box cannot stall a test.
    /// </summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// Deleted around every test, so the kept-path test starts with no file here.
        /// </summary>
        static readonly string Ini = Path.Combine(Application.StartupPath, "unte.ini");

        /// <summary>
        /// xUnit builds a new instance per test, so this runs before each test and Dispose runs
        /// after it, even when the test fails.
        /// </summary>
        public StartTests()
        {
            obnovikAppDef.mUSBList.Clear();
            File.Delete(Ini);
        }

        public void Dispose()
        {
            obnovikAppDef.mUSBList.Clear();
            File.Delete(Ini);
        }

        /// <summary>
        /// Finds only non-public instance fields; a wrong name makes GetField return null, so the
        /// call fails with a NullReferenceException rather than returning null.
        /// </summary>
        internal static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Args are passed as given, so handlers need their sender and EventArgs, and parameterless
        /// methods get an empty array.
        /// </summary>
        internal static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        /// <summary>Pumps messages until the condition holds or the time runs out.</summary>
        internal static bool Pump(Func<bool> done, int ms)
        {
            // Each round handles pending messages and then sleeps 20 ms, so an 8000 ms limit
            // allows about 400 rounds.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // Checks once more after the loop, so a condition that came true during the last round
            // still counts.
            return done();
        }

        [Fact]
        public void DaemonReportsADevicePluggedInAndPulledOut()
        {
            using (Device device = new Device("T4V1"))
            {
                Daemon daemon = new Daemon();
                DaemonEventArgs plugged = null, pulled = null;
                daemon.PlugDriver += (s, e) => plugged = e;
                daemon.PullDriver += (s, e) => pulled = e;
                daemon.Start();
                try
                {
                    Thread.Sleep(500);
                    device.Plug();
                    // The handlers only store their event args; Pump polls for them while the
                    // message loop keeps running.
                    Assert.True(Pump(() => plugged != null, 8000));
                    Assert.Equal("T4V1", plugged.SerialNumber);
                    Assert.Equal(device.MountPoint, plugged.LogicalDisk);
                    device.Pull();
                    Assert.True(Pump(() => pulled != null, 8000));
                    Assert.Equal(device.MountPoint, pulled.LogicalDisk);
                }
                finally
                {
                    // Runs even when an assert throws, so the daemon does not outlive this test.
                    daemon.Abort();
                }
            }
        }

        [Fact]
        public void StartWithADeviceOpensBackupOnItsDatabase()
        {
            using (Device device = new Device("T3V1"))
            {
                device.Plug();
                obnovikLogin login = new obnovikLogin();
                // Runs the device check directly; the login form's timer is not started.
                Call(login, "TestingUSB");
                // Its timer would open a second main window and start the daemon.
                login.Dispose();
                Assert.Equal("T3V1", obnovikAppDef.getUSBMode());
                Assert.Equal(device.DbPath, obnovikAppDef.getUSBPath());

                // With a device registered, the window opens in backup mode on that device's
                // database with backup enabled.
                obnovikMainForm main = new obnovikMainForm();
                main.Show();
                Assert.Equal("备份", Field(main, "mStrOption"));
                Assert.Equal(device.DbPath, Field(main, "mSrcDataPath"));
                Assert.True(((Control)Field(main, "picBtnBackup")).Enabled);
                Close(main);
            }
        }

        [Fact]
        public void StartWithoutADeviceShowsRestoreAndHelpUntilOneIsPluggedIn()
        {
            obnovikLogin login = new obnovikLogin();
            // Invoking the tick by hand creates the main window, kept in the mainForm field, which
            // the test then inspects.
            Call(login, "timer1_Tick", login, EventArgs.Empty);
            try
            {
                obnovikMainForm main = (obnovikMainForm)Field(login, "mainForm");
                Assert.Equal("还原", Field(main, "mStrOption"));
                Assert.False(((Control)Field(main, "picBtnBackup")).Enabled);
                Assert.NotNull(Open<obnovikHelp>());

                // The daemon's plug event reaches the main window through the login form.
                Call(login, "onPlugDriver", login, new DaemonEventArgs("T4V1", "/media/none"));
                // The help window closes and backup becomes enabled through posted work, so both
                // are polled rather than checked at once.
                Assert.True(Pump(() => Open<obnovikHelp>() == null, 3000));
                Assert.True(Pump(() => ((Control)Field(main, "picBtnBackup")).Enabled, 2000));

                // Pulled out in backup mode, the window goes back to restore.
                Call(main, "ebnPanelBackup_Click", main, EventArgs.Empty);
                Assert.Equal("备份", Field(main, "mStrOption"));
                // A pull in backup mode must turn backup off and switch the option back to the
                // restore string.
                Call(login, "onPullDriver", login, new DaemonEventArgs("T4V1", "/media/none"));
                Assert.True(Pump(() => !((Control)Field(main, "picBtnBackup")).Enabled, 2000));
                Assert.Equal("还原", Field(main, "mStrOption"));
                Close(main);
            }
            finally
            {
                ((Daemon)Field(login, "daemonThread")).Abort();
                login.Dispose();
            }
        }

        [Fact]
        public void HelpButtonShowsThePictureOfTheCurrentMode()
        {
            // A registered entry makes the window open in backup mode without real hardware; the
            // path is never read here.
            obnovikAppDef.mUSBList.Add(new obnovikUSB { mUSBMode = "T4V1", mUSBPath = "/media/none/notepad.db" });
            obnovikMainForm main = new obnovikMainForm();
            main.Show();
            Call(main, "palbtnHelp_Click", main, EventArgs.Empty);
            obnovikHelp help = Open<obnovikHelp>();
            // Only the top-left pixel is compared, so this tells the pictures apart only while the
            // backup and restore images differ at that pixel.
            Assert.Equal(Properties.Resources.zp_help_backup.GetPixel(0, 0), ((Bitmap)help.BackgroundImage).GetPixel(0, 0));
            help.Close();
            Call(main, "ebnPanelReco_Click", main, EventArgs.Empty);
            Call(main, "palbtnHelp_Click", main, EventArgs.Empty);
            help = Open<obnovikHelp>();
            Assert.Equal(Properties.Resources.zp_help_reco.GetPixel(0, 0), ((Bitmap)help.BackgroundImage).GetPixel(0, 0));
            help.Close();
            Close(main);
        }

        [Fact]
        public void RestoreListsTheKeptDatabaseAndItsPathAtTheNextStart()
        {
            // With unte.ini deleted by the constructor, readFile is expected to return this value.
            Assert.Equal("2.0.0.0", obnovikAppDef.readFile());
            // A fresh GUID name keeps the copy apart from other runs.
            string db = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            File.Copy(Path.Combine(Application.StartupPath, "T4notepad.db"), db);
            // The two fill calls are why the list panel below must hold exactly two controls.
            Device.Script("fill", db, "第一本", "1");
            Device.Script("fill", db, "第二本", "1");
            obnovikAppDef.writeFile(db);
            Assert.Equal(db, obnovikAppDef.readFile());

            obnovikMainForm main = new obnovikMainForm();
            main.Show();
            Assert.Equal(db, ((RichTextBox)Field(main, "richTextBox1")).Text);
            Assert.Equal(2, ((Panel)Field(main, "pal")).Controls.Count);
            Close(main);
            File.Delete(db);

            // A kept path that cannot be read is reported, and the window still opens.
            obnovikAppDef.writeFile("");
            main = new obnovikMainForm();
            // Showing must raise exactly one message box for the unreadable path, which Dismissing
            // closes so Show can return.
            Assert.Single(Dismissing(() => main.Show()));
            Assert.True(main.Enabled);
            Close(main);
        }

        [Fact]
        public void BackupFolderChosenWithSlashesGetsTheModelsDatabase()
        {
            obnovikAppDef.mUSBList.Add(new obnovikUSB { mUSBMode = "T4V1", mUSBPath = "/media/none/notepad.db" });
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // Called with false and a folder that does not exist, CheckFile still accepts the
            // choice and returns a file path.
            obnovikFileStruce chosen = obnovikFile.CheckFile(folder, "备份", false);
            Assert.True(chosen.mValue);
            // Expects a backslash join and a file name starting with T4, matching the registered
            // T4V1 device.
            Assert.Equal(folder + @"\T4notepad.db", chosen.mFilePath);
            Assert.Equal(chosen.mFilePath, obnovikAppDef.readFile());
            // At run time the missing database is seeded from the template.
            Assert.True(obnovikFile.CheckFile(chosen.mFilePath, "备份", true).mValue);
            // The seeded copy must appear in the chosen folder; the recursive delete below removes
            // it.
            Assert.True(File.Exists(Path.Combine(folder, "T4notepad.db")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TemplatesAreSeededOnceAndLaterStartsGoOn()
        {
            string old = Environment.CurrentDirectory;
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // CreatFile's relative paths now resolve inside the temp folder, so the real working
            // folder is left untouched.
            Environment.CurrentDirectory = dir;
            try
            {
                obnovikFile.CreatFile();
                // Path.Combine keeps dir in front only where "C:/Edata/..." is not a rooted path,
                // as on Unix-like systems; the marker lets the second run prove the file was not
                // replaced.
                File.AppendAllText(Path.Combine(dir, "C:/Edata/T4notepad.db"), "kept");
                // The second run must leave the marked file alone while the T3 template still
                // exists.
                obnovikFile.CreatFile();
                Assert.True(File.Exists(Path.Combine(dir, "C:/Edata/T3notepad.db")));
                Assert.EndsWith("kept", File.ReadAllText(Path.Combine(dir, "C:/Edata/T4notepad.db")));
            }
            finally
            {
                // Restored before the delete so later tests resolve relative paths against the
                // original folder.
                Environment.CurrentDirectory = old;
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Lets a list rebuild that a mode change posted finish, then drops the window without
        /// closing it, since closing the main window ends the process.
        /// </summary>
        internal static void Close(Form main)
        {
            // The condition is always false, so this always runs the full 300 ms of message
            // handling.
            Pump(() => false, 300);
            main.Hide();
            main.Dispose();
        }

        /// <summary>Runs act, closing each message box it shows, and returns their captions.</summary>
        internal static List<string> Dismissing(Action act)
        {
            List<string> captions = new List<string>();
            // A Windows Forms timer ticks on the UI thread only while messages are pumped, which a
            // modal box's own loop does during act.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Finds boxes by the type name MessageBoxForm in Application.OpenForms; where
                // boxes do not appear there, nothing is caught. The return closes at most one box
                // per tick, so three boxes take three ticks.
                foreach (Form f in Application.OpenForms)
                    if (f.GetType().Name == "MessageBoxForm") { captions.Add(f.Text); f.Close(); return; }
            };
            timer.Start();
            // The timer is disposed even when act throws, so it cannot close boxes shown later.
            try { act(); }
            finally { timer.Dispose(); }
            return captions;
        }

        /// <summary>
        /// Returns the first open form of type T, or null when none is open; tests poll for null to
        /// see that a window closed.
        /// </summary>
        internal static T Open<T>() where T : Form
        {
            foreach (Form f in Application.OpenForms)
                if (f is T) return (T)f;
            return null;
        }
    }
}
