/*
 * Subclasses RcjhzView and overrides EditBegin so that it returns true for any selected item and
 * bound name.
 */
using System.Windows.Controls.Primitives;
using Alvorio.WPF.ShuiLi.Model;
using Alvorio.WPF.ShuiLi.ViewModel;
using Alvorio.WPF.ShuiLi.View;
using Alvorio.WPF.ShuiLi.View.Rcjhz;
using System.Windows;
using Alvorio.WPF.ShuiLi.Common;
using System.Windows.Controls;

namespace Alvorio.ShuiLi.ZenbeNo.View.Rcjhz
{
    public class RcjhzView_ShuiLi_HuNan : RcjhzView
    {
        public override bool EditBegin(ZaoJia_GC_RcjHz selItem, string boundname)
        {
            // Neither argument is read, so a null item or an empty bound name still gives true.
            return true;
        }
    }
}
