// Stands in for Office's object model (NetOffice wrapper), written from the project's callers:
// a node of a custom XML part, over System.Xml's XmlNode.
using System.Xml;
using NetOffice.OfficeApi.Enums;

namespace NetOffice.OfficeApi
{
    public class CustomXMLNode : COMObject
    {
        private readonly CustomXMLPart part;
        internal readonly XmlNode node;

        private CustomXMLNode(CustomXMLPart part, XmlNode node)
        {
            this.part = part;
            this.node = node;
            Parent = part;
        }

        internal static CustomXMLNode Wrap(CustomXMLPart part, XmlNode node) => node == null ? null : new CustomXMLNode(part, node);

        public string BaseName => node.LocalName;
        public string NamespaceURI => node.NamespaceURI;
        public string XML => node.OuterXml;
        public MsoCustomXMLNodeType NodeType
        {
            get
            {
                switch (node.NodeType)
                {
                    case XmlNodeType.Attribute: return MsoCustomXMLNodeType.msoCustomXMLNodeAttribute;
                    case XmlNodeType.Text: return MsoCustomXMLNodeType.msoCustomXMLNodeText;
                    case XmlNodeType.CDATA: return MsoCustomXMLNodeType.msoCustomXMLNodeCData;
                    case XmlNodeType.Comment: return MsoCustomXMLNodeType.msoCustomXMLNodeComment;
                    case XmlNodeType.ProcessingInstruction: return MsoCustomXMLNodeType.msoCustomXMLNodeProcessingInstruction;
                    case XmlNodeType.Document: return MsoCustomXMLNodeType.msoCustomXMLNodeDocument;
                    default: return MsoCustomXMLNodeType.msoCustomXMLNodeElement;
                }
            }
        }
        public bool HasChildNodes() => node.HasChildNodes;

        /// <summary>The text of an element, or the value of an attribute/text node.</summary>
        public string NodeValue
        {
            get { return node is XmlElement || node is XmlDocument ? node.InnerText : node.Value; }
            set { Set(value); }
        }

        public string Text
        {
            get { return node.InnerText; }
            set { Set(value); }
        }

        private void Set(string value)
        {
            if (node is XmlElement)
                node.InnerText = value ?? "";
            else
                node.Value = value;
            part.Changed();
        }

        public CustomXMLNode ParentNode => Wrap(part, node is XmlAttribute a ? a.OwnerElement : node.ParentNode is XmlDocument ? null : node.ParentNode);
        public CustomXMLNode FirstChild => Wrap(part, node.FirstChild);
        public CustomXMLNode NextSibling => Wrap(part, node.NextSibling);
        public CustomXMLNodes ChildNodes => new CustomXMLNodes(part, node.ChildNodes);
        public CustomXMLNodes Attributes => new CustomXMLNodes(part, node.Attributes);

        /// <summary>
        /// XPath here has no prefix mappings, so a query with a namespace prefix throws. Office
        /// resolves such prefixes through the part's NamespaceManager.
        /// </summary>
        public CustomXMLNode SelectSingleNode(string XPath) => Wrap(part, node.SelectSingleNode(XPath));
        public CustomXMLNodes SelectNodes(string XPath) => new CustomXMLNodes(part, node.SelectNodes(XPath));

        /// <summary>Appends an element (with NodeValue as text), attribute, text, CDATA, comment or processing instruction.</summary>
        public void AppendChildNode(string Name = "", string NamespaceURI = "", MsoCustomXMLNodeType NodeType = MsoCustomXMLNodeType.msoCustomXMLNodeElement, string NodeValue = "")
        {
            var doc = part.doc;
            switch (NodeType)
            {
                case MsoCustomXMLNodeType.msoCustomXMLNodeAttribute:
                    var attr = doc.CreateAttribute(Name, NamespaceURI ?? "");
                    attr.Value = NodeValue ?? "";
                    ((XmlElement)node).Attributes.Append(attr);
                    break;
                case MsoCustomXMLNodeType.msoCustomXMLNodeText:
                    node.AppendChild(doc.CreateTextNode(NodeValue ?? ""));
                    break;
                case MsoCustomXMLNodeType.msoCustomXMLNodeCData:
                    node.AppendChild(doc.CreateCDataSection(NodeValue ?? ""));
                    break;
                case MsoCustomXMLNodeType.msoCustomXMLNodeComment:
                    node.AppendChild(doc.CreateComment(NodeValue ?? ""));
                    break;
                case MsoCustomXMLNodeType.msoCustomXMLNodeProcessingInstruction:
                    node.AppendChild(doc.CreateProcessingInstruction(Name, NodeValue ?? ""));
                    break;
                default:
                    var el = doc.CreateElement(Name, string.IsNullOrEmpty(NamespaceURI) ? node.NamespaceURI : NamespaceURI);
                    if (!string.IsNullOrEmpty(NodeValue))
                        el.InnerText = NodeValue;
                    node.AppendChild(el);
                    break;
            }
            part.Changed();
        }

        /// <summary>Parses XML (one or more nodes) and appends it under this node.</summary>
        public void AppendChildSubtree(string XML)
        {
            var frag = part.doc.CreateDocumentFragment();
            frag.InnerXml = System.Text.RegularExpressions.Regex.Replace(XML, @"^\s*<\?xml[^>]*\?>", "");
            node.AppendChild(frag);
            part.Changed();
        }

        public void Delete()
        {
            if (node is XmlAttribute a)
                a.OwnerElement?.Attributes.Remove(a);
            else
                node.ParentNode?.RemoveChild(node);
            part.Changed();
        }

        public void RemoveChild(CustomXMLNode Child)
        {
            node.RemoveChild(Child.node);
            part.Changed();
        }
    }
}
