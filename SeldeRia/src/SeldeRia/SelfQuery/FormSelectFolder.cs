using System;
using System.Data;
using System.Windows.Forms;
using Talsarix.WebClient;
using Talsarix.WebClient.Util;

namespace SeldeRia.SelfQuery
{
    /// <summary>
    /// Picks a folder of the workbook's self-query tree (the t_folder table: rows linked by
    /// parentid, the top row "root"). On OK SelectNodeId is the chosen folder's id, "root" for the
    /// top level.
    /// </summary>
    public partial class FormSelectFolder : FormBase
    {
        public string SelectNodeId { get; private set; }

        public FormSelectFolder(DataSet folder)
        {
            InitializeComponent();
            TreeNode root = new TreeNode(SeldaRa.SelfQuery) { Tag = "root" };
            treeViewFolder.Nodes.Add(root);
            AddFolders(folder.Tables["t_folder"], root);
            root.Expand();
            treeViewFolder.SelectedNode = root;
        }

        private void AddFolders(DataTable table, TreeNode parent)
        {
            foreach (DataRow row in table.Rows)
            {
                if (row["parentid"].ToString() == (string)parent.Tag && row["type"].ToString() == CatalogElementType.CATALOG.ToString())
                {
                    TreeNode node = new TreeNode(row["alias"].ToString()) { Tag = row["id"].ToString() };
                    parent.Nodes.Add(node);
                    AddFolders(table, node);
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (treeViewFolder.SelectedNode == null)
            {
                return;
            }
            SelectNodeId = (string)treeViewFolder.SelectedNode.Tag;
            DialogResult = DialogResult.OK;
        }
    }
}
