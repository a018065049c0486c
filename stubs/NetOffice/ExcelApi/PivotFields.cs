// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the fields of a pivot table with their items (shown or hidden), calculated fields and items,
// label/value filters, sorting, page selection and number format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using NetOffice.ExcelApi.Enums;

namespace NetOffice.ExcelApi
{
    /// <summary>
    /// Holds a pivot table's fields, items and filters in plain lists; showing, hiding, sorting and
    /// filtering change those lists and then re-run the table's layout, and Save and Load turn them
    /// into XML.
    /// </summary>
    public class PivotFields : COMObject, IEnumerable<PivotField>
    {
        private readonly List<PivotField> list;

        internal PivotFields(object parent, IEnumerable<PivotField> fields)
        {
            Parent = parent;
            list = fields.ToList();
        }

        public int Count => list.Count;

        public PivotField this[object Index] =>
            (Index is int i ? (i >= 1 && i <= list.Count ? list[i - 1] : null) : list.FirstOrDefault(f => f.Name == Convert.ToString(Index)))
            ?? throw new COMException("Unable to get the PivotFields property of the PivotTable class", unchecked((int)0x800A03EC));

        public IEnumerator<PivotField> GetEnumerator() => list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CalculatedFields : PivotFields
    {
        internal CalculatedFields(PivotTable table, IEnumerable<PivotField> fields) : base(table, fields) { }
    }

    public class PivotField : COMObject
    {
        internal readonly PivotTable table;
        internal readonly List<PivotItem> items = new List<PivotItem>();
        internal readonly List<PivotFilter> filters = new List<PivotFilter>();
        internal string formula;
        internal string sourceName;
        /// <summary>0 hidden, 1 row, 2 column, 3 page, 4 data.</summary>
        internal int Orientation;
        internal int position;
        private XElement pendingFilters;

        internal PivotField(PivotTable table)
        {
            this.table = table;
            Parent = table;
        }

        public string Name { get; set; }

        /// <summary>The formula of a calculated field, e.g. "=Sales-Cost".</summary>
        public string Formula => formula ?? "";

        public XlPivotFieldDataType DataType { get; internal set; } = XlPivotFieldDataType.xlText;

        public string NumberFormat { get; set; } = "General";

        public bool EnableMultiplePageItems { get; set; }

        public bool AllItemsVisible => items.All(i => i.Visible) && filters.Count == 0;

        /// <summary>1 ascending, 2 descending (Excel's xlAscending/xlDescending).</summary>
        public int AutoSortOrder { get; private set; } = 1;

        public string AutoSortField { get; private set; }

        /// <summary>Orders the items by name (Field the field itself) or by the sum of the data field named Field.</summary>
        public void AutoSort(int Order, string Field)
        {
            AutoSortOrder = Order;
            AutoSortField = Field;
            // Items are always ordered by name here, even when Field names a data field, unlike
            // Excel, which then orders them by that data field's values.
            items.Sort((a, b) => (Order == 2 ? -1 : 1) * string.Compare(a.Name, b.Name, StringComparison.CurrentCulture));
            table.Update();
        }

        /// <summary>A page field's selected item, or "(All)".</summary>
        public object CurrentPage
        {
            get { return items.Count(i => i.Visible) == 1 && items.Count > 1 ? items.First(i => i.Visible).Name : "(All)"; }
            set
            {
                var name = Convert.ToString(value);
                if (name != "(All)" && !items.Any(i => i.Name == name))
                    throw new COMException("Unable to set the CurrentPage property of the PivotField class", unchecked((int)0x800A03EC));
                items.ForEach(i => i.visible = name == "(All)" || i.Name == name);
                table.Update();
            }
        }

        /// <summary>The items, or the one of that name or 1-based position.</summary>
        public object PivotItems(object Index = null)
        {
            var all = new PivotItems(this, items);
            return Index == null ? (object)all : all[Index];
        }

        public CalculatedItems CalculatedItems() => new CalculatedItems(this, items.Where(i => !string.IsNullOrEmpty(i.formula)));

        public PivotFilters PivotFilters => new PivotFilters(this);

