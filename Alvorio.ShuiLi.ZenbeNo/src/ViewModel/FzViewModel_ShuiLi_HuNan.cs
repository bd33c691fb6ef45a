/*
 * Extends FzViewModel with fee-entry handling for the current bill, a work-content picker, opening
 * of the 安审计算 cost pane for a given item id, and a search over LstAllDe. ShowQdzy fills LstQdzy
 * and LstGznr from the ZaoJia service. fgQdzyGznr_SelectedItemChanged then writes the chosen work
 * content into the first LstQdzy entry. ShowZyForCall takes its default SelQdzyForQdzy from
 * LstQdzy, so it has one only after ShowQdzy has filled the list. The grid handlers share
 * SelRowsQdzy and compare each new selection with the one recorded before.
 */
using Alvorio.WPF.ShuiLi.Service;
using Alvorio.WPF.ShuiLi.ViewModel;
using Alvorio.WPF.ShuiLi.ViewModel.His;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Alvorio.ShuiLi.ZenbeNo.ViewModel
{
    public class FzViewModel_ShuiLi_HuNan : FzViewModel
    {
        public override void ShowTab()
        {
            // The predicate passes only entries whose Tzjzmx is false, along with ZjSpec.共用 and
            // the resolved ZJ_View_ZJ_CkTyzmxViewModel.
            ShowArrayFeeTabForCmTyForSpec(ServiceLocator.Current.GetInstance<ZJ_View_ZJ_CkTyzmxViewModel>(), ZjSpec.共用, chk => chk.Tzjzmx == false);
        }

        #region CM
        private List<string> _LstGznr;
        public List<string> LstGznr
        {
            get { return _LstGznr; }
            set
            {
                // The lists are compared by reference, so editing items inside the same list
                // instance raises no notification.
                if (_LstGznr == value)
                    return;
                _LstGznr = value;
                RaisePropertyChanged("LstGznr");
            }
        }

        private string _SelGznrQdzy;
        public string SelGznrQdzy
        {
            get { return _SelGznrQdzy; }
            set
            {
                if (_SelGznrQdzy == value)
                    return;
                _SelGznrQdzy = value;
                RaisePropertyChanged("SelGznrQdzy");
            }
        }

        private List<WPF.ShuiLi.Core.Model.ZaoJia_De_Dwgj_Vm> _LstQdzy;
        public List<WPF.ShuiLi.Core.Model.ZaoJia_De_Dwgj_Vm> LstQdzy
        {
            get { return _LstQdzy; }
            set
            {
                if (_LstQdzy == value)
                    return;
                _LstQdzy = value;
                RaisePropertyChanged("LstQdzy");
            }
        }

        private WPF.ShuiLi.Core.Model.ZaoJia_De_Dwgj_Vm _SelQdzyForQdzy;
        public WPF.ShuiLi.Core.Model.ZaoJia_De_Dwgj_Vm SelQdzyForQdzy
        {
            get { return _SelQdzyForQdzy; }
            set
            {
                if (_SelQdzyForQdzy == value)
                    return;
                _SelQdzyForQdzy = value;
                RaisePropertyChanged("SelQdzyForQdzy");
            }
        }

        private Visibility _cmZbQdzyVis;
        public Visibility cmZbQdzyVis
        {
            get { return _cmZbQdzyVis; }
            set
            {
                if (_cmZbQdzyVis == value)
                    return;
                _cmZbQdzyVis = value;
                RaisePropertyChanged("cmZbQdzyVis");
            }
        }
        protected virtual void ShowQdzy()
        {
            enumSFType gcFType = GetOtherSFType();
            // Only the 审批 and 安审费 types map to a fee name; any other type leaves the string empty,
            // and the guard below then ends the method.
            string qdsfType = gcFType == enumSFType.审批 ? "审批费" : gcFType == enumSFType.安审费 ? "安审费" : "";

            if (Gc == null || Gc.gc_qd == null || string.IsNullOrWhiteSpace(qdsfType))
                return;

            ShuiLiFactory factory = new ShuiLiFactory();
            LstQdzy = factory.CreateZaoJiaService().GetQdForMxByQDIDForTypeSf(Gc.gc_qd.Qdid, qdsfType);
            if (LstQdzy == null)
                return;

            // Keeps only entries whose Zbh equals the enum member's name, for example an entry
            // whose Zbh is "第五大类_安审费_行政事业性收费" contributes its gznr.
            LstGznr = LstQdzy.Where(o => o.rdrWgj.Zbh == WPF.ShuiLi.Core.Model.ZaoJia_Code_Zbh.第五大类_安审费_行政事业性收费.ToString()).Select(o => o.rdrWgj.gznr).ToList();
            // Keeps the user's selection if it is still offered; otherwise it picks the first
            // item, or null when LstGznr is empty.
            if (SelGznrQdzy == null || !LstGznr.Contains(SelGznrQdzy))
                SelGznrQdzy = LstGznr.FirstOrDefault();
        }

        public void ReShowZyForCall(Alvorio.WPF.ShuiLi.Model.ZaoJia_GC_Zhys gc_zhys)
        {
            if (Gc == null || Gc.gc_qd == null || gc_zhys == null)
                return;
            // Forwards the bill id and number from Gc.gc_qd together with the item's Ysid.
            ShowZyForCall(Gc.gc_qd.Qdid, Gc.gc_qd.Qdbh, gc_zhys.Ysid);
        }
        protected virtual void ShowZyForCall(int nQdID, string Qdbh, int Ysid)
        {
            // The item id must start with the bill number as text: Ysid 1203 with Qdbh "12"
            // passes, while Qdbh "13" returns here.
            if (string.IsNullOrWhiteSpace(Qdbh) || !Ysid.ToString().StartsWith(Qdbh))
                return;

            CmViewModel = IoC.Get<ZJ_CM_CmViewModel>();
            Visibility = Visibility.Visible;
            CmTpye = enumCostType.安审计算;

            // An existing selection is kept; a null list leaves it null.
            if (SelQdzyForQdzy == null && LstQdzy != null)
                SelQdzyForQdzy = LstQdzy.FirstOrDefault();

            ZJ_View_FyfyjstzmxViewModel_ShuiLi model = (ZJ_View_FyfyjstzmxViewModel_ShuiLi)IoC.Get<ZJ_View_FyfyjstzmxViewModel>();

            List<WPF.ShuiLi.Model.ZaoJia_GC_Zhys> lst = model.LstZysForAnS.Where(o => o.Ysid == Ysid).ToList();
            // Because lst is already filtered to this Ysid, bSelect ends true exactly when at
            // least one matching entry exists.
            bool bSelect = false;
            if (lst != null)
            {
                foreach (WPF.ShuiLi.Model.ZaoJia_GC_Zhys gc_zhys in lst)
                {
                    fgZy_SelectedItemChanged(gc_zhys);
                    if (gc_zhys.Ysid == Ysid)
                        bSelect = true;
                }

            }
            if (bSelect == false)
            {
                WPF.ShuiLi.Model.ZaoJia_Qd_Qdzy qdzy = new WPF.ShuiLi.Model.ZaoJia_Qd_Qdzy() { Qdid = nQdID, YsidPre = Qdbh, YsGlzy = Ysid };
                // With no matching entry, a new record tied to this bill and item is added, and
                // ShowZjmx runs as the completion callback.
                ExecuteAddQdzy(qdzy, model.ShowListForAnS, () => { ShowZjmx(); });
            }
        }
        public void fgQdzyGznr_SelectedItemChanged()
        {
            SelQdzyForFyfyjsInfoVisibility = Visibility.Collapsed;
            if (LstQdzy == null)
                return;

            // An empty list gets a placeholder entry so that the selected work content always has
            // an item to live in.
            if (LstQdzy.Count() == 0)
                LstQdzy.Add(new WPF.ShuiLi.Core.Model.ZaoJia_De_Dwgj_Vm() { rdrWgj = new WPF.ShuiLi.Core.Model.RdrWgj_Wgj { gznr = SelGznrQdzy } });
            else
                LstQdzy.First().rdrWgj.gznr = SelGznrQdzy;

            SelQdzyForQdzy = LstQdzy.First();
            cmZbQdzyVis = Visibility.Visible;
        }
        public void ZyDoubleClick()
        {
            if (CmTpye == enumCostType.安审计算)
                ShowZyForAnS();
            else
                ShowZyForSf();

            // SelRowsQdzy is recorded after the pane is shown, and the cost type is then switched
            // to 专业.
            SelRowsQdzy = GclistDetailedListQdzy.SelectedRows;
            ZjssfType = enumZjssfType.专业;
        }
        public void ZiBianQdzy()
        {
            SelRowsQdzy = GclistDetailedListQdzy.SelectedRows;
        }

        /// <summary>
        /// Reacts only when exactly one row is selected.
        /// </summary>
        private void fgQdzy_SelectionChanged(object sender, EventArgs e)
        {
            if (GclistDetailedListQdzy.SelectedRows.Count != 1)
                return;

            // Clicking the row that was already selected opens the name editor while IsZBZy is
            // true. The comparison must run before SelRowsQdzy is overwritten below.
            if (SelRowsQdzy != null && GclistDetailedListQdzy.SelectedRows.ElementAt(0) == SelRowsQdzy.FirstOrDefault())
                if (IsZBZy == true)
                    CallZyNameEditor();
            SelRowsQdzy = GclistDetailedListQdzy.SelectedRows;
        }

        public void fgZy_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only the first selected row is copied.
            if (IsZBZy == true && GclistDetailedListQdzy.SelectedRows.Count > 0)
                CopyZjmxToGui(GclistDetailedListQdzy.SelectedRows.ElementAt(0));
        }

        #endregion
        public void SearchDe(WPF.ShuiLi.Common.Controls.SearchBox searchBox)
        {
            // Empty input, whitespace and single-character input run no search. Contains is
            // case-sensitive.
            if (string.IsNullOrWhiteSpace(searchBox.Text) || searchBox.Text.Length < 2)
                return;
            // A "card" tag searches Dwbh and Qdmc; any other tag searches gznr.
            if (searchBox.Tag.ToString() == "card")
            {
                CardLstDe = LstAllDe.Where(o => (o.rdrWgj.Dwbh != null && o.rdrWgj.Dwbh.Contains(searchBox.Text)) || (o.rdrWgj.Qdmc != null && o.rdrWgj.Qdmc.Contains(searchBox.Text))).ToList();
            }
            else
            {
                CardLstDe = LstAllDe.Where(o => (o.rdrWgj.gznr != null && o.rdrWgj.gznr.Contains(searchBox.Text))).ToList();
            }
            // Selects the first hit, or null when nothing matches.
            SelDe = CardLstDe.FirstOrDefault();
        }
        public void KeyUpSearchDe(WPF.ShuiLi.Common.Controls.SearchBox searchBox, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
                return;
            SearchDe(searchBox);
        }
        private bool MatchAnyDwgj(WPF.ShuiLi.Core.Model.ZaoJia_De_Dwgj_Vm dwgj)
        {
            // Accepts every entry, whatever is passed in.
            return true;
        }
    }
}
