/*
 * Specializes the CreateXml export for one region. It exposes the shared Common and fz helpers
 * under their concrete types, hands this object's log to ComposeFactory's static service log, and
 * writes that log's debug entries next to a generated XML file. Every section-writing and accept
 * override here has an empty body, so the base class's calls into them add no elements and read
 * nothing. The two that return values give fixed results.
 */
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Xml;
using ComposeFactory;
using DotZLib;
using Interface;
using Alvorio.ShuiLi.ZenbeNo.FunctionCore;
using Alvorio.WPF.ShuiLi.Common;
using Alvorio.WPF.ShuiLi.Core;
using Alvorio.WPF.ShuiLi.Model;
using Alvorio.WPF.ShuiLi.ViewModel.Ztb;
using Alvorio.WPF.ShuiLi.View;
using Alvorio.WPF.ShuiLi.Print;

namespace Alvorio.ShuiLi.ZenbeNo.ViewModel.Ztb
{
    public class CreateXml_ShuiLi_HuNan : CreateXml
    {

        #region Init
        /// <summary>
        /// Uses an as-cast, so it yields null instead of throwing when Common is null or of another
        /// type.
        /// </summary>
        private CommonFunctions_ShuiLi_ZenbeNo _Common
        {
            get
            {
                return Common as CommonFunctions_ShuiLi_ZenbeNo;
            }
        }

        /// <summary>
        /// Same as-cast for fz: a different runtime type gives null here, not an exception.
        /// </summary>
        private FzFunctions _fz
        {
            get
            {
                return fz as FzFunctions;
            }
        }
        #endregion


        /// <summary>
        /// Assigns a static property, so every user of ComposeFactory.ServiceLog shares this log,
        /// not only this instance.
        /// </summary>
        public void InitLog()
        {
            ComposeFactory.ServiceLog.LogInfo = log;
        }

        /// <summary>
        /// A null or empty path is treated as a failed XML build: it shows the failure message and
        /// exports no log.
        /// </summary>
        public void SaveLog(string xmlPath)
        {
            // 导出日志
            if (xmlPath == null || xmlPath == string.Empty)
            {
                MessageBox.Show("生成xml失败");
                return;
            }

            // For example, C:\out\a.xml gives directory C:\out and log path C:\out\CUplog.log.
            // GetFileName then turns that back into CUplog.log, so the log always gets that fixed
            // name beside the XML.
            string path = System.IO.Path.GetDirectoryName(xmlPath);
            string logPath = path + @"\CUplog.log";
            string filename = System.IO.Path.GetFileName(logPath);
            // Only Debug-type entries are exported, into that directory under that file name.
            ComposeFactory.ServiceLog.Instance.ExportLogs(ComposeFactory.ServiceLog.LogType.Debug, path, filename);
        }

        /// <summary>
        /// Empty body, so this subclass adds no project summary section.
        /// </summary>
        public override void Create_Gcxmzjb_Bz(ZaoJia_Property _Gc)
        {
        }


        #region 组成部分一

        public override void Create_Gcflb_Bz(ZaoJia_Property _Gc)
        {
        }
        #endregion

        #region 组成部分二

        public override void Create_Qdmx_Bz(ZaoJia_GC_Zhys lstZhys, XmlElement xmlQdmx, ZaoJia_Property gc)
        {
        }



        public override void Create_Csmx_Bz(ZaoJia_Property _Gc, ZaoJia_GC_Zhys csxm, XmlElement xmlCsxmMx)
        {
        }



        public override void Create_ZhdjZcMx_Bz(ZaoJia_Property _Gc, ZaoJia_GC_Jjcx Jjcx, ZaoJia_GC_Zhys zhys, XmlElement xmlZhdjZc)
        {
        }

        public override void Create_ZTbgyjx_Bz(ZaoJia_Property _Gc)
        {
        }
        #endregion

        #region 组成部分三

        public override void Create_Rcjhz_Bz(ZaoJia_Property _Gc)
        {
        }

        public override void Create_Qdxrcjhl_Bz(ZaoJia_GC_Zhys lstZhys, ZaoJia_Property gc, XmlElement xmlQdxrcjhl)
        {
        }

        /// <summary>
        /// 初设单位工程
        /// </summary>
        public override void Create_Csxrcjhl_Bz(ZaoJia_Property _Gc, ZaoJia_GC_Zhys csxm, XmlElement xmlCsxrcjhl)
        {
        }

        /// <summary>
        /// 初设单位工程
        /// </summary>
        public override void Create_Csxdezj_Bz(ZaoJia_Property _Gc, ZaoJia_GC_Zhys csxm, XmlElement xmlCsxdezj)
        {
        }

        public override void Create_Qdxdezj_Bz(ZaoJia_GC_Zhys lstZhys, ZaoJia_Property _Gc, XmlElement xmlQdxdezj, ZaoJia_GC_Zhys Qdxdezj = null)
        {
        }

        public override void Create_Cldj_Bz(ZaoJia_Property _Gc)
        {
        }

        #endregion

        #region 组成部分四
        /// <summary>
        /// 接收招标部分单位工程
        /// </summary>
        /// <param name="qd">是否清单</param>
        /// <param name="csxm">是否初设项目</param>
        /// <param name="qtxm">是否其他项目</param>
        /// <param name="gfsj">是否工法数据</param>
        public bool AcceptZbPartDwgc(ZaoJia_Property dwgc, string dwgcbh, string dxgcbh, string dxgcmc,
            XmlDocument xmlDoc, int jklx, bool qd, bool csxm, bool qtxm, bool gfsj)
        {
            // Returns true without reading dwgc or xmlDoc, so callers always see success.
            return true;
        }

        public override XmlElement AcceptQdBtMx_Bz(ZaoJia_Property _Gc, XmlElement xmlQd)
        {
            // Always returns null, so callers get no element.
            return null;
        }


        public override void AcceptCsxmBtMx_Bz(ZaoJia_Property _Gc, XmlElement xmlCsxm, int Level)
        {
        }

        protected void AcceptZhys_Part(ZaoJia_Property dwgc, int QdorCs, int jklx)
        {
        }

        #endregion

    }
}
