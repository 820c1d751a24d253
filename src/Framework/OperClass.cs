/*
 * Wraps one XmlDocument for reading and writing messages by XPath. StringToXml swaps in a parsed
 * document, and getXmlNodeText reads a node or returns fixed text when it is missing.
 * updateXmlNode changes existing nodes only, while insertXmlNode creates a new element under an
 * existing parent.
 */
using System.Xml;

namespace OperClass
{
    /// <summary>
    /// 插入节点的位置
    /// </summary>
    public enum InsertModeType
    {
        /// <summary>插在同名的最后一个节点之后，没有同名节点时作为最后一个子节点</summary>
        GoToNextOneNode,
        /// <summary>作为父节点的最后一个子节点</summary>
        InsertAsLastChild,
        /// <summary>作为父节点的第一个子节点</summary>
        Child
    }

    /// <summary>
    /// 报文（xml）的读写
    /// </summary>
    public class OperXml
    {
        /// <summary>
        /// 节点不存在时 getXmlNodeText 返回的文字
        /// </summary>
        public static readonly string ErrorText = "<节点不存在>";

        private XmlDocument doc = new XmlDocument();

        public void StringToXml(string xml)
        {
            // Parses into a new document first, so invalid XML throws and leaves the current
            // document unchanged.
            XmlDocument newDoc = new XmlDocument();
            newDoc.LoadXml(xml);
            doc = newDoc;
        }

        public string getXmlNodeText(string path)
        {
            XmlNode node = doc.SelectSingleNode(path);
            return node == null ? ErrorText : node.InnerText;
        }

        public bool updateXmlNode(string path, string value)
        {
            XmlNode node = doc.SelectSingleNode(path);
            if (node == null) return false;
            node.InnerText = value;
            return true;
        }

        public bool insertXmlNode(string path, string value, InsertModeType mode)
        {
            // The path must contain '/': "/ap/Cme/StartDate" gives parent /ap/Cme and a new
            // StartDate element; when the parent is not found nothing is added and the method
            // returns false.
            int split = path.LastIndexOf('/');
            XmlNode parent = doc.SelectSingleNode(path.Substring(0, split));
            if (parent == null) return false;
            XmlElement node = doc.CreateElement(path.Substring(split + 1));
            node.InnerText = value;
            XmlNodeList sameNodes = parent.SelectNodes(node.Name);
            // If Cme already holds StartDate followed by other elements, GoToNextOneNode places a
            // second StartDate directly after the first, whereas InsertAsLastChild places it after
            // all of them.
            if (mode == InsertModeType.Child)
                parent.PrependChild(node);
            else if (mode == InsertModeType.GoToNextOneNode && sameNodes.Count > 0)
                parent.InsertAfter(node, sameNodes[sameNodes.Count - 1]);
            else
                parent.AppendChild(node);
            return true;
        }

        public XmlNode SelectNode(string path)
        {
            return doc.SelectSingleNode(path);
        }

        public override string ToString()
        {
            return doc.OuterXml;
        }
    }
}
