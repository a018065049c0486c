/*
 * Makes sure a slash-separated element path exists under an element by creating any missing
 * elements, and returns the deepest element.
 */
using System.Xml;

namespace PelraVio
{
    internal class XmlUtil
    {
        #region Methods
        private static XmlElement makeXPath(XmlElement parent, string xpath)
        {
            return makeXPath(parent.OwnerDocument, parent, xpath);
        }

        /// <summary>
        /// Handles one segment per call: trims slashes, selects or appends the first child, then
        /// recurses on the rest; e.g. "a/b" reuses an existing a and appends b, and an empty path
        /// returns parent.
        /// </summary>
        private static XmlElement makeXPath(XmlDocument doc, XmlElement parent, string xpath)
        {
            string trim_xpath = xpath.Trim(new char[] { '/' });
            string[] splits = trim_xpath.Split(new char[] { '/' });
            string firstNodeName = (splits.Length == 0) ? null : splits[0];
            if (string.IsNullOrEmpty(firstNodeName)) { return parent; }
            XmlNode node = parent.SelectSingleNode(firstNodeName);
            if (node == null) { node = parent.AppendChild(doc.CreateElement(firstNodeName)); }
            string childXPath = string.Join("/", splits, 1, splits.Length - 1);
            return makeXPath(doc, node as XmlElement, childXPath);
        }

        public static XmlElement CheckExist(XmlElement xml,string xmlPath)
        {
            return makeXPath(xml, xmlPath);
        }
        #endregion
    }
}
