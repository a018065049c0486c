/*
 * Lets the user browse a server catalog in a user control: a folder tree on the left, the current
 * folder's contents on the right, a clickable breadcrumb path above, and a search results list
 * that overlays the contents list. Init must run first, because it creates the CatalogService and
 * connection state that every fetch relies on. Selecting a tree node fetches that folder's
 * children, refreshes the right-hand list and rebuilds the breadcrumb; tree nodes are filled
 * lazily on first expand. Double clicks either navigate into folders or raise ResItemDoubleClick,
 * and the shared fields selectNode and isFilterEmptyCatalog control which folder and which element
 * types later requests use.
 */
using Talsarix.WebClient;
using Talsarix.WebClient.Data;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using WordAddInBase.Tree;
using WordAddInBase.Util;

namespace SeldeRia
{
    /// <summary>
    /// Raised when a non-folder item is double-clicked in either list; element is the catalog
    /// element stored in the clicked item's Tag.
    /// </summary>
    public delegate void ResItemDoubleClickDelegate(
        object sender, ICatalogElement element);

    /// <summary>
    /// Raised from listView1_DoubleClick after a double-clicked folder has been opened in the tree
    /// and list.
    /// </summary>
    public delegate void FolderDoubleClickDelegate(
        object sender, ICatalogElement element);

    public partial class ResourceSelectControl : UserControlBase
    {
        /// <summary>
        /// Backing field for Log; stays null until Log is first read.
        /// </summary>
        private static NLog.Logger _logger;

        public static NLog.Logger Log
        {
            get
            {
                if (_logger == null)
                {
                    // The logger is created on first access and the same instance is returned on
                    // every later read.
                    _logger = NLog.LogManager.GetCurrentClassLogger();
                }

                return ResourceSelectControl._logger;
            }
        }

        /// <summary>
        /// The getter reports only whether the make-folder button is visible. Setting true shows
        /// the button and lays out the filter checkbox and search box leftward from it; setting
        /// false only hides the button and leaves both other controls visible where they are.
        /// </summary>
        public bool SaveMode
        {
            get
            {
                return buttonMakeFolder.Visible;
            }
            set
            {
                if (value)
                {
                    buttonMakeFolder.Visible = true;
                    checkBoxFilterCatalog.Visible = true;
                    var searchLocation = buttonMakeFolder.Location;
                    // Example: button at X=300 and checkbox width 20 gives checkbox X = 300 - 20 -
                    // 5 = 275, on the search box's row.
                    var checkBoxLocation = new Point(searchLocation.X - checkBoxFilterCatalog.Width - 5, textBoxSearch.Location.Y);
                    checkBoxFilterCatalog.Location = checkBoxLocation;
                    // Reads the position back from the checkbox so the search box is placed
                    // relative to where the checkbox actually ended up.
                    checkBoxLocation = checkBoxFilterCatalog.Location;
                    // Continuing the example with a search box 150 wide: X = 275 - 150 - 10 = 115,
                    // leaving a 10 pixel gap before the checkbox.
                    var textBoxLocation = new Point(checkBoxLocation.X - textBoxSearch.Width - 10, textBoxSearch.Location.Y);
                    textBoxSearch.Visible = true;
                    textBoxSearch.Location = textBoxLocation;
                }
                else
                {
                    buttonMakeFolder.Visible = false;
                    textBoxSearch.Visible = true;
                    checkBoxFilterCatalog.Visible = true;
                }
            }
        }

        #region  变量定义
        #region 资源浏览模式定义
        public List<TreeProposalTypes> PubblicDisplayType = new List<TreeProposalTypes>() { TreeProposalTypes.Seal, TreeProposalTypes.Idea };//公开模式下只能看到（即时分析树节点、监控预警树节点）
        /// <summary>
        /// Passed together with PubblicDisplayType to TreeFilterType.IsHideTreeNode and
        /// IsHideSaveTreeNode wherever folders or search results are filtered.
        /// </summary>
        public List<TreeProposalTypes> SelfFittleType = new List<TreeProposalTypes>() { TreeProposalTypes.DataSource, TreeProposalTypes.Report, TreeProposalTypes.Bulletin, TreeProposalTypes.FixReport, TreeProposalTypes.SheetReport, TreeProposalTypes.Model, TreeProposalTypes.Panel, TreeProposalTypes.LookLike };

