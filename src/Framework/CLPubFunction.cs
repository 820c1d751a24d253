/*
 * Provides message dialogs built in code, plus money helpers. The public ShowDlgForm overloads
 * fill in defaults and all end in the private overload. That overload lays out a fixed-size form
 * with a message label, an OK button and an optional Cancel button, and returns the pressed
 * button's DialogResult. CSPubFuntion appends errors to a log file and renders decimal amounts
 * either as uppercase Chinese money text or as two-decimal strings.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using pubField;

namespace CLPubFunction
{
    /// <summary>
    /// 公共提示对话框
    /// </summary>
    public class CSPubDialog
    {
        public DialogResult ShowDlgForm(string message)
        {
            return ShowDlgForm(message, pubDlgInfo.mt_Information);
        }

        public DialogResult ShowDlgForm(string message, pubDlgInfo.mt_Dlg_Type type)
        {
            return ShowDlgForm(message, type, "", pubDlgInfo.mt_Dlg_ButtonSet.mdb_OK);
        }

        /// <summary>
        /// defaultButton：默认（回车）按钮的序号，0 为第一个按钮
        /// </summary>
        public DialogResult ShowDlgForm(string message, pubDlgInfo.mt_Dlg_Type type, int defaultButton)
        {
            return ShowDlgForm(message, type, "", pubDlgInfo.mt_Dlg_ButtonSet.mdb_OK, defaultButton);
        }

        public DialogResult ShowDlgForm(string message, pubDlgInfo.mt_Dlg_Type type, string caption, pubDlgInfo.mt_Dlg_ButtonSet buttons)
        {
            return ShowDlgForm(message, type, caption, buttons, 0);
        }

        private DialogResult ShowDlgForm(string message, pubDlgInfo.mt_Dlg_Type type, string caption, pubDlgInfo.mt_Dlg_ButtonSet buttons, int defaultButton)
        {
            using (Form dialog = new Form())
            {
                dialog.Name = "FrmPubDialog";
                // An explicit caption wins; otherwise mt_Warning and mt_Agree get their own titles
                // and every other type gets the general one.
                dialog.Text = caption != "" ? caption : type == pubDlgInfo.mt_Warning ? "警告" : type == pubDlgInfo.mt_Agree ? "确认" : "提示";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterScreen;
                dialog.MinimizeBox = dialog.MaximizeBox = false;
                dialog.ClientSize = new Size(360, 130);
                Label label = new Label();
                label.Name = "lblMessage";
                label.Text = message;
                label.SetBounds(16, 16, 328, 64);
                dialog.Controls.Add(label);
                Button ok = new Button();
                ok.Name = "btnOK";
                ok.Text = "确定";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(270, 92, 75, 25);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                if (buttons == pubDlgInfo.mt_Dlg_ButtonSet.mdb_CANCEL_OK)
                {
                    Button cancel = new Button();
                    cancel.Name = "btnCancel";
                    cancel.Text = "取消";
                    cancel.DialogResult = DialogResult.Cancel;
                    cancel.SetBounds(185, 92, 75, 25);
                    dialog.Controls.Add(cancel);
                    dialog.CancelButton = cancel;
                    // Index 1 makes Enter press Cancel; it only takes effect with mdb_CANCEL_OK,
                    // since only that set adds a second button.
                    if (defaultButton == 1) dialog.AcceptButton = cancel;
                }
                // The using block disposes the form and its controls once the modal call returns.
                return dialog.ShowDialog();
            }
        }
    }

    /// <summary>
    /// 公共函数
    /// </summary>
    public class CSPubFuntion
    {
        /// <summary>
        /// 错误日志：写到程序目录下的 Log/error.log
        /// </summary>
        public static void LogError(string message, string detail)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            // Creates Log on first use; the call does nothing when the folder already exists.
            Directory.CreateDirectory(dir);
            File.AppendAllText(Path.Combine(dir, "error.log"),
                string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, message, detail, Environment.NewLine), Encoding.UTF8);
        }

        /// <summary>
        /// 金额转为中文大写，如 1234.5 为 壹仟贰佰叁拾肆元伍角整
        /// </summary>
        public string NumToChar(decimal num)
        {
            const string digits = "零壹贰叁肆伍陆柒捌玖";
            string[] units = { "", "拾", "佰", "仟" };
            string[] groups = { "", "万", "亿", "万" };
            string sign = num < 0 ? "负" : "";
            num = Math.Round(Math.Abs(num), 2);
            long yuan = (long)Math.Truncate(num);
            // Exact after rounding to two places, so 12.34 gives yuan 12 and cents 34; Math.Round
            // on decimal rounds half to even, so 0.125 becomes 0.12.
            int cents = (int)((num - yuan) * 100);
            // Zero returns before the sign is used, so -0.001 also gives the zero text.
            if (yuan == 0 && cents == 0) return "零元整";
            StringBuilder text = new StringBuilder(sign);
            string s = yuan.ToString();
            bool zero = false;
            for (int i = 0; i < s.Length && yuan > 0; i++)
            {
                int pos = s.Length - 1 - i;
                int d = s[i] - '0';
                if (d == 0)
                {
                    zero = true;
                }
                else
                {
                    // Runs of zeros only set the flag and emit a single 零 before the next non-zero
                    // digit: 100005 gives 壹拾万零伍元整.
                    if (zero) text.Append('零');
                    zero = false;
                    text.Append(digits[d]).Append(units[pos % 4]);
                }
                int start = Math.Max(0, i - 3);
                // A group mark is written only if the up to four digits ending here are not all
                // zero: for 100000000 the 亿 is written but the all-zero 0000 group skips 万, giving
                // 壹亿元整.
                if (pos % 4 == 0 && pos > 0 && s.Substring(start, i - start + 1).Trim('0') != "")
                    text.Append(groups[pos / 4 % 4]);
            }
            if (yuan > 0) text.Append('元');
            if (cents == 0) return text.Append('整').ToString();
            // With no 角, a 零 bridges yuan and 分 (1.05 gives 壹元零伍分), but a cents-only amount starts
            // directly (0.05 gives 伍分).
            if (cents / 10 > 0)
                text.Append(digits[cents / 10]).Append('角');
            else if (yuan > 0)
                text.Append('零');
            if (cents % 10 > 0)
                text.Append(digits[cents % 10]).Append('分');
            else
                text.Append('整');
            return text.ToString();
        }

        /// <summary>
        /// 金额格式化为两位小数，如 1234.5 为 1234.50
        /// </summary>
        public string FormatNumToCurrency(string num)
        {
            // decimal.Parse throws FormatException on text that is not a number; rounding is half
            // to even, so 1.005 gives 1.00.
            return Math.Round(decimal.Parse(num), 2).ToString("F2");
        }
    }
}
