/*
 * TransactionExecuter wraps a new TransStrategyClass and copies OpNo into it from the ClientInfo
 * held in DataPool. ExecuteSimpleList submits such a transaction with only the standard header and
 * keeps its outcome and rows.
 */
using CLNewStrQuery;
using TransStrategy;

namespace AbcCmp.Transactions.Core
{
    /// <summary>
    /// 以当前登录的操作员执行一笔交易
    /// </summary>
    public class TransactionExecuter
    {
        public TransactionExecuter(string transCode)
        {
            Transaction = new TransStrategyClass(transCode);
            csDataImport clientInfo = (csDataImport)DataPool.DataPool.Instance.GetDatabyKey("ClientInfo");
            // Before login there is no ClientInfo, so the header carries an empty OpNo.
            Transaction.OpNo = clientInfo == null ? "" : clientInfo.GetFieldByName("OpNo");
        }

        public TransStrategyClass Transaction { get; private set; }
    }
}

namespace AbcCmp.Transactions
{
    /// <summary>
    /// 只需交易码、返回数据行的查询交易
    /// </summary>
    public class ListTransactionExecuter
    {
        public bool Succeed { get; private set; }

        public csDataImport Data { get; private set; }

        public static ListTransactionExecuter ExecuteSimpleList(string transCode)
        {
            TransStrategyClass trans = new Core.TransactionExecuter(transCode).Transaction;
            ListTransactionExecuter executer = new ListTransactionExecuter();
            // No package delegate is set, so Submit builds the default package with an empty Cme
            // body; Data is filled even when Succeed is false.
            executer.Succeed = trans.Submit();
            executer.Data = trans.CsDataImportObj;
            return executer;
        }
    }
}
