// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the drawing objects of a sheet (pictures, charts, groups, lines). The list order is the z-order;
// IDs are unique per sheet. Save/Load keep them in the workbook file of the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NetOffice.OfficeApi.Enums;

namespace NetOffice.ExcelApi
{
    public class Shapes : COMObject, IEnumerable<Shape>
    {
        internal readonly Worksheet sheet;
        internal readonly List<Shape> list = new List<Shape>();
        private int lastId;

        public Shapes(Worksheet sheet)
        {
            this.sheet = sheet;
            Parent = sheet;
        }

        public int Count => list.Count;

        /// <summary>The shape at a 1-based position, or of that name.</summary>
        public Shape this[object Index] => Find(Index) ?? throw new ArgumentException("The item with the specified name wasn't found.");

        internal Shape Find(object index)
        {
            if (index is int i)
                return i >= 1 && i <= list.Count ? list[i - 1] : null;
            return list.FirstOrDefault(s => s.Name == Convert.ToString(index));
        }

        /// <summary>A picture from an image file; a negative Width/Height keeps the image's own size.</summary>
        public Shape AddPicture(string Filename, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width, float Height)
        {
            // LinkToFile and SaveWithDocument are ignored. The image bytes are always embedded and
            // never linked, whereas in Excel msoTrue for LinkToFile links the picture to the file.
            var bytes = File.ReadAllBytes(Filename);
            if (Width < 0 || Height < 0)
            {
                using (var image = Image.FromStream(new MemoryStream(bytes)))
                {
                    if (Width < 0) Width = image.Width * 0.75f;
                    if (Height < 0) Height = image.Height * 0.75f;
                }
            }
            var shape = new Shape(this, MsoShapeType.msoPicture) { Left = Left, Top = Top, Width = Width, Height = Height, Image = bytes };
            return Add(shape, "Picture");
        }

        public Shape AddChart(object XlChartType = null, object Left = null, object Top = null, object Width = null, object Height = null)
        {
            return AddChart2(null, XlChartType, Left, Top, Width, Height);
        }

        /// <summary>An embedded chart; like Excel, it plots the selected cells when a range is selected.</summary>
        public Shape AddChart2(object Style = null, object XlChartType = null, object Left = null, object Top = null, object Width = null, object Height = null, object NewLayout = null)
        {
            // Style and NewLayout are ignored here. In Excel, Style picks the chart style and
            // NewLayout selects the newer chart formatting.
            var shape = new Shape(this, MsoShapeType.msoChart)
            {
                Left = Left == null ? 50f : Convert.ToSingle(Left),
                Top = Top == null ? 20f : Convert.ToSingle(Top),
                Width = Width == null ? 360f : Convert.ToSingle(Width),
                Height = Height == null ? 216f : Convert.ToSingle(Height),
            };
            shape.chart = new Chart(shape);
            if (XlChartType != null)
                shape.chart.ChartType = (Enums.XlChartType)XlChartType;
            Add(shape, "Chart");
            var source = sheet.App.Selection as Range;
            if (source != null && source.Worksheet == sheet)
                shape.chart.SetSourceData(source);
            sheet.App.RaiseWorkbookNewChart(sheet.workbook, shape.chart);
            return shape;
        }

        /// <summary>The shapes given by name or 1-based position (one, or an array of them).</summary>
        public ShapeRange Range(object Index)
        {
            var keys = Index is Array a && !(Index is string) ? a.Cast<object>() : new[] { Index };
            return new ShapeRange(this, keys.Select(k => this[k]));
        }

        internal Shape Add(Shape shape, string baseName)
        {
            shape.ID = ++lastId;
            if (shape.Name == null)
                shape.Name = baseName + " " + shape.ID;
            shape.Parent = sheet;
            list.Add(shape);
            sheet.workbook.saved = false;
            return shape;
        }

        internal void Remove(Shape shape)
        {
            list.Remove(shape);
            var app = sheet.App;
            if (app.Selection == shape || app.Selection == shape.drawingObject || (shape.chart != null && app.Selection == shape.chart.ChartArea)
                || (app.Selection is ShapeRange sr && sr.Contains(shape)))
                app.Selection = null;
            if (shape.chart != null && app.ActiveChart == shape.chart)
                app.ActiveChart = null;
            sheet.workbook.saved = false;
        }