        public void ClearAllFilters()
        {
            filters.Clear();
            ClearManualFilter();
        }

        public void ClearManualFilter()
        {
            items.ForEach(i => i.visible = true);
            table.Update();
        }

        /// <summary>Whether a source row with this text in the field is shown by the field's item selection.</summary>
        internal bool Shows(string text)
        {
            var item = items.FirstOrDefault(i => i.Name == text);
            return item == null || item.Visible;
        }

        /// <summary>The label and value filters for one item; a value filter tests the sum of its data field over the item's rows.</summary>
        internal bool PassesFilters(string name, IEnumerable<Dictionary<string, object>> rows, Func<Dictionary<string, object>, string, double> number)
        {
            foreach (var f in filters)
            {
                string v1 = Convert.ToString(f.Value1, CultureInfo.InvariantCulture) ?? "", v2 = Convert.ToString(f.Value2, CultureInfo.InvariantCulture) ?? "";
                int type = (int)f.FilterType;
                // Filter types below 7, such as Excel's top-count filters, leave every item shown
                // in this stub.
                if (type >= 15)
                {
                    var c = StringComparison.OrdinalIgnoreCase;
                    // Label filters match Value1 as literal text here, while Excel also reads the
                    // * and ? wildcards in it.
                    bool ok = type == 15 ? name.Equals(v1, c) : type == 16 ? !name.Equals(v1, c) : type == 17 ? name.StartsWith(v1, c) : type == 18 ? !name.StartsWith(v1, c)
                        : type == 19 ? name.EndsWith(v1, c) : type == 20 ? !name.EndsWith(v1, c) : type == 21 ? name.IndexOf(v1, c) >= 0 : name.IndexOf(v1, c) < 0;
                    if (!ok) return false;
                }
                else if (type >= 7 && f.DataField != null)
                {
                    double s = rows.Sum(r => number(r, f.DataField.sourceName)), a, b;
                    double.TryParse(v1, NumberStyles.Any, CultureInfo.InvariantCulture, out a);
                    double.TryParse(v2, NumberStyles.Any, CultureInfo.InvariantCulture, out b);
                    bool ok = type == 7 ? s == a : type == 8 ? s != a : type == 9 ? s > a : type == 10 ? s >= a : type == 11 ? s < a : type == 12 ? s <= a
                        : type == 13 ? s >= Math.Min(a, b) && s <= Math.Max(a, b) : s < Math.Min(a, b) || s > Math.Max(a, b);
                    if (!ok) return false;
                }
            }
            return true;
        }

        internal XElement Save()
        {
            return new XElement("Field", new XAttribute("name", Name), new XAttribute("orientation", Orientation), new XAttribute("position", position),
                new XAttribute("source", sourceName ?? Name), new XAttribute("formula", formula ?? ""), new XAttribute("numberFormat", NumberFormat ?? ""),
                new XAttribute("multi", EnableMultiplePageItems), new XAttribute("sortOrder", AutoSortOrder), new XAttribute("sortField", AutoSortField ?? Name),
                items.Select(i => new XElement("Item", new XAttribute("name", i.Name), new XAttribute("visible", i.visible), new XAttribute("formula", i.formula ?? ""))),
                filters.Select(f => new XElement("Filter", new XAttribute("type", f.FilterType.ToString()), new XAttribute("dataField", f.DataField?.Name ?? ""),
                    Value("v1", f.Value1), Value("v2", f.Value2))));
        }

        private static XAttribute Value(string name, object v) => v == null ? null : new XAttribute(name, (v is int ? "i:" : "s:") + Convert.ToString(v, CultureInfo.InvariantCulture));

        private static object Value(XAttribute a) => a == null ? null : a.Value.StartsWith("i:") ? (object)int.Parse(a.Value.Substring(2)) : a.Value.Substring(2);

