using System;
using System.Windows.Forms;
using Talsarix.WebClient.Util;
using WordAddInBase.Tree;

namespace SeldeRia.Fill
{
    /// <summary>
    /// 选择参数: picks a leaf of the current user's parameter tree (ParamTree). The caller reads
    /// ParamId and UseAlias (write the display value rather than the value) after OK.
    /// </summary>
    public partial class ParamSelectForm : FormBase
    {
        private readonly ParamTree paramTree;

        public ParamSelectForm()
        {
            InitializeComponent();
            treeView1.ImageList = new ImageList();
            paramTree = new ParamTree(treeView1);
            paramTree.initTree(ExcelAddin.ThisAddin.WebConnect, null);
            paramTree.TreeNodeDblclkEvent += (sender, node) => buttonOK_Click(sender, EventArgs.Empty);
        }

        public string ParamId { get; set; }

        public bool UseAlias
        {
            get { return checkBoxDisplay.Checked; }
            set { checkBoxDisplay.Checked = value; }
        }

        /// <summary>
        /// True when the user's home exists but may not be read, so there is nothing to pick.
        /// </summary>
        public bool IsPublicSettingNoPurview()
        {
            return paramTree.PublicSettingNoPurview;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            var node = treeView1.SelectedNode as AsyncTreeNode;
            // Folders and datasets hold the parameters; only a fetched node without children is one.
            if (node == null || !node.hasFetch || node.Nodes.Count > 0)
            {
                return;
            }
            ParamId = node.NodeId;
            DialogResult = DialogResult.OK;
        }
    }
}
