/*
 * Works out where a notebook database file lives for backup or restore, from whether a device is
 * attached and which model obnovikAppDef reports. CheckFile dispatches by model and option to
 * back or reco, and both fill the obnovikFileStruce passed by ref. When the target file is
 * missing, both take a folder from the path and may seed a model-specific template database copied
 * from the application folder. CreatFile seeds both templates under C:\Edata, returnFileOn tests
 * whether a file exists, and SaveReg writes a shell open command under the classes root.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace ElroTo.Class
{
    /// <summary>
    /// 文件实体
    /// </summary>
    class obnovikFileStruce
    {
        /// <summary>
        /// 地址
        /// </summary>
        public string mFilePath;

        /// <summary>
        /// 存在否
        /// </summary>
        public bool mValue;
    }
    /// <summary>
    /// 数据库文件处理
    /// </summary>
    class obnovikFile
    {
        /// <summary>
        /// 检查文件（EBENPC2012-12-6）
        /// </summary>
        /// <param name="tarPath">指定文件路径</param>
        /// <param name="sOption">备份还是还原</param>
        /// <param name="bs"></param>
        /// <returns></returns>
        public static obnovikFileStruce CheckFile(string tarPath,string sOption,bool bs)
        {
            // The result defaults to not-found with an empty path. Callers get exactly that when
            // no device is present, when the model is neither T3V1 nor T4V1, or when the option
            // matches neither string.
            obnovikFileStruce mRetE = new obnovikFileStruce();
            mRetE.mValue = false;
            mRetE.mFilePath = "";

            if (!obnovikAppDef.getUSBState())
            {
                return mRetE;
            }

            switch(obnovikAppDef.getUSBMode())
            {
                case "T3V1":
                    {
                        // The restore option goes to reco and the backup option to back. Both
                        // model cases make the same calls, and the model only matters later, when
                        // back and reco choose which template to copy.
                        if (sOption == "还原")
                        {
                            reco(tarPath, ref mRetE, bs);
                        }
                        if (sOption == "备份")
                        {
                            back(tarPath, ref mRetE, bs);
                        }
                    }
                    break;
                case "T4V1":
                    {
                        if (sOption == "还原")
                        {
                            reco(tarPath, ref mRetE, bs);
                        }
                        if (sOption == "备份")
                        {
                            back(tarPath, ref mRetE, bs);
                        }
                    }
                    break;
            }

            return mRetE;
        }
        
        /// <summary>
        /// 备份数据库
        /// </summary>
        /// <param name="tarPath">指定文件路径</param>
        /// <param name="bs">备份</param>
        /// <param name="ebFile">文件实体</param>
        private static void back(string tarPath, ref obnovikFileStruce ebFile,bool bs)
        {
            try
            {
                string mPath = "";

                // An existing file is used as it is. Otherwise tarPath is treated either as a
                // folder or as a file path whose last segment contains notepad.db, in which case
                // only the folder part is kept.
                FileInfo fi = new FileInfo(tarPath);
                if (fi.Exists)
                {
                    mPath = tarPath;
                }
                else
                {
                    // For example, "D:\bak\notepad.db" splits into three parts and the last one
                    // contains notepad.db, so mFolder becomes "D:\bak\". A path with no backslash
                    // or slash leaves mPath empty, and the result then stays not-found.
                    string[] mParts = tarPath.Split('\\', '/');
                    if (mParts.Length > 1)
                    {
                        string mFolder = "";
                        if (mParts[mParts.Length - 1].Contains("notepad.db"))
                        {
                            for (int i = 0; i < mParts.Length - 1; i++)
                            {
                                mFolder = mFolder + mParts[i] + "\\";
                            }
                        }
                        else
                        {
                            mFolder = tarPath;
                        }

                        // Makes sure mFolder ends with a backslash so a file name can be appended
                        // directly, and creates the folder if it is absent.
                        if (mFolder.Substring(mFolder.Length - 1, 1) != "\\")
                        {
                            mFolder = mFolder + "\\";
                        }
                        if (!Directory.Exists(mFolder))
                            Directory.CreateDirectory(mFolder);

                        // The backup file name depends on the model: T3notepad.db or T4notepad.db
                        // rather than plain notepad.db. Any other model leaves mPath empty.
                        switch (obnovikAppDef.getUSBMode())
                        {
                            case "T3V1":
                                {
                                    mPath = mFolder + "T3notepad.db";
                                    // With bs set, a missing backup file is first seeded from the
                                    // template in the application folder. CopyTo with false never
                                    // overwrites, and the copy only runs when the target is
                                    // absent.
                                    if (bs)
                                    {
                                        fi = new FileInfo(mPath);
                                        if (!fi.Exists)
                                        {
                                            fi = new FileInfo(Application.StartupPath + "\\T3notepad.db");
                                            fi.CopyTo(mFolder + "T3notepad.db", false);
                                        }
                                    }
                                }
                                break;
                            case "T4V1":
                                {
                                    mPath = mFolder + "T4notepad.db";
                                    if (bs)
                                    {
                                        fi = new FileInfo(mPath);
                                        if (!fi.Exists)
                                        {
                                            fi = new FileInfo(Application.StartupPath + "\\T4notepad.db");
                                            fi.CopyTo(mFolder + "T4notepad.db", false);
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
                // Reached only when no exception was thrown. Any exception or an empty path leaves
                // ebFile at its not-found defaults, and writeFile is not called.
                if (mPath == "") { return; }
                ebFile.mValue = true;
                ebFile.mFilePath = mPath;
                obnovikAppDef.writeFile(mPath);
            }
            catch
            {
                
            }
        }
        /// <summary>
        /// 还原数据库
        /// </summary>
        /// <param name="tarPath">指定文件路径</param>
        /// <param name="bs">还原</param>
        /// <param name="ebFile">文件实体</param>
        private static void reco(string tarPath, ref obnovikFileStruce ebFile,bool bs)
        {
            try
            {
                string mPath = "";

                FileInfo fi = new FileInfo(tarPath);

                // Unlike back, reco first requires obnovikAppDef.getUSBIn. When it returns false,
                // the result stays not-found.
                if (!obnovikAppDef.getUSBIn())
                {
                    return;
                }

                if (fi.Exists)
                {
                    mPath = tarPath;
                }
                else
                {
                    // Takes the folder the same way back does, with a trailing backslash so that
                    // notepad.db is appended inside it, but creates no folder.
                    string[] mParts = tarPath.Split('\\');
                    if (mParts.Length > 1)
                    {
                        string mFolder = "";
                        if (mParts[mParts.Length - 1].Contains("notepad.db"))
                        {
                            for (int i = 0; i < mParts.Length - 1; i++)
                            {
                                mFolder = mFolder + mParts[i] + "\\";
                            }
                        }
                        else
                        {
                            mFolder = tarPath;
                        }
                        if (mFolder.Substring(mFolder.Length - 1, 1) != "\\")
                        {
                            mFolder = mFolder + "\\";
                        }
                        // With bs set and no notepad.db in the folder yet, the model's template is
                        // copied there under that generic name; an existing one is used as it is.
                        if (bs && !returnFileOn(mFolder + "notepad.db"))
                        {
                            switch (obnovikAppDef.getUSBMode())
                            {
                                case "T3V1":
                                    {
                                        fi = new FileInfo(Application.StartupPath + "\\T3notepad.db");
                                        fi.CopyTo(mFolder + "notepad.db", false);
                                    }
                                    break;
                                case "T4V1":
                                    {
                                        fi = new FileInfo(Application.StartupPath + "\\T4notepad.db");
                                        fi.CopyTo(mFolder + "notepad.db", false);
                                    }
                                    break;
                            }
                        }
                        mPath = mFolder + "notepad.db";
                    }
                }
                ebFile.mValue = true;
                ebFile.mFilePath = mPath;
            }
            catch(System.IO.IOException ioe)
            {
                string a = ioe.Message;

            }
        }
        /// <summary>
        /// 检查文件目录是否存在（EBENPC2012-12-6）
        /// </summary>
        /// <param name="str">检查的目录路径</param>
        private static void checkFile(string str)
        {
            // Creates the folder only when it does not already exist.
            if (Directory.Exists(str))
                return;
            Directory.CreateDirectory(str);
        }

        /// <summary>
        /// 创建指定文件
        /// </summary>
        public static void CreatFile()
        {
            #region 创建T3的笔记数据库
            // Each block copies its template into C:\Edata without overwriting an existing copy.
            // The second block always finds the folder already made by the first, so only its
            // file-existence check applies.
            string mNewPath = Path.GetFullPath("C:\\Edata");
            if (Directory.Exists(mNewPath))
            {
                if (!File.Exists(mNewPath + "\\T3notepad.db"))
                {
                    FileInfo fi = new FileInfo(Application.StartupPath + "\\T3notepad.db");
                    fi.CopyTo(mNewPath + "\\T3notepad.db", false);
                }
            }
            else
            {
                Directory.CreateDirectory(mNewPath);
                FileInfo fi = new FileInfo(Application.StartupPath + "\\T3notepad.db");
                fi.CopyTo(mNewPath + "\\T3notepad.db", false);
            }
            #endregion


            #region 创建T4的笔记数据库
            string mNewPath1 = Path.GetFullPath("C:\\Edata");
            if (Directory.Exists(mNewPath1))
            {
                if (!File.Exists(mNewPath1 + "\\T4notepad.db"))
                {
                    FileInfo fi = new FileInfo(Application.StartupPath + "\\T4notepad.db");
                    fi.CopyTo(mNewPath1 + "\\T4notepad.db", false);
                }
            }
            else
            {
                Directory.CreateDirectory(mNewPath1);
                FileInfo fi = new FileInfo(Application.StartupPath + "\\T4notepad.db");
                fi.CopyTo(mNewPath1 + "\\T4notepad.db", false);
            }
            #endregion
        }

        /// <summary>
        /// 返回文件存在状态（EBENPC2012-12-6）
        /// </summary>
        public static bool returnFileOn(string filePath)
        {
            FileInfo fi = new FileInfo(filePath);
            if (fi.Exists)
                return true;
            return false;
        }
        /// <summary>
        /// 注册表（EBENPC2012-12-6）
        /// </summary>
        /// <param name="p_Filename"></param>
        /// <param name="p_FileTypeName"></param>
        public static void SaveReg(string p_Filename, string p_FileTypeName)
        {
            // Works directly under HKEY_CLASSES_ROOT, which it opens writable, so it needs write
            // access there. The p_FileTypeName key is recreated with its default value set to
            // Exec, and Exec is rebuilt as Exec\shell\open\command.
            Microsoft.Win32.RegistryKey myRegistryKey;

            //use the ClassesRoot to set details
            myRegistryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("", true);
            //check if the item has already been added
            Microsoft.Win32.RegistryKey myRegistrySubKey = myRegistryKey.OpenSubKey(p_FileTypeName);


            // An existing p_FileTypeName key is deleted first. DeleteSubKey throws if that key has
            // subkeys of its own.
            if (myRegistrySubKey != null)
            {
                myRegistryKey.DeleteSubKey(p_FileTypeName, true);
            }
            //create our own file type
            myRegistryKey.CreateSubKey(p_FileTypeName);
            //open out file type
            myRegistrySubKey = myRegistryKey.OpenSubKey(p_FileTypeName, true);
            myRegistrySubKey.SetValue("", "Exec");

            //open command folder
            //check if its already there and delete
            myRegistrySubKey = myRegistryKey.OpenSubKey("Exec", true);
            // Exec and its whole subtree are removed before being rebuilt, so no earlier command
            // values remain.
            if (myRegistrySubKey != null)
            {
                myRegistryKey.DeleteSubKeyTree("Exec");
            }
            //crestye very structured tree
            myRegistryKey.CreateSubKey("Exec");
            myRegistrySubKey = myRegistryKey.OpenSubKey("Exec", true);
            myRegistrySubKey.CreateSubKey("shell");
            myRegistrySubKey = myRegistrySubKey.OpenSubKey("shell", true);
            myRegistrySubKey.CreateSubKey("open");
            myRegistrySubKey = myRegistrySubKey.OpenSubKey("open", true);
            myRegistrySubKey.CreateSubKey("command");
            myRegistrySubKey = myRegistrySubKey.OpenSubKey("command", true);
            // Wraps the program name and the %1 placeholder in quotes; the shell replaces %1 with
            // the opened file's path. For example, p_Filename "app.exe" gives "app.exe" "%1".
            String tempString = "\"" + p_Filename + "\" \"%1\"";
            myRegistrySubKey.SetValue("", tempString);
        }
       
    }
}
