/*
 * Prints or previews a receipt for one transaction row picked from a query result. The
 * three-argument constructor supplies the query table, the row index and the response XML, while
 * the parameterless constructor loads the client information. SerialNo and AttachingForm are set
 * separately, before BuildAndPrintReport runs. BuildAndPrintReport reads the row's transaction
 * code and dispatches to one builder per report layout. Some builders read only the selected row,
 * others re-fetch and parse the original request package through getOldTransPackagePL, and some
 * use both. Each builder fills named parameters on an IReportBuilder from
 * ICCPubForm.ReportFactory, picks an .rdlc file and either prints it or shows it.
 */
using System;
using CLPubFunction;
using DevComponents.DotNetBar;
using OperClass;
using PublicClass;
using pubField;

namespace CheckTrans
{
    /// <summary>
    /// No state is reset between calls. Every package-based builder overwrites ox, and each
    /// BuildAndPrintReport call replaces _TransCode, so a single instance can be reused only as
    /// long as the row, the response and SerialNo still describe the same transaction.
    /// </summary>
    class CmeBackFormReport
    {
        #region

        /// <summary>
        /// Query result table. BuildAndPrintReport reads its TrCode column at row index, and the
        /// receipt builders read their columns at row m_RowNum.
        /// </summary>
        private CLNewStrQuery.csDataImport qryData;
        /// <summary>
        /// Row used to look up the transaction code. It is set by the three-argument constructor or
        /// by the Index property.
        /// </summary>
        private int index;
        /// <summary>
        /// Backing field for the lazily created PubDialog; it stays null until that property is
        /// first read.
        /// </summary>
        private CLPubFunction.CSPubDialog pubDialog;
        /// <summary>
        /// 交易码
        /// </summary>
        private string _TransCode;

        /// <summary>
        /// Response XML of the transaction. BuildAndPrintReport reads AccDate, JrnNo, RespDate and
        /// RespCode from it and does not use it anywhere else.
        /// </summary>
        private OperClass.OperXml xmlData;
        /// <summary>
        /// Loaded once from DataPool by the parameterless constructor. Its OpNo field fills the
        /// BackReport_CheckMan parameter on every BackReport-style receipt.
        /// </summary>
        private CLNewStrQuery.csDataImport ClientInfo;
        /// <summary>
        /// Form that getOldTransPackagePL uses to receive the package file when the original
        /// transaction was stored as a file. It has to be assigned before any package-based builder
        /// runs on such a transaction.
        /// </summary>
        private ICCPubForm.FrmBaseInherit baseForm;
        /// <summary>
        /// Row read by all receipt builders. Only the three-argument constructor copies it from
        /// index, so a later change through Index does not reach it.
        /// </summary>
        private int m_RowNum;
        /// <summary>
        /// Serial number of the original transaction. getOldTransPackagePL sends it with the C301
        /// query, and the 7806 receipt prints it as the journal number.
        /// </summary>
        public string SerialNo
     

        {
            get { return serialNo; }
            set { serialNo = value; }
        }

        /// <summary>
        /// Host form used for file receipt in getOldTransPackagePL; left null unless a caller
        /// assigns it.
        /// </summary>
        public ICCPubForm.FrmBaseInherit AttachingForm
        {
            get { return baseForm; }
            set { baseForm = value; }
        }

        private string serialNo;
        #endregion


        #region 打印回单相关属性 和 方法
        /// <summary>
        /// Replacing the response here changes which dates and journal number the next
        /// BuildAndPrintReport call prints.
        /// </summary>
        public OperClass.OperXml XmlData
        {
            get { return xmlData; }
            set { xmlData = value; }
        }

     
        /// <summary>
        /// Creates a CSPubDialog on first read and returns that same instance on every later read.
        /// </summary>
        private CLPubFunction.CSPubDialog PubDialog
        {
         
            get
            {
                if (pubDialog == null)
                {
                    pubDialog = new CLPubFunction.CSPubDialog();
                }
                return pubDialog;
            }
        }


     
        /// <summary>
        /// 附近信息查询CS业务描述
        /// </summary>
        public CLNewStrQuery.csDataImport QryData
        {
         
            get { return qryData; }
            set { qryData = value; }
        }

      
        /// <summary>
        /// The setter changes only index. m_RowNum keeps the constructor value, so the transaction
        /// code and the printed fields can come from different rows if Index is changed after
        /// construction.
        /// </summary>
        public int Index
        {
          
            get { return index; }
            set { index = value; }
        }

     

        /// <summary>
        /// Alias that returns qryData directly, with no null check.
        /// </summary>
        private CLNewStrQuery.csDataImport CsDataImportObj
        {
          
            get
            {
                return qryData;
            }
        }

       
        /// <summary>
        /// A second alias for qryData; it is null if neither the three-argument constructor nor
        /// QryData assigned a table.
        /// </summary>
        private CLNewStrQuery.csDataImport _QryDataObj
        {
        
            get
            {
                return qryData;
            }
        }
       
        /// <summary>
        /// Alias for xmlData; BuildAndPrintReport dereferences it without a null check.
        /// </summary>
        private OperClass.OperXml OperXmlObj
        {
           
            get
            {
                return xmlData;
            }
        }


        /// <summary>
        /// Parsed original request package. Each package-based builder creates a new instance,
        /// fills it from getOldTransPackagePL and then reads its fields.
        /// </summary>
        OperXml ox;

