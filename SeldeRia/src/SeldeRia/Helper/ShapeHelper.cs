/*
 * Helpers for the chart and shape objects on Excel worksheets, run through NetOffice. They flatten
 * grouped shapes, give duplicate chart names a numbered suffix, and read series formulas to find
 * the ListObject that feeds a chart. They also compare the shape IDs in the server's stored report
 * XML with those in the current report XML, and warn about any that have gone missing. Chart
 * styles are stored as base64 .crtx templates in the per-sheet ExcelCharts data by
 * SaveChartTemplate, which ApplyChartTemplate later writes back to temp files and applies.
 * Temporary files live in a "temp" folder beside the add-in assembly.
 */
using static SeldeRia.ExcelAddin;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using NLog;
using SeldeRia.Controls;
using SeldeRia.ExcelCharts;
using SeldeRia.Module;
using Talsarix.WebClient.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using NetOffice.ExcelApi;
using System.Xml;
using Talsarix.WebClient;
using System.Windows.Forms;
using System.IO;
using NetOffice.OfficeApi.Enums;
using WordAddInBase.Util;

namespace SeldeRia.Helper
{
    /// <summary>
    /// Stateless static helpers; every member works only on its arguments, ThisAddin's shared
    /// application, sheet-data manager and web connection, and temporary files.
    /// </summary>
    class ShapeHelper
    {
        /// <summary>
        /// 获取组合图形下的所有图形
        /// </summary>
        /// <param name="shapes"></param>
        /// <returns></returns>
        public static List<Shape> GetGroupShapes(List<Shape> shapes)
        {
            // Flattens depth-first and keeps the order: a group's members take the group's place
            // in the result, and the group shape itself is never added. Empty input returns an
            // empty list.
            List<Shape> shapelist = new List<Shape>();
            for (int i = 0; i < shapes.Count; i++)
            {
                Shape s = shapes[i];
                if (s.Type == MsoShapeType.msoGroup)
                {
                    // Recursion handles groups nested inside groups to any depth.
                    shapelist.AddRange(GetGroupShapes(s.GroupItems.ToList<Shape>()));
                }
                else
                {
                    shapelist.Add(s);
                }
            }
            return shapelist;
        }
        /// <summary>
        /// 重命名相同的Chart图表名称
        /// </summary>
        /// <param name="sheet"></param>
        public static void ChartRenameWhenSameName(Worksheet sheet)
        {
            // Holds every chart name already used on this sheet, so a later chart can't take a
            // name chosen for an earlier one.
            HashSet<string> set = new HashSet<string>();
            foreach (Shape shape in sheet.Shapes)
            {
                try
                {
                    // Shapes that are not charts give null here and are skipped. A shape that
                    // throws on this access is logged, and the loop goes on.
                    var charObject = shape.DrawingObject as ChartObject;
                    if (charObject == null)
                    {
                        continue;
                    }
                    var name = charObject.Name;

                    // Repeats until a free name is found, so the number can climb past several
                    // taken names, e.g. "Chart 3" to "Chart 4" to "Chart 5".
                    while (!set.Add(name))
                    {
                        // The lazy name group stops where the trailing run of digits starts, e.g.
                        // "Chart 3" splits into "Chart " and "3". "Sales" splits into "Sales" and
                        // an empty sequence, which TryParse leaves at 0, giving "Sales1".
                        var regex = "(?<name>.*?)(?<sequence>\\d*)?$";
                        var match = Regex.Match(name, regex);
                        var seq = 0;
                        name = match.Groups["name"].Value;
                        if (match.Groups["sequence"] != null)
                        {
                            int.TryParse(match.Groups["sequence"].Value, out seq);
                        }
                        name = name + ++seq;
                    }
                    // The free name was taken from the ChartObject but is compared with the Shape
                    // name, and the shape is only renamed when they differ.
                    if (shape.Name != name)
                    {
                        shape.Name = new ShapeSelectForm().replaceShapeName(name);
                    }

                }
                catch (Exception err)
                {
                    LogManager.GetCurrentClassLogger().Error("ChartRenameWhenSameName DrawingObject.ChartObject Error:" + err.ToString());
                }
            }
        }

