/*
 * Declares the report builder contract (file, named parameters, show or print) and a helper that
 * reads a whole file as UTF-8.
 */
using System.IO;
using System.Text;

namespace PublicClass
{
    /// <summary>
    /// 回单报表的生成器
    /// </summary>
    public interface IReportBuilder
    {
        string ReportFile { get; set; }

        void AddParameter(string name, string value);

        void ShowReport(bool modal);

        void PrintReport();
    }

    public static class FileHelper
    {
        public static string ReadAllText(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }
    }
}