        /// <summary>Top of a row and left of a column, in points.</summary>
        internal double RowTop(int row)
        {
            double y = 0;
            for (int r = 1; r < row; r++) y += sheet.store.RowHeight(r);
            return y;
        }

        internal double ColumnLeft(int col)
        {
            double x = 0;
            for (int c = 1; c < col; c++) x += sheet.store.ColumnWidth(c);
            return x;
        }

        /// <summary>The cell under a point.</summary>
        internal Range CellAt(double x, double y)
        {
            int row = 1, col = 1;
            for (double t = sheet.store.RowHeight(1); t <= y && row < CellStore.MaxRows; t += sheet.store.RowHeight(++row)) { }
            for (double l = sheet.store.ColumnWidth(1); l <= x && col < CellStore.MaxColumns; l += sheet.store.ColumnWidth(++col)) { }
            return new Range(sheet, row, col, row, col);
        }

        /// <summary>Before rows (or columns) at `at` are inserted (delta &gt; 0) or deleted (delta &lt; 0): shapes that are not
        /// free-floating move with the cells below (right of) them; xlMoveAndSize shapes across the line grow or shrink.</summary>
        internal void Shift(bool rows, int at, int delta)
        {
            double start = rows ? RowTop(at) : ColumnLeft(at), size = 0;
            for (int i = 0; i < Math.Abs(delta); i++)
                size += delta > 0 ? (rows ? CellStore.DefaultRowHeight : CellStore.DefaultColumnWidth) : (rows ? sheet.store.RowHeight(at + i) : sheet.store.ColumnWidth(at + i));
            float d = (float)(delta > 0 ? size : -size), end = (float)(delta > 0 ? start : start + size);
            foreach (var s in list.Where(s => s.Placement != Enums.XlPlacement.xlFreeFloating))
            {
                float pos = rows ? s.Top : s.Left, len = rows ? s.Height : s.Width;
                if (pos >= end)
                    pos += d;
                else if (pos >= start)
                    pos = (float)start;
                else if (s.Placement == Enums.XlPlacement.xlMoveAndSize && pos + len > start)
                    len = Math.Max(0, len + (delta > 0 ? d : Math.Max(d, (float)start - Math.Min(pos + len, end))));
                if (rows) { s.Top = pos; s.Height = len; } else { s.Left = pos; s.Width = len; }
            }
        }

        public IEnumerator<Shape> GetEnumerator() => list.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal XElement Save()
        {
            return new XElement("Shapes", new XAttribute("lastId", lastId), list.Select(s => s.Save()));
        }

        internal void Load(XElement e)
        {
            list.Clear();
            lastId = 0;
            if (e == null)
                return;
            lastId = (int?)e.Attribute("lastId") ?? 0;
            foreach (var x in e.Elements("Shape"))
                list.Add(Shape.Load(this, x));
        }
    }

    public class ShapeRange : COMObject, IEnumerable<Shape>
    {
        private readonly List<Shape> shapes;

        internal ShapeRange(object parent, IEnumerable<Shape> shapes)
        {
            Parent = parent;
            this.shapes = shapes.ToList();
        }

        public Shape this[object Index] => Index is int i ? shapes[i - 1] : shapes.First(s => s.Name == Convert.ToString(Index));

        public int Count => shapes.Count;

        /// <summary>The first shape's text; setting it sets every shape's.</summary>
        public string AlternativeText
        {
            get { return shapes[0].AlternativeText; }
            set { shapes.ForEach(s => s.AlternativeText = value); }
        }

        public string Name => shapes[0].Name;

        public int ID => shapes[0].ID;

        public void Select(object Replace = null)
        {
            // The Replace argument is ignored, so the range always replaces the current selection.
            // In Excel, passing false extends the existing selection instead.
            if (shapes.Count == 1)
                shapes[0].Select();
            else
                shapes[0].shapes.sheet.App.Selection = this;
        }

        internal bool Contains(Shape s) => shapes.Contains(s);

        public IEnumerator<Shape> GetEnumerator() => shapes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
