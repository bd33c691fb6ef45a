/*
 * Extends the base receive-bid view model so it can load a project record, import a chosen bid
 * package from disk, save the bid result with its links and attachments, and build an output
 * package from the imported tables. btnSelZB lets the user pick a package and passes its path to
 * LoadFromXml. LoadFromXml reads Local.dat beside the unpacked files, fills ExportBS and stores
 * the data, then btnSelZB starts a background thread that builds standard attachments. BtnOk
 * checks the input and writes result, project, link and attachment records through several
 * proxies, clearing the IsSaveOrZgxg and IsZL flags on its main path and in its catch.
 * recZbToFileFromXml turns the tables held by ExportBS into compressed per-template data, table
 * files and a .zip or .rar archive. zb_Project is shared by all of them: LoadData sets or clears
 * it, btnSelZB uses it to gate and filter the selection, and XmlSetBaseInfo returns it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;

using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;

using System.Data;
using System.IO;

using C1.WPF.Core;
using C1.WPF.FlexGrid;

using Alvorio.WPF.Common.Proxys;
using System.Collections.ObjectModel;
using Alvorio.WPF.ShuiLi.Common;
using Alvorio.WPF.ShuiLi.Model;
using Alvorio.WPF.ShuiLi.Print;
using Alvorio.WPF.ShuiLi.ViewModel;
using Alvorio.WPF.ShuiLi.View;
using Alvorio.WPF.ShuiLi.ViewModel.ztb;
using Alvorio.WPF.ShuiLi.ViewModel.sbtz;
using Alvorio.WPF.ShuiLi.Core.COM;
using System.Threading;
using System.Timers;

using Timer = System.Timers.Timer;
using Alvorio.WPF.ShuiLi.Core;
using Alvorio.WPF.ShuiLi.Core.Proxys;
using DotZLib;
using Interface;

namespace Alvorio.ShuiLi.ZenbeNo.ViewModel.Ztb
{
    /// <summary>
    /// Overrides the load, save, select-file and file-generation steps of the base view model,
    /// relying on inherited members such as ProjectKey, zbFlag, ExportBS, ProjectLinkData,
    /// ZbProjectData and the IsSaveOrZgxg and IsZL flags.
    /// </summary>
    public class ReceiveZbViewModel_ShuiLi_ZenbeNo : Alvorio.WPF.ShuiLi.ViewModel.ztb.ReceiveZbViewModel
    {
        #region 属性

        /// <summary>
        /// 主工程
        /// </summary>
        XmProject_Data zb_Project
        {
            // Holds the project loaded by LoadData. After LoadData it is null in any status other
            // than "保存" or "提交", and btnSelZB, recZbToFileFromXml and XmlSetBaseInfo read it.
            get;
            set;

        }
        #endregion
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="_ztbflag">1初审2复审3评标</param>
        public override void LoadData(int _ztbflag)
        {
            // Loads the project by ProjectKey and runs the base load, then keeps or drops the
            // project depending on the status the base load leaves. Any exception is shown in a
            // message box and the method returns.
            try
            {
                zb_Project = WcfProxy.GetDataDTOByXIDProxy<XmProject_Data>(ProjectKey);
                // When no record exists for ProjectKey, a placeholder with that XID and the
                // display name "请选择招标文件" is used, so zb_Project is not null while the base load
                // runs.
                if (zb_Project == null)
                {
                    zb_Project = new XmProject_Data();
                    zb_Project.XID = ProjectKey;
                    zb_Project.XMMC = "请选择招标文件";
                }
                base.LoadData(_ztbflag);
                // ProjectKey is read after base.LoadData, so the value kept is whatever the base
                // load left in it.
                string tmpXID = ProjectKey;
                // Only a status of "保存" or "提交" keeps the project. In any other status zb_Project
                // becomes null, so btnSelZB skips its ReceiveZB check and lists every package, and
                // XmlSetBaseInfo returns null.
                if (status != "保存" && status != "提交")
                {
                    zb_Project = null;
                    ProjectKey = tmpXID;
                }
                else
                {
                    // The kept project's XID is aligned with ProjectKey as it stands after the
                    // base load.
                    zb_Project.XID = ProjectKey;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("异常：" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Saves the received bid. It checks HBR, loads or creates the project, writes the review
        /// result for the receSSZB flag, then fills and saves the project, links and attachments,
        /// writes a change log and closes the dialog. An exception outside the inner try blocks is
        /// logged, both flags are cleared and a message is shown.
        /// </summary>
        public override void BtnOk(Window view)
        {
            try
            {
                // An empty HBR stops the save before any record is read or written.
                if (String.IsNullOrEmpty(this.HBR))
                {
                    MessageBox.Show("请填写后再保存！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // The project is read through XmProjectProxy by DATAB and ProjectKey. If none
                // exists, a new one with that XID is built here and is first stored by
                // SaveExchange further down.
                XmProject_Data project = new XmProjectProxy().GetDataByXID(XmProject_Data.DATAB, this.ProjectKey);

                if (project == null)
                {
                    project = new XmProject_Data();
                    project.XID = this.ProjectKey;
                }

                // XZQH and ZBFL are set on the project and copied to ProjectLinkData, so the
                // result records and link codes built below share them. ZBFL is the numeric zbFlag
                // as text.
                project.XZQH = XmProject_ClientOP.GetPCode();
                project.ZBFL = zbFlag.ToString();

                ProjectLinkData.XZQH = project.XZQH;
                ProjectLinkData.ZBFL = project.ZBFL;

                // ucc_ss is used only in the receSSZB branch, to read the per-package totals.
                UC_CompareResult ucc_ss = new UC_CompareResult();
                // Only receSSZB does work in this switch; every other flag goes straight to the
                // project fields below.
                switch (zbFlag)
                {
                    case (int)ZBRepot.receSSZB:

                        #region 更新审查标
                        // With no review result yet, or one whose XID is empty, a new record is
                        // created from the form fields. Otherwise the existing DSFSSResultData
                        // gets the same fields and is updated.
                        if (null == DSFSSResultData || "" == DSFSSResultData.XID)
                        {
                            //新增审查标
                            DSFSSResult_Data ss = new DSFSSResult_Data();
                            ss.XMXID = project.XID;

                            ss.SSUNID = CurrentModelData.XID;
                            ss.WTRXM = this.FLR;
                            ss.WTRDH = FLDH;
                            ss.WTRFDDBR = FLDBR;
                            ss.HBRXM = this.HBR;
                            ss.HBRDH = HBRDH;
                            ss.HBRFDDBR = HBRFDDBR;
                            ss.DLJGMC = DLJGMC;
                            ss.DLRXM = DLRXM;
                            ss.DLRDH = DLRDH;
                            ss.XZQH = project.XZQH;
                            ss.ZBFL = project.ZBFL;



                            ss.XCBC = ProjectLinkData.XCBC;
                            ss.ZBTYPE = "SS";
                            ss.TableType = "sstable";
                            // Create returns the stored record. DSFSSResultData is replaced only
                            // when that record carries an XID, so a returned record without one
                            // leaves the previous value in place.
                            ss = new DSFSSResultProxy().Create(ss);
                            if (!String.IsNullOrEmpty(ss.XID))
                            {
                                DSFSSResultData = ss;
                            }
                            if (project != null)
                            {
                                // IsNewProject is tagged "ss_gcxx" only for a newly created review
                                // result, and the HasReportDSF branch later overwrites it with
                                // "zb_gcxx".
                                project.IsNewProject = "ss_gcxx";
                            }
                        }
                        else
                        {
                            DSFSSResultData.SSUNID = CurrentModelData.XID;
                            DSFSSResultData.WTRXM = this.FLR;
                            DSFSSResultData.WTRDH = FLDH;
                            DSFSSResultData.WTRFDDBR = FLDBR;
                            DSFSSResultData.HBRXM = this.HBR;
                            DSFSSResultData.HBRDH = HBRDH;
                            DSFSSResultData.HBRFDDBR = HBRFDDBR;
                            DSFSSResultData.DLJGMC = DLJGMC;
                            DSFSSResultData.DLRXM = DLRXM;
                            DSFSSResultData.DLRDH = DLRDH;
                            DSFSSResultData.XZQH = project.XZQH;
                            DSFSSResultData.ZBFL = project.ZBFL;



                            DSFSSResultData.XCBC = ProjectLinkData.XCBC;
                            DSFSSResultData.ZBTYPE = "SS";
                            DSFSSResultData.TableType = "sstable";
                            new DSFSSResultProxy().UpdateDSFSSResult(DSFSSResultData);
                        }

                        // Package-level results are written only when ZtbMode is "1". Even then,
                        // PackStr must be neither "无工程量标段" nor "项目技术标", and IsNewProject must not
                        // be "1".
                        if (ZbProjectData.ZtbMode == "1")
                        {
                            ucc_ss.ProjectKey = this.ProjectKey;
                            // The rows returned here carry the columns 标段编号, totalPrice,
                            // totalPrice2, totalHPrice and totalLPrice that the loop below reads.
                            DataTable totalPriceTable = ucc_ss.GetTotalPrice();
                            // GetUser is called with null. If it returns null, the username used
                            // for both the lookup and the stored record is an empty string.
                            UserModel userinfo = new UserModelProxy().GetUser(null);

                            //更新标段审查结果表
                            if (ZbProjectData.PackStr != "无工程量标段" && ZbProjectData.PackStr != "项目技术标" && ZbProjectData.IsNewProject != "1")
                            {
                                foreach (DataRow row in totalPriceTable.Rows)
                                {
                                    PackageSSResultData packageSSResultData = new PackageSSResultData();
                                    // Rows with an empty totalPrice are skipped entirely, so no
                                    // package result is created or updated for them.
                                    if (row["totalPrice"].ToString() != "")
                                    {
                                        // An existing package result is looked up by package
                                        // number and username through a formula query. If a row
                                        // comes back, the full record is loaded so it is updated
                                        // in place instead of being added again.
                                        DataTable dt = new XmFilter_ViewProxy().GetDataTableByFormula(new string[] { "XID" }, new string[] { "(sbtbxx_id=~@list~sbtbxx_id~)&&(username=~@list~username~)", "DataSsjgbSbtb", "1=1", "" }, new string[] { row["标段编号"].ToString(), userinfo == null ? "" : userinfo.username });
                                        if (dt.Rows.Count > 0)
                                        {
                                            packageSSResultData = new PackageSSResultProxy().GetDataByXIDs(dt.Rows[0]["XID"].ToString(), new Attachment_Data());
                                        }
                                        packageSSResultData.SSUNID = DSFSSResultData.XID; ////审查结果表ID
                                        packageSSResultData.SBTBXX_ID = row["标段编号"].ToString(); //标段编号
                                        packageSSResultData.USERNAME = userinfo == null ? "" : userinfo.username;//用户名
                                        // Each price column turns an empty string into 0; for
                                        // example totalHPrice "1200.5" gives 1200.5 and "" gives
                                        // 0. A non-empty value that is not a decimal makes
                                        // Convert.ToDecimal throw, which ends the save in the
                                        // outer catch.
                                        packageSSResultData.JSGS = row["totalPrice2"].ToString() == "" ? Convert.ToDecimal("0") : Convert.ToDecimal(row["totalPrice2"].ToString());//概算
                                        packageSSResultData.JRPINGBIAOJIA = row["totalHPrice"].ToString() == "" ? Convert.ToDecimal("0") : Convert.ToDecimal(row["totalHPrice"].ToString());//最高投标限价
                                        packageSSResultData.ZHONGXIAOPJJ = row["totalLPrice"].ToString() == "" ? Convert.ToDecimal("0") : Convert.ToDecimal(row["totalLPrice"].ToString());//最低投标限价
                                        // A package row that has no XID gets a new GUID and
                                        // creation date and is created; rows that already exist
                                        // are updated.
                                        if (packageSSResultData.XID == "" || packageSSResultData.XID == null)
                                        {
                                            packageSSResultData.XID = Guid.NewGuid().ToString();
                                            packageSSResultData.CREATEDATE = DateTime.Now;
                                            new PackageSSResultProxy().Create(packageSSResultData);
                                        }
                                        else
                                        {
                                            new PackageSSResultProxy().UpdatePackageSSResult(packageSSResultData);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion

                        /*补充工程量保存工程量计算表*/
                        saveProjectCount(project.XID);
                        break;
                    default:
                        break;
                }
                // project is never null at this point because it was created above when missing.
                if (project != null)
                {
                    // From here on the project fields are filled for every flag. ProjectName comes
                    // from WTDWMC, and the agency code is looked up by the agency name DLJGMC.
                    project.ProjectName = WTDWMC;
                    project.ZBDLJGMC = DLJGMC;//招标代理机构名称-中交评
                    project.ZBDLJGDM = zbProxy.GetDLDMByName(DLJGMC);//招标代理机构代码-中交评
                    project.XMMC = ZbProjectData.XMMC;//项目名称-中交评
                    project.DLRXM = DLRXM;//代理人姓名-中交评
                    project.DLRDH = DLRDH;//代理人电话-中交评
                    project.ZBRXM = FLR;//发包人姓名-中交评
                    project.ZBRDH = FLDH;//发包人电话-中交评
                    project.ZBRFDDBR = FLDBR;//发包人法定代表人-中交评
                    project.ZTBMode = ZbProjectData.ZtbMode;
                    // JSGLY records the user logged in through UserProxy, and SubTime uses the
                    // local clock, while the link records below use database time.
                    project.JSGLY = UserProxy.GetUser().username;
                    project.SubTime = DateTime.Now;
                    #region test
                    // When IsInitPurposeZB is set, the agency qualification number is copied as
                    // well; the name and phone repeat the values set just above.
                    if (IsInitPurposeZB)
                    {
                        project.DLRZGZSH = DLZGZSH;
                        project.DLRXM = DLRXM;
                        project.DLRDH = DLRDH;
                    }
                    // Without a third-party report, a project with no YWBS gets one looked up by
                    // ProjectKey. If the lookup is empty, answering No returns before the project
                    // itself is saved, leaving any receSSZB records already written; answering Yes
                    // stores the empty value.
                    if (!base.HasReportDSF())
                    {
                        if (string.IsNullOrEmpty(project.YWBS))
                        {
                            string SBZTBYWM = new Smi_Zccg_xdcgPurposeProxy().GetSbtbbxx_id(ProjectKey);
                            if (string.IsNullOrEmpty(SBZTBYWM))
                            {
                                MessageBoxResult result = MessageBox.Show("当前工程没有关联政采云交易项目唯一码，将不会填充已在政采云投标的投标人名单！\r\n 是否确定继续保存？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                                if (result != MessageBoxResult.Yes)
                                {
                                    return; 
                                }
                            }
                            project.YWBS = SBZTBYWM;
                        }
                    }
                    // ClientType is always set to "ztb" before the save.
                    project.ClientType = "ztb";
                    #endregion

                    //判断是否存在项目招标文件ID
                    if (string.IsNullOrEmpty(ZbProjectData.XMZBWJ_ID))
                    {
                        string xmzbwj_ID = Guid.NewGuid().ToString();
                        project.XMZBWJ_ID = xmzbwj_ID;

                        // ProjectLinkData's XZQH and ZBFL are recomputed the same way as at the
                        // top, so the delete key matches the CBDWBM written into the new link. For
                        // example, XZQH "A" and zbFlag 3 give "A|3".
                        ProjectLinkData.XZQH = XmProject_ClientOP.GetPCode();
                        ProjectLinkData.ZBFL = zbFlag.ToString();
                        XmRelationProxy xmRelationProxy = new XmRelationProxy();
                        //先删后增
                        xmRelationProxy.Delete_By_CBDWBM_And_RELATIONGUID(ProjectLinkData.XZQH + "|" + ProjectLinkData.ZBFL, ProjectKey);
                        Xmlink_Data xmlink = new Xmlink_Data();
                        xmlink.XID = xmzbwj_ID;
                        xmlink.XMXID = ProjectKey;
                        xmlink.CreateType = "ztb";
                        xmlink.CBDWBM = project.XZQH + "|" + project.ZBFL;
                        xmlink.RelationType = "4";
                        xmlink.RelationGUID = ProjectKey;
                        // Both dates take the single value read from the database service's clock.
                        DateTime currentTime = Alvorio.WPF.Common.Proxys.WcfProxy.Instance.GetService().GetDataBaseTime();
                        xmlink.CreateDate = currentTime;
                        xmlink.UpdateDate = currentTime;


                        // The link is added when no record has this XID yet; otherwise every field
                        // except the XID is updated.
                        int count = xmRelationProxy.GetDataCountByXID(xmzbwj_ID);
                        if (count <= 0)
                        {
                            xmRelationProxy.Add(xmlink);
                        }
                        else
                        {
                            xmRelationProxy.UpdateOtherThanXID(xmlink);
                        }
                    }

                    // filename, oper and zbfile stay empty unless the report id is "招标文件" and a
                    // static file with a file name was chosen. The attachment save below runs only
                    // when all three are non-empty.
                    string filename = "";
                    string oper = "";
                    string zbfile = "";
                    if (ExtendMethods.ReportIdOfClient.ToLower() == "招标文件")
                    {
                        if (ViewInfoFromFile.CurrentcChosenStaticFile != null && !String.IsNullOrEmpty(ViewInfoFromFile.CurrentcChosenStaticFile.FileName))
                        {
                            // ZBXMBH takes the chosen file name, filename and zbfile both take its
                            // Description, and oper takes the user's organisation name.
                            project.ZBXMBH = ViewInfoFromFile.CurrentcChosenStaticFile.FileName;
                            filename = string.IsNullOrEmpty(ViewInfoFromFile.CurrentcChosenStaticFile.Description) ? "" : ViewInfoFromFile.CurrentcChosenStaticFile.Description;
                            oper = UserProxy.GetUser().OrgName;
                            zbfile = string.IsNullOrEmpty(ViewInfoFromFile.CurrentcChosenStaticFile.Description) ? "" : ViewInfoFromFile.CurrentcChosenStaticFile.Description;
                        }
                        else
                        {
                            // With no chosen file, ZBXMBH is cleared and the three strings stay
                            // empty.
                            project.ZBXMBH = "";
                        }
                    }

                    // With a third-party report, a new DSFZBResult record is built whose XID is
                    // CurrentModelData.XID. It is therefore created when that XID is empty and
                    // updated otherwise.
                    if (HasReportDSF())
                    {
                        #region 三方代理
                        DSFZbResultData = new DSFZBResult_Data();
                        DSFZbResultData.XID = CurrentModelData.XID;
                        DSFZbResultData.XMXID = project.XID;
                        DSFZbResultData.XZQH = project.XZQH;
                        DSFZbResultData.ZBFL = project.ZBFL;
                        DSFZbResultData.ZBRXM = FLR; // 发包人姓名
                        DSFZbResultData.ZBRDH = FLDH; //发包人电话
                        DSFZbResultData.ZBRFDDBR = FLDBR;   //发包人法定代表人           

                        DSFZbResultData.ZBDLJGMC = project.ZBDLJGMC;   //招标代理机构名称

                        DSFZbResultData.ZBDLJGDM = project.ZBDLJGDM; //招标代理机构代码

                        DSFZbResultData.DLRXM = DLRXM; //招标代理机构联系人

                        DSFZbResultData.DLRDH = DLRDH; //招标代理机构联系电话

                        DSFZbResultData.xcbc = ProjectLinkData.XCBC;
                        DSFZbResultData.TableType = "zbtable";

                        // TableType is "zbtable" unless IsMonomer is set, in which case it is
                        // "datatable".
                        if (IsMonomer)
                        {
                            DSFZbResultData.TableType = "datatable";
                        }

                        DSFZbResultData.UpdateTime = DateTime.Now;
                        if (string.IsNullOrEmpty(DSFZbResultData.XID))
                        {
                            // Create returns the stored record, which replaces DSFZbResultData.
                            DSFZbResultData = new DSFZbResultProxy().CreateDSFZbResult(DSFZbResultData);
                        }
                        else
                        {
                            new DSFZbResultProxy().UpdateDSFZbResult(DSFZbResultData);
                        }

                        if (project != null)
                        {
                            // This tag overrides the "ss_gcxx" tag set in the receSSZB branch.
                            project.IsNewProject = "zb_gcxx";
                        }
                        #endregion
                    }

                    // SaveExchange returns the stored project, and ProjectKey switches to its XID,
                    // so every later step uses the saved key.
                    XmProjectProxy proxy = new XmProjectProxy();
                    project = proxy.SaveExchange(project);
                    ProjectKey = project.XID;

                    XmRelationProxy xmRelPro_sms = new XmRelationProxy();

                    // Backup clearing, relation deletion, attachment saving and quantity
                    // calculation run only when IsSaveOrZgxg or IsZL is set. Both flags are
                    // cleared right after this block either way.
                    if (IsSaveOrZgxg || IsZL)
                    {
                        #region 清除备份
                        Tender_DataProxy zProxy = new Tender_DataProxy();
                        // Each backup row names an XID and a table in XM, and each one is deleted.
                        // A null or empty result skips this.
                        DataTable delDT = zProxy.GetBFTableNameByXID(project.XID);
                        if (null != delDT && delDT.Rows.Count > 0)
                        {
                            foreach (DataRow item in delDT.Rows)
                            {
                                zProxy.DeleteBackUpByTable(Convert.ToString(item["XID"]), Convert.ToString(item["XM"]));
                            }
                        }
                        #endregion
                        // Existing relations for this project under its XZQH and ZBFL are removed
                        // before the new links below are added.
                        xmRelPro_sms.DeleteByBh(project.XZQH, project.ZBFL, ProjectKey);

                        #region saveData

                        //保存数据
                        #region 保存招标文件

                        if (!string.IsNullOrEmpty(oper) && !string.IsNullOrEmpty(filename) && !string.IsNullOrEmpty(zbfile))
                        {
                            AttachProxy attachProxy = new AttachProxy();
                            // The file is stored as an attachment. Its GUID is used both to reload
                            // the attachment record and as the XID of the new link.
                            string path = myBudgetData.SaveAttachNameCantain(filename);
                            string attachguid = myBudgetData.AddAttachFromFilePat(attachProxy, filename, path, zbfile, new Attachment_Data());

                            Attachment_Data attachdata = proxy.GetAttachByXID(attachguid, new Attachment_Data());

                            Xmlink_Data newlink = new Xmlink_Data();
                            DateTime currentTime = Alvorio.WPF.Common.Proxys.WcfProxy.Instance.GetService().GetDataBaseTime();
                            newlink.XID = attachguid;
                            // Only receSBZB sets XMXID, RelationGUID, CBDWBM and RelationType on
                            // the link; for other flags these keep their defaults. The fields
                            // after the switch are set for every flag.
                            switch (zbFlag)
                            {
                                case (int)InterFaceDefine.ZBRepot.receSBZB:
                                    newlink.XMXID = this.ProjectKey;
                                    newlink.RelationGUID = CurrentModelData.FileID;
                                    newlink.CBDWBM = ProjectLinkData.XZQH + "|" + IdxProxy.ZTB_3;
                                    newlink.RelationType = IdxProxy.ZTB_3;
                                    break;
                                default:
                                    break;
                            }
                            newlink.CreateType = "ztb";
                            newlink.XZQH = ProjectLinkData.XZQH;
                            newlink.ZBFL = IdxProxy.ZTB_3;
                            newlink.CreateDate = currentTime;
                            newlink.FileType = IdxProxy.ZTB_3;
                            xmRelPro_sms.Add(newlink);
                            // The reloaded attachment is tagged with the same ZTB_3 code, the
                            // district code, database time and XCBC, then updated.
                            attachdata.FJBH = IdxProxy.ZTB_3;
                            attachdata.XZQH = ProjectLinkData.XZQH;
                            attachdata.UpdateDate = currentTime;
                            attachdata.XCBC = ProjectLinkData.XCBC;
                            new AttachmentProxy().Update(attachdata);
                        }
                        #endregion

                        // The receZB flag saves both the credit agreement and the award notice;
                        // every other flag saves only the credit agreement.
                        if (zbFlag == (int)InterFaceDefine.ZBRepot.receZB)
                        {
                            AttachProxy attachProxy = new AttachProxy();
                            #region 信用服务协议书

                            XmRelationProxy xmProxy = new XmRelationProxy();
                            XYFWXYS_Data CreditDataxk = zbCompareResultViewer.GetXYFWXYS_ShuiLi(ProjectKey);
                            myBudgetData.SaveXYFWXYSWithFlag(xmProxy, this.XmProjectData.XID, ProjectLinkData.XZQH, ProjectLinkData.ZBFL, CreditDataxk, ProjectLinkData.XCBC);

                            #endregion

                            #region 中标通知书

                            // zbtzsFilePath is replaced by the path returned from
                            // SaveAttachNameCantain. The file is then stored as an attachment
                            // titled with the template name plus the project name.
                            zbtzsFilePath = myBudgetData.SaveAttachNameCantain(zbtzsFilePath);
                            string attachguidZbtzs = myBudgetData.AddAttachFromFilePat(attachProxy, ZbtzsTemplateName, zbtzsFilePath,
                                ZbtzsTemplateName + " " + this.XmProjectData.XMMC, new Attachment_Data());

                            // Links with code "5" for this project are deleted before the new
                            // award-notice link with RelationType "5" is added.
                            xmProxy.DeleteByBh(ProjectLinkData.XZQH, "5", this.XmProjectData.XID);
                            Xmlink_Data zbtzsXmLink = new Xmlink_Data();
                            zbtzsXmLink.XID = attachguidZbtzs;
                            zbtzsXmLink.XMXID = this.XmProjectData.XID;
                            zbtzsXmLink.CreateType = "ztb";
                            zbtzsXmLink.FileType = "M001001009001";
                            zbtzsXmLink.CBDWBM = ProjectLinkData.XZQH + "|" + "5";
                            zbtzsXmLink.RelationType = "5";
                            zbtzsXmLink.RelationGUID = CurrentModelData.FileID;
                            DateTime currentTime = Alvorio.WPF.Common.Proxys.WcfProxy.Instance.GetService().GetDataBaseTime();
                            zbtzsXmLink.CreateDate = currentTime;
                            zbtzsXmLink.UpdateDate = currentTime;
                            xmProxy.Add(zbtzsXmLink);

                            // The stored attachment is reloaded and given the same FJBH as the
                            // link's FileType, plus FBQJM, the district code, database time and
                            // XCBC.
                            Attachment_Data zbtzsAttacData = proxy.GetAttachByXID(attachguidZbtzs, new Attachment_Data());
                            zbtzsAttacData.FJBH = "M001001009001";
                            zbtzsAttacData.FBQJM = "M001001009";
                            zbtzsAttacData.XZQH = ProjectLinkData.XZQH;

                            zbtzsAttacData.UpdateDate = currentTime;
                            zbtzsAttacData.XCBC = ProjectLinkData.XCBC;
                            new AttachmentProxy().Update(zbtzsAttacData);

                            #endregion
                        }
                        else
                        {
                            #region 信用服务协议书

                            XmRelationProxy xmProxy = new XmRelationProxy();
                            XYFWXYS_Data CreditDataxk = zbCompareResultViewer.GetXYFWXYS_ShuiLi(ProjectKey);
                            myBudgetData.SaveXYFWXYSWithFlag(xmProxy, this.XmProjectData.XID, ProjectLinkData.XZQH, ProjectLinkData.ZBFL, CreditDataxk, ProjectLinkData.XCBC);

                            #endregion
                        }
                        //先删后增
                        RelUlpImportProxy ulpRelProy = new RelUlpImportProxy();
                        // Imported ULP data is deleted by ProjectKey, the lower-cased report id
                        // and the project's ZBFL before the quantities are recalculated.
                        ulpRelProy.DeleteImportDataByBID(ProjectKey, "", ExtendMethods.ReportIdOfClient.ToLower(), project.ZBFL);

                        //计算工程量
                        SaveLXBJSBToServerProject(true, false);

                        #endregion
                    }

                    // The flags are cleared on every path that reaches this point, so the next
                    // save repeats the file work only if they are set again.
                    IsSaveOrZgxg = false;
                    IsZL = false;

                    // receSBZB records a workflow change log, inserted only when checkXMSbtbUpLog
                    // returns one with a non-empty ID. Other flags update the section log with the
                    // task "招标方发出招标文件". Failures in either branch are only logged and do not stop
                    // the save.
                    if (zbFlag == (int)InterFaceDefine.ZBRepot.receSBZB)
                    {
                        try
                        {
                            //当前文件产生标段修改记录表
                            WFUpdateLogProxy updateLogProxy = new WFUpdateLogProxy();
                            WFUpdateLog_Data updateLogData = checkXMSbtbUpLog(new WFUpdateLog_Data(), 1);
                            if (!string.IsNullOrEmpty(updateLogData.ID))
                            {
                                //保存当前流程更改记录
                                updateLogProxy.J_Insert(updateLogData);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteLog(ex.Message + ":" + ex.StackTrace);
                        }
                    }
                    else
                    {
                        try
                        {
                            //当前文件产生标段修改记录表
                            updateCurrentFileSbtbLogProxy updateSbtbProxy = new updateCurrentFileSbtbLogProxy();
                            updateCurrentFileSbtbLog_Data updateSbtb = new updateCurrentFileSbtbLog_Data();

                            updateSbtb.CurrentTask = "招标方发出招标文件";
                            updateSbtb.SbtbCreateUid = UserProxy.GetUser().username;
                            updateSbtb.SbtbTime = DateTime.Now;
                            updateSbtb.XmxId = ProjectKey;

                            //更改标段修改记录
                            updateSbtbProxy.UpdateCurrentSheBeiBiaoDuanLog(updateSbtb);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteLog(ex.Message + ":" + ex.StackTrace);
                        }
                    }
                    try
                    {
                        //是否弹出提交标段修改记录
                        view.DialogResult = true;

                        // If a last creator is found for the task "投标人正在备标", the method returns
                        // without the prompt or the workflow jump.
                        string strLogin_Org_Code = HenanUtility.GetDataTask_Last_CreateUID1(this.ProjectKey, "投标人正在备标");
                        if (!String.IsNullOrWhiteSpace(strLogin_Org_Code)) //在备标前在云数据交换审查管理平台上面进行投标
                        {
                            return;
                        }


                        //判断下一步是否是投标人在下载（避免多次弹出设备标段）
                        if (WorkFlow.IsNextCommandExist("投标人下载"))
                        {
                            MessageBox.Show("请选择提交标段给投标人", "工程量清单招标保存", MessageBoxButton.OK, MessageBoxImage.Information);
                            //跳转至发包方页面
                            WorkFlow.GoToWorkflowCommand("发包方", "122041");

                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteLog(ex.Message + ":" + ex.StackTrace);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the save clears both flags, so a failed save leaves no file work
                // pending for the next call. It also logs the stack trace and shows the message.
                IsSaveOrZgxg = false;
                IsZL = false;
                LogHelper.WriteLog(ex.Message + ":" + ex.StackTrace);
                MessageBox.Show("保存时发生异常:" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// 选择招标文件
        /// </summary>
        public override void btnSelZB(Window view)
        {
            // Lets the user pick a bid package and imports it through LoadFromXml. It then starts
            // a background thread that builds files from the project's standard attachments.
            try
            {

                // With a current project, ExportXMLProxy.ReceiveZB must return true for its XID or
                // the selection is abandoned. With no project the check is skipped.
                if (null != zb_Project)
                {
                    if (!new ExportXMLProxy().ReceiveZB(zb_Project.XID))
                    {
                        return;
                    }
                }
                Import_ConvertZBXML_ShuiLi_ZenbeNo ImportBS = new Import_ConvertZBXML_ShuiLi_ZenbeNo();
                List<V_ZTB_ZbInfo_Data> zblist = new List<V_ZTB_ZbInfo_Data>();
                ObservableCollection<V_ZTB_ZbInfo_Data> gridData;

                // For the receHbzb flag with a current project, only packages with the project's
                // XMBH are listed; otherwise all packages are.
                if (zbFlag == (int)ZBRepot.receHbzb && zb_Project != null)
                {
                    gridData = new ZbProxy().GetDataByXMBH(zb_Project.XMBH);
                }

                else
                {
                    gridData = new ZbProxy().GetData();
                }

                // A null result leaves zblist empty instead of failing.
                if (gridData != null)
                {
                    foreach (var item in gridData)
                    {
                        zblist.Add(item);
                    }
                }

                // receHbzb passes an extra argument of 1 to GetData. The dialog then supplies
                // DialogResult and FilePath.
                if (zbFlag == (int)ZBRepot.receHbzb)
                {
                    ImportBS.GetData(this.ProjectKey, zblist, 1);
                }
                else
                {
                    ImportBS.GetData(this.ProjectKey, zblist);
                }

                // A cancelled or unset dialog result ends the method without importing.
                if (ImportBS.DialogResult == null || (!(bool)ImportBS.DialogResult))
                {
                    return;
                }
                // The chosen path is stored in FileName before LoadFromXml reads it.
                FileName = ImportBS.FilePath;

                LoadFromXml(view, FileName, zbFlag);

                try
                {
                    //当拖进附件去标准附件表生成文件、
                    AttachmentViewModel attachvm = new AttachmentViewModel();
                    // After the import, the standard-attachment menu data for ProjectKey is
                    // loaded. When it exists, file generation runs on a background thread, which
                    // does not keep the process alive when it exits.
                    attachvm.GetDyna_BiaoZhunFujian_Attach(ProjectKey);
                    Dyna_BiaoZhunFujian_Attach dynadata = attachvm.MenuData;
                    if (dynadata != null)
                    {
                        Thread thr = new Thread(() =>
                        {
                            // The thread waits ten seconds, then fetches the template list for
                            // ZbProjectData.IDX, writes the attachments to a temp path and builds
                            // files from them.
                            Thread.Sleep(10000);
                            IRepository myinterface = new InterfaceManager().CreateInterface();
                            List<PU_WS_FileTemp_Data> filelist = myinterface.getTemplateList(ZbProjectData.IDX);

                            Dyna_BiaoZhunFujian_AttachProxy proxy = new Dyna_BiaoZhunFujian_AttachProxy();
                            string epaths = myBudgetData.SaveAttachToTemp(proxy.GetAttachPath(new Dyna_BiaoZhunFujian_Attach_Data(), ProjectKey), ProjectKey);
                            MakeFileFromDynaAttach(epaths, ProjectKey, filelist);
                        });
                        thr.Name = "生成标准附件";
                        thr.IsBackground = true;
                        thr.Start();
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(ex.Message + ":" + ex.StackTrace);
                }
            }
            catch (Exception ex)
            {
                // A failure during selection or import clears both flags, logs the stack trace and
                // shows the message.
                IsSaveOrZgxg = false;
                IsZL = false;
                LogHelper.WriteLog(ex.Message + ":" + ex.StackTrace);
                MessageBox.Show("引用招标文件时发生异常：" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Builds the output package. With no savePath, it exports ExportBS into a working
        /// directory, turns the exported tables into compressed per-template data and table files,
        /// copies a sample file, starts an upload thread and packs the directory as .zip or .rar.
        /// With a savePath, the work goes to XMLToMDB_ShuiLi_ZenbeNo instead.
        /// </summary>
        public override void recZbToFileFromXml(Window view, string savePath = "")
        {
            try
            {
                Interface.InterfaceManager interfaceManager = new Interface.InterfaceManager();
                if (string.IsNullOrEmpty(savePath))
                {
                    // filetoSave is the user's export path plus the trimmed project name and
                    // ".zip". Despite the extension it is used as a directory, and only the .zip
                    // route packs it into _saveFilePath, whose name is a new GUID.
                    String filetoSave = CFileEx.GetUserexportPath();
                    Guid guid = Guid.NewGuid();
                    String _saveFilePath = filetoSave + @"\" + guid.ToString() + ".zip";
                    filetoSave = filetoSave + @"\" + this.zb_Project.XMMC.Trim() + ".zip";

                    // ExportBS is reset for ProjectKey before exporting, and every table read
                    // below is taken from ExportBS after this export.
                    ExportBS.ReSetParam(this.ProjectKey);
                    ExportBS.ExportToWinter(filetoSave);

                    DataTable ExportBS_After_BiaoZhunFJ = ExportBS.dtFJ_BiaoZhun;
                    // Without a standard-attachment table, the method returns quietly with no
                    // message.
                    if (ExportBS_After_BiaoZhunFJ == null) return;
                    Dictionary<BSJKSaveOptionalEnum, DataTable> dictData = new Dictionary<BSJKSaveOptionalEnum, DataTable>();
                    List<PU_WS_FileTemp_Data> FileTemp_Data_List = new List<PU_WS_FileTemp_Data>();

                    //2018-11-02号之后的标段文件皆为独立个数据结构的加密文件
                    if (!ZbFileData.IsSelfData)
                    {
                        IRepository myinterface = new InterfaceManager().CreateInterface();
                        FileTemp_Data_List = myinterface.getTemplateList(ZbProjectData.IDX);
                        // An empty or missing template list for ZbProjectData.IDX ends the method
                        // quietly.
                        if (FileTemp_Data_List == null || FileTemp_Data_List.Count == 0) return;
                        // Each row with a cid and a semicolon-separated chooseBiaoPath1 is walked.
                        // The part of cid before the first '_' is parsed as a
                        // BSJKSaveOptionalEnum, and the template table for that key is loaded
                        // once, with every column made writable.
                        for (int i = 0; i < ExportBS_After_BiaoZhunFJ.Rows.Count; i++)
                        {
                            string cid = ExportBS_After_BiaoZhunFJ.Rows[i]["cid"].ToString();
                            if (String.IsNullOrEmpty(cid)) continue;
                            string cid_Modified = cid.Split('_')[0];
                            string cp = ExportBS_After_BiaoZhunFJ.Rows[i]["chooseBiaoPath1"].ToString();
                            if (String.IsNullOrEmpty(cp)) continue;
                            string[] arContent = cp.Split(';');
                            for (int j = 0; j < arContent.Length; j++)
                            {
                                DynamicDispatcherData newdata = new DynamicDispatcherData();
                                newdata.XID = arContent[j];
                                // PXH orders entries by row, then by path; for example row 2, path
                                // 3 gives 23.
                                newdata.PXH = i * 10 + j;
                                newdata.TFLAG = "3";
                                newdata.State = "1";
                                newdata.CID = cid_Modified;
                                newdata.CFNM = cid;
                                newdata.FLAG = "3";
                                newdata.BCKZD1 = "1";
                                newdata.DGrid = ExportBS_After_BiaoZhunFJ.Copy();
                                newdata.ATHFILED = "chooseBiaoPath1";

                                BSJKSaveOptionalEnum dgkey;
                                // Enum.TryParse accepts either a member name or a numeric string.
                                // A cid prefix that parses neither way adds no template.
                                if (Enum.TryParse(newdata.CID, out dgkey))
                                {
                                    // Only the first entry for a key gets TFLAG "1" and triggers
                                    // the template load, so repeated keys reuse the same table.
                                    if (!dictData.ContainsKey(dgkey))
                                    {
                                        newdata.TFLAG = "1";
                                        dictData[dgkey] = myBudgetData.GetTemplateData(dgkey.ToString());
                                        foreach (DataColumn column in dictData[dgkey].Columns)
                                            column.ReadOnly = false;
                                    }
                                }

                            }
                        }

                        //按招标文件先生成范本，然后再根据范本按每份标段保存生成标段XML格式
                        InterfaceForXML_ShuiLi_ZenbeNo XMLHelper = new InterfaceForXML_ShuiLi_ZenbeNo();
                        // GetXmlDatas fills the collected template tables from the template list
                        // and project data. An empty result ends the method quietly.
                        Dictionary<BSJKSaveOptionalEnum, DataTable> htXML = XMLHelper.GetXmlDatas(dictData, FileTemp_Data_List, ZbProjectData);
                        if (htXML.Count == 0) return;

                        // The working directory is deleted with its contents and recreated, so
                        // files from an earlier run are not carried over.
                        if (Directory.Exists(filetoSave))
                            Directory.Delete(filetoSave, true);
                        if (!Directory.Exists(filetoSave))
                            Directory.CreateDirectory(filetoSave);
                        string XMLpath = filetoSave;
                        if (!System.IO.Directory.Exists(XMLpath))
                            System.IO.Directory.CreateDirectory(XMLpath);
                        // Keys are walked as integer values. Each is matched to the template whose
                        // ID equals that number as text, and keys with no template are skipped.
                        foreach (int key in htXML.Keys)
                        {
                            try
                            {
                                DataTable _dtexportData = htXML[(BSJKSaveOptionalEnum)key];

                                BSJKSaveOptionalEnum dgkey = (BSJKSaveOptionalEnum)key;
                                // filename uses the enum member's name, and only that name without
                                // its extension goes into the HashCode.
                                string filename = dgkey.ToString() + ".xml";

                                PU_WS_FileTemp_Data FileTemp_Data = null;
                                for (int i = 0; i < FileTemp_Data_List.Count; i++)
                                {
                                    if (FileTemp_Data_List[i].ID == key.ToString())
                                    {
                                        FileTemp_Data = FileTemp_Data_List[i];
                                        break;
                                    }
                                }
                                if (null == FileTemp_Data) continue;
                                DataSet ds = new DataSet();
                                // The table is renamed "ds" plus the key and wrapped in a DataSet,
                                // which goes to SaveAsXMLToStream with the template's TEMPID.
                                _dtexportData.TableName = "ds" + key.ToString();
                                ds.Tables.Add(_dtexportData);
                                DataTable dtJMCommon = new JMFILEXMLProxy().SaveAsXMLToStream(ds, FileTemp_Data.TEMPID);
                                // If SaveAsXMLToStream returns a table, that table is compressed;
                                // otherwise the raw export table is. Either way HashCode becomes
                                // PKey, '_' and the key name (PKey "P1" and name "X" give "P1_X"),
                                // the table is renamed to it, and the InlineCompress bytes go into
                                // HashByte with IsByte set.
                                if (dtJMCommon != null)
                                {
                                    //存储加密之后的表单文件
                                    FileTemp_Data.HashCode = ExportBS.ProjectInfo.PKey + "_" + Path.GetFileNameWithoutExtension(filename);
                                    //存储时加密
                                    dtJMCommon.TableName = FileTemp_Data.HashCode;
                                    Byte[] encByteTableData = SerializeHelper.InlineCompress(dtJMCommon);
                                    FileTemp_Data.IsByte = true;
                                    FileTemp_Data.HashByte = encByteTableData;
                                }
                                else
                                {
                                    FileTemp_Data.HashCode = ExportBS.ProjectInfo.PKey + "_" + Path.GetFileNameWithoutExtension(filename);
                                    _dtexportData.TableName = FileTemp_Data.HashCode;
                                    //存数据时加密
                                    Byte[] encByteTableData = SerializeHelper.InlineCompress(_dtexportData);
                                    FileTemp_Data.IsByte = true;
                                    FileTemp_Data.HashByte = encByteTableData;
                                }
                            }
                            catch (Exception ex)
                            {

                                // A failure on any one template shows a message, clears the flags
                                // and abandons the whole generation, including the archive.
                                MessageBox.Show("收招标文件时：生成标段包时发生异常" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                                IsSaveOrZgxg = false;
                                IsZL = false;
                                return;
                            }
                        }

                        //收招标文件生成的.zip要包含对应的独立情求样本文件
                        PU_WS_FileTemp_Data tenderCSFileTemp = FileTemp_Data_List.Where(d => d.ID == "10411402").FirstOrDefault();
                        if (tenderCSFileTemp != null)
                        {
                            Dyna_BiaoZhunFujian_AttachProxy proxy = new Dyna_BiaoZhunFujian_AttachProxy();
                            string epaths = myBudgetData.SaveAttachToTemp(proxy.GetAttachPath(new Dyna_BiaoZhunFujian_Attach_Data(), ProjectKey), ProjectKey);
                            //独立情求样本是按分包的，所以这里的epaths分包包括"通用文件包总包",应该要排除下这个通用文件包总包  
                            int baoIndex = epaths.IndexOf("通用文件包总包");
                            if (baoIndex != -1)
                            {
                                int findex = epaths.IndexOf("#");
                                if (baoIndex < findex)
                                {
                                    epaths = epaths.Substring(findex + 1);
                                }
                            }
                            // The file named "10411402.xml" is searched for among the local
                            // attachment paths first, then among those from the database. Nothing
                            // is copied if neither has it.
                            List<string> locFilePaths = GetDynaAttaches(epaths);
                            string locFilePath = locFilePaths.Where(f => Path.GetFileName(f) == "10411402.xml").FirstOrDefault();
                            if (string.IsNullOrEmpty(locFilePath))
                            {
                                locFilePath = GetDynaAttachesFromDb(ProjectKey).Where(f => Path.GetFileName(f) == "10411402.xml").FirstOrDefault();
                            }

                            //找到的独立情求样本存在
                            if (!string.IsNullOrEmpty(locFilePath))
                            {
                                File.Copy(locFilePath, filetoSave + @"\10411402.xml");
                            }
                        }
                        //收招标文件生成的.zip要包含对应的独立情求样本文件
                    }


                    // The standard-attachment table is wrapped for XMLToExcel_ShuiLi_ZenbeNo, with
                    // FJXID taken from its first row's BSID.
                    DynamicFJData _dynaData = new DynamicFJData();
                    _dynaData.Data = ExportBS_After_BiaoZhunFJ;
                    _dynaData.PX = "2";
                    _dynaData.Name = "独立表格";
                    _dynaData.FJXID = ExportBS_After_BiaoZhunFJ.Rows[0]["BSID"].ToString();
                    _dynaData.XH = 0;  //设置成功则直接退出
                    // ZBFlag is "allPackage" only when ZtbMode is "0"; a null or any other mode
                    // gives "nologistics".
                    _dynaData.ZBFlag = ZbProjectData.ZtbMode != null && ZbProjectData.ZtbMode == "0" ? "allPackage" : "nologistics";

                    XMLToExcel_ShuiLi_ZenbeNo helper = new XMLToExcel_ShuiLi_ZenbeNo();
                    helper.SaveFile(FileTemp_Data_List, _dynaData, filetoSave);




                    //把附件的XML生成出来
                    DataTable _dtFjData = ExportBS.dtFJ;

                    // For each attachment row, the first template whose ID equals the cid prefix
                    // before '_' takes the full cid as its HashCode and is added to CachManager.
                    // For example, cid "10411402_3" matches template "10411402".
                    for (int i = 0; i < _dtFjData.Rows.Count; i++)
                    {
                        string cid = _dtFjData.Rows[i]["cid"].ToString();
                        if (String.IsNullOrEmpty(cid)) continue;
                        string cid_Modified = cid.Split('_')[0];
                        string cp = _dtFjData.Rows[i]["chooseBiaoPath1"].ToString();
                        if (String.IsNullOrEmpty(cp)) continue;

                        for (int j = 0; j < FileTemp_Data_List.Count; j++)
                        {
                            if (FileTemp_Data_List[j].ID == cid_Modified)
                            {
                                FileTemp_Data_List[j].HashCode = cid;

                                //forSoloWindowServer
                                CachManager cachManagerObj = new CachManager();
                                cachManagerObj.AddushCach(cid, FileTemp_Data_List[j]);
                                break;
                            }
                        }
                    }

                    //之前没有排除新生成的招标文件和之前所选的招标文件，外层报价信息里面的附表只有最后选的。
                    FileTemp_Data_List = FileTemp_Data_List.Distinct().ToList();


                    // MZLX_dt stays an empty table when BandingData_MZLX is null. Otherwise the
                    // detail table is renamed "dtTableDynamic" and converted by SaveAsXMLToStream
                    // with the fixed template id shown.
                    DataTable MZLX_dt = new DataTable();
                    //清标用的明细表格要加密
                    DataTable tape_info = ExportBS.BandingData_MZLX;
                    if (tape_info != null)
                    {
                        DataSet ds = new DataSet();
                        tape_info.TableName = "dtTableDynamic";
                        ds.Tables.Add(tape_info);
                        MZLX_dt = new JMFILEXMLProxy().SaveAsXMLToStream(ds, "10411101111111111111");  //绑定数据明细表
                    }

                    // The upload runs on a background thread only when the standard-attachment
                    // menu data exists. It captures the template list, the detail table and
                    // ZbFileData, and the method does not wait for it.
                    Dyna_BiaoZhunFujian_Attach tempData = dyna_BiaoZhunFujian_ViewModel.MenuData;
                    if (tempData != null)
                    {
                        Thread thr = new Thread(() =>
                        {
                            UT_Upload ut = new UT_Upload();
                            ut.Epost(FileTemp_Data_List, MZLX_dt, tempData, ZbFileData);
                        });
                        thr.Name = "投网";
                        thr.IsBackground = true;
                        thr.Start();
                    }


                    IRepository interfaceP = interfaceManager.CreateInterface();

                    // Winter_buSave selects the .zip route. zipCreate packs the working directory
                    // into _saveFilePath; a null response shows an error and returns, otherwise
                    // zipSaveContent stores the response and the working directory is deleted.
                    if (Winter_buSave)
                    {
                        Java_ResponseEntity _resbody = interfaceP.zipCreate(filetoSave, _saveFilePath, null);
                        if (_resbody == null)
                        {

                            MessageBox.Show("生成.zip失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);

                            return;
                        }

                        interfaceP.zipSaveContent(_resbody); //用Lz,Lstmlx,BinFeed三个字段保存生成的filetoSave02.Zip 文件


                        if (System.IO.Directory.Exists(filetoSave))
                        {
                            System.IO.Directory.Delete(filetoSave, true);
                        }
                    }
                    else
                    {

                        // On this route an earlier ".rar" of the same name is deleted first. When
                        // zipCreate2 fails, no success message is shown.
                        FileInfo fi = new FileInfo(filetoSave + ".rar");
                        if (fi.Exists)
                        {
                            fi.Delete();
                        }
                        bool flag = interfaceP.zipCreate2(filetoSave, filetoSave + ".rar");
                        if (!flag)
                        {
                            MessageBox.Show("生成.rar失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }

                    }

                    // The success message is reached only when neither archive route returned
                    // early, and it names filetoSave.
                    MessageBox.Show("招标文件已生成并保存至：" + filetoSave, "提示", MessageBoxButton.OK, MessageBoxImage.Information);


                }
                else
                {
                    // With an explicit savePath, none of the export steps above run, and the
                    // helper writes to that path using the inherited date value.
                    XMLToMDB_ShuiLi_ZenbeNo helper = new XMLToMDB_ShuiLi_ZenbeNo();
                    helper.SaveFile(savePath, date);
                }
            }
            catch (Exception ex)
            {
                // Any other failure clears both flags, logs the stack trace and shows the message.
                IsSaveOrZgxg = false;
                IsZL = false;
                LogHelper.WriteLog(ex.Message + ":" + ex.StackTrace);
                MessageBox.Show("生成招标文件时发生异常：" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Returns zb_Project as LoadData left it: the loaded or placeholder project for status
        /// "保存" or "提交", otherwise null.
        /// </summary>
        public override XmProject_Data XmlSetBaseInfo()
        {

            return zb_Project;
        }


        /// <summary>
        /// Imports a bid package. GetPak turns strPath into a file path, and Local.dat beside it
        /// lists the table files. Only packages with a "datatable" entry and a .zip path are loaded
        /// into ExportBS and saved by SaveDataToDB, and errors are shown in a message box.
        /// </summary>
        public override void LoadFromXml(Window view, string strPath, int ztbFlag)
        {
            try
            {
                string path = GetPak(strPath);


                ReceXmlHelper4Pub helper = new ReceXmlHelper4Pub();

                // Local.dat is looked for in the directory of the path GetPak returned; for
                // example "C:\t\x\a.xml" gives "C:\t\x\Local.dat".
                string localDAT = path.Substring(0, path.LastIndexOf(@"\")) + @"\" + "Local.dat";
                Hashtable htTableFileNames = new Hashtable();

                if (File.Exists(localDAT) == false)
                {
                    MessageBox.Show("导入失败，请选择包含明细表数据的招标文件！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                else
                {
                    // getLocalFileTable fills htTableFileNames from Local.dat, and its "datatable"
                    // key decides whether the table import below runs.
                    helper.getLocalFileTable(localDAT, htTableFileNames);
                }
                MyDataTable dtAtt = null;

                if (htTableFileNames.ContainsKey("datatable")) //表格
                {
                    MyDataTable dtExportAF = new MyDataTable();
                    MyDataTable dtLocal = new MyDataTable();
                    // The extension check is case-insensitive, so ".ZIP" passes. It tests the
                    // original strPath, after GetPak has already processed it.
                    if (string.IsNullOrEmpty(strPath.Trim()) || System.IO.Path.GetExtension(strPath).ToLower() != ".zip")
                    {
                        MessageBox.Show("只能打开**份数.zip格式的招标文件包", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    // LoadXmlFunction fills dtLocal and dtExportAF by reference. Both then feed
                    // ExportBS.InitApplication, after ProjectInfo is set from CachProjectInfo.
                    LoadXmlFunction(path, ref dtLocal, helper, htTableFileNames, ref dtExportAF);

                    ExportBS.ProjectInfo = CachProjectInfo;
                    ExportBS.InitApplication(dtExportAF, dtLocal);

                    // ExportPurpose is set to ResveZBToFile before LoadData_ShuiLi loads the data
                    // with true as its second argument.
                    ExportBS.ExportPurpose = ExportPurpose.ResveZBToFile;

                    //加载数据+
                    LoadData_ShuiLi(ExportBS, true);
                    dtAtt = dtExportAF;
                }
                // dtAtt is set only by the "datatable" branch, so a package without that entry
                // ends here with the format message and nothing is saved.
                if (null != dtAtt)  //表格
                {
                    ExportBS.dtFJ = dtAtt;
                }
                else
                {
                    MessageBox.Show("该文件格式错误或不能用来生成招标文件,请重新选择!", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // SaveDataToDB runs only after ExportBS.dtFJ holds the imported table.
                SaveDataToDB();
            }
            catch (Exception ex)
            {
                MessageBox.Show("导入招标文件失败：" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                // BasePath is removed with its contents whether the import succeeds, stops early
                // or throws.
                if (Directory.Exists(BasePath))
                {
                    Directory.Delete(BasePath, true);
                }
            }
        }


    }
}
