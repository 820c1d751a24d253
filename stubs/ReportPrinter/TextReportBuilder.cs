// Stand-in for the report renderer and the receipt printer: each receipt (its layout name and every
// parameter, a parameter added twice keeping the last value) is written as a text file into the folder
// of the ReportPath setting; ShowReport also shows that text in a window.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PublicClass;

namespace ReportPrinter
{
    public class TextReportBuilder : IReportBuilder
    {
        private static int printed;
        private readonly List<string> names = new List<string>();
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public string ReportFile { get; set; }

        public void AddParameter(string name, string value)
        {
            if (!values.ContainsKey(name)) names.Add(name);
            values[name] = value;
        }

        public void PrintReport()
        {
            Write();
        }

        private string Write()
        {
            StringBuilder text = new StringBuilder("报表=" + ReportFile + Environment.NewLine);
            foreach (string name in names)
                text.Append(name).Append('=').Append(values[name]).Append(Environment.NewLine);
            Directory.CreateDirectory(pubField.pubSetting.ReportPath);
            string file = string.Format("{0:yyyyMMddHHmmss}-{1:D4}-{2}.txt", DateTime.Now, ++printed, Path.GetFileNameWithoutExtension(ReportFile));
            File.WriteAllText(Path.Combine(pubField.pubSetting.ReportPath, file), text.ToString(), Encoding.UTF8);
            return text.ToString();
        }

        public void ShowReport(bool modal)
        {
            string text = Write();
            Form frm = new Form();
            frm.Name = "FrmReport";
            frm.Text = ReportFile;
            frm.ClientSize = new Size(480, 420);
            frm.StartPosition = FormStartPosition.CenterScreen;
            TextBox txt = new TextBox();
            txt.Name = "txtReport";
            txt.Multiline = true;
            txt.ReadOnly = true;
            txt.ScrollBars = ScrollBars.Vertical;
            txt.Dock = DockStyle.Fill;
            txt.Text = text;
            frm.Controls.Add(txt);
            if (modal)
                frm.ShowDialog();
            else
                frm.Show();
        }
    }
}
