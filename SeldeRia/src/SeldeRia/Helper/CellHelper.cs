/*
 * Binds Excel cells to dataset fields and answers questions about cells for that binding.
 * InsertField stores a binding three ways: the DatasetField serialized as JSON in the cell's ID,
 * the field's display text from GetCellVale in the cell's value, and a hidden workbook name with
 * comment "SSRRANGE" that points at the cell and keys the field in the active workbook's bind data
 * cellNameID. GetDatasetFieldByCell and GetDatasetFieldByCellID read that JSON back. The other
 * methods test merge state, address validity, whether a bound cell's text was replaced, and
 * whether a JSON action cell lies on another sheet.
 */
using System;
using SeldeRia.Module;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Data;
using System.Linq;
using System.Collections.Generic;
using NetOffice.ExcelApi;
using Newtonsoft.Json;
using System.Windows.Forms;
using NLog;
using WordAddInBase.Tree;
using SeldeRia.SelfQuery;
using SeldeRia.Tree;
using ValueType = Talsarix.WebClient.ValueType;

namespace SeldeRia.Helper
{
    class CellHelper
    {
        /// <summary>
        /// 给单元格赋值(自己生成掉用，释放掉单元格事件)
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="value"></param>
        public static void SetCellValueWithoutEvent(NetOffice.ExcelApi.Range cell, Object value)
        {
            // The caller's EnableEvents value is saved and restored rather than forced to true, also
            // when the assignment throws.
            bool EnableEvents = ExcelAddin.ThisAddin.Application.EnableEvents;
            // With events off, writing the value at 131 raises no Excel change events, so handlers
            // that react to user edits don't run for this write.
            ExcelAddin.ThisAddin.Application.EnableEvents = false;
            try
            {
                cell.Value = value;
            }
            finally
            {
                ExcelAddin.ThisAddin.Application.EnableEvents = EnableEvents;
            }
        }

