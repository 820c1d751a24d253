/*
 * Drives the group review form against the example data. Each test signs in operator 1001 and
 * fills the grid with btnSubmit. It then ticks or clicks rows and presses the approve, refuse,
 * process or detail button, while queued Dialogs answers reply to each modal window. Assertions
 * read grid columns and the last window text that Dialogs recorded.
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
    /// 组交易复核窗口：复核、拒绝、处理流程与明细
    /// </summary>
    public class GroupTests
    {
        /// <summary>
        /// Opens the form and submits the query with its default filters, so the grid is filled
        /// before a test ticks rows.
        /// </summary>
        private static FrmGrpCheckTrans Query()
        {
            FrmGrpCheckTrans frm = Show(new FrmGrpCheckTrans());
            Click(frm, "btnSubmit");
            return frm;
        }

        [Fact]
        public void ApproveOfTheFilteredRowsKeepsOnlyTheTickedOnes()
        {
            Run("1001", false, d =>
            {
                FrmGrpCheckTrans frm = Query();
                // Ticking chkAll must set every row's check cell to true; unticking it afterwards
                // clears them, so only the later Tick counts.
                Find<CheckBox>(frm, "chkAll").Checked = true;
                Assert.All(Find<PubControl.UcShow>(frm, "ucShow1").dgvSimeple.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(true, r.Cells["check"].Value));
                Find<CheckBox>(frm, "chkAll").Checked = false;

                // Index 1 is the first entry after the leading one, which narrows the grid to one
                // operator's rows before G0002 is ticked.
                Find<ComboBox>(frm, "cmbOperator").SelectedIndex = 1;
                Tick(frm, "G0002");
                // One OK is queued for the confirm box; after approval the grid holds only the
                // approved row and its result.
                d.Answer(Dialogs.OK);
                Click(frm, "btnCheckTrans");
                Assert.StartsWith("FrmPubDialog|确定复核", d.Last);
                Assert.Equal(new[] { "G0002" }, Column(frm, "SerialNo"));
                Assert.Equal(new[] { "复核成功" }, Column(frm, "result"));
                // Requerying leaves out G0002, so an approved row no longer waits for this
                // operator.
                Click(frm, "btnSubmit");
                Assert.Equal(new[] { "G0001", "G0003", "G0004" }, Column(frm, "SerialNo"));
            });
        }

        [Fact]
        public void RefuseOfOneRowSendsTheReason()
        {
            Run("1001", false, d =>
            {
                FrmGrpCheckTrans frm = Query();
                Tick(frm, "G0003");
                // The first answer fills txtReason in the refuse window and confirms it; the
                // second OK closes the success message.
                d.Answer(Dialogs.Enter("txtReason", "用途不明"), Dialogs.OK);
                Click(frm, "btnRefuse");
                Assert.Equal("FrmPubDialog|拒绝业务成功！", d.Last);
                Click(frm, "btnSubmit");
                Assert.DoesNotContain("G0003", Column(frm, "SerialNo"));
            });
        }

        [Fact]
        public void ProcessAndDetailAreShownForTheSelectedRow()
        {
            Run("1001", false, d =>
            {
                FrmGrpCheckTrans frm = Show(new FrmGrpCheckTrans());
                // Pressing btnSeq before any query, with no row selected, only brings up the
                // prompt dialog.
                Click(frm, "btnSeq");
                Assert.Equal("FrmPubDialog|请选择要查询的业务！", d.Last);
                Click(frm, "btnSubmit");
                ClickRow(frm, "G0004");
                List<string> steps = new List<string>();
                // This answer runs on the popped process window: it copies that window's OpNo
                // column and closes it, so steps ends up holding the operators recorded for G0004.
                d.Answer(f => { steps.AddRange(GridColumn(f, "dgvList", "OpNo")); f.Close(); });
                Click(frm, "btnSeq");
                Assert.Equal(new[] { "1002" }, steps);
                ClickRow(frm, "G0003");
                List<string> details = new List<string>();
                // The window title is captured as well, so the assertion also checks that the
                // detail window names the clicked row.
                d.Answer(f => { details.Add(f.Text); details.AddRange(GridColumn(f, "dgvList", "SerialNo")); f.Close(); });
                Click(frm, "btnDetail");
                Assert.Equal(new[] { "业务明细：G0003", "G0003-01", "G0003-02" }, details);
            });
        }
    }
}
