/*
 * Shows the caller's list of restricted rules in a SourceGrid, one row per rule under a header
 * row, and lets the user reorder, delete or clear them in place. Grid row r stands for
 * restrictedRules[r - 1], so each move or delete changes the list and the grid together by the
 * same step. Editing or adding hands off to the task pane: panelControl.Init gets the chosen rule,
 * or null for a new one, the pane is made visible and the form closes. The stop-after-matching
 * checkbox is mirrored into a public field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using NetOffice.OfficeApi;
using Talsarix.WebClient.Util;
using NetOffice.ExcelApi;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid;
using SourceGrid.Cells.Views;
using SourceGrid.Selection;
using System.Drawing;
using DevAge.Drawing;
using SeldeRia.Helper;

namespace SeldeRia.RestrictedRule
{
    public class RestrictedRuleListForm : FormBase
    {
        /// <summary>
        /// Kept in step with the checkbox: Init copies it into the checkbox, and CheckedChanged
        /// copies the checkbox back.
        /// </summary>
        public bool StopAfterMatching;
        /// <summary>
        /// The caller's own list object, changed in place by delete, clear and the move buttons, so
        /// the caller sees the new order and contents without any copy being returned.
        /// </summary>
        private List<RestrictedRule> restrictedRules;
        /// <summary>
        /// Only the workbook's name is stored; each read walks the application's open workbooks and
        /// gives the first whose Name matches, or null when none does.
        /// </summary>
        private Workbook workbook
        {
            get
            {
                foreach(Workbook workbook in ExcelAddin.ThisAddin.Application.Workbooks)
                {
                    if (workbook.Name == workbookName)
                    {
                        return workbook;
                    }
                }
                return null;
            }
            set
            {
                // Reading value.Name means a null workbook cannot be stored here.
                workbookName = value.Name;
            }
        }
        private string workbookName;
        /// <summary>
        /// Its Visible flag decides whether edit, add, delete and clear must ask about unsaved work
        /// or refresh the panel.
        /// </summary>
        private CustomTaskPane pane;
        private RestrictedRulePanelControl panelControl;
        /// <summary>
        /// Passed unchanged to every panelControl.Init call.
        /// </summary>
        private ExcelAddin dominant;
        private IContainer components = null;

        private SourceGrid.Grid grid1;
        private System.Windows.Forms.Button buttonEdit;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.CheckBox checkBoxStopAfterMatching;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.Button buttonTop;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Button buttonBottom;

        /// <summary>
        /// One controller instance is shared by every cell; setAllToolTip adds it only to cells
        /// that lack one.
        /// </summary>
        private ToolTipText toolTipController = new ToolTipText();

        /// <summary>
        /// InitializeComponent must run first because every later step uses grid1 and the checkbox
        /// it creates.
        /// </summary>
        public RestrictedRuleListForm(bool stopAfterMatching, List<RestrictedRule> restrictedRules, CustomTaskPane pane, RestrictedRulePanelControl panelControl, ExcelAddin dominant)
        {
            InitializeComponent();
            this.StopAfterMatching = stopAfterMatching;
            this.restrictedRules = restrictedRules;
            this.pane = pane;
            this.panelControl = panelControl;
            this.dominant = dominant;

            // Goes through the workbook setter, so only the active workbook's name is kept.
            this.workbook = ExcelAddin.ThisAddin.ActiveWorkbook;

            //初始并显示表格
            this.grid1.ColumnsCount = 4;
            this.grid1.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.grid1.FixedRows = 1;
            this.grid1.RowsCount = 1;//表格的行数，默认为0，如果有项目就要添加一行
            // InitializeComponent turns sorting on; it is switched off here because a sorted grid
            // would no longer match list order, which the move and delete code relies on.
            this.grid1.EnableSort = false;
            this.grid1.AutoScroll = false;
            //标题行的显示
            this.grid1[0, 0] = new SourceGrid.Cells.ColumnHeader(SeldaRa.ControlArea);
            this.grid1[0, 0].ResizeEnabled = false;
            this.grid1[0, 1] = new SourceGrid.Cells.ColumnHeader(SeldaRa.IsTtDisabled);
            this.grid1[0, 1].ResizeEnabled = false;
            this.grid1[0, 2] = new SourceGrid.Cells.ColumnHeader(SeldaRa.Permission);
            this.grid1[0, 2].ResizeEnabled = false;
            this.grid1[0, 3] = new SourceGrid.Cells.ColumnHeader(SeldaRa.Assignee);
            this.grid1[0, 3].ResizeEnabled = false;
            //标题行的边框
            IBorder border = new SourceGrid.Cells.Cell().View.Border;
            this.grid1[0, 0].View.Border = border;
            this.grid1[0, 1].View.Border = border;
            this.grid1[0, 2].View.Border = border;
            this.grid1[0, 3].View.Border = border;
            //列的宽度
            this.grid1.AutoStretchColumnsToFitWidth = false;
            this.grid1.Columns[0].Width = 120;
            this.grid1.Columns[1].Width = 90;
            this.grid1.Columns[2].Width = 90;
            // The last column takes the width left after the first three, less 50; grid1_Resize
            // recomputes it later with a margin of 5.
            this.grid1.Columns[3].Width = this.grid1.Width - this.grid1.Columns[0].Width - this.grid1.Columns[1].Width - this.grid1.Columns[2].Width - 50;

            this.grid1.Selection.SelectionChanged += new RangeRegionChangedEventHandler(Selection_SelectionChanged);
            Init();
            setAllToolTip();
        }
        private void Selection_SelectionChanged(object sender, RangeRegionChangedEventArgs e)
        {
            RowSelection rowSelection = this.grid1.Selection as RowSelection;
            if (rowSelection != null)
            {
                int cnt = rowSelection.GetSelectionRegion().Count;
            }
        }

        /// <summary>
        /// Rebuilds the body from scratch: rows are cut back to the header, then one row is
        /// appended per rule in list order, so calling it again never duplicates rows.
        /// </summary>
        private void Init(string selectionCell = null){
            this.grid1.RowsCount = 1;
            // Setting Checked raises CheckedChanged, which writes the same value back to
            // StopAfterMatching.
            this.checkBoxStopAfterMatching.Checked = StopAfterMatching;
            // 可能会有restrictedRules为null的情况，测试插入新模板时出现特殊字符报错
            if (restrictedRules == null) {
                return;
            }
            foreach(RestrictedRule restrictedRule in restrictedRules) {
                // Every rule gets a row, so grid rows stay in step with list indices.
                this.grid1.RowsCount++;
                int rowIndex = this.grid1.RowsCount - 1;
                this.grid1[rowIndex, 0] = new SourceGrid.Cells.Cell(getScope(restrictedRule.Scopes));
                // The Tag on column 0 is how edit, delete and the panel refresh find the rule
                // behind a row; removing it would break those lookups.
                this.grid1[rowIndex, 0].Tag = restrictedRule;
                string disabled = restrictedRule.Disabled ? SeldaRa.Yes : SeldaRa.No;
                this.grid1[rowIndex, 1] = new SourceGrid.Cells.Cell(disabled);
                this.grid1[rowIndex, 2] = new SourceGrid.Cells.Cell(getPermission(restrictedRule));
                this.grid1[rowIndex, 3] = new SourceGrid.Cells.Cell(getAssignee(restrictedRule.Assignees));
            }
        }
        /// <summary>
        /// Visits every row including the header, so it should run after Init has filled the grid.
        /// </summary>
        private void setAllToolTip(){
            //为表格的所有单元格添加ToolTip
            for (int i = 0; i < this.grid1.RowsCount; i++)
            {
                this.grid1.Rows[i].Height = FontHeight + 5;
                for (int k = 0; k < grid1.ColumnsCount; k++)
                {
                    // The tooltip repeats the cell text, so values cut off by narrow columns can
                    // still be read in full.
                    grid1[i, k].ToolTipText = grid1[i, k].Value.ToString();
                    // Checking for an existing ToolTipText controller keeps repeated calls from
                    // attaching the shared controller twice.
                    if (grid1[i, k].Controller == null || grid1[i, k].Controller.FindController(typeof(ToolTipText)) == null)
                    {
                        grid1[i, k].AddController(toolTipController);
                    }
                }
            }
        }
        /// <summary>
        /// Joins the scopes into one line, appending a separator after each and dropping the final
        /// character; an empty list gives an empty string.
        /// </summary>
        private string getScope(List<RestrictedRuleScope> scopes)
        {
            string display = "";
            foreach (RestrictedRuleScope scope in scopes)
            {
                // Any scope whose Type is not "Sheet" is shown with its sheet name, e.g. Sheet
                // "Data" and Value "A1:B2" give "Data!A1:B2", while a "Sheet" scope shows its
                // Value alone.
                if (!scope.Type.Equals("Sheet"))
                {
                    display += scope.Sheet + "!";
                }
                display += scope.Value;
                display += new SourceGrid.Cells.ColumnHeader(SeldaRa.Comma);//每个拼接字符串后添加逗号
            }
            return display.Length == 0 ? display : display.Substring(0, display.Length - 1);//清除最后一个逗号
        }

        /// <summary>
        /// ControlType 1 shows visibility from Show, 2 shows editability from Editable; any other
        /// value leaves the cell empty.
        /// </summary>
        private string getPermission(RestrictedRule rule)
        {
            string display = "";
            if (rule.ControlType == 1)
            {
                display = rule.Show ? SeldaRa.Visible : SeldaRa.Invisible;
            }
            else if (rule.ControlType == 2)
            {
                display = rule.Editable ? SeldaRa.Editable : SeldaRa.NotEditable;
            }
            return display;
        }

        /// <summary>
        /// Same joining rule as getScope, listing each assignee's Alias.
        /// </summary>
        private string getAssignee(List<RestrictedRuleAssignee> assignees)
        {
            string display = "";
            foreach (RestrictedRuleAssignee assignee in assignees)
            {
                display += assignee.Alias;
                //组加上【下属生效】
                if (assignee.Type.Equals("Group") && assignee.GroupDescend)
                {
                    // The bracketed marker is added only for "Group" assignees with GroupDescend
                    // set.
                    display += "[" + new SourceGrid.Cells.ColumnHeader(SeldaRa.GroupDescend) + "]";
                }
                display += new SourceGrid.Cells.ColumnHeader(SeldaRa.Comma);//每个拼接字符串后添加逗号
            }
            return display.Length == 0 ? display : display.Substring(0, display.Length - 1);//清除最后一个逗号
        }

        /// <summary>
        /// 双击进入修改界面
        /// </summary>
        private void grid1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Row 0 is the header, so a double-click there opens nothing.
            Position postion = grid1.MouseCellPosition;
            if (postion.Row == 0)
            {
                return;
            }
            if (grid1.Selection is RowSelection)
            {
                RowSelection rowSelection = grid1.Selection as RowSelection;
                RangeRegion regions = rowSelection.GetSelectionRegion();
                if (regions.Count == 0)
                {
                    return;
                }
                // Only the first selected range's top row is edited, even when several rows are
                // selected.
                RestrictedRule rule = grid1[regions[0].Start.Row, 0].Tag as RestrictedRule;
                // When the pane is hidden, WindowHelper.hideResourcePane runs before the panel is
                // initialised.
                if (!pane.Visible)//如果窗口未处于激活状态，为避免表达式计算时选择了空格的问题，先复选其他表格
                {
                    WindowHelper.hideResourcePane();
                }
                //如果窗口处于激活状态，弹出确定是否保存
                if (pane.Visible && this.panelControl.IsStopSavedRule())
                {
                    return;
                }
                // The last argument tells Init whether the pane was hidden before this call; it
                // has to be read before pane.Visible is set to true.
                this.panelControl.Init(pane, rule, dominant, !pane.Visible);//init控件
                pane.Visible = true;
                Close();//窗口关闭
            }
        }
        /// <summary>
        /// 修改规则
        /// </summary>
        private void buttonEdit_Click(object sender, EventArgs e)
        {
            // Passes null event args; the handler reads only grid1.MouseCellPosition and the
            // selection, never e.
            grid1_MouseDoubleClick(sender, null);
        }
        /// <summary>
        /// 添加规则
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            //如果窗口处于激活状态，弹出确定是否保存
            if (pane.Visible && this.panelControl.IsStopSavedRule())
            {
                return;
            }
            if (!pane.Visible)//如果窗口未处于激活状态，为避免表达式计算时选择了空格的问题，先复选其他表格
            {
                WindowHelper.hideResourcePane();
            }
            // A null rule asks the panel to start a new rule instead of loading an existing one.
            this.panelControl.Init(pane, null, dominant, !pane.Visible);//init控件
            pane.Visible = true;
            Close();//窗口关闭
        }
        /// <summary>
        /// 删除规则
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (grid1.Selection is RowSelection)
            {
                RowSelection rowSelection = grid1.Selection as RowSelection;
                RangeRegion regions = rowSelection.GetSelectionRegion();
                if (regions.Count == 0)
                {
                    return;
                }
                if (MessageBox.Show(SeldaRa.SaveTemplateForm_ConfirmDelete, SeldaRa.ExcelAddin_Warning, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
                // Ranges go from last to first and rows from bottom to top, so each removal only
                // shifts rows already handled; e.g. with rows 2..3 selected, row 3 is removed
                // before row 2, and index 2 still points at its original rule.
                for (int i = regions.Count - 1; i >= 0; i--)
                {
                    SourceGrid.Range range = regions[i];
                    for (int j = range.End.Row; j >= regions[i].Start.Row; j--)
                    {
                        // The rule is taken from the row's Tag and removed from the list by
                        // reference, not by position.
                        RestrictedRule rule = grid1[j, 0].Tag as RestrictedRule;
                        this.restrictedRules.Remove(rule);
                        this.grid1.Rows.Remove(j);
                    }
                }

                //右侧面板联动
                if (pane.Visible)
                {
                    // After deletion the panel shows whatever row is still selected, or is cleared
                    // to a new rule when nothing is.
                    if (grid1.Selection != null && grid1.Selection is RowSelection)
                    {
                        rowSelection = grid1.Selection as RowSelection;
                        regions = rowSelection.GetSelectionRegion();
                        if (regions.Count > 0)
                        {
                            RestrictedRule rule = grid1[regions[0].Start.Row, 0].Tag as RestrictedRule;
                            this.panelControl.Init(pane, rule, dominant, !pane.Visible);//init控件
                        }
                        else
                        {
                            this.panelControl.Init(pane, null, dominant, !pane.Visible);//init控件
                        }
                    }
                    else
                    {
                        this.panelControl.Init(pane, null, dominant, !pane.Visible);//init控件
                    }
                }
            }
        }
        /// <summary>
        /// 完成
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// 匹配到第一条才有效
        /// </summary>
        private void checkBoxStopAfterMatching_CheckedChanged(object sender, EventArgs e)
        {
            // Updates only the field; the rule list is not touched.
            StopAfterMatching = checkBoxStopAfterMatching.Checked;
        }
        /// <summary>
        /// 清除所有规则
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            // A grid with only the header row has nothing to clear, so no confirmation is shown.
            if (grid1.RowsCount <= 1)
            {
                return;
            }
            if (MessageBox.Show(SeldaRa.RestrictedRuleListForm_ConfirmClear, SeldaRa.ExcelAddin_Warning, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            // Removing row 1 each pass works because the rows below move up, until only the header
            // is left.
            while (grid1.RowsCount > 1)
            {
                grid1.Rows.Remove(1);
            }
            restrictedRules.Clear();
            //右侧面板联动
            if (pane.Visible)
            {
                this.panelControl.Init(pane, null, dominant, !pane.Visible);//init控件
            }
        }
        /// <summary>
        /// 置顶
        /// </summary>
        private void buttonTop_Click(object sender, EventArgs e)
        {
            // For each selected row, the list entry at row - 1 and the grid row are moved by
            // matching amounts, then the moved row is selected again after the selection was
            // reset.
            if (grid1.Selection is RowSelection)
            {
                RowSelection rowSelection = grid1.Selection as RowSelection;
                RangeRegion selection = rowSelection.GetSelectionRegion();
                if (selection.Count == 0)
                {
                    return;
                }
                rowSelection.ResetSelection(false);
                // Counts rows already moved to the top; it is the next target row and also how far
                // earlier ranges have been pushed down.
                int selected = 0;
                for (int i = selection.Count - 1; i >= 0; i--)
                {
                    SourceGrid.Range range = selection[i];
                    // Ranges are taken last to first; e.g. with rows 2 and 4 selected, row 4 goes
                    // to row 1 first, pushing old row 2 down to 3, which index = 2 + 1 = 3 finds.
                    int index = range.End.Row + selected;
                    for (int j = 0; j < selection[i].RowsCount; j++)
                    {
                        // Index stays fixed inside a range: each move to the top shifts the next
                        // unmoved row of that range down into it, so rows 3..4 end up at rows 1..2
                        // in their old order.
                        rulesMove(index - 1, 0);
                        this.grid1.Rows.Move(index, 1);
                        rowSelection.SelectRow(++selected, true);
                    }
                }
            }
        }
        /// <summary>
        /// 上移
        /// </summary>
        private void buttonUp_Click(object sender, EventArgs e)
        {
            if (grid1.Selection is RowSelection)
            {
                RowSelection rowSelection = grid1.Selection as RowSelection;
                RangeRegion selection = rowSelection.GetSelectionRegion();
                if (selection.Count == 0)
                {
                    return;
                }
                rowSelection.ResetSelection(false);
                for (int i = 0; i < selection.Count; i++)//0开始，数组正向遍历
                {
                    SourceGrid.Range range = selection[i];
                    // Each row moves up one place; e.g. rows 3..4 out of 1..4 give the order 1, 3,
                    // 4, 2 with rows 2..3 selected.
                    for (int j = range.Start.Row; j <= selection[i].End.Row; j++)
                    {
                        // A range starting at row 1 cannot move, so its rows are only selected
                        // again.
                        if (j == 1)//如果没有已经上移行列，表示在规则的最上面，停止
                        {
                            for (; j <= selection[i].End.Row; j++)
                            {
                                rowSelection.SelectRow(j, true);
                            }
                            break;
                        }
                        rulesMove(j - 1, j - 2);//有上移，j必大于等于2
                        this.grid1.Rows.Move(j, j - 1);
                        rowSelection.SelectRow(j - 1, true);
                    }
                }
            }
        }
        /// <summary>
        /// 下移
        /// </summary>
        private void buttonDown_Click(object sender, EventArgs e)
        {
            if (grid1.Selection is RowSelection)
            {
                RowSelection rowSelection = grid1.Selection as RowSelection;
                RangeRegion selection = rowSelection.GetSelectionRegion();
                if (selection.Count == 0)
                {
                    return;
                }
                rowSelection.ResetSelection(false);
                for (int i = selection.Count - 1; i >= 0; i--)//倒序遍历，避免干扰
                {
                    SourceGrid.Range range = selection[i];
                    // Rows go bottom to top, so the row below has already moved down before the
                    // next one takes its place.
                    for (int j = range.End.Row; j >= selection[i].Start.Row; j--)
                    {
                        // Row restrictedRules.Count is the last grid row because the header takes
                        // row 0.
                        if (j == restrictedRules.Count)//如果没有已经下移行列，表示选中行已在表格最下面，停止
                        {
                            for (; j >= selection[i].Start.Row; j--)
                            {
                                rowSelection.SelectRow(j, true);
                            }
                            break;
                        }
                        rulesMove(j - 1, j);//有下移，j必小于restrictedRules.Count，所以拿到的值不会异常
                        this.grid1.Rows.Move(j, j + 1);
                        rowSelection.SelectRow(j + 1, true);
                    }
                }
            }
        }
        /// <summary>
        /// 置底
        /// </summary>
        private void buttonBottom_Click(object sender, EventArgs e)
        {
            if (grid1.Selection is RowSelection)
            {
                RowSelection rowSelection = grid1.Selection as RowSelection;
                RangeRegion selection = rowSelection.GetSelectionRegion();
                if (selection.Count == 0)
                {
                    return;
                }
                rowSelection.ResetSelection(false);
                int selected = 0;
                // Ranges are taken first to last, the mirror of buttonTop.
                for (int i = 0; i < selection.Count; i++)//0开始，数组正向遍历
                {
                    SourceGrid.Range range = selection[i];
                    // Each row already sent to the bottom pulls later rows up by one, hence the
                    // subtraction; index stays fixed inside a range for the same reason as in
                    // buttonTop.
                    int index = range.Start.Row - selected;
                    for (int j = 0; j < selection[i].RowsCount; j++)
                    {
                        rulesMove(index - 1, restrictedRules.Count - 1);
                        this.grid1.Rows.Move(index, restrictedRules.Count);
                        // Selection fills upward from the last row; e.g. four rules with rows 1..2
                        // selected give the order 3, 4, 1, 2 with rows 3..4 selected.
                        rowSelection.SelectRow(restrictedRules.Count - selected, true);
                        selected++;
                    }
                }
            }
        }

        /// <summary>
        /// 规则列表中条件行的移动
        /// </summary>
        private void rulesMove(int oldIndex, int newIndex)
        {
            // Out-of-range or equal indices make the move a no-op, so callers can pass edge
            // positions without their own checks.
            if (oldIndex >= restrictedRules.Count || newIndex >= restrictedRules.Count
                || oldIndex < 0 || newIndex < 0 || oldIndex == newIndex)
            {
                return;
            }
            RestrictedRule rule = restrictedRules[oldIndex];
            restrictedRules.RemoveAt(oldIndex);
            // newIndex counts in the list after removal; e.g. [a,b,c,d] with oldIndex 0 and
            // newIndex 3 becomes [b,c,d,a].
            restrictedRules.Insert(newIndex, rule);
        }

        private void grid1_Resize(object sender, EventArgs e)
        {
            // Resize is wired in InitializeComponent, before the constructor sets four columns, so
            // the guard skips early calls.
            if (grid1.Columns.Count > 3)
            {
                grid1.Columns[3].Width = grid1.Width - grid1.Columns[0].Width - grid1.Columns[1].Width - grid1.Columns[2].Width - 5;
            }
        }

        /// <summary>
        /// Dispose the extenders.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestrictedRuleListForm));
            this.grid1 = new SourceGrid.Grid();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.checkBoxStopAfterMatching = new System.Windows.Forms.CheckBox();
            this.buttonClear = new System.Windows.Forms.Button();
            this.buttonTop = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.buttonBottom = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // grid1
            // 
            resources.ApplyResources(this.grid1, "grid1");
            this.grid1.BackColor = System.Drawing.Color.White;
            this.grid1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.grid1.EnableSort = true;
            this.grid1.Name = "grid1";
            this.grid1.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.grid1.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.grid1.TabStop = true;
            this.grid1.ToolTipText = "";
            this.grid1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.grid1_MouseDoubleClick);
            this.grid1.Resize += new System.EventHandler(this.grid1_Resize);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // checkBoxStopAfterMatching
            // 
            resources.ApplyResources(this.checkBoxStopAfterMatching, "checkBoxStopAfterMatching");
            this.checkBoxStopAfterMatching.Name = "checkBoxStopAfterMatching";
            this.checkBoxStopAfterMatching.UseVisualStyleBackColor = true;
            this.checkBoxStopAfterMatching.CheckedChanged += new System.EventHandler(this.checkBoxStopAfterMatching_CheckedChanged);
            // 
            // buttonClear
            // 
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // buttonTop
            // 
            resources.ApplyResources(this.buttonTop, "buttonTop");
            this.buttonTop.Name = "buttonTop";
            this.buttonTop.UseVisualStyleBackColor = true;
            this.buttonTop.Click += new System.EventHandler(this.buttonTop_Click);
            // 
            // buttonUp
            // 
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // buttonDown
            // 
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // buttonBottom
            // 
            resources.ApplyResources(this.buttonBottom, "buttonBottom");
            this.buttonBottom.Name = "buttonBottom";
            this.buttonBottom.UseVisualStyleBackColor = true;
            this.buttonBottom.Click += new System.EventHandler(this.buttonBottom_Click);
            // 
            // RestrictedRuleListForm
            // 
            this.AcceptButton = this.buttonClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.buttonTop);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonBottom);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.checkBoxStopAfterMatching);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.grid1);
            this.Name = "RestrictedRuleListForm";
            this.ResumeLayout(false);
        }

        #endregion

    }
}
