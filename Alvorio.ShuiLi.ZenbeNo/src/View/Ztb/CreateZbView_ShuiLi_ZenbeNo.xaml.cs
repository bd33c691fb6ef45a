/*
 * Puts the inherited _zbModel's HTDL value into the contract-section combo box, so _zbModel must
 * be non-null before Initialize is called.
 */
namespace Alvorio.ShuiLi.ZenbeNo.View.Ztb
{
    /// <summary>
    /// CreateZbView_ShuiLi_ZenbeNo.xaml 的交互逻辑
    /// </summary>
    public class CreateZbView_ShuiLi_ZenbeNo : Alvorio.WPF.ShuiLi.View.Ztb.CreateZbView
    {
        public void Initialize()
        {
            cmbHtdl.Text = _zbModel.HTDL;//合同段

        }
    }
}
