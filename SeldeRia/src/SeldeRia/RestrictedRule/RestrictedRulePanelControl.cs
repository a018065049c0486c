/*
 * Edits one permission rule of the active workbook inside a task pane: which cells, sheets or
 * shapes it covers, whether it governs viewing or editing, and which users, roles or groups it
 * applies to. Init copies the passed rule, or defaults for a new one, into RestrictedRule, the
 * working copy every handler edits. It then refreshes the scope summary, assignee list, permission
 * controls, rule counter and layout. The scope pickers and the assignee dialog replace parts of
 * that copy and re-run the matching refresh, which rebuilds the selected keys and the icon list
 * that the pickers and the owner-drawn list read. Navigation, copy and new-rule actions first go
 * through IsStopSavedRule to offer saving unsaved edits, then call Init again to load another
 * rule.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using SeldeRia.Helper;
using SeldeRia.Module;
using Talsarix.WebClient.Util;
using SourceGrid.Cells;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NetOffice.OfficeApi;
using System.Drawing;
using NetOffice.ExcelApi;
using WordAddInBase.Util;
using NetOffice;

namespace SeldeRia.RestrictedRule
{
    [System.Runtime.InteropServices.ComVisible(true)]
    /// <summary>
    /// 权限规则的自定义面板
    /// </summary>
    public partial class RestrictedRulePanelControl : UserControlBase
    {
        public const int PANEL_WIDTH = 347;
        /// <summary>
        /// Running totals that rangeLimitCheck compares against these caps across all areas of a
        /// selection: cells for ordinary cell areas, columns for whole-column areas, rows for
        /// whole-row areas.
        /// </summary>
        private int cellCountLimit = 1000;
        private int columnCountLimit = 50;
        private int rowCountLimit = 50;
        /// <summary>
        /// Working copy built by Init; every handler edits this object, and saving hands the panel
        /// itself to WindowHelper.SaveRestrictedRulePane.
        /// </summary>
        public RestrictedRule RestrictedRule;
        /// <summary>
        /// Set true by Init and by Cancel, and false only after the OK button has saved.
        /// </summary>
        public bool IsCancel = true;
        public String workbookName = "";
        /// <summary>
        /// Task pane hosting this control; Init stores it, Cancel hides it, and the WPS resize
        /// logic sets its width.
        /// </summary>
        private CustomTaskPane pane;
        private ExcelAddin dominant;
        public bool workbookVisible;

        /// <summary>
        /// Keys from getSelectedKey for the current scopes, rebuilt by labelChooseRange_refresh;
        /// the object and sheet pickers use it to pre-check entries already in the rule.
        /// </summary>
        private Dictionary<string, bool> selected = new Dictionary<string, bool>();
        /// <summary>
        /// Type of the last scope seen by labelChooseRange_refresh; refreshSelectRadio checks the
        /// matching radio button from it, and it keeps its old value when the rule has no scopes.
        /// </summary>
        private String scopeType;
        /// <summary>
        /// Icons kept parallel to listBox1.Items, index for index; areaChooseUser_refresh fills
        /// both and listBox1_DrawItem reads images[e.Index].
        /// </summary>
        private List<System.Drawing.Image> images = new List<System.Drawing.Image>();

        /// <summary>
        /// Fills the table up to seven row styles: row 0 (rule navigation) at 64 px, row 5
        /// (assignee list) at 100 percent so it takes the remaining height, and the rest at 35 px.
        /// Rows that already have a style are left as they are.
        /// </summary>
        public RestrictedRulePanelControl()
        {
            InitializeComponent();
            // The seven rows' styles (read by RefreahLayout) are not in the resources: Mono cannot apply
            // a TableLayoutPanel's LayoutSettings from them.
            for (int i = tableLayoutPanel1.RowStyles.Count; i < 7; i++)
                tableLayoutPanel1.RowStyles.Add(i == 5 ? new RowStyle(SizeType.Percent, 100) : new RowStyle(SizeType.Absolute, i == 0 ? 64 : 35));
            // ResizeRedraw repaints the whole control on every resize, not only the newly exposed
            // area.
            this.ResizeRedraw = true;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="pane"></param>
        /// <param name="restrictedRule"></param>
        /// <param name="dominant"></param>
        public void Init(CustomTaskPane pane,RestrictedRule restrictedRule, ExcelAddin dominant, bool caclPaneWidth = true)
        {
            // Callers that reload the panel after saving or navigating pass caclPaneWidth false,
            // so the pane keeps its current width.
            workbookName = dominant.ActiveWorkbook.Name;
            WorkbookBindData workbookBindData = dominant.GetWorkbookBindData(dominant.ActiveWorkbook);

            // Analysis workbooks offer browse permission only: the write item is removed from the
            // combo, and the passed rule itself is switched to control type 1 before it is copied.
            if (workbookBindData.isExcelAnalysis)
            {
                if (comboBoxPermission.Items.Contains(SeldaRa.WritePermission))
                {
                    comboBoxPermission.Items.Remove(SeldaRa.WritePermission); 
                }

                if (restrictedRule != null)
                {
                    restrictedRule.ControlType = 1;
                }
            }

            IsCancel = true;
            this.pane = pane;
            this.dominant = dominant;
            // The copy gets its own Scopes and Assignees lists, so adding or clearing entries here
            // leaves the passed rule's lists untouched; the scope objects themselves are shared.
            this.RestrictedRule = new RestrictedRule();
            if (restrictedRule != null)
            {
                this.RestrictedRule.Uuid = restrictedRule.Uuid;
                this.RestrictedRule.Disabled = restrictedRule.Disabled;
                this.RestrictedRule.Show = restrictedRule.Show;
                this.RestrictedRule.Editable = restrictedRule.Editable;
                this.RestrictedRule.ControlType = restrictedRule.ControlType;
                this.RestrictedRule.Scopes.AddRange(restrictedRule.Scopes);
                this.RestrictedRule.Assignees.AddRange(restrictedRule.Assignees);
            }
            else
            {
                this.RestrictedRule.Disabled = false;
                this.RestrictedRule.Show = true;
                this.RestrictedRule.Editable = true;
                this.RestrictedRule.ControlType = 1;
            }
            // A rule with no scopes starts from whatever is selected in Excel, so a new rule
            // opened with cells selected already covers those cells.
            if (this.RestrictedRule.Scopes.Count == 0)
            {
                initScope();
            }
            labelChooseRange_refresh();
            areaChooseUser_refresh();
            // Setting Checked raises checkBoxDisabled_CheckedChanged, which writes the same value
            // back to Disabled.
            checkBoxDisabled.Checked = this.RestrictedRule.Disabled;
            comboBoxPermission_Init();
            //计算自定义任务窗口宽度
            if (caclPaneWidth)
            {
                // The width fits the scope-type row: the caption, the three radio buttons, and
                // five times label1's left margin as padding.
                this.pane.Width = label1.Width + radioButtonRange.Width + radioButtonControl.Width + radioButtonSheet.Width + label1.Location.X * 5;
            }
            Invalidate();
            // The counter is computed against the rules stored for the workbook, so a rule not yet
            // saved shows as New.
            List<RestrictedRule> rules = dominant.getRestrictedRules(dominant.ActiveWorkbook);
            this.refreshRuleIndexLabel(rules);
            // Layout runs last, so it measures the controls after their texts have been set.
            RefreahLayout();
        }

        /// <summary>
        /// Places each value control 10 px right of its caption and right-aligns OK and Cancel 10
        /// px apart. It also grows table rows 1 to 4 and 6 to fit their contents. Heights only
        /// grow, since each row takes the larger of its current height and its content. For
        /// example, a 17 px label at top 8 needs 17 + 16 = 33 and leaves a 35 px row unchanged,
        /// while a 24 px label needs 40 and enlarges it.
        /// </summary>
        private void RefreahLayout()
        {
            radioButtonRange.Left = label1.Left + label1.Width + 10;
            labelChooseRange.Left = label2.Left + label2.Width + 10;
            linkLabelChooseUser.Left = label4.Left + label4.Width + 10;
            labelChooseRange.Height = label2.Height;
            linkLabelChooseUser.Top = label4.Top;
            linkLabelChangeRange.Left = panel6.Width - linkLabelChangeRange.Width - 10;
            // Clamps OK to the top of its panel and gives both buttons the check box's width and
            // at least its height, so all three line up.
            buttonOK.Top = buttonOK.Top < 0? 0:buttonOK.Top;
            buttonCancel.Top = buttonOK.Top;
            buttonOK.Height = Math.Max(buttonOK.Height, checkBoxDisabled.Height);
            buttonOK.Width = checkBoxDisabled.Width;
            buttonCancel.Height = buttonOK.Height;
            buttonCancel.Width = checkBoxDisabled.Width;
            buttonCancel.Left = panelButton.Width - buttonCancel.Width - 10;
            buttonOK.Left = buttonCancel.Left - buttonOK.Width - 10;
            tableLayoutPanel1.RowStyles[1].Height = Math.Max(tableLayoutPanel1.RowStyles[1].Height, Math.Max(label1.Height + label1.Top * 2, radioButtonRange.Height + radioButtonRange.Top)) ;
            tableLayoutPanel1.RowStyles[2].Height = Math.Max(tableLayoutPanel1.RowStyles[2].Height, Math.Max(label2.Height + label2.Top * 2, linkLabelChangeRange.Height + linkLabelChangeRange.Top));
            tableLayoutPanel1.RowStyles[3].Height = Math.Max(tableLayoutPanel1.RowStyles[3].Height, Math.Max(radioButtonTrue.Height + radioButtonTrue.Top * 2, comboBoxPermission.Height + comboBoxPermission.Top));
            tableLayoutPanel1.RowStyles[4].Height = Math.Max(tableLayoutPanel1.RowStyles[4].Height, Math.Max(linkLabelChooseUser.Height+ linkLabelChooseUser.Top * 2, label4.Height + label4.Top));
            tableLayoutPanel1.RowStyles[6].Height = Math.Max(tableLayoutPanel1.RowStyles[6].Height,  Math.Max(buttonOK.Height + buttonOK.Top * 2, checkBoxDisabled.Height + checkBoxDisabled.Top));
        }

        private void refreshRuleIndexLabel(List<RestrictedRule> rules)
        {
            // Shows the 1-based position of the current rule among the stored rules, or New when
            // its Uuid is not among them. With three stored rules the second reads 2/3, and an
            // unsaved rule reads New/3. The label is then placed 10 px left of the previous-rule
            // button, after its new text has set its width.
            int max = rules.Count;
            int index = rules.Count + 1;
            // 找到规则序号
            for (int i = 0; i < rules.Count; i++)
            {
                if (rules[i].Uuid == RestrictedRule.Uuid)
                {
                    index = i + 1;
                    break;
                }
            }

            String text = (index > max ? "New" : index.ToString()) + "/" + max;
            labelRuleIndex.Text = text;
            labelRuleIndex.Left = buttonPrevRule.Left - labelRuleIndex.Width - 10;
        }

        /// <summary>
        /// 修改权限范围里对应工作表的名称
        /// </summary>
        /// <param name="oldName">旧名字</param>
        /// <param name="newName">新名字</param>
        public void refreshSheetName(string oldName, string newName)
        {
            // Keeps the scopes in step with a renamed worksheet. Sheet scopes carry the sheet name
            // in both Value and Sheet, so they are matched on Value; range and widget scopes only
            // have their Sheet changed.
            if (RestrictedRule == null)
            {
                return;
            }
            List<RestrictedRuleScope> scopes = RestrictedRule.Scopes;
            foreach (RestrictedRuleScope scope in scopes)
            {
                if (scope.Type.Equals("Sheet"))
                {
                    if (scope.Value.Equals(oldName))
                    {
                        scope.Sheet = newName;
                        scope.Value = newName;
                    }
                    continue;
                }
                if (scope.Sheet.Equals(oldName))
                {
                    scope.Sheet = newName;
                }
            }
            // The summary text includes sheet names, so it is rebuilt.
            labelChooseRange_refresh();
        }

        /// <summary>
        /// 初始化选择范围内容
        /// </summary>
        private void initScope()
        {
            // Builds the first scope from Excel's current selection on the active sheet: a cell
            // selection becomes a Range scope holding its address, and a picture becomes a Widget
            // scope.
            Worksheet sheet = ExcelAddin.ThisAddin.Application.ActiveSheet as Worksheet;
            RestrictedRuleScope scope = new RestrictedRuleScope();
            scope.Sheet = sheet.Name;

            // 选中区域
            if (ExcelAddin.ThisAddin.Application.Selection is Range)
            {
                Range range = ExcelAddin.ThisAddin.Application.Selection as Range;
                System.String address = range.Address;
                String snapType = "Range";
                if (snapType == null)
                {
                    return;
                }
                this.RestrictedRule.Scopes.Add(scope);
                scope.Type = snapType;
                scope.Value = address;
                return;
            }

            // 选中驱动组件
            if (ExcelAddin.ThisAddin.Application.Selection is Picture)
            {
                this.RestrictedRule.Scopes.Add(scope);
                Picture shape = ExcelAddin.ThisAddin.Application.Selection as Picture;
                scope.Type = "Widget";
                // The name goes through the same replaceShapeName call that
                // radioButtonControl_Click uses, so both produce matching keys in selected.
                scope.Value = WordAddInBase.Util.StringUtil.replaceShapeName(shape.Name);
                return;
            }
            // 兼容图表对象
            try
            {
                // Other selected objects are read late-bound: one whose PrintObject property is
                // true becomes a Widget scope named after its Name property. A selection without
                // these properties throws; the error is logged and the rule keeps no scope.
                object printObject = NetOffice.Invoker.PropertyGet(ExcelAddin.ThisAddin.Application.Selection, "PrintObject");
                if (printObject != null && printObject is bool && (bool)printObject)
                {
                    this.RestrictedRule.Scopes.Add(scope);
                    object name = NetOffice.Invoker.PropertyGet(ExcelAddin.ThisAddin.Application.Selection, "Name");
                    scope.Type = "Widget";
                    scope.Value = WordAddInBase.Util.StringUtil.replaceShapeName(name.ToString());
                }
            }
            catch(Exception e)
            {
                LogManager.GetCurrentClassLogger().Error(e);
            }
        }

        /// <summary>
        /// 刷新选择范围文字
        /// </summary>
        private void labelChooseRange_refresh()
        {
            // Rebuilds the selected keys and the summary text, checks the radio button for the
            // scope type, and locks the permission when any scope is a widget. Each scope needs a
            // distinct Sheet/Type/Value key, since Dictionary.Add throws on a repeat.
            selected.Clear();
            if (RestrictedRule.Scopes == null)
            {
                return;
            }

            String text = "";
            bool containsWidget = false;
            foreach (var scope in RestrictedRule.Scopes)
            {
                selected.Add(getSelectedKey(scope), true);

                // Sheet scopes already name the sheet in Value, so only the other types get the
                // Sheet! prefix, as in Sheet1!$A$1:$B$2.
                if (!scope.Type.Equals("Sheet"))
                {
                    text += scope.Sheet + "!";
                }
                text += scope.Value;
                text += new SourceGrid.Cells.ColumnHeader(SeldaRa.Comma);
                scopeType = scope.Type;
                if (scope.Type.Equals("Widget"))
                {
                    containsWidget = true;
                }
            }
            refreshSelectRadio();
            // Widget scopes allow browse permission only; setting the text can raise
            // SelectedIndexChanged and so run refreshPermissionRadio.
            if (containsWidget)
            {
                comboBoxPermission.Text = SeldaRa.BrowsePermission;
                comboBoxPermission.Enabled = false;
            }
            else
            {
                comboBoxPermission.Enabled = true;
            }

            if (text != "")
            {
                text = text.Substring(0, text.Length - 1);
            }

            // 裁剪文本
            System.Drawing.Font font = new System.Drawing.Font("宋体", 9);
            System.Drawing.Graphics g = this.CreateGraphics();
            System.Drawing.SizeF sf = g.MeasureString(text, font);
            int DrawRectWidth = labelChooseRange.Size.Width;
            int iMin = 0;
            if (sf.Width > DrawRectWidth)
            {
                int iMax = text.Length;
                while (true)
                {
                    int mid = (iMin + iMax) / 2; // 找到中间位置
                    // Stops once the window has closed to a single step, or before Substring would
                    // read past the end of the text.
                    if (mid == iMin || mid + 1 > text.Length)
                    {
                        break;
                    }
                    sf = g.MeasureString(text.Substring(0, mid + 1), font);
                    if (sf.Width > DrawRectWidth)
                    {
                        iMax = mid;
                    }
                    else
                    {
                        iMin = mid;
                    }
                }
            }

            // 文本按行分割
            if (iMin <= 0)
            {
                toolTipPermission.SetToolTip(this.labelChooseRange, "");
            }
            else
            {
                // Splits the full text into lines of iMin characters, working from the end so only
                // the last line is short. For example, 12 characters with iMin 5 become lines of
                // 5, 5 and 2 characters. The label then shows the first iMin characters followed
                // by an ellipsis.
                string sDraw = "";
                int iRemain = text.Length;
                for (int iLine = iRemain / iMin; iLine >= 0; iLine--)
                {
                    if (iRemain != iLine * iMin)
                    {
                        sDraw = text.Substring(iLine * iMin, iRemain - iLine * iMin) + sDraw;
                        iRemain = iLine * iMin;
                        if (iLine > 0)
                            sDraw = System.Environment.NewLine + sDraw;
                    }
                }
                toolTipPermission.SetToolTip(this.labelChooseRange, sDraw);
                text = text.Substring(0, iMin) + "...";
            }
            this.labelChooseRange.Text = text;
        }

        /// <summary>
        /// Re-checks the radio button that matches the current scopes. The pickers call it after a
        /// cancel, because clicking a radio button has already checked it.
        /// </summary>
        private void refreshSelectRadio()
        {
            if (scopeType == null)
            {
                return;
            }
            if (scopeType.Equals("Range"))
            {
                this.radioButtonRange.Checked = true;
            }
            else if (scopeType.Equals("Widget"))
            {
                this.radioButtonControl.Checked = true;
            }
            else if (scopeType.Equals("Sheet"))
            {
                this.radioButtonSheet.Checked = true;
            }
        }

        /// <summary>
        /// Binds the two radio buttons to the field the chosen permission controls. ControlType is
        /// set before the Checked assignments because those raise radioButtonTrue_CheckedChanged,
        /// which writes into Show or Editable according to ControlType. The unused field is set to
        /// true, so a browse rule keeps Editable true and a write rule keeps Show true.
        /// </summary>
        private void refreshPermissionRadio()
        {
            if (SeldaRa.BrowsePermission.Equals(comboBoxPermission.Text))
            {
                RestrictedRule.ControlType = 1;
                this.radioButtonTrue.Text = SeldaRa.Visible;
                this.radioButtonFalse.Text = SeldaRa.Invisible;
                this.radioButtonTrue.Checked = this.RestrictedRule.Show;
                this.radioButtonFalse.Checked = !this.RestrictedRule.Show;
                this.RestrictedRule.Editable = true;
                return;
            }
            if (SeldaRa.WritePermission.Equals(comboBoxPermission.Text))
            {
                RestrictedRule.ControlType = 2;
                this.radioButtonTrue.Text = SeldaRa.Editable;
                this.radioButtonFalse.Text = SeldaRa.NotEditable;
                this.radioButtonTrue.Checked = this.RestrictedRule.Editable;
                this.radioButtonFalse.Checked = !this.RestrictedRule.Editable;
                this.RestrictedRule.Show = true;
                return;
            }
            // Any other combo text leaves ControlType unchanged and blanks both radio labels.
            this.radioButtonTrue.Text = "";
            this.radioButtonFalse.Text = "";
        }

        /// <summary>
        /// Identity of a scope in the selected dictionary, for example Sheet1/Range/$A$1.
        /// </summary>
        private String getSelectedKey(RestrictedRuleScope scope)
        {
            return scope.Sheet + "/" + scope.Type + "/" + scope.Value;
        }

        /// <summary>
        /// Key without the sheet part. String concatenation turns a null Sheet into an empty
        /// string, so this matches a stored scope whose Sheet is null or empty.
        /// </summary>
        private String getSelectedSheetKey(RestrictedRuleScope scope)
        {
            return "/" + scope.Type + "/" + scope.Value;
        }

        private void areaChooseUser_refresh()
        {
            // Rebuilds the assignee list and its icon list together. Groups with GroupDescend get
            // a bracketed suffix. Icons follow the ImageList key order set in the designer (GROUP,
            // ROLE, USER), and any type other than Group or Role is shown with the user icon.
            listBox1.Items.Clear();
            images.Clear();
            if (RestrictedRule.Assignees == null)
            {
                return;
            }
            foreach (var assginee in RestrictedRule.Assignees)
            {
                String name = assginee.Alias;
                if (assginee.Type.Equals("Group") && assginee.GroupDescend)
                {
                    name = name + "[" + new SourceGrid.Cells.ColumnHeader(SeldaRa.GroupDescend) + "]";
                }
                if (assginee.Type == "Group")
                {
                    images.Add(imageListAssigneeIcon.Images[0]);
                }
                else if (assginee.Type == "Role")
                {
                    images.Add(imageListAssigneeIcon.Images[1]);
                }
                else
                {
                    images.Add(imageListAssigneeIcon.Images[2]);
                }
                // The item goes in after its image: adding it may draw it at once (Mono).
                listBox1.Items.Add(name);
            }
        }

        /// <summary>
        /// 检查选中区域的单元格数、列数、行数是否超过限制
        /// </summary>
        private bool rangeLimitCheck(NetOffice.ExcelApi.Range range)
        {
            // Sums cells, whole columns and whole rows over every area of a possibly multi-area
            // selection, and returns false as soon as a running total passes its cap. The cell
            // pattern is tried first because a cell address such as $A$1:$B$5 also starts with
            // letters. For example, A1:J10 plus $C:$E give 100 cells and 3 columns and pass, while
            // $1:$60 gives 60 rows and fails.
            int cellCountTotal = 0;
            int columnCount = 0;
            int rowCount = 0;
            // Excel's COM collections are 1-based, so the loop runs from 1 to Count.
            for (int i = 1; i <= range.Areas.Count; i++)
            {
                string rangeAddress = range.Areas[i].Address;

                // 判断地址类型，如果是 单元格区域，统计单元格数量
                if (Regex.IsMatch(rangeAddress, "^\\$?[A-Za-z]+\\$?\\d+"))
                {
                    cellCountTotal += range.Areas[i].Cells.Count;
                    if (cellCountTotal > cellCountLimit)
                    {
                        return false;
                    }
                    continue;
                }

                // 列
                if (Regex.IsMatch(rangeAddress, "^\\$?[A-Za-z]+"))
                {
                    columnCount += (range.Areas[i] as Range).Columns.Count;
                    if (columnCount > columnCountLimit)
                    {
                        return false;
                    }
                    continue;
                }

                // 行
                if (Regex.IsMatch(rangeAddress, "^\\$?\\d+"))
                {
                    rowCount += range.Areas[i].Rows.Count;
                    if (rowCount > rowCountLimit)
                    {
                        return false;
                    }
                    continue;
                }
            }

            // Areas that match none of the three patterns are not counted.
            return true;
        }

        /// <summary>
        /// Lets the user pick cells in Excel, starting from the current summary text. The pick
        /// repeats while the range is over a cap and the user declines to keep it. The result
        /// replaces all scopes with one Range scope on the picked range's sheet. Any exception,
        /// including one from the picker, resets the radio buttons to match the existing scopes.
        /// </summary>
        private void radioButtonRange_Click(object sender, EventArgs e)
        {
            try
            {
                string adress = labelChooseRange.Text;
                // 设置权限范围前选中range,兼容office365
                Range range = SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, this.radioButtonRange.Text + ":", adress);
                while (true)
                {
                    // The address is read before the check, so a repeated pick starts from the
                    // range just rejected.
                    adress = range.Address;
                    if (rangeLimitCheck(range))
                    {
                        break;
                    }

                    if (MessageBox.Show(SeldaRa.RestrictedRulePanelControl_ConfirmOverLimit, SeldaRa.ExcelAddin_Warning, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        break;
                    }

                    range = SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, this.radioButtonRange.Text + ":", adress);
                }
                String snapType =  "Range";
                this.RestrictedRule.Scopes.Clear();
                RestrictedRuleScope scope = new RestrictedRuleScope();
                this.RestrictedRule.Scopes.Add(scope);
                scope.Type = snapType;
                scope.Value = adress; 
                scope.Sheet = range.Worksheet.Name;
                labelChooseRange_refresh();
            }
            catch (Exception)
            {
                refreshSelectRadio();
            }
        }

        /// <summary>
        /// Lists every shape on every worksheet of the active workbook as a Widget candidate,
        /// pre-checked when it is already a scope. On OK the dialog's ResultList becomes the rule's
        /// scope list as it is; on cancel the radio buttons are reset to match the existing scopes.
        /// </summary>
        private void radioButtonControl_Click(object sender, EventArgs e)
        {
            List<RestrictedRuleScope> scopes = new List<RestrictedRuleScope>();
            String type = "Widget";
            // 提取文档里全部对象
            foreach (Worksheet sheet in ExcelAddin.ThisAddin.ActiveWorkbook.Worksheets)
            {
                String sheetName = sheet.Name;
                foreach (NetOffice.ExcelApi.Shape shape in sheet.Shapes)
                {
                    RestrictedRuleScope scope = new RestrictedRuleScope();
                    scopes.Add(scope);
                    scope.Sheet = sheetName;
                    scope.Type = type;
                    scope.Value = WordAddInBase.Util.StringUtil.replaceShapeName(shape.Name);
                    scope.Selected = selected.ContainsKey(getSelectedKey(scope));
                }
            }
            SelectObjectForm selectObjectForm = new SelectObjectForm(scopes, type);
            if (selectObjectForm.ShowDialog() == DialogResult.OK)
            {
                this.RestrictedRule.Scopes = selectObjectForm.ResultList;
                labelChooseRange_refresh();
            }
            else
            {
                refreshSelectRadio();
            }
        }

        /// <summary>
        /// Same flow for worksheets: each sheet is a Sheet candidate, pre-checked when either its
        /// full key or its sheet-less key is in selected.
        /// </summary>
        private void radioButtonSheet_Click(object sender, EventArgs e)
        {
            List<RestrictedRuleScope> scopes = new List<RestrictedRuleScope>();
            String type = "Sheet";
            // 提取文档里全部对象
            foreach (Worksheet sheet in ExcelAddin.ThisAddin.ActiveWorkbook.Worksheets)
            {
                String sheetName = sheet.Name;
                RestrictedRuleScope scope = new RestrictedRuleScope();
                scopes.Add(scope);
                scope.Sheet = sheetName;
                scope.Type = type;
                scope.Value = sheetName;
                scope.Selected = selected.ContainsKey(getSelectedKey(scope)) || selected.ContainsKey(getSelectedSheetKey(scope));
            }
            SelectObjectForm selectObjectForm = new SelectObjectForm(scopes, type);
            if (selectObjectForm.ShowDialog() == DialogResult.OK)
            {
                this.RestrictedRule.Scopes = selectObjectForm.ResultList;
                labelChooseRange_refresh();
            }
            else
            {
                refreshSelectRadio();
            }
        }

        /// <summary>
        /// Opens the assignee picker seeded with the current assignees serialized as JSON. On OK
        /// the returned JSON replaces the list. It is parsed as an array first, so text that is not
        /// a JSON array throws before the current assignees are cleared.
        /// </summary>
        private void linkLabelChooseUser_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RestrictedRuleUserSelectForm userSelectForm = new RestrictedRuleUserSelectForm();
            string initData = JsonConvert.SerializeObject(this.RestrictedRule.Assignees);
            userSelectForm.initWebBrower(ExcelAddin.ThisAddin.ActiveWorkbook, ExcelAddin.ThisAddin.WebConnect, initData);
            if (userSelectForm.ShowDialog() == DialogResult.OK)
            {
                JArray.Parse(userSelectForm.selects);
                this.RestrictedRule.Assignees.Clear();
                List<RestrictedRuleAssignee> assignees = JsonConvert.DeserializeObject<List<RestrictedRuleAssignee>>(userSelectForm.selects);
                this.RestrictedRule.Assignees.AddRange(assignees);
                areaChooseUser_refresh();
            }
        }

        /// <summary>
        /// Picks the combo entry from ControlType, where 2 means write and any other value means
        /// browse. refreshPermissionRadio then sets ControlType and the radio buttons from that
        /// text.
        /// </summary>
        private void comboBoxPermission_Init()
        {
            string type = SeldaRa.BrowsePermission;
            if (this.RestrictedRule.ControlType == 2)
            {
                type = SeldaRa.WritePermission;
            }
            comboBoxPermission.Text = type;
            refreshPermissionRadio();
        }

        private void comboBoxPermission_SelectedIndexChanged(object sender, EventArgs e)
        {
            refreshPermissionRadio();
        }

        /// <summary>
        /// Writes the radio choice into Show for browse rules and into Editable for write rules;
        /// other control types are ignored.
        /// </summary>
        private void radioButtonTrue_CheckedChanged(object sender, EventArgs e)
        {
            if (RestrictedRule.ControlType == 1)
            {
                this.RestrictedRule.Show = this.radioButtonTrue.Checked;
            }
            else if (RestrictedRule.ControlType == 2)
            {
                this.RestrictedRule.Editable = this.radioButtonTrue.Checked;
            }
        }

        private void checkBoxDisabled_CheckedChanged(object sender, EventArgs e)
        {
            this.RestrictedRule.Disabled = checkBoxDisabled.Checked;
        }

        /// <summary>
        /// Refuses to save a rule without scopes or assignees. After saving, Init reloads the rule
        /// without resizing the pane, so the counter is recomputed against the stored rules.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (this.RestrictedRule.Scopes.Count == 0)
            {
                MessageBox.Show(SeldaRa.RestrictedRulePanelControl_PleaseSelectScope);
                return;
            }
            if (this.RestrictedRule.Assignees.Count == 0)
            {
                MessageBox.Show(SeldaRa.RestrictedRulePanelControl_PleaseSelectAssignee);
                return;
            }

            IsCancel = false;
            WindowHelper.SaveRestrictedRulePane(this);
            MessageBox.Show(SeldaRa.RestrictedRulePanelControl_SaveSuccess, SeldaRa.System_Tip);
            Init(this.pane, this.RestrictedRule, this.dominant, false);
        }

        /// <summary>
        /// Hides the pane without saving; the working copy stays as it is until the next Init.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            IsCancel = true;
            pane.Visible = false;
        }

        /// <summary>
        /// Owner-draws one assignee row: a background in the selection colour or white, the icon
        /// from images at the same index, and the text to the icon's right on one line, trimmed
        /// with an ellipsis. DrawItem arrives with index -1 when the list is empty.
        /// </summary>
        private void listBox1_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }

            System.Drawing.Brush b = System.Drawing.Brushes.Black;

            // 如果当前选中该选项，用指定的颜色填充背景
            System.Drawing.Color c = System.Drawing.Color.FromArgb(150, 200, 250);
            if ((e.State & System.Windows.Forms.DrawItemState.Selected) == System.Windows.Forms.DrawItemState.Selected)
            {
                b = new System.Drawing.SolidBrush(c);
            }
            else
            {
                b = new System.Drawing.SolidBrush(System.Drawing.Color.White);
            }
            e.Graphics.FillRectangle(b, e.Bounds);
            e.DrawFocusRectangle();

            // 根据控件的外观，可能需要重新设置单项中各种内容的显示位置，否则显示内容可能会超出可视区域
            // 绘制 Image
            Image img = this.images[e.Index];
            System.Drawing.Rectangle r = e.Bounds;
            // Centres the icon vertically. A 16 px icon in a 20 px row gets an offset of 2, while
            // a 24 px icon gives -4, which is clamped to 0.
            int imgTop = (r.Height - img.Height) / 2;
            imgTop = imgTop > 0 ? imgTop : 0;
            Rectangle RectImg = new Rectangle(r.X, r.Y + imgTop, img.Width, img.Height);
            Rectangle RectString = new Rectangle(RectImg.Right, r.Y, r.Width - RectImg.Right, r.Height);

            if (img != null)
            {
                e.Graphics.DrawImage
                (
                    img,							//要绘制的 Image
                    RectImg,		//绘制目标矩形区域
                    0, 0, img.Width, img.Height,
                    GraphicsUnit.Pixel
                );
                // 绘制单项文本
                System.Drawing.StringFormat sf = new System.Drawing.StringFormat();
                sf.Alignment = System.Drawing.StringAlignment.Near; //绘制文本的水平对齐方式
                sf.LineAlignment = System.Drawing.StringAlignment.Center; //绘制文本的垂直对齐方式
                sf.FormatFlags = System.Drawing.StringFormatFlags.NoWrap; //文本的格式化属性
                sf.Trimming = StringTrimming.EllipsisCharacter; //设置对文本进行修剪的样式,出现省略号
                e.Graphics.DrawString
                (
                    this.listBox1.Items[e.Index].ToString(),						//要绘制的文本内容
                    e.Font,									//该文本的字体
                    new System.Drawing.SolidBrush(System.Drawing.Color.Black),				//用于该文本颜色的画笔
                    RectString,			//绘制文本的目标区域
                    sf										//设置绘制文本的格式
                );
            }
        }

        /// <summary>
        /// Reopens the picker that matches the first scope's type, treating anything other than
        /// Sheet or Range as Widget. Nothing happens when the rule has no scopes. The handlers
        /// ignore their EventArgs, so null is passed.
        /// </summary>
        private void linkLabelChangeRange_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (RestrictedRule.Scopes != null && RestrictedRule.Scopes.Count > 0)
            {
                String type = RestrictedRule.Scopes[0].Type;
                if (type == "Sheet")
                {
                    radioButtonSheet_Click(sender, null);
                }
                else if (type == "Range")
                {
                    radioButtonRange_Click(sender, null);
                }
                else
                {
                    radioButtonControl_Click(sender, null);
                }
            }
        }

        /// <summary>
        /// Acts only under WPS. A non-zero width below 300 sets the pane to 320, and one above 400
        /// sets it to 380, each with a matching width passed to WindowHelper when the pane is
        /// visible. Widths from 300 to 400 are left alone, and errors while setting the width are
        /// logged rather than thrown.
        /// </summary>
        private void RestrictedRulePanelControl_SizeChanged(object sender, EventArgs e)
        {
            if (ExcelAddin.ThisAddin.isWps())
            {
                if (this.Width != 0 && this.Width < 300)
                {
                    if (pane != null)
                    {
                        try
                        {
                            pane.Width = 320;
                            if (WindowHelper.IsPaneVisible)
                            {
                                WindowHelper.setCustomTaskPaneWidth(230);
                            }
                        }
                        catch (System.Exception ec)
                        {
                            LogManager.GetCurrentClassLogger().Error(ec.ToString());
                        }
                    }
                }
                else
                {
                    if (this.Width > 400)
                    {
                        if (pane != null)
                        {
                            try
                            {
                                pane.Width = 380;
                                if (WindowHelper.IsPaneVisible)
                                {
                                    WindowHelper.setCustomTaskPaneWidth(350);
                                }
                            }
                            catch (System.Exception ec)
                            {
                                LogManager.GetCurrentClassLogger().Error(ec.ToString());
                            }
                        }
                    }
                }

                // After any WPS resize, the visible pane is refreshed when WebConnect.hasLogging
                // is set.
                if (ExcelAddin.ThisAddin.WebConnect.hasLogging)
                {
                    if (WindowHelper.IsPaneVisible)
                        WindowHelper.refreshCustomTaskPane();
                }
                

            }
        }

        /// <summary>
        /// Shows the hovered item's full text as a tooltip, which matters when DrawItem has cut it
        /// with an ellipsis. The text is set only when it differs, so moving within one item does
        /// not re-set it on every mouse move. Off any item the tip is hidden.
        /// </summary>
        private void listBox1_MouseMove(object sender, MouseEventArgs e)
        {
            int index = this.listBox1.IndexFromPoint(e.Location);
            if (index != -1 && index < this.listBox1.Items.Count)
            {
                if (this.toolTip1.GetToolTip(listBox1) != listBox1.Items[index].ToString())
                {
                    this.toolTip1.SetToolTip(listBox1, listBox1.Items[index].ToString());
                }
            }
            else
            {
                this.toolTip1.Hide(this.listBox1);
            }
        }

        private void listBox1_MouseLeave(object sender, EventArgs e)
        {
            this.toolTip1.Hide(this.listBox1);
        }

        /// <summary>
        /// A rule counts as changed when no stored rule has its Uuid, so a new rule is always
        /// treated as unsaved. It also counts as changed when the stored rule with that Uuid
        /// differs by EqualsRule.
        /// </summary>
        private bool CheckRuleChange(List<RestrictedRule> rules)
        {
            bool isChanged = false;
            if (rules.Count == 0 || rules.Count(t => t.Uuid == this.RestrictedRule.Uuid ) == 0)
            {
                isChanged = true;
            }
            else
            {
                for (int i = 0; i < rules.Count; i++)
                {
                    if (rules[i].Uuid == this.RestrictedRule.Uuid && !rules[i].EqualsRule(this.RestrictedRule))
                    {
                        isChanged = true;
                        break;
                    }
                }
            }
            return isChanged;
        }

        /// <summary>
        /// Asks whether to save pending edits before the panel loads another rule, and returns true
        /// when the caller must stop. Yes saves after the same scope and assignee checks as OK, and
        /// stops if either is empty. No discards the edits and continues, and Cancel stops. Without
        /// changes it returns false at once.
        /// </summary>
        public bool IsStopSavedRule()
        {
            var rules = dominant.getRestrictedRules(dominant.ActiveWorkbook);
            //判断废弃保存修改内容
            bool IsRuleChange = this.CheckRuleChange(rules);
            if (IsRuleChange)
            {
                DialogResult dr = MessageBox.Show(SeldaRa.RestrictedRulePanelControl_SaveRule, SeldaRa.ExcelAddin_Warning, MessageBoxButtons.YesNoCancel);
                if (dr == System.Windows.Forms.DialogResult.Yes)
                {
                    if (this.RestrictedRule.Scopes.Count == 0)
                    {
                        MessageBox.Show(SeldaRa.RestrictedRulePanelControl_PleaseSelectScope);
                        return true;
                    }
                    if (this.RestrictedRule.Assignees.Count == 0)
                    {
                        MessageBox.Show(SeldaRa.RestrictedRulePanelControl_PleaseSelectAssignee);
                        return true;
                    }

                    WindowHelper.SaveRestrictedRulePane(this);
                    MessageBox.Show(SeldaRa.RestrictedRulePanelControl_SaveSuccess, SeldaRa.System_Tip);
                    return false;
                }
                else if (dr == DialogResult.Cancel)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Moves to the next stored rule, wrapping from the last to the first: with three rules,
        /// the one at index 2 leads to index 0. With no stored rules nothing changes.
        /// </summary>
        private void NextRule()
        {
            //判断废弃保存修改内容
            if (IsStopSavedRule())
            {
                return;
            }

            List<RestrictedRule> rules = dominant.getRestrictedRules(dominant.ActiveWorkbook);
            RestrictedRule nextRule = null;
            for (int i = 0; i < rules.Count; i++)
            {
                if (rules[i].Uuid == RestrictedRule.Uuid)
                {
                    if (i == rules.Count - 1)
                    {
                        nextRule = rules[0];
                    }
                    else
                    {
                        nextRule = rules[i + 1];
                    }
                    break;
                }
            }
            if (nextRule != null)
            {
                Init(this.pane, nextRule, this.dominant, false);
            }
            if (nextRule == null && rules.Count > 0)
            {
                // 如果当前为新建规则 切换到第一个规则
                Init(this.pane, rules[0], this.dominant, false);
            }
        }

        /// <summary>
        /// Mirror of NextRule: index 0 wraps to the last rule, and a rule not in the list also goes
        /// to the last one.
        /// </summary>
        private void PrevRule()
        {
            //判断废弃保存修改内容
            if (IsStopSavedRule())
            {
                return;
            }
            List<RestrictedRule> rules = dominant.getRestrictedRules(dominant.ActiveWorkbook);
            RestrictedRule prevRule = null;
            for (int i = 0; i < rules.Count; i++)
            {
                if (rules[i].Uuid == RestrictedRule.Uuid)
                {
                    if (i == 0)
                    {
                        prevRule = rules[rules.Count - 1];
                    }
                    else
                    {
                        prevRule = rules[i - 1];
                    }
                    break;
                }
            }
            if (prevRule != null)
            {
                Init(this.pane, prevRule, this.dominant, false);
            }
            if (prevRule == null && rules.Count > 0)
            {
                // 如果当前为新建规则 切换上一个规则
                Init(this.pane, rules[rules.Count - 1], this.dominant, false);
            }
        }

        /// <summary>
        /// Removes the current rule, after confirmation, from the list returned by
        /// getRestrictedRules, then shows the rule now at the same position. With three rules,
        /// deleting index 0 or 1 shows the rule that followed it. Deleting index 2 leaves i equal
        /// to the new count, so neither branch matches and a blank new rule opens. A rule not in
        /// the list only gets a message.
        /// </summary>
        private void DeleteRule()
        {
            List<RestrictedRule> rules = dominant.getRestrictedRules(dominant.ActiveWorkbook);
            RestrictedRule nextRule = null;
            bool exists = false;
            // 判断是否存在当前规则
            for (int i = 0; i < rules.Count; i++)
            {
                if (rules[i].Uuid == RestrictedRule.Uuid)
                {
                    exists = true;
                    // 如果未存权限 不需要先确认
                    if (MessageBox.Show(SeldaRa.SaveTemplateForm_ConfirmDelete,
                        SeldaRa.ExcelAddin_Warning, MessageBoxButtons.YesNo) != DialogResult.Yes)
                    {
                        return;
                    }
                    rules.Remove(rules[i]);

                    if (i < rules.Count - 1)
                    {
                        nextRule = rules[i];
                    }
                    else if (i == rules.Count - 1)
                    {
                        nextRule = rules[rules.Count - 1];
                    }
                    break;
                }
            }
            if (!exists)
            {
                MessageBox.Show(SeldaRa.RestrictedRulePanelControl_NewRuleCanNotDelete, SeldaRa.System_Tip);
                return;
            }
            if (nextRule != null)
            {
                Init(this.pane, nextRule, this.dominant, false);
            }
            if (nextRule == null)
            {
                Init(this.pane, null, this.dominant, false);
            }
        }

        /// <summary>
        /// Offers to save pending edits, then loads the rule returned by Copy(false); a null copy
        /// leaves the panel as it is.
        /// </summary>
        private void SaveCopyRule()
        {
            if (IsStopSavedRule())
            {
                return;
            }
            RestrictedRule copy = this.RestrictedRule.Copy(false);
            if (copy != null)
            {
                Init(this.pane, copy, this.dominant, false);
            }
        }

        /// <summary>
        /// Offers to save pending edits, then opens a blank rule with the defaults set in Init.
        /// </summary>
        private void NewRule()
        {
            //判断废弃保存修改内容
            if (IsStopSavedRule())
            {
                return;
            }
            Init(this.pane, null, this.dominant, false);
        }


        private void buttonPrevRule_Click(object sender, EventArgs e)
        {
            PrevRule();
        }

        private void buttonNextRule_Click(object sender, EventArgs e)
        {
            NextRule();
        }

        private void buttonDeleteRule_Click(object sender, EventArgs e)
        {
            DeleteRule();
        }

        private void buttonSaveCopyRule_Click(object sender, EventArgs e)
        {
            SaveCopyRule();
        }

        /// <summary>
        /// Clicking the rule counter opens the list of rules.
        /// </summary>
        private void labelRuleIndex_Click(object sender, EventArgs e)
        {
            ExcelAddin.ThisAddin.ShowRestrictedRuleList();
        }

        private void buttonNewRule_Click(object sender, EventArgs e)
        {
            NewRule();
        }
    }
}
