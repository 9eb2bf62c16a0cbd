/*
 * Detects disk drives appearing and disappearing by polling on a background thread. Start launches
 * one worker, which takes a first snapshot from Driver.GetDiskDrivers; drives present at that
 * moment raise no event. Every three seconds it takes a new snapshot and compares keys. New keys
 * raise PlugDriver and vanished keys raise PullDriver, each with the entry's key and value.
 * Handlers run on the worker thread, so handlers that touch forms must marshal to the UI thread.
 */
using System;
using System.Threading;
using System.Management;
using System.Collections;
using System.IO;

namespace ElroTo.USB
{
    class Daemon
    {
        private Thread mThread;
        private Hashtable mDiskDrivers;

        public event EventHandler<DaemonEventArgs> PlugDriver;
        public event EventHandler<DaemonEventArgs> PullDriver;
        #region 线程

        /// <summary>
        /// Does nothing while a worker exists, so calling it twice starts only one thread. The
        /// worker is a background thread, so it does not keep the process alive.
        /// </summary>
        public void Start()
        {
            if (mThread == null)
            {
                mThread = new Thread(Worker);
                mThread.IsBackground = true;
                mThread.Start();
            }
        }

        public void Abort()
        {
            if (mThread != null)
            {
                mThread.Abort();
                mThread = null;
            }
        }

        private void Worker()
        {
            mDiskDrivers = Driver.GetDiskDrivers();
            while (true)
            {
                try
                {
                    Thread.Sleep(3000);
                    CompareDiskDrivers();
                }
                catch (ThreadAbortException) // Thread.Abort
                {
                    break;
                }
                catch (Exception exc)
                {
                    String oErr = exc.Message;
                }
            }
        }

        private void CompareDiskDrivers()
        {
            Hashtable temp = Driver.GetDiskDrivers();
            foreach (DictionaryEntry entry in temp)
            {
                if (!mDiskDrivers.Contains(entry.Key))
                {
                    EventHandler<DaemonEventArgs> handler = PlugDriver;
                    if (handler != null)
                    {
                        DriveInfo[] oDriveInfo = DriveInfo.GetDrives();
                        foreach (DriveInfo oInfo in oDriveInfo)
                        {
                            // PlugDriver is raised only when a ready drive's name starts with the
                            // entry's value, such as E:. Because the snapshot is
                            // replaced anyway, a key whose drive was not yet ready raises
                            // PlugDriver at most on the poll where it first appears.
                            if (oInfo.Name.StartsWith(entry.Value.ToString()) && oInfo.IsReady == true)
                            {
                                handler(this, new DaemonEventArgs(entry.Key.ToString(), entry.Value.ToString()));
                            }
                        }
                    }
                }
            }

            foreach (DictionaryEntry entry in mDiskDrivers)
            {
                if (!temp.Contains(entry.Key))
                {
                    // Removal is raised without checking drive readiness, since the drive is
                    // already gone.
                    EventHandler<DaemonEventArgs> handler = PullDriver;
                    if (handler != null)
                        handler(this, new DaemonEventArgs(entry.Key.ToString(), entry.Value.ToString()));
                }
            }

            mDiskDrivers = temp;
        } 
        #endregion
    }

    class DaemonEventArgs : EventArgs
    {
        private readonly string mSerialNumber;
        private readonly string mLogicalDistk;

        public DaemonEventArgs(string serialNumber, string logicalDisk)
        {
            mSerialNumber = serialNumber;
            mLogicalDistk = logicalDisk;
        }

        public string SerialNumber
        {
            get { return mSerialNumber; }
        }

        public string LogicalDisk
        {
            get { return mLogicalDistk; }
        }
    }
}
