// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the stand-in's own workbook file (XML, whatever the file's extension): sheets with their cells
// (value, formula as text, ID, number format, fill), merges, sizes, the objects on them (saved by
// their collections), defined names and custom XML parts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using NetOffice.ExcelApi.Enums;
using NetOffice.OfficeApi;

namespace NetOffice.ExcelApi
{
    internal static class FileFormat
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Save(Workbook wb, string path)
        {
            var root = new XElement("ExcelStandInWorkbook", new XAttribute("activeSheet", wb.activeSheet?.Name ?? ""));
            foreach (var sh in wb.sheets.list)
            {
                var x = new XElement("Sheet",
                    new XAttribute("name", sh.Name),
                    new XAttribute("visible", (int)sh.Visible),
                    new XAttribute("protect", sh.ProtectContents),
                    new XAttribute("printTitleRows", sh.PageSetup.PrintTitleRows ?? ""),
                    new XAttribute("printTitleColumns", sh.PageSetup.PrintTitleColumns ?? ""),
                    new XAttribute("selection", sh.selection?.Address ?? "$A$1"));
                foreach (var kv in sh.store.RowHeights)
                    x.Add(new XElement("Row", new XAttribute("r", kv.Key), new XAttribute("h", kv.Value.ToString("R", Inv))));
                foreach (var kv in sh.store.ColumnWidths)
                    x.Add(new XElement("Col", new XAttribute("c", kv.Key), new XAttribute("w", kv.Value.ToString("R", Inv))));
                foreach (var r in sh.hiddenRows)
                    x.Add(new XElement("Hidden", new XAttribute("r", r)));
                foreach (var m in sh.store.Merges)
                    x.Add(new XElement("Merge", new XAttribute("area", string.Join(" ", m))));
                foreach (var kv in sh.store.Cells.OrderBy(k => k.Key))
                {
                    var c = kv.Value;
                    var cx = new XElement("Cell", new XAttribute("r", CellStore.RowOf(kv.Key)), new XAttribute("c", CellStore.ColOf(kv.Key)));
                    if (c.Value != null)
                    {
                        // Only double, bool and DateTime values keep their type; any other value,
                        // such as an int or a decimal, is written as text and reads back as a
                        // string, where Excel would give it back as a number.
                        cx.Add(new XAttribute("t", c.Value is double ? "n" : c.Value is bool ? "b" : c.Value is DateTime ? "d" : "s"));
                        cx.Add(new XAttribute("v", c.Value is double d ? d.ToString("R", Inv) : c.Value is DateTime dt ? dt.ToString("o", Inv) : Convert.ToString(c.Value, Inv)));
                    }
                    if (c.Formula != null) cx.Add(new XAttribute("f", c.Formula));
                    if (c.HasArray) cx.Add(new XAttribute("array", true));
                    if (c.ID != null) cx.Add(new XAttribute("id", c.ID));
                    if (c.NumberFormat != null) cx.Add(new XAttribute("nf", Convert.ToString(c.NumberFormat, Inv)));
                    if (c.Color != null) cx.Add(new XAttribute("color", Convert.ToString(c.Color, Inv)));
                    if (c.ColorIndex != null) cx.Add(new XAttribute("colorIndex", Convert.ToString(c.ColorIndex, Inv)));
                    x.Add(cx);
                }
                x.Add(new XElement("Shapes", sh.Shapes.Save()));
                x.Add(new XElement("ListObjects", sh.ListObjects.Save()));
                x.Add(new XElement("PivotTables", sh.pivotTables.Save()));
                x.Add(new XElement("ChartObjects", sh.chartObjects.Save()));
                root.Add(x);
            }
            foreach (var n in wb.Names.list)
            {
                var nx = new XElement("Name", new XAttribute("name", n.Name), new XAttribute("comment", n.Comment ?? ""), new XAttribute("visible", n.Visible));
                if (n.sheet != null)
                {
                    nx.Add(new XAttribute("sheet", n.sheet.Name));
                    nx.Add(new XAttribute("areas", string.Join(";", n.areas.Select(a => string.Join(" ", a)))));
                }
                else if (n.Constant != null)
                    nx.Add(new XAttribute("refersTo", n.Constant));
                root.Add(nx);
            }
            foreach (var p in wb.CustomXMLParts.list)
                root.Add(new XElement("CustomXMLPart", new XAttribute("id", p.Id), new XAttribute("builtIn", p.BuiltIn), p.XML));
            root.Save(path);
        }

