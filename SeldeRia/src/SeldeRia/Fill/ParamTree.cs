/*
 * Shows the catalog as a lazily loaded tree limited to folders and dataset-like element types,
 * starting from the current user's home node. initTree fetches that root and fills one level,
 * giving a temp child to nodes that have children so they can be expanded; initChildren later
 * replaces the temp child with the real children and marks the node fetched. The context menu
 * refreshes a node, deletes it or creates a folder beneath it, and a double click is passed on to
 * subscribers of TreeNodeDblclkEvent. AddTreeNodes builds a whole path of elements at once,
 * reusing nodes that already match by alias.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using WordAddInBase.Tree;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Util;
using Talsarix.WebClient;

using SeldeRia;

namespace SeldeRia.Fill
{
    public class ParamTree : CatalogTree
    {
        public ParamTree(TreeView treeView)
            : base(treeView)
        {
            // filterTypes, used by the filtered child query in initChildren, is folders plus every
            // entry of DatasetTypes.
            var types = new List<CatalogElementType>() { (CatalogElementType)TreeProposalTypes.FOLDER };
            types.AddRange(DatasetTypes);
            filterTypes = types.ToArray();
        }

        public static CatalogElementType[] DatasetTypes = new[] { CatalogElementType.DATASETS, CatalogElementType.CURRENT_USER_HOME, CatalogElementType.DATAMODEL_BUSINESSVIEW };

        public bool FilterEmptyFolder { get; set; }

        /// <summary>
        /// Set by initTree when the home node is found only by the lookup that ignores permissions;
        /// nothing here clears it again.
        /// </summary>
        public bool PublicSettingNoPurview = false;
        /// <summary>
        /// Backing delegate for the double-click event; whether it is null also decides, in
        /// doOnMouseClick, whether single clicks reach the base handler.
        /// </summary>
        private TreeNodeDblclkEventHandler m_TreeNodeDblclkEvent;
		public event TreeNodeDblclkEventHandler TreeNodeDblclkEvent
		{
			add
			{
				m_TreeNodeDblclkEvent = this.m_TreeNodeDblclkEvent + value;
			}
			remove
			{
				m_TreeNodeDblclkEvent = this.m_TreeNodeDblclkEvent - value;
			}
		}
        CatalogService catalogService = null;
        public override void initTree(AddinWebConnect status, object[] args)
        {
            base.initTree(status, args);
            treeView.Nodes.Clear();

            // A new CatalogService is created on each initialisation from the addInStatus held by
            // the base class.
            catalogService = new CatalogService(addInStatus);
            treeView.BeginUpdate();

            ICatalogElement ice = catalogService.getCatalogElementById(CatalogElementType.CURRENT_USER_HOME.ToString());
            // With no visible home node the tree stays empty; the permission-ignoring lookup only
            // records whether the node exists at all.
            if (ice == null)
            {
                ICatalogElement iceIgnorePurview = catalogService.getCatalogElementByIdIgnorePurview(CatalogElementType.CURRENT_USER_HOME.ToString());
                if (iceIgnorePurview != null)
                {
                    PublicSettingNoPurview = true;
                }
            }
            else
            {
                FillChild(new ICatalogElement[] { ice }, treeView.Nodes);
            }
            if (treeView.Nodes.Count > 0)
            {
                treeView.Nodes[0].ExpandAll();
            }
            treeView.EndUpdate();
        }

        /// <summary>
        /// Readies the base state and a CatalogService without touching the tree's nodes, so
        /// AddTreeNode or AddTreeNodes can then be used directly.
        /// </summary>
        public void Init(AddinWebConnect status)
        {
            base.initTree(status, null);
            catalogService = new CatalogService(addInStatus);
        }

        protected override void initTreeContextMenu()
        {
        }

        protected override void doOnItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            base.doOnItemClicked(sender, e);
            // Each menu item's Name must equal a TreeContextMenuCommand name, because it is parsed
            // into that enum below.
            string commandStr = ((ToolStripItem)e.ClickedItem).Name;
            contextMenuStrip.Close();

            AsyncTreeNode node = null;
            // The multi-select MWTreeView tracks its selected node in SelNode, so the standard
            // SelectedNode is used only for other tree views.
            if (treeView is MWControlSuite.MWTreeView)
            {
                node = (treeView as MWControlSuite.MWTreeView).SelNode as AsyncTreeNode;
            }
            else
            {
                node = (AsyncTreeNode)treeView.SelectedNode;
            }

            TreeContextMenuCommand command = (TreeContextMenuCommand)Enum.Parse(typeof(TreeContextMenuCommand), commandStr);
            switch (command)
            {
                case TreeContextMenuCommand.REFRESH:
                    // Clearing hasFetch makes initChildren query the service again instead of
                    // returning early.
                    node.hasFetch = false;
                    initChildren(node);
                    break;
                case TreeContextMenuCommand.DELETE:
                    DeleteTipForm.ShowDeleteDlg(addInStatus, node);
                    break;
                case TreeContextMenuCommand.NEW_FOLDER:
                    using (MakeFolderForm dlg = new MakeFolderForm())
                    {
                        dlg.ParentNode = node;
                        dlg.CatalogService = catalogService;
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            // The parent is marked unfetched so a later initChildren reloads it
                            // from the service, and the new folder is shown at once without a temp
                            // child.
                            node.hasFetch = false;
                            AddTreeNode(dlg.FolderElement, node.Nodes, false);
                        }
                    }
                    break;
            }
        }
        bool isDragging = false;
        Point clickPt;
        protected override void doOnMouseUp(object sender, MouseEventArgs e)
        {
            if (!isDragging)
                return;
            isDragging = false;
        }

        protected override void doOnNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            var node = (AsyncTreeNode)e.Node;
            // The double-clicked node is handed to subscribers; with none, nothing happens.
            if (m_TreeNodeDblclkEvent != null)
                m_TreeNodeDblclkEvent(this, node);

        }

        /// <summary>
        /// Loads a node's children only once: hasFetch short-circuits repeat calls, and Clear
        /// removes the temp child added by AddTreeNode.
        /// </summary>
        protected override void initChildren(AsyncTreeNode node)
        {
            if (node.hasFetch)
                return;
            node.Nodes.Clear();
            ICatalogElement[] eles;
            // isFilterEmptyCatalog comes from the base class; when set, the filtered query is used
            // with the names of filterTypes passed as strings.
            if (isFilterEmptyCatalog)
            {
                eles = catalogService.getChildElementsFilterFolder(node.NodeId, "", filterTypes.Select(t => t.ToString()).ToArray());
            }
            else
            {
                eles = catalogService.getChildElements(node.NodeId);
            }
            // A null result leaves the node cleared and still unfetched, so the next call tries
            // again.
            if (eles == null)
                return;
            FillChild(eles, node.Nodes);

            node.hasFetch = true;
        }

        private void FillChild(ICatalogElement[] elements, TreeNodeCollection nodes)
        {
            // Only elements accepted by isTypeMatch are added, each with a temp child when it has
            // children.
            foreach (ICatalogElement element in elements)
            {
                if (isTypeMatch(element))
                {
                    AddTreeNode(element, nodes, true);
                }
            }
        }

        /// <summary>
        /// Treats elements as a path from the top level down: each element is looked for by alias
        /// among the current level's nodes and, if found, becomes the next level; otherwise a new
        /// node is created there and the walk continues under it. For example, with elements A, B,
        /// C and only A present, B is added under A and C under B. Created nodes are marked
        /// fetched, so initChildren loads nothing more for them.
        /// </summary>
        public void AddTreeNodes(ICatalogElement[] elements, TreeNodeCollection nodes)
        {
            TreeNodeCollection currentNodes = nodes;
            bool isExisit = false;
            for (var i = 0; i < elements.Count(); i++)
            {
                var element = elements[i];
                isExisit = false;
                foreach (AsyncTreeNode node in currentNodes)
                {
                    if (node.NodeAlias == element.alias)
                    {
                        isExisit = true;
                        currentNodes = node.Nodes;
                        break;
                    }
                }
                if (isExisit)
                    continue;

                int index = getImageIndex(element);
                AsyncTreeNode treeNode = new AsyncTreeNode(element.alias, index, index);
                treeNode.NodeId = element.id;
                treeNode.NodeType = element.type;
                treeNode.NodeName = element.name;
                treeNode.NodeAlias = element.alias;
                treeNode.hasFetch = true;
                treeNode.ImageKey = treeNode.SelectedImageKey = treeNode.NodeType;
                treeNode.ImageIndex = treeNode.SelectedImageIndex = getImageIndex(treeNode);
                if (treeNode != null)
                    currentNodes.Add(treeNode);
                // These two fixed ids get folder image keys in place of the type-based key set
                // above.
                if (treeNode.NodeId == "DATASOURCES")
                {
                    treeNode.ImageKey = treeNode.SelectedImageKey = TreeProposalTypes.FOLDER_DATASOURCES.ToString();
                }
                if (treeNode.NodeId == "PUBLIC_ANALYSIS")
                {
                    treeNode.ImageKey = treeNode.SelectedImageKey = TreeProposalTypes.FOLDER_PUBLIC.ToString();
                }
                currentNodes = treeNode.Nodes;
            }
        }

        /// <summary>
        /// Creates one node for an element and appends it to nodes. A node with children gets the
        /// temp child only when delay is true; without it the node has no child yet and stays
        /// unfetched, so initChildren can still load it. Leaf nodes are marked fetched and take
        /// their image from their type.
        /// </summary>
        public AsyncTreeNode AddTreeNode(ICatalogElement element, TreeNodeCollection nodes, bool delay)
        {
            int index = getImageIndex(element);
            AsyncTreeNode treeNode = new AsyncTreeNode(element.alias, index, index);
            treeNode.NodeId = element.id;
            treeNode.NodeType = element.type;
            treeNode.NodeName = element.name;
            treeNode.NodeAlias = element.alias;

            if (element.hasChild)
            {
                if (delay)
                {
                    treeNode.Nodes.Add(new AsyncTreeNode("temp"));
                }
            }
            else
            {
                treeNode.hasFetch = true;
                treeNode.ImageKey = treeNode.SelectedImageKey = treeNode.NodeType;
                treeNode.ImageIndex = treeNode.SelectedImageIndex = getImageIndex(treeNode);
            }

            if (treeNode != null)
                nodes.Add(treeNode);
            if (treeNode.NodeId == "DATASOURCES")
            {
                treeNode.ImageKey = treeNode.SelectedImageKey = TreeProposalTypes.FOLDER_DATASOURCES.ToString();
            }
            if (treeNode.NodeId == "PUBLIC_ANALYSIS")
            {
                treeNode.ImageKey = treeNode.SelectedImageKey = TreeProposalTypes.FOLDER_PUBLIC.ToString();
            }

            return treeNode;
        }

        protected override void resetTreeContextMenu(TreeNode node)
        {
            AsyncTreeNode treenode = (AsyncTreeNode)node;
            // Refresh and new folder are made visible for every node except the recycle bin;
            // delete is made visible for all nodes.
            if (!treenode.IsType(CatalogElementType.RECYCLE_BIN))
            {
                setContextMenuItemVisible(TreeContextMenuCommand.REFRESH, true);
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_FOLDER, true);
            }
            setContextMenuItemVisible(TreeContextMenuCommand.DELETE, true);
        }

        /// <summary>
        /// Orders two nodes as they would appear in a fully expanded tree: an ancestor comes before
        /// its descendants, otherwise the nodes at the first level where the paths split are
        /// ordered by Index. For example, paths R&gt;A&gt;X and R&gt;B, with A at index 0 and B at
        /// index 2, split below R and give -1.
        /// </summary>
        private static int CompareTreeNode(AsyncTreeNode leftNode, AsyncTreeNode rightNode)
        {
            //从根节点开始比对每个节点
            List<TreeNode> leftNodeFullPath = GetParent(leftNode);
            List<TreeNode> rightNodeFullPath = GetParent(rightNode);
            int i, j;
            // Both paths start at the node itself, so walking from the last entry compares from
            // the roots downward.
            for (i = leftNodeFullPath.Count - 1, j = rightNodeFullPath.Count - 1; i >= 0 && j >= 0; i--, j--)
            {
                //父节点不相同
                if (leftNodeFullPath[i] != rightNodeFullPath[j])
                {
                    break;
                }
            }
            //左节点路径已比对完，说明左节点是右节点本身或其祖先
            if (i < 0)
            {
                //右节点路径未比对完则左节点在前，否则两节点相同
                if (j >= 0)
                    return -1;
                else
                    return 0;
            }
            else
            {
                if (j < 0)
                    return 1;
                else
                    return leftNodeFullPath[i].Index.CompareTo(rightNodeFullPath[j].Index);
            }
        }
        private static List<TreeNode> GetParent(TreeNode n)
        {
            List<TreeNode> parentSet = new List<TreeNode>();
            while (n != null)
            {
                parentSet.Add(n);
                n = n.Parent;
            }
            return parentSet;
        }


        protected override void doOnMouseClick(object sender, MouseEventArgs e)
        {
            // When someone listens for double clicks, the base single-click handling is skipped
            // entirely.
            if (m_TreeNodeDblclkEvent == null)
            {
                base.doOnMouseClick(sender, e);
                return;
            }
        }
    }
}
