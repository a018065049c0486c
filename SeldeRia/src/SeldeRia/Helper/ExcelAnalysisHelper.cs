/*
 * Clears, resets and refreshes the data tables of the active Excel workbook that are bound to
 * remote datasets, where each list object holds dataset field cells on its first data row. The
 * public entry points check the workbook's isExcelAnalysis flag and the license, then call
 * ExcelAnalysisResetAllSheet or ExcelAnalysisResetSheet to empty tables back to their field row,
 * or ExcelAnalysisExec to fill them with downloaded CSV rows. ExcelAnalysisExec runs the download
 * and fill on a background Task while a modal Waiting form is shown. The worker polls that form's
 * isClose flag through CheckExcelAnalysisCancel, and FinallyAnalysisHandle marshals back onto the
 * form's thread to restore settings, recalculate, handle pivot tables and charts, close the form
 * and report errors. For each table, the refresh reads fields, drops filters, fetches and parses
 * CSV, sizes buffers, resizes the table, writes column by column, then restores sort and filters.
 */
using static SeldeRia.ExcelAddin;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using SeldeRia.Module;
using Talsarix.ExtensionWrapper.Models;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Util;
using PelraVio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using WordAddInBase.Util;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;

namespace SeldeRia.Helper
{
    public class ExcelAnalysisHelper
    {
        /// <summary>
        /// Resets each list object on the sheet, or only the one named activeDatasetName when
        /// isActiveDataset is true, back to its field row. It lifts filters, re-binds SSRRANGE
        /// names to field cells, clears everything below the fields, and writes either each field's
        /// default value or a blank space. It then shrinks the table to end at the last field row,
        /// reapplies the saved filters, and deletes sheet rows that became empty.
        /// </summary>
        public static void ExcelAnalysisResetSheet(Worksheet worksheet, bool isclear, bool isActiveDataset, string activeDatasetName)
        {
            // The sheet's position is kept so the worksheet object can be fetched again by index
            // after each table has been reset.
            var index = worksheet.Index;
            Dictionary<string, List<FilterColumnInfo>> filters = new Dictionary<string, List<FilterColumnInfo>>();
            // Collects the current filter state of every table on the sheet, keyed by table name,
            // so it can be put back after the rows are cleared.
            ListObjectHelper.GetListObjectFilters(worksheet, null, filters);
            // A sheet without any saved filter skips both the ShowAllData call and the filter
            // restore below.
            var hasFilters = filters.Count() > 0;

            for (int i = 0; i < worksheet.ListObjects.Count; i++)
            {
                ListObject tb = worksheet.ListObjects[i + 1] as ListObject;
                if (isActiveDataset && tb.Name != activeDatasetName)
                {
                    continue;
                }
                // The last used row is taken before anything is cleared, so the rows that become
                // empty can be deleted at the end by comparing against it.
                int maxrow = SheetHelper.GetMaxUserRangeRow(worksheet);

                WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNameTableName, worksheet.Name, tb.Name) + SeldaRa.ExcelAddin_ClearData);