        /// <summary>
        /// Looks up ClientInfo by key in the shared DataPool singleton. If nothing is stored under
        /// that key, the cast yields null and the CheckMan lookup in the builders fails later.
        /// </summary>
        public CmeBackFormReport()
        {
            ClientInfo = (CLNewStrQuery.csDataImport)DataPool.DataPool.Instance.GetDatabyKey("ClientInfo");
        }
        /// <summary>
        /// Chaining to this() loads ClientInfo before the row and response are stored. m_RowNum
        /// starts equal to index.
        /// </summary>
        public CmeBackFormReport(CLNewStrQuery.csDataImport qryData, int index, OperClass.OperXml xmlData)
            : this()
        {

            this.qryData = qryData;
            this.index = index;
            this.xmlData = xmlData;
            m_RowNum = index;
        }



        /// <summary>
        /// Runs the whole receipt flow for the current row. It reads the transaction code, collects
        /// the dates and journal number from the response, then calls exactly one builder. Any
        /// exception along the way is logged and reported to the user, not rethrown.
        /// </summary>
        public void BuildAndPrintReport()
        {
            try
            {
                // CanGenerateReport returns true unconditionally, so this early return is never
                // taken.
                if (!CanGenerateReport())
                {
                    return;
                }
                // The transaction code decides the report layout. It is kept in _TransCode and is
                // not read anywhere else in this class.
                _TransCode = CsDataImportObj.GetFieldByNames("TrCode", index);
                // Supplies the display name passed as pReportName to the BackReport builders and
                // the ReportFlag checked in the fallback branch.
                TransAttrib.Trans eachTrans = new TransAttrib.Trans(_TransCode);
                string accDate = OperXmlObj.getXmlNodeText("/ap/Channel/AccDate");
                string jrnNo = OperXmlObj.getXmlNodeText("/ap/Channel/JrnNo");
                string respDate = OperXmlObj.getXmlNodeText("/ap/RespDate");
                // When a node cannot be read, getXmlNodeText returns the OperXml.ErrorText marker.
                // These three checks blank it out so the marker never reaches a receipt field.
                if (accDate == OperXml.ErrorText)
                {
                    accDate = "";
                }
                if (jrnNo == OperXml.ErrorText)
                {
                    jrnNo = "";
                }
                if (respDate == OperXml.ErrorText)
                {
                    respDate = "";
                }

                // Codes are compared exactly and case-sensitively. Only codes that match none of
                // the listed values reach the generic receipt, and only when ReportFlag is set.
                if (_TransCode == "25D3")
                {
                    // Row-based receipt that adds a direction label taken from the original
                    // package.
                    PrintBackReportZZGJ(eachTrans.TransName, accDate, jrnNo);
                }
                else if (_TransCode == "CFRT07")
                {
                    // Row-based receipt that adds the unit number and unit name columns.
                    PrintBackReportProxy(eachTrans.TransName, accDate, jrnNo);
                }
                else if (_TransCode == "2212")
                {
                    PrintBackReportLogAcct(eachTrans.TransName, accDate, jrnNo);
                }
                else if (_TransCode == "3128")
                {
                    // The 31xx builders take only the response date. Every other field comes from
                    // the original package fetched by SerialNo.
                    Print3128(respDate);
                }
                else if (_TransCode == "3101")
                {
                    Print3101(respDate);
                }
                else if(_TransCode == "3129")
                {
                    Print3129(respDate);
                }
                else if (_TransCode == "3102")
                {
                    Print3102(respDate);
                }
                else if (_TransCode == "3114")
                {
                    Print3114(respDate);
                }
                else if (_TransCode == "3115")
                {
                    Print3115(respDate);
                }
                else if (_TransCode == "3104"||_TransCode=="3125")
                {
                    // Both 3104 and 3125 use the same builder and the same report file.
                    Print3104(respDate);
                }
                else if (_TransCode == "3105")
                {
                    Print3105(respDate);
                }
                else if (_TransCode == "7806")
                {
                    // Passes serialNo, not the jrnNo read from the response, as the journal
                    // number, together with a fixed report title.
                    Print7806("财政支付",respDate, serialNo);
                }
                else
                {

                    // Fallback for all other codes. It prints the generic receipt only when the
                    // transaction definition marks it as printable.
                    if (eachTrans.ReportFlag)
                    {
                        // A RespCode of "0002" ends the call with no receipt and no message to the
                        // user.
                        if (OperXmlObj.getXmlNodeText("/ap/RespCode") == "0002")
                            return;
                        //打印回单
                        PrintBackReport(eachTrans.TransName, accDate, jrnNo);
                    }
                    else
                    {
                        // Shown when the code is not handled by any specific branch and ReportFlag
                        // is false.
                        System.Windows.Forms.MessageBox.Show("此交易不支持回单打印！");
                    }
                }
            }
            catch (Exception er)
            {
                // Catches failures from every builder, such as a null package or an amount that
                // cannot be parsed. It logs the full exception text and shows only the message to
                // the user.
                CSPubFuntion.LogError("打印回单出错", er.ToString());
                System.Windows.Forms.MessageBox.Show("打印出错！" + er.Message);
            }

        }

