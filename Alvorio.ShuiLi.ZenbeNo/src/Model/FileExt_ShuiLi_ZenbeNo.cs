/*
 * Holds the tender and bid file extensions plus a target path, and builds the bid file as a zip of
 * every file in the target's folder that ends with the tender extension. Callers set fileName
 * before calling CompressFiles. Success or failure is reported only through the two events, since
 * exceptions are swallowed.
 */
using Alvorio.WPF.ShuiLi.Common;
using Alvorio.WPF.ShuiLi.Core;
using System;
using System.IO;
using System.IO.Compression;
using System.Windows;

namespace Alvorio.ShuiLi.ZenbeNo.Model
{
    /// <summary>
    /// 文件扩展名类
    /// </summary>
    public class FileExt_ShuiLi_ZenbeNo
    {
        /// <summary>
        /// 招标文件扩展名
        /// </summary>
        public string WaterProjectCode = ".ZjsLiZB";
        /// <summary>
        /// 投标文件扩展名
        /// </summary>
        public string WaterLandCode = ".ZjsLiTB";
        /// <summary>
        /// 当前文件扩展名
        /// </summary>
        private string curExtValue = string.Empty;
        /// <summary>
        /// 当前扩展名Get/Set方法
        /// </summary>
        public string curExt
        {
            get { return curExtValue; }
            set { curExtValue = value; }
        }
        /// <summary>
        /// 投标版文件路径
        /// </summary>
        private string fileNameValue = string.Empty;
        /// <summary>
        /// 投标版文件路径Get/Set方法
        /// </summary>
        public string fileName
        {
            get { return fileNameValue; }
            set { fileNameValue = value; }
        }
        /// <summary>
        /// 投标版文件生成完成
        /// </summary>
        public event Action FileExtCompleted;
        /// <summary>
        /// 投标版文件生成失败
        /// </summary>
        public event Action FileExtFailed;

        /// <summary>
        /// 把投标版文件所在目录下的招标文件压缩成投标版文件，已有的同名文件被替换
        /// </summary>
        public void CompressFiles()
        {
            try
            {
                string folder = Path.GetDirectoryName(fileName);
                // An existing file at the target path is removed first, because Create mode fails
                // on an archive that already exists.
                if (File.Exists(fileName))
                    File.Delete(fileName);
                using (ZipArchive zip = ZipFile.Open(fileName, ZipArchiveMode.Create))
                {
                    // Only the target's own folder is searched, and entries are flat, named by
                    // file name alone.
                    foreach (string file in Directory.GetFiles(folder, "*" + WaterProjectCode))
                    {
                        zip.CreateEntryFromFile(file, Path.GetFileName(file));
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while deleting, opening or adding raises FileExtFailed and
                // returns. FileExtCompleted therefore fires only after the archive closes without
                // error.
                if (FileExtFailed != null)
                    FileExtFailed();
                return;
            }
            if (FileExtCompleted != null)
                FileExtCompleted();
        }
    }
}
