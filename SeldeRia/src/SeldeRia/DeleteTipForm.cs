using System;
using System.Windows.Forms;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Util;
using WordAddInBase.Tree;

namespace SeldeRia
{
    /// <summary>
    /// Asks before a catalog node is deleted. On OK the element is deleted on the server and the
    /// node is taken out of its tree.
    /// </summary>
    public partial class DeleteTipForm : FormBase
    {
        public DeleteTipForm(AsyncTreeNode node)
        {
            InitializeComponent();
            this.Text = SeldaRa.SSReportTree_Delete_Caption;
            this.labelTip.Text = string.Format("确定要删除“{0}”吗？", string.IsNullOrEmpty(node.NodeAlias) ? node.Text : node.NodeAlias);
        }

        /// <summary>
        /// Returns true when the node was deleted. A server error is shown and leaves the node in
        /// place.
        /// </summary>
        public static bool ShowDeleteDlg(AddinWebConnect addInStatus, AsyncTreeNode node)
        {
            if (node == null)
            {
                return false;
            }
            using (DeleteTipForm form = new DeleteTipForm(node))
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
            }
            try
            {
                new CatalogService(addInStatus).deleteCatalogElement(node.NodeId);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, StringResource.SystemTip);
                return false;
            }
            node.Remove();
            return true;
        }
    }
}
