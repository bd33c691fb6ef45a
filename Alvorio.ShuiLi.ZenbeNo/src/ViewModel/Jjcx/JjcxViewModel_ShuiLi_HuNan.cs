using System;
using System.Collections.Generic;
using System.Linq;
using Alvorio.WPF.ShuiLi.ViewModel.Jjcx;
using Alvorio.WPF.ShuiLi.Model;
using Interface;
using System.Windows;
using Microsoft.Windows.Controls;
using Alvorio.WPF.ShuiLi.Common;
using ActiproSoftware.Windows.Controls.Grids;
using Alvorio.WPF.ShuiLi.Core.CommandCore;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Grids.DataGrid;
using ActiproSoftware.Windows.Controls.Grids.TreeList;
using Alvorio.WPF.ShuiLi.View;
using TimeCounter = Alvorio.WPF.ShuiLi.ViewModel.Common.TimeCounter;
using Alvorio.WPF.ShuiLi.Core.Common;
using TreeGrid = ActiproSoftware.Windows.Controls.Grids.TreeGrid;
using Microsoft.Win32;
using Alvorio.WPF.ShuiLi.ViewModel.Common;
using ActiproSoftware.Windows.Controls.Navigation;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Docking.Layout;
using C1.WPF.FlexGrid;
using System.Web;
using System.Data;
using HuNanGulei;

namespace Alvorio.ShuiLi.ZenbeNo.ViewModel.Jjcx
{
    public class JjcxViewModel_ShuiLi_HuNan : JjcxViewModel
    {
        public override void LoadData(string guid)
        {
            param.DatabasePath = Gljz3Mgr.DataPath;
            db = (IDb)FW.Instance.DB_Local;
            RefreshJjcx(guid);
        }
        public override void RecFl()
        {
            if (CurrentJjcx != null)
            {
                RecFlTrigger = true;
                RecFlCollection.Clear();
                if (TrueJJCX.Any())
                {
                    var S = TrueJJCX.First().S;
                    var K = TrueJJCX.First().K;

                    RecFlDataSource = GMJFYFLMgr.GetList(db, project, o => o.EntId == K && o.ObjId == S);
                }
                else
                {
                    RecFlDataSource = new List<GMJFYFL>();
                }
            }
        }
        public void RefreshJjcx(string guid)
        {
            JJCXCollection.Clear();
            StationOutLine();
            if (!param.PingTaiGuid.IsNullOrEmpty())
            {
                Dictionary<string, global::Alvorio.WPF.ShuiLi.Model.Jjcx> dict = JjcxMgr.GetMasterDictByGuid(db, param.PingTaiGuid);
                global::Alvorio.WPF.ShuiLi.Model.Jjcx newjjcx = dict.Values.FirstOrDefault();
                JJCXCollection = dict.Values.ToList();
                if (newjjcx != null && newjjcx.Project == null)
                {
                    newjjcx.Project = project;
                }
                foreach (var item in JJCXCollection)
                {
#if Elva
                    item.CreateTime = item.GetFV<string>("CreateTime");
#else
                    item.CreateTime = item.GetFieldValue<string>("CreateTime");
#endif
                }
            }
            if (guid != null)
            {
                CurrentJjcx = db.Select<global::Alvorio.WPF.ShuiLi.Model.Jjcx>().From<global::Alvorio.WPF.ShuiLi.Model.Jjcx>().Where(o => o.Guid == guid).FirstOrDefault();
            }
            else
            {
                if (JJCXCollection.Any())
                {
                    TrueJJCX = JjcxMgr.GetJJCX_XMCJ(db, JJCXCollection.Max(p => p.Version));
                    CurrentJjcx = TrueJJCX.FirstOrDefault();
                    JjcxLv = project.getValueWithDefault(DenominatedEnum.JjcxLv);
                }
                else
                {
                    TrueJJCX = new List<JjcxColumns>();
                    CurrentJjcx = null;
                }
            }
            OpenBtnIsEnabled = JjcxMgr.IsCopy(
                db,
                project,
                param.PingTaiGuid,
                param.Version,
                CurrentJjcx);
        }
    }
}
