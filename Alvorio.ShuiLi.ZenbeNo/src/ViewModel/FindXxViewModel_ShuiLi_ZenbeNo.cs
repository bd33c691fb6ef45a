/*
 * Subclasses FindXxViewModel and adds only an empty constructor, so all behavior comes from the
 * base class.
 */
using Alvorio.WPF.ShuiLi.Common;
using Alvorio.WPF.ShuiLi.Model;
using Alvorio.WPF.ShuiLi.View;
using Alvorio.WPF.ShuiLi.ViewModel;
using Alvorio.WPF.ShuiLi.Core;

namespace Alvorio.ShuiLi.ZenbeNo.ViewModel
{
    public class FindXxViewModel_ShuiLi_ZenbeNo : FindXxViewModel
    {
        /// <summary>
        /// Does nothing beyond the implicit call to the base parameterless constructor.
        /// </summary>
        public FindXxViewModel_ShuiLi_ZenbeNo()
        {

        }
    }
}
