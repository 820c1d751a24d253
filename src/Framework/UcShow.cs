/*
 * A grid list of query results. BindDatatoGrid builds a check column, a result column, a hidden
 * rowIndex column and one column per layout field of the code. It then copies the table's rows,
 * storing each row's table position in rowIndex, and SelectedIndex and GetSelectedRowNum report
 * those positions. The quiet flag keeps UcCheckClick silent while code changes check values, and
 * double-clicking a row shows the text returned by GetXmlFile.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CLNewStrQuery;

namespace PubControl
{
    /// <summary>
    /// 查询结果列表：勾选列、处理结果列、行号列（rowIndex，数据集中的位置）与交易码字段布局中有列标题的字段
    /// </summary>
    public class UcShow : UserControl
    {
        /// <summary>
        /// The handler receives no row, so it has to find the row itself, for example through
        /// SelectedIndex.
        /// </summary>
        public delegate string GetXmlFileEventHandler();

        /// <summary>
        /// 双击一行时取该行的原交易报文
        /// </summary>
        public event GetXmlFileEventHandler GetXmlFile;

        public event DataGridViewCellEventHandler UcCellClick;

        /// <summary>
        /// 勾选或取消勾选行后
        /// </summary>
        public event DataGridViewCellEventHandler UcCheckClick;

        public DataGridView dgvSimeple;
        private string boundTransCode;
        /// <summary>
        /// Set while code fills or changes check cells, so CellValueChanged does not raise
        /// UcCheckClick for each cell.
        /// </summary>
        private bool quiet;

        public UcShow()
        {
            dgvSimeple = new DataGridView();
            dgvSimeple.Name = "dgvSimeple";
            dgvSimeple.Dock = DockStyle.Fill;
            dgvSimeple.AllowUserToAddRows = false;
            dgvSimeple.AllowUserToDeleteRows = false;
            dgvSimeple.RowHeadersVisible = false;
            dgvSimeple.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvSimeple.CellClick += delegate(object sender, DataGridViewCellEventArgs e)
            {
                if (e.RowIndex >= 0 && UcCellClick != null) UcCellClick(this, e);
            };
            dgvSimeple.CellContentClick += delegate(object sender, DataGridViewCellEventArgs e)
            {
                // Commits the checkbox edit at once, so CellValueChanged fires on the click
                // instead of when the cell loses focus.
                if (e.RowIndex >= 0 && e.ColumnIndex == 0) dgvSimeple.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            dgvSimeple.CellValueChanged += delegate(object sender, DataGridViewCellEventArgs e)
            {
                if (!quiet && e.RowIndex >= 0 && e.ColumnIndex == 0 && UcCheckClick != null) UcCheckClick(this, e);
            };
            dgvSimeple.CellDoubleClick += delegate(object sender, DataGridViewCellEventArgs e)
            {
                if (e.RowIndex >= 0 && IsShowDetail && GetXmlFile != null) ShowDetail(GetXmlFile());
            };
            Controls.Add(dgvSimeple);
        }

        /// <summary>
        /// 列表按此交易码的字段布局显示
        /// </summary>
        public string TransCode { get; set; }

        public object DataSource { get; set; }

        /// <summary>
        /// 双击行时是否显示原交易报文
        /// </summary>
        public bool IsShowDetail { get; set; }

        public string KeyColumnName { get; set; }

        public DataGridViewAutoSizeColumnMode SetColumnSize { get; set; }

        public bool VerticalLayout { get; set; }

        /// <summary>
        /// 当前行在数据集中的位置，没有当前行时为 -1
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                DataGridViewRow row = dgvSimeple.CurrentRow;
                // Reads the hidden rowIndex, so the result is the table position even after the
                // grid rows are reordered.
                return row == null ? -1 : int.Parse(row.Cells["rowIndex"].Value.ToString());
            }
            set
            {
                // Clears the current cell, then moves to the matching row's result cell, since a
                // hidden cell such as rowIndex cannot be made current; with no match, no row stays
                // current.
                dgvSimeple.CurrentCell = null;
                foreach (DataGridViewRow row in dgvSimeple.Rows)
                {
                    if (row.Cells["rowIndex"].Value.ToString() == value.ToString())
                        dgvSimeple.CurrentCell = row.Cells["result"];
                }
            }
        }

        /// <summary>
        /// 勾选或取消勾选全部行
        /// </summary>
        public bool CheckAll
        {
            set
            {
                quiet = true;
                dgvSimeple.EndEdit();
                foreach (DataGridViewRow row in dgvSimeple.Rows)
                    row.Cells["check"].Value = value;
                quiet = false;
                // Fires once for the whole change with row -1, so handlers can tell it apart from
                // a single-row click.
                if (UcCheckClick != null) UcCheckClick(this, new DataGridViewCellEventArgs(0, -1));
            }
        }

        public void BindDatatoGrid(DataTable table, string transCode)
        {
            // Columns are rebuilt only when the code differs from the last bound one; rows are
            // refilled on every call.
            if (boundTransCode != transCode)
            {
                dgvSimeple.Rows.Clear();
                dgvSimeple.Columns.Clear();
                dgvSimeple.Columns.Add(new DataGridViewCheckBoxColumn { Name = "check", HeaderText = "选择" });
                dgvSimeple.Columns.Add("result", "处理结果");
                dgvSimeple.Columns.Add("rowIndex", "序号");
                dgvSimeple.Columns["rowIndex"].Visible = false;
                foreach (string[] field in csDataImport.GetLayout(transCode))
                {
                    DataGridViewColumn column = dgvSimeple.Columns[dgvSimeple.Columns.Add(field[0], field[1])];
                    // Fields with an empty header still receive data but stay hidden.
                    column.Visible = field[1] != "";
                    column.ReadOnly = true;
                }
                dgvSimeple.Columns["result"].ReadOnly = true;
                boundTransCode = transCode;
            }
            if (SetColumnSize != DataGridViewAutoSizeColumnMode.NotSet)
                dgvSimeple.AutoSizeColumnsMode = (DataGridViewAutoSizeColumnsMode)SetColumnSize;
            quiet = true;
            dgvSimeple.Rows.Clear();
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataGridViewRow row = dgvSimeple.Rows[dgvSimeple.Rows.Add()];
                row.Cells["check"].Value = false;
                row.Cells["rowIndex"].Value = i;
                foreach (DataColumn column in table.Columns)
                {
                    // Only table columns that have a grid column of the same name are copied; the
                    // rest are ignored.
                    if (dgvSimeple.Columns.Contains(column.ColumnName))
                        row.Cells[column.ColumnName].Value = table.Rows[i][column];
                }
            }
            quiet = false;
        }

        /// <summary>
        /// Keeps the columns and the bound code, so the next bind with the same code reuses them.
        /// </summary>
        public void ClearRows()
        {
            dgvSimeple.Rows.Clear();
        }

        /// <summary>
        /// 勾选的行在数据集中的位置
        /// </summary>
        public List<int> GetSelectedRowNum()
        {
            List<int> selected = new List<int>();
            foreach (DataGridViewRow row in dgvSimeple.Rows)
            {
                // Static Equals also handles an empty cell value, which counts as unchecked.
                if (Equals(row.Cells["check"].Value, true))
                    selected.Add(int.Parse(row.Cells["rowIndex"].Value.ToString()));
            }
            return selected;
        }

        private void ShowDetail(string text)
        {
            using (Form frm = new Form())
            {
                frm.Name = "FrmShowDetail";
                frm.Text = "原交易报文";
                frm.ClientSize = new Size(640, 420);
                frm.StartPosition = FormStartPosition.CenterParent;
                TextBox txt = new TextBox();
                txt.Name = "txtDetail";
                txt.Multiline = true;
                txt.ReadOnly = true;
                txt.ScrollBars = ScrollBars.Both;
                txt.Dock = DockStyle.Fill;
                txt.Text = text;
                frm.Controls.Add(txt);
                // Modal over this control; the using block disposes the form when it closes.
                frm.ShowDialog(this);
            }
        }
    }
}
