/*
 * Runs the application's entry point inside a Session, with an operator number and an optional
 * form choice as arguments. The tests check which form opens and what sign-in data DataPool then
 * holds, or that an unknown operator gets a dialog and no review form.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CheckTrans.Tests
{
    public class StartTests
    {
        private static void Main(params string[] args)
        {
            // Invokes the entry point by reflection with the arguments packed as one string array,
            // on Session's STA thread.
            typeof(FrmCheckTrans).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void StartSignsTheOperatorInAndOpensTheChosenForm()
        {
            Session.Run("1001", false, d =>
            {
                Form opened = null;
                // The timer watches for the group form and closes it once found, so Main can
                // return.
                Timer timer = new Timer { Interval = 50 };
                timer.Tick += delegate
                {
                    opened = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is FrmGrpCheckTrans);
                    if (opened != null) { timer.Stop(); opened.Close(); }
                };
                timer.Start();
                Main("1002", "group");
                Assert.NotNull(opened);
                // DataPool now holds operator 1002's sign-in, replacing the one stored by Run for
                // 1001.
                CLNewStrQuery.csDataImport clientInfo = (CLNewStrQuery.csDataImport)DataPool.DataPool.Instance.GetDatabyKey("ClientInfo");
                Assert.Equal("1002", clientInfo.GetFieldByName("OpNo"));
                Assert.Equal("2", clientInfo.GetFieldByNames("AuditWeight", 0));
            });
        }

        [Fact]
        public void StartRefusesAnUnknownOperator()
        {
            Session.Run("1001", false, d =>
            {
                // An unknown operator gets a dialog, and no review form is left open.
                Main("9999");
                Assert.StartsWith("FrmPubDialog|", d.Last);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is FrmCheckTrans);
            });
        }
    }
}
