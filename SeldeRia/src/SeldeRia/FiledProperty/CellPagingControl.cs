/*
 * Builds one check box for each CellPaging value except None and tags each box with its flag.
 * Paging ORs the tags of the checked boxes into one value. SetPaging ticks each box whose flag is
 * in the given value. Bind and Update move that value between a DatasetField and the boxes.
 */
using System;
using System.Windows.Forms;

namespace SeldeRia.FiledProperty
{
    /// <summary>
    /// 单元格分页: one check box per CellPaging flag (None excepted). Bind loads a field into the
    /// boxes and Update writes them back.
    /// </summary>
    public partial class CellPagingControl : Talsarix.WebClient.Util.UserControlBase
    {
        public CellPagingControl()
        {
            InitializeComponent();
            foreach (CellPaging flag in Enum.GetValues(typeof(CellPaging)))
            {
                // None is skipped because HasFlag(None) is true for any value, so its box would
                // always be ticked.
                if (flag != CellPaging.None)
                {
                    flowLayoutPanel1.Controls.Add(new CheckBox { Text = flag.ToString(), Tag = flag, AutoSize = true });
                }
            }
        }

        public CellPaging Paging
        {
            get
            {
                // With nothing checked the result is None.
                CellPaging paging = CellPaging.None;
                foreach (CheckBox box in flowLayoutPanel1.Controls)
                {
                    if (box.Checked)
                    {
                        paging |= (CellPaging)box.Tag;
                    }
                }
                return paging;
            }
        }

        public void SetPaging(CellPaging paging)
        {
            foreach (CheckBox box in flowLayoutPanel1.Controls)
            {
                box.Checked = paging.HasFlag((CellPaging)box.Tag);
            }
        }

        public void Bind(DatasetField field)
        {
            SetPaging(field.Paging);
        }

        public void Update(DatasetField field)
        {
            field.Paging = Paging;
        }
    }
}
