/*
 * Extends ZaoJia_Gc with a name and a ZtbTree reference, and rebuilds a role tree from a flat list
 * keyed by Cbfh.
 */
using Alvorio.WPF.ShuiLi.Core.Model;
using Alvorio.WPF.ShuiLi.ViewModel.ztb;
using System.Collections.ObjectModel;
using System.Linq;

namespace Alvorio.ShuiLi.ZenbeNo.Model
{
    public class ZaoJia_Gc_Js_ShuiLi_ZenbeNo : ZaoJia_Gc
    {
        private string zbMc = string.Empty;
        public string ZbMc
        {
            get
            {
                return zbMc;
            }
            set
            {
                zbMc = value;
            }
        }
        ZtbTree zbGc;
        public ZtbTree ZbGc
        {
            get { return zbGc; }
            set
            {
                zbGc = value;
            }
        }

        public static void RebuildParentChildren(ObservableCollection<ZaoJia_Gc_Js_ShuiLi_ZenbeNo> lst)
        {
            // Both First calls throw if the list lacks a row with that Cbfh.
            ZaoJia_Gc_Js_ShuiLi_ZenbeNo Zcb = lst.First(o => o.Cbfh == "总承包");
            ZaoJia_Gc_Js_ShuiLi_ZenbeNo jsfz = lst.First(o => o.Cbfh == "技术负责");
            // Both rows' children are cleared first, so repeated calls rebuild the tree instead of
            // adding the same rows again.
            Zcb.Nchildren.Clear();
            jsfz.Nchildren.Clear();
            foreach (var o in lst)
            {
                // The 总承包 row itself is never added as a child.
                if (o.Cbfh != "总承包")
                {
                    // The five named roles, 技术负责 among them, go under 总承包. The Contains check
                    // keeps the same row from being added twice if the list holds it more than
                    // once.
                    if (o.Cbfh == "技术负责" || o.Cbfh == "商务负责" || o.Cbfh == "安全负责" || o.Cbfh == "协调负责" || o.Cbfh == "质量负责")
                    {
                        if (Zcb.Nchildren.Contains(o))
                        {
                            continue;
                        }
                        Zcb.Nchildren.Add(o);
                    }
                    else
                    {
                        // Every other row goes under the 技术负责 row, which is itself a child of 总承包,
                        // so these rows sit two levels below it.
                        jsfz.Nchildren.Add(o);
                    }
                }
            }
        }
    }
}
