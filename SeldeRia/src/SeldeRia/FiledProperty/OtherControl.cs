/*
 * Edits one DatasetField's sort, sort cell, result-set filter and display-value flag. Bind copies
 * the field into the controls, Update writes the controls back into a field, and ValidateSaved
 * checks the sort cell after it has been written. Changed refreshes which inputs are enabled and
 * marks the owning PropertyForm modified. The filter box holds a count for TopN and LastN and free
 * text for Custom. Update builds a new ResultsetFilter each time, so it keeps only the value for
 * the chosen type.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PelraVio;
using WordAddInBase.Util;

namespace SeldeRia.FiledProperty
{
    /// <summary>
    /// PropertyForm's "other" page: sort order and the cell whose values it sorts by
    /// (groupBox1), the result-set filter (TopN, LastN, odd, even, custom ranges; groupBox2), and
    /// whether the display value is fetched.
    /// </summary>
    public partial class OtherControl : Talsarix.WebClient.Util.UserControlBase, ISupportInitialize
    {
        public OtherControl()
        {
            InitializeComponent();
            // Each item carries its enum value in Object, which Update and SelectedFilter cast
            // back to the enum type.
            comboBoxSort.Items.AddRange(EnumComboItem.Build(typeof(FieldSort)));
            comboBoxFilter.Items.AddRange(EnumComboItem.Build(typeof(ResultsetFilterType)));
        }

        /// <summary>
        /// These bodies are empty, so nothing is deferred between BeginInit and EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Bind(DatasetField f)
        {
            ComboSelectUtil.SelectEnumCombo(comboBoxSort, f.Sort);
            // The marker value shows as an empty box, and Update turns an empty box back into the
            // marker, so an unset sort cell keeps its marker across a Bind/Update round trip.
            textBoxSortCell.Text = f.CustomVal == DatasetField.emptySortFieldValue ? string.Empty : f.CustomVal;
            ComboSelectUtil.SelectEnumCombo(comboBoxFilter, f.Filter.Type);
            // Only TopN, LastN and Custom have a value, and every other type clears the box so
            // text from an earlier field does not stay.
            switch (f.Filter.Type)
            {
                case ResultsetFilterType.TopN:
                    textBoxFilterValue.Text = f.Filter.TopN.ToString();
                    break;
                case ResultsetFilterType.LastN:
                    textBoxFilterValue.Text = f.Filter.LastN.ToString();
                    break;
                case ResultsetFilterType.Custom:
                    textBoxFilterValue.Text = f.Filter.Custom;
                    break;
                default:
                    textBoxFilterValue.Text = string.Empty;
                    break;
            }
            checkBoxDisplayValue.Checked = f.EnableDisplayValue;
            // This runs after the combos are set, so the enabled state matches the bound values.
            UpdateButtons();
        }

        public void Update(DatasetField f)
        {
            // With no sort selected, f.Sort keeps its previous value.
            if (comboBoxSort.SelectedItem != null)
            {
                f.Sort = (FieldSort)(comboBoxSort.SelectedItem as EnumComboItem).Object;
            }
            // "$B$5" is stored as "B5", and an empty or blank box stores the marker.
            string sortCell = textBoxSortCell.Text.Trim().Replace("$", "");
            f.CustomVal = string.IsNullOrEmpty(sortCell) ? DatasetField.emptySortFieldValue : sortCell;
            // The new filter replaces f.Filter, which drops the values of other types. With no
            // filter selected, Type stays at whatever ResultsetFilter's constructor gives.
            ResultsetFilter filter = new ResultsetFilter();
            if (comboBoxFilter.SelectedItem != null)
            {
                filter.Type = (ResultsetFilterType)(comboBoxFilter.SelectedItem as EnumComboItem).Object;
            }
            int n;
            switch (filter.Type)
            {
                case ResultsetFilterType.TopN:
                    // If parsing fails, n is 0, so "abc" stores TopN 0.
                    // textBoxFilterValue_Validating is the check that rejects such text.
                    int.TryParse(textBoxFilterValue.Text, out n);
                    filter.TopN = n;
                    break;
                case ResultsetFilterType.LastN:
                    int.TryParse(textBoxFilterValue.Text, out n);
                    filter.LastN = n;
                    break;
                case ResultsetFilterType.Custom:
                    filter.Custom = textBoxFilterValue.Text.Trim();
                    break;
            }
            f.Filter = filter;
            f.EnableDisplayValue = checkBoxDisplayValue.Checked;
        }

        /// <summary>
        /// A sort cell must be one cell address; otherwise a message names the edited cell and
        /// false is returned.
        /// </summary>
        public bool ValidateSaved(CellComboItem selectItem, DatasetField df)
        {
            // Checked only when sorting is on and a cell was given. The message names selectItem's
            // CellName rather than the sort cell text.
            if (df.Sort != FieldSort.None && df.CustomVal != DatasetField.emptySortFieldValue
                && !GlobalRegex.regexCell.IsMatch(df.CustomVal))
            {
                MessageBox.Show(string.Format(SeldaRa.OtherControl_SelectSortCell, selectItem.CellName), StringResource.SystemTip);
                return false;
            }
            return true;
        }

        /// <summary>
        /// No selection counts as None, so the callers need no null check.
        /// </summary>
        private ResultsetFilterType SelectedFilter
        {
            get
            {
                return comboBoxFilter.SelectedItem == null ? ResultsetFilterType.None
                    : (ResultsetFilterType)(comboBoxFilter.SelectedItem as EnumComboItem).Object;
            }
        }

        private void UpdateButtons()
        {
            ResultsetFilterType type = SelectedFilter;
            // The value box is enabled only for the three types that have a value.
            textBoxFilterValue.Enabled = type == ResultsetFilterType.TopN || type == ResultsetFilterType.LastN || type == ResultsetFilterType.Custom;
            // The sort cell box and its button are enabled only when a sort other than None is
            // chosen. An empty selection counts as no sort.
            bool sort = comboBoxSort.SelectedItem != null && !FieldSort.None.Equals((comboBoxSort.SelectedItem as EnumComboItem).Object);
            textBoxSortCell.Enabled = buttonSortCell.Enabled = sort;
        }

        private void Changed(object sender, EventArgs e)
        {
            UpdateButtons();
            // Outside a PropertyForm, only the enabled state is refreshed.
            PropertyForm p = FindForm() as PropertyForm;
            if (p != null) p.SetModified(true);
        }

        /// <summary>
        /// TopN and LastN need a whole number above 0; ValidateChildren fails while it is not.
        /// </summary>
        private void textBoxFilterValue_Validating(object sender, CancelEventArgs e)
        {
            ResultsetFilterType type = SelectedFilter;
            if (textBoxFilterValue.Enabled && (type == ResultsetFilterType.TopN || type == ResultsetFilterType.LastN))
            {
                int n;
                // "", "x", "0" and "-3" all cancel. A disabled box is never checked.
                e.Cancel = !int.TryParse(textBoxFilterValue.Text, out n) || n <= 0;
            }
        }

        private void buttonSortCell_Click(object sender, EventArgs e)
        {
            Form p = FindForm();
            try
            {
                // The form hides so the sheet can be reached. The finally block shows it again
                // even if the picker throws.
                if (p != null) p.Hide();
                NetOffice.ExcelApi.Range range = SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, labelSortCell.Text, textBoxSortCell.Text);
                if (range != null)
                {
                    // The $ signs are stripped as Update does, and the range is disposed once its
                    // address has been read.
                    textBoxSortCell.Text = range.Address.Replace("$", "");
                    range.Dispose();
                }
            }
            finally
            {
                if (p != null) p.Show();
            }
        }
    }
}
