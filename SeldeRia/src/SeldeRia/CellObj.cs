/*
 * Wraps a parameter descriptor (id, name, alias) as the value of a SourceGrid cell and converts it
 * to and from a serializable form. CellObjConvert turns plain text typed into a cell into a
 * CellObj whose name and alias are both that text and whose id keeps the "EMPTY" marker, so
 * IsParam is false for it. CellJsonObj carries the same three fields plus colspan, width and
 * align, and CreateCell rebuilds a grid cell from either type. Both types return name from GetKey.
 */
using SeldeRia.Helper;
using Microsoft.Win32;
using Newtonsoft.Json;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Edit;
using SourceGrid.Cells.Views;
using Cell = SourceGrid.Cells.Cell;
using SourceGrid.Exceptions;
using Talsarix.WebClient;
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using NLog;

namespace SeldeRia
{
    class CellObjConvert : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                // The object initializer runs after the parameterless constructor, so id stays
                // "EMPTY" and the result counts as plain text, not a parameter.
                return new CellObj() { name = value.ToString(), alias = value.ToString() };
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    public class CellJsonObj
    {
        public CellJsonObj(CellObj obj)
        {
            this.id = obj.id;
            this.name = obj.name;
            this.alias = obj.alias;
            // colspan starts at 1 in both constructors; width and align are left null.
            this.colspan = 1;
        }

        public CellJsonObj()
        {
            // "EMPTY" marks a cell bound to no parameter; CreateCell(CellJsonObj) and IsParam
            // compare against this exact string.
            this.id = "EMPTY";
            this.name = string.Empty;
            this.alias = string.Empty;
            this.colspan = 1;

        }
        public string id { get; set; }
        public string name { get; set; }
        public string alias { get; set; }
        public int colspan { get; set; }

        public string width { get; set; }

        public string align { get; set; }

        internal string GetKey()
        {
            return name;
        }

    }

    [TypeConverter(typeof(CellObjConvert))]
    public class CellObj
    {
        public string id { get; set; }
        public string name { get; set; }
        public string alias { get; set; }
        public string GetKey()
        {
            return name;
        }
        public CellObj()
        {
            // alias is left null here, and ToString returns alias, so such an object displays as
            // null until alias is set.
            this.id = "EMPTY";
            this.name = string.Empty;
        }
        public CellObj(CellObj obj)
        {
            this.id = obj.id;
            this.name = obj.name;
            this.alias = obj.alias;
        }
        public CellObj(ResObject p)
        {
            this.id = p.Id;
            this.name = p.Name;
            this.alias = p.Alias;
        }
        public bool IsParam
        {
            get
            {
                // Any id other than the literal "EMPTY" counts as a parameter, null included.
                return id != "EMPTY";
            }
        }
        public override string ToString()
        {
            // The grid shows the alias rather than the name.
            return this.alias;
        }

        public static Cell CreateCell(CellObj obj)
        {
            // The value type passed here is CellObj, whose TypeConverter attribute handles
            // conversion from string.
            Cell newcell = new Cell(obj, typeof(CellObj));
            return newcell;
        }

        public static Cell CreateCell(CellJsonObj obj)
        {
            CellObj temp = new CellObj() { id = obj.id, name = obj.name, alias = obj.alias };
            // Saved plain-text cells may carry no alias, so the name is shown instead; for example
            // {id:"EMPTY", name:"Total", alias:""} gives a cell displaying "Total".
            if (temp.id == "EMPTY")
            {
                temp.alias = obj.name;
            }
            return new Cell(temp, typeof(CellObj));
        }
    }


}