        public static Workbook Load(Application app, string path)
        {
            XElement root;
            try
            {
                // A real .xlsx file is a zip package and not this XML, so it fails to load here
                // and is reported as a COMException, where Excel would open it.
                root = XElement.Load(path);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException("Excel cannot open the file '" + System.IO.Path.GetFileName(path) + "': " + e.Message, unchecked((int)0x800A03EC));
            }
            var wb = new Workbook(app, System.IO.Path.GetFileName(path)) { fullName = path };
            var loaded = new List<KeyValuePair<Worksheet, XElement>>();
            foreach (var x in root.Elements("Sheet"))
            {
                var sh = wb.AddSheet((string)x.Attribute("name"), null);
                sh.Visible = (XlSheetVisibility)(int)x.Attribute("visible");
                sh.ProtectContents = (bool)x.Attribute("protect");
                sh.PageSetup.PrintTitleRows = (string)x.Attribute("printTitleRows");
                sh.PageSetup.PrintTitleColumns = (string)x.Attribute("printTitleColumns");
                foreach (var r in x.Elements("Row"))
                    sh.store.RowHeights[(int)r.Attribute("r")] = double.Parse((string)r.Attribute("h"), Inv);
                foreach (var c in x.Elements("Col"))
                    sh.store.ColumnWidths[(int)c.Attribute("c")] = double.Parse((string)c.Attribute("w"), Inv);
                foreach (var h in x.Elements("Hidden"))
                    sh.hiddenRows.Add((int)h.Attribute("r"));
                foreach (var m in x.Elements("Merge"))
                    sh.store.Merges.Add(((string)m.Attribute("area")).Split(' ').Select(int.Parse).ToArray());
                foreach (var cx in x.Elements("Cell"))
                {
                    var cell = new Cell
                    {
                        Formula = (string)cx.Attribute("f"),
                        HasArray = (bool?)cx.Attribute("array") ?? false,
                        ID = (string)cx.Attribute("id"),
                        NumberFormat = (string)cx.Attribute("nf"),
                        Color = Number((string)cx.Attribute("color")),
                        ColorIndex = Number((string)cx.Attribute("colorIndex")),
                    };
                    string v = (string)cx.Attribute("v");
                    switch ((string)cx.Attribute("t"))
                    {
                        case "n": cell.Value = double.Parse(v, Inv); break;
                        case "b": cell.Value = bool.Parse(v); break;
                        case "d": cell.Value = DateTime.Parse(v, Inv, DateTimeStyles.RoundtripKind); break;
                        default: cell.Value = v; break;
                    }
                    sh.store.Set((int)cx.Attribute("r"), (int)cx.Attribute("c"), cell);
                }
                try
                {
                    sh.selection = Range.Parse(sh, (string)x.Attribute("selection") ?? "A1");
                    sh.activeCell = new Range(sh, sh.selection.Row, sh.selection.Column, sh.selection.Row, sh.selection.Column);
                }
                catch (Exception) { }
                loaded.Add(new KeyValuePair<Worksheet, XElement>(sh, x));
            }
            if (wb.sheets.list.Count == 0)
                wb.AddSheet("Sheet1", null);
            foreach (var nx in root.Elements("Name"))
            {
                var n = new Name(wb.Names, (string)nx.Attribute("name")) { Comment = (string)nx.Attribute("comment"), Visible = (bool)nx.Attribute("visible") };
                var sh = nx.Attribute("sheet") == null ? null : wb.FindSheet((string)nx.Attribute("sheet"));
                var areas = sh == null ? null : ((string)nx.Attribute("areas")).Split(';').Select(a => a.Split(' ').Select(int.Parse).ToArray()).ToList();
                n.Restore(sh, areas, (string)nx.Attribute("refersTo"));
                wb.Names.list.Add(n);
            }
            foreach (var px in root.Elements("CustomXMLPart"))
            {
                var part = new CustomXMLPart(wb.CustomXMLParts, (bool)px.Attribute("builtIn")) { Id = (string)px.Attribute("id") };
                if (px.Value.Length > 0)
                    part.doc.LoadXml(px.Value);
                wb.CustomXMLParts.list.Add(part);
            }
            foreach (var kv in loaded)
            {
                kv.Key.Shapes.Load(kv.Value.Element("Shapes")?.Elements().FirstOrDefault());
                kv.Key.ListObjects.Load(kv.Value.Element("ListObjects")?.Elements().FirstOrDefault());
                kv.Key.pivotTables.Load(kv.Value.Element("PivotTables")?.Elements().FirstOrDefault());
                kv.Key.chartObjects.Load(kv.Value.Element("ChartObjects")?.Elements().FirstOrDefault());
            }
            wb.activeSheet = wb.FindSheet((string)root.Attribute("activeSheet") ?? "") ?? wb.sheets.list[0];
            wb.saved = true;
            return wb;
        }

        private static object Number(string s) => s == null ? null : double.TryParse(s, NumberStyles.Float, Inv, out var d) ? (object)d : s;
    }
}
