// Stands in for the report server's spreadsheet engine behind exportToType: it fills the bound
// cells of a saved workbook (the Excel stand-in's XML file) with the rows of their datasets, as
// the report definition the add-in uploads describes them (Sheet n / Cells / C r c, V f = field
// id, G t = Group/List/Summary with st = aggregation, E d = r|b extension, o = overwrite;
// Settings/PageSetting reportType and rowsPerPage). A cell bound to a self query (SelfQuerys/
// SelfQuery, the query as JSON) reads its view dataset's field; the query's own filters and
// parameter definitions, made in the server's query page that the stand-in does not serve, are
// not applied.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace TalsarixServer
{
    static class Fill
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        class Bound
        {
            public XElement Cell;
            public JField Field;
            public string Type, Agg, Dir;
            public bool Overwrite;
        }

        class JField { public string Name, DataType; public Newtonsoft.Json.Linq.JObject Dataset; }

        /// <summary>The workbook with its bound cells filled; a LIST report gives page `page` of pageCount.</summary>
        public static byte[] Run(Store store, byte[] book, string define, IDictionary<string, string> values, int page, out int pageCount)
        {
            pageCount = 1;
            XElement report, wb;
            try { report = XElement.Parse(define ?? ""); }
            catch (XmlException) { return book; } // a report without a definition runs as it was saved
            XElement pageSetting = report.Descendants("PageSetting").FirstOrDefault();
            bool list = (string)pageSetting?.Attribute("reportType") == "LIST";
            int perPage = (int?)pageSetting?.Attribute("rowsPerPage") ?? -1;
            if (perPage <= 0) perPage = 20;
            using (var ms = new MemoryStream(book)) wb = XElement.Load(ms);

            foreach (XElement sheetDef in report.Elements("Sheet"))
            {
                XElement sheet = wb.Elements("Sheet").FirstOrDefault(s => (string)s.Attribute("name") == (string)sheetDef.Attribute("n"));
                if (sheet == null) continue;
                var bound = new List<Bound>();
                foreach (XElement c in sheetDef.Elements("Cells").Elements("C"))
                {
                    XElement v = c.Element("V");
                    string fieldId = (string)v?.Attribute("f");
                    if (string.IsNullOrEmpty(fieldId)) continue;
                    int r = (int)c.Attribute("r") + 1, col = (int)c.Attribute("c") + 1;
                    XElement cell = sheet.Elements("Cell").FirstOrDefault(x => (int)x.Attribute("r") == r && (int)x.Attribute("c") == col);
                    if (cell == null) sheet.Add(cell = new XElement("Cell", new XAttribute("r", r), new XAttribute("c", col)));
                    bound.Add(new Bound
                    {
                        Cell = cell, Field = FieldOf(store, report, fieldId),
                        Type = (string)v.Element("G")?.Attribute("t") ?? "G", Agg = (string)v.Element("G")?.Attribute("st") ?? "SUM",
                        Dir = (string)c.Element("E")?.Attribute("d") ?? "n", Overwrite = (string)c.Element("E")?.Attribute("o") == "true",
                    });
                }
                // Cells extending the same way over one dataset make one block: a line per row (List) or per
                // group of the Group cells' values, Summary cells aggregating the line's rows.
                var blocks = bound.Where(b => b.Dir == "b" || b.Dir == "r").GroupBy(b => b.Dir + "|" + b.Field.Dataset["id"])
                    .Select(g => new { Cells = g.ToList(), Lines = Lines(store, g.ToList(), values) }).ToList();
                if (list && blocks.Count > 0)
                {
                    pageCount = Math.Max(1, (blocks.Max(b => b.Lines.Count) + perPage - 1) / perPage);
                    blocks = blocks.Select(b => new { b.Cells, Lines = b.Lines.Skip(page * perPage).Take(perPage).ToList() }).ToList();
                }
                foreach (Bound b in bound.Where(x => x.Dir != "b" && x.Dir != "r"))
                    Set(b.Cell, Value(b, store.Rows(b.Field.Dataset, values)));
                // Lowest (rightmost) blocks first, so that the rows (columns) they insert leave the others in place.
                foreach (var b in blocks.OrderBy(x => x.Cells[0].Dir == "b" ? 0 : 1).ThenByDescending(x => Pos(x.Cells[0].Cell, x.Cells[0].Dir)))
                {
                    string dir = b.Cells[0].Dir, along = dir == "b" ? "r" : "c";
                    int at = Pos(b.Cells[0].Cell, dir), extra = b.Lines.Count - 1;
                    if (extra > 0 && !b.Cells[0].Overwrite)
                        foreach (XElement x in sheet.Elements("Cell").Where(x => (int)x.Attribute(along) > at))
                            x.SetAttributeValue(along, (int)x.Attribute(along) + extra);
                    foreach (Bound cell in b.Cells)
                    {
                        XElement template = new XElement(cell.Cell);
                        for (int i = 0; i < b.Lines.Count; i++)
                        {
                            XElement target = cell.Cell;
                            if (i > 0)
                            {
                                target = new XElement(template);
                                target.SetAttributeValue(along, at + i);
                                sheet.Elements("Cell").Where(x => (int)x.Attribute("r") == (int)target.Attribute("r") && (int)x.Attribute("c") == (int)target.Attribute("c")).Remove();
                                sheet.Add(target);
                            }
                            Set(target, Value(cell, b.Lines[i]));
                        }
                        if (b.Lines.Count == 0) Set(cell.Cell, null);
                    }
                }
            }
            // The result is data, not a design: its definition parts (Report, ECharts) are left empty.
            foreach (XElement part in wb.Elements("CustomXMLPart").Where(p => p.Value.Contains("<Report") || p.Value.Contains("<ECharts")))
                part.Value = "";
            using (var ms = new MemoryStream())
            {
                wb.Save(ms);
                return ms.ToArray();
            }
        }

        /// <summary>A dataset's field; a field of one of the definition's self queries is the view dataset's field it refers to.</summary>
        static JField FieldOf(Store store, XElement report, string fieldId)
        {
            Newtonsoft.Json.Linq.JObject node = store.Node(Store.Referenced(report.Elements("SelfQuerys").Elements("SelfQuery").Select(q => Newtonsoft.Json.Linq.JObject.Parse(q.Value)), fieldId)), ds = node == null ? null : store.Dataset(store.Node((string)node["pid"]));
            if (ds == null) throw new RmiException("No dataset field " + fieldId);
            return new JField { Name = (string)node["name"], DataType = (string)node["dataType"], Dataset = ds };
        }

        static int Pos(XElement cell, string dir) { return (int)cell.Attribute(dir == "b" ? "r" : "c"); }

        /// <summary>The rows behind each line of a block, in the dataset's order.</summary>
        static List<List<Dictionary<string, string>>> Lines(Store store, List<Bound> cells, IDictionary<string, string> values)
        {
            List<Dictionary<string, string>> rows = store.Rows(cells[0].Field.Dataset, values);
            if (cells.Any(c => c.Type == "L") || !cells.Any(c => c.Type == "G")) return rows.Select(r => new List<Dictionary<string, string>> { r }).ToList();
            var keys = cells.Where(c => c.Type == "G").Select(c => c.Field.Name).ToList();
            return rows.GroupBy(r => string.Join("\u0001", keys.Select(k => r[k]))).Select(g => g.ToList()).ToList();
        }

        /// <summary>A cell's value over rows: a Summary aggregates them, a Group or List cell shows the first.</summary>
        static object Value(Bound b, List<Dictionary<string, string>> rows)
        {
            List<string> vs = rows.Select(r => r[b.Field.Name]).ToList();
            if (b.Type != "S") return vs.Count == 0 ? null : Typed(b.Field, vs[0]);
            Func<IEnumerable<double>> nums = () => vs.Select(v => double.Parse(v, Inv));
            switch (b.Agg)
            {
                case "COUNT": return (double)vs.Count;
                case "DISTINCT_COUNT": return (double)vs.Distinct().Count();
                case "AVG": return vs.Count == 0 ? (object)null : nums().Average();
                case "MAX": return vs.Count == 0 ? (object)null : nums().Max();
                case "MIN": return vs.Count == 0 ? (object)null : nums().Min();
                default: return nums().Sum();
            }
        }

        static object Typed(JField f, string v)
        {
            double d;
            return f.DataType != "STRING" && double.TryParse(v, NumberStyles.Float, Inv, out d) ? (object)d : v;
        }

        /// <summary>Writes the value in the stand-in's cell form; the result cell keeps its format but no binding.</summary>
        static void Set(XElement cell, object value)
        {
            cell.SetAttributeValue("id", null);
            cell.SetAttributeValue("f", null);
            cell.SetAttributeValue("t", value == null ? null : value is double ? "n" : "s");
            cell.SetAttributeValue("v", value is double d ? d.ToString("R", Inv) : (string)value);
        }
    }
}
