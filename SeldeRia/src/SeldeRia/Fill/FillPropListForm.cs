/*
 * Lists the cells of the active sheet whose field JSON, stored in the cell's ID, has a write-back
 * setting, and lets the user add, edit or clear that setting. Init rebuilds the grid from the
 * sheet and keeps each cell's absolute address in the Tag of column 0 for later lookups. Selecting
 * a row selects its cell in Excel. Double-click or Edit opens FillPropForm for the first selected
 * row. Add hides this form while the user picks cells in Excel. Delete clears the write-back of
 * the selected rows. Add and Delete end with Init so the grid matches the sheet again.
 */
using Newtonsoft.Json;
using NetOffice.ExcelApi;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Range = NetOffice.ExcelApi.Range;
using Talsarix.WebClient.Util;

namespace SeldeRia.Fill
{
    public partial class FillPropListForm :FormBase
    {

        /// <summary>
        /// Only the workbook's name is kept, so each read searches the open workbooks again. If
        /// that workbook has since been closed or renamed, the getter returns null and the handlers
        /// that call ActiveSheet on it will fail.
        /// </summary>
        private Workbook workbook
        {
            get
            {
                foreach (Workbook obj in ExcelAddin.ThisAddin.Application.Workbooks)
                {
                    if (obj.Name == workbookName)
                    {
                        return obj;
                    }
                }
                return null;
            }

            set
            {
                workbookName = value.Name;
            }
        }
        private string workbookName;
        /// <summary>
        /// Grid row whose cell was last selected in Excel. It starts at -1 so that the first row
        /// selection always reaches Excel.
        /// </summary>
        private int rowIndex = -1;

        public FillPropListForm()
        {
            InitializeComponent();
            workbook = ExcelAddin.ThisAddin.ActiveWorkbook;

            this.grid1.ColumnsCount = 3;
            // Row selection replaces the designer's cell mode. The selection, double-click and
            // delete handlers only act when the selection is a RowSelection.
            this.grid1.SelectionMode = SourceGrid.GridSelectionMode.Row;
            // Row 0 is the header, so data rows start at 1.
            this.grid1.FixedRows = 1;
            this.grid1.RowsCount = 1;
            this.grid1.FixedColumns = 1;
            this.grid1.EnableSort = true;

            grid1[0, 0] = new SourceGrid.Cells.ColumnHeader(SeldaRa.ConditionValueType_Cell);
            grid1[0, 1] = new SourceGrid.Cells.ColumnHeader(SeldaRa.FillRuleForm_Type);
            grid1[0, 2] = new SourceGrid.Cells.ColumnHeader(SeldaRa.FillValueType_Parameter);

            this.grid1.Columns[0].Width = 100;
            this.grid1.Columns[1].Width = 150;
            this.grid1.Columns[2].Width = 180;

            grid1.Selection.SelectionChanged += Selection_SelectionChanged;

            // The constructor ends by filling the grid, with no row to reselect.
            Init();
        }

        /// <summary>
        /// Moves the Excel selection to the cell of the first selected grid row. It does this only
        /// when that row differs from rowIndex, so reselecting the same row does nothing.
        /// </summary>
        private void Selection_SelectionChanged(object sender, SourceGrid.RangeRegionChangedEventArgs e)
        {
            if (grid1.Selection is SourceGrid.Selection.RowSelection)
            {
                SourceGrid.Selection.RowSelection s = grid1.Selection as SourceGrid.Selection.RowSelection;
                if (s.GetSelectionRegion().Count >= 1)
                {
                    SourceGrid.Range range = s.GetSelectionRegion()[0];
                    if (range.Start.Row != this.rowIndex)
                    {
                        // The Tag holds the absolute address with "$" signs, and sheet.Range
                        // resolves it on the stored workbook's active sheet.
                        string addr = grid1[range.Start.Row, 0].Tag as string;
                        Worksheet sheet = workbook.ActiveSheet as Worksheet;
                        Range cell1 = sheet.Range(addr);
                        cell1.Select();
                        this.rowIndex = range.Start.Row;
                    }
                }
            }
        }

