/*
 * Helpers over NetOffice Excel worksheets for the add-in's dataset work. They check that a bound
 * dataset keeps at least one visible sheet shown on the web, build a range from A1 to the last
 * used cell, and find the lowest used row, counting shapes under WPS. They also warn when a
 * sheet's range is abnormally large and look up a worksheet by name. CheckOverNormalRange runs
 * GetSheetUsedRange and then IsOverNormalRange on its result. Several members read ThisAddin's
 * active workbook.
 */
using static SeldeRia.ExcelAddin;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using NLog;
using SeldeRia.Module;
using PelraVio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SeldeRia.Helper
{
    class SheetHelper
    {
        // 行数上限
        public static int MaxRowLimit = 1048000;           

        /// <summary>
        /// 检查网数据集隐藏限制
        /// </summary>
        /// <param name="asdata">数据集</param>
        /// <returns>检查隐藏限制是否通过</returns>
        public static bool SheetHiddenCheck(WorkbookBindData asdata, bool webSheetHiddenCheck)
        {
            // When the check is off, true is returned at once and asdata is left untouched.
            if (webSheetHiddenCheck)
            {
                // pass becomes true at the first visible sheet whose web-hidden flag is false. The
                // flag comes from asdata.WebSheetHidden, or from the add-in default when the sheet
                // has no entry.
                bool pass = false;
                // 判断当前WebSheetHidden是否满足要求
                List<Worksheet> sheetList = new List<Worksheet>();
                // Because the loop stops at the first passing sheet, sheetList holds only the
                // visible sheets seen up to that point.
                for (int i = 1; i <= ThisAddin.ActiveWorkbook.Worksheets.Count; i++)
                {
                    // 从1开始
                    Worksheet sheet = ThisAddin.ActiveWorkbook.Worksheets[i] as Worksheet;
                    if (sheet.Visible == XlSheetVisibility.xlSheetVisible)
                    {
                        sheetList.Add(sheet);
                        if (asdata.WebSheetHidden.ContainsKey(sheet.Name))
                        {
                            if (!asdata.WebSheetHidden[sheet.Name])
                            {
                                pass = true;
                                break;
                            }
                        }
                        else
                        {
                            //wps创建数据集时无webSheetHiddenCheck，若sheet页原本隐藏，则直接取原来的值
                            bool defaultWebSheetHidden = ThisAddin.GetDefaultWebSheetHidden(sheet);
                            if (!defaultWebSheetHidden)
                            {
                                pass = true;
                                break;
                            }
                        }
                    }
                }
                // 仅有1个加载sheet时，特殊处理
                if (sheetList.Count == 1)
                {
                    // With exactly one collected visible sheet, its entry is forced to false, or
                    // added as false, and the check passes. For example, a lone visible sheet
                    // flagged true is rewritten as shown.
                    if (asdata.WebSheetHidden.ContainsKey(sheetList[0].Name))
                    {
                        asdata.WebSheetHidden[sheetList[0].Name] = false;
                    }
                    else
                    {
                        asdata.WebSheetHidden.Add(sheetList[0].Name, false);
                    }
                    pass = true;//Sheet必须有一个可见，仅一个sheet时必定取消其隐藏
                }
                if (!pass)
                {
                    // Reached only when sheetList.Count is not 1, so asdata has not been modified
                    // before false is returned.
                    MessageBox.Show(SeldaRa.WebSheetHiddenForm_AtleastOneSheetDisplay, SeldaRa.System_Tip);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 获取sheet区域范围
        /// </summary>
        /// <returns></returns>
        public static NetOffice.ExcelApi.Range GetSheetUsedRange(NetOffice.ExcelApi.Worksheet sheet)
        {
            // Events are switched off while the ranges are read, and the saved setting is restored
            // in finally, so event handlers do not fire during the lookup.
            bool eventFalg = sheet.Application.EnableEvents;
            sheet.Application.EnableEvents = false;
            // The active workbook's name is kept so that finally can reactivate it if the range
            // calls changed which workbook is active.
            string curAddressName = ThisAddin.ActiveWorkbook.Name;
            try
            {
                // The result always starts at A1, not at the used range's top-left, so leading
                // blank rows and columns are included. For example, a used range of C5:F20 yields
                // A1:F20.
                var startRange = sheet.Cells[1, 1];
                NetOffice.ExcelApi.Range endRange = null;
                var usedRange = sheet.UsedRange;
                try
                {
                    // For used ranges of a million cells or more, the last cell is taken with
                    // SpecialCells. Any error there leaves endRange null, so the fallback below
                    // runs.
                    if (usedRange.Count >= 1000000)
                    {
                        try
                        {
                            endRange = sheet.UsedRange.SpecialCells(XlCellType.xlCellTypeLastCell);
                        }
                        catch
                        {
                            //忽略SpecialCells特殊处理的报错
                        }
                    }
                    if (endRange == null)
                        endRange = usedRange[usedRange.Count];
                }
                catch
                {
                    // If Count or the indexing fails, UsedRange is read again and its last cell is
                    // taken by CountLarge instead.
                    usedRange = sheet.UsedRange;
                    endRange = usedRange[long.Parse(usedRange.CountLarge.ToString())];
                }
                NetOffice.ExcelApi.Range newRange = sheet.Range(startRange, endRange);

                // Only the intermediate proxies are disposed; newRange is handed to the caller.
                startRange.Dispose();
                endRange.Dispose();
                usedRange.Dispose();
                return newRange;
            }
            catch (System.Exception e)
            {
                // Every failure inside the lookup reaches the caller as an InEditException
                // wrapping the cause.
                throw new InEditException(e);
            }
            finally
            {
                try
                {
                    // A failed reactivation is only logged, so finally does not replace the
                    // returned range or the InEditException.
                    if (curAddressName != ThisAddin.ActiveWorkbook.Name)
                    {
                        ((NetOffice.ExcelApi.Workbook)ThisAddin.Application.Workbooks[curAddressName]).Activate();
                    }
                }
                catch (Exception ex)
                {
                    Logger logger = LogManager.GetCurrentClassLogger();
                    logger.Info("Reset workbook error:" + ex.ToString());
                }
                // Events are restored last, so the reactivation above also runs with events off.
                sheet.Application.EnableEvents = eventFalg;
            }
        }

        public static int GetMaxUserRangeRow(NetOffice.ExcelApi.Worksheet worksheet)
        {
            // The row count is added to the first used row. For example, used rows 3 to 10 give 8
            // + 3 = 11.
            int isComTotleRow = worksheet.UsedRange.Rows.Count + worksheet.UsedRange.Rows.Row;
            // Only under WPS are shapes scanned. The result is raised to any shape's bottom-right
            // row that lies lower, and shapes whose cell cannot be read are skipped.
            if (ExcelAddin.ThisAddin.isWps())
            {
                for (int i = 1; i <= worksheet.Shapes.Count; i++)
                {
                    try
                    {
                        int shapeRow = worksheet.Shapes[i].BottomRightCell.Row;
                        if (shapeRow > isComTotleRow)
                        {
                            isComTotleRow = shapeRow;
                        }
                    }
                    catch (Exception)
                    {
                        //忽略图表报错
                    }
                }
            }
            return isComTotleRow;
        }

        /// <summary>
        /// 是否超过行数限制
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public static bool CheckOverNormalRange(NetOffice.ExcelApi.Worksheet sheet)
        {
            // The flag starts true, so the outcome turns false only when the range is over the
            // limit and the user does not press OK.
            bool bCreateDataSet = true;
            Range usedRange = GetSheetUsedRange(sheet);
            if (bCreateDataSet && IsOverNormalRange(usedRange))
            {
                // The part after the colon is split on '$'. For example, "$A$1:$XFD$5" gives
                // "$XFD$5", and index 1 is "XFD".
                string total = usedRange.Address.Split(':')[1];
                string totalCol = total.Split('$')[1];
                if (totalCol == "1")
                {
                    totalCol = "XFD";
                }
                // The message reports whichever dimension is larger. Wide ranges show the column
                // letters and count, for example "XFD(16384)"; otherwise only the row count is
                // shown.
                string msgTotal = usedRange.Columns.Count > usedRange.Rows.Count ? String.Format("{0}({1}) " + SeldaRa.Column, totalCol, usedRange.Columns.Count) : String.Format("{0} " + SeldaRa.Row, usedRange.Rows.Count);
                var msg = string.Format(SeldaRa.SheetHelper_OverNormalRange, msgTotal);
                var result = MessageBox.Show(msg, SeldaRa.System_Tip, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                if (result != DialogResult.OK)
                {
                    bCreateDataSet = false;
                }
            }
            return bCreateDataSet;
        }

        /// <summary>
        /// 是否超过正常的大小
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public static bool IsOverNormalRange(Range range)
        {
            // Column counts of 10000 or more are over the limit. For rows only counts above
            // 1000000 are over, so exactly 1000000 rows passes.
            int colMaxCount = 10000;
            int rowMaxCount = 1000000;
            return range.Columns.Count >= colMaxCount || range.Rows.Count > rowMaxCount;
        }

        public static Worksheet GetWorkSheet(Workbook Wb, string name)
        {
            // Sheets can also hold chart sheets; items that are not a Worksheet are skipped.
            for (int i = 1; i <= Wb.Sheets.Count; i++)
            {
                Worksheet wst = Wb.Sheets[i] as Worksheet;
                // The name is compared with exact, case-sensitive string equality. The first match
                // is returned, and null when none matches.
                if (wst != null && wst.Name == name)
                {
                    return wst;
                }
            }
            return null;
        }
    }
}
