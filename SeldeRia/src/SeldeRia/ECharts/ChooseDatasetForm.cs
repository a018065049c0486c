/*
 * A modal WinForms picker that lets the Excel add-in user choose one dataset node from catalog
 * trees. Two resource controls share one spot: control1 browses the full catalog and control2
 * shows search results, with only one visible at a time. A self-query panel sits on a second tab,
 * or replaces the tab control entirely when rebuild finds system datasets unavailable. Set
 * AddInStatus before calling InitTree, because rebuild and InitSelfQuery pass that connection on.
 * OK, drag-drop and Cancel close the dialog through DialogResult, and callers read the chosen node
 * from selectNode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Excel = NetOffice.ExcelApi;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Util;
using Newtonsoft.Json;
using System.Text;
using SeldeRia.SelfQuery;

namespace SeldeRia.ECharts
{
    public class ChooseDatasetForm : FormBase
    {
        /// <summary>
        /// Connection handed to both resource controls by the AddInStatus setter and to the
        /// self-query panel by InitSelfQuery.
        /// </summary>
        private AddinWebConnect _addInStatus = null;
        /// <summary>
        /// Guards InitTree so the trees are built only once per form instance.
        /// </summary>
        private bool _init = false;
        private ServerInfo _loginServ = null;

        private System.ComponentModel.IContainer components = null;
        private MultiSelectResourceControl multiSelectResourceControl1;
        private MultiSelectResourceControl multiSelectResourceControl2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.CheckBox checkBoxFilterCatalog;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panelSystemResource;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageSystemResource;
        private System.Windows.Forms.TabPage tabPageSelfQuery;
        private System.Windows.Forms.Panel panelSelfQuery;
        private System.Windows.Forms.Panel panelResource;
        private SeldeRia.SelfQuery.SelfQueryResourcePanel selfQueryResourcePanel1;

        /// <summary>
        /// Position and size in points, filled from the current Excel selection by InitPosition.
        /// </summary>
        protected float left { get; set; }
        protected float top { get; set; }
        protected float width { get; set; }
        protected float height { get; set; }
        /// <summary>
        /// The dialog's result. It stays null if OK closes the form without any node of a dataset
        /// type selected.
        /// </summary>
        public new WordAddInBase.Tree.AsyncTreeNode selectNode { get; protected set; } = null;

        public ChooseDatasetForm()
        {
            InitializeComponent();
            // control2 copies control1's location, size and anchor so the two overlap exactly, and
            // toggling Visible swaps them.
            multiSelectResourceControl2.Location = multiSelectResourceControl1.Location;
            multiSelectResourceControl2.Size = multiSelectResourceControl1.Size;
            multiSelectResourceControl2.Anchor = multiSelectResourceControl1.Anchor;
            multiSelectResourceControl1.treeDataset.isChooseDataSetFrom = true;
            multiSelectResourceControl2.treeDataset.isChooseDataSetFrom = true;
            multiSelectResourceControl1.treeDataset.dragAndDropEvent += new EventHandler<DragDropArgs>(treeDataset_dragAndDropEvent);
            multiSelectResourceControl2.treeDataset.dragAndDropEvent += new EventHandler<DragDropArgs>(treeDataset_dragAndDropEvent);
            // Only the search-result tree gets the double-click handler, which jumps back to the
            // same node in the full tree.
            multiSelectResourceControl2.treeDataset.TreeNodeDblclkEvent += new TreeNodeDblclkEventHandler(treeDataset_TreeNodeDblclkEvent);
            multiSelectResourceControl1.setSingleSelect();
            multiSelectResourceControl2.setSingleSelect();
            this.buttonClear.Visible = false;
            // OK stays disabled until CheckButtonState finds a selected node of a chart-drawable
            // type.
            this.buttonOK.Enabled = false;
            this.AcceptButton = this.buttonOK;
            this.multiSelectResourceControl1.TreeView.AfterSelect += TreeView_AfterSelect;
            this.multiSelectResourceControl2.TreeView.AfterSelect += TreeView_AfterSelect;
            this.multiSelectResourceControl1.treeDataset.clearContextMenuStrip();
            this.multiSelectResourceControl2.treeDataset.clearContextMenuStrip();
            InitPosition();
            // Focus is bounced at once to the checkbox's parent, so the filter checkbox never
            // keeps keyboard focus.
            this.checkBoxFilterCatalog.GotFocus += CheckBoxFilterCatalog_GotFocus; 
        }

        /// <summary>
        /// Passes focus to the sender's parent control.
        /// </summary>
        private void CheckBoxFilterCatalog_GotFocus(object sender, EventArgs e)
        {
            (sender as Control).Parent.Focus();
        }

        /// <summary>
        /// 取得所选择单元格的位置信息
        /// </summary>
        private void InitPosition()
        {
            var selection = (ExcelAddin.ThisAddin.Application as Excel.Application).Selection;
            // Selection can be something other than a Range, such as a shape. In that case fixed
            // defaults of 100,100 and 450x300 are used.
            if (selection is Excel.Range)
            {
                Excel.Range range = selection as Excel.Range;
                width = float.Parse(range.Width.ToString());
                height = float.Parse(range.Height.ToString());
                top = float.Parse(range.Top.ToString());
                left = float.Parse(range.Left.ToString());
                // Caps the size at 1920x1080. A single cell is then overridden to 450x300, so a
                // 64x20 cell still gives 450x300.
                width = width > 1920 ? 1920 : width;
                height = height > 1080 ? 1080 : height;
                if (range.Count == 1)
                {
                    width = 450;
                    height = 300;
                }
                // Releases the NetOffice wrapper for the range once its values are copied out.
                range.Dispose();
            }
            else
            {
                left = 100;
                top = 100;
                width = 450;
                height = 300;
            }
        }

        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            CheckButtonState();
        }

        /// <summary>
        /// Enables OK when any selected node's NodeType matches an EChartsDrawingTypes entry. The
        /// self-query tree replaces the system tree when the self-query tab is selected, or when
        /// the tab control is hidden.
        /// </summary>
        private void CheckButtonState()
        {
            bool bValid = false;

            var tree = multiSelectResourceControl1.Visible ? multiSelectResourceControl1.TreeView : multiSelectResourceControl2.TreeView;
            if ((tabControl1.Visible && tabControl1.SelectedTab == tabPageSelfQuery) || !tabControl1.Visible)
            {
                tree = selfQueryResourcePanel1.mwTreeView1.Visible ? selfQueryResourcePanel1.mwTreeView1 : selfQueryResourcePanel1.mwTreeView2;
            }
            // A tree that is not an MWTreeView leaves OK disabled.
            if (tree is MWControlSuite.MWTreeView)
            {
                foreach (var node in (tree as MWControlSuite.MWTreeView).SelNodes.Values)
                {
                    var treeNode = (WordAddInBase.Tree.AsyncTreeNode)((MWControlSuite.MWTreeNodeWrapper)node).Node;
                    foreach (var item in DatasetResourceTree.EChartsDrawingTypes)
                    {
                        if (item.ToString() == treeNode.NodeType)
                        {
                            bValid = true;
                            break;
                        }
                    }
                }
            }
            buttonOK.Enabled = bValid;
        }

        /// <summary>
        /// Switches from search results back to the full tree and locates the double-clicked node
        /// by its id.
        /// </summary>
        private void treeDataset_TreeNodeDblclkEvent(object sender, WordAddInBase.Tree.AsyncTreeNode node)
        {
            SetTree1Visible(true);
            multiSelectResourceControl2.Visible = false;
            Locate(node.NodeId);
        }

        public void Locate(string p)
        {
            multiSelectResourceControl1.Locate(p);
        }
        /// <summary>
        /// Must run after AddInStatus is set. Repeated calls do nothing.
        /// </summary>
        public void InitTree()
        {
            if (!_init)
            {
                _loginServ = AddInStatus.getServerInfo();
                rebuild();
                _init = true;
            }
        }
        /// <summary>
        /// Shows the full tree, hides the search results and resets the search box to its
        /// placeholder state. A null Tag marks the placeholder.
        /// </summary>
        private new void rebuild()
        {
            multiSelectResourceControl1.rebuild(true);
            multiSelectResourceControl2.rebuild(false);
            SetTree1Visible(true);
            multiSelectResourceControl2.Visible = false;
            this.buttonClear.Visible = false;
            textBox1.Text = SeldaRa.Search;
            textBox1.Tag = null;
            textBox1.ForeColor = System.Drawing.Color.LightGray;
            // Without old datasets or the system-dataset option, the self-query panel is moved out
            // of its tab and the tab control is hidden. From then on CheckButtonState and buttonOK
            // always read the self-query tree.
            if (!Helper.LicenseHelper.hasOldDataSet() || !Helper.SelfQueryHelper.ShowSystemDataset)
            {
                this.panelResource.Controls.Add(this.panelSelfQuery);
                this.tabControl1.Visible = false;
                panelSelfQuery.Dock = DockStyle.Fill;
            }
            InitSelfQuery();
        }

        /// <summary>
        /// Hooks self-query selection into CheckButtonState. AcceptButton is cleared while its
        /// search box has focus, so pressing Enter there does not press OK.
        /// </summary>
        private void InitSelfQuery()
        {
            this.selfQueryResourcePanel1.InitSelfQueryTreeViewControl();
            this.selfQueryResourcePanel1.InitPanel(this.AddInStatus);
            this.selfQueryResourcePanel1.mwTreeView1.AfterSelect += TreeView_AfterSelect;
            this.selfQueryResourcePanel1.mwTreeView2.AfterSelect += TreeView_AfterSelect;
            this.selfQueryResourcePanel1.textBoxSearchReportDataset.Enter += TextBoxSearchReportDataset_Enter;
            this.selfQueryResourcePanel1.textBoxSearchReportDataset.Leave += TextBoxSearchReportDataset_Leave;
        }

        private void TextBoxSearchReportDataset_Leave(object sender, EventArgs e)
        {
            AcceptButton = buttonOK;
        }

        private void TextBoxSearchReportDataset_Enter(object sender, EventArgs e)
        {
            AcceptButton = null;
        }

        /// <summary>
        /// Closes with OK using the first dragged node, so e.nodes must hold at least one node.
        /// </summary>
        private void treeDataset_dragAndDropEvent(object sender, DragDropArgs e)
        {
            // 双击表格对话框直接关闭
            this.selectNode = e.nodes[0];
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// The setter pushes the connection into both resource controls, keeping them in step with
        /// this form.
        /// </summary>
        public AddinWebConnect AddInStatus
        {
            get { return _addInStatus; }
            set
            {
                _addInStatus = value;
                multiSelectResourceControl1.addInStatus = value;
                multiSelectResourceControl2.addInStatus = value;
            }
        }
        /// <summary>
        /// Acts only when control1's tree is an MWTreeView; otherwise nothing changes. While the
        /// tree is shown, highlight is kept after focus is lost.
        /// </summary>
        private void SetTree1Visible(bool b)
        {
            if (multiSelectResourceControl1.TreeView is MWControlSuite.MWTreeView)
            {
                (multiSelectResourceControl1.TreeView as MWControlSuite.MWTreeView).HighLightOnLostFocus = b;
                if (b) multiSelectResourceControl1.Focus();
                multiSelectResourceControl1.Visible = b;
            }
        }
        /// <summary>
        /// Enter with non-blank text runs a catalog search.
        /// </summary>
        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r' && textBox1.Text.Trim().Length > 0)
            {
                SearchCatalog();
            }
        }

        /// <summary>
        /// Swaps to control2 and fills it with the catalog paths matching the trimmed text, queried
        /// with "READ" and -1. With the filter on, the ECharts drawing type names are sent so the
        /// server applies the filter.
        /// </summary>
        private void SearchCatalog()
        {
            this.buttonClear.Visible = true;

            SetTree1Visible(false);
            multiSelectResourceControl2.Visible = true;

            CatalogService catalogService = new CatalogService(this.AddInStatus);
            ICatalogElement[][] res;
            if (multiSelectResourceControl2.treeDataset.isFilterEmptyCatalog)
            {
                res = catalogService.getNodesAndParentExAfterFilter(textBox1.Text.Trim(), "READ", -1, DatasetResourceTree.EChartsDrawingTypes.Select(t => t.ToString()).ToArray());
            }
            else
            {
                res = catalogService.getNodesAndParentEx(textBox1.Text.Trim(), "READ", -1);
            }

            multiSelectResourceControl2.TreeView.Nodes.Clear();
            foreach (ICatalogElement[] data in res)
            {
                // Each result is a root-to-node path. Paths whose second element is DATASOURCES
                // are skipped.
                if (data.Length > 1 && data[1].type == "DATASOURCES") continue;
                // In choose mode, a path longer than 3 is skipped when its third-from-last element
                // is a query-definition view. For a 5-element path, that is index 2.
                if (multiSelectResourceControl2.treeDataset.isChooseDataSetFrom && data.Length > 3 &&
                    data[data.Length - 3].type == CatalogElementType.DATASETQUERYDEFVIEW.ToString())
                    continue;
                multiSelectResourceControl2.treeDataset.AddTree(data, multiSelectResourceControl2.TreeView.Nodes);
            }
            // Expands every result so matches are visible without clicking.
            foreach (TreeNode node in multiSelectResourceControl2.TreeView.Nodes)
            {
                node.ExpandAll();
            }
        }

        /// <summary>
        /// Empties the box and reuses the Leave handler to restore the placeholder, then returns to
        /// the full tree if results were shown.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            textBox1.Text = string.Empty;
            textBox1_Leave(textBox1, e);
            this.buttonClear.Visible = false;
            if (!multiSelectResourceControl1.Visible)
            {
                SetTree1Visible(true);
                multiSelectResourceControl2.Visible = false;
            }
        }
        /// <summary>
        /// Tag "NOT_NULL" marks real user text, so the Enter handler will not wipe it. AcceptButton
        /// is restored on leaving.
        /// </summary>
        private void textBox1_Leave(object sender, EventArgs e)
        {
            if (textBox1.Text == "")
            {
                textBox1.Tag = null;
                textBox1.ForeColor = Color.LightGray;
                textBox1.Text = SeldaRa.Search;
            }
            else
            {
                textBox1.Tag = "NOT_NULL";
                textBox1.ForeColor = multiSelectResourceControl1.ForeColor;
            }
            AcceptButton = buttonOK;
        }

        /// <summary>
        /// Clears the box only when it holds the placeholder, and disables Enter-to-OK while
        /// typing.
        /// </summary>
        private void textBox1_Enter(object sender, EventArgs e)
        {
            AcceptButton = null;
            if (textBox1.Tag == null)
            {
                textBox1.Text = "";
                textBox1.ForeColor = multiSelectResourceControl1.ForeColor;
            }
        }

        /// <summary>
        /// Picks the tree the same way CheckButtonState does, then collects selected nodes whose
        /// type matches a DatasetTypes entry.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            var tree = multiSelectResourceControl1.Visible ? multiSelectResourceControl1.TreeView : multiSelectResourceControl2.TreeView;
            if ((tabControl1.Visible && tabControl1.SelectedTab == tabPageSelfQuery) || !tabControl1.Visible)
            {
                tree = selfQueryResourcePanel1.mwTreeView1.Visible ? selfQueryResourcePanel1.mwTreeView1 : selfQueryResourcePanel1.mwTreeView2;
            }
            List<WordAddInBase.Tree.AsyncTreeNode> nodes = new List<WordAddInBase.Tree.AsyncTreeNode>();
            if (tree is MWControlSuite.MWTreeView)
            {
                foreach (var node in (tree as MWControlSuite.MWTreeView).SelNodes.Values)
                {
                    // treeDataset_dragAndDropEvent要求节点为WordAddInBase.Tree.AsyncTreeNode
                    var treeNode = (WordAddInBase.Tree.AsyncTreeNode)((MWControlSuite.MWTreeNodeWrapper)node).Node;
                    // Here the list is DatasetTypes, not the EChartsDrawingTypes list that
                    // CheckButtonState uses to enable the button.
                    foreach (var item in DatasetResourceTree.DatasetTypes)
                    {
                        if (item.ToString() == treeNode.NodeType)
                        {
                            nodes.Add(treeNode);
                            break;
                        }
                    }
                }
            }
            else
            {
                // A plain tree contributes its SelectedNode cast directly.
                nodes.Add((WordAddInBase.Tree.AsyncTreeNode)tree.SelectedNode);
            }

            // When several nodes qualify, the last one wins.
            foreach (var node in nodes)
            {
                this.selectNode = node;
            }
            // Closes with OK even when no node qualified, leaving selectNode unchanged.
            this.DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Swaps the filter icon and tooltip and sets the empty-catalog filter on both trees. It
        /// then re-runs the search if results are shown, otherwise it refreshes the current node of
        /// the full tree.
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
            toolTip1.SetToolTip(checkBoxFilterCatalog, checkBoxFilterCatalog.Checked ? SeldaRa.CancelFilterEmptyCatalog : SeldaRa.FilterEmptyCatalog);

            multiSelectResourceControl1.treeDataset.isFilterEmptyCatalog = checkBoxFilterCatalog.Checked;
            multiSelectResourceControl2.treeDataset.isFilterEmptyCatalog = checkBoxFilterCatalog.Checked;
            if (multiSelectResourceControl2.Visible)
                SearchCatalog();
            else
                multiSelectResourceControl1.treeDataset.RefreshCurrentNode();
        }

        private void ChooseDatasetForm_Load(object sender, EventArgs e)
        {

        }

        private void selfQueryResourcePanel1_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        /// <summary>
        /// Switching tabs changes which tree is read, so OK's state is rechecked.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckButtonState();
        }

        static Func<CatalogElementType, string> fq;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Both resource controls, the search box and the filter checkbox sit in
        /// panelSystemResource on the first tab, and the self-query panel sits on the second.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseDatasetForm));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.checkBoxFilterCatalog = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelSystemResource = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageSystemResource = new System.Windows.Forms.TabPage();
            this.tabPageSelfQuery = new System.Windows.Forms.TabPage();
            this.panelSelfQuery = new System.Windows.Forms.Panel();
            this.panelResource = new System.Windows.Forms.Panel();
            this.multiSelectResourceControl1 = new MultiSelectResourceControl();
            this.multiSelectResourceControl2 = new MultiSelectResourceControl();
            this.selfQueryResourcePanel1 = new SeldeRia.SelfQuery.SelfQueryResourcePanel();
            this.panelSystemResource.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageSystemResource.SuspendLayout();
            this.tabPageSelfQuery.SuspendLayout();
            this.panelSelfQuery.SuspendLayout();
            this.panelResource.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.ForeColor = System.Drawing.Color.LightGray;
            this.textBox1.Name = "textBox1";
            this.textBox1.Enter += new System.EventHandler(this.textBox1_Enter);
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
            this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonClear
            // 
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.BackColor = System.Drawing.Color.White;
            this.buttonClear.FlatAppearance.BorderSize = 0;
            this.buttonClear.Image = SeldaRa.clear;
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = false;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // checkBoxFilterCatalog
            // 
            resources.ApplyResources(this.checkBoxFilterCatalog, "checkBoxFilterCatalog");
            this.checkBoxFilterCatalog.BackColor = System.Drawing.Color.White;
            this.checkBoxFilterCatalog.BackgroundImage = SeldaRa.filtertree;
            this.checkBoxFilterCatalog.FlatAppearance.BorderSize = 0;
            this.checkBoxFilterCatalog.Name = "checkBoxFilterCatalog";
            this.toolTip1.SetToolTip(this.checkBoxFilterCatalog, resources.GetString("checkBoxFilterCatalog.ToolTip"));
            this.checkBoxFilterCatalog.UseVisualStyleBackColor = false;
            this.checkBoxFilterCatalog.CheckedChanged += new System.EventHandler(this.checkBoxFilterCatalog_CheckedChanged);
            // 
            // panelSystemResource
            // 
            resources.ApplyResources(this.panelSystemResource, "panelSystemResource");
            this.panelSystemResource.Controls.Add(this.checkBoxFilterCatalog);
            this.panelSystemResource.Controls.Add(this.buttonClear);
            this.panelSystemResource.Controls.Add(this.multiSelectResourceControl1);
            this.panelSystemResource.Controls.Add(this.multiSelectResourceControl2);
            this.panelSystemResource.Controls.Add(this.textBox1);
            this.panelSystemResource.Name = "panelSystemResource";
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPageSystemResource);
            this.tabControl1.Controls.Add(this.tabPageSelfQuery);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageSystemResource
            // 
            this.tabPageSystemResource.Controls.Add(this.panelSystemResource);
            resources.ApplyResources(this.tabPageSystemResource, "tabPageSystemResource");
            this.tabPageSystemResource.Name = "tabPageSystemResource";
            this.tabPageSystemResource.UseVisualStyleBackColor = true;
            // 
            // tabPageSelfQuery
            // 
            this.tabPageSelfQuery.Controls.Add(this.panelSelfQuery);
            resources.ApplyResources(this.tabPageSelfQuery, "tabPageSelfQuery");
            this.tabPageSelfQuery.Name = "tabPageSelfQuery";
            this.tabPageSelfQuery.UseVisualStyleBackColor = true;
            // 
            // panelSelfQuery
            // 
            this.panelSelfQuery.Controls.Add(this.selfQueryResourcePanel1);
            resources.ApplyResources(this.panelSelfQuery, "panelSelfQuery");
            this.panelSelfQuery.Name = "panelSelfQuery";
            // 
            // panelResource
            // 
            resources.ApplyResources(this.panelResource, "panelResource");
            this.panelResource.Controls.Add(this.tabControl1);
            this.panelResource.Name = "panelResource";
            // 
            // multiSelectResourceControl1
            // 
            resources.ApplyResources(this.multiSelectResourceControl1, "multiSelectResourceControl1");
            this.multiSelectResourceControl1.Name = "multiSelectResourceControl1";
            // 
            // multiSelectResourceControl2
            // 
            resources.ApplyResources(this.multiSelectResourceControl2, "multiSelectResourceControl2");
            this.multiSelectResourceControl2.Name = "multiSelectResourceControl2";
            // 
            // selfQueryResourcePanel1
            // 
            resources.ApplyResources(this.selfQueryResourcePanel1, "selfQueryResourcePanel1");
            this.selfQueryResourcePanel1.Name = "selfQueryResourcePanel1";
            this.selfQueryResourcePanel1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.selfQueryResourcePanel1_KeyPress);
            // 
            // ChooseDatasetForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelResource);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseDatasetForm";
            this.Load += new System.EventHandler(this.ChooseDatasetForm_Load);
            this.panelSystemResource.ResumeLayout(false);
            this.panelSystemResource.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageSystemResource.ResumeLayout(false);
            this.tabPageSelfQuery.ResumeLayout(false);
            this.panelSelfQuery.ResumeLayout(false);
            this.panelResource.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
