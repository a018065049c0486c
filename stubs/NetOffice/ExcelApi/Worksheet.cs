// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// a worksheet in memory. Its cells live in a CellStore (only the cells that hold something);
// Activate raises SheetDeactivate/SheetActivate; Shapes, ListObjects, PivotTables and ChartObjects
// are the collections of the objects on the sheet.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using NetOffice.ExcelApi.Enums;

namespace NetOffice.ExcelApi
{
    /// <summary>One cell's content; a cell without content has no entry.</summary>
    internal class Cell
    {
        public object Value;
        public string Formula;
        public bool HasArray;
        public string ID;
        public object NumberFormat;
        public object Color;
        public object ColorIndex;

        public bool IsEmpty => Value == null && Formula == null && ID == null && NumberFormat == null && Color == null && ColorIndex == null;

        public Cell Clone() => (Cell)MemberwiseClone();
    }

    /// <summary>The cells, merged areas, row heights and column widths of a sheet.</summary>
    internal class CellStore
    {
        public const int MaxRows = 1048576, MaxColumns = 16384;
        public const double DefaultRowHeight = 15, DefaultColumnWidth = 48;

        public Dictionary<long, Cell> Cells = new Dictionary<long, Cell>();
        public List<int[]> Merges = new List<int[]>();
        public Dictionary<int, double> RowHeights = new Dictionary<int, double>();
        public Dictionary<int, double> ColumnWidths = new Dictionary<int, double>();

        public static long Key(int row, int col) => (long)row * 32768 + col;
        public static int RowOf(long key) => (int)(key / 32768);
        public static int ColOf(long key) => (int)(key % 32768);

        public Cell Get(int row, int col)
        {
            Cell c;
            Cells.TryGetValue(Key(row, col), out c);
            return c;
        }

        public Cell GetOrAdd(int row, int col)
        {
            long k = Key(row, col);
            Cell c;
            if (!Cells.TryGetValue(k, out c))
                Cells[k] = c = new Cell();
            return c;
        }

        public void Set(int row, int col, Cell c)
        {
            if (c == null || c.IsEmpty)
                Cells.Remove(Key(row, col));
            else
                Cells[Key(row, col)] = c;
        }

        public void Trim(int row, int col)
        {
            var c = Get(row, col);
            if (c != null && c.IsEmpty)
                Cells.Remove(Key(row, col));
        }

        public double RowHeight(int row) => RowHeights.TryGetValue(row, out var h) ? h : DefaultRowHeight;
        public double ColumnWidth(int col) => ColumnWidths.TryGetValue(col, out var w) ? w : DefaultColumnWidth;

        /// <summary>Moves the cells at or below row `at` (rows) or right of column `at` by delta, only those whose
        /// other coordinate is within lo..hi (whole lines when that is 1..max); cells moved before `at` vanish (deleted).</summary>
        public void Shift(bool rows, int at, int delta, int lo = 1, int hi = int.MaxValue)
        {
            var moved = new Dictionary<long, Cell>();
            foreach (var kv in Cells)
            {
                int r = RowOf(kv.Key), c = ColOf(kv.Key);
                int v = rows ? r : c, o = rows ? c : r;
                if (v >= at && o >= lo && o <= hi)
                {
                    v += delta;
                    if (v < at || v > (rows ? MaxRows : MaxColumns))
                        continue;
                }
                moved[rows ? Key(v, c) : Key(r, v)] = kv.Value;
            }
            Cells = moved;
            bool whole = lo <= 1 && hi >= (rows ? MaxColumns : MaxRows);
            Dictionary<int, double> ShiftSizes(Dictionary<int, double> d)
            {
                var n = new Dictionary<int, double>();
                foreach (var kv in d)
                {
                    int v = kv.Key >= at ? kv.Key + delta : kv.Key;
                    if (kv.Key < at || v >= at)
                        n[v] = kv.Value;
                }
                return n;
            }
            if (whole && rows) RowHeights = ShiftSizes(RowHeights);
            if (whole && !rows) ColumnWidths = ShiftSizes(ColumnWidths);
            var merges = new List<int[]>();
            foreach (var m in Merges)
            {
                if ((rows ? m[1] : m[0]) < lo || (rows ? m[3] : m[2]) > hi)
                {
                    merges.Add(m);
                    continue;
                }
                var s = ShiftSpan(rows ? m[0] : m[1], rows ? m[2] : m[3], at, delta);
                if (s == null)
                    continue;
                merges.Add(rows ? new[] { s[0], m[1], s[1], m[3] } : new[] { m[0], s[0], m[2], s[1] });
            }
            Merges = merges;
        }

