// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// an embedded chart: its type, plotting direction and source cells, the series it derives from
// them (with SERIES formulas), chart templates kept in a file, and Export drawing it as an image.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using NetOffice.ExcelApi.Enums;

namespace NetOffice.ExcelApi
{
    public class Chart : COMObject
    {
        internal readonly Shape shape;
        private XlRowCol? plotBy;
        private string sourceSheet;
        private int r1, c1, r2, c2;
        private ChartArea chartArea;

        internal Chart(Shape shape)
        {
            this.shape = shape;
        }

        /// <summary>The ChartObject the chart is embedded in.</summary>
        public override object Parent { get { return shape.DrawingObject; } internal set { } }

        public string Name => shape.shapes.sheet.Name + " " + shape.Name;

        public XlChartType ChartType { get; set; } = XlChartType.xlColumnClustered;

        /// <summary>Series per column or per row; unless set, per column when the source has at least as many rows as columns.</summary>
        public XlRowCol PlotBy
        {
            get { return plotBy ?? (r2 - r1 >= c2 - c1 ? XlRowCol.xlColumns : XlRowCol.xlRows); }
            set { plotBy = value; }
        }

        public ChartArea ChartArea => chartArea ?? (chartArea = new ChartArea(this));

        /// <summary>True when the source cells lie in a pivot table.</summary>
        public bool HasPivotFields
        {
            // Only a getter here, true when the source's top-left cell lies in a pivot table; in
            // Excel the property can also be set to show or hide the field buttons.
            get
            {
                var sheet = SourceSheet;
                return sheet != null && sheet.pivotTables.At(new Range(sheet, r1, c1, r1, c1)) != null;
            }
        }

        private Worksheet SourceSheet => sourceSheet == null ? null : shape.shapes.sheet.workbook.FindSheet(sourceSheet);

        public void SetSourceData(Range Source, object PlotBy = null)
        {
            sourceSheet = Source.Worksheet.Name;
            r1 = Source.Row; c1 = Source.Column; r2 = Source.Row2; c2 = Source.Col2;
            if (PlotBy != null)
                plotBy = (XlRowCol)PlotBy;
        }

        /// <summary>The collection when Index is null, else the series at a 1-based position or of that name.</summary>
        public object SeriesCollection(object Index = null)
        {
            var collection = new SeriesCollection(this, BuildSeries());
            return Index == null ? (object)collection : collection[Index];
        }

        /// <summary>Reads a template written by SaveChartTemplate and takes its chart type and plotting direction.</summary>
        public void ApplyChartTemplate(string Filename)
        {
            // Only the XML written by SaveChartTemplate is accepted, and only chart type and
            // plotting direction are taken; Excel applies .crtx templates with their formatting.
            var e = XDocument.Load(Filename).Root;
            if (e == null || e.Name != "ChartTemplate")
                throw new InvalidDataException(Filename + " is not a chart template.");
            ChartType = (XlChartType)(int)e.Attribute("chartType");
            var p = (int?)e.Attribute("plotBy");
            plotBy = p == null ? (XlRowCol?)null : (XlRowCol)p.Value;
        }

        public void SaveChartTemplate(string Filename)
        {
            // Writes a small XML file with the chart type and any set plotting direction, not the
            // .crtx template, with formatting, that Excel saves.
            Settings("ChartTemplate").Save(Filename);
        }

