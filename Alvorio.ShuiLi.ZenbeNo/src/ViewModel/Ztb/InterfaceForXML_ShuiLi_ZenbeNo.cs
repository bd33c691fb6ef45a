using System.Collections.Generic;
using System.Data;
using Alvorio.WPF.Common.Proxys;
using Alvorio.WPF.ShuiLi.Common;
using Alvorio.WPF.ShuiLi.Model;
using Alvorio.WPF.ShuiLi.Core;
using Alvorio.WPF.ShuiLi.Core.Proxys;
using Interface;

namespace Alvorio.ShuiLi.ZenbeNo.ViewModel.Ztb
{
    /// <summary>
    /// 按招标文件范本生成标段XML数据
    /// </summary>
    public class InterfaceForXML_ShuiLi_ZenbeNo
    {
        /// <summary>
        /// 取得每份有范本的表单要保存的数据，表名为表单名称；没有范本的表单不生成
        /// </summary>
        /// <param name="dictData">表单数据</param>
        /// <param name="FileTemp_Data_List">范本列表，范本ID为表单枚举的数值</param>
        /// <param name="ZbProjectData">招标项目</param>
        public Dictionary<BSJKSaveOptionalEnum, DataTable> GetXmlDatas(Dictionary<BSJKSaveOptionalEnum, DataTable> dictData, List<PU_WS_FileTemp_Data> FileTemp_Data_List, ZbProject_Data ZbProjectData)
        {
            Dictionary<BSJKSaveOptionalEnum, DataTable> htXML = new Dictionary<BSJKSaveOptionalEnum, DataTable>();
            foreach (KeyValuePair<BSJKSaveOptionalEnum, DataTable> item in dictData)
            {
                string id = ((int)item.Key).ToString();
                if (!FileTemp_Data_List.Exists(o => o.ID == id))
                    continue;
                DataTable dt = item.Value.Copy();
                dt.TableName = item.Key.ToString();
                htXML[item.Key] = dt;
            }
            return htXML;
        }
    }
}
