using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AbcCmp.BusinessObjects;
using CLNewStrQuery;

namespace CheckTrans
{
    /// <summary>
    /// 显示查询结果的窗口：FrmQryProcess、FrmQryInterBusDetail、FrmQryState 共用
    /// </summary>
    public class FrmQryList : Form
    {
        protected DataGridView dgvList;
        protected Label lblInfo;

        public FrmQryList()
        {
            dgvList = new DataGridView();
            lblInfo = new Label();
            SuspendLayout();
            dgvList.Name = "dgvList";
            dgvList.Dock = DockStyle.Fill;
            dgvList.ReadOnly = true;
            dgvList.AllowUserToAddRows = false;
            dgvList.RowHeadersVisible = false;
            dgvList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            lblInfo.Name = "lblInfo";
            lblInfo.Dock = DockStyle.Top;
            lblInfo.Height = 28;
            lblInfo.TextAlign = ContentAlignment.MiddleLeft;
            Controls.Add(dgvList);
            Controls.Add(lblInfo);
            ClientSize = new Size(720, 360);
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        /// <summary>
        /// 按交易码的字段布局显示数据行
        /// </summary>
        protected void ShowData(csDataImport data, string transCode)
        {
            dgvList.Columns.Clear();
            foreach (string[] field in csDataImport.GetLayout(transCode))
                dgvList.Columns.Add(field[0], field[1] == "" ? field[0] : field[1]);
            foreach (DataRow row in data.dtIccData.Rows)
                dgvList.Rows.Add(row.ItemArray);
            lblInfo.Text = string.Format(Properties.Resources.RecordCount, data.iRecordCounts);
        }

        /// <summary>
        /// 按流水号查询明细记录（CQLT20）并显示
        /// </summary>
        protected void QryDetail(string serialNo)
        {
            TransBO qry = new TransBO();
            qry.TransCode = "CQLT20";
            qry.SerialNo = serialNo;
            if (qry.Execute())
                ShowData(qry.ResponseData, "CQLT20");
            else
                lblInfo.Text = qry.ResponseInfo;
        }
    }

    /// <summary>
    /// 业务的处理流水
    /// </summary>
    public class FrmQryProcess : FrmQryList
    {
        public FrmQryProcess(csDataImport data)
        {
            Name = "FrmQryProcess";
            Text = "业务处理流水";
            ShowData(data, "CQLT14");
        }
    }

    /// <summary>
    /// 银银业务的明细
    /// </summary>
    public class FrmQryInterBusDetail : FrmQryList
    {
        public FrmQryInterBusDetail(string serialNo)
        {
            Name = "FrmQryInterBusDetail";
            Text = "业务明细：" + serialNo;
            QryDetail(serialNo);
        }
    }

    /// <summary>
    /// 批量业务各明细的状态
    /// </summary>
    public class FrmQryState : FrmQryList
    {
        public FrmQryState()
        {
            Name = "FrmQryState";
            Text = "批量业务状态";
            Load += delegate { Text = "批量业务状态：" + BatchSerial; QryDetail(BatchSerial); };
        }

        public string BatchSerial { get; set; }
    }
}
