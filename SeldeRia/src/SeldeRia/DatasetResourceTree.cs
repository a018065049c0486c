/*
 * Shows the server's dataset catalog as a lazily loaded tree for the spreadsheet add-in, and turns
 * clicks, menu commands and drags on it into server pages, dialogs or events. initTree or Init has
 * to run first, because it recomputes the license-dependent type lists and creates the catalog and
 * extension services that every later step uses. Catalog elements pass through a chain of filters
 * before they become nodes: type list, license flag, display lists, hidden folders and READ
 * access. Expandable nodes get a "temp" placeholder child, and the hasFetch flag lets initChildren
 * load each level only once. Field nodes that are dropped or double-clicked are handed to
 * subscribers through dragAndDropEvent, and resetTreeContextMenu rebuilds the menu's visible items
 * for each node from its type, its ancestors, licenses and server configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows.Forms;
using NLog;
using SeldeRia;
using WordAddInBase.Tree;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Util;
using MWControlSuite;
using SeldeRia.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static SeldeRia.ExcelAddin;
using NetOffice.ExcelApi;

namespace SeldeRia
{
    /// <summary>
    /// Catalog tree for datasets that layers per-type menus, license filtering and field drag and
    /// drop on top of CatalogTree, which supplies treeView, contextMenuStrip, addInStatus and the
    /// filter flags used here.
    /// </summary>
    public class DatasetResourceTree : CatalogTree
    {
        public delegate void GetGridDataEventHandler(object sender, AsyncTreeNode node);
        public delegate void editCalculatorRuleEventHandler(object sender, AsyncTreeNode node);
        public delegate void importEventHandler(object sender, AsyncTreeNode node);
        /// <summary>
        /// Raised in two places: by a double-click, with one field node, and by a completed drag,
        /// with every dragged field node sorted into tree order plus the other selected nodes.
        /// </summary>
        public event EventHandler<DragDropArgs> dragAndDropEvent;

        /// <summary>
        /// Created in initTree or Init. resetTreeContextMenu reads HasExtend from it, so the menu
        /// cannot be shown for a node before one of those has run.
        /// </summary>
        private SpreadsheetReportExtendOptionService spreadsheetReportExtendOptionService;
        /// <summary>
        /// Created in initTree or Init from the current addInStatus. initChildren, FillChild and
        /// the menu commands all call it, so it must be replaced whenever the login context
        /// changes.
        /// </summary>
        private CatalogService catalogService;
        private bool isDragging;
        /// <summary>
        /// Location of the last left-button press. doOnMouseMove ignores a move reported at exactly
        /// this point, so a plain click does not start a drag.
        /// </summary>
        private Point clickPt;

        /// <summary>
        /// Creates the NLog logger on first access and returns the same instance afterwards.
        /// </summary>
        public static NLog.Logger Log
        {
            get
            {
                if (_logger == null)
                {
                    _logger = LogManager.GetCurrentClassLogger();
                }
                return DatasetResourceTree._logger;
            }
        }

        private static Logger _logger = null;

        /// <summary>
        /// Button, left or middle, that started the most recent drag in doOnMouseMove. Subscribers
        /// can read it while handling dragAndDropEvent.
        /// </summary>
        public MouseButtons MouseButtonsDie { get; private set; }
        /// <summary>
        /// When true, initChildren rebuilds a node's children from _cache instead of querying the
        /// server.
        /// </summary>
        public bool FilterEmptyFolder { get; set; }
        
        /// <summary>
        /// When this has a subscriber, a double-click is passed to it instead of the field
        /// handling, and doOnMouseClick skips the base click handling.
        /// </summary>
        public event TreeNodeDblclkEventHandler TreeNodeDblclkEvent;
        /// <summary>
        /// 公共目录下可显示的协议
        /// </summary>
        public List<TreeProposalTypes> PubblicDisplayType = new List<TreeProposalTypes> {
            TreeProposalTypes.DATASOURCE,
            TreeProposalTypes.EXCELSMART,
            TreeProposalTypes.SPGENERATOR,
            TreeProposalTypes.ANALYSIS
        };
        /// <summary>
        /// 个人目录下可隐藏的协议
        /// </summary>
        public List<TreeProposalTypes> SelfFittleType = new List<TreeProposalTypes> {
            TreeProposalTypes.ETL,
            TreeProposalTypes.JOB,
            TreeProposalTypes.WL,
            TreeProposalTypes.XDATASET,
            TreeProposalTypes.MODELSH,
            TreeProposalTypes.ANALYSIS_WJ,
            TreeProposalTypes.CHARTMODEL
        };
        /// <summary>
        /// 选择资源页面下可显示的协议
        /// </summary>
        public List<TreeProposalTypes> ChooseResourcePubblicDisplayType = new List<TreeProposalTypes> {
            TreeProposalTypes.SPGENERATOR,
            TreeProposalTypes.ANALYSIS
        };
        /// <summary>
        /// 选择资源页面下可显示的个人协议
        /// </summary>
        public List<TreeProposalTypes> ChooseResourceSelfFittleType = new List<TreeProposalTypes> {
            TreeProposalTypes.DATASOURCE,
            TreeProposalTypes.EXCELSMART,
            TreeProposalTypes.XDATASET,
            TreeProposalTypes.MODELSH
        };

        /// <summary>
        /// Node types that can feed an inserted chart. They decide when INSERTECHARTS is shown, and
        /// which non-field nodes a double-click accepts in the choose-dataset form.
        /// </summary>
        public static CatalogElementType[] EChartsDrawingTypes = new CatalogElementType[]{
            CatalogElementType.VISUAL, CatalogElementType.SQL, CatalogElementType.RAWSQL, CatalogElementType.PROC,
            CatalogElementType.JAVA, CatalogElementType.INSIGHT, CatalogElementType.COMBINED_QUERY, CatalogElementType.OLAPDATASET,
            CatalogElementType.TALSARIXX_DATASET, CatalogElementType.AUGMENTED_DATASET, CatalogElementType.AD_HOC_ANALYSIS
        };

        /// <summary>
        /// Dataset and data-source types that the tree lists. The constructor copies them into
        /// filterTypes between FOLDER and the extra folder and field types.
        /// </summary>
        public static CatalogElementType[] DatasetTypes = new CatalogElementType[]{
            CatalogElementType.VISUAL, CatalogElementType.BUSINESS_VIEW, CatalogElementType.SQL, CatalogElementType.RAWSQL, CatalogElementType.PROC,
            CatalogElementType.JAVA, CatalogElementType.SUPERTABLE, CatalogElementType.DATASOURCES, CatalogElementType.DATACONNECTION,
            CatalogElementType.SYSTEM_DATACONNECTION, CatalogElementType.PUBLIC_DATACONNECTION, CatalogElementType.JDBC1_DATACONNECTION,
            CatalogElementType.JDBC2_DATACONNECTION, CatalogElementType.LOG_DW, CatalogElementType.WLFILE, CatalogElementType.FILEDATASOURCE, 
            CatalogElementType.BUSINESS_MODEL, CatalogElementType.EXCEL,
            CatalogElementType.INSIGHT, CatalogElementType.INSIGHT_OUTPUT_FIELD, CatalogElementType.COMBINED_QUERY, CatalogElementType.CQ_OUTPUT_FIELD,
            CatalogElementType.OLAPDATASET, CatalogElementType.TALSARIXX_DATASET, CatalogElementType.TALSARIXX_DATASET_FIELD, CatalogElementType.TALSARIXXDATASOURCE,
            CatalogElementType.AUGMENTED_DATASET, CatalogElementType.AUGMENTED_DIMENSION, CatalogElementType.AUGMENTED_HIERARCHY, 
            CatalogElementType.AUGMENTED_LEVEL, CatalogElementType.AUGMENTED_MEASURE, CatalogElementType.AUGMENTED_CALC_MEMBER, 
            CatalogElementType.AUGMENTED_NODE, CatalogElementType.AD_HOC_ANALYSIS_FOLDER, CatalogElementType.AD_HOC_ANALYSIS
        };

        /// <summary>
        /// Pre-built subtrees looked up by node id when FilterEmptyFolder is set. A miss returns
        /// null, and the expanded node is then left empty.
        /// </summary>
        TreeNodeCache _cache = new TreeNodeCache();
        /// <summary>
        /// The starting filterTypes are FOLDER, then DatasetTypes, then the extra folder, field and
        /// root types. ProcessOldCatalogType later removes entries that the license does not cover.
        /// </summary>
        public DatasetResourceTree(TreeView treeView)
            : base(treeView)
        {
            FilterEmptyFolder = false;
            List<CatalogElementType> list = new List<CatalogElementType>();
            list.Add(CatalogElementType.FOLDER);
            list.AddRange(DatasetTypes);
            list.Add(CatalogElementType.ANALYSIS_FOLDER);
            list.Add(CatalogElementType.DB1_METAMODEL);
            list.Add(CatalogElementType.DB1_FOLDER);
            list.Add(CatalogElementType.PROC_FIELD);
            list.Add(CatalogElementType.DB2_FOLDER);
            // The server's folders (the DEFAULT_TREENODE root and those below it) and business-view
            // fields, which the drop and double-click handlers below accept.
            list.Add(CatalogElementType.DEFAULT_TREENODE);
            list.Add(CatalogElementType.BUSINESS_VIEW_FIELD);
            filterTypes = list.ToArray();
            // Used instead of filterTypes when the tree is hosted in the choose-resource form, so
            // the server then returns only folder types.
            ChooseResourceFormTypes = new CatalogElementType[] { CatalogElementType.FOLDER, CatalogElementType.ANALYSIS_FOLDER, CatalogElementType.FILEFOLDER };
        }

        /// <summary>
        /// Rebuilds the whole tree for the current login. It clears existing nodes, reapplies the
        /// license rules, creates new services bound to addInStatus, then adds the root elements
        /// that pass the filters.
        /// </summary>
        public override void initTree(AddinWebConnect status, object[] args)
        {
            // 换账号不换电脑登录之后，这里需要传新的login context给树上，否则会使用原来账号的那个login context
            base.initTree(status, args);
            treeView.Nodes.Clear();
            // Has to run before FillChild, because it changes filterTypes and the display lists
            // that FillChild tests.
            ProcessOldCatalogType();
            // Both services are built after base.initTree so that they pick up the addInStatus it
            // has just set.
            catalogService = new CatalogService(addInStatus);
            spreadsheetReportExtendOptionService = new SpreadsheetReportExtendOptionService(addInStatus);
            // Repainting stays suspended until EndUpdate, so adding many roots does not redraw the
            // tree once per node.
            treeView.BeginUpdate();
            ICatalogElement[] elements = catalogService.getRootElements();
            bool hasDataSource = false;
            // Searches the roots for the data-source directory by its fixed id and stops at the
            // first match.
            foreach(ICatalogElement element in elements){
                if (element.id == "DATASOURCES")
                {
                    hasDataSource = true;
                    break;
                }
            }
            // hasDataSource为false时表示当前登录账户没有数据源目录的读权限，需要将数据源目录置灰不可访问
            if (hasDataSource == false && !isChooseResourceForm && !isChooseDataSetFrom) {
                var datasourceDirectory = catalogService.getCatalogElementById("DATASOURCES");
                // The null check covers the case where the server returns no element for the id;
                // in that case nothing is added.
                if (datasourceDirectory != null && CheckLicense(datasourceDirectory))
                {
                    // delay=true gives the node a placeholder child, so it shows an expand glyph.
                    AddTreeNode(datasourceDirectory, treeView.Nodes, true);
                }
            }
            FillChild(elements, treeView.Nodes);
            treeView.EndUpdate();
        }

        /// <summary>
        /// Adjusts the shared filters in place to match the license. Without the old-dataset
        /// license, ANALYSIS moves from the public display list to the personal hide list, and
        /// INSIGHT and COMBINED_QUERY leave filterTypes. Without both visual-query and SQL
        /// licenses, BUSINESS_VIEW leaves filterTypes.
        /// </summary>
        private void ProcessOldCatalogType()
        {
            if (!LicenseHelper.hasOldDataSet())
            {
                PubblicDisplayType.Remove(TreeProposalTypes.ANALYSIS);
                SelfFittleType.Add(TreeProposalTypes.ANALYSIS);
            }
            if (!LicenseHelper.License.HasVisualQueryLicense && !LicenseHelper.License.HasSqlQueryLicense)
            {
                // filterTypes is an array, so each removal copies it to a list and writes a new
                // array back.
                List<CatalogElementType> list = this.filterTypes.ToList();
                list.Remove(Talsarix.WebClient.CatalogElementType.BUSINESS_VIEW);
                this.filterTypes = list.ToArray();
            }
            if (!LicenseHelper.hasOldDataSet())
            {
                List<CatalogElementType> list = this.filterTypes.ToList();
                list.Remove(Talsarix.WebClient.CatalogElementType.COMBINED_QUERY);
                list.Remove(Talsarix.WebClient.CatalogElementType.INSIGHT);
                this.filterTypes = list.ToArray();
            }

        }

        /// <summary>
        /// Builds nodes from pre-fetched TreeData, as from _cache. Only the license check applies
        /// here, not the type, display or access filters. A node with loaded children is marked
        /// fetched so that initChildren will not replace them. If a node fails the license check,
        /// its whole subtree is skipped.
        /// </summary>
        private void FillChild(List<TreeData> list, TreeNodeCollection nodes)
        {
            foreach (var td in list)
            {
                if (CheckLicense(td.Node))
                {
                    AsyncTreeNode node = AddTreeNode(td.Node, nodes, false);
                    if (td.Children != null && td.Children.Count > 0)
                    {
                        node.hasFetch = true;
                        FillChild(td.Children, node.Nodes);
                    }
                }
            }
        }
        /// <summary>
        /// Prepares the services and license filters without loading any nodes. This is for callers
        /// that fill the tree themselves through AddTree or FillChild.
        /// </summary>
        public void Init(AddinWebConnect status)
        {
            base.initTree(status, null);
            ProcessOldCatalogType();
            catalogService = new CatalogService(addInStatus);
            spreadsheetReportExtendOptionService = new SpreadsheetReportExtendOptionService(addInStatus);

        }
        #region menu
        /// <summary>
        /// Adds every possible item once. doOnItemClicked parses each clicked item's Name with
        /// Enum.Parse, so item names must equal TreeContextMenuCommand member names. Separators use
        /// the names SP1 to SP3, which resetTreeContextMenu toggles as strings.
        /// </summary>
        protected override void initTreeContextMenu()
        {
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.OPEN, SeldaRa.DataSet_OpenQuery_Caption, SeldaRa.DataSet_OpenQuery_Tip));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.REFRESH, SeldaRa.Dataset_Refresh_Caption, SeldaRa.DataSet_Refresh_Tip));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.NEW_FOLDER, SeldaRa.DataSet_NewDir_Caption, SeldaRa.DataSet_NewDir_Tip));
            contextMenuStrip.Items.Add(createMenuSeparator("SP1"));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.NEW_AUGMENTEDDATASET, SeldaRa.DataSet_NewAugmented_Caption, SeldaRa.DataSet_NewAugmented_Tip));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.NEW_RAWSQL, SeldaRa.DataSet_NewRawSql_Caption, SeldaRa.DataSet_NewRawSql_Tip));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.NEW_SQL, SeldaRa.DataSet_NewSql_Caption, SeldaRa.DataSet_NewSql_Tip));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.NEW_JAVA, SeldaRa.DataSet_NewJava_Caption, SeldaRa.DataSet_NewJava_Tip));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.NEW_VISUAL, SeldaRa.DataSet_NewVisual_Caption, SeldaRa.DataSet_NewVisual_Tip));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.NEW_PROC, SeldaRa.DataSet_NewProc_Caption, SeldaRa.DataSet_NewProc_Tip));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.NEW_OLAPDATASET, SeldaRa.DataSet_NewOlapDataset_Caption, SeldaRa.DataSet_NewOlapDataset_Caption));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.NEW_TALSARIXXDATASET, SeldaRa.DataSet_NewTalsarixx_Caption, SeldaRa.DataSet_NewTalsarixx_Tip));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.NEW_COMBINED_QUERY, SeldaRa.DataSet_NewCombinedQuery_Caption, SeldaRa.DataSet_NewCombinedQuery_Tip));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.NEW_INSIGHT, SeldaRa.DataSet_NewInsight_Caption, SeldaRa.DataSet_NewInsight_Tip));
            contextMenuStrip.Items.Add(createMenuSeparator("SP2"));
            contextMenuStrip.Items.Add(createMenuSeparator("SP3"));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.DELETE, SeldaRa.DataSet_Del_Caption, SeldaRa.DataSet_Del_Tip));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.ROWPERMISSION, SeldaRa.SettingDataRowPermission, SeldaRa.SettingDataRowPermission));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.INSERTECHARTS, SeldaRa.DatasetResourceTree_InsertImage, SeldaRa.DatasetResourceTree_InsertImage));
            contextMenuStrip.Items.Add(createMenuItem(TreeContextMenuCommand.PROPERTY, SeldaRa.Property, SeldaRa.Property));
        }

        /// <summary>
        /// Maps the clicked item's name back to a command and acts on the selected node. Most
        /// commands navigate to a server page or open a dialog, and Refresh and New Folder reload
        /// the node's children.
        /// </summary>
        protected override void doOnItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            base.doOnItemClicked(sender, e);

            string cmdName = e.ClickedItem.Name;
            // The menu is closed before any modal dialog or navigation starts, so it does not stay
            // open over them.
            contextMenuStrip.Close();
            // Enum.Parse throws ArgumentException for a name that is not a TreeContextMenuCommand
            // member.
            TreeContextMenuCommand cmd = (TreeContextMenuCommand)Enum.Parse(typeof(TreeContextMenuCommand), cmdName);
            AsyncTreeNode selectedNode = null;
            // MWTreeView tracks its own multi-selection, so the focused node is read from SelNode
            // rather than SelectedNode. Either cast throws if the node is not an AsyncTreeNode.
            if (treeView is MWTreeView)
                selectedNode = (AsyncTreeNode)(treeView as MWTreeView).SelNode;
            else
                selectedNode = (AsyncTreeNode)treeView.SelectedNode;

            switch (cmd)
            {
                case TreeContextMenuCommand.REFRESH:
                    // Insight and combined-query nodes are allowed here even without hasChild,
                    // because their children are loaded on demand. Clearing hasFetch is what makes
                    // initChildren query again rather than return at once.
                    if (selectedNode.hasChild || selectedNode.NodeType == CatalogElementType.INSIGHT.ToString() || selectedNode.NodeType == CatalogElementType.COMBINED_QUERY.ToString())
                    {
                        selectedNode.hasFetch = false;
                        initChildren(selectedNode);
                    }
                    break;

                case TreeContextMenuCommand.NEW_FOLDER:
                    // The form creates the folder under selectedNode through the shared
                    // catalogService. The children are reloaded only when the dialog returns OK.
                    using (var makeFolderForm = new MakeFolderForm(true) { ParentNode = selectedNode, CatalogService = this.catalogService })
                    {
                        if (makeFolderForm.ShowDialog() == DialogResult.OK)
                        {
                            selectedNode.hasFetch = false;
                            initChildren(selectedNode);
                        }
                    }
                    break;

                case TreeContextMenuCommand.NEW_VISUAL:
                    // Each resource type string matches a CatalogElementType name and is sent to
                    // createresource.jsp as restype.
                    CreateResource("VISUAL", selectedNode);
                    break;
                case TreeContextMenuCommand.NEW_SQL:
                    CreateResource("SQL", selectedNode);
                    break;
                case TreeContextMenuCommand.NEW_RAWSQL:
                    CreateResource("RAWSQL", selectedNode);
                    break;
                case TreeContextMenuCommand.NEW_PROC:
                    CreateResource("PROC", selectedNode);
                    break;
                case TreeContextMenuCommand.NEW_JAVA:
                    CreateResource("JAVA", selectedNode);
                    break;
                case TreeContextMenuCommand.NEW_COMBINED_QUERY:
                    CreateResource("COMBINED_QUERY", selectedNode);
                    break;
                case TreeContextMenuCommand.NEW_OLAPDATASET:
                    CreateResource("OLAPDATASET", selectedNode);
                    break;
                case TreeContextMenuCommand.NEW_TALSARIXXDATASET:
                    CreateResource("TALSARIXX_DATASET", selectedNode);
                    break;
                case TreeContextMenuCommand.NEW_AUGMENTEDDATASET:
                    CreateResource("AUGMENTED_DATASET", selectedNode);
                    break;
                case TreeContextMenuCommand.NEW_INSIGHT:
                    // For a folder, the folder is passed as the parent of the new insight. For any
                    // other node, its id is passed as resId so that the insight is based on that
                    // resource.
                    if (selectedNode.IsType(CatalogElementType.FOLDER) || selectedNode.IsType(CatalogElementType.ANALYSIS_FOLDER))
                    {
                        ExcelAddin.ThisAddin.NavigateUrl("/vision/createresource.jsp?", new Dictionary<string, string>() { { "restype", "INSIGHT" }, { "selectedNodeId", selectedNode.NodeId }, { "selectedNodeName", selectedNode.NodeName } });
                    } else
                    {
                        ExcelAddin.ThisAddin.NavigateUrl("/vision/createresource.jsp?", new Dictionary<string, string>() { { "restype", "INSIGHT" }, { "resId", selectedNode.NodeId} });
                    }
                    break;
                case TreeContextMenuCommand.OPEN:
                    // Checks READ access on the server before opening. On failure it shows a
                    // message and does not navigate.
                    if (!catalogService.isCatalogElementAccessible(selectedNode.NodeId, "READ"))
                    {
                        System.Windows.Forms.MessageBox.Show(SeldaRa.DatasetResourceTree_OpenResourcePurview, StringResource.SystemTip);
                        break;
                    }
                    // Insight resources are opened with the workspace and resource panes turned
                    // on. Other types open with default parameters.
                    if (selectedNode.NodeType == "INSIGHT") {
                        Dictionary<string, string> param = new Dictionary<string, string>();
                        param["showWorkspace"] = "true";
                        param["showResource"] = "true";
                        addInStatus.NavigateResource(selectedNode.NodeId, param);
                    } else {
                        addInStatus.NavigateResource(selectedNode.NodeId);
                    }
                    break;

                case TreeContextMenuCommand.DELETE:
                    DeleteTipForm.ShowDeleteDlg(addInStatus, selectedNode);
                    break;

                // These three open add-in modules by fixed name. No other state in the tree is
                // touched.
                case TreeContextMenuCommand.SYSTEMMANAGER:
                    addInStatus.OpenModule("systemmanager");
                    break;
                case TreeContextMenuCommand.DATASETMANAGE:
                    addInStatus.OpenModule("dataset");
                    break;
                case TreeContextMenuCommand.COMMONSET:
                    addInStatus.OpenModule("commonset");
                    break;
                case TreeContextMenuCommand.INSERTECHARTS:
                    // Opens the chart dialog bound to the selected dataset. On OK it records the
                    // chart in the dictionary returned for the active sheet, keyed by echartsId: a
                    // chart with the same id is replaced, otherwise a new entry is added.
                    NewReportForm newReportForm = new NewReportForm(addInStatus, true, new SeldeRia.ECharts.EChartsField() { DatasetId = selectedNode.NodeId });
                    if (newReportForm.ShowDialog() == DialogResult.OK)
                    {
                        Worksheet sheet = ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;
                        Dictionary<int, SeldeRia.ECharts.EChartsField> pictures = ThisAddin.GetEChartsPictures(sheet);
                        if (pictures.ContainsKey(newReportForm.echartsId))
                        {
                            pictures[newReportForm.echartsId] = newReportForm.echartsField;
                        }
                        else
                        {
                            pictures.Add(newReportForm.echartsId, newReportForm.echartsField);
                        }
                    }
                    break;
                case TreeContextMenuCommand.ROWPERMISSION:
                    OpenRowPermission(selectedNode);
                    break;
            }
        }

        /// <summary>
        /// Builds the row-permission parameters from the node's ancestry and opens either an
        /// in-process dialog or the server page, depending on the configured browser type.
        /// </summary>
        private void OpenRowPermission(AsyncTreeNode currentNode)
        {
            string dsid = "";
            string themeid = "";
            Dictionary<String, String> urlParams = new Dictionary<String, String>();

            // The list starts with the node itself and ends at the root. Last() therefore picks
            // the matching ancestor closest to the root.
            List<TreeNode> parents = GetParent(currentNode);
            // 国际化   主题域不合法显示
            if (!parents.Exists(t => (t as AsyncTreeNode).NodeType == Talsarix.WebClient.CatalogElementType.TALSARIXXDATASOURCE.ToString()
                || (t as AsyncTreeNode).NodeId == "DS.SYSTEM知识库"))

            {
                // Example: for [table, DATACONNECTION X, DATASOURCES], dsid is "X" and themeid
                // stays empty. If there is both a connection and a business theme, the connection
                // wins. The node itself is included, so a connection node uses its own id.
                if (parents.Exists(t => (t as AsyncTreeNode).NodeType == Talsarix.WebClient.CatalogElementType.DATACONNECTION.ToString()
                    || (t as AsyncTreeNode).NodeType == Talsarix.WebClient.CatalogElementType.PUBLIC_DATACONNECTION.ToString()))
                {
                    var dataConnectionNode = parents.Where(t => (t as AsyncTreeNode).NodeType == Talsarix.WebClient.CatalogElementType.DATACONNECTION.ToString()
                        || (t as AsyncTreeNode).NodeType == Talsarix.WebClient.CatalogElementType.PUBLIC_DATACONNECTION.ToString());
                    dsid = (dataConnectionNode.Last() as AsyncTreeNode).NodeId;
                }
                else if (parents.Exists(t => (t as AsyncTreeNode).NodeType == Talsarix.WebClient.CatalogElementType.BUSINESS_THEME.ToString()))
                {
                    var dataConnectionNode = parents.Where(t => (t as AsyncTreeNode).NodeType == Talsarix.WebClient.CatalogElementType.BUSINESS_THEME.ToString());
                    themeid = (dataConnectionNode.Last() as AsyncTreeNode).NodeId;
                }
            }
            // All values are URL-encoded as UTF-8 before navigation. viewid is always empty. Under
            // excluded ancestors, dsid and themeid are empty strings rather than missing keys.
            urlParams.Add("dsid", HttpUtility.UrlEncode(dsid, Encoding.UTF8));
            urlParams.Add("themeid", HttpUtility.UrlEncode(themeid, Encoding.UTF8));
            urlParams.Add("viewid", "");
            urlParams.Add("tableid", HttpUtility.UrlEncode(currentNode.NodeId, Encoding.UTF8));
            // Any BrowserType other than "webBrowser" sends the same parameters to the server page
            // instead of the dialog.
            if (GlobalConfig.Settings.BrowserType == "webBrowser")
            {
                RowPermission changeNodeForm = new RowPermission(urlParams);
                changeNodeForm.ShowDialog();
            }
            else
            {
                ThisAddin.NavigateUrl("/vision/spreadsheetreportRowPermission.jsp?", urlParams);
            }
        }

        /// <summary>
        /// Opens createresource.jsp with the selected node as the target. A business-view node also
        /// passes its parent's id as datasourceid.
        /// </summary>
        private void CreateResource(string resType, AsyncTreeNode currentNode)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>() { { "restype", resType }, { "selectedNodeId", currentNode.NodeId }, { "selectedNodeName", currentNode.NodeName } };
            if (currentNode.NodeType == CatalogElementType.BUSINESS_VIEW.ToString())
            {
                dict.Add("datasourceid", (currentNode.Parent as AsyncTreeNode).NodeId);
            }
            ThisAddin.NavigateUrl("/vision/createresource.jsp?", dict);
        }

        /// <summary>
        /// Sends the node id both as plain text and as Base64 of its UTF-8 bytes; for example, id
        /// "AB" gives base64resid "QUI=".
        /// </summary>
        private void CreateTable(AsyncTreeNode currentNode)
        {
            ThisAddin.NavigateUrl("/vision/createtable.jsp?", new Dictionary<string, string>() { { "resid", currentNode.NodeId }, { "base64resid", Convert.ToBase64String(Encoding.UTF8.GetBytes(currentNode.NodeId)) } });
        }
        #endregion menu

        /// <summary>
        /// Recursively adds one TreeData subtree and marks every added node as fetched, leaves
        /// included, so that none of them is queried later. A node that fails the license check
        /// drops its whole subtree.
        /// </summary>
        private void Fill(TreeNodeCollection nodes, TreeData treeData)
        {
            if (!CheckLicense(treeData.Node))
            {
                 return;
            }
            AsyncTreeNode node = AddTreeNode(treeData.Node, nodes, false);
            node.hasFetch = true;
            if (treeData.Children != null && treeData.Children.Count > 0)
            {
                foreach(TreeData td in treeData.Children)
                {
                    this.Fill(node.Nodes, td);
                }
            }
        }

        /// <summary>
        /// Ends a drag by clearing isDragging. Other mouse-up handling is left to the base class.
        /// </summary>
        protected override void doOnMouseUp(object sender, MouseEventArgs e)
        {
            if (!isDragging)
            {
                return;
            }
            isDragging = false;
        }

        /// <summary>
        /// Double-click either forwards the selected node to TreeNodeDblclkEvent subscribers, or
        /// raises dragAndDropEvent with just that node when it is a field type, or a chartable
        /// dataset in the choose-dataset form.
        /// </summary>
        protected override void doOnNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            AsyncTreeNode selectedNode = null;
            if (treeView is MWTreeView)
                selectedNode = ((treeView as MWTreeView).SelectedNode as AsyncTreeNode);
            else
                selectedNode = (treeView.SelectedNode as AsyncTreeNode);

            if (TreeNodeDblclkEvent != null)
            {
                TreeNodeDblclkEvent(this, selectedNode);
                return;
            }
            bool isContains = false;
            // isContains can only become true in the choose-dataset form. Elsewhere, dataset nodes
            // fail the check below and double-clicking them does nothing here.
            if (isChooseDataSetFrom)
            {
                foreach(var type in EChartsDrawingTypes)
                {
                    if (type.ToString() == selectedNode.NodeType)
                    {
                        isContains = true;
                        break;
                    }
                }
            }
            // Any node type outside the field list, and not accepted above, returns without
            // raising an event.
            if (selectedNode.NodeType != "BUSINESS_VIEW_FIELD"
                && selectedNode.NodeType != "FIELD"
                && selectedNode.NodeType != "INSIGHT_OUTPUT_FIELD"
                && selectedNode.NodeType != "TALSARIXX_DATASET_FIELD"
                && !isContains
                && selectedNode.NodeType != "PROC_FIELD"
                && selectedNode.NodeType != "CQ_OUTPUT_FIELD"
                && !FieldHelper.IsAugmentedField(selectedNode.NodeType))
            {
                return;
            }
            List<AsyncTreeNode> lst = new List<AsyncTreeNode>();
            lst.Add(selectedNode);
            if (dragAndDropEvent != null)
                dragAndDropEvent(this, new DragDropArgs() { nodes = lst, addinStatus = addInStatus });
        }

        /// <summary>
        /// Loads a node's children at most once per hasFetch cycle. Refresh and New Folder reset
        /// the flag to force another load.
        /// </summary>
        protected override void initChildren(AsyncTreeNode node)
        {
            if (node.hasFetch)
            {
                return;
            }
            // 文件合并查询的CombinedQuery资源和AdHocAnalysis资源，在excel报表中提示不支持“合并查询”数据集
            if (node.NodeType == CatalogElementType.COMBINED_QUERY.ToString())
            {
                string extended = node.Extended;
                if (extended != null && extended != "")
                {
                    var extendJObj = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(extended);
                    if (extendJObj["extendedType"] != null && extendJObj["extendedType"].ToString() == "DETAILED_QUERY")
                    {
                        System.Windows.Forms.MessageBox.Show(SeldaRa.DatasetResourceTree_CombineQueryWarning, SeldaRa.System_Tip);
                        node.Nodes.Clear();
                        node.hasFetch = true;
                        return;
                    }
                }
            }
            // Same refusal for an insight whose extended JSON marks it as an ad hoc analysis, with
            // the same warning text.
            if (node.NodeType == CatalogElementType.INSIGHT.ToString())
            {
                string extended = node.Extended;
                if (extended != null && extended != "")
                {
                    var extendJObj = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(extended);
                    if (extendJObj["extendedType"] != null && extendJObj["extendedType"].ToString() == "AD_HOC_ANALYSIS")
                    {
                        System.Windows.Forms.MessageBox.Show(SeldaRa.DatasetResourceTree_CombineQueryWarning, SeldaRa.System_Tip);
                        node.Nodes.Clear();
                        node.hasFetch = true;
                        return;
                    }
                }
            }
            // 过滤空目录时显示数据源所有结果
            if (this.FilterEmptyFolder == true)
            {
                // Only the cached subtree is used here; a node missing from _cache ends up with no
                // children but is still marked fetched.
                node.Nodes.Clear();
                TreeData tree = _cache.Find(node.NodeId);
                if (tree != null)
                {
                    FillChild(tree.Children, node.Nodes);
                }
            }
            else {
                // Removes the "temp" placeholder before the real children are added.
                node.Nodes.Clear();
                ICatalogElement[] elements;
                // With isFilterEmptyCatalog, the server filters the children by READ access and by
                // type names. The choose-resource form asks for folder types only.
                if (isFilterEmptyCatalog)
                {
                    CatalogElementType[] filterTypes = isChooseResourceForm ? ChooseResourceFormTypes : this.filterTypes;
                    elements = catalogService.getChildElementsFilterFolder(node.NodeId,"READ", filterTypes.Select(t=>t.ToString()).ToArray());
                }
                else
                {
                    elements = catalogService.getChildElements(node.NodeId);
                }
                // A null result returns before hasFetch is set, so the next expand tries again,
                // although the placeholder has already been removed.
                if (elements == null)
                {
                    return;
                }
                FillChild(elements, node.Nodes);
            }
            // Set only after a successful fill, so the next expand returns early.
            node.hasFetch = true;
        }

        /// <summary>
        /// Adds a path of elements, root first, so that the last element appears in the tree.
        /// Existing nodes along the path are reused by id, and new ones are added expanded and
        /// marked fetched. Example: for [A, B, C] with A already present, A is found, then B and C
        /// are created beneath it.
        /// </summary>
        public void AddTree(ICatalogElement[] elements, TreeNodeCollection nodes)
        {
            // An empty array makes the index -1 throw, which is caught and treated like a type
            // mismatch, so nothing is added.
            try
            {
                if (!isTypeMatch(elements[elements.Length - 1]))
                {
                    return;
                }
            }
            catch (Exception)
            {
                return;
            }
            for (int j = 0; j < elements.Length; ++j)
            {
                // An element without a license is skipped without descending, so the next element
                // in the path is looked up or added at the same level.
                if (!CheckLicense(elements[j]))
                {
                    continue;
                }
                int i = 0;
                AsyncTreeNode curNode = null;
                for (; i < nodes.Count; ++i)
                {
                    curNode = nodes[i] as AsyncTreeNode;
                    if (curNode.NodeId == elements[j].id)
                    {
                        break;
                    }
                }
                // The scan reached the end without a matching id, so this level gets a new node.
                if (i == nodes.Count)
                {
                    curNode = AddTreeNode(elements[j], nodes, false);
                    curNode.hasFetch = true;
                    curNode.Expand();
                }
                // Moves one level down, so the next element is matched among this node's children.
                nodes = curNode.Nodes;
            }
        }

        /// <summary>
        /// Adds the server elements that pass every filter, in this order: the type list, the
        /// license, the public and personal display lists, the chooser-form lists, the
        /// augmented-member rule, READ access, and the hidden-root setting. Added nodes are created
        /// with delay=true, so expandable ones get a placeholder.
        /// </summary>
        private void FillChild(ICatalogElement[] elements, TreeNodeCollection nodes)
        {
            foreach (var e in elements)
            {
                if (isTypeMatch(e) && CheckLicense(e)
                    && !Talsarix.WebClient.TreeFilterType.IsHideTreeNode(e, PubblicDisplayType, SelfFittleType))
                {
                    if (isChooseResourceForm && Talsarix.WebClient.TreeFilterType.IsHideTreeNode(e, ChooseResourcePubblicDisplayType, ChooseResourceSelfFittleType))
                    {
                        continue;
                    }
                    if (DenyAugmentedFolder(e))
                    {
                        continue;
                    }
                    // 当前登录人访问验证
                    if (!catalogService.isCatalogElementAccessible(e.id, "READ"))
                    {
                        continue;
                    }
                    // The default root is hidden only when the server setting
                    // IS_HIDDEN_DEFAULT_TREENODE equals "true", in any letter case. An empty or
                    // missing value keeps it.
                    if ("DEFAULT_TREENODE".Equals(e.id))
                    {
                        //根据系统配置给定相应的全局变量值；
                        Talsarix.WebClient.Data.SystemConfigProvider.Initialize(this.addInStatus);
                        Talsarix.WebClient.Data.SystemConfig<string> hiddenTreeNode 
                            = Talsarix.WebClient.Data.SystemConfigProvider.Retrieve<String>("IS_HIDDEN_DEFAULT_TREENODE");
                        if (hiddenTreeNode != null && hiddenTreeNode.Value != null && hiddenTreeNode.Value != ""
                                && hiddenTreeNode.Value.ToLower() == "true")
                        {
                            continue;
                        }
                    }
                    AddTreeNode(e, nodes, true);
                }
            }
        }

        /// <summary>
        /// Returns true for augmented-dataset nodes that list members or calculated members, so
        /// FillChild leaves them out. Example: "DS.sales.member" splits into three parts and is
        /// denied, while "DS.sales.x.member" has four parts and is kept.
        /// </summary>
        private bool DenyAugmentedFolder(ICatalogElement element)
        {
            if (element.type == CatalogElementType.AUGMENTED_NODE.ToString())
            {
                // type:  AUGMENTED_NODE 扩展数据集的节点
                String[] cids = element.id.Split(new char[] { '.' });
                if (cids.Length == 3)
                {
                    // id:  DS.扩展数据集id.字段类型(calcMember/member)
                    String nodeType = cids[2];
                    if (nodeType == "calcMember" || nodeType == "member")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Maps each licensed query type to its license flag. A null element, or any type not
        /// listed, counts as allowed.
        /// </summary>
        private bool CheckLicense(ICatalogElement element)
        {
            if (element != null)
            {
                if (element.type == CatalogElementType.SQL.ToString() || element.type == CatalogElementType.RAWSQL.ToString())
                {
                    return LicenseHelper.License.HasSqlQueryLicense;
                }
                else if (element.type == CatalogElementType.OLAPDATASET.ToString())
                {
                    return LicenseHelper.License.HasOlapQueryLicense;
                }
                else if (element.type == CatalogElementType.PROC.ToString())
                {
                    return LicenseHelper.License.HasProcedureQueryLicense;
                }
                else if (element.type == CatalogElementType.INSIGHT.ToString())
                {
                    return LicenseHelper.License.HasInsightLicense;
                }
                else if (element.type == CatalogElementType.COMBINED_QUERY.ToString())
                {
                    return LicenseHelper.License.HasCombinedQueryLicense;
                }
                else if (element.type == CatalogElementType.TALSARIXXDATASOURCE.ToString())
                {
                    return LicenseHelper.License.HasTalsarixUnionDBLicense;
                }
                else if (element.type == CatalogElementType.AUGMENTED_DATASET.ToString())
                {
                    return LicenseHelper.License.HasAugmentedDatasetLicense;
                }
                else if (element.type == CatalogElementType.JAVA.ToString())
                {
                    return LicenseHelper.License.HasJavaQueryLicense;
                }
                else if (element.type == CatalogElementType.TALSARIXX_DATASET.ToString())
                {
                    return LicenseHelper.License.HasXDatasetLicense;
                }
                else if (element.type == CatalogElementType.VISUAL.ToString())
                {
                    return LicenseHelper.License.HasVisualQueryLicense;
                }
            }
            return true;
        }
        /// <summary>
        /// Creates a node for a catalog element and adds it to nodes. It decides whether the node
        /// gets a "temp" placeholder or is marked fetched, then chooses the icon. The node's text
        /// is the alias when one is set, but NodeName always keeps the real name.
        /// </summary>
        private AsyncTreeNode AddTreeNode(ICatalogElement element, TreeNodeCollection nodes, bool delay)
        {
            //如果要组节点名使用元素别名（如果存在），则传入“当前元素别名，元素名”，否则传入“元素名”，这样统一类型节点UI展示不用差异化代码
            int imageIndex = getImageIndex(element);
            String nodeName = String.IsNullOrEmpty(element.alias) ? element.name : element.alias;
            AsyncTreeNode theNode = new AsyncTreeNode(nodeName, imageIndex, imageIndex);
            theNode.hasChild = element.hasChild;
            theNode.NodeId = element.id;
            theNode.NodeType = element.type;
            theNode.NodeName = element.name;
            theNode.NodeAlias = element.alias;
            theNode.Extended = element.extended;
            // && binds tighter than ||, so insight and combined-query nodes take this branch
            // whatever hasChild says, except in the choose-resource form. Folders take it only
            // when they have children.
            if (element.hasChild && (theNode.NodeType == CatalogElementType.FOLDER.ToString() || theNode.IsType(CatalogElementType.ANALYSIS_FOLDER))
                || (theNode.IsType(CatalogElementType.INSIGHT) || theNode.IsType(CatalogElementType.COMBINED_QUERY)) && !isChooseResourceForm)
            {
                // Without delay, no placeholder is added and hasFetch stays false, so initChildren
                // still loads the children on the first expand.
                if (delay)
                {
                    theNode.Nodes.Add(new AsyncTreeNode("temp"));
                }
            }
            else
            {
                // Super tables, WL files and dataset fields are never expanded even when they
                // report children, because hasFetch is set to true for them.
                if (element.hasChild && theNode.NodeType != CatalogElementType.SUPERTABLE.ToString() && theNode.NodeType != CatalogElementType.WLFILE.ToString() && theNode.NodeType != CatalogElementType.TALSARIXX_DATASET_FIELD.ToString())
                {
                    if (delay)
                    {
                        theNode.Nodes.Add(new AsyncTreeNode("temp"));
                    }
                }
                else
                {
                    theNode.hasFetch = true;
                }
                // Non-folder nodes take their icon key from their type, so each type's image is
                // looked up by name.
                theNode.ImageKey = theNode.SelectedImageKey = theNode.NodeType;
                theNode.ImageIndex = theNode.SelectedImageIndex = getImageIndex(theNode);
            }
            if(theNode != null)nodes.Add(theNode);
            // 界面上显示国际化的值  加提示内容   国际化/公共目录/个人目录/固定目录
            if (theNode.NodeId == "DATASOURCES")
            {
                theNode.ImageKey = theNode.SelectedImageKey = TreeProposalTypes.DATASOURCE.ToString();
                theNode.ImageIndex = theNode.SelectedImageIndex = getImageIndex(TreeProposalTypes.DATASOURCE.ToString());
            }
            else if (theNode.NodeId == "PUBLIC_ANALYSIS")
            {
                theNode.ImageKey = theNode.SelectedImageKey = TreeProposalTypes.ANALYSIS.ToString();
                theNode.ImageIndex = theNode.SelectedImageIndex = getImageIndex(TreeProposalTypes.ANALYSIS.ToString());
            }
            else if (theNode.NodeId == "PUBLIC_ETL")
            {
                theNode.ImageKey = theNode.SelectedImageKey = TreeProposalTypes.ETL.ToString();
                theNode.ImageIndex = theNode.SelectedImageIndex = getImageIndex(TreeProposalTypes.ETL.ToString());
            }
            // A resource whose extended JSON has isExcelImport equal to "true", in any letter
            // case, gets the Excel-import icon. Malformed JSON is ignored, and the icon chosen
            // earlier is kept.
            if (!String.IsNullOrEmpty(element.extended))
            {
                try
                {
                    JObject extendModel = JsonConvert.DeserializeObject<JObject>(element.extended);
                    JToken excelImport = extendModel["isExcelImport"];
                    if (excelImport != null && excelImport.ToString().ToLower() == "true")
                    {
                        theNode.ImageKey = theNode.SelectedImageKey = CatalogElementType.EXCELSMART.ToString();
                        theNode.ImageIndex = theNode.SelectedImageIndex = getImageIndex(CatalogElementType.EXCELSMART.ToString());
                    }
                }
                catch (Exception)
                {
                }
                
            }
            return theNode;
        }

        /// <summary>
        /// Sets item visibility and enabled state for the node under the cursor, in stages: the
        /// node's type, folder creation items, row permission, charts, server extension overrides,
        /// and finally the server setting that hides old dataset creation items. Later stages
        /// override earlier ones.
        /// </summary>
        protected override void resetTreeContextMenu(TreeNode node)
        {
            base.resetTreeContextMenu(node);

            AsyncTreeNode anode = (AsyncTreeNode)node;
            // Fields, super tables and WL files cannot be deleted from the tree. Only the Delete
            // item is hidden here.
            if (anode.NodeType == CatalogElementType.SUPERTABLE.ToString() || anode.NodeType == CatalogElementType.WLFILE.ToString() 
                || anode.NodeType == CatalogElementType.INSIGHT_OUTPUT_FIELD.ToString() || anode.NodeType == CatalogElementType.CQ_OUTPUT_FIELD.ToString()
                || anode.NodeType == CatalogElementType.PROC_FIELD.ToString()
                || FieldHelper.IsAugmentedField(anode.NodeId))
            {
                setContextMenuItemVisible(TreeContextMenuCommand.DELETE, false);
            }
            else if (anode.NodeType == CatalogElementType.DATASOURCES.ToString() || anode.NodeType == CatalogElementType.DATACONNECTION.ToString()
                || anode.NodeType == CatalogElementType.JDBC1_DATACONNECTION.ToString() || anode.NodeType == CatalogElementType.JDBC2_DATACONNECTION.ToString()
                || anode.NodeType == CatalogElementType.LOG_DW.ToString() || anode.NodeType == CatalogElementType.PUBLIC_DATACONNECTION.ToString()
                || anode.NodeType == CatalogElementType.TALSARIXXDATASOURCE.ToString() || anode.NodeType == CatalogElementType.DB1_METAMODEL.ToString() 
                || anode.NodeType == CatalogElementType.DB1_FOLDER.ToString() || anode.NodeType == CatalogElementType.FILEDATASOURCE.ToString()
                || anode.NodeType == CatalogElementType.BUSINESS_MODEL.ToString() || anode.NodeType == CatalogElementType.EXCEL.ToString())
            {
                setContextMenuItemVisible(TreeContextMenuCommand.REFRESH, true);
                setContextMenuItemVisible(TreeContextMenuCommand.DELETE, false);
            }
            else if (anode.NodeType == CatalogElementType.FOLDER.ToString()
                && (anode.NodeId.Contains("TalsarixCache") || anode.NodeName == "DATAACQUISITIONSPACE"))
            {
                setContextMenuItemVisible(TreeContextMenuCommand.REFRESH, true);
                setContextMenuItemVisible(TreeContextMenuCommand.DELETE, false);
            }
            else if (anode.NodeType == CatalogElementType.FOLDER.ToString()
                && GetParent(anode).Exists(t => (t as AsyncTreeNode).NodeId.Contains("TalsarixUnionDB")))
            {
                setContextMenuItemVisible(TreeContextMenuCommand.REFRESH, true);
                setContextMenuItemVisible(TreeContextMenuCommand.DELETE, false);
            }
            else if (anode.NodeType == CatalogElementType.BUSINESS_VIEW.ToString())
            {
                setContextMenuItemVisible(TreeContextMenuCommand.REFRESH, true);
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_VISUAL, true);
                setContextMenuItemEnable(TreeContextMenuCommand.NEW_VISUAL, LicenseHelper.HasFunction("CUSTOM_DEFINEDATASET_VISUALQUERY"));
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_SQL, LicenseHelper.License.HasSqlQueryLicense);
                setContextMenuItemEnable(TreeContextMenuCommand.NEW_SQL, LicenseHelper.HasFunction("CUSTOM_DEFINEDATASET_SQLQUERY"));
            }
            else if (anode.NodeType != CatalogElementType.AUGMENTED_DATASET.ToString()
                && GetParent(anode).Exists(t => (t as AsyncTreeNode).NodeId.Contains(CatalogElementType.AUGMENTED_DATASET.ToString())))
            {
                setContextMenuItemVisible(TreeContextMenuCommand.REFRESH, true);
                setContextMenuItemVisible(TreeContextMenuCommand.DELETE, false);
                setContextMenuItemVisible("SP3", true);
            }
            else
            {
                setContextMenuItemVisible(TreeContextMenuCommand.REFRESH, true);
                setContextMenuItemVisible(TreeContextMenuCommand.LOADALL, true);
                setContextMenuItemVisible("SP3", true);
            }

            // 目录右键菜单
            if (GetParent(anode).Exists(t => (t as AsyncTreeNode).NodeId.Contains("PUBLIC_ANALYSIS"))
                && isDefaultTreeNode(anode) || 
                GetParent(anode).Exists(t => (t as AsyncTreeNode).NodeId.StartsWith("SELF_ANALYSIS_"))
                    && anode.IsType(CatalogElementType.ANALYSIS_FOLDER))
            {
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_FOLDER, true);
                setContextMenuItemVisible("SP1", true);
            }
            else if(GetParent(anode).Exists(t => (t as AsyncTreeNode).NodeId.StartsWith("SELF_DATACONNECTION_"))){
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_FOLDER, true);
            }
            else if (isDefaultTreeNode(anode) || anode.IsType(CatalogElementType.ANALYSIS_FOLDER))
            {
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_FOLDER, true);
                setContextMenuItemVisible("SP1", true);
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_AUGMENTEDDATASET, LicenseHelper.License.HasAugmentedDatasetLicense);
                setContextMenuItemEnable(TreeContextMenuCommand.NEW_AUGMENTEDDATASET, LicenseHelper.HasFunction("AUGMENTED_DATASET"));
                if (LicenseHelper.hasOldDataSet())
                {
                    setContextMenuItemVisible(TreeContextMenuCommand.NEW_RAWSQL, LicenseHelper.License.HasSqlQueryLicense);
                    setContextMenuItemEnable(TreeContextMenuCommand.NEW_RAWSQL, LicenseHelper.HasFunction("CUSTOM_DEFINEDATASET_RAWSQLQUERY"));
                    setContextMenuItemVisible(TreeContextMenuCommand.NEW_SQL, LicenseHelper.License.HasSqlQueryLicense);
                    setContextMenuItemEnable(TreeContextMenuCommand.NEW_SQL, LicenseHelper.HasFunction("CUSTOM_DEFINEDATASET_SQLQUERY"));
                    setContextMenuItemVisible(TreeContextMenuCommand.NEW_JAVA, LicenseHelper.License.HasJavaQueryLicense);
                    setContextMenuItemEnable(TreeContextMenuCommand.NEW_JAVA, LicenseHelper.HasFunction("CUSTOM_DEFINEDATASET_JAVAQUERY"));
                    setContextMenuItemVisible(TreeContextMenuCommand.NEW_VISUAL, LicenseHelper.License.HasVisualQueryLicense);
                    setContextMenuItemEnable(TreeContextMenuCommand.NEW_VISUAL, LicenseHelper.HasFunction("CUSTOM_DEFINEDATASET_VISUALQUERY"));
                    setContextMenuItemVisible(TreeContextMenuCommand.NEW_PROC, LicenseHelper.License.HasProcedureQueryLicense);
                    setContextMenuItemEnable(TreeContextMenuCommand.NEW_PROC, LicenseHelper.HasFunction("CUSTOM_DEFINEDATASET_PROCEDUREQUERY"));
                    setContextMenuItemVisible(TreeContextMenuCommand.NEW_OLAPDATASET, LicenseHelper.License.HasOlapQueryLicense);
                    setContextMenuItemEnable(TreeContextMenuCommand.NEW_OLAPDATASET, LicenseHelper.HasFunction("CUSTOM_DEFINEDATASET_OLAPQUERY"));
                    setContextMenuItemVisible(TreeContextMenuCommand.NEW_TALSARIXXDATASET, LicenseHelper.License.HasXDatasetLicense);
                    setContextMenuItemEnable(TreeContextMenuCommand.NEW_TALSARIXXDATASET, LicenseHelper.HasFunction("XDATASET"));
                    setContextMenuItemVisible(TreeContextMenuCommand.NEW_COMBINED_QUERY, LicenseHelper.License.HasCombinedQueryLicense);
                    setContextMenuItemEnable(TreeContextMenuCommand.NEW_COMBINED_QUERY, LicenseHelper.HasFunction("CUSTOM_DISPLAYCUSTOM_COMBINEDQUERY"));
                    setContextMenuItemVisible(TreeContextMenuCommand.NEW_INSIGHT, LicenseHelper.License.HasInsightLicense);
                    setContextMenuItemEnable(TreeContextMenuCommand.NEW_INSIGHT, LicenseHelper.HasFunction("CUSTOM_DISPLAYCUSTOM_INSIGHT"));
                }
                
            }
            // 右键菜单项
            else if (anode.IsType(CatalogElementType.VISUAL) || anode.IsType(CatalogElementType.RAWSQL) || anode.IsType(CatalogElementType.SQL) 
                || anode.IsType(CatalogElementType.PROC) || anode.IsType(CatalogElementType.JAVA) || anode.IsType(CatalogElementType.INSIGHT) 
                || anode.IsType(CatalogElementType.COMBINED_QUERY) || anode.IsType(CatalogElementType.TALSARIXX_DATASET)
                || anode.IsType(CatalogElementType.AUGMENTED_DATASET) || anode.IsType(CatalogElementType.OLAPDATASET))
            {
                setContextMenuItemVisible(TreeContextMenuCommand.OPEN, true);
            }
            // 行权限菜单项
            List<TreeNode> parents = GetParent(anode);
            // Row permission appears only on LOG_DW and business-model nodes outside the excluded
            // ancestry, the same exclusion that OpenRowPermission applies. Under those ancestors
            // it is hidden; elsewhere it is left as the base set it.
            if (!parents.Exists(t => (t as AsyncTreeNode).NodeType == Talsarix.WebClient.CatalogElementType.TALSARIXXDATASOURCE.ToString()
                || (t as AsyncTreeNode).NodeId == "DS.SYSTEM知识库"))
            {
                if (anode.NodeType == CatalogElementType.LOG_DW.ToString() || anode.NodeType == CatalogElementType.BUSINESS_MODEL.ToString())
                {
                    setContextMenuItemVisible(TreeContextMenuCommand.ROWPERMISSION, true);
                }
            }
            else
            {
                setContextMenuItemVisible(TreeContextMenuCommand.ROWPERMISSION, false);
            }
            // 鉴权小图表
            if (LicenseHelper.License.HasChartLicense)
            {
                foreach(var type in EChartsDrawingTypes)
                {
                    if (type.ToString() == anode.NodeType)
                    {
                        if (ThisAddin.GetWorkbookBindData(ThisAddin.ActiveWorkbook).isExcelAnalysis) //excel分析模式不显示插入小图表菜单
                        {
                            setContextMenuItemVisible(TreeContextMenuCommand.INSERTECHARTS, false);
                            break;

                        }
                        else
                        {
                            setContextMenuItemVisible(TreeContextMenuCommand.INSERTECHARTS, true);
                            break;

                        }
                    }
                }
            }

            try
            {
                // The extension service returns item names mapped to visibility, and these are
                // applied over the built-in rules. Any failure is logged, and the menu keeps the
                // state it had before this step.
                if (spreadsheetReportExtendOptionService.HasExtend)
                {
                    Dictionary<string, bool> dictionary = spreadsheetReportExtendOptionService.getContextMenuList(anode.NodeId);
                    if (dictionary != null && dictionary.Count > 0)
                    {
                        foreach (var f in dictionary)
                        {
                            setContextMenuItemVisible(f.Key, f.Value);
                        }
                    }
                }
            }
            catch (System.Exception e) // 为了兼容低版本报表组件
            {
                DatasetResourceTree.Log.Error("getContextMenuList Error!");
                DatasetResourceTree.Log.Error(e);
            }

            // Runs last, so when DISABLE_OLD_DATASET_NEW_ENTRY is "true", in any letter case, the
            // old-type creation items end up hidden and disabled whatever the earlier stages
            // decided.
            Talsarix.WebClient.Data.SystemConfigProvider.Initialize(this.addInStatus);
            Talsarix.WebClient.Data.SystemConfig<string> disableSystemEntryConfig
                = Talsarix.WebClient.Data.SystemConfigProvider.Retrieve<String>("DISABLE_OLD_DATASET_NEW_ENTRY");
            if (disableSystemEntryConfig != null && disableSystemEntryConfig.Value != null && disableSystemEntryConfig.Value != ""
                    && disableSystemEntryConfig.Value.ToLower() == "true")
            {
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_VISUAL, false);
                setContextMenuItemEnable(TreeContextMenuCommand.NEW_VISUAL, false);
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_SQL, false);
                setContextMenuItemEnable(TreeContextMenuCommand.NEW_SQL, false);
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_RAWSQL, false);
                setContextMenuItemEnable(TreeContextMenuCommand.NEW_RAWSQL, false);
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_PROC, false);
                setContextMenuItemEnable(TreeContextMenuCommand.NEW_PROC, false);
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_JAVA, false);
                setContextMenuItemEnable(TreeContextMenuCommand.NEW_JAVA, false);
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_OLAPDATASET, false);
                setContextMenuItemEnable(TreeContextMenuCommand.NEW_OLAPDATASET, false);
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_INSIGHT, false);
                setContextMenuItemEnable(TreeContextMenuCommand.NEW_INSIGHT, false);
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_COMBINED_QUERY, false);
                setContextMenuItemEnable(TreeContextMenuCommand.NEW_COMBINED_QUERY, false);
                setContextMenuItemVisible(TreeContextMenuCommand.NEW_TALSARIXXDATASET, false);
                setContextMenuItemEnable(TreeContextMenuCommand.NEW_TALSARIXXDATASET, false);
            }
        }

        //设置数据集节点的默认节点的右键
        bool isDefaultTreeNode(AsyncTreeNode node)
        {
            // True only when the node and every ancestor up to the root are FOLDER nodes. For
            // example, a folder beneath a business view gives false, and a null node gives true.
            AsyncTreeNode tempNode = node;
            while (tempNode != null)
            {
                if (!tempNode.IsType(CatalogElementType.FOLDER))
                {
                    return false;
                }
                tempNode = tempNode.Parent as AsyncTreeNode;
            }
            return true;
        }
        /// <summary>
        /// Closes any open menu, records the press point for drag detection and, in MWTreeView,
        /// makes the clicked node the only selection. Clicking a node that is already selected
        /// keeps the multi-selection, so that the whole selection can then be dragged.
        /// </summary>
        protected override void doOnMouseDown(object sender, MouseEventArgs e)
        {
            contextMenuStrip.Close();
            if (e.Button == MouseButtons.Left)
            {
                clickPt = e.Location;
               if (treeView is MWTreeView)
                {
                    MWTreeView treeView = (this.treeView as MWTreeView);
                    TreeNode node = treeView.GetNodeAt(e.X, e.Y);
                    if (node != null)
                    {
                        if (!treeView.IsTreeNodeSelected(node))
                        {
                            // A Shift or Ctrl press in a mode that allows it leaves the selection
                            // to MWTreeView's own multi-select handling.
                            if (!treeView.AllowMouseModKeyShift || ((Control.ModifierKeys & Keys.Shift) != Keys.Shift))
                            {
                                if (!treeView.AllowMouseModKeyControl || ((Control.ModifierKeys & Keys.Control) != Keys.Control))
                                {
                                    treeView.ClearSelNodes();
                                    treeView.SelectNode(node, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Orders two nodes as they appear in the fully expanded tree, with an ancestor before its
        /// descendants. It walks both root-first paths until they differ, then compares sibling
        /// indexes at that level. Example: root→A(index 0)→X against root→B(index 2)→Y differ first
        /// at A and B, so the result is 0.CompareTo(2) = -1.
        /// </summary>
        public static int CompareTreeNode(AsyncTreeNode leftNode, AsyncTreeNode rightNode)
        {
            //用于比较的两个树节点，分别查出其了各自的父系节点的集合，比较最大的父系结点的索引大小，如果不同，直接返回
            List<TreeNode> leftParent = DatasetResourceTree.GetParent(leftNode);
            List<TreeNode> rightParent = DatasetResourceTree.GetParent(rightNode);

            int l = leftParent.Count - 1;
            int r = rightParent.Count - 1;
            for (; l >= 0 && r >= 0; l--, r--)
            {
                if (leftParent[l] != rightParent[r])
                {
                    break;
                }
            }

            // Left's path has run out, so left is right itself (0) or an ancestor of right (-1).
            if (l < 0)
            {
                if (r >= 0)
                {
                    return -1;
                }

                return 0;
            }
            else if (r < 0)
            {
                return 1;
            }

            return leftParent[l].Index.CompareTo(rightParent[r].Index);
        }

        /// <summary>
        /// 返回输入节点的父系节点集合
        /// 
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        private static List<TreeNode> GetParent(TreeNode n)
        {
            // The list starts with n itself and ends with the root node. A null n gives an empty
            // list.
            List<TreeNode> parent = new List<TreeNode>();

            for (; n != null; n = n.Parent)
            {
                parent.Add(n);
            }

            return parent;
        }

        /// <summary>
        /// With a double-click subscriber attached, single clicks are not passed to the base
        /// handler.
        /// </summary>
        protected override void doOnMouseClick(object sender, MouseEventArgs e)
        {
            if (TreeNodeDblclkEvent == null)
            {
                base.doOnMouseClick(sender, e);
            }
        }

        /// <summary>
        /// Starts a drag of the selected field nodes with the left or middle button. After the drop
        /// it raises dragAndDropEvent with the fields in tree order and the non-field selections,
        /// if the drop was accepted.
        /// </summary>
        protected override void doOnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle)
            {
                // 左键、中键暂时不支持选中多个节点，是因为避免一个鼠标动作既修改鼠标新选中节点，并进行拖拽，目前看起来不是很好的使用体验
                if (clickPt == e.Location) return;  //if click position exactly the same
                if (treeView is MWTreeView)
                {
                    MouseButtonsDie = e.Button;
                    MWTreeView treeView = (this.treeView as MWTreeView);
                    // Selected nodes are split into fields, which carry the drag, and everything
                    // else, which is passed along as otherNodes.
                    List<AsyncTreeNode> fields = new List<AsyncTreeNode>();             
                    List<AsyncTreeNode> others = new List<AsyncTreeNode>();
                    foreach (MWTreeNodeWrapper nodeWraper in treeView.SelNodes.Values)
                    {
                        AsyncTreeNode node = (AsyncTreeNode)nodeWraper.Node;
                        if (node.NodeType == "BUSINESS_VIEW_FIELD" 
                            || node.NodeType == "FIELD" 
                            || node.NodeType == CatalogElementType.INSIGHT_OUTPUT_FIELD.ToString() 
                            || node.NodeType == CatalogElementType.TALSARIXX_DATASET_FIELD.ToString() 
                            || node.NodeType == CatalogElementType.PROC_FIELD.ToString() 
                            || node.NodeType == CatalogElementType.CQ_OUTPUT_FIELD.ToString()
                            || FieldHelper.IsAugmentedField(node.NodeType))
                        {
                            fields.Add(node);
                        }
                        else
                        {
                            others.Add(node);
                        }
                    }
                    // A selection with no fields does not start a drag at all.
                    if (fields.Count == 0)
                        return;
                    DropData dropData = new DropData();
                    // DoDragDrop blocks until the drop ends. DropData only marks the drag, and the
                    // nodes themselves are delivered through the event afterwards.
                    DragDropEffects result = treeView.DoDragDrop(dropData, DragDropEffects.Move);
                    // Sorting with CompareTreeNode puts the fields in on-screen order, whatever
                    // order they were selected in.
                    fields.Sort(CompareTreeNode);
                    // An effect of 0 is DragDropEffects.None, meaning the drop was cancelled or
                    // refused, and no event is raised.
                    if (((Int32)result) != 0 && dragAndDropEvent != null)
                    {
                        dragAndDropEvent(this, new DragDropArgs() { nodes = fields, addinStatus = addInStatus, otherNodes = others });
                    }
                }
            }
        }

        /// <summary>
        /// Removes every menu item, separators included.
        /// </summary>
        public void clearContextMenuStrip()
        {
            contextMenuStrip.Items.Clear();
        }

    }
}
