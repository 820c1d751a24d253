namespace CheckTrans
{
    partial class FrmCheckTrans
    {
        /// <summary>
        /// 窗体设计器生成的代码
        /// </summary>
        private void InitializeComponent()
        {
            this.chkAll = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chkPrintReport = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.btnCheckTrans = new DevComponents.DotNetBar.ButtonX();
            this.btnRefuse = new DevComponents.DotNetBar.ButtonX();
            this.btnSeq = new DevComponents.DotNetBar.ButtonX();
            this.btnDetail = new DevComponents.DotNetBar.ButtonX();
            this.btnQryBatchStatus = new DevComponents.DotNetBar.ButtonX();
            this.btnSeck = new DevComponents.DotNetBar.ButtonX();
            this.btnSubmit2 = new DevComponents.DotNetBar.ButtonX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.lxTotalCnt = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.lxTotalAmt = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.lxSelCnt = new DevComponents.DotNetBar.LabelX();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.lxSelAmt = new DevComponents.DotNetBar.LabelX();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.ucShow1 = new PubControl.UcShow();
            this.groupPanel2.SuspendLayout();
            this.GroupPanelList.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.panelEx2.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkAll
            // 
            this.chkAll.Name = "chkAll";
            this.chkAll.Text = "全选";
            this.chkAll.Location = new System.Drawing.Point(8, 6);
            this.chkAll.Size = new System.Drawing.Size(60, 25);
            // 
            // chkPrintReport
            // 
            this.chkPrintReport.Name = "chkPrintReport";
            this.chkPrintReport.Text = "打印回单";
            this.chkPrintReport.Location = new System.Drawing.Point(72, 6);
            this.chkPrintReport.Size = new System.Drawing.Size(84, 25);
            // 
            // btnCheckTrans
            // 
            this.btnCheckTrans.Name = "btnCheckTrans";
            this.btnCheckTrans.Text = "交易复核";
            this.btnCheckTrans.Location = new System.Drawing.Point(164, 6);
            this.btnCheckTrans.Size = new System.Drawing.Size(75, 25);
            // 
            // btnRefuse
            // 
            this.btnRefuse.Name = "btnRefuse";
            this.btnRefuse.Text = "拒绝";
            this.btnRefuse.Location = new System.Drawing.Point(245, 6);
            this.btnRefuse.Size = new System.Drawing.Size(75, 25);
            // 
            // btnSeq
            // 
            this.btnSeq.Name = "btnSeq";
            this.btnSeq.Text = "处理流程";
            this.btnSeq.Location = new System.Drawing.Point(326, 6);
            this.btnSeq.Size = new System.Drawing.Size(75, 25);
            // 
            // btnDetail
            // 
            this.btnDetail.Name = "btnDetail";
            this.btnDetail.Text = "明细";
            this.btnDetail.Location = new System.Drawing.Point(407, 6);
            this.btnDetail.Size = new System.Drawing.Size(75, 25);
            // 
            // btnQryBatchStatus
            // 
            this.btnQryBatchStatus.Name = "btnQryBatchStatus";
            this.btnQryBatchStatus.Text = "批量状态";
            this.btnQryBatchStatus.Location = new System.Drawing.Point(488, 6);
            this.btnQryBatchStatus.Size = new System.Drawing.Size(75, 25);
            // 
            // btnSeck
            // 
            this.btnSeck.Name = "btnSeck";
            this.btnSeck.Text = "模糊查询";
            this.btnSeck.Location = new System.Drawing.Point(569, 6);
            this.btnSeck.Size = new System.Drawing.Size(75, 25);
            // 
            // btnSubmit2
            // 
            this.btnSubmit2.Name = "btnSubmit2";
            this.btnSubmit2.Text = "查询";
            this.btnSubmit2.Location = new System.Drawing.Point(650, 6);
            this.btnSubmit2.Size = new System.Drawing.Size(75, 25);
            this.btnDetail.Enabled = false;
            this.btnQryBatchStatus.Enabled = false;
            this.btnSubmit2.Visible = false;
            // 
            // labelX3
            // 
            this.labelX3.Name = "labelX3";
            this.labelX3.Text = "待复核总笔数：";
            this.labelX3.Location = new System.Drawing.Point(8, 5);
            this.labelX3.Size = new System.Drawing.Size(100, 23);
            // 
            // lxTotalCnt
            // 
            this.lxTotalCnt.Name = "lxTotalCnt";
            this.lxTotalCnt.Text = "0笔";
            this.lxTotalCnt.Location = new System.Drawing.Point(110, 5);
            this.lxTotalCnt.Size = new System.Drawing.Size(80, 23);
            // 
            // labelX4
            // 
            this.labelX4.Name = "labelX4";
            this.labelX4.Text = "待复核总金额：";
            this.labelX4.Location = new System.Drawing.Point(200, 5);
            this.labelX4.Size = new System.Drawing.Size(100, 23);
            // 
            // lxTotalAmt
            // 
            this.lxTotalAmt.Name = "lxTotalAmt";
            this.lxTotalAmt.Text = "0.00";
            this.lxTotalAmt.Location = new System.Drawing.Point(302, 5);
            this.lxTotalAmt.Size = new System.Drawing.Size(130, 23);
            // 
            // labelX5
            // 
            this.labelX5.Name = "labelX5";
            this.labelX5.Text = "选中笔数：";
            this.labelX5.Location = new System.Drawing.Point(450, 5);
            this.labelX5.Size = new System.Drawing.Size(76, 23);
            // 
            // lxSelCnt
            // 
            this.lxSelCnt.Name = "lxSelCnt";
            this.lxSelCnt.Text = "0笔";
            this.lxSelCnt.Location = new System.Drawing.Point(528, 5);
            this.lxSelCnt.Size = new System.Drawing.Size(80, 23);
            // 
            // labelX6
            // 
            this.labelX6.Name = "labelX6";
            this.labelX6.Text = "选中金额：";
            this.labelX6.Location = new System.Drawing.Point(620, 5);
            this.labelX6.Size = new System.Drawing.Size(76, 23);
            // 
            // lxSelAmt
            // 
            this.lxSelAmt.Name = "lxSelAmt";
            this.lxSelAmt.Text = "0.00";
            this.lxSelAmt.Location = new System.Drawing.Point(698, 5);
            this.lxSelAmt.Size = new System.Drawing.Size(130, 23);
            // 
            // panelEx2
            // 
            this.panelEx2.Name = "panelEx2";
            this.panelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEx2.Size = new System.Drawing.Size(894, 36);
            this.panelEx2.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.chkAll, this.chkPrintReport, this.btnCheckTrans, this.btnRefuse, this.btnSeq, this.btnDetail, this.btnQryBatchStatus, this.btnSeck, this.btnSubmit2});
            // 
            // panelEx1
            // 
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelEx1.Size = new System.Drawing.Size(894, 32);
            this.panelEx1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.labelX3, this.lxTotalCnt, this.labelX4, this.lxTotalAmt, this.labelX5, this.lxSelCnt, this.labelX6, this.lxSelAmt});
            // 
            // ucShow1
            // 
            this.ucShow1.Name = "ucShow1";
            this.ucShow1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucShow1.IsShowDetail = true;
            this.ucShow1.TransCode = "CQLT11";
            this.ucShow1.UcCellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ucShow1_UcCellClick);
            this.ucShow1.UcCheckClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ucShow1_UcCheckClick);
            // 
            // GroupPanelList
            // 
            this.GroupPanelList.Controls.Add(this.ucShow1);
            this.GroupPanelList.Controls.SetChildIndex(this.ucShow1, 0);
            // 
            // groupPanel2
            // 
            this.groupPanel2.Text = "复核操作";
            this.groupPanel2.Controls.Add(this.panelEx1);
            this.groupPanel2.Controls.Add(this.panelEx2);
            this.groupPanel2.Controls.SetChildIndex(this.panelEx2, 0);
            this.groupPanel2.Controls.SetChildIndex(this.panelEx1, 0);
            this.groupPanel2.Controls.SetChildIndex(this.GroupPanelList, 0);
            // 
            // events
            // 
            this.chkAll.CheckedChanged += new System.EventHandler(this.chkAll_CheckedChanged);
            this.btnCheckTrans.Click += new System.EventHandler(this.btnCheckTrans_Click);
            this.btnRefuse.Click += new System.EventHandler(this.btnRefuse_Click);
            this.btnSeq.Click += new System.EventHandler(this.btnSeq_Click);
            this.btnDetail.Click += new System.EventHandler(this.btnDetail_Click);
            this.btnQryBatchStatus.Click += new System.EventHandler(this.btnQryBatchStatus_Click);
            this.btnSeck.Click += new System.EventHandler(this.btnSeck_Click);
            // 
            // FrmCheckTrans
            // 
            this.Name = "FrmCheckTrans";
            this.Text = "交易复核";
            this.Load += new System.EventHandler(this.FrmCheckTrans_Load);
            this.groupPanel2.ResumeLayout(false);
            this.GroupPanelList.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            this.panelEx2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