        /// <summary>
        /// Returns true when the cell has a formula, is empty, or its text starts with none of →, ↓
        /// and ∑. It returns false only for a plain value with one of those prefixes, for example
        /// "↓Amount".
        /// </summary>
        public static bool CheckCellFieldChange(NetOffice.ExcelApi.Range cell, DatasetField f)
        {
        if ((bool)cell.HasFormula||cell.Value==null || (!cell.Value.ToString().StartsWith("→")&&!cell.Value.ToString().StartsWith("↓")&&!cell.Value.ToString().StartsWith("∑")))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 从单元格中获取绑定的字段
        /// </summary>
        /// <param name="cell"></param>
        public static DatasetField GetDatasetFieldByCell(NetOffice.ExcelApi.Range cell)
        {
            DatasetField field = null;
            try
            {
                field = JsonConvert.DeserializeObject<DatasetField>(cell.ID);
            }
            catch (Exception)
            {
                // On any parse failure the cell's ID is cleared, so later reads see an empty ID,
                // and null is returned.
                cell.ID = "";
            }
            return field;
        }

        public static DatasetField GetDatasetFieldByCellID(NetOffice.ExcelApi.Range cell, string cellid)
        {
            DatasetField field = null;
            try
            {
                field = JsonConvert.DeserializeObject<DatasetField>(cellid);
            }
            catch (Exception)
            {
                // The JSON comes from cellid, but on failure the ID of the passed cell is still
                // cleared, and null is returned.
                cell.ID = "";
            }
            return field;
        }


        /// <summary>
        /// 插入、编辑字段，改变单元格大小
        /// </summary>
        /// <param name="cell">需要绑定字段的单元格</param>
        /// <param name="node">字段</param>
        /// <param name="dir">扩展类型</param>
        /// <param name="isInsertName">true:插入的是中文名称;false:插入的是数据</param>
        public static void InsertField(NetOffice.ExcelApi.Range cell, AsyncTreeNode node, ExtensionDirection dir, bool isInsertName,
            ref Dictionary<string, IField[]> dict)
        {
            //插入的是中文名称
            if (isInsertName)
            {
                // Writing the alias only puts text in the cell: no ID, name or bind data entry is
                // made.
                cell.Value = node.NodeAlias;
                return;
            }


           
         
            // Bind data is looked up for the active workbook, not for the workbook that owns cell.
            var bindData = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook);

            //构造绑定数据
            DatasetField field = new DatasetField();
            field.Field.Id = node.NodeId;
            field.Field.Name = node.NodeName;
            field.Field.Alias = node.NodeAlias;
            field.ExtensionDir = dir;
            
            var parent = NodeHelper.GetParentTable(node);
            field.BizView = new ResObject(parent);
            //校验数据集中主查询和过程结果集中的两个表的校验
            if (parent.NodeType == "PROC_SUBQUERY" || parent.NodeType == "PROC_RESULTSET")
            {
                // For a procedure subquery or result set, the table node's parent is taken as the
                // procedure, and its alias is kept on the BizView.
                var procNode = parent.Parent as AsyncTreeNode;
                if (procNode != null)
                {
                    field.BizView.ProcAlias = procNode.NodeAlias;
                }
            }

            //判断是否属于临时数据集
            if (bindData.IsSelfQueryReport == "")
            {
                if (FieldHelper.IsSelfQuertField(field.Field.Id))
                {
                    bindData.IsSelfQueryReport = "true";
                }
                else
                {
                    bindData.IsSelfQueryReport = "false";
                }
            }
            else
            {
                //拖入临时数据集
                if (bindData.IsSelfQueryReport == "true" && !FieldHelper.IsSelfQuertField(field.Field.Id))
                {
                    MessageBox.Show(string.Format(SeldaRa.ReportHelper_PublishReportTypeWarningOnly, SeldaRa.SelfQuery),
                        SeldaRa.System_Tip);
                    return;
                }
                //拖入旧版数据集
                else if (bindData.IsSelfQueryReport == "false" && FieldHelper.IsSelfQuertField(field.Field.Id))
                {
                      MessageBox.Show(string.Format(SeldaRa.ReportHelper_PublishReportTypeWarningOnly, SeldaRa.OldDataSet)
                    , SeldaRa.System_Tip);
                    return;
                }

            }

             // Hidden names starting with "_" and tagged SSRRANGE that point into this column on
             // this sheet are earlier bindings; once the field's dataset type is accepted, they are
             // deleted before the new one is made.
             IEnumerable<NetOffice.ExcelApi.Name> list = ExcelAddin.ThisAddin.Application.Names.Where(
                                                     t => t.Name.StartsWith("_")
                                                          && t.Comment == "SSRRANGE"
                                                          && RangeHelper.HasRefersToRange(t)
                                                          && t.RefersToRange.Column == cell.Column
                                                          && t.RefersToRange.Worksheet.Name == cell.Worksheet.Name);

            // Enumerating Names can throw. The check forces one enumeration, and if that fails the
            // list is null and no old names are deleted.
            list = checkWorkBookNamesUsable(list);
             if (list != null && list.Count() > 0)
             {
                 //把原来引用(维度、指标)的Name删掉
                 for (int i = list.Count() - 1; i >= 0; i--)
                 {
                     // The list is a lazy query, so ElementAt re-runs it over the current names
                     // each time. Counting down from Count()-1 keeps index i valid after each
                     // delete. With 3 matches, indices 2, 1 and 0 delete all three. Counting up
                     // would delete the first, then the third, and then fail at index 2.
                     NetOffice.ExcelApi.Name oldName = list.ElementAt(i);
                     oldName.Delete();
                 }
             }

            //取消掉用户选择的Range
            WindowHelper.getResourcePane().SetPanelSelectMode();

            //绑定主题下的维度和指标暂时都支持任何类型的过滤，所以自动生成的过滤的value也支持任何类型
            //绑定到分析表的是非数值型的指标，最好是数值型，否则超出4000
            ValueType SourceFieldType = ValueType.STRING; //暂时默认是字符串
            var outputField = FieldHelper.GetOutputField(field);
            if (bindData.isExcelAnalysis) //分析表
            {
                // Only analysis tables get a value type; it picks the number format applied at
                // 307.
                SourceFieldType = FieldHelper.GetValueType(field, new IField[] { outputField });
            }
            else //非数值型指标转为计算个数
            {
                if (FieldHelper.IsNum(field) == false)
                {
                    // Outside analysis tables, a non-numeric field is aggregated as COUNT.
                    field.DataConfig.AggType = AggregationType.COUNT;
                }
            }

            //插入清单表,excel直接使用
            if (bindData.ReportType == ReportType.LIST || bindData.ReportType == ReportType.EXCEL)
            {
                field.DataConfig.Type = DataConfigType.List;
            }
            field.Row = cell.Row;
            field.Column = cell.Column;
            // Serialized after Row, Column, aggregation and list type are set, so the ID holds the
            // finished configuration.
            cell.ID = JsonConvert.SerializeObject(field);
            cell.Value = field.GetCellVale(false);

            if (bindData.isExcelAnalysis)
            {
                try
                {
                    switch (SourceFieldType)
                    {
                        case ValueType.STRING:
                        case ValueType.BOOLEAN:
                            // Strings and booleans are formatted as text; dates and date-times get
                            // local date formats. Any failure falls back to General.
                            cell.NumberFormatLocal = "@";
                            break;
                        case ValueType.DATE:
                            cell.NumberFormatLocal = "yyyy/m/d;@";
                            break;
                        case ValueType.DATE_TIME:
                            cell.NumberFormatLocal = "yyyy/m/d h:mm;@";
                            break;
                        default:
                            cell.NumberFormat= "General";
                            break;
                    }

                }
                catch (Exception)
                {
                    cell.NumberFormat = "General";
                }
            }
            // The "_" prefix matches the filter used when old names are deleted; "N" gives 32 hex
            // digits with no dashes.
            var name = "_" + Guid.NewGuid().ToString("N");
            // Unlike the first query, this one has no "_" prefix test and matches the exact row
            // and column. An existing name on the cell is reused, so its cellNameID key stays the
            // same.
            list = ExcelAddin.ThisAddin.Application.Names.Where(
                                                     t =>t.Comment == "SSRRANGE"
                                                          && RangeHelper.HasRefersToRange(t)
                                                          && t.RefersToRange.Row == cell.Row 
                                                          && t.RefersToRange.Column == cell.Column 
                                                          && t.RefersToRange.Worksheet.Name == cell.Worksheet.Name);
            list = checkWorkBookNamesUsable(list);
            if (list != null && list.Count() > 0)
            {
                cell.Name = list.First().Name;
                (cell.Name as NetOffice.ExcelApi.Name).Visible = false;
                (cell.Name as NetOffice.ExcelApi.Name).Comment = "SSRRANGE";
                // The indexer overwrites the field kept under a reused name; the new GUID name at
                // 350 is added as a fresh key.
                bindData.cellNameID[(cell.Name as NetOffice.ExcelApi.Name).Name.ToString()] = field;
            }
            else
            {
                cell.Name = name;
                (cell.Name as NetOffice.ExcelApi.Name).Visible = false;
                (cell.Name as NetOffice.ExcelApi.Name).Comment = "SSRRANGE";
                bindData.cellNameID.Add(name, field);
            }          
        }


