/*
 * Inserts a copy of a fee row into the Dezc list, placing it after the last row of a parent's
 * block in the Hsfx grid. The parent is either passed in or looked up through the fee code's
 * DIYCode. The end of the block is found by stepping Hsfx.X down the parent's column. The clone
 * takes the parent's YSCS_XMBH and zhycx's GCZJ, and a change of GCZJ on zhycx is raised after
 * insertion. The Dezc/Rcj linkage override has an empty body.
 */
using Alvorio.WPF.ShuiLi.Common;
using Alvorio.WPF.ShuiLi.Core;
using Alvorio.WPF.ShuiLi.Model;
using System.Collections.Generic;
using System.Linq;

namespace Alvorio.ShuiLi.ZenbeNo.Dog
{
    public class FzFunctions_ShuiLi_ZenbeNo : FzFunctions
    {
        private ZaoJia_Property zhycx { get; set; }

        public override void InsertDezcFixRow(List<ZaoJia_GC_Dezc> listDezc, string Fybm, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc ftzm = null)
        {
            // 判断判断费用是否存在，不存在则不进行插入
            if (listDezc.Any(o => o.Ischeck == true && o.Jjcx.JJCXBM == Fybm) == false)
                return;

            // When no parent is given, it is the checked IsFbfx row whose two-character code is
            // not "00" and whose JJCXMC equals the DIYCode of the first row carrying Fybm; First
            // throws if no row matches.
            if (ftzm == null)
            {
                // 获取费用名称
                string Fymc = listDezc.Where(o => o.Jjcx.JJCXBM == Fybm).First().DIYCode;
                ftzm = listDezc.Where(o => o.Jjcx.JJCXBM != null && o.Jjcx.JJCXBM.Length == 2
                    && o.Jjcx.JJCXBM != "00" && o.IsFbfx == true && o.Ischeck == true && o.Jjcx.JJCXMC == Fymc).First();
            }
            int hsX = ftzm.Hsfx.X;//得到要找的父级(有变工程的子项)的行和列
            int hsY = ftzm.Hsfx.Y;//得到要找的父级(有变工程的子项)的行和列
            int pos, pos2;
            string YscsXmbh = "";
            // With UseProFile set, only checked rows count, both for the parent's position and for
            // later siblings.
            if (!UseProFile)
                pos = listDezc.FindIndex(p => p.Hsfx.X == hsX && p.Hsfx.Y == hsY);
            else
                pos = listDezc.FindIndex(p => p.Hsfx.X == hsX && p.Hsfx.Y == hsY && p.Ischeck == true);
            //获取父级对象串项目编号，作为添加预算测算的关联依据
            YscsXmbh = ftzm.YSCS_XMBH;
            hsX = hsX + 1;//定位到下个子项
            int index = pos + 1;//找到当前子项在listDezc中位置        
            int lastJJcxIndex = 0;
            ZaoJia_GC_Dezc lastJJcX = listDezc[pos];
            // Each pass searches the whole list for a row at the next X in the same column and
            // advances X on a hit. E.g. a parent at X=3, Y=2 with rows at X=4 and X=5 ends with
            // lastJJcX at X=5. A missing X stops all further matches.
            for (int i = index; i < listDezc.Count; i++)//遍历找到当前子项的最大索引值，就是与下个子项同列
            {
                if (!UseProFile)
                    pos2 = listDezc.FindIndex(p => p.Hsfx.X == hsX && p.Hsfx.Y == hsY);
                else
                    pos2 = listDezc.FindIndex(p => p.Hsfx.X == hsX && p.Hsfx.Y == hsY && p.Ischeck == true);
                if (pos2 != -1)
                {
                    lastJJcxIndex = pos2;
                    lastJJcX = listDezc[lastJJcxIndex];
                    hsX++;//定位到下个子项
                }
            }
            // With no sibling found, lastJJcX is still the parent row, so the copy lands right
            // after the parent.
            int dezcIndex = listDezc.IndexOf(lastJJcX);//得到子项最后位置在数组中的位置
            ZaoJia_GC_Dezc dezcCopy = listDezc.Where(o => o.Ischeck == true && o.Jjcx.JJCXBM == Fybm).First();
            List<ZaoJia_GC_Dezc> addList = new List<ZaoJia_GC_Dezc>();
            // A source row in column 5 is cloned into column 0; any other column is kept.
            if (dezcCopy.Hsfx.Y == 5)
            {
                ZaoJia_GC_Dezc dezcClone = dezcCopy.Clone();
                dezcIndex += 1;//位置加1表示要加上的一行
                dezcClone.YSCS_XMBH = YscsXmbh;
                dezcClone.Gczj = zhycx.GCZJ;
                // X is the insert index plus one: a last sibling at list index 11 gives dezcIndex
                // 12 and X 13.
                dezcClone.Hsfx.X = dezcIndex + 1;
                dezcClone.Hsfx.Y = dezcCopy.Hsfx.Y - 5;
                foreach (var item in dezcCopy.ZaoJia_GC_Dezc_Children)
                {
                    ZaoJia_GC_Dezc_Children childClone = item.Clone();
                    // Each child is cloned with Jsgs set to the text of its Math value and FYBM
                    // copied from the source child.
                    childClone.Jsgs = childClone.Math.ToString();
                    childClone.FYBM = item.FYBM;
                    dezcClone.ZaoJia_GC_Dezc_Children.Add(childClone);
                }
                addList.Add(dezcClone);
            }
            else
            {
                ZaoJia_GC_Dezc dezcClone = dezcCopy.Clone();
                dezcIndex += 1;//位置加1表示要加上的一行
                dezcClone.YSCS_XMBH = YscsXmbh;
                dezcClone.Gczj = zhycx.GCZJ;
                dezcClone.Hsfx.X = dezcIndex + 1;
                dezcClone.Hsfx.Y = dezcCopy.Hsfx.Y;
                foreach (var item in dezcCopy.ZaoJia_GC_Dezc_Children)
                {
                    ZaoJia_GC_Dezc_Children childClone = item.Clone();
                    childClone.Jsgs = childClone.Math.ToString();
                    childClone.FYBM = item.FYBM;
                    dezcClone.ZaoJia_GC_Dezc_Children.Add(childClone);
                }
                addList.Add(dezcClone);
            }

            CommandHelper.ExecuteCompleteCommand insertCommand = new CommandHelper.ExecuteCompleteCommand();
            insertCommand.Items = addList;
            insertCommand.Entity = zhys;
            insertCommand.CompleteType = CompleteCommand.InsertSelfRow;
            // Inserting at dezcIndex places the clone immediately after the last sibling row.
            listDezc.InsertRange(dezcIndex, addList);
            SinglePropertyChange(() => zhycx, p => p.GCZJ);
        }

        /// <summary>
        /// 处理第二行指标数据与单位工程项目表之间修改或增删数据的联动
        /// </summary>
        public override void DealDezcByGcRcj(IList<ZaoJia_GC_Dezc> ListDezc, UndoRedoData cmd, bool HasDej)
        {
        }
    }
}
