using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Talsarix.WebClient.Util;
using SeldeRia.FiledProperty;

namespace SeldeRia.Fill
{
    /// <summary>
    /// 引用参数: picks one of the workbook's parameters and whether its value or its display value
    /// is meant. The caller reads SelectParam and IsDisplayValue after OK.
    /// </summary>
    public partial class ReferenceParamForm : FormBase
    {
        public ReferenceParamForm()
        {
            InitializeComponent();
        }

        public ResObject SelectParam
        {
            get { return listBoxParams.SelectedItem as ResObject; }
        }

        public bool IsDisplayValue
        {
            get { return radioButtonDisplay.Checked; }
        }

        public void setFormSize(int width, int height)
        {
            Size = new Size(width, height);
        }

        /// <summary>
        /// Lists the parameters by alias. A default formula written by this dialog
        /// (=SSR_GetParamValue("alias") or =SSR_GetParamDisplayValue("alias")) preselects its
        /// parameter and kind.
        /// </summary>
        public void Init(GlobalResObjDict dict, string defaultFormula = null)
        {
            listBoxParams.DisplayMember = "Alias";
            listBoxParams.Items.Clear();
            foreach (ResObject param in dict.ParamDict.Values)
            {
                listBoxParams.Items.Add(param);
            }
            if (defaultFormula != null)
            {
                Match m = Regex.Match(defaultFormula, "^=SSR_GetParam(Display)?Value\\(\"(.*)\"\\)$");
                if (m.Success)
                {
                    radioButtonDisplay.Checked = m.Groups[1].Success;
                    foreach (ResObject param in listBoxParams.Items)
                    {
                        if (param.Alias == m.Groups[2].Value)
                        {
                            listBoxParams.SelectedItem = param;
                        }
                    }
                }
            }
            if (listBoxParams.SelectedIndex < 0 && listBoxParams.Items.Count > 0)
            {
                listBoxParams.SelectedIndex = 0;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (SelectParam == null)
            {
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
