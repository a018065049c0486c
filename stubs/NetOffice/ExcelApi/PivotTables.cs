// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the pivot tables of a sheet (the add-in reads and restores their fields, items and filters; it
// never creates one, so they come from a saved workbook). Refreshing re-reads the source cells
// (a table name or a cell address) for each field's items, and lays out a sum per visible item of
// the first row field at the pivot's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace NetOffice.ExcelApi
{
    public class PivotTables : COMObject, IEnumerable<PivotTable>
    {
        internal readonly Worksheet sheet;
        internal readonly List<PivotTable> list = new List<PivotTable>();

        public PivotTables(Worksheet sheet)
        {
            this.sheet = sheet;
            Parent = sheet;
        }

        public int Count => list.Count;

        public PivotTable this[object Index] =>
            (Index is int i ? (i >= 1 && i <= list.Count ? list[i - 1] : null) : list.FirstOrDefault(p => p.Name == Convert.ToString(Index)))
            ?? throw new COMException("Unable to get the PivotTables property of the Worksheet class", unchecked((int)0x800A03EC));

        /// <summary>The pivot table whose cells hold the cell, or null.</summary>
        internal PivotTable At(Range cell)
        {
            return list.FirstOrDefault(p => cell.Row >= p.r1 && cell.Row <= p.r2 && cell.Column >= p.c1 && cell.Column <= p.c2);
        }

        public IEnumerator<PivotTable> GetEnumerator() => list.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal XElement Save() => new XElement("PivotTables", list.Select(p => p.Save()));

        internal void Load(XElement e)
        {
            list.Clear();
            if (e != null)
                list.AddRange(e.Elements("PivotTable").Select(x => PivotTable.Load(this, x)));
        }
    }

    public class PivotTable : COMObject
    {
        internal readonly PivotTables owner;
        internal int r1, c1, r2, c2;
        internal readonly List<PivotField> fields = new List<PivotField>();
        /// <summary>The source rows as last read (the pivot cache); read on first use.</summary>
        private List<Dictionary<string, object>> cache;

        internal PivotTable(PivotTables owner)
        {
            this.owner = owner;
            Parent = owner.sheet;
        }

        public string Name { get; set; }

        /// <summary>Where the data comes from: a table name, or cells such as "Sheet1!R1C1:R20C4" or "Sheet1!A1:D20".</summary>
        public object SourceData { get; set; }

        private bool manualUpdate;

        /// <summary>While true, the layout waits; setting it back to false lays the pivot out.</summary>
        public bool ManualUpdate
        {
            get => manualUpdate;
            set
            {
                bool waited = manualUpdate;
                manualUpdate = value;
                if (waited && !value)
                    Update();
            }
        }

        public object RowFields => Fields(1);
        public object ColumnFields => Fields(2);
        public object PageFields => Fields(3);

        /// <summary>The data fields, or the one of that name or 1-based position.</summary>
        public object DataFields(object Index = null) => Index == null ? Fields(4) : Fields(4)[Index];

        public object PivotFields(object Index = null) => Index == null ? new PivotFields(this, fields.Where(f => f.Orientation != 4)) : new PivotFields(this, fields.Where(f => f.Orientation != 4))[Index];

        public CalculatedFields CalculatedFields() => new CalculatedFields(this, fields.Where(f => f.Orientation != 4 && !string.IsNullOrEmpty(f.formula)));

        public PivotCache PivotCache() => new PivotCache(this);

        public Range TableRange1 => new Range(owner.sheet, r1, c1, r2, c2);

        private PivotFields Fields(int orientation) => new PivotFields(this, fields.Where(f => f.Orientation == orientation).OrderBy(f => f.position));

        /// <summary>Re-reads the source and lays the pivot out again.</summary>
        public bool RefreshTable()
        {
            ReadSource();
            Update();
            return true;
        }

        /// <summary>Lays out the pivot from the cache: the first row field's shown items with the sum of each data field, and a grand total.</summary>
        public void Update()
        {
            if (manualUpdate)
                return;
            var store = owner.sheet.store;
            for (int r = r1; r <= r2; r++)
                for (int c = c1; c <= c2; c++)
                    store.Set(r, c, null);
            var rowField = (Fields(1) as IEnumerable<PivotField>).FirstOrDefault();
            var data = (Fields(4) as IEnumerable<PivotField>).ToList();
            var rows = cache ?? ReadSource();
            var lines = new List<object[]>();
            lines.Add(new object[] { rowField?.Name ?? "" }.Concat(data.Select(d => (object)d.Name)).ToArray());
            object[] Sums(string label, IEnumerable<Dictionary<string, object>> group) =>
                new object[] { label }.Concat(data.Select(d => (object)group.Sum(row => ToNumber(row, d.sourceName)))).ToArray();
            var shown = rows.Where(row => fields.Where(f => f.Orientation >= 1 && f.Orientation <= 3).All(f => f.Shows(Text(row, f.Name)))).ToList();
            if (rowField != null)
            {
                var items = rowField.items.Where(i => i.Visible && rowField.PassesFilters(i.Name, shown.Where(row => Text(row, rowField.Name) == i.Name), ToNumber)).Select(i => i.Name).ToList();
                shown = shown.Where(row => items.Contains(Text(row, rowField.Name))).ToList();
                lines.AddRange(items.Select(item => Sums(item, shown.Where(row => Text(row, rowField.Name) == item))));
            }
            lines.Add(Sums("Grand Total", shown));
            r2 = r1 + lines.Count - 1;
            c2 = c1 + lines[0].Length - 1;
            for (int r = 0; r < lines.Count; r++)
                for (int c = 0; c < lines[r].Length; c++)
                    store.GetOrAdd(r1 + r, c1 + c).Value = lines[r][c];
        }

        private static string Text(Dictionary<string, object> row, string name) => row.TryGetValue(name, out var v) ? Convert.ToString(v, CultureInfo.InvariantCulture) ?? "" : "";

        private static double ToNumber(Dictionary<string, object> row, string name) =>
            row.TryGetValue(name, out var v) && double.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : 0;

        /// <summary>The source rows (header → value), and each field's items and data type taken from them.</summary>
        internal List<Dictionary<string, object>> ReadSource()
        {
            var range = SourceRange();
            var store = range.Worksheet.store;
            var headers = Enumerable.Range(range.Column, range.Col2 - range.Column + 1).Select(c => Convert.ToString(store.Get(range.Row, c)?.Value)).ToList();
            var rows = Enumerable.Range(range.Row + 1, range.Row2 - range.Row)
                .Select(r => headers.Select((h, i) => new { h, v = store.Get(r, range.Column + i)?.Value }).GroupBy(x => x.h).ToDictionary(g => g.Key ?? "", g => g.First().v)).ToList();
            foreach (var f in fields.Where(f => f.Orientation != 4 && string.IsNullOrEmpty(f.formula) && headers.Contains(f.Name)))
            {
                var values = rows.Select(row => row[f.Name]).Where(v => v != null).ToList();
                f.DataType = values.Count > 0 && values.All(v => v is DateTime) ? Enums.XlPivotFieldDataType.xlDate
                    : values.Count > 0 && values.All(v => v is double || v is int || v is decimal) ? Enums.XlPivotFieldDataType.xlNumber : Enums.XlPivotFieldDataType.xlText;
                foreach (var name in rows.Select(row => Text(row, f.Name)).Distinct())
                    if (!f.items.Any(i => i.Name == name))
                        f.items.Add(new PivotItem(f) { Name = name });
                f.items.RemoveAll(i => string.IsNullOrEmpty(i.formula) && !rows.Any(row => Text(row, f.Name) == i.Name));
            }
            return cache = rows;
        }

        private Range SourceRange()
        {
            var source = Convert.ToString(SourceData).TrimStart('=');
            var wb = owner.sheet.workbook;
            var table = wb.sheets.list.SelectMany(s => s.ListObjects.list).FirstOrDefault(l => l.Name == source);
            if (table != null)
                return table.Range;
            var m = Regex.Match(source, @"^(?:'?(.+?)'?!)?R(\d+)C(\d+)(?::R(\d+)C(\d+))?$");
            if (m.Success)
            {
                var sheet = m.Groups[1].Success ? wb.FindSheet(m.Groups[1].Value) : owner.sheet;
                int a = int.Parse(m.Groups[2].Value), b = int.Parse(m.Groups[3].Value);
                return new Range(sheet, a, b, m.Groups[4].Success ? int.Parse(m.Groups[4].Value) : a, m.Groups[5].Success ? int.Parse(m.Groups[5].Value) : b);
            }
            return owner.sheet.App.Range(source);
        }

        internal XElement Save()
        {
            return new XElement("PivotTable", new XAttribute("name", Name), new XAttribute("source", Convert.ToString(SourceData)),
                new XAttribute("range", string.Join(",", r1, c1, r2, c2)), fields.Select(f => f.Save()));
        }

        internal static PivotTable Load(PivotTables owner, XElement e)
        {
            var r = ((string)e.Attribute("range")).Split(',').Select(int.Parse).ToArray();
            var p = new PivotTable(owner) { Name = (string)e.Attribute("name"), SourceData = (string)e.Attribute("source"), r1 = r[0], c1 = r[1], r2 = r[2], c2 = r[3] };
            foreach (var x in e.Elements("Field"))
                p.fields.Add(PivotField.Load(p, x));
            foreach (var f in p.fields)
                f.LoadFilters();
            return p;
        }
    }

    public class PivotCache : COMObject
    {
        private readonly PivotTable table;

        internal PivotCache(PivotTable table)
        {
            this.table = table;
            Parent = table;
        }

        /// <summary>Re-reads the source cells (the fields' items); the layout changes with RefreshTable/Update.</summary>
        public void Refresh() => table.ReadSource();
    }
}
