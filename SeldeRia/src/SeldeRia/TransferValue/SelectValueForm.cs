/*
 * Lets the user edit a list of value-transfer rows, each sending either an Excel cell address or a
 * workbook parameter along an axis (x, y and, when requested, z) with a display way. The
 * constructor builds a four-column grid and its shared editors, loads the workbook's parameters,
 * then turns the given TransferValueField's cellData and paramsData into TransferFillField rows
 * sorted by Index. FillController reacts to each cell edit by writing into the TransferFillField
 * kept in that row's Tag and swapping editors where needed. buttonOK_Click rebuilds both
 * TransferData lists from FillList, while buttonChooseRegion_Click hides the form during an Excel
 * cell picker.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Talsarix.WebClient.Util;
using SourceGrid.Cells.Editors;
using NetOffice.ExcelApi;
using SourceGrid.Cells;
using SourceGrid;
using System.Text;
using System.Drawing;
using SourceGrid.Cells.Controllers;
using SeldeRia.FiledProperty;

namespace SeldeRia.TransferValue
{
    public partial class SelectValueForm : FormBase
    {
        /// <summary>
        /// The one controller instance, attached to gridRegion in the constructor, that handles
        /// right-clicks and value changes for every cell.
        /// </summary>
        private FillController _controller;

        #region class FillController

        /// <summary>
        /// Grid controller that keeps each row's TransferFillField, stored in the row Tag by Add,
        /// in step with cell edits, and offers a right-click menu.
        /// </summary>
        class FillController : SourceGrid.Cells.Controllers.ControllerBase
        {
            public SelectValueForm ParentForm { get; protected set; }

            /// <summary>
            /// Built once per controller; its only item calls the form's delete handler, so
            /// deleting from the menu removes the same selected rows as the delete button.
            /// </summary>
            System.Windows.Forms.ContextMenuStrip menu = new ContextMenuStrip();
            public FillController(SelectValueForm form)
                : base()
            {
                ParentForm = form;
                menu.Items.Add(SeldaRa.FillRuleGridController_Delete, null, (sender, args) =>
                {
                    ParentForm.buttonDelete_Click(sender, args);
                });
            }
            //Open the contextMenu
            public override void OnMouseUp(CellContext sender, MouseEventArgs e)
            {
                base.OnMouseUp(sender, e);
                // Only a right-button release opens the menu, placed at the mouse position within
                // the grid.
                if (e.Button == MouseButtons.Right)
                    menu.Show(sender.Grid, new Point(e.X, e.Y));

            }
            /// <summary>
            /// Dispatches on the edited column: 0 is axis, 1 is way, 2 is value type and 3 is the
            /// value itself. The row's Tag must already hold a TransferFillField, as Add sets it.
            /// </summary>
            public override void OnValueChanged(CellContext sender, EventArgs e)
            {
                base.OnValueChanged(sender, e);

                var rnge = sender.CellRange;
                var postion = rnge.Start;
                var row = postion.Row;
                var col = sender.CellRange.Start.Column;
                var gridx = sender.Grid as Grid;
                var field = (gridx.Rows[row] as RowInfo).Tag as TransferFillField;
                switch (col)
                {
                    case 0:
                        // The way cell in column 1 is rebuilt with its current value kept, because
                        // z-axis rows need a read-only editor while x and y rows use the shared
                        // way combo.
                        field.AxisType = (ResObject)gridx[row, 0].Value;
                        ResObject res = (ResObject)gridx[row, 1].Value;
                        if (field.AxisType.Id == "zAxis")
                        {
                            var editor = SourceGrid.Cells.Editors.Factory.Create(typeof(string));
                            // EditableMode.None keeps the way cell of a z-axis row from being
                            // edited.
                            editor.EditableMode = EditableMode.None;
                            gridx[row, 1] = new Cell(res, editor);
                        }
                        else
                        {
                            gridx[row, 1] = new Cell(res, ParentForm._editor_Way);
                        }
                        break;
                    case 1:
                        field.DisplayWay = (ResObject)gridx[row, 1].Value;
                        break;
                    case 2:
                        // The old type is kept so that the value cell is replaced only on a real
                        // change; the new cell shows the field's stored CellValue or Param, so
                        // switching Cell to Parameter and back restores the earlier address.
                        FillType oldType = field.ValueType;
                        field.ValueType = (FillType)gridx[row, col].Value;
                        if (oldType != field.ValueType)
                        {
                            switch (field.ValueType)
                            {
                                case FillType.Cell:
                                    gridx[row, 3] = new Cell(field.CellValue, ParentForm._editor_Value_Cell);
                                    break;
                                case FillType.Parameter:
                                    gridx[row, 3] = new Cell(field.Param, ParentForm._editor_Value_Param);
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    case 3:
                        switch (field.ValueType)
                        {
                            case FillType.Cell:
                                // Expects "Sheet!Address" and splits on the last '!', e.g.
                                // "Data!$B$2" gives sheet "Data" and address "$B$2". Each failure
                                // below shows a message, puts the previous CellValue back into the
                                // cell and returns before the field is changed.
                                string value = (string)gridx[row, 3].Value;
                                int index = value.LastIndexOf('!');
                                if (index == -1)
                                {
                                    MessageBox.Show(SeldaRa.ChartSelectValueForm_IncorrectCellAddressFormat);
                                    gridx[row, 3].Value = field.CellValue;
                                    return;
                                }
                                // Looks the sheet name up in the active workbook; null means no
                                // sheet of that name.
                                Worksheet sheet = Helper.SheetHelper.GetWorkSheet(ExcelAddin.ThisAddin.ActiveWorkbook, value.Substring(0, index));
                                if (sheet == null)
                                {
                                    MessageBox.Show(SeldaRa.ChartSelectValueForm_IncorrectCellAddressFormat);
                                    gridx[row, 3].Value = field.CellValue;
                                    return;
                                }
                                try
                                {
                                    // Called only to test the address part: an address Excel
                                    // cannot parse throws, and the returned range is not used.
                                    sheet.Range(value.Substring(index + 1, value.Length - index - 1));
                                }
                                catch (Exception)
                                {
                                    MessageBox.Show(SeldaRa.ChartSelectValueForm_IncorrectCellAddressFormat);
                                    gridx[row, 3].Value = field.CellValue;
                                    return;
                                }
                                // Reached only when both the sheet and the address were accepted.
                                field.CellValue = value;
                                break;
                            case FillType.Parameter:
                                // Parameter rows store the chosen ResObject as picked from the
                                // parameter combo.
                                field.Param = (ResObject)gridx[row, 3].Value;
                                break;
                        }
                        break;
                }
            }

        }

        #endregion

        /// <summary>
        /// Lets HideLazy, which runs on a worker thread, marshal Hide back onto the form's thread.
        /// </summary>
        private delegate void HideInvoke();
        /// <summary>
        /// Holds the same TransferFillField objects as the row Tags; buttonOK_Click reads only this
        /// list, so every add and delete updates both.
        /// </summary>
        private List<TransferFillField> FillList = new List<TransferFillField>();
        /// <summary>
        /// Shared editor for parameter values; its items are filled by GetParamsObject from
        /// ParamsObjs.
        /// </summary>
        public SourceGrid.Cells.Editors.ComboBox _editor_Value_Param { get; private set; }

        /// <summary>
        /// Offers xAxis and yAxis, plus zAxis only when the constructor is asked for it.
        /// </summary>
        public SourceGrid.Cells.Editors.ComboBox _editor_Axis { get; set; }

        public SourceGrid.Cells.Editors.ComboBox _editor_Way { get; set; }

        /// <summary>
        /// Enum combo for FillType, showing localized names.
        /// </summary>
        private FillValueTypeEditor _editor_Type { get; set; }

        public EditorBase _editor_Value_Cell { get; private set; }

        public TransferValueField ValueField { get; private set; }

        /// <summary>
        /// Workbook resource objects loaded by GetParamsObject; their ParamDict values feed the
        /// parameter combo and the matching of saved parameter entries.
        /// </summary>
        private GlobalResObjDict ParamsObjs { get; set; }
        /// <summary>
        /// Set only after a successful load, so a failed load leaves it false.
        /// </summary>
        private bool IsGetParamsObjs { get; set; }

        /// <summary>
        /// 延迟隐藏
        /// </summary>
        private void HideLazy()
        {
            // Started on its own thread by buttonChooseRegion_Click; waits 200 ms, then hides the
            // form through Invoke when called off the form's thread.
            System.Threading.Thread.Sleep(200);
            if (this.InvokeRequired)
            {
                this.Invoke(new HideInvoke(this.Hide));
            }
            else
            {
                this.Hide();
            }
        }

        /// <summary>
        /// isNeedZAxos adds the zAxis option. A null valueField is replaced by an empty
        /// TransferValueField, which then receives the results when OK is pressed.
        /// </summary>
        public SelectValueForm(TransferValueField valueField = null, bool isNeedZAxos = false)
        {
            // Assigns SourceGrid's shared default mouse-selection controller before
            // InitializeComponent creates the grid.
            SourceGrid.Cells.Controllers.MouseSelection.Default = new SourceGrid.Cells.Controllers.MouseSelection();

            InitializeComponent();

            #region datepart

            gridRegion.ColumnsCount = 4;
            // Sets row selection mode and turns off sorting, so rows stay in saved
            // order.
            gridRegion.SelectionMode = GridSelectionMode.Row;
            // Row 0 is the fixed header row, so data rows start at index 1.
            gridRegion.FixedRows = 1;
            gridRegion.RowsCount = 1;
            gridRegion.EnableSort = false;
            gridRegion.AutoScroll = false;

            gridRegion[0, 0] = new SourceGrid.Cells.ColumnHeader(SeldaRa.ChartSelectValueForm_SendValueAxis);
            gridRegion[0, 1] = new SourceGrid.Cells.ColumnHeader(SeldaRa.ChartSelectValueForm_SendValueWay);
            gridRegion[0, 2] = new SourceGrid.Cells.ColumnHeader(SeldaRa.ChartSelectValueForm_SendValueType);
            gridRegion[0, 3] = new SourceGrid.Cells.ColumnHeader(SeldaRa.ChartSelectValueForm_SendValueArea);
            gridRegion.Columns[0].Width = 80;
            gridRegion.Columns[1].Width = 80;
            gridRegion.Columns[2].Width = 80;
            // The value column takes the width left after the three 80-pixel columns and a
            // 10-pixel margin, e.g. a client width of 400 gives 400 - 240 - 10 = 150.
            gridRegion.Columns[3].Width = gridRegion.ClientSize.Width - gridRegion.Columns[0].Width - gridRegion.Columns[1].Width - gridRegion.Columns[2].Width - 10;

            _editor_Axis = new SourceGrid.Cells.Editors.ComboBox(typeof(ResObject), null, false);
            // DropDownList limits the choice to the listed ResObject items.
            _editor_Axis.Control.DropDownStyle = ComboBoxStyle.DropDownList;
            _editor_Axis.Control.Items.Add(TransferFillField.CreateResObject("xAxis"));
            _editor_Axis.Control.Items.Add(TransferFillField.CreateResObject("yAxis"));
            if (isNeedZAxos)
            {
                _editor_Axis.Control.Items.Add(TransferFillField.CreateResObject("zAxis"));
            }

            _editor_Way = new SourceGrid.Cells.Editors.ComboBox(typeof(ResObject), null, false);
            _editor_Way.Control.DropDownStyle = ComboBoxStyle.DropDownList;
            _editor_Way.Control.Items.Add(TransferFillField.CreateResObject("Display"));
            _editor_Way.Control.Items.Add(TransferFillField.CreateResObject("Real"));

            _editor_Type = new FillValueTypeEditor();
            _controller = new FillController(this);
            // Adds the fill controller to the grid's controllers, so its handlers run for the
            // grid's cells.
            this.gridRegion.Controller.AddController(_controller);
            _editor_Value_Param = new SourceGrid.Cells.Editors.ComboBox(typeof(ResObject), null, false);
            _editor_Value_Param.Control.DropDownStyle = ComboBoxStyle.DropDownList;
            _editor_Value_Cell = SourceGrid.Cells.Editors.Factory.Create(typeof(string));

            // Each selection change re-evaluates whether the choose-region button is enabled.
            this.gridRegion.Selection.SelectionChanged += new SourceGrid.RangeRegionChangedEventHandler(Selection_SelectionChanged);
            ValueField = (valueField == null) ? new TransferValueField() : valueField;

            //获取参数配置
            if (!IsGetParamsObjs)
            {
                // The flag is still false here, so parameters are loaded before any row is built,
                // since parameter rows are matched against ParamsObjs.
                GetParamsObject();
            }

            // The five shared editors get the same edit triggers; the read-only editors made for
            // z-axis way cells are created separately and keep EditableMode.None.
            EditorBase[] eds = new EditorBase[] {_editor_Axis, _editor_Type , _editor_Value_Cell, _editor_Value_Param, _editor_Way};

            foreach (EditorBase edit in eds)
            {
                edit.EditableMode = EditableMode.Focus | EditableMode.AnyKey | EditableMode.SingleClick | EditableMode.F2Key;
            }

            // Cell entries are converted one by one without filtering.
            if (ValueField.cellData != null && ValueField.cellData.Count != 0)
            {
                foreach (var data in ValueField.cellData)
                {
                    var fill = TransferFillField.CreateFromTransferData(data);
                    FillList.Add(fill);
                }
            }

            if (ValueField.paramsData != null && ValueField.paramsData.Count != 0)
            {
                foreach (var data in ValueField.paramsData)
                {
                    // A parameter entry that matches no workbook parameter comes back null and is
                    // left out.
                    var fill = TransferFillField.CreateFromTransferData(data, true, this.ParamsObjs);
                    if (fill != null)
                    {
                        FillList.Add(fill);
                    }
                }
            }
            // Sorting by the saved Index interleaves cell and parameter entries in their stored
            // order; buttonOK_Click later renumbers them from 1 in list order.
            FillList.Sort((a, b) => { return a.Index > b.Index ? 1 : -1; });
            // r is the first data row, focused once all rows are added.
            int r = gridRegion.RowsCount;
            foreach (var field in FillList)
            {
                // The post-increment passes the old count as the new row index and grows the grid
                // by one, e.g. with only the header the count is 1, so the first field goes to row
                // 1 and the count becomes 2.
                Add(gridRegion, field, gridRegion.RowsCount++);
            }
            this.gridRegion.Selection.FocusRow(r);
            #endregion
        }

        /// <summary>
        /// The choose-region button is enabled only when exactly one row is selected in total
        /// across all regions and that row holds a Cell type; the row checked is the start row of
        /// the first region.
        /// </summary>
        void Selection_SelectionChanged(object sender, RangeRegionChangedEventArgs e)
        {
            int count = 0;
            int row = -1;
            foreach (var item in this.gridRegion.Selection.GetSelectionRegion())
            {
                if (row < 0)
                {
                    row = item.Start.Row;
                }
                count += item.RowsCount;
            }
            bool enable = false;
            if (count == 1)
            {
                var field = gridRegion.Rows[row].Tag as TransferFillField;
                if (field.ValueType == FillType.Cell)
                {
                    enable = true;
                }
            }
            if (buttonChooseRegion.Enabled != enable)
            {
                this.buttonChooseRegion.Enabled = enable;
            }
        }

        /// <summary>
        /// Fills the four cells of row r from the field with the matching shared editors, then
        /// stores the field in the row Tag, where FillController and the button handlers read it
        /// back.
        /// </summary>
        private void Add(Grid grid, TransferFillField field, int r)
        {
            grid[r, 0] = new Cell(field.AxisType, _editor_Axis);
            if (field.AxisType.Id == "zAxis")
            {
                var editor = SourceGrid.Cells.Editors.Factory.Create(typeof(string));
                editor.EditableMode = EditableMode.None;
                // A z-axis row always shows "Display" in a read-only way cell; field.DisplayWay
                // itself is not changed here.
                grid[r, 1] = new Cell(TransferFillField.CreateResObject("Display"), editor);
            }
            else
            {
                grid[r, 1] = new Cell(field.DisplayWay, _editor_Way);
            }
            grid[r, 2] = new Cell(field.ValueType, _editor_Type);
            if (field.ValueType == FillType.Cell)
            {
                grid[r, 3] = new Cell(field.CellValue, _editor_Value_Cell);
            }
            else
            {
                // The parameter cell is set when the field's Param Id equals the Id of a parameter
                // in ParamsObjs.ParamDict.
                foreach (var item in ParamsObjs.ParamDict)
                {
                    if (item.Value.Id == field.Param.Id)
                    {
                        grid[r, 3] = new Cell(field.Param, _editor_Value_Param);
                    }
                }
            }
            (grid.Rows[r] as RowInfo).Tag = field;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // A new field starts as x axis, Real way and cell $A$1 of the active sheet.
            TransferFillField field = new TransferFillField();
            Add(gridRegion, field, gridRegion.RowsCount++);
            // Focuses the row just added, the last one in the grid.
            this.gridRegion.Selection.FocusRow(gridRegion.RowsCount - 1);
            FillList.Add(field);
        }

        /// <summary>
        /// Removes each selected row and its field from FillList.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            int[] indexArray = this.gridRegion.Selection.GetSelectionRegion().GetRowsIndex();
            if (indexArray != null && indexArray.Length > 0)
            {
                // Walks the selected indices from last to first so that, with indices in ascending
                // order, removing one row does not shift the rows still to be removed.
                for (int i = indexArray.Length - 1; i >= 0; i--)
                {
                    var fill = gridRegion.Rows[indexArray[i]].Tag as TransferFillField;
                    gridRegion.Rows.Remove(indexArray[i]);
                    FillList.Remove(fill);
                }
            }
            // If nothing is left selected and data rows remain, the last row is selected.
            indexArray = this.gridRegion.Selection.GetSelectionRegion().GetRowsIndex();
            if (indexArray != null && indexArray.Length == 0 && gridRegion.RowsCount > 1)
            {
                this.gridRegion.Selection.SelectRow(gridRegion.RowsCount - 1, true);
            }
        }
        /// <summary>
        /// Uses the start row of the first selected region. The form is hidden by HideLazy on a
        /// worker thread while the picker loops: more than one cell shows a message and asks again,
        /// a single cell is stored, and a null result ends the loop.
        /// </summary>
        private void buttonChooseRegion_Click(object sender, EventArgs e)
        {
            if (ExcelAddin.ThisAddin.ActiveWorkbook == null)
            {
                return;
            }
            if (this.gridRegion.Selection.GetSelectionRegion().Count == 0)
            {
                return;
            }
            int row = this.gridRegion.Selection.GetSelectionRegion()[0].Start.Row;
            var field = (gridRegion.Rows[row] as RowInfo).Tag as TransferFillField;
            var thread = new System.Threading.Thread(this.HideLazy);
            thread.Start();
            try
            {
                NetOffice.ExcelApi.Range range;
                while (true)
                {
                    range = WordAddInBase.Util.SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, SeldaRa.ControlsSettingForm_FieldAddress, field.CellValue);
                    if (range != null)
                    {
                        if (range.Count > 1)
                        {
                            MessageBox.Show(SeldaRa.ControlsSettingForm_SelectCell_MoreOne);
                            range.Dispose();
                        }
                        else
                        {
                            // Stored as "SheetName!Address", the same form that column 3
                            // validation expects.
                            field.CellValue = range.Worksheet.Name + "!" + range.Address;
                            gridRegion[row, 3].Value = field.CellValue;
                            range.Dispose();
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            finally
            {
                // Runs even when the picker throws, so the form is always shown again.
                this.Show();
            }
        }
        /// <summary>
        /// Clears and rebuilds both lists in FillList order. Entries with an empty address or no
        /// parameter Id are skipped without using up an index, e.g. a cell row, an empty cell row
        /// and a parameter row get indices 1 and 2.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            ValueField.cellData.Clear();
            ValueField.paramsData.Clear();
            int index = 0;
            foreach (var fill in FillList)
            {
                if (fill.ValueType == FillType.Cell && !string.IsNullOrEmpty(fill.CellValue))
                {
                    ValueField.cellData.Add(new TransferData()
                    {
                        actionscope = fill.CellValue,
                        senddatatype = fill.AxisType.Id,
                        senddataway = fill.DisplayWay.Id,
                        index = ++index
                    });
                }
                else if (fill.ValueType == FillType.Parameter && fill.Param != null && !string.IsNullOrEmpty(fill.Param.Id))
                {
                    ValueField.paramsData.Add(new TransferData()
                    {
                        actionscope = fill.Param.Id,
                        senddatatype = fill.AxisType.Id,
                        senddataway = fill.DisplayWay.Id,
                        index = ++index
                    });
                }
            }
            // Setting DialogResult closes the form when it is shown modally.
            this.DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Loads the active workbook's resource objects once; on success it refills the parameter
        /// combo and sets the flag, and on an exception it shows the message and leaves the flag
        /// false.
        /// </summary>
        protected void GetParamsObject()
        {
            if (!IsGetParamsObjs)
            {
                try
                {
                    ParamsObjs = ExcelAddin.GetWorkbookResObjects(ExcelAddin.ThisAddin.ActiveWorkbook, ExcelAddin.ThisAddin.WebConnect, false, true);
                    this._editor_Value_Param.Control.Items.Clear();
                    foreach (var item in ParamsObjs.ParamDict)
                    {
                        this._editor_Value_Param.Control.Items.Add(item.Value);
                    }
                    IsGetParamsObjs = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
    }
    /// <summary>
    /// Combo editor for FillType values, listed as one EnumComboItem per enum member and shown with
    /// localized names.
    /// </summary>
    internal class FillValueTypeEditor : SourceGrid.Cells.Editors.ComboBox
    {
        public FillValueTypeEditor()
            : base(typeof(FillType))
        {
        }
        /// <summary>
        /// Accepts either an EnumComboItem or a raw FillType and selects the matching combo entry;
        /// other values select nothing.
        /// </summary>
        public override void SetEditValue(object editValue)
        {
            DevAge.Windows.Forms.DevAgeComboBox cb = this.Control;
            if (editValue is EnumComboItem)
            {
                // 在修改值时由调用方调用此方法
                ComboSelectUtil.SelectEnumCombo(cb, (editValue as EnumComboItem).Object);
            }
            else if (editValue is FillType)
            {
                // 在单元格初始化时调用此方法
                ComboSelectUtil.SelectEnumCombo(cb, (FillType)editValue);
            }
        }
        protected override void OnConvertingValueToDisplayString(DevAge.ComponentModel.ConvertingObjectEventArgs e)
        {
            // 值类型转换成显示名称，如果未设置此值或不能进行转换的，SourceGrid 会直接使用 ToString。
            if (e.Value is FillType)
            {
                // The key is built from the enum name, e.g. FillType.Cell gives
                // "ConditionValueType_Cell".
                string nameKey = "ConditionValueType_" + e.Value.ToString();
                e.Value = SeldaRa.ResourceManager.GetString(nameKey, SeldaRa.Culture);
            }
        }
        protected override void OnConvertingObjectToValue(DevAge.ComponentModel.ConvertingObjectEventArgs e)
        {
            if (e.Value is EnumComboItem)
            {
                // Unwraps a picked combo item to the FillType it carries, so cells hold the enum
                // value rather than the item.
                e.Value = (e.Value as EnumComboItem).Object;
            }
        }
        public override bool SetCellValue(SourceGrid.CellContext cellContext, object p_NewValue)
        {
            return base.SetCellValue(cellContext, p_NewValue);
        }
        //此方法真正操作数据
        public override object GetEditedValue()
        {
            DevAge.Windows.Forms.DevAgeComboBox cb = this.Control;
            // Returns the FillType behind the selected item; DropDownList style keeps the
            // selection among the items built in CreateControl.
            return (cb.SelectedItem as EnumComboItem).Object;
        }
        protected override System.Windows.Forms.Control CreateControl()
        {
            // Replaces the base combo's items with one EnumComboItem per FillType member and
            // allows only listed choices.
            DevAge.Windows.Forms.DevAgeComboBox combo = base.CreateControl() as DevAge.Windows.Forms.DevAgeComboBox;
            combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            combo.Items.Clear();
            combo.Items.AddRange(EnumComboItem.Build(typeof(FillType)));
            return combo;
        }
    }
    /// <summary>
    /// Result holder: a shape id plus two TransferData lists, one for cell entries and one for
    /// parameter entries. The constructor creates both lists, which buttonOK_Click clears and
    /// refills.
    /// </summary>
    public class TransferValueField
    {
        public int shapeId { get; set; }
        public List<TransferData> cellData { get; set; }
        public List<TransferData> paramsData { get; set; }
        public void SetShapeId(int id)
        {
            shapeId = id;
        }
        public TransferValueField()
        {
            cellData = new List<TransferData>();
            paramsData = new List<TransferData>();
        }
    }
    /// <summary>
    /// One saved entry: actionscope holds a cell address or a parameter Id, senddatatype the axis
    /// Id, senddataway the way Id, and index its position across both lists.
    /// </summary>
    public class TransferData
    {
        public int index { get; set; }
        public string actionscope { get; set; }
        public string senddatatype { get; set; }
        public string senddataway { get; set; }

    }
    /// <summary>
    /// Editable model behind one grid row, kept in that row's Tag and in FillList.
    /// </summary>
    public class TransferFillField
    {
        public FillType ValueType { get; set; }
        public ResObject AxisType { get; set; }
        public ResObject Param { get; set; }
        public ResObject DisplayWay { get; set; }
        public string CellValue { get; set; }
        public int Index { get; set; }

        public TransferFillField()
        {
            AxisType = CreateResObject("xAxis");
            DisplayWay = CreateResObject("Real");
            // Reads the active sheet of the active workbook, so a workbook must be open whenever a
            // field is built.
            CellValue = (ExcelAddin.ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet).Name + "!$A$1";
        }

        /// <summary>
        /// Maps an Id to a ResObject with localized Alias and Name; any other Id, null included,
        /// gives an empty ResObject.
        /// </summary>
        public static ResObject CreateResObject(string type)
        {
            switch (type)
            {
                case "xAxis":
                    return new ResObject
                    {
                        Id = "xAxis",
                        Alias = SeldaRa.SendDataType_xAxis,
                        Name = SeldaRa.SendDataType_xAxis
                    };
                case "yAxis":
                    return new ResObject
                    {
                        Id = "yAxis",
                        Alias = SeldaRa.SendDataType_yAxis,
                        Name = SeldaRa.SendDataType_yAxis
                    };
                case "zAxis":
                    return new ResObject
                    {
                        Id = "zAxis",
                        Alias = SeldaRa.SendDataType_zAxis,
                        Name = SeldaRa.SendDataType_zAxis
                    };
                case "Real":
                    return new ResObject
                    {
                        Id = "Real",
                        Alias = SeldaRa.SendDataWay_Real,
                        Name = SeldaRa.SendDataWay_Real
                    };
                case "Display":
                    return new ResObject
                    {
                        Id = "Display",
                        Alias = SeldaRa.SendDataWay_Display,
                        Name = SeldaRa.SendDataWay_Display
                    };
                default:
                    return new ResObject();
            }
        }

        /// <summary>
        /// Builds a field from a saved entry, with axis, way and Index taken over directly. For a
        /// parameter entry, actionscope and each parameter Id are split on '.', and a parameter
        /// matches when parts 0 and 2 are equal, e.g. "a.b.c" matches "a.x.c"; the last match wins.
        /// </summary>
        public static TransferFillField CreateFromTransferData(TransferData data, bool isParam = false, GlobalResObjDict ParamsObjs = null)
        {
            TransferFillField field = new TransferFillField();
            field.AxisType = CreateResObject(data.senddatatype);
            field.DisplayWay = CreateResObject(data.senddataway);
            field.Index = data.index;

            if (isParam && ParamsObjs != null && ParamsObjs.ParamDict.Count > 0)
            {
                var str = data.actionscope.Split('.');
                foreach (var item in ParamsObjs.ParamDict)
                {
                    var item_0_0 = item.Value.Id.Split('.');
                    if (item_0_0[0] == str[0] && item_0_0[2] == str[2])
                    {
                        field.ValueType = FillType.Parameter;
                        field.Param = item.Value;
                    }
                }
            }
            else
            {
                // Also reached when isParam is true but no parameters are loaded; the check below
                // then returns null for such an entry.
                field.CellValue = data.actionscope;
            }
            // A parameter entry with no matching parameter gives null, and the constructor drops
            // it.
            if (isParam && field.Param == null)
            {
                return null;
            }

            return field;
        }
    }
}
