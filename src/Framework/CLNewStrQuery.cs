/*
 * Holds the rows of a response as a DataTable whose columns come from a per-code field layout.
 * GetLayout reads Layouts.txt once into a static cache. Load rebuilds the table from that layout's
 * columns and copies each Row's F values in order. The accessors then read by column name or
 * position; only GetFieldByNames turns a missing name or row into an empty string.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace CLNewStrQuery
{
    /// <summary>
    /// 查询结果的数据集：按交易码的字段布局（Data/Layouts.txt）把前置机返回的行装入 dtIccData
    /// </summary>
    public class csDataImport
    {
        /// <summary>
        /// Filled on the first GetLayout call and kept for the life of the process, so later edits
        /// to the file are not seen.
        /// </summary>
        private static Dictionary<string, List<string[]>> layouts;

        private DataTable dataTable = new DataTable();

        public DataTable dtIccData
        {
            get { return dataTable; }
        }

        public int iRecordCounts
        {
            get { return dataTable.Rows.Count; }
        }

        /// <summary>
        /// 交易码的字段布局：按位置排列的 {字段名, 列标题}
        /// </summary>
        public static List<string[]> GetLayout(string transCode)
        {
            if (layouts == null)
            {
                layouts = new Dictionary<string, List<string[]>>();
                List<string[]> fields = null;
                foreach (string line in File.ReadAllLines(Path.Combine(pubField.pubDataPath.DataPath, "Layouts.txt"), Encoding.UTF8))
                {
                    // Blank and # lines are skipped, a [code] line starts a layout, and each
                    // following line is name|header; a field line must come after a header line,
                    // and a repeated header replaces the earlier layout.
                    if (line.Trim() == "" || line.StartsWith("#")) continue;
                    if (line.StartsWith("["))
                        layouts[line.Trim('[', ']')] = fields = new List<string[]>();
                    else
                        fields.Add(line.Split('|'));
                }
            }
            List<string[]> layout;
            // Unknown codes get a new empty list, so Load builds a table with no columns, though
            // each Row still adds an empty record and counts in iRecordCounts.
            return layouts.TryGetValue(transCode, out layout) ? layout : new List<string[]>();
        }

        /// <summary>
        /// 按交易码的字段布局装入报文 Records 节点下的各行
        /// </summary>
        public void Load(string transCode, XmlNode records)
        {
            dataTable = new DataTable(transCode);
            foreach (string[] field in GetLayout(transCode))
                dataTable.Columns.Add(field[0]);
            if (records == null) return;
            foreach (XmlNode row in records.SelectNodes("Row"))
            {
                DataRow dataRow = dataTable.NewRow();
                XmlNodeList values = row.SelectNodes("F");
                // Values map by position: with three columns and a Row of two F values, the third
                // stays DBNull, which ToString turns into an empty string; surplus values are
                // dropped.
                for (int i = 0; i < values.Count && i < dataTable.Columns.Count; i++)
                    dataRow[i] = values[i].InnerText;
                dataTable.Rows.Add(dataRow);
            }
        }

        /// <summary>
        /// 第 row 行名为 name 的字段；没有该字段或该行时为空串
        /// </summary>
        public string GetFieldByNames(string name, int row)
        {
            if (!dataTable.Columns.Contains(name) || row < 0 || row >= dataTable.Rows.Count)
                return string.Empty;
            return dataTable.Rows[row][name].ToString();
        }

        public string GetFieldByName(string name)
        {
            return GetFieldByNames(name, 0);
        }

        /// <summary>
        /// 第 row 行第 col 个字段
        /// </summary>
        public string GetFields(int col, int row)
        {
            return dataTable.Rows[row][col].ToString();
        }

        public void Delete(int row)
        {
            // Later rows shift up by one, so stored positions after row no longer point at the
            // same data.
            dataTable.Rows.RemoveAt(row);
        }

        /// <summary>
        /// 按过滤条件筛出的行组成新的数据集
        /// </summary>
        public void select(out csDataImport result, string filter)
        {
            result = new csDataImport();
            result.dataTable = dataTable.Clone();
            foreach (DataRow row in dataTable.Select(filter))
                result.dataTable.ImportRow(row);
        }

        /// <summary>
        /// 清空数据行；clearColumns 为真时同时清空字段
        /// </summary>
        public void Clear(bool clearColumns)
        {
            dataTable.Rows.Clear();
            if (clearColumns)
                dataTable.Columns.Clear();
        }
    }
}
