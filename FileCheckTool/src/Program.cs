/*
 * Reads file entries from FileConfing.xml beside the executable, computes an MD5 hash for each
 * entry marked for checking, and writes one "TxtPath:hash" line per entry to MD5.txt in the same
 * folder. Main parses the XML into FileConfing objects, resolves each FilePath against rootPath,
 * and hashes it with GetMD5HashFromFile. Lines collect in one StringBuilder, so MD5.txt is written
 * only after every listed file has been found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using System.IO;

namespace FileCheckTool
{
    class Program
    {
        static void Main(string[] args)
        {
            #region  说明
            /*
             MD5 文件内格式：
             文件相对路径:文件的Md5码
             例：
             scripts/boot.js:d672cae22494e90bd8a974aca11118c3
            */
            #endregion

            string basePath = AppDomain.CurrentDomain.BaseDirectory;
            Console.WriteLine("正在生成MD5文件...");
            // Strips the "\Data\公用" segment so file paths resolve from the install root rather
            // than this tool's folder; if the segment is absent, rootPath stays equal to basePath.
            string rootPath = basePath.Replace(@"\Data\公用", "");
            string ConfingPath = basePath + @"\FileConfing.xml";
            if (!File.Exists(ConfingPath))
            {
                Console.WriteLine(ConfingPath + " 配置文件不存在");
                Console.ReadKey();
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(ConfingPath);
            // Reparses the old root's inner XML, so its single child element becomes the new
            // document root; the loops below then pick up the File elements directly under that
            // element.
            xmlDoc.LoadXml(xmlDoc.DocumentElement.InnerXml);
            var Nodes = xmlDoc.ChildNodes;
            List<FileConfing> Files = new List<FileConfing>();
            foreach (XmlNode groupNode in Nodes)
            {
                XmlElement group = (XmlElement)groupNode;
                var fileNodes = group.ChildNodes;
                foreach (XmlNode fileNode in fileNodes)
                {
                    // Each File element must carry FilePath, TxtPath and NeedCheck attributes,
                    // because all three are read without a presence check.
                    if (fileNode.Name == "File")
                        Files.Add(new FileConfing(fileNode.Attributes["FilePath"].Value, fileNode.Attributes["TxtPath"].Value, fileNode.Attributes["NeedCheck"].Value));
                }
            }

            StringBuilder sb = new StringBuilder();
            // Entries whose NeedCheck is false are parsed but never hashed or written.
            foreach (var file in Files.Where(o => o.NeedCheck == true))
            {
                // The first missing file ends the run before MD5.txt is opened, so an earlier
                // MD5.txt stays as it was.
                if (!File.Exists(rootPath + "\\" + file.FilePath))
                {
                    Console.WriteLine(rootPath + "\\" + file.FilePath + " 文件不存在");
                    Console.ReadKey();
                    return;
                }
                string md5Str = GetMD5HashFromFile(rootPath + "\\" + file.FilePath);
                // The key written is TxtPath, not the local FilePath, and each line ends with
                // CRLF.
                sb.Append(file.TxtPath + ":" + md5Str + "\r\n");
            }

            // FileMode.Create replaces any existing MD5.txt; it goes under basePath, not rootPath.
            using (FileStream fs = new FileStream(basePath + "\\MD5.txt", FileMode.Create))
            {
                StreamWriter sw = new StreamWriter(fs);
                sw.Write(sb.ToString());
                // The writer is never disposed, so this Flush is what pushes its buffered text
                // into fs before the using block closes the stream.
                sw.Flush();
            }

            Console.WriteLine("生成完成");
            Console.ReadKey();
        }

        /// <summary>
        /// 取得Md5字符串
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                // FileShare.ReadWrite lets hashing proceed even while another process holds the
                // file open for writing.
                FileStream file = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // Each byte becomes two lowercase hex digits, for example 0x0A becomes "0a",
                    // so the 16-byte MD5 yields a 32-character string.
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that keeps only the original
                // message.
                throw new Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
            }
        }

        #region 自定义类
        /// <summary>
        /// Holds one File entry from the config, built from its three attribute strings.
        /// </summary>
        public class FileConfing
        {
            /// <summary>
            /// 文件路径
            /// </summary>
            private string _filepath;
            public string FilePath
            {
                get { return _filepath; }
                set { _filepath = value; }
            }

            /// <summary>
            /// Md5文件路径
            /// </summary>
            private string _txtpath;
            public string TxtPath
            {
                get { return _txtpath; }
                set { _txtpath = value; }
            }

            /// <summary>
            /// 是否需要在CheckFile中检查
            /// </summary>
            private bool _needcheck;
            public bool NeedCheck
            {
                get { return _needcheck; }
                set { _needcheck = value; }
            }

            public FileConfing(string _FilePath, string _TxtPath, string _NeedCheck)
            {
                FilePath = _FilePath;
                TxtPath = _TxtPath;
                // Convert.ToBoolean accepts "true" or "false" in any letter case; other text such
                // as "1" throws FormatException.
                NeedCheck = Convert.ToBoolean(_NeedCheck);
            }
        }
        #endregion
    }
}
