// Stands in for Office's object model (NetOffice wrapper), written from the project's callers:
// one custom XML part: an XmlDocument queried and edited through CustomXMLNode.
using System;
using System.Xml;

namespace NetOffice.OfficeApi
{
    public class CustomXMLPart : COMObject
    {
        private readonly CustomXMLParts parts;
        internal readonly XmlDocument doc = new XmlDocument();

        internal CustomXMLPart(CustomXMLParts parts, bool builtIn)
        {
            this.parts = parts;
            Parent = parts.owner;
            BuiltIn = builtIn;
            Id = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
        }

        public string Id { get; internal set; }
        public bool BuiltIn { get; internal set; }
        public string NamespaceURI => doc.DocumentElement?.NamespaceURI ?? "";
        public string XML => doc.OuterXml;
        public CustomXMLNode DocumentElement => CustomXMLNode.Wrap(this, doc.DocumentElement);

        public bool LoadXML(string XML)
        {
            doc.LoadXml(XML.Trim());
            parts.Changed();
            return true;
        }

        public CustomXMLNode SelectSingleNode(string XPath) => CustomXMLNode.Wrap(this, doc.SelectSingleNode(XPath));
        public CustomXMLNodes SelectNodes(string XPath) => new CustomXMLNodes(this, doc.SelectNodes(XPath));

        public void Delete()
        {
            parts.list.Remove(this);
            parts.Changed();
        }

        /// <summary>
        /// Office's part raises NodeAfterInsert, NodeAfterDelete and NodeAfterReplace events; this
        /// stub has none, and an edit at most marks its workbook unsaved.
        /// </summary>
        internal void Changed() => parts.Changed();
    }
}
