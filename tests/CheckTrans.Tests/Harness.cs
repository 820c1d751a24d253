/*
 * Shared harness for every test class. Session.Run starts a FrontServer on a new STA thread,
 * points pubSetting at it, signs an operator in and runs the test body with a Dialogs object.
 * Dialogs answers modal windows from a WinForms timer. The other Session helpers find controls by
 * name, click buttons, tick or click grid rows and read grid columns, pumping messages with
 * Application.DoEvents so that handlers have run before assertions. Receipts reads the files
 * written under pubSetting.ReportPath. Parallel runs are disabled because the tests share static
 * settings and Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using AbcCmp.BusinessObjects.Login;
using pubField;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CheckTrans.Tests
{
    /// <summary>
    /// 每个测试：在 STA 线程上启动一个载入示例数据的前置机替身，以 opNo 签到，然后运行 body
    /// </summary>
    public static class Session
    {
        /// <summary>
        /// Base directory of the test assembly, where example-data.txt and Data/Layouts.txt are
        /// looked up.
        /// </summary>
        public static string Dir = AppDomain.CurrentDomain.BaseDirectory;

        public static void Run(string opNo, bool cme, Action<Dialogs> body)
        {
            // An exception from the STA thread is captured here and rethrown on the calling thread
            // after Join, keeping its original stack trace.
            ExceptionDispatchInfo error = null;
            Thread thread = new Thread(() =>
            {
                FrontServer.FrontServer server = new FrontServer.FrontServer(Path.Combine(Dir, "example-data.txt"), Path.Combine(Dir, "Data", "Layouts.txt"));
                // Start(0) returns the port the server listens on, and the client settings are
                // pointed at that port.
                pubSetting.ServerPort = server.Start(0);
                pubSetting.IsCme = cme;
                // A new GUID folder for each run keeps one test's receipt files out of another
                // test's Receipts result.
                pubSetting.ReportPath = Path.Combine(Path.GetTempPath(), "CheckTransReports", Guid.NewGuid().ToString("N"));
                try
                {
                    SignIn(opNo);
                    // Disposing Dialogs stops its timer before the forms are torn down in finally.
                    using (Dialogs dialogs = new Dialogs())
                        body(dialogs);
                }
                catch (Exception ex)
                {
                    error = ExceptionDispatchInfo.Capture(ex);
                }
                finally
                {
                    // The form list is copied to an array first because disposing forms changes
                    // OpenForms during enumeration; every form left open is disposed, even when
                    // the body threw, and then the server stops.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                        form.Dispose();
                    server.Stop();
                }
            });
            // WinForms forms and modal dialogs need a single-threaded apartment, so the body runs
            // on its own STA thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) error.Throw();
        }

        /// <summary>
        /// 操作员签到，如 Program.Main
        /// </summary>
        public static void SignIn(string opNo)
        {
            LoginBO login = new LoginBO(opNo);
            // A failed login fails the test, with the response text as the assertion message.
            Assert.True(login.Execute(), login.ResponseInfo);
            // Stores the login response under "ClientInfo", the key that StartTests reads back.
            DataPool.DataPool.Instance.SetDatabyKey("ClientInfo", login.ResponseData);
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            // Searches all nested controls; Single throws when the name is missing or matches more
            // than one control.
            return (T)root.Controls.Find(name, true).Single();
        }

        public static T Show<T>(T form) where T : Form
        {
            form.Show();
            // Lets the form handle its load and paint messages before the test touches it.
            Application.DoEvents();
            return form;
        }

        public static void Click(Control root, string button)
        {
            // PerformClick runs the Click handler synchronously; if the handler opens a modal
            // dialog, the call blocks here until the Dialogs timer answers it.
            Find<Button>(root, button).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// 列表中各行的某一列
        /// </summary>
        public static List<string> Column(Form form, string column)
        {
            // Reads the named column of the ucShow1 grid as strings; Convert.ToString turns a null
            // cell into an empty string.
            return Find<PubControl.UcShow>(form, "ucShow1").dgvSimeple.Rows.Cast<DataGridViewRow>()
                .Select(r => Convert.ToString(r.Cells[column].Value)).ToList();
        }

        /// <summary>
        /// 勾选流水号为 serialNo 的行
        /// </summary>
        public static void Tick(Form form, params string[] serialNos)
        {
            // Sets the check cell value directly, with no mouse events; serial numbers not found
            // in the grid are ignored.
            foreach (DataGridViewRow row in Find<PubControl.UcShow>(form, "ucShow1").dgvSimeple.Rows)
            {
                if (serialNos.Contains(Convert.ToString(row.Cells["SerialNo"].Value)))
                    row.Cells["check"].Value = true;
            }
        }

        /// <summary>
        /// 用鼠标点一下流水号为 serialNo 的行的勾选格：表格收到按下、松开与点击
        /// </summary>
        public static void MouseTick(Form form, string serialNo)
        {
            DataGridViewRow row = Row(form, serialNo);
            // Scrolling the row to the top makes it displayed, so GetCellDisplayRectangle gives a
            // non-empty rectangle.
            row.DataGridView.FirstDisplayedScrollingRowIndex = row.Index;
            System.Drawing.Rectangle cell = row.DataGridView.GetCellDisplayRectangle(0, row.Index, false);
            // Points at the centre of column 0; for example, a cell at X 0 with width 40 gives X
            // 20.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            foreach (string name in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                Raise(row.DataGridView, name, e);
        }

        /// <summary>
        /// 点击（或双击）流水号为 serialNo 的行
        /// </summary>
        public static void ClickRow(Form form, string serialNo, bool twice = false)
        {
            DataGridViewRow row = Row(form, serialNo);
            row.DataGridView.CurrentCell = row.Cells["SerialNo"];
            // Setting CurrentCell and then raising the protected cell-click handler imitates a
            // user clicking the SerialNo cell.
            Raise(row.DataGridView, twice ? "OnCellDoubleClick" : "OnCellClick", new DataGridViewCellEventArgs(row.Cells["SerialNo"].ColumnIndex, row.Index));
        }

        private static DataGridViewRow Row(Form form, string serialNo)
        {
            // Single throws if the serial number is missing or appears twice.
            return Find<PubControl.UcShow>(form, "ucShow1").dgvSimeple.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToString(r.Cells["SerialNo"].Value) == serialNo);
        }

        /// <summary>
        /// 表格收到事件，如同来自窗口系统
        /// </summary>
        private static void Raise(DataGridView grid, string method, EventArgs e)
        {
            // Picks the non-public instance method whose one parameter is exactly the runtime type
            // of e, so a MouseEventArgs selects the OnMouseDown(MouseEventArgs) overload and its
            // siblings.
            typeof(DataGridView).GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(grid, new object[] { e });
            Application.DoEvents();
        }

        /// <summary>
        /// 窗口中表格 grid 各行的某一列
        /// </summary>
        public static List<string> GridColumn(Control form, string grid, string column)
        {
            // Same as Column but for any named grid; used on popped windows before they are
            // closed.
            return Find<DataGridView>(form, grid).Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).ToList();
        }

        /// <summary>
        /// 打印替身写出的回单，按打印的先后，每张为 参数名 -> 值（"报表" 为报表文件）
        /// </summary>
        public static List<Dictionary<string, string>> Receipts()
        {
            if (!Directory.Exists(pubSetting.ReportPath)) return new List<Dictionary<string, string>>();
            // Orders files by the part of the name after the first '-'. Each non-empty line is
            // split at its first '=' into key and value, so values may themselves contain '='.
            return Directory.GetFiles(pubSetting.ReportPath).OrderBy(f => Path.GetFileName(f).Split('-')[1])
                .Select(f => File.ReadAllLines(f).Where(l => l != "").ToDictionary(l => l.Split('=')[0], l => l.Substring(l.IndexOf('=') + 1)))
                .ToList();
        }

        public static string Text(Form form, string control)
        {
            return Find<Control>(form, control).Text;
        }
    }

    /// <summary>
    /// 回答程序弹出的模态窗口：按顺序用排好的回答，没有排好的回答就关闭它；记下每个窗口的名字与文字
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        /// <summary>
        /// Setting DialogResult on a modal form ends its modal loop and closes it.
        /// </summary>
        public static readonly Action<Form> OK = f => f.DialogResult = DialogResult.OK;
        public static readonly Action<Form> Cancel = f => f.DialogResult = DialogResult.Cancel;
        public static readonly Action<Form> Yes = f => f.DialogResult = DialogResult.Yes;
        public static readonly Action<Form> No = f => f.DialogResult = DialogResult.No;

        /// <summary>
        /// A Forms timer ticks on the thread that created it, so it keeps firing while a modal
        /// dialog's message loop pumps on the STA test thread.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        private readonly HashSet<Form> seen = new HashSet<Form>();

        /// <summary>
        /// 弹出过的窗口，每个为 "窗口名|其中的文字"
        /// </summary>
        public readonly List<string> Shown = new List<string>();

        public Dialogs()
        {
            timer.Interval = 30;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Only visible modal forms are handled, so the non-modal form under test is
                    // skipped; seen.Add returns false for a form already answered, so a dialog
                    // that is still closing is not answered twice.
                    if (!form.Modal || !form.Visible || !seen.Add(form)) continue;
                    // A window with no queued answer gets Cancel, so an unexpected dialog is
                    // closed instead of blocking the test.
                    Shown.Add(form.Name + "|" + TextOf(form));
                    (answers.Count > 0 ? answers.Dequeue() : Cancel)(form);
                }
            };
            timer.Start();
        }

        public Dialogs Answer(params Action<Form>[] next)
        {
            // Answers queued across calls are used in order, one for each new modal window.
            foreach (Action<Form> answer in next) answers.Enqueue(answer);
            return this;
        }

        /// <summary>
        /// 在窗口的某个文本框中输入后按确定
        /// </summary>
        public static Action<Form> Enter(string textBox, string text)
        {
            return f => { Session.Find<TextBox>(f, textBox).Text = text; f.DialogResult = DialogResult.OK; };
        }

        public string Last
        {
            // Null until some window has been shown.
            get { return Shown.Count == 0 ? null : Shown[Shown.Count - 1]; }
        }

        private static string TextOf(Control control)
        {
            // Reads a private msgbox_text field when the control's type has one and uses it as the
            // message. Otherwise it takes the control's own text, except for forms and buttons,
            // and then appends child texts depth-first. For example, a form without the field
            // holding label "A" and button "OK" yields "A".
            object message = control.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(control);
            string texts = string.Join(" ", control.Controls.Cast<Control>().Select(TextOf).Where(t => t != ""));
            return ((message ?? (control is Form || control is ButtonBase ? "" : control.Text)) + " " + texts).Trim();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
