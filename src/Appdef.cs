/*
 * Gathers static helpers shared across the program. These are a timestamp formatter, a debug file
 * that bytes are appended to and read back from, a bitmap outline tracer, an ini value kept beside
 * the executable, a byte array comparison, and queries over a shared list of connected devices.
 * The device queries only read mUSBList, whose entries are obnovikUSB records, and they treat its
 * first entry as the current device. The smaller classes hold database column names for the
 * notebook and page tables, and the per-device record.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using ElroTo;
using System.Management;
using ElroTo.USB;
using System.Security.Cryptography;



namespace ElroTo
{
    class obnovikAppDef
    {
        public static bool mUSBCon = false;
        public static String mUSBPath = "";
        public static String mUSBMode = "";
        public static bool ebHelpClose = true;
        public static ArrayList mUSBList = new ArrayList();

        [DllImport("kernel32")]
        extern private static int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        [DllImport("kernel32")]
        extern private static int WritePrivateProfileString(string section, string key, string def, string filePath);
        
        public static int mMainForm_X = 0;
        public static int mMainForm_Y = 0;
        /// <summary>
        /// Takes milliseconds since the epoch in local time. Appending four zeros to the decimal
        /// text multiplies by 10000, which turns milliseconds into 100-nanosecond TimeSpan ticks,
        /// so 1000 becomes 10000000 ticks, or one second. The result is year-month-day with no zero
        /// padding, such as 2-digit or 1-digit months as they fall.
        /// </summary>
        public static String getLinuxTime(long timeStamp)
        {
            System.DateTime dt_1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            long lTime = long.Parse(timeStamp + "0000");
            TimeSpan toNow = new TimeSpan(lTime);
            DateTime dateTime = dt_1970.Add(toNow);
            return dateTime.Year+"-"+dateTime.Month +"-"+dateTime.Day;
        }

        /// <summary>
        /// A null filename is replaced by a fixed default file before the null-buffer check, so a
        /// null buffer writes nothing whatever the filename. The file is opened or created and the
        /// position is moved to its end, so each call appends rather than overwrites.
        /// </summary>
        public static void setCreatBinFile(byte[] buffer, string filename)
        {
            if (filename == null)
            {
                filename = @"D:\Error121212121.bin";
            }
            if (buffer == null)
            {
                return;
            }
            FileStream knFileStream = new FileStream(filename, FileMode.OpenOrCreate);
            BinaryWriter w = new BinaryWriter(knFileStream);
            knFileStream.Position = knFileStream.Length;
            knFileStream.Write(buffer, 0, buffer.Length);
            w.Close();
            knFileStream.Close();
        }

        /// <summary>
        /// Encodes with Encoding.Default, the same encoding getCreatBinFile decodes with, so text
        /// written here reads back unchanged on the same machine.
        /// </summary>
        public static void setCreatBinFile(string str)
        {
            byte[] buffer = Encoding.Default.GetBytes(str);
            setCreatBinFile(buffer, null);
        }

        /// <summary>
        /// Reads the whole default debug file and closes it again; throws if it does not exist,
        /// because FileMode.Open does not create it.
        /// </summary>
        public static string getCreatBinFile()
        {
            Stream mFileStream = new FileStream(@"D:\Error121212121.bin", FileMode.Open);
            Byte[] buffer = new Byte[mFileStream.Length];
            mFileStream.Read(buffer, 0, buffer.Length);
            mFileStream.Close();
            return Encoding.Default.GetString(buffer);
        }
        //获得区域
        public static GraphicsPath getGraphicsPath(Bitmap bitmap)
        {
            GraphicsPath oPath = new GraphicsPath();
            Color oColor = bitmap.GetPixel(0, 0);
            int x = 0;
            for (int y = 0; y < bitmap.Height; y++)
            {
                x = 0;
                for (int xo = 0; xo < bitmap.Width; xo++)
                {
                    if (bitmap.GetPixel(xo, y) != oColor)
                    {
                        x = xo;
                        int z = x;
                        for (; z < bitmap.Width; z++)
                        {
                            if (bitmap.GetPixel(z, y) == oColor)
                            {
                                break;
                            }
                        }
                        oPath.AddRectangle(new Rectangle(x, y, z - x, 1));
                        // Jumping to z lets the loop's increment skip past the background pixel
                        // that ended the run, or past the row end when the run reached the last
                        // column.
                        xo = z;
                    }
                }
            }
            return oPath;
        }

        //获取屏幕分辨率
        public static Size getDis()
        {
            return SystemInformation.PrimaryMonitorSize;
        }
        /// <summary>
        /// Stores the value under section LP, key P of unte.ini in the startup directory, the same
        /// place readFile reads from.
        /// </summary>
        public static void writeFile(string str)
        {
            String oFile = Application.StartupPath + "\\unte.ini";
            String vSection = "LP";
            String vNames = "P";
            String vValue = str;
            WritePrivateProfileString(vSection, vNames, vValue, oFile);
        }
        public static string readFile()
        {
            StringBuilder temp = new StringBuilder(255);
            String oFile = Application.StartupPath + "\\unte.ini";
            String rSection = "LP";
            String rNames = "P";
            String vDefault = "2.0.0.0";
            GetPrivateProfileString(rSection, rNames, vDefault, temp, 255, oFile);
            return temp.ToString();
        }

        public static bool getUSBState()
        {
            if (mUSBList.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false when either array is null or the lengths differ, and true for two empty
        /// arrays. Otherwise it stops at the first differing byte.
        /// </summary>
        public static bool getByteAgreement(byte[] bufferSrc, byte[] bufferTar)
        {
            bool result = false;
            if (bufferSrc == null || bufferTar == null)
            {
                return result;
            }
            if (bufferSrc.Length == bufferTar.Length)
            {
                result = true;
                for (int i = 0; i < bufferTar.Length; i++)
                {
                    if (bufferSrc[i] != bufferTar[i])
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        public static String getUSBPath()
        {

            if (mUSBList.Count > 0)
            {
                obnovikUSB oUSB = (obnovikUSB)mUSBList[0];
                return oUSB.mUSBPath;
            }
            return null;
        }

        public static String getUSBMode()
        {
            if (mUSBList.Count > 0)
            {
                obnovikUSB oUSB = (obnovikUSB)mUSBList[0];
                return oUSB.mUSBMode;
            }
            return null;
        }

        /// <summary>
        /// Compares only the first character of the stored path with each drive's letter, and the
        /// drive must also report IsReady. A stored path that is empty or null gives false without
        /// enumerating drives.
        /// </summary>
        public static bool getUSBIn()
        {
            bool bResult = false;
            if (getUSBPath() != null && getUSBPath().Length > 0)
            {
                DriveInfo[] oDriveInfo = DriveInfo.GetDrives();
                foreach (DriveInfo oInfo in oDriveInfo)
                {
                    if (oInfo.Name.Substring(0, 1) == getUSBPath().Substring(0, 1) && oInfo.IsReady == true)
                    {
                        bResult = true;
                        break;
                    }
                }
                return bResult;
            }
            return false;
        }
    }

    class obnovikAppBooks
    {
        //数据库中的表的几个字段定义 
        public static String M_BOOK_ID = "_id";
        public static String M_BOOK_TITLE = "title";
        public static String M_BOOK_DATA = "book_date";
        public static String M_BOOK_LABEL = "label";
        public static String M_BOOK_THUMBNAIL_ID = "thumbnail_id";
        public static String M_BOOK_TEMPLATE_TITLE_ID = "template_title_id";
        public static String M_BOOK_LOCK = "lock";
        public static String M_BOOK_LOCK_KEY = "lock_key";
    }

    class obnovikAppPages
    {
        //数据库中的表的几个定义
        public static String M_PAGE_ID = "_id";
        public static String M_PAGE_TITLE = "title_text";
        public static String M_PAGE_CONTENT = "content";
        public static String M_PAGE_IMAGE_BUFFER = "image_buffer";
        public static String M_PAGE_TEXT_BUFFER = "text_buffer";
        public static String M_PAGE_PAGENUMBER = "page_number";
        public static String M_PAGE_DATE = "page_date";
        public static String M_PAGE_THUMBNAIL = "thumbnail";
        public static String M_PAGE_MODIFIED_TIME = "modified_time";
    }

    /// <summary>
    /// One connected device's record. mUSBList holds these, and only the first entry's path and
    /// mode are read by the static queries.
    /// </summary>
    class obnovikUSB
    {
        public bool mUSBCon = false;
        public String mUSBPath = "";
        public String mUSBMode = "";
        public String mDriver = "";
    }
}