                Range tbrg = tb.Range;
                int mincol = tbrg.Column;
                // The last used row of the whole sheet. For example, a used range that starts at
                // row 3 and spans 10 rows gives 12.
                int wsMaxRow = worksheet.UsedRange.Rows.Count + worksheet.UsedRange.Row - 1;
                int maxcol = tbrg.Columns.Count + mincol - 1;
                // Finds the field cells inside the table range. Each DatasetField carries the Row
                // and Column of its cell, which drive all the clearing below.
                List<DatasetField> listField = RangeHelper.GetTableField(tbrg, true);
                // Starts at the table's current last row, and the field loop below raises it if a
                // field lies further down.
                var maxRowInList = tbrg.Row + tbrg.Rows.Count - 1;
                // Defaults to the row under the header. It is only replaced when fields exist, and
                // a table without fields is left untouched.
                var maxRowOfFields = tbrg.Row + 1;
                if (listField.Count > 0)
                {
                    // The lowest row that holds a field. For example, with the header in row 4 and
                    // fields in row 5, this is 5 and everything from row 6 down is cleared.
                    maxRowOfFields = listField.Max(t => t.Row);
                    // Filters are lifted first so that rows hidden by a filter are cleared and
                    // resized as well.
                    if (hasFilters && tb.AutoFilter != null)
                    {
                        tb.AutoFilter.ShowAllData();
                    }
                    // The data body range is kept from before the resize, so its row height can be
                    // checked after the filters are reapplied.
                    Range rg = tb.DataBodyRange;

                    Names ns = ThisAddin.ActiveWorkbook.Application.Names;
                    // Only workbook names commented "SSRRANGE" that resolve to a range on this
                    // same sheet are re-bound.
                    foreach (Name n in ns.Where(t => t.Comment == "SSRRANGE" && RangeHelper.HasRefersToRange(t) && t.RefersToRange.Worksheet.Name == worksheet.Name))
                    {
                        try
                        {
                            var rg2 = n.RefersToRange;
                            // A name is re-bound only when exactly one field cell sits at the
                            // name's top-left cell. A name matching no field, or several, is left
                            // as it is.
                            var listItems = listField.Where(t => t.Column == rg2.Column && t.Row == rg2.Row);
                            if (listItems != null && listItems.Count() == 1)
                            {
                                var df = listItems.First();

                                //复原式定义名称 
                                string newName = "_" + Guid.NewGuid().ToString("N");
                                Range cellrange = (Range)worksheet.Cells[df.Row, df.Column];
                                if (n != null && listField.Count() > 0)
                                {
                                    // Assigns the existing name to the field cell, hides it, marks
                                    // it SSRRANGE again, and records the name-to-field mapping in
                                    // the workbook's cellNameID table through the indexer, which
                                    // overwrites any earlier entry.
                                    cellrange.Name = n.Name;
                                    ((Name)cellrange.Name).Visible = false;
                                    ((Name)cellrange.Name).Comment = "SSRRANGE";
                                    ThisAddin.GetWorkbookBindData(ThisAddin.ActiveWorkbook).cellNameID[((Name_)((Name)cellrange.Name)).Name.ToString()] = df;
                                }
                                else
                                {
                                    // This branch uses a new name made of "_" plus a GUID without
                                    // dashes. It adds the name with Add, which throws if the key
                                    // already exists; the catch below would log that.
                                    cellrange.Name = newName;
                                    ((Name)cellrange.Name).Visible = false;
                                    ((Name)cellrange.Name).Comment = "SSRRANGE";
                                    ThisAddin.GetWorkbookBindData(ThisAddin.ActiveWorkbook).cellNameID.Add(newName, df);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure on one name is only logged, and the loop continues with
                            // the next name.
                            LogManager.GetCurrentClassLogger().Error("ExcelAnalysisResetSheet" + e);
                        }
                    }
                    // Clears values and formats across the full table width below the last field
                    // row. For example, with fields in row 5 and the sheet used down to row 200,
                    // rows 6 to 200 are cleared in columns mincol to maxcol.
                    if (wsMaxRow > maxRowOfFields)
                    {
                        Range rg1 = worksheet.Range(worksheet.Cells[maxRowOfFields + 1, mincol], worksheet.Cells[wsMaxRow, maxcol]);
                        rg1.Clear();
                    }

                    for (int j = 0; j < listField.Count; j++)
                    {
                        DatasetField df = listField[j];
                        // A field below the table's last row pushes maxRowInList down, so the
                        // non-field columns keep their rows down to that field.
                        if (df.Row > maxRowInList)
                        {
                            maxRowInList = df.Row;
                        }
                        // Clears the field's own column from the row under the field down to the
                        // sheet's last used row. This catches fields that lie outside the table
                        // width.
                        if (wsMaxRow > df.Row + 1)
                        {
                            Range rg1 = worksheet.Range(worksheet.Cells[df.Row + 1, df.Column], worksheet.Cells[wsMaxRow, df.Column]);
                            rg1.Clear();
                        }
                        var workCell = worksheet.Cells[df.Row, df.Column];
                        // When not clearing, the field's default value is written only if the
                        // shown text differs, which avoids a write for cells that already match.
                        if (!isclear)
                        {
                            if (workCell.Text != null && workCell.Text.ToString() != df.GetCellVale(false))
                            {

                                workCell.Value = df.GetCellVale(false);
                            }
                        }
                        else
                        {
                            // When clearing, the cell gets a single space instead of an empty
                            // value. Its ID string is read before the write and set again after
                            // it, so the field cell keeps the ID it carried.
                            string id = ((Range)workCell).ID;
                            workCell.Value = " ";
                            ((Range)workCell).ID = id;
                        }
                    }
                    // Handles the table columns that hold no field, such as formula columns. These
                    // keep rows down to maxRowInList and are cleared from the next row to the
                    // sheet's last used row.
                    for (int j = tbrg.Column; j <= maxcol; j++)
                    {
                        if (!listField.Exists(t => t.Column == j))
                        {
                            if (wsMaxRow > maxRowInList + 1)
                            {
                                Range rg1 = worksheet.Range(worksheet.Cells[maxRowInList + 1, j], worksheet.Cells[wsMaxRow, j]);
                                rg1.Clear();
                            }
                        }
                    }

                    // Shrinks the table so its last row is the last field row. This only happens
                    // when that row lies below the header row.
                    if (maxRowOfFields > tbrg.Row)
                    {
                        tb.Resize(worksheet.Range(worksheet.Cells[tbrg.Row, tbrg.Column], worksheet.Cells[maxRowOfFields, maxcol]));
                    }
                    try
                    {
                        // Reapplies the saved filter only for a table that had one. If the data
                        // body's row height reads as "0", it gets the header row's height. Any
                        // error here is ignored.
                        if (hasFilters && tb.AutoFilter != null && filters.ContainsKey(tb.Name))
                        {
                            ListObjectHelper.SetFilter(worksheet, tb, null, filters);
                            if (rg.RowHeight.ToString() == "0")
                            {
                                rg.RowHeight = tb.HeaderRowRange.RowHeight;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }


                    // Compares the last used row now with the one taken before clearing. For
                    // example, 200 before and 6 after gives the row range "6:200", which is
                    // deleted; errors are ignored.
                    var maxrow1 = SheetHelper.GetMaxUserRangeRow(worksheet);
                    try
                    {
                        if (maxrow1 < maxrow)
                        {
                            worksheet.Range(maxrow1 + ":" + maxrow).Rows.Delete();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // Fetches the worksheet again by its saved index from the active workbook
                    // before the next table is processed.
                    worksheet = ThisAddin.ActiveWorkbook.Worksheets[index] as Worksheet;
                }
            }
        }

        /// <summary>
        /// 清除所有报表
        /// </summary>
        public static void ExcelAnalysisClearAllTable()
        {
            // Acts only when the active workbook is flagged for analysis. A missing license shows
            // a message and stops.
            WorkbookBindData data = ThisAddin.GetWorkbookBindData(ThisAddin.ActiveWorkbook);
            if (data.isExcelAnalysis)
            {
                if (!LicenseHelper.License.HasExcelAnalysisLicense)
                {
                    MessageBox.Show(string.Format(SeldaRa.License_NoReportLicense, SeldaRa.Report_ExcelAnalysis));
                    return;
                }

                // Refuses to clear while any table mixes fields from more than one dataset. The
                // message lists one sheet and table pair per line, and nothing is changed.
                var list = ExcelAnalysisCheckTable();
                if (list.Count() > 0)
                {
                    string message = "";
                    for (int i = 0; i < list.Count; i++)
                    {
                        message += string.Format(SeldaRa.ExcelAddIn_DataSetMoreThenOne, list[i][0], list[i][1]) + "\r\n";
                    }
                    MessageBox.Show(message, SeldaRa.System_Tip);
                    return;
                }


                // Clears every table on every sheet. ExcelAnalysisResetAllSheet itself turns
                // events, screen updating and calculation off and restores them afterwards.
                ExcelAnalysisResetAllSheet(true, false);


                // Refreshes the ribbon state for the current selection after the tables change.
                ThisAddin.UpdateUIByCurrentSelection();
            }
        }

        /// <summary>
        /// 清除报表
        /// </summary>
        public static void ExcelAnalysisClearTable()
        {
            // The workbook reference is kept in a local variable because the pivot refresh below
            // takes it by ref.
            Workbook workbook = ThisAddin.ActiveWorkbook;
            WorkbookBindData data = ThisAddin.GetWorkbookBindData(workbook);
            if (data.isExcelAnalysis)
            {
                if (!LicenseHelper.License.HasExcelAnalysisLicense)
                {
                    MessageBox.Show(string.Format(SeldaRa.License_NoReportLicense, SeldaRa.Report_ExcelAnalysis));
                    return;
                }

                // Uses the same whole-workbook dataset check as the clear-all command, even though
                // only the active sheet is cleared.
                var list = ExcelAnalysisCheckTable();
                if (list.Count() > 0)
                {
                    string message = "";
                    for (int i = 0; i < list.Count; i++)
                    {
                        message += string.Format(SeldaRa.ExcelAddIn_DataSetMoreThenOne, list[i][0], list[i][1]) + "\r\n";
                    }
                    MessageBox.Show(message, SeldaRa.System_Tip);
                    return;
                }

                // Events and screen updating are turned off so that cell writes do not fire the
                // add-in's own change handlers. They are re-enabled in a finally block, so an
                // exception in the reset does not leave them off.
                try
                {
                    ThisAddin.Application.EnableEvents = false;
                    ThisAddin.Application.ScreenUpdating = false;

                    // Clears all tables on the active sheet only; a non-worksheet active sheet
                    // becomes null here.
                    ExcelAnalysisResetSheet(workbook.ActiveSheet as Worksheet, true, false, null);
                }
                finally
                {
                    ThisAddin.Application.EnableEvents = true;
                    ThisAddin.Application.ScreenUpdating = true;
                }

                //刷新数据透视表
                PivotTableHelper.ExcelAnalysisRefreshPivot(ref workbook, true);

                // Runs after the pivot tables have been refreshed against the emptied tables.
                ThisAddin.UpdateUIByCurrentSelection();

            }
        }
        /// <summary>
        /// 刷新报表
        /// </summary>
        public static void ExcelAnalysisRefreshTable()
        {
            // Refreshes all tables without the parameter panel, with the same flag and license
            // gate as the clear commands.
            WorkbookBindData data = ThisAddin.GetWorkbookBindData(ThisAddin.ActiveWorkbook);
            if (data.isExcelAnalysis)
            {
                if (!LicenseHelper.License.HasExcelAnalysisLicense)
                {
                    MessageBox.Show(string.Format(SeldaRa.License_NoReportLicense, SeldaRa.Report_ExcelAnalysis));
                    return;
                }

                try
                {
                    ThisAddin.Application.ScreenUpdating = false;
                    // ExcelAnalysisExec blocks in its modal wait dialog until the worker closes
                    // it. So the finally below restores screen updating only after the refresh has
                    // finished or been cancelled.
                    ExcelAnalysisExec(false, false);
                }
                finally
                {
                    ThisAddin.Application.ScreenUpdating = true;
                }

                ThisAddin.UpdateUIByCurrentSelection();
            }
        }

        public static void ExcelAnalysisRefreshDataSet()
        {
            // Refreshes only the table that contains the active cell. If the active cell is
            // outside any table, only the UI state is updated.
            WorkbookBindData data = ThisAddin.GetWorkbookBindData(ThisAddin.ActiveWorkbook);
            if (data.isExcelAnalysis)
            {
                if (!LicenseHelper.License.HasExcelAnalysisLicense)
                {
                    MessageBox.Show(string.Format(SeldaRa.License_NoReportLicense, SeldaRa.Report_ExcelAnalysis));
                    return;
                }

                ListObject lobj = ThisAddin.Application.ActiveCell.ListObject;
                if (lobj != null)
                {
                    // With isActiveDataset set and a table name given, ExcelAnalysisExec skips
                    // every other sheet and every other table on the active sheet.
                    ExcelAnalysisExec(false, true, lobj.Name);
                }
                ThisAddin.UpdateUIByCurrentSelection();
            }
        }

        /// <summary>
        /// 刷新所有报表
        /// </summary>
        public static void ExcelAnalysisRefreshAllTable()
        {
            // The full refresh passes showParamPanel true. ExcelAnalysisExec then offers to save,
            // saves the report first, and uses the returned report id.
            WorkbookBindData data = ThisAddin.GetWorkbookBindData(ThisAddin.ActiveWorkbook);
            if (data.isExcelAnalysis)
            {
                if (!LicenseHelper.License.HasExcelAnalysisLicense)
                {
                    MessageBox.Show(string.Format(SeldaRa.License_NoReportLicense, SeldaRa.Report_ExcelAnalysis));
                    return;
                }
                ExcelAnalysisExec(true, false);
                ThisAddin.UpdateUIByCurrentSelection();
            }
        }

        /// <summary>
        /// 页集和刷新参数设置
        /// </summary>
        public static void ExcelAnalysisSheetSetting()
        {
            // Checked before any sheet access, so without the license the settings dialog never
            // opens.
            if (!LicenseHelper.License.HasExcelAnalysisLicense)
            {
                MessageBox.Show(string.Format(SeldaRa.License_NoReportLicense, SeldaRa.Report_ExcelAnalysis));
                return;
            }

            Worksheet ws = ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;
            // The active sheet's name is checked for a rename before the modal settings form
            // opens.
            ThisAddin.CheckSheetNameChanged(ws);

            SheetPageForm setting = new SheetPageForm();
            setting.ShowDialog();
        }

        /// <summary>
        /// Same gate as the sheet settings command. The active sheet's name is passed into the
        /// modal form.
        /// </summary>
        public static void ExcelAnalysisWebSheetDisplay()
        {
            if (!LicenseHelper.License.HasExcelAnalysisLicense)
            {
                MessageBox.Show(string.Format(SeldaRa.License_NoReportLicense, SeldaRa.Report_ExcelAnalysis));
                return;
            }

            Worksheet ws = ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;
            ThisAddin.CheckSheetNameChanged(ws);

            WebSheetHiddenForm form = new WebSheetHiddenForm(ws.Name);
            form.ShowDialog();
        }

        /// <summary>
        /// Inserts a table column at a 1-based position computed from the selected column's offset
        /// in the table plus index. For example, a table starting in column 3 with the selection in
        /// column 5 and index 1 gives position 3. The new column takes the selected column's place
        /// and shifts it right.
        /// </summary>
        public static void ExcelAnalysisInsertColumn(int index)
        {
            if (ThisAddin.Application.Selection is Range)
            {
                Range rg = ThisAddin.Application.Selection as Range;
                ListObject lobj = rg.ListObject;
                if (lobj != null)
                {
                    lobj.ListColumns.Add(rg.Column - lobj.Range.Column + index);
                }
            }
        }


        /// <summary>
        /// Warns about pivot tables before a refresh and returns false when the user chooses to
        /// stop. Yes on the first dialog stops, and Cancel on the second or third stops. Each list
        /// shows at most 50 entries, and any exception is logged and treated as permission to
        /// continue.
        /// </summary>
        public static bool ExcelAnalysisCheckPivotTable()
        {
            try
            {
                // Lists the pivot table sources found in the workbook. Any non-empty result
                // triggers a Yes/No warning.
                List<string> pivotRangeList = PivotTableHelper.GetPivotTableRangeSource(ThisAddin.ActiveWorkbook);
                if (pivotRangeList.Count > 0)
                {
                    string pivotTableRangeSource = string.Join("\r\n", pivotRangeList.Take(50));

                    System.Windows.Forms.DialogResult result = MessageBox.Show(string.Format(SeldaRa.ExcelAddIn_ExcelAnalysisCheckPivotTable, pivotTableRangeSource), SeldaRa.System_Tip, MessageBoxButtons.YesNo);
                    if (result == System.Windows.Forms.DialogResult.Yes)
                    {
                        return false;
                    }
                }

                // Lists pivot items found in the workbook. The warning shows each one as its
                // sheet, pivot table and item name.
                List<PivotItemInfo> pivotItems = PivotTableHelper.GetPivotItemInfos(ThisAddin.ActiveWorkbook);
                if (pivotItems.Count > 0)
                {
                    IEnumerable<string> strPivotItems = pivotItems.Take(50).Select(t => string.Format(SeldaRa.PivotTableHelper_SheetPivotTablePivotItem, t.SheetName, t.PivotTableName, t.Name));
                    string pivotItemsStr = string.Join("\r\n", strPivotItems);

                    if (MessageBox.Show(SeldaRa.PivotTableHelper_PivotFilterWarning + "\r\n" + pivotItemsStr, SeldaRa.System_Tip, MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return false;
                    }
                }
                // Lists calculated pivot fields reported as problems. The user may still continue
                // with OK.
                List<String> caculatedPivotFieldNames = PivotTableHelper.GetProblemCalculationField(ThisAddin.ActiveWorkbook);
                if (caculatedPivotFieldNames.Count > 0)
                {
                    IEnumerable<string> strPivotFields = caculatedPivotFieldNames.Take(50);
                    string caculatedPivotFieldNamesStr = string.Join("\r\n", strPivotFields);

                    if (MessageBox.Show(SeldaRa.PivotTableHelper_ProblemPivotFieldWarning + "\r\n" + caculatedPivotFieldNamesStr, SeldaRa.System_Tip, MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error(e);
                return true;
            }

        }

        /// <summary>
        /// 检查是否有多个页集公用的字段被放在报表上
        /// </summary>
        /// <returns>检查到的报表名称的二维数组</returns>
        public static List<object[]> ExcelAnalysisCheckTable()
        {

            // Events are off while the cell ranges are read. They are restored in a finally block,
            // so an exception does not leave them disabled.
            ThisAddin.Application.EnableEvents = false;

            // Each entry is a two-element array of sheet name and table name. An empty list means
            // no table mixes datasets.
            List<object[]> list = new List<object[]>();

            try
            {
                //循环每一页
                for (int i = 0; i < ThisAddin.ActiveWorkbook.Worksheets.Count; i++)
                {
                    Worksheet ws = ThisAddin.ActiveWorkbook.Worksheets[i + 1] as Worksheet;

                    //循环每一个报表
                    for (int j = 0; j < ws.ListObjects.Count; j++)
                    {
                        ListObject tb = ws.ListObjects[j + 1] as ListObject;

                        Range tbrg = tb.Range;
                        // Gets the table's field cells, which are then resolved to the datasets
                        // they come from.
                        List<DatasetField> listField = RangeHelper.GetTableField(tbrg, true);
                        var listDataset = ThisAddin.GetDataSetByDf(listField);

                        // More than one dataset in a single table marks it as mixed. The scan
                        // still continues over every table so all of them are reported.
                        if (listDataset.Count() > 1)
                        {
                            list.Add(new object[] { ws.Name, tb.Name });
                            continue;
                        }
                    }
                }
            }
            finally
            {
                ThisAddin.Application.EnableEvents = true;
            }
            return list;
        }

        /// <summary>
        /// 数据分析模式重置当前激活的表格
        /// </summary>
        /// <param name="isclear">是否为清除表格，如果为真则清空数据列表，否则不清空数据，将报表中数据源属性项的默认值插入报表后还原表格中数据为空的状态</param>
        /// <param name="isActiveDataset">是否仅生成当前活动区域的多维表</param>
        /// <param name="activeDatasetName">当前活动区域的多维表</param>
        /// <param name="workbook" >工作簿</param>
        public static void ExcelAnalysisResetAllSheet(bool isclear, bool isActiveDataset = false, string activeDatasetName = null, Workbook workbook = null)
        {
            // The current calculation mode is saved so it can be restored both on success and in
            // the finally block.
            var oldCalcMode = ThisAddin.Application.Calculation;
            if (workbook == null)
            {
                workbook = ThisAddin.ActiveWorkbook;
            }
            string workbookName = workbook.Name;
            // When the workbook is not already in the cleared state, chart templates and pivot
            // filters are saved before clearing. A later refresh that starts from the cleared
            // state restores them in FinallyAnalysisHandle.
            var isDataSource = WorkbookHelper.CheckIsClearData(workbook);

            if (!isDataSource)
            {
                //保存样式
                ShapeHelper.SaveChartTemplate(workbook);
                PivotTableHelper.SavePivotTableFilter(workbook, MacroHelper.CanRunMacro());
            }

            // Switches to manual calculation with events and screen updating off while many cells
            // are rewritten. All three are restored in the finally block.
            ThisAddin.Application.Calculation = XlCalculation.xlCalculationManual; //xlCalculationManual:手动计算
            ThisAddin.Application.EnableEvents = false;
            ThisAddin.Application.ScreenUpdating = false;
            WaitService.CreateWaitForm(SeldaRa.ExcelAddin_ClearData, SeldaRa.ExcelAddin_ClearData);
            try
            {
                for (int i = 0; i < workbook.Worksheets.Count; i++)
                {
                    Worksheet worksheet = workbook.Worksheets[i + 1] as Worksheet;
                    // Resets sheets in index order from 1 to Count, passing the same table filter
                    // to each sheet.
                    ExcelAnalysisResetSheet(worksheet, isclear, isActiveDataset, activeDatasetName);
                }
                // Calculation is restored before the pivot refresh so the pivots see recalculated
                // values. The finally block repeats the check in case an exception skipped this.
                if (ThisAddin.Application.Calculation != oldCalcMode)
                {
                    ThisAddin.Application.Calculation = oldCalcMode;//最后恢复计算状态
                }

                try
                {
                    // The workbook is fetched again by name before its pivot tables are refreshed.
                    // Any error from the pivot refresh is ignored.
                    workbook = WorkbookHelper.GetWorkbookByName(workbookName);
                    // 刷新数据透视表
                    PivotTableHelper.ExcelAnalysisRefreshPivot(ref workbook, false);
                }
                catch
                {
                }
            }
            catch
            {
            }
            finally
            {
                // Always closes the wait form, even though errors from the reset itself are
                // swallowed by the empty catch above.
                WaitService.CloseWaitForm();
                ThisAddin.Application.EnableEvents = true;
                ThisAddin.Application.ScreenUpdating = true;
                if (ThisAddin.Application.Calculation != oldCalcMode)
                {
                    ThisAddin.Application.Calculation = oldCalcMode;//最后恢复计算状态
                }
            }
        }
        /// <summary>
        /// Refreshes table data from the server. It optionally saves the report first, then starts
        /// a background Task that downloads CSV for each single-dataset table and writes it into
        /// the sheet. The UI thread blocks in a modal Waiting form that the Task closes through
        /// FinallyAnalysisHandle. Cancelling through the form makes the next
        /// CheckExcelAnalysisCancel throw, which ends the Task.
        /// </summary>
        public static void ExcelAnalysisExec(bool showParamPanel, bool isActiveDataset, string activeDatasetName = null)
        {

            ProfilerHelper.Start("ExcelAnalysisRefreshData");
            // Checks for cell editing before the workbook is touched.
            WindowHelper.CheckCellEditing();

            Workbook workbook = ThisAddin.ActiveWorkbook;
            WorkbookBindData data = ThisAddin.GetWorkbookBindData(workbook);
            string reportId = data.DesignReportId;

            if (showParamPanel)
            {
                // Only the full refresh asks this. Declining to go on with an unsaved workbook
                // ends the call before anything changes.
                if (!workbook.Saved && MessageBox.Show(SeldaRa.ExcelAddin_ExecuteSave, StringResource.SystemTip, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                    return;

                ProfilerHelper.Start("SaveReport");
                // A null id from SaveReport ends the refresh; otherwise the freshly saved report
                // id replaces the designer id.
                reportId = ThisAddin.SaveReport(true, false);
                if (reportId == null)
                    return;
                var t = ProfilerHelper.End("SaveReport");
                LogManager.GetCurrentClassLogger().Debug("SaveReport: |Cost: " + t);
            }

            ThisAddin.ClosePropertyForm();

            // The full Excel settings are saved for FinallyAnalysisHandle to restore. Meanwhile,
            // settings that leave calculation out are applied for the duration of the fill.
            ExcelSettingInfo excelSettingInfo = WindowHelper.GetExcelSettingInfo();
            WindowHelper.ApplyExcelSettingInfo(WindowHelper.GetExcelSettingInfoIgnoreCalculation());

            ThisAddin.Application.EnableEvents = false;
            ThisAddin.Application.ScreenUpdating = false;

            // Records whether the workbook starts from the cleared state. FinallyAnalysisHandle
            // then either restores saved pivot filters and chart templates or just refreshes the
            // pivot tables.
            bool isFromNoData = WorkbookHelper.CheckIsClearData(workbook);

            Waiting waiting = new Waiting(SeldaRa.ExcelAddIn_RefressData, SeldaRa.ExcelAddIn_RefressData);
            // Registering the form with WaitService lets the helpers below set captions and detect
            // cancellation without a reference to it.
            WaitService.SetForm(waiting);
            // The Task body runs off the UI thread. Cell writes go through the COM workbook while
            // the UI thread waits in ShowDialog.
            Task task = new Task(() =>
            {
                var service = new SpreadSheetReportModuleService(ThisAddin.WebConnect);
                ReportContext context = null;
                List<ErrorMessage> errorList = new List<ErrorMessage>();
                try
                {
                    // The worker waits for the form's window handle before calling Invoke, because
                    // Invoke needs that handle to exist.
                    waiting.WaitForCreateHandle();
                    waiting.FormClosing += waiting.Waiting_FormClosing;
                    waiting.Invoke(new System.Action(() =>
                    {
                        waiting.ShowCustomClose(true);
                    }));

                    // A null parameter array, or a form already closed, ends the Task early. The
                    // finally block still runs and closes the form, which releases ShowDialog.
                    JArray paramsArr = ParamsHelper.GetExcelAnalysisRefreshParams(workbook, showParamPanel, context, service, reportId);

                    if (paramsArr == null || waiting.isClose)
                        return;

                    var headers = OperationLogHelper.getLogHeaders();
                    OperationLogHelper.addSpreadsheetReportDesignerLog(data.ReportId, reportId, OperationLogType.SPREAD_SHEET_REPORT_DESIGNER_REFRESH, headers);

                    for (int wsi = 0; wsi < workbook.Worksheets.Count; wsi++)
                    {
                        // Checked at the start of every sheet and again after reading filters, so
                        // a cancel stops between steps.
                        CheckExcelAnalysisCancel();

                        //遍历所有工作表
                        Worksheet ws = workbook.Worksheets[wsi + 1] as Worksheet;

                        // For a single-table refresh, every sheet except the active one is
                        // skipped.
                        if (isActiveDataset && ws != workbook.ActiveSheet)
                        {
                            continue;
                        }

                        // The sheet's last used row is read before filling, so DeleteBlankRow can
                        // later remove rows left empty by a shorter result.
                        int sheetUsedRangeMaxRow = SheetHelper.GetMaxUserRangeRow(ws);

                        //筛选状态
                        Dictionary<string, List<FilterColumnInfo>> filters = new Dictionary<string, List<FilterColumnInfo>>();
                        //保存筛选
                        ListObjectHelper.GetListObjectFilters(ws, waiting, filters);

                        CheckExcelAnalysisCancel();

                        for (int tbi = 0; tbi < ws.ListObjects.Count; tbi++)
                        {
                            //遍历工作表中表格
                            ListObject lobj = ws.ListObjects[tbi + 1] as ListObject;
                            if (isActiveDataset && activeDatasetName != null && lobj.Name != activeDatasetName)
                            {
                                continue;
                            }
                            Range listObjectRange = lobj.Range;
                            List<DatasetField> listField = RangeHelper.GetTableField(listObjectRange, true);
                            //删除筛选
                            RemoveListObjectFilters(ws, lobj, filters, listField);

                            // Only tables whose fields all point to exactly one BizView id are
                            // refreshed. Tables with no bound field, or with several datasets, are
                            // skipped silently.
                            if (listField.Where(t => t.BizView != null).Select(t => t.BizView.Id).Distinct().Count() == 1)
                            {
                                try
                                {
                                    //复原公式定义名称 
                                    ListObjectHelper.FixBindingCellPosition(workbook, listObjectRange, listField);

                                    // The first field decides the dataset, which the check above
                                    // guarantees is shared by all bound fields.
                                    string datasetid = FieldHelper.GetDatasetId(listField[0]);

                                    // A self-query table whose dataset or fields were deleted
                                    // throws a plain exception. It is rethrown below, so the whole
                                    // refresh stops and the message is added to errorList.
                                    CheckSelfQueryFieldHasDelete(ws, listField, data);

                                    JArray fieldArr = ConvertListFieldToJArray(listField);

                                    // Self queries and parameter definitions are round-tripped
                                    // through JSON to turn the dictionary values into JArray for
                                    // the request.
                                    JArray selfQuerys = JsonConvert.DeserializeObject<JArray>(JsonConvert.SerializeObject(data.SelfQuerys.Values));
                                    JArray paramDefines = JsonConvert.DeserializeObject<JArray>(JsonConvert.SerializeObject(data.ParamDefines.Values));
                                    ExcelAnalysisGetDataObject dataObject =
                                    new ExcelAnalysisGetDataObject
                                    {
                                        service = service,
                                        ws = ws,
                                        lobj = lobj,
                                        reportid = reportId,
                                        datasetid = datasetid,
                                        fieldArr = fieldArr,
                                        selfQuerys = selfQuerys,
                                        paramDefines = paramDefines,
                                        paramsArr = paramsArr,
                                        headers = headers
                                    };

                                    // On a failed download this records the error in errorList and
                                    // returns an empty string; only a cancel is thrown on.
                                    string csvContent = GetRemoteCsvData(dataObject, ref errorList);
                                    string[][] csvData = ConvertCsvToArray(ws, lobj, csvContent, fieldArr);
                                    // Drops the reference to the raw CSV text once it has been
                                    // parsed.
                                    csvContent = "";

                                    // Works out the target rows: from the first field row down by
                                    // one row per CSV record.
                                    RangeInfo rangeInfo = GetResultRange(listObjectRange, listField, csvData);

                                    // Blanks the cell values under the new data rows across the
                                    // table width.
                                    DeleteExtraTableRangeValue(ws, rangeInfo);
                                    // An empty result takes the CleanListObject path, which leaves
                                    // the table at its field row with blank cells.
                                    if (csvData.Length > 0)
                                    {
                                        Dictionary<int, string> fieldmap = new Dictionary<int, string>();
                                        Dictionary<string, Object[,]> dicdata = new Dictionary<string, Object[,]>();
                                        // The order below is required. Buffer sizes and maxrow are
                                        // fixed first, then the table is resized, the buffers are
                                        // filled, and only then are the cells written.
                                        PrepareDataSize(fieldArr, csvData, listField, ref rangeInfo, ref fieldmap, ref dicdata);

                                        ResizeListObject(ws, lobj, rangeInfo, listField, ref errorList);

                                        ProcessCsvDataToDic(ws, lobj, fieldmap, ref csvData, ref dicdata, ref errorList);

                                        FillDataToListObject(ws, lobj, listField, dicdata, rangeInfo);

                                        ProcessListObjectSort(lobj);
                                    }
                                    else
                                    {
                                        CleanListObject(ws, lobj, listField, rangeInfo, ref errorList);
                                    }

                                }
                                catch (ExcelAnalysisErrorException)
                                {
                                    // This exception means the error is already in errorList. The
                                    // loop moves on to the next table, and the finally still
                                    // reapplies this table's filters.
                                    continue;
                                }
                                catch (Exception e)
                                {
                                    throw e;
                                }
                                finally
                                {
                                    // Runs for every refreshed table, success or failure, so the
                                    // saved filters are not lost.
                                    ListObjectHelper.ProcessListObjectFilters(ws, lobj, waiting, filters);
                                }
                                // Fetches the worksheet object again by index before the next
                                // table.
                                ws = workbook.Worksheets[wsi + 1] as Worksheet;
                            }
                        }

                        //删除空行
                        DeleteBlankRow(ws, sheetUsedRangeMaxRow);

                    }

                    // Shows the recalculation caption before the finally block starts the
                    // recalculation.
                    WaitService.SetWaitFormCaption(SeldaRa.ExcelAddIn_CalculationFormula);
                }
                catch (ExcelAnalysisCancelException)
                {
                    //取消
                    return;
                }
                catch (RemoteInvokerException e)
                {
                    // Server errors keep the result and server detail as the short text, with the
                    // server stack trace as the full text.
                    errorList.Add(new ErrorMessage(e.Result + "\r\n" + e.ServerDetail, e.ServerStackTrace + "\r\n"));
                }
                catch (Exception e)
                {
                    // Other errors are logged. The short text is the innermost exception's message
                    // shortened to 50 characters, and the full text is that exception's string.
                    LogManager.GetCurrentClassLogger().Error(e);
                    Exception lastException = ExceptionUtil.getLastException(e);
                    errorList.Add(new ErrorMessage(StringUtil.shortenString(lastException.Message, 50, true), lastException + "\r\n"));
                }
                finally
                {
                    // The query is closed with the context's client id, or an empty id when no
                    // context was opened.
                    service.closeQueryAnsy((context == null) ? "" : context.clientId);

                    // Runs on success, on error, on cancel and on early return. It is what closes
                    // the modal form and lets ExcelAnalysisExec return.
                    FinallyAnalysisHandle(workbook, excelSettingInfo, errorList, isActiveDataset, isFromNoData);

                    var t = ProfilerHelper.End("ExcelAnalysisRefreshData");
                    ProfilerHelper.Clear();
                    LogManager.GetCurrentClassLogger().Debug("ExcelAnalysisRefreshData: |Cost: " + t);
                }
            });
            // The Task starts before ShowDialog, and it waits for the form's handle before
            // touching the form.
            task.Start();
            waiting.Activate();
            waiting.ShowDialog();
        }

        /// <summary>
        /// Only applies when the first field is a self-query field. It throws when the workbook no
        /// longer holds that self-query dataset, or when any field id is missing from the dataset's
        /// field list. The message names the sheet and cell address.
        /// </summary>
        private static void CheckSelfQueryFieldHasDelete(Worksheet ws, List<DatasetField> listField, WorkbookBindData data)
        {
            string datasetid = FieldHelper.GetDatasetId(listField[0]);
            if (FieldHelper.IsSelfQuertField(listField[0].Field.Id))
            {
                if (!data.SelfQuerys.ContainsKey(datasetid))
                {
                    Exception e = new Exception(SeldaRa.ReportHelper_FieldHasDelete + "\r\n" + ws.Name + "!" + ws.Cells[listField[0].Row, listField[0].Column].Address + "\r\n" + listField[0].Field.Id + "/" + listField[0].Field.Alias);
                    throw e;
                }
                List<string> fieldIDList = data.SelfQuerys[datasetid].fields.Select(t => t.id).ToList();
                for (int i = 0; i < listField.Count; i++)
                {
                    if (!fieldIDList.Contains(listField[i].Field.Id))
                    {
                        Exception e = new Exception(SeldaRa.ReportHelper_FieldHasDelete + "\r\n" + ws.Name + "!" + ws.Cells[listField[i].Row, listField[i].Column].Address + "\r\n" + listField[0].Field.Id + "/" + listField[0].Field.Alias);
                        throw e;
                    }
                }
            }
        }

        /// <summary>
        /// Only under WPS, a table that has sort fields gets its sort applied again after the data
        /// is rewritten.
        /// </summary>
        private static void ProcessListObjectSort(ListObject lobj)
        {
            if (ThisAddin.isWps() && lobj.Sort.SortFields.Count > 0)
            {
                lobj.Sort.Apply();
            }
        }

        /// <summary>
        /// Lifts the table's filter only when the sheet had saved filters, the table has bound
        /// fields and an AutoFilter exists. The saved state is reapplied later by
        /// ProcessListObjectFilters.
        /// </summary>
        private static void RemoveListObjectFilters(Worksheet ws, ListObject lobj, Dictionary<string, List<FilterColumnInfo>> filters, List<DatasetField> listField)
        {
            if (filters.Count > 0 && listField.Count() > 0 && lobj.AutoFilter != null)
            {
                WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNameTableName, ws.Name, lobj.Name) + SeldaRa.ExcelAddIn_RemoveFilter);
                lobj.AutoFilter.ShowAllData();
            }
        }
        /// <summary>
        /// Builds one id/name/alias object per field in listField order. That order matters because
        /// CSV column j is later mapped to the field at index j.
        /// </summary>
        private static JArray ConvertListFieldToJArray(List<DatasetField> listField)
        {
            JArray fieldArr = new JArray();
            foreach (DatasetField df in listField)
            {
                JObject fieldobj = new JObject();
                fieldobj.Add("id", df.Field.Id);
                fieldobj.Add("name", df.Field.Name);
                fieldobj.Add("alias", df.Field.Alias);
                fieldArr.Add(fieldobj);
            }
            return fieldArr;
        }

        /// <summary>
        /// Strips a leading header line when it equals the field ids joined by commas plus "\n".
        /// For example, ids a and b give "a,b\n". Any other first line is kept and parsed as data.
        /// </summary>
        private static string[][] ConvertCsvToArray(Worksheet ws, ListObject lobj, string csvContent, JArray fieldArr)
        {
            // Looks up the registered wait form before updating the caption and checking for
            // cancellation.
            WaitService.GetForm();
            WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNameTableName, ws.Name, lobj.Name) + SeldaRa.ExcelAddin_ProcessData);
            CheckExcelAnalysisCancel();

            string csvHeader = string.Join(",", fieldArr.Select(t => t["id"].ToString())) + "\n";
            if (csvContent.StartsWith(csvHeader))
            {
                csvContent = csvContent.Substring(csvHeader.Length);
            }

            string[][] csvData = CSVHelper.ConvertCsvToArray(csvContent);
            return csvData;
        }


        /// <summary>
        /// Deletes whole sheet rows from the current last used row down to the last used row
        /// recorded before the fill. Any error is ignored.
        /// </summary>
        private static void DeleteBlankRow(Worksheet ws, int sheetUsedRangeMaxRow)
        {
            try
            {
                int maxrow1 = SheetHelper.GetMaxUserRangeRow(ws);
                if (maxrow1 < sheetUsedRangeMaxRow)
                {
                    ws.Range(maxrow1 + ":" + sheetUsedRangeMaxRow).Rows.Delete();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Writes empty strings, keeping formats, into rows maxrow + 1 through the sheet's last
        /// used row across the table columns. For example, maxrow 50 and last used row 200 blank
        /// rows 51 to 200.
        /// </summary>
        private static void DeleteExtraTableRangeValue(Worksheet ws, RangeInfo rangeInfo)
        {
            int wsMaxRow = ws.UsedRange.Rows.Count + ws.UsedRange.Row - 1;
            if (rangeInfo.maxrow + 1 < wsMaxRow)
            {
                ws.Range(ws.Cells[rangeInfo.maxrow + 1, rangeInfo.mincol], ws.Cells[wsMaxRow, rangeInfo.maxcol]).Value = "";
            }
        }
        /// <summary>
        /// The result starts at the topmost field row, or at the row under the header if a field
        /// sits above the table. It spans one row per CSV record. For example, minrow 5 with 100
        /// records gives maxrow 104, and an empty result gives minrow - 1.
        /// </summary>
        private static RangeInfo GetResultRange(Range tableRange, List<DatasetField> listField, string[][] csvData)
        {
            RangeInfo rangeInfo = new RangeInfo();
            rangeInfo.mincol = tableRange.Column;
            rangeInfo.maxcol = tableRange.Cells.Columns.Count + rangeInfo.mincol - 1;
            rangeInfo.minrow = listField.Min(t => t.Row);
            if (rangeInfo.minrow < tableRange.Row)
            {
                rangeInfo.minrow = tableRange.Row + 1;
            }
            rangeInfo.maxrow = rangeInfo.minrow + csvData.Length - 1;
            return rangeInfo;
        }

        private static void PrepareDataSize(JArray fieldArr, string[][] csvData, List<DatasetField> listField, ref RangeInfo rangeInfo, ref Dictionary<int, string> fieldMap, ref Dictionary<string, Object[,]> dicdata)
        {
            // Caps the row span at SheetHelper.MaxRowLimit. For example, 1000 records with a limit
            // of 500 give maxrow = minrow + 499 and buffers of 500 by 1.
            rangeInfo.maxrow = Math.Min(rangeInfo.minrow + csvData.Length - 1, rangeInfo.minrow + SheetHelper.MaxRowLimit - 1);
            string[] fieldIDArr = fieldArr.Select(t => t["id"].ToString()).ToArray();
            foreach (DatasetField df in listField)
            {
                // Allocates one n-by-1 buffer per distinct field id, so two cells bound to the
                // same field share a buffer.
                if (!dicdata.ContainsKey(df.Field.Id))
                {
                    dicdata.Add(df.Field.Id, new Object[Math.Min(csvData.Length, SheetHelper.MaxRowLimit), 1]);
                }
            }
            for (int i = 0; i < fieldIDArr.Length; i++)
            {
                // Maps each CSV column index to a field id in request order. ProcessCsvDataToDic
                // uses this map to route each value to its buffer.
                fieldMap.Add(i, fieldIDArr[i]);
            }
        }

        /// <summary>
        /// Used when the server returns no rows. It puts a single space in each field cell and
        /// shrinks the table to its header plus one row, across maxcol. A failed resize is recorded
        /// in errorList and thrown as ExcelAnalysisErrorException, so the caller skips to the next
        /// table.
        /// </summary>
        private static void CleanListObject(Worksheet ws, ListObject lobj, List<DatasetField> listField, RangeInfo rangeInfo, ref List<ErrorMessage> errorList)
        {
            Range lrg = lobj.Range;
            foreach (DatasetField t in listField)
            {
                ws.Cells[t.Row, t.Column].Value = " ";
            }
            try
            {
                lobj.Resize(ws.Range(ws.Cells[lrg.Row, lrg.Column], ws.Cells[lrg.Row + 1, rangeInfo.maxcol]));
            }
            catch (Exception e)
            {
                string cellAddr = lrg.Cells.Count > 0 ? lrg.Cells[1].Address : string.Empty;
                string datasetId = listField.Count() > 0 ? listField[0].BizView.Id : string.Empty;
                Exception innerException = ExceptionUtil.getLastException(e);
                errorList.Add(new ErrorMessage(string.Format(SeldaRa.ExcelAddin_ErrorMessage
                        , ws.Name
                        , lobj.Name
                        , cellAddr
                        , datasetId
                        , StringUtil.shortenString(innerException.Message, 50, true))
                    , string.Format(SeldaRa.ExcelAddin_ErrorMessage
                        , ws.Name
                        , lobj.Name
                        , cellAddr
                        , datasetId
                        , innerException.ToString() + "\r\n")));
                throw new ExcelAnalysisErrorException(e);
            }
        }

        /// <summary>
        /// Opens the remote report on a separate thread and polls every 300 ms from the calling
        /// thread. The two threads share the finishOpenQuery flag and any exception from openQuery.
        /// If the wait form is closed, it waits up to one second for the thread and throws a
        /// cancel. Otherwise it rethrows the thread's exception or returns the context.
        /// </summary>
        public static ReportContext OpenRemoteReport(SpreadSheetReportModuleService service, string reportId)
        {
            Waiting waiting = WaitService.GetForm();
            ReportContext context = null;
            WaitService.SetWaitFormCaption(SeldaRa.ExcelAddIn_OpenRemoteReport);
            bool finishOpenQuery = false;
            Exception openQueryException = null;
            var t = new Thread(() =>
            {
                ProfilerHelper.Start("OpenRemoteReport");
                try
                {
                    context = service.openQuery(reportId, null);
                }
                catch (Exception ex)
                {
                    openQueryException = ex;
                }

                var time = ProfilerHelper.End("OpenRemoteReport");
                LogManager.GetCurrentClassLogger().Debug("OpenRemoteReport: |Cost: " + time);
                finishOpenQuery = true;
            });
            t.Start();
            while (true)
            {
                if (waiting.isClose)
                {
                    t.Join(1000);
                    throw new ExcelAnalysisCancelException();
                }
                else if (finishOpenQuery)
                {
                    break;
                }
                else
                {
                    System.Threading.Thread.Sleep(300);
                }
            }
            if (openQueryException != null)
            {
                throw openQueryException;
            }
            return context;
        }

        /// <summary>
        /// Downloads the table's CSV on a separate thread while the calling thread polls every 300
        /// ms for completion or cancel. The row limit passed is ThisAddin.excelMaxRow. On cancel,
        /// the thread gets up to one second, then CheckExcelAnalysisCancel throws. Any other
        /// failure is recorded in errorList with the sheet, table, first cell and dataset id, and
        /// an empty string is returned.
        /// </summary>
        private static string GetRemoteCsvData(ExcelAnalysisGetDataObject dataObject, ref List<ErrorMessage> errorList)
        {
            Worksheet ws = dataObject.ws;
            ListObject lobj = dataObject.lobj;
            Waiting waiting = WaitService.GetForm();

            string csvContent = "";
            try
            {
                WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNameTableName, ws.Name, lobj.Name) + SeldaRa.ExcelAddIn_DownLoadingData);
                ProfilerHelper.Start("GetRemoteCsvData");
                
                bool finishGetHtml = false;
                Exception getHtmlException = null;
                Thread t = new Thread(() =>
                {
                    try
                    {
                        csvContent = dataObject.service.getCSVData(dataObject.datasetid, dataObject.fieldArr, dataObject.paramsArr, dataObject.selfQuerys, dataObject.paramDefines, ThisAddin.excelMaxRow, dataObject.headers);
                    }
                    catch (Exception ex)
                    {
                        getHtmlException = ex;
                    }
                    finishGetHtml = true;
                });

                t.Start();
                while (true)
                {
                    if (waiting.isClose)
                    {
                        t.Join(1000);
                        CheckExcelAnalysisCancel();
                    }
                    // Completion is checked after the cancel check, so a download that finishes
                    // just before cancelling is still used.
                    if (finishGetHtml)
                    {
                        break;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(300);
                    }
                }

                var time = ProfilerHelper.End("GetRemoteCsvData");
                LogManager.GetCurrentClassLogger().Debug("GetRemoteCsvData: |Cost: " + time);
                if (getHtmlException != null)
                {
                    // The worker's exception is rethrown on this thread so the catch blocks below
                    // can record it.
                    throw getHtmlException;
                }
                WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNameTableName, ws.Name, lobj.Name)+ string.Format(SeldaRa.ExcelAddIn_DownLoadDataSuccess, time));
            }
            catch (ExcelAnalysisCancelException e)
            {
                // A cancel is passed through unchanged so the refresh stops instead of recording
                // an error.
                throw e;
            }
            catch (Exception e)
            {
                Range tbrg = lobj.Range;
                string cellAddr = tbrg.Cells.Count > 0 ? tbrg.Cells[1].Address : string.Empty;
                List<DatasetField> listField = RangeHelper.GetTableField(tbrg, true);
                string datasetId = listField.Count() > 0 ? listField[0].BizView.Id : string.Empty;

                string checkTimeout_exMsg = "";
                // A WebException adds a hint about the timeout setting that includes the web
                // status.
                if (e is WebException)
                {
                    checkTimeout_exMsg = string.Format(SeldaRa.ExcelAnalysisHelper_CheckTimeOutSetting + "\r\n", ((WebException)e).Status);
                }
                // For the "GetDataError" message, the short text uses the inner exception's
                // message and the full text the message one level deeper.
                if ("GetDataError" == e.Message)
                {
                    errorList.Add(new ErrorMessage(string.Format(SeldaRa.ExcelAddin_ErrorMessage

                            , ws.Name
                            , lobj.Name
                            , cellAddr
                            , datasetId
                            , checkTimeout_exMsg + StringUtil.shortenString(e.InnerException.Message, 50, true))
                        , string.Format(SeldaRa.ExcelAddin_ErrorMessage
                            , ws.Name
                            , lobj.Name
                            , cellAddr
                            , datasetId
                            , checkTimeout_exMsg + e.InnerException.InnerException.Message)));
                }
                else
                {
                    errorList.Add(new ErrorMessage(string.Format(SeldaRa.ExcelAddin_ErrorMessage

                            , ws.Name
                            , lobj.Name
                            , cellAddr
                            , datasetId
                            , checkTimeout_exMsg + StringUtil.shortenString(e.ToString(), 50, true))
                        , string.Format(SeldaRa.ExcelAddin_ErrorMessage
                            , ws.Name
                            , lobj.Name
                            , cellAddr
                            , datasetId
                            , checkTimeout_exMsg + e.ToString())));
                }
            }
            return csvContent;
        }

        /// <summary>
        /// Copies parsed rows into the per-field buffers: row i, column j goes to
        /// dicdata[fieldMap[j]][i, 0]. For example, row 2 ["x","y"] with map {0:"f1",1:"f2"} sets
        /// f1[2,0]="x" and f2[2,0]="y". Rows past MaxRowLimit stop the loop and add one over-limit
        /// error. The caller's array is then set to null through ref.
        /// </summary>
        private static void ProcessCsvDataToDic(Worksheet ws, ListObject lobj, Dictionary<int, string> fieldMap, ref string[][] csvData, ref Dictionary<string, Object[,]> dicdata, ref List<ErrorMessage> errorList)
        {
            WaitService.GetForm();
            WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNameTableName, ws.Name, lobj.Name) + SeldaRa.ExcelAddin_ProcessData);

            for (int i = 0; i < csvData.Length; i++)
            {
                if (i >= SheetHelper.MaxRowLimit)
                {
                    Range tbrg = lobj.Range;
                    string cellAddr = tbrg.Cells.Count > 0 ? tbrg.Cells[1].Address : string.Empty;
                    errorList.Add(new ErrorMessage(string.Format(SeldaRa.ExcelAddIn_SheetNameTableName, ws.Name, lobj.Name + "(" + cellAddr + ")") + SeldaRa.ExcelAddin_OutOfMaxRow));
                    break;
                }
                CheckExcelAnalysisCancel();

                string[] arr = csvData[i];
                for (int j = 0; j < arr.Length; j++)
                {
                    CheckExcelAnalysisCancel();

                    string v = arr[j];
                    dicdata[fieldMap[j]][i, 0] = v;
                }
            }
            csvData = null;
        }

        /// <summary>
        /// Writes each field's buffer down its column, starting at the field cell. It then extends
        /// the first data row of every non-field column down to maxrow by copying, falling back to
        /// AutoFill. Cancellation is checked once per column.
        /// </summary>
        public static void FillDataToListObject(Worksheet ws, ListObject lobj, List<DatasetField> listField, Dictionary<string, Object[,]> dicdata, RangeInfo rangeInfo)
        {
            ProfilerHelper.Start("FillDataToListObject");

            WaitService.GetForm();
            WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNameTableName, ws.Name, lobj.Name) + SeldaRa.ExcelAddIn_FillingDataToCell);
            CheckExcelAnalysisCancel();

            //填充数据
            for (int j = 0; j < listField.Count; j++)
            {
                CheckExcelAnalysisCancel();

                DatasetField df = listField[j];
                try
                {
                    WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNameTableNameColumnIndex, ws.Name, lobj.Name, j) + SeldaRa.ExcelAddIn_FillingDataToCell);
                    // Under WPS, the field cell is first copied over the rows below it, so the
                    // block written next lands on cells that carry the field cell's content and
                    // format.
                    if (ThisAddin.isWps())
                    {
                        Range rg0 = ws.Cells[df.Row, df.Column];
                        if (dicdata[df.Field.Id].Length > 1)
                        {
                            Range destRg = ws.Range(ws.Cells[df.Row + 1, df.Column], ws.Cells[df.Row + dicdata[df.Field.Id].Length - 1, df.Column]);
                            try
                            {
                                rg0.Copy(destRg);
                            }
                            catch (Exception e)
                            {
                                try
                                {
                                    ws.Cells[rangeInfo.minrow, j].AutoFill(destRg, XlAutoFillType.xlFillDefault);
                                }
                                catch (Exception)
                                {
                                    LogManager.GetCurrentClassLogger().Error("Wps Copy cell error!");
                                    LogManager.GetCurrentClassLogger().Error(e);
                                }
                            }
                        }
                    }
                    // An n-by-1 buffer has Length n, so for a field in row 5 with 100 values this
                    // writes rows 5 to 104.
                    ws.Cells[df.Row, df.Column].Resize(dicdata[df.Field.Id].Length, 1).Value = dicdata[df.Field.Id];

                }
                catch (Exception)
                {
                    // The fallback range runs from the field row to field row + n, one row more
                    // than the buffer holds.
                    ws.Range(ws.Cells[df.Row, df.Column], ws.Cells[df.Row + dicdata[df.Field.Id].Length, df.Column]).Value = dicdata[df.Field.Id];
                }
                try
                {
                    Range rg = ws.Cells[df.Row, df.Column];
                    // An empty field cell without an ID gets the serialized field as its ID, so
                    // the binding stays on the cell even when the first value is blank.
                    if (rg.Value == null || string.IsNullOrEmpty(rg.Value.ToString()))
                    {
                        if (string.IsNullOrEmpty(rg.ID))
                        {
                            rg.ID = JsonConvert.SerializeObject(df);
                        }

                    }
                }
                catch (Exception e)
                {
                    LogManager.GetCurrentClassLogger().Error("Empty Cell ID Set ID Error : " + e.ToString());
                }
            }