        /// <summary>Draws the chart (bars, or lines for a line chart) into an image file of the chart's size.</summary>
        public bool Export(string Filename, object FilterName = null, object Interactive = null)
        {
            // A bare sketch unlike Excel's rendering: bars, or a polyline for xlLine, over a zero
            // line, with no titles, legend or axis labels; every other chart type is drawn as
            // clustered columns.
            var series = BuildSeries();
            int w = Math.Max(1, (int)(shape.Width * 4 / 3)), h = Math.Max(1, (int)(shape.Height * 4 / 3));
            using (var bmp = new Bitmap(w, h))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                var values = series.SelectMany(s => s.values).ToList();
                double max = Math.Max(values.DefaultIfEmpty(0).Max(), 0), min = Math.Min(values.DefaultIfEmpty(0).Min(), 0);
                double span = max - min == 0 ? 1 : max - min;
                int points = series.Select(s => s.values.Length).DefaultIfEmpty(0).Max();
                var colors = new[] { Color.SteelBlue, Color.DarkOrange, Color.Gray, Color.Goldenrod, Color.SeaGreen };
                float left = 10, top = 10, width = w - 20, height = h - 20;
                float Y(double v) => top + height - (float)((v - min) / span * height);
                g.DrawLine(Pens.Black, left, Y(0), left + width, Y(0));
                for (int s = 0; s < series.Count; s++)
                {
                    var color = colors[s % colors.Length];
                    var v = series[s].values;
                    float slot = points == 0 ? width : width / points;
                    if (ChartType == XlChartType.xlLine && v.Length > 1)
                    {
                        using (var pen = new Pen(color, 2))
                            g.DrawLines(pen, v.Select((x, i) => new PointF(left + slot * (i + 0.5f), Y(x))).ToArray());
                        continue;
                    }
                    float bar = slot / (series.Count + 1);
                    using (var brush = new SolidBrush(color))
                        for (int i = 0; i < v.Length; i++)
                        {
                            float x = left + slot * i + bar * (s + 0.5f), y0 = Y(0), y1 = Y(v[i]);
                            g.FillRectangle(brush, x, Math.Min(y0, y1), bar, Math.Abs(y1 - y0));
                        }
                }
                // FilterName and Interactive are ignored: the format follows the extension (JPEG,
                // GIF, else PNG), whereas Excel uses the graphic filter FilterName names.
                var ext = Path.GetExtension(Filename).ToLowerInvariant();
                // Through a stream, so the file name is mapped as every other file is (MONO_IOMAP); GDI+ takes it raw.
                using (var file = File.Create(Filename)) bmp.Save(file, ext == ".jpg" || ext == ".jpeg" ? ImageFormat.Jpeg : ext == ".gif" ? ImageFormat.Gif : ImageFormat.Png);
            }
            return true;
        }

        /// <summary>One series per data column (or row): a header cell names it, a text first column (or row) gives the categories.</summary>
        internal List<Series> BuildSeries()
        {
            var result = new List<Series>();
            var sheet = SourceSheet;
            if (sheet == null)
                return result;
            object V(int r, int c) => sheet.store.Get(r, c)?.Value;
            bool IsText(object v) => v is string s && !double.TryParse(s, out _);
            bool byCol = PlotBy == XlRowCol.xlColumns;
            // along: the direction of the points; across: one series per line
            int a1 = byCol ? r1 : c1, a2 = byCol ? r2 : c2, x1 = byCol ? c1 : r1, x2 = byCol ? c2 : r2;
            object At(int along, int across) => byCol ? V(along, across) : V(across, along);
            bool header = a2 > a1 && Enumerable.Range(x1, x2 - x1 + 1).Any(x => IsText(At(a1, x)));
            bool categories = x2 > x1 && Enumerable.Range(header ? a1 + 1 : a1, a2 - (header ? a1 + 1 : a1) + 1).Any(a => IsText(At(a, x1)));
            int first = header ? a1 + 1 : a1;
            string Ref(int along1, int across1, int along2, int across2) =>
                byCol ? Address(sheet.Name, along1, across1, along2, across2) : Address(sheet.Name, across1, along1, across2, along2);
            int order = 0;
            for (int x = categories ? x1 + 1 : x1; x <= x2; x++)
            {
                order++;
                var s = new Series(this)
                {
                    Name = header ? Convert.ToString(At(a1, x)) : "Series" + order,
                    values = Enumerable.Range(first, Math.Max(0, a2 - first + 1)).Select(a => { var v = At(a, x); double d; return v != null && double.TryParse(Convert.ToString(v), out d) ? d : 0; }).ToArray(),
                };
                s.Formula = "=SERIES(" + (header ? Ref(a1, x, a1, x) : "") + "," + (categories ? Ref(first, x1, a2, x1) : "") + "," + Ref(first, x, a2, x) + "," + order + ")";
                result.Add(s);
            }
            return result;
        }

        internal static string Address(string sheet, int row1, int col1, int row2, int col2)
        {
            string Col(int c) { var s = ""; for (; c > 0; c = (c - 1) / 26) s = (char)('A' + (c - 1) % 26) + s; return s; }
            string name = Regex.IsMatch(sheet, @"^[A-Za-z_][A-Za-z0-9_.]*$") ? sheet : "'" + sheet.Replace("'", "''") + "'";
            string a = "$" + Col(col1) + "$" + row1;
            return name + "!" + a + (row1 == row2 && col1 == col2 ? "" : ":$" + Col(col2) + "$" + row2);
        }

