/*
 * Summarizes the current selection: whether a cell range is selected, which cells carry a
 * DatasetField in their ID, and whether those are all fields, all numeric, or any allows display
 * values. Update resets the state and clips whole-sheet or very large selections to the used
 * range. It then walks at most about a hundred cells to build selectFieldList, stamping the owning
 * workbook's name into the first suitable cell's ID. Finally it restores the workbook's Saved flag
 * if that stamping dirtied it, and frees COM proxies.
 */
using System;
using System.Collections.Generic;

namespace SeldeRia.Module
{
    internal class SelectState
    {
        public SelectState()
        {
            Reset();
        }
        /// <summary>
        /// 是否选中了单元格区域
        /// </summary>
        public bool selectCellRange = false;
        /// <summary>
        /// 所有单元格是否都是字段
        /// </summary>
        public bool isAllField = false;
        /// <summary>
        /// 是否有可显示字段
        /// </summary>
        public bool isAllEnableDisplayValue = false;
        /// <summary>
        /// 所有单元格是否都是数字
        /// </summary>
        public bool isAllNum = false;
        /// <summary>
        /// 选中单元格的个数
        /// </summary>
        public int selectCellCount = 0;
        /// <summary>
        /// 当前选中的所有数据集字段
        /// </summary>
        public List<DatasetField> selectFieldList = new List<DatasetField>();

        /// <summary>
        /// Shared placeholder field, built once by the static constructor when the type is first
        /// used.
        /// </summary>
        public static DatasetField EmptyField;

        static SelectState()
        {
            EmptyField = ExcelAddin.CreateEmpyField();
        }

        /// <summary>
        /// Clears the list in place, so the same list object is kept across updates.
        /// </summary>
        public void Reset()
        {
            selectCellRange = false;
            isAllField = false;
            isAllNum = false;
            isAllEnableDisplayValue = false;
            selectCellCount = 0;
            selectFieldList.Clear();
        }