            //复制延伸的区域内的公式
            for (int j = rangeInfo.mincol; j <= rangeInfo.maxcol; j++)
            {
                CheckExcelAnalysisCancel();
                // Non-field columns, such as formula columns, get their first data row copied down
                // to maxrow, so formulas extend over all the new rows.
                if (listField.Count(t => t.Column == j) == 0)
                {
                    WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNameTableNameColumnIndex, ws.Name, lobj.Name, j) + SeldaRa.ExcelAddIn_FillingDataToCell);
                    var rg = ws.Range(ws.Cells[rangeInfo.minrow, j], ws.Cells[rangeInfo.maxrow, j]);
                    try
                    {
                        ws.Cells[rangeInfo.minrow, j].Copy(rg);
                    }
                    catch (Exception e)
                    {
                        try
                        {
                            ws.Cells[rangeInfo.minrow, j].AutoFill(rg, XlAutoFillType.xlFillDefault);
                        }
                        catch (Exception)
                        {
                            LogManager.GetCurrentClassLogger().Error("Copy cell error!");
                            LogManager.GetCurrentClassLogger().Error(e);
                        }
                    }
                }
            }
            // Releases the buffers once all columns are written.
            dicdata.Clear();

            var time = ProfilerHelper.End("FillDataToListObject");
            LogManager.GetCurrentClassLogger().Debug("FillDataToListObject: |Cost: " + time);
        }

        /// <summary>
        /// Resizes the table to end at rangeInfo.maxrow. This only happens when that row lies below
        /// the header and differs from the current last row. Formulas and array formulas in the
        /// first data row are saved and blanked, along with the cells below them. The table is then
        /// resized, and rows past the new end are cleared when it shrinks. Finally the formulas are
        /// written back. For example, a table on rows 4 to 50 with maxrow 20 ends at row 20 and has
        /// rows 21 to 50 cleared.
        /// </summary>
        public static void ResizeListObject(Worksheet ws, ListObject lobj, RangeInfo rangeInfo, List<DatasetField> listField, ref List<ErrorMessage> errorList)
        {
            ProfilerHelper.Start("ResizeListObject");

            Range rg1 = lobj.Range;

            int wsMaxRow = rg1.Row + rg1.Rows.Count - 1;

            // Skips the resize when the result needs no rows under the header or when the table
            // already ends at maxrow.
            if (rangeInfo.maxrow > rg1.Row && rangeInfo.maxrow != wsMaxRow)
            {
                try
                {
                    List<CellInfo> listCell = new List<CellInfo>();
                    List<CellInfo> arrCell = new List<CellInfo>();

                    for (int j = 1; j <= rg1.Columns.Count; j++)
                    {
                        Range c = (Range)ws.Cells[rg1.Row + 1, rg1.Column + j - 1];
                        //判断是否是公式数组
                        if ((bool)c.HasArray)
                        {
                            CellInfo cell = new CellInfo();
                            cell.CellAdress = c.Address;
                            cell.CellValue = c.FormulaArray.ToString();
                            arrCell.Add(cell);
                            c.Value = " ";
                            if (rg1.Rows.Count > 2)
                            {
                                Range rgdelete = ws.Range(ws.Cells[rg1.Row + 2, rg1.Column + j - 1], ws.Cells[rg1.Row + rg1.Rows.Count - 1, rg1.Column + j - 1]);
                                rgdelete.Value = "";
                            }
                        }
                        else if ((bool)c.HasFormula)
                        {
                            CellInfo cell = new CellInfo();
                            cell.CellAdress = c.Address;
                            cell.CellValue = c.Formula.ToString();
                            listCell.Add(cell);
                            c.Value = " ";
                            if (rg1.Rows.Count > 2)
                            {
                                Range rgdelete = ws.Range(ws.Cells[rg1.Row + 2, rg1.Column + j - 1], ws.Cells[rg1.Row + rg1.Rows.Count - 1, rg1.Column + j - 1]);
                                rgdelete.Value = "";
                            }
                        }
                    }

                    WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNameTableName, ws.Name, lobj.Name) + SeldaRa.ExcelAddin_ResizingTableRange);
                    lobj.Resize(ws.Range(ws.Cells[rg1.Row, rg1.Column], ws.Cells[rangeInfo.maxrow, rangeInfo.maxcol]));
                    if (wsMaxRow > rangeInfo.maxrow)
                    {
                        // This range starts at maxrow + 1, just after the last kept data row.
                        ws.Range(ws.Cells[rangeInfo.maxrow + 1, rg1.Column], ws.Cells[wsMaxRow, rangeInfo.maxcol]).Clear();
                    }

                    for (int c1 = 0; c1 < listCell.Count; c1++)
                    {
                        CellInfo ce = listCell[c1];
                        // Plain formulas go back to their saved addresses after the resize.
                        ws.Range(ce.CellAdress).Formula = ce.CellValue;
                    }

                    for (int c1 = 0; c1 < arrCell.Count; c1++)
                    {
                        CellInfo ce = arrCell[c1];
                        ws.Range(ce.CellAdress).FormulaArray = ce.CellValue;
                    }
                }
                catch (Exception originException)
                {
                    // A failure is recorded with the table's first cell and dataset id, then
                    // thrown as ExcelAnalysisErrorException so the caller skips to the next table.
                    string cellAddr = rg1.Cells.Count > 0 ? rg1.Cells[1].Address : string.Empty;
                    string datasetId = listField.Count() > 0 ? listField[0].BizView.Id : string.Empty;
                    Exception innerException = ExceptionUtil.getLastException(originException);
                    errorList.Add(new ErrorMessage(string.Format(SeldaRa.ExcelAddin_ErrorMessage
                            , ws.Name
                            , lobj.Name
                            , cellAddr
                            , datasetId
                            , StringUtil.shortenString(innerException.Message, 50, true))
                        , string.Format(SeldaRa.ExcelAddin_ErrorMessage
                            , ws.Name
                            , lobj.Name
                            , cellAddr
                            , datasetId
                            , innerException.ToString() + "\r\n")));

                    var t1 = ProfilerHelper.End("ResizeListObject");
                    LogManager.GetCurrentClassLogger().Debug("ResizeListObjectError: |Cost: " + t1);
                    throw new ExcelAnalysisErrorException(originException);
                }
            }
            var t = ProfilerHelper.End("ResizeListObject");
            LogManager.GetCurrentClassLogger().Debug("ResizeListObject: |Cost: " + t);
        }

        /// <summary>
        /// Completes a refresh on the wait form's thread through Invoke. It re-enables events and
        /// screen updating, restores the saved Excel settings and forces a full recalculation. It
        /// then either restores pivot filters and chart templates or refreshes the pivot tables.
        /// Last, it closes and unregisters the form and shows any collected errors.
        /// </summary>
        public static void FinallyAnalysisHandle(Workbook workbook, ExcelSettingInfo excelSettingInfo, List<ErrorMessage> errorList, bool isActiveDataset, bool isFromNoData)
        {
            Waiting waiting = WaitService.GetForm();

            WaitService.SetWaitFormCaption(SeldaRa.ExcelAddIn_CalculationFormula);
            waiting.Invoke(new System.Action(() =>
            {
                ProfilerHelper.Start("CalculationFormula");
                WaitService.SetWaitFormCaption(SeldaRa.ExcelAddIn_CalculationFormula);
                ThisAddin.Application.EnableEvents = true;
                ThisAddin.Application.ScreenUpdating = true;

                WindowHelper.ApplyExcelSettingInfo(excelSettingInfo);

                //强制重算，确保接下来将表格中的公式转换为自定义ID。
                ThisAddin.Application.CalculateFull();
                var t = ProfilerHelper.End("CalculationFormula");
                LogManager.GetCurrentClassLogger().Debug("CalculationFormula: | Cost: " + t);

                // Saved pivot filters and chart templates are restored only for an error-free,
                // uncancelled refresh that started from the cleared state. Every other case just
                // refreshes the pivot tables and adds their errors.
                if (errorList.Count == 0 && waiting.isClose == false && isFromNoData)
                {
                    bool canRunMacro = MacroHelper.CanRunMacro();
                    //应用数据透视表筛选
                    PivotTableHelper.ApplyPivotTableFilter(workbook, isActiveDataset, canRunMacro);

                    //恢复样式 
                    ShapeHelper.ApplyChartTemplate(workbook, isActiveDataset);
                }
                else
                {
                    List<ErrorMessage> pivotErrors = PivotTableHelper.ExcelAnalysisRefreshPivot(ref workbook, isActiveDataset);
                    errorList.AddRange(pivotErrors);


                }
                // isClose is set before Close. Closing the form ends the ShowDialog call in
                // ExcelAnalysisExec.
                waiting.isClose = true;
                waiting.Close();
                waiting = null;
                // Unregistering the form makes later CheckExcelAnalysisCancel calls no-ops until a
                // new form is set.
                WaitService.SetForm(null);
                System.GC.Collect();

                ShowExceptionForm(errorList);
            }));
        }

        /// <summary>
        /// Shows nothing when there are no errors. Otherwise it first shows the short messages, and
        /// OK on that dialog opens a second dialog with the complete messages.
        /// </summary>
        private static void ShowExceptionForm(List<ErrorMessage> errorList)
        {
            if (errorList.Count > 0)
            {
                using (ServerExceptionStreamliningForm streamliningForm = new ServerExceptionStreamliningForm())
                {
                    streamliningForm.ExceptionText = string.Join("\r\n", errorList.Select(t => t.message));

                    var dialogResult = streamliningForm.ShowDialog();

                    if (dialogResult == DialogResult.OK)
                    {
                        using (ServerExceptionForm form = new ServerExceptionForm())
                        {
                            form.ExceptionText = string.Join("\r\n", errorList.Select(t => t.completeMessage));
                            form.ShowDialog();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the workbook's settings XML with external resolution turned off. It finds the
        /// first Paging element anywhere, or appends one to the root, and removes that element's
        /// "c" attribute. The updated XML is then written back to the workbook.
        /// </summary>
        public static void ExcelAnalysisSetDefaultValue()
        {
            string settings = ReportHelper.GetSettingsXml(ThisAddin.ActiveWorkbook);
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(settings);
            XmlElement root = xmlDocument.DocumentElement;
            XmlElement pagingEle = xmlDocument.SelectSingleNode("//Paging") as XmlElement;
            if (pagingEle == null)
            {
                pagingEle = xmlDocument.CreateElement("Paging");
                root.AppendChild(pagingEle);
            }
            pagingEle.RemoveAttribute("c");
            ReportHelper.SetSettingsXml(ThisAddin.ActiveWorkbook, xmlDocument.InnerXml);
        }

        /// <summary>
        /// Throws ExcelAnalysisCancelException once the registered wait form has been closed by the
        /// user. When no form is registered it does nothing, so it is safe to call from every stage
        /// of the refresh.
        /// </summary>
        public static void CheckExcelAnalysisCancel()
        {
            Waiting waiting = WaitService.GetForm();
            if (waiting != null && waiting.isClose)
            {
                throw new ExcelAnalysisCancelException();
            }
        }
    }
}
