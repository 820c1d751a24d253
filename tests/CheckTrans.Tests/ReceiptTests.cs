/*
 * Checks the receipts printed when rows are approved with chkPrintReport ticked. Each test
 * approves chosen rows and then reads them back through Receipts, one key=value dictionary per
 * printed receipt, in printing order. The "报表" key names the report file used, and the other keys
 * are compared with fields of the example data. Dialogs after the confirm box get the answers
 * passed to Approve, or are closed with Cancel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static CheckTrans.Tests.Session;

namespace CheckTrans.Tests
{
    /// <summary>
    /// 勾选“打印回单”复核后，BackFormReport 与 CmeBackFormReport 经报表生成器打出的回单
    /// </summary>
    public class ReceiptTests
    {
        /// <summary>
        /// 勾选这些行与“打印回单”后复核；复核确认框答确定，其余弹出窗口按 answers 回答或关闭
        /// </summary>
        private static void Approve(Dialogs d, int daysBack, string[] serialNos, params System.Action<Form>[] answers)
        {
            // Uses the review form's query, so daysBack has the same meaning as in
            // QueryTests.Query.
            FrmCheckTrans frm = QueryTests.Query(daysBack);
            Find<CheckBox>(frm, "chkPrintReport").Checked = true;
            Tick(frm, serialNos);
            // The first queued answer confirms the approval; the caller's answers follow in order
            // for later windows.
            d.Answer(Dialogs.OK).Answer(answers);
            Click(frm, "btnCheckTrans");
        }

        [Fact]
        public void ApprovalPrintsThePoolingReceiptWithItsDirection()
        {
            Run("1001", false, d =>
            {
                Approve(d, 0, new[] { "S0001", "S0032" });
                List<Dictionary<string, string>> receipts = Receipts();
                // Both pooling rows use the same report, and only the direction field tells them
                // apart.
                Assert.Equal(new[] { "rtBackReportZZGJ.rdlc", "rtBackReportZZGJ.rdlc" }, receipts.Select(r => r["报表"]));
                Assert.Equal("上划", receipts[0]["BackReport_Flag"]);
                Assert.Equal("下拨", receipts[1]["BackReport_Flag"]);
                Assert.Equal("150,000.00", receipts[0]["BackReport_Cur"]);
                // The amount in words matches the 150,000.00 amount.
                Assert.Equal("壹拾伍万元整", receipts[0]["BackReport_MCur"]);
                Assert.Equal("11-110101040012345", receipts[0]["BackReport_GivenAccNo"]);
                Assert.Equal("S0001", receipts[0]["BackReport_JrnNo"]);
                // The checker is the signed-in operator 1001, and the entering operator is 1000
                // from the row's data.
                Assert.Equal("1001", receipts[0]["BackReport_CheckMan"]);
                Assert.Equal("1000", receipts[0]["BackReport_WriteMan"]);
            });
        }

        [Fact]
        public void CustodyApprovalPrintsFromTheOriginalMessageInlineOrReceived()
        {
            Run("1001", true, d =>
            {
                // In custody mode the three rows print with three different reports, in the same
                // order as the rows.
                Approve(d, 0, new[] { "C300000001", "C300000005", "C300000015" });
                List<Dictionary<string, string>> receipts = Receipts();
                Assert.Equal(new[] { "rtBackReportZZGJ.rdlc", "认购申请.rdlc", "rtBackReport.rdlc" }, receipts.Select(r => r["报表"]));
                // The account date of the third receipt is expected to be yesterday, in yyyyMMdd
                // form.
                Assert.Equal(System.DateTime.Today.AddDays(-1).ToString("yyyyMMdd"), receipts[2]["BackReport_AccDate"]);
                Assert.Equal("上划", receipts[0]["BackReport_Flag"]);
                // Only the presence of a journal number is checked, not its value.
                Assert.NotEqual("", receipts[0]["BackReport_JrnNo"]);
                Assert.Equal("AF0002", receipts[1]["ProCode"]);
                Assert.Equal("壹拾万元整", receipts[1]["CurMax"]);
                Assert.Equal("11-110101040012345", receipts[1]["AccNo"]);
            });
        }

        [Fact]
        public void FundLayoutsReadTheirFieldsByPosition()
        {
            Run("1001", false, d =>
            {
                Approve(d, 0, new[] { "S0004", "S0017" });
                List<Dictionary<string, string>> receipts = Receipts();
                Assert.Equal(new[] { "预约认购.rdlc", "基金分红方式.rdlc" }, receipts.Select(r => r["报表"]));
                Assert.Equal("AF0001", receipts[0]["ProCode"]);
                Assert.Equal("安心稳健理财一号", receipts[0]["ProName"]);
                Assert.Equal("50,000.00", receipts[0]["CurMin"]);
                Assert.Equal("伍万元整", receipts[0]["CurMax"]);
                Assert.Equal("25.00", receipts[0]["ServiceCharge"]);
                Assert.Equal("派基金", receipts[1]["XGFH"]);
                Assert.Equal("880002", receipts[1]["BackReport_JrnNo"]);
                Assert.Equal("1001", receipts[1]["FHY"]);
                // Shown[0] is the confirm box and Shown[1] is a modal FrmReport window, which
                // Dialogs closed with Cancel because no answer was queued for it.
                Assert.StartsWith("FrmReport|", d.Shown[1]);
            });
        }

        [Fact]
        public void FiscalPaymentReceiptsOfBothModes()
        {
            Run("1001", false, d =>
            {
                Approve(d, 0, new[] { "S0018", "S0019" });
                List<Dictionary<string, string>> receipts = Receipts();
                Assert.Equal(new[] { "财政支付.rdlc", "财政支付.rdlc" }, receipts.Select(r => r["报表"]));
                // The two rows print with the same report and differ in the receiving account
                // field.
                Assert.Equal("11-110101040033302", receipts[0]["BackReport_ReciveAccNo"]);
                Assert.Equal("6228480010001234567", receipts[1]["BackReport_ReciveAccNo"]);
            });
            Run("1001", true, d =>
            {
                Approve(d, 0, new[] { "C300000013" });
                Dictionary<string, string> receipt = Receipts().Single();
                Assert.Equal("财政支付.rdlc", receipt["报表"]);
                Assert.Equal("C300000013", receipt["BackReport_JrnNo"]);
            });
        }

        [Fact]
        public void BatchFollowUpPrintsEachDetailAndAsksAboveTwo()
        {
            Run("1001", false, d =>
            {
                // Answering No to the question about three detail receipts prints nothing.
                Approve(d, 0, new[] { "S0023" }, Dialogs.No);
                Assert.Contains("您要打印 3 张明细回单吗？", d.Shown[1]);
                Assert.Empty(Receipts());
            });
            Run("1001", false, d =>
            {
                Approve(d, 0, new[] { "S0023", "S0024" }, Dialogs.Yes);
                List<Dictionary<string, string>> receipts = Receipts();
                // Answering Yes prints five receipts for the two rows, all with the same report;
                // the third carries S0023 and the fifth carries S0024.
                Assert.Equal(5, receipts.Count);
                Assert.All(receipts, r => Assert.Equal("rtBackReport.rdlc", r["报表"]));
                Assert.Equal("13-130101040081803", receipts[2]["BackReport_ReciveAccNo"]);
                Assert.Equal("S0023", receipts[2]["BackReport_JrnNo"]);
                Assert.Equal("S0024", receipts[4]["BackReport_JrnNo"]);
            });
        }

        [Fact]
        public void PendingHostAnswersPrintNothingAndOtherCodesCannotPrint()
        {
            Run("1001", false, d =>
            {
                // None of these four rows prints a receipt; each shows a message instead.
                Approve(d, 0, new[] { "S0020", "S0025", "S0027", "S0028" });
                Assert.Empty(Receipts());
                // Skip(1) drops the confirm box, and the text after the first '|' strips the
                // window name.
                Assert.Equal(new[] { "该交易不能打印回单！", "没有办法打印：CFRT30", "该业务复核未完成，不能打印回单！" },
                    d.Shown.Skip(1).Take(3).Select(s => s.Substring(s.IndexOf('|') + 1)));
            });
            Run("1001", true, d =>
            {
                Approve(d, 0, new[] { "C300000014", "C300000016" });
                Assert.Empty(Receipts());
                // Only the first message after the confirm box is checked.
                Assert.Equal("此交易不支持回单打印！", d.Shown[1].Substring(d.Shown[1].IndexOf('|') + 1));
            });
        }
    }
}
