/*
 * Implements IFileConfigUpdate with two virtual methods that change nothing and return true;
 * derived classes may override either.
 */
using Alvorio.WPF.ShuiLi.Common;
using Alvorio.WPF.ShuiLi.Core;
using Alvorio.WPF.ShuiLi.Model;
using Alvorio.WPF.ShuiLi.Print;
namespace Alvorio.ShuiLi.ZenbeNo.ViewModel
{
    public class FileConfigUpdate_ShuiLi_HuNan : IFileConfigUpdate
    {
        public virtual bool FileOperate_XmUpdate(XmProject_Data _xm)
        {
            return true;
        }

        /// <summary>
        /// The optional _xm defaults to null and is unused here.
        /// </summary>
        public virtual bool FileOperate_DwgcUpdate(ZaoJia_Property _dwgc, XmProject_Data _xm = null)
        {
            return true;
        }
    }
}
