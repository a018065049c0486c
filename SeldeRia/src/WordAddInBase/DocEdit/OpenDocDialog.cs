using System;
using System.Windows.Forms;
using SeldeRia;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Util;

namespace WordAddInBase.DocEdit
{
    /// <summary>
    /// Picks a spreadsheet report from the server's catalog to open. The caller reads
    /// selectResource after OK. The dialog is kept and shown again, so it keeps the folder last
    /// browsed.
    /// </summary>
    public partial class OpenDocDialog : FormBase
    {
        public ICatalogElement selectResource;

        public OpenDocDialog(AddinWebConnect addInStatusBase)
        {
            InitializeComponent();
            this.resourceSelectControl1.Init(addInStatusBase);
            this.resourceSelectControl1.ResItemDoubleClick += (o, ele) => OnOpen();
            this.resourceSelectControl1.ChooseFirstElement();
            // Enter in the search box searches instead of opening.
            this.resourceSelectControl1.textBoxSearch.Enter += (o, e) => AcceptButton = null;
            this.resourceSelectControl1.textBoxSearch.Leave += (o, e) => AcceptButton = buttonOK;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // A selected folder is opened, as in SaveDocDialog.
            var items = this.resourceSelectControl1.ResListView.SelectedItems;
            if (items.Count == 1 && items[0].Tag is ICatalogElement && this.resourceSelectControl1.IsDir((ICatalogElement)items[0].Tag))
            {
                this.resourceSelectControl1.OpenFolder();
                return;
            }
            OnOpen();
        }

        private void OnOpen()
        {
            ICatalogElement element = this.resourceSelectControl1.SelectResouce;
            if (element == null || element.type != Talsarix.WebClient.CatalogElementType.SPREADSHEET_REPORT.ToString())
            {
                MessageBox.Show(SeldaRa.OpenDocDialog_MustSelectReport, StringResource.SystemTip);
                return;
            }
            selectResource = element;
            DialogResult = DialogResult.OK;
        }
    }
}