        /// <summary>
        /// 生成报表
        /// </summary>
        /// <param name="pReportName"></param>
        /// <param name="strDate"></param>
        /// <param name="strLogNo"></param>
        private void Print7806(string pReportName, string strDate, string strLogNo)
        {
            // Package-only receipt. Every field except the date, journal number and CheckMan comes
            // from the original package, not from the query row.
            ox = new OperXml();
            string packageL = getOldTransPackagePL();
            ox.StringToXml(packageL);
            //报表设计相关
            PublicClass.IReportBuilder reportObject = ICCPubForm.ReportFactory.CreateReportBuilder();
            reportObject.AddParameter("BackReport_Name", pReportName);
            reportObject.AddParameter("BackReport_GivenFullName", ox.getXmlNodeText("/ap/Corp/DbAccName")
               );
            // Always joined with a dash. A blank DbProv and DbAccNo "6001" print as "-6001".
            string strTempGivenAccNo = ox.getXmlNodeText("/ap/Cmp/DbProv") + "-" + ox.getXmlNodeText("/ap/Cmp/DbAccNo");

            reportObject.AddParameter("BackReport_GivenAccNo", strTempGivenAccNo);

            // The paying bank is always printed as an empty string on this layout.
            reportObject.AddParameter("BackReport_GivenBank", "");
            reportObject.AddParameter("BackReport_ReciveFullName", ox.getXmlNodeText("/ap/Corp/CrAccName"));


            string strTempReciveProv = ox.getXmlNodeText("/ap/Cmp/CrProv");
            string strTempReciveAccNo;
            // The dash is used only when a receiving province is present. For example, CrProv "12"
            // with CrAccNo "3456" prints "12-3456", while a blank or whitespace CrProv prints just
            // "3456".
            if (strTempReciveProv.Trim() == "")
                strTempReciveAccNo = ox.getXmlNodeText("/ap/Cmp/CrAccNo");
            else
                strTempReciveAccNo = strTempReciveProv + "-" + ox.getXmlNodeText("/ap/Cmp/CrAccNo");

            reportObject.AddParameter("BackReport_ReciveAccNo", strTempReciveAccNo);

            reportObject.AddParameter("BackReport_ReciveBank", ox.getXmlNodeText("/ap/atii/FAP/rcveropenacctbank"));

            reportObject.AddParameter("BackReport_Cur", ox.getXmlNodeText("/ap/Amt"));
            // Amount in words. It goes through GetMCur, so an Amt value that does not parse as a
            // number throws here.
            reportObject.AddParameter("BackReport_MCur", GetMCur(ox.getXmlNodeText("/ap/Amt")));
            reportObject.AddParameter("BackReport_Purpose", ox.getXmlNodeText("/ap/Corp/Postscript"));
            reportObject.AddParameter("BackReport_Note", ox.getXmlNodeText("/ap/atii/FAP/digicode"));
            reportObject.AddParameter("BackReport_AccDate", strDate);
            reportObject.AddParameter("BackReport_JrnNo", strLogNo);
            // CheckMan is the operator of the current client session, while WriteMan is the
            // operator recorded in the original package.
            reportObject.AddParameter("BackReport_CheckMan", ClientInfo.GetFieldByName("OpNo"));
            reportObject.AddParameter("BackReport_WriteMan", ox.getXmlNodeText("/ap/OpNo"));

            reportObject.ReportFile = "财政支付.rdlc";
            // Unlike the row-based receipts, which call PrintReport, this layout goes through
            // ShowReport(true).
            reportObject.ShowReport(true);

        }

        /// <summary>
        /// 检查是否可以生成回单
        /// </summary>
        /// <returns></returns>
        private bool CanGenerateReport()
        {
            // Returns true in every case.
            return true;
        }

        /// <summary>
        /// 取得大写币种
        /// </summary>
        /// <param name="pCur"></param>
        /// <returns></returns>
        private string GetMCur(string pCur)
        {
            // Only an exactly empty string takes this branch, returning fixed zero-amount text. A
            // null string does not equal string.Empty, so it falls through to the parse calls.
            if (pCur == string.Empty)
                return "零元整";
            else
            {
                CSPubFuntion pubFuntion = new CSPubFuntion();
                // float.Parse throws on null or non-numeric text before the decimal conversion is
                // reached. Such an exception propagates to the catch in BuildAndPrintReport.
                float dnum = float.Parse(pCur);

                // The decimal value is converted to its written-out form by
                // CSPubFuntion.NumToChar.
                return pubFuntion.NumToChar(decimal.Parse(pCur));
            }
        }

        /// <summary>
        /// 生成回单
        /// </summary>
        /// <param name="pReportName"></param>
        /// <param name="strDate"></param>
        /// <param name="strLogNo"></param>
        private void PrintBackReport(string pReportName, string strDate, string strLogNo)
        {
                  
            //报表设计相关

            PublicClass.IReportBuilder reportObject = ICCPubForm.ReportFactory.CreateReportBuilder();
            // Generic receipt built entirely from the selected query row, with the dates and
            // journal number coming from the response.
            reportObject.AddParameter("BackReport_Name", pReportName);
            reportObject.AddParameter("BackReport_GivenFullName", _QryDataObj.GetFieldByNames("AccName", m_RowNum));
           // Payer account is shown as province-dash-account. For example, Prov "11" with AccNo
           // "123" gives "11-123", and an empty Prov gives "-123".
           string bBankAccNo = _QryDataObj.GetFieldByNames("Prov", m_RowNum) + "-" + _QryDataObj.GetFieldByNames("AccNo", m_RowNum);
            reportObject.AddParameter("BackReport_GivenAccNo", bBankAccNo);

            reportObject.AddParameter("BackReport_GivenAcct",  _QryDataObj.GetFieldByNames("LogAccNo", m_RowNum));

            // The lookup uses an empty column name, so the bank value depends on how
            // GetFieldByNames treats "".
            reportObject.AddParameter("BackReport_GivenBank", _QryDataObj.GetFieldByNames("", m_RowNum));
            reportObject.AddParameter("BackReport_ReciveFullName",  _QryDataObj.GetFieldByNames("OppName", m_RowNum));

          
            // The payee account uses the same province-dash-account joining as the payer account,
            // with no blank-province check.
            string strTempReciveAccNo = 
                _QryDataObj.GetFieldByNames("OppProv", m_RowNum) + "-" 
            +  _QryDataObj.GetFieldByNames("OppAccNo", m_RowNum);

            reportObject.AddParameter("BackReport_ReciveAccNo", strTempReciveAccNo);

            reportObject.AddParameter("BackReport_ReciveBank",  _QryDataObj.GetFieldByNames("CrBankName", m_RowNum));

            reportObject.AddParameter("BackReport_ReciveAcct", _QryDataObj.GetFieldByNames("CrLogAccNo", m_RowNum));

            reportObject.AddParameter("BackReport_Cur", _QryDataObj.GetFieldByNames("Amt", m_RowNum));
            reportObject.AddParameter("BackReport_MCur",GetMCur( _QryDataObj.GetFieldByNames("Amt", m_RowNum)));
            reportObject.AddParameter("BackReport_Purpose", _QryDataObj.GetFieldByNames("Purpose", m_RowNum));
            reportObject.AddParameter("BackReport_Note", _QryDataObj.GetFieldByNames("Cmt", m_RowNum));
            // Time and AccDate both receive the response accounting date.
            reportObject.AddParameter("BackReport_Time", strDate);
            reportObject.AddParameter("BackReport_AccDate", strDate);
            reportObject.AddParameter("BackReport_JrnNo", strLogNo);
            reportObject.AddParameter("BackReport_CheckMan", ClientInfo.GetFieldByName("OpNo"));
            reportObject.AddParameter("BackReport_WriteMan", _QryDataObj.GetFieldByNames("OpNo", m_RowNum));


            reportObject.ReportFile = "rtBackReport.rdlc";

            // Sends the report to print without the ShowReport(true) call used by the
            // package-based builders.
            reportObject.PrintReport();

        }


