/*
 * Builds and prints a receipt for one transaction row chosen from query results, choosing the
 * report layout from that row's transaction code. BuildAndPrintReport is the only public entry
 * point: it fills the shared date, serial and time fields from the row, then hands off to one of
 * the private Print methods, each of which loads parameters into a fresh IReportBuilder and names
 * an .rdlc file. Batch transactions take a detour: a second CQLT20 query is submitted through the
 * attached form, and one receipt is printed per returned record. The caller must set the query
 * data, the row index, the response XML and, for batches, the attaching form before calling.
 */
using System;
using CLNewStrQuery;
using CLPubFunction;
using TransAttrib;
using PublicClass;
using ICCPubForm;
using pubField;
using System.Windows.Forms;
using TransStrategy;

namespace CheckTrans
{
    /// <summary>
    /// Holds one selected row (qryData plus index) and the response XML for it. Each print method
    /// reads these fields instead of taking them as arguments, so they must be set before
    /// BuildAndPrintReport runs.
    /// </summary>
    class BackFormReport
    {
        /// <summary>
        /// Query result that supplies every per-row field; index selects the row inside it.
        /// </summary>
        private csDataImport qryData;
        /// <summary>
        /// Row number within qryData, passed to each GetFieldByNames/GetFields call and to
        /// dtIccData.Rows.
        /// </summary>
        private int index;
        /// <summary>
        /// Session data taken from the shared DataPool under the key "ClientInfo". Its OpNo is
        /// printed as the checking operator, while the row's own OpNo is printed as the writer.
        /// </summary>
        private csDataImport ClientInfo;
        /// <summary>
        /// Created lazily by the PubDialog property; read it through that property, not directly.
        /// </summary>
        private CSPubDialog pubDialog;

        /// <summary>
        /// Second-query strategy created by QryMultiTrans. PrintMultiBackReport reads its result,
        /// so QryMultiTrans must run first.
        /// </summary>
        private TransStrategyClass MultiQryTrans;
        /// <summary>
        /// Transaction code of the selected row, filled at the start of BuildAndPrintReport.
        /// </summary>
        private string transcode;

        /// <summary>
        /// Loads ClientInfo from the DataPool singleton. The cast throws if that key holds an
        /// object of another type.
        /// </summary>
        public BackFormReport()
        {
            ClientInfo = (csDataImport)DataPool.DataPool.Instance.GetDatabyKey("ClientInfo");
        }
        /// <summary>
        /// Chains to the parameterless constructor, so ClientInfo is loaded before the row, index
        /// and XML are stored.
        /// </summary>
        public BackFormReport(csDataImport qryData, int index, OperClass.OperXml xmlData)
            : this()
        {
            this.qryData = qryData;
            this.index = index;
            this.xmlData = xmlData;
        }


        #region 属性
        /// <summary>
        /// Form used by the batch path to create and configure the CQLT20 query, and as the owner
        /// of the confirmation box. Batch receipts cannot be printed unless it is set.
        /// </summary>
        private FrmBaseInherit baseForm;
        /// <summary>
        /// 调用回单打印类的窗口
        /// </summary>
        public FrmBaseInherit AttachingForm
        {
            get { return baseForm; }
            set { baseForm = value; }
        }


        /// <summary>
        /// Response XML. The fund-product receipts read /ap/RespDate from it, and the ReportFlag
        /// path checks /ap/RespCode.
        /// </summary>
        public OperClass.OperXml XmlData
        {
            get { return xmlData; }
            set { xmlData = value; }
        }

        /// <summary>
        /// Creates the dialog on first use and reuses the same instance after that.
        /// </summary>
        private CSPubDialog PubDialog
        {
            get
            {
                if (pubDialog == null)
                {
                    pubDialog = new CSPubDialog();
                }
                return pubDialog;
            }
        }

