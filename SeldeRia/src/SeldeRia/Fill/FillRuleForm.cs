/*
 * Edits a sheet's write-back rules on private copies. SetWriteBacks copies the caller's rules into
 * writeBacks and fills the list box, where rule i matches item i. The grid shows the columns of
 * shownRule, and SaveGrid writes the grid back into that rule before another rule is shown, added
 * or copied, and before the OK checks. OK requires every rule to have columns and every
 * BackValueCell value to be single-cell addresses before it sets DialogResult. GetWriteBacks then
 * returns the edited copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using NetOffice.ExcelApi;
using Talsarix.WebClient.Util;
using SeldeRia.FiledProperty;
using WordAddInBase.Util;

namespace SeldeRia.Fill
{
    /// <summary>
    /// 回写主键规则: edits the write-back rules of one sheet. Each rule is a list of columns, and a
    /// BackValueCell column takes its values from the cells named in its value (e.g. "A1:B3,C5").
    /// </summary>
    public partial class FillRuleForm : FormBase
    {
        /// <summary>
        /// Matches one cell such as "B5", "$B$5" or "aa10" with one to three letters. It does not
        /// match a range, so OK splits ranges first.
        /// </summary>
        private static readonly Regex cellPattern = new Regex(@"^\$?[A-Za-z]{1,3}\$?[0-9]+$");
        private List<WriteBack> writeBacks = new List<WriteBack>();

        public FillRuleForm(AddinWebConnect webConnect, GlobalResObjDict resObjects)
        {
            InitializeComponent();
            // The choices are enum names, so the grid holds strings that SaveGrid parses back.
            columnType.Items.AddRange(Enum.GetNames(typeof(DataTaskRowValueType)));
        }

        /// <summary>
        /// 规则所在的工作表, shown in the title.
        /// </summary>
        public string SheetName
        {
            get { return sheetName; }
            set
            {
                sheetName = value;
                Text = "回写主键规则 - " + value;
            }
        }
        private string sheetName;

        public bool AllowBatchImport
        {
            get { return checkBoxBatchImport.Checked; }
            set { checkBoxBatchImport.Checked = value; }
        }

        /// <summary>
        /// The rules are copied, so Cancel leaves the caller's list untouched.
        /// </summary>
        public void SetWriteBacks(List<WriteBack> list)
        {
            // Replaces any earlier rules. AddRule numbers captions from writeBacks.Count, so it
            // needs this list to start empty.
            writeBacks = new List<WriteBack>();
            listBoxRules.Items.Clear();
            if (list != null)
            {
                foreach (WriteBack wb in list)
                {
                    AddRule(Copy(wb));
                }
            }
            if (listBoxRules.Items.Count > 0)
            {
                // Selecting raises SelectedIndexChanged, which fills the grid with the first rule.
                listBoxRules.SelectedIndex = 0;
            }
        }

        public List<WriteBack> GetWriteBacks()
        {
            // Returns the form's own list, which holds the edited copies.
            return writeBacks;
        }

        /// <summary>
        /// Column index to letters (0 → A, 25 → Z, 26 → AA) joined with the one-based row, both
        /// zero-based: (4, 1, false) gives "B5" and (4, 1, true) gives "$B$5", the form of
        /// Range.Address.
        /// </summary>
        public static string cellIndexToString(int row, int col, bool absolute)
        {
            StringBuilder letters = new StringBuilder();
            // Bijective base 26. For col 27, c=28 gives 'B', then c=1 gives 'A', then c=0 stops,
            // so the result is "AB".
            for (int c = col + 1; c > 0; c = (c - 1) / 26)
            {
                letters.Insert(0, (char)('A' + (c - 1) % 26));
            }
            string prefix = absolute ? "$" : "";
            return prefix + letters + prefix + (row + 1);
        }

        private static WriteBack Copy(WriteBack wb)
        {
            WriteBack copy = new WriteBack();
            // Each FillField is new, so edits in the form never reach the caller's columns. Only
            // Columns is carried over.
            foreach (FillField f in wb.Columns)
            {
                copy.Columns.Add(new FillField { ValueType = f.ValueType, CellValue = f.CellValue });
            }
            return copy;
        }

        private void AddRule(WriteBack wb)
        {
            writeBacks.Add(wb);
            // The caption number is the position plus one, and buttonDelete_Click renumbers after
            // a removal.
            listBoxRules.Items.Add("规则" + writeBacks.Count);
        }

        private WriteBack CurrentRule
        {
            // The list box index doubles as the writeBacks index, so both collections must change
            // together.
            get { return listBoxRules.SelectedIndex >= 0 ? writeBacks[listBoxRules.SelectedIndex] : null; }
        }

        /// <summary>
        /// Writes the grid rows back into the rule shown. Rows without a value are dropped.
        /// </summary>
        private void SaveGrid()
        {
            // Uses shownRule, not CurrentRule. During SelectedIndexChanged the selection already
            // points at the new rule, and saving into it would overwrite that rule with the old
            // grid.
            WriteBack wb = shownRule;
            if (wb == null)
            {
                return;
            }
            // Commits a cell that is still being typed in, so its text is saved.
            dataGridViewColumns.EndEdit();
            wb.Columns.Clear();
            foreach (DataGridViewRow row in dataGridViewColumns.Rows)
            {
                string value = row.Cells[1].Value as string;
                if (row.IsNewRow || string.IsNullOrEmpty(value))
                {
                    continue;
                }
                DataTaskRowValueType type;
                // If the type cell is empty, TryParse fails and type stays default, which is
                // BackValueCell.
                Enum.TryParse(row.Cells[0].Value as string, out type);
                wb.Columns.Add(new FillField { ValueType = type, CellValue = value.Trim() });
            }
        }
        private WriteBack shownRule;

        private void listBoxRules_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Saves the previous shownRule before the grid is replaced.
            SaveGrid();
            shownRule = CurrentRule;
            dataGridViewColumns.Rows.Clear();
            if (shownRule != null)
            {
                foreach (FillField f in shownRule.Columns)
                {
                    dataGridViewColumns.Rows.Add(f.ValueType.ToString(), f.CellValue);
                }
            }
            // With no rule selected, the grid and the picker button are disabled.
            dataGridViewColumns.Enabled = buttonSelectCell.Enabled = shownRule != null;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            SaveGrid();
            AddRule(new WriteBack());
            listBoxRules.SelectedIndex = listBoxRules.Items.Count - 1;
        }

        private void buttonCopy_Click(object sender, EventArgs e)
        {
            if (CurrentRule == null)
            {
                return;
            }
            // Saving first lets the copy include grid edits not yet written to the current rule.
            SaveGrid();
            AddRule(Copy(CurrentRule));
            listBoxRules.SelectedIndex = listBoxRules.Items.Count - 1;
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            int index = listBoxRules.SelectedIndex;
            if (index < 0)
            {
                return;
            }
            // Clearing shownRule keeps the next SaveGrid from writing into the removed rule.
            shownRule = null;
            writeBacks.RemoveAt(index);
            listBoxRules.Items.RemoveAt(index);
            for (int i = 0; i < listBoxRules.Items.Count; i++)
            {
                listBoxRules.Items[i] = "规则" + (i + 1);
            }
            // Keeps the same position, or the last item. When the list is empty this gives -1.
            listBoxRules.SelectedIndex = Math.Min(index, listBoxRules.Items.Count - 1);
            // If nothing is selected, the handler is called directly, so the grid is cleared and
            // disabled even when no change event fired.
            if (listBoxRules.SelectedIndex < 0)
            {
                listBoxRules_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Adds a BackValueCell column for cells picked on the sheet; the form hides while picking.
        /// </summary>
        private void buttonSelectCell_Click(object sender, EventArgs e)
        {
            // Hiding runs on a worker thread that waits 200 ms and marshals Hide to the UI thread,
            // so the picker opens before the form disappears. The finally block shows the form
            // even if picking throws.
            new Thread(HideLazy).Start();
            try
            {
                Range range = SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, SeldaRa.FillRuleForm_Value);
                if (range != null)
                {
                    // A multi-cell pick such as "$A$1:$B$3" is stored as "A1:B3", which OK splits
                    // into single cells.
                    dataGridViewColumns.Rows.Add(DataTaskRowValueType.BackValueCell.ToString(), range.Address.Replace("$", ""));
                }
            }
            finally
            {
                Show();
            }
        }

        delegate void LazyInvoke();
        private void HideLazy()
        {
            Thread.Sleep(200);
            // This is true when called from the worker thread. Invoke waits until the UI thread
            // has run Hide.
            if (InvokeRequired)
            {
                Invoke(new LazyInvoke(Hide));
                return;
            }
            Hide();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            SaveGrid();
            // The first rule with no columns stops the loop, and the dialog stays open.
            foreach (WriteBack wb in writeBacks)
            {
                if (wb.Columns.Count == 0)
                {
                    MessageBox.Show(SeldaRa.FillRuleForm_buttonOK_Click_Err, StringResource.SystemTip);
                    return;
                }
                // For example, "A1:B3, C5" splits into A1, B3 and C5, which pass after Trim, while
                // "A1-B3" or "Sheet1!A1" fails.
                foreach (FillField f in wb.Columns)
                {
                    // The caller resolves every part split on ',' and ':' as a cell on the sheet.
                    if (f.ValueType == DataTaskRowValueType.BackValueCell
                        && !f.CellValue.Split(',', ':').All(a => cellPattern.IsMatch(a.Trim())))
                    {
                        MessageBox.Show(SeldaRa.FillRuleForm_FieldCellAddressInvalid + ": " + f.CellValue, StringResource.SystemTip);
                        return;
                    }
                }
            }
            // Setting DialogResult closes the form when it is shown modally.
            DialogResult = DialogResult.OK;
        }
    }
}
