using Alvorio.WPF.ShuiLi.Core;
using Alvorio.WPF.ShuiLi.Core.SoftVersion;
namespace Alvorio.ShuiLi.ZenbeNo.FunctionCore
{
    /// <summary>
    /// 本版本的S5网络服务类
    /// </summary>
    public class NetOffical_ForS5_ShuiLi_ZenbeNo : NetOfficial_ForS5
    {
    }
}
