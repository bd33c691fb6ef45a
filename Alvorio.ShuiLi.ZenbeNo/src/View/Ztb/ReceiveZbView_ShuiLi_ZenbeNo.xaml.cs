/*
 * Copies the inherited model's HTDL value into the cmbHTDL combo box when Initialize is called,
 * and overrides TransParameter so that passed parameters are ignored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace Alvorio.ShuiLi.ZenbeNo.View.Ztb
{
    /// <summary>
    /// ReceiveZbView_ShuiLi_ZenbeNo.xaml 的交互逻辑
    /// </summary>
    public class ReceiveZbView_ShuiLi_ZenbeNo : Alvorio.WPF.ShuiLi.View.ztb.ReceiveZbView
    {
        public ReceiveZbView_ShuiLi_ZenbeNo()
        {
        }
        
        /// <summary>
        /// 控件初始化
        /// </summary>
        public void Initialize()
        {
            // Reads _zbModel, so the model must be assigned before Initialize runs; a null model
            // throws here.
            this.cmbHTDL.Text = _zbModel.HTDL;//合同段
            
        }

        /// <summary>
        /// 传递参数
        /// </summary>
        /// <param name="arg"></param>
        public override void TransParameter(Tuple<string, object> arg)
        {
        }
    }
}
