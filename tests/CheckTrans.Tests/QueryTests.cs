/*
 * Checks what the review and group forms list for each operator against the example data. Tests
 * cover the count and amount totals, the refusal for an operator without review rights, bad dates
 * and empty ranges. They also cover the custody layout chosen by Run's second argument. Query sets
 * the start date a number of days back and presses btnSubmit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static CheckTrans.Tests.Session;

namespace CheckTrans.Tests
{
    public class QueryTests
    {
        /// <summary>
        /// The start date is today minus daysBack, so a negative value puts it after today; the end
        /// date keeps the form's default.
        /// </summary>
        internal static FrmCheckTrans Query(int daysBack)
        {
            FrmCheckTrans frm = Show(new FrmCheckTrans());
            Find<DateTimePicker>(frm, "txtStartDate").Value = DateTime.Today.AddDays(-daysBack);
            Click(frm, "btnSubmit");
            return frm;
        }

        private static void AssertTotals(Form frm, string countFormat)
        {
            // Totals are recomputed from the Amt column. The count is inserted into countFormat,
            // and the sum is formatted with "N" in the current culture, e.g. rows of 1234.50 and
            // 3280.50 give 4515 with two decimals and group separators.
            List<string> amounts = Column(frm, "Amt");
            Assert.Equal(string.Format(countFormat, amounts.Count), Text(frm, "lxTotalCnt"));
            Assert.Equal(amounts.Sum(a => double.Parse(a)).ToString("N"), Text(frm, "lxTotalAmt"));
        }

        [Fact]
        public void ReviewQueryShowsTheRowsWaitingAtTheOperatorsLevelWithTotals()
        {
            Run("1001", false, d =>
            {
                FrmCheckTrans frm = Query(2);
                List<string> serials = Column(frm, "SerialNo");
                Assert.Contains("S0030", serials);
                Assert.Contains("S0031", serials);
                // S0029 is listed for operator 1002 in the next test but not for 1001.
                Assert.DoesNotContain("S0029", serials);
                Assert.DoesNotContain("G0001", serials);
                AssertTotals(frm, "{0}笔");
                // A query that finds rows brings up no dialog.
                Assert.Empty(d.Shown);
            });
        }

        [Fact]
        public void ReviewQueryHidesRowsStillPendingAtALowerLevel()
        {
            Run("1002", false, d =>
            {
                List<string> serials = Column(Query(2), "SerialNo");
                Assert.Contains("S0029", serials);
                Assert.DoesNotContain("S0028", serials);
                Assert.DoesNotContain("S0026", serials);
            });
        }

        [Fact]
        public void ReviewQueryRefusesLevelZeroBadDatesAndReportsNoRecords()
        {
            Run("1000", false, d =>
            {
                // Operator 1000 gets the no-permission message and the grid stays empty.
                FrmCheckTrans frm = Query(0);
                Assert.Equal("FrmPubDialog|当前操作员没有复核权限！", d.Last);
                Assert.Empty(Column(frm, "SerialNo"));
            });
            Run("1001", false, d =>
            {
                FrmCheckTrans frm = Query(-1);
                Assert.Equal("FrmPubDialog|起始日期不能晚于终止日期！", d.Last);
                // Both pickers are set ten days back, so the range is valid but holds no rows,
                // which produces the no-records message.
                Find<DateTimePicker>(frm, "txtStartDate").Value = Find<DateTimePicker>(frm, "txtEndDate").Value = DateTime.Today.AddDays(-10);
                Click(frm, "btnSubmit");
                Assert.Equal("FrmPubDialog|没有待复核的业务！", d.Last);
                // Exactly the two messages were shown, so neither failed query brought up anything
                // else.
                Assert.Equal(2, d.Shown.Count);
            });
        }

        [Fact]
        public void CustodyQueryKeepsUnreviewedRowsAndThoseAtTheOperatorsLevel()
        {
            Run("1001", true, d =>
            {
                FrmCheckTrans frm = Query(0);
                List<string> serials = Column(frm, "SerialNo");
                Assert.Contains("C300000001", serials);
                Assert.Contains("C300000015", serials);
                Assert.DoesNotContain("C300000018", serials);
                AssertTotals(frm, "{0}笔");
                // In custody mode btnSeck is shown and btnSeq is hidden.
                Assert.True(Find<Button>(frm, "btnSeck").Visible);
                Assert.False(Find<Button>(frm, "btnSeq").Visible);
            });
        }

        [Fact]
        public void GroupQueryListsOperatorsAndFiltersByOne()
        {
            Run("1001", false, d =>
            {
                FrmGrpCheckTrans frm = Show(new FrmGrpCheckTrans());
                Click(frm, "btnSubmit");
                ComboBox operators = Find<ComboBox>(frm, "cmbOperator");
                // The list starts with a leading entry for all operators, followed by operator
                // numbers taken from the rows, quote character included.
                Assert.Equal(new[] { "全部", "O'K1", "1000", "1002" }, operators.Items.Cast<string>());
                Assert.Equal(new[] { "G0001", "G0002", "G0003", "G0004" }, Column(frm, "SerialNo"));
                // The group form's count label has no unit suffix.
                AssertTotals(frm, "{0}");

                // Changing the operator filters the grid and recomputes the amount label without
                // pressing btnSubmit.
                operators.SelectedIndex = 1;
                Assert.Equal(new[] { "G0001", "G0002" }, Column(frm, "SerialNo"));
                Assert.Equal("5,700.00", Text(frm, "lxTotalAmt"));
                operators.SelectedIndex = 0;
                Assert.Equal(4, Column(frm, "SerialNo").Count);
                Assert.Empty(d.Shown);
            });
        }
    }
}
