/*
 * Hosts two catalog trees, a self-query panel and a dataset-source combo box that switches between
 * the self-query panel and the system dataset panel. The search tree sits on top of the browse
 * tree and is shown only while a search result is displayed. A Login from
 * ThisAddin.ServerActionEvent and the first InitTree call both run rebuild, which reloads the
 * trees when LicenseHelper.hasOldDataSet() and then runs InitSelfQueryTreeViewNode to choose
 * visible panels and, through SetPanelSelectMode, enable or lock them from the active workbook's
 * bound data. AddInStatus must be set before a rebuild, because it is pushed into both tree
 * controls and used by searches.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SeldeRia.Helper;
using WordAddInBase.Util;
using Talsarix.WebClient.Http;
using WordAddInBase.Tree;
using Talsarix.WebClient;
using static SeldeRia.ExcelAddin;
using SeldeRia.SelfQuery;
using SeldeRia.Module;
using ExcelApi = NetOffice.ExcelApi;

namespace SeldeRia
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class ResourcePanelControl : Talsarix.WebClient.Util.UserControlBase
    {
        /// <summary>
        /// Raised again for drag-and-drop from either tree, keeping the original sender.
        /// InitSelfQueryTreeViewNode passes the delegate as it stands at that moment to the
        /// self-query panel. Delegates are immutable, so handlers added later reach that panel only
        /// after another InitSelfQueryTreeViewNode call.
        /// </summary>
        public event EventHandler<DragDropArgs> dragAndDropEvent;

        /// <summary>
        /// Forwarded by treeDataset_OpenReportEvent with the original sender and arguments.
        /// </summary>
        public event EventHandler<AsyncTreeNodeEventArgs> OpenReportEvent;

        /// <summary>
        /// Server used for the last tree build. A Login action for a server that Equals this one
        /// does not rebuild again.
        /// </summary>
        private ServerInfo _loginServ;

        /// <summary>
        /// Makes InitTree build only once. Any later rebuild comes from Login events.
        /// </summary>
        private bool _init;

        /// <summary>
        /// 资源面板
        /// </summary>
        public ResourcePanelControl()
        {
            // InitializeComponent has to come first, because every following line uses controls
            // created by the designer. ResizeRedraw repaints the whole control on each resize.
            InitializeComponent();
            this.ResizeRedraw = true;

            // The location is placed below panel1, but Dock Fill then controls the layout. The
            // search tree takes the same place and starts hidden, so only one tree shows at a
            // time.
            multiSelectResourceControl1.Location = new System.Drawing.Point(multiSelectResourceControl1.Margin.Left, panel1.Height + multiSelectResourceControl1.Margin.Top);
            multiSelectResourceControl1.Dock = DockStyle.Fill;
            multiSelectResourceControl2.Location = multiSelectResourceControl1.Location;
            multiSelectResourceControl2.Dock = DockStyle.Fill;
            multiSelectResourceControl2.Visible = false;

            //托曳online报表
            multiSelectResourceControl1.treeDataset.dragAndDropEvent += new EventHandler<DragDropArgs>(treeDataset_dragAndDropEvent);
            // Both trees forward drag-and-drop. Only the search tree handles double-click, which
            // returns to the browse tree at that node.
            multiSelectResourceControl2.treeDataset.dragAndDropEvent += new EventHandler<DragDropArgs>(treeDataset_dragAndDropEvent);
            multiSelectResourceControl2.treeDataset.TreeNodeDblclkEvent += new TreeNodeDblclkEventHandler(treeDataset_TreeNodeDblclkEvent);

            // Tree rows are as tall as the search box: a 20 px text box gives 20 px rows.
            multiSelectResourceControl1.TreeView.ItemHeight = this.textBox1.Height;
            multiSelectResourceControl1.TreeView.ItemHeight = this.textBox1.Height;

            panelNoData.Visible = false;
            buttonClear.Visible = false;
            // The clear button and filter check box are 2 px shorter than the text box, so 18 px
            // for a 20 px box.
            buttonClear.Height = textBox1.Height - 2;
            checkBoxFilterCatalog.Height = textBox1.Height - 2;

            ImageHelper.InitImageList();

            // 绑定和解绑方法应该成对出现
            ThisAddin.ServerActionEvent += ThisAddin_ServerActionEvent;
            // Paired with the removal in ResourcePanelControl_Disposed. Without it the add-in's
            // event keeps a reference to this control and still calls rebuild after disposal.
            this.Disposed += ResourcePanelControl_Disposed;

            // Passes focus on to panel1, so the check box does not keep focus after a click.
            checkBoxFilterCatalog.GotFocus += CheckBoxFilterTree_GotFocus;

            if (ThisAddin.isWps())
            {
                // Moves the filter check box down 1 px when ThisAddin.isWps() is true.
                checkBoxFilterCatalog.Location = new Point(checkBoxFilterCatalog.Location.X, checkBoxFilterCatalog.Location.Y + 1);
            }

            // 自助查询树初始化
            this.selfQueryResourcePanel.InitSelfQueryTreeViewControl();

            // 数据集下拉列表列表值
            comboBoxDatasetSource.Items.Add(SeldaRa.ResourcePanelControl_ReportDataset);
            // The item order is relied on elsewhere. Index 0 shows the self-query panel and index
            // 1 the system dataset panel, matching the switch in ShowVisiblePanel and the stored
            // DatasetTypeIndex.
            comboBoxDatasetSource.Items.Add(SeldaRa.ResourcePanelControl_SystemDataset);
        }

        void CheckBoxFilterTree_GotFocus(object sender, EventArgs e)
        {
            ((CheckBox)sender).Parent.Focus();
        }

        protected override CreateParams CreateParams
        {
                        
            // 解决用户控件的光标闪烁问题.编辑框获得焦点,文字会删除,这个方法只有WINDOWS支持,ubuntu和MAC不适用
            get
            {
                // Each read starts from the base parameters and ORs in one extended style, so
                // every style the base sets is kept.
                var p = base.CreateParams;
                p.ExStyle |= 0x02000000;// WS_EX_COMPOSITED ,ubuntu和MAC不适用
                return p;
            }
        }

        void ResourcePanelControl_Disposed(object sender, EventArgs e)
        {
            ThisAddin.ServerActionEvent -= ThisAddin_ServerActionEvent;
        }

        void ThisAddin_ServerActionEvent(object sender, ServerActionEventArgs e)
        {
            // Only Login actions are handled. Every other action leaves the control unchanged.
            if (e.Action == ServerAction.Login)
            {
                // AddInStatus is set before rebuild, so the rebuilt trees and later searches use
                // the new connection. _loginServ is updated only after rebuild returns, so if
                // rebuild throws, the next Login for the same server tries again.
                if (_loginServ == null || !_loginServ.Equals(e.ServInfo))
                {
                    AddInStatus = ThisAddin.WebConnect; 
                    
                    rebuild();
                    _loginServ = e.ServInfo;
                }
                return;
            }
        }

        /// <summary>
        /// Forwards the tree's open-report request to subscribers of OpenReportEvent.
        /// </summary>
        void treeDataset_OpenReportEvent(object sender, AsyncTreeNodeEventArgs e)
        {
            if (OpenReportEvent != null)
            {
                OpenReportEvent(sender, e);
            }
        }

        /// <summary>
        /// A double-click in search results hides the results, shows the browse tree and locates
        /// the node by NodeId. The search text and clear button are left as they are.
        /// </summary>
        void treeDataset_TreeNodeDblclkEvent(object sender, AsyncTreeNode node)
        {
            this.SetTree1Visible(true);
            multiSelectResourceControl2.Visible = false;

            this.Locate(node.NodeId);
        }

        void treeDataset_dragAndDropEvent(object sender, DragDropArgs e)
        {
            if (dragAndDropEvent != null)
            {
                dragAndDropEvent(sender, e);
            }
        }

        void ResourcePanelControl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 根据id定位到树上某个节点
        /// </summary>
        public void Locate(string p)
        {
            // ShowVisiblePanel(1) switches to the system dataset panel when the source combo is
            // visible, so the node is not hidden behind the self-query panel.
            multiSelectResourceControl1.Locate(p);
            ShowVisiblePanel(1);
            multiSelectResourceControl1.Focus();
        }

        /// <summary>
        /// 根据id定位到树上某个节点
        /// </summary>
        public void Locate(string[] p)
        {
            // Same steps as the single-id overload, for several node ids.
            multiSelectResourceControl1.Locate(p);
            ShowVisiblePanel(1);
            multiSelectResourceControl1.Focus();
        }

        /// <summary>
        /// 连接状态
        /// </summary>
        public AddinWebConnect AddInStatus
        {
            get
            {
                return _addInStatus;
            }
            set
            {
                // Also copies the connection into both tree controls, which use their own copies,
                // so setting only the field would leave them on the old connection.
                _addInStatus = value;
                //多选控件的连接状态
                multiSelectResourceControl1.addInStatus = value;
                multiSelectResourceControl2.addInStatus = value;
            }
        }

        private AddinWebConnect _addInStatus;

        /// <summary>
        /// 初始化树,窗体Show以后做
        /// </summary>
        public void InitTree()
        {
            if (!_init)
            {
                // The server is taken from the current connection, so a Login event for that same
                // server after this call does not rebuild a second time. AddInStatus has to be
                // assigned before this call.
                _loginServ = AddInStatus.getServerInfo();

                rebuild();

                _init = true;
            }
        }

        private void rebuild()
        {
            // Both trees are rebuilt only when the license has the old dataset. Otherwise only the
            // self-query part below is refreshed.
            if (LicenseHelper.hasOldDataSet())
            {
                multiSelectResourceControl1.rebuild(true);
                multiSelectResourceControl2.rebuild(false);

                var atv = multiSelectResourceControl1.TreeView as MWControlSuite.MWTreeView;
                if (atv != null)
                {
                    atv.ScrollToSelNode = false;
                }

                // After a rebuild the browse tree shows and any search state is cleared.
                this.SetTree1Visible(true);
                multiSelectResourceControl2.Visible = false;
                buttonClear.Visible = false;
                panelNoData.Visible = false;
                // Puts the search box back into its gray placeholder state, the same one
                // textBox1_Leave sets for empty text. A null Tag marks the placeholder, which
                // textBox1_Enter removes.
                textBox1.Text = SeldaRa.Search + (ThisAddin.isWps() ? SeldaRa.MousePasteIsRecommended : "");
                textBox1.Tag = null;
                textBox1.ForeColor = Color.LightGray;
            }
            InitSelfQueryTreeViewNode();
        }
        
        public void InitSelfQueryTreeViewNode() 
        { 
            // 初始化自制查询数据集面板
            if (ThisAddin.WebConnect.hasLogging)
            {
                // Without ShowSystemDataset only the self-query panel shows. With it the source
                // combo also shows, and the self-query panel starts in front.
                if (!SelfQueryHelper.ShowSystemDataset)
                {
                    panelDatasetSource.Visible = false;
                    panelSelfQuery.Visible = true;
                    panelSystemDataset.Visible = false;
                }
                else
                {
                    panelDatasetSource.Visible = true;
                    panelSelfQuery.Visible = true;
                    panelSystemDataset.Visible = false;
                }
                // A missing augmented-dataset license overrides both cases above, showing only the
                // system dataset panel.
                if (!LicenseHelper.License.HasAugmentedDatasetLicense)  
                {
                    panelDatasetSource.Visible = false;
                    panelSelfQuery.Visible = false;
                    panelSystemDataset.Visible = true;
                }
                SetPanelSelectMode();
            }
            // These two calls run even when hasLogging is false.
            this.selfQueryResourcePanel.InitPanel(_addInStatus);
            this.selfQueryResourcePanel.BindingDragAndDropEvent(dragAndDropEvent);
        }

        private void SetTree1Visible(bool b)
        {
            // Does nothing unless the browse tree is an MWTreeView. In that case its visibility is
            // left unchanged.
            var atv = multiSelectResourceControl1.TreeView as MWControlSuite.MWTreeView;
            if (atv != null)
            {
                atv.HighLightOnLostFocus = b;
                if (b)
                {
                    multiSelectResourceControl1.Focus();
                }

                multiSelectResourceControl1.Visible = b;
            }
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter with non-blank text starts a search. Whitespace-only text is ignored.
            if (e.KeyChar == '\r' && textBox1.Text.Trim().Length > 0)
            {
                SearchCatalog();
            }
        }

        /// <summary>
        /// Swaps to the search tree and queries CatalogService with the trimmed text, "READ" and
        /// -1. Each returned element array is added through AddTree. Every root is then expanded,
        /// and panelNoData shows when no root was added.
        /// </summary>
        private void SearchCatalog()
        {
            buttonClear.Visible = true;
            this.SetTree1Visible(false);
            multiSelectResourceControl2.Visible = true;

            CatalogService service = new CatalogService(AddInStatus);
            // Only the search tree's flag is read. checkBoxFilterCatalog_CheckedChanged keeps both
            // trees' flags equal.
            bool isFilter = multiSelectResourceControl2.treeDataset.isFilterEmptyCatalog;

            ICatalogElement[][] result;
            if (isFilter)
            {
                // With filtering on, the tree's FilterTypes are sent as their string names.
                result = service.getNodesAndParentExAfterFilter(textBox1.Text.Trim(), "READ", -1,
                    multiSelectResourceControl2.treeDataset.FilterTypes.Select(t => t.ToString()).ToArray());
            }
            else
            {
                result = service.getNodesAndParentEx(textBox1.Text.Trim(), "READ", -1);
            }

            multiSelectResourceControl2.TreeView.Nodes.Clear();
            // Nodes are added and expanded inside BeginUpdate/EndUpdate, so the tree redraws once
            // instead of once per node.
            multiSelectResourceControl2.TreeView.BeginUpdate();
            foreach(ICatalogElement[] node in result)
            {
                multiSelectResourceControl2.treeDataset.AddTree(node, multiSelectResourceControl2.TreeView.Nodes); 
            }
            foreach(TreeNode node in multiSelectResourceControl2.TreeView.Nodes)
            {
                node.ExpandAll();
            }
            panelNoData.Visible = multiSelectResourceControl2.TreeView.Nodes.Count == 0;
            multiSelectResourceControl2.TreeView.EndUpdate();
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            // Emptying the text and calling textBox1_Leave directly puts back the placeholder and
            // the null Tag, even while the box has focus.
            textBox1.Text = string.Empty;
            textBox1_Leave(textBox1, e);
            buttonClear.Visible = false;
            panelNoData.Visible = false;

            // Returns to the browse tree only if a search result was showing.
            if (!multiSelectResourceControl1.Visible)
            {
                this.SetTree1Visible(true);
                multiSelectResourceControl2.Visible = false;
            }
        }

        private void textBox1_Leave(object sender, EventArgs e)
        {
            // Only exactly empty text counts as empty. Whitespace-only text is kept as user text
            // with Tag set.
            if (textBox1.Text == "")
            {
                textBox1.Tag = null;
                textBox1.ForeColor = Color.LightGray;
                textBox1.Text = SeldaRa.Search + (ThisAddin.isWps() ? SeldaRa.MousePasteIsRecommended : "");
            }
            else
            {
                // A non-null Tag marks real user text, so textBox1_Enter keeps that text on the
                // next focus.
                textBox1.Tag = "NOT_NULL";
                textBox1.ForeColor = multiSelectResourceControl1.ForeColor;
            }
        }

        private void textBox1_Enter(object sender, EventArgs e)
        {
            // Clears only the placeholder. User text stays when the box is entered again.
            if (textBox1.Tag == null)
            {
                textBox1.Text = "";
                textBox1.ForeColor = multiSelectResourceControl1.ForeColor;
            }
        }

        private void ResourcePanelControl_SizeChanged(object sender, EventArgs e)
        {
            // When ThisAddin.isWps() is true and the pane is visible, the pane width is clamped. A
            // width of 150 sets it to 230, a width of 400 sets it to 350, and 0 or 300 is left
            // alone.
            if (ThisAddin.isWps() && WindowHelper.IsPaneVisible)
            {
                if (this.Width != 0 && this.Width < 210)
                {
                    WindowHelper.setCustomTaskPaneWidth(230);
                }
                else if (this.Width > 370)
                {
                    WindowHelper.setCustomTaskPaneWidth(350);
                }
                //大小改变时调整报表数据集
                comboBoxDatasetSource.Width = selfQueryResourcePanel.textBoxSearchReportDataset.Width - comboBoxDatasetSource.Left;
            }
            //自制查询数据集中调整提示
            selfQueryResourcePanel.labelTreeViewTip.Left = 41;
            // The tip is inset 41 px on each side, so a 300 px panel gives a 218 px label.
            selfQueryResourcePanel.labelTreeViewTip.Width = selfQueryResourcePanel.Width - 41 * 2;
        }

        /// <summary>
        /// 报表模板树,过滤按钮
        /// </summary>
        private void checkBoxFilterCatalog_CheckedChanged(object sender, EventArgs e)
        {
            bool isChecked = checkBoxFilterCatalog.Checked;
            if (isChecked)
            {
                checkBoxFilterCatalog.BackgroundImage = SeldaRa.filtertree_select;
            }
            else
            {
                checkBoxFilterCatalog.BackgroundImage = SeldaRa.filtertree;
            }
            toolTip1.SetToolTip(checkBoxFilterCatalog, isChecked ? SeldaRa.CancelFilterEmptyCatalog : SeldaRa.FilterEmptyCatalog);

            // Both trees get the same flag, so the filter still applies after switching between
            // browse and search.
            multiSelectResourceControl1.treeDataset.isFilterEmptyCatalog = isChecked;
            multiSelectResourceControl2.treeDataset.isFilterEmptyCatalog = isChecked;

            // A visible browse tree means no search result is showing, so only its current node is
            // refreshed. Otherwise the search runs again with the new filter.
            if (multiSelectResourceControl1.Visible)
            {
                multiSelectResourceControl1.treeDataset.RefreshCurrentNode();
            }
            else
            {
                SearchCatalog();
            }
        }

        private void checkBoxFilterCatalog_MouseHover(object sender, EventArgs e)
        {
            if (ThisAddin.isWps())
            {
                //解决wps工具提示弹出和消失有延时的bug
                toolTip1.Show(toolTip1.GetToolTip(checkBoxFilterCatalog), checkBoxFilterCatalog, -10000, -10000, 100);
            }
        }

        public bool LocateSelfQuery(string id)
        {
            // Panels and focus change only when the node was found. On false the current view is
            // left as it is.
            bool ret = this.selfQueryResourcePanel.LocateSelfQuery(id);
            if (ret)
            {
                ShowVisiblePanel(0);
                this.selfQueryResourcePanel.Focus();

                this.selfQueryResourcePanel.mwTreeView1.Focus();
            }
            return ret;
        }

        public bool LocateSelfQuery(string[] ids)
        {
            bool ret = this.selfQueryResourcePanel.LocateSelfQuery(ids);
            if (ret)
            {
                ShowVisiblePanel(0);
                this.selfQueryResourcePanel.Focus();

                this.selfQueryResourcePanel.mwTreeView1.Focus();
            }
            return ret;
        }

        /// <summary>
        /// 显示对应Panel
        /// </summary>
        /// <param name="index"></param>
        private void ShowVisiblePanel(int index)
        {            
            // Does nothing while the source combo is hidden, so the panel choice made in
            // InitSelfQueryTreeViewNode stays.
            if (panelDatasetSource.Visible)
            {
                var workbook = ThisAddin.ActiveWorkbook;
                WorkbookBindData workbookBindData = ThisAddin.GetWorkbookBindData(workbook);
                // The index is stored in the active workbook's bind data, which lets
                // SetPanelSelectMode restore it for that workbook.
                workbookBindData.DatasetTypeIndex = index;
                // Assigning SelectedIndex raises SelectedIndexChanged, which calls this method
                // again with the same index. There the guard skips the assignment, so the
                // recursion stops. Example: at 0, a call with 1 sets 1, the nested call shows the
                // system panel, and the outer switch shows it again.
                if (comboBoxDatasetSource.SelectedIndex != index)
                {
                    comboBoxDatasetSource.SelectedIndex = index;
                }
                switch (comboBoxDatasetSource.SelectedIndex)
                {
                    case 0:
                        panelSystemDataset.Visible = false;
                        panelSelfQuery.Visible = true;
                        break;
                    case 1:
                        panelSystemDataset.Visible = true;
                        panelSelfQuery.Visible = false;
                        break;
                    // Any other index, such as -1, leaves panel visibility unchanged.
                    default:
                        break;
                }
            }
        }

        public void SetPanelSelectMode()
        {
            // Without ShowSystemDataset only the tip label is reset, to the text stored in
            // SelfQueryResourcePanel's resources under the label name plus ".Text".
            if (!SelfQueryHelper.ShowSystemDataset)//未选择显示系统数据集
            {
                selfQueryResourcePanel.labelTreeViewTip.BackColor = Color.White;
                var resource = new ComponentResourceManager(typeof(SelfQueryResourcePanel));
                var text = resource.GetString(selfQueryResourcePanel.labelTreeViewTip.Name + ".Text");
                this.selfQueryResourcePanel.labelTreeViewTip.Text = text;
            }
            else
            {
                ExcelApi.Workbook workbook = ThisAddin.ActiveWorkbook;
                if (workbook != null)
                {
                    WorkbookBindData workbookBindData = ThisAddin.GetWorkbookBindData(workbook);
                    // This gray marks the side that cannot be used for the workbook.
                    Color color = Color.FromArgb(230, 230, 230);
                    if (workbookBindData.IsSelfQueryReport == "")//新建报表
                    {
                        // A workbook with an empty marker goes back to its stored dataset choice,
                        // with everything enabled.
                        ShowVisiblePanel(workbookBindData.DatasetTypeIndex);//显示下拉菜单
                        panelSystemDataset.Enabled = true;
                        panelDatasetSource.Enabled = true;
                        panelSelfQuery.Enabled = true;
                        multiSelectResourceControl1.TreeView.BackColor = Color.Transparent;

                        var resource = new ComponentResourceManager(typeof(SelfQueryResourcePanel));
                        selfQueryResourcePanel.mwTreeView1.BackColor = Color.White;

                        selfQueryResourcePanel.labelTreeViewTip.BackColor = Color.White;
                        var text = resource.GetString(this.selfQueryResourcePanel.labelTreeViewTip.Name + ".Text");
                        this.selfQueryResourcePanel.labelTreeViewTip.Text = text;
                    }
                    else if (workbookBindData.IsSelfQueryReport == "true")
                    {
                        // For "true" the combo and system panel are disabled, the view is forced
                        // to index 0, and the browse tree's selection is cleared and grayed.
                        panelDatasetSource.Enabled = false;
                        panelSystemDataset.Enabled = false;
                        panelSelfQuery.Enabled = true;
                        ShowVisiblePanel(0);//显示自制查询数据集
                        (multiSelectResourceControl1.TreeView as MWControlSuite.MWTreeView).ClearSelNodes();
                        multiSelectResourceControl1.TreeView.BackColor = color;

                        var resource = new ComponentResourceManager(typeof(SelfQueryResourcePanel));
                        selfQueryResourcePanel.mwTreeView1.BackColor = Color.White;

                        selfQueryResourcePanel.labelTreeViewTip.BackColor = Color.White;
                        var text = resource.GetString(this.selfQueryResourcePanel.labelTreeViewTip.Name + ".Text");
                        this.selfQueryResourcePanel.labelTreeViewTip.Text = text;
                    }
                    else if (workbookBindData.IsSelfQueryReport == "false")
                    {
                        // For "false" the view is forced to index 1. The self-query tree and tip
                        // are grayed, and the tip shows the formatted warning. Any other marker
                        // value, or no active workbook, changes nothing.
                        panelDatasetSource.Enabled = false;
                        panelSystemDataset.Enabled = true;
                        panelSelfQuery.Enabled = false;
                        ShowVisiblePanel(1);//显示系统数据集
                        selfQueryResourcePanel.mwTreeView1.BackColor = color;
                        selfQueryResourcePanel.labelTreeViewTip.BackColor = color;
                        selfQueryResourcePanel.labelTreeViewTip.Text = String.Format(SeldaRa.ReportHelper_PublishReportTypeWarningOnly, SeldaRa.OldDataSet);
                        multiSelectResourceControl1.TreeView.BackColor = Color.Transparent;
                    }
                }
            }
        }

        /// <summary>
        /// 切换报表后,清除Panel中树中的选中的路径。
        /// </summary>
        public void ClearSelfQueryPanelTag()
        {
            // Replaces the tree's Tag with a fresh value from InitSelfQueryFolder, which drops the
            // path that was stored there.
            selfQueryResourcePanel.mwTreeView1.Tag = SelfQueryHelper.InitSelfQueryFolder();
        }

        /// <summary>
        /// 数据集类型选择框
        /// </summary>
        private void comboBoxDatasetSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Going through ShowVisiblePanel also saves the user's choice into the active
            // workbook's bind data.
            this.ShowVisiblePanel(comboBoxDatasetSource.SelectedIndex);
        }

        private void panelNoData_Paint(object sender, PaintEventArgs e)
        {
            Color color = Color.FromArgb(130, 135, 144);
            // Draws a 1 px border on the left, top and right sides in the DrawBorder order left,
            // top, right, bottom. The bottom side is set to None, so no bottom line is drawn.
            ControlPaint.DrawBorder(e.Graphics, panelNoData.ClientRectangle,
                color, 1, ButtonBorderStyle.Solid,
                color, 1, ButtonBorderStyle.Solid,
                color, 1, ButtonBorderStyle.Solid,
                Color.Transparent, 1, ButtonBorderStyle.None);
        }
    }
}
