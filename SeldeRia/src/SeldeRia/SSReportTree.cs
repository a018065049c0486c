/*
 * Shows a catalog of folders and common reports in a WinForms TreeView, with data fetched through
 * a CatalogService. initTree clears the view and builds the top levels from the root elements;
 * nodes that arrive with their children are marked as fetched. Other folders are filled on demand
 * by initChildren, either from _cache when FilterEmptyFolder is set or from the service. Every
 * node is built by AddTreeNode, which gives unloaded folders a placeholder child. Context-menu
 * commands and double-clicks act on the selected node by opening dialogs, raising events or
 * navigating, so initTree or Init must run first to create catalogService.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SeldeRia.Helper;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using WordAddInBase.Tree;

namespace SeldeRia
{
    public class SSReportTree : CatalogTree
    {
        /// <summary>
        /// These are the report leaf types. The constructor copies them into filterTypes, so
        /// changing this public array only affects trees constructed afterwards.
        /// </summary>
        public static CatalogElementType[] DatasetTypes = { CatalogElementType.COMMON_REPORT };
        
        /// <summary>
        /// While any handler is attached, a double-click goes only to that handler and skips the
        /// default open, and doOnMouseClick no longer calls the base click handling.
        /// </summary>
        public event TreeNodeDblclkEventHandler TreeNodeDblclkEvent;
        
        /// <summary>
        /// Raised by the OPEN menu command, and by a double-click on a COMMON_REPORT node when no
        /// TreeNodeDblclkEvent handler is attached.
        /// </summary>
        public event EventHandler<AsyncTreeNodeEventArgs> OpenReportEvent;


        /// <summary>
        /// Read only by initChildren when FilterEmptyFolder is true, where entries are looked up by
        /// node id.
        /// </summary>
        private TreeNodeCache _cache = new TreeNodeCache();
        /// <summary>
        /// Stays null until initTree or Init runs; initChildren and the NEW_FOLDER dialog depend on
        /// it.
        /// </summary>
        private Talsarix.WebClient.Http.CatalogService catalogService = null;

        private Thread _thread;

        /// <summary>
        /// Chooses where initChildren gets children from: false uses the catalog service, true uses
        /// _cache.
        /// </summary>
        public bool FilterEmptyFolder { get; set; }

        /// <summary>
        /// Sets filterTypes to FOLDER_COMMON, then DatasetTypes, then FOLDER_ALL, which is three
        /// entries with the default DatasetTypes.
        /// </summary>
        public SSReportTree(TreeView treeView) : base(treeView)
        {
            FilterEmptyFolder = false;
            var types = new List<CatalogElementType>();
            types.Add(CatalogElementType.FOLDER_COMMON);
            types.AddRange(DatasetTypes);
            types.Add(CatalogElementType.FOLDER_ALL);
            filterTypes = types.ToArray();
        }

        #region 方法
        public override void initTree(AddinWebConnect status, object[] args)
        {
            // The base call comes first because the service below is created from addInStatus.
            base.initTree(status, args);

            treeView.Nodes.Clear();
            catalogService = new CatalogService(addInStatus);
            // BeginUpdate/EndUpdate hold off repainting while the whole initial tree is added.
            treeView.BeginUpdate();
            FillChild(catalogService.getRootElements(), treeView.Nodes);
            treeView.EndUpdate();
        }

        /// <summary>
        /// Recursive. Nodes are added without a placeholder; a node whose data came with children
        /// gets them at once and is marked fetched, so initChildren will not reload it. A folder
        /// that has children on the server but arrived with none stays unfetched and loads on
        /// demand.
        /// </summary>
        private void FillChild(List<TreeData> list, TreeNodeCollection nodes)
        {
            foreach (var data in list)
            {
                var node = AddTreeNode(data.Node, nodes, false);
                if (data.Children != null && data.Children.Count > 0)
                {
                    node.hasFetch = true;
                    FillChild(data.Children, node.Nodes);
                }
            }
        }

        /// <summary>
        /// Does the same setup as initTree but adds no nodes, leaving the view to be filled by
        /// callers such as AddTree.
        /// </summary>
        public void Init(AddinWebConnect status)
        {
            base.initTree(status, null);
            catalogService = new CatalogService(addInStatus);
        }

        /// <summary>
        /// Adds the items in a fixed order; resetTreeContextMenu decides which are visible for the
        /// clicked node.
        /// </summary>
        protected override void initTreeContextMenu()
        {
            contextMenuStrip.Items.Add(createMenuItem(
                TreeContextMenuCommand.REFRESH,
                SeldaRa.SSReportTree_Refresh_Caption,
                SeldaRa.SSReportTree_Refresh_Tip));
            contextMenuStrip.Items.Add(createMenuItem(
                TreeContextMenuCommand.NEW_FOLDER,
                SeldaRa.SSReportTree_NewDir_Caption,
                SeldaRa.SSReportTree_NewDir_Tip));
            contextMenuStrip.Items.Add(createMenuItem(
                TreeContextMenuCommand.OPEN,
                SeldaRa.Resource_SSReportTree_Open_Caption,
                SeldaRa.Resource_SSReportTree_Open_Tip));
            contextMenuStrip.Items.Add(createMenuItem(
                TreeContextMenuCommand.BROWSE,
                SeldaRa.Resource_SSReportTree_Browse_Caption,
                SeldaRa.Resource_SSReportTree_Browse_Tip));
            contextMenuStrip.Items.Add(createMenuItem(
                TreeContextMenuCommand.DELETE,
                SeldaRa.SSReportTree_Delete_Caption,
                SeldaRa.SSReportTree_Delete_Tip));
            contextMenuStrip.Items.Add(createMenuItem(
                TreeContextMenuCommand.MACROEDIT,
                SeldaRa.SSReportTree_MacroEdit_Caption,
                SeldaRa.SSReportTree_MacroEdit_Tip));
            contextMenuStrip.Items.Add(createMenuItem(
               TreeContextMenuCommand.PROPERTY,
               SeldaRa.Property,
               SeldaRa.Property));
        }

        protected override void doOnItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            base.doOnItemClicked(sender, e);

            string itemName = e.ClickedItem.Name;
            contextMenuStrip.Close();

            // The "as" casts yield null when the selection is not an AsyncTreeNode.
            AsyncTreeNode node = null;
            // 兼容mold设计那边自己搞的多选
            if (treeView is MWControlSuite.MWTreeView)
            {
                node = (treeView as MWControlSuite.MWTreeView).SelNode as AsyncTreeNode;
            }
            else
            {
                node = treeView.SelectedNode as AsyncTreeNode;
            }

            // Enum.Parse throws unless the item's Name is a TreeContextMenuCommand member name.
            // PROPERTY has no case below, so only the base handler ran for it.
            TreeContextMenuCommand command = (TreeContextMenuCommand)Enum.Parse(typeof(TreeContextMenuCommand), itemName);
            switch (command)
            {
                case TreeContextMenuCommand.REFRESH://刷新
                    // Only nodes flagged hasChild are refreshed. Clearing hasFetch gets
                    // initChildren past its early return, so it clears and reloads the children.
                    if (node.hasChild)
                    {
                        node.hasFetch = false;
                        initChildren(node);
                    }
                    break;

                case TreeContextMenuCommand.DELETE://删除
                    // These two special ids are refused with a message before the delete dialog is
                    // shown.
                    if (node.NodeId == "DEFAULT_TREENODE")
                    {
                        MessageBox.Show(SeldaRa.SSReportTree_ROOT_DELETE_TIP, StringResource.SystemTip);
                        return;
                    }
                    else if (node.NodeId == "SELF_ADMIN")
                    {
                        MessageBox.Show(SeldaRa.SSReportTree_SELF_DELETE_TIP_, StringResource.SystemTip);
                        return;
                    }
                    DeleteTipForm.ShowDeleteDlg(addInStatus, node);
                    break;

                case TreeContextMenuCommand.NEW_FOLDER://新建文件夹
                    using (var dlg = new MakeFolderForm(true) { ParentNode = node, CatalogService = catalogService })
                    {
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            // The new folder appears at once, and because hasFetch is now false,
                            // the next initChildren call clears and reloads this node's children
                            // from their source.
                            node.hasFetch= false;
                            AddTreeNode(dlg.FolderElement, node.Nodes, false);
                        }
                    }
                    break;

                case TreeContextMenuCommand.OPEN://打开报表以及驾驶舱
                    if (OpenReportEvent != null)
                        OpenReportEvent(this, new AsyncTreeNodeEventArgs { Node = node });
                    break;

                case TreeContextMenuCommand.BROWSE://浏览报表以及驾驶舱
                    // Navigation is keyed only by the node id.
                    ExcelAddin.ThisAddin.NavigateResource(node.NodeId, null);
                    break;

                case TreeContextMenuCommand.MACROEDIT:
                    // Opens the macro editor page with the node id passed as the id query value.
                    ExcelAddin.ThisAddin.NavigateUrl(string.Format("/vision/macroide.jsp?id={0}&notNeedLogon=true&isEditable=true", node.NodeId), null);
                    break;
            }
        }

        protected override void doOnMouseUp(object sender, MouseEventArgs e)
        {
            if (!isDragging)
                return;

            // We're done with dragging
            isDragging = false; 
        }

        bool isDragging;

        /// <summary>
        /// An attached TreeNodeDblclkEvent handler takes over completely. Otherwise only
        /// COMMON_REPORT nodes raise OpenReportEvent, and folders are left to the TreeView's
        /// default behaviour.
        /// </summary>
        protected override void doOnNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            AsyncTreeNode node = ((AsyncTreeNode)e.Node);
            if (TreeNodeDblclkEvent != null)
            {
                TreeNodeDblclkEvent(this, node);
                return;
            }

            if (!node.IsType(CatalogElementType.COMMON_REPORT)) return;
            // 双击打开报表和驾驶舱报表
            if (OpenReportEvent != null)
                OpenReportEvent(this, new AsyncTreeNodeEventArgs { Node = node });
        }
        /// <summary>
        /// Clear removes existing children, including the "temp" placeholder. On the cache path, a
        /// missing entry adds nothing but still marks the node fetched. On the service path, a null
        /// result returns before hasFetch is set, so the next call tries again.
        /// </summary>
        protected override void initChildren(AsyncTreeNode node)
        {
            if (node.hasFetch) return;
            if (FilterEmptyFolder)
            {
                node.Nodes.Clear();
                var n = _cache.Find(node.NodeId);
                if (n != null)
                {
                    FillChild(n.Children, node.Nodes);
                }
            }
            else
            {
                node.Nodes.Clear();
                var eles = catalogService.getChildElements(node.NodeId);
                if (eles == null) return;
                FillChild(eles, node.Nodes);
            }
            node.hasFetch = true;
        }
        /// <summary>
        /// 添加二级树
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="nodes"></param>
        public void AddTree(ICatalogElement[] elements, TreeNodeCollection nodes)
        {
            // elements is a path from top level to leaf, and nothing is added unless the last
            // element passes isTypeMatch.
            if (!isTypeMatch(elements[elements.Length-1])) return;
            
            // Walks one level at a time, reusing a child with the same id or else creating,
            // fetching-marking and expanding it, then descending. For path [A, B, R] with only A
            // present, A is reused and B is created under A, then R under B. Created nodes are
            // marked fetched, so their other children will not load until a REFRESH resets the
            // flag.
            for (int i = 0; i < elements.Length; i++)
            {
                int j = 0;
                AsyncTreeNode node = null;
                for (; j < nodes.Count; j++)
                {
                    node = nodes[j] as AsyncTreeNode;
                    if (node.NodeId == elements[i].id) break;
                }
                if (j == nodes.Count)
                {
                    node = AddTreeNode(elements[i], nodes, false);
                    node.hasFetch = true;
                    node.Expand();
                }
                nodes = node.Nodes;
            }
        }

        /// <summary>
        /// Skips elements that fail isTypeMatch. It passes delay = true so folders get a
        /// placeholder and load lazily.
        /// </summary>
        private void FillChild(ICatalogElement[] elements, TreeNodeCollection nodes)
        {
            foreach (var e in elements)
            {
                if (isTypeMatch(e)) AddTreeNode(e, nodes, true);
            }
        }

        /// <summary>
        /// Single place where nodes are built. A folder with hasChild stays unfetched; anything
        /// else, whether a report or an empty folder, is marked fetched and gets its image key from
        /// NodeType. The node is appended to nodes and also returned.
        /// </summary>
        private AsyncTreeNode AddTreeNode(ICatalogElement element, TreeNodeCollection nodes, bool delay)
        {
            int imageIndex = getImageIndex(element);

            var node = new AsyncTreeNode(element.alias, imageIndex, imageIndex);
            node.hasChild = element.hasChild;
            node.NodeId = element.id;
            node.NodeType = element.type;
            node.NodeName = element.name;
            node.NodeAlias = element.alias;

            if (element.hasChild &&
                (node.IsType(CatalogElementType.FOLDER_COMMON) ||
                 node.IsType(CatalogElementType.FOLDER_ALL)))
            {
                if (delay)
                    node.Nodes.Add(new AsyncTreeNode("temp"));
            }
            else
            {
                node.hasFetch = true;

                node.ImageKey = node.SelectedImageKey = node.NodeType;
                // The image index is worked out again from the node, after the one taken from the
                // element in the constructor.
                node.ImageIndex = node.SelectedImageIndex = getImageIndex(node);
            }
            if (node != null) nodes.Add(node);
            return node;
        }
        #endregion

        #region HANDLERS

        protected override void resetTreeContextMenu(TreeNode node)
        {
            // The base call runs first; afterwards items are only switched on. DELETE and PROPERTY
            // keep whatever state the base leaves.
            base.resetTreeContextMenu(node);

            // The cast throws InvalidCastException when the node is not an AsyncTreeNode.
            AsyncTreeNode n = (AsyncTreeNode)node;
            if (!n.IsType(CatalogElementType.COMMON_REPORT))
            {
                setContextMenuItemVisible(TreeContextMenuCommand.REFRESH, true);
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_FOLDER, true);
            }
            if (n.IsType(CatalogElementType.COMMON_REPORT))
            {
                setContextMenuItemVisible(TreeContextMenuCommand.OPEN, true);

                setContextMenuItemVisible(TreeContextMenuCommand.BROWSE, true);
                // BROWSE is shown for every report, but enabled only when IsReportOpen(n) holds
                // and the license grants a function named "BROWSE".
                setContextMenuItemEnable(TreeContextMenuCommand.BROWSE,
                    ExcelAddin.ThisAddin.IsReportOpen(n) &&
                    LicenseHelper.HasFunction(
                            TreeContextMenuCommand.BROWSE.ToString()));
                setContextMenuItemVisible(TreeContextMenuCommand.MACROEDIT, true);
            }
        }

        protected override void doOnMouseDown(object sender, MouseEventArgs e)
        {
            // Any open context menu is closed on every press before the click is handled.
            treeView.ContextMenuStrip.Close();
            if (e.Button == MouseButtons.Left)
            {
                clickPt = e.Location;
                if (treeView is MWControlSuite.MWTreeView)
                {
                    MWControlSuite.MWTreeView tree = treeView as MWControlSuite.MWTreeView;
                    TreeNode clickedNode = tree.GetNodeAt(e.X, e.Y);
                    // A plain click on a node that is not yet selected replaces the
                    // multi-selection. Shift or Control, when allowed, fall into the empty
                    // branches and leave selection to the control. Clicking a node that is already
                    // selected keeps the current selection.
                    if(clickedNode!=null && !tree.IsTreeNodeSelected(clickedNode))
                    {
                        if(tree.AllowMouseModKeyShift && ((Control.ModifierKeys & Keys.Shift)==Keys.Shift))
                        {
                        }
                        else if (tree.AllowMouseModKeyControl && ((Control.ModifierKeys & Keys.Control) == Keys.Control))
                        {
                        }
                        else
                        {
                            tree.ClearSelNodes();
                            tree.SelectNode(clickedNode, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 比较AsyncTreeNode的优先级，左侧节点优先级高时返回负整数，同级时返回0，否则返回正整数
        /// </summary>
        /// <param name="leftNode">左侧节点</param>
        /// <param name="rightNode">右侧节点</param>
        /// <returns>比较结果</returns>
        private static int CompareTreeNode(AsyncTreeNode leftNode, AsyncTreeNode rightNode)
        {
            // Both lists run leaf first, so the walk below starts at their ends, which are the
            // roots, and moves down while the nodes are the same references.
            List<TreeNode> leftParents = GetParent(leftNode);
            List<TreeNode> rightParents = GetParent(rightNode);

            //从根节点开始寻找第一个不同节点
            int leftIndex = leftParents.Count - 1;
            int rightIndex = rightParents.Count - 1;
            while (leftIndex >= 0 && rightIndex >= 0)
            {
                if (leftParents[leftIndex] != rightParents[rightIndex])
                {
                    break;
                }
                leftIndex--;
                rightIndex--;
            }

            // leftIndex < 0 means the left path ran out first, so left is an ancestor of right (-1) or
            // the same node (0). For example a root (path length 1) against its child (length 2)
            // returns -1.
            if (leftIndex < 0)
            {
                if (rightIndex >= 0)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            else if (rightIndex < 0)
            {
                return 1;
            }

            //对比Index得到优先级
            return leftParents[leftIndex].Index.CompareTo(rightParents[rightIndex].Index);
        }

        /// <summary>
        /// 得到目标节点及其所有父节点的列表
        /// </summary>
        /// <param name="n">目标节点</param>
        /// <returns>节点列表</returns>
        private static List<TreeNode> GetParent(TreeNode n)
        {
            // Returns the node itself followed by its ancestors up to the root, or an empty list
            // for null.
            List<TreeNode> parent = new List<TreeNode>();
            for (; n != null; n = n.Parent)
            {
                parent.Add(n);
            }

            return parent;
        }

        protected override void doOnMouseClick(object sender, MouseEventArgs e)
        {
            // Base click handling is skipped whenever an external double-click handler is
            // attached.
            if (TreeNodeDblclkEvent == null)
                base.doOnMouseClick(sender, e);
        }

        /// <summary>
        /// Set to the location of the last left-button press, in tree client coordinates.
        /// </summary>
        Point clickPt;

        protected override void doOnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
        }

        #endregion
    }
}