        /// <summary>
        /// 生成会计分录回单
        /// </summary>
        /// <param name="pReportName"></param>
        /// <param name="strDate"></param>
        /// <param name="strLogNo"></param>
        private void PrintBackReportLogAcct(string pReportName, string strDate, string strLogNo)
        {
            // Mixes two sources. Account names and the purpose come from the original package,
            // while account numbers, amount and operator come from the query row.
            ox = new OperXml();

            string packageL = getOldTransPackagePL();
            ox.StringToXml(packageL);
            // Ledger account names exist only in the original package, which is why this builder
            // fetches the package even though the row is available.
            string dbLogAccName = ox.getXmlNodeText("/ap/Corp/DbLogAccName");
            string crLogAccName = ox.getXmlNodeText("/ap/Corp/CrLogAccName");
            string postScript = ox.getXmlNodeText("/ap/Corp/Postscript");
            //报表设计相关
            PublicClass.IReportBuilder reportObject = ICCPubForm.ReportFactory.CreateReportBuilder();
            reportObject.AddParameter("BackReport_Name", pReportName);
            reportObject.AddParameter("BackReport_AccDate", strDate);
            reportObject.AddParameter("BackReport_JrnNo", strLogNo);
            string bBankAccNo = _QryDataObj.GetFieldByNames("Prov", m_RowNum) + "-" + _QryDataObj.GetFieldByNames("AccNo", m_RowNum);
            reportObject.AddParameter("BackReport_GivenAccNo", bBankAccNo);
            reportObject.AddParameter("BackReport_GivenFullName", _QryDataObj.GetFieldByNames("AccName", m_RowNum));
            reportObject.AddParameter("BackReport_GivenAcct", _QryDataObj.GetFieldByNames("LogAccNo", m_RowNum));
            reportObject.AddParameter("BackReport_GivenLogAcctName", dbLogAccName);
            // The receiving ledger account is read from OppLogAccNo here, whereas the other
            // row-based receipts read CrLogAccNo.
            reportObject.AddParameter("BackReport_ReciveAcct", _QryDataObj.GetFieldByNames("OppLogAccNo", m_RowNum));
            reportObject.AddParameter("BackReport_ReciveLogAcctName",crLogAccName);
            reportObject.AddParameter("BackReport_Cur", _QryDataObj.GetFieldByNames("Amt", m_RowNum));
            reportObject.AddParameter("BackReport_MCur", GetMCur(_QryDataObj.GetFieldByNames("Amt", m_RowNum)));
            // Purpose comes from the package Postscript, not from the row's Purpose column.
            reportObject.AddParameter("BackReport_Purpose", postScript);
            reportObject.AddParameter("BackReport_Time", strDate);
            reportObject.AddParameter("BackReport_CheckMan", ClientInfo.GetFieldByName("OpNo"));
            reportObject.AddParameter("BackReport_WriteMan", _QryDataObj.GetFieldByNames("OpNo", m_RowNum));

            // Uses its own layout file, which has ledger-name parameters but no receiving bank or
            // note.
            reportObject.ReportFile = "rtLogAcctAdjust.rdlc";

            reportObject.PrintReport();

        }

  
        private void PrintBackReportZZGJ(string pReportName, string strDate, string strLogNo)
        {
            // The package is fetched only to read TrFlag. All other fields come from the query
            // row.
            ox = new OperXml();
            string packageL = getOldTransPackagePL();
            ox.StringToXml(packageL);
            // A TrFlag of "0" selects the first label. Any other value, including the ErrorText
            // marker for a missing node, selects the second.
            string flag=ox.getXmlNodeText("/ap/Cmp/TrFlag")=="0"?"上划":"下拨";
            //报表设计相关

            PublicClass.IReportBuilder reportObject = ICCPubForm.ReportFactory.CreateReportBuilder();
            reportObject.AddParameter("BackReport_Name", pReportName);
            reportObject.AddParameter("BackReport_GivenFullName", _QryDataObj.GetFieldByNames("AccName", m_RowNum));
            string bBankAccNo = _QryDataObj.GetFieldByNames("Prov", m_RowNum) + "-" + _QryDataObj.GetFieldByNames("AccNo", m_RowNum);
            reportObject.AddParameter("BackReport_GivenAccNo", bBankAccNo);

            reportObject.AddParameter("BackReport_GivenBank", _QryDataObj.GetFieldByNames("", m_RowNum));
            reportObject.AddParameter("BackReport_GivenAcct", _QryDataObj.GetFieldByNames("LogAccNo", m_RowNum));
            reportObject.AddParameter("BackReport_ReciveFullName", _QryDataObj.GetFieldByNames("OppName", m_RowNum));


            string strTempReciveAccNo =
                _QryDataObj.GetFieldByNames("OppProv", m_RowNum) + "-"
            + _QryDataObj.GetFieldByNames("OppAccNo", m_RowNum);

            reportObject.AddParameter("BackReport_ReciveAccNo", strTempReciveAccNo);

            reportObject.AddParameter("BackReport_ReciveBank", _QryDataObj.GetFieldByNames("CrBankName", m_RowNum));

            reportObject.AddParameter("BackReport_ReciveAcct", _QryDataObj.GetFieldByNames("CrLogAccNo", m_RowNum));

            reportObject.AddParameter("BackReport_Cur", _QryDataObj.GetFieldByNames("Amt", m_RowNum));
            reportObject.AddParameter("BackReport_MCur", GetMCur(_QryDataObj.GetFieldByNames("Amt", m_RowNum)));
            reportObject.AddParameter("BackReport_Purpose", _QryDataObj.GetFieldByNames("Purpose", m_RowNum));
            reportObject.AddParameter("BackReport_Note", _QryDataObj.GetFieldByNames("Cmt", m_RowNum));
            reportObject.AddParameter("BackReport_Time", strDate);
            reportObject.AddParameter("BackReport_AccDate", strDate);
            reportObject.AddParameter("BackReport_JrnNo", strLogNo);
            reportObject.AddParameter("BackReport_CheckMan", ClientInfo.GetFieldByName("OpNo"));
            reportObject.AddParameter("BackReport_WriteMan", _QryDataObj.GetFieldByNames("OpNo", m_RowNum));
            // The direction label is the only parameter this layout has beyond the generic
            // receipt.
            reportObject.AddParameter("BackReport_Flag", flag);

            reportObject.ReportFile = "rtBackReportZZGJ.rdlc";

            reportObject.PrintReport();

        }