        /// <summary>
        /// Backing delegates for the two custom events; they stay null while nobody is subscribed.
        /// </summary>
        private ResItemDoubleClickDelegate resItemDoubleClick;
        private FolderDoubleClickDelegate folderDoubleClick;

        public event ResItemDoubleClickDelegate ResItemDoubleClick
        {
            add
            {
                // Delegate.Combine returns the other argument when one is null, so the first
                // subscription stores the handler itself.
                resItemDoubleClick = (ResItemDoubleClickDelegate)Delegate.Combine(resItemDoubleClick, value);
            }
            remove
            {
                // Delegate.Remove returns null once the last handler is removed, which the raising
                // code checks for.
                resItemDoubleClick = (ResItemDoubleClickDelegate)Delegate.Remove(resItemDoubleClick, value);
            }
        }

        public event FolderDoubleClickDelegate FolderDoubleClick
        {
            add
            {
                folderDoubleClick = (FolderDoubleClickDelegate)Delegate.Combine(folderDoubleClick, value);
            }
            remove
            {
                folderDoubleClick = (FolderDoubleClickDelegate)Delegate.Remove(folderDoubleClick, value);
            }
        }

        /// <summary>
        /// Exposes the inner tree and lists so a host form can read selections or adjust them
        /// directly.
        /// </summary>
        public TreeView ResTreeView
        {
            get
            {
                return this.treeView1;
            }
        }

        public ListView ResListView
        {
            get
            {
                return this.listView1;
            }
        }

        public ListView ResListView2
        {
            get
            {
                return this.listView2;
            }
        }

        /// <summary>
        /// Attached in the constructor; the body is empty, so focus changes on the tree have no
        /// effect here.
        /// </summary>
        void treeView1_GotFocus(object sender, EventArgs e)
        {
        }