        /// <summary>
        /// selectionCell is an address without "$" signs, such as "B3". The row showing it is
        /// selected after the rebuild. When it is null, the address in the currently selected row
        /// is used, so a refresh keeps the user's place.
        /// </summary>
        private void Init(string selectionCell = null)
        {
            if(selectionCell == null&&grid1.Selection!=null)
            {
                SourceGrid.RangeRegion r = grid1.Selection.GetSelectionRegion();
                if (r.Count > 0)
                {
                    SourceGrid.Range first = r[0];
                    if (first.Start.Row >= 1)
                    {
                        selectionCell = grid1[first.Start.Row, 0].DisplayText;
                    }
                }
            }
            // The grid is cut back to the header row and then filled again from the sheet.
            this.grid1.RowsCount = 1;
            // This reads the current active workbook, not the stored workbook property.
            Worksheet sheet = ExcelAddin.ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;
            if (sheet == null)
            {
                return;
            }

            // The form is built only to read its radio button labels, so the type column uses the
            // same wording as the editor.
            FillPropForm dummyPropForm = new FillPropForm(null); //初始化字段的转换，以适应后续的信息展示
            // The array is indexed by the numeric value of the write-back type, so its order has
            // to follow that enum. Two entries use the parameter label, so both parameter types
            // show the same text.
            string[] valueTypeStrs = { dummyPropForm.radioNumber.Text, dummyPropForm.radioDate.Text, dummyPropForm.radioSingleLine.Text, dummyPropForm.radioMultiLine.Text, dummyPropForm.radioParam.Text, dummyPropForm.radioParam.Text, dummyPropForm.radioFile.Text, dummyPropForm.radioValidation.Text };
            int scollRowIndex = -1;

            Range range = null;
            if (ExcelAddin.ThisAddin.WebConnect.hasLogging && ExcelAddin.ThisAddin.listenOnSheetChange)
            {//如果启用了编辑历史，则呈现所有添加了字段项的单元格。单元格会存在插入删除等情况，所以需要整个范围对比
                range = SeldeRia.Helper.SheetHelper.GetSheetUsedRange(sheet);
            }
            else
            {//如果未启用编辑历史，则呈现所有当前选中的添加了单元格项的单元格
                range = ExcelAddin.ThisAddin.Application.Selection as Range;
            }
            if (range == null)
            {
                return;
            }

            foreach (Range cell in range)
            {
                // Cells with no ID text, or whose ID yields no dataset field, hold no field and
                // are skipped. Fields with no WriteBack are skipped after parsing.
                if (cell.ID == "" || SeldeRia.Helper.CellHelper.GetDatasetFieldByCell(cell) == null)
                {
                    continue;
                }

                DatasetField field = JsonConvert.DeserializeObject<DatasetField>(cell.ID);
                if (field.WriteBack == null)
                {
                    continue;
                }

                //一个单元格的记录
                int currentRow = this.grid1.RowsCount++;

                // Column 0 shows the address without "$" so it can be compared with selectionCell.
                // The Tag keeps the absolute form, e.g. "$B$3" is shown as "B3".
                string address = cell.Address.Replace("$", "");
                if (address == selectionCell)
                {
                    scollRowIndex = currentRow;
                }

                grid1[currentRow, 0] = new SourceGrid.Cells.Cell(address);
                grid1[currentRow, 0].Tag = cell.Address;

                int typeIndex = (int)field.WriteBack.Type;
                grid1[currentRow, 1] = new SourceGrid.Cells.Cell(valueTypeStrs[typeIndex]);

                string paramPath = field.WriteBack.ParamId;
                // Column 2 shows ParamId only for the two parameter types. Every other type gets
                // an empty cell.
                if (field.WriteBack.Type != CellWriteBackType.PARAM && field.WriteBack.Type != CellWriteBackType.PARAM_DISPLAY)
                {
                    paramPath = null;
                }
                grid1[currentRow, 2] = new SourceGrid.Cells.Cell(paramPath);
            }

            // A value of 0 or below means no match was found. Row 0 is the header and is never a
            // match.
            if (scollRowIndex > 0)
            {
                grid1.Selection.SelectRow(scollRowIndex, true);
            }
        }




