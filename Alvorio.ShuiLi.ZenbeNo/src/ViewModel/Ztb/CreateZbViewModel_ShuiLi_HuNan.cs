/*
 * Produces the bidding version of the tender file for the current cost project. It first renames
 * the current cost, checks the data and asks the user to confirm, then creates a backup and
 * attaches it. After that it copies the single project data into the multi-part tender model and
 * starts compressing it into an .epw file. The outcome arrives later through the exporter's
 * completed and failed events, so the window passed in is kept in a field for the completion
 * handler to close.
 */
using System;
using System.Windows;
using Alvorio.ShuiLi.ZenbeNo.Model;
using Alvorio.ShuiLi.ZenbeNo.View;
using Alvorio.WPF.Common;
using Alvorio.WPF.ShuiLi.Common;
using Alvorio.WPF.ShuiLi.Core;
using Alvorio.WPF.ShuiLi.Model;
using Alvorio.WPF.ShuiLi.View.Property;
using Alvorio.WPF.ShuiLi.ViewModel.Ztb;

namespace Alvorio.ShuiLi.ZenbeNo.ViewModel.Ztb
{
    public class CreateZbViewModel_ShuiLi_HuNan : CreateZbViewModel
    {
        FileExt_ShuiLi_ZenbeNo _FileExt = null;
        Window view;

        public CreateZbViewModel_ShuiLi_HuNan()
            : base()
        {
        }

        /// <summary>
        /// 生成投标版招标文件
        /// </summary>
        /// <param name="view"></param>
        /// <param name="iFace"></param>
        public override void CreateZbXml(Window view, int iFace)
        {
            //修改当前造价名称
            if (UpdateZaoJiaName() == false)
            {
                // Nothing is generated when renaming the current cost returns false.
                return;
            }

            //在生成文档之前先验证数据是否存在错误
            //如果存在错误则提示并关闭窗口
            if (Check().Count > 0)
            {
                // Any validation error blocks generation, and the dialog window is closed only
                // when one was passed in.
                MessageBox.Show("不能生成投标版", "示例造价", MessageBoxButton.OK, MessageBoxImage.Information);
                //关闭生成招标文件窗体
                if (view != null)
                    view.Close();
                return;
            }
            Boolean isOk = Alvorio.WPF.Common.Message.Trace("生成招标文件需要先备份文件,以防止数据丢失，是否继续?");
            if (isOk == false) return;
            //生成招标文件之前先创建一个备份数据（保护原始数据不被更改）
            ZaoJia zaojia = ProjectModel.Instance.ZaoJia;//获取当前造价
            string fileName = null;
            // The backup call fills fileName with the backup's path, and the next line cuts it to
            // the bare name without folder or extension.
            Boolean isCreateBackUpFile = FileOperate.CreateBackUpFile(zaojia, out fileName);
            fileName = System.IO.Path.GetFileNameWithoutExtension(fileName);
            if (isCreateBackUpFile == false)
                return;
            // Generation continues only when both the backup and the attach of that name return
            // true.
            if (FileOperate.Attach(fileName) == false)
                return;
            //生成投标版招标文件
            ZhaoBiaoPairModel.Instance.Multi.FromSingle(ProjectModel.Instance.ProjectData);
            // The output path is the export folder followed by the project name, a hyphen and the
            // section name; for example, XMMC "A" and BDMC "B" give ExportFolder\A-B.epw.
            _FileExt = new FileExt_ShuiLi_ZenbeNo() { fileName = Util.ExportFolder + @"\" + Project.ProjectData.ProjectInfo.XMMC + @"-" + Project.ProjectData.ZaoJiaGuanLi.ZongShu.BDMC + ".epw" };

            // The completion handler runs after this method returns, so it reads the window from
            // this field.
            this.view = view;
            ZhaoBiaoPairModel.Instance.Multi.Attach(_FileExt);
            // Both handlers are subscribed before CompressFiles starts, so an event raised during
            // that call still reaches them.
            _FileExt.FileExtCompleted += new Action(_FileExt_FileExtCompleted);
            _FileExt.FileExtFailed += new Action(_FileExt_FileExtFailed);
            _FileExt.CompressFiles();
        }
        void _FileExt_FileExtFailed()
        {
            Alvorio.WPF.Common.Message.Show("文件保存失败,请检查文件保存路径", Alvorio.WPF.Common.Message.MessageImage.Warn);
        }
        //新增投标版文件是独立的，所以生成后可以更改招标文件，并再次生成投标版文件 
        void _FileExt_FileExtCompleted()
        {
            Util.GetPrintName();
            // Re-enables create_File_Folder before the window closes.
            create_File_Folder.IsEnabled = true;
            if (view != null)
                view.Close();
        }
    }
}
