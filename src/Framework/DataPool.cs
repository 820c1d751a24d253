/*
 * Keeps one process-wide store of named objects, such as the logged-in operator's ClientInfo,
 * which forms and transactions read by key.
 */
using System.Collections.Generic;

namespace DataPool
{
    /// <summary>
    /// 程序内共享的数据（如登录后的 ClientInfo）
    /// </summary>
    public class DataPool
    {
        private static readonly DataPool instance = new DataPool();
        private readonly Dictionary<string, object> datas = new Dictionary<string, object>();

        public static DataPool Instance
        {
            get { return instance; }
        }

        public object GetDatabyKey(string key)
        {
            object data;
            // A missing key gives null rather than throwing; SetDatabyKey replaces any existing
            // value.
            return datas.TryGetValue(key, out data) ? data : null;
        }

        public void SetDatabyKey(string key, object data)
        {
            datas[key] = data;
        }
    }
}
