/*
 * Wraps one profession data item as a row of a grouped tree and passes its property object
 * through. It also holds the depth, count, expansion and visibility state that IDefGroupRow asks
 * for. Parent and Children are plain links that other code assigns.
 */
using Alvorio.WPF.ShuiLi.Model;
using Interface;
using System;
using System.Collections.Generic;

namespace Alvorio.ShuiLi.ZenbeNo.ViewModel.Ztb
{
    public class ZhysTreeRow : ModelBase, IDefGroupRow
    {
        #region 属性

        bool _Jf = false;//是否计分
        string _Zb_px;
        ZaoJia_GC_Zhys _zhys = null;//专业数据
        int width = 0;//计算深度
        int _Count = 0;
        bool _IsExpand = true;
        /// <summary>
        /// Unless overridden, this reads true whatever is assigned, including the constructor's _tx
        /// argument.
        /// </summary>
        public virtual bool IsBidding { get { return true; } set { } }//判断是否让数据能显示打印树形结构
        public string Number { get; set; }//层级编号

        public virtual ZaoJia_GC_Zhys ZhysModel { get { return this._zhys; } set { _zhys = value; NotifyPropertyChanged("ZhysModel"); } }

        public ZaoJia_Property ProjectProperty { get; set; }
        public ZhysTreeRow(ZaoJia_GC_Zhys _zhys, bool _tx = false, ZaoJia_Property _Dwgc = null)
        {
            this.IsBidding = _tx;
            this.ZhysModel = _zhys;
            this.ProjectProperty = _Dwgc;
        }
        /// <summary>
        /// This goes through to ZhysModel.property; with no model set, reads give null and writes
        /// are ignored.
        /// </summary>
        public object property
        {
            get
            {
                return ZhysModel != null ? ZhysModel.property : null;
            }
            set
            {
                if (ZhysModel != null)
                    ZhysModel.property = value;
            }
        }

        #endregion 属性

        #region 实现行编辑中统计行
        public Int32 Width { get { return width; } set { width = value; } }
        public Int32 Count { get { return _Count; } set { _Count = value; } }
        public Boolean IsExpand { get { return _IsExpand; } set { _IsExpand = value; } }
        public void Expand(IDefGroupRow data, Boolean IsExpand) { }
        bool _IsVisible = true;
        /// <summary>
        /// Setting false walks down every child, so the whole subtree is hidden; setting true
        /// changes only this row and leaves each child's flag as it was.
        /// </summary>
        public bool IsVisible { get { return _IsVisible; } set { _IsVisible = value; if (value == false) { if (Children != null) { Children.ForEach(o => { o.IsVisible = value; }); } } } }
        ZhysTreeRow _Parent = null;
        public ZhysTreeRow Parent { get { return _Parent; } set { _Parent = value; } }
        List<ZhysTreeRow> _Children = null;
        /// <summary>
        /// Children may be null, which is why IsVisible checks it before iterating.
        /// </summary>
        public List<ZhysTreeRow> Children { get { return _Children; }  set { _Children = value; } }
        #endregion

    }
}
