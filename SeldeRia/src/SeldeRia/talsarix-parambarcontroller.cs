/*
 * Keeps a report's page and parameter settings in memory and moves them to and from a settings XML
 * string stored with an Excel workbook, using ReportHelper.GetSettingsXml and SetSettingsXml.
 * PageConfig.Read parses that string into the properties, taking attributes from the Params,
 * Paging, PageLayout, PageSetting, Print and ExcelImport elements. Write loads the current string,
 * then adds, updates or removes those same elements and attributes to match the property values,
 * and stores the result back. WriteParamLayout runs Write and then reloads the saved string to set
 * the ParamLayout alignment on top of Write's output. Watermark settings travel as a camel-case
 * JSON attribute, and per-sheet title margins travel as XmlSerializer output of TitleFixed lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using SeldeRia.Helper;

namespace SeldeRia
{
    /// <summary>
    /// Defaults come from the constructor. Read only overwrites a property when it finds the
    /// matching element or attribute, so a setting missing from the XML keeps whatever value the
    /// object already held.
    /// </summary>
    public class PageConfig
    {
        /// <summary>
        /// Site页面自动刷新，默认为auto
        /// </summary>
        public AutoRefreshType AutoRefresh
        {
            get; set;
        }

        /// <summary>
        /// Stored in the openRefresh attribute as the enum name and parsed back after upper-casing.
        /// NORMAL is stored by removing the attribute.
        /// </summary>
        public OpenRefreshType OpenRefresh
        {
            get; set;
        }

        public bool PrintCharts
        {
            get; set;
        }

        /// <summary>
        /// GroupReport, ListReport and ExcelReport work as one three-way choice. Read sets exactly
        /// one of them from reportType. Write checks GroupReport first, then ListReport, and writes
        /// EXCEL when both are false.
        /// </summary>
        public bool GroupReport
        {
            get; set;
        }

        public bool ListReport
        {
            get; set;
        }
        public bool ExcelReport
        {
            get; set;
        }

        /// <summary>
        /// Maps a sheet name to the region strings listed under its SheetRegion element. It stays
        /// null until Read finds at least one SheetRegion.
        /// </summary>
        public Dictionary<string, List<string>> Regions
        {
            get; set;
        }

        /// <summary>
        /// Same shape and round trip as Regions, stored under SheetHideRegion elements instead.
        /// </summary>
        public Dictionary<string, List<string>> HideRegions
        {
            get; set;
        }

        /// <summary>
        /// -1 means not set. Write stores the value only when it is above zero, so 0 reads back as
        /// -1.
        /// </summary>
        public int RowsPerPage
        {
            get; set;
        }

        /// <summary>
        /// -1 means not set. Unlike RowsPerPage, Write keeps 0, so every value from 0 upward
        /// survives a save and reload.
        /// </summary>
        public int GetRowsCount
        {
            get; set;
        }

        /// <summary>
        /// Has three states. 0 removes the Paging element, 1 writes it without the c attribute, and
        /// 2 writes it with c="true". Read yields 1 or 2 whenever the element exists and leaves the
        /// value unchanged when it does not.
        /// </summary>
        public int Paging
        {
            get; set;
        }

        public bool AlignCenter
        {
            get; set;
        }

        /// <summary>
        /// SYSTEM is stored by removing the autoSize attribute. Any other value is written as the
        /// lower-case enum name and parsed back after upper-casing.
        /// </summary>
        public AutoSizeType AutoSize
        {
            get; set;
        }

        /// <summary>
        /// Round-trips through the pcAutoSize attribute under the same rules as AutoSize.
        /// </summary>
        public AutoSizeType PCAutoSize
        {
            get; set;
        }

        /// <summary>
        /// Write stores userOP="true" only when GroupReport is also set and drops the attribute
        /// otherwise. For list or Excel reports the flag is therefore lost after a save and reload.
        /// </summary>
        public bool UserOperation
        {
            get; set;
        }

        /// <summary>
        /// A null or empty value removes pngShapes. Read returns an empty string, not null, when
        /// the attribute is missing.
        /// </summary>
        public string PngShapes
        {
            get; set;
        }

        /// <summary>
        /// 固定图形位置
        /// </summary>
        public bool FixedPositions
        {
            // Read clears this when GraphicsFixedPosition is absent but never sets it to true.
            // When the attribute is present, the value stays as it was, which is true for a
            // freshly constructed object.
            get; set;
        }

        /// <summary>
        /// excel表格中文字符变为word时行高精确显示，默认为false行高不精确显示
        /// </summary>
        public bool WordRowHeighExactly
        {
            // Kept in a separate Print element that exists only while this is true.
            get; set;
        }

        public string ExcelImport
        {
            // Null removes the ExcelImport element. Any other value, including an empty string, is
            // kept as its id attribute.
            get; set;
        }

        /// <summary>
        /// 图形字体大小自适应
        /// </summary>
        public bool GraphicFontSize
        {
            // Written on PageSetting as "auto" or "fix". Read treats only "fix" as false.
            get; set;
        }


        /// <summary>
        /// 背景图片大小
        /// </summary>
        public string backGroundImageSize
        {
            // A null or empty value removes the backGroundImageSize attribute.
            get; set;
        }

        /// <summary>
        /// 水印配置
        /// </summary>
        public WaterMarkSetting WaterMark
        {
            // Round-trips as JSON in the waterMark attribute. Null removes the attribute, and
            // Write omits null members from the JSON.
            get; set;
        }

        /// <summary>
        /// Toolbar and sheet-tab colour strings. GetToolBar reads them and SetToolBar writes them
        /// under the same attribute names, with an empty value meaning the attribute is absent.
        /// </summary>
        public string ToolBarColor { get; set; }
        public string ToolBarColorT { get; set; }
        public string ToolBarFontColor { get; set; }
        public string SheetNameColor { get; set; }
        public string SheetNameHonorColor { get; set; }
        public string SheetBackGround { get; set; }
        public string SheetBackGroundT { get; set; }
        public string SheetBackGroundHonor { get; set; }
        public string SheetBackGroundHonorT { get; set; }
        public string SheetBorderBottomColor { get; set; }
        public string SheetBorderBottomHonorColor { get; set; }

        /// <summary>
        /// Holds serialized TitleFixed elements inside TitleFixeds. Becomes an empty list when
        /// PageSetting has no TitleFixeds, and stays as it was when the document has no PageSetting
        /// at all.
        /// </summary>
        public List<TitleFixed> TitleFixedSettings
        {
            get; set;
        }

        /// <summary>
        /// Unlike the other string settings, null and empty differ here. Null removes svgEcharts,
        /// while an empty string is written and read back as an empty attribute.
        /// </summary>
        public string SvgEcharts { get; set; }

        /// <summary>
        /// Sets the values Write treats as nothing to store for most settings, such as SYSTEM
        /// sizing, -1 row counts and Paging 0. ListReport, ExcelReport, OpenRefresh and the string
        /// settings start at their type defaults.
        /// </summary>
        public PageConfig()
        {
            AutoRefresh = AutoRefreshType.AUTO;
            Paging = 0;
            AlignCenter = false;
            AutoSize = AutoSizeType.SYSTEM;
            PCAutoSize = AutoSizeType.SYSTEM;
            PrintCharts = true;
            GroupReport = true;
            RowsPerPage = -1;
            GetRowsCount = -1;
            FixedPositions = true;
        }

        /// <summary>
        /// GetAttribute returns an empty string for a missing attribute, so colours absent from the
        /// XML become empty rather than null. SetToolBar treats empty and null alike.
        /// </summary>
        private void GetToolBar(XmlElement pageSetting)
        {
            ToolBarColor = pageSetting.GetAttribute("toolBarColor");
            ToolBarColorT = pageSetting.GetAttribute("toolBarColorT");
            ToolBarFontColor = pageSetting.GetAttribute("toolBarFontColor");
            SheetNameColor = pageSetting.GetAttribute("sheetNameColor");
            SheetNameHonorColor = pageSetting.GetAttribute("sheetNameHonorColor");
            SheetBackGround = pageSetting.GetAttribute("sheetBackGround");
            SheetBackGroundT = pageSetting.GetAttribute("sheetBackGroundT");
            SheetBackGroundHonor = pageSetting.GetAttribute("sheetBackGroundHonor");
            SheetBackGroundHonorT = pageSetting.GetAttribute("sheetBackGroundHonorT");
            SheetBorderBottomColor = pageSetting.GetAttribute("sheetBorderBottomColor");
            SheetBorderBottomHonorColor = pageSetting.GetAttribute("sheetBorderBottomHonorColor");
        }

        /// <summary>
        /// When the stored string equals ReportHelper.DefaultSettingsXml, nothing is parsed and
        /// only GraphicFontSize is reset to true. Malformed XML, an unknown enum name or a
        /// non-numeric row count throws from LoadXml, Enum.Parse or int.Parse and leaves the object
        /// partly updated.
        /// </summary>
        public void Read(NetOffice.ExcelApi.Workbook Wb)
        {
            var settings = ReportHelper.GetSettingsXml(Wb);
            this.GraphicFontSize = true;

            if (settings != ReportHelper.DefaultSettingsXml)
            {
                var dom = new XmlDocument();
                // Setting the resolver to null stops LoadXml from fetching external DTDs or
                // entities referenced by the stored string.
                dom.XmlResolver = null;
                dom.LoadXml(settings);
                // Queries starting with "//" search the whole document, so the first element with
                // each name is used wherever it sits.
                var preNode = dom.SelectSingleNode("//Params");
                if (preNode is XmlElement newPageSetting)
                {
                    var autoRefresh = newPageSetting.GetAttribute("autoRefresh");
                    // Any value other than "false" or "ajax", including a missing attribute, means
                    // AUTO. Write stores AUTO as "true".
                    if (autoRefresh == "false") this.AutoRefresh = AutoRefreshType.MANUAL;
                    else if (autoRefresh == "ajax") this.AutoRefresh = AutoRefreshType.AJAX;
                    else this.AutoRefresh = AutoRefreshType.AUTO;

                    // Only "fix" on Params turns font-size adaptation off at this point. The
                    // PageSetting check further down overrides this whenever PageSetting exists.
                    var GraphicFontSize = newPageSetting.GetAttribute("GraphicFontSize");
                    if (GraphicFontSize != null && GraphicFontSize == "fix")
                    {
                        this.GraphicFontSize = false;
                    }
                }

                var preNode2 = dom.SelectSingleNode("//Paging");
                if (preNode2 is XmlElement newPageSetting2)
                {
                    var attrC = newPageSetting2.Attributes["c"];
                    // Example: <Paging c="true"/> gives 2, while <Paging/> or any other value of c
                    // gives 1.
                    this.Paging = (attrC != null && attrC.Value == "true") ? 2 : 1;
                }
                var preNode3 = dom.SelectSingleNode("//PageLayout");
                if (preNode3 is XmlElement newPageSetting3)
                {
                    this.AlignCenter = newPageSetting3.GetAttribute("align") == "center";
                }

                var preNode4 = dom.SelectSingleNode("//PageSetting");
                if (preNode4 is XmlElement pageSetting)
                {
                    //autoSize,pcAutoSize
                    var autoSize = pageSetting.GetAttribute("autoSize");
                    if (!string.IsNullOrEmpty(autoSize))
                    {
                        // The stored lower-case name is upper-cased to match the enum member. An
                        // unknown name throws ArgumentException.
                        this.AutoSize = (AutoSizeType)Enum.Parse(typeof(AutoSizeType), autoSize.ToUpper());
                    }
                    var pcAutoSize = pageSetting.GetAttribute("pcAutoSize");
                    if (!string.IsNullOrEmpty(pcAutoSize))
                    {
                        this.PCAutoSize = (AutoSizeType)Enum.Parse(typeof(AutoSizeType), pcAutoSize.ToUpper());
                    }

                    //userOP
                    var userOP = pageSetting.GetAttribute("userOP");
                    this.UserOperation = (userOP == "true");

                    //pngShapes
                    this.PngShapes = pageSetting.GetAttribute("pngShapes");

                    // svgEcharts
                    if (!pageSetting.HasAttribute("svgEcharts"))
                        this.SvgEcharts = null;
                    else
                        this.SvgEcharts = pageSetting.GetAttribute("svgEcharts");

                    if (!pageSetting.HasAttribute("GraphicsFixedPosition"))
                    {
                        this.FixedPositions = false;
                    }

                    var openRefresh = pageSetting.GetAttribute("openRefresh");
                    if (!string.IsNullOrEmpty(openRefresh))
                    {
                        this.OpenRefresh = (OpenRefreshType)Enum.Parse(typeof(OpenRefreshType), openRefresh.ToUpper());
                    }

                    var printCharts = pageSetting.GetAttribute("printCharts");
                    // Only the literal "false" turns chart printing off. A missing attribute reads
                    // as true.
                    this.PrintCharts = (printCharts != "false");

                    var reportType = pageSetting.GetAttribute("reportType");
                    if (reportType == "LIST")
                    {
                        this.GroupReport = false;
                        this.ListReport = true;
                        this.ExcelReport = false;
                    }
                    else if (reportType == "EXCEL")
                    {
                        this.GroupReport = false;
                        this.ListReport = false;
                        this.ExcelReport = true;
                    }
                    else
                    {
                        this.GroupReport = true;
                        this.ListReport = false;
                        this.ExcelReport = false;
                    }

                    var rowsPerPage = pageSetting.GetAttribute("rowsPerPage");
                    // A value of "25" gives 25, and an empty or missing attribute gives -1.
                    // int.Parse throws on text such as "abc".
                    RowsPerPage = string.IsNullOrEmpty(rowsPerPage) ? -1 : int.Parse(rowsPerPage);
                    var getRowsCount = pageSetting.GetAttribute("getRowsCount");
                    GetRowsCount = string.IsNullOrEmpty(getRowsCount) ? -1 : int.Parse(getRowsCount);

                    GetToolBar(pageSetting);
                    backGroundImageSize = pageSetting.GetAttribute("backGroundImageSize");
                    var waterMark = pageSetting.GetAttribute("waterMark");
                    if (!string.IsNullOrEmpty(waterMark))
                    {
                        // Uses the same camel-case contract resolver that Write uses to serialize
                        // the watermark.
                        WaterMark = Newtonsoft.Json.JsonConvert.DeserializeObject<WaterMarkSetting>(waterMark, new Newtonsoft.Json.JsonSerializerSettings
                        {
                            ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver()
                        });
                    }

                    //RegionSettings
                    var sheetRegions = pageSetting.GetElementsByTagName("SheetRegion");
                    // GetElementsByTagName searches all descendants, so nested SheetRegion
                    // elements are collected too. A repeated sheet name replaces the earlier list,
                    // so the last one wins.
                    if (sheetRegions.Count > 0)
                    {
                        Regions = new Dictionary<string, List<string>>();
                        foreach (XmlElement one in sheetRegions)
                        {
                            var regionList = new List<string>();
                            Regions[one.GetAttribute("name")] = regionList;
                            var regionSubNodes = one.GetElementsByTagName("Region");
                            foreach (XmlElement v in regionSubNodes)
                            {
                                regionList.Add(v.GetAttribute("region"));
                            }
                        }
                    }

                    //RegionHideSettings
                    var sheetHideRegions = pageSetting.GetElementsByTagName("SheetHideRegion");
                    // Parsed exactly like SheetRegion, but into HideRegions.
                    if (sheetHideRegions.Count > 0)
                    {
                        HideRegions = new Dictionary<string, List<string>>();
                        foreach (XmlElement one in sheetHideRegions)
                        {
                            var regionList = new List<string>();
                            HideRegions[one.GetAttribute("name")] = regionList;
                            var regionSubNodes = one.GetElementsByTagName("Region");
                            foreach (XmlElement v in regionSubNodes)
                            {
                                regionList.Add(v.GetAttribute("region"));
                            }
                        }
                    }

                    // This overrides the value taken from Params. When PageSetting exists, its own
                    // attribute alone decides the result, and a missing attribute means true.
                    var fontSize = pageSetting.GetAttribute("GraphicFontSize");
                    if (fontSize != null  && fontSize == "fix")
                    {
                        GraphicFontSize = false;
                    }
                    else
                    {
                        GraphicFontSize = true;
                    }
                    //HeaderFooter
                    ReadHeaderFooter(pageSetting);
                }

                var preNode5 = dom.SelectSingleNode("//Print");
                if (preNode5 is XmlElement pageSetting2)
                {
                    if (pageSetting2 != null)
                    {
                        var wordRowHeighExactly = false;
                        // bool.TryParse ignores case and leaves false on a missing or invalid
                        // value, so the "True" that Write stores reads back as true.
                        bool.TryParse(pageSetting2.GetAttribute("wordRowHeighExactly"), out wordRowHeighExactly);
                        this.WordRowHeighExactly = wordRowHeighExactly;
                    }
                }
                var preNode6 = dom.SelectSingleNode("//ExcelImport");
                if (preNode6 is XmlElement pageSetting3)
                {
                    if (pageSetting3 != null)
                    {
                        // A missing id yields an empty string, not null, so the next Write keeps
                        // the ExcelImport element.
                        this.ExcelImport = pageSetting3.GetAttribute("id");
                    }
                }
            }
        }

        /// <summary>
        /// Write saves first, so the reload here sees its output, and this method only adds the
        /// ParamLayout align attribute. If ParamLayout is missing, it is created under the root.
        /// Write itself never reads or removes ParamLayout.
        /// </summary>
        public void WriteParamLayout(NetOffice.ExcelApi.Workbook Wb, string json, ResObject[] hiddenParam, ParamLayoutForm.BindParam[] bindParams, string paramLayoutAlign)
        {
            Write(Wb, json, hiddenParam, bindParams);
            var settings = ReportHelper.GetSettingsXml(Wb);

            var dom = new XmlDocument();
            dom.XmlResolver = null;
            dom.LoadXml(settings);
            var params1 = dom.SelectSingleNode("//ParamLayout") as XmlElement;
            if (params1 == null)
            {
                params1 = dom.CreateElement("ParamLayout");
                dom.DocumentElement.AppendChild(params1);
            }
            params1.SetAttribute("align", paramLayoutAlign);

            ReportHelper.SetSettingsXml(Wb, dom.InnerXml);
        }

        /// <summary>
        /// Merges the property values into the workbook's existing settings XML. Elements it does
        /// not manage are kept, and the ones it manages are created, overwritten or removed to
        /// mirror these properties. When json is null, Layout, Hidden and Binds are left untouched.
        /// Otherwise they are rebuilt from json, hiddenParam and bindParams.
        /// </summary>
        public void Write(NetOffice.ExcelApi.Workbook Wb, string json, ResObject[] hiddenParam, ParamLayoutForm.BindParam[] bindParams)
        {
            string settings = ReportHelper.GetSettingsXml(Wb);

            var dom = new XmlDocument();
            dom.XmlResolver = null;
            dom.LoadXml(settings);
            var params1 = dom.SelectSingleNode("//Params") as XmlElement;
            if (params1 == null)
            {
                params1 = dom.CreateElement("Params");
                // New top-level elements are appended under the document element, so the stored
                // string must already have a root element.
                dom.DocumentElement.AppendChild(params1);
            }
            if (AutoRefresh == AutoRefreshType.AUTO)
            {
                params1.SetAttribute("autoRefresh", "true");
            }
            else if (AutoRefresh == AutoRefreshType.MANUAL)
            {
                params1.SetAttribute("autoRefresh", "false");
            }
            else
            {
                params1.SetAttribute("autoRefresh", "ajax");
            }

            if (json != null)
            {
                // Although the query is called on params1, a "//" query searches the whole
                // document, so an existing Layout anywhere is reused.
                var layout = params1.SelectSingleNode("//Layout") as XmlElement;
                if (layout == null)
                {
                    layout = dom.CreateElement("Layout");
                    params1.AppendChild(layout);
                }
                // RemoveAll clears both child nodes and attributes, leaving the Layout holding
                // only the new json text.
                layout.RemoveAll();
                layout.AppendChild(dom.CreateTextNode(json));

                if (hiddenParam.Length > 0)
                {
                    var hiddendNode = params1.SelectSingleNode("//Hidden") as XmlElement;
                    if (hiddendNode == null)
                    {
                        hiddendNode = dom.CreateElement("Hidden");
                        params1.AppendChild(hiddendNode);
                    }
                    else
                    {
                        hiddendNode.RemoveAll();
                    }
                    // Hidden stores a flat JSON array alternating Id and Alias. Two hidden
                    // parameters give [id1,alias1,id2,alias2].
                    var arr = new Newtonsoft.Json.Linq.JArray();
                    foreach (var one in hiddenParam)
                    {
                        arr.Add(one.Id);
                        arr.Add(one.Alias);
                    }
                    hiddendNode.AppendChild(hiddendNode.OwnerDocument.CreateTextNode(arr.ToString(Newtonsoft.Json.Formatting.None)));
                }
                else
                {
                    // An empty hiddenParam array deletes the Hidden element rather than storing an
                    // empty array.
                    var hiddendNode = params1.SelectSingleNode("//Hidden") as XmlElement;
                    if (hiddendNode != null)
                        hiddendNode.ParentNode.RemoveChild(hiddendNode);
                }

                if (bindParams != null && bindParams.Length > 0)
                {
                    var bindsNode = params1.SelectSingleNode("//Binds") as XmlElement;
                    if (bindsNode == null)
                    {
                        bindsNode = dom.CreateElement("Binds");
                        params1.AppendChild(bindsNode);
                    }
                    else
                    {
                        bindsNode.RemoveAll();
                    }
                    // Each Bind records id, alias, name and cell. The visible attribute is written
                    // only as "false", so a missing attribute means visible.
                    foreach (var one in bindParams)
                    {
                        var bindNode = dom.CreateElement("Bind");
                        bindNode.SetAttribute("id", one.Id);
                        bindNode.SetAttribute("alias", one.Alias);
                        bindNode.SetAttribute("name", one.Name);
                        bindNode.SetAttribute("cell", one.Cell);
                        if (!one.Visible)
                        {
                            bindNode.SetAttribute("visible", "false");
                        }
                        bindsNode.AppendChild(bindNode);
                    }
                }
                else
                {
                    // Null or empty bindParams removes the Binds element.
                    var bindsNode = params1.SelectSingleNode("//Binds") as XmlElement;
                    if (bindsNode != null)
                        bindsNode.ParentNode.RemoveChild(bindsNode);
                }
            }

            if (this.Paging > 0)
            {
                // 分页
                var preNode = dom.SelectSingleNode("//Paging");
                XmlElement pageSetting = preNode as XmlElement;
                if (pageSetting == null)
                {
                    pageSetting = dom.CreateElement("Paging");
                    dom.DocumentElement.AppendChild(pageSetting);
                }
                if (this.Paging == 2)
                {
                    pageSetting.SetAttribute("c", "true");
                }
                else
                {
                    pageSetting.RemoveAttribute("c");
                }
            }
            else
            {
                var preNode = dom.SelectSingleNode("//Paging");
                if (preNode != null)
                    preNode.ParentNode.RemoveChild(preNode);
            }

            // An Excel report always keeps a Paging element without c, even when the block above
            // just removed the element for Paging 0 or set c for Paging 2. For example,
            // ExcelReport with Paging 2 stores <Paging/>, which reads back as 1.
            if (ExcelReport)
            {
                var preNode = dom.SelectSingleNode("//Paging");
                XmlElement pageSetting = preNode as XmlElement;
                if (pageSetting == null)
                {
                    pageSetting = dom.CreateElement("Paging");
                    dom.DocumentElement.AppendChild(pageSetting);
                }
                pageSetting.RemoveAttribute("c");
            }

            // When the page is not centred, PageLayout is deleted entirely, together with any
            // other attributes it carried.
            if (AlignCenter)
            {
                var preNode = dom.SelectSingleNode("//PageLayout");
                if (preNode is XmlElement pageSetting)
                {
                    pageSetting.SetAttribute("align", "center");
                }
                else
                {
                    pageSetting = dom.CreateElement("PageLayout");
                    dom.DocumentElement.AppendChild(pageSetting);
                    pageSetting.SetAttribute("align", "center");
                }
            }
            else
            {
                var preNode = dom.SelectSingleNode("//PageLayout");
                if (preNode != null)
                    preNode.ParentNode.RemoveChild(preNode);
            }

            // PageSetting is always created, so this element exists after any Write.
            var pageSetting4 = dom.SelectSingleNode("//PageSetting") as XmlElement;
            if (pageSetting4 == null)
            {
                pageSetting4 = dom.CreateElement("PageSetting");
                dom.DocumentElement.AppendChild(pageSetting4);
            }

            if (AutoSize == AutoSizeType.SYSTEM)
            {
                pageSetting4.RemoveAttribute("autoSize");
            }
            else
            {
                pageSetting4.SetAttribute("autoSize", AutoSize.ToString().ToLower());
            }
            if (PCAutoSize == AutoSizeType.SYSTEM)
            {
                pageSetting4.RemoveAttribute("pcAutoSize");
            }
            else
            {
                pageSetting4.SetAttribute("pcAutoSize", PCAutoSize.ToString().ToLower());
            }

            if (FixedPositions)
            {
                pageSetting4.SetAttribute("GraphicsFixedPosition", "true");
            }
            else
            {
                pageSetting4.RemoveAttribute("GraphicsFixedPosition");
            }

            if (PrintCharts)
            {
                pageSetting4.RemoveAttribute("printCharts");
            }
            else
            {
                pageSetting4.SetAttribute("printCharts", "false");
            }

            if (GroupReport)
            {
                pageSetting4.RemoveAttribute("reportType");
            }
            else if (ListReport)
            {
                pageSetting4.SetAttribute("reportType", "LIST");
            }
            else
            {
                pageSetting4.SetAttribute("reportType", "EXCEL");
            }

            if (RowsPerPage > 0)
            {
                pageSetting4.SetAttribute("rowsPerPage", RowsPerPage.ToString());
            }
            else
            {
                pageSetting4.RemoveAttribute("rowsPerPage");
            }
            if (GetRowsCount >= 0)
            {
                pageSetting4.SetAttribute("getRowsCount", GetRowsCount.ToString());
            }
            else
            {
                pageSetting4.RemoveAttribute("getRowsCount");
            }

            if (OpenRefresh != OpenRefreshType.NORMAL)
            {
                pageSetting4.SetAttribute("openRefresh", OpenRefresh.ToString());
            }
            else
            {
                pageSetting4.RemoveAttribute("openRefresh");
            }

            if (UserOperation && GroupReport)
            {
                pageSetting4.SetAttribute("userOP", "true");
            }
            else if (pageSetting4.HasAttribute("userOP"))
            {
                pageSetting4.RemoveAttribute("userOP");
            }

            if (!string.IsNullOrEmpty(PngShapes))
            {
                pageSetting4.SetAttribute("pngShapes", PngShapes);
            }
            else
            {
                pageSetting4.RemoveAttribute("pngShapes");
            }

            if (SvgEcharts == null)
            {
                pageSetting4.RemoveAttribute("svgEcharts");
            }
            else
            {
                pageSetting4.SetAttribute("svgEcharts", SvgEcharts);
            }

            
            // Both helpers edit pageSetting4 in place.
            SetToolBar(ref pageSetting4);
            SetHeaderFooter(pageSetting4, dom);

            if (!string.IsNullOrEmpty(backGroundImageSize))
            {
                pageSetting4.SetAttribute("backGroundImageSize", backGroundImageSize);
            }
            else
            {
                pageSetting4.RemoveAttribute("backGroundImageSize");
            }

            if (WaterMark!=null)
            {
                pageSetting4.SetAttribute("waterMark", Newtonsoft.Json.JsonConvert.SerializeObject(WaterMark, new Newtonsoft.Json.JsonSerializerSettings
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver()
                }));
            }
            else
            {
                pageSetting4.RemoveAttribute("waterMark");
            }

            // SheetRegion
            var oldRegionList = pageSetting4.GetElementsByTagName("SheetRegion");
            // GetElementsByTagName returns a live list that shrinks as nodes are removed, so the
            // loop walks it from the end to reach every entry.
            for (var i = oldRegionList.Count - 1; i >= 0; i--)
            {
                pageSetting4.RemoveChild(oldRegionList[i]);
            }
            if (Regions != null && Regions.Count > 0)
            {
                foreach (var one in Regions)
                {
                    // Indexing Worksheets by name throws COMException when no sheet has that name.
                    // Such entries are skipped, so regions for sheets missing from the workbook
                    // are dropped on save.
                    try
                    {
                        var sheet = Wb.Worksheets[one.Key];
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        continue;
                    }

                    var oneNode = dom.CreateElement("SheetRegion");
                    pageSetting4.AppendChild(oneNode);
                    oneNode.SetAttribute("name", one.Key);
                    foreach (var one2 in one.Value)
                    {
                        var subNode = dom.CreateElement("Region");
                        oneNode.AppendChild(subNode);
                        subNode.SetAttribute("region", one2);
                    }
                }
            }

            //SheetHideRegion
            var oldHideRegionList = pageSetting4.GetElementsByTagName("SheetHideRegion");
            // Old SheetHideRegion entries are cleared the same backward way before the current
            // HideRegions are written.
            for (var i = oldHideRegionList.Count - 1; i >= 0; i--)
            {
                pageSetting4.RemoveChild(oldHideRegionList[i]);
            }
            if (HideRegions != null && HideRegions.Count > 0)
            {
                foreach (var one in HideRegions)
                {
                    try
                    {
                        var sheet = Wb.Worksheets[one.Key];
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        continue;
                    }

                    var oneNode = dom.CreateElement("SheetHideRegion");
                    pageSetting4.AppendChild(oneNode);
                    oneNode.SetAttribute("name", one.Key);
                    foreach (var one2 in one.Value)
                    {
                        var subNode = dom.CreateElement("Region");
                        oneNode.AppendChild(subNode);
                        subNode.SetAttribute("region", one2);
                    }
                }
            }

            // Always written, so a saved document carries "auto" or "fix" even when the document
            // read earlier had neither.
            if (GraphicFontSize)
            {
                pageSetting4.SetAttribute("GraphicFontSize", "auto");
            }
            else
            {
                pageSetting4.SetAttribute("GraphicFontSize", "fix");
            }

            // Print is created, updated or removed so that it exists only while
            // WordRowHeighExactly is true. bool.ToString writes "True".
            var pageSetting5 = dom.SelectSingleNode("//Print") as XmlElement;
            if (pageSetting5 == null)
            {
                if (WordRowHeighExactly)
                {
                    pageSetting5 = dom.CreateElement("Print");
                    dom.DocumentElement.AppendChild(pageSetting5);
                    pageSetting5.SetAttribute("wordRowHeighExactly", WordRowHeighExactly.ToString());
                }
            }
            else if (!WordRowHeighExactly)
            {
                pageSetting5.ParentNode.RemoveChild(pageSetting5);
            }
            else
            {
                pageSetting5.SetAttribute("wordRowHeighExactly", WordRowHeighExactly.ToString());
            }
            var pageSetting6 = dom.SelectSingleNode("//ExcelImport") as XmlElement;
            if (pageSetting6 == null)
            {
                if (ExcelImport != null)
                {
                    pageSetting6 = dom.CreateElement("ExcelImport");
                    dom.DocumentElement.AppendChild(pageSetting6);
                    pageSetting6.SetAttribute("id", ExcelImport);
                }
            }
            else if (ExcelImport == null)
            {
                pageSetting6.ParentNode.RemoveChild(pageSetting6);
            }
            else
            {
                pageSetting6.SetAttribute("id", ExcelImport);
            }
            // Nothing reaches the workbook until this call, so an exception earlier in Write
            // leaves the stored settings unchanged.
            ReportHelper.SetSettingsXml(Wb, dom.InnerXml);
        }

        /// <summary>
        /// Writes each colour when it is non-empty and removes the attribute otherwise, so clearing
        /// a property in code also clears it in the stored XML.
        /// </summary>
        private void SetToolBar(ref XmlElement pageSetting)
        {
            if (this.ToolBarColor != null && this.ToolBarColor != "")
            {
                pageSetting.SetAttribute("toolBarColor", ToolBarColor);
            }
            else
            {
                pageSetting.RemoveAttribute("toolBarColor");
            }
            if (this.ToolBarColorT != null && this.ToolBarColorT != "")
            {
                pageSetting.SetAttribute("toolBarColorT", ToolBarColorT);
            }
            else
            {
                pageSetting.RemoveAttribute("toolBarColorT");
            }
            if (this.ToolBarFontColor != null && this.ToolBarFontColor != "")
            {
                pageSetting.SetAttribute("toolBarFontColor", ToolBarFontColor);
            }
            else
            {
                pageSetting.RemoveAttribute("toolBarFontColor");
            }
            if (this.SheetNameColor != null && this.SheetNameColor != "")
            {
                pageSetting.SetAttribute("sheetNameColor", SheetNameColor);
            }
            else
            {
                pageSetting.RemoveAttribute("sheetNameColor");
            }
            if (this.SheetNameHonorColor != null && this.SheetNameHonorColor != "")
            {
                pageSetting.SetAttribute("sheetNameHonorColor", SheetNameHonorColor);
            }
            else
            {
                pageSetting.RemoveAttribute("sheetNameHonorColor");
            }
            if (this.SheetBackGround != null && this.SheetBackGround != "")
            {
                pageSetting.SetAttribute("sheetBackGround", SheetBackGround);
            }
            else
            {
                pageSetting.RemoveAttribute("sheetBackGround");
            }
            if (this.SheetBackGroundT != null && this.SheetBackGroundT != "")
            {
                pageSetting.SetAttribute("sheetBackGroundT", SheetBackGroundT);
            }
            else
            {
                pageSetting.RemoveAttribute("sheetBackGroundT");
            }
            if (this.SheetBackGroundHonor != null && this.SheetBackGroundHonor != "")
            {
                pageSetting.SetAttribute("sheetBackGroundHonor", SheetBackGroundHonor);
            }
            else
            {
                pageSetting.RemoveAttribute("sheetBackGroundHonor");
            }
            if (this.SheetBackGroundHonorT != null && this.SheetBackGroundHonorT != "")
            {
                pageSetting.SetAttribute("sheetBackGroundHonorT", SheetBackGroundHonorT);
            }
            else
            {
                pageSetting.RemoveAttribute("sheetBackGroundHonorT");
            }
            if (this.SheetBorderBottomColor != null && this.SheetBorderBottomColor != "")
            {
                pageSetting.SetAttribute("sheetBorderBottomColor", SheetBorderBottomColor);
            }
            else
            {
                pageSetting.RemoveAttribute("sheetBorderBottomColor");
            }
            if (this.SheetBorderBottomHonorColor != null && this.SheetBorderBottomHonorColor != "")
            {
                pageSetting.SetAttribute("sheetBorderBottomHonorColor", SheetBorderBottomHonorColor);
            }
            else
            {
                pageSetting.RemoveAttribute("sheetBorderBottomHonorColor");
            }
        }

        /// <summary>
        /// Stores TitleFixedSettings inside a TitleFixeds element. A null or empty list empties an
        /// existing TitleFixeds but keeps the element. The "//" query finds an existing TitleFixeds
        /// anywhere in the document, while a new one is appended under pageSetting.
        /// </summary>
        private void SetHeaderFooter(XmlElement pageSetting, XmlDocument doc)
        {
            XmlNode titleFixeds = pageSetting.SelectSingleNode("//TitleFixeds");
            if (TitleFixedSettings == null || TitleFixedSettings.Count == 0)
            {
                if (titleFixeds != null)
                {
                    titleFixeds.RemoveAll();
                }
                return;
            }

            if (titleFixeds == null)
            {
                titleFixeds = doc.CreateElement("TitleFixeds");
                pageSetting.AppendChild(titleFixeds);
            }
            var sb = new StringBuilder();
            // XmlSerializer writes an ArrayOfTitleFixed root holding one TitleFixed element per
            // item, with each item's values as attributes.
            var xml = new System.Xml.Serialization.XmlSerializer(typeof(List<TitleFixed>));
            using (TextWriter writer = new StringWriter(sb))
            {
                xml.Serialize(writer, TitleFixedSettings);
            }

            string xmlStr = sb.ToString();
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xmlStr);

            // ChildNodes[0] is the XML declaration the serializer emits, so ChildNodes[1] is the
            // ArrayOfTitleFixed root. Only its children are copied, and TitleFixeds serves as
            // their wrapper.
            titleFixeds.InnerXml = xmlDocument.ChildNodes[1].InnerXml;
        }

        /// <summary>
        /// Reverses SetHeaderFooter. It wraps the children of TitleFixeds in the root element that
        /// XmlSerializer expects for List&lt;TitleFixed&gt;, then deserializes them.
        /// </summary>
        private void ReadHeaderFooter(XmlElement pageSetting)
        {
            XmlNode titleFixeds = pageSetting.SelectSingleNode("//TitleFixeds");
            if (titleFixeds == null)
            {
                TitleFixedSettings = new List<TitleFixed>();
                return;
            }

            //构建完整xml
            var sb = new StringBuilder();
            XmlDocument doc = new XmlDocument();
            // typeof(TitleFixed).Name is "TitleFixed", so the root becomes ArrayOfTitleFixed,
            // matching what the serializer produced on write.
            XmlElement xmlElement = doc.CreateElement("ArrayOf" + typeof(TitleFixed).Name);
            doc.AppendChild(xmlElement);
            xmlElement.InnerXml = titleFixeds.InnerXml;
            sb.Append(doc.OuterXml);

            var xml = new System.Xml.Serialization.XmlSerializer(typeof(List<TitleFixed>));
            using (TextReader reader = new StringReader(sb.ToString()))
            {
                TitleFixedSettings = (List<TitleFixed>)xml.Deserialize(reader);
            }
        }
    }

    /// <summary>
    /// Shape of the JSON kept in the waterMark attribute, with camel-case member names such as
    /// "useDefault" for UseDefault.
    /// </summary>
    public class WaterMarkSetting
    {
        public string Mode { get; set; }
        public string Type { get; set; }
        public bool UseDefault { get; set; }
        public string WaterMarkStrategy { get; set; }
        public WaterMarkBase WaterMarkBase { get; set; }
        public WaterMarkCharacters WaterMarkCharacters { get; set; }
        public string Picture { get; set; }
    }

    /// <summary>
    /// Spacing, size and rotation are kept as strings, so the JSON carries them without numeric
    /// parsing.
    /// </summary>
    public class WaterMarkBase
    {
        public string Xinterval { get; set; }
        public string Yinterval { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }
        public string Rotate { get; set; }
        public bool IsUseDefaultPositon { get; set; }
    }

    /// <summary>
    /// These are public fields rather than properties. Json.NET serializes public fields too, so
    /// they still appear in the watermark JSON.
    /// </summary>
    public class WaterMarkCharacters
    {
        public string Content;
        public string Font;
        public string FontFigure;
        public string FontSize;
        public string FontColor;
        public string Alpha;
    }

    /// <summary>
    /// Wraps a list of TitleFixed entries in a single object.
    /// </summary>
    public class TitleFixedSetting
    {
        public List<TitleFixed> TitleFixeds { get; set; }
    }

    /// <summary>
    /// Holds one sheet's title margins. The XmlAttribute markers make XmlSerializer store each
    /// value as an attribute of its TitleFixed element, for example &lt;TitleFixed SheetName="S"
    /// Top="1" /&gt;.
    /// </summary>
    public class TitleFixed : ICloneable
    {
        [XmlAttribute]
        public string SheetName { get; set; }
        [XmlAttribute]
        public string Top { get; set; }
        [XmlAttribute]
        public string Right { get; set; }
        [XmlAttribute]
        public string Bottom { get; set; }
        [XmlAttribute]
        public string Left { get; set; }

        /// <summary>
        /// Copies the five strings into a new instance. Because strings are immutable, changing the
        /// copy never affects the original.
        /// </summary>
        public object Clone()
        {
            TitleFixed titleFixed = new TitleFixed()
            {
                SheetName = this.SheetName,
                Top = this.Top,
                Right = this.Right,
                Bottom = this.Bottom,
                Left = this.Left,
            };
            return titleFixed;
        }
    }

}
