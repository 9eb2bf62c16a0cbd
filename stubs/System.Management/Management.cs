/*
 * Stand-in for the part of WMI that ElroTo.USB.Driver queries, answered from the drives mounted on
 * this machine. Each ready drive is a Win32_DiskDrive whose Index is its place in the drive list
 * and whose PNPDeviceID is the text of the file .pnpdeviceid at the drive's root (a device
 * stand-in holds one), and one Win32_LogicalDiskToPartition row maps its partition to a logical
 * disk whose DeviceID is the mount point.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly Dictionary<string, object> mProperties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { return mProperties[propertyName]; }
            set { mProperties[propertyName] = value; }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> mObjects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            mObjects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return mObjects.GetEnumerator();
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string mClass;

        /// <summary>
        /// Takes a "SELECT * FROM class" query; the class is the word after FROM.
        /// </summary>
        public ManagementObjectSearcher(string queryString)
        {
            string[] words = queryString.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            mClass = words[words.Length - 1];
        }

        public ManagementObjectCollection Get()
        {
            List<ManagementObject> result = new List<ManagementObject>();
            DriveInfo[] drives = DriveInfo.GetDrives();
            for (int i = 0; i < drives.Length; i++)
            {
                if (!drives[i].IsReady)
                    continue;
                ManagementObject mo = new ManagementObject();
                switch (mClass)
                {
                    case "Win32_DiskDrive":
                        string idFile = Path.Combine(drives[i].Name, ".pnpdeviceid");
                        mo["PNPDeviceID"] = File.Exists(idFile) ? File.ReadAllText(idFile).Trim() : "STORAGE\\VOLUME\\" + drives[i].DriveFormat;
                        mo["Index"] = (uint)i;
                        break;
                    case "Win32_LogicalDiskToPartition":
                        mo["Antecedent"] = "\\\\.\\root\\cimv2:Win32_DiskPartition.DeviceID=\"Disk #" + i + ", Partition #0\"";
                        mo["Dependent"] = "\\\\.\\root\\cimv2:Win32_LogicalDisk.DeviceID=\"" + drives[i].Name + "\"";
                        break;
                    default:
                        continue;
                }
                result.Add(mo);
            }
            return new ManagementObjectCollection(result);
        }

        public void Dispose()
        {
        }
    }
}
