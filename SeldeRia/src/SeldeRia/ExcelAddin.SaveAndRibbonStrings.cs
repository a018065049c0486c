using NetOffice.ExcelApi;
using NetOffice.OfficeApi;
using Newtonsoft.Json;
using PelraVio;
using SeldeRia.Helper;
using SeldeRia.Module;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Talsarix.WebClient.Http;
using WordAddInBase.Util;

namespace SeldeRia
{
    /// <summary>
    /// The members the other pieces call and none of them holds: ribbon texts, the tab, logout,
    /// saving to the server, the definition XML, cell clearing and formats, macro guides and the
    /// workbook file helpers.
    /// </summary>
    public partial class ExcelAddin
    {
        #region CustomUI 文本
        /// <summary>
        /// Records the texts of every element with an id (ParseElement). With keepAttributes false
        /// the literal attributes are taken out, so the ribbon reads them through the get*
        /// callbacks below; the dictionary is refilled on each call.
        /// </summary>
        private void ParseCustomUIStrings(XmlDocument doc, bool keepAttributes)
        {
            _customUIDict.Clear();
            foreach (XmlElement element in doc.SelectNodes("//*[@id]").Cast<XmlElement>().ToList())
            {
                ParseElement(!keepAttributes, element, element.GetAttribute("id"));
            }
        }

        /// <summary>
        /// 语言切换后重新读取当前语言的Ribbon文本
        /// </summary>
        private void LoadCustomUIStrings()
        {
            GetCustomUI(null);
        }

        private string GetCustomUIString(IRibbonControl control, string attribute)
        {
            string text;
            return _customUIDict.TryGetValue(control.Id + "." + attribute, out text) ? text : "";
        }

        public string OnGetLabel(IRibbonControl control) { return GetCustomUIString(control, "label"); }
        public string OnGetTitle(IRibbonControl control) { return GetCustomUIString(control, "title"); }
        public string OnGetScreentip(IRibbonControl control) { return GetCustomUIString(control, "screentip"); }
        public string OnGetSupertip(IRibbonControl control) { return GetCustomUIString(control, "supertip"); }
        public string OnGetDescription(IRibbonControl control) { return GetCustomUIString(control, "description"); }

        /// <summary>
        /// Shows the result tab for a list report's result workbook, otherwise the add-in's tab.
        /// </summary>
        public void ActiveRibbonTab()
        {
            WorkbookBindData data = _manager.Find(ActiveWorkbook);
            if (WebConnect.hasLogging && ActiveWorkbook != null && data.DesignReportId != null && data.ReportType == ReportType.LIST)
            {
                RibbionUi.ActivateTab("TalsarixExcelResult");
            }
            else
            {
                RibbionUi.ActivateTab("SeldeRia2007");
            }
        }

        /// <summary>
        /// Refreshes the ribbon a moment later, from a thread of its own (WPS).
        /// </summary>
        public void RefreshUIOnTime()
        {
            Thread.Sleep(500);
            OnUpateUI();
        }

        /// <summary>
        /// Offers a parent cell text in the ribbon's list, after the fixed None/Default/Custom.
        /// </summary>
        public void SetParentItems(List<string> items, string text)
        {
            if (!string.IsNullOrEmpty(text) && !items.Contains(text))
            {
                items.Add(text);
            }
        }
        #endregion

