/*
 * Drives the review window in custody mode through the Session helpers. Each test signs in with
 * Run, fills the grid with QueryTests.Query(0) and queues with d.Answer the replies for the
 * dialogs that the next Click opens. It then checks grid columns, label texts and d.Last, which
 * holds the last dialog's form name and text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static CheckTrans.Tests.Session;

namespace CheckTrans.Tests
{
    /// <summary>
    /// 交易复核窗口的存管模式：C302 复核、C315 拒绝、模糊查询、原交易报文
    /// </summary>
    public class CustodyTests
    {
        [Fact]
        public void ApproveSendsC302AndTheNextLevelSeesAPartlyReviewedRow()
        {
            Run("1001", true, d =>
            {
                FrmCheckTrans frm = QueryTests.Query(0);
                Tick(frm, "C300000016", "C300000017");
                d.Answer(Dialogs.OK, Dialogs.OK);
                Click(frm, "btnCheckTrans");
                // Both rows show 复核成功. The front server gives that text both for a partial review
                // and for a completed one without HostResp, so this column cannot tell them apart;
                // the second operator's query below does.
                Assert.Equal(new[] { "复核成功", "复核成功" }, Column(frm, "result"));
                Click(frm, "btnSubmit");
                Assert.DoesNotContain("C300000016", Column(frm, "SerialNo"));
                Assert.DoesNotContain("C300000017", Column(frm, "SerialNo"));
                // Neither row is listed for 1001 after the review, yet 1002 still sees C300000017.
                // That row must still wait for another review level.
                SignIn("1002");
                Assert.Contains("C300000017", Column(QueryTests.Query(0), "SerialNo"));
            });
        }

        [Fact]
        public void RefuseSendsC315AfterAnApprovalAndTheListIsQueriedAgain()
        {
            Run("1001", true, d =>
            {
                FrmCheckTrans frm = QueryTests.Query(0);
                Tick(frm, "C300000016");
                d.Answer(Dialogs.OK, Dialogs.OK);
                Click(frm, "btnCheckTrans");
                Click(frm, "btnSubmit");
                Tick(frm, "C300000015");
                d.Answer(Dialogs.Enter("txtReason", "账号不符"), Dialogs.OK);
                Click(frm, "btnRefuse");
                // C300000015 is gone after the refusal and C300000014 is still there, which shows
                // that the list was loaded again.
                Assert.Equal("FrmPubDialog|拒绝业务成功！", d.Last);
                Assert.DoesNotContain("C300000015", Column(frm, "SerialNo"));
                Assert.Contains("C300000014", Column(frm, "SerialNo"));
            });
        }

        private static Action<Form> Search(string field, string key)
        {
            return f =>
            {
                ComboBox fields = Find<ComboBox>(f, "cmbField");
                // Single throws unless exactly one item of cmbField has this key, so a renamed or
                // duplicated search field fails here and not later.
                fields.SelectedItem = fields.Items.Cast<KeyValuePair<string, string>>().Single(i => i.Key == field);
                Find<TextBox>(f, "txtKey").Text = key;
                Find<Button>(f, "btnOK").PerformClick();
            };
        }

        [Fact]
        public void FuzzySearchFiltersTheCurrentRowsAndTheTotalsFollow()
        {
            Run("1001", true, d =>
            {
                FrmCheckTrans frm = QueryTests.Query(0);
                d.Answer(Search("TrCode", "31"));
                Click(frm, "btnSeck");
                List<string> codes = Column(frm, "TrCode");
                Assert.Equal(9, codes.Count);
                Assert.All(codes, c => Assert.StartsWith("31", c));
                Assert.Equal("9笔", Text(frm, "lxTotalCnt"));
                // The amount label must equal the "N" format of the sum of the visible Amt cells,
                // so the total follows the filter and not the whole query.
                Assert.Equal(Column(frm, "Amt").Sum(a => double.Parse(a)).ToString("N"), Text(frm, "lxTotalAmt"));
                Click(frm, "btnSubmit");
                d.Answer(Search("Cmt", "[第一批]*100%"));
                Click(frm, "btnSeck");
                Assert.Equal(new[] { "C300000014" }, Column(frm, "SerialNo"));
            });
        }

        [Fact]
        public void OriginalMessageIsShownInlineOrFromTheReceivedFile()
        {
            Run("1001", true, d =>
            {
                FrmCheckTrans frm = QueryTests.Query(0);
                ClickRow(frm, "C300000001", true);
                Assert.StartsWith("FrmShowDetail|<", d.Last);
                Assert.Contains("<TrFlag>0</TrFlag>", d.Last);
                string received = Path.Combine(pubField.pubDataPath.DetailPath, "C300000005.xml");
                // The local copy is deleted first, so this click must fetch the file again. The
                // test then checks the shown text against the data folder's copy and checks that
                // the file was saved.
                File.Delete(received);
                ClickRow(frm, "C300000005", true);
                Assert.Equal("FrmShowDetail|" + File.ReadAllText(Path.Combine(Dir, "C300000005.xml")).Trim(), d.Last);
                Assert.True(File.Exists(received));
            });
        }
    }
}
