/*
 * Splash form that shows the logo and records the devices already connected, then opens the main
 * form after a two-second timer tick and hides itself. A help window appears if no device is
 * present. After that, a Daemon reports drives being plugged in or pulled out. The handlers add or
 * remove obnovikUSB entries in the shared obnovikAppDef.mUSBList, and on the UI thread they ask the main
 * form to refresh its USB state.
 */
namespace ElroTo
{
    using ElroTo.Class;
    using ElroTo.USB;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class obnovikLogin : Form
    {
        private Daemon daemonThread = new Daemon();
        /// <summary>
        /// True until the first timer tick has created and shown the main form.
        /// </summary>
        private bool mFrist = true;
        private obnovikMainForm mainForm;
        #region Designer
        private IContainer components;

        private Timer timer1;
        #endregion
        public obnovikLogin()
        {
            this.InitializeComponent();
            this.initNewSize();
        }

        /// <summary>
        /// The form is resized to the logo bitmap. TestingUSB fills the device list before the
        /// timer fires, so the main form starts with the devices already connected.
        /// </summary>
        private void obnovikLogin_Load(object sender, EventArgs e)
        {
            Bitmap bitmap = ElroTo.Properties.Resources.zp_logo;
            base.Width = bitmap.Width;
            base.Height = bitmap.Height;
            base.BackgroundImage = bitmap;
            this.TestingUSB();
            obnovikFile.CreatFile();
            this.initBackground();
        }

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The timer is enabled with a 2000 ms interval, so its single tick comes about two seconds
        /// after the form is created.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.timer1 = new Timer(this.components);
            base.SuspendLayout();
            this.timer1.Enabled = true;
            this.timer1.Interval = 2000;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackgroundImage = ElroTo.Properties.Resources.zp_logo;
            base.ClientSize = new Size(611, 341);
            base.ControlBox = false;
            base.DoubleBuffered = true;
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "obnovikLogin";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "初始化";
            base.Load += new EventHandler(this.obnovikLogin_Load);
            base.ResumeLayout(false);
        }
        #endregion
        private void initBackground()
        {
        }

        private void initNewSize()
        {
            // The same size the designer sets; Load later replaces it with the logo size.
            base.ClientSize = new Size(611, 341);
        }

        private void onPlugDriver(object sender, DaemonEventArgs args)
        {
            obnovikUSB t = new obnovikUSB();
            t.mUSBCon = true;
            // The first four characters of the serial number choose the model, and the model
            // chooses the database path on that drive. Other models get no path but are still
            // added to the list.
            t.mUSBMode = args.SerialNumber.ToString().Substring(0, 4);
            // The argument only travels through the re-invoke; both calls just refresh the main
            // form's USB state.
            this.setHelpForm(false);
            switch (t.mUSBMode)
            {
                case "T4V1":
                    t.mUSBPath = args.LogicalDisk.ToString() + @"\AppFiles\com.melbevan.notepad\notepad.db";
                    break;

                case "T3V1":
                    t.mUSBPath = args.LogicalDisk.ToString() + @"\eben\com.melbevan.notepad\notepad.db";
                    break;
            }
            t.mDriver = args.LogicalDisk.ToString();
            obnovikAppDef.mUSBList.Add(t);
            this.setHelpForm(true);
        }

        private void onPullDriver(object sender, DaemonEventArgs args)
        {
            ArrayList mUSBList = obnovikAppDef.mUSBList;
            for (int i = 0; i < mUSBList.Count; i++)
            {
                obnovikUSB usb = (obnovikUSB) mUSBList[i];
                // An entry is matched by the drive string recorded when the device was added.
                if (usb.mDriver == args.LogicalDisk)
                {
                    obnovikAppDef.mUSBList.Remove(usb);
                    this.setHelpForm(true);
                }
            }
        }

        /// <summary>
        /// When called off the UI thread, this re-queues itself there with BeginInvoke. Until the
        /// main form exists it does nothing.
        /// </summary>
        private void setHelpForm(bool value)
        {
            if (base.InvokeRequired)
            {
                setCallBack method = new setCallBack(this.setHelpForm);
                base.BeginInvoke(method, new object[] { value });
            }
            else if (this.mainForm != null)
            {
                this.mainForm.setUSBState();
            }
        }

        private void TestingUSB()
        {
            // Each key is a serial number and each value a drive string. The value is compared
            // with the start of a drive name, for example "E:" with "E:\".
            Hashtable diskDrivers = Driver.GetDiskDrivers();
            foreach (DictionaryEntry entry in diskDrivers)
            {
                obnovikUSB usb = new obnovikUSB();
                usb.mUSBCon = true;
                usb.mUSBMode = entry.Key.ToString().Substring(0, 4);
                switch (usb.mUSBMode)
                {
                    case "T4V1":
                        usb.mUSBPath = entry.Value.ToString() + @"\AppFiles\com.melbevan.notepad\notepad.db";
                        break;

                    case "T3V1":
                        usb.mUSBPath = entry.Value.ToString() + @"\eben\com.melbevan.notepad\notepad.db";
                        break;
                }
                usb.mDriver = entry.Value.ToString();
                DriveInfo[] drives = DriveInfo.GetDrives();
                foreach (DriveInfo info in drives)
                {
                    // A device is listed only if its drive is present and ready.
                    if (info.Name.StartsWith(entry.Value.ToString()) && info.IsReady)
                    {
                        obnovikAppDef.mUSBList.Add(usb);
                    }
                }
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is switched off on the first tick, so this body runs once and the daemon
            // handlers are attached only once.
            this.timer1.Enabled = false;
            if (this.mFrist)
            {
                this.mainForm = new obnovikMainForm();
                this.mainForm.Show();
                base.Hide();
                this.mFrist = false;
            }
            if (!obnovikAppDef.getUSBState())
            {
                obnovikHelp help = new obnovikHelp();
                help.setTimeUSB();
                help.Show();
            }
            this.daemonThread.PlugDriver += new EventHandler<DaemonEventArgs>(this.onPlugDriver);
            this.daemonThread.PullDriver += new EventHandler<DaemonEventArgs>(this.onPullDriver);
            this.daemonThread.Start();
        }

        public delegate void setCallBack(bool value);
    }
}
