using System;
using System.Windows.Forms;
using WordAddInBase.Util;

namespace SeldeRia.FiledProperty
{
    /// <summary>
    /// PropertyForm's parent-cell page: the left (column) and top (row) parent of the field, each
    /// none, default, or a cell address typed or picked on the sheet.
    /// </summary>
    public partial class ParentCellControl : Talsarix.WebClient.Util.UserControlBase
    {
        public ParentCellControl()
        {
            InitializeComponent();
            comboBoxLeft.Items.AddRange(new object[] { SeldaRa.ParentCell_None, SeldaRa.ParentCell_Default });
            comboBoxTop.Items.AddRange(new object[] { SeldaRa.ParentCell_None, SeldaRa.ParentCell_Default });
            buttonLeft.Text = buttonTop.Text = SeldaRa.ParentCell_Select;
        }

        public void Bind(DatasetField f)
        {
            comboBoxLeft.Text = f.LeftParentCell.GetText();
            comboBoxTop.Text = f.TopParentCell.GetText();
        }

        /// <summary>
        /// Writes both parents into f. Text that is neither caption nor a cell address throws
        /// PropertyInvalidException naming it.
        /// </summary>
        public void Update(DatasetField f)
        {
            string left = comboBoxLeft.Text.Trim();
            string top = comboBoxTop.Text.Trim();
            if (!ParentCell.IsValid(left))
            {
                throw new PropertyInvalidException(string.Format(SeldaRa.ParentCellControl_Update_LeftParentError, left));
            }
            if (!ParentCell.IsValid(top))
            {
                throw new PropertyInvalidException(string.Format(SeldaRa.ParentCellControl_Update_TopParentError, top));
            }
            f.LeftParentCell.SetText(left);
            f.TopParentCell.SetText(top);
        }

        private void comboBox_TextChanged(object sender, EventArgs e)
        {
            PropertyForm p = FindForm() as PropertyForm;
            if (p != null) p.SetModified(true);
        }

        /// <summary>
        /// Hides the property form while a cell is picked and puts the first picked cell's address
        /// (without $) in the box.
        /// </summary>
        private void buttonSelect_Click(object sender, EventArgs e)
        {
            ComboBox combo = sender == buttonLeft ? comboBoxLeft : comboBoxTop;
            Form p = FindForm();
            try
            {
                if (p != null) p.Hide();
                NetOffice.ExcelApi.Range range = SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, SeldaRa.ParentCell_Select, ParentCell.IsValid(combo.Text) ? combo.Text : "");
                if (range != null)
                {
                    using (NetOffice.ExcelApi.Range cell = range.Cells[1])
                    {
                        combo.Text = cell.Address.Replace("$", "");
                    }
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
