/*
 * Lists transactions waiting for a second check, lets the operator approve the selected ones in a
 * batch or refuse a single one, and shows totals, processing history, details and original
 * messages. The IsCme flag picks one of two paths throughout. The depository path queries with
 * CmeQryTransCode and reads fields by name. The other path calls the inherited SubmitTrans, uses
 * the MakePackage and ShowRecvMsg overrides, and reads the serial number and transaction code from
 * columns 0 and 1. Query results are kept in CsDataImportObj and _QryDataObj, and grid row indexes
 * are used directly as record indexes into them, so the grid must stay bound to that data. Approve
 * and refuse pass their inputs through the fields _SerialNo, _TransCode, sBatchFlag, _RefuseReason
 * and m_RowNum, which must be set before the helper that reads them is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TransAttrib;
using pubField;
using CLNewStrQuery;
using DevComponents.DotNetBar;
using AbcCmp.BusinessObjects.CheckTrans;
using PublicClass;
using AbcCmp.BusinessObjects.Login;
using ICCPubForm;

namespace CheckTrans
{
    public partial class FrmCheckTrans : FrmQryDateInherit
    {
        private const string CmeQryTransCode = "C308";//存管子系统查询待覆核业务的交易码
        private const string CmeCheckTransCode = "C302";//存管子系统覆核交易的交易码
        private const string CmeQryOriginalPackageXml = "C301";//存管子系统查询原交易报文的交易码
        private const string CmeRefuseTransCode = "C315";//存管子系统拒绝交易的交易码
        /// <summary>
        /// Batch serial of the last clicked batch row, set in ucShow1_UcCellClick and handed to
        /// FrmQryState by btnQryBatchStatus_Click.
        /// </summary>
        private string Batchser;
        private string _SerialNo;//覆核的业务流水号
        private string _TransCode;//覆核的交易码
        private string sBatchFlag;//批量属性标志
        private string _RefuseReason;//拒绝理由
        /// <summary>
        /// Record index of the row being checked; it is passed to the report objects so they can
        /// read that row from _QryDataObj.
        /// </summary>
        private int m_RowNum;//记录选中要拒绝的行
        private ButtonX btnDetail;
        private ButtonX btnSeq;
        private PubControl.UcShow ucShow1;
        private ButtonX btnCheckTrans;
        private ButtonX btnRefuse;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkAll;
        private ButtonX btnQryBatchStatus;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkPrintReport;
        private LabelX labelX3;
        private LabelX labelX6;
        private LabelX labelX5;
        private LabelX labelX4;
        private LabelX lxTotalAmt;
        private LabelX lxTotalCnt;
        private LabelX lxSelAmt;
        private LabelX lxSelCnt;
        private PanelEx panelEx1;
        private PanelEx panelEx2;
        private ButtonX btnSubmit2;
        private ButtonX btnSeck;
        /// <summary>
        /// Result set that grid row indexes are resolved against when checking, summing selected
        /// amounts and opening details; it is replaced on every query and fuzzy filter.
        /// </summary>
        private csDataImport _QryDataObj = new csDataImport();//记录查询出来的待覆核交易数据包
        private IContainer components = null;

        public FrmCheckTrans()
        {
            InitializeComponent();
            // Only the fuzzy search belongs to the depository path; processing history, detail and
            // batch status are shown only on the other path.
            btnSeck.Visible = IsCme;
            btnSeq.Visible = !IsCme;
            btnDetail.Visible = !IsCme;
            btnQryBatchStatus.Visible = !IsCme;

        }

        public override void Init()
        {
            // On the depository path the grid is bound to the query code, IsShowDialog is cleared,
            // and the grid's request for an original message is answered by
            // getOriginalTransPackage, all before base.Init runs.
            if (IsCme)
            {
                this.IsShowDialog = false;
                this.ucShow1.TransCode = CmeQryTransCode;
                this.ucShow1.dgvSimeple.ScrollBars = ScrollBars.Both;
                this.ucShow1.dgvSimeple.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;//最佳名称与内样的合适度
                this.ucShow1.GetXmlFile += new PubControl.UcShow.GetXmlFileEventHandler(getOriginalTransPackage);

            }
            base.Init();
        }

        /// <summary>
        /// 组装报文
        /// </summary>
        /// <returns></returns>
        protected override bool MakePackage()
        {
            // TransCode is set before base.MakePackage so the base builds the package for this
            // code; the CCTransCode node is then overwritten with the same code and a CheckFlag of
            // 0 is appended under /ap/Cme.
            this.TransCode = "CQLT11";
            base.MakePackage();
            OperXmlObj.updateXmlNode("/ap/CCTransCode", "CQLT11");
            OperXmlObj.insertXmlNode("/ap/Cme/CheckFlag", "0", OperClass.InsertModeType.InsertAsLastChild);

            return true;
        }

        /// <summary>
        /// 显示返回
        /// </summary>
        /// <returns></returns>
        protected override bool ShowRecvMsg()
        {
            // Approval and refusal are enabled as soon as a reply arrives, even if the level check
            // below rejects the operator.
            this.chkAll.Checked = false;
            _QryDataObj = CsDataImportObj;
            this.btnCheckTrans.Enabled = true;
            this.btnRefuse.Enabled = true;
            //业务得到权限集合
            int weight;
            // Slots 1 to 3 hold the three levels of a record's CheckLevel and slot 0 is unused, so
            // the operator level read below is used directly as an index.
            int[] operWeight = new int[10];

            string[] strWeight;
            int count;
            string itWeight;

            try
            {
                itWeight = OperXmlObj.getXmlNodeText("/ap/Cme/CheckLevel");
                //当前操作员权限
                weight = int.Parse(itWeight);
                // A level of 0 means the operator may not check anything; returning false leaves
                // the grid unbound.
                if (weight == 0)
                {
                    PubDialog.ShowDlgForm(Properties.Resources.OperCannotCheckTrans, pubDlgInfo.mt_Information);
                    return false;
                }
                //根据权限对查询的数据进行筛选
                for (count = CsDataImportObj.iRecordCounts - 1; count >= 0; count--)
                {
                    itWeight = CsDataImportObj.GetFieldByNames("CheckLevel", count);
                    strWeight = itWeight.Split(',');
                    // Records whose CheckLevel does not split into exactly three parts are kept
                    // without filtering.
                    if (strWeight.Length != 3)//校验数据
                        continue;

                    for (int j = 0; j < strWeight.Length; j++)
                    {
                        operWeight[j + 1] = int.Parse(strWeight[j]);
                    }

                    if (operWeight[weight] == 0)
                    {
                        CsDataImportObj.Delete(count);
                    }
                    else
                    {
                        int check = 0;
                        //检查业务的同权限人数是否已经授权
                        for (int j = 1; j < weight; j++)//已经确认则删除
                        {
                            if (operWeight[j] > 0)
                                check++;
                        }
                        if (check > 0)
                            CsDataImportObj.Delete(count);//已经授权则将其删除
                    }
                }
            }
            catch (Exception ex)
            {
                // A parse failure shows its message and stops the filtering where it reached; the
                // remaining records are still bound and true is returned.
                PubDialog.ShowDlgForm(ex.Message);
            }

            DataTable dt = CsDataImportObj.dtIccData;


            this.ucShow1.BindDatatoGrid(dt, "CQLT11");

            return true;

        }

        /// <summary>
        /// 提交报文
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void btnSubmit_Click(object sender, EventArgs e)
        {
            //重置数据
            this.CsDataImportObj.Clear(false);
            // Drops the previous result, starts from the default data set, and clears totals and
            // selection so old figures never survive a new query.
            this.CsDataImportObj = this.DataImportDefault;
            this.CsDataImportObj.Clear(false);
            this.ucShow1.ClearRows();
            this.lxTotalAmt.Text = "0.00";
            this.lxTotalCnt.Text = "0笔";
            this.lxSelAmt.Text = "0.00";
            this.lxSelCnt.Text = "0笔";
            this.chkAll.Checked = false;
            bool success=false;
            if (IsCme)
            {
                success=QryCheckTransCme();
            }
            else
            {
                // Depository queries run through QryCheckTransCme; the other path uses the
                // inherited SubmitTrans.
                success = this.SubmitTrans();
            }
            if (success)
            {
                
                // An empty or missing result only shows a warning; the totals stay at zero and the
                // buttons are not enabled here.
                if (this.CsDataImportObj == null || this.CsDataImportObj.dtIccData.Rows.Count == 0)
                {
                   PubDialog.ShowDlgForm(Properties.Resources.NoCheckRecord, pubDlgInfo.mt_Warning);
                }
                else
                {

                    //计算选中业务的总笔数和总金额
                    double sumAmt = 0.0;
                    //待覆核总计
                    this.lxTotalCnt.Text = string.Format(Properties.Resources.RecordCount, this.CsDataImportObj.iRecordCounts.ToString());
                    // Sums the Amt field of every record. For example, 100.5 and 200 give 300.5,
                    // which is formatted to currency and then with group separators. A non-numeric
                    // amount throws from double.Parse.
                    for (int i = 0; i < this.CsDataImportObj.iRecordCounts; ++i)
                    {
                        sumAmt += double.Parse(this.CsDataImportObj.GetFieldByNames("Amt", i));
                    }
                    this.lxTotalAmt.Text = string.Format("{0:N}", double.Parse(this.CSPubFuntionObj.FormatNumToCurrency(sumAmt.ToString())));
                    this.btnCheckTrans.Enabled = this.btnRefuse.Enabled = true;
                }
            }

        }


        /// <summary>
        /// 存管子系统查询待覆核交易
        /// </summary>
        /// <returns></returns>
        private bool QryCheckTransCme()
        {
            // Query inputs are validated first; a failure returns false without clearing the grid.
            if (!this.CheckData())
            {
                return false;
            }
            //重置数据
            this.ucShow1.ClearRows();
            //查询待覆核业务
            AbcCmp.Transactions.ListTransactionExecuter listExc = AbcCmp.Transactions.ListTransactionExecuter.ExecuteSimpleList(CmeQryTransCode);
            if (listExc.Succeed)
            {
                // Both data fields are set from the same result because later handlers look up
                // grid rows in either one.
                this.CsDataImportObj = listExc.Data;
                this._QryDataObj = this.CsDataImportObj;
                string level;
                string curLevel;
                #region 进行级别过滤操作
                // Keeps a record when CheckFlag is 0, or when it is 1 and the operator's
                // AuditWeight equals the record's CurLevel. Any other record is deleted, and i is
                // stepped back so the record moved into that slot is checked too.
                for (int i = 0; i < this.CsDataImportObj.iRecordCounts; ++i)
                {
                    level = this.CsDataImportObj.GetFieldByNames("CheckFlag", i);
                    //如果flag 等于1 表示有人覆核过 
                    if ((level == "1") && (this.ClientInfo.GetFieldByNames("AuditWeight", 0) == this.CsDataImportObj.GetFieldByNames("CurLevel", i)))
                    {
                        //此时当前交易能与以前分配的级别一致则到下一条数据进行筛选
                        continue;
                    }
                    if ((this.CsDataImportObj.GetFieldByNames("CheckFlag", i) == "0"))
                    { 
                    //如果flag 等于0 表示还没有人覆核
                        continue;
                    }
                    this.CsDataImportObj.Delete(i);
                    i--;
                }
                #endregion
                this.ucShow1.BindDatatoGrid(this.CsDataImportObj.dtIccData, CmeQryTransCode);
            }
            // Returns the query's own success flag; the grid is rebound only when the query
            // succeeded.
            return listExc.Succeed;
        }

        /// <summary>
        /// 组覆核报文
        /// </summary>
        /// <returns></returns>
        private AbcCmp.BusinessObjects.CheckTrans.CheckTransBO CheckTrans()
        {
            // Reads _SerialNo, _TransCode and sBatchFlag, so SubmitCheckTrans must set them for
            // the current row before calling.
            CheckTransBO exc = new CheckTransBO();
            exc.TransCode = "CDLT01";
            //添加业务流水号节点
            exc.SerialNo = _SerialNo;
            //添加业务类型节点
            exc.CheckTransCode = _TransCode;
            //添加批量属性标志
            exc.BatchFlag = sBatchFlag;
            bool result = exc.Execute();
            //判断是否打印交易单据
            if (chkPrintReport.Checked && result)
            {
                string status = exc.CheckStatus;

                if (!status.Equals("4"))
                {
                    PubDialog.ShowDlgForm(Properties.Resources.CannotPrint, pubDlgInfo.mt_Information);
                }
                else
                {
                    //传递的可能是原交易的包含（出入金,待办,银银一次和多次,基金）,可以调整到交易执行类中
                    BackFormReport reportObj = new BackFormReport(this._QryDataObj, m_RowNum, exc.TransExecuter.Transaction.OperXmlObj);
                    reportObj.AttachingForm = this;
                    reportObj.BuildAndPrintReport();
                }
            }
            return exc;
        }
        /// <summary>
        /// 当存管端覆核交易
        /// </summary>
        /// <returns></returns>
        private CheckTransBO CheckTransCme()
        {
            // The depository check sets no batch flag and checks no status. The receipt is printed
            // whenever execution succeeds and printing is ticked, and the serial number is also
            // passed to the report.
            CheckTransBO exc = new CheckTransBO();
            exc.TransCode = CmeCheckTransCode;
            exc.SerialNo = this._SerialNo;
            exc.CheckTransCode = this._TransCode;
            if (exc.Execute() && this.chkPrintReport.Checked)
            {
                CmeBackFormReport reportObj = new CmeBackFormReport(_QryDataObj, m_RowNum, exc.TransExecuter.Transaction.OperXmlObj);
                reportObj.AttachingForm = this;
                reportObj.SerialNo = this._SerialNo;
                reportObj.BuildAndPrintReport();
            }
            return exc;
        }


        /// <summary>
        /// 覆核选中的批量交易
        /// </summary>
        /// <returns></returns>
        private bool SubmitCheckTrans()
        {
            string results;//覆核成功与否日志
            //获得操作员需要覆核的交易
            List<int> select = this.ucShow1.GetSelectedRowNum();
            if (select == null || select.Count == 0)
            {
                this.PubDialog.ShowDlgForm(Properties.Resources.PlsChooseCheckTrans, pubDlgInfo.mt_Information);
                return false;
            }
            // Each selected row is checked one at a time. The shared fields are set before each
            // call because the check helpers read them rather than taking arguments. A failure on
            // one row does not stop the rest, and each outcome is written into that row's result
            // cell.
            foreach (int i in select)
            {
                m_RowNum = i;
                if (IsCme)
                {
                    this._SerialNo = this._QryDataObj.GetFieldByNames("SerialNo", i);
                    this._TransCode = this._QryDataObj.GetFieldByNames("TrCode", i);
                    this.sBatchFlag = this._QryDataObj.GetFieldByNames("Reserve2", i);
                    CheckTransBO execu = CheckTransCme();
                    results = execu.ResponseInfo;
                    if (!execu.Succeed)
                    {
                        // On the depository path the extra information is appended only when the
                        // check failed; the other path always appends it.
                        results += string.Format("[{0}]", execu.RxInfo);
                    }
                }
                else
                {
                    //得到覆核的业务流水号
                    this._SerialNo = this._QryDataObj.GetFields(0, i);
                    this._TransCode = this._QryDataObj.GetFields(1, i);
                    this.sBatchFlag = this._QryDataObj.GetFieldByNames("Reserve2", i);
                    CheckTransBO execu = this.CheckTrans();
                    results = string.Format("{0}[{1}]", execu.ResponseInfo, execu.RxInfo);
                }
                ucShow1.dgvSimeple.Rows[i].Cells["result"].Value = results;
            }
            //保存覆核选中的行
            DataGridViewRow row = new DataGridViewRow();
            List<DataGridViewRow> rowsList = new List<DataGridViewRow>();
            for (int i = 0; i < select.Count; ++i)
            {
                int selRow = select[i];
                row = this.ucShow1.dgvSimeple.Rows[selRow];
                rowsList.Add(row);
            }
            this.ucShow1.ClearRows();
            for (int i = 0; i < rowsList.Count; ++i)
            {
                ucShow1.dgvSimeple.Rows.Add(rowsList[i]);
            }
            return true;
        }

        private void btnCheckTrans_Click(object sender, EventArgs e)
        {
            if (this.ucShow1.GetSelectedRowNum().Count == 0)
            {
                this.PubDialog.ShowDlgForm(Properties.Resources.PlsChooseCheckSerial, pubDlgInfo.mt_Information);
            }
            else
            {
                if (this.PubDialog.ShowDlgForm(Properties.Resources.IsSureCheckTrans, pubDlgInfo.mt_Agree, "", pubDlgInfo.mt_Dlg_ButtonSet.mdb_CANCEL_OK) == DialogResult.OK)
                {
                    // Both buttons are disabled while the messages are sent, so a second click
                    // cannot submit again.
                    this.btnCheckTrans.Enabled
                        = this.btnRefuse.Enabled = false; //发送报文给前置机处理 不让操作员重复点击 交易覆核按钮
                    try
                    {
                        if (!SubmitCheckTrans())
                        {
                            return;
                        }
                        this.PubDialog.ShowDlgForm(Properties.Resources.SucceedToCheckTrans, pubDlgInfo.mt_Information);
                    }
                    finally
                    {
                        this.btnCheckTrans.Enabled
                            = this.btnRefuse.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// 拒绝单笔交易
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRefuse_Click(object sender, EventArgs e)
        {
            //重置时间
            this.ResetEvent();
            // Refusal works on exactly one record; zero or several selected rows only show a
            // warning.
            List<int> indexs = this.ucShow1.GetSelectedRowNum();
            int index;
            if (indexs.Count == 0)
            {
                PubDialog.ShowDlgForm(Properties.Resources.PlsChooseOneTrans, pubDlgInfo.mt_Warning);
                return;
            }
            if (indexs.Count > 1)
            {
                PubDialog.ShowDlgForm(Properties.Resources.ChooseOneTransToRefuse, pubDlgInfo.mt_Warning);
                return;
            }
            //获得选中的行索引
            index = indexs[0];
            if (IsCme)
            {
                // On the depository path only the serial number is read, so _TransCode keeps
                // whatever value it had from an earlier check or refusal.
                this._SerialNo = this.CsDataImportObj.GetFieldByNames("SerialNo", index);
            }
            else
            {// 获得序号
                //得到拒绝的业务流水号
                this._SerialNo = this.CsDataImportObj.GetFields(0, index);
                //得到交易码
                this._TransCode = this.CsDataImportObj.GetFields(1, index);
            }
            //打开输入拒绝理由的窗口
            FrmRefuseTrans frm = new FrmRefuseTrans();
            frm.ShowDialog();
            bool success = false;
            // Cancelling the reason dialog leaves without refusing or refreshing.
            if (frm.DialogResult == DialogResult.OK)
            {
                //得到拒绝理由
                this._RefuseReason = frm.StrRefuseTransReason;
                //拒绝交易
                success = this.RefuseTrans();
            }
            else
            {
                return;
            }
            if (!success)
            {
                PubDialog.ShowDlgForm(Properties.Resources.FailToRefuseTrans, pubDlgInfo.mt_Information);
            }
            else
            {
                PubDialog.ShowDlgForm(Properties.Resources.SucceedToRefuseTrans, pubDlgInfo.mt_Information);
            }
            // The list is queried again whether the refusal succeeded or not, so the grid shows
            // the current state.
            if (IsCme)
            {
                this.QryCheckTransCme();
            }
            else
            {
                //刷新界面
                btnSubmit_Click(this.btnSubmit, EventArgs.Empty);
            }
        }


        /// <summary>
        /// 组织拒绝报文
        /// </summary>
        /// <returns></returns>
        private bool RefuseTrans()
        {
            RefuseTransBO exc = new RefuseTransBO();
            // The transaction code is picked by path; the serial number, transaction code and
            // reason come from the fields set in btnRefuse_Click.
            exc.TransCode = IsCme ? CmeRefuseTransCode : "CDLT02";
            //添加业务流水号节点
            exc.SerialNo = this._SerialNo;
            //添加交易码
            exc.CheckTransCode = this._TransCode;
            //添加拒绝理由节点
            exc.RefuseReason = this._RefuseReason;
            return exc.Execute();
        }

        /// <summary>
        /// 查询单笔业务的处理流水
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSeq_Click(object sender, EventArgs e)
        {
            // A SelectedIndex of -1 means no row is selected.
            if (this.ucShow1.SelectedIndex == -1)
            {
                return;
            }
            //流水查询的业务代码
            QryTransProcessBO exc = new QryTransProcessBO();
            exc.TransCode = "CQLT14";
            // The serial number is column 0 of the selected record, the same position
            // SubmitCheckTrans uses on this path.
            exc.SerialNo = _QryDataObj.GetFields(0, ucShow1.SelectedIndex);

            if (exc.ExecuteList())
            {
                FrmQryProcess frm = new FrmQryProcess(exc.ResponseData);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// 查询单笔业务的明细
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDetail_Click(object sender, EventArgs e)
        {
            if (this.ucShow1.SelectedIndex == -1)
            {
                return;
            }
            int rowNum = ucShow1.SelectedIndex;
            string serialNo = _QryDataObj.GetFields(0, rowNum);
            FrmQryInterBusDetail frm = new FrmQryInterBusDetail(serialNo);
            frm.ShowDialog();
        }

        #region 方法

        /// <summary>
        /// Init runs on load, after the constructor has set the button visibility.
        /// </summary>
        private void FrmCheckTrans_Load(object sender, EventArgs e)
        {
            this.Init();
        }

        private void chkAll_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the check-all box into the grid; the selected totals are recalculated in
            // ucShow1_UcCheckClick.
            this.ucShow1.CheckAll = this.chkAll.Checked;
        }

        private void btnQryBatchStatus_Click(object sender, EventArgs e)
        {
            // Batch status belongs only to the non-depository path.
            if (IsCme)
            {
                return;
            }
            FrmQryState frm = new FrmQryState();
            frm.BatchSerial = this.Batchser;
            frm.ShowDialog();
        }

        private void ucShow1_UcCellClick(object sender, DataGridViewCellEventArgs e)
        {
            //得到覆核的业务流水号
            if (IsCme)
            {
                // On the depository path a click only records the serial number of the clicked
                // row.
                this._SerialNo = this.CsDataImportObj.GetFieldByNames("SerialNo", this.ucShow1.SelectedIndex);
            }
            else
            {
                int row = ucShow1.SelectedIndex;
                string transCode = _QryDataObj.GetFieldByNames("TransCode", row);
               
                Trans trans = new Trans(transCode);
                // Detail is enabled only for the five listed transaction codes, which are compared
                // in upper case so differences in letter case still match.
                if (transCode.ToUpper().Equals("CFRT03") || transCode.ToUpper().Equals("CFRT05")|| transCode.ToUpper().Equals("CFRT50")
                    || transCode.ToUpper().Equals("CFRT40") || transCode.ToUpper().Equals("CFRTC4"))
                    this.btnDetail.Enabled = true;
                else
                    this.btnDetail.Enabled = false;
                // Batch status is offered only for batch transactions, and for those the batch
                // serial is stored for btnQryBatchStatus_Click.
                this.btnQryBatchStatus.Enabled = trans.BatchFlag;
                if (trans.BatchFlag)
                {
                    this.Batchser = this._QryDataObj.GetFieldByNames("BatchSerial", this.ucShow1.SelectedIndex);
                }
            }
        }

        /// <summary>
        /// 当选中操作员勾选框时统计选中 操作的总笔数和总金额
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucShow1_UcCheckClick(object sender, DataGridViewCellEventArgs e)
        {
            this._SerialNo = this.CsDataImportObj.GetFieldByNames("SerialNo", this.ucShow1.SelectedIndex);
            // Totals are recomputed from all currently selected rows on each click, rather than
            // adjusted by the clicked row, so they stay right when rows are ticked or unticked.
            double sumAmt = 0.0;
            //统计选中笔数总计
            foreach (int i in this.ucShow1.GetSelectedRowNum())
            {
                sumAmt += double.Parse(this._QryDataObj.GetFieldByNames("Amt", i));
            }
            this.lxSelAmt.Text = string.Format("{0:N}", double.Parse(this.CSPubFuntionObj.FormatNumToCurrency(sumAmt.ToString())));
            this.lxSelCnt.Text = string.Format(Properties.Resources.RecordCount, ucShow1.GetSelectedRowNum().Count.ToString());
        }

        /// <summary>
        /// 模糊查询存管待覆核的交易
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSeck_Click(object sender, EventArgs e)
        {
            if (!IsCme)
            {
                return;
            }
            FrmSeck frmSeck = new FrmSeck();
            frmSeck.TransCode = CmeQryTransCode;
            frmSeck.Text = Properties.Resources.FuzzyQueryUnCheckedCaption;
            if (frmSeck.ShowDialog(this) == DialogResult.OK)
            {
                csDataImport dataImport = new csDataImport();
                // The current data is filtered by the condition returned from the search form into
                // a new set. That set then replaces both data fields and the grid, so later row
                // indexes refer to the filtered records.
                this.CsDataImportObj.select(out dataImport, frmSeck.strOutWhere);
                if (dataImport != null)
                {
                    this._QryDataObj = dataImport;
                    this.CsDataImportObj = this._QryDataObj;
                    this.ucShow1.BindDatatoGrid(CsDataImportObj.dtIccData, CmeQryTransCode);
                    //待覆核总计
                    this.lxTotalCnt.Text = string.Format(Properties.Resources.RecordCount, dataImport.iRecordCounts.ToString());
                    //计算选中业务的总笔数和总金额
                    double sumAmt = 0.0;
                    // Totals are recalculated for the filtered records; the selected totals are
                    // not reset here.
                    for (int i = 0; i < this._QryDataObj.iRecordCounts; ++i)
                    {
                        sumAmt += double.Parse(this._QryDataObj.GetFieldByNames("Amt", i));
                    }
                    this.lxTotalAmt.Text = string.Format("{0:N}", double.Parse(this.CSPubFuntionObj.FormatNumToCurrency(sumAmt.ToString())));
                }
            }
        }

        /// <summary>
        /// 查询原交易的xml的报文
        /// </summary>
        /// <returns></returns>
        private string getOriginalTransPackage()
        {
            // Answers the grid's request for the original message of the selected record.
            QryOriginalTransXmlBO exc = new QryOriginalTransXmlBO();
            exc.TransCode = CmeQryOriginalPackageXml;
            exc.SerialNo = CsDataImportObj.GetFieldByNames("SerialNo", ucShow1.SelectedIndex);
            if (exc.Execute())
            {
                // When the reply points to a file, the file is fetched into the detail folder and
                // its text is returned; otherwise the message carried in the reply is returned. An
                // unsuccessful query returns an empty string.
                if (exc.HasFile && !string.IsNullOrEmpty(exc.BatchFileName))
                {
                    //接收服务器端的文件
                    RecvFile(exc.BatchFileName, pubDataPath.DetailPath + exc.BatchFileName);
                    //日志问题
                    CLPubFunction.CSPubFuntion.LogError(string.Format(Properties.Resources.ReadOriginalTransFile, exc.BatchFileName), null);
                    return FileHelper.ReadAllText(pubDataPath.DetailPath + exc.BatchFileName);
                }
                else
                {
                    return exc.RespPrvData;
                }
            }
            return string.Empty;

        }
        #endregion

        #region IDisposable 成员

        /// <summary>
        /// 清楚资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components only when called with disposing set, then lets the
            // base release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
