// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the tables (ListObjects) of a sheet. A table is a cell block with a header row; it keeps its
// filters and sort fields, follows row/column inserts and deletes, and is saved with the workbook.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using NetOffice.ExcelApi.Enums;

namespace NetOffice.ExcelApi
{
    public class ListObjects : COMObject, IEnumerable<ListObject>
    {
        internal readonly Worksheet sheet;
        internal readonly List<ListObject> list = new List<ListObject>();

        public ListObjects(Worksheet sheet)
        {
            this.sheet = sheet;
            Parent = sheet;
        }

        public int Count => list.Count;

        /// <summary>The table at a 1-based position, or of that name.</summary>
        public ListObject this[object Index] =>
            (Index is int i ? (i >= 1 && i <= list.Count ? list[i - 1] : null) : list.FirstOrDefault(l => l.Name == Convert.ToString(Index)))
            ?? throw new COMException("Subscript out of range", unchecked((int)0x8002000B));

        /// <summary>Makes a table of the cells of Source (its first row holds the headers; empty headers become "ColumnN").</summary>
        public ListObject Add(XlListObjectSourceType SourceType = XlListObjectSourceType.xlSrcRange, object Source = null, object LinkSource = null,
            XlYesNoGuess XlListObjectHasHeaders = XlYesNoGuess.xlGuess, object Destination = null)
        {
            var range = Source as Range ?? sheet.App.Selection as Range;
            // Only xlSrcRange is accepted here; Excel can also build tables from external, XML and
            // query sources, and those throw in this stub.
            if (SourceType != XlListObjectSourceType.xlSrcRange || range == null)
                throw new COMException("Only a range of cells can become a table here.", unchecked((int)0x800A03EC));
            if (range.Worksheet != sheet)
                throw new COMException("The range is on another sheet.", unchecked((int)0x800A03EC));
            if (list.Any(l => l.Overlaps(range.Row, range.Column, range.Row2, range.Col2)))
                throw new COMException("A table cannot overlap another table.", unchecked((int)0x800A03EC));
            var names = sheet.workbook.sheets.list.SelectMany(s => s.ListObjects.list).Select(l => l.Name).ToList();
            int n = 1;
            while (names.Contains("Table" + n)) n++;
            var table = new ListObject(this, "Table" + n, range.Row, range.Column, Math.Max(range.Row2, range.Row + 1), range.Col2);
            // XlListObjectHasHeaders is ignored, so the first row always becomes the header row;
            // in Excel, xlNo keeps that row as data.
            table.FillHeaders();
            list.Add(table);
            sheet.workbook.saved = false;
            return table;
        }

        /// <summary>The table that holds the cell, or null.</summary>
        internal ListObject At(Range cell)
        {
            return list.FirstOrDefault(l => l.Overlaps(cell.Row, cell.Column, cell.Row, cell.Column));
        }

        /// <summary>Moves the tables when rows (at atRow, by rowDelta) or columns (at atCol, by colDelta) are inserted (&gt; 0) or deleted (&lt; 0).</summary>
        internal void Shift(int atRow, int rowDelta, int atCol, int colDelta)
        {
            foreach (var t in list.ToList())
            {
                var rows = rowDelta == 0 ? new[] { t.r1, t.r2 } : CellStore.ShiftSpan(t.r1, t.r2, atRow, rowDelta);
                var cols = colDelta == 0 ? new[] { t.c1, t.c2 } : CellStore.ShiftSpan(t.c1, t.c2, atCol, colDelta);
                if (rows == null || cols == null)
                    list.Remove(t);
                else
                {
                    t.r1 = rows[0]; t.r2 = rows[1]; t.c1 = cols[0]; t.c2 = cols[1];
                }
            }
        }

        public IEnumerator<ListObject> GetEnumerator() => list.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal XElement Save() => new XElement("ListObjects", list.Select(l => l.Save()));

        internal void Load(XElement e)
        {
            list.Clear();
            if (e != null)
                list.AddRange(e.Elements("ListObject").Select(x => ListObject.Load(this, x)));
        }
    }

    public class ListObject : COMObject
    {
        internal readonly ListObjects owner;
        internal int r1, c1, r2, c2;

        internal ListObject(ListObjects owner, string name, int row1, int col1, int row2, int col2)
        {
            this.owner = owner;
            Parent = owner.sheet;
            Name = name;
            r1 = row1; c1 = col1; r2 = row2; c2 = col2;
            AutoFilter = new AutoFilter(this);
            Sort = new Sort(this);
            ListColumns = new ListColumns(this);
        }

        private Worksheet Sheet => owner.sheet;

        public string Name { get; set; }

        /// <summary>
        /// Setting this to false only makes HeaderRowRange null, while Range and DataBodyRange
        /// still treat row r1 as the header row; Excel takes the header row out of the table
        /// instead.
        /// </summary>
        public bool ShowHeaders { get; set; } = true;

        public Range Range => new Range(Sheet, r1, c1, r2, c2);

        public Range HeaderRowRange => ShowHeaders ? new Range(Sheet, r1, c1, r1, c2) : null;

        /// <summary>The rows under the header row, or null when there are none.</summary>
        public Range DataBodyRange => r2 > r1 ? new Range(Sheet, r1 + 1, c1, r2, c2) : null;

        public AutoFilter AutoFilter { get; private set; }

