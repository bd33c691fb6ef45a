/*
 * Extends the base project view model's button handling so that a button named ztDown_Function
 * gets its own handling, while every other button is passed to the base class.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using C1.WPF.FlexGrid;
using Alvorio.WPF.ShuiLi.Common;
using Alvorio.WPF.ShuiLi.Core;
using Alvorio.WPF.ShuiLi.Model;
using Alvorio.WPF.ShuiLi.View;
using Alvorio.WPF.ShuiLi.ViewModel;
using Interface;
using ComposeFactory;
using System.Windows.Threading;


namespace Alvorio.ShuiLi.ZenbeNo.ViewModel
{
    public class CsxmViewModel_ShuiLi_ZenbeNo : CsxmViewModel
    {
        /// <summary>
        /// Created in the constructor, so it is already set when Button_Click runs.
        /// </summary>
        private CommonFunctions commonFunctions;
        public override void Button_Click(object control)
        {
            switch ((control as Button).Name)
            {
                case "ztDown_Function":
                    {
                        // Without a loaded project, a message is shown and neither the factory
                        // call nor GetSourceList runs.
                        if (entCSXM == null)
                        {
                            MessageBoxExtMethod("建设项目不存在，请检查数据库！");
                            return;
                        }

                        ComposeFactory_ShuiLi.CreateViewModel(Alvorio.WPF.ShuiLi.Core.ViewModelEnum.AnnualSupplyViewModel);
                        

                        // Requests the source list for the current project with the _13A01 option.
                        commonFunctions.GetSourceList(entCSXM, EnumInsertZhys._13A01);

                        break;
                    }
                default:
                    {
                        // Any other button name falls back to the base class's handling.
                        base.Button_Click(control);
                        break;
                    }
            }
        }


        public CsxmViewModel_ShuiLi_ZenbeNo()
        {
            commonFunctions = new CommonFunctions(EnumCommonFunctionsType.扩展);
        }
    }
}