        /// <summary>
        /// Edits the write-back of the first selected row's cell. The header check reads the grid's
        /// current mouse cell position and does not use e.
        /// </summary>
        private void grid1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            SourceGrid.Position pos = grid1.MouseCellPosition;
            if (pos.Row == 0) //0行是标题行，不响应点击事件
            {
                return;
            }

            if (grid1.Selection is SourceGrid.Selection.RowSelection)
            {
                SourceGrid.Selection.RowSelection s = grid1.Selection as SourceGrid.Selection.RowSelection;
                SourceGrid.RangeRegion r = s.GetSelectionRegion();
                if (r.Count == 0) //没有选中任何行
                {
                  return;
                }

                string addr = grid1[r[0].Start.Row, 0].Tag as string;
                Worksheet sheet = workbook.ActiveSheet as Worksheet;
                Range cell1 = sheet.Range(addr);
                // The cell is selected first because the OK branch writes to every valid cell in
                // Excel's current selection, which is now just this cell.
                cell1.Select();

                Worksheet sheet2 = workbook.ActiveSheet as Worksheet;
                Range range = sheet2.Range(addr);
                DatasetField field = SeldeRia.Helper.CellHelper.GetDatasetFieldByCell(range);
                if (field == null)
                {
                    return;
                }

                FillPropForm propForm = new FillPropForm(field);
                try
                {
                    if (propForm.ShowDialog() == DialogResult.OK)
                    {
                        foreach (Range cell in (ExcelAddin.ThisAddin.Application.Selection as Range).Cells)
                        {
                            if (SeldeRia.Helper.CellHelper.IsValidCell(cell))
                            {
                                field.WriteBack = propForm.WriteBack;
                                cell.ID = JsonConvert.SerializeObject(field);
                            }
                        }
                        ExcelAddin.ThisAddin.UpdateUIByCurrentSelection();


                        // This rebuilds the same label table as Init from the dialog, with the
                        // same index order.
                        string[] valueTypeStrs = { propForm.radioNumber.Text, propForm.radioDate.Text, propForm.radioSingleLine.Text, propForm.radioMultiLine.Text, propForm.radioParam.Text, propForm.radioParam.Text, propForm.radioFile.Text, propForm.radioValidation.Text };
                        int typeIndex = (int)field.WriteBack.Type;

                        //只更新已写入单元格所对应的那一行
                        for (int i = 0; i < 1; i++)
                        {
                            grid1[r[0].Start.Row + i, 1].Value = valueTypeStrs[typeIndex];
                            grid1[r[0].Start.Row + i, 2].Value = field.WriteBack.ParamId;
                        }
                    }
                }
                finally
                {
                    if (propForm != null)
                    {
                        propForm.Dispose();
                    }
                }
            }
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            // Edit reuses the double-click path with e set to null. That handler reads only the
            // grid's state, never e.
            grid1_MouseDoubleClick(sender,null);
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // The thread hides this form about 200 ms after the click, while this handler goes on
            // to activate Excel and open the input box. The outer finally shows the form again on
            // every path.
            Thread hide = new System.Threading.Thread(HideLazy);
            hide.Start();
            string workbookName, address;
            try
            {
                 workbookName = ExcelAddin.ThisAddin.ActiveWorkbook.Name;
                ExcelAddin.ThisAddin.Application.ActiveWindow.Activate();

                //选中一个或多个单元格
                object cellObj = ExcelAddin.ThisAddin.Application.InputBox(SeldaRa.FieldEditControl_SelectCell, "", null, null, null, null, null, 8);

                // The original workbook is activated again because the user may have switched
                // workbooks while picking cells.
                foreach (Workbook w in ExcelAddin.ThisAddin.Application.Workbooks)
                {
                    if (w.Name == workbookName)
                    {
                        w.Activate();
                        break;
                    }
                }

                if (!(cellObj is Range)) {
                    return;
                }

                Range cells = cellObj as Range;
                Worksheet sheet1 = ExcelAddin.ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;
                // Cells on a sheet other than the active one are rejected with a message.
                if (cells.Worksheet.Name != sheet1.Name)
                {
                    MessageBox.Show(SeldaRa.FillPropListForm_Across_Sheet);
                    return;
                }

                string fieldString = null;
                // The first cell's ID seeds the field shown in the dialog.
                foreach (Range cell1 in cells)
                {
                    fieldString = cell1.ID;
                    break;
                }

                address = cells.Address;

                try
                {
                    cells.Select();
                }
                catch { }

                Worksheet sheet = ExcelAddin.ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;
                // The range is looked up again by address on the active sheet after selecting it.
                // A failed Select is ignored.
                cells = sheet.Range(address);
                DatasetField field = ExcelAddin.ThisAddin.CreateField(fieldString);
                FillPropForm propForm = new FillPropForm(field);
                try
                {
                    if (propForm.ShowDialog() == DialogResult.OK)
                    {
                        foreach (Range cell in cells)
                        {
                            if (SeldeRia.Helper.CellHelper.IsValidCell(cell))
                            {
                                // Each cell gets its own field built from its own ID, with only
                                // WriteBack replaced. The rest of each cell's field data is kept.
                                DatasetField tmpField = ExcelAddin.ThisAddin.CreateField(cell.ID);
                                tmpField.WriteBack = propForm.WriteBack;
                                cell.ID = JsonConvert.SerializeObject(tmpField);
                            }
                        }
                        ExcelAddin.ThisAddin.UpdateUIByCurrentSelection();
                    }
                }
                finally
                {
                    if (propForm != null)
                    {
                        propForm.Dispose();
                    }
                }

                // For a single cell, the address without "$" matches the grid text and that row is
                // reselected. A multi-cell address such as "A1:B3" matches no row.
                Init(address.Replace("$",""));
            }
            finally
            {
                Show();
            }
        }