        /// <summary>
        /// 判断单元格是否合并
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static bool IsMerged(NetOffice.ExcelApi.Range r)
        {
            try
            {
                // MergeCells is DBNull when the range is only partly merged, and that counts as
                // merged. If reading it throws, the address and exception are logged and false is
                // returned.
                return r.MergeCells is System.DBNull || (bool)r.MergeCells;
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error("IsMerged Error.cell address : " + r.Address);
                LogManager.GetCurrentClassLogger().Error(e);
                return false;
            }

        }

        /// <summary>
        /// 是否能獲取單元格
        /// </summary>
        /// <param name="worksheet"></param>
        /// <param name="cell"></param>
        public static bool IsCell(Worksheet worksheet, string cell)
        {
            try
            {
                // An address the sheet can't resolve makes Range throw, which gives false.
                worksheet.Range(cell);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        private static IEnumerable<NetOffice.ExcelApi.Name> checkWorkBookNamesUsable(IEnumerable<NetOffice.ExcelApi.Name> list)
        {        
            try
            {
                list.Count();
            }
            catch(Exception e)
            {
                LogManager.GetCurrentClassLogger().Error("WorkBookNames ERROR: " + e);
                list = null;
            }

            return list;
        }

        /// <summary>
        /// 合并的单元格，只有在左上角的才为true
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static bool IsValidCell(Range r)
        {
            try
            {
                if (IsMerged(r))
                {
                    // MergeArea's Row and Column are those of its top-left cell, so any other cell
                    // of a merge gives false. Unmerged cells give true, and any exception gives
                    // false.
                    if (r.Row != r.MergeArea.Row || r.Column != r.MergeArea.Column)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 判断单元格是否跨Sheet
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="cellJson"></param>
        public static bool  CheckIsCrossSheet(Worksheet sheet, string cellJson)
        {
            bool isCorssSheet = false;
            // If the JSON deserializes to null, the result stays false.
            var jo = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(cellJson);
            if (jo != null)
            {
                try
                {
                    // A missing "actioncell" key throws and is counted as cross-sheet, and so is an
                    // action cell that can't be found on this sheet.
                    var actionCell = jo["actioncell"].ToString();
                    // The action cell counts as on this sheet when it starts with "SheetName!" or
                    // GetRange finds it there. On sheet "Data", "Data!B2" gives false.
                    if (actionCell.StartsWith(sheet.Name+"!") || ExcelAddin.ThisAddin.GetRange(sheet.Name, actionCell)!= null)
                    {
                        isCorssSheet = false;
                    }
                    else
                    {
                        isCorssSheet = true;
                    }
                }
                catch
                {
                    isCorssSheet = true;
                }
            }
            return isCorssSheet;
        }
    }
}
