using Alvorio.WPF.ShuiLi.Common;
using Alvorio.WPF.ShuiLi.Core;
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
            // Returns an empty string until set; no check ties the value to either of the two
            // extensions above.
            get { return curExtValue; }
            // Any string is accepted, including null, so callers comparing against the extensions
            // must allow for that.
            set { curExtValue = value; }
        }
    }
}
