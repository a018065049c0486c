using System;
using System.Linq;
using System.Windows.Forms;

namespace SeldeRia.FiledProperty
{
    /// <summary>
    /// PropertyForm's filter page: the field's filter conditions and whether the parent cells'
    /// values filter it too.
    /// </summary>
    public partial class FilteControl : Talsarix.WebClient.Util.UserControlBase
    {
        private DatasetField field;

        public FilteControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Offers the parameters the property form has loaded for the workbook's datasets.
        /// </summary>
        public void Init()
        {
            PropertyForm p = FindForm() as PropertyForm;
            if (p != null && p.GlobalDict != null)
            {
                normalCondtionControl1.SetParams(p.GlobalDict.ParamDict.Values);
            }
        }

        public void Bind(DatasetField f)
        {
            field = f;
            normalCondtionControl1.SetField(f, f.FilterCondition);
            checkBoxUseParent.Checked = f.UseParentAsFilter;
        }

        public void Update(DatasetField f)
        {
            if (field == null) return;
            f.FilterCondition = normalCondtionControl1.GetGroup();
            f.UseParentAsFilter = checkBoxUseParent.Checked;
        }

        /// <summary>
        /// A condition on a parameter the workbook no longer has makes the page invalid: the page
        /// is shown with a message and false is returned.
        /// </summary>
        public bool ValidateSaved()
        {
            PropertyForm p = FindForm() as PropertyForm;
            if (field == null || p == null || p.GlobalDict == null) return true;
            foreach (ConditionItem item in normalCondtionControl1.GetGroup().ConditionItems)
            {
                if (item.ValueType == ConditionValueType.Parameter && !p.GlobalDict.ParamDict.Values.Any(r => r.Id == item.Param.Id))
                {
                    p.SetFiterPage();
                    MessageBox.Show(item.GetDisplayString() + " " + SeldaRa.PropertyForm_Invalid, StringResource.SystemTip);
                    return false;
                }
            }
            return true;
        }

        private void Changed(object sender, EventArgs e)
        {
            PropertyForm p = FindForm() as PropertyForm;
            if (p != null) p.SetModified(true);
        }
    }
}
