using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Talsarix.WebClient.Util;

namespace SeldeRia.RestrictedRule
{
    /// <summary>
    /// Picks the objects (sheets, or shapes of every sheet) a restricted rule applies to. The list
    /// starts with each scope's Selected state; on OK ResultList holds the checked scopes.
    /// </summary>
    public partial class SelectObjectForm : FormBase
    {
        private List<RestrictedRuleScope> scopes;

        public List<RestrictedRuleScope> ResultList { get; private set; }

        public SelectObjectForm(List<RestrictedRuleScope> scopes, string type)
        {
            InitializeComponent();
            this.scopes = scopes;
            foreach (RestrictedRuleScope scope in scopes)
            {
                // Sheets are listed by name, other objects as sheet!object.
                string text = type == "Sheet" ? scope.Value : scope.Sheet + "!" + scope.Value;
                checkedListBoxObjects.Items.Add(text, scope.Selected);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (checkedListBoxObjects.CheckedIndices.Count == 0)
            {
                MessageBox.Show(SeldaRa.SelectObjectForm_PleaseSelectAtLeastOne, StringResource.SystemTip);
                return;
            }
            List<RestrictedRuleScope> result = new List<RestrictedRuleScope>();
            for (int i = 0; i < scopes.Count; i++)
            {
                scopes[i].Selected = checkedListBoxObjects.GetItemChecked(i);
                if (scopes[i].Selected)
                {
                    result.Add(scopes[i]);
                }
            }
            ResultList = result;
            DialogResult = DialogResult.OK;
        }

        private void checkBoxAll_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < checkedListBoxObjects.Items.Count; i++)
            {
                checkedListBoxObjects.SetItemChecked(i, checkBoxAll.Checked);
            }
        }
    }
}
