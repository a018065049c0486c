using System;
using System.Windows.Forms;
using Talsarix.WebClient.Util;

namespace SeldeRia.Fill
{
    /// <summary>
    /// 数值录入的范围: minimum and maximum (each may stay empty for no bound) and whether decimals
    /// are allowed. The caller copies the three back into the write-back setting after OK.
    /// </summary>
    public partial class NumberForm : FormBase
    {
        public NumberForm()
        {
            InitializeComponent();
        }

        public string MinVal
        {
            get { return textBoxMin.Text.Trim(); }
            set { textBoxMin.Text = value; }
        }

        public string MaxVal
        {
            get { return textBoxMax.Text.Trim(); }
            set { textBoxMax.Text = value; }
        }

        public bool IsDecimal
        {
            get { return checkBoxDecimal.Checked; }
            set { checkBoxDecimal.Checked = value; }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            decimal d;
            if (MinVal != "" && !decimal.TryParse(MinVal, out d))
            {
                MessageBox.Show(SeldaRa.NumberForm_MinIsNotNum, SeldaRa.System_Tip);
                return;
            }
            if (MaxVal != "" && !decimal.TryParse(MaxVal, out d))
            {
                MessageBox.Show(SeldaRa.NumberForm_MaxIsNotNum, SeldaRa.System_Tip);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
