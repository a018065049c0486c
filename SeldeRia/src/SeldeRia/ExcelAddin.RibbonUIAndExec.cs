/*
 * Builds the add-in's Ribbon XML and runs the ribbon commands for parameter layout, page setup,
 * reset and execution of spreadsheet reports. GetCustomUI reads a per-culture XML resource, or
 * extension-supplied XML in its place, and adapts it to the host. For Office older than version 14
 * it swaps in the older schema; for each host it cuts out the marked sections meant only for the
 * other host. Execution goes from ExecExcel(bool) to its private overload, which exports through
 * SpreadSheetReportModuleService, opens the downloaded file as a new workbook and moves the
 * WorkbookBindData state from _manager onto it. The ActiveWorkbook property, _manager and the
 * ribbon (RibbionUi) are the state these methods share.
 */
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using NetOffice.ExcelApi.Tools;
using NetOffice.OfficeApi;
using NLog;
using NLog.Config;
using NLog.Targets;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeldeRia.Helper;
using SeldeRia.Module;
using SeldeRia.ParameterSetting;
using SeldeRia.Util;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using PelraVio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using WordAddInBase.Util;
using SeldeRia.FiledProperty;
using Talsarix.ExtensionWrapper.Models;
using Talsarix.ExtensionWrapper.Loader;
using Talsarix.ExtensionWrapper;
using HtmlAgilityPack;
using Process = System.Diagnostics.Process;

namespace SeldeRia
{
    public partial class ExcelAddin : NetOffice.ExcelApi.Tools.COMAddin, IExcelAddinInternal
    {
        #region CustomUI
        /// <summary>
        /// For each of title, label, screentip, supertip and description with a non-empty value,
        /// stores the text in _customUIDict under id plus "." plus the attribute name and points
        /// the element at the matching get callback; for example id "btnRun" with label "Run"
        /// stores "btnRun.label" → "Run" and sets getLabel="OnGetLabel". Only when createUI is true
        /// is the static attribute removed, so with false the element keeps both the text and the
        /// callback attribute.
        /// </summary>
        private void ParseElement(bool createUI, XmlElement n, string id)
        {
            string title = n.GetAttribute("title");
            if (!string.IsNullOrEmpty(title))
            {
                if (createUI)
                {
                    n.RemoveAttribute("title");
                }
                _customUIDict.Add(id + ".title", title);
                n.SetAttribute("getTitle", "OnGetTitle");
            }
            string tag = n.GetAttribute("label");
            if (!string.IsNullOrEmpty(tag))
            {
                if (createUI)
                {
                    n.RemoveAttribute("label");
                }
                _customUIDict.Add(id + ".label", tag);
                n.SetAttribute("getLabel", "OnGetLabel");
            }
            string screentip = n.GetAttribute("screentip");
            if (!string.IsNullOrEmpty(screentip))
            {
                if (createUI)
                {
                    n.RemoveAttribute("screentip");
                }
                _customUIDict.Add(id + ".screentip", screentip);
                n.SetAttribute("getScreentip", "OnGetScreentip");
            }
            string supertip = n.GetAttribute("supertip");
            if (!string.IsNullOrEmpty(supertip))
            {
                if (createUI)
                {
                    n.RemoveAttribute("supertip");
                }
                _customUIDict.Add(id + ".supertip", supertip);
                n.SetAttribute("getSupertip", "OnGetSupertip");
            }
            string description = n.GetAttribute("description");
            if (!string.IsNullOrEmpty(description))
            {
                if (createUI)
                {
                    n.RemoveAttribute("description");
                }
                _customUIDict.Add(id + ".description", description);
                n.SetAttribute("getDescription", "OnGetDescription");
            }
        }

