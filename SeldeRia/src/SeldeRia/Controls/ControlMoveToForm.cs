using System;
using System.Windows.Forms;
using Talsarix.WebClient.Util;

namespace SeldeRia.Controls
{
    /// <summary>
    /// 移动或复制控件到工作表: the caller reads the chosen sheet name (selectSheet) and whether to
    /// copy rather than move (isCopy) after OK.
    /// </summary>
    public partial class ControlMoveToForm : FormBase
    {
        public string selectSheet;
        public bool isCopy;

        public ControlMoveToForm(string[] sheetNames)
        {
            InitializeComponent();
            listBoxSheets.Items.AddRange(sheetNames);
            if (listBoxSheets.Items.Count > 0)
            {
                listBoxSheets.SelectedIndex = 0;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (listBoxSheets.SelectedItem == null)
            {
                return;
            }
            selectSheet = (string)listBoxSheets.SelectedItem;
            isCopy = checkBoxCopy.Checked;
            DialogResult = DialogResult.OK;
        }
    }
}
