using System;
using System.Collections.Generic;
using System.Xml;

namespace SeldeRia.Fill
{
    /// <summary>
    /// 一条回写规则 of a sheet: its columns, saved as Column children (type name and value) of the
    /// WriteBack element.
    /// </summary>
    public class WriteBack
    {
        public WriteBack()
        {
            Columns = new List<FillField>();
        }

        public List<FillField> Columns { get; set; }

        public void ToXml(XmlElement xml)
        {
            foreach (FillField field in Columns)
            {
                XmlElement col = xml.OwnerDocument.CreateElement("Column");
                xml.AppendChild(col);
                col.SetAttribute("type", field.ValueType.ToString());
                if (field.CellValue != null)
                {
                    col.SetAttribute("value", field.CellValue);
                }
            }
        }

        /// <summary>
        /// A column whose type name is unknown is skipped.
        /// </summary>
        public void FromXml(XmlElement xml)
        {
            Columns.Clear();
            foreach (XmlNode node in xml.SelectNodes("Column"))
            {
                XmlElement col = node as XmlElement;
                DataTaskRowValueType type;
                if (col == null || !Enum.TryParse(col.GetAttribute("type"), out type))
                    continue;
                Columns.Add(new FillField
                {
                    ValueType = type,
                    CellValue = col.HasAttribute("value") ? col.GetAttribute("value") : null
                });
            }
        }
    }
}
