/*
 * Reads the field bound to the first cell of the given range from that cell's JSON ID and lists
 * its group items, all pre-checked. On OK it hands the checked items to CopyEvent subscribers and
 * closes with OK. When the other-settings box is ticked, it also passes a clone of that field's
 * group property.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json;
using Talsarix.WebClient.Util;

namespace SeldeRia.FiledProperty
{
    /// <summary>
    /// Copies custom groups from another cell: lists the groups of the field bound to the chosen
    /// cell, and on OK raises CopyEvent with the checked groups and, when asked, that field's
    /// "other rows" setting (else null).
    /// </summary>
    public partial class CustomGroupCopyForm : FormBase
    {
        public delegate void CopyGroupHandler(List<CustomGroupForm.GroupListItem> groupListItems, GroupProperty groupProperty);

        public event CopyGroupHandler CopyEvent;

        private DatasetField sourceField;

        public CustomGroupCopyForm(NetOffice.ExcelApi.Range range)
        {
            InitializeComponent();
            // Only the first cell of the range is read, and the using disposes that cell's proxy.
            using (NetOffice.ExcelApi.Range cell = range.Cells[1])
            {
                // The address has its dollar signs stripped, so $B$3 on Sheet1 shows as Sheet1!B3.
                this.textBoxCell.Text = cell.Worksheet.Name + "!" + cell.Address.Replace("$", "");
                if (!string.IsNullOrEmpty(cell.ID))
                {
                    sourceField = JsonConvert.DeserializeObject<DatasetField>(cell.ID);
                }
            }
            if (sourceField != null && sourceField.DataConfig.GroupItems != null)
            {
                foreach (GroupItem item in sourceField.DataConfig.GroupItems)
                {
                    checkedListBoxGroups.Items.Add(new CustomGroupForm.GroupListItem(item), true);
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (checkedListBoxGroups.CheckedItems.Count == 0)
            {
                MessageBox.Show(SeldaRa.CustomGroupCopyForm_PleaseSelectOne, StringResource.SystemTip);
                return;
            }
            List<CustomGroupForm.GroupListItem> items = new List<CustomGroupForm.GroupListItem>();
            foreach (CustomGroupForm.GroupListItem item in checkedListBoxGroups.CheckedItems)
            {
                items.Add(item);
            }
            // sourceField is non-null here, since a checked item exists only when it was loaded.
            // The clone lets the receiver change its copy without touching the source cell's
            // field.
            GroupProperty groupProperty = checkBoxOther.Checked ? (GroupProperty)sourceField.DataConfig.GroupProperty.Clone() : null;
            if (CopyEvent != null)
            {
                CopyEvent(items, groupProperty);
            }
            // Setting DialogResult closes the modal form, while the early return above leaves it
            // open.
            DialogResult = DialogResult.OK;
        }
    }
}
