/*
 * Runs one request-response exchange with the front-end server. Submit builds the request through
 * DegMakePackage, or MakePackage when the delegate is null, and sends its XML over TCP. It parses
 * the reply into the same OperXmlObj and loads the reply's Records into a new csDataImport using
 * the request's transaction code. RespCode and RespInfo read whatever document is current, so they
 * describe the response only after Submit.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using CLNewStrQuery;
using OperClass;
using pubField;

namespace TransStrategy
{
    public class TransClass
    {
        public delegate bool DegTransMethod();
    }

    /// <summary>
    /// 一笔交易：组装报文，发送到前置机（地址见程序设置），把应答解包到 OperXmlObj 与 CsDataImportObj
    /// </summary>
    public class TransStrategyClass : TransClass
    {
        public TransStrategyClass(string transCode)
        {
            TransCode = transCode;
            OperXmlObj = new OperXml();
            CsDataImportObj = new csDataImport();
        }

        public string TransCode { get; set; }

        /// <summary>
        /// 发起交易的操作员
        /// </summary>
        public string OpNo { get; set; }

        /// <summary>
        /// 组包时是请求报文，提交后是应答报文
        /// </summary>
        public OperXml OperXmlObj { get; set; }

        /// <summary>
        /// 应答中的数据行
        /// </summary>
        public csDataImport CsDataImportObj { get; set; }

        /// <summary>
        /// 组包方法，为空时用 MakePackage
        /// </summary>
        public DegTransMethod DegMakePackage { get; set; }

        public string RespCode
        {
            get { return OperXmlObj.getXmlNodeText("/ap/RespCode"); }
        }

        public string RespInfo
        {
            get { return OperXmlObj.getXmlNodeText("/ap/RespInfo"); }
        }

        /// <summary>
        /// 组装标准报文：报文头与空的 Cme 报文体
        /// </summary>
        public bool MakePackage()
        {
            OperXmlObj = new OperXml();
            // Resets the document to the template, so anything added before is lost; a null OpNo
            // becomes empty.
            OperXmlObj.StringToXml("<ap><CCTransCode/><OpNo/><ReqDate/><ReqTime/><Cme/></ap>");
            OperXmlObj.updateXmlNode("/ap/CCTransCode", TransCode);
            OperXmlObj.updateXmlNode("/ap/OpNo", OpNo ?? "");
            OperXmlObj.updateXmlNode("/ap/ReqDate", DateTime.Now.ToString("yyyyMMdd"));
            OperXmlObj.updateXmlNode("/ap/ReqTime", DateTime.Now.ToString("HHmmss"));
            return true;
        }

        /// <summary>
        /// 组包、发送并解包；应答码 0000 或 0002（已受理，主机结果待定）为成功
        /// </summary>
        public bool Submit()
        {
            if (!(DegMakePackage ?? MakePackage)())
                return false;
            // Read before the reply replaces the document, since this code selects the row layout.
            string code = OperXmlObj.getXmlNodeText("/ap/CCTransCode");
            try
            {
                OperXmlObj.StringToXml(Send(OperXmlObj.ToString()));
            }
            catch (Exception ex)
            {
                // Any failure in connecting, sending, reading or parsing becomes a local response
                // with code 9998 and the exception message, so callers see an ordinary failed
                // result.
                OperXmlObj.StringToXml("<ap><RespCode>9998</RespCode><RespInfo/></ap>");
                OperXmlObj.updateXmlNode("/ap/RespInfo", "与前置机通讯失败：" + ex.Message);
            }
            CsDataImportObj = new csDataImport();
            CsDataImportObj.Load(code, OperXmlObj.SelectNode("/ap/Records"));
            // 0000 and 0002 count as success; 9998, any other code or a missing code gives false.
            return RespCode == "0000" || RespCode == "0002";
        }

        private static string Send(string request)
        {
            using (TcpClient client = new TcpClient(pubSetting.ServerAddress, pubSetting.ServerPort))
            {
                NetworkStream stream = client.GetStream();
                byte[] data = Encoding.UTF8.GetBytes(request);
                stream.Write(data, 0, data.Length);
                // Closing the send side marks the end of the request; ReadToEnd then waits until
                // the server closes the connection.
                client.Client.Shutdown(SocketShutdown.Send);
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                    return reader.ReadToEnd();
            }
        }
    }
}
