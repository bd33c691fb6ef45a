/*
 * Attaches user-selected items as children of entries in the inherited QdzyList and sets each new
 * child's unit fields. InsertQdzy picks parents holding fewer than two ZhyItems and adds each
 * selection that is not yet listed to the first such parent. It then calls InsertChild and
 * rewrites Dw and Dw_Value by comparing the child's Zhlx_Value with its Zhlx_Value_N properties.
 * The view's selection is cleared afterwards, and an empty Button_Click override closes the class.
 */
namespace Alvorio.ShuiLi.ZenbeNo.ViewModel
{
    using C1.WPF.FlexGrid;
    using Alvorio.WPF.ShuiLi.Common;
    using Alvorio.WPF.ShuiLi.Common.Class;
    using Alvorio.WPF.ShuiLi.Core;
    using Alvorio.WPF.ShuiLi.Core.Base;
    using Alvorio.WPF.ShuiLi.Core.ESDialog;
    using Alvorio.WPF.ShuiLi.Core.ESDialog.MessageDialog;
    using Alvorio.WPF.ShuiLi.Core.Ping;
    using Alvorio.WPF.ShuiLi.Model;
    using Alvorio.WPF.ShuiLi.Print;
    using Alvorio.WPF.ShuiLi.View;
    using Alvorio.WPF.ShuiLi.ViewModel;
    using Interface;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class QdxmViewModel_ShuiLi_ZenbeNo : QdxmViewModel
    {
        /// <summary>
        /// Does nothing when QdzyList is empty or when every entry already holds two or more
        /// ZhyItems, and in both cases the view's selection is left as it was.
        /// </summary>
        public override void InsertQdzy(System.Collections.Generic.List<ZaoJia_GC_Zhys> SelItems)
        {
            if (base.QdzyList.Count > 0)
            {
                ZaoJia_GC_Zhys qd = base.QdzyList.Find(o => o.ZhyItems.Count < 2);
                if (qd != null)
                {
                    // The filter drops selections whose ZhyId already matches some entry's
                    // Qdzy_GC_Zhy.ZhyId. FindAll builds this list once before the loop, so it is
                    // not re-checked as children are added, and duplicates within SelItems are
                    // both kept.
                    foreach (ZaoJia_GC_Zhys selItem in SelItems.FindAll(o => !base.QdzyList.Exists(p => p.Qdzy_GC_Zhy.ZhyId == o.ZhyId)))
                    {
                        // The parent is looked up again for each item because each Add can fill
                        // one. Example: with entry A holding one item and B holding none, the
                        // first selection fills A to two and the next two go to B. A fourth
                        // selection then finds no parent and is skipped.
                        ZaoJia_GC_Zhys parent = base.QdzyList.Find(o => o.ZhyItems.Count < 2);
                        if (parent != null)
                        {
                            parent.ZhyItems.Add(selItem);
                            // If InsertChild's result is not a ZaoJia_GC_Zhys, the item stays in
                            // ZhyItems but its unit fields are left untouched.
                            ZaoJia_GC_Zhys zhys = parent.InsertChild(selItem) as ZaoJia_GC_Zhys;
                            if (zhys != null)
                            {
                                // The checks below are separate ifs, not else-if. Each one tests
                                // the child's own Dw as set by InsertChild, and where no mapping
                                // matches it falls back to the parent's Dw and Dw_Value.
                                if (zhys.Zhlx_Value == zhys.Zhlx_Value_3)
                                {
                                    zhys.Dw = parent.Dw;
                                    zhys.Dw_Value = parent.Dw_Value;
                                }
                                // Besides copying the parent's unit, this case also sets Dw_zhy.
                                if (zhys.Zhlx_Value == zhys.Zhlx_Value_2)
                                {
                                    zhys.Dw_zhy = "月";
                                    zhys.Dw = parent.Dw;
                                    zhys.Dw_Value = parent.Dw_Value;
                                }
                                // A unit of "hm" is swapped for "km", and any other unit becomes
                                // the parent's.
                                if (zhys.Zhlx_Value == zhys.Zhlx_Value_1)
                                {
                                    if (zhys.Dw == "hm")
                                    {
                                        zhys.Dw = "km";
                                        zhys.Dw_Value = "千米";
                                    }
                                    else
                                    {
                                        zhys.Dw = parent.Dw;
                                        zhys.Dw_Value = parent.Dw_Value;
                                    }
                                }
                                // A unit of "m" maps to "km2" and "亩" maps to "hm2", while any
                                // other takes the parent's unit.
                                if (zhys.Zhlx_Value == zhys.Zhlx_Value_6)
                                {
                                    if (zhys.Dw == "m")
                                    {
                                        zhys.Dw = "km2";
                                        zhys.Dw_Value = "平方千米";
                                    }
                                    else if (zhys.Dw == "亩")
                                    {
                                        zhys.Dw = "hm2";
                                        zhys.Dw_Value = "公顷";
                                    }
                                    else
                                    {
                                        zhys.Dw = parent.Dw;
                                        zhys.Dw_Value = parent.Dw_Value;
                                    }
                                }
                                // Four unit codes are remapped here. For example, a child arriving
                                // with "km2" ends with "hm2", and anything unlisted takes the
                                // parent's unit.
                                if (zhys.Zhlx_Value == zhys.Zhlx_Value_4 || zhys.Zhlx_Value == zhys.Zhlx_Value_5 || zhys.Zhlx_Value == zhys.Zhlx_Value_7)
                                {
                                    if (zhys.Dw == "hm2")
                                    {
                                        zhys.Dw = "亩";
                                        zhys.Dw_Value = "亩";
                                    }
                                    else if (zhys.Dw == "m")
                                    {
                                        zhys.Dw = "m2";
                                        zhys.Dw_Value = "平方米";
                                    }
                                    else if (zhys.Dw == "km")
                                    {
                                        zhys.Dw = "hm";
                                        zhys.Dw_Value = "公顷";
                                    }
                                    else if (zhys.Dw == "km2")
                                    {
                                        zhys.Dw = "hm2";
                                        zhys.Dw_Value = "公顷";
                                    }
                                    else
                                    {
                                        zhys.Dw = parent.Dw;
                                        zhys.Dw_Value = parent.Dw_Value;
                                    }
                                }
                                // This case never falls back to the parent: "亩" maps to "hm3", and
                                // every other unit becomes "m3".
                                if (zhys.Zhlx_Value == zhys.Zhlx_Value_8)
                                {
                                    if (zhys.Dw == "亩")
                                    {
                                        zhys.Dw = "hm3";
                                        zhys.Dw_Value = "公顷";
                                    }
                                    else
                                    {
                                        zhys.Dw = "m3";
                                        zhys.Dw_Value = "立方米";
                                    }
                                }
                            }
                        }
                    }
                    // Runs once after the loop, even if every selection was skipped, as long as a
                    // parent with room existed at the start.
                    base.zhys_listView.SelectedItems.Clear();
                }
            }
        }

        /// <summary>
        /// The empty body means clicks routed here do nothing, and the base QdxmViewModel handler
        /// is not called.
        /// </summary>
        public override void Button_Click(object control)
        {
        }
    }
}
