/*
 * Copies values from the inherited _tbModel into the base view's controls and binds both person
 * grids, so _tbModel must be non-null before Initialize is called.
 */
using System.Windows;
using System.Windows.Controls;

namespace Alvorio.ShuiLi.ZenbeNo.View.Ztb
{
    public class CreateTbView_ShuiLi_ZenbeNo : Alvorio.WPF.ShuiLi.View.Ztb.CreateTbView
    {
        public void Initialize()
        {
            cmbHtdl.Text = _tbModel.HTDL;//合同段

            txtYczfbfzr.Text = _tbModel.YCZFBFZR;//投标个人信息
            txtYczfbfzrphone.Text = _tbModel.YCZFBFZRPHONE;
            txtYczfbfzrsfz.Text = _tbModel.YCZFBFZRSFZ;


            // Both grids get the same table object, so they show the same rows.
            dataGridResultPerson.ItemsSource = dataTablePerson;//投标人员表
            dataGridResultPersonSelect.ItemsSource = dataTablePerson;//保证金人员表
        }
    }

}
