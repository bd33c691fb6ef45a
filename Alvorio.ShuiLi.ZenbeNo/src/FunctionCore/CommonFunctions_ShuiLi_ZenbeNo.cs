/*
 * Factory overrides that hand out the ZenbeNo variants of NetOfficial and NetOfficial_ForS5,
 * creating a fresh instance on each call instead of sharing one.
 */
using Alvorio.WPF.ShuiLi.Core;
using Alvorio.WPF.ShuiLi.Core.SoftVersion;
namespace Alvorio.ShuiLi.ZenbeNo.FunctionCore
{
    /// <summary>
    /// 公共函数类
    /// </summary>
    public class CommonFunctions_ShuiLi_ZenbeNo : CommonFunctions
    {
        /// <summary>
        /// 创建NetOffical或NetOffical_ForS5
        /// </summary>
        public override NetOfficial CreateNetOfficial()
        {
            return new NetOfficial_ShuiLi_ZenbeNo();
        }
        public override NetOfficial_ForS5 CreateNetOfficial_ForS5()
        {
            return new NetOffical_ForS5_ShuiLi_ZenbeNo();
        }
    }
}
