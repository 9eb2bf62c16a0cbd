/*
 * Holds the extension, description, icon path and program path for one file-type association; the
 * one-argument constructor fills only the extension.
 */
namespace ElroTo.Class
{
    public class FileTypeRegInfo
    {
        public string ExtendName;   //扩展名
        public string Description;  //描述
        public string IcoPath;      //图标文件路径
        public string ExePath;      //执行程序路径
        public FileTypeRegInfo()
        {
        }
        public FileTypeRegInfo(string extendName)
        {
            ExtendName = extendName;
        }
    }  
}