        void treeView1_LostFocus(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Created in Init; every method that fetches or checks access through it needs Init to
        /// have run.
        /// </summary>
        CatalogService catalogService = null;
        SpreadsheetReportExtendOptionService spreadsheetReportExtendOptionService = null;
        AddinWebConnect addInStatus;
        /// <summary>
        /// Refilled by FillList with every non-folder element of the last listing, including
        /// non-folders that are not displayed.
        /// </summary>
        public List<ICatalogElement> currentList = new List<ICatalogElement>();
        #endregion

        #region 构造方法
        public ResourceSelectControl()
        {
            // Designer controls must exist before the image lists are filled and tree handlers
            // attached.
            this.InitializeComponent();

            InitImageList();
            treeView1.LostFocus += new EventHandler(treeView1_LostFocus);
            treeView1.GotFocus += new EventHandler(treeView1_GotFocus);
            // Keeps rows at least 20 pixels high so the icons from imageListSmall are not clipped.
            if (treeView1.ItemHeight < 20)
            {
                treeView1.ItemHeight = 20;
            }
            // Sizes the path column to the room left in the search list, capped at 400. Example:
            // list width 500 and name column 200 give min(400, 500 - 200 - 15) = 285.
            this.columnHeader2.Width = Math.Min(400, this.listView2.Width - columnHeader1.Width - 15);
        }
        #endregion

        #region 处理服务端返回的节点信息
        /// <summary>
        /// 初始化资源树
        /// </summary>
        /// <param name="status"></param>
        public void Init(AddinWebConnect status)
        {
            this.addInStatus = status;
            this.catalogService = new CatalogService(status);
            spreadsheetReportExtendOptionService = new SpreadsheetReportExtendOptionService(this.addInStatus);
            // The root elements fill both the tree, which keeps only visible folders, and the
            // right-hand list.
            ICatalogElement[] arr = catalogService.getRootElements();
            FillChild(arr, treeView1.Nodes);
            this.FillList(arr, listView1);
        }

        /// <summary>
        /// 刷新右侧列表
        /// </summary>
        /// <param name="arr"></param>
        /// <param name="listView"></param>
        private void FillList(ICatalogElement[] arr, ListView listView)
        {
            // BeginUpdate and EndUpdate bracket the refill so the list repaints once instead of
            // per item.
            listView.BeginUpdate();
            listView.Items.Clear();
            // currentList is cleared together with the items so it always matches the latest
            // listing.
            currentList.Clear();
            foreach (ICatalogElement element in arr)
            {
                if (IsDir(element))
                {
                    // A folder appears only if the type filter does not hide it and isNeedHidden
                    // allows it; hidden folders still hit the continue and never enter
                    // currentList.
                    if (!TreeFilterType.IsHideTreeNode(element, PubblicDisplayType, SelfFittleType) && !isNeedHidden(element))
                    {
                        // element.type is used as the image key, matching the keys InitImageList
                        // registers for the folder and report types.
                        var item = listView1.Items.Add(element.alias, element.type);
                        // These two root ids replace the type-based icon with the data connection
                        // or analysis icon.
                        if (string.Compare(element.id, "DATASOURCES") == 0)//数据连接节点
                        {
                            item.ImageKey = TreeProposalTypes.DataSource.ToString();

                        }
                        else if (string.Compare(element.id, "PUBLIC_ANALYSIS") == 0)//即时分析节点
                        {
                            item.ImageKey = TreeProposalTypes.Seal.ToString();
                        }
                        item.Tag = element;
                    }
                    continue;
                }
                else
                    currentList.Add(element);

                // Of the non-folder elements only spreadsheet reports get a visible row; any other
                // type is recorded in currentList only.
                if (element.type == CatalogElementType.SPREADSHEET_REPORT.ToString())
                {
                    var item = listView1.Items.Add(element.alias, element.type);
                    item.Tag = element;
                }
            }
            listView.EndUpdate();
        }
        /// <summary>
        /// Returns true when the element lacks READ access, or when it is the DEFAULT_TREENODE
        /// folder and the system config says to hide it. Each call asks the service about access,
        /// so filling a listing makes one access check per folder.
        /// </summary>
        public bool isNeedHidden(ICatalogElement element)
        {
            if (!catalogService.isCatalogElementAccessible(element.id, "READ"))
            {
                return true;
            }
            if ("DEFAULT_TREENODE".Equals(element.id))
            {
                string configKey = "IS_HIDDEN_DEFAULT_TREENODE";
                // The provider is initialized with the current connection before each lookup.
                SystemConfigProvider.Initialize(this.addInStatus);
                Talsarix.WebClient.Data.SystemConfig<string> result = SystemConfigProvider.Retrieve<string>(configKey);
                // Only a value equal to "true" ignoring case hides the node; "True" hides it,
                // while "yes", an empty value or a missing entry leave it shown.
                if (result != null && result.Value != null && result.Value != "" && result.Value.ToLower() == "true")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 初始化节点默认图标
        /// </summary>
        public void InitImageList()
        {
            // Both image lists register the same keys so an item's ImageKey resolves in small icon
            // and large icon views alike.
            addCatalogImage(imageListSmall, SeldaRa.DEFAULT_TREENODE, CatalogElementType.DEFAULT_TREENODE.ToString());
            addCatalogImage(imageListSmall, SeldaRa.SPREADSHEET_REPORT, CatalogElementType.SPREADSHEET_REPORT.ToString());
            addCatalogImage(imageListSmall, SeldaRa.SELF_TREENODE, CatalogElementType.SELF_TREENODE.ToString());
            addCatalogImage(imageListSmall, SeldaRa.DATACONNECTION, TreeProposalTypes.DataSource.ToString());
            addCatalogImage(imageListSmall, SeldaRa.ANALYSIS, TreeProposalTypes.Seal.ToString());

            // The large list uses a different folder picture for DEFAULT_TREENODE than the small
            // list, under the same key.
            addCatalogImage(imageListLarge, SeldaRa.Folder, CatalogElementType.DEFAULT_TREENODE.ToString());
            addCatalogImage(imageListLarge, SeldaRa.SPREADSHEET_REPORT, CatalogElementType.SPREADSHEET_REPORT.ToString());
            addCatalogImage(imageListLarge, SeldaRa.SELF_TREENODE_32, CatalogElementType.SELF_TREENODE.ToString());
            addCatalogImage(imageListLarge, SeldaRa.DATACONNECTION, TreeProposalTypes.DataSource.ToString());
            addCatalogImage(imageListLarge, SeldaRa.ANALYSIS, TreeProposalTypes.Seal.ToString());
        }

        /// <summary>
        /// 为列表增加默认图片
        /// </summary>
        /// <param name="imgList"></param>
        /// <param name="image"></param>
        /// <param name="key"></param>
        protected void addCatalogImage(ImageList imgList, Image image, String key)
        {
            imgList.Images.Add(image);
            // The key is set on the index just added; with three images already present, the new
            // one sits at index 3 and gets that key.
            imgList.Images.SetKeyName(imgList.Images.Count - 1, key);
        }

        /// <summary>
        /// 资源树选中节点事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Every selection, by mouse, by code or through the breadcrumb, ends here and reloads
            // the right-hand list.
            AsyncTreeNode n = e.Node as AsyncTreeNode;
            RefreshNode(n);
        }

        /// <summary>
        /// 刷新节点
        /// </summary>
        /// <param name="n"></param>
        private void RefreshNode(AsyncTreeNode n)
        {
            ICatalogElement[] e;
            // With the filter on, only folders and spreadsheet reports are requested through
            // getChildElementsFilterFolder; otherwise all children are fetched. The tree's own
            // child nodes are not touched here.
            if (isFilterEmptyCatalog)
            {
                e = catalogService.getChildElementsFilterFolder(n.NodeId, "", new string[] { CatalogElementType.SPREADSHEET_REPORT.ToString() });
            }
            else
            {
                e = catalogService.getChildElements(n.NodeId);
            }
            FillList(e, listView1);
            // Records the node as the current folder, used later by OpenFolder, the make-folder
            // button and filter toggling.
            selectNode = n;
            UpdateLocation(selectNode);
        }

        /// <summary>
        /// 更新定位
        /// </summary>
        /// <param name="node"></param>
        private void UpdateLocation(AsyncTreeNode node)
        {
            // Builds the breadcrumb from root to node as alternating ">" labels and links, all at
            // zero margin so the summed widths match the panel layout.
            flowLayoutPanel1.SuspendLayout();
            flowLayoutPanel1.Controls.Clear();
            List<AsyncTreeNode> list = new List<AsyncTreeNode>();
            // Walks up through parents, so the list holds the leaf first and the root last; the
            // loop below reads it backwards to start from the root.
            while (node != null)
            {
                list.Add(node);
                node = node.Parent as AsyncTreeNode;
            }
            Label more = CreateLabel("...");
            int width = 0;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                Label split = CreateLabel(">");
                LinkLabel link = CreateLinkLabel(list[i]);
                int needWidth = split.Width + link.Width;
                // Room for "..." is reserved for every segment except the leaf (i == 0), since
                // after the leaf nothing more can be cut off.
                int moreWith = i == 0 ? 0 : more.Width;
                // Example with panel width 200, segments 60 wide and "..." 15 wide over four
                // levels: the root takes 60, the second reaches 120, the third checks
                // 60+15+120=195 and fits at 180, and the leaf needs 60+180=240, so "..." is
                // appended and the walk stops.
                if (needWidth + moreWith + width > flowLayoutPanel1.Width)
                {
                    flowLayoutPanel1.Controls.Add(more);
                    break;
                }
                flowLayoutPanel1.Controls.Add(split);
                flowLayoutPanel1.Controls.Add(link);
                width += needWidth;
            }
            flowLayoutPanel1.ResumeLayout();
        }

        /// <summary>
        /// 创建link
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private LinkLabel CreateLinkLabel(AsyncTreeNode node)
        {
            LinkLabel link = new LinkLabel();
            link.Text = node.NodeAlias;
            // Clicking a breadcrumb link selects its tree node through link_LinkClicked.
            link.LinkClicked += new LinkLabelLinkClickedEventHandler(link_LinkClicked);
            // The Tag carries the tree node back to the click handler.
            link.Tag = node;
            link.AutoSize = true;
            link.TextAlign = ContentAlignment.MiddleCenter;
            link.AutoSize = false;
            // AutoSize is turned off after measuring so the link is exactly as wide as its text
            // and as tall as the panel, which centers the text vertically.
            link.Size = new Size(link.PreferredWidth, flowLayoutPanel1.Height);
            link.Margin = new Padding(0);
            return link;
        }

        /// <summary>
        /// 创建label
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private Label CreateLabel(string text)
        {
            Label label = new Label();
            label.Text = text;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.AutoSize = false;
            // Fixed to its preferred width and the panel height so the separator and "..." widths
            // used in UpdateLocation are exact.
            label.Size = new Size(label.PreferredWidth, flowLayoutPanel1.Height);
            label.Margin = new Padding(0);
            return label;
        }

        /// <summary>
        /// 定位管理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AsyncTreeNode node = (sender as Control).Tag as AsyncTreeNode;
            if (node != null)
            {
                // Assigning SelectedNode raises AfterSelect when the selection changes, which
                // reloads the list and rebuilds the breadcrumb.
                treeView1.SelectedNode = node;
            }
        }