        private XElement Settings(string element)
        {
            var e = new XElement(element, new XAttribute("chartType", (int)ChartType));
            if (plotBy != null)
                e.Add(new XAttribute("plotBy", (int)plotBy.Value));
            return e;
        }

        internal XElement Save()
        {
            var e = Settings("Chart");
            if (sourceSheet != null)
                e.Add(new XAttribute("sourceSheet", sourceSheet), new XAttribute("source", string.Join(",", r1, c1, r2, c2)));
            return e;
        }

        internal static Chart Load(Shape shape, XElement e)
        {
            var chart = new Chart(shape) { ChartType = (XlChartType)(int)e.Attribute("chartType") };
            var p = (int?)e.Attribute("plotBy");
            chart.plotBy = p == null ? (XlRowCol?)null : (XlRowCol)p.Value;
            chart.sourceSheet = (string)e.Attribute("sourceSheet");
            if (chart.sourceSheet != null)
            {
                var s = ((string)e.Attribute("source")).Split(',').Select(int.Parse).ToArray();
                chart.r1 = s[0]; chart.c1 = s[1]; chart.r2 = s[2]; chart.c2 = s[3];
            }
            return chart;
        }
    }

    /// <summary>What Selection holds while a chart is selected.</summary>
    public class ChartArea : COMObject
    {
        internal ChartArea(Chart chart)
        {
            Parent = chart;
        }

        /// <summary>The chart's name (its ChartObject's), as Excel answers it.</summary>
        public string Name => ((Chart)Parent).shape.Name;
    }

    public class SeriesCollection : COMObject, IEnumerable<Series>
    {
        private readonly List<Series> series;

        internal SeriesCollection(Chart chart, List<Series> series)
        {
            Parent = chart;
            this.series = series;
        }

        public int Count => series.Count;

        /// <summary>
        /// An unknown name throws InvalidOperationException from First here, where Excel raises a
        /// COM error.
        /// </summary>
        public Series this[object Index] => Index is int i ? series[i - 1] : series.First(s => s.Name == Convert.ToString(Index));

        public IEnumerator<Series> GetEnumerator() => series.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Series : COMObject
    {
        internal double[] values = new double[0];

        internal Series(Chart chart)
        {
            Parent = chart;
        }

        /// <summary>
        /// Name and Formula cannot be set from outside this assembly here, while Excel lets both be
        /// set; each SeriesCollection call also rebuilds the series from the cells.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>=SERIES(name cell, category cells, value cells, order).</summary>
        public string Formula { get; internal set; }
    }

    /// <summary>The sheet object holding an embedded chart (a chart shape's DrawingObject).</summary>
    public class ChartObject : COMObject
    {
        internal readonly Shape shape;

        internal ChartObject(Shape shape)
        {
            this.shape = shape;
            Parent = shape.shapes.sheet;
        }

        public string Name
        {
            get { return shape.Name; }
            set { shape.Name = value; }
        }

        public XlPlacement Placement
        {
            get { return shape.Placement; }
            set { shape.Placement = value; }
        }

        public Chart Chart => shape.chart;

        public ShapeRange ShapeRange => new ShapeRange(shape.shapes, new[] { shape });
    }

    public class ChartObjects : COMObject, IEnumerable<ChartObject>
    {
        private readonly Worksheet sheet;

        public ChartObjects(Worksheet sheet)
        {
            this.sheet = sheet;
            Parent = sheet;
        }

        private List<ChartObject> Items => sheet.Shapes.list.Where(s => s.chart != null).Select(s => (ChartObject)s.DrawingObject).ToList();

        public int Count => Items.Count;

        public ChartObject this[object Index] => Index is int i ? Items[i - 1] : Items.First(c => c.Name == Convert.ToString(Index));

        public IEnumerator<ChartObject> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>The charts are saved with the sheet's Shapes; this element only marks the collection.</summary>
        internal XElement Save() => new XElement("ChartObjects");

        internal void Load(XElement e)
        {
        }
    }
}
