/*
 * Saves and restores the filter criteria of a sheet's tables (ListObjects), and grows or creates
 * tables around a block of field cells placed on a sheet. GetListObjectFilters records per-column
 * criteria in a dictionary keyed by table name. ProcessListObjectFilters reads entries of that
 * shape back through SetFilter and reapplies the table's filter. The ResizeListObjectRange
 * overloads extend a neighbouring or containing table over the new cells, or add a new table.
 * CheckIsRefresh tests a table's field cells, and FixBindingCellPosition ties field cells to
 * hidden names tagged SSRRANGE in the workbook's binding data.
 */
using static SeldeRia.ExcelAddin;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using NLog;
using SeldeRia.Module;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeldeRia.Helper
{
	class ListObjectHelper
	{
		/// <summary>
		/// Runs only when ThisAddin.listenOnSheetChange is set; otherwise the dictionary is left
		/// untouched. The result is always true and exceptions are only logged, so a throw mid-scan
		/// keeps entries already added and skips the remaining tables.
		/// </summary>
		public static bool GetListObjectFilters(Worksheet ws, WordAddInBase.Util.Waiting waiting, Dictionary<string, List<FilterColumnInfo>> filters)
		{
			try
			{
				if (ThisAddin.listenOnSheetChange)
				{
					for (int i = 1; i <= ws.ListObjects.Count; i++)
					{
						// Tables without an AutoFilter, or with filter mode off, get no entry, so
						// SetFilter never touches them.
						if (ws.ListObjects[i].AutoFilter != null && ws.ListObjects[i].AutoFilter.FilterMode)
						{
							List<FilterColumnInfo> filterInfosOfSheet = new List<FilterColumnInfo>();
							Filters fs = ws.ListObjects[i].AutoFilter.Filters;

							for (int j = 1; j <= fs.Count; j++)
							{
								ExcelAnalysisHelper.CheckExcelAnalysisCancel();
								WordAddInBase.Util.WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNameTableNameColumnIndex, ws.Name, ws.ListObjects[i].Name, j) + SeldaRa.ExcelAddIn_FilterStatu);

								Filter f = fs[j];
								FilterColumnInfo fi = new FilterColumnInfo();
								fi.On = f.On;
								// Column is the one-based position within the table, which
								// SetFilter passes straight to Range.AutoFilter as the field
								// index.
								fi.Column = j;
								// If a criteria read throws, fields already assigned keep their
								// values, the rest stay unset, and the entry is still added with
								// its On flag and column.
								try
								{
									fi.Criteria1 = f.Criteria1;
									fi.Criteria2 = f.Criteria2;
									fi.Operator = f.Operator.ToString();
								}
								catch (Exception e)
								{
								}
								filterInfosOfSheet.Add(fi);
							}
							// A table name already in the dictionary makes Add throw; the outer
							// catch logs it and the scan ends.
							filters.Add(ws.ListObjects[i].Name, filterInfosOfSheet);
						}
					}
				}
			}
			catch (Exception e)
			{
				LogManager.GetCurrentClassLogger().Error("ListObjectHelper.GetListObjectFilters ERROR " + e);
			}
			return true;
		}

		/// <summary>
		/// Saved criteria are replayed only when there is an entry for this table and it has an
		/// AutoFilter, but ApplyFilter is called in every case. Any exception, such as a null
		/// AutoFilter, is logged and gives false.
		/// </summary>
		public static bool ProcessListObjectFilters(Worksheet ws , ListObject lobj, WordAddInBase.Util.Waiting waiting, Dictionary<string, List<FilterColumnInfo>> filters)
		{
			try
			{
				if (filters.Count > 0 && lobj.AutoFilter != null && filters.ContainsKey(lobj.Name))
				{
					SetFilter(ws, lobj, waiting, filters);
				}

				lobj.AutoFilter.ApplyFilter();
				return true;
			}
			catch (Exception e)
			{

				LogManager.GetCurrentClassLogger().Error("ListObjectHelper.ProcessListObjectFilters ERROR " + e);
				return false;
			}
		}

		/// <summary>
		/// The caller must make sure lobj.Name is a key, since the indexer throws otherwise.
		/// Entries with a null Criteria1 are skipped, so those columns keep their current filter.
		/// </summary>
		public static void SetFilter(Worksheet ws, ListObject lobj, WordAddInBase.Util.Waiting waiting, Dictionary<string, List<FilterColumnInfo>> filters)
		{
			for (int i = 0; i < filters[lobj.Name].Count; i++)
			{
				FilterColumnInfo fi = filters[lobj.Name][i];
				WordAddInBase.Util.WaitService.SetWaitFormCaption(string.Format(SeldaRa.ExcelAddIn_SheetNameTableNameColumnIndex, ws.Name, lobj.Name, i) + SeldaRa.ExcelAddIn_ApplyFilterState);
				if (fi.Criteria1 != null)
				{
					// With only Criteria1 the saved operator is ignored and xlFilterValues is
					// used. With both criteria the stored enum name is parsed back, e.g. "xlAnd"
					// gives XlAutoFilterOperator.xlAnd.
					if (fi.Criteria2 == null)
						lobj.Range.AutoFilter(fi.Column, fi.Criteria1, XlAutoFilterOperator.xlFilterValues);
					else
						lobj.Range.AutoFilter(fi.Column, fi.Criteria1, (XlAutoFilterOperator)Enum.Parse(typeof(XlAutoFilterOperator), fi.Operator.ToString()), fi.Criteria2);
				}
			}
		}

		/// <summary>
		/// name picks the direction: "L2R" grows tables rightwards and "R2L" leftwards. "NAME" does
		/// nothing, and any other value can only add a new table when the area has none. Number
		/// formats of every address in fieldCellsAddressList are captured first and written back
		/// last, so table changes leave them as they were. isInsertName turns off the WPS header
		/// copy.
		/// </summary>
		public static void ResizeListObjectRange(Worksheet worksheet, string name, List<string> fieldCellsAddressList, bool isInsertName, Range cell, int endRow, int endCol)
		{
            int row = cell.Row;
            int col = cell.Column;
            if (name != "NAME") {
                if (ThisAddin.isWps())
                {
                    ThisAddin.Application.EnableEvents = true;
                    ThisAddin.Application.ScreenUpdating = true;

                }
                //origin
                List<Object> orgValues = new List<object>();
                for (int i = 0; i < fieldCellsAddressList.Count; i++) {
                    orgValues.Add(worksheet.Range(fieldCellsAddressList[i]).NumberFormat);
                }

                // The area reaches one row below endRow: cell C3 with endRow 5 and endCol 6 gives
                // C3:F6.
                Range listRange = worksheet.Range(worksheet.Cells[row, col], worksheet.Cells[endRow + 1, endCol]);
                if (listRange.ListObject == null)
                {
				    bool bIsResize = false; ;
					// The left table is extended only when the cells left of cell and below that
					// belong to the same table. Its rows stay and its last column becomes endCol:
					// a table at B3:D10 with cell E3 and endCol 7 becomes B3:G10.
					if (cell.Column != 1 && name == "L2R")
					{
						Range before = worksheet.Cells[cell.Row, cell.Column - 1];
						Range lostBefore = worksheet.Cells[cell.Row + 1, cell.Column - 1];
						if (before.ListObject != null && lostBefore.ListObject != null && lostBefore.ListObject.Name == before.ListObject.Name)
						{
							ListObject beforeListObject = before.ListObject;
							Range beforeFirstRange = worksheet.Cells[beforeListObject.Range.Row, beforeListObject.Range.Column];
							Range beforeEndRange = worksheet.Cells[beforeListObject.Range.Row + beforeListObject.Range.Rows.Count - 1, endCol]; // 左横向查询结束列后面也有数据区域
                            List<string> titlesValue = new List<string> { };
                            // Header texts from cell's column to the new last column are copied
                            // before Resize and written back after it, position by position.
                            if (ThisAddin.isWps() && !isInsertName)
                            {
                                //解决其他办公软件透视表表头发生移动时title会自动更新的问题
                                for (int j = cell.Column; j <= beforeEndRange.Column; j++)
                                {
                                    var title = worksheet.Cells[beforeListObject.Range.Row, j].Text;
                                    titlesValue.Add(title == null ? "": title.ToString());  
                                }
                            }
                            beforeListObject.Resize(worksheet.Range(beforeFirstRange, beforeEndRange));
                            if (ThisAddin.isWps() && titlesValue.Count > 0)
                            {
                                //解决其他办公软件透视表表头发生移动时title会自动更新的问题
                                int ct2 = 0;
                                for (int j = cell.Column; j <= beforeEndRange.Column; j++)
                                {
                                    worksheet.Cells[beforeListObject.Range.Row, j].Value = titlesValue[ct2++];
                                }
                            }
                            bIsResize = true;
						}
					}
					// R2L moves the right-hand table's first column left by the field count: a
					// table at F3:H10 with three field cells becomes C3:H10.
					if (!bIsResize && name == "R2L")
					{
						Range after = worksheet.Cells[cell.Row, cell.Column + 1];
						Range lostAfter = worksheet.Cells[cell.Row + 1, cell.Column + 1];
						if (after.ListObject != null && lostAfter.ListObject != null && lostAfter.ListObject.Name == after.ListObject.Name)
						{
							ListObject afterListObject = after.ListObject;
							Range afterFirstRange = worksheet.Cells[afterListObject.Range.Row, afterListObject.Range.Column - fieldCellsAddressList.Count]; // 右横向查询结束列前面也有数据区域
							Range afterEndRange = worksheet.Cells[afterListObject.Range.Row + afterListObject.Range.Rows.Count - 1,
												afterListObject.Range.Column + afterListObject.Range.Columns.Count - 1];
							List<string> titlesValue = new List<string> { };
                            // The copied span runs from the new first column to cell's column,
                            // which is exactly the columns Resize adds.
                            if (ThisAddin.isWps() && !isInsertName)
                            {
                                //解决其他办公软件透视表表头发生移动时title会自动更新的问题
                                for (int j = afterFirstRange.Column; j <= cell.Column; j++)
                                {
                                    var title = worksheet.Cells[afterListObject.Range.Row, j].Text;
                                    titlesValue.Add(title == null ? "" : title.ToString());
                                }
                            }
                            afterListObject.Resize(worksheet.Range(afterFirstRange, afterEndRange));
							bIsResize = true;
                            if (ThisAddin.isWps() && titlesValue.Count > 0)
                            {
                                //解决其他办公软件透视表表头发生移动时title会自动更新的问题
                                int ct = 0;
                                for (int j = afterFirstRange.Column; j <= cell.Column; j++)
                                {
                                    worksheet.Cells[afterListObject.Range.Row, j].Value = titlesValue[ct++];
                                }
                            }
                        }
					}

					// With no qualifying neighbour, the whole area becomes a new table whose first
					// row is taken as headers.
					if (!bIsResize)
					{
						ListObject tableList = worksheet.ListObjects.Add(XlListObjectSourceType.xlSrcRange, listRange, "", XlYesNoGuess.xlYes);
						tableList.ShowHeaders = true;
					}
				}
				else if(cell.ListObject != null)
				{
					bool bIsResize = false;
					if (name == "L2R")
					{
						ListObject includeListObject = cell.ListObject;
						Range firstRange = worksheet.Cells[includeListObject.Range.Row, includeListObject.Range.Column];
						// The target is cell's column plus the field count minus one, cut short
						// before the first cell on the right that belongs to another table: cell D
						// with three fields aims at F, but stops at E if F is in another table.
						int endCol1 = cell.Column + fieldCellsAddressList.Count - 1;
						for (int j = 1; j < fieldCellsAddressList.Count; j++)
						{
							Range range = cell.Offset(0, j);
							if (range.ListObject != null && range.ListObject.Name != cell.ListObject.Name)
							{
								endCol1 = range.Column - 1;
								break;
							}
						}
						// The table is only widened past its current last column, never narrowed;
						// rows are kept and no header copy is made here.
						if (endCol1 > includeListObject.Range.Column + includeListObject.Range.Columns.Count-1)
						{
							Range endRange = worksheet.Cells[includeListObject.Range.Row + includeListObject.Range.Rows.Count - 1, endCol1];
							includeListObject.Resize(worksheet.Range(firstRange, endRange));
							bIsResize = true;
						}
					}
					if (!bIsResize && name == "R2L")
					{
						ListObject includeListObject = cell.ListObject;
						// Start is cell's column minus the field count plus one, floored at 1:
						// column 6 with three fields gives 4, column 2 with three gives 1.
						int endCol1 = cell.Column - fieldCellsAddressList.Count > 0 ? cell.Column - fieldCellsAddressList.Count + 1:1;
						// The scan goes left at most cell.Column-endCol1 cells. On finding a foreign table,
						// the start moves to the column just right of it.
						for (int j = 1; j <= cell.Column - endCol1; j++)
						{
							Range range = cell.Offset(0, -j);
							if (range.ListObject != null && range.ListObject.Name != cell.ListObject.Name)
							{
								endCol1 = range.Column + 1;
								break;
							}
						}
						if (endCol1 < includeListObject.Range.Column)
						{
                            List<string> values = new List<string> { };
                            // ct holds the first column from before Resize, so the write-back
                            // after Resize covers the same columns as the copy.
                            var ct = includeListObject.Range.Column;
                            if (ThisAddin.isWps() && !isInsertName){
                                //解决其他办公软件透视表表头发生移动时title会自动更新的问题，需求在标题那一行最前面插入列的时候其他办公软件不会自动更新
                                for (int j = endCol1; j < ct; j++)
                                {
                                    var title = worksheet.Cells[includeListObject.Range.Row, j].Text;
                                    values.Add(title == null? "" : title.ToString());
                                };
                            }
                            Range firstRange = worksheet.Cells[includeListObject.Range.Row, endCol1];
                            Range endRange = worksheet.Cells[includeListObject.Range.Row + includeListObject.Range.Rows.Count - 1, includeListObject.Range.Column + includeListObject.Range.Columns.Count - 1];
							includeListObject.Resize(worksheet.Range(firstRange, endRange));
							bIsResize = true;
                            if(ThisAddin.isWps() && values.Count > 0)
                            {
                                //解决其他办公软件透视表表头发生移动时title会自动更新的问题，需求在标题那一行最前面插入列的时候其他办公软件不会自动更新
                                int ct2=0;
                                for (int j = endCol1; j < ct; j++)
                                {
                                    worksheet.Cells[includeListObject.Range.Row, j].Value = values[ct2++];
                                };
                            }
                        }
                    }
				}
                else
				{
					// Remaining case: cell has no table. Walking right from cell, each table other
					// than the last one seen causes that earlier table to be unlisted into a plain
					// range with its formats cleared. Only the rightmost table met survives.
					if (name == "L2R")
					{
                        int endCol1 = cell.Column + fieldCellsAddressList.Count - 1;

						Range quoteCell = cell;
						for (int j = cell.Column; j <= endCol1; j++)
						{
							if (worksheet.Cells[cell.Row, j].ListObject != null)
							{
								if (quoteCell.ListObject != null && quoteCell.ListObject.Name != worksheet.Cells[cell.Row, j].ListObject.Name)
								{
									Range quoteListRange = quoteCell.ListObject.Range;
									quoteCell.ListObject.Unlist();
									quoteListRange.ClearFormats();
								}
								quoteCell = worksheet.Cells[cell.Row, j];
							}
						}

						var quoteListObject = quoteCell.ListObject;
						// The surviving table is resized only if its header row is cell's row. It
						// then starts at cell and ends at the later of its own last column and
						// endCol1, keeping its last row.
						if (quoteCell.ListObject != null && quoteCell.ListObject.Range.Row == cell.Row)
						{
							Range quoteEndCell = worksheet.Cells[quoteListObject.Range.Row + quoteListObject.Range.Rows.Count - 1, Math.Max(quoteListObject.Range.Column + quoteListObject.Range.Columns.Count - 1, endCol1)];
                            List<string>titlesValue = new List<string> { };
							 if(ThisAddin.isWps() && !isInsertName)
							{
								//解决其他办公软件透视表表头发生移动时title会自动更新的问题
                                for (int j=cell.Column; j<=quoteEndCell.Column; j++)
								{
									var title = worksheet.Cells[quoteListObject.Range.Row, j].Text;
									titlesValue.Add(title == null ? "" : title.ToString());
								}
							}
							quoteCell.ListObject.Resize(worksheet.Range(cell, quoteEndCell));
							if (ThisAddin.isWps() && titlesValue.Count > 0)
							{
								//解决其他办公软件透视表表头发生移动时title会自动更新的问题
								int ct = 0;
								for (int j = cell.Column; j <= quoteEndCell.Column; j++)
								{
									worksheet.Cells[quoteListObject.Range.Row, j].Value = titlesValue[ct++];
								}
							}
						}
					}
					if (name == "R2L")
					{
						// R2L mirrors this, walking left to startCol and keeping the leftmost
						// table. That table then runs from the earlier of its first column and
						// startCol to cell's column.
						int startCol = cell.Column - fieldCellsAddressList.Count + 1;

						Range quoteCell = cell;
						for (int j = cell.Column; j >= startCol; j--)
						{
							if (worksheet.Cells[cell.Row, j].ListObject != null)
							{
								if (quoteCell.ListObject != null && quoteCell.ListObject.Name != worksheet.Cells[cell.Row, j].ListObject.Name)
								{
									Range quoteListRange = quoteCell.ListObject.Range;
									quoteCell.ListObject.Unlist();
									quoteListRange.ClearFormats();
								}
								quoteCell = worksheet.Cells[cell.Row, j];
							}
						}

						var quoteListObject = quoteCell.ListObject;
						if (quoteCell.ListObject != null && quoteCell.ListObject.Range.Row == cell.Row)
						{
							Range quoteFirstCell = worksheet.Cells[quoteListObject.Range.Row, Math.Min(quoteListObject.Range.Column, startCol)];
							 List<string> titlesValue = new List<string> { };
							if (ThisAddin.isWps() && !isInsertName)
							{
								//解决其他办公软件透视表表头发生移动时title会自动更新的问题
								for (int j = quoteFirstCell.Column; j <= cell.Column; j++)
                                {
									var title = worksheet.Cells[quoteListObject.Range.Row, j].Text;
									titlesValue.Add(title == null ? "" : title.ToString());
								}
							}
							quoteCell.ListObject.Resize(worksheet.Range(quoteFirstCell, worksheet.Cells[quoteListObject.Range.Row + quoteListObject.Range.Rows.Count - 1, cell.Column]));
							if (ThisAddin.isWps() && titlesValue.Count > 0)
							{
								//解决其他办公软件透视表表头发生移动时title会自动更新的问题
								int ct = 0;
								for (int j = quoteFirstCell.Column; j <= cell.Column; j++)
								{
									worksheet.Cells[quoteListObject.Range.Row, j].Value = titlesValue[ct++];
								}
							}
						}
					}
				}
                for (int i = 0; i < orgValues.Count; i++) {
                    worksheet.Range(fieldCellsAddressList[i]).NumberFormat = orgValues[i];
                }
			}
		}

		/// <summary>
		/// Single-column variant on the active sheet, whose area is cell and the cell below it. A
		/// table on the left spanning both rows gains a column. Otherwise a table on the right
		/// gains one on its left. Otherwise a new two-cell table is added. Nothing happens when the
		/// area already reports a table.
		/// </summary>
		public static void ResizeListObjectRange(Range cell)
		{
			Worksheet workbook = ThisAddin.Application.ActiveSheet as Worksheet;
			Range range = SheetHelper.GetSheetUsedRange(workbook);
			int row = cell.Row;
			Range offset = cell.Offset(1, 0);
			var orgValue = offset.NumberFormat;
			Range listRange = workbook.Range(workbook.Cells[row, cell.Column], workbook.Cells[row + 1, cell.Column]);
			if (listRange.ListObject == null)
			{
				bool bIsResize = false;	
				if (cell.Column != 1)
				{
					Range before = workbook.Cells[cell.Row, cell.Column - 1];
					Range lostBefore = workbook.Cells[cell.Row + 1, cell.Column - 1];
					if (before.ListObject != null && lostBefore.ListObject != null && (lostBefore.ListObject.Name == before.ListObject.Name))
					{
						ListObject beforeListObject = before.ListObject;
						Range beforeFirstRange = workbook.Cells[beforeListObject.Range.Row, beforeListObject.Range.Column];
						// Omitting the minus one lands on the column just past the table: B3:D10
						// ends at E10.
						Range beforeEndRange = workbook.Cells[beforeListObject.Range.Row + beforeListObject.Range.Rows.Count - 1,
											beforeListObject.Range.Column + beforeListObject.Range.Columns.Count];
						beforeListObject.Resize(workbook.Range(beforeFirstRange, beforeEndRange));
						bIsResize = true;
					}
				}
				if (!bIsResize)
				{
					Range after = workbook.Cells[cell.Row, cell.Column + 1];
					Range lostAfter = workbook.Cells[cell.Row + 1, cell.Column + 1];
					if (after.ListObject != null && lostAfter.ListObject != null && (lostAfter.ListObject.Name == after.ListObject.Name))
					{
						ListObject afterListObject = workbook.Cells[listRange.Row, listRange.Column + 1].ListObject;
						Range afterFirstRange = workbook.Cells[afterListObject.Range.Row, afterListObject.Range.Column - 1];
						Range afterEndRange = workbook.Cells[afterListObject.Range.Row + afterListObject.Range.Rows.Count - 1,
											afterListObject.Range.Column + afterListObject.Range.Columns.Count - 1];
						// The taken-in column's text is saved and written back as its value after
						// Resize, so its header keeps that text.
						var orgValue2 = afterFirstRange.Text == null ? "" : afterFirstRange.Text.ToString();
						afterListObject.Resize(workbook.Range(afterFirstRange, afterEndRange));
						afterFirstRange.Value = orgValue2;
						bIsResize = true;
					}
				}

				if (!bIsResize)
				{
					ListObject tableList = workbook.ListObjects.Add(XlListObjectSourceType.xlSrcRange, listRange, "", XlYesNoGuess.xlYes);
					tableList.ShowHeaders = true;
				}

				offset.NumberFormat = orgValue;
			}
		}

		/// <summary>
		/// A null table counts as refreshable. Each field from RangeHelper.GetTableField is checked
		/// at its row and column with CellHelper.CheckCellFieldChange. The first failure or any
		/// exception gives false, and an empty field list gives true.
		/// </summary>
		public static bool CheckIsRefresh(ListObject listObject)
		{
			try
			{
				if (listObject == null)
					return true;
				Worksheet worksheet = listObject.Parent as Worksheet;
				// cell in List not null, check if field exist.
				List<DatasetField> listField = RangeHelper.GetTableField(listObject.Range, true);
				bool ret = true;
				for (int i = 0; i < listField.Count; i++)
				{
					Range cell = worksheet.Cells[listField[i].Row, listField[i].Column];
					bool find = CellHelper.CheckCellFieldChange(cell, listField[i]);
					if (!find)
					{
						ret = false;
						break;
					}
				}
				return ret;
			}
			catch (Exception e)
			{
				return false;
			}
		}

		/// <summary>
		/// Only columns of tableRange with exactly one matching field get a hidden SSRRANGE name,
		/// and that field is stored under it in the binding data. Errors are logged and end the
		/// method.
		/// </summary>
		public static void FixBindingCellPosition(Workbook workbook, Range tableRange, List<DatasetField> listField)
		{
			try
			{
				Worksheet ws = tableRange.Worksheet;
				WorkbookBindData bindData = ThisAddin.GetWorkbookBindData(workbook);
				Names names = ThisAddin.Application.Names;
				Dictionary<string, Name> exist = new Dictionary<string, Name>();
				// Tagged names on this sheet are keyed by address without dollar signs ($C$5
				// becomes C5) to match the addresses built below. Two tagged names on one address
				// make Add throw, and the catch ends the method.
				foreach (Name n in names)
				{
					if (n.Comment == "SSRRANGE")
					{
						if (RangeHelper.HasRefersToRange(n) && ((Worksheet)n.RefersToRange.Worksheet).Name == ws.Name)
						{
							exist.Add(n.RefersToRange.Address.Replace("$", ""), n);
						}
					}
				}
				for (int col = 0; col < tableRange.Columns.Count; col++)
				{
					int currentCol = tableRange.Columns[col + 1].Column;
					IEnumerable<DatasetField> cells = listField.Where(t => t.Column == currentCol);
					if (cells.Count() == 1)
					{
						DatasetField f = cells.First();
						string name = "_" + System.Guid.NewGuid().ToString("N");
						Range cell = ws.Cells[f.Row, f.Column];
						string address = cell.Address.Replace("$", "");
						// Assigning the existing name string to the cell re-points that name at
						// it, and its binding entry is overwritten rather than added.
						if (exist.ContainsKey(address))
						{
							Name othername = exist[address];
							cell.Name = othername.Name;
							Name newName = cell.Name as Name;
							newName.Visible = false;
							newName.Comment = "SSRRANGE";
							bindData.cellNameID[newName.Name] = f;
						}
						else
						{
							// The "N" GUID format gives 32 hex digits without hyphens, so each new
							// name is a fresh key for cellNameID.Add.
							cell.Name = name;
							Name newName = cell.Name as Name;
							newName.Visible = false;
							newName.Comment = "SSRRANGE";
							bindData.cellNameID.Add(name, f);
						}
					}
				}
			}
			catch (Exception e)
			{
				LogManager.GetCurrentClassLogger().Error("FixBindingCellPosition: " + e);
			}
		}
	}
}
