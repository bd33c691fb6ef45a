using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using Alvorio.WPF.Common.Proxys;
using Alvorio.WPF.ShuiLi.Common;
using Alvorio.WPF.ShuiLi.Model;
using Alvorio.WPF.ShuiLi.Core;
using Alvorio.WPF.ShuiLi.Core.Proxys;
using Interface;

namespace Alvorio.ShuiLi.ZenbeNo.ViewModel.Ztb
{
    /// <summary>
    /// 把招标文件包的文件写到暂存目录
    /// </summary>
    public class XMLToExcel_ShuiLi_ZenbeNo
    {
        /// <summary>
        /// Excel 2003 XML表格的命名空间
        /// </summary>
        const string SpreadsheetNs = "urn:schemas-microsoft-com:office:spreadsheet";

        /// <summary>
        /// 保存有数据的范本(HashCode.xml)和独立表格(Name.xls)
        /// </summary>
        /// <param name="FileTemp_Data_List">范本列表</param>
        /// <param name="_dynaData">独立表格</param>
        /// <param name="filetoSave">暂存目录</param>
        public void SaveFile(List<PU_WS_FileTemp_Data> FileTemp_Data_List, DynamicFJData _dynaData, string filetoSave)
        {
            Directory.CreateDirectory(filetoSave);
            foreach (PU_WS_FileTemp_Data FileTemp_Data in FileTemp_Data_List)
            {
                if (FileTemp_Data.IsByte == true)
                {
                    File.WriteAllBytes(Path.Combine(filetoSave, FileTemp_Data.HashCode + ".xml"), FileTemp_Data.HashByte);
                }
            }
            SaveExcel(_dynaData.Data, _dynaData.Name, Path.Combine(filetoSave, _dynaData.Name + ".xls"));
        }

        /// <summary>
        /// 把表格写成Excel 2003 XML工作簿，第一行为列名
        /// </summary>
        private void SaveExcel(DataTable dt, string sheetName, string excelPath)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(excelPath, settings))
            {
                writer.WriteStartDocument();
                writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                writer.WriteStartElement("Workbook", SpreadsheetNs);
                writer.WriteAttributeString("xmlns", "ss", null, SpreadsheetNs);
                writer.WriteStartElement("Worksheet", SpreadsheetNs);
                writer.WriteAttributeString("Name", SpreadsheetNs, sheetName);
                writer.WriteStartElement("Table", SpreadsheetNs);

                writer.WriteStartElement("Row", SpreadsheetNs);
                foreach (DataColumn column in dt.Columns)
                {
                    WriteCell(writer, column.ColumnName);
                }
                writer.WriteEndElement();

                foreach (DataRow row in dt.Rows)
                {
                    writer.WriteStartElement("Row", SpreadsheetNs);
                    foreach (DataColumn column in dt.Columns)
                    {
                        WriteCell(writer, Convert.ToString(row[column]));
                    }
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// 写一个文本单元格
        /// </summary>
        private void WriteCell(XmlWriter writer, string value)
        {
            writer.WriteStartElement("Cell", SpreadsheetNs);
            writer.WriteStartElement("Data", SpreadsheetNs);
            writer.WriteAttributeString("Type", SpreadsheetNs, "String");
            writer.WriteString(value);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