        /// <summary>
        /// 生成预约认购回单
        /// </summary>
        /// <param name="strDate"></param>
        private void Print3128(string strDate)
        {
            // Package-only layout for the debit side. The response date becomes TransDate, and the
            // account shown is DbProv-DbAccNo, always joined with a dash.
            ox = new OperXml();
            string packageL = getOldTransPackagePL();
            ox.StringToXml(packageL);

            PublicClass.IReportBuilder reportObject = ICCPubForm.ReportFactory.CreateReportBuilder();
            reportObject.AddParameter("AccName", ox.getXmlNodeText("/ap/Corp/DbAccName"));
            string bBankAccNo = ox.getXmlNodeText("/ap/Cmp/DbProv") + "-" + ox.getXmlNodeText("/ap/Cmp/DbAccNo");
            reportObject.AddParameter("AccNo", bBankAccNo);
            reportObject.AddParameter("BankNo", ox.getXmlNodeText("/ap/Corp/DbBankName"));
            reportObject.AddParameter("ProCode", ox.getXmlNodeText("/ap/Pds/ProNo"));
            reportObject.AddParameter("ProName", ox.getXmlNodeText("/ap/Pds/ProductName"));
            reportObject.AddParameter("ProStaDate", ox.getXmlNodeText("/ap/Corp/StartDate"));
            reportObject.AddParameter("ProEndDate", ox.getXmlNodeText("/ap/Corp/EndDate"));
            reportObject.AddParameter("ProPrice", ox.getXmlNodeText("/ap/Pds/UntPrice"));
            // CurMax is the written-out form and CurMin the raw figure, both from /ap/Amt.
            reportObject.AddParameter("CurMax", GetMCur(ox.getXmlNodeText("/ap/Amt")));
            reportObject.AddParameter("CurMin", ox.getXmlNodeText("/ap/Amt"));
            reportObject.AddParameter("ServiceCharge", ox.getXmlNodeText("/ap/Pds/Subfee"));
            reportObject.AddParameter("TransDate", strDate);

            reportObject.ReportFile = "预约认购.rdlc";
            reportObject.ShowReport(true);
        }
        /// <summary>
        /// 生成认购回单
        /// </summary>
        /// <param name="strDate"></param>
        private void Print3101(string strDate)
        {
            // Same parameters and sources as the 3128 builder. Only the report file differs.
            ox = new OperXml();
            string packageL = getOldTransPackagePL();
            ox.StringToXml(packageL);

            PublicClass.IReportBuilder reportObject = ICCPubForm.ReportFactory.CreateReportBuilder();
            reportObject.AddParameter("AccName", ox.getXmlNodeText("/ap/Corp/DbAccName"));
            string bBankAccNo = ox.getXmlNodeText("/ap/Cmp/DbProv") + "-" + ox.getXmlNodeText("/ap/Cmp/DbAccNo");
            reportObject.AddParameter("AccNo", bBankAccNo);
            reportObject.AddParameter("BankNo", ox.getXmlNodeText("/ap/Corp/DbBankName"));
            reportObject.AddParameter("ProCode", ox.getXmlNodeText("/ap/Pds/ProNo"));
            reportObject.AddParameter("ProName", ox.getXmlNodeText("/ap/Pds/ProductName"));
            reportObject.AddParameter("ProStaDate", ox.getXmlNodeText("/ap/Corp/StartDate"));
            reportObject.AddParameter("ProEndDate", ox.getXmlNodeText("/ap/Corp/EndDate"));
            reportObject.AddParameter("ProPrice", ox.getXmlNodeText("/ap/Pds/UntPrice"));
            reportObject.AddParameter("CurMax", GetMCur(ox.getXmlNodeText("/ap/Amt")));
            reportObject.AddParameter("CurMin", ox.getXmlNodeText("/ap/Amt"));
            reportObject.AddParameter("ServiceCharge", ox.getXmlNodeText("/ap/Pds/Subfee"));
            reportObject.AddParameter("TransDate", strDate);

            reportObject.ReportFile = "认购申请.rdlc";
            reportObject.ShowReport(true);
        }