        /// <summary>Where the span first..last goes when lines at `at` are inserted (delta &gt; 0) or removed (delta &lt; 0); null when it is removed whole.</summary>
        public static int[] ShiftSpan(int first, int last, int at, int delta)
        {
            if (delta > 0)
            {
                if (first >= at) first += delta;
                if (last >= at) last += delta;
                return new[] { first, last };
            }
            int end = at - delta - 1; // the removed lines are at..end
            int f = first > end ? first + delta : (first >= at ? at : first);
            int l = last < at ? last : (last > end ? last + delta : at - 1);
            return l < f ? null : new[] { f, l };
        }
    }

    public class _Worksheet : COMObject
    {
    }

    public class Worksheet : _Worksheet
    {
        internal Workbook workbook;
        internal CellStore store = new CellStore();
        internal Range selection;
        internal Range activeCell;
        internal readonly HashSet<int> hiddenRows = new HashSet<int>();
        private string name;
        internal readonly PivotTables pivotTables;
        internal readonly ChartObjects chartObjects;

        internal Worksheet(Workbook wb, string name)
        {
            workbook = wb;
            this.name = name;
            Parent = wb;
            PageSetup = new PageSetup(this);
            activeCell = selection = new Range(this, 1, 1, 1, 1);
            Shapes = new Shapes(this);
            ListObjects = new ListObjects(this);
            pivotTables = new PivotTables(this);
            chartObjects = new ChartObjects(this);
        }

        internal Application App => workbook.app;
        public Application Application => workbook.app;

        public string Name
        {
            get { return name; }
            set
            {
                if (string.IsNullOrEmpty(value) || value.Length > 31 || value.IndexOfAny(new[] { '[', ']', ':', '*', '?', '/', '\\' }) >= 0
                    || value.StartsWith("'") || value.EndsWith("'")
                    || workbook.sheets.list.Any(s => s != this && string.Equals(s.name, value, StringComparison.OrdinalIgnoreCase)))
                    throw new COMException("That name is already taken or not a valid sheet name.", unchecked((int)0x800A03EC));
                name = value;
                workbook.saved = false;
            }
        }

        public int Index => workbook.sheets.list.IndexOf(this) + 1;
        public XlSheetVisibility Visible { get; set; } = XlSheetVisibility.xlSheetVisible;
        public bool ProtectContents { get; internal set; }
        public PageSetup PageSetup { get; private set; }
        public Shapes Shapes { get; private set; }
        public ListObjects ListObjects { get; private set; }

        /// <summary>The collection when Index is null, else the pivot table at that position or name.</summary>
        public object PivotTables(object Index = null) => Index == null ? (object)pivotTables : pivotTables[Index];

        /// <summary>The collection when Index is null, else the chart object at that position or name.</summary>
        public object ChartObjects(object Index = null) => Index == null ? (object)chartObjects : chartObjects[Index];

        public Range Cells => new Range(this, 1, 1, CellStore.MaxRows, CellStore.MaxColumns);
        public Range Rows => new Range(this, 1, 1, CellStore.MaxRows, CellStore.MaxColumns).Rows;
        public Range Columns => new Range(this, 1, 1, CellStore.MaxRows, CellStore.MaxColumns).Columns;

        /// <summary>Range("A1"), Range("A1:B2,C3"), Range("Name"), Range(cell1, cell2) spanning both.</summary>
        public Range Range(object Cell1, object Cell2 = null)
        {
            Range a = Cell1 as Range ?? ExcelApi.Range.Parse(this, Convert.ToString(Cell1));
            if (Cell2 == null || Cell2 == Type.Missing)
                return a;
            Range b = Cell2 as Range ?? ExcelApi.Range.Parse(this, Convert.ToString(Cell2));
            return new Range(this, Math.Min(a.Row, b.Row), Math.Min(a.Column, b.Column),
                Math.Max(a.Row2, b.Row2), Math.Max(a.Col2, b.Col2));
        }

        /// <summary>From the first to the last cell holding something; A1 on an empty sheet.</summary>
        public Range UsedRange
        {
            get
            {
                if (store.Cells.Count == 0)
                    return new Range(this, 1, 1, 1, 1);
                int r1 = int.MaxValue, c1 = int.MaxValue, r2 = 0, c2 = 0;
                foreach (var k in store.Cells.Keys)
                {
                    int r = CellStore.RowOf(k), c = CellStore.ColOf(k);
                    r1 = Math.Min(r1, r); r2 = Math.Max(r2, r); c1 = Math.Min(c1, c); c2 = Math.Max(c2, c);
                }
                return new Range(this, r1, c1, r2, c2);
            }
        }

