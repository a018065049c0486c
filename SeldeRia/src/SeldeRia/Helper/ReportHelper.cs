/*
 * Converts between a workbook's report bindings and an XML report definition rooted at Report.
 * When saving, BuildXmlDocument starts from the settings XML held in the workbook bind data, then
 * adds a Sheet element per worksheet through FillDatasetRootElement, followed by write-backs,
 * restricted rules, self-query data and parameter definitions; GetDefineXml serialises the result.
 * When loading, LoadConfigXml parses such a definition, settles the report type and license,
 * rebuilds every cell ID as serialized DatasetField JSON, and refills the per-sheet chart, URL,
 * pivot, control and transfer-value maps held by _mgr. Settings are shared state read and written
 * through GetSettingsXml and SetSettingsXml. Both BuildXmlDocument and LoadConfigXml switch Excel
 * events off and turn them back on in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Talsarix.WebClient;
using NetOffice.ExcelApi;
using Talsarix.WebClient.Http;
using static SeldeRia.ExcelAddin;
using SeldeRia.Fill;
using Newtonsoft.Json;
using SeldeRia.Module;
using Newtonsoft.Json.Linq;
using System.Xml;
using SeldeRia.ECharts;
using SeldeRia.ExcelCharts;
using System.Xml.Serialization;
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Enums;
using WordAddInBase.Tree;
using SeldeRia.Controls;
using SeldeRia.TransferValue;
using System.Windows.Forms;
using NLog;
using System.IO;
using WordAddInBase.Util;
using SourceGrid;
using SeldeRia.Helper;

namespace SeldeRia.Helper
{
    using SelfQuery = SeldeRia.Module.SelfQuery;
    using Range = NetOffice.ExcelApi.Range;
    partial class ReportHelper
    {
        /// <summary>
        /// XPath of the Report node inside a Talsarix-rooted custom XML part. GetCustomXmlPart
        /// searches for this path to find the part that SetCustomXml and SetCustomXmlByPath
        /// rewrite.
        /// </summary>
        private const string customXmlPath = "/Talsarix/Report";

        /// <summary>
        /// 参数表达式在自定义XMl中的路径
        /// </summary>
        public const string SettingsXmlPath = "/Talsarix/Report/Settings";

        /// <summary>
        /// GetSettingsXml returns this text when the bind data holds an empty layout.
        /// BuildXmlDocument compares settings against this exact string to decide whether there are
        /// settings to process, so any change here also changes that test.
        /// </summary>
        public static string DefaultSettingsXml = "<Settings/>";

        // 报表因无许可被关闭时返回true
        public static bool CheckReportLicense(Workbook Wb, System.Xml.XmlElement pageSetting = null)
        {
            // The check only runs when the add-in's connection reports hasLogging and a workbook
            // is given; otherwise the method returns false and changes nothing. It returns true
            // only after it has closed the workbook, and LoadConfigXml then stops loading.
            if (ExcelAddin.ThisAddin.WebConnect.hasLogging
                && Wb != null)
            {
                // doc stays null when the caller passes pageSetting. In that case the attribute
                // changes made below land in the caller's document, and the caller is responsible
                // for storing them.
                System.Xml.XmlDocument doc = null;
                if (pageSetting == null)
                {
                    // Setting XmlResolver to null keeps LoadXml from fetching any external DTD or
                    // entity that the stored settings text might reference.
                    doc = new XmlDocument { XmlResolver = null };
                    doc.LoadXml(GetSettingsXml(Wb));
                    // pageSetting can still be null here, for example when the settings are the
                    // default "<Settings/>". In that case the whole license check is skipped and
                    // false is returned.
                    pageSetting = doc.SelectSingleNode("/Settings/PageSetting") as System.Xml.XmlElement;
                }
                if (pageSetting != null)
                {
                    WorkbookBindData bindData = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
                    // 当前报表类型
                    ReportType curType = bindData.ReportType;
                    // The type that a workbook without a matching license is converted to. Its
                    // display name is chosen below so that it can be included in the prompt.
                    ReportType licenseHas = ExcelAddin.ThisAddin.getDefaultTypeFromLicense();
                    string licenseHasName = ""; //转换后的报表
                    // The workbook counts as holding data only when WorkbookHelper reports data
                    // and a non-built-in, non-empty custom XML part with a Report or ECharts root
                    // also exists. Otherwise it is treated as blank and converted without asking
                    // the user.
                    bool hasData = WorkbookHelper.CheckHasData(Wb);
                    bool hasCustomXmlData = false;

                    if (hasData)
                    {
                        foreach (CustomXMLPart item in Wb.CustomXMLParts)
                        {
                            if (!item.BuiltIn && !IsEmptyXmlPart(item))
                            {
                                string baseName = item.DocumentElement.BaseName;
                                if (baseName == "Report" || baseName == "ECharts")
                                {
                                    hasCustomXmlData = true;
                                    break;
                                }
                            }
                        }
                        if (!hasCustomXmlData)
                        {
                            hasData = false;
                        }
                    }

                    // For any license type other than these three, licenseHasName stays "", so the
                    // prompt would show an empty target name.
                    if (licenseHas == ReportType.EXCEL)
                    {
                        licenseHasName = SeldaRa.Report_ExcelAnalysis;
                    }
                    else if (licenseHas == ReportType.LIST)
                    {
                        licenseHasName = SeldaRa.Report_ListReport;
                    }
                    else if (licenseHas == ReportType.GROUP)
                    {
                        licenseHasName = SeldaRa.Report_GroupReport;
                    }
                    // curType is captured before any conversion, so at most one of the three type
                    // blocks can fire for a workbook. A blank report is converted silently. For a
                    // report with data, Yes converts it and No closes it.
                    if (curType == ReportType.EXCEL && LicenseHelper.License.HasExcelAnalysisLicense == false)
                    {
                        // 不存在电子表格许可，则判断是否自动转换为其他类型，转换后保存再关闭报表
                        if (!hasData)
                        {
                            // 空白报表不需要提示询问
                            bindData.ReportType = licenseHas;
                        }
                        else if (MessageBox.Show(string.Format(SeldaRa.License_NoReportLicense, SeldaRa.Report_ExcelAnalysis) + string.Format(SeldaRa.Report_AutoConvertOtherReport, licenseHasName), SeldaRa.System_Tip,
                            MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification) == DialogResult.Yes)
                        {
                            bindData.ReportType = licenseHas;
                        } else
                        {
                            // Close(false) discards unsaved changes. Returning true tells
                            // LoadConfigXml to return false and stop loading.
                            Wb.Close(false);
                            return true;
                        }
                    }
                    // 列表报表 许可判断
                    if (curType == ReportType.LIST && LicenseHelper.License.HasListReportLicense == false)
                    {
                        // Same pattern as the EXCEL block, applied to list reports that lack a
                        // list-report license.
                        if (!hasData)
                        {
                            // 空白报表不需要提示询问
                            bindData.ReportType = licenseHas;
                        }
                        else if (MessageBox.Show(string.Format(SeldaRa.License_NoReportLicense, SeldaRa.Report_ListReport) + string.Format(SeldaRa.Report_AutoConvertOtherReport, licenseHasName), SeldaRa.System_Tip,
                            MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification) == DialogResult.Yes)
                        {
                            bindData.ReportType = licenseHas;
                        } else
                        {
                            Wb.Close(false);
                            return true;
                        }
                    }
                    // 分组报表 许可判断
                    if (curType == ReportType.GROUP && LicenseHelper.License.HasGroupReportLicense == false)
                    {
                        // Same pattern again, applied to group reports that lack a group-report
                        // license.
                        if (!hasData)
                        {
                            // 空白报表不需要提示询问
                            bindData.ReportType = licenseHas;
                        }
                        else if (MessageBox.Show(string.Format(SeldaRa.License_NoReportLicense, SeldaRa.Report_GroupReport) + string.Format(SeldaRa.Report_AutoConvertOtherReport, licenseHasName), SeldaRa.System_Tip,
                            MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification) == DialogResult.Yes)
                        {
                            bindData.ReportType = licenseHas;
                        } else
                        {
                            Wb.Close(false);
                            return true;
                        }
                    }

                    // Brings pageSetting in line with bindData.ReportType, which may now be the
                    // converted type. GROUP is stored as no reportType attribute, while LIST and
                    // EXCEL are stored as the attribute value. LoadConfigXml reads the type back
                    // the same way.
                    if (bindData.ReportType == ReportType.GROUP)
                    {
                        pageSetting.RemoveAttribute("reportType");
                        bindData.isExcelAnalysis = false;
                    }
                    else if (bindData.ReportType == ReportType.LIST)
                    {
                        pageSetting.SetAttribute("reportType", "LIST");
                        bindData.isExcelAnalysis = false;
                    }
                    // The three report types are exclusive, so at most one of these attribute
                    // branches applies, even though this one is a separate if.
                    if (bindData.ReportType == ReportType.EXCEL)
                    {
                        pageSetting.SetAttribute("reportType", "EXCEL");
                        bindData.isExcelAnalysis = true;
                    }
                    XmlNode node;
                    // Only settings that this method loaded itself are considered for writing back
                    // through SetSettingsXml. When pageSetting comes from LoadConfigXml, that
                    // caller later stores its own /Report/Settings, which by then includes these
                    // attribute changes.
                    if (doc != null)
                    {
                        node = doc.SelectSingleNode(@"/Report/Settings");
                        if (node != null)
                        {
                            SetSettingsXml(Wb, node.OuterXml);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// PageSetting, 没有时返回默认<Settings/>
        /// </summary>
        public static string GetSettingsXml(Workbook Wb)
        {
            // A workbook with neither ReportId nor ParamLayout is seeded with a PageSetting that
            // has GraphicFontSize auto and GraphicsFixedPosition true. The seed is stored in the
            // bind data, so later calls return it.
            var bindData = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
            // Only a null ParamLayout is seeded. An empty string skips the seeding and falls
            // through to DefaultSettingsXml below, as does any layout on a workbook that already
            // has a ReportId.
            if (bindData.ReportId == null && bindData.ParamLayout == null)
            {
                bindData.ParamLayout = @"<Settings><PageSetting GraphicFontSize=""auto"" GraphicsFixedPosition=""true""/></Settings>";
            }
            if (String.IsNullOrEmpty(bindData.ParamLayout))
            {
                return DefaultSettingsXml;
            }
            else
            {
                return bindData.ParamLayout;
            }
        }
        /// <summary>
        /// Replaces the stored layout as text without any check. Every reader passes it to LoadXml,
        /// so the text must be well-formed XML with a Settings root.
        /// </summary>
        public static void SetSettingsXml(Workbook Wb, string xml)
        {
            var bindData = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);            
            bindData.ParamLayout = xml;
        }
        /// <summary>
        /// Reads settings from the workbook's custom XML parts rather than from the bind data. It
        /// first creates a Report part with an empty Settings element if no Report node exists,
        /// then appends Settings under Report if that is missing, and finally returns the Settings
        /// node's XML.
        /// </summary>
        private static string GetSettingsXml_Old(Workbook Wb)
        {
            string xml;
            xml = GetCustomXmlInPart(Wb, customXmlPath);
            if (String.IsNullOrEmpty(xml))
            {
                SetCustomXml(Wb, "<Report><Settings/></Report>");
            }
            xml = GetCustomXmlInPart(Wb, SettingsXmlPath);
            if (String.IsNullOrEmpty(xml))
            {
                CustomXMLPart reportPart = GetCustomXmlPart(Wb, customXmlPath);
                // The absolute path is evaluated from the part's document element and returns the
                // Report node, to which the empty Settings subtree is appended.
                reportPart.DocumentElement.SelectSingleNode(customXmlPath).AppendChildSubtree(@"<Settings/>");
                xml = GetCustomXmlInPart(Wb, SettingsXmlPath);
            }
            return xml;
        }

        /// <summary>
        /// 获取包含指定路径节点的自定义XML部件
        /// </summary>
        public static CustomXMLPart GetCustomXmlPart(Workbook Wb, string xmlPath)
        {
            // Every non-built-in part is checked without breaking out of the loop, so when several
            // parts contain the path the last one wins. The result is null when none contains it.
            CustomXMLPart foundPart = null;
            foreach (CustomXMLPart customXmlPart in Wb.CustomXMLParts)
            {
                if (!customXmlPart.BuiltIn)
                {
                    CustomXMLNode foundNode;
                    foundNode = customXmlPart.SelectSingleNode(xmlPath);
                    if (foundNode != null)
                    {
                        foundPart = customXmlPart;
                    }
                }
            }
            return foundPart;
        }
        /// <summary>
        /// Unlike GetCustomXmlPart, this returns the XML text of the matching node from the first
        /// part that has one, or null when no part matches.
        /// </summary>
        private static string GetCustomXmlInPart(Workbook Wb, string xmlPath)
        {
            foreach (CustomXMLPart customXmlPart in Wb.CustomXMLParts)
            {
                if (!customXmlPart.BuiltIn)
                {
                    CustomXMLNode foundNode;
                    foundNode = customXmlPart.SelectSingleNode(xmlPath);
                    if (foundNode != null)
                    {
                        return foundNode.XML;
                    }
                }
            }
            return null;
        }
        public static void SetReportId(Workbook Wb, string id)
        {
            // Clearing DesignReportId means the saved report id takes its place. Because the id is
            // then non-null, GetSettingsXml no longer seeds a default layout for this workbook.
            var bindData = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
            bindData.DesignReportId = null;
            bindData.ReportId = id;
        }
        public static void SetCustomXml(Workbook Wb, string xml)
        {
            // The xml argument should have a Report root. A newly created part wraps it in a
            // Talsarix element, and later lookups find the part only through customXmlPath, which
            // is /Talsarix/Report.
            CustomXMLPart reportPart = GetCustomXmlPart(Wb,customXmlPath);
            // When a Report part exists, the node at customXmlPath is deleted and the new XML is
            // appended to the part's root. Otherwise a new part is created with a Talsarix root.
            if (reportPart != null)
            {
                CustomXMLNode node;
                node = reportPart.SelectSingleNode(customXmlPath);
                // The node exists, because GetCustomXmlPart matched it on this same path. Deleting
                // it before appending keeps a single Report node in the part.
                node.Delete();
                reportPart.DocumentElement.AppendChildSubtree(xml);
            }
            else
            {
                StringBuilder config = new StringBuilder();
                config.Append(@"<Talsarix>" + "\n");
                config.Append(@xml);
                config.Append("\n" + @"</Talsarix>");
                Wb.CustomXMLParts.Add(config.ToString());
            }
        }
        public static void SetCustomXmlByPath(Workbook Wb, string xml, string xmlPath)
        {
            // The part is located by the Report path, but the node replaced is the one at xmlPath.
            // The new XML is appended to that node's parent, so it moves to the end of its
            // siblings.
            CustomXMLPart reportPart = GetCustomXmlPart(Wb, customXmlPath);
            if (reportPart != null)
            {
                CustomXMLNode node;
                node = reportPart.SelectSingleNode(xmlPath);
                // If xmlPath matches nothing in the part, node is null and this line throws a
                // NullReferenceException. Only a missing Report part produces the explicit
                // exception below.
                CustomXMLNode parentNode = node.ParentNode;
                node.Delete();
                parentNode.AppendChildSubtree(xml);
            }
            else
            {
                throw new Exception(String.Format("not find xml node [{0}]", xmlPath));
            }
        }
        public static string GetReportId(Workbook Wb)
        {
            var bindData = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
            return bindData.ReportId;
        }
        /// <summary>
        /// 获取报表DefineXml。
        /// 可能返回null
        /// </summary>
        public static string GetDefineXml(Workbook wb, bool saveJson, string fileName = "")
        {
            // BuildXmlDocument is called with returnNullWhenError set to true. A null result
            // therefore means the user stopped at a check, a shape was missing, or the dataset
            // section failed, and in each case GetDefineXml returns null.
            XmlDocument doc = BuildXmlDocument(wb, saveJson, true, fileName);
            if (doc == null)
            {
                return null;
            }
            
            // Inserting the UTF-8 declaration ahead of the root element makes OuterXml start with
            // it. SetReportPublishState keeps the declaration when it reloads the text.
            doc.InsertBefore(doc.CreateXmlDeclaration("1.0", "UTF-8", null), doc.DocumentElement);
            
            return doc.OuterXml;
        }
        /// <summary>
        /// 生成XML Document.
        /// </summary>
        /// <param name="returnNullWhenError">值为true， 当生成XML出错时返回null。</param>
        /// <returns></returns>
        public static XmlDocument BuildXmlDocument(Workbook Wb, bool saveJson, bool returnNullWhenError = false, string fileName = "")
        {
            // Events are off while shapes, cells and sheets are read, so that add-in event
            // handlers do not run. The finally block sets EnableEvents back to true regardless of
            // its earlier value.
            ExcelAddin.ThisAddin.Application.EnableEvents = false;
            try
            {
                // Build order matters. The settings are processed first because
                // FillDatasetRootElement needs the region map and the list flag. The Sheet
                // elements come next, then the shape check, then the imported Settings, and last
                // the write-back and self-query sections.
                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<Report/>");
                
                XmlElement rootNode = doc.DocumentElement;
                
                string settingsXml = GetSettingsXml(Wb);
                System.Xml.XmlElement settingsNode = null;

                //参数区域相关
                Dictionary<string, List<string>> allSheetRegionVar = null;
                // Set only for list reports. It stops WriteBacks from being written and is passed
                // on to every DatasetField.ToXml call.
                bool isListReportVar = false;

                // This is an ordinal string comparison. Text equal to "<Settings/>" skips all
                // settings work and no Settings element is written. Any other text, even if
                // equivalent as XML, is parsed.
                if (settingsXml != DefaultSettingsXml)
                {
                    System.Xml.XmlDocument settingsDoc = new System.Xml.XmlDocument { XmlResolver = null };
                    settingsDoc.LoadXml(settingsXml);
                    settingsNode = settingsDoc.DocumentElement;

                    System.Xml.XmlElement pageSetting = settingsDoc.SelectSingleNode("/Settings/PageSetting") as System.Xml.XmlElement;
                    if (pageSetting != null) {
                        // Non-list reports get three things: their SheetRegion entries are
                        // checked, their line positions are recorded, and EXCEL reports receive
                        // extra attributes. List reports instead lose any graphics-position data.
                        if (pageSetting.GetAttribute("reportType") != "LIST")
                        {
                            XmlNodeList sheetRegionList = pageSetting.GetElementsByTagName("SheetRegion");
                            List<XmlElement> deleteSheetRegion = new List<XmlElement>();
                            foreach (System.Xml.XmlElement sheetRegion in sheetRegionList)
                            {
                                String sheetName = sheetRegion.GetAttribute("name");
                                try
                                {
                                    // Indexing Worksheets by a name that no longer exists throws.
                                    // The catch below then queues that SheetRegion for removal.
                                    // The worksheet object is needed only for this existence test.
                                    Worksheet st = Wb.Worksheets[sheetName] as Worksheet;
                                    XmlNodeList regionList = sheetRegion.GetElementsByTagName("Region");
                                    List<string> regionListVar = new List<string>();
                                    foreach (System.Xml.XmlElement region in regionList)
                                    {
                                        regionListVar.Add(region.GetAttribute("region"));
                                    }

                                    if (allSheetRegionVar == null)
                                    {
                                        allSheetRegionVar = new Dictionary<string, List<string>>();
                                    }
                                    // Dictionary.Add throws when the same sheet name appears
                                    // twice. That also lands in the catch, so the second
                                    // SheetRegion for a sheet is removed from the settings.
                                    allSheetRegionVar.Add(sheetName, regionListVar);
                                }
                                catch {
                                    deleteSheetRegion.Add(sheetRegion);
                                }
                            }

                            // Removal waits until after the loop because GetElementsByTagName
                            // returns a live list, and removing elements while enumerating it
                            // would skip entries.
                            foreach (System.Xml.XmlElement sheetRegion in deleteSheetRegion)
                            {
                                pageSetting.RemoveChild(sheetRegion);
                            }
                            if (deleteSheetRegion.Count > 0)
                            {
                                sheetRegionList = pageSetting.GetElementsByTagName("SheetRegion");
                            }

                            // Positions are recorded only when the attribute is exactly "true".
                            // Otherwise the else branch drops any GraphicsFixedPosition element
                            // left over from an earlier save.
                            if ("true"== pageSetting.GetAttribute("GraphicsFixedPosition"))
                            {
                                XmlNode addNode = pageSetting.SelectSingleNode("GraphicsFixedPosition");
                                if (addNode == null)
                                {
                                    addNode = settingsDoc.CreateElement("GraphicsFixedPosition");
                                    pageSetting.AppendChild(addNode);
                                }
                                // RemoveAll clears the element's earlier CDATA and attributes, so
                                // each save replaces the recorded positions rather than adding to
                                // them.
                                addNode.RemoveAll();

                                // jobj maps each worksheet name to an object keyed by shape name.
                                // Every worksheet gets an entry, even one that has no qualifying
                                // lines.
                                JObject jobj = new JObject();
                                ShapeSelectForm sf = new ShapeSelectForm();

                                ProfilerHelper.Start("GraphicsFixedPosition");
                                foreach (Worksheet sheet in Wb.Worksheets)
                                {
                                    JObject node = new JObject();
                                    jobj.Add(sheet.Name, node);
                                    foreach (Shape shape in sheet.Shapes)
                                    {
                                        try
                                        {
                                            // Reading TopLeftCell throws for shapes that are not
                                            // anchored to cells. Those shapes are skipped before
                                            // any position is recorded.
                                            shape.TopLeftCell.ToString();
                                        }
                                        catch
                                        {
                                            continue;
                                        }

                                        // Only line shapes whose Rotation is exactly 0 or 180 are
                                        // recorded. Other shapes and rotated lines are left out of
                                        // the JSON.
                                        if (shape.Type == MsoShapeType.msoLine && (shape.Rotation == 0 || shape.Rotation == 180))
                                        {
                                            //计算起始行列。
                                            JObject shapNode = new JObject();
                                            Range topLeftCell = shape.TopLeftCell;
                                            int row = topLeftCell.Row;
                                            int column = topLeftCell.Column;
                                            // Row and column are stored zero-based, Excel's value
                                            // minus one, which matches the r and c attributes
                                            // written for cells.
                                            shapNode.Add("topRow", row - 1);
                                            shapNode.Add("leftColumn", column - 1);
                                            float shapeTop = shape.Top;
                                            float shapeLeft = shape.Left;
                                            double cellTop = Convert.ToDouble(topLeftCell.Top);
                                            double cellLeft = Convert.ToDouble(topLeftCell.Left);
                                            double cellHeight = Convert.ToDouble(topLeftCell.Height);
                                            double cellWidth = Convert.ToDouble(topLeftCell.Width);

                                            // topPercent is the fraction of the top-left cell's
                                            // height at which the shape starts. For example, a
                                            // cell with top 30 and height 20 and a shape with top
                                            // 35 gives (35-30)/20 = 0.25. leftPercent is computed
                                            // the same way from widths.
                                            shapNode.Add("topPercent", (shapeTop - cellTop) / cellHeight);
                                            shapNode.Add("leftPercent", (shapeLeft - cellLeft) / cellWidth);

                                            //计算终止行列。                                
                                            Range bottomRightCell = shape.BottomRightCell;
                                            shapNode.Add("bottomRow", bottomRightCell.Row - 1);
                                            shapNode.Add("rightColumn", bottomRightCell.Column - 1);
                                            double cellBottom = Convert.ToDouble(bottomRightCell.Top);
                                            double cellRight = Convert.ToDouble(bottomRightCell.Left);
                                            double cellHeightBottom = Convert.ToDouble(bottomRightCell.Height);
                                            double cellWidthBottom = Convert.ToDouble(bottomRightCell.Width);

                                            float shapeHeight = shape.Height;
                                            float shapeWidth = shape.Width;
                                            if (shape.Line != null)
                                            {
                                                try
                                                {
                                                    // The line weight is added to the width only, so the
                                                    // recorded right edge includes the stroke. Any error
                                                    // while reading Line leaves the width unchanged.
                                                    shapeWidth += shape.Line.Weight > 0 ? shape.Line.Weight : 0;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            // A bottom-right cell with zero height cannot be
                                            // divided by. The end is then recorded as the full
                                            // height of the row above: bottomPercent is 1 and
                                            // bottomRow becomes Row-2. For example, a
                                            // BottomRightCell in row 11 gives bottomRow 9.
                                            if (cellHeightBottom <= 0)
                                            {
                                                shapNode.Add("bottomPercent", 1);
                                                shapNode["bottomRow"] = bottomRightCell.Row - 2;
                                            }
                                            else
                                            {
                                                // For example, a shape with top 35 and height 40
                                                // ends at 75. A bottom cell with top 60 and height
                                                // 20 then gives (75-60)/20 = 0.75.
                                                shapNode.Add("bottomPercent", (shapeTop + shapeHeight - cellBottom) / cellHeightBottom);
                                            }
                                            // The same zero-size rule applies to width. A
                                            // zero-width bottom-right column records rightPercent
                                            // 1 and moves rightColumn one further left, to
                                            // Column-2.
                                            if (cellWidthBottom <= 0)
                                            {
                                                shapNode.Add("rightPercent", 1);
                                                shapNode["rightColumn"] = bottomRightCell.Column - 2;
                                            }
                                            else
                                            {
                                                shapNode.Add("rightPercent", (shapeLeft + shapeWidth - cellRight) / cellWidthBottom);
                                            }
                                            // The key is the shape name after sf.replaceShapeName.
                                            // A later shape with the same key replaces the earlier
                                            // entry.
                                            node[sf.replaceShapeName(shape.Name)] = shapNode;
                                        }
                                    }
                                }

                                // The JSON is stored as CDATA in the GraphicsFixedPosition child
                                // of PageSetting. That element belongs to settingsDoc, so it
                                // reaches the report when settingsNode is imported further down.
                                addNode.AppendChild(settingsDoc.CreateCDataSection(jobj.ToString()));

                                // Start and End use the same key to bracket the timing, and the
                                // elapsed time is logged at Debug level.
                                double time = ProfilerHelper.End("GraphicsFixedPosition");
                                LogManager.GetCurrentClassLogger().Debug("GraphicsFixedPosition: Time cost " + time);
                            }
                            else
                            {
                                var settingsFixedPosition = pageSetting.SelectSingleNode("GraphicsFixedPosition");
                                if (settingsFixedPosition != null)
                                {
                                    pageSetting.RemoveChild(settingsFixedPosition);
                                }
                            }
                            // For EXCEL reports, the active workbook's bind data is flagged as
                            // Excel analysis. At this point doc holds only the empty Report root,
                            // so the Paging lookup finds nothing and a new Paging element is
                            // appended.
                            if (pageSetting.GetAttribute("reportType") == "EXCEL")
                            {
                                ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook).isExcelAnalysis = true;
                                var pagingNode = doc.SelectSingleNode("//Paging") as System.Xml.XmlElement;
                                if (pagingNode==null)
                                {
                                    pagingNode = doc.CreateElement("Paging");
                                    rootNode.AppendChild(pagingNode);                                    
                                }
                                //兼容性关闭Paging节点的c属性
                                pagingNode.RemoveAttribute("c");
                                // Stored in lower case so that LoadConfigXml can read it back with
                                // bool.Parse into ExcelAddin.ThisAddin.webSheetHiddenCheck.
                                pageSetting.SetAttribute("webSheetHiddenCheck", ExcelAddin.ThisAddin.webSheetHiddenCheck.ToString().ToLower());
                            }
                        }
                        else
                        {
                            // List reports keep neither the GraphicsFixedPosition attribute nor
                            // the element, so no line positions are saved for them.
                            pageSetting.RemoveAttribute("GraphicsFixedPosition");
                            var settingsFixedPosition = pageSetting.SelectSingleNode("GraphicsFixedPosition");
                            if (settingsFixedPosition != null)
                            {
                                pageSetting.RemoveChild(settingsFixedPosition);
                            }
                            isListReportVar = true;
                        }

                        // CheckTitleFixSetting returns false only when the user answers No to one
                        // of its dialogs. The build then returns null. Exceptions inside that
                        // check are logged and count as passing.
                        if (!CheckTitleFixSetting(pageSetting, Wb))
                        {
                            return null;
                        }
                    }
                }
                // A failed dataset section aborts the build only when returnNullWhenError is true.
                // Otherwise building continues with whatever Sheet elements were written before
                // the failure.
                if (!FillDatasetRootElement(Wb, rootNode, saveJson, allSheetRegionVar, isListReportVar, fileName) && returnNullWhenError) {
                    return null;
                }
                // A false result from ShapeHelper.CheckMissShape aborts the build whatever
                // returnNullWhenError says.
                if (!ShapeHelper.CheckMissShape(Wb, rootNode))
                {
                    return null;
                }
                if (settingsNode != null)
                {
                    // The Settings element follows the Sheet elements. ImportNode makes a deep
                    // copy because settingsNode belongs to settingsDoc, and appending a node owned
                    // by another document throws.
                    rootNode.AppendChild(doc.ImportNode(settingsNode, true));
                }

                //保存WriteBacks, RestrictedRules(引擎端判断是否有权限范围，没有时用单独保存的WriteBacks生成权限范围)
                WorkBookData dataBook = ExcelAddin.ThisAddin._mgr.GetWorkbookData(Wb);

                // 列表报表不保存WriteBacks，REST接口获取HandData时依赖此信息
                if (!isListReportVar)
                {
                    var wbNode = doc.CreateElement("WriteBacks");
                    rootNode.AppendChild(wbNode);
                    // Write-back definitions for Wb are serialised from _mgr's workbook data into
                    // the WriteBacks element.
                    dataBook.ToXml(wbNode, Wb);
                }

                var restrictedNode = doc.CreateElement("RestrictedRules");
                rootNode.AppendChild(restrictedNode);
                // RestrictedRules is written for every report type, even when it ends up empty.
                dataBook.RestrictedRuleToXml(restrictedNode);

                WorkbookBindData bind = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
                if (bind.SelfQueryFolder != null)
                {
                    XmlElement SelfQueryFolder = doc.CreateElement("SelfQueryFolder");
                    rootNode.AppendChild(SelfQueryFolder);
                    StringWriter sw = new StringWriter();
                    // The DataSet is serialised with WriteXml and stored as CDATA. LoadConfigXml
                    // reads it back with ReadXml and expects a table named t_folder.
                    bind.SelfQueryFolder.WriteXml(sw);
                    string xml = sw.ToString();
                    SelfQueryFolder.RemoveAll();
                    var ele = doc.CreateCDataSection(xml);
                    SelfQueryFolder.AppendChild(ele);
                }

                // SelfQueryOperationLogs操作记录
                XmlElement SelfQuerOperationLogNode = doc.CreateElement("SelfQueryOperationLogs");
                rootNode.AppendChild(SelfQuerOperationLogNode);
                // For each log entry, the dictionary key is written as id and operationTime as an
                // attribute, and the whole object as JSON in CDATA. LoadConfigXml rebuilds the
                // entry from the id and the CDATA alone.
                foreach (var item in bind.SelfQueryOperationLogs)
                {
                    XmlElement currentNode = doc.CreateElement("SelfQueryOperationLog");
                    currentNode.SetAttribute("id", item.Key);
                    currentNode.SetAttribute("operationTime", item.Value.operationTime);
                    var ele = doc.CreateCDataSection(JsonConvert.SerializeObject(item.Value));
                    currentNode.AppendChild(ele);
                    SelfQuerOperationLogNode.AppendChild(currentNode);
                }

                // SelfQuery保存
                XmlElement SelfQueryNode = doc.CreateElement("SelfQuerys");
                rootNode.AppendChild(SelfQueryNode);
                // Self queries follow the same pattern. The name and alias attributes are copies
                // of fields that are also inside the JSON, and LoadConfigXml reads only id and the
                // CDATA.
                foreach (var item in bind.SelfQuerys)
                {
                    XmlElement currentNode = doc.CreateElement("SelfQuery");
                    currentNode.SetAttribute("id", item.Key);
                    currentNode.SetAttribute("name", item.Value.name);
                    currentNode.SetAttribute("alias", item.Value.alias);
                    var ele = doc.CreateCDataSection(JsonConvert.SerializeObject(item.Value));
                    currentNode.AppendChild(ele);
                    SelfQueryNode.AppendChild(currentNode);
                }

                // ParamDefine保存
                XmlElement ParamDefineNode = doc.CreateElement("ParamDefines");
                rootNode.AppendChild(ParamDefineNode);
                // Parameter definitions use the same id, name, alias and CDATA layout as self
                // queries, and are read back the same way.
                foreach (var item in bind.ParamDefines)
                {
                    XmlElement currentNode = doc.CreateElement("ParamDefine");
                    currentNode.SetAttribute("id", item.Key);
                    currentNode.SetAttribute("name", item.Value.name);
                    currentNode.SetAttribute("alias", item.Value.alias);
                    var ele = doc.CreateCDataSection(JsonConvert.SerializeObject(item.Value));
                    currentNode.AppendChild(ele);
                    ParamDefineNode.AppendChild(currentNode);
                }

                return doc;
            }
            finally
            {
                ExcelAddin.ThisAddin.Application.EnableEvents = true;
            }
        }

        /// <summary>
        /// 写入报表定义的数据集部分: one Sheet element (n, paging, webSheetHidden) per worksheet with
        /// the cells holding a DatasetField in their ID (Cells/C, zero-based r and c), their send data,
        /// ECharts, Excel charts, URL areas, pivot tables, controls and transfer-value settings, in
        /// the form LoadConfigXml reads back. Returns false when the user stops at a check or when
        /// writing fails.
        /// </summary>
        private static bool FillDatasetRootElement(Workbook Wb, XmlElement rootNode, bool saveJson, Dictionary<string, List<string>> allSheetRegionVar, bool isListReportVar, string fileName)
        {
            // Cells that are bound and lie inside a ListObject are collected across all sheets.
            // They are confirmed in one dialog at the end, so a Cancel there discards the whole
            // dataset section.
            XmlDocument doc = rootNode.OwnerDocument;
            WorkbookBindData bind = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
            List<CellInfo> fieldListObjectCellList = new List<CellInfo>();
            try
            {
                // fileName is written only when one is given. Without it the Report root has no
                // fileName attribute.
                if (!string.IsNullOrEmpty(fileName))
                {
                    rootNode.SetAttribute("fileName", fileName);
                }
                foreach (Worksheet sheet in Wb.Worksheets)
                {
                    WorkSheetData sheetData = ExcelAddin.ThisAddin._mgr.GetSheetData(sheet);
                    XmlElement sheetNode = doc.CreateElement("Sheet");
                    rootNode.AppendChild(sheetNode);
                    sheetNode.SetAttribute("n", sheet.Name);
                    // The paging value comes from the add-in's SheetPage map, keyed by sheet name.
                    // LoadConfigXml rebuilds that map from these attributes.
                    if (ExcelAddin.ThisAddin.SheetPage.ContainsKey(sheet.Name))
                    {
                        sheetNode.SetAttribute("paging", ExcelAddin.ThisAddin.SheetPage[sheet.Name]);
                    }
                    if (bind.WebSheetHidden.ContainsKey(sheet.Name))
                    {
                        // Stored in lower case so that Boolean.Parse in LoadConfigXml accepts it.
                        sheetNode.SetAttribute("webSheetHidden", bind.WebSheetHidden[sheet.Name].ToString().ToLower());
                    }

                    //单元格绑定
                    List<string> regions = null;
                    // regions stays null for sheets without a SheetRegion entry, and bound cells
                    // on those sheets are accepted anywhere.
                    if (allSheetRegionVar != null)
                    {
                        allSheetRegionVar.TryGetValue(sheet.Name, out regions);
                    }
                    XmlElement cellsNode = doc.CreateElement("Cells");
                    sheetNode.AppendChild(cellsNode);
                    Dictionary<string, string> cellSendData = new Dictionary<string, string>();
                    // Each cell's ID holds a serialized DatasetField. Cells with no ID, cells
                    // rejected by CellHelper.IsValidCell, and cells that yield no field are left
                    // out of Cells.
                    foreach (Range cell in SheetHelper.GetSheetUsedRange(sheet))
                    {
                        if (string.IsNullOrEmpty(cell.ID) || !CellHelper.IsValidCell(cell))
                        {
                            continue;
                        }
                        DatasetField field = CellHelper.GetDatasetFieldByCell(cell);
                        if (field == null)
                        {
                            continue;
                        }
                        // Only cells with a field id must lie in a region. For example, with
                        // region B2:D5, cell E3 has column 5, which is not less than 2+3, so the
                        // save stops with a message and returns false.
                        if (!string.IsNullOrEmpty(field.Field.Id))
                        {
                            // 绑定字段必须在sheet的指标区域内
                            if (regions != null && regions.Count > 0 && !regions.Any(r => InRegion(sheet.Range(r), cell)))
                            {
                                MessageBox.Show(string.Format(SeldaRa.ExcelAddin_CellNotInRegion, sheet.Name + "!" + cell.Address.Replace("$", "")));
                                return false;
                            }
                            // The ListObject overlap check is skipped for Excel analysis reports.
                            if (!bind.isExcelAnalysis)
                            {
                                CellInfo cellInfo = new CellInfo(cell, field);
                                if (!string.IsNullOrEmpty(cellInfo.ListObjectName))
                                {
                                    fieldListObjectCellList.Add(cellInfo);
                                }
                            }
                        }
                        XmlElement cNode = doc.CreateElement("C");
                        cellsNode.AppendChild(cNode);
                        // Rows and columns are written zero-based. LoadConfigXml adds one to each
                        // when it places the cell.
                        cNode.SetAttribute("r", (cell.Row - 1).ToString());
                        cNode.SetAttribute("c", (cell.Column - 1).ToString());
                        field.ToXml(cNode, cell, isListReportVar);
                        if (!string.IsNullOrEmpty(field.CellSendData))
                        {
                            // The key comes from zero-based indexes through
                            // FillRuleForm.cellIndexToString with true. LoadConfigXml builds its
                            // lookup key with the same call and arguments, so both sides must
                            // change together.
                            cellSendData[FillRuleForm.cellIndexToString(cell.Row - 1, cell.Column - 1, true)] = field.CellSendData;
                        }
                    }
                    // CellSendData is written only when at least one cell has send data. Its
                    // content is a JSON object mapping address to data.
                    if (cellSendData.Count > 0)
                    {
                        XmlElement sendNode = doc.CreateElement("CellSendData");
                        sheetNode.AppendChild(sendNode);
                        sendNode.InnerText = JsonConvert.SerializeObject(cellSendData);
                    }

                    XmlElement echartsNode = doc.CreateElement("ECharts");
                    sheetNode.AppendChild(echartsNode);
                    // ECharts is written even when empty. Each EChart stores the picture index in
                    // i, the chart id in c and the dataset id in di.
                    foreach (var item in sheetData.EChartsPictures)
                    {
                        // c is written even when empty: SetNewEChartsId fills it in after the save.
                        XmlElement echart = doc.CreateElement("EChart");
                        echartsNode.AppendChild(echart);
                        echart.SetAttribute("i", item.Key.ToString());
                        echart.SetAttribute("c", item.Value.ChartId ?? "");
                        // The s attribute comes from GetDataSourceJson and is read back by
                        // ReadDataSourceFromXml when loading.
                        echart.SetAttribute("s", item.Value.GetDataSourceJson());
                        echart.SetAttribute("di", item.Value.DatasetId ?? "");
                        echart.SetAttribute("isExtend", item.Value.IsExtend.ToString().ToLower());
                    }

                    XmlElement excelChartsNode = doc.CreateElement("ExcelCharts");
                    sheetNode.AppendChild(excelChartsNode);
                    foreach (var item in sheetData.ExcelCharts)
                    {
                        XmlElement excelChart = doc.CreateElement("ExcelChart");
                        excelChartsNode.AppendChild(excelChart);
                        excelChart.SetAttribute("id", item.Key.ToString());
                        excelChart.SetAttribute("isExtend", item.Value.IsExtend.ToString().ToLower());
                        excelChart.SetAttribute("ChartStyle", item.Value.ChartStyle ?? "");
                        // 图形的Json数据只在saveJson时保存
                        if (saveJson)
                        {
                            // ChartJson is written only when saveJson is true. When the attribute
                            // is absent, LoadConfigXml leaves ChartJson unset.
                            excelChart.SetAttribute("ChartJson", item.Value.ChartJson ?? "");
                        }
                    }

                    XmlElement urlAreasNode = doc.CreateElement("UrlAreas");
                    sheetNode.AppendChild(urlAreasNode);
                    foreach (var item in sheetData.URLPictures)
                    {
                        XmlElement urlArea = doc.CreateElement("UrlArea");
                        urlAreasNode.AppendChild(urlArea);
                        // The shape id is the map key. LoadConfigXml parses it back with
                        // int.Parse, so a missing value makes that sheet's load fail.
                        urlArea.SetAttribute("shapeid", item.Key.ToString());
                        urlArea.SetAttribute("resid", item.Value.ResId);
                        urlArea.SetAttribute("type", item.Value.ResType);
                        urlArea.SetAttribute("isLogin", item.Value.IsLogin.ToString().ToLower());
                        urlArea.SetAttribute("isPost", item.Value.IsPost.ToString().ToLower());
                    }

                    XmlElement pivotTablesNode = doc.CreateElement("PivotTables");
                    sheetNode.AppendChild(pivotTablesNode);
                    foreach (var item in sheetData.PivotTables)
                    {
                        XmlElement pivotTable = doc.CreateElement("PivotTable");
                        pivotTablesNode.AppendChild(pivotTable);
                        // LoadConfigXml keys pivot tables by this name with Dictionary.Add, so two
                        // pivot tables with the same name fail on load.
                        pivotTable.SetAttribute("name", item.Value.Name);
                        pivotTable.SetAttribute("filterJson", item.Value.FilterJson ?? "");
                    }

                    // 控件按图形名称保存 (by its id when no shape of the sheet has it); LoadConfigXml
                    // keys them by ShapeId again.
                    Dictionary<int, string> shapeNames = new Dictionary<int, string>();
                    foreach (Shape shape in sheet.Shapes)
                    {
                        // If two shapes report the same ID, the later name overwrites the earlier
                        // one.
                        shapeNames[shape.ID] = shape.Name;
                    }
                    Dictionary<string, ControlField> controls = new Dictionary<string, ControlField>();
                    foreach (var item in sheetData.ControlsPicture)
                    {
                        // Controls whose shapes share a name collapse into one entry, and the last
                        // one wins. LoadConfigXml keys controls by each value's ShapeId, not by
                        // this dictionary key.
                        controls[shapeNames.ContainsKey(item.Key) ? shapeNames[item.Key] : item.Key.ToString()] = item.Value;
                    }
                    if (controls.Count > 0)
                    {
                        XmlElement controlsNode = doc.CreateElement("Controls");
                        sheetNode.AppendChild(controlsNode);
                        // camelCase names with nulls left out. HasBindField and LoadConfigXml
                        // deserialise with the same camelCase resolver.
                        controlsNode.InnerText = JsonConvert.SerializeObject(controls, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver() });
                    }

                    if (sheetData.TransferValue.Count > 0)
                    {
                        XmlElement sendDataSettingNode = doc.CreateElement("SendDataSetting");
                        sheetNode.AppendChild(sendDataSettingNode);
                        // Keys become strings because JSON object keys must be strings.
                        // LoadConfigXml re-keys each entry by its value's shapeId.
                        sendDataSettingNode.InnerText = JsonConvert.SerializeObject(sheetData.TransferValue.ToDictionary(t => t.Key.ToString(), t => t.Value));
                    }
                }
                // 绑定字段和动态区域(ListObject)重叠时由用户确认
                return CheckFieldListObjectCellList(fieldListObjectCellList);
            }
            catch (Exception e)
            {
                // Any exception is logged and turned into false. BuildXmlDocument returns null for
                // this only when returnNullWhenError is set.
                LogManager.GetCurrentClassLogger().Error("FillDatasetRootElement error: " + e);
                return false;
            }
        }

        private static bool InRegion(Range region, Range cell)
        {
            // Only the cell's top-left position is compared against the region's row and column
            // spans. For example, B2:D5 covers rows 2 to 5 (Row 2 plus 4 rows) and columns 2 to 4.
            return cell.Row >= region.Row && cell.Row < region.Row + region.Rows.Count
                && cell.Column >= region.Column && cell.Column < region.Column + region.Columns.Count;
        }

        /// <summary>
        /// 列表报表只能有一个数据集, bound on one sheet, and no hidden sheet; the error tells the count
        /// and the sheets. Other report types always pass.
        /// </summary>
        public static bool ListReportAndSheetsNumsCheck(out string error)
        {
            error = "";
            Workbook wb = ExcelAddin.ThisAddin.ActiveWorkbook;
            // When there is no active workbook, or the report is not LIST, the check passes and
            // error stays "".
            if (wb == null || ExcelAddin.ThisAddin.GetWorkbookBindData(wb).ReportType != ReportType.LIST)
            {
                return true;
            }
            List<string> sheetNames = new List<string>();
            HashSet<string> datasetIds = new HashSet<string>();
            foreach (Worksheet sheet in wb.Worksheets)
            {
                // Any sheet that is not fully visible fails the check immediately, whether or not
                // it holds bindings.
                if (sheet.Visible != NetOffice.ExcelApi.Enums.XlSheetVisibility.xlSheetVisible)
                {
                    error = SeldaRa.ExcelAddin_ListReport_Hidden;
                    return false;
                }
                // Only fields with a non-empty Field.Id count. Sheets without such fields are
                // neither listed nor counted.
                List<DatasetField> fields = FieldHelper.GetWorksheetFields(sheet).Where(f => !string.IsNullOrEmpty(f.Field.Id)).ToList();
                if (fields.Count == 0)
                {
                    continue;
                }
                sheetNames.Add(sheet.Name);
                foreach (DatasetField f in fields)
                {
                    string[] ids = f.Field.Id.Split('.');
                    // With a BizView, the dataset id comes from FieldHelper.GetDatasetId.
                    // Otherwise it is the second dot-separated segment of Field.Id, or the whole
                    // id when there is no dot. For example, "X.abc.col" gives "abc".
                    datasetIds.Add(f.BizView != null ? FieldHelper.GetDatasetId(f) : ids.Length > 1 ? ids[1] : f.Field.Id);
                }
            }
            // The check fails when bindings span two sheets or two datasets. The error combines
            // the dataset count with the comma-joined sheet names.
            if (sheetNames.Count > 1 || datasetIds.Count > 1)
            {
                error = string.Format(SeldaRa.ExcelAddin_ListReport_MoreThanOneDataSet, datasetIds.Count) + string.Format(SeldaRa.ExcelAddin_ListReport_SheetNumber, string.Join(", ", sheetNames));
                return false;
            }
            return true;
        }

        public static bool IsEmptyXmlPart(CustomXMLPart part)
        {
            // A part counts as empty when its XML text is blank after trimming or when it has no
            // document element.
            if (part.XML.Trim() == "" || part.DocumentElement == null)
            {
                return true;
            }
            return false;
        }

        public static string SetReportPublishState(string definexml, bool isPublish)
        {
            if (String.IsNullOrEmpty(definexml))
            {
                // Empty input returns null. AddCustomXMLPart passes this result straight to
                // CustomXMLParts.Add.
                return null;
            }
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(definexml);

            XmlElement rootNode = doc.DocumentElement;

            XmlElement reportNode = rootNode.SelectSingleNode("/Report") as XmlElement;
            // bool.ToString writes "True" or "False" with a capital letter. GetReportPublishState
            // returns that text unchanged. If the root is not Report, reportNode is null and this
            // line throws.
            reportNode.SetAttribute("isPublish", isPublish.ToString());
            return doc.OuterXml;
        }

        public static string GetReportPublishState(string definexml)
        {
            if (String.IsNullOrEmpty(definexml))
            {
                return "";
            }
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(definexml);

            XmlElement rootNode = doc.DocumentElement;
            
            XmlElement reportNode = rootNode.SelectSingleNode("/Report") as XmlElement;
            // Returns "" both for empty input and for a Report element without isPublish.
            return reportNode.GetAttribute("isPublish");
        }

        public static bool HasBindField(string definexml)
        {
            if (String.IsNullOrEmpty(definexml))
            {
                return false;
            }
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(definexml);

            XmlElement rootNode = doc.DocumentElement;

            // Only cell V elements, EChart elements, UrlArea elements and non-empty Controls count
            // as bindings. CellSendData, pivot tables and Excel charts do not.
            XmlNodeList sheetNodeList = rootNode.GetElementsByTagName("Sheet");

            foreach (XmlElement sheetNode in sheetNodeList)
            {
                //Cells/C/V
                if (sheetNode.SelectNodes("Cells/C/V").Count > 0)
                {
                    return true;
                }
                //ECharts/EChart
                if (sheetNode.SelectNodes("ECharts/EChart").Count > 0)
                {
                    return true;
                }
                //UrlAreas/UrlArea
                if (sheetNode.SelectNodes("UrlAreas/UrlArea").Count > 0)
                {
                    return true;
                }
                //Controls
                System.Xml.XmlNode controlsNode = sheetNode.SelectSingleNode("Controls");
                if (controlsNode!=null)
                {
                    // Controls deserialise with the camelCase resolver they were written with. A
                    // Controls element holding an empty or null map does not count as a binding.
                    Dictionary<string, ControlField> controlDic = JsonConvert.DeserializeObject<Dictionary<string, ControlField>>(((System.Xml.XmlElement)controlsNode).InnerText, new Newtonsoft.Json.JsonSerializerSettings { ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver() });
                    if (controlDic != null && controlDic.Count>0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 把新增的EChartsId设置到ReportXml中.
        /// </summary>
        /// <param name="echartsIds">key=sheetIndex, value=echaertIndex to id</param>
        public static void SetNewEChartsId(Dictionary<int, Dictionary<int, string>> echartsIds)
        {
            // Keys of echartsIds are 1-based sheet positions and values map picture index to new
            // chart id. For each picture that still has no ChartId, the id is set in memory and in
            // the Report part, and its option JSON is re-keyed by the new id.
            if (echartsIds == null || echartsIds.Count == 0)
            {
                return;
            }

            CustomXMLPart reportPart = null;
            CustomXMLPart echartsPart = null;
            GetReportXmlPart(ref reportPart, ref echartsPart);

            // The counter starts at 0 and is incremented before use, so the first sheet is index
            // 1.
            int sheetIndex = 0;
            Dictionary<string, string> echartsOptionDic = new Dictionary<string, string>();
            JObject jObj = null;

            if ((echartsPart != null) && (echartsPart.DocumentElement != null) && (echartsPart.DocumentElement.ChildNodes.Count > 0))
            {
                // The ECharts part's first child is the CDATA that AddCustomXMLPart wrote. Its
                // JSON maps sheet name to picture index to option text.
                jObj = JsonConvert.DeserializeObject<JObject>(echartsPart.DocumentElement.FirstChild.NodeValue);
            }

            // The index counts every sheet; chart sheets are skipped.
            foreach (object sheetObject in ExcelAddin.ThisAddin.ActiveWorkbook.Sheets)
            {
                sheetIndex = sheetIndex + 1;
                Worksheet sheet = sheetObject as Worksheet;
                if (sheet == null)
                    continue;
                Dictionary<int, string> picIndexes = null;
                if (echartsIds.ContainsKey(sheetIndex))
                {
                    picIndexes = echartsIds[sheetIndex];
                    if (picIndexes.Count != 0)
                    {
                        CustomXMLNode sheetDoc = null;
                        GetSheetDocNode(reportPart, sheet.Name, ref sheetDoc);
                        foreach (var item in ExcelAddin.ThisAddin._mgr.GetSheetData(sheet).EChartsPictures)
                        {
                            if (string.IsNullOrEmpty(item.Value.ChartId) && picIndexes.ContainsKey(item.Key))
                            {
                                // Only pictures whose ChartId is empty receive an id, so a picture
                                // that already has one keeps it even if the map lists it.
                                item.Value.ChartId = picIndexes[item.Key];
                                SetReportXmlPath(item.Key, picIndexes[item.Key], sheetDoc);

                                if ((jObj != null) && (jObj[sheet.Name] != null) && (jObj[sheet.Name][item.Key.ToString()] != null))
                                {
                                    // Dictionary.Add throws if two pictures receive the same new
                                    // id.
                                    echartsOptionDic.Add(picIndexes[item.Key], jObj[sheet.Name][item.Key.ToString()].ToString());
                                }
                            }
                        }
                    }
                }
            }

            if ((jObj != null) && (echartsOptionDic.Count > 0))
            {
                // The CDATA is replaced by the dictionary built above, which holds only the
                // options re-keyed in this call. If no option was moved, the part is left as it
                // was.
                echartsPart.DocumentElement.FirstChild.NodeValue = JsonConvert.SerializeObject(echartsOptionDic);
            }

            // The workbook is saved through SaveWithoutEvent, so the new ids and options persist.
            ExcelAddin.ThisAddin.SaveWithoutEvent();
        }

        private static void SetReportXmlPath(int key, string value, CustomXMLNode sheetDoc) 
        {
            if (sheetDoc != null)
            {
                // Among the EChart nodes the path selects, the first one whose i attribute equals
                // key gets value in its c attribute. Nothing changes when sheetDoc is null or
                // nothing matches.
                CustomXMLNodes nodes = sheetDoc.SelectNodes(@"//ECharts/EChart");
                foreach (CustomXMLNode item in nodes)
                {
                    if (item.Attributes.Where(t => t.BaseName == "i" && t.NodeValue == key.ToString()).Count() > 0)
                    {
                        foreach (CustomXMLNode customXMLNode in item.Attributes)
                        {
                            if (customXMLNode.BaseName == "c")
                            {
                                customXMLNode.NodeValue = value;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
        }

        private static void GetSheetDocNode(CustomXMLPart reportPart, string name, ref CustomXMLNode sheetDoc)
        {
            if (reportPart != null)
            {
                // sheetDoc is set to the first Sheet whose n attribute equals name. It stays as
                // passed, null at the only call site, when nothing matches or reportPart is null.
                CustomXMLNodes sheetDocs = reportPart.SelectNodes(@"//Sheet");
                foreach (CustomXMLNode item in sheetDocs)
                {
                    foreach (CustomXMLNode customXMLNode in item.Attributes)
                    {
                        if (customXMLNode.BaseName == "n" && customXMLNode.NodeValue == name)
                        {
                            sheetDoc = item;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取报表定义的customXML和echarts下的customXML
        /// </summary>
        public static void GetReportXmlPart(ref CustomXMLPart reportPart, ref CustomXMLPart echartPart)
        {
            string baseName;
            // This scans the active workbook, not a given one. For each root name the last
            // matching part wins, and the refs keep their incoming values when no part matches.
            foreach (CustomXMLPart customXmlPart in ExcelAddin.ThisAddin.ActiveWorkbook.CustomXMLParts)
            {
                if (!customXmlPart.BuiltIn && !string.IsNullOrEmpty(customXmlPart.XML) && !(customXmlPart.DocumentElement == null))
                {
                    baseName = customXmlPart.DocumentElement.BaseName;

                    if (baseName == "Report")
                    {
                        reportPart = customXmlPart;
                    }

                    if (baseName == "ECharts")
                    {
                        echartPart = customXmlPart;
                    }
                }
            }
        }

        /// <summary>
        /// 增加报表xml部分。
        /// </summary>
        public static void AddCustomXMLPart(Workbook workbook, string define, string ECharts)
        {
            // Adding parts marks the workbook as changed, so the Saved flag is recorded here and
            // restored at the end. Loading a definition then does not count as an unsaved edit.
            bool saved = workbook.Saved;
            CustomXMLParts customXMLParts = workbook.CustomXMLParts;
            string baseName;

            //验证报表XML是否存在，删除之。
            foreach (CustomXMLPart customXmlPart in customXMLParts)
            {
                // Every existing part with a Report or ECharts root is deleted, so after this call
                // the workbook holds exactly one of each.
                if (!customXmlPart.BuiltIn && !(customXmlPart.XML.Trim() == "") && !(customXmlPart.DocumentElement == null))
                {
                    baseName = customXmlPart.DocumentElement.BaseName;
                    if (baseName == "Report" || baseName == "ECharts")
                    {
                        customXmlPart.Delete();
                    }
                }
            }
            
            CustomXMLPart part;
            // The definition is stored with isPublish set to True.
            define = SetReportPublishState(define, true);
            //部件XML
            part = customXMLParts.Add(define);
            //Echarts XML
            CustomXMLPart echartsPart;
            echartsPart = customXMLParts.Add("<ECharts/>");
            // The options JSON goes into a CDATA child of the ECharts root. SetNewEChartsId reads
            // it back through FirstChild.NodeValue.
            echartsPart.DocumentElement.AppendChildNode("ECharts", null, MsoCustomXMLNodeType.msoCustomXMLNodeCData, ECharts);
            if (workbook.Saved != saved)
            {
                workbook.Saved = saved;
            }
        }

        /// <summary>
        /// Returns false when the license check closes the workbook or a protected sheet cannot be
        /// unprotected. Otherwise it returns true, even when parts failed, because per-sheet errors
        /// are shown in message boxes and skipped. The finally block always runs, re-enabling
        /// events and listing fields that lost their binding.
        /// </summary>
        public static bool LoadConfigXml(Workbook Wb, string xml, string EChartsOption)
        {
            ExcelAddin.ThisAddin.Application.EnableEvents = false;
            // Cells whose field cannot be resolved are collected in two lists, depending on the
            // ignore-purview lookup. noPural takes them when the element is not found even
            // ignoring purview, and noExist when it is found.
            StringBuilder noPural = new StringBuilder();
            StringBuilder noExist = new StringBuilder();
            // 缓存字段是否有权限的判断结果，避免重复查询
            Dictionary<string, bool> hasPurview = new Dictionary<string, bool>();
            // The same bind data is read again as cellBind and wbd further down, so all of them
            // refer to this workbook's state.
            WorkbookBindData bind = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
            try
            {
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(xml);

                XmlElement rootNode = doc.DocumentElement;

                System.Xml.XmlElement pageSetting = doc.SelectSingleNode(@"/Report/Settings/PageSetting") as System.Xml.XmlElement;
                // Errors while setting the type or checking the license are shown together with
                // the definition XML, and loading continues.
                try
                {
                    // Same mapping as CheckReportLicense writes: LIST, EXCEL, and anything else,
                    // including no PageSetting at all, is GROUP.
                    if (pageSetting != null && pageSetting.GetAttribute("reportType") == "LIST")
                    {
                        bind.ReportType = ReportType.LIST;
                        bind.isExcelAnalysis = false;
                    }
                    else if (pageSetting != null && pageSetting.GetAttribute("reportType") == "EXCEL")
                    {
                        bind.ReportType = ReportType.EXCEL;
                        bind.isExcelAnalysis = true;
                    }
                    else
                    {
                        bind.ReportType = ReportType.GROUP;
                        bind.isExcelAnalysis = false;
                    }

                    // 报表是否存在，存在加载是否报错(由主动WsLoadDefineXml 处理是否销毁文档进程)
                    if (CheckReportLicense(Wb, pageSetting))
                    {
                        // Passing pageSetting from this doc means CheckReportLicense edits its
                        // attributes in place. Those edits are stored later when /Report/Settings
                        // goes through SetSettingsXml.
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("reportType\r\n" + xml + "\r\n" + ex.ToString());
                }

                if (pageSetting != null && pageSetting.HasAttribute("webSheetHiddenCheck"))
                {
                    // bool.Parse accepts only true or false, ignoring case. Any other value
                    // throws, and since the outer try has no catch, the exception leaves this
                    // method after the finally block.
                    ExcelAddin.ThisAddin.webSheetHiddenCheck = bool.Parse(pageSetting.GetAttribute("webSheetHiddenCheck"));
                }
                // Each region's first cell receives an empty DatasetField ID before the cells are
                // restored. Cells that the definition binds are overwritten later in this method.
                InitSheetRegion(pageSetting);
                ExcelAddin.ThisAddin.UpdateCatalogElementCache();

                Dictionary<string, ICatalogElement> allItemInfo = new Dictionary<string, ICatalogElement>();
                Dictionary<string, ICatalogElement[]> allItemChildren = new Dictionary<string, ICatalogElement[]>();
                Dictionary<string, bool> allBizView = new Dictionary<string, bool>();
                // SheetPage and WebSheetHidden are cleared so that they hold only the values of
                // the definition being loaded.
                ExcelAddin.ThisAddin.SheetPage.Clear();

                // 2019/9/2 清空 WebSheetHidden
                bind.WebSheetHidden.Clear();

                // First pass: collects the ids that the V elements' f attributes refer to, so that
                // all catalog elements can be fetched in one call.
                foreach (XmlElement sheet in doc.SelectNodes("//Sheet"))
                {
                    if (sheet.HasAttribute("n"))
                    {
                        if (sheet.HasAttribute("n") && sheet.HasAttribute("paging"))
                        {
                            // Dictionary.Add throws if two Sheet elements share a name. Nothing
                            // between here and the outer finally catches it, so loading stops with
                            // that exception.
                            ExcelAddin.ThisAddin.SheetPage.Add(sheet.Attributes["n"].Value.ToString(), sheet.Attributes["paging"].Value.ToString());
                        }

                        // 处理Web隐藏
                        if (sheet.HasAttribute("n") && sheet.HasAttribute("webSheetHidden"))
                        {
                            bind.WebSheetHidden.Add(sheet.Attributes["n"].Value.ToString(), Boolean.Parse(sheet.Attributes["webSheetHidden"].Value.ToString()));
                        }

                        // Every sheet in the workbook is scanned for one named like the Sheet
                        // element. Chart sheets are skipped because the cast yields null.
                        for (int i = 1; i <= Wb.Sheets.Count; i++)
                        {
                            Worksheet st = Wb.Sheets[i] as Worksheet;
                            if (st == null)
                            {
                                continue;
                            }

                            try
                            {
                                if (sheet.HasAttribute("n") && st.Name == sheet.Attributes["n"].Value)
                                {
                                    foreach (XmlElement cNode in sheet.SelectNodes(@"Cells/C"))
                                    {
                                        XmlNodeList vNodes = cNode.GetElementsByTagName("V");
                                        if (vNodes.Count > 0)
                                        {
                                            System.Xml.XmlElement vNode = vNodes[0] as System.Xml.XmlElement;
                                            if (vNode.HasAttribute("f"))
                                            {
                                                string[] ss = vNode.Attributes["f"].Value.Split('.');
                                                // f splits on dots. "FIELD.a.b.col" becomes "TAB."
                                                // followed by the middle segments, giving "TAB.a.b".
                                                // A PROCFIELD prefix gives "PROC.a.b" the same way.
                                                // Any other prefix uses the second segment as it is.
                                                // An f without a dot throws, and the error is shown
                                                // for that sheet.
                                                if (ss[0] == "FIELD")
                                                {
                                                    StringBuilder sb = new StringBuilder("TAB");
                                                    sb.Append(ss[0].Substring("FIELD".Length)).Append('.');
                                                    for (int j = 1; j < ss.Length - 1; j++)
                                                    {
                                                        sb.Append(ss[j]).Append('.');
                                                    }
                                                    sb.Length = sb.Length - 1;
                                                    ss[1] = sb.ToString();
                                                }
                                                else if (ss[0].StartsWith("PROCFIELD"))
                                                {
                                                    StringBuilder sb = new StringBuilder("PROC");
                                                    
                                                    sb.Append('.');
                                                    for (int j = 1; j < ss.Length - 1; j++)
                                                    {
                                                        sb.Append(ss[j]).Append('.');
                                                    }
                                                    sb.Length = sb.Length - 1;
                                                    ss[1] = sb.ToString();
                                                }
                                                // allBizView is used only as a set of ids. The value
                                                // true has no other meaning.
                                                allBizView[ss[1]] = true;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Sheet Cells FIELD\r\n" + st.Name + "\r\n" + xml + "\r\n" + ex.ToString());
                                continue;
                            }
                        }
                    }
                }

                string[] itemIds = allBizView.Keys.ToArray();
                // The catalog is asked once for all collected ids. With no ids it is not called
                // and the arrays stay empty.
                ICatalogElementInfo[] items = itemIds.Length == 0 ? new ICatalogElementInfo[0] : ExcelAddin.ThisAddin.CatalogService.getCatalogElementInfos(itemIds);
                if (items.Length > 0)
                {
                    for (int i = 0; i < items.Length; i++)
                    {
                        if (items[i].element != null)
                        {
                            string key = items[i].element.id;
                            allItemInfo[key] = items[i].element;
                            // Each resolved element gets its children array built one child at a
                            // time. For TABLE, PROC and SQL children, GetElementChilds adds deeper
                            // levels into both maps.
                            allItemChildren[key] = new ICatalogElement[0];
                            foreach (ICatalogElement child in items[i].children)
                            {
                                allItemChildren[key] = allItemChildren[key].Concat(
                                        new ICatalogElement[] { child }
                                    ).ToArray();

                                if (child.type == "TABLE" || child.type == "PROC" || child.type == "SQL" )
                                {
                                    ExcelAddin.ThisAddin.GetElementChilds(key, child.id, allItemChildren, allItemInfo);
                                }
                            }
                        }
                    }
                }

                // 保存查询内容信息
                XmlNode queryFolderNode = doc.SelectSingleNode(@"/Report/SelfQueryFolder");
                // The first child must be a CDATA section. Any other node type makes the cast
                // throw, and the exception leaves the method.
                if (queryFolderNode != null && queryFolderNode is XmlElement && queryFolderNode != null && queryFolderNode.FirstChild != null)
                {
                    XmlCDataSection cDataSection = (XmlCDataSection)queryFolderNode.FirstChild;
                    string xml_queryFolder = cDataSection.Data;
                    if (xml_queryFolder != null && xml_queryFolder != "")
                    {
                        WorkbookBindData wbd = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
                        wbd.SelfQueryFolder = new DataSet();
                        wbd.SelfQueryFolder.ReadXml(new StringReader(xml_queryFolder));
                        // The loop below needs a table named t_folder in the stored DataSet.
                        DataTable dataTable = wbd.SelfQueryFolder.Tables["t_folder"];
                        // 修复历史问题，将之前链接保存的展开状态和选中状态恢复，防止出现之前保存成Ture，却不再会切换的问题
                        for (int r = 0; r < dataTable.Rows.Count; r++)
                        {
                            DataRow dataRow = dataTable.Rows[r];
                            dataRow["isExpanded"] = "False";
                            dataRow["isSelected"] = "False";
                            dataRow["hasChild"] = "True";
                        }
                    }
                }

                // SelfQueryOperationLogs操作记录
                queryFolderNode = doc.SelectSingleNode(@"/Report/SelfQueryOperationLogs");
                if (queryFolderNode != null && queryFolderNode is XmlElement)
                {
                    XmlNodeList queryLogList = queryFolderNode.SelectNodes("SelfQueryOperationLog");

                    WorkbookBindData wbd = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
                    // Logs are cleared and rebuilt from the definition. Entries with empty CDATA
                    // are skipped, and a repeated id makes Add throw.
                    wbd.SelfQueryOperationLogs.Clear();
                    foreach (XmlElement queryLog in queryLogList)
                    {
                        var queryId_log = queryLog.GetAttribute("id");
                        XmlCDataSection cDataSection = (XmlCDataSection)queryLog.FirstChild;
                        string xml_queryLog = cDataSection.Data;
                        if (xml_queryLog != null && xml_queryLog != "")
                        {
                            SelfQueryOperationLog queryLogObject = JsonConvert.DeserializeObject<SelfQueryOperationLog>(xml_queryLog);
                            wbd.SelfQueryOperationLogs.Add(queryId_log, queryLogObject);
                        }
                    }
                }

                // 保存查询内容信息
                queryFolderNode = doc.SelectSingleNode(@"/Report/SelfQuerys");
                if (queryFolderNode != null && queryFolderNode is XmlElement)
                {
                    XmlNodeList queryList = queryFolderNode.SelectNodes("SelfQuery");
                    
                    WorkbookBindData wbd = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
                    // Self queries are replaced in the same way and keyed by the id attribute.
                    wbd.SelfQuerys.Clear();
                    foreach (XmlElement query in queryList)
                    {
                        var queryId = query.GetAttribute("id");
                        XmlCDataSection cDataSection = (XmlCDataSection)query.FirstChild;
                        string xml_query = cDataSection.Data;
                        if (xml_query != null && xml_query != "")
                        {
                            SelfQuery selfQuery = JsonConvert.DeserializeObject<SelfQuery>(xml_query);
                            wbd.SelfQuerys.Add(queryId, selfQuery);
                        }
                    }
                }

                // 保存参数定义信息
                queryFolderNode = doc.SelectSingleNode(@"/Report/ParamDefines");
                if (queryFolderNode != null && queryFolderNode is XmlElement)
                {
                    XmlNodeList queryList = queryFolderNode.SelectNodes("ParamDefine");
                    
                    WorkbookBindData wbd = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
                    // Parameter definitions are replaced the same way, keyed by id.
                    wbd.ParamDefines.Clear();
                    foreach (XmlElement query in queryList)
                    {
                        var queryId = query.GetAttribute("id");
                        XmlCDataSection cDataSection = (XmlCDataSection)query.FirstChild;
                        string xml_query = cDataSection.Data;
                        if (xml_query != null && xml_query != "")
                        {
                            ParamDefine paramDefine = JsonConvert.DeserializeObject<ParamDefine>(xml_query);
                            wbd.ParamDefines.Add(queryId, paramDefine);
                        }
                    }
                }
                // Second pass: for every Sheet element, each worksheet is first checked for
                // protection. The cells are then restored only on the worksheet whose name
                // matches.
                foreach (XmlElement sheet in doc.SelectNodes("//Sheet"))
                {
                    if (sheet.HasAttribute("n"))
                    {
                        for (int i = 1; i <= Wb.Sheets.Count; i++)
                        {
                            Worksheet st = Wb.Sheets[i] as Worksheet;
                            if (st == null)
                            {
                                continue;
                            }

                            if (st.ProtectContents)
                            {
                                // Unprotect is called without a password. A sheet that is still
                                // protected afterwards causes a message, closes the workbook and
                                // returns false.
                                st.Unprotect();
                            }

                            if (st.ProtectContents)
                            {
                                MessageBox.Show(SeldaRa.ExcelAddin_Protected);
                                Wb.Close();
                                return false;
                            }
                            Dictionary<string, string> cellSendData = null;
                            System.Xml.XmlNode settingsCellSendData = sheet.SelectSingleNode(@"CellSendData");
                            WorkbookBindData bindData = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
                            if (settingsCellSendData != null)
                            {
                                // The sheet's send data is read once per worksheet visit and
                                // looked up by the same address key used when saving.
                                cellSendData = JsonConvert.DeserializeObject<Dictionary<string, string>>(settingsCellSendData.InnerText);
                            }
                            try
                            {
                                if (sheet.HasAttribute("n") && st.Name == sheet.Attributes["n"].Value)
                                {
                                    foreach (XmlElement cNode in sheet.SelectNodes(@"Cells/C"))
                                    {
                                        try
                                        {
                                            if (!cNode.HasAttribute("r") || !cNode.HasAttribute("c"))
                                            {
                                                continue;
                                            }
                                            // Definitions store zero-based indexes. For example,
                                            // r=0 and c=2 become row 1, column 3, which is C1.
                                            int row = int.Parse(cNode.Attributes["r"].Value) + 1;
                                            int column = int.Parse(cNode.Attributes["c"].Value) + 1;

                                            DatasetField cell = new DatasetField();

                                            cell.Row = row;
                                            cell.Column = column;
                                            // FromXml fills the field from the C node, using the
                                            // catalog maps gathered in the first pass.
                                            cell.FromXml(cNode, allItemInfo, allItemChildren);
                                            // 取发送数据
                                            string cellAdress = FillRuleForm.cellIndexToString(row - 1, column - 1, true);
                                            if (cellSendData != null && cellSendData.ContainsKey(cellAdress))
                                            {
                                                cell.CellSendData = cellSendData[cellAdress];
                                            }
                                            Range cellObj = st.Cells[row, column] as Range;

                                            // 增加判断是否有权限取数，有的报表中部分字段使用了特殊账户（比如：实时，208，169，208）
                                            if (!String.IsNullOrEmpty(cell.Field.Id))
                                            {
                                                #region 权限查询
                                                //判断权限使用
                                                var cellBind = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);

                                                // A non-null result means the field resolved against
                                                // the catalog maps, and the binding is kept.
                                                ICatalogElement catalogElement = FieldHelper.CheckCellField(cell, null, allItemInfo, allItemChildren, null, true);

                                                // Augmented fields are collected per sheet name in
                                                // AugmentedDatasetField. The list is created when a
                                                // sheet first needs one and appended to afterwards.
                                                if (catalogElement != null && FieldHelper.IsAugmentedField(cell.Field.Id))
                                                {
                                                    if (!cellBind.AugmentedDatasetField.ContainsKey(st.Name))
                                                    {
                                                        cellBind.AugmentedDatasetField.Add(st.Name, new List<DatasetField>());
                                                    }
                                                    cellBind.AugmentedDatasetField[st.Name].Add(cell);
                                                }
                                                // IsSelfQueryReport is set for every bound cell
                                                // kept, so the last such cell processed decides its
                                                // value.
                                                if (catalogElement != null || (FieldHelper.IsSelfQuertField(cell.Field.Id) && cell.BizView != null))
                                                {
                                                    if (FieldHelper.IsSelfQuertField(cell.Field.Id))
                                                    {
                                                        cellBind.IsSelfQueryReport = "true";
                                                    }
                                                    else
                                                    {
                                                        cellBind.IsSelfQueryReport = "false";
                                                    }
                                                    // An empty cell receives the field's display text. A
                                                    // filled cell is overwritten only outside Excel
                                                    // analysis, and only when its value matches neither
                                                    // form of GetCellVale. Excel analysis keeps the
                                                    // value the user typed.
                                                    if (cellObj.Value == null)
                                                    {
                                                        if (!String.IsNullOrEmpty(cell.GetCellVale(false)))
                                                        {
                                                            cellObj.Value = cell.GetCellVale(false);
                                                        }
                                                    }
                                                    else if (!bind.isExcelAnalysis && cell.GetCellVale(false) != cellObj.Value.ToString() && cell.GetCellVale(true) != cellObj.Value.ToString())
                                                    {
                                                        cellObj.Value = cell.GetCellVale(false);
                                                    }
                                                }
                                                else
                                                {
                                                    // The second dot segment is used as the dataset key.
                                                    // A Field.Id without a dot throws here, outside the
                                                    // RemoteInvokerException catch, so the remaining
                                                    // cells of this Sheet element are skipped.
                                                    string[] ss = cell.Field.Id.Split('.');
                                                    bool idMatch = FieldHelper.CheckIdMatch(ss);
                                                    bool hasPurview2 = false;
                                                    if (hasPurview.ContainsKey(ss[1]))
                                                    {
                                                        hasPurview2 = hasPurview[ss[1]];
                                                    }
                                                    else if (idMatch && allItemChildren.ContainsKey(ss[1]) && allItemChildren[ss[1]].Length == 0)
                                                    {
                                                        hasPurview2 = (ExcelAddin.ThisAddin.CatalogService.getCatalogElementByIdIgnorePurview(ss[1]) != null);
                                                        hasPurview.Add(ss[1], hasPurview2);
                                                    }
                                                
                                                    if (!hasPurview.ContainsKey(cell.Field.Id))
                                                    {
                                                        // The ignore-purview lookup is cached per field id,
                                                        // so repeated references cost one catalog call. A
                                                        // non-null element sends the cell to noExist, and
                                                        // null sends it to noPural.
                                                        hasPurview2 = (ExcelAddin.ThisAddin.CatalogService.getCatalogElementByIdIgnorePurview(cell.Field.Id) != null);
                                                        hasPurview.Add(cell.Field.Id, hasPurview2);
                                                    }
                                                    else
                                                    {
                                                        hasPurview2 = hasPurview[cell.Field.Id];
                                                    }

                                                    if(!hasPurview2)
                                                    {
                                                        noPural.Append(cellObj.Address.Replace("$", "")).Append(":\r\n");
                                                        noPural.Append(cell.Field.Id).Append('/').Append(cell.Field.Name).Append('/').Append(cell.Field.Alias).Append("\r\n\r\n");
                                                    }
                                                    else
                                                    {
                                                        noExist.Append(cellObj.Address.Replace("$", "")).Append(":\r\n");
                                                        noExist.Append(cell.Field.Id).Append('/').Append(cell.Field.Name).Append('/').Append(cell.Field.Alias).Append("\r\n\r\n");
                                                    }

                                                    // The binding is cleared but the cell is kept. Its
                                                    // ID is still written below, with an empty field id.
                                                    cell.Field.Id = String.Empty;
                                                }
                                                #endregion
                                            }

                                            // Every C node with r and c gets its cell ID
                                            // rewritten, whether it is bound or not.
                                            cellObj.ID = JsonConvert.SerializeObject(cell);
                                        }
                                        catch (Talsarix.WebClient.Http.RemoteInvokerException ze)
                                        {
                                            // Remote call failures are shown per cell, and the
                                            // loop moves on to the next C node.
                                            MessageBox.Show(ze.Result + ":" + ze.ServerDetail);
                                        }
                                    }
                                    // The matching worksheet has been processed, so the scan for
                                    // this Sheet element ends.
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Sheet CellSendData\r\n" + st.Name + "\r\n" + xml + "\r\n" + ex.ToString());
                                continue;
                            }
                        }
                    }
                }

                // 配置参数
                XmlNode xmlSetting = doc.SelectSingleNode(@"/Report/Settings");
                // The definition's Settings replace the stored layout. This includes any
                // reportType attribute that CheckReportLicense changed on pageSetting.
                if (xmlSetting != null)
                {
                    SetSettingsXml(Wb, xmlSetting.OuterXml);
                }

                // 加载数据回写和权限范围定义。
                XmlNode writeBackNode = doc.SelectSingleNode(@"/Report/WriteBacks");
                if (writeBackNode != null && writeBackNode is XmlElement)
                {
                    // WriteBacks and RestrictedRules are loaded by _mgr only when the elements
                    // exist. Otherwise the earlier state in _mgr is left as it is.
                    ExcelAddin.ThisAddin._mgr.Load(Wb, writeBackNode as XmlElement);
                }
                XmlNode restrictedNode = doc.SelectSingleNode(@"/Report/RestrictedRules");
                if (restrictedNode != null && restrictedNode is XmlElement)
                {
                    ExcelAddin.ThisAddin._mgr.LoadRestrictedRules(Wb, restrictedNode as XmlElement);
                }


                Dictionary<string, string> echartsOption = new Dictionary<string, string>();
                if (!string.IsNullOrEmpty(EChartsOption))
                {
                    try
                    {
                        // Invalid option JSON is ignored and leaves the map empty. Because EChart
                        // entries are restored only when an option exists for them, none would
                        // then be restored.
                        echartsOption = JsonConvert.DeserializeObject<Dictionary<string, string>>(EChartsOption);
                    }
                    catch
                    {
                    }
                }

                foreach (XmlElement sheet in doc.SelectNodes("//Sheet"))
                {
                    if (sheet.HasAttribute("n"))
                    {
                        try
                        {
                            Worksheet st = SheetHelper.GetWorkSheet(Wb, sheet.Attributes["n"].Value);
                            if (st == null)
                            {
                                continue;
                            }

                            // ECharts, ExcelCharts, URL areas, pivot tables and controls are
                            // cleared for each sheet before being refilled from this definition.
                            ExcelAddin.ThisAddin._mgr.GetSheetData(st).EChartsPictures.Clear();
                            foreach (XmlElement echart in sheet.SelectNodes(@"ECharts/EChart"))
                            {
                                var ePicture = new EChartsField();
                                ePicture.ChartId = echart.GetAttribute("c");
                                // Only charts whose c id has an option are restored. A chart whose
                                // c was written empty is restored only if the option map has an
                                // empty-string key.
                                if (echartsOption.ContainsKey(ePicture.ChartId))
                                {
                                    ePicture.ChartOption = echartsOption[ePicture.ChartId];
                                    ePicture.ReadDataSourceFromXml(echart.GetAttribute("s"));
                                    int key = 0;
                                    if (int.TryParse(echart.GetAttribute("i"), out key))
                                    {
                                        // The picture is stored before DatasetId and IsExtend are
                                        // set. Those later assignments still reach the stored
                                        // entry because it is the same object.
                                        ExcelAddin.ThisAddin._mgr.GetSheetData(st).EChartsPictures.Add(key, ePicture);
                                    }

                                    ePicture.DatasetId = echart.GetAttribute("di");
                                    bool isExtend = false;
                                    bool.TryParse(echart.GetAttribute("isExtend"), out isExtend);
                                    ePicture.IsExtend = isExtend;   
                                }
                            }

                            // 加载Excel图形到全局
                            var _ExcelCharts = ExcelAddin.ThisAddin._mgr.GetSheetData(st).ExcelCharts;
                            _ExcelCharts.Clear();
                            foreach (XmlElement echart in sheet.SelectNodes(@"ExcelCharts/ExcelChart"))
                            {
                                var _ExcelChart = new SeldeRia.ExcelCharts.ExcelChart();
                                int key = 0;
                                if (int.TryParse(echart.GetAttribute("id"), out key))
                                {
                                    if (echart.HasAttribute("isExtend"))
                                    {
                                        bool isExtend = false;
                                        bool.TryParse(echart.GetAttribute("isExtend"), out isExtend);
                                        _ExcelChart.IsExtend = isExtend;
                                    }
                                    if (echart.HasAttribute("ChartStyle"))
                                    {
                                        string _ChartStyle = echart.GetAttribute("ChartStyle").ToString();
                                        _ExcelChart.ChartStyle = _ChartStyle;
                                    }
                                    if (echart.HasAttribute("ChartJson"))
                                    {
                                        string _ChartJson = echart.GetAttribute("ChartJson").ToString();
                                        _ExcelChart.ChartJson = _ChartJson;
                                    }                                    
                                    // The first ExcelChart for an id wins. Id is assigned even to
                                    // objects that are not stored, and an id that does not parse
                                    // leaves it 0.
                                    if (!_ExcelCharts.ContainsKey(key))
                                    {
                                        ExcelAddin.ThisAddin._mgr.GetSheetData(st).ExcelCharts.Add(
                                            key,
                                            _ExcelChart
                                        );
                                    }
                                }
                                _ExcelChart.Id = key;
                            }

                            ExcelAddin.ThisAddin._mgr.GetSheetData(st).URLPictures.Clear();
                            foreach (XmlElement echart in sheet.SelectNodes(@"UrlAreas/UrlArea"))
                            {
                                URLField UrlField = new URLField();
                                UrlField.ResId = echart.GetAttribute("resid");
                                UrlField.ResType = echart.GetAttribute("type");
                                // isLogin is compared case-insensitively. A missing or empty
                                // isPost means true.
                                UrlField.IsLogin = echart.GetAttribute("isLogin").ToLower() == "true";
                                string isPost = echart.GetAttribute("isPost");
                                if (string.IsNullOrEmpty(isPost))
                                {
                                    UrlField.IsPost = true;
                                }
                                else
                                {
                                    UrlField.IsPost = isPost.ToLower() == "true";
                                }
                                // int.Parse throws on a missing or non-numeric shapeid. The catch
                                // below then reports the error and skips the rest of this sheet.
                                ExcelAddin.ThisAddin._mgr.GetSheetData(st).URLPictures.Add(
                                    int.Parse(echart.GetAttribute("shapeid")), UrlField);
                            }

                            //透视表通用
                            ExcelAddin.ThisAddin._mgr.GetSheetData(st).PivotTables.Clear();
                            foreach (System.Xml.XmlElement pivotTableNode in sheet.SelectNodes(@"PivotTables/PivotTable"))
                            {
                                PivotTableInfo ptInfo = new PivotTableInfo();
                                ptInfo.Name = pivotTableNode.GetAttribute("name");
                                ptInfo.FilterJson = pivotTableNode.GetAttribute("filterJson");
                                // Add throws on a repeated pivot table name, which ends this
                                // sheet's processing through the catch below.
                                ExcelAddin.ThisAddin._mgr.GetSheetData(st).PivotTables.Add(ptInfo.Name, ptInfo);
                            }


                            //Controls控件
                            System.Xml.XmlNode controlsNode = sheet.SelectSingleNode(@"Controls");
                            if (controlsNode!=null)
                            {
                                Dictionary<string, ControlField> controlDic = JsonConvert.DeserializeObject<Dictionary<string, ControlField>>(((System.Xml.XmlElement)controlsNode).InnerText, new Newtonsoft.Json.JsonSerializerSettings { ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver() });
                                Dictionary<int,ControlField> controlsTemp= ExcelAddin.ThisAddin._mgr.GetSheetData(st).ControlsPicture;
                                controlsTemp.Clear();
                                if (controlDic!=null && controlDic.Count>0)
                                {
                                    foreach (KeyValuePair<string, ControlField> item in controlDic)
                                    {
                                        // Controls are re-keyed by each value's ShapeId, and a
                                        // repeated ShapeId throws. Without a Controls element, the
                                        // sheet's controls map is left unchanged.
                                        controlsTemp.Add(item.Value.ShapeId, item.Value);
                                    }
                                }
                            }
                            //SendDataSetting控件 取数传值设置
                            System.Xml.XmlNode sendDataSettingNode = sheet.SelectSingleNode(@"SendDataSetting");


                            if (sendDataSettingNode != null)
                            {
                                Dictionary<string, TransferValueField> tempDic = JsonConvert.DeserializeObject<Dictionary<string, TransferValueField>>(((System.Xml.XmlElement)sendDataSettingNode).InnerText);
                                if (tempDic != null && tempDic.Count > 0)
                                {
                                    foreach (KeyValuePair<string, TransferValueField> item in tempDic)
                                    {
                                        // Entries are added to the existing TransferValue map
                                        // keyed by shapeId. Add throws on a key already present,
                                        // and that ends this sheet's processing through the catch
                                        // below.
                                        ExcelAddin.ThisAddin._mgr.GetSheetData(st).TransferValue.Add(item.Value.shapeId, item.Value);
                                    }
                                }
                            }
   
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Sheet EChart  Control\r\n" + xml + "\r\n" + ex.ToString());
                            continue;
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early false returns and exceptions, so events
                // are always re-enabled and any collected fields are reported.
                ExcelAddin.ThisAddin.Application.EnableEvents = true;
                if (noPural.Length > 0 || noExist.Length > 0)
                {
                    string showMsg = "";
                    bool hasMore = false;
                    // 每类错误信息最多只显示前500个字符
                    bind.noPurviewDataSet = noExist.ToString();
                    // Once the two lists together reach 1000 characters, each is cut to 500. For
                    // example, lengths of 800 and 300 become 500 and 300, and the too-many-errors
                    // note is added.
                    if (noPural.Length + noExist.Length >= 1000)
                    {
                        if (noPural.Length >= 500)
                        {
                            noPural.Length = 500;
                        }
                        if (noExist.Length >= 500)
                        {
                            noExist.Length = 500;
                        }
                        hasMore = true;
                    }

                    // noExist is listed under the FieldsNoPurview heading and noPural under
                    // FieldsNotExist.
                    if (noExist.Length > 0)
                    {
                        showMsg += SeldaRa.ExcelAddin_FieldsNoPurview + "\r\n" + noExist + "\r\n";
                    }
                    if (noPural.Length > 0)
                    {
                        showMsg += SeldaRa.ExcelAddin_FieldsNotExist + "\r\n" + noPural + "\r\n";
                    }
                    if (hasMore)
                    {
                        showMsg += SeldaRa.ExcelAddin_TooManyErrors;
                    }

                    LogManager.GetCurrentClassLogger().Error("showMsg" + showMsg);
                    MessageBox.Show(showMsg,"", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                }
            }
            return true;
        }

        public static bool CheckListReport(Workbook Wb, List<AsyncTreeNode> nodes)
        {
            WorkbookBindData wbd = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
            // Only list reports are checked. For other types every node passes.
            if (wbd.ReportType == ReportType.LIST)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    // A node is rejected when some self query lists it among its fields and that
                    // query has any field whose referenceFieldId is a deny type, not necessarily
                    // the same field. Only the first rejected node is reported.
                    if (wbd.SelfQuerys.Count(t => t.Value.fields != null && t.Value.fields.Count(s => s.id == nodes[i].NodeId) > 0 && t.Value.fields.Count(s => s.referenceFieldId != null && FieldHelper.IsListReportDenyType(s.referenceFieldId)) > 0) > 0)
                    {
                        MessageBox.Show(SeldaRa.ReportHelper_SelfQueryListReportDenyField + "\t" + nodes[i].Text);
                        return false;
                    }
                    else if (FieldHelper.IsListReportDenyType(nodes[i].NodeId))
                    {
                        // Nodes that are themselves a deny type are also rejected, with the node
                        // text added to the message.
                        MessageBox.Show(SeldaRa.ReportHelper_ListReport_NotSupportAugmentedDatasetMeasureNameSet + nodes[i].Text);
                        return false;
                    }
                }
            }
            return true;
        }

        public static void InitSheetRegion(System.Xml.XmlElement pageSetting)
        {
            if (pageSetting != null)
            {
                try
                {
                    // Both SheetRegion and SheetHideRegion entries are searched among all
                    // descendants of PageSetting, and the first cell of every region is seeded.
                    XmlNodeList sheetRegionList = pageSetting.GetElementsByTagName("SheetRegion");
                    if (sheetRegionList.Count > 0)
                    {
                        foreach (System.Xml.XmlElement sheetRegion in sheetRegionList)
                        {
                            String sheetName = sheetRegion.GetAttribute("name");
                            XmlNodeList regionList = sheetRegion.GetElementsByTagName("Region");
                            foreach (System.Xml.XmlElement region in regionList)
                            {
                                String regionAddress = region.GetAttribute("region");
                                //进行单元格初始化
                                WriteCellRowColumnIntoID(sheetName, regionAddress);
                            }
                        }
                    }

                    XmlNodeList hideSheetRegionList = pageSetting.GetElementsByTagName("SheetHideRegion");
                    if (hideSheetRegionList.Count > 0)
                    {
                        foreach (System.Xml.XmlElement sheetRegion in hideSheetRegionList)
                        {
                            String sheetName = sheetRegion.GetAttribute("name");
                            XmlNodeList regionList = sheetRegion.GetElementsByTagName("Region");
                            foreach (System.Xml.XmlElement region in regionList)
                            {
                                String regionAddress = region.GetAttribute("region");
                                //进行单元格初始化
                                WriteCellRowColumnIntoID(sheetName, regionAddress);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged and stops the rest of the seeding. Loading continues
                    // regardless.
                    LogManager.GetCurrentClassLogger().Error(ex);
                }
            }
        }

        public static void WriteCellRowColumnIntoID(string sheetname, string address)
        {
            try
            {
                // The sheet is looked up in the active workbook by name. An unknown name throws,
                // and the error is logged.
                var sheet = ExcelAddin.ThisAddin.ActiveWorkbook.Worksheets[sheetname] as Worksheet;
                if(sheet != null)
                {
                    var cell = sheet.Range(address).First() as Range;
                    // Only a cell without an ID is seeded. Existing bindings are never replaced
                    // here.
                    if (string.IsNullOrEmpty(cell.ID))
                    {
                        DatasetField empty_field = ExcelAddin.CreateEmpyField();
                        // Row and Column hold Excel's 1-based position, the same convention
                        // LoadConfigXml uses after adding one to r and c.
                        empty_field.Row = cell.Row;
                        empty_field.Column = cell.Column;
                        cell.ID = JsonConvert.SerializeObject(empty_field);
                    }
                }
            }
            catch(Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex);
            }
        }

        public static bool CheckFieldListObjectCellList(List<CellInfo> fieldListObjectCellList)
        {
            // An empty list passes without a dialog. Otherwise OK returns true and Cancel returns
            // false.
            if (fieldListObjectCellList.Count > 0)
            {
                var title = string.Format(SeldaRa.ExcelAddin_FieldInListObjectRange, fieldListObjectCellList.Count);
                // At most 15 cells are listed, each with its sheet and address, its display text
                // and the ListObject name. The title carries the full count.
                var cellList = fieldListObjectCellList.Take(15).Select(t => string.Format(SeldaRa.ExcelAddin_FieldInListObjectRangeCellInfo, t.SheetName + "!" + t.CellAdress, t.DatasetField.GetCellVale(false), t.ListObjectName));
                var cellListStr = string.Join("\r\n", cellList);

                if (MessageBox.Show(title + "\r\n" + cellListStr, SeldaRa.System_Tip, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 检查标题行列定义是否正确
        /// </summary>
        /// <param name="PageSetting"></param>
        /// <param name="Wb"></param>
        public static bool CheckTitleFixSetting(XmlElement PageSetting, Workbook Wb)
        {
            try
            {
                if (PageSetting == null)
                {
                    return true;
                }
                // The first TitleFixeds element anywhere in the document is used, not only a child
                // of this PageSetting.
                XmlNode TitleFixedsNode = PageSetting.SelectSingleNode("//TitleFixeds");
                if (TitleFixedsNode != null)
                {
                    StringBuilder sb = new StringBuilder();
                    XmlDocument workDoc = new XmlDocument();
                    // Its children are wrapped in an ArrayOfTitleFixed root, the root name
                    // XmlSerializer expects for List<TitleFixed>.
                    XmlElement baseNodeW = workDoc.CreateElement("ArrayOf" + typeof(TitleFixed).Name);
                    workDoc.AppendChild(baseNodeW);
                    baseNodeW.InnerXml = TitleFixedsNode.InnerXml;
                    sb.Append(workDoc.OuterXml);
                    XmlSerializer serializer = new XmlSerializer(typeof(List<TitleFixed>));
                    List<string> warningInfo = new List<string>();
                    List<string> rangeInfo = new List<string>();
                    using (TextReader reader = new StringReader(sb.ToString()))
                    {
                        var titleFixeds = (List<TitleFixed>)serializer.Deserialize(reader);
                        foreach (Worksheet st in Wb.Worksheets)
                        {
                            string sheetRangeInfo = "";
                            // For each worksheet only the first TitleFixed with a matching
                            // SheetName is checked, because of the break at the end of the match.
                            foreach (TitleFixed item in titleFixeds)
                            {
                                if (item.SheetName == st.Name)
                                {
                                    bool canContinue = false;//是否不进行行列的判断校验
                                    Range range = st.UsedRange;
                                    // These are the last used row and column. For example,
                                    // UsedRange B3:F20 gives MaxRow 3+18-1 = 20 and MaxColumn
                                    // 2+5-1 = 6.
                                    int MaxRow = range.Row + range.Rows.Count - 1;
                                    int MaxColumn = range.Column + range.Columns.Count - 1;
                                    //固定列
                                    if (!String.IsNullOrEmpty(item.Right))
                                    {
                                        Range columnsRange = st.Range(item.Right);
                                        // The last column of the fixed range. For example, Right
                                        // "A:C" gives 3.
                                        int maxColumnIndex = columnsRange.Column + columnsRange.Columns.Count - 1;
                                        if (MaxColumn > maxColumnIndex)
                                        {
                                            // The range spans the columns after the fixed range up
                                            // to the last used column, down to the last used row (at
                                            // least two rows, so that Formula is an array).
                                            Range cols = st.Range(st.Cells[1, maxColumnIndex + 1], st.Cells[Math.Max(MaxRow, 2), MaxColumn]);
                                            // Formula of a multi-cell range is a 1-based
                                            // two-dimensional array. The scan stops at the first
                                            // cell whose text starts with "=".
                                            object[,] values = (object[,])cols.Formula;
                                            for (int i = 1; i <= values.GetLength(0); i++)
                                            {
                                                for (int j = 1; j <= values.GetLength(1); j++)
                                                {
                                                    var v = values[i, j];
                                                    if (v != null && v.ToString() != "" && v.ToString().StartsWith("="))
                                                    {
                                                        canContinue = true;
                                                        string warning = string.Format(SeldaRa.ExcelAddin_TitleFixedSettingsWarningInfo, item.SheetName, range.Address, item.Bottom, item.Right);
                                                        warningInfo.Add(warning);
                                                        break;
                                                    }
                                                }
                                                if (canContinue) break;
                                            }
                                        }
                                        // A message is added whenever the fixed columns do not end
                                        // exactly at the last used column. This also happens when
                                        // the fixed range reaches beyond it.
                                        if (maxColumnIndex != MaxColumn)
                                        {
                                            Range range1 = st.Range(columnsRange, st.Columns[MaxColumn]);
                                            string startColumnAdd = st.Columns[MaxColumn].Address;
                                            // A column address such as "$F:$F" is reduced to the
                                            // text after the colon, with dollar signs removed, so
                                            // it becomes "F".
                                            startColumnAdd = startColumnAdd.Substring(startColumnAdd.IndexOf(":") + 1).Replace("$", "");
                                            string endColumnAdd = st.Columns[maxColumnIndex].Address;
                                            endColumnAdd = endColumnAdd.Substring(endColumnAdd.IndexOf(":") + 1).Replace("$", "");
                                            string rangeAdInf = string.Format(SeldaRa.ReportHelper_TitleFixedSettingsRangeWarningInfo_Column, startColumnAdd, endColumnAdd, item.Right, range1.Address);
                                            sheetRangeInfo += rangeAdInf;
                                        }
                                    }
                                    //固定行
                                    if (!string.IsNullOrEmpty(item.Bottom))
                                    {
                                        Range rowsRange = st.Range(item.Bottom);
                                        int maxRowIndex = rowsRange.Row + rowsRange.Rows.Count - 1;
                                        // Rows are scanned for formulas only when no formula was
                                        // found after the fixed columns, so each TitleFixed adds
                                        // at most one formula warning.
                                        if (!canContinue && MaxRow > maxRowIndex)
                                        {
                                            // Full rows from just below the fixed range down to
                                            // the last used row are checked. For example, fixed
                                            // "1:3" with MaxRow 20 checks rows 4 to 20.
                                            Range rows = st.Range((maxRowIndex + 1) + ":" + MaxRow);
                                            object[,] values = (object[,])rows.Formula;
                                            for (int i = 1; i <= values.GetLength(0); i++)
                                            {
                                                for (int j = 1; j <= values.GetLength(1); j++)
                                                {
                                                    var v = values[i, j];
                                                    if (v != null && v.ToString() != "" && v.ToString().StartsWith("="))
                                                    {
                                                        canContinue = true;
                                                        string warning = string.Format(SeldaRa.ExcelAddin_TitleFixedSettingsWarningInfo, item.SheetName, range.Address, item.Bottom, item.Right);
                                                        warningInfo.Add(warning);
                                                        break;
                                                    }
                                                }
                                                if (canContinue) break;
                                            }
                                        }
                                        // A row mismatch is added to the same sheet text,
                                        // separated from any column part by a newline and indent.
                                        if (MaxRow != maxRowIndex)
                                        {
                                            Range range1 = st.Range(rowsRange.Row + ":" + MaxRow);
                                            string rangeAdInf = string.Format(SeldaRa.ReportHelper_TitleFixedSettingsRangeWarningInfo_Row, MaxRow, maxRowIndex, item.Bottom, range1.Address);
                                            if (sheetRangeInfo != "") sheetRangeInfo += "\r\n        ";
                                            sheetRangeInfo += rangeAdInf;
                                        }
                                    }
                                    if (sheetRangeInfo != "")
                                    {
                                        string rangeInf = item.SheetName + ":\r\n";
                                        rangeInf += "        " + sheetRangeInfo + "\r\n";
                                        rangeInfo.Add(rangeInf);
                                    }
                                    break;
                                }
                            }
                        }
                        // The mismatch dialog comes first, then the formula warnings. No on either
                        // one makes the save return false.
                        if (rangeInfo.Count > 0)
                        {
                            string rangeInfStr = string.Join("\r\n", rangeInfo);
                            rangeInfStr = "        " + SeldaRa.ReportHelper_TitleFixMaxRowOrColumnUncorrent + "\r\n\r\n" + rangeInfStr;
                            if (MessageBox.Show(rangeInfStr, SeldaRa.System_Tip, MessageBoxButtons.YesNo) == DialogResult.No)
                            {
                                return false;
                            }
                        }
                        if (warningInfo.Count > 0)
                        {
                            string warningStr = string.Join("\r\n", warningInfo);
                            warningStr = SeldaRa.ExcelAddin_TitleFixedSettingsWarning + "\r\n\r\n" + warningStr;
                            if (MessageBox.Show(warningStr, SeldaRa.System_Tip, MessageBoxButtons.YesNo) == DialogResult.No)
                            {
                                return false;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error("CheckTitleFixSetting Error: " + ex);
            }
            return true;
        }

        //批量更新报表属性是否在PC端、平板端、手机端显示
        public static void UpdateCatalogShowExtended(string reportId, CatalogService catalogService, bool overwriteNode, bool CLIENT_PC = true, bool CLIENT_PAD = true, bool CLIENT_MOBILE = true)
        {
            // Failures, including a missing element or invalid extended JSON, are logged, and the
            // catalog node is left unchanged.
            try
            {
                // 获取实体的extended字段内容
                ICatalogElement element = catalogService.getCatalogElementById(reportId);
                // A null or empty extended value starts from an empty object, and the three flags
                // are added to it.
                JObject extended = (element.extended == null || element.extended == "") ? new JObject() : JObject.Parse(element.extended);
                bool needUpdate = true;
                // Without overwriteNode the keys are added to the existing object. JObject.Add
                // throws when a key already exists, and the catch then logs the error without
                // updating.
                if (overwriteNode)
                {
                    JToken pcState;
                    if (extended.TryGetValue("showOnPC", out pcState))
                    {
                        extended.Remove("showOnPC");
                    }
                    JToken padState;
                    if (extended.TryGetValue("showOnPad", out padState))
                    {
                        extended.Remove("showOnPad");
                    }
                    JToken mobileState;
                    if (extended.TryGetValue("showOnPhone", out mobileState))
                    {
                        extended.Remove("showOnPhone");
                    }
                    // The update is skipped only when all three old values have the same text as
                    // the requested flags. For example, JSON true prints "True", like
                    // bool.ToString. A missing key compares as "" and always forces the update.
                    if (CLIENT_PC.ToString().Equals(pcState == null ? "" : pcState.ToString()) &&
                        CLIENT_PAD.ToString().Equals(padState == null ? "" : padState.ToString()) &&
                        CLIENT_MOBILE.ToString().Equals(mobileState == null ? "" : mobileState.ToString()))
                    {
                        //不需要覆盖
                        needUpdate = false;
                    }
                }
                if (needUpdate)
                { 
                    extended.Add("showOnPC", CLIENT_PC);
                    extended.Add("showOnPad", CLIENT_PAD);
                    extended.Add("showOnPhone", CLIENT_MOBILE);
                    // The catalog service's updateCatalogNode is called with the report id, null,
                    // and the extended JSON text.
                    catalogService.InvokeMethod("updateCatalogNode", reportId, null, extended.ToString());
                }
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error("UpdateCatalogShowExtended Error: " + ex);
            }
        }

        public static void ConvertToListReport()
        {
            // The earlier EnableEvents value is restored in the finally block, unlike
            // BuildXmlDocument, which always sets true.
            bool old_EnableEvents = ExcelAddin.ThisAddin.Application.EnableEvents;
            ExcelAddin.ThisAddin.Application.EnableEvents = false;
            try
            {
                // Only the first worksheet is converted, because list reports bind to a single
                // sheet.
                Worksheet sheet = ExcelAddin.ThisAddin.ActiveWorkbook.Worksheets[1] as Worksheet;
                foreach (Range cell in sheet.UsedRange.Cells)
                {
                    if (CellHelper.IsValidCell(cell))
                    {
                        DatasetField f = ExcelAddin.ThisAddin.CreateField(cell.ID);

                        f.DataConfig.Type = DataConfigType.List;
                        // None and Left become TopToBottom. Every other direction is kept.
                        if (f.ExtensionDir == ExtensionDirection.None || f.ExtensionDir == ExtensionDirection.Left)
                        {
                            f.ExtensionDir = ExtensionDirection.TopToBottom;
                        }
                        // Left and top parent cells are reset to Default with an empty ParentName.
                        if (f.LeftParentCell.Type != ParentCellType.Default)
                        {
                            f.LeftParentCell.ParentName = "";
                            f.LeftParentCell.Type = ParentCellType.Default;
                        }
                        if (f.TopParentCell.Type != ParentCellType.Default)
                        {
                            f.TopParentCell.ParentName = "";
                            f.TopParentCell.Type = ParentCellType.Default;
                        }
                        if (f.Field.Id != String.Empty)
                        {
                            // Only bound cells get their shown value refreshed from the field.
                            // Every valid cell gets its ID rewritten.
                            cell.Value = f.GetCellVale();
                        }
                        cell.ID = JsonConvert.SerializeObject(f);
                    }
                }
            }
            finally
            {
                ExcelAddin.ThisAddin.Application.EnableEvents = old_EnableEvents;
            }
        }

        public static void ChangeBindParam(Workbook activeWorkbook, Range target, DatasetField cell, int oldRow, int oldColumn, int newRow, int newColumn, ref List<string> updatedBindParams)
        {
            try
            {
                // When a cell moves, parameter binds that point at or beyond it on the same sheet
                // are shifted. The cell attribute is a '/'-separated list of Sheet!Address
                // entries, and updatedBindParams stops a bind id from being shifted twice.
                string xml = GetSettingsXml(activeWorkbook);
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(xml);

                // Both paths search the whole settings document, so a Binds element anywhere under
                // it is used.
                System.Xml.XmlElement pageSetting = doc.SelectSingleNode(@"//Params") as System.Xml.XmlElement;
                if (pageSetting != null)
                {
                    System.Xml.XmlElement binds = pageSetting.SelectSingleNode(@"//Binds") as System.Xml.XmlElement;
                    if (binds != null)
                    {
                        bool changed = false;
                        foreach (System.Xml.XmlElement item in binds.ChildNodes)
                        {
                            string cellAttr = item.GetAttribute("cell");
                            string id = item.GetAttribute("id");

                            // GetAttribute returns "" for a missing attribute. An empty cell value
                            // splits into one segment without '!', which is then skipped.
                            if (cellAttr != null && id != null && !updatedBindParams.Contains(id))
                            {
                                bool updateChanged = false;
                                string[] realAddress = cellAttr.Split('/');
                                for (int i = 0; i < realAddress.Length; i++)
                                {
                                    try
                                    {
                                        string detail = realAddress[i];
                                        if (!detail.Contains("!"))
                                        {
                                            continue;
                                        }

                                        //解析字符串
                                        string sheetName = detail.Substring(0, detail.LastIndexOf("!"));
                                        string address = detail.Substring(detail.LastIndexOf("!") + 1);

                                        //判断是否在本工作表
                                        var bindSheet = activeWorkbook.Worksheets[sheetName] as Worksheet;
                                        // Unknown sheet names make the indexer throw, and the
                                        // error is logged at Debug. Entries on other sheets are
                                        // skipped.
                                        if ((bindSheet == null) || (sheetName != target.Worksheet.Name))
                                        {
                                            continue;
                                        }

                                        Range rg = bindSheet.Range(address);
                                        //开始坐标更新
                                        if (rg.Row >= target.Row)
                                        {
                                            // Row shift example: target row 5, oldRow 5, newRow 8,
                                            // and bind B6 move by 3 to B9.
                                            int offsetRow = newRow - oldRow;
                                            rg = rg.Offset(offsetRow);
                                            updateChanged = true;
                                        }
                                        // The column test also counts as a change when the offset
                                        // is 0. Any address at or right of the target's column is
                                        // therefore marked as updated, even if it does not move.
                                        if (rg.Column >= target.Column)
                                        {
                                            int offsetColumn = newColumn - oldColumn;
                                            rg = rg.Offset(0, offsetColumn);
                                            updateChanged = true;
                                        }

                                        if (updateChanged)
                                        {
                                            // Only the first shifted entry in a bind's list is
                                            // changed, because of the break. The id is recorded so
                                            // that later calls with the same list leave this bind
                                            // alone.
                                            updatedBindParams.Add(id);
                                            changed = true;
                                            realAddress[i] = sheetName + "!" + rg.Address.Replace("$", "");
                                            break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LogManager.GetCurrentClassLogger().Debug(ex);
                                        continue;
                                    }
                                }

                                if (updateChanged)
                                {
                                    item.SetAttribute("cell", string.Join("/", realAddress));
                                }
                            }
                        }

                        if (changed)
                        {
                            // InnerXml of the whole settings document is stored, and only when at
                            // least one bind changed.
                            SetSettingsXml(activeWorkbook, doc.InnerXml);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Debug(ex);
            }
        }

        /// <summary>
        /// 参数
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static Dictionary<string, string[]> ProcessParamsInfo(ReportContext context, String value)
        {
            // Builds a map from parameter id to value, display value and optional alias. It starts
            // from context.outputParameters, then applies the non-default entries from the
            // run-time parameters, or from DefaultParamSetting when no run-time parameters exist.
            WorkbookBindData bindData = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook);
            var paramMap_TempValue = new Dictionary<string, string[]>();
            // 优先级：运行时参数->TalsarixScene.DefaultParamSetting属性->默认值
            value = bindData.ExecParamsInfo;
            // When ExecParamsInfo is empty, the text of the first DefaultParamSetting element in
            // the settings is used instead.
            if (String.IsNullOrEmpty(value))
            {
                string xml = GetSettingsXml(ExcelAddin.ThisAddin.ActiveWorkbook);
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(xml);

                System.Xml.XmlElement pageSetting = doc.SelectSingleNode(@"//Params") as System.Xml.XmlElement;
                if (pageSetting != null)
                {
                    System.Xml.XmlElement ss = pageSetting.SelectSingleNode(@"//DefaultParamSetting") as System.Xml.XmlElement;
                    if (ss != null)
                    {
                        value = ss.InnerText;
                    }
                }
            }
            if (context.outputParameters != null)
            {
                JArray infoArray = context.outputParameters as JArray;
                for (int i = 0; i < infoArray.Count; i++)
                {
                    JObject item = infoArray[i] as JObject;
                    // 表达式包含自定义别名
                    var temp_alias = item["alias"];
                    if (temp_alias != null)
                    {
                        // The alias becomes the third element only when the item has one. The
                        // overlay below matches on that third element.
                        paramMap_TempValue[(string)item["id"]] = new string[] { (string)item["value"], (string)item["displayValue"], (string)temp_alias };
                    } else
                    {
                        paramMap_TempValue[(string)item["id"]] = new string[] { (string)item["value"], (string)item["displayValue"] };
                    }
                }
            }
            if (!String.IsNullOrEmpty(value))
            {
                Dictionary<String, JToken> paramMap_Value = JsonConvert.DeserializeObject<Dictionary<String, JToken>>(value);
                if (paramMap_Value != null)
                {
                    foreach (var paramEntry in paramMap_Value)
                    {
                        // isDefault is compared case-insensitively as text. Entries whose value is
                        // true leave the output parameter's values in place.
                        if (paramEntry.Value["isDefault"].ToString().ToLower() == "false")
                        {
                            // Example: output parameter p1 has alias "region", and a non-default
                            // entry with alias "region" and paramId p9 replaces p1 with p9 and the
                            // entry's values.
                            var tempValues = (from p in paramMap_TempValue where p.Value.Length > 2 && (String)p.Value[2] == (String)paramEntry.Value["alias"] select p);
                            if (tempValues != null && tempValues.Count() > 0)
                            {
                                // The keys are copied to a list before removing them, so the lazy
                                // query is not enumerated while the dictionary changes.
                                var reamveIds = tempValues.Select(p => p.Key).ToList();
                                foreach (var item in reamveIds)
                                {
                                    paramMap_TempValue.Remove(item);
                                }
                            }
                            paramMap_TempValue[paramEntry.Value["paramId"].ToString()] = new string[] 
                            {
                                    (String)paramEntry.Value["values"]["value"],
                                    (String)paramEntry.Value["values"]["displayValue"],
                                    (String)paramEntry.Value["alias"]
                            };
                        }
                    }
                }
            }
            return paramMap_TempValue;
        }
    }
}