        /// <summary>
        /// 生成认购撤销回单
        /// </summary>
        /// <param name="strDate"></param>
        private void Print3102(string strDate)
        {
            // Cancellation layout. The amount comes from /ap/Pds/CashAmt instead of /ap/Amt, and
            // the response date is printed as CancelDate.
            ox = new OperXml();
            string packageL = getOldTransPackagePL();
            ox.StringToXml(packageL);

            PublicClass.IReportBuilder reportObject = ICCPubForm.ReportFactory.CreateReportBuilder();
            reportObject.AddParameter("AccName", ox.getXmlNodeText("/ap/Corp/DbAccName"));
            string bBankAccNo = ox.getXmlNodeText("/ap/Cmp/DbProv") + "-" + ox.getXmlNodeText("/ap/Cmp/DbAccNo");
            reportObject.AddParameter("AccNo", bBankAccNo);
            reportObject.AddParameter("BankNo", ox.getXmlNodeText("/ap/Corp/DbBankName"));
            reportObject.AddParameter("ProCode", ox.getXmlNodeText("/ap/Pds/ProNo"));
            reportObject.AddParameter("ProName", ox.getXmlNodeText("/ap/Pds/ProductName"));
            // Goes through GetMCur, so a CashAmt that does not parse throws and ends the whole
            // print attempt.
            reportObject.AddParameter("CurMax", GetMCur(ox.getXmlNodeText("/ap/Pds/CashAmt")));
            reportObject.AddParameter("CurMin", ox.getXmlNodeText("/ap/Pds/CashAmt"));
            reportObject.AddParameter("ServiceCharge", ox.getXmlNodeText("/ap/Pds/Subfee"));
            reportObject.AddParameter("CancelDate", strDate);
            reportObject.AddParameter("CancelReason", ox.getXmlNodeText("/ap/Pds/Revoke"));
            reportObject.AddParameter("AgreementNo", ox.getXmlNodeText("/ap/Pds/AgreementNo"));

            reportObject.ReportFile = "认购撤销.rdlc";
            reportObject.ShowReport(true);
        }

        /// <summary>
        /// 预约认购撤销回单
        /// </summary>
        /// <param name="strDate"></param>
        private void Print3129(string strDate)
        {
            // Like the 3102 layout, but it adds the ComDat and StpDat dates and has no service
            // charge or agreement number.
            ox = new OperXml();
            string packageL = getOldTransPackagePL();
            ox.StringToXml(packageL);

            PublicClass.IReportBuilder reportObject = ICCPubForm.ReportFactory.CreateReportBuilder();
            reportObject.AddParameter("AccName", ox.getXmlNodeText("/ap/Corp/DbAccName"));
            string bBankAccNo = ox.getXmlNodeText("/ap/Cmp/DbProv") + "-" + ox.getXmlNodeText("/ap/Cmp/DbAccNo");
            reportObject.AddParameter("AccNo", bBankAccNo);
            reportObject.AddParameter("BankNo", ox.getXmlNodeText("/ap/Corp/DbBankName"));
            reportObject.AddParameter("ProCode", ox.getXmlNodeText("/ap/Pds/ProNo"));
            reportObject.AddParameter("ProName", ox.getXmlNodeText("/ap/Pds/ProductName"));
            reportObject.AddParameter("ComDat", ox.getXmlNodeText("/ap/Pds/ComDat"));
            reportObject.AddParameter("StpDat", ox.getXmlNodeText("/ap/Pds/StpDat"));
            reportObject.AddParameter("CurMax", GetMCur(ox.getXmlNodeText("/ap/Pds/CashAmt")));
            reportObject.AddParameter("CurMin", ox.getXmlNodeText("/ap/Pds/CashAmt"));
            reportObject.AddParameter("CancelDate", strDate);
            reportObject.AddParameter("CancelReason", ox.getXmlNodeText("/ap/Pds/Revoke"));

            reportObject.ReportFile = "预约认购撤销.rdlc";
            reportObject.ShowReport(true);
        }

        /// <summary>
        /// 生成申购回单
        /// </summary>
        /// <param name="strDate"></param>
        private void Print3114(string strDate)
        {
            // Same fields as the 3101 layout, except that the amount is read from /ap/Pds/CashAmt.
            ox = new OperXml();
            string packageL = getOldTransPackagePL();
            ox.StringToXml(packageL);

            PublicClass.IReportBuilder reportObject = ICCPubForm.ReportFactory.CreateReportBuilder();
            reportObject.AddParameter("AccName", ox.getXmlNodeText("/ap/Corp/DbAccName"));
            string bBankAccNo = ox.getXmlNodeText("/ap/Cmp/DbProv") + "-" + ox.getXmlNodeText("/ap/Cmp/DbAccNo");
            reportObject.AddParameter("AccNo", bBankAccNo);
            reportObject.AddParameter("BankNo", ox.getXmlNodeText("/ap/Corp/DbBankName"));
            reportObject.AddParameter("ProCode", ox.getXmlNodeText("/ap/Pds/ProNo"));
            reportObject.AddParameter("ProName", ox.getXmlNodeText("/ap/Pds/ProductName"));
            reportObject.AddParameter("ProStaDate", ox.getXmlNodeText("/ap/Corp/StartDate"));
            reportObject.AddParameter("ProEndDate", ox.getXmlNodeText("/ap/Corp/EndDate"));
            reportObject.AddParameter("ProPrice", ox.getXmlNodeText("/ap/Pds/UntPrice"));
            reportObject.AddParameter("CurMax", GetMCur(ox.getXmlNodeText("/ap/Pds/CashAmt")));
            reportObject.AddParameter("CurMin", ox.getXmlNodeText("/ap/Pds/CashAmt"));
            reportObject.AddParameter("ServiceCharge", ox.getXmlNodeText("/ap/Pds/Subfee"));
            reportObject.AddParameter("TransDate", strDate);

            reportObject.ReportFile = "申购申请.rdlc";
            reportObject.ShowReport(true);
        }

