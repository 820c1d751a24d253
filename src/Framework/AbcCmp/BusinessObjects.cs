/*
 * Business transactions run through TransBO.Execute. It creates a TransactionExecuter for
 * TransCode, which fills in the operator number from the logged-in ClientInfo. It then swaps the
 * package step for a delegate that builds the standard header and calls the virtual MakeBody. The
 * check subclasses call the base MakeBody first, so SerialNo leads the /ap/Cme body and their own
 * fields follow in call order, while LoginBO overwrites the header OpNo instead. After Execute,
 * the response text, code, rows and Cme fields are all read from that executer's transaction,
 * whose document by then holds the response.
 */
using AbcCmp.Transactions.Core;
using CLNewStrQuery;
using OperClass;

namespace AbcCmp.BusinessObjects
{
    /// <summary>
    /// 按流水号发起的一笔业务交易：报文体放 SerialNo 与子类的字段
    /// </summary>
    public class TransBO
    {
        public string TransCode { get; set; }

        public string SerialNo { get; set; }

        /// <summary>
        /// Null until Execute runs, so ResponseInfo, RxInfo, ResponseData and RespCmeField can only
        /// be read after Execute.
        /// </summary>
        public TransactionExecuter TransExecuter { get; private set; }

        public bool Succeed { get; private set; }

        /// <summary>
        /// 前置机的应答信息
        /// </summary>
        public string ResponseInfo
        {
            get { return TransExecuter.Transaction.RespInfo; }
        }

        /// <summary>
        /// 前置机的应答码
        /// </summary>
        public string RxInfo
        {
            get { return TransExecuter.Transaction.RespCode; }
        }

        /// <summary>
        /// 应答的数据行
        /// </summary>
        public csDataImport ResponseData
        {
            get { return TransExecuter.Transaction.CsDataImportObj; }
        }

        /// <summary>
        /// Reads /ap/Cme/name from the response; a missing node yields OperXml.ErrorText, not null
        /// or an empty string.
        /// </summary>
        protected string RespCmeField(string name)
        {
            return TransExecuter.Transaction.OperXmlObj.getXmlNodeText("/ap/Cme/" + name);
        }

        protected virtual void MakeBody(OperXml xml)
        {
            xml.insertXmlNode("/ap/Cme/SerialNo", SerialNo, InsertModeType.InsertAsLastChild);
        }

        public bool Execute()
        {
            TransExecuter = new TransactionExecuter(TransCode);
            // MakePackage must run first because it replaces the whole document; MakeBody then
            // appends to the fresh /ap/Cme.
            TransExecuter.Transaction.DegMakePackage = delegate
            {
                TransExecuter.Transaction.MakePackage();
                MakeBody(TransExecuter.Transaction.OperXmlObj);
                return true;
            };
            // True only for response code 0000 or 0002; a failed connection produces code 9998 and
            // false.
            Succeed = TransExecuter.Transaction.Submit();
            return Succeed;
        }
    }
}

namespace AbcCmp.BusinessObjects.CheckTrans
{
    /// <summary>
    /// 复核一笔业务
    /// </summary>
    public class CheckTransBO : TransBO
    {
        /// <summary>
        /// 被复核业务的交易码
        /// </summary>
        public string CheckTransCode { get; set; }

        public string BatchFlag { get; set; }

        /// <summary>
        /// 复核后业务的状态，"4" 为复核完成
        /// </summary>
        public string CheckStatus
        {
            get { return RespCmeField("CheckStatus"); }
        }

        protected override void MakeBody(OperXml xml)
        {
            base.MakeBody(xml);
            xml.insertXmlNode("/ap/Cme/CheckTransCode", CheckTransCode ?? "", InsertModeType.InsertAsLastChild);
            xml.insertXmlNode("/ap/Cme/BatchFlag", BatchFlag ?? "", InsertModeType.InsertAsLastChild);
        }
    }

    /// <summary>
    /// 拒绝一笔业务
    /// </summary>
    public class RefuseTransBO : CheckTransBO
    {
        public string RefuseReason { get; set; }

        protected override void MakeBody(OperXml xml)
        {
            base.MakeBody(xml);
            xml.insertXmlNode("/ap/Cme/RefuseReason", RefuseReason ?? "", InsertModeType.InsertAsLastChild);
        }
    }

    /// <summary>
    /// 查询一笔业务的处理流水
    /// </summary>
    public class QryTransProcessBO : TransBO
    {
        public bool ExecuteList()
        {
            return Execute();
        }
    }

    /// <summary>
    /// 查询存管业务的原交易报文：报文在应答中，或是前置机上的文件
    /// </summary>
    public class QryOriginalTransXmlBO : TransBO
    {
        public bool HasFile
        {
            // A missing FileFlag reads as ErrorText, so HasFile is false; only exactly "1" counts.
            get { return RespCmeField("FileFlag") == "1"; }
        }

        public string BatchFileName
        {
            get { return RespCmeField("BatchFileName"); }
        }

        public string RespPrvData
        {
            get { return RespCmeField("RespPrvData"); }
        }
    }
}

namespace AbcCmp.BusinessObjects.Login
{
    /// <summary>
    /// 操作员签到，应答的数据行即 ClientInfo（OpNo、OpName、AuditWeight）
    /// </summary>
    public class LoginBO : TransBO
    {
        public LoginBO(string opNo)
        {
            TransCode = "LOGIN";
            OpNo = opNo;
        }

        public string OpNo { get; private set; }

        protected override void MakeBody(OperXml xml)
        {
            // Does not call base, so no SerialNo is sent; it overwrites the header OpNo, which
            // MakePackage filled from ClientInfo and which is empty before anyone has logged in.
            xml.updateXmlNode("/ap/OpNo", OpNo);
        }
    }
}
