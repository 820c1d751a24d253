/*
 * Gives forms the logged-in operator and transactions stamped with that operator's number from
 * DataPool. It also fetches a file from the front-end server by submitting a RecvFile transaction
 * and saving its Base64 payload.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CLNewStrQuery;
using TransStrategy;

namespace ICCPubForm
{
    /// <summary>
    /// 交易窗体的基类：创建交易、接收前置机的文件
    /// </summary>
    public class FrmBaseInherit : Form
    {
        /// <summary>
        /// 登录时放入 DataPool 的操作员信息
        /// </summary>
        public csDataImport ClientInfo
        {
            // Null before login; the stored object must be a csDataImport, or the cast throws.
            get { return (csDataImport)DataPool.DataPool.Instance.GetDatabyKey("ClientInfo"); }
        }

        public TransStrategyClass CreateTransStrategyInstance(string transCode)
        {
            return new TransStrategyClass(transCode);
        }

        /// <summary>
        /// 交易由当前登录的操作员发起
        /// </summary>
        public void InitTransAttribute(TransStrategyClass trans)
        {
            trans.OpNo = ClientInfo == null ? "" : ClientInfo.GetFieldByName("OpNo");
        }

        /// <summary>
        /// 从前置机接收文件 serverFile，存为 localPath
        /// </summary>
        public bool RecvFile(string serverFile, string localPath)
        {
            TransStrategyClass trans = CreateTransStrategyInstance("RecvFile");
            InitTransAttribute(trans);
            trans.MakePackage();
            trans.OperXmlObj.insertXmlNode("/ap/Cme/FileName", serverFile, OperClass.InsertModeType.InsertAsLastChild);
            // The package is already built above, so the delegate just returns true, which stops
            // Submit from rebuilding it and losing FileName.
            trans.DegMakePackage = () => true;
            if (!trans.Submit())
                return false;
            // localPath needs a directory part: for a bare file name GetDirectoryName returns an
            // empty string, which CreateDirectory rejects.
            Directory.CreateDirectory(Path.GetDirectoryName(localPath));
            // A response without FileData yields ErrorText, which is not Base64, so the decode
            // throws FormatException.
            File.WriteAllBytes(localPath, Convert.FromBase64String(trans.OperXmlObj.getXmlNodeText("/ap/Cme/FileData")));
            return true;
        }
    }

    public static class ReportFactory
    {
        public static PublicClass.IReportBuilder CreateReportBuilder()
        {
            return new ReportPrinter.TextReportBuilder();
        }
    }
}