        /// <summary>
        /// 注销
        /// </summary>
        public void doLogout()
        {
            try
            {
                WebConnect.logout();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            WebConnect.hasLogging = false;
            LoginHelper.ProcessLogoutAction(WebConnect);
            OnUpateUI();
        }

        #region 保存
        public string SaveReport()
        {
            return SaveReport(true, true);
        }

        /// <summary>
        /// Uploads the active workbook over its report on the server and returns the report id,
        /// or null. A workbook without a report, or whose report is gone, goes through Save As.
        /// saveWorkbook also saves the local file first.
        /// </summary>
        public string SaveReport(bool saveWorkbook, bool showTip)
        {
            WindowHelper.CheckCellEditing();
            string reportId = ReportHelper.GetReportId(ActiveWorkbook);
            if (reportId == null)
            {
                return SaveReportAs(showTip);
            }
            ICatalogElement element = CatalogService.getCatalogElementById(reportId);
            if (element == null)
            {
                if (MessageBox.Show(string.Format(SeldaRa.ExcelAddin_ReportErr_NotExist, ActiveWorkbook.Name), StringResource.SystemTip, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return null;
                }
                return SaveReportAs(showTip);
            }
            if (saveWorkbook)
            {
                SaveWithoutEvent();
            }
            return SaveTo(reportId, element, showTip);
        }

        /// <summary>
        /// Save As through the save dialog (SaveToSandrock); returns the new report id, or null.
        /// </summary>
        public string SaveReportAs(bool showTip = true)
        {
            string reportId = SaveToSandrock(null);
            if (reportId != null && showTip)
            {
                MessageBox.Show(SeldaRa.SaveSuccess, StringResource.SystemTip);
            }
            return reportId;
        }

        /// <summary>
        /// Sends the active workbook, its definition and chart options as the report reportId
        /// (element is its catalog entry) and takes the chart ids the server gives back.
        /// </summary>
        public string SaveTo(string reportId, ICatalogElement element, bool showTip)
        {
            string savedId = null;
            CallLongTimeMethod(SeldaRa.ExcelAddin_Saving_Report, delegate (object s, WaitWindowEventArgs e)
            {
                CheckSheetPropertiesChanged();
                CheckSheetNameChanged(ActiveWorkbook.ActiveSheet as Worksheet);
                SpreadSheetReport report = new SpreadSheetReport { id = reportId, name = element.name, alias = element.alias, desc = element.desc };
                report.define = ReportHelper.GetDefineXml(ActiveWorkbook, false, ActiveWorkbook.Name);
                if (report.define == null) return;
                report.ECharts = JsonConvert.SerializeObject(GetAllEChartsOptions());
                report.template = Convert.ToBase64String(GetActiveWorkbookFileData(report));
                ActiveWorkbook.Saved = true;

                SpreadSheetReportModuleService srms = new SpreadSheetReportModuleService(WebConnect);
                srms.updateSpreadSheetReport(report, OperationLogHelper.getLogHeaders());
                foreach (Worksheet sheet in ActiveWorkbook.Worksheets)
                {
                    foreach (var item in _mgr.GetSheetData(sheet).EChartsPictures)
                    {
                        item.Value.ChartId = string.Empty;
                    }
                }
                ReportHelper.SetNewEChartsId(srms.getEChartsIds(reportId));
                savedId = reportId;
            });
            if (savedId != null && showTip)
            {
                MessageBox.Show(SeldaRa.SaveSuccess, StringResource.SystemTip);
            }
            return savedId;
        }

        /// <summary>
        /// 保存为报表模板
        /// </summary>
        private void SaveReportAsTemplate()
        {
            WindowHelper.CheckCellEditing();
            using (var form = new SaveTemplateForm(WebConnect))
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                try
                {
                    var template = new SpreadSheetTemplate();
                    template.template = Convert.ToBase64String(GetActiveWorkbookFileDataInternal());
                    template.type = "REPORT";
                    var service = new SpreadSheetReportModuleService(WebConnect);
                    if (form.overwriteNode != null)
                    {
                        template.id = form.overwriteNode.id;
                        service.updateSpreadSheetTemplate(template);
                    }
                    else
                    {
                        service.createSpreadSheetTemplate(form.selectedPanel.Tag as string, template);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    MessageBox.Show(string.Format(SeldaRa.ExcelAddin_SaveTemplateError, ex.Message), StringResource.SystemTip);
                }
            }
        }

        /// <summary>
        /// Loads an opened report's definition into its workbook and binds the report id.
        /// </summary>
        public void processOpenWorkbook(SpreadSheetReport report, string workbookName)
        {
            Workbook workbook = WorkbookHelper.GetWorkbookByName(workbookName);
            if (!ReportHelper.LoadConfigXml(workbook, report.define, report.ECharts))
            {
                return;
            }
            if (report.id != null)
            {
                ReportHelper.SetReportId(workbook, report.id);
            }
            workbook.Saved = true;
            OnUpateUI();
        }

        /// <summary>
        /// Reloads the design report: resetWithValue keeps the sheets and reloads only the
        /// definition; otherwise the report's workbook is downloaded again and replaces them.
        /// </summary>
        private void ResetResized(WorkbookBindData bindData, bool resetWithValue)
        {
            string reportId = bindData.DesignReportId ?? bindData.ReportId;
            SpreadSheetReport report = new SpreadSheetReportModuleService(WebConnect).getSpreadSheetReport(reportId);
            report.id = reportId;
            if (!resetWithValue)
            {
                byte[] body = Convert.FromBase64String(report.template);
                string file = GetExcelPath(Guid.NewGuid().ToString("N") + (body.Length > 1 && body[0] == 80 ? ".xlsx" : ".xls"));
                File.WriteAllBytes(file, body);
                if (!CopyFromWorkbook(file))
                {
                    return;
                }
            }
            ReportHelper.AddCustomXMLPart(ActiveWorkbook, report.define, report.ECharts);
            processOpenWorkbook(report, ActiveWorkbook.Name);
        }
        #endregion

        #region 定义XML
        private void ViewXml()
        {
            string xml = ReportHelper.GetDefineXml(ActiveWorkbook, false);
            if (xml == null)
            {
                return;
            }
            using (Form form = new Form { Text = ActiveWorkbook.Name, Width = 800, Height = 600, StartPosition = FormStartPosition.CenterScreen })
            {
                form.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, WordWrap = false, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = System.Xml.Linq.XDocument.Parse(xml).ToString() });
                form.ShowDialog();
            }
        }