        /// <summary>
        /// 判断元素是否是文件夹
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public bool IsDir(ICatalogElement element)
        {
            // Only the two tree node types count as folders; every other element type is treated
            // as a selectable resource.
            return element.type == CatalogElementType.DEFAULT_TREENODE.ToString() ||
                   element.type == CatalogElementType.SELF_TREENODE.ToString();
        }

        /// <summary>
        /// 树展开的时候添加子节点树
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="nodes"></param>
        private void FillChild(ICatalogElement[] elements, TreeNodeCollection nodes)
        {
            // Replaces the whole collection; only folders that pass the type filter and
            // isNeedHidden become nodes.
            nodes.Clear();
            foreach (ICatalogElement element in elements)
            {
                if (IsDir(element) && !TreeFilterType.IsHideTreeNode(element, PubblicDisplayType, SelfFittleType) && !isNeedHidden(element))
                {
                    AsyncTreeNode node = new AsyncTreeNode(element.alias);
                    node.NodeId = element.id;
                    node.NodeType = element.type;
                    node.NodeName = element.name;
                    node.NodeAlias = element.alias;
                    node.SelectedImageKey = node.ImageKey = element.type;
                    // hasFetch false together with the placeholder child makes the node show an
                    // expand glyph and tells BeforeExpand to fetch real children on first expand.
                    node.hasFetch = false;
                    // The placeholder is removed by FillTreeNode when real children are fetched.
                    node.Nodes.Add(new AsyncTreeNode("temp"));
                    if (node != null)
                    {
                        nodes.Add(node);
                    }
                    // Same icon overrides as in FillList, applied to both normal and selected
                    // images.
                    if (node.NodeId == "DATASOURCES")//数据连接节点
                    {
                        node.ImageKey = node.SelectedImageKey = TreeProposalTypes.DataSource.ToString();
                    }
                    else if (node.NodeId == "PUBLIC_ANALYSIS")//即时分析节点
                    {
                        node.ImageKey = node.SelectedImageKey = TreeProposalTypes.Seal.ToString();
                    }
                }

            }
        }