        /// <summary>
        /// Returns false only when the user presses OK on the missing-shape dialog. Every other
        /// path returns true: no report ID, the config switch not "ON", an empty stored XML,
        /// nothing missing, Cancel, or any exception, which is logged.
        /// </summary>
        public static bool CheckMissShape(Workbook workbook, XmlElement root)
        {
            try
            {
                WorkbookBindData data = ThisAddin.GetWorkbookBindData(workbook);
                // Only workbooks already bound to a saved report have a stored definition to
                // compare against.
                if (!string.IsNullOrEmpty(data.ReportId))
                {
                    string key = "SPREAD_SHEET_REPORT_LOSE_SHAPE_WARN";
                    ConfigClientService configClientService = new ConfigClientService(ThisAddin.WebConnect);
                    var configResult = configClientService.GetSystemConfigByKey(key);
                    // The config value is uppercased, so "on" and "On" also enable the check.
                    if (configResult.ToUpper() == "ON")
                    {
                        SpreadSheetReportModuleService spreadSheetReportModuleService = new SpreadSheetReportModuleService(ThisAddin.WebConnect);
                        string xml = spreadSheetReportModuleService.getReportDefinedXml(data.ReportId);
                        if (!string.IsNullOrEmpty(xml))
                        {
                            XmlDocument xmldoc = new XmlDocument();
                            // With no resolver, LoadXml does not fetch external entities or DTDs
                            // named in the server's XML.
                            xmldoc.XmlResolver = null;
                            xmldoc.LoadXml(xml);
                            var oldReportElement = xmldoc.DocumentElement;
                            var oldWorksheetShapeIndex = GetShapeInfoFormXml(oldReportElement);
                            var worksheetShapeIndex = GetShapeInfoFormXml(root);
                            // The stored definition is the old side and the caller's root the new
                            // side, so only shapes that were removed are reported, never shapes
                            // that were added.
                            var misss = GetMissShapeList(oldWorksheetShapeIndex, worksheetShapeIndex);
                            if (misss.Count > 0)
                            {
                                // At most 50 entries are listed. Charts and URL areas carry no
                                // name and are shown by sheet and ID, while controls are shown by
                                // sheet and control name.
                                var strs = misss.Take(50).Select(t => t.ShapeName == null ? string.Format(SeldaRa.ExcelAddin_MissingShapeId, t.SheetName, t.ShapeId) : string.Format(SeldaRa.ExcelAddin_UnSupportDevelopmentControlInfo, t.SheetName, t.ShapeName));
                                var ss = String.Join("\r\n", strs);
                                if (MessageBox.Show(SeldaRa.ExcelAddin_MissShapeList + "\r\n" + ss, SeldaRa.System_Tip, MessageBoxButtons.OKCancel) == DialogResult.OK)
                                {
                                    return false;
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error("CheckMissShape :" + ex);
            }
            return true;
        }

        /// <summary>
        /// For each sheet in the old index that is also in the new one, reports each old shape
        /// whose ID is absent from the new sheet's list. Example: old Sheet1 {5, 7} and new Sheet1
        /// {5} give one entry, ID 7. Sheets that are gone from the new index add nothing.
        /// </summary>
        private static List<ShapeInfo> GetMissShapeList(Dictionary<string, List<ShapeInfo>> oldWorksheetShapeIndex, Dictionary<string, List<ShapeInfo>> worksheetShapeIndex)
        {
            List<ShapeInfo> misss = new List<ShapeInfo>();
            foreach (var item in oldWorksheetShapeIndex)
            {
                if (worksheetShapeIndex.ContainsKey(item.Key))
                {
                    var sheetIndex = worksheetShapeIndex[item.Key];
                    foreach (var shapeItem in item.Value)
                    {
                        // Matching is by ID alone. The name is copied into the result only to pick
                        // the message format.
                        var d = sheetIndex.Where(t => t.ShapeId == shapeItem.ShapeId).ToList();
                        if (d.Count <= 0)
                        {
                            ShapeInfo miss = new ShapeInfo();
                            miss.ShapeId = shapeItem.ShapeId;
                            miss.SheetName = item.Key;
                            miss.ShapeName = shapeItem.ShapeName;
                            misss.Add(miss);
                        }
                    }

                }
            }
            return misss;
        }
        /// <summary>
        /// Builds the same sheet-name to ShapeInfo index as GetShapeInfoFormXml, but from the live
        /// worksheets. A shape whose properties throw is logged and left out.
        /// </summary>
        private static Dictionary<string, List<ShapeInfo>> GetShapeInfoFormWorkbook(Workbook workbook)
        {
            // Keys are worksheet names, which Excel keeps unique within a workbook, so Add does
            // not meet duplicates here.
            Dictionary<string, List<ShapeInfo>> sheetIndex = new Dictionary<string, List<ShapeInfo>>();
            foreach (Worksheet worksheet in workbook.Worksheets)
            {
                List<ShapeInfo> worksheetShapeIndex = new List<ShapeInfo>();
                sheetIndex.Add(worksheet.Name, worksheetShapeIndex);
                foreach (Shape shape in worksheet.Shapes)
                {
                    //根据ID属性，只能判断出是否是同一个shape，导出对象的时候会产生新的ID
                    try
                    {
                        ShapeInfo info = new ShapeInfo();
                        info.SheetName = worksheet.Name;
                        info.ShapeId = shape.ID;
                        info.ShapeName = shape.Name;
                        ShapeInfo shapeInfo = info;
                        worksheetShapeIndex.Add(shapeInfo);
                    }
                    catch (Exception ex)
                    {
                        LogManager.GetCurrentClassLogger().Error("getReportDefinedXmlAndEcharts" + ex);
                    }
                }
            }
            return sheetIndex;
        }
        /// <summary>
        /// Reads each Sheet element's "n" attribute as the key. It collects shape IDs from EChart
        /// "i", ExcelChart "id" and UrlArea "shapeid", and named controls from the JSON text in
        /// Controls.
        /// </summary>
        private static Dictionary<string, List<ShapeInfo>> GetShapeInfoFormXml(XmlElement oldReportElement)
        {
            Dictionary<string, List<ShapeInfo>> sheetIndex = new Dictionary<string, List<ShapeInfo>>();
            // GetElementsByTagName matches Sheet elements at any depth, not only direct children
            // of the root.
            XmlNodeList sheetNodeList = oldReportElement.GetElementsByTagName("Sheet");
            foreach (XmlElement sheetNode in sheetNodeList)
            {
                {
                    List<ShapeInfo> worksheetShapeIndex = new List<ShapeInfo>();
                    string sheetName = sheetNode.GetAttribute("n");
                    // A second Sheet with the same "n" makes Dictionary.Add throw
                    // ArgumentException, which ends the whole scan.
                    sheetIndex.Add(sheetName, worksheetShapeIndex);
                    XmlNodeList echartsList = sheetNode.SelectNodes("ECharts/EChart");
                    foreach (XmlElement eceharts in echartsList)
                    {
                        int tempShapeId = 0;
                        // An "i" that is missing or not an integer is skipped quietly, as TryParse
                        // returns false.
                        if (int.TryParse(eceharts.GetAttribute("i"), out tempShapeId))
                        {
                            ShapeInfo info1 = new ShapeInfo();
                            info1.SheetName = sheetName;
                            info1.ShapeId = tempShapeId;
                            worksheetShapeIndex.Add(info1);
                        }
                    }
                    XmlNodeList excelChartsList = sheetNode.SelectNodes("ExcelCharts/ExcelChart");
                    foreach (XmlElement excelcharts in excelChartsList)
                    {
                        int tempShapeId = 0;
                        //判断是否是图表
                        if (int.TryParse(excelcharts.GetAttribute("id"), out tempShapeId))
                        {
                            ShapeInfo info1 = new ShapeInfo();
                            info1.SheetName = sheetName;
                            info1.ShapeId = tempShapeId;
                            worksheetShapeIndex.Add(info1);
                        }
                    }
                    XmlNodeList urlAreaList = sheetNode.SelectNodes("UrlAreas/UrlArea");
                    foreach (XmlElement ureAreaXml in urlAreaList)
                    {
                        // Unlike the chart loops, this uses int.Parse, so a missing or non-numeric
                        // shapeid throws and ends the scan, and CheckMissShape then logs it and
                        // returns true.
                        var shapeid = int.Parse(ureAreaXml.GetAttribute("shapeid"));
                        ShapeInfo info1 = new ShapeInfo();
                        info1.SheetName = sheetName;
                        info1.ShapeId = shapeid;
                        worksheetShapeIndex.Add(info1);
                    }

                    //控件按钮ShapeInfo
                    XmlNode controlsNode = sheetNode.SelectSingleNode("Controls");
                    if (controlsNode != null)
                    {
                        // Controls holds a JSON object keyed by control name, read with camel-case
                        // property names into ControlField values.
                        Dictionary<string, ControlField> controlDictionary = JsonConvert.DeserializeObject<Dictionary<string, ControlField>>(((XmlElement)controlsNode).InnerText,
                            new JsonSerializerSettings()
                            {
                                ContractResolver = new CamelCasePropertyNamesContractResolver()
                            });

                        if (controlDictionary != null && controlDictionary.Count > 0)
                        {
                            foreach (KeyValuePair<string, ControlField> item in controlDictionary)
                            {
                                ShapeInfo info1 = new ShapeInfo();
                                info1.SheetName = sheetName;
                                info1.ShapeId = item.Value.ShapeId;
                                // The key becomes ShapeName, which is how CheckMissShape tells
                                // control entries from chart and URL entries.
                                info1.ShapeName = item.Key;
                                worksheetShapeIndex.Add(info1);
                            }
                        }
                    }
                }
            }

            return sheetIndex;
        }
        /// <summary>
        /// 获取ListObject的信息。
        /// </summary>
        /// <param name="shape"></param>
        public static ListObject GetSourceListObject(Shape shape)
        {
            // Returns the ListObject behind the first series that resolves to one, or null if none
            // does. Errors in one series or one reference are swallowed, and the scan moves on.
            var chart = shape.Chart;
            var series = chart.SeriesCollection() as SeriesCollection;
            for (int index = 1; index <= series.Count; index++)
            {
                try
                {
                    Series serie = series[index];
                    var item = serie.Formula;
                    // A series formula has the form =SERIES(name,categories,values,order).
                    // Stripping the prefix and the closing parenthesis, then splitting on commas,
                    // gives e.g. "Sheet1!$B$1", "Sheet1!$A$2:$A$5", "Sheet1!$B$2:$B$5", "1".
                    var formelStr = item.Substring("=SERIES(".Length);
                    formelStr = formelStr.Substring(0, formelStr.Length - 1);
                    var refers = formelStr.Split(',');
                    var rangestr = refers[0];
                    // For a pivot chart, the first reference lies in the pivot table, and its
                    // SourceData names the range to check for a ListObject. That result is
                    // returned even when it is null.
                    if (chart.HasPivotFields)
                    {
                        var PivotTable = ThisAddin.Application.Range(rangestr).PivotTable;
                        var sourceRefer = PivotTable.SourceData.ToString();
                        if (ThisAddin.isWps())
                        {
                            // Under WPS the source reference comes with a leading "=", which is
                            // removed before it is passed to Range.
                            sourceRefer = sourceRefer.StartsWith("=") ? sourceRefer.Remove(0, 1) : sourceRefer;
                        }
                        ListObject listObject = ThisAddin.Application.Range(sourceRefer).ListObject;
                        return listObject;
                    }
                    else
                    {
                        // Only the name, category and value references are tried. An empty
                        // reference such as a missing series name makes Range throw, and the inner
                        // catch skips it.
                        for (var i = 0; i < refers.Length && i < 3; i++)
                        {
                            try
                            {
                                rangestr = refers[i];
                                ListObject listObject = ThisAddin.Application.Range(rangestr).ListObject;
                                if (listObject != null)
                                {
                                    return listObject;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // Reached when there are no series or none of their references lies in a ListObject.
            return null;

        }
        /// <summary>
        /// True only for a non-pivot chart with a series whose name, category or value reference
        /// lies inside a ListObject. Pivot charts and non-chart shapes give false.
        /// </summary>
        public static bool GetIsSourceDirectFromListObject(Shape shape)
        {
            // HasChart is an MsoTriState, and -1 is msoTrue.
            if ((int)shape.HasChart == -1)
            {
                var chart = shape.Chart;
                var series = chart.SeriesCollection() as SeriesCollection;
                // Pivot charts are excluded here, so CheckWpsShapeReferListObject never flags
                // them.
                if (chart.HasPivotFields)
                {
                    //数据透视表的时候，总认为是引用的ListObject
                    return false;
                }
                else
                {

                    for (int index = 1; index <= series.Count; index++)
                    {
                        try
                        {
                            Series serie = series[index];
                            var item = serie.Formula;
                            var formelStr = item.Substring("=SERIES(".Length);
                            formelStr = formelStr.Substring(0, formelStr.Length - 1);
                            var refers = formelStr.Split(',');
                            // Parses the series formula the same way as GetSourceListObject, but
                            // stops at the first hit and returns true.
                            for (var i = 0; i < refers.Length && i < 3; i++)
                            {
                                try
                                {
                                    var rangestr = refers[i];
                                    ListObject listObject = ThisAddin.Application.Range(rangestr).ListObject;
                                    if (listObject != null)
                                    {
                                        return true;
                                    }
                                }
                                catch//如果引用的数据不是ListObject，则会抛异常，跳过。
                                {
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }
                }
                
            }
           return false;
        }
       
        /// <summary>
        /// For every chart on every sheet, it makes sure an ExcelChart entry keyed by shape ID
        /// exists, seeded with "{}" style and JSON. Charts whose source ListObject passes
        /// CheckIsRefresh then have their template stored.
        /// </summary>
        public static void SaveChartTemplate(Workbook workbook)
        {
            ProfilerHelper.Start("SaveChartTemplate");
            Waiting waiting = WaitService.GetForm();
            if (waiting != null)
                WordAddInBase.Util.WaitService.SetWaitFormCaption(SeldaRa.ShapeHelper_SavingShapeStyle);
            // The temp folder is <assembly folder>\<ApplicationName>\temp, the same path
            // ApplyChartTemplate uses.
            var tmpdir = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).Directory + "\\" + AddinSettings.Instance.AddinInfo.ApplicationName;
            var filename = Path.Combine(tmpdir, "temp");
            if (!Directory.Exists(filename))
            {
                Directory.CreateDirectory(filename);
            }
            for (var z = 1; z <= workbook.Worksheets.Count; z++)
            {
                Worksheet worksheet = workbook.Worksheets[z] as Worksheet;
                WorkSheetData workSheetData = ThisAddin._mgr.GetSheetData(worksheet);
                for (int i = 1; i <= worksheet.Shapes.Count; i++)
                {
                    try
                    {
                        // If the wait form has been closed, the method returns at once, and the
                        // timing for this run is not logged.
                        if (waiting != null && waiting.isClose)
                            return;
                        Shape shape = worksheet.Shapes[i];
                        if ((int)shape.HasChart == -1)
                        {
                            ListObject listObject = GetSourceListObject(shape);
                            // The entry is added before the template step, so a chart that fails
                            // CheckIsRefresh or fails to save still has a placeholder entry.
                            if (!workSheetData.ExcelCharts.ContainsKey(shape.ID))
                            {
                                ExcelChart chart = new ExcelChart();
                                chart.Id = shape.ID;
                                chart.IsExtend = false;
                                chart.ChartStyle = JsonConvert.SerializeObject(new JObject());
                                chart.ChartJson = JsonConvert.SerializeObject(new JObject());
                                workSheetData.ExcelCharts.Add(shape.ID, chart);
                            }
                            // GetSourceListObject may return null here, so CheckIsRefresh receives
                            // null for charts with no ListObject source.
                            if (ListObjectHelper.CheckIsRefresh(listObject))
                            {
                                try
                                {
                                    NetOffice.ExcelApi.Chart chart = shape.Chart;
                                    // A GUID file name keeps concurrent temp files apart. The
                                    // .crtx file is read back into memory and deleted, so only the
                                    // base64 text is kept in the sheet data.
                                    var filePath = filename + @"\" + Guid.NewGuid().ToString("N") + ".crtx";
                                    chart.SaveChartTemplate(filePath);
                                    byte[] fileData = File.ReadAllBytes(filePath);
                                    File.Delete(filePath);
                                    var chartStr = Convert.ToBase64String(fileData);

                                    //图表数据源名称
                                    JObject obj = new JObject();
                                    SeriesCollection _seriesCollection = chart.SeriesCollection() as SeriesCollection;
                                    // Series names are saved as {"SeriesName":[...]} in ChartJson,
                                    // next to the base64 template in ChartStyle.
                                    string[] strNames = _seriesCollection.Select(t => t.Name).ToList().ToArray();
                                    List<string> listChartName = strNames.ToList();
                                    obj["SeriesName"] = new JArray(listChartName);

                                    if (workSheetData.ExcelCharts.ContainsKey(shape.ID))
                                    {
                                        workSheetData.ExcelCharts[shape.ID].ChartStyle = chartStr;
                                        workSheetData.ExcelCharts[shape.ID].ChartJson = JsonConvert.SerializeObject(obj);
                                    }

                                }
                                catch (Exception)
                                {
                                    LogManager.GetCurrentClassLogger().Debug("SaveChartTemplate error chart" + worksheet.Name + "!" + shape.Name);
                                }

                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Errors outside the inner template try, such as reading a shape or its
                        // sheet data, are rethrown and end the save for the whole workbook.
                        throw;
                    }
                }
            }
            double ts = ProfilerHelper.End("SaveChartTemplate");
            LogManager.GetCurrentClassLogger().Debug("SaveChartTemplate: " + "|Cost: " + ts);
        }
        /// <summary>
        /// With isActiveDataset true, only the active sheet is processed. Otherwise every worksheet
        /// is, stopping before the next sheet once the wait form is closed.
        /// </summary>
        public static void ApplyChartTemplate(Workbook workbook, bool isActiveDataset)
        {
            ProfilerHelper.Start("ApplyChartTemplate");
            Waiting waiting = WaitService.GetForm();


            if (isActiveDataset == true)
            {
                ApplyChartTemplate(workbook.ActiveSheet as Worksheet);

            }
            else
            {
                for (var z = 1; z <= workbook.Worksheets.Count; z++)
                {
                    if (waiting != null && waiting.isClose)
                        return;
                    Worksheet worksheet = workbook.Worksheets[z] as Worksheet;
                    ApplyChartTemplate(worksheet);
                }
            }
            double ts = ProfilerHelper.End("ApplyChartTemplate");
            LogManager.GetCurrentClassLogger().Debug("ApplyChartTemplate: " + "|Cost: " + ts);

        }
        /// <summary>
        /// Reverses SaveChartTemplate for one sheet. For each chart shape with an ExcelCharts
        /// entry, it decodes ChartStyle to a temp .crtx file and applies it to the chart.
        /// </summary>
        public static void ApplyChartTemplate(Worksheet worksheet)
        {
            ProfilerHelper.Start("ApplyChartTemplateWorksheet");
            Waiting waiting = WaitService.GetForm();

            //临时目录
            var tmpdir = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).Directory + "\\" + AddinSettings.Instance.AddinInfo.ApplicationName;
            var filename = Path.Combine(tmpdir, "temp");
            if (!Directory.Exists(filename))
            {
                Directory.CreateDirectory(filename);
            }
            for (int i = 1; i <= worksheet.Shapes.Count; i++)
            {
                if (waiting != null && waiting.isClose)
                    return;
                NetOffice.ExcelApi.Shape shape = worksheet.Shapes[i];
                //工作表数据对象
                WorkSheetData workSheetData = ThisAddin._mgr.GetSheetData(worksheet);
                if ((int)shape.HasChart == -1)
                {
                    if (workSheetData.ExcelCharts.ContainsKey(shape.ID))
                    {
                        NetOffice.ExcelApi.Chart chart = shape.Chart;
                        string filePath = filename + @"\" + Guid.NewGuid().ToString("N") + ".crtx";
                        try
                        {
                            // A failure is logged per chart and does not stop the loop. An entry
                            // still holding the "{}" placeholder is not valid base64, so it fails
                            // here before any file is written.
                            File.WriteAllBytes(filePath, Convert.FromBase64String(workSheetData.ExcelCharts[shape.ID].ChartStyle));
                            chart.ApplyChartTemplate(filePath);
                            File.Delete(filePath);
                        }
                        catch (Exception ex)
                        {
                            LogManager.GetCurrentClassLogger().Error("ApplyChartTemplate Error:" + ex.ToString());
                        }

                    }
                }
            }

            double ts = ProfilerHelper.End("ApplyChartTemplateWorksheet");
            LogManager.GetCurrentClassLogger().Debug("ApplyChartTemplateWorksheet: " + worksheet.Name + "\tTimeCost: " + ts);
        }

        /// <summary>
        /// Runs only under WPS. It lists every chart whose series read straight from a ListObject,
        /// and returns whether the user answered Yes. Outside WPS, or when none is found, it
        /// returns true without asking.
        /// </summary>
        public static bool CheckWpsShapeReferListObject(Workbook workbook)
        {
            //这个转换指当单元格区域数据源来源于ListObject的图表，如果转换为Report后，再引用，则这个图表会丢失效果
            if (ThisAddin.isWps())
            {
                List<ShapeInfo> errorshape = new List<ShapeInfo>();

                for (var z = 1; z <= workbook.Worksheets.Count; z++)
                {
                    Worksheet worksheet = workbook.Worksheets[z] as Worksheet;
                    for (int i = 1; i <= worksheet.Shapes.Count; i++)
                    {
                        try
                        {
                            NetOffice.ExcelApi.Shape shape = worksheet.Shapes[i];
                            // A shape that throws while being checked is skipped, so it counts as
                            // not referring to a ListObject.
                            if (ShapeHelper.GetIsSourceDirectFromListObject(shape))
                            {
                                ShapeInfo info = new ShapeInfo();
                                info.ShapeId = shape.ID;
                                info.ShapeName = shape.Name;
                                info.SheetName = worksheet.Name;
                                info.LeftTopCellAdress = shape.TopLeftCell.Address;
                                errorshape.Add(info);
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }
                }
                if (errorshape.Count() > 0)
                {
                    // Each line names the chart by its sheet and top-left cell address (e.g.
                    // "Sheet1!$C$4") along with the shape name.
                    var strs = errorshape.Select(t => string.Format(SeldaRa.ExcelAddin_UnSupportDevelopmentControlInfo, t.SheetName + "!" + t.LeftTopCellAdress, t.ShapeName)).ToArray();
                    var msg = string.Join("\r\n", strs);
                    var result = MessageBox.Show(SeldaRa.ShapeHelper_WpsShapeReferListobjectWarning + "\r\n" + msg, SeldaRa.System_Tip, MessageBoxButtons.YesNo);
                    return result == DialogResult.Yes;
                }
            }
            return true;
        }
        /// <summary>
        /// 显示或隐藏工作簿
        /// </summary>
        /// <param name="application_Workbooks"></param>
        /// <param name="workbook"></param>
        /// <param name="Visable"></param>
        public static void SetWorkbookVisable(Workbooks application_Workbooks, Workbook workbook, bool Visable = true)
        {
            // Sets Visible on every window of the first workbook in the collection that matches;
            // if none matches, nothing changes.
            foreach (Workbook wb in application_Workbooks)
            {
                if (wb == workbook)
                {
                    foreach (NetOffice.ExcelApi.Window wd in wb.Windows)
                    {
                        wd.Visible = Visable;
                    }
                    // Stops after the first match; later entries in the collection are not
                    // visited.
                    break;
                }
            }
        }


    }
}
