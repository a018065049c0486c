/*
 * User control that hosts a multi-select MWTreeView and drives it through a DatasetResourceTree,
 * passing initialisation, rebuilding and locating straight on to that tree.
 */
using System;
using System.Windows.Forms;

using WordAddInBase.Tree;
using Talsarix.WebClient.Util;
using Talsarix.WebClient;

namespace SeldeRia
{
    public partial class MultiSelectResourceControl : UserControl
    {
        public MultiSelectResourceControl()
        {
            InitializeComponent();
            this.mwTreeView1.ImageList = SeldeRia.Helper.ImageHelper.Images;
            SeldeRia.Helper.ImageHelper.InitImageList();
            treeDataset = new DatasetResourceTree(this.mwTreeView1);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // WS_EX_COMPOSITED has Windows paint the control and its children double-buffered,
                // which reduces flicker while the tree redraws.
                var cp = base.CreateParams;
                // WS_EX_COMPOSITED  0x2000000 
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        /// <summary>
        /// Init does not store its argument here, so this field must be assigned before rebuild
        /// uses it.
        /// </summary>
        public AddinWebConnect addInStatus;

        public System.Windows.Forms.TreeView TreeView
        {
            get
            {
                return this.mwTreeView1;
            }
        }

        public DatasetResourceTree treeDataset;

        #region REST服务方法
        /** 初始化目录树 */
        public void Init(AddinWebConnect addInStatus)
        {
            treeDataset.initTree(addInStatus, new Object[0]);
        }

        /** 定位 */
        public void Locate(string nodeId)
        {
            treeDataset.Locate(nodeId);
        }

        /** 定位 */
        public void Locate(string[] nodeIds)
        {
            treeDataset.Locate(nodeIds);
        }

        /** 重新加载数据集 */
        public void rebuild(bool initTree)
        {
            // true repopulates the tree through initTree; false calls the tree's Init with the
            // same stored connection.
            if (initTree) {
                treeDataset.initTree(addInStatus, new Object[0]);
            }
            else {
                treeDataset.Init(addInStatus);
            }
        }
        #endregion

        #region 硬代码
        /** 设置数据集模板为单选*/
        public void setSingleSelect()
        {
            // Switches the tree to single selection; nothing here switches it back.
            this.mwTreeView1.MultiSelect = MWControlSuite.TreeViewMultiSelect.NoMulti;
        }
        #endregion
    }
}
