// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// a table's sort state: the sort fields, and Apply ordering the data rows by them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace NetOffice.ExcelApi
{
    public class Sort : COMObject
    {
        private readonly ListObject table;

        internal Sort(ListObject table)
        {
            this.table = table;
            Parent = table;
            SortFields = new SortFields(this);
        }

        public SortFields SortFields { get; private set; }

        /// <summary>Orders the table's data rows by the sort fields (numbers before text, empty cells last).</summary>
        public void Apply()
        {
            if (SortFields.list.Count == 0)
                return;
            var store = ((Worksheet)table.Parent).store;
            var rows = Enumerable.Range(table.r1 + 1, table.r2 - table.r1)
                .Select(r => Enumerable.Range(table.c1, table.c2 - table.c1 + 1).Select(c => store.Get(r, c)).ToArray()).ToList();
            IOrderedEnumerable<Cell[]> sorted = null;
            foreach (var f in SortFields.list)
            {
                int i = f.Column;
                Func<Cell[], IComparable> key = row => row[i]?.Value == null ? (IComparable)Tuple.Create(2, 0.0, "")
                    : row[i].Value is IConvertible v && double.TryParse(Convert.ToString(v), out var d) ? Tuple.Create(0, d, "") : Tuple.Create(1, 0.0, Convert.ToString(row[i].Value));
                sorted = sorted == null ? (f.Descending ? rows.OrderByDescending(key) : rows.OrderBy(key))
                    : (f.Descending ? sorted.ThenByDescending(key) : sorted.ThenBy(key));
            }
            var result = sorted.ToList();
            for (int r = 0; r < result.Count; r++)
                for (int c = 0; c < result[r].Length; c++)
                    store.Set(table.r1 + 1 + r, table.c1 + c, result[r][c]);
        }

        internal XElement Save() => new XElement("Sort", SortFields.list.Select(f => new XElement("Field", new XAttribute("col", f.Column), new XAttribute("desc", f.Descending))));

        internal void Load(XElement e)
        {
            SortFields.list.Clear();
            if (e != null)
                SortFields.list.AddRange(e.Elements("Field").Select(x => new SortField { Column = (int)x.Attribute("col"), Descending = (bool)x.Attribute("desc") }));
        }
    }

    public class SortFields : COMObject
    {
        internal readonly List<SortField> list = new List<SortField>();

        internal SortFields(Sort sort)
        {
            Parent = sort;
        }

        public int Count => list.Count;

        /// <summary>Sorts by the table column of Key; Order 2 (xlDescending) sorts from high to low.</summary>
        public SortField Add(Range Key, object SortOn = null, object Order = null)
        {
            var table = (ListObject)((Sort)Parent).Parent;
            var f = new SortField { Column = Key.Column - table.c1, Descending = Order != null && Convert.ToInt32(Order) == 2 };
            list.Add(f);
            return f;
        }

        public void Clear() => list.Clear();
    }

    public class SortField : COMObject
    {
        /// <summary>0-based column within the table.</summary>
        internal int Column;
        internal bool Descending;
    }
}
