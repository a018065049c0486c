/*
 * Wraps a WinForms TreeView as a catalog tree: it attaches one context menu, routes the tree's and
 * the menu's events to virtual hooks that subclasses override, and keeps the menu's items hidden
 * until a right-click decides which to show. Child nodes load lazily through initChildren, and
 * callers clear AsyncTreeNode.hasFetch whenever they want a reload. The tree can be written to XML
 * and rebuilt from it, refreshed while keeping its expanded nodes and selection, and searched by
 * id through a path that CatalogService returns. Node icons come through the AddinWebConnect given
 * to initTree and are cached in the tree's ImageList, so initTree must run before anything that
 * uses the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SeldeRia;
using SeldeRia.Tree;
using Talsarix.WebClient.Http;
using System.Xml;
using Talsarix.WebClient;
using System.Drawing;
using System.IO;
using SeldeRia.Helper;

namespace WordAddInBase.Tree
{
    /// <summary>
    /// Base for concrete catalog trees: most handlers here are empty virtual hooks, and
    /// initChildren and initTreeContextMenu do nothing until a subclass overrides them.
    /// </summary>
    public class CatalogTree
    {
        //添加数据树属性
        public CatalogElementType[] FilterTypes
        {
            // Read-only view of filterTypes; when it is null, isTypeMatch falls back to denyTypes.
            get { return filterTypes; }
        }

        /// <summary>
        /// Connection set by initTree; getImageFromServer, getImageIndex and SelectNode read it
        /// without a null check.
        /// </summary>
        protected AddinWebConnect addInStatus = null;

        protected TreeView treeView = null;
        protected ContextMenuStrip contextMenuStrip = null;

        /// <summary>
        /// Blacklist that isTypeMatch consults only when the active whitelist (filterTypes or
        /// ChooseResourceFormTypes) is null.
        /// </summary>
        protected CatalogElementType[] denyTypes = new CatalogElementType[]
            {
                CatalogElementType.Catalog
            };

        //仪表板应用文档中选择图元的时候不能选择文件夹
        protected CatalogElementType[] filterTypes = null;
        /// <summary>
        /// Whitelist that replaces filterTypes in isTypeMatch while isChooseResourceForm is true.
        /// </summary>
        public CatalogElementType[] ChooseResourceFormTypes = null;
        public bool isChooseResourceForm = false;
        public bool isChooseDataSetFrom = false;
        public bool isFilterEmptyCatalog = false;

        public CatalogTree(TreeView treeView)
        {
            this.treeView = treeView;
            // The menu is assigned to the tree below, so WinForms opens it on a right-click
            // without any extra code here.
            contextMenuStrip = new ContextMenuStrip(new System.ComponentModel.Container());
            contextMenuStrip.Opened += ContextMenuStrip_Opened;

            this.treeView.ContextMenuStrip = contextMenuStrip;

            // Order matters: the subclass hook adds the menu items, every item is then hidden, and
            // only doOnPopupMenu, through resetTreeContextMenu, makes the relevant ones visible
            // again. These virtual calls run before a subclass constructor body, so overrides must
            // not depend on fields that body sets.
            initTreeContextMenu();
            clearTreeContextMenu();
            addEventHandler();

            //防止高分屏设置避免部分node无法触发鼠标事件
            if (this.treeView.ItemHeight < 20)
            {
                this.treeView.ItemHeight = 20;
            }
        }

        /// <summary>
        /// 右键菜单 支持分隔符隐藏
        /// </summary>
        private void ContextMenuStrip_Opened(object sender, EventArgs e)
        {
            // Tracks the last visible item only, so a separator counts as a duplicate even when
            // hidden items lie between it and the previous separator. Example: [A, Sep, (hidden
            // B), Sep, C] hides the second Sep.
            ToolStripItem previousItem = null;
            for (int i = 0;i < contextMenuStrip.Items.Count; i++)
            {
                ToolStripItem currentItem = contextMenuStrip.Items[i];
                if (!currentItem.Visible) continue;
                if (currentItem is ToolStripSeparator && previousItem != null && previousItem is ToolStripSeparator)
                {
                    currentItem.Visible = false;
                    continue;
                }
                previousItem = currentItem;
            }
                 
        }

        /// <summary>
        /// 新增树节点
        /// </summary>
        /// <param name="node"></param>
        public void addNodeToRoot(AsyncTreeNode node)
        {
            treeView.Nodes.Add(node);
        }
        /// <summary>
        /// 将树文件转换成xml文件
        /// </summary>
        /// <param name="rootName"></param>
        /// <returns></returns>
        public string changeTreeToXML(string rootName)
        {
            // Unlike ToXml, this adds an XML declaration, uses the caller's root element name and
            // returns the markup as a string. rootName must be a valid XML name, or CreateElement
            // throws.
            XmlDocument xDoc = new XmlDocument();
            XmlNode xDecNode = xDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            xDoc.AppendChild(xDecNode);

            XmlElement xRootNode = xDoc.CreateElement("", rootName, "");
            xDoc.AppendChild(xRootNode);

            treeNode2Xml(treeView.Nodes, xRootNode);

            return xDoc.InnerXml;
        }
        /// <summary>
        /// 清除树
        /// </summary>
        public void clearAllNodes()
        {
            treeView.Nodes.Clear();
        }

        /// <summary>
        /// Works in two passes over the root nodes. The first reloads every fetched branch and
        /// records the ids of the expanded ones. The second expands those ids again and reselects
        /// the node that was selected before. Matching is by NodeId, not by node reference, so this
        /// still works if the reload rebuilds the children.
        /// </summary>
        public void RefreshCurrentNode()
        {
            AsyncTreeNode node = null;
            // MWTreeView exposes its selection as SelNode. Other trees use the standard
            // SelectedNode.
            if (treeView is MWControlSuite.MWTreeView)
                node = (AsyncTreeNode)((treeView as MWControlSuite.MWTreeView)).SelNode;
            else
                node = (AsyncTreeNode)treeView.SelectedNode;
            List<string> nodes = new List<string>();
            foreach (AsyncTreeNode subnode in treeView.Nodes)
            {
                if (subnode.hasFetch)
                    RefreshNode(subnode, nodes);
            }
            foreach (AsyncTreeNode subnode in treeView.Nodes)
            {
                if (subnode.hasFetch)
                    ExpandNode(subnode, node, nodes);
            }
        }

        /// <summary>
        /// The node's id is recorded before the recursion, but the node itself is reloaded only
        /// after all of its descendants. Nodes that were never fetched, or that have no children,
        /// are left as they are.
        /// </summary>
        private void RefreshNode(AsyncTreeNode node, List<string> nodes)
        {
            if (node.hasFetch && node.hasChild)
            {
                if (node.IsExpanded)
                {
                    nodes.Add(node.NodeId);
                }
                for (AsyncTreeNode subNode = (AsyncTreeNode)node.FirstNode; subNode != null; subNode = (AsyncTreeNode)subNode.NextNode)
                {
                    RefreshNode(subNode, nodes);
                }
                // Clearing hasFetch before initChildren is the signal used throughout this class
                // to force a fresh load of a node's children.
                node.hasFetch = false;
                this.initChildren(node);   //展开节点及初始化节点的子节点
            }
        }

        /// <summary>
        /// Walks the whole subtree, expanding nodes whose ids were recorded and selecting the one
        /// whose id matches currentNode.
        /// </summary>
        private void ExpandNode(AsyncTreeNode node, AsyncTreeNode currentNode, List<string> nodes)
        {
            if (nodes.Contains(node.NodeId))
            {
                node.Expand();
            }
            if (currentNode != null && node.NodeId == currentNode.NodeId)
            {
                // MWTreeView is selected and scrolled through its own API. A plain TreeView gets
                // SelectedNode and keyboard focus instead.
                if (treeView is MWControlSuite.MWTreeView)
                {
                    (treeView as MWControlSuite.MWTreeView).SelectNode(node, true);
                    (treeView as MWControlSuite.MWTreeView).ScrollToSelNode = true;
                }
                else
                {
                    treeView.SelectedNode = node;
                    treeView.Focus();
                }
            }
            if (node.hasChild)
            {
                for (AsyncTreeNode subNode = (AsyncTreeNode)node.FirstNode; subNode != null; subNode = (AsyncTreeNode)subNode.NextNode)
                {
                    ExpandNode(subNode, currentNode, nodes);
                }
            }
        }

        /// <summary>
        /// 初始化树结构
        /// </summary>
        public void FromXml(XmlDocument doc)
        {
            if (doc != null)
            {
                // BeginUpdate and EndUpdate stop the control from repainting while the nodes are
                // added in bulk.
                treeView.BeginUpdate();
                treeView.Nodes.Clear();
                // The document element itself, for example the <Tree> that ToXml writes, becomes
                // no node: its children become the roots.
                xmlNode2TreeNode(doc.DocumentElement.ChildNodes, treeView.Nodes);
                treeView.EndUpdate();
            }
            else
            {
                // A null document only empties the tree.
                treeView.Nodes.Clear();
            }
        }

        /// <summary>
        /// 获得树的第一层子节点
        /// </summary>
        /// <returns></returns>
        public List<AsyncTreeNode> getRootChildren()
        {
            // Returns a new list, so callers can change it without touching the tree. Each cast
            // throws if a root node is not an AsyncTreeNode.
            List<AsyncTreeNode> parList = new List<AsyncTreeNode>();
            for (int i = 0; i < treeView.Nodes.Count; i++)
            {
                AsyncTreeNode node = (AsyncTreeNode)treeView.Nodes[i];
                parList.Add((AsyncTreeNode)treeView.Nodes[i]);
            }
            return parList;
        }
        /// <summary>
        /// 初始化树结构对象
        /// </summary>
        public virtual void initTree(AddinWebConnect status, Object[] args)
        {
            // The base class only stores the connection. args are left for overrides.
            addInStatus = status;
        }

        /// <summary>
        /// Searches only the second level, the direct children of each root, compares bookmarkName
        /// exactly, and stops at the first match. It expands the parent so the selected child is
        /// shown.
        /// </summary>
        public void selectNodeByName(String nodeName)
        {
            foreach (AsyncTreeNode node in treeView.Nodes)
            {
                Boolean findNode = false;
                foreach (AsyncTreeNode child in node.Nodes)
                {
                    if (child.bookmarkName.Equals(nodeName))
                    {
                        node.Expand();
                        this.treeView.SelectedNode = child;
                        findNode = true;
                        break;
                    }
                }
                if (findNode)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 将当前树结构转换成xml文件
        /// </summary>
        public XmlDocument ToXml()
        {
            XmlDocument doc = new XmlDocument();
            // Root element <Tree> with one <Node> per tree node; FromXml reads this format back.
            doc.LoadXml("<Tree></Tree>");
            treeNode2Xml(treeView.Nodes, doc.DocumentElement);
            return doc;
        }

        protected virtual void clearTreeContextMenu()
        {
            // Called from the constructor, before every popup and when the menu closes, so no item
            // stays visible from an earlier node.
            foreach (ToolStripItem item in contextMenuStrip.Items)
                item.Visible = false;
        }

        protected ToolStripItem createMenuItem(TreeContextMenuCommand cmd, String text, String tipText)
        {
            return ContextMenuHelper.createMenuItem(cmd, text, tipText);
        }

        protected ToolStripItem createMenuSeparator(String key)
        {
            return ContextMenuHelper.createMenuSeparator(key);
        }

        protected virtual void doOnAfterSelect(object sender, TreeViewEventArgs e)
        { }

        protected virtual void doOnBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            AsyncTreeNode node = (AsyncTreeNode)e.Node;
            initChildren(node);
        }

        protected virtual void doOnContextMenuClose(object sender, ToolStripDropDownClosedEventArgs e)
        {
            clearTreeContextMenu();
        }

        protected virtual void doOnItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            String itemName = e.ClickedItem.Name;
            // Enum.Parse throws ArgumentException unless the clicked item's Name is exactly a
            // TreeContextMenuCommand member name.
            TreeContextMenuCommand cmd = (TreeContextMenuCommand)Enum.Parse(typeof(TreeContextMenuCommand), itemName);
            AsyncTreeNode node = null;
            if (treeView is MWControlSuite.MWTreeView)
                node = (AsyncTreeNode)(treeView as MWControlSuite.MWTreeView).SelNode;
            else
                node = (AsyncTreeNode)treeView.SelectedNode;
            switch (cmd)
            {
                // The base class handles only PROPERTY; other commands fall through for subclass
                // overrides.
                case TreeContextMenuCommand.PROPERTY:
                    if (node != null)
                    {
                        TreeNodePropertyForm form = new TreeNodePropertyForm(node);
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            // After OK the alias becomes the node text and the children are
                            // dropped. They are loaded again only if the node is not marked as a
                            // leaf, or if its type is INSIGHT or COMBINED_QUERY. Otherwise the
                            // node stays empty.
                            node.Text = form.textBoxAlias.Text;
                            node.Nodes.Clear();
                            if (!form.checkBoxLeaf.Checked || node.NodeType == "INSIGHT" || node.NodeType == "COMBINED_QUERY")
                            {
                                if (node.IsExpanded)
                                {
                                    node.hasFetch = false;
                                    this.initChildren(node);   //展开节点及初始化节点的子节点
                                }
                                else
                                {
                                    node.hasFetch = false;
                                    // The placeholder makes the tree draw an expand box. Expanding
                                    // then fires BeforeExpand, and doOnBeforeExpand calls
                                    // initChildren with hasFetch already false.
                                    node.Nodes.Add(new AsyncTreeNode("temp")); //添加子节点，显示为+号
                                }
                            }
                        }
                    }
                    break;
            }
        }

        protected virtual void doOnItemDrag(object sender, ItemDragEventArgs e)
        { }

        protected virtual void doOnMouseClick(object sender, MouseEventArgs e)
        {
            // Only the right button opens the popup logic. Left clicks go to the node click hooks.
            if (e.Button == MouseButtons.Right) doOnPopupMenu(sender, e);
        }

        protected virtual void doOnMouseDown(object sender, MouseEventArgs e)
        { }

        protected virtual void doOnMouseMove(object sender, MouseEventArgs e)
        { }

        protected virtual void doOnMouseUp(object sender, MouseEventArgs e)
        { }

        protected virtual void doOnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        { }

        protected virtual void doOnNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        protected virtual void doOnPopupMenu(object sender, MouseEventArgs e)
        {
            // Everything is hidden first, so a right-click on empty space leaves the menu with no
            // visible items.
            clearTreeContextMenu();
            Point pt = new Point(e.X, e.Y);
            TreeNode node = treeView.GetNodeAt(pt);
            if (node == null) return;

            // The clicked node is made the selection, because doOnItemClicked and the subclass
            // handlers read the selection, not the click point. MWTreeView's multi-selection is
            // cleared first so only this node stays selected.
            if (treeView is MWControlSuite.MWTreeView)
            {
                MWControlSuite.MWTreeView tree = treeView as MWControlSuite.MWTreeView;
                tree.ClearSelNodes();
                tree.SelectNode(node, true);
            }
            else
            {
                treeView.SelectedNode = node;
            }
            resetTreeContextMenu(node);
        }

        protected ToolStripItem getContextMenuItemByKey(String key)
        {
            // IndexOfKey matches the item's Name. A missing key gives null, which makes the set
            // and get helpers below do nothing.
            int index = contextMenuStrip.Items.IndexOfKey(key);
            if (index >= 0) return contextMenuStrip.Items[index];
            return null;
        }

        protected Image getImageFromServer(String imagePath)
        {
            // The URL is the server URL with imagePath appended directly, so imagePath must carry
            // any separator the server needs.
            String baseURL = this.addInStatus.getServerInfo().serverURL;
            MemoryStream ms = new MemoryStream();
            Image image = null;
            try
            {
                RemoteInvoker.getBOFResource(baseURL + imagePath, ms, null);
                ms.Position = 0;
                // The image is copied into a new Bitmap, so it no longer depends on the memory
                // stream that finally closes. Any download or decode error leaves image null.
                using (Image src = Image.FromStream(ms))
                {
                    image = new Bitmap(src);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                ms.Close();
            }
            return image;
        }

        protected int getImageIndex(ICatalogElement node)
        {
            //上传图片至服务器作为目录树节点显示
            //无法应用imagelist存储，带png扩展名的srcKey无法添加到ImageList集合，只能不带png扩展名
            if (!String.IsNullOrEmpty(node.customImage))
            {
                String imagePath = node.customImage;
                String srcKey = imagePath;
                // Only a lowercase ".png" suffix is stripped. Example: "icons/report.png" is
                // cached under "icons/report", while the full path is still sent to the server.
                if (imagePath.EndsWith(".png"))
                {
                    srcKey = imagePath.Substring(0, imagePath.Length - ".png".Length);
                }
                int imageIndex = treeView.ImageList.Images.IndexOfKey(srcKey);
                if (imageIndex < 0)
                {
                    // The second argument is false for a custom image path, whereas
                    // getImageIndex(String) passes true for a type name. Images are fetched once
                    // per key and then served from the ImageList.
                    Image image = addInStatus.GetCatalogTeeNodeImage(imagePath, false);
                    // -1 means no image; nothing is cached, so the next call asks the server
                    // again.
                    if (image == null) return -1;
                    treeView.ImageList.Images.Add(srcKey, image);
                    imageIndex = treeView.ImageList.Images.IndexOfKey(srcKey);
                }
                return imageIndex;
            }
            // Without a custom image, the icon is chosen by the element's type name.
            return getImageIndex((node).type);
        }

        protected int getImageIndex(AsyncTreeNode node)
        {
            // An index already set on the node wins over the type lookup.
            if (node.ImageIndex >= 0) return node.ImageIndex;
            return getImageIndex(node.NodeType);
        }

        protected int getImageIndex(String nodeType)
        {
            // Type names are used directly as ImageList keys. treeView.ImageList must be assigned
            // before any of these lookups.
            int imageIndex = treeView.ImageList.Images.IndexOfKey(nodeType);
            if (imageIndex < 0)
            {
                Image image = addInStatus.GetCatalogTeeNodeImage(nodeType, true);
                if (image == null) return -1;
                treeView.ImageList.Images.Add(nodeType, image);
                imageIndex = treeView.ImageList.Images.IndexOfKey(nodeType);
            }
            return imageIndex;
        }

        /// <summary>
        /// Hook for subclasses to load a node's children. Callers in this class clear hasFetch
        /// first when they want a reload rather than a cached result.
        /// </summary>
        protected virtual void initChildren(AsyncTreeNode node)
        {
        }

        protected virtual void initTreeContextMenu()
        { }

        protected virtual Boolean isTypeMatch(ICatalogElement node)
        {
            if (node == null) return false;
            // In choose-resource mode, ChooseResourceFormTypes replaces filterTypes even when it
            // is null, and then the blacklist applies.
            CatalogElementType[] typeArr = isChooseResourceForm ? ChooseResourceFormTypes : filterTypes;
            if (isChooseResourceForm)
            {
                if (ReportHelper.GetReportId(ExcelAddin.ThisAddin.ActiveWorkbook) == node.id)//兼容FileProperty映射不到.net属性的情形
                {
                    return false;
                }
            }
            // With a whitelist, the match is by enum name against the element's type string.
            // Example: typeArr {Catalog} accepts type "Catalog" and rejects every other type.
            if (typeArr != null)
            {
                foreach (CatalogElementType type in typeArr)
                {
                    if (type.ToString() == node.type) return true;
                }
                return false;
            }
            else if (denyTypes != null)
            {
                foreach (CatalogElementType type in denyTypes)
                {
                    if (type.ToString() == node.type) return false;
                }
                return true;
            }
            return true;
        }

        protected virtual void resetTreeContextMenu(TreeNode node)
        {
            AsyncTreeNode aNode = null;
            // Nodes that are not AsyncTreeNode get no items, so the menu opens empty for them.
            if (node is AsyncTreeNode)
            {
                aNode = (AsyncTreeNode)node;
                //默认、个人目录不能被删除
                if (aNode.NodeId == "DEFAULT_TREENODE" || aNode.NodeId == "SELF_ADMIN")
                    setContextMenuItemVisible(TreeContextMenuCommand.DELETE, false);
                else
                    setContextMenuItemVisible(TreeContextMenuCommand.DELETE, true);
                // PROPERTY is shown for every AsyncTreeNode. Subclasses add their own commands on
                // top of this.
                setContextMenuItemVisible(TreeContextMenuCommand.PROPERTY, true);
            }
        }

        protected void ReviewReport(String nodeId)
        {
        }

        protected void setContextMenuItemImage(TreeContextMenuCommand cmd, Image image)
        {
            // Menu items are looked up by the enum member name, so each item's Name must equal it.
            ToolStripItem item = getContextMenuItemByKey(cmd.ToString());
            if (item != null) item.Image = image;
        }

        protected void setContextMenuItemVisible(TreeContextMenuCommand cmd, Boolean visible)
        {
            setContextMenuItemVisible(cmd.ToString(), visible);
        }

        protected Boolean getContextMenuItemVisible(TreeContextMenuCommand cmd)
        {
            // ToolStripItem.Visible also reports false while the menu itself is not shown, so this
            // reads true only for an item displayed in an open menu.
            ToolStripItem item = getContextMenuItemByKey(cmd.ToString());
            return item != null && item.Visible;
        }

        protected void setContextMenuItemVisible(String key, Boolean visible)
        {
            ToolStripItem item = getContextMenuItemByKey(key);
            if (item != null) item.Visible = visible;
        }

        protected void setContextMenuItemEnable(TreeContextMenuCommand cmd, Boolean enable)
        {
            setContextMenuItemEnable(cmd.ToString(), enable);
        }

        protected void setContextMenuItemEnable(String key, Boolean enable)
        {
            ToolStripItem item = getContextMenuItemByKey(key);
            if (item != null) item.Enabled = enable;
        }

        /// <summary>
        /// 将xml转换成树结构
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <param name="treeNode"></param>
        protected virtual void xmlNode2TreeNode(XmlNodeList xmlNode, TreeNodeCollection treeNode)
        {
            // Keeps the single-argument overload for callers, passing false for showCheckBox.
            xmlNode2TreeNode(xmlNode, treeNode, false);
        }

        protected virtual void xmlNode2TreeNode(XmlNodeList xmlNode, TreeNodeCollection nodes, Boolean showCheckBox)
        {
            foreach (XmlNode node in xmlNode)
            {
                // Text, comments and other non-element nodes are skipped.
                if (node.NodeType == XmlNodeType.Element)
                {
                    AsyncTreeNode treeNode = new AsyncTreeNode();
                    // ReadFromXml fills the node from the element. Descendants are built before
                    // the node is added to the collection.
                    treeNode.ReadFromXml((XmlElement)node);
                    if (node.HasChildNodes)
                    {
                        xmlNode2TreeNode(node.ChildNodes, treeNode.Nodes, showCheckBox);
                    }
                    nodes.Add(treeNode);
                }
            }
        }

        //树的一些事件处理
        private void addEventHandler()
        {
            // Every tree event goes to a virtual hook, so subclasses change behaviour by
            // overriding instead of subscribing.
            treeView.MouseMove += new MouseEventHandler(doOnMouseMove);
            treeView.MouseUp += new MouseEventHandler(doOnMouseUp);
            treeView.MouseDown += new MouseEventHandler(doOnMouseDown);
            treeView.MouseClick += new MouseEventHandler(doOnMouseClick);
            treeView.LostFocus += new System.EventHandler(doLostFocus);
            treeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(doOnNodeMouseDoubleClick);
            treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(doOnNodeMouseClick);
            treeView.BeforeExpand += new TreeViewCancelEventHandler(doOnBeforeExpand);
            treeView.AfterSelect += new TreeViewEventHandler(doOnAfterSelect);
            treeView.ItemDrag += new ItemDragEventHandler(doOnItemDrag);
            // The wheel and LostFocus handlers below close the menu when the tree scrolls or loses
            // focus.
            treeView.MouseWheel += TreeView_MouseWheel;

            contextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(doOnItemClicked);
            contextMenuStrip.Closed += new ToolStripDropDownClosedEventHandler(doOnContextMenuClose);
        }

        private void TreeView_MouseWheel(object sender, MouseEventArgs e)
        {
            // Reads the strip through treeView.ContextMenuStrip, which is the one assigned in the
            // constructor unless something replaces it.
            if (treeView.ContextMenuStrip.Visible)
            {
                doLostFocus(sender,e);
            }
        }

        private void doLostFocus(object sender, EventArgs e)
        {
            treeView.ContextMenuStrip.Close();
            
        }

        private void treeNode2Xml(TreeNodeCollection treeNodes, XmlNode xmlNode)
        {
            foreach (TreeNode node in treeNodes)
            {
                // Each node must be an AsyncTreeNode or the cast throws. The "temp" expand
                // placeholders are AsyncTreeNode, so they are written out too.
                AsyncTreeNode aNode = (AsyncTreeNode)node;
                XmlElement xNode = xmlNode.OwnerDocument.CreateElement("Node");
                aNode.WriteToXml(xNode);

                xmlNode.AppendChild(xNode);
                if (node.Nodes.Count > 0)
                {
                    treeNode2Xml(node.Nodes, xNode);
                }
            }
        }

        internal void ClearSelNodes()
        {
            // Only MWTreeView keeps a separate selection set; a plain TreeView is left unchanged.
            if (treeView is MWControlSuite.MWTreeView)
            {
                (treeView as MWControlSuite.MWTreeView).ClearSelNodes();
            }
        }

        internal void Locate(string[] nodeIds)
        {
            // The selection is cleared once, then each id is located in turn.
            ClearSelNodes();
            foreach (string node in nodeIds)
                SelectNode(node);
        }

        internal void Locate(string nodeId)
        {
            // The single-id form also gives the tree keyboard focus after selecting.
            ClearSelNodes();
            SelectNode(nodeId);
            treeView.Focus();
        }

        private void SelectNode(string nodeId)
        {
            CatalogService service = new CatalogService(this.addInStatus);
            // The path must run from the outermost element down to nodeId, because path[start] is
            // looked up among the tree's root nodes. A null path returns with no message.
            ICatalogElement[] path = service.getCatalogElementPath(nodeId);
            if (path == null)
                return;

            TreeNodeCollection nodes = treeView.Nodes;
            AsyncTreeNode pnode = null;
            // start skips the leading path entries named below, so that the first entry searched
            // for is one the tree shows as a root.
            int start = 0;
            bool succ = false;
            if (path.Length > 0)
            {
                if (path[0].id == "DATA_MANAGEMENT" || path[0].id == "ADVANCED_SECURITY")   //系统管理、高级安全
                    start = 1;
            }
            if (path.Length > 1)
            {
                if (path[0].id == "OPERATION_MAINTENANCE_SETTING" && path[1].id == "GLOBAL_RESOURCE_DEFINITION")   //系统管理、费控安全性
                    start = 2;
            }
            // Descends one level per path entry. Intermediate entries are loaded, expanded and
            // become the collection searched next; the last entry is selected and scrolled into
            // view.
            for (int i = start; i < path.Length; i++)
            {
                int count = 0;
                Boolean find = false;
                while (true)
                {
                    find = false;
                    foreach (AsyncTreeNode subnode in nodes)
                    {
                        if (subnode.NodeId == path[i].id)
                        {
                            if (i != path.Length - 1)
                            {
                                initChildren(subnode);    //初始化节点的子节点
                                subnode.Expand();
                                nodes = subnode.Nodes;
                                pnode = subnode;
                            }
                            else
                            {
                                if (treeView is MWControlSuite.MWTreeView)
                                {
                                    MWControlSuite.MWTreeView tree = treeView as MWControlSuite.MWTreeView;
                                    tree.Focus();
                                    tree.SelectNode(subnode, false);
                                }
                                else
                                {
                                    treeView.SelectedNode = subnode;
                                }
                                succ = true;

                                subnode.EnsureVisible();
                            }
                            find = true;
                            break;
                        }
                    }
                    if (find)
                        break;
                    // A miss below the start level gets one retry after reloading the parent; a
                    // second miss, or any miss at the root level, ends the search. pnode is never
                    // null here, because the level above set it. Example: path [A, B], start 0: A
                    // is found and expanded; if B is missing, A is reloaded and searched again
                    // before giving up.
                    count++;
                    if (i > start && count == 1)
                    {
                        pnode.hasFetch = false;
                        initChildren(pnode);
                        nodes = pnode.Nodes;
                    }
                    else
                    {
                        break;
                    }
                }
                if (!find)
                    break;
            }
            // Shown whenever the last entry was not reached, including for an empty path.
            if (!succ)
            {
                MessageBox.Show(SeldaRa.DatasetResourceTree_NoFoundElementNode, SeldaRa.System_Tip);
            }
        }
    }
}