        public override string GetCustomUI(string RibbonID)
        {
            // Any culture other than zh-CN switches to a culture-named file: "en-US" turns
            // "RibbonUI2013.xml" into "RibbonUI2013." + "en-US" + ".xml", that is
            // "RibbonUI2013.en-US.xml". A null Culture keeps the default file.
            string uiFile = "RibbonUI2013.xml";
            if (Culture != null && Culture.Name!= "zh-CN")
            {
                var lang = Culture.Name;
                uiFile = uiFile.Substring(0, uiFile.LastIndexOf('.')+1) + lang + ".xml";
            }
            try
            {
                var doc = new XmlDocument();

                // The resolved file is always read first, but non-empty XML from LoadRibbonUI (the
                // file plus extension contributions) replaces that text.
                uiFile = Talsarix.Core.ResourceService.GetFilePath(uiFile);
                string s = File.ReadAllText(uiFile, Encoding.UTF8);
                string xml =LoadRibbonUI(uiFile);
                if (!string.IsNullOrEmpty(xml))
                {
                    s = xml;
                }

                // Office versions below 14 only accept the 2006 customUI namespace, and that
                // schema has no contextMenus element, so the namespace is rewritten and the first
                // contextMenus block is cut out. WPS is left untouched here.
                if (ApplicationVersion < 14 && !isWps())
                {
                    s = s.Replace("http://schemas.microsoft.com/office/2009/07/customui", "http://schemas.microsoft.com/office/2006/01/customui");
                    int startIndex = s.IndexOf("<contextMenus>");
                    if (startIndex >= 0)
                    {
                        int endIndex = s.IndexOf("</contextMenus>", startIndex) + "</contextMenus>".Length;
                        s = s.Substring(0, startIndex) + s.Substring(endIndex);
                    }
                }
                // Removes each span from a "HideInWPS" marker up to the start of the next
                // "EndHideInWPS", keeping the end marker text. For example
                // a<!--HideInWPS-->b<!--EndHideInWPS-->c becomes a<!--EndHideInWPS-->c. The next
                // search starts past the end marker because "EndHideInWPS" itself contains
                // "HideInWPS".
                if (isWps())
                {
                    StringBuilder sb = new StringBuilder();
                    int start = 0;
                    int end = s.IndexOf("HideInWPS");
                    while (end >= 0)
                    {
                        sb.Append(s, start, end - start);
                        start = s.IndexOf("EndHideInWPS", end);
                        end = s.IndexOf("HideInWPS", start + "EndHideInWPS".Length);
                    }
                    sb.Append(s, start, s.Length - start);
                    s = sb.ToString();
                }
                else
                {
                    // Same cut as in the WPS branch, but with the HideInOffice / EndHideInOffice
                    // markers, for every host that is not WPS.
                    StringBuilder sb = new StringBuilder();
                    int start = 0;
                    int end = s.IndexOf("HideInOffice");
                    while (end >= 0)
                    {
                        sb.Append(s, start, end - start);
                        start = s.IndexOf("EndHideInOffice", end);
                        end = s.IndexOf("HideInOffice", start + "EndHideInOffice".Length);
                    }
                    sb.Append(s, start, s.Length - start);
                    s = sb.ToString();
                }
                // The strings are parsed with createUI false, so the static text attributes stay
                // in the returned XML alongside the callbacks.
                doc.LoadXml(s);
                ParseCustomUIStrings(doc, false);
                // Setting "AddinDebug=true" anywhere in the tag of the element with id
                // SeldeRia2007 turns AddinDebug on. Nothing here turns it off again.
                XmlElement root = doc.SelectSingleNode("//*[@id='SeldeRia2007']") as XmlElement;
                if (root != null)
                {
                    string tag = root.GetAttribute("tag");
                    if (tag != null)
                    {
                        if (tag.Contains("AddinDebug=true"))
                        {
                            AddinDebug = true;
                        }
                    }
                }

                return doc.OuterXml;
            }
            catch (Exception ex)
            {
                RaiseErrorHandlerMethod(NetOffice.Tools.ErrorMethodKind.GetCustomUI, ex);
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Hands the base file, the assembly path and the loaded extension infos to RibbonUILoader.
        /// GetCustomUI treats an empty RibbonUIXml as "use the file as read".
        /// </summary>
        private string LoadRibbonUI(string xmlFile)
        {
            RibbonUILoader ribbonUILoader = new RibbonUILoader(xmlFile, assemblyPath, extensionLoader.ExtentionInfos);
            ribbonUILoader.Load();
            return ribbonUILoader.RibbonUIXml;
        }
        #region 顶层类扩展点
        /// <summary>
        /// While savingWorkbook is set, every use of ActiveWorkbook in this class sees that
        /// workbook instead of Excel's active one.
        /// </summary>
        public NetOffice.ExcelApi.Workbook ActiveWorkbook
        {
            get
            {
                try
                {
                    if (savingWorkbook != null)
                        return savingWorkbook;
                    try
                    {
                        // _freeCOM is false only for the duration of the
                        // Application.ActiveWorkbook read. The finally block puts it back to true
                        // even when the read throws.
                        _freeCOM = false;
                        return Application.ActiveWorkbook;
                    }
                    finally
                    {
                        _freeCOM = true;
                    }
                }
                catch (Exception ex)
                {
                    // After logging, the read is tried once more, outside the flag handling. An
                    // exception from this second read reaches the caller.
                    NLog.LogManager.GetCurrentClassLogger().Error(ex);
                    return Application.ActiveWorkbook;
                }
            }
        }
        #endregion

        #region 用户交互
        /// <summary>
        /// Returns without showing anything when SheetHelper.CheckOverNormalRange rejects the
        /// active sheet.
        /// </summary>
        private void ParamLayout()
        {
            if (!SheetHelper.CheckOverNormalRange((Worksheet)Application.ActiveSheet))//检测是否超过excel最大范围
            {
                return;
            }
            try
            {
                using (ParamLayoutForm frm = new ParamLayoutForm())
                {
                    frm.Init(ActiveWorkbook, WebConnect);
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        // Null members are left out of the serialized layout JSON. That JSON goes
                        // to WriteParamLayout together with the hidden params, the bindings and
                        // the alignment the form collected.
                        string paramLayout = Newtonsoft.Json.JsonConvert.SerializeObject(frm.ParamLayout, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                        frm.PageConfig.WriteParamLayout(ActiveWorkbook, paramLayout, frm.HiddenParam, frm.BindParams, frm.ParamLayoutAlign);
                    }
                }
            }
            catch (COMException)
            {
                MessageBox.Show(StringResource.ShouldExitEditCell, StringResource.SystemTip);
            }
        }

        private void PageConfig()
        {
            WindowHelper.CheckCellEditing();
            CheckSheetPropertiesChanged();
            using (PageConfigForm frm = new PageConfigForm())
            {
                frm.Init(ActiveWorkbook);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    frm.PageConfig.Write(ActiveWorkbook, null, null, null);

                    // Reads back the settings that were just written, so the bind data follows the
                    // reportType that ended up stored. No PageSetting node means the bind data is
                    // left as it was.
                    string settingsXml = ReportHelper.GetSettingsXml(ActiveWorkbook);
                    XmlDocument d = new XmlDocument();
                    d.LoadXml(settingsXml);
                    XmlElement node = d.SelectSingleNode("//PageSetting") as XmlElement;
                    if (node != null)
                    {
                        WorkbookBindData data = _manager.Find(ActiveWorkbook);
                        // isForam records whether the report was LIST before the change. The
                        // reportType attribute then maps "LIST" to LIST, "EXCEL" to EXCEL with
                        // isExcelAnalysis on, and any other value to GROUP.
                        bool isForam = data.ReportType == ReportType.LIST;
                        bool isTitle = node.GetAttribute("reportType") == "LIST";
                        if (isTitle)
                        {
                            data.ReportType = ReportType.LIST;
                            data.isExcelAnalysis = false;
                        }
                        else if (node.GetAttribute("reportType") == "EXCEL")
                        {
                            data.ReportType = ReportType.EXCEL;
                            data.isExcelAnalysis = true;
                        }
                        else
                        {
                            data.ReportType = ReportType.GROUP;
                            data.isExcelAnalysis = false;
                        }
                        // Only a switch into or out of LIST refreshes the ribbon; a switch between
                        // EXCEL and GROUP does not. ConvertToListReport runs only when the new
                        // type is LIST.
                        if (isForam != isTitle)
                        {
                            //存在新老格式打印的切换，菜单与自助分析的菜单不同，需要刷新
                            RibbionUi.Invalidate();
                            if (isTitle)
                            {
                                ReportHelper.ConvertToListReport();
                            }
                            UpdateUIByCurrentSelection();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 重新设计-为了与电子表格保持一致，增加applyCharts 参数，根据设置保不保留图表
        /// </summary>
        /// <param name="applyCharts"></param>
        private void ResetExcel(bool applyCharts, bool fromRibbon = false)
        {
            WindowHelper.CheckCellEditing();
            // From the ribbon, an Excel-analysis workbook is cleared sheet by sheet instead of
            // reloaded. Events and screen updating are off during the clear and are restored in
            // finally, and the method returns without any of the reload prompts below.
            if (fromRibbon)
            {
                var data = _manager.Find(ActiveWorkbook);
                if (data.isExcelAnalysis)
                {
                    try
                    {
                        Application.EnableEvents = false;
                        Application.ScreenUpdating = false;
                        OperationLogHelper.addSpreadsheetReportDesignerLog(data.ReportId, "", OperationLogType.SPREAD_SHEET_REPORT_DESIGNER_CLEAR);
                        ExcelAnalysisHelper.ExcelAnalysisResetAllSheet(true);
                    }
                    finally
                    {
                        Application.ScreenUpdating = true;
                        Application.EnableEvents = true;
                    }
                    UpdateUIByCurrentSelection();
                    return;
                }
            }
            var bindData = _manager.Find(ActiveWorkbook);
            // The design id falls back to ReportId. With neither set there is nothing to reload
            // from, so the method does nothing.
            string designReportId = bindData.DesignReportId;
            if (string.IsNullOrEmpty(designReportId))
            {
                designReportId = bindData.ReportId;
            }
            if (string.IsNullOrEmpty(designReportId))
            {
                return;
            }

            // resetWithValue starts equal to applyCharts and decides what ResetResized keeps. In
            // the not-applyCharts path the prompts below can change it.
            bool resetWithValue = applyCharts;
            if (!applyCharts)
            {
                // No prompt when the workbook is saved and either has no DesignReportId or its
                // bind data is marked unsaved. In that case the reset runs with resetWithValue
                // false.
                if (ActiveWorkbook.Saved && (bindData.DesignReportId == null || !bindData.Saved))
                {

                }
                else if (isWps())
                {
                    // WPS only offers Yes/No: Yes reloads without values and No cancels.
                    var re = MessageBox.Show(SeldaRa.ExcelAddin_Reload_WPS, SeldaRa.ExcelAddin_Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (re != DialogResult.Yes)
                    {
                        return;
                    }
                    resetWithValue = false;

                }
                else
                {
                    // Excel offers Yes/No/Cancel. Yes reloads keeping values, No reloads without
                    // them, and Cancel or closing the box aborts.
                    var re = MessageBox.Show(SeldaRa.ExcelAddin_Reload, SeldaRa.ExcelAddin_Warning, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    switch (re)
                    {
                        case DialogResult.Yes:
                        case DialogResult.No:
                            {
                                resetWithValue = (re == DialogResult.Yes);
                                if (resetWithValue)
                                {
                                    applyCharts = true;
                                }
                            }
                            break;
                        default:
                            {
                                return;
                            }
                    }

                }
            }
            else
            {
                // With applyCharts set, the user is asked to confirm only if some worksheet holds
                // at least one chart object. The scan stops at the first sheet that has one.
                bool hasChart = false;
                foreach (NetOffice.ExcelApi.Worksheet worksheet in ActiveWorkbook.Worksheets)
                {
                    ChartObjects list = worksheet.ChartObjects() as ChartObjects;
                    if (list != null && list.Count > 0)
                    {
                        hasChart = true;
                        break;
                    }
                }
                if (hasChart)
                {
                    var re = MessageBox.Show(SeldaRa.ExcelAddin_ReloadAndApplyChart, SeldaRa.ExcelAddin_Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if(re != DialogResult.Yes)
                    {
                        return;
                    }
                }
            }
            // The temporary id "SSR_TMP" (set on result workbooks that have no design id) is
            // logged as an empty id.
            string id = designReportId == "SSR_TMP" ? "" : designReportId;
            OperationLogHelper.addSpreadsheetReportDesignerLog(id, "", OperationLogType.SPREAD_SHEET_REPORT_DESIGNER_RESET);
            WaitWindow.Show((s, e) => {
                bool? oldAutoCalc = null;
                try
                {
                    // Events and automatic calculation are off while ResetResized runs. The
                    // finally block restores the previous calculation state that was captured in
                    // oldAutoCalc.
                    WorkbookHelper.DisableEventAndAutoCalculate(out oldAutoCalc);
                    

                    ResetResized(bindData, resetWithValue);
                }
                finally
                {
                    WorkbookHelper.RecoveryEventAndAutoCalulate(oldAutoCalc);
                }
            }, SeldaRa.ExcelAddin_Reseting);

        }

        private void ExecExcel(bool showParamPanel)
        {
            string errorMessage = "";
            //根据不同类型的报表验证sheet页数量，清单不能超过一页
            if (!ReportHelper.ListReportAndSheetsNumsCheck(out errorMessage))
            {
                MessageBox.Show(errorMessage, SeldaRa.ExcelAddin_ExcuteFalse, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                // Writing DisplayAlerts serves as a probe: if Excel rejects the write, execution
                // stops with InEditException. The value is left at true afterwards whatever it was
                // before.
                Application.DisplayAlerts = false;
                Application.DisplayAlerts = true;
            }
            catch (Exception e)
            {
                throw new InEditException(e);
            }
            WaitWindow.Show((s, e) => {
                WorkbookBindData data = _manager.Find(ActiveWorkbook);
                string reportId = data.DesignReportId;
                string execParamsStrings = "";
                // A set DesignReportId means the workbook is linked to a design. Unsaved changes
                // must be confirmed because they are not uploaded before running.
                if (reportId != null)
                {
                    if (!ActiveWorkbook.Saved)
                    {
                        if (MessageBox.Show(SeldaRa.ExcelAddin_ExecuteWarning, SeldaRa.ExcelAddin_Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                            return;
                    }
                }
                else
                {
                    // A workbook without a report id is first saved as a new report. A null id
                    // means that save did not happen, and execution stops.
                    if (data.ReportId == null)
                    {
                        reportId = SaveReportAs(false);
                        if (reportId == null)
                        {
                            return;
                        }
                    }
                    // The local file must be .xls or .xlsx. For example "C:\r\a.xlsm" becomes
                    // "C:\r\a.xlsx", and a name with no dot such as "Book1" becomes "Book1.xlsx".
                    bool changeExt = false;
                    string filePath = ActiveWorkbook.FullName;
                    if (filePath.Contains("."))
                    {
                        string ext = filePath.Substring(filePath.LastIndexOf("."));
                        if (ext.ToLower() != ".xls" && ext.ToLower() != ".xlsx")
                        {
                            filePath = filePath.Substring(0, filePath.LastIndexOf(".")) + ".xlsx";
                            changeExt = true;
                        }
                    }
                    else
                    {
                        filePath += ".xlsx";
                        changeExt = true;
                    }
                    if (changeExt)
                    {
                        // The re-save runs with events and alerts off so no overwrite prompt or
                        // event handler interferes. A failure is only logged, and execution
                        // continues with the report save.
                        bool displayAlerts = false;
                        try
                        {
                            Application.EnableEvents = false;
                            displayAlerts = Application.DisplayAlerts;
                            Application.DisplayAlerts = false;
                            string fileName = GetExcelPath(filePath);
                            ActiveWorkbook.SaveAs(fileName, XlFileFormat.xlOpenXMLWorkbook);
                        }
                        catch (Exception ex)
                        {
                            NLog.LogManager.GetCurrentClassLogger().Error("ActiveWorkbook.FullName" + ex);
                        }
                        finally {
                            Application.DisplayAlerts = displayAlerts;
                            Application.EnableEvents = true;
                        }
                    }
                    // The report is always saved to the server before running, and a null id
                    // aborts.
                    reportId = SaveReport(true, false);
                    if (reportId == null)
                    {
                        return;
                    }
                }
                // Any open _proForm is closed and disposed before the parameter dialog opens.
                if (_proForm != null)
                {
                    _proForm.Close();
                    _proForm.Dispose();
                    _proForm = null;
                }
                if (showParamPanel)
                {
                    // Cancelling the parameter dialog aborts the run. On OK the chosen values
                    // become ExecParamsInfo; when the sync option is set they are also written to
                    // the workbook settings and copied to DefaultParamsInfo.
                    using (ParameterSettingForm f = new ParameterSettingForm(true))
                    {
                        SetBrowserEmulation();
                        f.initWebBrower(ActiveWorkbook, WebConnect, reportId, data.ExecParamsInfo, true, data.SyncExecParamsInfoToDefault, !data.IsExecParamsInfoUpdated);
                        DialogResult result = f.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            data.ExecParamsInfo = f.paramvalues;
                            execParamsStrings = data.ExecParamsInfo;
                            data.SyncExecParamsInfoToDefault = f.syncExecParamsInfoToDefault;
                            if (data.SyncExecParamsInfoToDefault)
                            {
                                f.WriteSetting(ActiveWorkbook, false);
                                data.DefaultParamsInfo = data.ExecParamsInfo;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                // The same log headers go with the log entry, the query and the export, so the
                // server can relate them.
                var logHeaders = OperationLogHelper.getLogHeaders();
                OperationLogHelper.addSpreadsheetReportDesignerLog(data.ReportId, reportId, OperationLogType.SPREAD_SHEET_REPORT_DESIGNER_EXECUTE, logHeaders);
                SpreadSheetReportModuleService srv = new SpreadSheetReportModuleService(WebConnect);
                var context = srv.openQuery(reportId, logHeaders);
                // A new run always starts at page 0, and pageDelta 0 marks it as a first run for
                // the overload.
                data.PageId = 0;
                var paramsInfo = ReportHelper.ProcessParamsInfo(context, execParamsStrings);
                ExecExcel(data, srv, context, paramsInfo, 0, logHeaders);
            }, SeldaRa.ExcelAddin_Executing);
            
        }

        /// <summary>
        /// Returns true only when the sheet has no shapes, no chart objects and at least one table
        /// whose range yields fields from GetTableField. For example, a sheet with one bound table
        /// returns true, and the same sheet with a chart added returns false.
        /// </summary>
        public bool GetDefaultWebSheetHidden(NetOffice.ExcelApi.Worksheet worksheet)
        {
            bool hasWebShape = false;
            bool web = worksheet.Shapes.Count > 0;
            if (!web)
            {
                NetOffice.ExcelApi.ChartObjects cos = worksheet.ChartObjects() as NetOffice.ExcelApi.ChartObjects;
                if (cos != null && cos.Count > 0)
                {
                    web = true;
                }
            }
            for (int i = 1; i <= worksheet.ListObjects.Count; i++)
            {
                NetOffice.ExcelApi.ListObject lo = worksheet.ListObjects[i];
                var fields = RangeHelper.GetTableField(lo.Range);
                if (fields.Count > 0)
                {
                    hasWebShape = true;
                }
            }
            return hasWebShape && !web;
        }
        #endregion

        #region 结果照
        private void ExecExcel(WorkbookBindData data, SpreadSheetReportModuleService service, ReportContext context, Dictionary<string, string[]> paramsInfo, int pageDelta, Dictionary<string, string> headers = null)
        {
            string path = null;
            // Only LIST reports page: PageId moves by pageDelta and the service is told the page.
            // For example PageId 2 with pageDelta 1 requests page 3 (index 3), and with -1 it
            // requests index 1.
            if (data.ReportType == ReportType.LIST)
            {
                data.PageId += pageDelta;
                service.PageId = data.PageId;
                ThisAddin.listenOnSheetChange = false;
            }
            int pageCount = data.TotalPage;
            bool pageCountClosed = false;
            // An .xls workbook is exported in the older EXCEL format, and any other name in
            // EXEC_EXCEL2007.
            if (ActiveWorkbook.FullName.EndsWith(".xls"))
            {
                path = service.exportToType(paramsInfo, "EXCEL", ref pageCount, ref pageCountClosed, null, headers);
            }
            else
            {
                path = service.exportToType(paramsInfo, "EXEC_EXCEL2007", ref pageCount, ref pageCountClosed, null, headers);
            }
            // A returned int.MaxValue leaves TotalPage as it was.
            if (pageCount != int.MaxValue)
            {
                data.TotalPage = pageCount;
            }
            // When the server reports the page count closed, the current page is the last one:
            // PageId 4 gives TotalPage 5.
            if (pageCountClosed)//计算出总页面数
            {
                data.TotalPage = data.PageId + 1;
            }
            // The query is closed as soon as the export returns, before the downloaded file is
            // checked.
            service.closeQuery(context.clientId, headers);
            FileStream fs = new FileStream(path, FileMode.Open);
            long length = fs.Length;
            int first = 0;
            // Files of 1 to 499 bytes are read whole to look for the server's HTML error page. The
            // text between the errorMsg pre tag and the next </pre> is shown, and the run ends.
            if (length < 500 && length > 0)
            {
                byte[] bs = new byte[length];
                fs.Read(bs, 0, (int)length);
                string content = Encoding.UTF8.GetString(bs);
                int index = content.IndexOf("</title></head><body><pre class='errorMsg'>");
                if (index > 0)
                {
                    content = content.Substring(index + "</title></head><body><pre class='errorMsg'>".Length);
                    index = content.IndexOf("</pre>");
                    content = content.Substring(0, index);
                    MessageBox.Show(content);
                    return;
                }
                else
                {
                    // Only the first byte is kept so a JSON error body can be detected after the
                    // file is renamed. For an empty file ReadByte gives -1.
                    first = bs[0];
                }
            }
            else
            {
                first = fs.ReadByte();
            }
            fs.Close();
            // The downloaded file gets the extension that matches the export format chosen above.
            if (ActiveWorkbook.FullName.EndsWith(".xls"))
            {
                File.Move(path, path + ".xls");
                path = path + ".xls";
            }
            else
            {
                File.Move(path, path + ".xlsx");
                path = path + ".xlsx";
            }
            // An empty download is reported as a create-Excel error through the global exception
            // handler.
            if (length == 0)
            {
                RemoteInvokerException ex = new RemoteInvokerException();
                ex.Result = SeldaRa.ExcelAddin_CreateExcelError;
                ex.ServerDetail = SeldaRa.ExcelAddin_CreateExcelErrorDetail;
                ExceptionUtil.Application_ThreadException(null, new System.Threading.ThreadExceptionEventArgs(ex));
                return;
            }
            else if (first == '{')
            {
                var t = JObject.Parse(Encoding.UTF8.GetString(File.ReadAllBytes(path)));
                RemoteInvokerException ex = new RemoteInvokerException();
                ex.Result = t["result"] == null ? "" : t["result"].ToString();
                ex.ServerDetail = t["detail"] == null ? "" : t["detail"].ToString();
                ex.ServerStackTrace = t["stackTrace"] == null ? "" : t["stackTrace"].ToString();
                ExceptionUtil.Application_ThreadException(null, new System.Threading.ThreadExceptionEventArgs(ex));
                return;
            }
            string oldName = ActiveWorkbook.Name;
            string FullName = ActiveWorkbook.FullName;
            var indexOfExt = oldName.LastIndexOf('.');
            var indexOfExt2 = FullName.LastIndexOf('.');
            string newPath;
            string suffix = "_" + SeldaRa.ExcelAddin_ExecutedResult;
            // A first run adds the localized result suffix and page number: "C:\r\Sales.xlsx" at
            // PageId 0 gives "C:\r\Sales_" + suffix + "_1.xlsx". Paging replaces the text after
            // the last "_": "C:\r\Sales_X_1.xlsx" at PageId 1 gives "C:\r\Sales_X_2.xlsx".
            if (pageDelta == 0)
            {
                newPath = FullName.Substring(0, indexOfExt2) + suffix + "_" + (data.PageId + 1) + FullName.Substring(indexOfExt2);
            }
            else
            {
                newPath = FullName.Substring(0, FullName.LastIndexOf("_")) + "_" + (data.PageId + 1) + FullName.Substring(indexOfExt2);
            }

            // When running from a design, the first open workbook that is a result of the same
            // design (no ReportId, DesignReportId equal to this ReportId) is closed unsaved.
            foreach (NetOffice.ExcelApi.Workbook wb in Application.Workbooks)
            {
                var wbData = _manager.Find(wb);
                if (wbData != null && wbData.ReportId == null && wbData.DesignReportId == data.ReportId && data.ReportId != null)
                {
                    wb.Close(false);
                    break;
                }
            }
            // The current workbook's path, name and the downloaded bytes are captured before Open
            // makes the downloaded file the active workbook.
            var activeWb = ActiveWorkbook;
            var filePath = activeWb.FullName;
            var name = activeWb.Name;
            var file = File.ReadAllBytes(path);
            if (!isWps())
            {
                foreach (NetOffice.ExcelApi.Window w in activeWb.Windows)
                {
                    w.Visible = false;
                }
            }
            // Marking the source workbook saved keeps a later close from asking to save it.
            foreach (NetOffice.ExcelApi.Workbook wb in Application.Workbooks)
            {
                if (wb.Name == oldName)
                {
                    wb.Saved = true;
                }
            }
            Application.Workbooks.Open(path);
            try
            {
                // Excel cannot hold two workbooks with the same file name, so an open workbook
                // named like newPath is closed and the file deleted before SaveAs. Any failure in
                // this block is ignored.
                foreach (NetOffice.ExcelApi.Workbook wb in Application.Workbooks)
                {
                    if (wb.Name == new System.IO.FileInfo(newPath).Name)
                    {
                        wb.Close(false);
                        break;
                    }
                }
                WordAddInBase.Util.FileUitl.SafeDelete(newPath);
                WorkbookHelper.SaveAsWithoutEvent(ActiveWorkbook, newPath);
            }
            catch (Exception )
            {
            }
            // When paging, the previous page's workbook is closed unsaved by name, with events off
            // so the close does not run this add-in's handlers.
            if (pageDelta != 0)
            {
                bool tempEnableEvent = Application.EnableEvents;
                try
                {
                    Application.EnableEvents = false;
                    ((Workbook)Application.Workbooks[name]).Close(false);
                }
                catch (Exception)
                {
                }
                finally
                {
                    Application.EnableEvents = tempEnableEvent;
                }
            }
            // WPS windows are handled here instead of before Open: windows of the source file are
            // hidden and the new result's window is maximized. Each window's failure is ignored on
            // its own.
            if (isWps())
            {
                foreach (NetOffice.ExcelApi.Window window in Application.Windows)
                {
                    try
                    {
                        if (((NetOffice.ExcelApi.Workbook)window.Parent).FullName == filePath)
                        {
                            window.Visible = false;
                        }
                    }
                    catch (Exception) { }
                    try
                    {
                        var wb = (NetOffice.ExcelApi.Workbook)window.Parent;
                        if (wb.FullName == newPath)
                        {
                            window.WindowState = XlWindowState.xlMaximized;
                        }
                    }
                    catch (Exception) { }
                }
            }
            // A first run records the design's ReportId as the result's design id; paging keeps
            // the id already carried.
            var designReportId = pageDelta == 0 ? data.ReportId : data.DesignReportId;
            var type = data.ReportType;
            var num = data.PageId;
            var param = data.ExecParamsInfo;
            pageCount = data.TotalPage;
            // The new active workbook gets its own bind data, and the page, type and parameters
            // are copied onto it. ReportId null marks it as a result, and "SSR_TMP" stands in when
            // no design id exists.
            data = _manager.Find(ActiveWorkbook);
            data.PageId = num;
            data.TotalPage = pageCount;
            data.ReportType = type;
            data.ExecParamsInfo = param;
            data.ReportId = null;
            data.DesignReportId = designReportId ?? "SSR_TMP";
            data.execExcelFileByte = file;
            data.Saved = false;

            // The result's stored reportType is brought in line with the run type. isExcelAnalysis
            // is on only for EXCEL.
            string settingsXml = ReportHelper.GetSettingsXml(ActiveWorkbook);
            XmlDocument d = new XmlDocument();
            d.LoadXml(settingsXml);
            XmlElement node = d.SelectSingleNode("//PageSetting") as XmlElement;
            if (node != null)
            {
                node.SetAttribute("reportType", type.ToString());
                data.isExcelAnalysis = type == ReportType.EXCEL;
                ReportHelper.SetSettingsXml(ActiveWorkbook, d.InnerXml);
                UpdateUIByCurrentSelection();
            }
            // A logged-in session on a LIST result opens the result tab, and every other case
            // opens the main tab.
            if (WebConnect.hasLogging && ActiveWorkbook != null && data.DesignReportId != null && data.ReportType == ReportType.LIST)
            {
                RibbionUi.ActivateTab("TalsarixExcelResult");
            }
            else
            {
                RibbionUi.ActivateTab("SeldeRia2007");
            }
            //执行快照快照 
            if (!isWps())
            {
                // The snapshot macro lives in SpreadsheetReportExcelAddIn.XLSB. The quoted bare
                // name is replaced by the full path of that workbook if it is open, matched
                // without regard to case.
                string path2 = "'SpreadsheetReportExcelAddIn.XLSB'";
                foreach (NetOffice.ExcelApi.Workbook wb in Application.Workbooks)
                {
                    if (wb.Name.ToLower() == "spreadsheetreportexceladdin.xlsb")
                    {
                        path2 = "'" + wb.FullName + "'";
                    }
                }

                // Custom XML parts that ReportHelper judges empty are deleted from the result
                // before the snapshot macro runs.
                var customXMLParts = ActiveWorkbook.CustomXMLParts;
                foreach (NetOffice.OfficeApi.CustomXMLPart item in customXMLParts)
                {
                    if (ReportHelper.IsEmptyXmlPart(item))
                    {
                        item.Delete();
                    }
                }
                // Quotes are stripped only to test that the file exists. Application.Run gets the
                // quoted name with "!SSR_Exec_Snapshot" appended.
                string xlsbFile = (path2.StartsWith("'") && path2.EndsWith("'")) ? path2.Substring(1, path2.Length - 2) : path2;
                if (File.Exists(xlsbFile))
                {
                    var ret = Application.Run(path2 + "!SSR_Exec_Snapshot");
                    // Anything other than a result that formats as "True" ends the run with a
                    // message naming the macro.
                    if (string.Format("{0}", ret) != "True")
                    {
                        MessageBox.Show("SSR_Exec_Snapshot");
                        return;
                    }
                    data.Saved = false;
                }
                else
                {
                    MessageBox.Show(SeldaRa.ExcelAddin_XlsbFileNotExist, SeldaRa.System_Tip);
                    data.Saved = false;
                }
            }
            else
            {
                data.Saved = false;
            }
        }
        #endregion
    }
}
