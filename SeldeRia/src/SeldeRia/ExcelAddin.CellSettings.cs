/*
 * Handles ribbon actions for cells and charts in the Excel add-in. It inserts an ECharts picture
 * or a server-stored chart template, saves the active chart as a template, edits report
 * parameters, opens the filter page of the property form, and sets write-back or paging options on
 * the selected cells. Cell settings are stored as a JSON-serialized DatasetField in each Range's
 * ID property. Handlers read that JSON, change one setting, write it back, and then call
 * UpdateUIByCurrentSelection. Per-sheet ECharts, control and URL picture maps come from
 * _mgr.GetSheetData, and the getters at the end expose the same maps by worksheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NetOffice.ExcelApi.Tools;
using NetOffice.Tools;
using PelraVio;
using Microsoft.Win32;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talsarix;
using Talsarix.ExtensionWrapper;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using SeldeRia.Controls;
using SeldeRia.ECharts;
using SeldeRia.FiledProperty;
using SeldeRia.Helper;
using SeldeRia.Module;
using SeldeRia.ParameterSetting;
using SeldeRia.Fill;
using SeldeRia.Util;
using System.Web;
using WordAddInBase.Util;
using System.Linq;
using SeldeRia.SelfQuery;

namespace SeldeRia
{
    /// <summary>
    /// Excel插件类
    /// </summary>
    public partial class ExcelAddin : COMAddin, IExcelAddinInternal
    {
        /// <summary>
        /// Runs when the NewReportForm closes and does nothing unless it returned OK. id is the
        /// ribbon control id and picks the plot direction for template charts. The ECharts branch
        /// only records the chart field in sheet data. The other branch downloads a chart template,
        /// builds a native chart from it and binds the chart to the current selection.
        /// </summary>
        private void NewReportForm_Closed_InsertChart(object sender, FormClosedEventArgs e, string id)
        {
            var panel = sender as NewReportForm;
            if (panel.DialogResult == DialogResult.OK)
            {
                if (panel.GetSelectTag() == "EChartsDrawing")
                {
                    // panel.worksheet may be null, in which case the active sheet is used.
                    var worksheet = panel.worksheet ?? ActiveWorkbook.ActiveSheet as Worksheet;

                    if (panel.worksheetName != "")
                    {
                        // Reading Shapes tests whether the stored worksheet COM reference still
                        // works. If that read throws, the sheet is looked up again by
                        // panel.worksheetName, falling back to the active sheet if no name matches
                        // or the lookup itself throws.
                        try
                        {
                            var tmpShapes = worksheet.Shapes;
                        }
                        catch
                        {
                            try
                            {
                                var found = false;
                                foreach (Worksheet ws in ActiveWorkbook.Worksheets)
                                {
                                    if (ws.Name == panel.worksheetName)
                                    {
                                        worksheet = ws;
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                    worksheet = ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;
                            }
                            catch
                            {
                                worksheet = ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;
                            }
                        }
                    }

                    var worksheet1 = _mgr.GetSheetData(worksheet);
                    var objVal = worksheet1.EChartsPictures;
                    // Keyed by echartsId, so re-saving an existing chart replaces its field
                    // instead of adding a second entry.
                    if (objVal.ContainsKey(panel.echartsId))
                    {
                        objVal[panel.echartsId] = panel.echartsField;
                    }
                    else
                    {
                        objVal.Add(panel.echartsId, panel.echartsField);
                    }

                    // Each single-cell source with an empty ID gets an empty field carrying its
                    // row and column, which marks the cell as bound. Multi-cell sources and cells
                    // that already carry an ID are left as they are.
                    foreach (var item in panel.echartsField.DataSourceChoosed)
                    {
                        using (var range = item.Cells)
                        {
                            if (range.Count == 1 && string.IsNullOrEmpty(range.ID))
                            {
                                var emptyField = CreateEmpyField();
                                emptyField.Row = range.Row;
                                emptyField.Column = range.Column;
                                range.ID = JsonConvert.SerializeObject(emptyField);

                            }
                        }
                    }
                }
                else
                {
                    // The server returns the template as Base64 .crtx bytes, and
                    // ApplyChartTemplate needs a file. The bytes are therefore written to a temp
                    // path ending in .crtx, passed through GetExcelPath.
                    var id1 = panel.SelectedTemplate.Id;
                    var spreadSheetReportModuleService = new SpreadSheetReportModuleService(WebConnect);
                    var spreadSheetTemplate = spreadSheetReportModuleService.getSpreadSheetTemplate(id1);
                    var bytes = Convert.FromBase64String(spreadSheetTemplate.template);
                    var excelPath = GetExcelPath(Path.GetTempFileName() + ".crtx");
                    File.WriteAllBytes(excelPath, bytes);
                    var worksheet = ActiveWorkbook.ActiveSheet as Worksheet;
                    Shape shape = null;
                    // AddChart2 is used on Excel 2013 or later and AddChart on earlier versions.
                    if (IsExcel2013OrLater)
                    {
                        shape = worksheet.Shapes.AddChart2();
                    }
                    else
                    {
                        shape = worksheet.Shapes.AddChart();
                    }

                    // Any exception in this block shows the apply-fail message, including JSON
                    // parse errors from cell IDs and a failed template apply. In that case the
                    // chart shape already added stays on the sheet.
                    try
                    {

                        // The two InsertChart ribbon id prefixes fix PlotBy directly. Any other id
                        // derives it from the extension direction stored in the selected cells.
                        if (id.StartsWith("PelraVio2007.InsertChartRows"))
                        {
                            Chart curChart = shape.Chart;
                            curChart.PlotBy = XlRowCol.xlColumns;
                        }
                        else if (id.StartsWith("PelraVio2007.InsertChartColumns"))
                        {
                            Chart curChart = shape.Chart;
                            curChart.PlotBy = XlRowCol.xlRows;
                        }
                        else
                        {
                            
                            // Scans the selection's first row for cells whose ID has ExtensionDir
                            // LeftToRight, and its first column for TopToBottom. Only LeftToRight
                            // sets xlRows, only TopToBottom sets xlColumns, and both or neither
                            // leaves Excel's default. Example: in B2:D4, if B2 or C2 holds
                            // LeftToRight and no cell in column B holds TopToBottom, the result is
                            // xlRows.
                            var selectRng = Application.Selection as Range;
                            if (selectRng != null)
                            {
                                if (selectRng.Count > 0)
                                {
                                    var hasLeftToRight = false;
                                    var hasTopToBottom = false;
                                    // Cells[i] indexes the range from 1 to Count, so every
                                    // selected cell is visited once.
                                    for (var i = 1; i <= selectRng.Count; i++)
                                    {
                                        if (selectRng.Cells[i].Row == selectRng.Row)
                                        {
                                            var vProp = selectRng.Cells[i].ID;
                                            if (!string.IsNullOrEmpty(vProp) && JObject.Parse(vProp)["ExtensionDir"] != null
                                                && JObject.Parse(vProp)["ExtensionDir"].ToString() == "LeftToRight")
                                            {
                                                hasLeftToRight = true;
                                            }
                                        }
                                        if (selectRng.Cells[i].Column == selectRng.Column)
                                        {
                                            var hProp = selectRng.Cells[i].ID;
                                            if (!string.IsNullOrEmpty(hProp) && JObject.Parse(hProp)["ExtensionDir"] != null
                                                && JObject.Parse(hProp)["ExtensionDir"].ToString() == "TopToBottom")
                                            {
                                                hasTopToBottom = true;
                                            }
                                        }
                                    }
                                    var curChart = shape.Chart;
                                    if (hasLeftToRight)
                                    {
                                        if (!hasTopToBottom)
                                        {
                                            curChart.PlotBy = XlRowCol.xlRows;
                                        }
                                    }
                                    else if (hasTopToBottom)
                                    {
                                        curChart.PlotBy = XlRowCol.xlColumns;
                                    }
                                }
                            }
                        }

                        
                        
                        // The template is applied before SetSourceData, and the temp .crtx is
                        // deleted as soon as it has been applied. The chart is then bound only if
                        // the current selection is a Range.
                        shape.Chart.ApplyChartTemplate(excelPath);
                        FileUitl.SafeDelete(excelPath);
                        var selectRange = Application.Selection as Range;
                        if (selectRange != null)
                        {
                            shape.Chart.SetSourceData(selectRange);
                        }

                    }
                    catch
                    {
                        MessageBox.Show(SeldaRa.ChartTemplate_ApplyFail);
                    }
                }
            }

        }

        /// <summary>
        /// Saves the active chart as a .crtx and a PNG thumbnail, then uploads both as Base64 with
        /// type CHART. A failed ActiveChart read is swallowed and leaves chart null, and the OK
        /// button is hidden in that case.
        /// </summary>
        private void saveChartTemplate()
        {
            Chart chart = null;
            try
            {
                chart = Application.ActiveChart;
            }
            catch
            {
                
            }

            using (var form = new SaveTemplateForm(WebConnect, true))
            {
                if (chart == null)
                {
                    form.buttonOK.Visible = false;
                }
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // This branch uses chart without a null check and relies on OK being hidden
                    // when no chart was found. The file name comes from the chart name passed
                    // through ValidName.
                    var excelPath = GetExcelPath(ValidName(chart.Name) + ".crtx");
                    try
                    {
                        chart.SaveChartTemplate(excelPath);
                    }
                    catch
                    {
                        // If saving the template fails, nothing is uploaded and no thumbnail is
                        // exported.
                        MessageBox.Show(SeldaRa.ChartTemplate_SaveFail);
                        return;
                    }
                    
                    var bytes = File.ReadAllBytes(excelPath);
                    FileUitl.SafeDelete(excelPath);

                    // The thumbnail is exported to a file, read back into memory and deleted, the
                    // same way as the template file.
                    var imgPath = GetExcelPath(ValidName(chart.Name) + ".png");
                    chart.Export(imgPath);
                    var thumb = File.ReadAllBytes(imgPath);
                    FileUitl.SafeDelete(imgPath);
                    
                    // An overwriteNode chosen in the form updates that template id on the server.
                    // Otherwise a new template is created under the folder taken from the selected
                    // panel's Tag.
                    if (form.overwriteNode != null)
                    {
                        var template = new SpreadSheetTemplate();
                        template.id = form.overwriteNode.id;
                        template.template = Convert.ToBase64String(bytes);
                        template.type = "CHART";
                        template.thumb = Convert.ToBase64String(thumb);
                        var spreadSheetReportModuleService = new SpreadSheetReportModuleService(WebConnect);
                        spreadSheetReportModuleService.updateSpreadSheetTemplate(template);
                    }
                    else
                    {
                        var template = new SpreadSheetTemplate();
                        template.template = Convert.ToBase64String(bytes);
                        template.type = "CHART";
                        template.thumb = Convert.ToBase64String(thumb);
                        var spreadSheetReportModuleService = new SpreadSheetReportModuleService(WebConnect);
                        spreadSheetReportModuleService.createSpreadSheetTemplate(form.selectedPanel.Tag as string, template);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Opens parameter setup for the active workbook, stopping early if the sheet fails
        /// CheckOverNormalRange. Self-query reports with the augmented dataset license use the
        /// shared FormParamDefine form, and all other reports use ParameterSettingForm.
        /// </summary>
        private void setParameterValue()
        {
            if (!SheetHelper.CheckOverNormalRange(Application.ActiveSheet as Worksheet))
            {
                return;
            }
            WorkbookBindData data = _manager.Find(ActiveWorkbook);
            // Excel-analysis workbooks are checked first. Each row returned by
            // ExcelAnalysisCheckTable adds one formatted line to a single message, and any row
            // stops the method. With no rows, all sheets are reset and the UI is refreshed before
            // the parameter form opens.
            if (data.isExcelAnalysis)
            {
                List<object[]> checkdata = ExcelAnalysisHelper.ExcelAnalysisCheckTable();
                if (checkdata.Count() > 0)
                {
                    string data1 = "";
                    for (int i = 0; i < checkdata.Count; i++)
                    {
                        data1 = data1 + string.Format(SeldaRa.ExcelAddIn_DataSetMoreThenOne, checkdata[i][0], checkdata[i][1]) + "\r\n";

                    }
                    MessageBox.Show(data1, SeldaRa.System_Tip);
                    return;
                }
                ExcelAnalysisHelper.ExcelAnalysisResetAllSheet(false);
                UpdateUIByCurrentSelection();
            }
            try
            {
                // IsSelfQueryReport is compared as the string "false", so this path is taken for
                // that value or when the license lacks augmented datasets.
                if (data.IsSelfQueryReport == "false" || !LicenseHelper.License.HasAugmentedDatasetLicense)
                {
                    using (var form = new ParameterSetting.ParameterSettingForm(false))
                    {
                        SetBrowserEmulation();
                        var reportId = ReportHelper.GetReportId(ActiveWorkbook);
                        // The form needs a server report id. An unsaved workbook is saved as a new
                        // report first, and an existing one is saved again. A null result from
                        // either save cancels the dialog.
                        if (reportId == null)
                        {
                            reportId = SaveReportAs(false);
                            if (reportId == null)
                                return;
                        }
                        else
                        {
                            if (SaveReport(false, false) == null)
                                return;
                        }
                        form.initWebBrower(ActiveWorkbook, WebConnect, reportId, data.DefaultParamsInfo, false, false, false);

                        var result = form.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            form.WriteSetting(ActiveWorkbook, false);
                            data.DefaultParamsInfo = form.paramvalues;
                            // A changed parameter list clears IsExecParamsInfoUpdated, so the new
                            // defaults also become the execution parameters. If the list is
                            // unchanged and execution parameters were already updated, they are
                            // kept.
                            if (form.isParamListChanged) data.IsExecParamsInfoUpdated = false;
                            if (!data.IsExecParamsInfoUpdated)
                            {
                                data.ExecParamsInfo = form.paramvalues;
                            }
                        }
                        else if (result == DialogResult.No)
                        {
                            // DialogResult.No clears the parameter settings in the workbook and
                            // drops the stored defaults.
                            form.WriteSetting(ActiveWorkbook, true);
                            data.DefaultParamsInfo = null;
                        }
                    }
                }
                else
                {
                    var form = FormParamDefine.GetInstance();

                    DialogResult result = form.ShowForm(data.SelfQuerys.Values.ToList(), data.ParamDefines.Values.ToList());
                    SetBrowserEmulation();
                    if (result == DialogResult.OK)
                    {
                        form.WriteSetting(ActiveWorkbook, false);
                        data.DefaultParamsInfo = form.paramvalues;
                        // ParamDefines is rebuilt from the form, keyed by each define's id.
                        // Dictionary.Add throws on a repeated id, and only COMException is caught
                        // below.
                        data.ParamDefines.Clear();
                        for (int i = 0; i < form.paramDeinfes.Count; i++)
                        {
                            data.ParamDefines.Add(form.paramDeinfes[i].id, form.paramDeinfes[i]);
                        }
                    }
                }
                SeldeRia.Helper.WindowHelper.getResourcePane().SetPanelSelectMode();

            }
            catch (System.Runtime.InteropServices.COMException)
            {
                MessageBox.Show(StringResource.ShouldExitEditCell, StringResource.SystemTip);
            }
        }

        /// <summary>
        /// Opens the property form on its filter page for the selection, if CanLocate accepts it.
        /// The first cell's stored field is passed in only when the address matches
        /// regCellRangeAddress and the cell resolves to a dataset field. A field whose Field.Id is
        /// empty counts as none.
        /// </summary>
        private void OnFilter()
        {
            var range = Application.Selection as Range;
            if (CanLocate(range))
            {
                DatasetField datasetField = null;
                if (GlobalRegex.regCellRangeAddress.Match(range.Address) != Match.Empty &&
                    !string.IsNullOrEmpty(range.Cells[1].ID) &&
                    CellHelper.GetDatasetFieldByCell(range.Cells[1]) != null)
                {
                    datasetField = JsonConvert.DeserializeObject<DatasetField>(range.Cells[1].ID);
                    if (datasetField.Field.Id == string.Empty)
                        datasetField = null;
                }
                // Select must run before Show, and SetFiterPage runs after Show and before
                // Activate.
                var form = GetPropertyForm(true);
                form.Select(range, datasetField, WebConnect);
                form.Show();
                form.SetFiterPage();
                form.Activate();
            }
        }
        /// <summary>
        /// Pre-fills the write-back dialog with a setting shared by all selected fields. Fields
        /// whose cell fails IsValidCell are skipped. The first remaining field becomes the preset,
        /// and a preset with no WriteBack, or one not Similar to a later field's, clears the preset
        /// and stops the scan. Example: two fields with similar write-back prefill the first one; a
        /// dissimilar second field opens the dialog empty.
        /// </summary>
        private void OnCellWriteBack()
        {
            DatasetField presetFiled = null;
            Worksheet sheet = Application.ActiveSheet as Worksheet;
            foreach (var field in WindowHelper.selectState.selectFieldList)
            {
                if (field != null)
                {
                    using (Range cell = sheet.Cells[field.Row, field.Column])
                    {
                        if (!CellHelper.IsValidCell(cell))
                            continue;
                    }
                }
                if (presetFiled == null)
                {
                    presetFiled = field;
                }
                else if (presetFiled.WriteBack == null || !presetFiled.WriteBack.Similar(field.WriteBack))
                {
                    presetFiled = null;
                    break;
                }
            }
            using (var fillPropForm = new FillPropForm(presetFiled))
            {
                if (fillPropForm.ShowDialog() == DialogResult.OK)
                {
                    // On OK the current selection is re-read rather than selectFieldList. Each
                    // valid cell gets the new WriteBack plus its own row and column, serialized
                    // back into its ID.
                    foreach (Range tmpRange in (Application.Selection as Range).Cells)
                    {
                        if (CellHelper.IsValidCell(tmpRange))
                        {
                            DatasetField field = CreateField(tmpRange.ID);
                            field.WriteBack = fillPropForm.WriteBack;
                            field.Row = tmpRange.Row;
                            field.Column = tmpRange.Column;
                            tmpRange.ID = JsonConvert.SerializeObject(field);
                        }
                    }
                    UpdateUIByCurrentSelection();
                }
            }
        }

        /// <summary>
        /// Shows the write-back list modally; nothing is read back from the dialog here.
        /// </summary>
        private void OnCellWriteBackList()
        {
            using (var form = new FillPropListForm())
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Finds the paging mode shared by all selected fields. If any field differs, the dialog
        /// starts at CellPaging.None. Example: Paging values X, X prefill X, while X, Y prefill
        /// None.
        /// </summary>
        private void OnCellPaging()
        {
            CellPaging? cellPaging = null;
            foreach (var field in WindowHelper.selectState.selectFieldList)
            {
                if (cellPaging == null)
                {
                    cellPaging = field.Paging;
                }
                else if (cellPaging != field.Paging)
                {
                    cellPaging = null;
                    break;
                }
            }
            using (var cellPagingForm = new CellPagingForm(cellPaging == null ? CellPaging.None : cellPaging.Value))
            {
                if (cellPagingForm.ShowDialog() == DialogResult.OK)
                {
                    foreach (Range tmpRange in (Application.Selection as Range).Cells)
                    {
                        if (CellHelper.IsValidCell(tmpRange))
                        {
                            // Only Paging is changed. Other settings already in the cell's field
                            // are kept because CreateField starts from the existing ID.
                            DatasetField field = CreateField(tmpRange.ID);
                            field.Paging = cellPagingForm.Paging;
                            tmpRange.ID = JsonConvert.SerializeObject(field);
                        }
                    }
                    UpdateUIByCurrentSelection();
                }
            }
        }

        /// <summary>
        /// Returns the ECharts map of the worksheet's sheet data, keyed by chart id, the same map
        /// NewReportForm_Closed_InsertChart adds to.
        /// </summary>
        public Dictionary<int, ECharts.EChartsField> GetEChartsPictures(Worksheet ws)
        {
            return _mgr.GetSheetData(ws).EChartsPictures;
        }

        public Dictionary<int, ControlField> GetControlPictures(Worksheet ws)
        {
            return _mgr.GetSheetData(ws).ControlsPicture;
        }

        public Dictionary<int, Controls.URLField> GetURLPictures(Worksheet ws)
        {
            return _mgr.GetSheetData(ws).URLPictures;
        }
    }
}