        public Sort Sort { get; private set; }

        public ListColumns ListColumns { get; private set; }

        /// <summary>New cells of the table; like Excel, the header row must stay where it is.</summary>
        public void Resize(Range Range)
        {
            // Only the header row and the sheet are checked here, so a range whose columns miss
            // the old table is accepted, where Excel throws.
            if (Range.Row != r1 || Range.Worksheet != Sheet)
                throw new COMException("The headers must remain in the same row and the resulting table range must overlap the original table range.", unchecked((int)0x800A03EC));
            if (owner.list.Any(l => l != this && l.Overlaps(Range.Row, Range.Column, Range.Row2, Range.Col2)))
                throw new COMException("A table cannot overlap another table.", unchecked((int)0x800A03EC));
            c1 = Range.Column; r2 = Math.Max(Range.Row2, r1 + 1); c2 = Range.Col2;
            FillHeaders();
            AutoFilter.Columns(c2 - c1 + 1);
            Sheet.workbook.saved = false;
        }

        /// <summary>Turns the table back into plain cells.</summary>
        public void Unlist()
        {
            owner.list.Remove(this);
            Sheet.workbook.saved = false;
        }

        internal bool Overlaps(int row1, int col1, int row2, int col2) => row1 <= r2 && row2 >= r1 && col1 <= c2 && col2 >= c1;

        internal void FillHeaders()
        {
            var names = new HashSet<string>();
            for (int c = c1; c <= c2; c++)
            {
                var cell = Sheet.store.GetOrAdd(r1, c);
                var text = Convert.ToString(cell.Value);
                // A repeated header is replaced by ColumnN here, where Excel keeps the text and
                // appends a number.
                if (string.IsNullOrEmpty(text) || names.Contains(text))
                {
                    int n = c - c1 + 1;
                    while (names.Contains("Column" + n)) n++;
                    cell.Value = text = "Column" + n;
                }
                names.Add(text);
            }
        }

        internal XElement Save()
        {
            return new XElement("ListObject", new XAttribute("name", Name), new XAttribute("range", string.Join(",", r1, c1, r2, c2)),
                new XAttribute("showHeaders", ShowHeaders), AutoFilter.Save(), Sort.Save());
        }

        internal static ListObject Load(ListObjects owner, XElement e)
        {
            var r = ((string)e.Attribute("range")).Split(',').Select(int.Parse).ToArray();
            var t = new ListObject(owner, (string)e.Attribute("name"), r[0], r[1], r[2], r[3]) { ShowHeaders = (bool)e.Attribute("showHeaders") };
            t.AutoFilter.Load(e.Element("AutoFilter"));
            t.Sort.Load(e.Element("Sort"));
            return t;
        }
    }

    public class ListColumns : COMObject, IEnumerable<ListColumn>
    {
        private readonly ListObject table;

        internal ListColumns(ListObject table)
        {
            this.table = table;
            Parent = table;
        }

        public int Count => table.c2 - table.c1 + 1;

        /// <summary>
        /// An int index is not range-checked here, and an unknown name throws
        /// InvalidOperationException from First; Excel throws a COMException in both cases.
        /// </summary>
        public ListColumn this[object Index] => Index is int i ? new ListColumn(table, i) : this.First(c => c.Name == Convert.ToString(Index));

        /// <summary>Inserts a column at the 1-based Position (at the end when null): the table's cells from there move right, names on them too.</summary>
        public ListColumn Add(object Position = null)
        {
            int pos = Position == null ? Count + 1 : Convert.ToInt32(Position);
            if (pos < 1 || pos > Count + 1)
                throw new COMException("Add method of ListColumns class failed", unchecked((int)0x800A03EC));
            var store = ((Worksheet)table.Parent).store;
            int at = table.c1 + pos - 1;
            for (int r = table.r1; r <= table.r2; r++)
            {
                var moved = store.Cells.Keys.Where(k => CellStore.RowOf(k) == r && CellStore.ColOf(k) >= at).OrderByDescending(k => k).ToList();
                foreach (var k in moved)
                {
                    store.Cells[CellStore.Key(r, CellStore.ColOf(k) + 1)] = store.Cells[k];
                    store.Cells.Remove(k);
                }
            }
            // Only defined names follow the moved cells; other tables and merges on those rows
            // stay where they were, and the workbook is not marked unsaved, unlike in Excel.
            foreach (var n in ((Worksheet)table.Parent).workbook.Names.list)
                n.Shift((Worksheet)table.Parent, false, at, 1, table.r1, table.r2);
            table.c2++;
            table.FillHeaders();
            table.AutoFilter.Columns(Count);
            return new ListColumn(table, pos);
        }

        public IEnumerator<ListColumn> GetEnumerator() => Enumerable.Range(1, Count).Select(i => new ListColumn(table, i)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ListColumn : COMObject
    {
        private readonly ListObject table;

        internal ListColumn(ListObject table, int index)
        {
            this.table = table;
            Parent = table;
            Index = index;
        }

        public int Index { get; private set; }

        public string Name => Convert.ToString(((Worksheet)table.Parent).store.Get(table.r1, table.c1 + Index - 1)?.Value);

        public Range Range => new Range((Worksheet)table.Parent, table.r1, table.c1 + Index - 1, table.r2, table.c1 + Index - 1);
    }
}