        public csDataImport QryData
        {
            get { return qryData; }
            set { qryData = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Both this property and _QryDataObj return the same qryData field; the print methods use
        /// them interchangeably.
        /// </summary>
        private csDataImport CsDataImportObj
        {
            get { return qryData; }
        }

        private csDataImport _QryDataObj
        {
            get { return qryData; }
        }

        /// <summary>
        /// 操作xml
        /// </summary>
        private OperClass.OperXml OperXmlObj
        {
            get { return xmlData; }
        }
        private OperClass.OperXml xmlData;
        #endregion

        /// <summary>
        /// Any exception thrown by the dispatch or the print methods is caught here, logged, and
        /// shown to the user. Nothing propagates to the caller.
        /// </summary>
        public void BuildAndPrintReport()
        {
            try
            {
                // Falls back to the "TrCode" column when "TransCode" gives null or empty. Rows
                // from different queries can therefore carry the code under either name.
                transcode = CsDataImportObj.GetFieldByNames("TransCode", index);
                if (string.IsNullOrEmpty(transcode))
                {
                    transcode = CsDataImportObj.GetFieldByNames("TrCode", index);
                }

                Trans tTran = new Trans(transcode);
                // These three values are stored in fields rather than passed around, because
                // several print methods read accTime directly.
                accdate = CsDataImportObj.dtIccData.Rows[index]["InputDate"].ToString();
                serialNo = CsDataImportObj.dtIccData.Rows[index]["SerialNo"].ToString();
                accTime = CsDataImportObj.dtIccData.Rows[index]["InputTime"].ToString();
                reportName = tTran.TransName;
                // The explicit code checks come before the BatchFlag and ReportFlag tests, so a
                // listed code always uses its own layout whatever its flags say. Every listed
                // branch returns immediately.
                if (transcode == "CFRT00")
                {
                    PrintBackReportZZGJ(tTran.TransName, accdate, serialNo);
                    return;
                }
                else if (transcode == "CFRT07")
                {
                    PrintBackReportProxy(tTran.TransName, accdate, serialNo);
                    return;
                }
                else if (transcode == "CFRA01")//签约往来帐号维护
                {
                    PrintBackReportLogAcct(tTran.TransName, accdate, serialNo);
                    return;
                }
                else if (transcode == "CFRT76")
                {
                    PrintCFRT76();
                    return;
                }
                else if (transcode == "CFRT77")
                {
                    PrintCFRT77();
                    return;
                }
                else if (transcode == "CFRT42")
                {
                    PrintCFRT42();
                    return;
                }
                else if (transcode == "CFRT43")
                {
                    PrintCFRT43();
                    return;
                }
                else if (transcode == "CFRT44" || transcode == "CFRT82")
                {
                    // CFRT44 and CFRT82 share one layout.
                    PrintCFRT44();
                    return;
                }
                else if (transcode == "CFRT45")
                {
                    PrintCFRT45();
                    return;
                }
                else if (transcode == "CFRT46")
                {
                    PrintCFRT46();
                    return;
                }
                else if (transcode == "CFRT47")
                {
                    PrintCFRT47();
                    return;
                }
                else if (transcode == "CFRT85")
                {
                    PrintCFRT85();
                    return;
                }
                else if (transcode == "CFRT84")
                {
                    PrintCFRT84();
                    return;
                }
                else if (transcode == "CFRT86")
                {
                    PrintCFRT86();
                    return;
                }
                else if (transcode == "CFRT87")
                {
                    PrintCFRT87();
                    return;
                }
                else if (transcode == "CFRT88")
                {
                    PrintCFRT88();
                    return;
                }
                else if (transcode == "CFRTA6" || transcode == "CFRTB6")
                {
                    // CFRTA6 and CFRTB6 print under a fixed title instead of tTran.TransName.
                    PrintCFRTA6("财政支付", accdate, serialNo);
                    return;
                }
                else if (transcode == "CFRT06")
                {
                    // CFRT06 is refused with an information dialog, and nothing is printed.
                    PubDialog.ShowDlgForm("该交易不能打印回单！", pubField.pubDlgInfo.mt_Information, 0);
                    return;
                }
                else if (tTran.BatchFlag)
                {
                    // The query must be submitted first: PrintMultiBackReport prints from the
                    // records that this query returns, not from qryData.
                    QryMultiTrans();
                    PrintMultiBackReport(tTran.TransName, accdate, serialNo);
                }
                else if (tTran.ReportFlag)
                {
                    // A response code of "0002" ends the call silently, with no receipt and no
                    // message.
                    if (OperXmlObj.getXmlNodeText("/ap/RespCode") == "0002") return;
                    PrintBackReport(tTran.TransName, accdate, serialNo);
                }
                else
                {
                    // Reached only when the code is not listed and the transaction has neither
                    // BatchFlag nor ReportFlag set.
                    MessageBox.Show("没有办法打印：" + transcode);
                }
            }
            catch (Exception ex)
            {
                // The full exception text goes to the log; the user sees only the message.
                CSPubFuntion.LogError("打印回单出错", ex.ToString());
                MessageBox.Show("打印出错！" + ex.Message);
            }
        }

        #region 打印回单公共方法
        /// <summary>
        /// 打印回单公共方法
        /// </summary>
        /// <param name="pReportName">回单名称</param>
        /// <param name="strDate">日期</param>
        /// <param name="strLogNo">交易流水</param>
        private void PrintCFRTA6(string pReportName, string strDate, string strLogNo)
        {
            // Builds the fiscal-payment receipt from the selected row, and shows it with
            // ShowReport(true) rather than PrintReport.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();
            report.AddParameter("BackReport_Name", pReportName);
            report.AddParameter("BackReport_GivenFullName", _QryDataObj.GetFieldByNames("DbAccName", index));
            // Reads the prefix from "DbProCode", a different spelling from the "DbProcode" used by
            // the other methods. The debit number is always "prefix-number", even when the prefix
            // is blank.
            string dbaccNo = _QryDataObj.GetFieldByNames("DbProCode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("BackReport_GivenAccNo", dbaccNo);
            report.AddParameter("BackReport_GivenBank", _QryDataObj.GetFieldByNames("", index));
            report.AddParameter("BackReport_ReciveFullName", _QryDataObj.GetFieldByNames("CrAccName", index));
            string proCode = _QryDataObj.GetFieldByNames("CrProv", index);
            string accNo;
            // The credit prefix comes from "CrProv" here (the other methods use "CrProcode"). When
            // it is blank or whitespace, the bare CrAccNo is printed; for example "" with "6222"
            // gives "6222", while "01" with "6222" gives "01-6222".
            if (proCode.Trim() == "")
                accNo = _QryDataObj.GetFieldByNames("CrAccNo", index);
            else
                accNo = proCode + "-" + _QryDataObj.GetFieldByNames("CrAccNo", index);
            report.AddParameter("BackReport_ReciveAccNo", accNo);
            report.AddParameter("BackReport_ReciveBank", _QryDataObj.GetFieldByNames("CrBankName", index));
            // The same Amt value feeds both the formatted figure (ToMoney) and GetMCur. GetMCur
            // throws on an empty or non-numeric amount, and ToMoney does not.
            report.AddParameter("BackReport_Cur", ToMoney(_QryDataObj.GetFieldByNames("Amt", index)));
            report.AddParameter("BackReport_MCur", GetMCur(_QryDataObj.GetFieldByNames("Amt", index)));
            report.AddParameter("BackReport_Purpose", _QryDataObj.GetFieldByNames("Purpose", index));
            report.AddParameter("BackReport_Note", _QryDataObj.GetFieldByNames("2", index));
            report.AddParameter("BackReport_AccDate", strDate);
            report.AddParameter("BackReport_JrnNo", strLogNo);
            report.AddParameter("BackReport_CheckMan", ClientInfo.GetFieldByName("OpNo"));
            report.AddParameter("BackReport_WriteMan", _QryDataObj.GetFieldByNames("OpNo", index));
            report.ReportFile = "财政支付.rdlc";
            report.ShowReport(true);
        }
        #endregion

        /// <summary>
        /// 判断是否需要生成回单
        /// </summary>
        private bool CanGenerateReport()
        {
            // Only a Status of exactly "4" lets this return true. Any other value shows the
            // information dialog and returns false.
            string status = CsDataImportObj.GetFieldByNames("Status", index);
            if (!status.Equals("4"))
            {
                PubDialog.ShowDlgForm("该交易复核没有成功或复核未完成，不能打印回单！", pubField.pubDlgInfo.mt_Information, 0);
                return false;

            }
            return true;
        }

        //预约认购
        private void PrintCFRT76()
        {
            // Fields after the account are read with integer arguments to GetFields instead of
            // column names. Changing the query's column layout will shift these values.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();
            report.AddParameter("AccName", _QryDataObj.GetFieldByNames("DbAccName", index));
            string accNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("AccNo", accNo);
            report.AddParameter("BankNo", _QryDataObj.GetFields(46, index));
            report.AddParameter("ProCode", _QryDataObj.GetFields(48, index));
            report.AddParameter("ProName", _QryDataObj.GetFields(47, index));
            report.AddParameter("ProStaDate", _QryDataObj.GetFields(50, index));
            report.AddParameter("ProEndDate", _QryDataObj.GetFields(51, index));
            report.AddParameter("ProPrice", _QryDataObj.GetFields(57, index));

            // CurMax and CurMin both come from the same field; one receives the GetMCur form and
            // the other the ToMoney form.
            report.AddParameter("CurMax", GetMCur(_QryDataObj.GetFields(56, index)));
            report.AddParameter("CurMin", ToMoney(_QryDataObj.GetFields(56, index)));

            report.AddParameter("ServiceCharge", _QryDataObj.GetFields(58, index));

            // The transaction date comes from the response XML, not the row, so XmlData must be
            // set.
            report.AddParameter("TransDate", OperXmlObj.getXmlNodeText("/ap/RespDate"));


            report.ReportFile = "预约认购.rdlc";
            report.ShowReport(true);
        }

        //认购申请
        private void PrintCFRT42()
        {
            // Same parameters and field positions as PrintCFRT76; only the .rdlc file differs.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();
            report.AddParameter("AccName", _QryDataObj.GetFieldByNames("DbAccName", index));
            string accNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("AccNo", accNo);
            report.AddParameter("BankNo", _QryDataObj.GetFields(46, index));
            report.AddParameter("ProCode", _QryDataObj.GetFields(48, index));
            report.AddParameter("ProName", _QryDataObj.GetFields(47, index));
            report.AddParameter("ProStaDate", _QryDataObj.GetFields(50, index));
            report.AddParameter("ProEndDate", _QryDataObj.GetFields(51, index));
            report.AddParameter("ProPrice", _QryDataObj.GetFields(57, index));

            report.AddParameter("CurMax", GetMCur(_QryDataObj.GetFields(56, index)));
            report.AddParameter("CurMin", ToMoney(_QryDataObj.GetFields(56, index)));

            report.AddParameter("ServiceCharge", _QryDataObj.GetFields(58, index));

            report.AddParameter("TransDate", OperXmlObj.getXmlNodeText("/ap/RespDate"));

            report.ReportFile = "认购申请.rdlc";
            report.ShowReport(true);
        }

        //预约认购撤消
        private void PrintCFRT77()
        {
            // Unlike the subscription layouts, the amount is read from field 49 and the cancel
            // date from the response XML.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();
            report.AddParameter("AccName", _QryDataObj.GetFieldByNames("DbAccName", index));
            string accNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("AccNo", accNo);
            report.AddParameter("BankNo", _QryDataObj.GetFields(46, index));
            report.AddParameter("ProCode", _QryDataObj.GetFields(48, index));
            report.AddParameter("ProName", _QryDataObj.GetFields(47, index));
            report.AddParameter("CurMax", GetMCur(_QryDataObj.GetFields(49, index)));
            report.AddParameter("CurMin", ToMoney(_QryDataObj.GetFields(49, index)));
            report.AddParameter("ComDat", _QryDataObj.GetFields(50, index));
            report.AddParameter("StpDat", _QryDataObj.GetFields(52, index));
            report.AddParameter("CancelDate", OperXmlObj.getXmlNodeText("/ap/RespDate"));
            report.AddParameter("CancelReason", _QryDataObj.GetFields(55, index));

            report.ReportFile = "预约认购撤销.rdlc";
            report.ShowReport(true);
        }

        //认购撤销
        private void PrintCFRT43()
        {
            // Product code and name are one position later than in PrintCFRT76 (49 and 48), with
            // field 47 used as the agreement number.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();
            report.AddParameter("AccName", _QryDataObj.GetFieldByNames("DbAccName", index));
            string accNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("AccNo", accNo);
            report.AddParameter("BankNo", _QryDataObj.GetFields(46, index));
            report.AddParameter("ProCode", _QryDataObj.GetFields(49, index));
            report.AddParameter("ProName", _QryDataObj.GetFields(48, index));


            report.AddParameter("CurMax", GetMCur(_QryDataObj.GetFields(50, index)));
            report.AddParameter("CurMin", ToMoney(_QryDataObj.GetFields(50, index)));

            report.AddParameter("ServiceCharge", _QryDataObj.GetFields(52, index));
            report.AddParameter("AgreementNo", _QryDataObj.GetFields(47, index));
            report.AddParameter("CancelDate", OperXmlObj.getXmlNodeText("/ap/RespDate"));
            report.AddParameter("CancelReason", _QryDataObj.GetFields(53, index));

            report.ReportFile = "认购撤销.rdlc";
            report.ShowReport(true);
        }

        //申购申请
        private void PrintCFRT46()
        {
            // The amount (52) and price (53) are read from different positions than in PrintCFRT76
            // and PrintCFRT42.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();
            report.AddParameter("AccName", _QryDataObj.GetFieldByNames("DbAccName", index));
            string accNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("AccNo", accNo);
            report.AddParameter("BankNo", _QryDataObj.GetFields(46, index));
            report.AddParameter("ProCode", _QryDataObj.GetFields(48, index));
            report.AddParameter("ProName", _QryDataObj.GetFields(47, index));
            report.AddParameter("ProStaDate", _QryDataObj.GetFields(50, index));
            report.AddParameter("ProEndDate", _QryDataObj.GetFields(51, index));
            report.AddParameter("ProPrice", _QryDataObj.GetFields(53, index));

            report.AddParameter("CurMax", GetMCur(_QryDataObj.GetFields(52, index)));
            report.AddParameter("CurMin", ToMoney(_QryDataObj.GetFields(52, index)));
            report.AddParameter("ServiceCharge", _QryDataObj.GetFields(54, index));
            report.AddParameter("TransDate", OperXmlObj.getXmlNodeText("/ap/RespDate"));


            report.ReportFile = "申购申请.rdlc";
            report.ShowReport(true);
        }

        //申购撤销
        private void PrintCFRT47()
        {
            // Same parameters and field positions as PrintCFRT43; only the .rdlc file differs.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();
            report.AddParameter("AccName", _QryDataObj.GetFieldByNames("DbAccName", index));
            string accNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("AccNo", accNo);
            report.AddParameter("BankNo", _QryDataObj.GetFields(46, index));
            report.AddParameter("ProCode", _QryDataObj.GetFields(49, index));
            report.AddParameter("ProName", _QryDataObj.GetFields(48, index));


            report.AddParameter("CurMax", GetMCur(_QryDataObj.GetFields(50, index)));
            report.AddParameter("CurMin", ToMoney(_QryDataObj.GetFields(50, index)));

            report.AddParameter("ServiceCharge", _QryDataObj.GetFields(52, index));
            report.AddParameter("AgreementNo", _QryDataObj.GetFields(47, index));
            report.AddParameter("CancelDate", OperXmlObj.getXmlNodeText("/ap/RespDate"));
            report.AddParameter("CancelReason", _QryDataObj.GetFields(53, index));

            report.ReportFile = "申购撤销.rdlc";
            report.ShowReport(true);
        }

        //赎回申请
        private void PrintCFRT44()
        {
            // Used for both CFRT44 and CFRT82. This layout has no amount in words; shares and
            // price are passed through as raw strings.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();
            report.AddParameter("AccName", _QryDataObj.GetFieldByNames("DbAccName", index));
            string accNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("AccNo", accNo);
            report.AddParameter("BankNo", _QryDataObj.GetFields(46, index));
            report.AddParameter("ProCode", _QryDataObj.GetFields(49, index));
            report.AddParameter("ProName", _QryDataObj.GetFields(48, index));
            report.AddParameter("ProStaDate", _QryDataObj.GetFields(50, index));
            report.AddParameter("ProEndDate", _QryDataObj.GetFields(51, index));

            report.AddParameter("ProPrice", _QryDataObj.GetFields(54, index));
            report.AddParameter("Share", _QryDataObj.GetFields(53, index));
            report.AddParameter("TopFfrShare", _QryDataObj.GetFields(52, index));
            report.AddParameter("AgreementNo", _QryDataObj.GetFields(47, index));
            report.AddParameter("TransDate", OperXmlObj.getXmlNodeText("/ap/RespDate"));


            report.ReportFile = "赎回申请.rdlc";
            report.ShowReport(true);
        }



        //赎回撤销
        private void PrintCFRT45()
        {
            // Like PrintCFRT44 but with no price, and with field 54 printed as the cancel reason.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();
            report.AddParameter("AccName", _QryDataObj.GetFieldByNames("DbAccName", index));
            string accNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("AccNo", accNo);
            report.AddParameter("BankNo", _QryDataObj.GetFields(46, index));
            report.AddParameter("ProCode", _QryDataObj.GetFields(49, index));
            report.AddParameter("ProName", _QryDataObj.GetFields(48, index));
            report.AddParameter("ProStaDate", _QryDataObj.GetFields(50, index));
            report.AddParameter("ProEndDate", _QryDataObj.GetFields(51, index));

            report.AddParameter("Share", _QryDataObj.GetFields(52, index));

            report.AddParameter("AgreementNo", _QryDataObj.GetFields(47, index));
            report.AddParameter("CancelDate", OperXmlObj.getXmlNodeText("/ap/RespDate"));
            report.AddParameter("CancelReason", _QryDataObj.GetFields(54, index));

            report.ReportFile = "赎回撤销.rdlc";
            report.ShowReport(true);
        }

        //基金申购
        private void PrintCFRT85()
        {
            // The fund layouts print no account name. The date and time come from row fields 2 and
            // 6, not from the response XML.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();

            string accNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("AccNo", accNo);
            report.AddParameter("ProCode", _QryDataObj.GetFields(42, index));
            report.AddParameter("CurMax", GetMCur(_QryDataObj.GetFields(43, index)));
            report.AddParameter("CurMin", ToMoney(_QryDataObj.GetFields(43, index)));

            report.AddParameter("TransDate", _QryDataObj.GetFields(2, index));
            report.AddParameter("TransTime", _QryDataObj.GetFields(6, index));
            report.ReportFile = "基金申购.rdlc";
            report.ShowReport(true);
        }

        //基金认购
        private void PrintCFRT84()
        {
            // Same parameters and field positions as PrintCFRT85; only the .rdlc file differs.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();

            string accNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("AccNo", accNo);
            report.AddParameter("ProCode", _QryDataObj.GetFields(42, index));
            report.AddParameter("CurMax", GetMCur(_QryDataObj.GetFields(43, index)));
            report.AddParameter("CurMin", ToMoney(_QryDataObj.GetFields(43, index)));

            report.AddParameter("TransDate", _QryDataObj.GetFields(2, index));
            report.AddParameter("TransTime", _QryDataObj.GetFields(6, index));
            report.ReportFile = "基金认购.rdlc";
            report.ShowReport(true);
        }

        //基金赎回
        private void PrintCFRT86()
        {
            // Field 43 is passed through unformatted as SHFE, with no ToMoney or GetMCur step.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();

            string accNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("AccNo", accNo);
            report.AddParameter("ProCode", _QryDataObj.GetFields(42, index));
            report.AddParameter("SHFE", _QryDataObj.GetFields(43, index));
            report.AddParameter("TransDate", _QryDataObj.GetFields(2, index));
            report.AddParameter("TransTime", _QryDataObj.GetFields(6, index));
            string sybz = _QryDataObj.GetFields(44, index);
            string sybz2 = "";
            // Only the exact string "0" gives the first label. Any other value, including empty,
            // gives the second.
            if (sybz == "0")
            {
                sybz2 = "不顺延标志";
            }
            else
            {
                sybz2 = "顺延标志";
            }
            report.AddParameter("SYBZ", sybz2);
            report.ReportFile = "基金赎回.rdlc";
            report.ShowReport(true);
        }


        //基金分红方式
        private void PrintCFRT88()
        {
            // The option is taken from field 43, and row field 4 and the session OpNo fill the LRY
            // and FHY slots.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();

            string accNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("AccNo", accNo);
            report.AddParameter("ProCode", _QryDataObj.GetFields(42, index));
            string fhfs = _QryDataObj.GetFields(43, index);
            string fhfs2 = "";
            // Only "0" maps to the first option; every other value maps to the second.
            if (fhfs == "0")
            {
                fhfs2 = "派基金";
            }
            else
            {
                fhfs2 = "派现";
            }
            report.AddParameter("XGFH", fhfs2);

            report.AddParameter("TransDate", _QryDataObj.GetFields(2, index));
            report.AddParameter("LRY", _QryDataObj.GetFields(4, index));

            // The date and journal parameters here come from row fields 101 and 100, not from the
            // values BuildAndPrintReport read from the row.
            report.AddParameter("FHY", ClientInfo.GetFieldByName("OpNo"));
            report.AddParameter("BackReport_AccDate", _QryDataObj.GetFields(101, index));
            report.AddParameter("BackReport_JrnNo", _QryDataObj.GetFields(100, index));
            report.ReportFile = "基金分红方式.rdlc";
            report.ShowReport(true);
        }

        //撤单
        private void PrintCFRT87()
        {
            // Uses the same operator and date/journal fields as PrintCFRT88, with field 42 printed
            // as YTWH.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();

            string accNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("AccNo", accNo);
            report.AddParameter("YTWH", _QryDataObj.GetFields(42, index));
            report.AddParameter("TransDate", _QryDataObj.GetFields(2, index));
            report.AddParameter("TransTime", _QryDataObj.GetFields(6, index));
            report.AddParameter("LRY", _QryDataObj.GetFields(4, index));

            report.AddParameter("FHY", ClientInfo.GetFieldByName("OpNo"));
            report.AddParameter("BackReport_AccDate", _QryDataObj.GetFields(101, index));
            report.AddParameter("BackReport_JrnNo", _QryDataObj.GetFields(100, index));
            report.ReportFile = "撤单.rdlc";
            report.ShowReport(true);
        }

        /// <summary>
        /// 往来帐维护打印
        /// </summary>
        /// <param name="pReportName"></param>
        /// <param name="strDate"></param>
        /// <param name="strLogNo"></param>
        private void PrintBackReportLogAcct(string pReportName, string strDate, string strLogNo)
        {
            // Prints the adjustment receipt straight away via PrintReport. Credit and debit are
            // shown as log account numbers, and the credit side has no account number or bank.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();
            report.AddParameter("BackReport_Name", pReportName);
            report.AddParameter("BackReport_AccDate", strDate);
            report.AddParameter("BackReport_JrnNo", strLogNo);

            string givenAccNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-"
                + _QryDataObj.GetFieldByNames("DbAccNo", index);

            report.AddParameter("BackReport_GivenAccNo", givenAccNo);
            report.AddParameter("BackReport_GivenFullName", _QryDataObj.GetFieldByNames("DbAccName", index));
            report.AddParameter("BackReport_GivenAcct", _QryDataObj.GetFieldByNames("DbLogAccNo", index));
            report.AddParameter("BackReport_GivenLogAcctName", _QryDataObj.GetFieldByNames("1", index));
            report.AddParameter("BackReport_ReciveAcct", _QryDataObj.GetFieldByNames("CrLogAccNo", index));
            report.AddParameter("BackReport_ReciveLogAcctName", _QryDataObj.GetFieldByNames("2", index));
            report.AddParameter("BackReport_Cur", ToMoney(_QryDataObj.GetFieldByNames("Amt", index)));
            report.AddParameter("BackReport_MCur", GetMCur(_QryDataObj.GetFieldByNames("Amt", index)));
            report.AddParameter("BackReport_Purpose", _QryDataObj.GetFieldByNames("Postscript", index));
            report.AddParameter("BackReport_Time", accTime);
            report.AddParameter("BackReport_CheckMan", ClientInfo.GetFieldByName("OpNo"));
            report.AddParameter("BackReport_WriteMan", _QryDataObj.GetFieldByNames("OpNo", index));
            report.ReportFile = "rtLogAcctAdjust.rdlc";
            // PrintReport is used here rather than ShowReport(true), like the other transfer
            // receipts below.
            report.PrintReport();
        }


        /// <summary>
        /// 正常划款交易的回单
        /// </summary>
        /// <param name="pReportName"></param>
        private void PrintBackReport(string pReportName, string strDate, string strLogNo)
        {
            // Returns without printing when no query data is attached. The lines below use
            // _QryDataObj, which is the same object.
            if (CsDataImportObj == null) return;
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();
            report.AddParameter("BackReport_Name", pReportName);
            report.AddParameter("BackReport_GivenFullName", _QryDataObj.GetFieldByNames("DbAccName", index));
            string dbaccNo;
            dbaccNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("BackReport_GivenAccNo", dbaccNo);
            report.AddParameter("BackReport_GivenBank", _QryDataObj.GetFieldByNames("", index));
            report.AddParameter("BackReport_GivenAcct", _QryDataObj.GetFieldByNames("DbLogAccNo", index));
            report.AddParameter("BackReport_ReciveFullName", _QryDataObj.GetFieldByNames("CrAccName", index));
            string proCode = _QryDataObj.GetFieldByNames("CrProcode", index);
            string accNo;
            // A blank credit prefix prints the bare CrAccNo; otherwise the receipt shows
            // "prefix-CrAccNo".
            if (proCode.Trim() == "")
            {
                accNo = _QryDataObj.GetFieldByNames("CrAccNo", index);
            }
            else
            {
                accNo = proCode + "-" + _QryDataObj.GetFieldByNames("CrAccNo", index);
            }
            report.AddParameter("BackReport_ReciveAccNo", accNo);
            report.AddParameter("BackReport_ReciveBank", _QryDataObj.GetFieldByNames("CrBankName", index));
            report.AddParameter("BackReport_ReciveAcct", _QryDataObj.GetFieldByNames("CrLogAccNo", index));
            report.AddParameter("BackReport_Cur", ToMoney(_QryDataObj.GetFieldByNames("Amt", index)));
            report.AddParameter("BackReport_MCur", GetMCur(_QryDataObj.GetFieldByNames("Amt", index)));
            report.AddParameter("BackReport_Purpose", _QryDataObj.GetFieldByNames("Purpose", index));
            report.AddParameter("BackReport_Note", _QryDataObj.GetFieldByNames("Postscript", index));
            report.AddParameter("BackReport_Time", accTime);
            report.AddParameter("BackReport_AccDate", strDate);
            report.AddParameter("BackReport_JrnNo", strLogNo);
            report.AddParameter("BackReport_CheckMan", ClientInfo.GetFieldByName("OpNo"));
            report.AddParameter("BackReport_WriteMan", _QryDataObj.GetFieldByNames("OpNo", index));
            report.ReportFile = "rtBackReport.rdlc";
            report.PrintReport();
        }

        /// <summary>
        /// 中心归集
        /// </summary>
        /// <param name="pReportName"></param>
        private void PrintBackReportZZGJ(string pReportName, string strDate, string strLogNo)
        {
            // Same parameters as PrintBackReport, plus a direction flag, printed to its own
            // layout.
            if (CsDataImportObj == null) return;
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();
            report.AddParameter("BackReport_Name", pReportName);
            report.AddParameter("BackReport_GivenFullName", _QryDataObj.GetFieldByNames("DbAccName", index));
            string dbaccNo;
            dbaccNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("BackReport_GivenAccNo", dbaccNo);
            report.AddParameter("BackReport_GivenBank", _QryDataObj.GetFieldByNames("", index));
            report.AddParameter("BackReport_GivenAcct", _QryDataObj.GetFieldByNames("DbLogAccNo", index));
            report.AddParameter("BackReport_ReciveFullName", _QryDataObj.GetFieldByNames("CrAccName", index));
            string proCode = _QryDataObj.GetFieldByNames("CrProcode", index);
            string accNo;
            if (proCode.Trim() == "")
            {
                accNo = _QryDataObj.GetFieldByNames("CrAccNo", index);
            }
            else
            {
                accNo = proCode + "-" + _QryDataObj.GetFieldByNames("CrAccNo", index);
            }
            report.AddParameter("BackReport_ReciveAccNo", accNo);
            report.AddParameter("BackReport_ReciveBank", _QryDataObj.GetFieldByNames("CrBankName", index));
            report.AddParameter("BackReport_ReciveAcct", _QryDataObj.GetFieldByNames("CrLogAccNo", index));
            report.AddParameter("BackReport_Cur", ToMoney(_QryDataObj.GetFieldByNames("Amt", index)));
            report.AddParameter("BackReport_MCur", GetMCur(_QryDataObj.GetFieldByNames("Amt", index)));
            report.AddParameter("BackReport_Purpose", _QryDataObj.GetFieldByNames("Purpose", index));
            report.AddParameter("BackReport_Note", _QryDataObj.GetFieldByNames("Postscript", index));
            report.AddParameter("BackReport_Time", accTime);
            report.AddParameter("BackReport_AccDate", strDate);
            report.AddParameter("BackReport_JrnNo", strLogNo);
            report.AddParameter("BackReport_CheckMan", ClientInfo.GetFieldByName("OpNo"));
            report.AddParameter("BackReport_WriteMan", _QryDataObj.GetFieldByNames("OpNo", index));
            // Reads row column ordinal 42 directly from the DataTable. "0" prints the first label;
            // any other value prints the second.
            string flag = _QryDataObj.dtIccData.Rows[index][42].ToString() == "0" ? "上划" : "下拨";
            report.AddParameter("BackReport_Flag", flag);
            report.ReportFile = "rtBackReportZZGJ.rdlc";
            report.PrintReport();
        }

        /// <summary>
        /// 代缴费交易的回单
        /// </summary>
        /// <param name="pReportName"></param>
        private void PrintBackReportProxy(string pReportName, string strDate, string strLogNo)
        {
            // Same parameters as PrintBackReport, plus the unit fields, printed to the proxy
            // layout.
            IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();
            report.AddParameter("BackReport_Name", pReportName);
            report.AddParameter("BackReport_GivenFullName", _QryDataObj.GetFieldByNames("DbAccName", index));
            string dbaccNo;
            dbaccNo = _QryDataObj.GetFieldByNames("DbProcode", index) + "-" + _QryDataObj.GetFieldByNames("DbAccNo", index);
            report.AddParameter("BackReport_GivenAccNo", dbaccNo);
            report.AddParameter("BackReport_GivenBank", _QryDataObj.GetFieldByNames("", index));
            report.AddParameter("BackReport_GivenAcct", _QryDataObj.GetFieldByNames("DbLogAccNo", index));
            report.AddParameter("BackReport_ReciveFullName", _QryDataObj.GetFieldByNames("CrAccName", index));
            string proCode = _QryDataObj.GetFieldByNames("CrProcode", index);
            string accNo;
            if (proCode.Trim() == "")
            {
                accNo = _QryDataObj.GetFieldByNames("CrAccNo", index);
            }
            else
            {
                accNo = proCode + "-" + _QryDataObj.GetFieldByNames("CrAccNo", index);
            }
            report.AddParameter("BackReport_ReciveAccNo", accNo);
            report.AddParameter("BackReport_ReciveBank", _QryDataObj.GetFieldByNames("CrBankName", index));
            report.AddParameter("BackReport_ReciveAcct", _QryDataObj.GetFieldByNames("CrLogAccNo", index));
            report.AddParameter("BackReport_Cur", ToMoney(_QryDataObj.GetFieldByNames("Amt", index)));
            report.AddParameter("BackReport_MCur", GetMCur(_QryDataObj.GetFieldByNames("Amt", index)));
            report.AddParameter("BackReport_Purpose", _QryDataObj.GetFieldByNames("Purpose", index));
            report.AddParameter("BackReport_Note", _QryDataObj.GetFieldByNames("Postscript", index));
            report.AddParameter("BackReport_Time", accTime);
            report.AddParameter("BackReport_AccDate", strDate);
            report.AddParameter("BackReport_JrnNo", strLogNo);
            report.AddParameter("BackReport_CheckMan", ClientInfo.GetFieldByName("OpNo"));
            report.AddParameter("BackReport_WriteMan", _QryDataObj.GetFieldByNames("OpNo", index));
            // The unit number and name are looked up under the column names "1" and "2".
            report.AddParameter("BackReport_UnitNo", _QryDataObj.GetFieldByNames("1", index));
            report.AddParameter("BackReport_UnitName", _QryDataObj.GetFieldByNames("2", index));
            report.ReportFile = "rtBackReportProxy.rdlc";
            report.PrintReport();
        }

        #region 获取大写大写值
        /// <summary>
        /// Returns whatever NumToChar produces for the amount, which must parse as a number. Empty,
        /// null or non-numeric text throws, and the error ends up in BuildAndPrintReport's catch.
        /// </summary>
        private string GetMCur(string pCur)
        {
            CSPubFuntion csPubFunc = new CSPubFuntion();
            // curValue is never read afterwards, but float.Parse still runs and throws first on
            // bad input.
            float curValue = float.Parse(pCur);
            return csPubFunc.NumToChar(decimal.Parse(pCur));
        }
        #endregion

        #region 多笔查询往来帐
        /// <summary>
        /// 封包方法（组织报文发送）
        /// </summary>
        /// <returns></returns>
        private bool MakeMultiTransPackage()
        {
            // Runs as MultiQryTrans's package-building delegate. The batch number is taken from
            // the originally selected row, not from the second query's data.
            string pSerialNo = _QryDataObj.GetFieldByNames("BatchSerial", index);
            // The default package is built first, so the code change and the serial insert below
            // act on the package it produced.
            MultiQryTrans.MakePackage();
            //修改交易码为查询往来帐交易（CQLT20）,拼入批次号，重新提交进行二次查询
            MultiQryTrans.OperXmlObj.updateXmlNode("/ap/CCTransCode", "CQLT20");
            MultiQryTrans.OperXmlObj.insertXmlNode("/ap/Cme/SerialNo", pSerialNo, OperClass.InsertModeType.Child);
            // Always returns true, so no failure is ever signalled through the delegate's return
            // value.
            return true;
        }

        /// <summary>
        /// 查询往来帐交易
        /// </summary>
        /// <returns></returns>
        private void QryMultiTrans()
        {
            // Throws if AttachingForm was not set. The delegate is hooked up after
            // InitTransAttribute and before Submit, so it is already in place when submission
            // runs.
            MultiQryTrans = baseForm.CreateTransStrategyInstance("CQLT20");
            baseForm.InitTransAttribute(MultiQryTrans);
            MultiQryTrans.DegMakePackage = new TransStrategy.TransClass.DegTransMethod(MakeMultiTransPackage);
            MultiQryTrans.Submit();
        }
        /// <summary>
        /// 打印多笔明细回单
        /// </summary>
        /// <param name="pReportName"></param>
        private void PrintMultiBackReport(string pReportName, string strDate, string strLogNo)
        {
            // Nothing is printed if the second query left no result object.
            if (MultiQryTrans.CsDataImportObj == null) return;
            // With one or two records, printing starts without asking. With three or more, the
            // user confirms with a dialog that shows the count.
            if (MultiQryTrans.CsDataImportObj.iRecordCounts > 2)
            {
                DialogResult result = MessageBox.Show(this.baseForm,
                    string.Format("您要打印 {0} 张明细回单吗？", MultiQryTrans.CsDataImportObj.iRecordCounts)
                    , ""
                    , MessageBoxButtons.YesNoCancel
                    , MessageBoxIcon.Question);
                // Both No and Cancel end the method, so only Yes prints anything.
                if (result != DialogResult.Yes)
                {
                    return;
                }
            }
            // Prints one rtBackReport per returned record, each using record i's account and
            // amount fields. With zero records the loop prints nothing.
            for (int i = 0; i < MultiQryTrans.CsDataImportObj.iRecordCounts; i++)
            {
                IReportBuilder report = ICCPubForm.ReportFactory.CreateReportBuilder();
                report.AddParameter("BackReport_Name", pReportName);
                report.AddParameter("BackReport_GivenFullName", MultiQryTrans.CsDataImportObj.GetFieldByNames("DbAccName", i));
                string dbaccNo = MultiQryTrans.CsDataImportObj.GetFieldByNames("DbProcode", i) + "-" + MultiQryTrans.CsDataImportObj.GetFieldByNames("DbAccNo", i);
                report.AddParameter("BackReport_GivenAccNo", dbaccNo);
                report.AddParameter("BackReport_GivenBank", MultiQryTrans.CsDataImportObj.GetFieldByNames("", i));
                report.AddParameter("BackReport_GivenAcct", MultiQryTrans.CsDataImportObj.GetFieldByNames("DbLogAccNo", i));
                report.AddParameter("BackReport_ReciveFullName", MultiQryTrans.CsDataImportObj.GetFieldByNames("CrAccName", i));
                string proCode = MultiQryTrans.CsDataImportObj.GetFieldByNames("CrProcode", i);
                string accNo;
                if (proCode.Trim() == "")
                {
                    accNo = MultiQryTrans.CsDataImportObj.GetFieldByNames("CrAccNo", i);
                }
                else
                {
                    accNo = proCode + "-" + MultiQryTrans.CsDataImportObj.GetFieldByNames("CrAccNo", i);
                }
                report.AddParameter("BackReport_ReciveAccNo", accNo);
                report.AddParameter("BackReport_ReciveBank", MultiQryTrans.CsDataImportObj.GetFieldByNames("CrBankName", i));
                report.AddParameter("BackReport_ReciveAcct", MultiQryTrans.CsDataImportObj.GetFieldByNames("CrLogAccNo", i));
                report.AddParameter("BackReport_Cur", ToMoney(MultiQryTrans.CsDataImportObj.GetFieldByNames("Amt", i)));
                report.AddParameter("BackReport_MCur", GetMCur(MultiQryTrans.CsDataImportObj.GetFieldByNames("Amt", i)));
                report.AddParameter("BackReport_Purpose", MultiQryTrans.CsDataImportObj.GetFieldByNames("Purpose", i));
                report.AddParameter("BackReport_Note", MultiQryTrans.CsDataImportObj.GetFieldByNames("Postscript", i));
                // Time, date and journal number are the selected row's values, so every receipt in
                // the batch shares them.
                report.AddParameter("BackReport_Time", accTime);
                report.AddParameter("BackReport_AccDate", strDate);
                report.AddParameter("BackReport_JrnNo", strLogNo);
                report.AddParameter("BackReport_CheckMan", ClientInfo.GetFieldByName("OpNo"));
                report.AddParameter("BackReport_WriteMan", MultiQryTrans.CsDataImportObj.GetFieldByNames("OpNo", i));
                report.ReportFile = "rtBackReport.rdlc";
                report.PrintReport();
            }
        }
        #endregion

        /// <summary>
        /// Formats an amount with the "N" format: "1234.5" gives "1,234.50" under a culture with
        /// comma grouping and two decimals.
        /// </summary>
        private static string ToMoney(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    // double.Parse uses the current culture, so the decimal separator expected in
                    // the input follows that culture.
                    return double.Parse(value).ToString("N");
                }
                catch
                {
                    // Text that does not parse is printed unchanged, not rejected.
                    return value;
                }
            }
            // Null or empty input prints as "0.00".
            return "0.00";
        }

        private string reportName;

        /// <summary>
        /// Input time of the selected row. Set by BuildAndPrintReport and read directly by the
        /// transfer and batch receipts.
        /// </summary>
        private string accTime;

        private string serialNo;

        private string accdate;
    }
}
