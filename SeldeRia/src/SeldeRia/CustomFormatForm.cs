using System;
using System.Windows.Forms;
using Talsarix.WebClient.Util;

namespace SeldeRia
{
    /// <summary>
    /// 自定义格式: the class that formats the value (ClassName) and its number part (NumberBits),
    /// written as a number format such as "#,##0.00%": decimal places, thousands separator and
    /// percent sign.
    /// </summary>
    public partial class CustomFormatForm : FormBase
    {
        public CustomFormatForm()
        {
            InitializeComponent();
        }

        public string ClassName
        {
            get { return textBoxClassName.Text.Trim(); }
            set { textBoxClassName.Text = value; }
        }

        public string NumberBits
        {
            get
            {
                string bits = checkBoxThousands.Checked ? "#,##0" : "0";
                if (numericUpDownDecimals.Value > 0)
                {
                    bits += "." + new string('0', (int)numericUpDownDecimals.Value);
                }
                return checkBoxPercent.Checked ? bits + "%" : bits;
            }
            set
            {
                string bits = value ?? "";
                checkBoxThousands.Checked = bits.Contains(",");
                checkBoxPercent.Checked = bits.EndsWith("%");
                int dot = bits.IndexOf('.');
                numericUpDownDecimals.Value = dot < 0 ? 0 : Math.Min(numericUpDownDecimals.Maximum, bits.Substring(dot + 1).TrimEnd('%').Length);
            }
        }
    }
}
