/*
 * Saves, restores, refreshes and inspects Excel or WPS pivot tables through NetOffice.
 * SavePivotTableFilter serializes each pivot's page, row and column field settings into JSON. It
 * stores that JSON as FilterJson in the sheet data from ThisAddin._mgr. ApplyPivotTableFilter
 * refreshes each pivot and replays that JSON through the Set*FieldsInfo methods, so the keys
 * written by the Get* methods must match the keys the Set* methods read. Both methods turn off
 * ScreenUpdating and EnableEvents, restore them in finally, keep ManualUpdate on for each pivot
 * while working, and stop early once the wait form reports it was closed. The other public methods
 * refresh pivots or list problem fields and sources as messages.
 */
using static SeldeRia.ExcelAddin;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using Talsarix.ExtensionWrapper.Models;
using Talsarix.WebClient;
using Talsarix.WebClient.Data;
using SeldeRia.Module;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using WordAddInBase.Util;
using Timer = System.Windows.Forms.Timer;
using System.Diagnostics;
using System.Threading;
using WordAddInBase;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using Exception = System.Exception;

namespace SeldeRia.Helper
{
    /// <summary>
    /// 用于处理微软数据透视表的辅助类
    /// </summary>
    partial class PivotTableHelper
    {
        /// <summary>
        /// 刷新透视表
        /// </summary>
        public static List<ErrorMessage> ExcelAnalysisRefreshPivot(ref Workbook workbook, bool isActiveSheet)
        {
            // The timing key must match the End call below; the cost it returns is only written to
            // the debug log.
            ProfilerHelper.Start("ExcelAnalysisRefreshPivot");

            var errMessageList = new List<ErrorMessage>();
            // An exception escaping here stops the remaining sheets; it is logged, and the
            // messages gathered up to that point are still returned.
            try
            {
                // When the active sheet is not a Worksheet the cast yields null, ws.Name then
                // throws inside RefreshWorksheetPiovtTable's own try, and an empty list comes
                // back.
                if (isActiveSheet)
                {
                    errMessageList = RefreshWorksheetPiovtTable(ref workbook, workbook.ActiveSheet as Worksheet);
                }
                else
                {
                    // Worksheets is 1-based, so the 0-based counter is shifted by one on access;
                    // Count is reread on every pass.
                    for (int i = 0; i < workbook.Worksheets.Count; i++)
                    {
                        var sheet = workbook.Worksheets[i + 1] as Worksheet;
                        var message = RefreshWorksheetPiovtTable(ref workbook, sheet);
                        // Messages from each sheet are appended in sheet order, so the caller sees
                        // them grouped by sheet.
                        errMessageList.AddRange(message);
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error(e.ToString());
            }

            var cost = ProfilerHelper.End("ExcelAnalysisRefreshPivot");
            LogManager.GetCurrentClassLogger().Debug($"RefreshPivot: | Cost: {cost}");

            return errMessageList;
        }

        /// <summary>
        /// Refreshes every pivot on ws and returns one message for each pivot where both
        /// RefreshTable and the PivotCache refresh fallback threw. workbook is passed by ref
        /// because after such a double failure it is looked up again by name and written back to
        /// the caller. ws and the pivot collection are also fetched again there, so later
        /// iterations work on the newly fetched objects.
        /// </summary>
        public static List<ErrorMessage> RefreshWorksheetPiovtTable(ref Workbook workbook, Worksheet ws)
        {
            var list = new List<ErrorMessage>();
            try
            {
                // Both names are captured before the loop so the workbook and sheet can be found
                // again by name after a failed refresh.
                var workbookName = workbook.Name;
                var worksheetName = ws.Name;

                // Count is reread on every iteration, so after the fallback re-fetch below the
                // loop continues over the newly fetched collection at the same index.
                var pivotTablesOnSheet = ws.PivotTables() as PivotTables;
                for (int j = 0; j < pivotTablesOnSheet.Count; j++)
                {
                    ProfilerHelper.Start("RefreshWorksheetPiovtTable");

                    // PivotTables is 1-based, hence j + 1.
                    var pivot = pivotTablesOnSheet[j + 1];
                    String pivotName = pivot.Name;
                    // The sheet/pivot heading is built once and reused in the wait caption and in
                    // the error text.
                    string messageCaptionHead = string.Format(SeldaRa.ExcelAddIn_SheetNamePivotName, worksheetName, pivotName);
                    try
                    {
                        WaitService.SetWaitFormCaption(messageCaptionHead + SeldaRa.ExcelAddIn_RefreshPiovtTable);

                        
                        // The first attempt is RefreshTable; any exception moves on to refreshing
                        // the pivot's cache, and only if that also throws is an error recorded.
                        pivot.RefreshTable();
                    }
                    catch (Exception)
                    {
                        try
                        {
                            pivot.PivotCache().Refresh();
                        }
                        catch (Exception)
                        {
                            // Both refresh attempts failed. The workbook, sheet and pivot
                            // collection are fetched again by the saved names, and the new
                            // workbook reaches the caller through ref. One ErrorMessage is
                            // recorded, with the same text in message and completeMessage.
                            workbook = WorkbookHelper.GetWorkbookByName(workbookName);
                            ws = workbook.Worksheets[worksheetName] as Worksheet;
                            pivotTablesOnSheet = ws.PivotTables() as PivotTables;
                            var error = new ErrorMessage() { message = messageCaptionHead + SeldaRa.PivotTableHelper_RefreshPivotTableError, completeMessage = messageCaptionHead + SeldaRa.PivotTableHelper_RefreshPivotTableError };
                            list.Add(error);
                        }
                    }

                    // End sits outside the inner try, so every pivot's cost is logged whether its
                    // refresh succeeded or not.
                    var cost = ProfilerHelper.End("RefreshWorksheetPiovtTable");
                    LogManager.GetCurrentClassLogger().Debug($"RefreshWorksheetPiovtTable: {worksheetName}!{pivotName}\tTimeCost:{cost}");
                }
            }
            catch (Exception e)
            {
                // An exception outside the per-pivot handling, such as a null ws, ends this sheet;
                // messages already added are kept.
                LogManager.GetCurrentClassLogger().Error(e.ToString());
            }

            return list;
        }

        /// <summary>
        /// 计算项需要报错的公式
        /// </summary>
        public static List<string> GetProblemCalculationField(Workbook workbook)
        {
            // The result holds one formatted line per pivot for a flagged calculated field, plus
            // one per row or column field that has a flagged calculated item.
            var list = new List<string>();
            // The formula is first split on these same characters outside quotes, so an operand
            // still containing one had it inside a quoted name. For example, ='Net-Sales'*2 splits
            // into Net-Sales and 2 and is flagged, while =Sales*2 splits into Sales and 2 and is
            // not.
            var sensitiveOperators = new List<string>();
            sensitiveOperators.Add("+");
            sensitiveOperators.Add("-");
            sensitiveOperators.Add("*");
            sensitiveOperators.Add("/");
            try
            {
                foreach (Worksheet worksheet in workbook.Worksheets)
                {
                    var pivotTablesOnSheet = worksheet.PivotTables() as PivotTables;
                    foreach (var pivot in pivotTablesOnSheet)
                    {
                        var calcuatedFields = pivot.CalculatedFields();
                        // CalculatedFields is indexed from 1 up to Count inclusive.
                        for (int i = 1; i <= calcuatedFields.Count; i++)
                        {
                            var calcuatedField = calcuatedFields[(i)];
                            try
                            {
                                var formula = calcuatedField.Formula;
                                var searchItem = SplitFormulaField(formula);
                                // The check asks whether any of the four operators occurs inside
                                // any operand; an empty formula yields no operands and is never
                                // flagged.
                                if (sensitiveOperators.Exists(delegate(string t) { return searchItem.Exists(item => item.Contains(t)); }))
                                {
                                    list.Add(string.Format(SeldaRa.PivotTableHelper_SheetPivotTablePivotItem, worksheet.Name, pivot.Name, calcuatedField.Name));
                                    // The break stops at the first flagged calculated field, so
                                    // this loop adds at most one line per pivot.
                                    break;
                                }
                            }
                            catch (Exception)
                            {
                                //忽略这种报错中不做展现
                            }
                        }

                        // The added line names the row field x, not the calculated item; the break
                        // only ends the items of this field, so every row field can add a line.
                        foreach (PivotField x in pivot.RowFields as PivotFields)
                        {
                            // The try is per field, so a field whose CalculatedItems or formula
                            // read throws is skipped, and the remaining fields are still checked.
                            try
                            {
                                var calculatedItems = x.CalculatedItems();
                                foreach (PivotItem calculatedItem in calculatedItems)
                                {
                                    var formula = calculatedItem.Formula;
                                    var searchItem = SplitFormulaField(formula);
                                    if (sensitiveOperators.Exists(delegate(string t) { return searchItem.Exists(item => item.Contains(t)); }))
                                    {
                                        list.Add(string.Format(SeldaRa.PivotTableHelper_SheetPivotTablePivotItem, worksheet.Name, pivot.Name, x.Name));
                                        break;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                //忽略这种报错中不做展现
                            }
                        }

                        // The same check as for row fields, so a single pivot can contribute lines
                        // from all three loops.
                        foreach (PivotField x in pivot.ColumnFields as PivotFields)
                        {
                            try
                            {
                                foreach (var calculatedItem in x.CalculatedItems())
                                {
                                    var formula = calculatedItem.Formula;
                                    var searchItem = SplitFormulaField(formula);
                                    if (sensitiveOperators.Exists(delegate(string t) { return searchItem.Exists(item => item.Contains(t)); }))
                                    {
                                        list.Add(string.Format(SeldaRa.PivotTableHelper_SheetPivotTablePivotItem, worksheet.Name, pivot.Name, x.Name));
                                        break;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                //忽略这种报错中不做展现
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure outside the per-item handling is logged, and the lines collected
                // before it are returned.
                LogManager.GetCurrentClassLogger().Error("GetProblemCalculationField error: " + e.ToString());
            }

            return list;
        }

        /// <summary>
        /// Splits a calculated formula into operands on + - * / found outside single quotes, after
        /// dropping one leading '='. Quote characters are dropped, operators inside quotes stay in
        /// the operand, and a doubled quote '' becomes one literal quote without toggling quoting.
        /// Example: =a+'b-c'*2 gives a, b-c and 2. A null or empty formula gives an empty list.
        /// </summary>
        private static List<string> SplitFormulaField(string formula)
        {
            if (string.IsNullOrEmpty(formula))
            {
                return new List<string>();
            }

            // Only a single leading '=' is removed; the rest of the text is scanned as it is.
            if (formula.StartsWith("="))
            {
                formula = formula.Remove(0, 1);
            }

            var splitCharaters = new List<char>() { '+', '-', '*', '/' };
            var stringSplitted = new List<string>();
            var itemCharacter = new StringBuilder("");
            // This is true while the scan is between an opening and a closing single quote.
            var quotesOuterOn = false;
            for (int i = 0; i < formula.Length; i++)
            {
                if (formula[i] == '\'')
                {
                    // Two quotes in a row add one quote to the operand and skip the second
                    // character, so quoting state is unchanged.
                    if (i < formula.Length - 1 && formula[i + 1] == '\'')
                    {
                        itemCharacter.Append(formula[i]);
                        i++;
                    }
                    else
                    {
                        quotesOuterOn = !quotesOuterOn;
                    }
                }
                else if (splitCharaters.Contains(formula[i]))
                {
                    if (!quotesOuterOn)
                    {
                        // An operator outside quotes closes the current operand even when it is
                        // empty, so -a gives an empty operand followed by a, and a--b gives a, an
                        // empty operand, and b.
                        stringSplitted.Add(itemCharacter.ToString());
                        itemCharacter.Clear();
                    }
                    else
                    {
                        itemCharacter.Append(formula[i]);
                    }
                }
                else
                {
                    itemCharacter.Append(formula[i]);
                }
            }

            // The last operand is always added, so a trailing operator as in a+ yields a and an
            // empty string.
            stringSplitted.Add(itemCharacter.ToString());
            itemCharacter.Clear();
            return stringSplitted;
        }

        /// <summary>
        /// 保存透视表筛选条件
        /// </summary>
        public static void SavePivotTableFilter(Workbook workbook, bool runMacro)
        {
            //切换报表模式时保存并且没有刷新，透视表筛选条件不做保存
            if (ThisAddin.WebConnect.hasLogging)
            {
                // The SPREADSHEETREPORT_UNSAVEPIVOTTABLEITEM setting is read only when hasLogging
                // is true; when it is on, the method returns before anything is changed, leaving
                // every stored FilterJson as it was.
                var unSavePivotTableItem = SystemConfigProvider.Retrieve<Boolean>("SPREADSHEETREPORT_UNSAVEPIVOTTABLEITEM");
                if (unSavePivotTableItem.Value) return;
            }

            ProfilerHelper.Start("SavePivotTableFilter");
            // The form may be null, in which case the close check and the per-pivot captions below
            // are skipped.
            var waitingForm = WaitService.GetForm();
            WaitService.SetWaitFormCaption(SeldaRa.PivotTableHelper_SavingPivotTableFilter);
            //关闭界面渲染，提高性能
            var screenUpdating = ThisAddin.Application.ScreenUpdating;
            // The previous value, not true, is restored in the finally block, so a caller that had
            // already turned it off keeps it off.
            ThisAddin.Application.ScreenUpdating = false;
            //关闭界面事件，提高性能
            var enableEvents = ThisAddin.Application.EnableEvents;
            ThisAddin.Application.EnableEvents = false;

            try
            {
                // Worksheets and PivotTables are both indexed from 1 up to Count inclusive here.
                for (int i = 1; i <= workbook.Worksheets.Count; i++)
                {
                    var worksheet = workbook.Worksheets[i] as Worksheet;
                    var pivotTablesOnSheet = worksheet.PivotTables() as PivotTables;
                    var worksheetName = worksheet.Name;
                    // The sheet data holds a PivotTables dictionary keyed by pivot name; each
                    // entry's FilterJson is what ApplyPivotTableFilter replays later.
                    var sheetData = ThisAddin._mgr.GetSheetData(worksheet);
                    for (int j = 1; j <= pivotTablesOnSheet.Count; j++)
                    {
                        var pivot = pivotTablesOnSheet[j];
                        var pivotName = pivot.Name;

                        // ManualUpdate stays true while fields are read and is reset in the inner
                        // finally, which also runs on the continue and return paths below.
                        pivot.ManualUpdate = true;
                        try
                        {
                            if (waitingForm != null)
                            {
                                if (waitingForm.isClose)
                                {
                                    // Closing the wait form aborts the whole save. Both finally
                                    // blocks still run, and pivots handled before keep their newly
                                    // written FilterJson.
                                    return;
                                }
                                else
                                {
                                    WaitService.SetWaitFormCaption(
                                        string.Format(SeldaRa.ExcelAddIn_SheetNamePivotName, worksheetName,
                                            pivotName) + SeldaRa.PivotTableHelper_SavingPivotTableFilter);
                                }
                            }
                            //需要考虑wps上的SourceData会带上=
                            string strDataSource = pivot.SourceData.ToString();
                            // Only under WPS is a leading '=' stripped; under Excel the SourceData
                            // text is used as returned.
                            strDataSource = ThisAddin.isWps() ? (strDataSource.StartsWith("=") ? strDataSource.Remove(0, 1) : strDataSource) : strDataSource;
                            // When the source text cannot be turned into a range, any stored
                            // FilterJson is blanked, and ApplyPivotTableFilter skips pivots with
                            // empty JSON.
                            var datasourceRange = RangeHelper.ConvertRangeToA1Style(strDataSource);
                            if (datasourceRange == null)
                            {
                                if (sheetData.PivotTables.ContainsKey(pivotName))
                                {
                                    sheetData.PivotTables[pivotName].FilterJson = "";
                                }

                                continue;
                            }

                            // A source range that is not part of a list object gets the same
                            // blanking.
                            var listObject = datasourceRange.ListObject;
                            if (listObject == null)
                            {
                                if (sheetData.PivotTables.ContainsKey(pivotName))
                                {
                                    sheetData.PivotTables[pivotName].FilterJson = "";
                                }
                                continue;
                            }

                            // Filters are saved only when CheckIsRefresh returns true for the
                            // source list object; otherwise an existing entry keeps its previous
                            // FilterJson untouched.
                            var isCurrentClientRefreshed = ListObjectHelper.CheckIsRefresh(listObject);
                            if (isCurrentClientRefreshed)
                            {
                                // An entry is created on first save with empty JSON, and the JSON
                                // is filled in just below.
                                if (!sheetData.PivotTables.ContainsKey(pivotName))
                                {
                                    var info = new PivotTableInfo() { Name = pivotName, SheetName = worksheetName, FilterJson = "" };
                                    sheetData.PivotTables.Add(pivotName, info);
                                }
                                //保存
                                var obj = new JObject();
                                // Each of the three values is itself a JSON string, so FilterJson
                                // is JSON holding JSON strings; the Set* methods parse each value
                                // again with ToString and DeserializeObject.
                                obj["pageFields"] = GetPageFieldsInfo(pivot, runMacro, worksheetName, pivotName);
                                obj["rowFields"] = GetRowFieldsInfo(pivot, runMacro, worksheetName, pivotName);
                                obj["columnFields"] = GetColumnFieldsInfo(pivot, runMacro, worksheetName, pivotName);
                                sheetData.PivotTables[pivotName].FilterJson = JsonConvert.SerializeObject(obj);
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure here skips only this pivot's save; the loop goes on to the
                            // next pivot.
                            LogManager.GetCurrentClassLogger().Error($"SavePivotTableFilter Error : {pivotName}{e}");
                        }
                        finally
                        {
                            pivot.ManualUpdate = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error("SavePivotTableFilter error :" + e);
            }
            finally
            {
                //恢复界面渲染和界面事件
                ThisAddin.Application.ScreenUpdating = screenUpdating;
                ThisAddin.Application.EnableEvents = enableEvents;
            }
            // Reached only when the loops finish; the wait-form return above skips this log.
            var cost = ProfilerHelper.End("SavePivotTableFilter");
            LogManager.GetCurrentClassLogger().Debug($"SavePivotTableFilter: \tTimeCost:{cost}");
        }

        /// <summary>
        /// Gives a date-typed field still in General format the fixed format yyyy/m/d;@, so the
        /// workbook's field format changes as part of saving. Fields of other types, or with any
        /// other format, are untouched, and errors are only logged.
        /// </summary>
        private static void processPivotFieldNumberFormat(PivotTable pivotTable, PivotField pivotField)
        {
            try
            {
                if (pivotField.DataType == XlPivotFieldDataType.xlPivotFieldTypeDate && pivotField.NumberFormat == "General")
                {
                    var suitableDateFormat = "yyyy/m/d;@";
                    //不使用国际标准，这种传中文，服务器无法解析这种日期格式
                    pivotField.NumberFormat = suitableDateFormat;
                }
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error("processPivotFieldNumberFormat Error:" + e);
            }
        }

        /// <summary>
        /// Returns a JSON array string with one object per row field. Each object holds Name,
        /// AllItemsVisible, EnableMultiplePageItems, AutoSortField, AutoSortOrder, PivotFilters
        /// (itself a JSON string), VisiblePivotItems and HiddenPivotItems. A field that throws
        /// anywhere is left out of the array without being logged.
        /// </summary>
        private static string GetRowFieldsInfo(PivotTable pivotTable, bool runMacro, string worksheetname, string pivotname)
        {
            var rowFields = pivotTable.RowFields as PivotFields;
            var list = new List<JObject>();
            for (int i = 1; i <= rowFields.Count; i++)
            {
                try
                {
                    var pivotField = rowFields[i] as PivotField;
                    ProfilerHelper.Start("GetRowFieldsInfo");
                    var processItemCount = 0;
                    var pivotFieldName = pivotField.Name;
                    var field = new JObject();
                    field["Name"] = pivotFieldName;
                    // Booleans are stored as ToString text such as True or False, which bool.Parse
                    // accepts when SetRowFieldsInfo reads them back.
                    field["AllItemsVisible"] = pivotField.AllItemsVisible.ToString();
                    field["EnableMultiplePageItems"] = pivotField.EnableMultiplePageItems.ToString();
                    field["AutoSortField"] = pivotField.AutoSortField.ToString();
                    // ProcessPivotFieldSortFilter compares this saved text with "1" and "2" to
                    // choose the sort direction when restoring.
                    field["AutoSortOrder"] = pivotField.AutoSortOrder.ToString();
                    field["PivotFilters"] = GetPivotFieldFilters(pivotField);
                    // field is filled in place with the two item lists; the returned hidden count
                    // is used only in the log line.
                    processItemCount = GetPivotFieldManualFilters(pivotField, runMacro, worksheetname, pivotname, ref field);


                    list.Add(field);
                    // PivotItems is read again only to report the item count in the debug log.
                    var detail = $"GetRowFieldsInfo: {worksheetname}!{pivotname}\tpivotFieldName{pivotFieldName}\tpivotItemsCount:{(pivotField.PivotItems() as PivotItems).Count}\tprocessItemCount:{processItemCount}";
                    var cost = ProfilerHelper.End("GetRowFieldsInfo");
                    LogManager.GetCurrentClassLogger().Debug($"{detail}\tTimeCost: {cost}");
                }
                catch (Exception)
                {
                }
            }
            return JsonConvert.SerializeObject(list);
        }

        /// <summary>
        /// Builds the same per-field objects as GetRowFieldsInfo, but from the column fields, for
        /// SetColumnFieldsInfo; only the collection read and the timing and log keys differ.
        /// </summary>
        private static string GetColumnFieldsInfo(PivotTable pivotTable, bool runMacro, string worksheetname, string pivotname)
        {
            var columnFields = pivotTable.ColumnFields as PivotFields;
            var list = new List<JObject>();
            for (int i = 1; i <= columnFields.Count; i++)
            {
                try
                {
                    var pivotField = columnFields[i] as PivotField;
                    ProfilerHelper.Start("GetColumnFieldsInfo");
                    var processItemCount = 0;
                    var pivotFieldName = pivotField.Name;
                    var field = new JObject();
                    field["Name"] = pivotFieldName;
                    field["AllItemsVisible"] = pivotField.AllItemsVisible.ToString();
                    field["EnableMultiplePageItems"] = pivotField.EnableMultiplePageItems.ToString();
                    field["AutoSortField"] = pivotField.AutoSortField.ToString();
                    field["AutoSortOrder"] = pivotField.AutoSortOrder.ToString();
                    field["PivotFilters"] = GetPivotFieldFilters(pivotField);
                    processItemCount = GetPivotFieldManualFilters(pivotField, runMacro, worksheetname, pivotname, ref field);



                    list.Add(field);
                    var detail = $"GetColumnFieldsInfo: {worksheetname}!{pivotname}\tpivotFieldName:{pivotFieldName}\tpivotItemsCount{(pivotField.PivotItems() as PivotItems).Count}\tprocessItemCount: {processItemCount}";
                    var cost = ProfilerHelper.End("GetColumnFieldsInfo");
                    LogManager.GetCurrentClassLogger().Debug($"{detail}\tTimeCost: {cost}");
                }
                catch (Exception)
                {
                }
            }
            return JsonConvert.SerializeObject(list);
        }

        /// <summary>
        /// 页字段的筛选信息, read back by SetPageFieldsInfo: a multi-select field keeps its shown and
        /// hidden items, a single-select one only its current page as the one shown item.
        /// </summary>
        private static string GetPageFieldsInfo(PivotTable pivotTable, bool runMacro, string worksheetname, string pivotname)
        {
            // The objects built here carry no AutoSort or PivotFilters keys, which matches
            // SetPageFieldsInfo reading only the visibility keys.
            var pageFields = pivotTable.PageFields as PivotFields;
            var list = new List<JObject>();
            for (int i = 1; i <= pageFields.Count; i++)
            {
                try
                {
                    var pivotField = pageFields[i] as PivotField;
                    ProfilerHelper.Start("GetPageFieldsInfo");
                    var processItemCount = 0;
                    var pivotFieldName = pivotField.Name;
                    // Date items get a format the server can parse before their names are saved.
                    processPivotFieldNumberFormat(pivotTable, pivotField);
                    var field = new JObject();
                    field["Name"] = pivotFieldName;
                    field["AllItemsVisible"] = pivotField.AllItemsVisible.ToString();
                    field["EnableMultiplePageItems"] = pivotField.EnableMultiplePageItems.ToString();
                    // processItemCount stays 0 on the single-select branch, so the log line then
                    // reports no processed items.
                    if (pivotField.EnableMultiplePageItems)
                    {
                        processItemCount = GetPivotFieldManualFilters(pivotField, runMacro, worksheetname, pivotname, ref field);
                    }
                    else
                    {
                        // The current page text is saved as a one-element list; SetPageFieldsInfo
                        // later sets CurrentPage from its first element.
                        field["VisiblePivotItems"] = JsonConvert.SerializeObject(new List<string> { pivotField.CurrentPage.ToString() });
                        field["HiddenPivotItems"] = JsonConvert.SerializeObject(new List<string>());
                    }

                    list.Add(field);
                    var detail = $"GetPageFieldsInfo: {worksheetname}!{pivotname}\tpivotFieldName: {pivotFieldName}\tpivotItemsCount:{(pivotField.PivotItems() as PivotItems).Count}\tprocessItemCount:{processItemCount}";
                    var cost = ProfilerHelper.End("GetPageFieldsInfo");
                    LogManager.GetCurrentClassLogger().Debug($"{detail}\tTimeCost: {cost}");
                }
                catch (Exception)
                {
                }
            }
            return JsonConvert.SerializeObject(list);
        }

        /// <summary>
        /// Writes the field's shown and hidden item names into VisiblePivotItems and HiddenPivotItems
        /// (JSON string lists, as ProcessPivotFieldManualFilter reads them) and returns the hidden count.
        /// With the macro, the names come from the macro workbook (the shown ones capped per level,
        /// all the hidden ones); without it, each item is read.
        /// </summary>
        private static int GetPivotFieldManualFilters(PivotField pivotField, bool runMacro, string worksheetname, string pivotname, ref JObject field)
        {
            List<string> visibleItems;
            List<string> hiddenItems;
            if (runMacro)
            {
                // The macro path takes the first element of each returned row as the item name.
                visibleItems = MacroHelper.GetPivotItemsVisible(pivotField).Select(t => t[0]).ToList();
                hiddenItems = MacroHelper.GetAllPivotItemsHidden(pivotField).Select(t => t[0]).ToList();
            }
            else
            {
                // The non-macro path reads Visible and Name from every PivotItem, so its cost
                // grows with the number of items in the field.
                var pivotItems = (pivotField.PivotItems() as PivotItems).Cast<PivotItem>().ToList();
                visibleItems = pivotItems.Where(t => t.Visible).Select(t => t.Name).ToList();
                hiddenItems = pivotItems.Where(t => !t.Visible).Select(t => t.Name).ToList();
            }
            // The caption shows the hidden item count, which is also the value returned.
            WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNamePivotName, worksheetname, pivotname) + string.Format(SeldaRa.PivotTableHelper_PivotFieldItem, pivotField.Name, hiddenItems.Count) + SeldaRa.PivotTableHelper_SavingPivotTableFilter);
            field["VisiblePivotItems"] = JsonConvert.SerializeObject(visibleItems);
            field["HiddenPivotItems"] = JsonConvert.SerializeObject(hiddenItems);
            return hiddenItems.Count;
        }

        /// <summary>
        /// Returns a JSON array string of the field's value filters. Each object holds FilterType
        /// as the enum name, DataField when it can be read, and Value1/Value2 as text with an int
        /// or string type tag; ProcessPivotFieldSortFilter rebuilds filters from these keys. If
        /// Value1 reads but Value2 throws, the Value1 keys are kept and the Value2 keys are absent.
        /// </summary>
        private static string GetPivotFieldFilters(PivotField pivotField)
        {
            var pivotFilters = pivotField.PivotFilters;
            var filteres = new List<JObject>();
            // Filters are read by index from 1 through the count.
            for (int i = 1; i <= pivotFilters.Count(); i++)
            {
                var filter = pivotFilters[i] as PivotFilter;
                //保存dataFields和value1
                var filterObj = new JObject();
                // The enum's name is stored so that Enum.Parse can turn it back into
                // XlPivotFilterType on restore.
                filterObj["FilterType"] = filter.FilterType.ToString();
                try
                {
                    //try catch兼容excel 2010 DataField属性找不到时不会导致上传报错
                    //https://docs.microsoft.com/zh-cn/office/vba/api/excel.pivottable.datafields#returnvalue
                    filterObj["DataField"] = filter.DataField.Name.ToString();
                }
                catch (Exception) { }
                try
                {
                    //try catch兼容excel2010 Value1,Value2属性找不到导致上传报错
                    //https://docs.microsoft.com/zh-cn/office/vba/api/microsoft.office.interop.excel.pivotfilter.value1
                    //避免类型解析报错，字符串和整数全部转化为字符串，下发时转为int，仅针对从int截取反解析<=2147483647
                    var value1 = filter.Value1;
                    filterObj["Value1"] = value1.ToString();
                    // Example: a stored 10 boxed as int is saved as "10" tagged int and restored
                    // with int.Parse, while a value such as 2.5 is tagged string and restored as
                    // the text "2.5".
                    filterObj["Value1Type"] = value1 is int ? "int" : "string";
                    var value2 = filter.Value2;
                    filterObj["Value2"] = value2.ToString();
                    filterObj["Value2Type"] = value2 is int ? "int" : "string";
                }
                catch (Exception) { }
                filteres.Add(filterObj);
            }
            return JsonConvert.SerializeObject(filteres);
        }

        /// <summary>
        /// 应用透视表筛选条件
        /// </summary>
        /// <param name="isActiveDataset">false:active sheet true workbook</param>
        /// <param name="runMacro"></param>
        /// <returns></returns>
        public static List<ErrorMessage> ApplyPivotTableFilter(Workbook workbook, bool isActiveDataset, bool runMacro)
        {
            var errMessageList = new List<ErrorMessage>();
            bool onlyRefresh = false;
            // When this setting is on, pivots are refreshed only and no stored filter is replayed.
            // SavePivotTableFilter checks the same setting, but only when hasLogging is true.
            var after210111 = SystemConfigProvider.Retrieve<Boolean>("SPREADSHEETREPORT_UNSAVEPIVOTTABLEITEM");
            if (after210111.Value)
            {
                onlyRefresh = true;
            }
            var waitingForm = WaitService.GetForm();
            ProfilerHelper.Start("ApplyPivotTableFilter");
            //BUGFIX: FBI WARNING: if you change the setting of ScreenUpdating to false in excel sheet event SelectionChanged, change back it or your excel instance will become frozen.
            var screenUpdating = ThisAddin.Application.ScreenUpdating;
            ThisAddin.Application.ScreenUpdating = false;

            //关闭界面事件，提高性能
            var enableEvents = ThisAddin.Application.EnableEvents;
            // Both saved values are put back in the finally block, including on the early return
            // for a closed wait form.
            ThisAddin.Application.EnableEvents = false;

            try
            {
                // When isActiveDataset is true, only the active sheet is processed; when it is
                // false, every worksheet is processed in index order.
                if (isActiveDataset)
                {
                    errMessageList = ApplyPivotTableFilter(workbook.ActiveSheet as Worksheet, runMacro, onlyRefresh);
                }
                else
                {
                    for (int i = 1; i <= workbook.Worksheets.Count; i++)
                    {
                        // The close check runs before each sheet; returning here still restores
                        // ScreenUpdating and EnableEvents but skips the timing log.
                        if (waitingForm != null && waitingForm.isClose)
                        {
                            return errMessageList;
                        }
                        var sheet = workbook.Worksheets[i] as Worksheet;
                        // Each sheet's messages are appended, so a pivot that failed to refresh on
                        // any sheet is reported.
                        var ret = ApplyPivotTableFilter(sheet, runMacro, onlyRefresh);
                        errMessageList.AddRange(ret);

                        LogManager.GetCurrentClassLogger().Debug("Exec pivottable filter sheet : |" + sheet.Name);
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error("SavePivotTableFilter error :" + e);
            }
            finally
            {
                ThisAddin.Application.ScreenUpdating = screenUpdating;
                //恢复界面事件
                ThisAddin.Application.EnableEvents = enableEvents;
            }

            var cost = ProfilerHelper.End("ApplyPivotTableFilter");
            LogManager.GetCurrentClassLogger().Debug("ApplyPivotTableFilter TimeCost: " + cost);
            return errMessageList;
        }

        /// <summary>
        /// For each pivot on the sheet, refreshes the cache, updates and refreshes the table, then,
        /// unless onlyRefresh is set, replays the FilterJson stored under the pivot's name. A pivot
        /// whose refresh fails twice gets one ErrorMessage, but its stored filters are still
        /// applied afterwards.
        /// </summary>
        private static List<ErrorMessage> ApplyPivotTableFilter(Worksheet worksheet, bool runMacro, bool onlyRefresh)
        {
            var errMessageList = new List<ErrorMessage>();
            // This is the same sheet data that SavePivotTableFilter writes, looked up for this
            // worksheet.
            var sheetData = ThisAddin._mgr.GetSheetData(worksheet);
            var worksheetName = worksheet.Name;
            var waitingForm = WaitService.GetForm();
            var pivotTablesOnSheet = worksheet.PivotTables() as PivotTables;
            ProfilerHelper.Start("ApplyPivotTableFilterWorksheet");

            for (int j = 1; j <= pivotTablesOnSheet.Count; j++)
            {
                var pivot = pivotTablesOnSheet[j];
                var pivotName = pivot.Name;
                // ManualUpdate is reset in the outer finally, which also runs on the continue and
                // return paths in this loop body.
                pivot.ManualUpdate = true;
                ProfilerHelper.Start("ApplyPivotTableFilterWorksheet-SetInfo");
                try
                {
                    var messageCaptionHead = string.Format(SeldaRa.ExcelAddIn_SheetNamePivotName, worksheetName, pivotTablesOnSheet[j].Name);
                    try
                    {
                        ProfilerHelper.Start("ApplyPivotTableFilterWorksheet-Refresh");
                        WaitService.SetWaitFormCaption(messageCaptionHead + SeldaRa.ExcelAddIn_RefreshPiovtTable);
                        // The order is cache refresh, then Update, then RefreshTable; the catch
                        // repeats the same three calls once before recording an error.
                        pivot.PivotCache().Refresh();
                        pivot.Update();
                        pivot.RefreshTable();
                    }
                    catch (Exception)
                    {
                        //通过文本导入数据新建 数据透视表匹配不到会报错    捕获后忽略报错
                        try
                        {
                            pivot.PivotCache().Refresh();
                            pivot.Update();
                            pivot.RefreshTable();
                        }
                        catch (Exception)
                        {
                            // The message has the same shape as the one RefreshWorksheetPiovtTable
                            // produces for a failed refresh.
                            var error = new ErrorMessage() { message = messageCaptionHead + SeldaRa.PivotTableHelper_RefreshPivotTableError, completeMessage = messageCaptionHead + SeldaRa.PivotTableHelper_RefreshPivotTableError };
                            errMessageList.Add(error);
                        }
                    }
                    finally
                    {
                        var cost = ProfilerHelper.End("ApplyPivotTableFilterWorksheet-Refresh");
                        LogManager.GetCurrentClassLogger().Debug($"ApplyPivotTableFilterWorksheet-Refresh TimeCost: {worksheetName}!{pivotName}\tTimeCost:{cost}");
                    }
                    // The close check comes after the refresh and before filters are applied, so a
                    // closed form leaves this pivot refreshed but unfiltered.
                    if (waitingForm != null && waitingForm.isClose)
                    {
                        return errMessageList;
                    }
                    if (onlyRefresh)
                    {
                        continue;
                    }
                    // Pivots with no saved entry, or whose JSON SavePivotTableFilter blanked or
                    // never filled, are only refreshed.
                    if (!sheetData.PivotTables.ContainsKey(pivotName))
                    {
                        continue;
                    }

                    var json = sheetData.PivotTables[pivotName].FilterJson;
                    if (string.IsNullOrEmpty(json)) continue;
                    var obj = JsonConvert.DeserializeObject<JObject>(json);
                    WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNamePivotName, worksheet.Name, pivotTablesOnSheet[j].Name) + SeldaRa.PivotTableHelper_ApplyPiovtTableFilter);
                    // Page, row and column fields are restored in that order; an exception in one,
                    // such as a missing key, skips the rest for this pivot and is logged at debug
                    // level.
                    SetPageFieldsInfo(pivot, obj, runMacro, worksheetName, pivotName);
                    SetRowFieldsInfo(pivot, obj, runMacro, worksheetName, pivotName);
                    SetColumnFieldsInfo(pivot, obj, runMacro, worksheetName, pivotName);
                }
                catch (Exception e)
                {
                    LogManager.GetCurrentClassLogger().Debug("SavePivotTableFilter Error : " + pivot.Name + e);
                }
                finally
                {

                    pivot.ManualUpdate = false;
                    var cost = ProfilerHelper.End("ApplyPivotTableFilterWorksheet-SetInfo");
                    LogManager.GetCurrentClassLogger().Debug($"ApplyPivotTableFilterWorksheet-SetInfo TimeCost: {worksheetName}!{pivotName}\tTimeCost:{cost}");
                }
            }

            var cost2 = ProfilerHelper.End("ApplyPivotTableFilterWorksheet");
            LogManager.GetCurrentClassLogger().Debug("ApplyPivotTableFilterWorksheet TimeCost: " + cost2);
            return errMessageList;
        }

        /// <summary>
        /// For each page field now on the pivot, takes the first saved entry with the same name and
        /// restores its selection. Fields without a saved entry are left alone, and saved entries
        /// for fields no longer present are ignored. A missing pageFields key throws to the
        /// caller's catch.
        /// </summary>
        private static void SetPageFieldsInfo(PivotTable pivotTable, JObject filterJson, bool runMacro, string worksheetname, string pivotname)
        {
            var pageFields = JsonConvert.DeserializeObject<List<JObject>>(filterJson["pageFields"].ToString());
            var rowFields = pivotTable.PageFields as PivotFields;
            for (int i = 1; i <= rowFields.Count; i++)
            {
                var pivotField = rowFields[i] as PivotField;
                ProfilerHelper.Start("SetPageFieldsInfo");
                var processItemCount = 0;
                var pivotFieldName = pivotField.Name;
                foreach (var item in pageFields)
                {
                    if (item["Name"].ToString() == pivotFieldName)
                    {
                        var allItemVisibleStr = ((object)item["AllItemsVisible"]).ToString();
                        // bool.Parse accepts the True/False text written on save; any other text
                        // throws and ends this pivot's restore.
                        var allItemVisible = bool.Parse(allItemVisibleStr);
                        var enableMultiplePageItemsStr = ((object)item["EnableMultiplePageItems"]).ToString();
                        var enableMultiplePageItems = bool.Parse(enableMultiplePageItemsStr);

                        //设置pageField 页级的筛选信息
                        if (enableMultiplePageItems)
                        {
                            // The multi-select branch; when all items were visible, clearing the
                            // field's filters is the whole restore.
                            pivotField.EnableMultiplePageItems = true;
                            if (allItemVisible) { pivotField.ClearAllFilters(); break; }

                            var visibleItems = JsonConvert.DeserializeObject<List<string>>(item["VisiblePivotItems"].ToString());
                            var hiddenItems = JsonConvert.DeserializeObject<List<string>>(item["HiddenPivotItems"].ToString());
                            var currentItems = new List<string>();
                            processItemCount = hiddenItems.Count;
                            WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNamePivotName, worksheetname, pivotname) + string.Format(SeldaRa.PivotTableHelper_PivotFieldItem, pivotFieldName, processItemCount));
                            //快速模式时运行宏，只隐藏不展现，兼容groupby
                            if (!runMacro)
                            {
                                // Each saved hidden name is looked up and hidden; names missing
                                // from the refreshed field throw and are skipped, and no item is
                                // made visible here.
                                for (int j = 0; j < hiddenItems.Count; j++)
                                {
                                    try
                                    {
                                        var pivotItem = pivotField.PivotItems(hiddenItems[j]) as PivotItem;
                                        pivotItem.Visible = false;
                                    }
                                    catch (Exception) { }
                                }
                                break;
                            }
                            // The macro path hands the full saved hidden list to
                            // SetPivotItemsHidden in one call, and the count logged is its length.
                            var hiddenItemsDistinct = hiddenItems.ToArray();
                            processItemCount = hiddenItemsDistinct.Length;
                            MacroHelper.SetPivotItemsHidden(pivotField, hiddenItemsDistinct);
                            break;
                        }
                        //设置pageField的剩余信息
                        pivotField.EnableMultiplePageItems = false;
                        if (allItemVisible) { pivotField.ClearAllFilters(); break; }

                        var visibleItems1 = JsonConvert.DeserializeObject<List<string>>(item["VisiblePivotItems"].ToString());
                        // An empty saved list leaves the field single-select without choosing a
                        // page.
                        if (visibleItems1.Count <= 0) { break; }
                        pivotField.ClearAllFilters();
                        // Filters are cleared first, then the first saved name becomes the current
                        // page; for example, a saved list holding East sets CurrentPage to East.
                        pivotField.CurrentPage = visibleItems1[0];
                        break;
                    }
                }
                // The log line is written for every page field, including those with no saved
                // entry, whose processItemCount is then 0.
                var detail = $"SetPageFieldsInfo: {worksheetname}!{pivotname}\tpivotFieldName: {pivotFieldName}\tpivotItemsCount:{(pivotField.PivotItems() as PivotItems).Count}\tprocessItemCount:{processItemCount}";
                var cost = ProfilerHelper.End("SetPageFieldsInfo");
                LogManager.GetCurrentClassLogger().Debug($"{detail}\tTimeCost:{cost}");
            }
        }
        /// <summary>
        /// For each row field found both on the pivot and in the saved rowFields (first match by
        /// name), reapplies sort and value filters first and item visibility second; other fields
        /// are left unchanged.
        /// </summary>
        private static void SetRowFieldsInfo(PivotTable pivotTable, JObject filterJson, bool runMacro, string worksheetname, string pivotname)
        {
            var rowFields = JsonConvert.DeserializeObject<List<JObject>>(filterJson["rowFields"].ToString());
            var pivotFields = pivotTable.RowFields as PivotFields;
            for (int i = 1; i <= pivotFields.Count; i++)
            {
                var pivotField = pivotFields[i] as PivotField;
                ProfilerHelper.Start("SetRowFieldsInfo");
                var processItemCount = 0;
                var pivotFieldName = pivotField.Name;
                foreach (var item in rowFields)
                {
                    if (item["Name"].ToString() == pivotFieldName)
                    {
                        ProcessPivotFieldSortFilter(pivotTable, pivotField, item);
                        processItemCount = ProcessPivotFieldManualFilter(pivotField, worksheetname, pivotname, item, runMacro);
                        break;
                    }
                }

                var detail = $"SetRowFieldsInfo: {worksheetname}!{pivotname}\tpivotFieldName: {pivotFieldName}\tpivotItemsCount{(pivotField.PivotItems() as PivotItems).Count}\tprocessItemCount:{processItemCount}";
                var cost = ProfilerHelper.End("SetRowFieldsInfo");
                LogManager.GetCurrentClassLogger().Debug($"{detail}\tTimeCost:{cost}");
            }
        }
        /// <summary>
        /// Same as SetRowFieldsInfo, but for the column fields against the saved columnFields list.
        /// </summary>
        private static void SetColumnFieldsInfo(PivotTable pivotTable, JObject filterJson, bool runMacro, string worksheetname, string pivotname)
        {
            var columnFields = JsonConvert.DeserializeObject<List<JObject>>(filterJson["columnFields"].ToString());
            var pivotFields = pivotTable.ColumnFields as PivotFields;
            for (int i = 1; i <= pivotFields.Count; i++)
            {
                var pivotField = pivotFields[i] as PivotField;
                ProfilerHelper.Start("SetColumnFieldsInfo");

                var processItemCount = 0;
                var pivotFieldName = pivotField.Name;
                foreach (var item in columnFields)
                {
                    if (item["Name"].ToString() == pivotFieldName)
                    {
                        ProcessPivotFieldSortFilter(pivotTable, pivotField, item);
                        processItemCount = ProcessPivotFieldManualFilter(pivotField, worksheetname, pivotname, item, runMacro);
                        break;
                    }
                }

                var detail = $"SetColumnFieldsInfo:{worksheetname}!{pivotname}pivotFieldName: {pivotFieldName}\tpivotItemsCount:{(pivotField.PivotItems() as PivotItems).Count}\tprocessItemCount:{processItemCount}";
                var cost = ProfilerHelper.End("SetColumnFieldsInfo");
                LogManager.GetCurrentClassLogger().Debug($"{detail}\tTimeCost:{cost}");

            }
        }

        /// <summary>
        /// Restores one row or column field's item visibility from its saved entry and returns the
        /// number of items acted on, which is used for the caption and log.
        /// </summary>
        private static int ProcessPivotFieldManualFilter(PivotField pivotField, string worksheetname, string pivotname, JObject item, bool runMacro)
        {
            var processItemCount = 0;
            var pivotFieldName = pivotField.Name;

            var allItemVisibleStr = ((object)item["AllItemsVisible"]).ToString();
            var allItemVisible = bool.Parse(allItemVisibleStr);
            var enableMultiplePageItemsStr = ((object)item["EnableMultiplePageItems"]).ToString();
            var enableMultiplePageItems = bool.Parse(enableMultiplePageItemsStr);
            // The saved multi-select flag is applied before the visibility rules below are
            // evaluated.
            pivotField.EnableMultiplePageItems = enableMultiplePageItems;
            // Items are hidden unless the field was saved with all items visible and multi-select
            // on. Saved True/False still takes this branch and hides the saved hidden items, while
            // True/True only clears manual filters.
            if (!allItemVisible || !enableMultiplePageItems)
            {
                var currentVisibleItems = JsonConvert.DeserializeObject<List<string>>(item["VisiblePivotItems"].ToString());
                var hiddenItems = JsonConvert.DeserializeObject<List<string>>(item["HiddenPivotItems"].ToString());
                var currentItems = new List<string>();
                processItemCount = hiddenItems.Count;
                // Without the macro, each saved hidden name is hidden on its own; names not found
                // are skipped, and items not listed keep their current visibility.
                if (!runMacro)
                {
                    WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNamePivotName, worksheetname, pivotname) + string.Format(SeldaRa.PivotTableHelper_PivotFieldItem, pivotFieldName, processItemCount) + SeldaRa.PivotTableHelper_ApplyPiovtTableFilter);
                    for (int j = 0; j < hiddenItems.Count; j++)
                    {
                        try
                        {
                            var pivotItem = pivotField.PivotItems(hiddenItems[j]) as PivotItem;
                            pivotItem.Visible = false;
                        }
                        catch (Exception) { }
                    }
                }
                else
                {
                    // Only names that are visible now and were saved as hidden are passed on; for
                    // example, visible A, B, C with saved hidden B, D passes just B, giving a
                    // count of 1.
                    currentItems = MacroHelper.GetPivotItemsVisible(pivotField).Select(t => t[0].ToString()).ToList();
                    string[] intersectedItems = currentItems.Intersect(hiddenItems).ToArray();
                    processItemCount = intersectedItems.Length;
                    WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNamePivotName, worksheetname, pivotname) + string.Format(SeldaRa.PivotTableHelper_PivotFieldItem, pivotFieldName, processItemCount) + SeldaRa.PivotTableHelper_ApplyPiovtTableFilter);
                    MacroHelper.SetPivotItemsHidden(pivotField, intersectedItems);
                }

            }
            else
            {
                // Clearing the manual filter shows every item, while value filters added just
                // before by ProcessPivotFieldSortFilter stay in place.
                pivotField.ClearManualFilter();
            }

            return processItemCount;
        }

        /// <summary>
        /// Reapplies a field's saved AutoSort and value filters. A saved order of "1" sorts
        /// ascending and "2" descending, keyed by the saved AutoSortField text; any other order
        /// value leaves sorting unchanged.
        /// </summary>
        private static void ProcessPivotFieldSortFilter(PivotTable pivotTable, PivotField pivotField, JObject item)
        {
            string autoSortOrderStr = ((object)item["AutoSortOrder"]).ToString();
            string autoSortFieldStr = ((object)item["AutoSortField"]).ToString();
            //AutoSortOrder int: 1 asc 2 desc


            //小心pivotField.AutoSortField，应该以Rang的方式给出参数
            if (autoSortOrderStr == "1")
            {
                pivotField.AutoSort(1, autoSortFieldStr);
            }
            else if (autoSortOrderStr == "2")
            {
                pivotField.AutoSort(2, autoSortFieldStr);
            }

            // Saved filters are added to the field without clearing its existing filters first.
            var pivotFilters = JsonConvert.DeserializeObject<List<JObject>>(item["PivotFilters"].ToString());
            if (pivotFilters.Count > 0)
            {
                var pivotFieldFilters = pivotField.PivotFilters;
                foreach (var filterObj in pivotFilters)
                {
                    var filterType = filterObj["FilterType"].ToString();
                    var dataField = filterObj["DataField"];
                    var value1 = filterObj["Value1"];
                    var value2 = filterObj["Value2"];
                    var value1Type = filterObj["Value1Type"];
                    var value2Type = filterObj["Value2Type"];
                    // The saved enum name is parsed back; an unknown name throws and ends this
                    // pivot's restore in the caller's catch.
                    var pivotFilterType = (XlPivotFilterType)System.Enum.Parse(typeof(XlPivotFilterType), filterType);
                    // The data field is looked up by its saved name when one was stored; otherwise
                    // null is passed to Add.
                    var pivotFilterDataField = dataField == null ? null : pivotTable.DataFields(dataField.ToString());

                    // With no Value1, the filter is added with only its type and data field.
                    if (value1 == null || string.IsNullOrEmpty(value1.ToString()))
                    {
                        pivotFieldFilters.Add(pivotFilterType, pivotFilterDataField);
                        continue;
                    }
                    if (value2 == null || string.IsNullOrEmpty(value2.ToString()))
                    {
                        object pivotFilterValue1 = value1.ToString();
                        if (value1Type != null && value1Type.ToString() == "int")
                        {
                            // A value tagged int is parsed back to an int; int.Parse throws on
                            // text outside the int range.
                            pivotFilterValue1 = int.Parse(value1.ToString());
                        }
                        pivotFieldFilters.Add(pivotFilterType, pivotFilterDataField, pivotFilterValue1);
                    }
                    else
                    {
                        object pivotFilterValue1 = value1.ToString();
                        if (value1Type != null && value1Type.ToString() == "int")
                        {
                            pivotFilterValue1 = int.Parse(value1.ToString());
                        }
                        object pivotFilterValue2 = value2.ToString();
                        if (value2Type != null && value2Type.ToString() == "int")
                        {
                            pivotFilterValue2 = int.Parse(value2.ToString());
                        }
                        // Both values are present, so the two-value Add overload is used, each
                        // value converted by its own type tag.
                        pivotFieldFilters.Add(pivotFilterType, pivotFilterDataField, pivotFilterValue1, pivotFilterValue2);
                    }
                }
            }
        }

        /// <summary>
        /// 获取透视表各维度过滤条件
        /// [Name=[a,b,c]]
        /// </summary>
        public static List<PivotItemInfo> GetPivotItemInfos(Workbook workbook)
        {
            // Returns one entry per row or column field that has at least one value filter, giving
            // the field, pivot and sheet names. Page fields are not checked, and a field that
            // throws is skipped silently.
            var ret = new List<PivotItemInfo>();
            try
            {
                foreach (Worksheet worksheet in workbook.Worksheets)
                {
                    var pivotTablesOnSheet = worksheet.PivotTables() as PivotTables;
                    foreach (var pivot in pivotTablesOnSheet)
                    {
                        foreach (PivotField x in pivot.RowFields as PivotFields)
                        {
                            try
                            {
                                if (x.PivotFilters.Count > 0)
                                {
                                    var info = new PivotItemInfo();
                                    info.Name = x.Name;
                                    info.SheetName = worksheet.Name;
                                    info.PivotTableName = pivot.Name;
                                    ret.Add(info);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        foreach (PivotField y in pivot.ColumnFields as PivotFields)
                        {
                            try
                            {
                                if (y.PivotFilters.Count > 0)
                                {
                                    var pivotItemInfo = new PivotItemInfo();
                                    pivotItemInfo.Name = y.Name;
                                    pivotItemInfo.SheetName = worksheet.Name;
                                    pivotItemInfo.PivotTableName = pivot.Name;
                                    ret.Add(pivotItemInfo);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error("GetPivotItemInfos error : " + e.ToString());
            }

            return ret;
        }
        /// <summary>
        /// get pivottable range source 
        /// </summary>
        /// <returns></returns>
        public static List<string> GetPivotTableRangeSource(Workbook workbook)
        {
            // Walks ThisAddin.ActiveWorkbook and lists pivots whose source text resolves into a
            // list object but is not that list object's name. A source such as Sheet1!$A$1:$C$10
            // over Table1 is listed, while a source of Table1 is not.
            var ret = new List<string>();

            for (int i = 1; i <= ThisAddin.ActiveWorkbook.Worksheets.Count; i++)
            {
                var worksheet = ThisAddin.ActiveWorkbook.Worksheets[i] as Worksheet;
                var pivotTablesOnSheet = worksheet.PivotTables() as PivotTables;
                for (int j = 1; j <= pivotTablesOnSheet.Count; j++)
                {
                    try
                    {
                        var pivot = pivotTablesOnSheet[j];
                        //需要考虑wps上的SourceData会带上=
                        string strDataSource = pivot.SourceData.ToString();
                        // Only under WPS is a leading '=' removed, as in SavePivotTableFilter, so
                        // the name comparison below sees plain text.
                        strDataSource = ThisAddin.isWps() ? (strDataSource.StartsWith("=") ? strDataSource.Remove(0, 1) : strDataSource) : strDataSource;
                        var datasourceRange = RangeHelper.ConvertRangeToA1Style(strDataSource);
                        if (datasourceRange == null) continue;
                        var listObject = datasourceRange.ListObject;
                        if (listObject != null && strDataSource != listObject.Name)
                        {
                            // The sheet, pivot collection and pivot are fetched again before the
                            // message is formatted; the sheet and collection are fetched again
                            // after every pivot too.
                            worksheet = ThisAddin.ActiveWorkbook.Worksheets[i] as Worksheet;
                            pivotTablesOnSheet = worksheet.PivotTables() as PivotTables;
                            pivot = pivotTablesOnSheet[j];
                            ret.Add(string.Format(SeldaRa.ExcelAddIn_ExcelAnalysisCheckPivotTableContent, pivot.Name, strDataSource, listObject.Name, worksheet.Name));
                        }
                        worksheet = ThisAddin.ActiveWorkbook.Worksheets[i] as Worksheet;
                        pivotTablesOnSheet = worksheet.PivotTables() as PivotTables;
                    }
                    catch (Exception e)
                    {
                        // Errors are logged per pivot, and the scan continues with the next pivot.
                        LogManager.GetCurrentClassLogger().Error(e);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 格式化筛选条件
        /// </summary>
        /// <param name="pivotField"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string[][] FormatFilterString(PivotField pivotField, string[][] list)
        {
            // Rewrites the second entry of each row in place from the field's data type and the
            // row's first entry, and returns the same array; every row must hold at least two
            // entries.
            var dataType = pivotField.DataType;
            for (int i = 0; i < list.Length; i++)
            {
                list[i][1] = FormatFilterString(dataType, list[i][0], list[i][1]);
            }
            return list;
        }

        /// <summary>
        /// Returns name when sourceNameStandard is "default", reformatted for date fields when it
        /// parses. Any other sourceNameStandard is returned unchanged for every field type.
        /// </summary>
        public static string FormatFilterString(XlPivotFieldDataType xlPivotFieldDataType, string name, string sourceNameStandard)
        {
            if (xlPivotFieldDataType == XlPivotFieldDataType.xlPivotFieldTypeDate)//日期格式特殊处理
            {
                if (sourceNameStandard == "default")
                {
                    // The starting value is replaced by TryParse, which parses with the current
                    // culture.
                    DateTime date = DateTime.Now;
                    if (DateTime.TryParse(name, out date))
                    {
                        // A parsable date name is written as month/day/year without leading zeros;
                        // an unparsable one is returned unchanged.
                        return date.ToString("M/d/yyyy");
                    }
                    else
                    {
                        return name;
                    }
                }
            }
            else
            {
                if (sourceNameStandard == "default")
                {
                    return name;
                }
            }

            // Reached for any sourceNameStandard other than "default", whatever the field type.
            return sourceNameStandard;
        }
    }
}
