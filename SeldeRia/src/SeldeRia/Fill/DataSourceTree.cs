/*
 * Shows a WinForms tree of catalog elements fetched from a CatalogService, which users can browse,
 * refresh and drag fields out of. initTree, or Init for embedded use, applies licence rules to the
 * type filters and creates the services; initTree also builds the root level. Deeper levels load
 * lazily: AddTreeNode adds a "temp" placeholder child, and initChildren replaces it on first
 * expansion, either from the service or, when FilterEmptyFolder is set, from TreeNodeCache. Double
 * clicks are forwarded through TreeNodeDblclkEvent. Dragging selected field nodes starts
 * DoDragDrop and then reports the nodes in tree order through dragAndDropEvent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using SeldeRia.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WordAddInBase;
using WordAddInBase.Tree;
using MWControlSuite;

namespace SeldeRia.Fill
{
    public class DataSourceTree : CatalogTree
    {
        public event EventHandler<DragDropArgs> dragAndDropEvent;
        public event TreeNodeDblclkEventHandler TreeNodeDblclkEvent;
        public delegate void GetGridDataEventHandler(object sender, AsyncTreeNode node);
        public delegate void editCalculatorRuleEventHandler(object sender, AsyncTreeNode node);
        public delegate void importEventHandler(object sender, AsyncTreeNode node);
        /// <summary>
        /// Backing field for Log, created on first read of the property.
        /// </summary>
        private static NLog.Logger _logger = null;
        public static NLog.Logger Log
        {
            get
            {
                if (_logger == null)
                {
                    _logger = NLog.LogManager.GetCurrentClassLogger();
                }
                return _logger;
            }
        }
        private Talsarix.WebClient.Http.SpreadsheetReportExtendOptionService spreadsheetReportExtendOptionService;
        private CatalogService catalogService;
        private TreeNodeCache _cache = new TreeNodeCache();

        /// <summary>
        /// Mouse button of the most recent field drag started in doOnMouseMove, so receivers of
        /// dragAndDropEvent can tell a left drag from a middle drag.
        /// </summary>
        public MouseButtons MouseButtonsDie { get; private set; }


        private System.Threading.Thread _thread;
        /// <summary>
        /// Location of the last left mouse-down; doOnMouseMove starts no drag while the pointer is
        /// still at this point.
        /// </summary>
        private System.Drawing.Point clickPt;

        //过滤空目录
        public bool FilterEmptyFolder { get; set; }

        /// <summary>
        /// Passed with SelfFittleType to TreeFilterType.IsHideTreeNode when deciding which service
        /// elements are shown; ProcessOldCatalogType changes both lists according to the licence.
        /// </summary>
        public List<TreeProposalTypes> PubblicDisplayType = new List<TreeProposalTypes>() {
            TreeProposalTypes.DATASOURCE,
            TreeProposalTypes.PUBLIC_ANALYSIS
        };

        public List<TreeProposalTypes> SelfFittleType = new List<TreeProposalTypes>() {
            TreeProposalTypes.PUBLIC_ETL,TreeProposalTypes.CUBE, TreeProposalTypes.CUBE_ALIAS, TreeProposalTypes.BIGDATAVIEW, TreeProposalTypes.CREDIT,
            TreeProposalTypes.EXCELIMPORT, TreeProposalTypes.AUGMENTED_DATASET };
        /// <summary>
        /// Credit dataset types that the constructor adds to filterTypes, next to FOLDER and
        /// CREDIT_FOLDER.
        /// </summary>
        public static CatalogElementType[] DatasetTypes = new CatalogElementType[]
        {
            CatalogElementType.CREDIT_INDICATOR_GROUP_DATASET,
            CatalogElementType.CREDIT,
            CatalogElementType.CREDIT_INDICATOR_GROUP
        };

        public DataSourceTree(TreeView treeView)
          : base(treeView)
        {
            FilterEmptyFolder = false;
            List<CatalogElementType> temp = new List<CatalogElementType>();
            temp.Add(CatalogElementType.FOLDER);
            temp.AddRange(DatasetTypes);
            temp.Add(CatalogElementType.CREDIT_FOLDER);
            // filterTypes is the base class filter; isTypeMatch checks it, and it is also sent as
            // type names when initChildren queries getChildElementsFilterFolder.
            filterTypes = temp.ToArray();
        }

        public override void initTree(AddinWebConnect status, Object[] args)
        {
            // The base call must come first, because it sets addInStatus, which the services
            // created below are given.
            base.initTree(status, args);
            treeView.Nodes.Clear();
            ProcessOldCatalogType();

            this.catalogService = new CatalogService(this.addInStatus);
            this.spreadsheetReportExtendOptionService = new SpreadsheetReportExtendOptionService(this.addInStatus);
            this.treeView.BeginUpdate();
            ICatalogElement[] rootElements = this.catalogService.getRootElements();
            // Adds a DATASOURCES node at the top only when the service's root list does not
            // already hold it, and never in the choose-resource or choose-dataset forms.
            bool flag = false;
            foreach (ICatalogElement catalogElement2 in rootElements)
            {
                if (catalogElement2.id == "DATASOURCES")
                {
                    flag = true;
                    break;
                }
            }
            if (!flag && !this.isChooseResourceForm && !this.isChooseDataSetFrom)
            {
                ICatalogElement catalogElement3 = this.catalogService.getCatalogElementById("DATASOURCES");
                if (catalogElement3 != null && CheckLicense(catalogElement3))
                    this.AddTreeNode(catalogElement3, this.treeView.Nodes, true);
            }
            // Root elements pass through the same type, licence and hide filters as any other
            // level.
            this.FillChild(rootElements, this.treeView.Nodes);
            this.treeView.EndUpdate();
        }

        /// <summary>
        /// Narrows the display lists and filterTypes to match the licence; List.Remove returns
        /// false for an absent item, so removing a missing type changes nothing.
        /// </summary>
        private void ProcessOldCatalogType()
        {
            //1、支持加载来自老平台上的数据集等
            if (!LicenseHelper.hasOldDataSet())
            {
                PubblicDisplayType.Remove(TreeProposalTypes.PUBLIC_DATASOURCE);
                // Without the old-platform dataset licence, PUBLIC_DATASOURCE moves to the list
                // passed second to IsHideTreeNode.
                SelfFittleType.Add(TreeProposalTypes.PUBLIC_DATASOURCE);

            }
            if (!LicenseHelper.License.HasVisualQueryLicense && !LicenseHelper.License.HasSqlQueryLicense) {
                List<CatalogElementType> list = filterTypes.ToList();
                list.Remove(CatalogElementType.DATASET_SQL);
                filterTypes = list.ToArray();
            }
            if (!LicenseHelper.hasOldDataSet())
            {
                List<CatalogElementType> list = filterTypes.ToList();
                list.Remove(CatalogElementType.DATASET_INSIGHT);
                list.Remove(CatalogElementType.DATASET_DATASET_QUERY);
                filterTypes = list.ToArray();

            }
        }

        /// <summary>
        /// Builds nodes from a cached TreeData tree with no placeholders; a node whose licence
        /// check fails is skipped with its whole subtree.
        /// </summary>
        private void FillChild(List<TreeData> list, TreeNodeCollection nodes)
        {
            foreach (TreeData data in list)
            {
                if (CheckLicense(data.Node))
                {
                    AsyncTreeNode node = AddTreeNode(data.Node, nodes, false);
                    if (data.Children != null && data.Children.Count > 0)
                    {
                        // Children are added right away, so the node is marked fetched and
                        // initChildren will not reload it.
                        node.hasFetch = true;
                        this.FillChild(data.Children, node.Nodes);
                    }
                }
            }
        }

        /// <summary>
        /// 初始化Ribbon数据源树。界面嵌套过程中直接调用Init方法初始化树。
        /// </summary>
        /// <param name="status">连接信息</param>
        public void Init(AddinWebConnect status)
        {
            //调用基类除Ribbon外创建树的方法 
            base.initTree(status, null);
            // Applies the same licence changes as initTree but adds no nodes; the host fills the
            // tree itself, for example with AddTree.
            ProcessOldCatalogType();
            this.catalogService = new CatalogService(this.addInStatus);
            this.spreadsheetReportExtendOptionService = new SpreadsheetReportExtendOptionService(this.addInStatus);
        }


        /// <summary>
        /// 初始化快捷菜单项
        /// </summary>
        protected override void initTreeContextMenu()
        {
            //刷新节点
            this.contextMenuStrip.Items.Add(ContextMenuHelper.createMenuItem(TreeContextMenuCommand.REFRESH, SeldaRa.Dataset_Refresh_Caption, SeldaRa.DataSet_Refresh_Tip));
        }

        /// <summary>
        /// 菜单项点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void doOnItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            base.doOnItemClicked(sender, e);

            // The item's Name holds the command's enum member name; Enum.Parse throws if it is not
            // one.
            string command = e.ClickedItem.Name;
            // The menu is closed before the command runs, so it is not left open during a service
            // reload.
            this.contextMenuStrip.Close();
            TreeContextMenuCommand cmd = (TreeContextMenuCommand)Enum.Parse(typeof(TreeContextMenuCommand), command);
            switch (cmd)
            {
                case TreeContextMenuCommand.REFRESH: //刷新节点
                    this.RefreshNode();
                    break;
            }
        }

        /// <summary>
        /// 刷新节点
        /// </summary>
        public void RefreshNode()
        {
            // Expects a selected node; MWTreeView keeps its selection in SelNode rather than in
            // the standard SelectedNode.
            AsyncTreeNode selNode = null;

            if (this.treeView is MWTreeView)
                selNode = (AsyncTreeNode)((MWTreeView)this.treeView).SelNode;
            else
                selNode = (AsyncTreeNode)this.treeView.SelectedNode;

            if (selNode.hasChild)
            {
                // Clearing hasFetch makes initChildren reload the children from the service
                // instead of returning early.
                selNode.hasFetch = false;
                this.initChildren(selNode);



            }
        }


        /// <summary>
        /// Recursive like the TreeData FillChild, but marks every added node as fetched, leaves
        /// included, so nothing it adds loads lazily.
        /// </summary>
        private void Fill(TreeNodeCollection nodes, TreeData treeData)
        {
            if (!CheckLicense(treeData.Node))
            {
                return;
            }
            AsyncTreeNode n = AddTreeNode(treeData.Node, nodes, false);
            n.hasFetch = true;
            if (treeData.Children != null && treeData.Children.Count > 0) {

                foreach (TreeData child in treeData.Children) {
                    this.Fill(n.Nodes, child);
                }
            }
        }

        /// <summary>
        /// 节点双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void doOnNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Reads the tree's selected node rather than e.Node; the cast with as gives null for a
            // node that is not an AsyncTreeNode, and the event is raised with that null.
            AsyncTreeNode node = null;
            if (this.treeView is MWTreeView)
                node = ((MWTreeView)this.treeView).SelectedNode as AsyncTreeNode;
            else 
                node = this.treeView.SelectedNode as AsyncTreeNode;
            if (this.TreeNodeDblclkEvent != null)
            {
                this.TreeNodeDblclkEvent(this, node);
            }
        }

        protected override void initChildren(AsyncTreeNode node)
        {
            // Each node is loaded once, until RefreshNode clears hasFetch.
            if (node.hasFetch)
            {
                return;
            }
            if (FilterEmptyFolder)
            {
                // Clearing removes the "temp" placeholder that AddTreeNode added to show the
                // expand glyph.
                node.Nodes.Clear();

                // When no cache entry exists for the node id, the node stays empty but is still
                // marked fetched below.
                TreeData cacheItem = _cache.Find(node.NodeId);
                if (cacheItem != null)
                {
                    FillChild(cacheItem.Children, node.Nodes);
                }

            }
            else
            {
                node.Nodes.Clear();
                ICatalogElement[] elements;
                if (isFilterEmptyCatalog)
                {
                    // Asks the service for READ-accessible children limited to the filterTypes
                    // names, so empty folders can be left out on the server.
                    elements = this.catalogService.getChildElementsFilterFolder(node.NodeId, "READ", base.filterTypes.Select(t => t.ToString()).ToArray());
                }
                else
                {
                    elements = this.catalogService.getChildElements(node.NodeId);
                }
                // A null answer returns before hasFetch is set, so the next expansion asks the
                // service again; the node keeps no children meanwhile.
                if (elements == null)
                {
                    return;
                }
                this.FillChild(elements, node.Nodes);
            }
            node.hasFetch = true;
        }

        /// <summary>
        /// Adds the elements as fetched nodes with no type, licence or hide filtering and without
        /// placeholders, so they never expand lazily.
        /// </summary>
        public void AddTree(ICatalogElement[] elements, TreeNodeCollection nodes)
        {
            for (int i = 0; i < elements.Length; i++)
            {
                AsyncTreeNode node = this.AddTreeNode(elements[i], nodes, false);
                node.hasFetch = true;
            }
        }

        private void FillChild(ICatalogElement[] elements, TreeNodeCollection nodes)
        {
            foreach (ICatalogElement e in elements)
            {
                // An element is shown only if its type is in filterTypes, its licence check passes
                // and IsHideTreeNode does not hide it.
                if (isTypeMatch(e) && CheckLicense(e)
                    && !TreeFilterType.IsHideTreeNode(e, PubblicDisplayType, SelfFittleType))
                {
                    AsyncTreeNode node = AddTreeNode(e, nodes, true);
                }
            }
        }
        /// <summary>
        /// True only for a TREE_FOLDER whose id splits on '.' into exactly three parts with
        /// "calcMember" or "member" last; "a.b.member" gives true, "a.b.c.member" has four parts
        /// and gives false.
        /// </summary>
        private bool DenyAugmentedFolder(ICatalogElement element)
        { 
            if(element.type == CatalogElementType.TREE_FOLDER.ToString())
            {
                string[] idComponent = element.id.Split('.');
                if ( idComponent.Length == 3  )
                {
                    string typeFlag = idComponent[2];
                    if (typeFlag == "calcMember" || typeFlag =="member")
                        return true;
                }
            }
            return false;
        }
        /// 判断当前License是否已经授权给TreeNode相应的操作
        /// @param element
        /// @return
        private bool CheckLicense(ICatalogElement element)
        {
            // A null element, or any type not listed here, is treated as licensed and returns
            // true.
            if (element != null)
            {
                if (element.type == CatalogElementType.DATASET_SPREADSHEET_FREE.ToString()
                        || element.type == CatalogElementType.DATASET_REPORT.ToString())
                {
                    return LicenseHelper.License.HasSqlQueryLicense;
                }
                else if (element.type == CatalogElementType.DATASET_MOLAP_KPI.ToString())
                {
                    return LicenseHelper.License.HasOlapQueryLicense;
                }
                else if (element.type == CatalogElementType.DATASET_PROCEDURE_QUERY.ToString())
                {
                    return LicenseHelper.License.HasProcedureQueryLicense;
                }
                else if (element.type == CatalogElementType.DATASET_INSIGHT.ToString())
                {
                    return LicenseHelper.License.HasInsightLicense;
                }
                else if (element.type == CatalogElementType.DATASET_DATASET_QUERY.ToString())
                {
                    return LicenseHelper.License.HasCombinedQueryLicense;
                }
                else if (element.type == CatalogElementType.DATASET_UNION.ToString()) {
                    return LicenseHelper.License.HasTalsarixUnionDBLicense;


                }
                else if (element.type == CatalogElementType.CUBE_ADDED.ToString()) {
                    return LicenseHelper.License.HasAugmentedDatasetLicense;
                }
                else if (element.type==CatalogElementType.DATASET_JAVA_QUERY.ToString())
                {
                    return LicenseHelper.License.HasJavaQueryLicense;
                }else if (element.type==CatalogElementType.DATASET_XDATASET.ToString())
                {
                    return LicenseHelper.License.HasXDatasetLicense;
                }
                else if (element.type == CatalogElementType.DATASET_VISUAL_QUERY.ToString())
                {
                    return LicenseHelper.License.HasVisualQueryLicense;
                }
            }
            return true;
        }

        private AsyncTreeNode AddTreeNode(ICatalogElement element, TreeNodeCollection nodes, bool delay)
        {
            int iconIndex = this.getImageIndex(element);

            // The alias is shown when set; otherwise the name.
            string nodeName = (String.IsNullOrEmpty(element.alias) ? element.name : element.alias);
            AsyncTreeNode node = new AsyncTreeNode(nodeName, iconIndex, iconIndex);

            node.hasChild = element.hasChild;
            node.NodeId = element.id;
            node.NodeType = element.type;
            node.NodeName = element.name;
            node.NodeAlias = element.alias;

            // node.hasChild was copied above and keeps its value; clearing element.hasChild only
            // makes these credit nodes take the leaf path below, so they get no placeholder and
            // are marked fetched.
            if (node.IsType(CatalogElementType.CREDIT_INDICATOR_GROUP_DATASET) || node.IsType(CatalogElementType.CREDIT)) {
                element.hasChild = false;
            }

            // Folder-like nodes with children are made expandable; their icon is the one given to
            // the constructor, and they are not expandable in the choose-resource form.
            if (element.hasChild && !isChooseResourceForm
                && (node.IsType(CatalogElementType.FOLDER)
                || node.IsType(CatalogElementType.CREDIT_FOLDER)
                || node.IsType(CatalogElementType.DATASET_INSIGHT)
                || node.IsType(CatalogElementType.DATASET_DATASET_QUERY)))
            { //目录类
                //delay：是否懒加载，点击后绑定子节点。
                if (delay)
                {
                    // The placeholder makes the tree show an expand glyph; with delay false no
                    // child is added and hasFetch stays false, so the node still loads when
                    // initChildren runs.
                    node.Nodes.Add(new AsyncTreeNode("temp"));
                }
            }
            else
            {
                // TREE_SYSTEM, OLAP_CLASSIFY and PROCEDURE_PARAM nodes never get a placeholder and
                // are marked fetched, even when the element reports children.
                if (element.hasChild
                    && node.NodeType != CatalogElementType.TREE_SYSTEM.ToString()
                    && node.NodeType != CatalogElementType.OLAP_CLASSIFY.ToString()
                    && node.NodeType != CatalogElementType.PROCEDURE_PARAM.ToString())
                {
                    if (delay)
                    {
                        node.Nodes.Add(new AsyncTreeNode("temp"));
                    }
                }
                else
                {
                    node.hasFetch = true;
                }

                // Non-folder nodes also get an image key named after their type.
                node.ImageKey = node.SelectedImageKey = node.NodeType;
                node.ImageIndex = node.SelectedImageIndex = iconIndex;
            }

            if (node != null)
                nodes.Add(node);

            // Fixed root ids get their own icons, replacing any set above.
            if (node.NodeId == "DATASOURCES")
            {
                node.ImageKey = node.SelectedImageKey = TreeProposalTypes.DATASOURCE.ToString();
                node.ImageIndex = node.SelectedImageIndex = this.getImageIndex(TreeProposalTypes.DATASOURCE.ToString());
            }
            else if (node.NodeId == "PUBLIC_ANALYSIS")
            {
                node.ImageKey = node.SelectedImageKey = TreeProposalTypes.PUBLIC_DATASOURCE.ToString();
                node.ImageIndex = node.SelectedImageIndex = this.getImageIndex(TreeProposalTypes.PUBLIC_DATASOURCE.ToString());
            }
            else if (node.NodeId == "PUBLIC_ETL")
            {
                node.ImageKey = node.SelectedImageKey = TreeProposalTypes.PUBLIC_ETL.ToString();
                node.ImageIndex = node.SelectedImageIndex = this.getImageIndex(TreeProposalTypes.PUBLIC_ETL.ToString());
            }
            //处理Excel自助获取数据集的图标
            if (!String.IsNullOrEmpty(element.extended))
            {
                try
                {
                    JObject obj = JsonConvert.DeserializeObject<JObject>(element.extended);
                    JToken isExcelImport = obj["isExcelImport"];
                    if (isExcelImport != null && isExcelImport.ToString().ToLower() == "true")
                    {
                        //Excel导入的数据集
                        node.ImageKey = node.SelectedImageKey = CatalogElementType.EXCELIMPORTDATASET.ToString();
                        node.ImageIndex = node.SelectedImageIndex = this.getImageIndex(CatalogElementType.EXCELIMPORTDATASET.ToString());
                    }
                }
                catch (Exception e)
                {

                }
            }

            return node;

        }

        /// <summary>
        /// True only when the node and every ancestor up to the root are FOLDER nodes; a null node
        /// gives true.
        /// </summary>
        private bool isDefaultTreeNode(AsyncTreeNode node)
        {
            while (node != null)
            {
                if (!(node.IsType(CatalogElementType.FOLDER)))
                {
                    return false;
                }
                node = node.Parent as AsyncTreeNode;
            }
            return true;
        }

        protected override void doOnMouseDown(Object sender, MouseEventArgs e)
        {
            this.contextMenuStrip.Close();
            if (e.Button == MouseButtons.Left)
            {
                clickPt = e.Location;
                if (treeView is MWTreeView)
                {
                    MWTreeView tree = treeView as MWTreeView;
                    TreeNode node = tree.GetNodeAt(e.X, e.Y);
                    // Clicking an unselected node without Shift or Control, where the tree allows
                    // those modifiers, selects only that node; clicking an already selected node
                    // keeps the whole selection, so a following drag carries all of it.
                    if (node != null && !tree.IsTreeNodeSelected(node))
                    {
                        bool shiftPressed = tree.AllowMouseModKeyShift && ((Control.ModifierKeys & (Keys.Shift)) == (Keys.Shift));
                        bool controlPressed = tree.AllowMouseModKeyControl && ((Control.ModifierKeys & (Keys.Control)) == (Keys.Control));

                        if ((!shiftPressed) && (!controlPressed))
                        {
                            tree.ClearSelNodes();
                            tree.SelectNode(node, true);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 简单的比较节点内容, 忽略子结点
        /// </summary>
        /// <returns>小于0 left小于right 等于0 left等于right 大于0left大于right</returns>
        private static int CompareTreeNode(AsyncTreeNode leftNode, AsyncTreeNode rightNode)
        {
            // Orders two nodes by their position in the tree, so the nodes reported after a drag
            // follow tree order rather than the order of SelNodes.
            List<TreeNode> lefts = GetParent(leftNode),
                           rights = GetParent(rightNode);

            // Both lists run from the node up to its root, so the walk starts at the roots and
            // moves down while both paths share the same node object.
            int lIndex = lefts.Count - 1, rIndex = rights.Count - 1;
            while (lIndex >= 0 && rIndex >= 0)
            {
                if (!Object.ReferenceEquals(lefts[lIndex], rights[rIndex]))
                    break;
                lIndex--;
                rIndex--;
            }
            // If the left path runs out first, the left node is an ancestor of the right one,
            // giving -1, or the same node, giving 0; a right path that runs out first gives 1.
            if (lIndex < 0)
                return rIndex >= 0 ? -1 : 0;
            if (rIndex < 0)
                return 1;
            // At the first level where the paths differ, sibling indexes decide. Example: left
            // R→A(0)→X and right R→B(2) give lefts [X,A,R] and rights [B,R]; R matches, then A
            // differs from B, so 0 compared with 2 gives -1.
            return lefts[lIndex].Index.CompareTo(rights[rIndex].Index);
        }

        /// <summary>
        /// Returns the node itself followed by each ancestor up to the root.
        /// </summary>
        private static List<TreeNode> GetParent(TreeNode n)
        {
            List<TreeNode> result = new List<TreeNode>();
            while (n != null)
            {
                result.Add(n);
                n = n.Parent;
            }
            return result;
        }

        protected override void doOnMouseClick(object sender, MouseEventArgs e)
        {
            //捕获双击事件后有拦截了鼠标点击事件
            if (this.TreeNodeDblclkEvent == null)
                base.doOnMouseClick(sender, e);
        }

        protected override void doOnMouseMove(Object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle)
            {
                // A move event at the exact mouse-down point does not start a drag.
                if (clickPt == e.Location)
                    return;
                if (treeView is MWTreeView)
                {
                    this.MouseButtonsDie = e.Button;
                    MWTreeView tree = treeView as MWTreeView;
                    List<AsyncTreeNode> nodes = new List<AsyncTreeNode>(),
                        otherNodes = new List<AsyncTreeNode>();

                    foreach (MWTreeNodeWrapper wrappper in tree.SelNodes.Values)
                    {
                        AsyncTreeNode n = wrappper.Node as AsyncTreeNode;
                        //  字段的选中节点
                        if (n.NodeType == "BUSINESS_VIEW_FIELD"
                            || n.NodeType == "FIELD"
                            || n.NodeType == CatalogElementType.TABLE_FIELD.ToString()
                            || n.NodeType == CatalogElementType.CUBE_DIMENSION.ToString()
                            || n.NodeType == CatalogElementType.PROCEDURE_PARAM.ToString()
                            || n.NodeType == CatalogElementType.CUBE_MEASURE.ToString()
                            || SeldeRia.Helper.FieldHelper.IsAugmentedField(n.NodeType))
                        {
                            nodes.Add(n);
                            continue;
                        }
                        //非字段
                        otherNodes.Add(n);
                    }
                    // No drag starts unless at least one field node is selected.
                    if (nodes.Count == 0)
                    {
                        return;
                    }

                    DropData dropData = new DropData();

                    // The dropped object is an empty DropData; receivers get the nodes through
                    // dragAndDropEvent, which is raised after DoDragDrop returns when the drag
                    // ends.
                    DragDropEffects effect = treeView.DoDragDrop(dropData, DragDropEffects.Move);
                    //排序
                    nodes.Sort(CompareTreeNode);
                    // A cancelled drop, with effect None, raises no event.
                    if (effect != DragDropEffects.None && dragAndDropEvent != null)
                    {
                        dragAndDropEvent(this, new DragDropArgs
                        {
                            nodes = nodes,
                            addinStatus = this.addInStatus,
                            otherNodes = otherNodes
                        });
                    }
                }
            }
        }
    }
}
