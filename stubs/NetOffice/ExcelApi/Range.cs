// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// a Range is a rectangle of a sheet's cells (or several, for "A1:B2,C3"), read and written through
// the sheet's CellStore. Values and formulas are kept as given (formulas as text: there is no
// calculation engine, a formula cell shows no value); Text is the value
// formatted by NumberFormat. Setting cells raises SheetChange; Select raises SheetSelectionChange;
// Insert/Delete of rows or columns move the cells, names and tables below or to the right.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using NetOffice.ExcelApi.Enums;

namespace NetOffice.ExcelApi
{
    /// <summary>Holds Range's Value(type) method: in Range the Value property hides it, except where it is called.</summary>
    public class _Range : COMObject
    {
        /// <summary>The cells as Excel XML Spreadsheet text for xlRangeValueXMLSpreadsheet/MSPersistXML, else the values.</summary>
        public object Value(object RangeValueDataType)
        {
            var r = (Range)this;
            // Any non-default data type gives the SpreadsheetML text here, so
            // xlRangeValueMSPersistXML gives the same document as xlRangeValueXMLSpreadsheet; in
            // Excel that type gives a different, recordset-style XML.
            if (RangeValueDataType is XlRangeValueDataType t && t != XlRangeValueDataType.xlRangeValueDefault)
                return r.ToSpreadsheetXml();
            return r.Value;
        }
    }

    public class Range : _Range, IEnumerable<Range>
    {
        internal enum Kind { Cells, Rows, Columns }

        internal readonly Worksheet sheet;
        internal readonly int Row2, Col2;
        internal readonly Range[] areas;
        internal Kind kind;

        internal Range(Worksheet sheet, int row1, int col1, int row2, int col2)
        {
            if (row1 < 1 || col1 < 1 || row2 > CellStore.MaxRows || col2 > CellStore.MaxColumns || row2 < row1 || col2 < col1)
                throw new COMException("Application-defined or object-defined error", unchecked((int)0x800A03EC));
            this.sheet = sheet;
            Row = row1; Column = col1; Row2 = row2; Col2 = col2;
            Parent = sheet;
        }

        internal Range(Worksheet sheet, IList<Range> parts) : this(sheet, parts[0].Row, parts[0].Column, parts[0].Row2, parts[0].Col2)
        {
            if (parts.Count > 1)
                areas = parts.ToArray();
        }

        private Range With(Kind k)
        {
            var r = areas == null ? new Range(sheet, Row, Column, Row2, Col2) : new Range(sheet, areas);
            r.kind = k;
            return r;
        }

        private IEnumerable<Range> AreaList => areas ?? new[] { this };
        private int RowCount => Row2 - Row + 1;
        private int ColCount => Col2 - Column + 1;
        private Workbook Book => sheet.workbook;
        private Application App => sheet.workbook.app;

        public int Row { get; private set; }
        public int Column { get; private set; }
        public Worksheet Worksheet => sheet;
        public Application Application => App;

        // ---- shape ----

        private long LargeCount =>
            kind == Kind.Rows ? AreaList.Sum(a => (long)a.RowCount)
            : kind == Kind.Columns ? AreaList.Sum(a => (long)a.ColCount)
            : AreaList.Sum(a => (long)a.RowCount * a.ColCount);

        public int Count => (int)Math.Min(LargeCount, int.MaxValue);
        public object CountLarge => LargeCount;
        public Range Cells => With(Kind.Cells);
        public Range Rows => With(Kind.Rows);
        public Range Columns => With(Kind.Columns);
        public Areas Areas => new Areas(this, AreaList.Select(a => new Range(sheet, a.Row, a.Column, a.Row2, a.Col2)).ToList());
        public Range EntireRow => new Range(sheet, AreaList.Select(a => new Range(sheet, a.Row, 1, a.Row2, CellStore.MaxColumns)).ToList());
        public Range EntireColumn => new Range(sheet, AreaList.Select(a => new Range(sheet, 1, a.Column, CellStore.MaxRows, a.Col2)).ToList());