        /// <summary>Makes this the active sheet (and its workbook the active one), raising SheetDeactivate/SheetActivate.</summary>
        public void Activate()
        {
            if (workbook.app.activeWorkbook != workbook)
                workbook.Activate();
            var old = workbook.activeSheet;
            if (old == this)
                return;
            workbook.activeSheet = this;
            workbook.app.Selection = null;
            if (old != null)
                workbook.app.RaiseSheetDeactivate(old);
            workbook.app.RaiseSheetActivate(this);
        }

        public void Select(object Replace = null) => Activate();

        /// <summary>Removes the sheet (a workbook keeps at least one); the next sheet becomes active.</summary>
        public void Delete()
        {
            var list = workbook.sheets.list;
            if (list.Count == 1)
                throw new COMException("A workbook must contain at least one visible worksheet.", unchecked((int)0x800A03EC));
            int i = list.IndexOf(this);
            bool wasActive = workbook.activeSheet == this;
            list.Remove(this);
            workbook.saved = false;
            if (wasActive)
            {
                workbook.activeSheet = null;
                list[Math.Min(i, list.Count - 1)].Activate();
            }
        }

        public void Move(object Before = null, object After = null)
        {
            var list = workbook.sheets.list;
            list.Remove(this);
            // Placed before or after a sheet of another workbook, the sheet moves into that workbook.
            var to = (Before as Worksheet ?? After as Worksheet)?.workbook ?? workbook;
            if (to != workbook)
            {
                if (workbook.activeSheet == this) workbook.activeSheet = list.FirstOrDefault();
                workbook.saved = false;
                workbook = to;
                list = to.sheets.list;
            }
            if (Before is Worksheet b && list.Contains(b))
                list.Insert(list.IndexOf(b), this);
            else if (After is Worksheet a && list.Contains(a))
                list.Insert(list.IndexOf(a) + 1, this);
            else
                list.Add(this);
            workbook.saved = false;
        }

        public void Unprotect(object Password = null) { ProtectContents = false; }

        /// <summary>Pastes what was copied last: a Range's cells at the active cell, or an object that pastes itself (a shape).</summary>
        public void Paste(object Destination = null, object Link = null)
        {
            var clip = workbook.app.clipboard;
            if (clip is Range r)
                r.Copy(Destination as Range ?? activeCell);
            else if (clip is IPastable p)
                p.PasteTo(this);
            else
                throw new COMException("Paste method of Worksheet class failed", unchecked((int)0x800A03EC));
        }

        /// <summary>Inserts (delta &gt; 0) or deletes (delta &lt; 0) whole rows or columns at `at`, moving cells, names and tables.</summary>
        internal void ShiftLines(bool rows, int at, int delta)
        {
            Shapes.Shift(rows, at, delta);
            store.Shift(rows, at, delta);
            if (rows)
            {
                var hidden = hiddenRows.Where(r => r < at || r >= at - Math.Min(delta, 0)).Select(r => r < at ? r : r + delta).ToList();
                hiddenRows.Clear();
                hiddenRows.UnionWith(hidden);
            }
            // formulas anywhere in the workbook that point at the moved cells follow them
            foreach (var sh in workbook.sheets.list)
                foreach (var cell in sh.store.Cells.Values.Where(c => c.Formula != null))
                    cell.Formula = ExcelApi.Range.RewriteRefs(cell.Formula, (sheetName, cAbs, col, rAbs, row) =>
                    {
                        var target = sheetName == null ? sh : workbook.FindSheet(sheetName);
                        int v = rows ? row : col;
                        if (target != this || v < at)
                            return new[] { col, row };
                        if (delta < 0 && v < at - delta)
                            return null;
                        return rows ? new[] { col, row + delta } : new[] { col + delta, row };
                    });
            foreach (var n in workbook.Names.list)
                n.Shift(this, rows, at, delta);
            if (rows)
                ListObjects.Shift(at, delta, 1, 0);
            else
                ListObjects.Shift(1, 0, at, delta);
            workbook.saved = false;
        }
    }

    /// <summary>An object that Worksheet.Paste can paste after its Copy() put it in Application's clipboard (a Shape).</summary>
    internal interface IPastable
    {
        void PasteTo(Worksheet sheet);
    }
}
