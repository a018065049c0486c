/*
 * Keeps a private copy of one condition group. SetField copies the caller's items in, the Add,
 * Modify and Delete buttons edit that copy through MakeItem, and GetGroup hands out another copy,
 * so the caller's group changes only when it stores what GetGroup returns. Every edit goes through
 * OnChanged, which rebuilds the list box and raises Changed. List-box index i always shows
 * ConditionItems[i], so the buttons index the group with the list selection. Parameters come from
 * SetParams or, on first use of a parameter operand, from LoadParams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelraVio;

namespace SeldeRia.FiledProperty
{
    /// <summary>
    /// Edits the conditions of one condition group on a cell's field: each condition compares the
    /// field with a fixed value, a parameter or a cell, and joins the previous one by AND or OR.
    /// SetField loads a group; GetGroup hands back the edited group.
    /// </summary>
    public partial class NormalCondtionControl : Talsarix.WebClient.Util.UserControlBase
    {
        private DatasetField field;
        /// <summary>
        /// Starts empty so GetGroup returns an empty group before any SetField call.
        /// </summary>
        private ConditionGroup group = new ConditionGroup();
        /// <summary>
        /// Null means no parameters loaded yet; LoadParams treats any non-null list, even an empty
        /// one, as loaded.
        /// </summary>
        private List<ResObject> paramList;

        /// <summary>
        /// Raised whenever a condition is added, changed or removed.
        /// </summary>
        public event EventHandler Changed;

        public NormalCondtionControl()
        {
            InitializeComponent();
            comboBoxLogic.Items.AddRange(EnumComboItem.Build(typeof(ConditionLogic)));
            comboBoxOpr.Items.AddRange(EnumComboItem.Build(typeof(ConditionOperation)));
            // A data-column operand is kept when loaded but is not offered for new conditions.
            comboBoxValueType.Items.AddRange(EnumComboItem.Build(typeof(ConditionValueType))
                .Where(i => !ConditionValueType.DataColumn.Equals(i.Object)).ToArray());
            comboBoxLogic.SelectedIndex = 0;
            comboBoxOpr.SelectedIndex = 0;
            // This raises comboBoxValueType_SelectedIndexChanged, which decides whether the text
            // box or the parameter combo is visible for the first value type.
            comboBoxValueType.SelectedIndex = 0;
        }

        /// <summary>
        /// The parameters offered for a parameter operand. Without a call the workbook's parameters
        /// are read when first needed.
        /// </summary>
        public void SetParams(IEnumerable<ResObject> parameters)
        {
            // Snapshots the sequence, so later changes to the source dictionary are not seen here.
            paramList = parameters.ToList();
            comboBoxParam.Items.Clear();
            comboBoxParam.Items.AddRange(paramList.ToArray());
        }

        public void SetField(DatasetField f, ConditionGroup group)
        {
            this.field = f;
            // Only the item list is new; the items themselves are shared with the caller's group,
            // as they are again in GetGroup.
            this.group = new ConditionGroup() { Logic = group.Logic, Opr = group.Opr };
            this.group.ConditionItems.AddRange(group.ConditionItems);
            RefreshList();
        }

        public ConditionGroup GetGroup()
        {
            ConditionGroup ret = new ConditionGroup() { Logic = group.Logic, Opr = group.Opr };
            ret.ConditionItems.AddRange(group.ConditionItems);
            return ret;
        }

        private void RefreshList()
        {
            listBoxConditions.Items.Clear();
            for (int i = 0; i < group.ConditionItems.Count; i++)
            {
                ConditionItem item = group.ConditionItems[i];
                string text = item.GetDisplayString();
                // The first condition has nothing before it, so its Logic is not shown. Items A, B
                // and C are listed as "A", "<B's logic> B", "<C's logic> C".
                if (i > 0)
                {
                    text = EnumComboItem.GetCacheName(item.Logic) + " " + text;
                }
                listBoxConditions.Items.Add(text);
            }
        }

        private bool LoadParams()
        {
            if (paramList != null)
            {
                return true;
            }
            try
            {
                // Reads the active workbook's resources; ParamDict holds one parameter per alias.
                SetParams(ExcelAddin.GetWorkbookResObjects(ExcelAddin.ThisAddin.ActiveWorkbook, ExcelAddin.ThisAddin.WebConnect, false, true).ParamDict.Values);
                return true;
            }
            catch
            {
                // Any failure while reading ends in this message, and the caller gets false.
                MessageBox.Show(StringResource.ShouldExitEditCell, StringResource.SystemTip);
                return false;
            }
        }

        /// <summary>
        /// Builds a condition from the editor row, or returns null after a message when the operand
        /// is missing or not a cell address.
        /// </summary>
        private ConditionItem MakeItem()
        {
            ConditionItem item = new ConditionItem();
            item.Logic = (ConditionLogic)(comboBoxLogic.SelectedItem as EnumComboItem).Object;
            // SetField must have run before Add or Modify, since the condition takes a clone of
            // the bound field.
            item.Filed = (ResObject)field.Field.Clone();
            item.Opr = (ConditionOperation)(comboBoxOpr.SelectedItem as EnumComboItem).Object;
            item.ValueType = (ConditionValueType)(comboBoxValueType.SelectedItem as EnumComboItem).Object;
            switch (item.ValueType)
            {
                case ConditionValueType.Value:
                    item.Value = textBoxValue.Text;
                    break;
                case ConditionValueType.Parameter:
                    if (comboBoxParam.SelectedItem == null)
                    {
                        MessageBox.Show(SeldaRa.PropertyForm_Invalid, StringResource.SystemTip);
                        return null;
                    }
                    item.Param = (ResObject)((ResObject)comboBoxParam.SelectedItem).Clone();
                    break;
                case ConditionValueType.Cell:
                    // Normalises the address before the check, e.g. " $b$3 " becomes "B3".
                    string cell = textBoxValue.Text.Trim().Replace("$", "").ToUpper();
                    if (!GlobalRegex.regexCell.IsMatch(cell))
                    {
                        MessageBox.Show(SeldaRa.PropertyForm_Invalid, StringResource.SystemTip);
                        return null;
                    }
                    item.CellName = cell;
                    break;
            }
            return item;
        }

        private void OnChanged()
        {
            RefreshList();
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            ConditionItem item = MakeItem();
            if (item == null) return;
            group.ConditionItems.Add(item);
            OnChanged();
            // Selecting the new last line raises listBoxConditions_SelectedIndexChanged, which
            // loads the new item back into the editor row.
            listBoxConditions.SelectedIndex = listBoxConditions.Items.Count - 1;
        }

        private void buttonModify_Click(object sender, EventArgs e)
        {
            int index = listBoxConditions.SelectedIndex;
            if (index < 0) return;
            ConditionItem item = MakeItem();
            if (item == null) return;
            group.ConditionItems[index] = item;
            OnChanged();
            // RefreshList cleared the list and its selection, so the edited line is selected
            // again.
            listBoxConditions.SelectedIndex = index;
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            int index = listBoxConditions.SelectedIndex;
            if (index < 0) return;
            group.ConditionItems.RemoveAt(index);
            // The list now has no selection; the editor row keeps the deleted item's values.
            OnChanged();
        }

        /// <summary>
        /// Shows the selected condition in the editor row. A nested group is only listed.
        /// </summary>
        private void listBoxConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = listBoxConditions.SelectedIndex;
            if (index < 0 || group.ConditionItems[index] is ConditionGroup) return;
            ConditionItem item = group.ConditionItems[index];
            ComboSelectUtil.SelectEnumCombo(comboBoxLogic, item.Logic);
            ComboSelectUtil.SelectEnumCombo(comboBoxOpr, item.Opr);
            ComboSelectUtil.SelectEnumCombo(comboBoxValueType, item.ValueType);
            switch (item.ValueType)
            {
                case ConditionValueType.Value:
                    textBoxValue.Text = item.Value ?? string.Empty;
                    break;
                case ConditionValueType.Parameter:
                    if (paramList != null)
                    {
                        // Selects nothing when the saved parameter is no longer offered, so a
                        // later Modify stops at the missing-parameter message.
                        comboBoxParam.SelectedItem = paramList.FirstOrDefault(p => p.Id == item.Param.Id);
                    }
                    break;
                case ConditionValueType.Cell:
                    textBoxValue.Text = item.CellName;
                    break;
            }
        }

        private void comboBoxValueType_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isParam = ConditionValueType.Parameter.Equals((comboBoxValueType.SelectedItem as EnumComboItem).Object);
            if (isParam && !LoadParams())
            {
                // Setting the index raises this handler again for the first entry, which sets the
                // visibility.
                comboBoxValueType.SelectedIndex = 0;
                return;
            }
            // The text box and the parameter combo sit at the same location, so exactly one of
            // them is shown.
            comboBoxParam.Visible = isParam;
            textBoxValue.Visible = !isParam;
        }
    }
}
