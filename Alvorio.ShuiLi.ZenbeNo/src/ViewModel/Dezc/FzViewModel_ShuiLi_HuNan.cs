/*
 * Recomputes the three fixed merged rows of the first table (categories "1", "3" and "7") from the
 * table lists whenever the grid is redrawn, for a specialised view model. InvalidateFixRow finds
 * each fixed row and updates it in turn. The change row's step rewrites each eligible row's
 * BCZFHJ, and the settlement step later sums those values, so that order matters. The summary and
 * settlement steps build totals from T1List and the T2, T3, T4, T5 and T7 lists, then pass them to
 * base-class formulas that fill columns GCMC4 to GCMC14. How GCMC14 is set depends on A and on the
 * values already written.
 */
using Alvorio.WPF.ShuiLi.Core;
using Alvorio.WPF.ShuiLi.Common;
using Alvorio.WPF.ShuiLi.Model;
using Alvorio.WPF.ShuiLi.ViewModel;
using Alvorio.WPF.ShuiLi.Print.ServicesInterface;
using System.Linq;

namespace Alvorio.ShuiLi.ZenbeNo.ViewModel.Dezc
{
    /// <summary>
    /// Overrides only the fixed-row redraw of FzViewModel; all lists, A and the formula helpers
    /// come from the base class.
    /// </summary>
    public class FzViewModel_ShuiLi_HuNan : FzViewModel
    {
        /// <summary>
        /// 重新绘制 剔除固定行
        /// </summary>
        public override void InvalidateFixRow(UndoRedoData cmd)
        {
            // First() throws if T1List has no merged row of a category, so each of the three fixed
            // rows must exist before a redraw.
            var changeRow = (from o in T1List where o.GCZLB == "1" && o.ISMERGE == 1 select o).First();
            var summaryRow = (from o in T1List where o.GCZLB == "3" && o.ISMERGE == 1 select o).First();
            var settlementRow = (from o in T1List where o.GCZLB == "7" && o.ISMERGE == 1 select o).First();

            // The change row must be updated first because UpdateSettlementRow sums the BCZFHJ
            // values written here.
            UpdateChangeRow(changeRow);
            UpdateSummaryRow(summaryRow);
            UpdateSettlementRow(settlementRow);
        }
        private void UpdateChangeRow(ZaoJia_GC_Dezc a)
        {
            // When A equals the string for key Alvorio_13482, the change row and every BCZFHJ are
            // left as they were, and settlement sums the stale values.
            if (A == StringHelper.Get("Alvorio_13482"))
            {
                return;
            }

            decimal total = 0;

            // Rows whose ADDTYPE matches either of the two keyed strings are skipped, as are rows
            // with ISCALC other than 1.
            foreach (var v in from o in T1List where o.ISCALC == 1 && (o.ADDTYPE != StringHelper.Get("Alvorio_13482") && o.ADDTYPE != StringHelper.Get("Alvorio_13483")) select o)
            {
                // For example, SJNXBHJ 120 and SJPQBHJ 100 give BCZFHJ 20; a second row giving -5
                // makes the total 15.
                v.BCZFHJ = v.SJNXBHJ - v.SJPQBHJ;

                total += ConvertHelper.ConvertToDecimal(v.BCZFHJ);
            }

            // The change row holds the total in GCMC3, and its GCMC is reset to zero.
            a.GCMC3 = total;
            a.GCMC = 0;
        }
        private void UpdateSummaryRow(ZaoJia_GC_Dezc a)
        {
            // The same A check as the change row skips the whole summary update, leaving every
            // GCMC column of this row unchanged.
            if (A == StringHelper.Get("Alvorio_13482"))
            {
                return;
            }
            // GCSL3 and GCSL are read from the summary row itself, not from the lists.
            decimal changeTotal = ConvertHelper.ConvertToDecimal(a.GCSL3);

            decimal quantityTotal = ConvertHelper.ConvertToDecimal(a.GCSL);

            // Part totals come from all T1List rows, including the fixed merged rows, because no
            // ISMERGE filter is applied.
            decimal partTotal = ConvertHelper.ConvertToDecimal(T1List.Sum(o => o.FBBFHJ));

            decimal partWts = ConvertHelper.ConvertToDecimal(T1List.Sum(o => o.FBBWTS));

            decimal partZj = ConvertHelper.ConvertToDecimal(T1List.Sum(o => o.FBBZJHJ));

            // Item totals add the same column across T2, T3, T4, T5 and T7; T6 is not part of any
            // of these sums.
            decimal itemTotal = ConvertHelper.ConvertToDecimal(T2List.Sum(o => o.JMXHJBFHJ)) + ConvertHelper.ConvertToDecimal(T3List.Sum(o => o.JMXHJBFHJ)) +
                         ConvertHelper.ConvertToDecimal(T4List.Sum(o => o.JMXHJBFHJ)) + ConvertHelper.ConvertToDecimal(T5List.Sum(o => o.JMXHJBFHJ)) +
                         ConvertHelper.ConvertToDecimal(T7List.Sum(o => o.JMXHJBFHJ));

            decimal itemWts = ConvertHelper.ConvertToDecimal(T2List.Sum(o => o.JMXHJWTS)) + ConvertHelper.ConvertToDecimal(T3List.Sum(o => o.JMXHJWTS)) +
                          ConvertHelper.ConvertToDecimal(T4List.Sum(o => o.JMXHJWTS)) + ConvertHelper.ConvertToDecimal(T5List.Sum(o => o.JMXHJWTS)) +
                          ConvertHelper.ConvertToDecimal(T7List.Sum(o => o.JMXHJWTS));

            decimal itemWzj = ConvertHelper.ConvertToDecimal(T2List.Sum(o => o.JMXHJWZJ)) + ConvertHelper.ConvertToDecimal(T3List.Sum(o => o.JMXHJWZJ)) +
                          ConvertHelper.ConvertToDecimal(T4List.Sum(o => o.JMXHJWZJ)) + ConvertHelper.ConvertToDecimal(T5List.Sum(o => o.JMXHJWZJ)) +
                          ConvertHelper.ConvertToDecimal(T7List.Sum(o => o.JMXHJWZJ));

            decimal itemZhj = ConvertHelper.ConvertToDecimal(T2List.Sum(o => o.JMXHJZHJ)) + ConvertHelper.ConvertToDecimal(T3List.Sum(o => o.JMXHJZHJ)) +
                          ConvertHelper.ConvertToDecimal(T4List.Sum(o => o.JMXHJZHJ)) + ConvertHelper.ConvertToDecimal(T5List.Sum(o => o.JMXHJZHJ)) +
                          ConvertHelper.ConvertToDecimal(T7List.Sum(o => o.JMXHJZHJ));

            decimal combinedTotal = partTotal + itemTotal;

            decimal combinedWts = partWts + itemWts;

            decimal combinedZj = partZj + itemWzj;

            // The combined Zhj uses only the item lists, unlike the other combined values, which
            // also add the T1List part totals.
            decimal combinedZhj = itemZhj;

            decimal grandTotal = changeTotal + combinedTotal;

            #region 漏项

            // The missing-item values come only from T7List, with a flag that is true when A
            // equals the string for key Alvorio_13483.
            decimal missingTotal = edd(T7List, A == StringHelper.Get("Alvorio_13483"));
            decimal missingZj = edf(T7List, A == StringHelper.Get("Alvorio_13483"));
            decimal missingZhj = edg(T7List, A == StringHelper.Get("Alvorio_13483"));
            decimal missingQdj = ConvertHelper.ConvertToDecimal(T7List.Sum(o => o.QDJ));

            #endregion

            a.GCMC4 = edh(changeTotal, partWts, missingTotal, missingZj, missingZhj);
            a.GCMC5 = eei(changeTotal, quantityTotal, partTotal, partWts, itemTotal, itemWts, grandTotal);
            a.GCMC6 = eek(partWts, partZj, combinedZj, missingQdj);
            // GCMC7 is computed from GCMC9 and GCMC14 as they stand before this method writes new
            // values to them below.
            a.GCMC7 = eel(ConvertHelper.ConvertToDecimal(a.GCMC9), ConvertHelper.ConvertToDecimal(a.GCMC14));
            a.GCMC8 = eem(a.GCMC);
            a.GCMC9 = een(grandTotal, combinedTotal);
            a.GCMC10 = eeo(combinedTotal);
            a.GCMC11 = eep(combinedWts, combinedZhj);
            // For example, A matching Alvorio_13483 with GCMC4 = 5 and GCMC11 = 0 fails this test
            // and takes the next branch (efj); with GCMC11 = 2 it uses efm.
            if ((A == StringHelper.Get("Alvorio_13483") || A == StringHelper.Get("Alvorio_13484")) && !(ConvertHelper.ConvertToDecimal(a.GCMC4) > 0 && ConvertHelper.ConvertToDecimal(a.GCMC11) == 0))
            {
                a.GCMC14 = efm(a.GCMC4, a.GCMC9, a.GCMC11);
            }
            else if (A == StringHelper.Get("Alvorio_13483") || A == StringHelper.Get("Alvorio_13484"))
            {
                a.GCMC14 = efj(a.GCMC4, a.GCMC7, a.GCMC11);
            }
            else if (ConvertHelper.ConvertToDecimal(a.GCMC11) == 0)
            {
                a.GCMC14 = efj(a.GCMC4, a.GCMC7, a.GCMC11);
            }
        }
        private void UpdateSettlementRow(ZaoJia_GC_Dezc a)
        {
            // Unlike the summary row, settlement has no early return, so it is recomputed for
            // every value of A.
            decimal settleTotal = ConvertHelper.ConvertToDecimal(T1List.Sum(o => o.JSBFHJ));

            decimal settleWts = ConvertHelper.ConvertToDecimal(T1List.Sum(o => o.JSWTS));

            decimal settleZj = ConvertHelper.ConvertToDecimal(T1List.Sum(o => o.JSZJHJ));

            // For the item lists, the settlement amounts are read from their GCMC6, GCMC7 and
            // GCMC8 columns.
            decimal itemTotal = ConvertHelper.ConvertToDecimal(T2List.Sum(o => o.GCMC6)) + ConvertHelper.ConvertToDecimal(T3List.Sum(o => o.GCMC6)) +
                          ConvertHelper.ConvertToDecimal(T4List.Sum(o => o.GCMC6)) + ConvertHelper.ConvertToDecimal(T5List.Sum(o => o.GCMC6)) +
                          ConvertHelper.ConvertToDecimal(T7List.Sum(o => o.GCMC6));

            decimal itemWts = ConvertHelper.ConvertToDecimal(T2List.Sum(o => o.GCMC7)) + ConvertHelper.ConvertToDecimal(T3List.Sum(o => o.GCMC7)) +
                          ConvertHelper.ConvertToDecimal(T4List.Sum(o => o.GCMC7)) + ConvertHelper.ConvertToDecimal(T5List.Sum(o => o.GCMC7)) +
                          ConvertHelper.ConvertToDecimal(T7List.Sum(o => o.GCMC7));

            decimal itemZj = ConvertHelper.ConvertToDecimal(T2List.Sum(o => o.GCMC8)) + ConvertHelper.ConvertToDecimal(T3List.Sum(o => o.GCMC8)) +
                          ConvertHelper.ConvertToDecimal(T4List.Sum(o => o.GCMC8)) + ConvertHelper.ConvertToDecimal(T5List.Sum(o => o.GCMC8)) +
                          ConvertHelper.ConvertToDecimal(T7List.Sum(o => o.GCMC8));

            decimal combinedTotal = settleTotal + itemTotal;

            decimal combinedWts = settleWts + itemWts;

            decimal combinedZj = settleZj + itemZj;

            decimal combinedBase = combinedTotal;

            // The filter keeps both merged (1) and unmerged (0) rows, so the fixed rows' own
            // BCZFHJ values are included.
            decimal changeTotal = (from o in T1List where o.ISMERGE == 0 || o.ISMERGE == 1 select o).Sum(o => o.BCZFHJ);

            // For each item list, edee and the flagged ede are added together; missingOther is
            // built the same way from edef and edg.
            decimal missingTotal = edee(T2List) + ede(T2List, A == StringHelper.Get("Alvorio_13483")) + edee(T3List) + ede(T3List, A == StringHelper.Get("Alvorio_13483")) +
                          edee(T4List) + ede(T4List, A == StringHelper.Get("Alvorio_13483")) + edee(T5List) + ede(T5List, A == StringHelper.Get("Alvorio_13483")) +
                          edee(T7List) + ede(T7List, A == StringHelper.Get("Alvorio_13483"));

            decimal missingOther = edef(T2List) + edg(T2List, A == StringHelper.Get("Alvorio_13483")) + edef(T3List) + edg(T3List, A == StringHelper.Get("Alvorio_13483")) +
                          edef(T4List) + edg(T4List, A == StringHelper.Get("Alvorio_13483")) + edef(T5List) + edg(T5List, A == StringHelper.Get("Alvorio_13483")) +
                          edef(T7List) + edg(T7List, A == StringHelper.Get("Alvorio_13483"));

            decimal adjustedTotal = changeTotal + missingTotal;

            decimal extraTotal = 0;

            // The extra amount passed to eei is nonzero only when A equals the string for key
            // Alvorio_13484.
            if (A == StringHelper.Get("Alvorio_13484"))
            {
                extraTotal = missingOther;
            }

            // fixedTotal sums JSBFHJ of the three fixed merged rows, including this settlement
            // row's current value.
            decimal fixedTotal = (from o in T1List where (o.GCZLB=="1" || o.GCZLB == "3" || o.GCZLB == "7")&&(o.ISMERGE == 1) select o).Sum(o => o.JSBFHJ);

            a.GCMC4 = eeh(changeTotal);
            // The last argument is the JSBFHJ total of merged rows in category "9".
            a.GCMC5 = eei(combinedTotal, combinedWts, combinedZj, combinedBase, adjustedTotal, extraTotal, (from o in T1List where o.GCZLB == "9" && o.ISMERGE == 1 select o).Sum(o => o.JSBFHJ));
            a.GCMC6 = eek(combinedZj, missingTotal, missingOther);
            a.GCMC7 = eej(missingTotal);
            a.GCMC8 = eel(ConvertHelper.ConvertToDecimal(a.GCMC9), ConvertHelper.ConvertToDecimal(a.GCMC14));
            a.GCMC9 = een(fixedTotal, edeg(T1List, A));
            a.GCMC10 = eeo(edeg(T1List, A));
            // The branch rules match the summary row, but GCMC11 is never written in this method,
            // so the test reads the row's existing value.
            if ((A == StringHelper.Get("Alvorio_13483") || A == StringHelper.Get("Alvorio_13484")) && !(ConvertHelper.ConvertToDecimal(a.GCMC4) > 0 && ConvertHelper.ConvertToDecimal(a.GCMC11) == 0))
            {
                a.GCMC14 = efk(a.GCMC4, a.GCMC7, a.GCMC11, a.GCMC9);
            }
            else if (A == StringHelper.Get("Alvorio_13483") || A == StringHelper.Get("Alvorio_13484"))
            {
                a.GCMC14 = efj(a.GCMC4, a.GCMC9, a.GCMC11);
            }
            else if (ConvertHelper.ConvertToDecimal(a.GCMC11) == 0)
            {
                a.GCMC14 = efj(a.GCMC4, a.GCMC9, a.GCMC11);
            }
        }
    }
}
