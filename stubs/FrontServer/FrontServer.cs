// Stand-in for the front-end server (前置机) that the client sends every transaction to; it keeps its
// state in memory, read from a data file at its start.
//
// Usage: mono FrontServer.exe PORT DATAFILE LAYOUTFILE
//   PORT       TCP port on 127.0.0.1 (0 = any free port; the bound port is printed)
//   DATAFILE   operators, transactions and detail records (format: see the comment at the top of
//              example-data.txt); files named by OriginalFile and asked for by RecvFile are read
//              from the folder of this file
//   LAYOUTFILE the client's src/Data/Layouts.txt: rows are answered positionally in these layouts
// One request per connection: the client writes UTF-8 XML and half-closes; the server answers
// UTF-8 XML and closes. Approvals and refusals change the in-memory state only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace FrontServer
{
    public class FrontServer
    {
        /// <summary>One record of the data file (or one made up for an answer): fields by name.</summary>
        private class Rec
        {
            public readonly Dictionary<string, string> F = new Dictionary<string, string>();
            public int Done; // custody reviews done so far
            public string this[string name]
            {
                get { string v; return F.TryGetValue(name, out v) ? v : ""; }
                set { F[name] = value; }
            }
        }

        /// <summary>A refused request: answered with RespCode 9999 and the message as RespInfo.</summary>
        private class Refused : Exception
        {
            public Refused(string message) : base(message) { }
        }

        /// <summary>What a handler answers, before it is written as XML.</summary>
        private class Answer
        {
            public string Code = "0000", Info = "交易成功";
            public readonly List<KeyValuePair<string, string>> Cme = new List<KeyValuePair<string, string>>();
            public readonly List<KeyValuePair<string, string>> Channel = new List<KeyValuePair<string, string>>();
            public string Layout;   // set when the answer carries rows
            public List<Rec> Rows;
            public void Add(string name, string value) { Cme.Add(new KeyValuePair<string, string>(name, value)); }
        }

        private static readonly UTF8Encoding Utf8 = new UTF8Encoding(false);

        private readonly string dataDir;
        private readonly DateTime startDay = DateTime.Today;
        private readonly Dictionary<string, List<string>> layouts = new Dictionary<string, List<string>>();
        private readonly List<Rec> operators = new List<Rec>();
        private readonly List<Rec> trans = new List<Rec>();
        private readonly List<Rec> details = new List<Rec>();
        private readonly Dictionary<string, List<Rec>> history = new Dictionary<string, List<Rec>>();
        private readonly object gate = new object();
        private int journal;
        private TcpListener listener;
        private Thread acceptThread;
        private volatile bool running;

        public FrontServer(string dataFile, string layoutFile)
        {
            dataDir = Path.GetDirectoryName(Path.GetFullPath(dataFile));
            LoadLayouts(layoutFile);
            LoadData(dataFile);
        }

        /// <summary>Binds 127.0.0.1:port (0 = any free port), serves in the background, returns the bound port.</summary>
        public int Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            running = true;
            acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "FrontServer" };
            acceptThread.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            running = false;
            if (listener != null) listener.Stop();
            if (acceptThread != null) acceptThread.Join(2000);
        }

        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: mono FrontServer.exe PORT DATAFILE LAYOUTFILE");
                return 2;
            }
            FrontServer server = new FrontServer(args[1], args[2]);
            int port = server.Start(int.Parse(args[0]));
            Console.WriteLine("FrontServer listening on 127.0.0.1:" + port);
            Console.Out.Flush();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        // ---------------------------------------------------------------- files

        private void LoadLayouts(string layoutFile)
        {
            List<string> current = null;
            foreach (string raw in File.ReadAllLines(layoutFile, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = new List<string>();
                    layouts[line.Substring(1, line.Length - 2).Trim()] = current;
                }
                else if (current != null)
                {
                    int bar = line.IndexOf('|');
                    current.Add((bar < 0 ? line : line.Substring(0, bar)).Trim());
                }
            }
        }

        private void LoadData(string dataFile)
        {
            Rec current = null;
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(dataFile, Encoding.UTF8))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string kind = line.Substring(1, line.Length - 2).Trim().ToLowerInvariant();
                    current = new Rec();
                    if (kind == "operator") operators.Add(current);
                    else if (kind == "trans") trans.Add(current);
                    else if (kind == "detail") details.Add(current);
                    else throw new FormatException(dataFile + ":" + lineNo + ": unknown block " + line);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (current == null || eq <= 0)
                    throw new FormatException(dataFile + ":" + lineNo + ": expected [block] or Name=Value");
                current[line.Substring(0, eq).Trim()] = DayValue(line.Substring(eq + 1).Trim());
            }
            foreach (Rec op in operators) op["AuditWeight"] = op["Level"];
            foreach (Rec r in trans)
            {
                r["Mode"] = r["Mode"] == "" ? "normal" : r["Mode"].ToLowerInvariant();
                if (r["Status"] == "") r["Status"] = "1";
                if (r["CheckFlag"] == "") r["CheckFlag"] = "0";
                if (r["Reserve2"] == "") r["Reserve2"] = "0";
                r.Done = ToInt(r["Done"], 0);
            }
        }

        /// <summary>"today" / "today-N" become yyyyMMdd of the start day (less N days); other values stay.</summary>
        private string DayValue(string v)
        {
            if (v == "today") return startDay.ToString("yyyyMMdd");
            int n;
            if (v.StartsWith("today-") && int.TryParse(v.Substring(6), out n))
                return startDay.AddDays(-n).ToString("yyyyMMdd");
            return v;
        }

        // ---------------------------------------------------------------- connections

        private void AcceptLoop()
        {
            while (running)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { if (!running) return; continue; }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    MemoryStream request = new MemoryStream();
                    stream.CopyTo(request);
                    string answer;
                    lock (gate) answer = Handle(Utf8.GetString(request.ToArray()));
                    byte[] bytes = Utf8.GetBytes(answer);
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Flush();
                    client.Client.Shutdown(SocketShutdown.Send);
                }
            }
            catch (Exception) { /* the client went away: nothing to answer */ }
        }

        // ---------------------------------------------------------------- requests

        private string Handle(string text)
        {
            string code = "";
            Answer a = new Answer();
            try
            {
                XmlDocument req = new XmlDocument();
                req.LoadXml(text.TrimStart('\uFEFF'));
                code = Text(req, "/ap/CCTransCode");
                Dispatch(code, Text(req, "/ap/OpNo"), req, a);
            }
            catch (Refused ex) { a = new Answer { Code = "9999", Info = ex.Message }; }
            catch (XmlException ex) { a = new Answer { Code = "9999", Info = "报文格式错误：" + ex.Message }; }
            catch (Exception ex) { a = new Answer { Code = "9999", Info = "处理出错：" + ex.Message }; }
            return Render(code, a);
        }

        private void Dispatch(string code, string opNo, XmlDocument req, Answer a)
        {
            switch (code)
            {
                case "LOGIN":
                    a.Info = "登录成功";
                    Rows(a, "LOGIN", new List<Rec> { Operator(opNo) });
                    break;

                case "CQLT11":
                {
                    Rec op = Operator(opNo);
                    string start = Field(req, "StartDate"), end = Field(req, "EndDate"), flag = Field(req, "CheckFlag");
                    a.Add("CheckLevel", op["Level"]);
                    Rows(a, "CQLT11", trans.Where(r => r["Mode"] == "normal" && r["CheckFlag"] == flag && Pending(r)
                        && (start == "" || string.CompareOrdinal(r["InputDate"], start) >= 0)
                        && (end == "" || string.CompareOrdinal(r["InputDate"], end) <= 0)).ToList());
                    break;
                }

                case "CDLT01":
                {
                    Rec op = Operator(opNo);
                    Rec r = PendingRecord(Field(req, "SerialNo"), "normal");
                    int w = ToInt(op["Level"], 0);
                    if (w < 1 || w > 3) throw new Refused("该操作员没有复核权限");
                    string[] parts = r["CheckLevel"].Split(',');
                    int[] counts = new int[3];
                    if (parts.Length != 3 || !parts.Select((p, i) => int.TryParse(p.Trim(), out counts[i])).All(ok => ok))
                        throw new Refused("该业务的复核级别数据有误：" + r["CheckLevel"]);
                    if (counts[w - 1] <= 0) throw new Refused("该业务不需要本级复核");
                    for (int j = 0; j < w - 1; j++)
                        if (counts[j] > 0) throw new Refused("该业务需要低级别先复核");
                    counts[w - 1]--;
                    r["CheckLevel"] = string.Join(",", counts);
                    Log(r, opNo, "复核通过", "第" + w + "级复核");
                    if (counts.All(c => c == 0)) Complete(r, a);
                    else a.Info = "复核成功";
                    a.Add("CheckStatus", r["Status"]);
                    break;
                }

                case "CDLT02":
                case "C315":
                {
                    Rec r = PendingRecord(Field(req, "SerialNo"), code == "C315" ? "cme" : "normal");
                    string reason = Field(req, "RefuseReason");
                    r["Status"] = "9";
                    r["RefuseReason"] = reason;
                    Log(r, opNo, "拒绝", reason);
                    a.Info = "拒绝成功";
                    a.Add("CheckStatus", r["Status"]);
                    break;
                }

                case "CQLT14":
                {
                    string serial = Field(req, "SerialNo");
                    Rec r = Find(serial);
                    if (r == null) throw new Refused("业务流水号不存在：" + serial);
                    List<Rec> steps = new List<Rec> { Step(r, r["OpNo"], "录入", r["InputDate"], r["InputTime"], "") };
                    List<Rec> done;
                    if (history.TryGetValue(serial, out done)) steps.AddRange(done);
                    for (int i = 0; i < steps.Count; i++) steps[i]["Step"] = (i + 1).ToString();
                    Rows(a, "CQLT14", steps);
                    break;
                }

                case "CQLT20":
                {
                    string serial = Field(req, "SerialNo");
                    Rows(a, "CQLT20", details.Where(d => d["Parent"] == serial).ToList());
                    break;
                }

                case "C308":
                    Rows(a, "C308", trans.Where(r => r["Mode"] == "cme" && Pending(r)).ToList());
                    break;

                case "C302":
                {
                    Rec op = Operator(opNo);
                    Rec r = PendingRecord(Field(req, "SerialNo"), "cme");
                    int w = ToInt(op["Level"], 0);
                    if (r["CheckFlag"] == "1" && ToInt(r["CurLevel"], -1) != w)
                        throw new Refused("该业务当前覆核级别为" + r["CurLevel"] + "，不是本操作员的级别");
                    r.Done++;
                    r["CheckFlag"] = "1";
                    Log(r, opNo, "复核通过", "第" + w + "级复核");
                    if (r.Done >= ToInt(r["AuditLevels"], 1)) Complete(r, a);
                    else
                    {
                        r["CurLevel"] = (ToInt(r["CurLevel"], 0) + 1).ToString();
                        a.Info = "复核成功";
                    }
                    a.Add("CheckStatus", r["Status"]);
                    a.Channel.Add(new KeyValuePair<string, string>("AccDate", r["AccDate"] != "" ? r["AccDate"] : DateTime.Now.ToString("yyyyMMdd")));
                    a.Channel.Add(new KeyValuePair<string, string>("JrnNo", DateTime.Now.ToString("yyyyMMdd") + (++journal).ToString("D6")));
                    break;
                }

                case "C301":
                {
                    string serial = Field(req, "SerialNo");
                    Rec r = Find(serial);
                    if (r == null) throw new Refused("业务流水号不存在：" + serial);
                    if (r["OriginalFile"] != "")
                    {
                        a.Add("FileFlag", "1");
                        a.Add("BatchFileName", r["OriginalFile"]);
                    }
                    else
                    {
                        a.Add("FileFlag", "0");
                        a.Add("RespPrvData", r["Original"]);
                    }
                    break;
                }

                case "RecvFile":
                {
                    string name = Field(req, "FileName");
                    if (name == "" || name == "." || name == ".." || name.IndexOfAny(new[] { '/', '\\', ':' }) >= 0
                        || name != Path.GetFileName(name))
                        throw new Refused("文件名不合法：" + name);
                    string path = Path.Combine(dataDir, name);
                    if (!File.Exists(path)) throw new Refused("文件不存在：" + name);
                    a.Add("FileName", name);
                    a.Add("FileData", Convert.ToBase64String(File.ReadAllBytes(path)));
                    break;
                }

                default:
                    throw new Refused("不支持的交易码：" + code);
            }
        }

        // ---------------------------------------------------------------- helpers

        private static string Text(XmlDocument doc, string xpath)
        {
            XmlNode n = doc.SelectSingleNode(xpath);
            return n == null ? "" : n.InnerText.Trim();
        }

        /// <summary>A request field: /ap/Cme/NAME, or else the first NAME element anywhere in the request.</summary>
        private static string Field(XmlDocument req, string name)
        {
            XmlNode n = req.SelectSingleNode("/ap/Cme/" + name) ?? req.SelectSingleNode("//" + name);
            return n == null ? "" : n.InnerText.Trim();
        }

        private static int ToInt(string s, int fallback)
        {
            int v;
            return int.TryParse(s.Trim(), out v) ? v : fallback;
        }

        private static bool Pending(Rec r) { return r["Status"] != "4" && r["Status"] != "9"; }

        private Rec Find(string serial)
        {
            return serial == "" ? null : trans.FirstOrDefault(r => r["SerialNo"] == serial);
        }

        private Rec PendingRecord(string serial, string mode)
        {
            Rec r = Find(serial);
            if (r == null || r["Mode"] != mode || !Pending(r))
                throw new Refused("没有待复核的业务：" + serial);
            return r;
        }

        private Rec Operator(string opNo)
        {
            Rec op = operators.FirstOrDefault(o => o["OpNo"] == opNo);
            if (op == null) throw new Refused("操作员不存在：" + opNo);
            return op;
        }

        /// <summary>Marks a record complete; the answer code is the record's HostResp, else 0000.</summary>
        private static void Complete(Rec r, Answer a)
        {
            r["Status"] = "4";
            a.Code = r["HostResp"] == "" ? "0000" : r["HostResp"];
            a.Info = a.Code == "0000" ? "复核成功" : a.Code == "0002" ? "复核成功，等待主机处理结果" : "复核完成，主机返回" + a.Code;
        }

        private static Rec Step(Rec r, string opNo, string action, string date, string time, string info)
        {
            Rec s = new Rec();
            s["SerialNo"] = r["SerialNo"];
            s["OpNo"] = opNo;
            s["Action"] = action;
            s["ProcDate"] = date;
            s["ProcTime"] = time;
            s["Info"] = info;
            return s;
        }

        private void Log(Rec r, string opNo, string action, string info)
        {
            List<Rec> list;
            if (!history.TryGetValue(r["SerialNo"], out list)) history[r["SerialNo"]] = list = new List<Rec>();
            DateTime now = DateTime.Now;
            list.Add(Step(r, opNo, action, now.ToString("yyyyMMdd"), now.ToString("HHmmss"), info));
        }

        private void Rows(Answer a, string layout, List<Rec> rows)
        {
            if (!layouts.ContainsKey(layout)) throw new Refused("布局文件中没有 [" + layout + "]");
            a.Layout = layout;
            a.Rows = rows;
        }

        private string Render(string code, Answer a)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement ap = doc.CreateElement("ap");
            doc.AppendChild(ap);
            DateTime now = DateTime.Now;
            Add(ap, "CCTransCode", code);
            Add(ap, "RespCode", a.Code);
            Add(ap, "RespInfo", a.Info);
            Add(ap, "RespDate", now.ToString("yyyyMMdd"));
            Add(ap, "RespTime", now.ToString("HHmmss"));
            XmlElement cme = Add(ap, "Cme", null);
            foreach (KeyValuePair<string, string> kv in a.Cme) Add(cme, kv.Key, kv.Value);
            if (a.Channel.Count > 0)
            {
                XmlElement channel = Add(ap, "Channel", null);
                foreach (KeyValuePair<string, string> kv in a.Channel) Add(channel, kv.Key, kv.Value);
            }
            if (a.Rows != null)
            {
                XmlElement records = Add(ap, "Records", null);
                List<string> fields = layouts[a.Layout];
                foreach (Rec r in a.Rows)
                {
                    XmlElement row = Add(records, "Row", null);
                    foreach (string name in fields) Add(row, "F", r[name]);
                }
            }
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + doc.OuterXml;
        }

        private static XmlElement Add(XmlElement parent, string name, string value)
        {
            XmlElement e = parent.OwnerDocument.CreateElement(name);
            if (value != null) e.InnerText = value;
            parent.AppendChild(e);
            return e;
        }
    }
}
