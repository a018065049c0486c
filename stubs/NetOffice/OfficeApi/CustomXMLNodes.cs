// Stands in for Office's object model (NetOffice wrapper), written from the project's callers:
// a list of nodes of a custom XML part (children, attributes or an XPath result).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace NetOffice.OfficeApi
{
    public class CustomXMLNodes : COMObject, IEnumerable<CustomXMLNode>
    {
        private readonly List<CustomXMLNode> list;

        internal CustomXMLNodes(CustomXMLPart part, IEnumerable nodes)
        {
            Parent = part;
            list = (nodes ?? new XmlNode[0]).Cast<XmlNode>().Select(n => CustomXMLNode.Wrap(part, n)).ToList();
        }

        public int Count => list.Count;
        public CustomXMLNode this[int Index] => list[Index - 1];
        public IEnumerator<CustomXMLNode> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