        private void ExportToXml()
        {
            string xml = ReportHelper.GetDefineXml(ActiveWorkbook, false);
            if (xml == null)
            {
                return;
            }
            using (SaveFileDialog dlg = new SaveFileDialog { Filter = "XML|*.xml", FileName = Path.GetFileNameWithoutExtension(ActiveWorkbook.Name) + ".xml" })
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    File.WriteAllText(dlg.FileName, xml, Encoding.UTF8);
                }
            }
        }
        #endregion

        #region 单元格
        /// <summary>
        /// The cell's field: the one in its ID, or an empty field when the cell has none.
        /// </summary>
        public DatasetField CreateField(string cellId)
        {
            return string.IsNullOrEmpty(cellId) ? CreateEmpyField() : JsonConvert.DeserializeObject<DatasetField>(cellId);
        }

        /// <summary>
        /// 清除选中单元格的绑定
        /// </summary>
        private void ClearCell()
        {
            Range range = Application.Selection as Range;
            if (range == null)
            {
                MessageBox.Show(SeldaRa.ExcelAddin_Select_Cell);
                return;
            }
            foreach (Range cell in range.Cells)
            {
                if (!string.IsNullOrEmpty(cell.ID))
                {
                    cell.ID = "";
                }
            }
            UpdateUIByCurrentSelection();
        }

        private void ClearCellFormat()
        {
            SetSelectCellFormat(CellFormat.Size);
        }

        /// <summary>
        /// Toggle buttons "PelraVio2007.cellFormat.&lt;FORMAT&gt;": pressing sets that format on
        /// the selection, releasing it (or cellFormat.clear) clears the format.
        /// </summary>
        public void OnPressFormat(IRibbonControl control, bool pressed)
        {
            CellFormat fmt;
            if (!pressed || !Enum.TryParse(control.Id.Substring(control.Id.LastIndexOf('.') + 1), out fmt))
            {
                fmt = CellFormat.Size;
            }
            SetSelectCellFormat(fmt);
        }
        #endregion

        #region 宏
        private void EditCellMacroGuide()
        {
            Range cell = Application.ActiveCell;
            OpenMacroGuide("cell", (cell.Worksheet.Name + "!" + cell.Address));
        }

        private void EditShapeMacroGuide()
        {
            string shape = NetOffice.Invoker.PropertyGet(Application.Selection, "Name", null).ToString();
            OpenMacroGuide("shape", WordAddInBase.Util.StringUtil.replaceShapeName(shape));
        }

        /// <summary>
        /// Saves the report first (as editMacro does) and opens the macro editor on the cell or
        /// shape whose macro is to be written.
        /// </summary>
        private void OpenMacroGuide(string type, string target)
        {
            if (WindowHelper.IsRestrictedRulePaneShowing())
                return;
            string rid = ReportHelper.GetReportId(ActiveWorkbook) == null ? SaveReportAs(false) : SaveReport(false, false);
            if (rid == null)
                return;
            NavigateUrl($"/vision/macroide.jsp?id={rid}&notNeedLogon=true&isEditable=true", new Dictionary<string, string> { { "guideType", type }, { "guideTarget", target } });
        }
        #endregion

        #region 工作簿文件
        public void CallLongTimeMethod(string message, EventHandler<WaitWindowEventArgs> method)
        {
            WaitWindow.Show(method, message);
        }

        /// <summary>
        /// false when a workbook of that name is open (it must be closed first).
        /// </summary>
        public bool CheckCloseFile(string fileName)
        {
            foreach (Workbook wb in Application.Workbooks)
            {
                if (string.Equals(wb.Name, fileName, StringComparison.OrdinalIgnoreCase))
                {
                    MessageBox.Show(SeldaRa.ExcelAddin_CheckCloseFile_IsOpen_MustClose, StringResource.SystemTip);
                    return false;
                }
            }
            return true;
        }

        public bool ActiveWorkbookIsName(string fileName)
        {
            return string.Equals(ActiveWorkbook.Name, fileName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Only .xls and .xlsx workbooks are published.
        /// </summary>
        public bool CheckSuffixName(string fileName)
        {
            string ext = Path.GetExtension(fileName).ToLower();
            return ext == ".xlsx" || ext == ".xls";
        }

        /// <summary>
        /// Saves the active workbook, or saves it as fileName, with the add-in's events off.
        /// </summary>
        public void SaveWithoutEvent(string fileName = null)
        {
            if (fileName != null)
            {
                WorkbookHelper.SaveAsWithoutEvent(ActiveWorkbook, fileName);
                return;
            }
            bool oldEnableEvents = Application.EnableEvents;
            Application.EnableEvents = false;
            try
            {
                ActiveWorkbook.Save();
            }
            finally
            {
                Application.EnableEvents = oldEnableEvents;
            }
        }

        /// <summary>
        /// The workbook file to upload as the report: it carries the report's definition parts.
        /// </summary>
        public byte[] GetActiveWorkbookFileData(SpreadSheetReport report)
        {
            ReportHelper.AddCustomXMLPart(ActiveWorkbook, report.define, report.ECharts);
            return GetActiveWorkbookFileDataInternal();
        }

        /// <summary>
        /// The bytes of a copy of the active workbook as it stands, or null when it can't be saved.
        /// </summary>
        public byte[] GetActiveWorkbookFileDataInternal()
        {
            string ext = Path.GetExtension(ActiveWorkbook.Name);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + (ext == "" ? ".xlsx" : ext));
            try
            {
                ActiveWorkbook.SaveCopyAs(file);
                return File.ReadAllBytes(file);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return null;
            }
            finally
            {
                FileUitl.SafeDelete(file);
            }
        }
        #endregion
    }
}
