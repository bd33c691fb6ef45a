using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace Alvorio.ShuiLi.ZenbeNo.ViewModel.Ztb
{
    /// <summary>
    /// 把招标数据保存成Access数据库
    /// </summary>
    public class XMLToMDB_ShuiLi_ZenbeNo
    {
        /// <summary>
        /// 新建Access数据库，每个DataTable一张表，列均为文本，数据以参数插入
        /// </summary>
        /// <param name="savePath">数据库文件路径</param>
        /// <param name="date">招标数据</param>
        public void SaveFile(string savePath, DataSet date)
        {
            string connStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + savePath;
            if (File.Exists(savePath))
                File.Delete(savePath);
            CreateDatabase(connStr);

            using (OleDbConnection conn = new OleDbConnection(connStr))
            {
                conn.Open();
                foreach (DataTable dt in date.Tables)
                {
                    List<string> columns = new List<string>();
                    List<string> marks = new List<string>();
                    foreach (DataColumn column in dt.Columns)
                    {
                        columns.Add("[" + column.ColumnName + "]");
                        marks.Add("?");
                    }

                    using (OleDbCommand cmd = new OleDbCommand("CREATE TABLE [" + dt.TableName + "] (" + string.Join(" LONGTEXT, ", columns) + " LONGTEXT)", conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand("INSERT INTO [" + dt.TableName + "] (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", marks) + ")", conn))
                    {
                        foreach (DataColumn column in dt.Columns)
                        {
                            cmd.Parameters.Add(new OleDbParameter(column.ColumnName, OleDbType.LongVarWChar));
                        }
                        foreach (DataRow row in dt.Rows)
                        {
                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                cmd.Parameters[i].Value = row.IsNull(i) ? (object)DBNull.Value : Convert.ToString(row[i]);
                            }
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 用ADOX新建空的数据库文件
        /// </summary>
        private void CreateDatabase(string connStr)
        {
            dynamic catalog = Activator.CreateInstance(Type.GetTypeFromProgID("ADOX.Catalog"));
            try
            {
                catalog.Create(connStr);
                catalog.ActiveConnection.Close();
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(catalog);
            }
        }
    }
}
