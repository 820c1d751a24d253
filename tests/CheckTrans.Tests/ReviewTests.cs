/*
 * Covers the review form in normal mode against the example data. Ticking by value and by mouse
 * updates the selected count and amount labels, and clicking a row enables buttons according to
 * the row's code. Approval sends the ticked rows and leaves them listed with their results.
 * Refusal takes one row and a reason. The process, detail and batch-status windows list the
 * records of the clicked row and are read through ReadGrid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static CheckTrans.Tests.Session;

namespace CheckTrans.Tests
{
    /// <summary>
    /// 交易复核窗口（普通模式）：勾选、复核、拒绝与后续查询
    /// </summary>
    public class ReviewTests
    {
        /// <summary>
        /// Closing the window from inside the answer ends its modal loop; seen already holds it, so
        /// the Dialogs timer does not answer it again.
        /// </summary>
        private static Action<Form> ReadGrid(List<string> into, string column)
        {
            return f => { into.AddRange(GridColumn(f, "dgvList", column)); f.Close(); };
        }

        [Fact]
        public void TickingRowsAndSelectAllUpdateTheSelectedCountAndAmount()
        {
            Run("1001", false, d =>
            {
                FrmCheckTrans frm = QueryTests.Query(0);
                // Tick marks S0025 without events, and then the mouse tick on S0002 brings the
                // count to 2, so the labels count every ticked row when they are recomputed.
                Tick(frm, "S0025");
                MouseTick(frm, "S0002");
                Assert.Equal("2笔", Text(frm, "lxSelCnt"));
                // The expected amount is the sum of the two ticked rows, formatted like the label.
                Assert.Equal((1234.50 + 3280.50).ToString("N"), Text(frm, "lxSelAmt"));
                // A second mouse click unticks S0025, leaving one row selected.
                MouseTick(frm, "S0025");
                Assert.Equal("1笔", Text(frm, "lxSelCnt"));
                Find<CheckBox>(frm, "chkAll").Checked = true;
                // After chkAll, the selected labels must equal the totals.
                Assert.Equal(Text(frm, "lxTotalCnt"), Text(frm, "lxSelCnt"));
                Assert.Equal(Text(frm, "lxTotalAmt"), Text(frm, "lxSelAmt"));
            });
        }

        [Fact]
        public void ClickingARowEnablesDetailAndBatchStatusOnlyForTheirCodes()
        {
            Run("1001", false, d =>
            {
                FrmCheckTrans frm = QueryTests.Query(0);
                // S0021 enables only btnDetail and S0023 enables only btnQryBatchStatus.
                ClickRow(frm, "S0021");
                Assert.True(Find<Button>(frm, "btnDetail").Enabled);
                Assert.False(Find<Button>(frm, "btnQryBatchStatus").Enabled);
                ClickRow(frm, "S0023");
                Assert.False(Find<Button>(frm, "btnDetail").Enabled);
                Assert.True(Find<Button>(frm, "btnQryBatchStatus").Enabled);
                ClickRow(frm, "S0021");
                // A start date of tomorrow gives one date message and an empty grid; btnDetail
                // then adds no further window, so Shown stays at one entry.
                Find<DateTimePicker>(frm, "txtStartDate").Value = DateTime.Today.AddDays(1);
                Click(frm, "btnSubmit");
                Click(frm, "btnDetail");
                Assert.Empty(Column(frm, "SerialNo"));
                Assert.Single(d.Shown);
            });
        }

        [Fact]
        public void ApproveSendsEachTickedRowAndKeepsOnlyThoseRows()
        {
            Run("1001", false, d =>
            {
                FrmCheckTrans frm = QueryTests.Query(0);
                // With nothing ticked, approval only shows the prompt.
                Click(frm, "btnCheckTrans");
                Assert.Equal("FrmPubDialog|请选择要复核的业务流水！", d.Last);

                Tick(frm, "S0026", "S0028", "S0031");
                // Two OKs are queued: one for the confirm box and one for the completion message.
                d.Answer(Dialogs.OK, Dialogs.OK);
                Click(frm, "btnCheckTrans");
                Assert.StartsWith("FrmPubDialog|确定复核", d.Shown[1]);
                Assert.Equal("FrmPubDialog|复核处理完成，每笔业务的处理结果见列表。", d.Last);
                Assert.Equal(new[] { "S0026", "S0028", "S0031" }, Column(frm, "SerialNo"));
                List<string> results = Column(frm, "result");
                // Each result ends with the response code in brackets; S0031 fails with 9999.
                Assert.Equal("复核成功[0000]", results[0]);
                Assert.Equal("复核成功[0000]", results[1]);
                Assert.EndsWith("[9999]", results[2]);
                // After processing, approval stays disabled until the next query.
                Assert.False(Find<Button>(frm, "btnCheckTrans").Enabled);

                // Requerying drops the approved rows; the failed S0031 is still waiting.
                Click(frm, "btnSubmit");
                List<string> serials = Column(frm, "SerialNo");
                Assert.DoesNotContain("S0026", serials);
                Assert.DoesNotContain("S0028", serials);
                Assert.Contains("S0031", serials);
                // Signing in again as 1002 in the same session shows that S0028 has moved on to
                // that operator's level.
                SignIn("1002");
                Assert.Contains("S0028", Column(QueryTests.Query(0), "SerialNo"));
            });
        }

        [Fact]
        public void RefuseSendsTheReasonThenQueriesAgain()
        {
            Run("1001", false, d =>
            {
                FrmCheckTrans frm = QueryTests.Query(0);
                Tick(frm, "S0026");
                // The reason is entered and confirmed, and the second OK closes the success
                // message.
                d.Answer(Dialogs.Enter("txtReason", "金额有误"), Dialogs.OK);
                Click(frm, "btnRefuse");
                Assert.Equal("FrmPubDialog|拒绝业务成功！", d.Last);
                // The form requeries by itself after a refusal: S0026 is gone without pressing
                // btnSubmit, while S0025 stays.
                Assert.DoesNotContain("S0026", Column(frm, "SerialNo"));
                Assert.Contains("S0025", Column(frm, "SerialNo"));
            });
        }

        [Fact]
        public void RefuseNeedsExactlyOneTickedRowAndCancelSendsNothing()
        {
            Run("1001", false, d =>
            {
                FrmCheckTrans frm = QueryTests.Query(0);
                Click(frm, "btnRefuse");
                Assert.Equal("FrmPubDialog|请勾选一笔要拒绝的业务！", d.Last);
                Tick(frm, "S0025", "S0026");
                Click(frm, "btnRefuse");
                Assert.Equal("FrmPubDialog|一次只能拒绝一笔业务！", d.Last);
                // Clears every tick through UcShow.CheckAll before ticking only S0026.
                Find<PubControl.UcShow>(frm, "ucShow1").CheckAll = false;
                Tick(frm, "S0026");
                // Cancelling the refuse window sends nothing: three windows in all, and S0026 is
                // still listed after requerying.
                d.Answer(Dialogs.Cancel);
                Click(frm, "btnRefuse");
                Assert.StartsWith("FrmRefuseTrans|", d.Last);
                Assert.Equal(3, d.Shown.Count);
                Click(frm, "btnSubmit");
                Assert.Contains("S0026", Column(frm, "SerialNo"));
            });
        }

        [Fact]
        public void ProcessListShowsWhatHappenedToTheSelectedRow()
        {
            Run("1001", false, d =>
            {
                FrmCheckTrans frm = QueryTests.Query(0);
                // Approves S0028 first, so its process list holds both the entry step and the
                // approval.
                Tick(frm, "S0028");
                d.Answer(Dialogs.OK, Dialogs.OK);
                Click(frm, "btnCheckTrans");
                ClickRow(frm, "S0028");
                List<string> actions = new List<string>();
                d.Answer(ReadGrid(actions, "Action"));
                Click(frm, "btnSeq");
                Assert.Equal(new[] { "录入", "复核通过" }, actions);
            });
        }

        [Fact]
        public void DetailAndBatchStatusShowTheRecordsOfTheSelectedRow()
        {
            Run("1001", false, d =>
            {
                FrmCheckTrans frm = QueryTests.Query(0);
                // One list for the detail window and one for the batch-status window.
                List<string> details = new List<string>(), batch = new List<string>();
                ClickRow(frm, "S0021");
                d.Answer(ReadGrid(details, "SerialNo"));
                Click(frm, "btnDetail");
                Assert.Equal(new[] { "S0021-01", "S0021-02" }, details);
                ClickRow(frm, "S0023");
                d.Answer(ReadGrid(batch, "SerialNo"));
                Click(frm, "btnQryBatchStatus");
                Assert.Equal(new[] { "B0001-001", "B0001-002", "B0001-003" }, batch);
            });
        }
    }
}
