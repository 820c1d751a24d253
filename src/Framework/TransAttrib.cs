/*
 * Looks up a transaction's name and batch and receipt flags from TransAttrib.txt, which the first
 * constructor call reads into a static cache keyed by code.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TransAttrib
{
    /// <summary>
    /// 交易属性：名称、批量标志、回单标志，读自 Data/TransAttrib.txt
    /// </summary>
    public class Trans
    {
        private static Dictionary<string, string[]> attribs;

        public Trans(string transCode)
        {
            if (attribs == null)
            {
                attribs = new Dictionary<string, string[]>();
                foreach (string line in File.ReadAllLines(Path.Combine(pubField.pubDataPath.DataPath, "TransAttrib.txt"), Encoding.UTF8))
                {
                    if (line.Trim() == "" || line.StartsWith("#")) continue;
                    string[] parts = line.Split('|');
                    // Lines are code|name|batch|report, and only "1" sets a flag; a repeated code
                    // keeps its last line, and a line that is looked up needs at least four
                    // fields.
                    attribs[parts[0]] = parts;
                }
            }
            string[] attrib;
            // The null check matters because Dictionary throws on a null key; unknown or null
            // codes use the code as the name and leave both flags false.
            if (transCode != null && attribs.TryGetValue(transCode, out attrib))
            {
                TransName = attrib[1];
                BatchFlag = attrib[2] == "1";
                ReportFlag = attrib[3] == "1";
            }
            else
            {
                TransName = transCode;
            }
        }

        public string TransName { get; private set; }

        public bool BatchFlag { get; private set; }

        public bool ReportFlag { get; private set; }
    }
}
