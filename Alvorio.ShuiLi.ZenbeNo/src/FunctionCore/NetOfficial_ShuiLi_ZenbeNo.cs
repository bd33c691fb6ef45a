using Alvorio.WPF.ShuiLi.Core;
using Alvorio.WPF.ShuiLi.Core.SoftVersion;
namespace Alvorio.ShuiLi.ZenbeNo.FunctionCore
{
    /// <summary>
    /// 本版本的网络服务类
    /// </summary>
    public class NetOfficial_ShuiLi_ZenbeNo : NetOfficial
    {
    }
}