        /// <summary>
        /// 申购撤销回单
        /// </summary>
        /// <param name="strDate"></param>
        private void Print3115(string strDate)
        {
            // Same parameters as the 3102 cancellation layout, written to a different report file.
            ox = new OperXml();
            string packageL = getOldTransPackagePL();
            ox.StringToXml(packageL);

            PublicClass.IReportBuilder reportObject = ICCPubForm.ReportFactory.CreateReportBuilder();
            reportObject.AddParameter("AccName", ox.getXmlNodeText("/ap/Corp/DbAccName"));
            string bBankAccNo = ox.getXmlNodeText("/ap/Cmp/DbProv") + "-" + ox.getXmlNodeText("/ap/Cmp/DbAccNo");
            reportObject.AddParameter("AccNo", bBankAccNo);
            reportObject.AddParameter("BankNo", ox.getXmlNodeText("/ap/Corp/DbBankName"));
            reportObject.AddParameter("ProCode", ox.getXmlNodeText("/ap/Pds/ProNo"));
            reportObject.AddParameter("ProName", ox.getXmlNodeText("/ap/Pds/ProductName"));
            reportObject.AddParameter("CurMax", GetMCur(ox.getXmlNodeText("/ap/Pds/CashAmt")));
            reportObject.AddParameter("CurMin", ox.getXmlNodeText("/ap/Pds/CashAmt"));
            reportObject.AddParameter("ServiceCharge", ox.getXmlNodeText("/ap/Pds/Subfee"));
            reportObject.AddParameter("CancelDate", strDate);
            reportObject.AddParameter("CancelReason", ox.getXmlNodeText("/ap/Pds/Revoke"));
            reportObject.AddParameter("AgreementNo", ox.getXmlNodeText("/ap/Pds/AgreementNo"));

            reportObject.ReportFile = "申购撤销.rdlc";
            reportObject.ShowReport(true);
        }

        /// <summary>
        /// 生成赎回回单
        /// </summary>
        /// <param name="strDate"></param>
        private void Print3104(string strDate)
        {
            // Prints share counts, not amounts, and never calls GetMCur, so this layout cannot
            // fail on number parsing. It also serves code 3125.
            ox = new OperXml();
            string packageL = getOldTransPackagePL();
            ox.StringToXml(packageL);

            PublicClass.IReportBuilder reportObject = ICCPubForm.ReportFactory.CreateReportBuilder();
            reportObject.AddParameter("AccName", ox.getXmlNodeText("/ap/Corp/DbAccName"));
            string bBankAccNo = ox.getXmlNodeText("/ap/Cmp/DbProv") + "-" + ox.getXmlNodeText("/ap/Cmp/DbAccNo");
            reportObject.AddParameter("AccNo", bBankAccNo);
            reportObject.AddParameter("BankNo", ox.getXmlNodeText("/ap/Corp/DbBankName"));
            reportObject.AddParameter("ProCode", ox.getXmlNodeText("/ap/Pds/ProNo"));
            reportObject.AddParameter("ProName", ox.getXmlNodeText("/ap/Pds/ProductName"));
            reportObject.AddParameter("ProStaDate", ox.getXmlNodeText("/ap/Corp/StartDate"));
            reportObject.AddParameter("ProEndDate", ox.getXmlNodeText("/ap/Corp/EndDate"));
            reportObject.AddParameter("ProPrice", ox.getXmlNodeText("/ap/Pds/UntPrice"));
            reportObject.AddParameter("TopFfrShare", ox.getXmlNodeText("/ap/Pds/TopFfrShare"));
            reportObject.AddParameter("Share", ox.getXmlNodeText("/ap/Pds/Share"));
            reportObject.AddParameter("TransDate", strDate);
            reportObject.AddParameter("AgreementNo", ox.getXmlNodeText("/ap/Pds/AgreementNo"));

            reportObject.ReportFile = "赎回申请.rdlc";
            reportObject.ShowReport(true);
        }

        /// <summary>
        /// 赎回撤销回单
        /// </summary>
        /// <param name="strDate"></param>
        private void Print3105(string strDate)
        {
            // Cancellation layout with shares, product dates and the agreement number, plus the
            // response date as CancelDate.
            ox = new OperXml();
            string packageL = getOldTransPackagePL();
            ox.StringToXml(packageL);

            PublicClass.IReportBuilder reportObject = ICCPubForm.ReportFactory.CreateReportBuilder();
            reportObject.AddParameter("AccName", ox.getXmlNodeText("/ap/Corp/DbAccName"));
            string bBankAccNo = ox.getXmlNodeText("/ap/Cmp/DbProv") + "-" + ox.getXmlNodeText("/ap/Cmp/DbAccNo");
            reportObject.AddParameter("AccNo", bBankAccNo);
            reportObject.AddParameter("BankNo", ox.getXmlNodeText("/ap/Corp/DbBankName"));
            reportObject.AddParameter("ProCode", ox.getXmlNodeText("/ap/Pds/ProNo"));
            reportObject.AddParameter("ProName", ox.getXmlNodeText("/ap/Pds/ProductName"));
            reportObject.AddParameter("ProStaDate", ox.getXmlNodeText("/ap/Corp/StartDate"));
            reportObject.AddParameter("ProEndDate", ox.getXmlNodeText("/ap/Corp/EndDate"));
            reportObject.AddParameter("Share", ox.getXmlNodeText("/ap/Pds/Share"));
            reportObject.AddParameter("AgreementNo", ox.getXmlNodeText("/ap/Pds/AgreementNo"));
            reportObject.AddParameter("CancelDate", strDate);
            reportObject.AddParameter("CancelReason", ox.getXmlNodeText("/ap/Pds/Revoke"));

            reportObject.ReportFile = "赎回撤销.rdlc";
            reportObject.ShowReport(true);
        }

