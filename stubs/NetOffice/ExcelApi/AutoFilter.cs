// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// a table's AutoFilter: one Filter per table column (criteria and operator). ApplyFilter hides the
// data rows that fail, ShowAllData shows them again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using NetOffice.ExcelApi.Enums;

namespace NetOffice.ExcelApi
{
    public class AutoFilter : COMObject
    {
        private readonly ListObject table;
        internal readonly List<Filter> filters = new List<Filter>();

        internal AutoFilter(ListObject table)
        {
            this.table = table;
            Parent = table;
            Columns(table.c2 - table.c1 + 1);
        }

        public Filters Filters => new Filters(this);

        /// <summary>True while some column is filtered.</summary>
        public bool FilterMode => filters.Any(f => f.On);

        public void ShowAllData()
        {
            foreach (var f in filters)
                f.Clear();
            ApplyFilter();
        }

        /// <summary>Hides the data rows that fail a column's criteria and shows the others.</summary>
        public void ApplyFilter()
        {
            var sheet = (Worksheet)table.Parent;
            for (int r = table.r1 + 1; r <= table.r2; r++)
            {
                if (filters.Select((f, i) => !f.On || f.Matches(Convert.ToString(sheet.store.Get(r, table.c1 + i)?.Value, CultureInfo.InvariantCulture) ?? "")).All(b => b))
                    sheet.hiddenRows.Remove(r);
                else
                    sheet.hiddenRows.Add(r);
            }
        }

        /// <summary>Range.AutoFilter on a table cell: filters the 1-based column Field and applies the filters.</summary>
        internal void SetFilter(int field, object criteria1, XlAutoFilterOperator op, object criteria2)
        {
            var f = filters[field - 1];
            f.On = criteria1 != null;
            f.Criteria1 = criteria1;
            f.Criteria2 = criteria2;
            f.Operator = op;
            ApplyFilter();
        }

        internal void Columns(int count)
        {
            while (filters.Count < count) filters.Add(new Filter(this));
            if (filters.Count > count) filters.RemoveRange(count, filters.Count - count);
        }

        internal XElement Save()
        {
            return new XElement("AutoFilter", filters.Select(f => new XElement("Filter", new XAttribute("on", f.On), new XAttribute("op", (int)f.Operator),
                Criteria("C1", f.Criteria1), Criteria("C2", f.Criteria2))));
        }

        private static XElement Criteria(string name, object c)
        {
            if (c == null) return null;
            return c is Array a ? new XElement(name, new XAttribute("array", true), a.Cast<object>().Select(v => new XElement("V", Convert.ToString(v, CultureInfo.InvariantCulture))))
                : new XElement(name, Convert.ToString(c, CultureInfo.InvariantCulture));
        }

        private static object Criteria(XElement e)
        {
            if (e == null) return null;
            return e.Attribute("array") != null ? (object)e.Elements("V").Select(v => v.Value).ToArray() : e.Value;
        }

        internal void Load(XElement e)
        {
            if (e == null) return;
            filters.Clear();
            foreach (var x in e.Elements("Filter"))
                filters.Add(new Filter(this) { On = (bool)x.Attribute("on"), Operator = (XlAutoFilterOperator)(int)x.Attribute("op"), Criteria1 = Criteria(x.Element("C1")), Criteria2 = Criteria(x.Element("C2")) });
        }
    }

    public class Filters : COMObject, IEnumerable<Filter>
    {
        private readonly AutoFilter autoFilter;

        internal Filters(AutoFilter autoFilter)
        {
            this.autoFilter = autoFilter;
            Parent = autoFilter;
        }

        public int Count => autoFilter.filters.Count;

        public Filter this[int Index] => autoFilter.filters[Index - 1];

        public IEnumerator<Filter> GetEnumerator() => autoFilter.filters.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The filter of one table column.</summary>
    public class Filter : COMObject
    {
        internal Filter(AutoFilter parent)
        {
            Parent = parent;
        }

        public bool On { get; internal set; }
        public object Criteria1 { get; internal set; }
        public object Criteria2 { get; internal set; }
        public XlAutoFilterOperator Operator { get; internal set; } = XlAutoFilterOperator.xlAnd;

        internal void Clear()
        {
            On = false;
            Criteria1 = Criteria2 = null;
            Operator = XlAutoFilterOperator.xlAnd;
        }

        /// <summary>Whether a cell text passes: a list of values (xlFilterValues), or one or two conditions such as "=a*", "&lt;&gt;x", "&gt;=5".</summary>
        internal bool Matches(string text)
        {
            if (Operator == XlAutoFilterOperator.xlFilterValues || Criteria1 is Array)
            {
                var values = Criteria1 is Array a ? a.Cast<object>() : new[] { Criteria1 };
                return values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture).TrimStart('=')).Contains(text, StringComparer.OrdinalIgnoreCase);
            }
            bool m1 = Test(text, Convert.ToString(Criteria1, CultureInfo.InvariantCulture));
            if (Criteria2 == null)
                return m1;
            bool m2 = Test(text, Convert.ToString(Criteria2, CultureInfo.InvariantCulture));
            return Operator == XlAutoFilterOperator.xlOr ? m1 || m2 : m1 && m2;
        }

        private static bool Test(string text, string criterion)
        {
            var m = Regex.Match(criterion ?? "", "^(<>|>=|<=|=|>|<)?(.*)$");
            string op = m.Groups[1].Value, value = m.Groups[2].Value;
            if ((op == ">" || op == "<" || op == ">=" || op == "<=") && double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out var x)
                && double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var y))
                return op == ">" ? x > y : op == "<" ? x < y : op == ">=" ? x >= y : x <= y;
            // Comparison operators on text that is not a number match nothing in this stub, unlike
            // Excel, whose custom filter compares such text alphabetically.
            if (op != "" && op != "=" && op != "<>")
                return false;
            // Only * and ? act as wildcards here; Excel also takes ~ to escape them, which this
            // stub treats as a plain character.
            bool equal = Regex.IsMatch(text, "^" + Regex.Escape(value).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
            return op == "<>" ? !equal : equal;
        }
    }
}