        /// <summary>
        /// 树即将展开时需要请求子节点信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            AsyncTreeNode n = e.Node as AsyncTreeNode;
            if (n == null)
            {
                return;
            }
            // Children are fetched only once per node; the refresh menu and folder double-click
            // call FillTreeNode directly to force a new fetch.
            if (n.hasFetch)
            {
                return;
            }
            FillTreeNode(n, false);
        }

        private void FillTreeNode(AsyncTreeNode n, bool fillList)
        {
            // Marks the node fetched and drops the placeholder or old children before asking the
            // service again.
            n.hasFetch = true;
            n.Nodes.Clear();
            ICatalogElement[] e;
            if (isFilterEmptyCatalog)
            {
                e = catalogService.getChildElementsFilterFolder(n.NodeId, "", new string[] { CatalogElementType.SPREADSHEET_REPORT.ToString() });
            }
            else
            {
                e = catalogService.getChildElements(n.NodeId);
            }
            FillChild(e, n.Nodes);
            // fillList also refreshes the right-hand list with the same elements, sparing a second
            // request.
            if (fillList)
            {
                FillList(e, listView1);
            }
        }

        /// <summary>
        /// 在候选列表里面查找指定“名字”（注意不是“标题”）
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ICatalogElement FindByName(string name)
        {
            // Scans the displayed items in order, skipping folders, and returns the first whose
            // name or alias equals the argument, or null when none match.
            for (int i = 0; i < listView1.Items.Count; i++)
            {
                ICatalogElement item = listView1.Items[i].Tag as ICatalogElement;
                if (!IsDir(item))
                {
                    if (item.name == name || item.alias == name)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 选择报表
        /// </summary>
        public ICatalogElement SelectResouce
        {
            get
            {
                // Reads from the search results when they are visible, otherwise from the folder
                // listing.
                if (listView2.Visible)
                {
                    if (listView2.SelectedItems.Count == 1)
                    {
                        ICatalogElement element = listView2.SelectedItems[0].Tag as ICatalogElement;
                        // A folder, a missing Tag or a selection count other than one all give
                        // null, so callers only ever receive a resource.
                        if (element != null && !IsDir(element))
                        {
                            return element;
                        }
                    }
                }
                else
                {
                    if (listView1.SelectedItems.Count == 1)
                    {
                        ICatalogElement element = listView1.SelectedItems[0].Tag as ICatalogElement;
                        if (element != null && !IsDir(element))
                        {
                            return element;
                        }
                    }
                }

                return null;
            }
        }
        /// <summary>
        /// Current folder node; null until a node has been selected or opened.
        /// </summary>
        public AsyncTreeNode selectNode;//listView中选中的节

        /// <summary>
        /// Set from the filter checkbox; read by every fetch and by the search to restrict
        /// requested types to spreadsheet reports.
        /// </summary>
        public bool isFilterEmptyCatalog = false;//是否进行空文件夹过滤
        /// <summary>
        /// 打开文件夹
        /// </summary>
        public void OpenFolder()
        {
            // Navigates into the folder selected in listView1, using its id to find the matching
            // tree node.
            if (listView1.SelectedItems.Count == 1)//单选
            {
                ICatalogElement element = listView1.SelectedItems[0].Tag as ICatalogElement;
                if (element != null && IsDir(element))//文件夹
                {
                    if (selectNode != null)
                    {
                        // Expanding first runs BeforeExpand, which fetches real children if
                        // needed, so the loop compares against actual nodes rather than the
                        // placeholder.
                        selectNode.Expand();
                        foreach (AsyncTreeNode child in selectNode.Nodes)
                        {
                            if (child.NodeId == element.id)
                            {
                                selectNode = child;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // With no current folder, the match is looked for among the root nodes.
                        foreach (AsyncTreeNode child in treeView1.Nodes)
                        {
                            if (child.NodeId == element.id)
                            {
                                selectNode = child;
                                break;
                            }
                        }
                    }
                   
                    // Selecting the node raises AfterSelect, which lists its contents; the fetch
                    // below then refills the node's children and the list again.
                    treeView1.SelectedNode = selectNode;
                    ICatalogElement[] elements;
                    if (isFilterEmptyCatalog)
                    {
                        elements = catalogService.getChildElementsFilterFolder(element.id, "", new string[] { CatalogElementType.SPREADSHEET_REPORT.ToString() });
                    }
                    else
                    {
                        elements = catalogService.getChildElements(element.id);
                    }
                    FillChild(elements, selectNode.Nodes);
                    FillList(elements, listView1);

                }
            }
        }
        #endregion

        #region 事件监听
        /// <summary>
        /// A folder double-click reloads the selected tree node's children, opens the folder and
        /// then raises FolderDoubleClick; a resource double-click raises ResItemDoubleClick if
        /// anyone subscribed.
        /// </summary>
        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                return;
            }

            var resItem = listView1.SelectedItems[0].Tag as ICatalogElement;
            if (resItem != null)
            {
                if (IsDir(resItem))
                {
                    if (treeView1.SelectedNode != null)
                    {
                        AsyncTreeNode n = treeView1.SelectedNode as AsyncTreeNode;
                        // Forces a new fetch even if the node was fetched before, so folders
                        // created since are present when OpenFolder looks for the child.
                        FillTreeNode(n, false);
                        n.Expand();
                    }
                    OpenFolder();
                    if (this.folderDoubleClick != null)
                    {
                        this.folderDoubleClick(this, resItem);
                    }
                }
                else if (this.resItemDoubleClick != null)
                {
                    this.resItemDoubleClick(this, resItem);
                }
            }
        }

        /// <summary>
        /// 新建文件夹
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonMakeFolder_Click(object sender, EventArgs e)
        {
            // A new folder needs a parent, so without a current folder only a notice is shown.
            if (selectNode == null)
            {
                MessageBox.Show(SeldaRa.ResourceSelectControl_buttonMakeFolder_Click, StringResource.SystemTip);
                return;
            }
            using (MakeFolderForm p = new MakeFolderForm(true))
            {
                p.ParentNode = selectNode;
                p.CatalogService = catalogService;
                checkBoxFilterCatalog.Focus();
                if (p.ShowDialog() == DialogResult.OK)
                {
                    // After a folder is created the parent is refetched and the list refreshed so
                    // the new folder appears in both.
                    FillTreeNode(selectNode, true);
                }
            }
        }

        /// <summary>
        /// 搜索框被选中事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxSearch_Enter(object sender, EventArgs e)
        {
            // A null Tag means the box holds the gray prompt text, which is cleared when focus
            // arrives; user-typed text is kept.
            if (textBoxSearch.Tag == null)
            {
                textBoxSearch.Text = "";
                textBoxSearch.ForeColor = label1.ForeColor;
            }
        }

        /// <summary>
        /// 搜索框失去焦点事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxSearch_Leave(object sender, EventArgs e)
        {
            // Leaving the box empty restores the prompt and hides the search results and the
            // empty-result label.
            if (textBoxSearch.Text == "")
            {
                textBoxSearch.Tag = null;
                textBoxSearch.ForeColor = Color.LightGray;
                textBoxSearch.Text = SeldaRa.Search;
                listView2.Visible = false;
                hasNoResultLable.Visible = false;
            }
            else
            {
                // Any non-null Tag marks the text as user input, so the next Enter leaves it
                // intact.
                textBoxSearch.Tag = "NOT_NULL";
                textBoxSearch.ForeColor = label1.ForeColor;
            }
        }

        private void textBoxSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is the Enter key, which starts the search.
            if (e.KeyChar == (char)13)//判断
            {
                SearchCatalog();
            }
        }
        /// <summary>
        /// 搜索
        /// </summary>
        private void SearchCatalog()
        {
            // Searches on the trimmed text and shows matches in listView2 over the folder listing;
            // empty text just hides the results.
            hasNoResultLable.Visible = false;
            if (textBoxSearch.Text.Trim().Length > 0)
            {
                // A wait form is shown for the duration of the server search and closed once
                // results arrive.
                WaitService.CreateWaitForm("", SeldaRa.Search + "...", false, null);
                CatalogService catalogService = new CatalogService(this.addInStatus);
                ICatalogElement[][] results;
                string[] catalogElementTypes = null;
                if (isFilterEmptyCatalog)
                {
                    catalogElementTypes = new string[] { CatalogElementType.SPREADSHEET_REPORT.ToString() };
                }
                results = catalogService.getNodesAndParentExAfterFilterAccessible(textBoxSearch.Text.Trim(), "READ", -1, catalogElementTypes, true);
                WaitService.CloseWaitForm();
                listView2.Items.Clear();
                foreach (ICatalogElement[] singleResult in results)
                {
                    // Each result is a path from the root to the match: the last element is the
                    // match and the first is its root.
                    ICatalogElement catalogElement = singleResult[singleResult.Length - 1];
                    if (TreeFilterType.IsHideTreeNode(catalogElement, PubblicDisplayType, SelfFittleType) || TreeFilterType.IsHideSaveTreeNode(singleResult[0], PubblicDisplayType, SelfFittleType))
                    {
                        continue;
                    }
                    // Only folders, whose type ends in "_TREENODE", and spreadsheet reports are
                    // listed; ids starting with "TEMPSSR_" in any case are skipped.
                    if (catalogElement.type.EndsWith("_TREENODE") || catalogElement.type == "SPREADSHEET_REPORT")
                    {
                        if (catalogElement.id.ToUpper().StartsWith("TEMPSSR_"))
                        {
                            continue;
                        }
                        // The alias is shown when present, otherwise the name; the type again
                        // serves as the image key.
                        ListViewItem item = listView2.Items.Add(catalogElement.alias ?? catalogElement.name, catalogElement.type);
                        item.Tag = catalogElement;
                        StringBuilder sb = new StringBuilder();
                        foreach (ICatalogElement element in singleResult)
                        {
                            sb.Append(element.alias ?? element.name).Append('\\');
                        }
                        // Drops the trailing separator. Example: a path of Root, Sales and Q1
                        // becomes "Root\Sales\Q1".
                        sb.Length -= 1;
                        item.SubItems.Add(sb.ToString());
                    }
                }
                // The no-result label is shown over the list when nothing passed the filters.
                if (listView2.Items.Count == 0)
                {
                    hasNoResultLable.Visible = true;
                }
                listView2.Visible = true;
            }
            else
            {
                listView2.Visible = false;
            }
        }

        /// <summary>
        /// 选中搜索结果中的元素
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView2_DoubleClick(object sender, EventArgs e)
        {
            if (listView2.SelectedItems.Count > 0)
            {
                // For a folder, the path column is split back into its segments and followed down
                // the tree from the roots.
                if (IsDir(listView2.SelectedItems[0].Tag as ICatalogElement))//是选中的目录
                {
                    string[] dirs = listView2.SelectedItems[0].SubItems[1].Text.Split(new string[] { "\\" }, StringSplitOptions.None);
                    FindDirNode(treeView1.Nodes, dirs);
                }
                else
                {
                    resItemDoubleClick(this, listView2.SelectedItems[0].Tag as ICatalogElement);
                }
            }
        }

        /// <summary>
        /// 选中树的时候隐藏搜索结果列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView1_Click(object sender, EventArgs e)
        {
            // Any click on the tree hides the search overlay so the folder listing shows again.
            listView2.Visible = false;
            hasNoResultLable.Visible = false;
        }

        /// <summary>
        /// 右键刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AsyncTreeNode n = treeView1.SelectedNode as AsyncTreeNode;
            if (n == null)
            {
                return;
            }
            // Forces a new fetch of the selected node's children and expands it; the right-hand
            // list is not reloaded.
            FillTreeNode(n, false);
            n.Expand();
        }

        #endregion

        /// <summary>
        /// 递归查找最后一级目录，定位到指定文件夹
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="dirs"></param>
        /// <param name="index"></param>
        public void FindDirNode(TreeNodeCollection nodes, string[] dirs, int index = 0)
        {
            // At each level takes the first node whose text equals dirs[index]; if none matches,
            // the search stops without selecting anything.
            for (int i = 0; i < nodes.Count; i++)
            {
                AsyncTreeNode n = nodes[i] as AsyncTreeNode;
                if (n.Text == dirs[index])
                {
                    // The last segment is selected, which raises AfterSelect and lists its
                    // contents.
                    if (index >= dirs.Length - 1)
                    {
                        treeView1.SelectedNode = n;
                    }
                    else
                    {
                        // Children are fetched before descending so the next segment can be found.
                        // Example: for Root\Sales the Root node is fetched, then Sales is found
                        // among its children and selected.
                        FillTreeNode(n, false);
                        FindDirNode(n.Nodes, dirs, ++index);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// 选中第一个节点
        /// </summary>
        public void ChooseFirstElement()
        {
            // Hides the search overlay and selects a default root: the first one, or the first
            // whose id starts with "SELF_" when the extended option asks for it.
            if (treeView1.Nodes.Count > 0)
            {
                treeView1_Click(null, null);
                TreeNode firstNode = treeView1.Nodes[0];
                try
                {
                    if (spreadsheetReportExtendOptionService.HasExtend)
                    {
                        if (spreadsheetReportExtendOptionService.getIsDefaultSelectSelf())
                        {
                            for (int i = 0; i < treeView1.Nodes.Count; i++)
                            {
                                AsyncTreeNode n = treeView1.Nodes[i] as AsyncTreeNode;
                                if (n.NodeId.StartsWith("SELF_"))
                                {
                                    firstNode = n;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    Log.Error("getIsDefaultSelectSelf Error!");
                    Log.Error<Exception>(ex);
                }
                treeView1.SelectedNode = firstNode;
                // The handler is called directly with the chosen node so its contents and
                // breadcrumb are loaded by RefreshNode.
                treeView1_AfterSelect(null, new TreeViewEventArgs(firstNode, TreeViewAction.ByMouse));
            }
        }
        private void checkBoxFilterCatalog_CheckedChanged(object sender, EventArgs e)
        {
            // Updates the flag, icon and tooltip, then reruns whichever view is visible so the new
            // filter takes effect at once; tree nodes already fetched keep their children until
            // refetched.
            isFilterEmptyCatalog = checkBoxFilterCatalog.Checked;
            if (isFilterEmptyCatalog)
            {
                checkBoxFilterCatalog.BackgroundImage = SeldaRa.filtertree_select;
            }
            else
            {
                checkBoxFilterCatalog.BackgroundImage = SeldaRa.filtertree;
            }
            this.toolTip1.SetToolTip(this.checkBoxFilterCatalog, isFilterEmptyCatalog ? SeldaRa.CancelFilterEmptyCatalog : SeldaRa.FilterEmptyCatalog);
            if (listView2.Visible)
            {
                // Results on screen are searched again with the new filter rather than replacing
                // them with the folder listing.
                SearchCatalog();
            }
            else if (selectNode != null)
            {
                RefreshNode(selectNode);
            }
        }
    }
}
