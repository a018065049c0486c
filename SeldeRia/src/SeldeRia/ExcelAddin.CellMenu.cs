/*
 * Handles the add-in's cell and chart context-menu actions: format buttons, locating data items
 * and the property form. Formatting works by deserializing the DatasetField JSON kept in each
 * cell's ID, changing its Format (and, for some formats, extra settings), and writing it back.
 * Format queries and the generic property view read the cached selection in
 * WindowHelper.selectState.selectFieldList instead of reading the cells again. Locating works on
 * either a cell range or a chart picture; pictures are matched by shape ID against the active
 * sheet's EChartsPictures from _mgr. Locating and the property form need WebConnect.hasLogging to
 * be true, which CanLocate checks.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using SeldeRia.ECharts;
using SeldeRia.Helper;
using PelraVio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Talsarix.ExtensionWrapper;
using NetOffice.ExcelApi;
using MessageBox = System.Windows.Forms.MessageBox;
using CommandBarButton = NetOffice.OfficeApi.CommandBarButton;

namespace SeldeRia
{
    /// <summary>
    /// 暴露给Excel的插件类
    /// </summary>
    public partial class ExcelAddin : NetOffice.ExcelApi.Tools.COMAddin, IExcelAddinInternal
    {
        /// <summary>
        /// Maps the clicked button to a CellFormat by comparing captions, because each button's
        /// caption is what tells them apart.
        /// </summary>
        private void FormatBtn_ClickEvent(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // CellFormat.Size is the fallback: a caption that matches none of the compared buttons
            // is passed on to SetSelectCellFormat as Size.
            var fmt = CellFormat.Size;
            // The clear button removes formats instead of setting one, so it returns before
            // SetSelectCellFormat and its UI refresh run.
            if (Ctrl.Caption == btnClear.Caption)
            {
                ClearCellFormat();
                return;
            }
            // Only indexes 0, 1, 2, 3 and 5 of btnFormatArr are compared here.
            if (Ctrl.Caption == btnFormatArr[0].Caption)
            {
                fmt = CellFormat.MONEY;
            }
            else if (Ctrl.Caption == btnFormatArr[1].Caption)
            {
                fmt = CellFormat.IMAGE;
            }
            else if (Ctrl.Caption == btnFormatArr[2].Caption)
            {
                fmt = CellFormat.QRCODE;
            }
            else if (Ctrl.Caption == btnFormatArr[3].Caption)
            {
                fmt = CellFormat.CUSTOM;
            }
            else if (Ctrl.Caption == btnFormatArr[5].Caption)
            {
                fmt = CellFormat.FILE;
            }

            // Every matched format, including the fallback, goes through one shared path that
            // writes the format into each selected cell's ID.
            SetSelectCellFormat(fmt);
        }

        /// <summary>
        /// 给所有选中的cell设置format属性
        /// </summary>
        /// <param name="fmt"></param>
        private void SetSelectCellFormat(CellFormat fmt)
        {
            // BIAS and FILE each open their own dialog. Every other format, CUSTOM included, goes
            // through the common branch, which writes only the field metadata.
            if (fmt == CellFormat.BIAS)
            {
                using (var f = new BiasFormatForm())
                {
                    // The dialog is prefilled with the displayed text of the first cell in the
                    // selection only, even when the selection covers many cells.
                    var selRange = Application.Selection as NetOffice.ExcelApi.Range;
                    var cell1 = selRange.Cells[1];
                    f.CellText = cell1.Text.ToString();
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        // Events are turned off because the loop changes both Value and ID on many
                        // cells, and handlers would otherwise fire for each change. The finally
                        // block turns them back on even if a cell write throws.
                        Application.EnableEvents = false;
                        try
                        {
                            foreach (NetOffice.ExcelApi.Range xlCell in selRange.Cells)
                            {
                                if (CellHelper.IsValidCell(xlCell))
                                {
                                    // CreateField rebuilds the DatasetField from the cell's
                                    // existing ID JSON, so the field's other properties are kept
                                    // and only Format changes.
                                    var field = CreateField(xlCell.ID);
                                    field.Format = fmt;
                                    var tmpValue = f.CellText;
                                    // Only the BIAS branch overwrites the cell's visible value,
                                    // setting every valid cell to the same text entered in the
                                    // dialog.
                                    xlCell.Value = tmpValue;
                                    //保存ID
                                    xlCell.ID = JsonConvert.SerializeObject(field);
                                }
                            }
                        }
                        finally
                        {
                            // This runs on both the success and the exception path, so Excel never
                            // stays with events disabled.
                            Application.EnableEvents = true;
                        }
                    }
                }
            }
            else if(fmt == CellFormat.FILE)
            {
                // The file-format dialog gets WebConnect and its fields from the first cell's
                // dataset field, so the first cell decides whether the whole operation may go on.
                using( var f = new  FileFormatForm(this.WebConnect))
                {
                    var selRange = Application.Selection as NetOffice.ExcelApi.Range;
                    var cell1 = selRange.Cells[1];
                    var field = CreateField(cell1.ID);
                    var fld = field.Field;
                    // Only fields whose Id starts with "FIELD" can take a file format. This
                    // returns before the UI refresh at the end of the method, so a rejected
                    // selection changes nothing.
                    if (fld == null || !fld.Id.StartsWith("FIELD"))
                    {
                        MessageBox.Show(SeldaRa.ExcelAddin_NotBasicTable);
                        return;
                    }
                    // The dialog opens with the first cell's current CustomFormatClassName, so
                    // re-editing shows the existing definition.
                    f.InitFields(fld.Id, field.CustomFormatClassName);
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        Application.EnableEvents = false;
                        try
                        {
                            foreach (NetOffice.ExcelApi.Range xlCell in selRange.Cells)
                            {
                                if (CellHelper.IsValidCell(xlCell))
                                {
                                    // Each cell is re-read from its own ID instead of reusing the
                                    // first cell's field, so per-cell properties are kept and only
                                    // Format and the file definition are replaced.
                                    field = CreateField(xlCell.ID);
                                    field.Format = fmt;
                                    field.CustomFormatClassName = f.FileFormatDefine;
                                    xlCell.ID = JsonConvert.SerializeObject(field);
                                }
                            }
                        }
                        finally
                        {
                            Application.EnableEvents = true;
                        }
                    }
                }
            }
            else
            {
                // An empty string for the class name or number bits means "no shared value yet" or
                // "values differ". Both are shown to the dialog in the same way.
                var dialogCanceled = false;
                var commonClassName = string.Empty;
                var commonNumberBits = string.Empty;
                // Scans the cached selection for a class name and NumberBits shared by all items.
                // For example, class names "A","A" give "A", while "A","B" reset both values to
                // empty and stop the scan.
                if (fmt == CellFormat.CUSTOM)
                {
                    foreach (DatasetField item in WindowHelper.selectState.selectFieldList)
                    {
                        if (fmt != CellFormat.CUSTOM)
                        {
                            commonClassName = commonNumberBits = string.Empty;
                            break;
                        }
                        // Because an empty string means "not set", an item with an empty class
                        // name leaves the slot open, and the next non-empty name fills it.
                        if (commonClassName == string.Empty)
                        {
                            commonClassName = item.CustomFormatClassName;
                        }
                        else if (commonClassName != item.CustomFormatClassName)
                        {
                            commonClassName = commonNumberBits = string.Empty;
                            break;
                        }
                        // NumberBits is tracked in the same way as the class name, and a mismatch
                        // in either value clears both. The dialog therefore gets a pair only when
                        // both parts agree.
                        if (commonNumberBits == string.Empty)
                        {
                            commonNumberBits = item.NumberBits;
                        }
                        else if (commonNumberBits != item.NumberBits)
                        {
                            commonClassName = commonNumberBits = string.Empty;
                            break;
                        }
                    }
                    // The computed common values prefill the custom-format dialog. On OK, the
                    // dialog's edited values replace them for all cells.
                    using (var formatDialog = new CustomFormatForm())
                    {
                        formatDialog.ClassName = commonClassName;
                        formatDialog.NumberBits = commonNumberBits;
                        if (formatDialog.ShowDialog() == DialogResult.OK)
                        {
                            fmt = CellFormat.CUSTOM;
                            commonClassName = formatDialog.ClassName;
                            commonNumberBits = formatDialog.NumberBits;
                        }
                        else
                        {
                            dialogCanceled = true;
                        }
                    }
                }
                // Cancelling the custom dialog skips the cell loop, but the UI refresh below still
                // runs.
                if (!dialogCanceled)
                {
                    var selRange = Application.Selection as NetOffice.ExcelApi.Range;
                    foreach (NetOffice.ExcelApi.Range xlCell in selRange.Cells)
                    {
                        // Cells that CellHelper.IsValidCell rejects are left alone, so selecting
                        // outside a data area writes nothing there.
                        if (CellHelper.IsValidCell(xlCell))
                        {
                            var field = CreateField(xlCell.ID);
                            field.Format = fmt;
                            if (fmt == CellFormat.CUSTOM)
                            {
                                field.CustomFormatClassName = commonClassName;
                                field.NumberBits = commonNumberBits;
                            }
                            // The serialized field is stored back in the cell's ID, and the rest
                            // of the add-in reads the format from there.
                            xlCell.ID = JsonConvert.SerializeObject(field);
                        }
                    }
                }
            }
            //刷新UI
            UpdateUIByCurrentSelection();
        }

        /// <summary>
        /// 如果选中的区域中, 有数据表的cell, 就返回true
        /// 更新format值
        /// </summary>
        /// <param name="field"></param>
        public Tuple<bool, CellFormat?> GetSelectCellFormat(bool field)
        {
            // The flag tells whether any item of the requested kind exists. The nullable format is
            // non-null only when all checked items of that kind share one Format.
            var retBool = false;
            CellFormat? retFmt = null;
            var fieldList = WindowHelper.selectState.selectFieldList;
            foreach (DatasetField item in fieldList)
            {
                //基本表有字段那个cell, 其它情况都没有(包括普通字段)
                if ((field && item.Field.Id.Length > 0) || (!field && item.Field.Id.Length == 0))
                {
                    // Set when an item matches the requested kind: a non-empty Field.Id when the
                    // argument is true, or an empty Field.Id when it is false.
                    retBool = true;//只要有一个有值就不需要设置了

                    // The first matching item sets the candidate format. A later matching item
                    // with a different Format clears it and stops the loop. For example, MONEY
                    // then IMAGE gives (true, null).
                    if (retFmt == null)
                    {
                        retFmt = item.Format;
                    }
                    else if (retFmt != item.Format)
                    {
                        //如果算法不一致, 就退出.
                        retFmt = null;
                        break;
                    }
                }
            }

            // With no matching items the result is (false, null). A mixed selection gives (true,
            // null).
            return Tuple.Create(retBool, retFmt);
        }

        /// <summary>
        /// 返回当前cell里CellFormat值
        /// 如果选区内所有选中cell的这个值一样，则获取该cell中记录的CellFormat
        /// </summary>
        public CellFormat? GetSelectCellFormat()
        {
            // Same agreement check as the overload above, but over every cached item whatever its
            // Field.Id. An empty selection gives null.
            CellFormat? retFmt = null;
            var fieldList = WindowHelper.selectState.selectFieldList;
            foreach (DatasetField item in fieldList)
            {
                if (retFmt == null)
                {
                    retFmt = item.Format;
                }
                else if (retFmt != item.Format)
                {
                    //如果算法不一致, 就退出.
                    retFmt = null;
                    break;
                }
            }

            return retFmt;
        }

        public static bool IsField(NetOffice.ExcelApi.Range cell)
        {
            // A cell with an empty or null ID is never a field, so the lookup is skipped for it.
            var ret = false;
            if (!string.IsNullOrEmpty(cell.ID))
            {
                ret = SeldeRia.Helper.CellHelper.GetDatasetFieldByCell(cell) != null;
            }
            return ret;
        }

        // 自助表刷新之前，更新图表的数据集和绑定字段数据
        public void RemoveEchartsRepeatedAdress(Dictionary<string, Dictionary<int, List<SeldeRia.ECharts.CellRange>>> allUpdatedECharts)
        {
            // 删除该自助表图表中重复的拖拽区域
            foreach (NetOffice.ExcelApi.Worksheet itemSheet in this.ActiveWorkbook.Worksheets)
            {
                // Only sheets that have at least one updated chart entry are processed. Sheet
                // names are the keys of the outer dictionary.
                if (allUpdatedECharts.ContainsKey(itemSheet.Name) && allUpdatedECharts[itemSheet.Name].Count != 0)
                {
                    var updateEcharts = allUpdatedECharts[itemSheet.Name];
                    // Chart pictures are keyed by an int that is matched against the inner
                    // dictionary's keys, so only charts that have update data are changed.
                    var currentPictures = _mgr.GetSheetData(itemSheet).EChartsPictures;
                    foreach (KeyValuePair<int, EChartsField> itemEcharts in currentPictures)
                    {
                        if (updateEcharts.ContainsKey(itemEcharts.Key))
                        {
                            var dataSourceChoosed = itemEcharts.Value.DataSourceChoosed;
                            // Collects the addresses whose range was dropped, so the token pass
                            // below can clear symbol-size options that point at them.
                            List<string> omitTalsarixSymbolSizeCellRanges = new List<string>();
                            for (var i = 0; i < dataSourceChoosed.Count; i++)
                            {
                                foreach (var cellRange in updateEcharts[itemEcharts.Key])
                                {
                                    // A range is stale when the updated data has the same address
                                    // under a different alias. For example, chosen A1:A5 "Sales"
                                    // against updated A1:A5 "Revenue" is removed.
                                    if (cellRange.FullAddress == dataSourceChoosed[i].FullAddress && cellRange.Alias != dataSourceChoosed[i].Alias)
                                    {
                                        omitTalsarixSymbolSizeCellRanges.Add(dataSourceChoosed[i].FullAddress);
                                        // The index is decremented after RemoveAt so the element
                                        // that moved into slot i is still checked. The break stops
                                        // comparing a range that has already been removed.
                                        dataSourceChoosed.RemoveAt(i);
                                        i--;
                                        break;
                                    }
                                }
                            }
                            // Each token is a field entry from the chart option. Its "id" holds a
                            // range address and its "alias" holds the display alias.
                            var tokens = itemEcharts.Value.GetTokens();
                            for (var j = 0; j < tokens.Count; j++)
                            {
                                // 去掉maplist-map数据模式对talsarixSymbolSize的保留字的使用
                                if (tokens[j]["seriesOptions"] is JObject)
                                {
                                    // If a token's symbol-size option points at one of the dropped
                                    // addresses, its whole seriesOptions is replaced by the string
                                    // "{}".
                                    var talsarixSymbolSize = tokens[j]["seriesOptions"]["talsarixSymbolSize"];
                                    if (talsarixSymbolSize != null && omitTalsarixSymbolSizeCellRanges.Contains(talsarixSymbolSize.ToString()))
                                    {
                                        tokens[j]["seriesOptions"] = "{}";
                                    }
                                }
                                // Tokens are checked against the ranges still chosen. A token is
                                // removed when its id equals a remaining range's address but its
                                // alias differs, and j is decremented so no token is skipped.
                                foreach (var cellRange in dataSourceChoosed)
                                {
                                    if (cellRange.FullAddress == tokens[j]["id"].ToString() && cellRange.Alias != tokens[j]["alias"].ToString())
                                    {
                                        tokens.RemoveAt(j);
                                        j--;
                                        break;
                                    }
                                }
                            }
                            // The cleaned token list is written back into chartDatas.fieldList,
                            // then serialized into ChartOption so the stored option text matches.
                            JObject obj = itemEcharts.Value.ChartOptionJObject;
                            obj["chartDatas"]["fieldList"] = JToken.FromObject(tokens); //变成JObject
                            itemEcharts.Value.ChartOption = obj.ToString();
                        }
                    }
                }
            }
        }

        public bool CanLocate(NetOffice.ExcelApi.Range Target)
        {
            // Returns true only when the user is logged in and the selection is one located cell:
            // a single cell, or exactly one merged area whose first cell has an ID.
            try
            {
                // 授权未通过 Title中定位变灰
                if (!this.WebConnect.hasLogging)
                {
                    return false;
                }

                //定位
                NetOffice.ExcelApi.Range xlCells = Target.Cells;
                // Indexes into Cells are 1-based, so this is the top-left cell of the target.
                NetOffice.ExcelApi.Range xlFromRgn = xlCells[1];
                NetOffice.ExcelApi.Range xlMergeRgn = null;
                if (!string.IsNullOrEmpty(xlFromRgn.ID))
                {
                    // The merged area is fetched only when the target is not a single cell and is
                    // merged. It is compared by cell count, so a merged block plus extra cells
                    // fails.
                    if (Target.Count == 1 || (CellHelper.IsMerged(Target) && Target.Count == (xlMergeRgn = xlFromRgn.MergeArea).Count))
                    {
                        // The field is read from the application's active cell, not from the
                        // target's first cell. A located field also needs a non-empty Field.Id.
                        var field = CellHelper.GetDatasetFieldByCell(this.Application.ActiveCell);
                        xlFromRgn.Dispose();
                        xlCells.Dispose();
                        if (xlMergeRgn != null)
                        {
                            xlMergeRgn.Dispose();
                        }
                        return field != null && !string.IsNullOrEmpty(field.Field.Id);
                    }
                }
                // Path for a target with no ID or a multi-cell selection. The COM wrappers are
                // disposed here as well, before falling through to false.
                xlFromRgn.Dispose();
                xlCells.Dispose();
                if (xlMergeRgn != null)
                {
                    xlMergeRgn.Dispose();
                }
            }
            catch (System.Exception Exception)
            {
                // Any COM or parsing failure is logged and treated as "cannot locate".
                Log.Error(Exception);
            }

            return false;
        }

        /// <summary>
        /// 判断是否可以定位
        /// </summary>
        /// <param name="Target"></param>
        /// <returns></returns>
        private bool CanLocate(NetOffice.ExcelApi.Picture Target)
        {
            try
            {
                // 授权未通过 Title中定位变灰
                if (!this.WebConnect.hasLogging)
                {
                    return false;
                }

                // Pictures are matched to chart data by the ID of their first shape, which is the
                // key used in EChartsPictures.
                int shapeId = Target.ShapeRange[1].ID;

                Dictionary<int, EChartsField> sheetCharts = this._mgr.GetSheetData(this.ActiveWorkbook.ActiveSheet as Worksheet).EChartsPictures;

                if (sheetCharts.ContainsKey(shapeId))
                {
                    string datasetId = sheetCharts[shapeId].DatasetId;
                    List<CellRange> ids = sheetCharts[shapeId].DataSourceChoosed;

                    // A chart bound directly to a dataset can always be located. Otherwise it
                    // needs at least one source cell that carries a field id.
                    if (!string.IsNullOrEmpty(datasetId))
                    {
                        return true;
                    }
                    else if (ids != null && ids.Count > 0)
                    {
                        for (int i = 0; i < ids.Count; i++)
                        {
                            // Cells is indexed from 1, so j+1 walks every cell of the chosen
                            // range.
                            for (int j = 0; j < ids[i].Cells.Count; j++)
                            {
                                try
                                {
                                    var cell = ids[i].Cells[j + 1];
                                    string cellID = cell.ID;
                                    if (!string.IsNullOrEmpty(cellID))
                                    {
                                        // The first cell whose ID deserializes to a field with a
                                        // non-empty Id makes the chart locatable.
                                        var field = JsonConvert.DeserializeObject<DatasetField>(cellID).Field;

                                        if (!string.IsNullOrEmpty(field.Id))
                                            return true;
                                    }
                                }
                                catch
                                {
                                    // A cell whose ID is not valid DatasetField JSON, or that
                                    // throws on access, is skipped, and the scan goes on.
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception Exception)
            {
                Log.Error(Exception);
            }

            return false;
        }

        /// <summary>
        /// 数据项定位按钮单击
        /// </summary>
        /// <param name="Ctrl"></param>
        /// <param name="CancelDefault"></param>
        private void btnLocation_ClickEvent(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // Delegates to Location, which works out from the current selection whether to locate
            // a cell field or a chart's sources.
            Location();
        }

        /// <summary>
        /// 单元格前面上标公式编辑器按钮单击
        /// </summary>
        /// <param name="Ctrl"></param>
        /// <param name="CancelDefault"></param>
        private void editCellMacro_ClickEvent(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // Opens the cell formula editor guide for the current selection.
            EditCellMacroGuide();
        }

        /// <summary>
        /// 定位
        /// </summary>
        private void Location()
        {
            SeldeRia.Module.WorkbookBindData wbdata = this.GetWorkbookBindData(this.ActiveWorkbook);
            // Non-self-query reports are blocked with a tip unless system datasets are shown. A
            // null IsSelfQueryReport does not trigger this check.
            if (wbdata.IsSelfQueryReport != null && wbdata.IsSelfQueryReport == "false" && !SelfQueryHelper.ShowSystemDataset)
            {
                MessageBox.Show(SeldaRa.ReportHelper_OldReportTip, SeldaRa.System_Tip);
                return;
            }

            //定位
            if (((NetOffice.ExcelApi.Application)Application).Selection is NetOffice.ExcelApi.Range
                && !string.IsNullOrEmpty(((NetOffice.ExcelApi.Application)Application).ActiveCell.ID))
            {
                // The active cell's ID is parsed directly as DatasetField JSON.
                DatasetField field = JsonConvert.DeserializeObject<DatasetField>(((NetOffice.ExcelApi.Application)Application).ActiveCell.ID);

                // 判断定位的单元格数据是否有效
                if (string.IsNullOrEmpty(field.Field.Id))
                {
                    // A cell with metadata but an empty field id has nothing to locate, so the
                    // method returns quietly.
                    return;
                }

                // The task pane is shown first so the resource pane exists before any Locate call.
                if (!SeldeRia.Helper.WindowHelper.IsPaneVisible)
                {
                    SeldeRia.Helper.WindowHelper.showCustomTaskPane();
                }
                // Self-query fields are located inside the resource pane itself. Other fields are
                // first resolved through the catalog service on the server.
                if (SeldeRia.Helper.FieldHelper.IsSelfQuertField(field.Field.Id))
                {
                    var find = SeldeRia.Helper.WindowHelper.getResourcePane().LocateSelfQuery(field.Field.Id);
                    if (!find) { MessageBox.Show(SeldaRa.ExcelAddin_FieldErr_NotExist, StringResource.SystemTip); }
                    return;
                }

                // The field id is checked on the server. A missing catalog element shows a "field
                // does not exist" message instead of calling Locate.
                var catalogService = new Talsarix.WebClient.Http.CatalogService(WebConnect);
                var ele = catalogService.getCatalogElementById(field.Field.Id);
                if (ele == null)
                {
                    MessageBox.Show(SeldaRa.ExcelAddin_FieldErr_NotExist, StringResource.SystemTip);
                    return;
                }

                SeldeRia.Helper.WindowHelper.getResourcePane().Locate(ele.id);
            }
            else if (((NetOffice.ExcelApi.Application)Application).Selection is NetOffice.ExcelApi.Picture)
            {
                // For a chart picture, the first shape's ID is used to find the chart's stored
                // binding on the active sheet.
                int selectShapeId = (((NetOffice.ExcelApi.Application)Application).Selection as NetOffice.ExcelApi.Picture).ShapeRange[1].ID;
                Dictionary<int, EChartsField> sheetCharts = this._mgr.GetSheetData(this.ActiveWorkbook.ActiveSheet as Worksheet).EChartsPictures;

                if (sheetCharts.ContainsKey(selectShapeId))
                {
                    string datasetId = sheetCharts[selectShapeId].DatasetId;
                    List<CellRange> cellIDs = sheetCharts[selectShapeId].DataSourceChoosed;

                    // A dataset-bound chart is located by its dataset id alone.
                    if (!string.IsNullOrEmpty(datasetId))
                    {
                        if (!SeldeRia.Helper.WindowHelper.IsPaneVisible)
                        {
                            SeldeRia.Helper.WindowHelper.showCustomTaskPane();
                        }

                        SeldeRia.Helper.WindowHelper.getResourcePane().Locate(datasetId);
                    }
                    else if (cellIDs != null && cellIDs.Count > 0)
                    {
                        // One slot per chosen range. A range whose cells yield no field leaves its
                        // slot null.
                        string[] fieldIDs = new string[cellIDs.Count];

                        for (int i = 0; i < cellIDs.Count; i++)
                        {
                            // Each field found in a range overwrites that range's slot, so the
                            // last cell with a field wins. For example, cells with F1 then F2
                            // leave F2.
                            for (int j = 0; j < cellIDs[i].Cells.Count; j++)
                            {
                                try
                                {
                                    var cell = cellIDs[i].Cells[j + 1];
                                    var cells = cell.Cells;

                                    if (!string.IsNullOrEmpty(cells.ID))
                                    {
                                        // Exceptions while reading a cell skip that cell only.
                                        DatasetField field = CellHelper.GetDatasetFieldByCell(cells);
                                        if (field != null)
                                            fieldIDs[i] = field.Field.Id;
                                    }
                                }
                                catch
                                {
                                    continue;
                                }
                            }
                        }

                        if (!SeldeRia.Helper.WindowHelper.IsPaneVisible)
                        {
                            SeldeRia.Helper.WindowHelper.showCustomTaskPane();
                        }

                        // If any collected id is a self-query field, all ids go to
                        // LocateSelfQuery. Otherwise they all go to Locate.
                        var isSelfQuery = false;
                        for (int j = 0; j < fieldIDs.Length; j++)
                        {
                            if (SeldeRia.Helper.FieldHelper.IsSelfQuertField(fieldIDs[j]))
                            {
                                isSelfQuery = true; break;
                            }
                        }
                        if (!isSelfQuery)
                            SeldeRia.Helper.WindowHelper.getResourcePane().Locate(fieldIDs);
                        else
                            SeldeRia.Helper.WindowHelper.getResourcePane().LocateSelfQuery(fieldIDs);
                    }
                }
            }
        }

        /// <summary>
        /// 属性
        /// </summary>
        private void More()
        {
            try
            {
                //任务窗格 任务窗格-属性页 查看属性
                NetOffice.ExcelApi.Range selrg = ((NetOffice.ExcelApi.Application)Application).Selection as NetOffice.ExcelApi.Range;
                // Property display applies only to cell selections. Picture or shape selections do
                // nothing here.
                if (selrg == null)
                {
                    return;
                }
                // A located data-table cell gets the field-specific property view. Any other range
                // gets the view built from the cached selection list.
                if (CanLocate(selrg))
                {
                    //如果选中的是数据表格中的单元格，弹出属性对话框
                    DatasetField field = null;
                    // A failed Regex match returns Match.Empty, so this checks that the address
                    // has the expected cell-range form before reading the first cell's field.
                    if (GlobalRegex.regCellRangeAddress.Match(selrg.Address) != Match.Empty && !string.IsNullOrEmpty(selrg.Cells[1].ID))
                    {
                        field = CellHelper.GetDatasetFieldByCell(selrg.Cells[1]);
                        // A field with an empty id counts as no field, so the form shows range
                        // properties without field data.
                        if (field != null && field.Field.Id == string.Empty)
                        {
                            field = null;
                        }
                    }
                    // Show and then Activate bring the property form to the front, whether it was
                    // just created or already open.
                    var propertyForm = this.GetPropertyForm(true);
                    propertyForm.Select(selrg, field, WebConnect);
                    propertyForm.Show();
                    propertyForm.Activate();
                }
                else
                {

                    //根据当前选择的单元格范围显示属性
                    var propertyForm = this.GetPropertyForm(true);

                    // The generic view receives the cached field list, so it reflects the state
                    // set at the last selection change.
                    propertyForm.Select(selrg, SeldeRia.Helper.WindowHelper.selectState.selectFieldList);
                    propertyForm.Show();
                    propertyForm.Activate();
                }
            }
            catch (System.Exception ex)
            {
                // Failures go to the shared thread-exception handler instead of being raised
                // inside the Excel event.
                PelraVio.ExceptionUtil.Application_ThreadException(this, new ThreadExceptionEventArgs(ex));
            }
        }

        /// <summary>
        /// 获取当前Excel表格的存储的报表类型
        /// </summary>
        /// <param name="Wb"></param>
        /// <returns></returns>
        public SeldeRia.Module.WorkbookBindData GetWorkbookBindData(NetOffice.ExcelApi.Workbook Wb)
        {
            // Looks up the binding data that _manager keeps for the workbook. Location reads its
            // IsSelfQueryReport flag.
            return _manager.Find(Wb);
        }
    }
}