        public void Update(NetOffice.ExcelApi.Range Target, NetOffice.ExcelApi.Worksheet sheet, NetOffice.ExcelApi.Range sheetRange = null)
        {
            // Workbook whose Saved flag is guarded: the sheet's parent when a sheet is given,
            // otherwise the active workbook.
            NetOffice.ExcelApi.Workbook wb = ExcelAddin.ThisAddin.ActiveWorkbook;
            if (sheet != null)
            {
                wb = (NetOffice.ExcelApi.Workbook)sheet.Parent;
            }
            bool saved = wb.Saved;
            Reset();
            // A null Target, or an address that does not match regCellRangeAddress, ends Update
            // here with everything reset. The Saved restore and FreeCOMProxy below are skipped on
            // this path.
            selectCellRange = (Target != null && PelraVio.GlobalRegex.regCellRangeAddress.Match(Target.Address) != System.Text.RegularExpressions.Match.Empty);
            if (!selectCellRange)
            {
                return;
            }
            NetOffice.ExcelApi.Range range = Target;
            if (sheet != null)
            {
                // Only applies when a sheet is given. A whole-sheet address, or 65536 or more
                // cells, is replaced by its overlap with the used range. Selecting all of column A
                // (1,048,576 cells), for instance, is cut down to the part of A inside the used
                // range.
                if (PelraVio.GlobalRegex.regexAllCells.Match(Target.Address).Success || long.Parse(Target.CountLarge.ToString()) >= 65536)
                {
                    if (sheetRange == null)
                    {
                        sheetRange = SeldeRia.Helper.SheetHelper.GetSheetUsedRange(sheet);
                    }
                    range = ExcelAddin.ThisAddin.Application.Intersect(Target, sheetRange);
                }
            }

            // Intersect gives null when there is no overlap, for instance a whole-sheet selection
            // on an empty sheet, and the selection then counts as no range.
            selectCellRange = (range != null);
            if (selectCellRange)
            {
                isAllField = true;
                // Iterates the cells of the clipped range; the 100-cell cap below still bounds
                // the work.
                NetOffice.ExcelApi.Range child_items = range.Cells;
                int j = 0;
                bool checkGetSourceWorkbook = false;
                foreach (NetOffice.ExcelApi.Range child_item in child_items)
                {
                    using (child_item)
                    {
                        if (!string.IsNullOrEmpty(child_item.ID)
                            && Helper.CellHelper.GetDatasetFieldByCell(child_item) != null)
                        {
                            // The ID JSON is parsed into the DatasetField kept in the list. A
                            // field with no Field, or an empty Field.Id, is still kept but clears
                            // isAllField.
                            DatasetField df = Newtonsoft.Json.JsonConvert.DeserializeObject<DatasetField>(child_item.ID);
                            if (df.Field == null || df.Field.Id == string.Empty)
                            {
                                isAllField = false;
                            }
                            // Row and column always come from the cell itself, overriding whatever
                            // the JSON held.
                            df.Row = child_item.Row;
                            df.Column = child_item.Column;
                            // checkGetSourceWorkbook limits name stamping to the first cell where
                            // it succeeds; if stamping throws, the next cell tries again.
                            if (!checkGetSourceWorkbook)
                            {
                                try
                                {
                                    String oldWbName = df.SourceWorkbookName;
                                    if (sheet == null)
                                    {
                                        df.SourceWorkbookName = ExcelAddin.ThisAddin.ActiveWorkbook.Name;
                                    }
                                    else
                                    {
                                        df.SourceWorkbookName = ((NetOffice.ExcelApi.Workbook)sheet.Parent).Name;
                                    }
                                    // The ID is written back only when the name actually changes.
                                    if (oldWbName != df.SourceWorkbookName)
                                    {
                                        child_item.ID = Newtonsoft.Json.JsonConvert.SerializeObject(df);
                                    }
                                    checkGetSourceWorkbook = true;
                                }
                                catch (System.Exception ex)
                                {
                                    NLog.LogManager.GetCurrentClassLogger().Error("SetSourceWorkbookName Error" + ex);
                                }
                            }
                            selectFieldList.Add(df);
                        }
                        else if (Helper.CellHelper.IsValidCell(child_item)) // 有数据集字段不能返回false(包括数据集字段和数据集字段相邻的cell)
                        {
                            // A cell that is not a field but passes IsValidCell gets a placeholder
                            // here. Cells that fail both tests are not added and leave isAllField
                            // as it was.
                            isAllField = false; // 字段为空,isAllField false
                            DatasetField df = ExcelAddin.CreateEmpyField();
                            df.Row = child_item.Row;
                            df.Column = child_item.Column;
                            if (!string.IsNullOrEmpty(child_item.ID) && !checkGetSourceWorkbook)//有SourceWorkbookName的fields，ID不为空
                            {
                                try
                                {
                                    if (sheet == null)
                                    {
                                        df.SourceWorkbookName = ExcelAddin.ThisAddin.ActiveWorkbook.Name;
                                    }
                                    else
                                    {
                                        df.SourceWorkbookName = ((NetOffice.ExcelApi.Workbook)sheet.Parent).Name;
                                    }
                                    // The cell's existing ID is replaced by the placeholder
                                    // serialized with the workbook name, and stamping is then done
                                    // for this Update.
                                    child_item.ID = Newtonsoft.Json.JsonConvert.SerializeObject(df);
                                    checkGetSourceWorkbook = true;
                                }
                                catch (System.Exception ex)
                                {
                                    NLog.LogManager.GetCurrentClassLogger().Error("SetSourceWorkbookName Error" + ex);
                                }
                            }
                            selectFieldList.Add(df);
                        }
                    }
                    //加此判断仅防止isAllField出现异常长时间卡死，并无其他作用
                    if (j++ > 100)
                    {
                        // j is post-incremented, so the check after the 102nd cell sees 101 and
                        // breaks; at most 102 cells are examined.
                        break;
                    }

                }
                ((NetOffice.COMObject)child_items).Dispose();
                // Counts collected entries, not selected cells, so the count is capped by the loop
                // and excludes skipped cells.
                selectCellCount = selectFieldList.Count;
            }

            // Judged on the active workbook's bind data, not on wb. If the range held only skipped
            // cells, isAllField is still true and isAllNum ends true as well, since no field fails
            // IsNum.
            if (!ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook).isExcelAnalysis && isAllField)
            {
                isAllNum = true;
                foreach (DatasetField f in selectFieldList)
                {
                    bool ret = Helper.FieldHelper.IsNum(f);
                    if (!ret)
                    {
                        isAllNum = false;
                        break;
                    }
                }
                // Becomes true as soon as any one field has EnableDisplayValue; two fields with
                // only the second enabled give true.
                isAllEnableDisplayValue = false;
                foreach (DatasetField f in selectFieldList)
                {
                    if (f.EnableDisplayValue)
                    {
                        isAllEnableDisplayValue = true;
                        break;
                    }
                }
            }
            // Only turns a previously saved workbook back to saved; a workbook that was already
            // dirty is never marked saved.
            if (saved && !wb.Saved)
            {
                wb.Saved = saved;
            }

            try
            {
                // Failures while freeing COM proxies are ignored, so they do not break the
                // selection update.
                ExcelAddin.ThisAddin.FreeCOMProxy();
            }
            catch
            {
            }
        }
    }
}
