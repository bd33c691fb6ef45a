/*
 * Overrides three base view-model members so that ChangeToCs always reports success and the other
 * two do nothing, ignoring their arguments.
 */
namespace Alvorio.ShuiLi.ZenbeNo.ViewModel
{
    public class YssViewModel_ShuiLi_HuNan : Alvorio.WPF.ShuiLi.ViewModel.YssViewModel
    {
        public override bool ChangeToCs(Alvorio.WPF.ShuiLi.Model.ZaoJia_GC_Zhys zhys, Alvorio.WPF.ShuiLi.Core.UndoRedoData cmd, string strMsg, string bcqdDw = "")
        {
            // Returns true without using zhys or cmd, so callers always see success.
            return true;
        }

        public override void XiugaiZhdjByZmHl(Alvorio.WPF.ShuiLi.Model.ZaoJia_GC_Zhys zhys, decimal oldDj, bool IsTzRg, bool IsTzZc, bool IsTzSb, bool IsTzFc, bool IsTzJx, Alvorio.WPF.ShuiLi.Core.UndoRedoData cmd)
        {
        }

        public override void ShowQfblb_Flfx(Alvorio.WPF.ShuiLi.Model.ZaoJia_GC_Zhys SelZhys)
        {
            // A null selection returns early, and any other selection also has no effect.
            if (SelZhys == null)
                return;
        }
    }
}
