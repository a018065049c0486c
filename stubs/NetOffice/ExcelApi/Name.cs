// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// a defined name. A name that refers to cells keeps its sheet and rectangles, so it follows rows
// and columns inserted or deleted before it; any other RefersTo is kept as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace NetOffice.ExcelApi
{
    /// <summary>Holds the Name property (a class cannot declare a member named like itself).</summary>
    public class Name_ : COMObject
    {
        internal string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }

    public class Name : Name_
    {
        private readonly Names names;
        internal Worksheet sheet;
        internal List<int[]> areas;
        private string constant;

        internal Name(Names names, string name)
        {
            this.names = names;
            this.name = name;
            Parent = names.wb;
        }

        public Application Application => names.wb.app;
        public string Comment { get; set; } = "";
        public bool Visible { get; set; } = true;

        /// <summary>"=Sheet1!$A$1:$B$2" for cells ("=#REF!" once they are deleted); set it with a Range or such text.</summary>
        public object RefersTo
        {
            get
            {
                if (sheet == null)
                    return constant ?? "=#REF!";
                string s = Regex.IsMatch(sheet.Name, @"^[A-Za-z_][A-Za-z0-9_]*$") ? sheet.Name : "'" + sheet.Name.Replace("'", "''") + "'";
                return "=" + string.Join(",", areas.Select(a => s + "!" + new Range(sheet, a[0], a[1], a[2], a[3]).Address));
            }
            set
            {
                Range r = value as Range;
                if (r == null && value is string text && text.Contains("!"))
                {
                    try
                    {
                        var first = names.wb.sheets.list.FirstOrDefault() ?? throw new InvalidOperationException();
                        r = Range.Parse(first, text.TrimStart('='));
                    }
                    catch (Exception) { }
                }
                if (r != null)
                {
                    sheet = r.sheet;
                    areas = r.Areas.Cast<Range>().Select(a => new[] { a.Row, a.Column, a.Row2, a.Col2 }).ToList();
                    constant = null;
                }
                else
                {
                    sheet = null;
                    areas = null;
                    constant = value == null ? null : Convert.ToString(value);
                }
            }
        }

        public string Value
        {
            get { return (string)RefersTo; }
            set { RefersTo = value; }
        }

        /// <summary>The cells the name refers to; throws when it does not refer to cells.</summary>
        public Range RefersToRange
        {
            get
            {
                if (sheet == null || !sheet.workbook.sheets.list.Contains(sheet))
                    throw new System.Runtime.InteropServices.COMException("Application-defined or object-defined error", unchecked((int)0x800A03EC));
                return new Range(sheet, areas.Select(a => new Range(sheet, a[0], a[1], a[2], a[3])).ToList());
            }
        }

        public void Delete()
        {
            names.list.Remove(this);
            names.wb.saved = false;
        }

        internal bool Refers(Range r)
        {
            if (sheet != r.sheet)
                return false;
            var mine = areas;
            var theirs = r.Areas.Cast<Range>().ToList();
            return mine.Count == theirs.Count && mine.Zip(theirs, (a, b) => a[0] == b.Row && a[1] == b.Column && a[2] == b.Row2 && a[3] == b.Col2).All(x => x);
        }

        /// <summary>Follows rows/columns inserted (delta &gt; 0) or deleted (delta &lt; 0) at `at` on sheet `sh`; cells moved
        /// only within columns (rows) lo..hi move the areas that lie in that band.</summary>
        internal void Shift(Worksheet sh, bool rows, int at, int delta, int lo = 1, int hi = int.MaxValue)
        {
            if (sheet != sh)
                return;
            var moved = new List<int[]>();
            foreach (var a in areas)
            {
                if ((rows ? a[1] : a[0]) < lo || (rows ? a[3] : a[2]) > hi)
                {
                    moved.Add(a);
                    continue;
                }
                var s = CellStore.ShiftSpan(rows ? a[0] : a[1], rows ? a[2] : a[3], at, delta);
                if (s != null)
                    moved.Add(rows ? new[] { s[0], a[1], s[1], a[3] } : new[] { a[0], s[0], a[2], s[1] });
            }
            if (moved.Count == 0)
                sheet = null;
            else
                areas = moved;
        }

        /// <summary>For the file format: the sheet and rectangles, or the constant text.</summary>
        internal void Restore(Worksheet sh, List<int[]> rects, string text)
        {
            sheet = sh;
            areas = rects;
            constant = text;
        }

        internal string Constant => constant;
    }
}
