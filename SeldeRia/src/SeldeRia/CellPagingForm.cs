using Talsarix.WebClient.Util;

namespace SeldeRia
{
    /// <summary>
    /// 单元格分页 of the selected cells; the caller writes Paging into each field after OK.
    /// </summary>
    public partial class CellPagingForm : FormBase
    {
        public CellPagingForm(CellPaging paging)
        {
            InitializeComponent();
            pagingControl.SetPaging(paging);
        }

        public CellPaging Paging
        {
            get { return pagingControl.Paging; }
        }
    }
}
