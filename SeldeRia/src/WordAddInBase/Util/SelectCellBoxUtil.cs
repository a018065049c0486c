/*
 * Asks the user to pick a cell range with Excel's InputBox and keeps asking until the pick lies in
 * the workbook that was active at the start. Cancel returns null; otherwise the picked object is
 * returned as a Range.
 */
using System;
using NetOffice.ExcelApi;
using NetOffice.OfficeApi.Enums;
using SeldeRia;
using static SeldeRia.ExcelAddin;

namespace WordAddInBase.Util
{
    public class SelectCellBoxUtil
    {
        public static Range ShowSelectParentCellBox(string title, string prompt, string selectCell = null)
        {
            string curBookName = ((NetOffice.ExcelApi._Workbook)(ThisAddin.ActiveWorkbook)).Name;
            ((NetOffice.ExcelApi._Application)(ThisAddin.Application)).ActiveWindow.Activate();
            object selArea;
            for (;;)
            {
                // Type 8 asks Excel for a cell reference, and selectCell pre-fills the box.
                selArea = ((NetOffice.ExcelApi._Application)(ThisAddin.Application)).InputBox(prompt, (object)title, (object)selectCell, (object)null, (object)null, (object)null, (object)null, (object)8);
                // The user may switch books while picking, so after every box the starting
                // workbook is brought back to the front by its name.
                foreach (Workbook workbook in ((NetOffice.ExcelApi._Application)(ThisAddin.Application)).Workbooks)
                {
                    if (((NetOffice.ExcelApi._Workbook)workbook).Name==curBookName)
                    {
                        ((NetOffice.ExcelApi._Workbook)workbook).Activate();
                        break;
                    }
                }
                if (selArea is bool && !(bool)selArea)
                {
                    return null;
                }
                try
                {
                    // The owning workbook is reached through the first cell's sheet. A pick from
                    // another book shows a tip and reopens the box; if this lookup throws, the
                    // error is logged and the pick is returned unchecked.
                    var bookName = ((NetOffice.ExcelApi._Workbook)(NetOffice.ExcelApi.Workbook)((NetOffice.ExcelApi._Worksheet)(NetOffice.ExcelApi.Worksheet)((NetOffice.ExcelApi.Range)selArea).Cells[(object)0].Parent).Parent).Name.ToString();
                    //选择跨越excel逻辑
                    if (bookName != curBookName)
                    {
                        System.Windows.Forms.MessageBox.Show(SeldaRa.SelectCell_Across_Workbook, SeldaRa.System_Tip);
                        continue;
                    }
                }
                catch (Exception e){NLog.LogManager.GetCurrentClassLogger().Error("SelectCellBoxUtil error:" + e);}
                break;
            }
            return (Range)selArea;
        }
    }
}