        delegate void LazyInvoke();
        /// <summary>
        /// Runs on the background thread. It marshals Hide onto the form's UI thread through Invoke
        /// when needed.
        /// </summary>
        private void HideLazy()
        {
            System.Threading.Thread.Sleep(200);
            if (InvokeRequired)
            {
                this.Invoke(new LazyInvoke(Hide));
                return;
            }
            this.Hide();
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (grid1.Selection is SourceGrid.Selection.RowSelection)
            {
                SourceGrid.Selection.RowSelection s = grid1.Selection as SourceGrid.Selection.RowSelection;
                SourceGrid.RangeRegion r = s.GetSelectionRegion();
                if (r.Count==0) //没有选中任何行
                {
                    return;
                }

                // Only the first selected block of rows is processed, after the user confirms.
                if (MessageBox.Show(SeldaRa.SaveTemplateForm_ConfirmDelete, SeldaRa.ExcelAddin_Warning, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }

                //从后往前，以免在倒序时，报NOT FOUND错误
                for (int s1=r[0].End.Row;s1>= r[0].Start.Row; s1--)
                {
                    string addr = grid1[s1, 0].Tag as string;
                    Worksheet sheet = workbook.ActiveSheet as Worksheet;
                    Range cell = sheet.Range(addr);
                    DatasetField field = SeldeRia.Helper.CellHelper.GetDatasetFieldByCell(cell);
                    if (field == null)
                    {
                        // If a row's cell no longer has a field, the handler stops at that point.
                        // Rows above it are left unchanged and the grid is not rebuilt.
                        return;
                    }

                    // Setting WriteBack to null and saving the JSON back keeps the cell's other
                    // field data.
                    field.WriteBack = null;
                    cell.ID = JsonConvert.SerializeObject(field);


                    this.grid1.Rows.Remove(s1);
                }

                // Rebuilds the grid from the sheet so it matches the cells' current state.
                Init();
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
