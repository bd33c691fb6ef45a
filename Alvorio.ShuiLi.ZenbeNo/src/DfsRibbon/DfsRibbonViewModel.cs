/*
 * Rebuilds the project's day-labor and material tabs from the local database, replacing the header
 * collections and pushing one generated user control per tab into the view. Three passes share one
 * pattern: query rows of the current project (STT.ProjectCode), group them by code, and use each
 * group's first row as the tab header model. Each pass also builds a cahnge2 content model whose
 * item list is filled only when that row's type flag is "1". Every control comes from the CDFMgr
 * factory with the header model as data and the content model as DataContext. Each pass ends by
 * appending a "新增" header that has no matching control, and the step-two material pass builds a
 * second, separately loaded header/content pair per group for the temporary step-one-to-two tab.
 */
using Alvorio.WPF.ShuiLi.Core.CommandCore;
using Alvorio.WPF.ShuiLi.View;
using Alvorio.WPF.ShuiLi.ViewModel.Ribbon.BianZhi;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Alvorio.WPF.ShuiLi.Model;
using System.Windows;
using System.Data;

namespace DfsRibbon
{
    /// <summary>
    /// Inherits db, View, STT and the tab collections it fills from its base classes and adds only
    /// the refresh logic.
    /// </summary>
    class DfsRibbonViewModel : DfsViewModel
    {
        /// <summary>
        /// Needs db, STT and View to be set before it runs, because every pass queries db for
        /// STT.ProjectCode and hands its controls to View.
        /// </summary>
        public override void RefreshRgDfs()
        {
            #region  工程现场管理

            #region 日工
            //用于存放动态生成的TabItem区域
            TabItemCollection = new TabItemCollection();
            //用于TabItem展示的集合
            TabTitleCollection = new ObservableCollection<BianZhi_RgDfs_ViewModel>();

            // Counts generated day-labor tabs only: with three level-2 groups it ends at 3, while
            // TabTitleCollection holds 4 entries because of the trailing "新增" header.
            RgDfsWcTotal = 0;

            //查询二层
            SelectInfoLevelRgDfs = db.From<ZaoJia_GC_RgDfsList>().Where(o => o.NodeLevel == 2 && o.PROJ_CODE == STT.ProjectCode).OrderBy(o => o.NodeCode).GroupBy(o => o.NodeCode).ToList();
            SelectInfoLevelRgDfs.ForEach(item =>
            {
                var vm = new BianZhi_RgDfs_ViewModel();

                #region 每个TabItem中的数据
                //节名称+型号+规格+单位+定额金额
                vm.JmcOfRgDfs = item.First().ArtName;
                vm.XhOfRgDfs = item.First().ModelCode;
                vm.GgOfRgDfs = item.First().SpecCode;
                vm.DwOfRgDfs = item.First().Unit;
                vm.Price = item.First().Price;
                vm.TypeOfRgDfs = item.First().ArtTaxCode;
                vm.IsNeedReCalcJECell = item.First().IsCalculated;
                vm.PROJ_CODE = item.First().PROJ_CODE;
                vm.AcctCode = item.First().AcctCode;
                vm.UnitPrice = Convert.ToDecimal(vm.Price);
                vm.NodeLeaf = item.First().NodeCode;

                //添加TacItem的Header
                TabTitleCollection.Add(vm);
                #endregion

                #region TabItem的内容区域
                var c2 = new cahnge2();

                #region 数据集
                //声明一个承载数据集的容器
                c2.InitRgDfsItemCollection();
                // When the flag is not "1", the content keeps the empty collection from
                // InitRgDfsItemCollection and IsItem is false, so the tab shows no item rows.
                if (item.First().ZH_Prop == "1")//单个数据录入
                {
                    c2.IsItem = true;

                    // Item rows are the entries whose NodeLeaf equals this level-2 node's
                    // NodeCode, i.e. its children, limited to the same project.
                    var list = db.Select<ZaoJia_GC_RgDfsList>().From<ZaoJia_GC_RgDfsList>().Where(o => o.NodeLeaf == item.First().NodeCode && o.PROJ_CODE == item.First().PROJ_CODE).ToList();
                    RgDfsItem tmp;
                    list.ForEach(o =>
                    {
                        tmp = new RgDfsItem();

                        tmp.NeedGrsl = o.EngQua.ToString();
                        // The price is formatted to two decimals, e.g. 3.456 becomes "3.46", while
                        // JJFY below keeps the raw UnitPrice text.
                        tmp.NeedJJFY = Convert.ToDecimal(o.UnitPrice).ToString("F2");
                        tmp.NeedZYGR = o.LaborCost.ToString();

                        tmp.SelectType = o.ArtTaxCode;

                        tmp.JDMC = o.ArtName;
                        tmp.JDBH = o.NodeCode;
                        // GDBH repeats the row's own code, while GDMC holds the parent code stored
                        // in NodeLeaf.
                        tmp.GDBH = tmp.JDBH;
                        tmp.GDMC = o.NodeLeaf;

                        tmp.JDDW_SETP1 = o.Unit;
                        tmp.ZYGR = o.LaborCost.ToString();
                        tmp.JJFY = o.UnitPrice.ToString();
                        tmp.IsNeedReCalcJECell = o.IsCalculated;
                        tmp.PROJ_CODE = o.PROJ_CODE;
                        // AcctCode and NodeTotalLevel come from the group's first row, not from o,
                        // so every item in one tab shares them.
                        tmp.AcctCode = item.First().AcctCode;
                        tmp.NodeTotalLevel = item.First().NodeTotalLevel;

                        tmp.ZCLX = o.SpecCode;
                        tmp.ZZFLX = o.ModelCode;

                        c2.CurrentRgDfsItemCollection.Add(tmp);
                    });
                }
                else//整体数据录入
                {
                    c2.IsItem = false;
                }
                #endregion

                // Content models are appended in the same order as the headers in
                // TabTitleCollection, so a tab's header and content share a position.
                TabItem_ViewModel_Collection.Add(c2);
                #endregion

                #region TabItemView与TabItemViewModel绑定
                // The header model goes into the control through WithData, and c2 becomes its
                // DataContext, so the control's bindings resolve against the content model.
                var temp = CDFMgr.New(FactoryEnum.UserControl_RgDfs).WithData(vm);

                temp.DataContext = c2;
                #endregion

                //添加动态选项卡
                View.RgDfs_HeaderAddItem(temp);
                // Incremented once per group, after the control has been added.
                RgDfsWcTotal += 1;
            });

            //新增TabItem选项卡
            TabTitleCollection.Add(new BianZhi_RgDfs_ViewModel { JmcOfRgDfs = "新增" });
            #endregion

            #region 材料
            TabItemCollection_ClfList_Step1 = new TabItemCollection();
            TabTitleCollection_ClfList_Step1 = new ObservableCollection<BianZhi_RgDfs_ViewModel>();
            //查询二层
            var SelectInfoLevel_ClfListStep1 = db.Select<ZaoJia_GC_ClfList_Step1>().From<ZaoJia_GC_ClfList_Step1>().Where(o => o.ClflLevel == 2 && o.PROJ_CODE == STT.ProjectCode).OrderBy(o => o.ClflCode).GroupBy(o => o.ClflCode).ToList();
            // Material tabs come from level-2 rows grouped by ClflCode; their headers fill the
            // Clf*_Step1 properties instead of the day-labor ones.
            SelectInfoLevel_ClfListStep1.ForEach(item =>
            {
                var vm = new BianZhi_RgDfs_ViewModel();

                #region 每个TabItem中的数据
                //节名称+型号+规格+单位+定额金额
                vm.ClfJmc_Step1 = item.First().ClflName;
                vm.ClfXh_Step1 = item.First().ModelCode;
                vm.ClfGg_Step1 = item.First().SpecCode;
                vm.ClfDw_Step1 = item.First().ClflUnit;
                vm.ClfPrice_Step1 = item.First().ClflPrice;
                vm.AcctCode = item.First().AcctCode;
                vm.UnitPrice = Convert.ToDecimal(vm.ClfPrice_Step1);
                vm.NodeLeaf = item.First().ClflCode;
                //添加TacItem的Header
                TabTitleCollection_ClfList_Step1.Add(vm);
                #endregion

                #region TabItem的内容区域
                var c2 = new cahnge2();

                #region 数据集
                //声明一个承载数据集的容器
                c2.InitClfItemListStep1OrStep2Collection();
                // Here the flag is ClflType; a value other than "1" leaves IsClfItem false and the
                // list empty.
                if (item.First().ClflType == "1")//单个数据录入
                {
                    c2.IsClfItem = true;


                    // Loads every row of the project with this ClflCode, at any ClflLevel, so the
                    // level-2 row itself can appear among the items.
                    var list = db.Select<ZaoJia_GC_ClfList_Step1>().From<ZaoJia_GC_ClfList_Step1>().Where(o => o.ClflCode == item.First().ClflCode && o.PROJ_CODE == STT.ProjectCode).ToList();
                    ClfItemList_Step1 tmp;
                    list.ForEach(o =>
                    {
                        tmp = new ClfItemList_Step1();


                        tmp.XMMC_Step1 = o.ClflName;
                        tmp.DW_Step1 = o.ClflUnit;
                        tmp.DJ_Step1 = o.ClflPrice;

                        tmp.GCL_Step1 = o.ProjectAmount;


                        tmp.XMBH_Step1 = o.ClflCode;
                        tmp.ZCMC_STEP2 = o.SgcsClflName;
                        tmp.ZCBH_STEP2 = o.SgcsClflCode;

                        tmp.IsNeedReCalcJECell = o.IsCalculated;
                        tmp.PROJ_CODE = o.PROJ_CODE;
                        // As in the day-labor pass, the account code is taken from the group's
                        // first row for all items.
                        tmp.AcctCode = item.First().AcctCode;


                        c2.CurrentClfItemListStep1Collection.Add(tmp);
                    });
                }
                else//整体数据录入
                {
                    c2.IsClfItem = false;
                }
                #endregion

                TabItem_ViewModel_Collection_ClfList_Step1.Add(c2);
                #endregion

                #region TabItemView与TabItemViewModel绑定
                // Material tabs reuse the day-labor control type and differ only in their data and
                // DataContext.
                var temp = CDFMgr.New(FactoryEnum.UserControl_RgDfs).WithData(vm);

                temp.DataContext = c2;
                #endregion

                //添加动态选项卡
                View.RgDfsClf_Step1_HeaderAddItem(temp);
            });

            //新增TabItem选项卡
            TabTitleCollection_ClfList_Step1.Add(new BianZhi_RgDfs_ViewModel { ClfJmc_Step1 = "新增" });


            //处理step2部分
            TabItemCollection_ClfList_Step1_2_Temp = new TabItemCollection();
            // The step-two pass resets four header collections: the step-two tab pair and the
            // temporary step-one-to-two pair.
            TabItemCollection_ClfList_Step2 = new TabItemCollection();
            TabTitleCollection_ClfList_Step1_2_Temp = new ObservableCollection<BianZhi_RgDfs_ViewModel>();
            TabTitleCollection_ClfList_Step2 = new ObservableCollection<BianZhi_RgDfs_ViewModel>();

            // Groups only ClflType "1" rows, at any level, so one tab is built per such material
            // code.
            var SelectInfoLevel_ClfListStep2 = db.Select<ZaoJia_GC_ClfList_Step1>().From<ZaoJia_GC_ClfList_Step1>().Where(o => o.ClflType == "1" && o.PROJ_CODE == STT.ProjectCode).OrderBy(o => o.ClflCode).GroupBy(o => o.ClflCode).ToList();
            SelectInfoLevel_ClfListStep2.ForEach(item =>
            {
                var vm = new BianZhi_RgDfs_ViewModel();

                #region 每个TabItem中的数据
                //节名称+型号+规格+单位+定额金额
                vm.ClfJmc_Step1 = item.First().ClflName;
                vm.Bh_step1 = item.First().ClflCode;
                vm.ClfXh_Step1 = item.First().ModelCode;
                vm.ClfGg_Step1 = item.First().SpecCode;
                vm.ClfDw_Step1 = item.First().ClflUnit;
                vm.ClfPrice_Step1 = item.First().ClflPrice;
                vm.AcctCode = item.First().AcctCode;
                vm.UnitPrice = Convert.ToDecimal(vm.ClfPrice_Step1);
                vm.NodeLeaf = item.First().ClflCode;
                //添加TacItem的Header
                TabTitleCollection_ClfList_Step2.Add(vm);

                //预处理新增的临时的''承载当前TabItem内部''的情况,防止生成Step2的时候，把选中的材料，写备注时使用

                var vm2 = new BianZhi_RgDfs_ViewModel();

                // vm2 repeats vm's values as a separate object, so the step-two tab and the
                // temporary tab hold different header instances.
                vm2.ClfJmc_Step1 = item.First().ClflName;
                vm2.Bh_step1 = item.First().ClflCode;
                vm2.ClfXh_Step1 = item.First().ModelCode;
                vm2.ClfGg_Step1 = item.First().SpecCode;
                vm2.ClfDw_Step1 = item.First().ClflUnit;
                vm2.ClfPrice_Step1 = item.First().ClflPrice;
                vm2.AcctCode = item.First().AcctCode;
                vm2.UnitPrice = Convert.ToDecimal(vm.ClfPrice_Step1);
                vm2.NodeLeaf = item.First().ClflCode;
                TabTitleCollection_ClfList_Step1_2_Temp.Add(vm2);
                #endregion

                #region TabItem的内容区域
                var c2 = new cahnge2();

                #region 数据集
                //声明一个承载数据集的容器
                c2.InitClfItemListStep1OrStep2Collection();
                // The group query keeps only ClflType "1" rows, so the first row always passes
                // this test and the list is filled.
                if (item.First().ClflType == "1")//单个数据录入
                {
                    c2.IsClfItem = true;

                    var list = db.Select<ZaoJia_GC_ClfList_Step1>().From<ZaoJia_GC_ClfList_Step1>().Where(o => o.ClflCode == item.First().ClflCode && o.PROJ_CODE == STT.ProjectCode).ToList();
                    ClfItemList_Step1 tmp;
                    list.ForEach(o =>
                    {
                        tmp = new ClfItemList_Step1();


                        tmp.XMMC_Step1 = o.ClflName;
                        tmp.DW_Step1 = o.ClflUnit;
                        tmp.DJ_Step1 = o.ClflPrice;

                        tmp.GCL_Step1 = o.ProjectAmount;


                        tmp.XMBH_Step1 = o.ClflCode;
                        tmp.ZCMC_STEP2 = o.SgcsClflName;
                        tmp.ZCBH_STEP2 = o.SgcsClflCode;

                        // At load, the step-two code and the *_OTHER fields start as copies of the
                        // step-one values on the same item.
                        tmp.XMBH_Step2 = o.ClflCode;
                        tmp.ZCMC_STEP2_OTHER = o.SgcsClflName;
                        tmp.ZCBH_STEP2_OTHER = o.SgcsClflCode;

                        tmp.IsNeedReCalcJECell = o.IsCalculated;
                        tmp.PROJ_CODE = o.PROJ_CODE;
                        tmp.AcctCode = item.First().AcctCode;

                        c2.CurrentClfItemListStep1Collection.Add(tmp);
                    });
                }
                else//整体数据录入
                {
                    c2.IsClfItem = false;
                }
                #endregion

                // c2 is stored in the step-one-to-two content collection but is also the
                // DataContext of the step-two control built below.
                TabItem_ViewModel_Collection_ClfList_Step1_2.Add(c2);

                #region temp临时
                // c3 is filled from a second query with new item objects, so changes made to c2's
                // items do not reach the temporary list; its items omit the step-two and *_OTHER
                // fields.
                var c3 = new cahnge2();
                c3.InitClfItemListStep1OrStep2Collection();

                ClfItemList_Step1 tmp2;
                var list2 = db.Select<ZaoJia_GC_ClfList_Step1>().From<ZaoJia_GC_ClfList_Step1>().Where(o => o.ClflCode == item.First().ClflCode && o.PROJ_CODE == STT.ProjectCode).ToList();
                list2.ForEach(o =>
                {
                    tmp2 = new ClfItemList_Step1();

                    tmp2.XMMC_Step1 = o.ClflName;
                    tmp2.DW_Step1 = o.ClflUnit;
                    tmp2.DJ_Step1 = o.ClflPrice;
                    tmp2.GCL_Step1 = o.ProjectAmount;

                    tmp2.XMBH_Step1 = o.ClflCode;
                    tmp2.ZCMC_STEP2 = o.SgcsClflName;
                    tmp2.ZCBH_STEP2 = o.SgcsClflCode;

                    tmp2.IsNeedReCalcJECell = o.IsCalculated;
                    tmp2.PROJ_CODE = o.PROJ_CODE;
                    tmp2.AcctCode = item.First().AcctCode;

                    c3.CurrentClfItemListStep1Collection.Add(tmp2);
                });
                ClfItemCollection_ClfList_Step1_2_Temp.Add(c3);
                #endregion

                #endregion

                #region TabItemView与TabItemViewModel绑定
                // Two controls per group: temp pairs vm with c2, and temp2 pairs vm2 with c3.
                var temp = CDFMgr.New(FactoryEnum.UserControl_RgDfs).WithData(vm);

                temp.DataContext = c2;

                var temp2 = CDFMgr.New(FactoryEnum.UserControl_RgDfs).WithData(vm2);

                temp2.DataContext = c3;
                #endregion

                //添加动态选项卡
                View.RgDfsClf_Step1_2_Temp_HeaderAddItem(temp2);

                View.RgDfsClf_Step2_HeaderAddItem(temp);

            });

            //新增TabItem选项卡
            TabTitleCollection_ClfList_Step2.Add(new BianZhi_RgDfs_ViewModel { ClfJmc_Step1 = "新增" });

            #endregion

            #endregion

        }
    }
}