        /// <summary>
        /// Row-based receipt like PrintBackReport. It adds the unit columns and prints the payee
        /// account number but not the payee's full name.
        /// </summary>
        private void PrintBackReportProxy(string pReportName, string strDate, string strLogNo)
        {

            //报表设计相关

            PublicClass.IReportBuilder reportObject = ICCPubForm.ReportFactory.CreateReportBuilder();
            reportObject.AddParameter("BackReport_Name", pReportName);
            reportObject.AddParameter("BackReport_GivenFullName", _QryDataObj.GetFieldByNames("AccName", m_RowNum));
            string bBankAccNo = _QryDataObj.GetFieldByNames("Prov", m_RowNum) + "-" + _QryDataObj.GetFieldByNames("AccNo", m_RowNum);
            reportObject.AddParameter("BackReport_GivenAccNo", bBankAccNo);

            reportObject.AddParameter("BackReport_GivenBank", _QryDataObj.GetFieldByNames("", m_RowNum));
            reportObject.AddParameter("BackReport_GivenAcct", _QryDataObj.GetFieldByNames("LogAccNo", m_RowNum));

            string strTempReciveAccNo =
                _QryDataObj.GetFieldByNames("OppProv", m_RowNum) + "-"
            + _QryDataObj.GetFieldByNames("OppAccNo", m_RowNum);

            reportObject.AddParameter("BackReport_ReciveAccNo", strTempReciveAccNo);

            reportObject.AddParameter("BackReport_ReciveAccNo", _QryDataObj.GetFieldByNames("OppAccNo", m_RowNum));

            reportObject.AddParameter("BackReport_ReciveBank", _QryDataObj.GetFieldByNames("CrBankName", m_RowNum));

            reportObject.AddParameter("BackReport_ReciveAcct", _QryDataObj.GetFieldByNames("CrLogAccNo", m_RowNum));

            reportObject.AddParameter("BackReport_Cur", _QryDataObj.GetFieldByNames("Amt", m_RowNum));
            reportObject.AddParameter("BackReport_MCur", GetMCur(_QryDataObj.GetFieldByNames("Amt", m_RowNum)));
            reportObject.AddParameter("BackReport_Purpose", _QryDataObj.GetFieldByNames("Purpose", m_RowNum));
            reportObject.AddParameter("BackReport_Note", _QryDataObj.GetFieldByNames("Cmt", m_RowNum));
            reportObject.AddParameter("BackReport_Time", strDate);
            reportObject.AddParameter("BackReport_AccDate", strDate);
            reportObject.AddParameter("BackReport_JrnNo", strLogNo);
            reportObject.AddParameter("BackReport_CheckMan", ClientInfo.GetFieldByName("OpNo"));
            reportObject.AddParameter("BackReport_WriteMan", _QryDataObj.GetFieldByNames("OpNo", m_RowNum));
            // The unit number and name come from the row's SubAccNo and SubAccName columns.
            reportObject.AddParameter("BackReport_UnitNo", _QryDataObj.GetFieldByNames("SubAccNo", m_RowNum));
            reportObject.AddParameter("BackReport_UnitName", _QryDataObj.GetFieldByNames("SubAccName", m_RowNum));

            reportObject.ReportFile = "rtBackReportProxy.rdlc";

            // Printed directly, in the same way as the other row-based receipts.
            reportObject.PrintReport();

        }

        #endregion


        #region 旧包取得

        /// <summary>
        /// Returns the original transaction's package text, found by SerialNo. The text arrives
        /// either inline in the query response or as a file that is first received into the local
        /// detail folder and then read. The result is null when the query fails, and callers hand
        /// it to StringToXml without checking.
        /// </summary>
        private string getOldTransPackagePL() 
        {
            AbcCmp.BusinessObjects.CheckTrans.QryOriginalTransXmlBO query
                = new AbcCmp.BusinessObjects.CheckTrans.QryOriginalTransXmlBO();
            // The query is always sent with the fixed code "C301" and the stored SerialNo; the
            // row's own transaction code is not sent.
            query.TransCode = "C301";
            query.SerialNo = this.SerialNo;
            // If Execute returns false, the method skips straight to the null return.
            if (query.Execute())
            {
                // The file branch needs both HasFile and a non-empty file name. Otherwise the
                // inline RespPrvData is returned, even when HasFile is true.
                if (query.HasFile && !string.IsNullOrEmpty(query.BatchFileName))
                {
                    // 接收报文文件
                    this.AttachingForm.RecvFile(query.BatchFileName, pubDataPath.DetailPath + query.BatchFileName);
                    // Records the file name through the error log with a null exception argument,
                    // so each file read leaves a trace.
                    CSPubFuntion.LogError(string.Format("读取原报文文件：{0}", query.BatchFileName), null);
                    // Reads from the same local path that RecvFile wrote to. That path is the
                    // detail folder with the batch file name appended.
                    return FileHelper.ReadAllText(pubDataPath.DetailPath + query.BatchFileName);
                }
                else
                {
                    // Inline package text returned by the query when no file was delivered.
                    return query.RespPrvData;
                }
            }
            // Reached only when the query did not execute successfully.
            return null;
        }
        #endregion 
    }
}
