/*
 * Adapter over YssFunctions whose Apply takes an optional Dezc list and does nothing with it.
 */
using Alvorio.WPF.ShuiLi.Core;
using Alvorio.WPF.ShuiLi.Model;
using System.Collections.Generic;
namespace YssAdapters
{
    internal class YssFunctionsAdapter : Alvorio.WPF.ShuiLi.Core.YssFunctions
    {
        public void Apply(IList<ZaoJia_GC_Dezc> listDezc = null)
        {

        }
    }
}
