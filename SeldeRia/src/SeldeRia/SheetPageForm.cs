using System;
using System.Windows.Forms;
using Talsarix.WebClient.Util;

namespace SeldeRia
{
    /// <summary>
    /// 页集和刷新参数设置 of an Excel analysis workbook: rows per page, the refresh after a
    /// parameter change and the refresh on opening. They live in the workbook's page config, read
    /// and written the way PageConfigForm does it; OK writes them back.
    /// </summary>
    public partial class SheetPageForm : FormBase
    {
        private readonly PageConfigForm pageConfigForm = new PageConfigForm();

        public SheetPageForm()
        {
            InitializeComponent();
            comboBoxAutoRefresh.DataSource = Enum.GetValues(typeof(AutoRefreshType));
            comboBoxOpenRefresh.DataSource = Enum.GetValues(typeof(OpenRefreshType));
        }

        private PageConfig PageConfig
        {
            get { return pageConfigForm.PageConfig; }
        }

        private void SheetPageForm_Load(object sender, EventArgs e)
        {
            pageConfigForm.Init(ExcelAddin.ThisAddin.ActiveWorkbook);
            // A RowsPerPage of zero or less means the system default and shows as an empty box.
            textBoxRowsPerPage.Text = PageConfig.RowsPerPage > 0 ? PageConfig.RowsPerPage.ToString() : "";
            comboBoxAutoRefresh.SelectedItem = PageConfig.AutoRefresh;
            comboBoxOpenRefresh.SelectedItem = PageConfig.OpenRefresh;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            int rows = -1;
            string text = textBoxRowsPerPage.Text.Trim();
            // Same range as PageConfigForm: 1 to 2000, or empty for the system default.
            if (text != "" && (!int.TryParse(text, out rows) || rows <= 0 || rows > 2000))
            {
                MessageBox.Show(SeldaRa.PageCongif_RowsPerPage);
                textBoxRowsPerPage.Focus();
                return;
            }
            PageConfig.RowsPerPage = rows;
            PageConfig.AutoRefresh = (AutoRefreshType)comboBoxAutoRefresh.SelectedItem;
            PageConfig.OpenRefresh = (OpenRefreshType)comboBoxOpenRefresh.SelectedItem;
            PageConfig.Write(ExcelAddin.ThisAddin.ActiveWorkbook, null, null, null);
            DialogResult = DialogResult.OK;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            pageConfigForm.Dispose();
            base.OnFormClosed(e);
        }
    }
}