        /// <summary>The cell at (RowIndex, ColumnIndex) counted from this range's top-left cell (1-based; may lie outside).</summary>
        public Range this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int r = Convert.ToInt32(RowIndex);
                int c = ColumnIndex is string s ? ColumnNumber(s) : Convert.ToInt32(ColumnIndex);
                return new Range(sheet, Row + r - 1, Column + c - 1, Row + r - 1, Column + c - 1);
            }
        }

        /// <summary>Cells: the n-th cell row by row; Rows/Columns: the n-th row/column; a string: an address relative to this range.</summary>
        public Range this[object Index]
        {
            get
            {
                if (Index is string s)
                {
                    var rel = Parse(sheet, s);
                    return new Range(sheet, rel.Row + Row - 1, rel.Column + Column - 1, rel.Row2 + Row - 1, rel.Col2 + Column - 1);
                }
                int n = Convert.ToInt32(Index);
                if (kind == Kind.Rows)
                    return new Range(sheet, Row + n - 1, Column, Row + n - 1, Col2) { kind = Kind.Rows };
                if (kind == Kind.Columns)
                    return new Range(sheet, Row, Column + n - 1, Row2, Column + n - 1) { kind = Kind.Columns };
                int r = Row + (n - 1) / ColCount, c = Column + (n - 1) % ColCount;
                if (n < 1 && (n - 1) % ColCount != 0)
                {
                    r -= 1;
                    c += ColCount;
                }
                return new Range(sheet, r, c, r, c);
            }
        }

        public Range Offset(object RowOffset = null, object ColumnOffset = null)
        {
            int dr = RowOffset == null || RowOffset == Type.Missing ? 0 : Convert.ToInt32(RowOffset);
            int dc = ColumnOffset == null || ColumnOffset == Type.Missing ? 0 : Convert.ToInt32(ColumnOffset);
            return new Range(sheet, Row + dr, Column + dc, Row2 + dr, Col2 + dc);
        }

        public Range Resize(object RowSize = null, object ColumnSize = null)
        {
            int rows = RowSize == null || RowSize == Type.Missing ? RowCount : Convert.ToInt32(RowSize);
            int cols = ColumnSize == null || ColumnSize == Type.Missing ? ColCount : Convert.ToInt32(ColumnSize);
            return new Range(sheet, Row, Column, Row + rows - 1, Column + cols - 1);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public IEnumerator<Range> GetEnumerator()
        {
            foreach (var a in AreaList)
            {
                if (kind == Kind.Rows)
                    for (int r = a.Row; r <= a.Row2; r++)
                        yield return new Range(sheet, r, a.Column, r, a.Col2) { kind = Kind.Rows };
                else if (kind == Kind.Columns)
                    for (int c = a.Column; c <= a.Col2; c++)
                        yield return new Range(sheet, a.Row, c, a.Row2, c) { kind = Kind.Columns };
                else
                    for (int r = a.Row; r <= a.Row2; r++)
                        for (int c = a.Column; c <= a.Col2; c++)
                            yield return new Range(sheet, r, c, r, c);
            }
        }

        /// <summary>The stored cells (key, cell) of area a, found without visiting every position of a big range.</summary>
        private IEnumerable<KeyValuePair<long, Cell>> StoredCells(Range a)
        {
            long size = (long)a.RowCount * a.ColCount;
            if (size > sheet.store.Cells.Count)
                return sheet.store.Cells.Where(kv => a.Contains(CellStore.RowOf(kv.Key), CellStore.ColOf(kv.Key))).ToList();
            var list = new List<KeyValuePair<long, Cell>>();
            for (int r = a.Row; r <= a.Row2; r++)
                for (int c = a.Column; c <= a.Col2; c++)
                {
                    var cell = sheet.store.Get(r, c);
                    if (cell != null)
                        list.Add(new KeyValuePair<long, Cell>(CellStore.Key(r, c), cell));
                }
            return list;
        }

        internal bool Contains(int r, int c) => r >= Row && r <= Row2 && c >= Column && c <= Col2;

        // ---- content ----

        private Cell First => sheet.store.Get(Row, Column);

        /// <summary>One cell: its value; several: an object[,] with 1-based bounds (first area).</summary>
        public object Value
        {
            get
            {
                if (RowCount == 1 && ColCount == 1)
                    return First?.Value;
                return ToArray(c => c?.Value);
            }
            set
            {
                Fill(value, (cell, v) => SetCellValue(cell, v));
                Changed();
            }
        }

        public object Formula
        {
            get
            {
                if (RowCount == 1 && ColCount == 1)
                    return FormulaText(First);
                return ToArray(FormulaText);
            }
            set
            {
                Fill(value, (cell, v) => SetCellValue(cell, v));
                Changed();
            }
        }

        /// <summary>Sets one array formula over the whole range.</summary>
        public object FormulaArray
        {
            get { return First?.HasArray == true ? First.Formula : FormulaText(First); }
            set
            {
                string f = Convert.ToString(value);
                if (!f.StartsWith("="))
                    f = "=" + f;
                Each(cell => { cell.Formula = f; cell.HasArray = true; cell.Value = null; });
                Changed();
            }
        }

        /// <summary>True when every cell holds a formula.</summary>
        public bool HasFormula => true.Equals(AllOrNone(c => c?.Formula != null));
        public object HasArray => First?.HasArray ?? false;

        /// <summary>
        /// Only the first cell's text is given, and a formula cell gives "" because it has no
        /// computed value. Excel gives Null when the texts of the cells differ, and shows "#" marks
        /// when a number does not fit the column width; neither happens here.
        /// </summary>
        public string Text => Format(First?.Value, First?.NumberFormat);

        /// <summary>Excel's per-cell ID string (the add-in keeps metadata in it).</summary>
        public string ID
        {
            get { return First?.ID ?? ""; }
            set
            {
                Each(cell => cell.ID = string.IsNullOrEmpty(value) ? null : value);
                Book.saved = false;
            }
        }

        public object NumberFormat
        {
            get
            {
                var f = First?.NumberFormat ?? "General";
                foreach (var kv in StoredCells(this))
                    if (!Equals(kv.Value.NumberFormat ?? "General", f))
                        return DBNull.Value;
                return f;
            }
            set
            {
                Each(cell => cell.NumberFormat = value == null || "General".Equals(value) ? null : value);
                Book.saved = false;
            }
        }

        public object NumberFormatLocal
        {
            // In this stub the local format is the same string as NumberFormat. Excel writes
            // NumberFormatLocal in the user's language, such as localized date letters and decimal
            // separators.
            get { return NumberFormat; }
            set { NumberFormat = value; }
        }

        public Interior Interior => new Interior(this);

        public void Clear()
        {
            foreach (var a in AreaList)
                foreach (var kv in StoredCells(a))
                    sheet.store.Set(CellStore.RowOf(kv.Key), CellStore.ColOf(kv.Key), new Cell { ID = kv.Value.ID });
            Changed();
        }

        public void ClearFormats()
        {
            ForStored(cell => { cell.NumberFormat = null; cell.Color = null; cell.ColorIndex = null; });
            Book.saved = false;
        }

        // ---- addresses and names ----

        /// <summary>The absolute A1 address: "$A$1", "$A$1:$B$2", "$1:$3" (whole rows), "$A:$C" (whole columns), areas joined by ",".</summary>
        public string Address => string.Join(",", AreaList.Select(a => a.AreaAddress()));
        public string AddressLocal => Address;

        private string AreaAddress()
        {
            bool allRows = Row == 1 && Row2 == CellStore.MaxRows, allCols = Column == 1 && Col2 == CellStore.MaxColumns;
            if (allRows && !allCols)
                return "$" + ColumnName(Column) + ":$" + ColumnName(Col2);
            if (allCols)
                return "$" + Row + ":$" + Row2;
            string first = "$" + ColumnName(Column) + "$" + Row;
            return RowCount == 1 && ColCount == 1 ? first : first + ":$" + ColumnName(Col2) + "$" + Row2;
        }

        /// <summary>The defined name that refers to exactly this range (null if none); setting a string defines one.</summary>
        public object Name
        {
            // When no defined name refers to exactly this range, the getter gives null here; Excel
            // raises a run-time error instead.
            get { return Book.Names.list.FirstOrDefault(n => n.Refers(this)); }
            set { Book.Names.Add(Convert.ToString(value), this); }
        }

        // ---- merge ----

        public void Merge(object Across = null)
        {
            if (Across is bool across && across)
            {
                for (int r = Row; r <= Row2; r++)
                    new Range(sheet, r, Column, r, Col2).Merge();
                return;
            }
            UnMerge();
            if (RowCount * (long)ColCount == 1)
                return;
            foreach (var kv in StoredCells(this).ToList())
                if (kv.Key != CellStore.Key(Row, Column))
                {
                    kv.Value.Value = null;
                    kv.Value.Formula = null;
                    sheet.store.Trim(CellStore.RowOf(kv.Key), CellStore.ColOf(kv.Key));
                }
            sheet.store.Merges.Add(new[] { Row, Column, Row2, Col2 });
            Book.saved = false;
        }

        public void UnMerge()
        {
            sheet.store.Merges.RemoveAll(m => m[0] <= Row2 && m[2] >= Row && m[1] <= Col2 && m[3] >= Column);
        }

        /// <summary>For a cell: the merged area holding it, or the cell itself; for a range: the range.</summary>
        public Range MergeArea
        {
            get
            {
                var m = sheet.store.Merges.FirstOrDefault(x => x[0] <= Row && x[2] >= Row && x[1] <= Column && x[3] >= Column);
                return m == null ? new Range(sheet, Row, Column, Row2, Col2) : new Range(sheet, m[0], m[1], m[2], m[3]);
            }
        }

        /// <summary>True when every cell is in a merged area, false when none is, DBNull when some are.</summary>
        public object MergeCells
        {
            get
            {
                long merged = 0;
                foreach (var m in sheet.store.Merges)
                {
                    long h = Math.Min(m[2], Row2) - Math.Max(m[0], Row) + 1, w = Math.Min(m[3], Col2) - Math.Max(m[1], Column) + 1;
                    if (h > 0 && w > 0)
                        merged += h * w;
                }
                return merged == 0 ? (object)false : merged == (long)RowCount * ColCount ? (object)true : DBNull.Value;
            }
            set
            {
                if (value is bool b && b) Merge(); else UnMerge();
            }
        }

        // ---- geometry (points; fixed default sizes unless set) ----

        public double Top => Span(sheet.store.RowHeights, CellStore.DefaultRowHeight, 1, Row - 1);
        public double Left => Span(sheet.store.ColumnWidths, CellStore.DefaultColumnWidth, 1, Column - 1);
        public double Height => Span(sheet.store.RowHeights, CellStore.DefaultRowHeight, Row, Row2);
        public double Width => Span(sheet.store.ColumnWidths, CellStore.DefaultColumnWidth, Column, Col2);

        private static double Span(Dictionary<int, double> sizes, double def, int from, int to)
        {
            if (to < from)
                return 0;
            double sum = (to - from + 1) * def;
            foreach (var kv in sizes)
                if (kv.Key >= from && kv.Key <= to)
                    sum += kv.Value - def;
            return sum;
        }

        /// <summary>The height of the rows, DBNull when they differ; setting it sets every row's.</summary>
        public object RowHeight
        {
            get
            {
                double h = sheet.store.RowHeight(Row);
                return sheet.store.RowHeights.Any(kv => kv.Key >= Row && kv.Key <= Row2 && kv.Value != h)
                    || (h != CellStore.DefaultRowHeight && Enumerable.Range(Row, RowCount).Any(r => !sheet.store.RowHeights.ContainsKey(r)))
                    ? (object)DBNull.Value : h;
            }
            set
            {
                double h = Convert.ToDouble(value);
                for (int r = Row; r <= Row2; r++)
                    sheet.store.RowHeights[r] = h;
            }
        }

        // ---- selection ----

        /// <summary>Selects the range on its sheet (activating the sheet) and raises SheetSelectionChange.</summary>
        public object Select()
        {
            // The stub activates the sheet and workbook first, so selecting a range on an inactive
            // sheet succeeds. In Excel, Range.Select on a sheet that is not active fails with an
            // error.
            if (sheet.workbook.activeSheet != sheet || App.activeWorkbook != sheet.workbook)
                sheet.Activate();
            var target = new Range(sheet, AreaList.ToList());
            sheet.selection = target;
            sheet.activeCell = new Range(sheet, Row, Column, Row, Column);
            App.Selection = null;
            App.RaiseSheetSelectionChange(sheet, target);
            return true;
        }

        /// <summary>Makes this cell the active cell (within the selection if it is part of it).</summary>
        public object Activate()
        {
            if (sheet.selection == null || Intersect(sheet.selection, this) == null)
                return Select();
            sheet.activeCell = new Range(sheet, Row, Column, Row, Column);
            return true;
        }

        // ---- structure ----

        /// <summary>Inserts cells: whole rows/columns move everything below/right (names and tables too); a block
        /// moves the cells below it (Shift xlShiftDown = -4121, default for a wide block) or right of it (xlShiftToRight = -4161).</summary>
        public object Insert(object Shift = null, object CopyOrigin = null)
        {
            // CopyOrigin is ignored here and the inserted cells start empty. Excel by default
            // gives them the formatting of the cells above or to the left.
            MoveCells(Shift, 1);
            return true;
        }

        /// <summary>Deletes cells: whole rows/columns, or a block with the cells below (xlShiftUp = -4162) or right (xlShiftToLeft = -4159) moving in.</summary>
        public object Delete(object Shift = null)
        {
            MoveCells(Shift, -1);
            return true;
        }

        private void MoveCells(object shift, int sign)
        {
            bool wholeRows = Column == 1 && Col2 == CellStore.MaxColumns;
            bool wholeCols = Row == 1 && Row2 == CellStore.MaxRows && !wholeRows;
            if (wholeRows)
                sheet.ShiftLines(true, Row, sign * RowCount);
            else if (wholeCols)
                sheet.ShiftLines(false, Column, sign * ColCount);
            else
            {
                int code = shift == null || shift == Type.Missing ? 0 : Convert.ToInt32(shift);
                bool down = code == -4121 || code == -4162 || (code == 0 && ColCount >= RowCount);
                if (down)
                    sheet.store.Shift(true, Row, sign * RowCount, Column, Col2);
                else
                    sheet.store.Shift(false, Column, sign * ColCount, Row, Row2);
                Book.saved = false;
            }
            Changed();
        }

        /// <summary>Copies values, formulas (relative references moved) and formats to Destination, repeating the
        /// source over a destination that is a multiple of its size; without Destination it is kept for Worksheet.Paste.</summary>
        public object Copy(object Destination = null)
        {
            var dest = Destination as Range;
            if (dest == null)
            {
                App.clipboard = this;
                return true;
            }
            // Only cell contents and formats are copied here; merged areas of the source are not
            // carried to the destination, as they are in Excel.
            var src = new Cell[RowCount, ColCount];
            for (int r = 0; r < RowCount; r++)
                for (int c = 0; c < ColCount; c++)
                    src[r, c] = sheet.store.Get(Row + r, Column + c)?.Clone();
            int rows = dest.RowCount % RowCount == 0 ? dest.RowCount : RowCount;
            int cols = dest.ColCount % ColCount == 0 ? dest.ColCount : ColCount;
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                {
                    var s = src[r % RowCount, c % ColCount];
                    int tr = dest.Row + r, tc = dest.Column + c;
                    var old = dest.sheet.store.Get(tr, tc);
                    Cell n = s == null ? new Cell() : s.Clone();
                    n.ID = old?.ID;
                    if (n.Formula != null)
                        n.Formula = ShiftFormula(n.Formula, tr - (Row + r % RowCount), tc - (Column + c % ColCount));
                    dest.sheet.store.Set(tr, tc, n);
                }
            var target = new Range(dest.sheet, dest.Row, dest.Column, dest.Row + rows - 1, dest.Column + cols - 1);
            target.Changed();
            return true;
        }

        /// <summary>Fills Destination (which contains this range) by repeating this range's cells, formulas moved as in Copy.</summary>
        public object AutoFill(Range Destination, XlAutoFillType Type = XlAutoFillType.xlFillDefault)
        {
            if (Destination.Row > Row || Destination.Column > Column || Destination.Row2 < Row2 || Destination.Col2 < Col2)
                throw new COMException("AutoFill method of Range class failed", unchecked((int)0x800A03EC));
            // Type is ignored, and every fill just repeats the source through Copy. Excel's
            // xlFillDefault and the series types extend patterns instead, so in Excel 1 and 2
            // filled down give 3 and 4, while here they give 1 and 2 again.
            return Copy(Destination);
        }

        /// <summary>The last cell of the used area (xlCellTypeLastCell): last used row × last used column.</summary>
        public Range SpecialCells(XlCellType Type, object Value = null)
        {
            // Type and Value are ignored here, so every cell type gives the last used cell. Excel
            // returns the matching cells for other types (constants, formulas, blanks and so on)
            // and raises "No cells were found" when there are none.
            if (sheet.store.Cells.Count == 0)
                return new Range(sheet, 1, 1, 1, 1);
            int r = sheet.store.Cells.Keys.Max(k => CellStore.RowOf(k)), c = sheet.store.Cells.Keys.Max(k => CellStore.ColOf(k));
            return new Range(sheet, r, c, r, c);
        }

        /// <summary>Filters the table this range is in by its 1-based column Field (Criteria1 [, Operator, Criteria2]);
        /// without Field it shows all rows again. The filter itself belongs to the table's AutoFilter.</summary>
        public object AutoFilter(object Field = null, object Criteria1 = null, object Operator = null, object Criteria2 = null, object VisibleDropDown = null)
        {
            // A range outside a table raises an error here. Excel applies a worksheet AutoFilter
            // to a plain range.
            var table = ListObject;
            if (table == null)
                throw new COMException("AutoFilter method of Range class failed", unchecked((int)0x800A03EC));
            // Without Field the stub shows all rows and keeps the filter. Excel's Range.AutoFilter
            // called with no arguments turns the AutoFilter off.
            if (Field == null || Field == Type.Missing)
            {
                table.AutoFilter.ShowAllData();
                return true;
            }
            var op = Operator is XlAutoFilterOperator o ? o : XlAutoFilterOperator.xlAnd;
            table.AutoFilter.SetFilter(Convert.ToInt32(Field), Criteria1, op, Criteria2 == Type.Missing ? null : Criteria2);
            return true;
        }

        public ListObject ListObject => sheet.ListObjects.At(this);
        public PivotTable PivotTable => sheet.pivotTables.At(this);

        // ---- helpers ----

        /// <summary>Intersection of two ranges of one sheet, null when they do not overlap.</summary>
        internal static Range Intersect(Range a, Range b)
        {
            if (a == null || b == null || a.sheet != b.sheet)
                return null;
            var parts = new List<Range>();
            foreach (var x in a.AreaList)
                foreach (var y in b.AreaList)
                {
                    int r1 = Math.Max(x.Row, y.Row), c1 = Math.Max(x.Column, y.Column), r2 = Math.Min(x.Row2, y.Row2), c2 = Math.Min(x.Col2, y.Col2);
                    if (r1 <= r2 && c1 <= c2)
                        parts.Add(new Range(a.sheet, r1, c1, r2, c2));
                }
            return parts.Count == 0 ? null : new Range(a.sheet, parts);
        }

        internal void Changed()
        {
            Book.saved = false;
            App.RaiseSheetChange(sheet, this);
        }

        private void Each(Action<Cell> act)
        {
            foreach (var a in AreaList)
                for (int r = a.Row; r <= a.Row2; r++)
                    for (int c = a.Column; c <= a.Col2; c++)
                    {
                        act(sheet.store.GetOrAdd(r, c));
                        sheet.store.Trim(r, c);
                    }
        }

        private void ForStored(Action<Cell> act)
        {
            foreach (var a in AreaList)
                foreach (var kv in StoredCells(a).ToList())
                {
                    act(kv.Value);
                    sheet.store.Trim(CellStore.RowOf(kv.Key), CellStore.ColOf(kv.Key));
                }
        }

        /// <summary>Sets each cell from a 2-D array (by position), a 1-D array (as a row, repeated on each row) or one value.</summary>
        private void Fill(object value, Action<Cell, object> set)
        {
            var arr = value as Array;
            if (arr == null || value is string)
            {
                if (value == null || value is string s && s.Length == 0)
                    ForStored(cell => set(cell, null));
                else
                    Each(cell => set(cell, value));
                return;
            }
            for (int r = 0; r < RowCount; r++)
                for (int c = 0; c < ColCount; c++)
                {
                    object v;
                    if (arr.Rank == 2)
                    {
                        int i = arr.GetLowerBound(0) + r, j = arr.GetLowerBound(1) + c;
                        if (i > arr.GetUpperBound(0) || j > arr.GetUpperBound(1))
                            continue;
                        v = arr.GetValue(i, j);
                    }
                    else
                    {
                        int j = arr.GetLowerBound(0) + c;
                        if (j > arr.GetUpperBound(0))
                            continue;
                        v = arr.GetValue(j);
                    }
                    set(sheet.store.GetOrAdd(Row + r, Column + c), v);
                    sheet.store.Trim(Row + r, Column + c);
                }
        }

        /// <summary>A typed value: "=..." is a formula, a numeric string a number (unless the cell is text-formatted "@"), "" empties.</summary>
        private static void SetCellValue(Cell cell, object v)
        {
            cell.HasArray = false;
            v = Normalize(v);
            // A text-formatted ("@") cell keeps "=..." as text, as Excel does.
            if (v is string s && s.StartsWith("=") && s.Length > 1 && !"@".Equals(cell.NumberFormat))
            {
                cell.Formula = s;
                cell.Value = null;
                return;
            }
            cell.Formula = null;
            if (v is string t)
            {
                double d;
                if (t.Length == 0)
                    v = null;
                else if (t[0] == '\'')
                    v = t.Substring(1);
                else if (!"@".Equals(cell.NumberFormat) && double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    v = d;
            }
            cell.Value = v;
        }

        /// <summary>What a COM variant would carry: numbers as double, text, bool, date, or null.</summary>
        private static object Normalize(object v)
        {
            if (v == null || v == Type.Missing)
                return null;
            var conv = v as IConvertible;
            if (conv == null)
                return v;
            switch (conv.GetTypeCode())
            {
                case TypeCode.Empty:
                case TypeCode.DBNull: return null;
                case TypeCode.String:
                case TypeCode.Char: return conv.ToString(CultureInfo.InvariantCulture);
                case TypeCode.Boolean: return conv.ToBoolean(CultureInfo.InvariantCulture);
                case TypeCode.DateTime: return conv.ToDateTime(CultureInfo.InvariantCulture);
                case TypeCode.Object: return v;
                default: return conv.ToDouble(CultureInfo.InvariantCulture);
            }
        }

        private static object FormulaText(Cell c)
        {
            if (c == null) return "";
            if (c.Formula != null) return c.Formula;
            if (c.Value == null) return "";
            if (c.Value is double d) return d.ToString("R", CultureInfo.InvariantCulture);
            if (c.Value is bool b) return b ? "TRUE" : "FALSE";
            return Convert.ToString(c.Value, CultureInfo.InvariantCulture);
        }

        private object[,] ToArray(Func<Cell, object> get)
        {
            var a = (object[,])Array.CreateInstance(typeof(object), new[] { RowCount, ColCount }, new[] { 1, 1 });
            for (int r = 0; r < RowCount; r++)
                for (int c = 0; c < ColCount; c++)
                    a[r + 1, c + 1] = get(sheet.store.Get(Row + r, Column + c));
            return a;
        }

        private object AllOrNone(Func<Cell, bool> test)
        {
            int yes = 0, total = 0;
            foreach (var a in AreaList)
                for (int r = a.Row; r <= a.Row2 && total < 1000000; r++)
                    for (int c = a.Column; c <= a.Col2; c++, total++)
                        if (test(sheet.store.Get(r, c)))
                            yes++;
            return yes == 0 ? (object)false : yes == total ? (object)true : DBNull.Value;
        }

        /// <summary>A value as Excel shows it under a number format (the common numeric and date codes).</summary>
        internal static string Format(object value, object numberFormat)
        {
            string nf = numberFormat as string;
            if (value == null) return "";
            if (value is bool b) return b ? "TRUE" : "FALSE";
            if (value is string s) return s;
            if (value is DateTime dt)
                return dt.ToString(IsDateFormat(nf) ? DateFormat(nf) : (dt.TimeOfDay == TimeSpan.Zero ? "yyyy/M/d" : "yyyy/M/d H:mm"), CultureInfo.InvariantCulture);
            if (value is double d)
            {
                if (string.IsNullOrEmpty(nf) || nf == "General" || nf == "@")
                    return Math.Abs(d) < 1e11 ? d.ToString("0.#########", CultureInfo.InvariantCulture) : d.ToString("0.#####E+00", CultureInfo.InvariantCulture);
                try
                {
                    if (IsDateFormat(nf))
                        return DateTime.FromOADate(d).ToString(DateFormat(nf), CultureInfo.InvariantCulture);
                    string net = Regex.Replace(nf.Split(';')[0], @"\[[^\]]*\]|_.|\*.", "");
                    return d.ToString(net, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return d.ToString(CultureInfo.InvariantCulture);
                }
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static bool IsDateFormat(string nf) =>
            nf != null && Regex.IsMatch(Regex.Replace(nf, "\"[^\"]*\"|\\[[^\\]]*\\]", ""), "[yYdDhHsS]|^m+$|[^0#]m", RegexOptions.None);

        /// <summary>Excel date codes to .NET ones: m is month except after h or before s (then minutes).</summary>
        private static string DateFormat(string nf)
        {
            var sb = new StringBuilder();
            var tokens = Regex.Matches(nf.Split(';')[0], "\"[^\"]*\"|\\[[^\\]]*\\]|y+|m+|d+|h+|s+|AM/PM|.", RegexOptions.IgnoreCase).Cast<Match>().Select(m => m.Value).ToList();
            bool ampm = tokens.Any(t => t.Equals("AM/PM", StringComparison.OrdinalIgnoreCase));
            string last = "";
            for (int i = 0; i < tokens.Count; i++)
            {
                string t = tokens[i], lower = t.ToLowerInvariant();
                if (lower.StartsWith("m"))
                {
                    bool minute = last == "h" || tokens.Skip(i + 1).FirstOrDefault(x => char.IsLetter(x[0]))?.ToLowerInvariant().StartsWith("s") == true;
                    sb.Append(minute ? (t.Length > 1 ? "mm" : "m") : (t.Length > 4 ? "MMMM" : new string('M', t.Length)));
                    last = "m";
                }
                else if (lower.StartsWith("h")) { sb.Append(ampm ? (t.Length > 1 ? "hh" : "h") : (t.Length > 1 ? "HH" : "H")); last = "h"; }
                else if (lower.StartsWith("y")) { sb.Append(t.Length <= 2 ? "yy" : "yyyy"); last = "y"; }
                else if (lower.StartsWith("d")) { sb.Append(lower.Length > 4 ? "dddd" : lower); last = "d"; }
                else if (lower.StartsWith("s")) { sb.Append(t.Length > 1 ? "ss" : "s"); last = "s"; }
                else if (lower == "am/pm") sb.Append("tt");
                else if (t.StartsWith("\"")) sb.Append("'" + t.Trim('"') + "'");
                else if (t.StartsWith("[")) { }
                else if (t == "\\" && i + 1 < tokens.Count) sb.Append("\\" + tokens[++i]);
                else sb.Append(char.IsLetterOrDigit(t[0]) || t == "'" ? "\\" + t : t);
            }
            return sb.ToString();
        }

        /// <summary>Moves the relative A1 references of a formula by (dr, dc), as copying a formula does.</summary>
        internal static string ShiftFormula(string formula, int dr, int dc)
        {
            if (dr == 0 && dc == 0)
                return formula;
            // Only references written as column letters followed by a row number are moved.
            // Whole-column and whole-row references such as A:A or 1:1 stay as written here,
            // whereas Excel also moves their relative parts when copying. A column moved past the
            // last column also stays as written instead of becoming #REF!.
            return RewriteRefs(formula, (sheetName, cAbs, col, rAbs, row) =>
            {
                if (!cAbs) col += dc;
                if (!rAbs) row += dr;
                return col < 1 || row < 1 ? null : new[] { col, row };
            });
        }

        /// <summary>Calls move(sheet prefix or null, $col?, col, $row?, row) for each cell reference outside string
        /// literals; it returns the new {col, row}, null for #REF!, or its input to keep the reference.</summary>
        internal static string RewriteRefs(string formula, Func<string, bool, int, bool, int, int[]> move)
        {
            var parts = Regex.Split(formula, "(\"[^\"]*\")");
            for (int i = 0; i < parts.Length; i += 2)
                parts[i] = Regex.Replace(parts[i], @"(?<![A-Za-z0-9_.!$])(?<s>(?:'(?:[^']|'')+'|[A-Za-z_][\w.]*)!)?(?<c>\$?)(?<col>[A-Za-z]{1,3})(?<r>\$?)(?<row>\d+)(?![A-Za-z0-9_(!])", m =>
                {
                    int c = ColumnNumber(m.Groups["col"].Value), row = int.Parse(m.Groups["row"].Value);
                    if (c > CellStore.MaxColumns || row > CellStore.MaxRows)
                        return m.Value;
                    string prefix = m.Groups["s"].Value;
                    var to = move(prefix.Length == 0 ? null : prefix.TrimEnd('!'), m.Groups["c"].Value == "$", c, m.Groups["r"].Value == "$", row);
                    return to == null ? prefix + "#REF!" : prefix + m.Groups["c"].Value + ColumnName(to[0]) + m.Groups["r"].Value + to[1];
                });
            return string.Concat(parts);
        }

        /// <summary>The cells as an Excel XML Spreadsheet (SpreadsheetML 2003) document, as the clipboard/drag format carries them.</summary>
        internal string ToSpreadsheetXml()
        {
            XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
            var table = new XElement(ss + "Table",
                new XAttribute(ss + "ExpandedColumnCount", ColCount), new XAttribute(ss + "ExpandedRowCount", RowCount));
            for (int r = Row; r <= Row2; r++)
            {
                var row = new XElement(ss + "Row");
                for (int c = Column; c <= Col2; c++)
                {
                    var cell = sheet.store.Get(r, c);
                    var x = new XElement(ss + "Cell");
                    if (cell?.Formula != null)
                        x.Add(new XAttribute(ss + "Formula", cell.Formula));
                    if (cell?.Value != null)
                    {
                        string type = cell.Value is double ? "Number" : cell.Value is bool ? "Boolean" : cell.Value is DateTime ? "DateTime" : "String";
                        string text = cell.Value is DateTime d ? d.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)
                            : cell.Value is bool b ? (b ? "1" : "0") : FormulaText(new Cell { Value = cell.Value }).ToString();
                        x.Add(new XElement(ss + "Data", new XAttribute(ss + "Type", type), text));
                    }
                    row.Add(x);
                }
                table.Add(row);
            }
            var doc = new XDocument(new XDeclaration("1.0", null, null),
                new XProcessingInstruction("mso-application", "progid=\"Excel.Sheet\""),
                new XElement(ss + "Workbook",
                    new XAttribute("xmlns", ss.NamespaceName),
                    new XAttribute(XNamespace.Xmlns + "o", "urn:schemas-microsoft-com:office:office"),
                    new XAttribute(XNamespace.Xmlns + "x", "urn:schemas-microsoft-com:office:excel"),
                    new XAttribute(XNamespace.Xmlns + "ss", ss.NamespaceName),
                    new XElement(ss + "Worksheet", new XAttribute(ss + "Name", sheet.Name), table)));
            return doc.Declaration + Environment.NewLine + doc.ToString();
        }

        public static string ColumnName(int col)
        {
            var sb = new StringBuilder();
            for (; col > 0; col = (col - 1) / 26)
                sb.Insert(0, (char)('A' + (col - 1) % 26));
            return sb.ToString();
        }

        public static int ColumnNumber(string letters)
        {
            int n = 0;
            foreach (char ch in letters.Trim('$').ToUpperInvariant())
                n = n * 26 + (ch - 'A' + 1);
            return n;
        }

        /// <summary>"A1", "$A$1:B2", "A:C", "1:3", "Sheet1!A1", "'My sheet'!A1:B2", "A1:B2,C3" or a defined name, on `sheet` unless named.</summary>
        internal static Range Parse(Worksheet sheet, string address)
        {
            var parts = new List<Range>();
            foreach (var raw in SplitAreas(address))
            {
                string text = raw.Trim().TrimStart('=');
                var target = sheet;
                int bang = text.LastIndexOf('!');
                if (bang >= 0)
                {
                    target = sheet.workbook.FindSheet(text.Substring(0, bang));
                    text = text.Substring(bang + 1);
                    if (target == null)
                        throw Bad(address);
                }
                var ends = text.Split(':');
                Range area = null;
                if (ends.Length <= 2)
                {
                    var a = Corner(ends[0]);
                    var b = ends.Length == 2 ? Corner(ends[1]) : a;
                    if (ends.Length == 1 && a != null && (a[0] == 0 || a[1] == 0))
                        a = null; // "A" or "1" alone is not a reference (but may be a name)
                    if (a != null && b != null && (a[0] == 0) == (b[0] == 0) && (a[1] == 0) == (b[1] == 0) && !(a[0] == 0 && a[1] == 0))
                    {
                        int r1 = Math.Min(a[0], b[0]), r2 = Math.Max(a[0], b[0]), c1 = Math.Min(a[1], b[1]), c2 = Math.Max(a[1], b[1]);
                        if (a[0] == 0) { r1 = 1; r2 = CellStore.MaxRows; }
                        if (a[1] == 0) { c1 = 1; c2 = CellStore.MaxColumns; }
                        area = new Range(target, r1, c1, r2, c2);
                    }
                }
                if (area == null)
                {
                    var name = sheet.workbook.Names.Find(text, target);
                    area = name?.RefersToRange ?? throw Bad(address);
                }
                parts.AddRange(area.AreaList);
            }
            if (parts.Count == 0 || parts.Any(p => p.sheet != parts[0].sheet))
                throw Bad(address);
            return new Range(parts[0].sheet, parts);
        }

        /// <summary>{row, col} of "A1"; {0, col} of "A"; {row, 0} of "1"; null otherwise.</summary>
        private static int[] Corner(string s)
        {
            var m = Regex.Match(s.Trim(), @"^\$?([A-Za-z]{1,3})?\$?(\d+)?$");
            if (!m.Success || (!m.Groups[1].Success && !m.Groups[2].Success))
                return null;
            int col = m.Groups[1].Success ? ColumnNumber(m.Groups[1].Value) : 0;
            int row = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
            if (col > CellStore.MaxColumns || row > CellStore.MaxRows || (m.Groups[2].Success && row == 0))
                return null;
            return new[] { row, col };
        }

        private static IEnumerable<string> SplitAreas(string address)
        {
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (char ch in address ?? "")
            {
                if (ch == '\'') quoted = !quoted;
                if (ch == ',' && !quoted)
                {
                    yield return sb.ToString();
                    sb.Clear();
                }
                else
                    sb.Append(ch);
            }
            yield return sb.ToString();
        }

        private static Exception Bad(string address) =>
            new COMException("Method 'Range' of object '_Worksheet' failed: " + address, unchecked((int)0x800A03EC));
    }
}
