// Stands in for Office's object model (NetOffice wrapper), written from the project's callers:
// a workbook's custom XML parts, each an XmlDocument.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace NetOffice.OfficeApi
{
    public class CustomXMLParts : COMObject, IEnumerable<CustomXMLPart>
    {
        internal readonly List<CustomXMLPart> list;
        internal readonly COMObject owner;

        internal CustomXMLParts(COMObject owner)
        {
            this.owner = owner;
            Parent = owner;
            list = new List<CustomXMLPart>();
        }

        public int Count => list.Count;

        /// <summary>By 1-based position or by Id.</summary>
        public CustomXMLPart this[object Index]
        {
            get
            {
                var p = Index is string id ? list.FirstOrDefault(x => x.Id == id)
                    : Convert.ToInt32(Index) >= 1 && Convert.ToInt32(Index) <= list.Count ? list[Convert.ToInt32(Index) - 1] : null;
                if (p == null)
                    throw new COMException("The requested member of the collection does not exist.", unchecked((int)0x800A11CD));
                return p;
            }
        }

        /// <summary>Adds a part holding XML (an empty part when none is given).</summary>
        public CustomXMLPart Add(object XML = null, object SchemaCollection = null)
        {
            var part = new CustomXMLPart(this, false);
            if (XML is string s && s.Length > 0)
                part.LoadXML(s);
            list.Add(part);
            Changed();
            return part;
        }

        internal void Changed()
        {
            if (owner is ExcelApi._Workbook wb)
                wb.saved = false;
        }

        public IEnumerator<CustomXMLPart> GetEnumerator() => list.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
