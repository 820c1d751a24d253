using System;
using System.Windows.Forms;
using AbcCmp.BusinessObjects.Login;
using CLPubFunction;
using pubField;

namespace CheckTrans
{
    static class Program
    {
        /// <summary>
        /// CheckTrans.exe 操作员号 [group]：操作员签到后打开交易复核窗口，带 group 时打开组交易复核窗口
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            if (args.Length == 0)
            {
                Console.Error.WriteLine("用法：CheckTrans.exe 操作员号 [group]");
                return;
            }
            LoginBO login = new LoginBO(args[0]);
            if (!login.Execute())
            {
                new CSPubDialog().ShowDlgForm(login.ResponseInfo, pubDlgInfo.mt_Warning);
                return;
            }
            DataPool.DataPool.Instance.SetDatabyKey("ClientInfo", login.ResponseData);
            Application.Run(args.Length > 1 && args[1] == "group" ? (Form)new FrmGrpCheckTrans() : new FrmCheckTrans());
        }
    }
}