        internal static PivotField Load(PivotTable table, XElement e)
        {
            var f = new PivotField(table)
            {
                Name = (string)e.Attribute("name"), Orientation = (int)e.Attribute("orientation"), position = (int)e.Attribute("position"),
                sourceName = (string)e.Attribute("source"), formula = (string)e.Attribute("formula"), NumberFormat = (string)e.Attribute("numberFormat"),
                EnableMultiplePageItems = (bool)e.Attribute("multi"), AutoSortOrder = (int)e.Attribute("sortOrder"), AutoSortField = (string)e.Attribute("sortField"),
                pendingFilters = e,
            };
            f.items.AddRange(e.Elements("Item").Select(x => new PivotItem(f) { Name = (string)x.Attribute("name"), visible = (bool)x.Attribute("visible"), formula = (string)x.Attribute("formula") }));
            return f;
        }

        /// <summary>After all fields are loaded, as a filter names its data field.</summary>
        internal void LoadFilters()
        {
            foreach (var x in pendingFilters.Elements("Filter"))
                filters.Add(new PivotFilter(this, (XlPivotFilterType)Enum.Parse(typeof(XlPivotFilterType), (string)x.Attribute("type")),
                    table.fields.FirstOrDefault(d => d.Orientation == 4 && d.Name == (string)x.Attribute("dataField")), Value(x.Attribute("v1")), Value(x.Attribute("v2"))));
            pendingFilters = null;
        }
    }

    public class PivotItems : COMObject, IEnumerable<PivotItem>
    {
        private readonly List<PivotItem> list;

        internal PivotItems(PivotField field, IEnumerable<PivotItem> items)
        {
            Parent = field;
            list = items.ToList();
        }

        public int Count => list.Count;

        public PivotItem this[object Index] =>
            (Index is int i ? (i >= 1 && i <= list.Count ? list[i - 1] : null) : list.FirstOrDefault(p => p.Name == Convert.ToString(Index)))
            ?? throw new COMException("Unable to get the PivotItems property of the PivotField class", unchecked((int)0x800A03EC));

        public IEnumerator<PivotItem> GetEnumerator() => list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CalculatedItems : PivotItems
    {
        internal CalculatedItems(PivotField field, IEnumerable<PivotItem> items) : base(field, items) { }
    }

    public class PivotItem : COMObject
    {
        private readonly PivotField owner;
        internal bool visible = true;
        internal string formula;

        internal PivotItem(PivotField owner)
        {
            this.owner = owner;
            Parent = owner;
        }

        public string Name { get; set; }

        /// <summary>The formula of a calculated item, e.g. "=North+South".</summary>
        public string Formula => formula ?? "";

        /// <summary>Like Excel, a field keeps at least one item shown.</summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (!value && visible && owner.items.Count(i => i.visible) == 1)
                    throw new COMException("Unable to set the Visible property of the PivotItem class", unchecked((int)0x800A03EC));
                visible = value;
                owner.table.Update();
            }
        }
    }

    public class PivotFilters : COMObject, IEnumerable<PivotFilter>
    {
        private readonly PivotField owner;

        internal PivotFilters(PivotField owner)
        {
            this.owner = owner;
            Parent = owner;
        }

        public int Count => owner.filters.Count;

        public PivotFilter this[object Index] => owner.filters[Convert.ToInt32(Index) - 1];

        /// <summary>A label filter (Value1 the text) or a value filter on DataField (Value1, Value2 the bounds).</summary>
        public PivotFilter Add(XlPivotFilterType Type, object DataField = null, object Value1 = null, object Value2 = null)
        {
            var f = new PivotFilter(owner, Type, DataField as PivotField, Value1, Value2);
            owner.filters.Add(f);
            owner.table.Update();
            return f;
        }

        public IEnumerator<PivotFilter> GetEnumerator() => owner.filters.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class PivotFilter : COMObject
    {
        internal PivotFilter(PivotField owner, XlPivotFilterType type, PivotField dataField, object value1, object value2)
        {
            Parent = owner;
            FilterType = type;
            DataField = dataField;
            Value1 = value1;
            Value2 = value2;
        }

        public XlPivotFilterType FilterType { get; private set; }
        public PivotField DataField { get; private set; }
        public object Value1 { get; private set; }
        public object Value2 { get; private set; }
    }
}
