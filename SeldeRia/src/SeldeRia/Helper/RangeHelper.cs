/*
 * Keeps add-in metadata attached to worksheet cells in step with the sheet's layout. GetTableField
 * gathers the dataset fields bound to a table's first data row, fills gaps from workbook names
 * marked SSRRANGE, and deletes marked names that no longer resolve or no longer belong. The
 * Change* methods receive a cell's old and new row and column (or address) and shift the addresses
 * stored in regions, send-data JSON, write-back fields, parent cells and chart options. The ref
 * lists and sets they receive record what was already updated, so repeated calls for one move do
 * not shift an item twice. CheckWriteBacksIsInRange checks write-back cells against region ranges.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using SeldeRia.ECharts;
using static SeldeRia.ExcelAddin;
using SeldeRia.Fill;
using SeldeRia.Module;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SeldeRia.Helper
{
    class RangeHelper
    {

        /// <summary>
        /// Comment text that marks a workbook name as one carrying a cell binding; only names with
        /// this comment are examined or removed here.
        /// </summary>
        public const string SSRRANGE = "SSRRANGE";

        /// <summary>
        /// Returns the fields found, each with the row and column where it was located. Passing
        /// isRetainEmptyCellId as false lets names that point at empty cells be deleted when the
        /// table has exactly a header and one data row.
        /// </summary>
        public static List<DatasetField> GetTableField(NetOffice.ExcelApi.Range tableRange, bool isRetainEmptyCellId = true)
        {
            bool dataCellByRow = false;
            List<DatasetField> fs = new List<DatasetField>();

            int tableColumnBegin = tableRange.Column;
            int tableRowBegin = tableRange.Row;
            int tableColumnEnd = tableRange.Cells.Columns.Count + tableColumnBegin - 1;
            int tableRowEnd = tableRange.Cells.Rows.Count + tableRowBegin - 1;

            int tableFirstDataRow = tableRowBegin + 1;
            int tableLastDataRow = tableRowEnd;
            if (!dataCellByRow)
            {
                // With dataCellByRow false, only the row right under the header is scanned. For a
                // table on rows 3–10, the first data row is 4 and the last scanned row is also 4.
                // For a header-only table on row 3, the last row becomes 3, which is below the
                // first, so no row is scanned.
                tableLastDataRow = (tableRowEnd > tableFirstDataRow ? tableFirstDataRow : tableRowEnd);
            }
            List<int> columnHasFiled = new List<int>();
            for (int c = tableColumnBegin; c <= tableColumnEnd; c++)
            {
                for (int r = tableRowBegin + 1; r <= tableLastDataRow; r++)
                {
                    NetOffice.ExcelApi.Range cell = tableRange.Worksheet.Cells[r, c];
                    // A cell counts only when its ID holds a dataset field the cell helper
                    // recognizes and whose BizView is set; its column is recorded so the
                    // name-based lookup below skips that column.
                    if (!String.IsNullOrEmpty(cell.ID) && CellHelper.GetDatasetFieldByCell(cell) != null)
                    {
                        DatasetField f = JsonConvert.DeserializeObject<DatasetField>(cell.ID);
                        if (f.BizView != null)
                        {
                            f.Row = cell.Row;
                            f.Column = cell.Column;
                            fs.Add(f);
                            columnHasFiled.Add(c);
                            if (!dataCellByRow) { break; };
                        }
                    }
                }
            }

            List<string> removeNames = new List<string>();
            // Second pass, over all application names. Names to delete are only collected here and
            // deleted in a later loop, so the Names collection is not altered while it is being
            // enumerated.
            foreach (var item in ThisAddin.Application.Names)
            {
                bool hasRefersToRange = HasRefersToRange(item);
                if (item.Comment == SSRRANGE)
                {
                    if (hasRefersToRange)
                    {
                        NetOffice.ExcelApi.Range namerange = item.RefersToRange;
                        // Names are only acted on when they point at a non-empty cell or the table
                        // has more than a header and one data row.
                        if (namerange.Value != null || tableRange.Cells.Rows.Count > 2)
                        {
                            // Single-cell names inside a table take their field from the
                            // workbook's cellNameID map. The field is placed at the name's cell,
                            // added once, and written back into that cell's ID. This happens only
                            // for the same sheet and table, and only for a column where the scan
                            // above found no field.
                            if (namerange.Cells.Count == 1 && namerange.ListObject != null)
                            {
                                //已经在上面行找到了字段
                                //名称无效
                                //表格不相同
                                if (!columnHasFiled.Contains(namerange.Column) && hasRefersToRange && namerange.Worksheet.Name == tableRange.Worksheet.Name && namerange.ListObject.Name == tableRange.ListObject.Name)
                                {
                                    WorkbookBindData bindData = ThisAddin.GetWorkbookBindData(ThisAddin.ActiveWorkbook);
                                    if (bindData.cellNameID.ContainsKey(item.Name))
                                    {
                                        DatasetField f = bindData.cellNameID[item.Name];
                                        if (f.BizView != null)
                                        {
                                            f.Row = namerange.Row;
                                            f.Column = namerange.Column;
                                            if (!fs.Contains(f))
                                            {
                                                fs.Add(f);
                                            }
                                            namerange.ID = JsonConvert.SerializeObject(f);
                                        }
                                    }
                                }
                            }
                            else if (item.RefersToRange.Value != null || tableRange.Cells.Rows.Count > 2)
                            {
                                // Marked names outside any table on the table's sheet are deleted,
                                // whatever cell on that sheet they point at.
                                if (namerange.Worksheet.Name == tableRange.Worksheet.Name && namerange.ListObject == null)
                                {
                                    removeNames.Add(item.Name);
                                }
                            }
                        }
                        //表格内环境解析且表格第一行只有一列有值，且没有被解析过，那么则有环境变量的单元格有问题
                        if (!isRetainEmptyCellId && !columnHasFiled.Contains(namerange.Column) && namerange.Worksheet.Name == tableRange.Worksheet.Name && namerange.Value == null && tableRange.Cells.Rows.Count == 2)
                        {
                            removeNames.Add(item.Name);
                        }
                    }
                    else
                    {
                        // A marked name whose reference cannot be resolved, for example one
                        // reading #REF!, is always deleted.
                        removeNames.Add(item.Name);
                    }
                }
            }

            // Events are switched on only while names are deleted, and the saved setting is
            // restored after the loop.
            bool enableEventBak = ThisAddin.Application.EnableEvents;
            if (removeNames.Count > 0)
            {
                ThisAddin.Application.EnableEvents = true;
            }
            for (int i = 0; i < removeNames.Count; i++)
            {
                // Only name texts were stored, so each name is looked up again; one no longer
                // present is skipped.
                IEnumerable<Name> v = ThisAddin.Application.Names.Where(t => t.Name == removeNames[i]);
                if (v.Count() > 0)
                {
                    try
                    {
                        Name n = v.First();
                        bool hasRefersToRange = HasRefersToRange(n);
                        // The cell's ID is cleared before the name is deleted, so the binding is
                        // removed from the cell as well. A failure on one name is logged, and the
                        // loop moves on.
                        if (hasRefersToRange) { n.RefersToRange.ID = ""; }
                        n.Delete();
                    }
                    catch (Exception ex)
                    {
                        LogManager.GetCurrentClassLogger().Error("removeNames Error:" + ex);
                    }
                }
            }
            if (removeNames.Count > 0)
            {
                ThisAddin.Application.EnableEvents = enableEventBak;
            }
            return fs;
        }
        /// <summary>
        /// True when the name resolves to a range whose address Excel accepts; any exception while
        /// resolving gives false. Marked names whose value shows #REF! or #NAME? are rejected
        /// before resolution is tried.
        /// </summary>
        public static bool HasRefersToRange(NetOffice.ExcelApi.Name name)
        {
            try
            {
                if (name.Comment == SSRRANGE)
                {
                    string nameValue = name.Value;
                    if ((nameValue.Contains("#REF!")) || (nameValue.Contains("#NAME?")))
                    {
                        return false;
                    }
                }
                NetOffice.ExcelApi.Range namerange = name.RefersToRange;
                name.Application.Range(namerange.Address);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks that the text is one cell, or a begin:end pair of cells on the sheet with begin
        /// not below or right of end. For example, B2:D5 passes, while D2:B5 fails because column 4
        /// is greater than column 2. Only the first two parts around a colon are looked at.
        /// </summary>
        public static bool VaildRange(NetOffice.ExcelApi.Worksheet worksheet, string value)
        {
            if (value.Contains(":"))
            {
                string begin = value.Split(':')[0];
                string end = value.Split(':')[1];
                if (CellHelper.IsCell(worksheet, begin) && CellHelper.IsCell(worksheet, end))
                {
                    NetOffice.ExcelApi.Range beginRange = worksheet.Range(begin);
                    NetOffice.ExcelApi.Range endRange = worksheet.Range(end);
                    if (beginRange.Row > endRange.Row || beginRange.Column > endRange.Column)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (!CellHelper.IsCell(worksheet, value))
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Returns null when the text is neither an A1 reference nor an R1C1 reference that
        /// ConvertFormula can turn into one; R2C3, for instance, is row 2, column 3, the cell C2.
        /// </summary>
        public static NetOffice.ExcelApi.Range ConvertRangeToA1Style(string sourceData)
        {
            NetOffice.ExcelApi.Range unformatRange = null;
            try
            {
                unformatRange = ThisAddin.Application.Range(sourceData);
            }
            catch (Exception)
            {
                try
                {
                    string address = ThisAddin.Application.ConvertFormula(sourceData, XlReferenceStyle.xlR1C1, XlReferenceStyle.xlA1).ToString();
                    unformatRange = ThisAddin.Application.Range(address);
                }
                catch (Exception)
                { }
            }
            return unformatRange;
        }

        /// <summary>
        /// Moves every region stored for the sheet whose first cell is at oldDollarAddr, keeping
        /// its size and shape. pageConfigEdited holds list indexes already moved; those are
        /// skipped, and each newly moved index is added, so later calls in the same batch leave
        /// them alone.
        /// </summary>
        public static void ChangeRegionRange(ref Dictionary<string, List<string>> region, ref List<int> pageConfigEdited, Worksheet sheet,
            string oldDollarAddr, int oldRow, int oldColumn, int newRow, int newColumn)
        {
            if (region != null && region.ContainsKey(sheet.Name))
            {
                List<string> target = region[sheet.Name];
                if (target != null)
                {
                    for (int i = 0; i < target.Count; i++)
                    {
                        if (!pageConfigEdited.Contains(i))
                        {
                            NetOffice.ExcelApi.Range range = sheet.Range(target[i]);
                            // The absolute address of the region's first cell is what gets
                            // compared, so a region matches by its top-left corner only.
                            NetOffice.ExcelApi.Range area = range.First();
                            if (area.Address == oldDollarAddr)
                            {
                                string newTarget = "";
                                string[] index = target[i].Split(':');
                                // Three forms are handled: whole rows such as 3:5, whole columns
                                // such as B:D, and cell ranges. Rows 3:5 whose first cell moves
                                // from row 3 to row 5 become 5:7.
                                if (new Regex(@"^[0-9]*$").IsMatch(index[0])) //行
                                {
                                    int begin = Convert.ToInt32(index[0]);
                                    int end = Convert.ToInt32(index[1]);
                                    begin = begin + (newRow - oldRow);
                                    end = end + (newRow - oldRow);
                                    newTarget = begin.ToString() + ":" + end.ToString();
                                }
                                else if (new Regex(@"^[A-Za-z]+$").IsMatch(index[0])) //列
                                {
                                    newTarget = FillRuleForm.cellIndexToString(newRow - 1, newColumn - 1, false);
                                    // For a whole-column region, only the column letters of the
                                    // address are kept.
                                    newTarget = Regex.Replace(newTarget, "[0-9$]", "");//取列
                                    // The end column is the region's last-cell column plus the
                                    // column shift: B:D moved two columns right ends at 4 + 2 = 6,
                                    // column F, giving D:F.
                                    string end = FillRuleForm.cellIndexToString(1, range[range.Count].Column + (newColumn - oldColumn) - 1, false);
                                    newTarget = newTarget + ":" + Regex.Replace(end, "[0-9$]", "");
                                }
                                else
                                {
                                    // A cell range starts at the new cell, and a multi-cell
                                    // range's last cell is shifted by the same row and column
                                    // deltas. So B2:C4 moved to D3 ends at row 4 + 1 = 5, column 3
                                    // + 2 = 5 (E5).
                                    newTarget = FillRuleForm.cellIndexToString(newRow - 1, newColumn - 1, false);
                                    if (range.Count > 1)
                                    {
                                        NetOffice.ExcelApi.Range end = range.Cells[range.Count];
                                        string endAddr = FillRuleForm.cellIndexToString(end.Row + (newRow - oldRow) - 1, end.Column + (newColumn - oldColumn) - 1, false);
                                        newTarget = newTarget + ":" + endAddr;
                                    }
                                }
                                target[i] = newTarget;
                                pageConfigEdited.Add(i);
                            }
                        }
                    }
                    region[sheet.Name] = target;
                }
            }
        }

        /// <summary>
        /// Rewrites the addresses inside the field's CellSendData JSON after a move. The actioncell
        /// and every cell-type actionscope on this sheet are shifted by the row delta when at or
        /// below target's row, and by the column delta when at or right of target's column.
        /// </summary>
        public static void ChangeCellSendDataRange(Worksheet sheet, DatasetField f, NetOffice.ExcelApi.Range target,
             int oldRow, int oldColumn, int newRow, int newColumn)
        {
            try
            {
                if (!String.IsNullOrEmpty(f.CellSendData))
                {
                    var obj = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(f.CellSendData);
                    bool isChanged = false;
                    var actioncell = obj["actioncell"];
                    if (actioncell != null)
                    {
                        string addr = actioncell.ToString();
                        NetOffice.ExcelApi.Range range = sheet.Range(addr);
                        // actioncell
                        if (range.Row >= target.Row)
                        {
                            // With target at row 5 and a move from row 5 to row 7, an action cell
                            // at row 8 goes to row 10, while one at row 3 stays.
                            int rowOffset = (newRow - oldRow);
                            range = range.Offset(rowOffset);
                        }
                        if (range.Column >= target.Column)
                        {
                            int colOffset = (newColumn - oldColumn);
                            range = range.Offset(0, colOffset);
                        }
                        // Keeps the sheet prefix, as for the scopes below: a sheet rename looks for it.
                        string newAddr = addr.Substring(0, addr.LastIndexOf("!") + 1) + range.Address;
                        if (newAddr != addr)
                        {
                            obj["actioncell"] = newAddr;
                            isChanged = true;
                        }
                    }
                    // Only entries whose type is cell are touched; a scope that resolves to
                    // another worksheet keeps its text.
                    var jArray = obj["cellSendDataArray"] as Newtonsoft.Json.Linq.JArray;
                    if (jArray != null)
                    {
                        for (int i = 0; i < jArray.Count; i++)
                        {
                            if (jArray[i]["type"].ToString() == "cell")
                            {
                                string addr = jArray[i]["actionscope"].ToString();
                                NetOffice.ExcelApi.Range range = ThisAddin.Application.Range(addr);
                                if (range.Worksheet == sheet)
                                {
                                    if (range.Row >= target.Row)
                                    {
                                        int rowOffset = (newRow - oldRow);
                                        range = range.Offset(rowOffset);
                                    }
                                    if (range.Column >= target.Column)
                                    {
                                        int colOffset = (newColumn - oldColumn);
                                        range = range.Offset(0, colOffset);
                                    }
                                    string newAddr = range.Address;
                                    if (newAddr != addr)
                                    {
                                        // The scope is rewritten with its own sheet prefix, or
                                        // this sheet's name if it had none, followed by the new
                                        // absolute address.
                                        string sheetName = addr.Contains("!") ? addr.Substring(0, addr.LastIndexOf("!")) : sheet.Name;
                                        jArray[i]["actionscope"] = sheetName + "!" + newAddr;
                                        isChanged = true;
                                    }
                                }
                            }
                        }
                    }
                    // The JSON is written back only when something moved. An exception anywhere is
                    // logged and leaves CellSendData as it was, since the field is assigned only
                    // here.
                    if (isChanged)
                    {
                        f.CellSendData = JsonConvert.SerializeObject(obj);
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error("ChangeCellSendData Error:" + e.ToString());
            }
        }

        /// <summary>
        /// Points the sheet's write-back cell fields at newAddr where they referred to oldAddr. A
        /// whole-value match is replaced once and tracked in updatedFillFields, which must not be
        /// null. A value listing several addresses is rebuilt piece by piece, with replaced piece
        /// indexes kept per field in updatedFillFieldsArea, which is created here when null.
        /// </summary>
        public static void ChangeWriteBackRange(Worksheet sheet, string oldAddr, string newAddr, ref HashSet<FillField> updatedFillFields, ref Dictionary<FillField, List<int>> updatedFillFieldsArea)
        {

            WorkSheetData sheetData = ThisAddin._mgr.GetSheetData(sheet);
            if (sheetData.WriteBacks != null)
            {
                foreach (WriteBack wb in sheetData.WriteBacks)
                {
                    foreach (FillField ff in wb.Columns)
                    {
                        if (ff.ValueType == DataTaskRowValueType.BackValueCell)
                        {
                            if (ff.CellValue == oldAddr)
                            {
                                if (!updatedFillFields.Contains(ff))
                                {
                                    ff.CellValue = newAddr;
                                    updatedFillFields.Add(ff);
                                }
                            }
                            else if (ff.CellValue != oldAddr && ff.CellValue.Contains(oldAddr))
                            {
                                if (updatedFillFieldsArea == null)
                                {
                                    updatedFillFieldsArea = new Dictionary<FillField, List<int>>();
                                }
                                if (!updatedFillFieldsArea.ContainsKey(ff))
                                {
                                    updatedFillFieldsArea.Add(ff, new List<int>());
                                }
                                // Example: $A$1:$B$2,$C$3 with oldAddr $B$2 and newAddr $B$4
                                // splits into three pieces with separators ':' and ','. Piece 1 is
                                // replaced and recorded, and the rebuild gives $A$1:$B$4,$C$3.
                                var value = ff.CellValue.Split(new char[] { ',', ':' });
                                var indexs = updatedFillFieldsArea[ff];
                                var cellValueClone = "";
                                foreach (var a in ff.CellValue)
                                {
                                    // Keeps only the separators, in their original order.
                                    if (a == ',' || a == ':') { cellValueClone += a; }
                                }
                                string cellValue = "";
                                for (int i = 0; i < value.Length; i++)
                                {
                                    if (value[i] == oldAddr && !indexs.Contains(i))
                                    {
                                        cellValue += newAddr;
                                        indexs.Add(i);
                                    }
                                    else
                                    {
                                        cellValue += value[i];
                                    }
                                    // Separator i follows piece i; the last piece has none, so
                                    // nothing is appended after it.
                                    if (cellValueClone.Length - 1 >= i)
                                    {
                                        cellValue += cellValueClone.Substring(i, 1);
                                    }
                                }
                                ff.CellValue = cellValue;
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// For parent cells of type Custom, shifts the named cell by the row delta when it is at or
        /// below target's row, and by the column delta when it is at or right of target's column,
        /// then stores the result without $ signs. Example: with target at C4 and a move from C4 to
        /// C6, C4 becomes C6. A parent name that cannot be resolved is logged and left unchanged.
        /// </summary>
        public static void ChangeParentCellRange(Worksheet sheet, DatasetField f, NetOffice.ExcelApi.Range target,
           int oldRow, int oldColumn, int newRow, int newColumn)
        {
            if (f.TopParentCell.Type == ParentCellType.Custom)
            {
                try
                {
                    NetOffice.ExcelApi.Range range = sheet.Range(f.TopParentCell.ParentName);
                    if (range.Row >= target.Row)
                    {
                        int rowOffset = (newRow - oldRow);
                        range = range.Offset(rowOffset);
                    }
                    if (range.Column >= target.Column)
                    {
                        int colOffset = (newColumn - oldColumn);
                        range = range.Offset(0, colOffset);
                    }
                    f.TopParentCell.ParentName = range.Address.Replace("$", "");
                }
                catch (Exception ex)
                {
                    LogManager.GetCurrentClassLogger().Error("TopParentCell.ParentName calcuate error" + f.TopParentCell.ParentName + ex);
                }
            }
            if (f.LeftParentCell.Type == ParentCellType.Custom)
            {
                try
                {
                    NetOffice.ExcelApi.Range range = sheet.Range(f.LeftParentCell.ParentName);
                    if (range.Row >= target.Row)
                    {
                        int rowOffset = (newRow - oldRow);
                        range = range.Offset(rowOffset);
                    }
                    if (range.Column >= target.Column)
                    {
                        int colOffset = (newColumn - oldColumn);
                        range = range.Offset(0, colOffset);
                    }
                    f.LeftParentCell.ParentName = range.Address.Replace("$", "");
                }
                catch (Exception ex)
                {
                    LogManager.GetCurrentClassLogger().Error("LeftParentCell.ParentName calcuate error" + f.LeftParentCell.ParentName + ex);
                }
            }
        }


        /// <summary>
        /// Searches the chart fields of every worksheet in the active workbook for data sources at
        /// sheet!oldDollarAddr, moves them to newDollarAddr, and updates the chart's field tokens
        /// to match. The three ref collections record the data sources (per sheet name and chart
        /// key), id tokens and symbol-size tokens already changed, so a later call in the same
        /// batch does not move them again.
        /// </summary>
        public static void ChangeEchartsFieldRange(Worksheet sheet, string oldDollarAddr, string newDollarAddr, ref
            List<JToken> updateJToken, ref List<JToken> updateSymbolSize, ref Dictionary<string, Dictionary<int, List<CellRange>>> updatedECharts)
        {
            foreach (Worksheet ws in ThisAddin.ActiveWorkbook.Worksheets)
            {
                Dictionary<int, EChartsField> eFields = ThisAddin._mgr.GetSheetData(ws).EChartsPictures;
                foreach (KeyValuePair<int, EChartsField> kv in eFields)
                {
                    bool isModify = false;
                    List<JToken> jts = kv.Value.GetTokens();
                    foreach (CellRange cr in kv.Value.DataSourceChoosed)
                    {
                        // Chart sources are compared by sheet-qualified absolute address, so the
                        // moved cell's sheet name is prefixed here.
                        string oldFullAddr = sheet.Name + "!" + oldDollarAddr;
                        if (cr.FullAddress == oldFullAddr)
                        {
                            if (!updatedECharts.ContainsKey(ws.Name) || !updatedECharts[ws.Name].ContainsKey(kv.Key) || !updatedECharts[ws.Name][kv.Key].Contains(cr))
                            {
                                if (!updatedECharts.ContainsKey(ws.Name))
                                {
                                    updatedECharts.Add(ws.Name, new Dictionary<int, List<CellRange>>());
                                }
                                cr.Address = newDollarAddr;
                                if (!updatedECharts[ws.Name].ContainsKey(kv.Key))
                                {
                                    updatedECharts[ws.Name].Add(kv.Key, new List<CellRange>());
                                }
                                updatedECharts[ws.Name][kv.Key].Add(cr);
                                for (int i = 0; i < jts.Count; i++)
                                {
                                    // A token matches only when its id is the old full address and
                                    // its alias equals the data source's alias.
                                    if (jts[i]["id"].ToString() == oldFullAddr && jts[i]["alias"].ToString() == cr.Alias)
                                    {

                                        if (!updateJToken.Contains(jts[i]))
                                        {
                                            jts[i]["id"] = sheet.Name + "!" + newDollarAddr;
                                            updateJToken.Add(jts[i]);
                                            isModify = true;
                                        }
                                    }
                                }
                            }

                        }
                        // Independently of the data-source match, any token whose seriesOptions
                        // names the old cell as talsarixSymbolSize is pointed at the new cell.
                        // This loop runs once per data source, and updateSymbolSize stops repeats.
                        for (int i = 0; i < jts.Count; i++)
                        {
                            if (jts[i]["seriesOptions"] is JObject)
                            {
                                var symbolSize = jts[i]["seriesOptions"]["talsarixSymbolSize"];
                                if (symbolSize != null && symbolSize.ToString() == oldFullAddr)
                                {
                                    if (!updateSymbolSize.Contains(jts[i]))
                                    {
                                        jts[i]["seriesOptions"]["talsarixSymbolSize"] = sheet.Name + "!" + newDollarAddr;
                                        updateSymbolSize.Add(jts[i]);
                                        isModify = true;
                                    }

                                }
                            }
                        }


                    }
                    // Only a changed chart has its tokens written back under chartDatas.fieldList
                    // and its ChartOption text regenerated.
                    if (isModify)
                    {
                        JObject obj = kv.Value.ChartOptionJObject;
                        obj["chartDatas"]["fieldList"] = JToken.FromObject(jts);
                        kv.Value.ChartOption = obj.ToString();

                    }

                }

            }
        }


        /// <summary>
        /// Every write-back cell field on the sheet must overlap at least one region range; the
        /// first one that overlaps none is returned through the out parameters with false. An empty
        /// region list fails any such field, while write-back lists holding no cell-type field
        /// pass.
        /// </summary>
        public static bool CheckWriteBacksIsInRange(List<NetOffice.ExcelApi.Range> regionRanges, Worksheet sheet,
    out WriteBack errorwriteBack, out FillField errorfield)
        {
            errorwriteBack = null;
            errorfield = null;
            List<WriteBack> wbs = ThisAddin._mgr.GetSheetData(sheet).WriteBacks;
            foreach (WriteBack wb in wbs)
            {
                foreach (FillField ff in wb.Columns)
                {
                    if (ff.ValueType == DataTaskRowValueType.BackValueCell)
                    {
                        bool isInRegionRange = false;
                        foreach (NetOffice.ExcelApi.Range regionRange in regionRanges)
                        {
                            // Intersect gives null when the field's cells and the region share no
                            // cell.
                            NetOffice.ExcelApi.Range intrange = ThisAddin.Application.Intersect(sheet.Range(ff.CellValue), regionRange);
                            if (intrange != null)
                            {
                                isInRegionRange = true;
                                break;
                            }
                        }
                        if (!isInRegionRange)
                        {
                            errorwriteBack = wb;
                            errorfield = ff;
                            return false;
                        }
                    }
                }
            }
            return true;
        }



    }
}
