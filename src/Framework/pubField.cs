using System;
using System.Configuration;
using System.IO;

namespace pubField
{
    /// <summary>
    /// 公共对话框的消息类型与按钮组合
    /// </summary>
    public class pubDlgInfo
    {
        public enum mt_Dlg_Type { Information, Warning, Agree }

        public enum mt_Dlg_ButtonSet { mdb_OK, mdb_CANCEL_OK }

        public const mt_Dlg_Type mt_Information = mt_Dlg_Type.Information;
        public const mt_Dlg_Type mt_Warning = mt_Dlg_Type.Warning;
        public const mt_Dlg_Type mt_Agree = mt_Dlg_Type.Agree;
    }

    /// <summary>
    /// 程序的设置（CheckTrans.exe.config 的 appSettings）
    /// </summary>
    public static class pubSetting
    {
        public static string ServerAddress = Read("ServerAddress", "127.0.0.1");
        public static int ServerPort = int.Parse(Read("ServerPort", "9100"));
        public static bool IsCme = bool.Parse(Read("IsCme", "false"));
        public static string ReportPath = Read("ReportPath", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Report"));

        private static string Read(string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }

    /// <summary>
    /// 数据文件的路径
    /// </summary>
    public static class pubDataPath
    {
        /// <summary>
        /// 从前置机接收的明细文件存放的目录（以目录分隔符结尾）
        /// </summary>
        public static string DetailPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Detail") + Path.DirectorySeparatorChar;

        /// <summary>
        /// 程序自带的数据文件（字段布局、交易属性）所在的目录
        /// </summary>
        public static string DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
    }
}
