/*
 * A modal picker lets the user choose one workbook from the server catalog tree and returns its id
 * and its slash-joined alias path. The constructor wraps the tree view in an ExcelTemplateTree and
 * loads the root elements. If a template id was given, it then walks that template's catalog path
 * down the tree, fetching and expanding each node it matches. Selecting a node fills four
 * read-only boxes, and OK is enabled only for workbook nodes. The search box swaps the tree for
 * flat search results, and the filter check box switches both browsing and search to the filtered
 * catalog calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SeldeRia
{
    public class SelectExcelImportForm : Talsarix.WebClient.Util.FormBase
    {
        /// <summary>
        /// Holds the id passed to the constructor, and after OK the chosen workbook's id; Cancel
        /// leaves it unchanged.
        /// </summary>
        public string ExcelTemplateId;
        // 路径：以“/”分割
        public string ExcelTemplatePath;

        /// <summary>
        /// Owns all loading of treeView1's nodes; it can only be created after InitializeComponent,
        /// because treeView1 does not exist before then.
        /// </summary>
        private ExcelTemplateTree templateTree;
        private System.ComponentModel.IContainer components;
        private TreeView treeView1;
        private Label label1;
        private Label labelID;
        private Label labelName;
        private TextBox textBoxID;
        private TextBox textBoxName;
        private Label labelAlias;
        private TextBox textBoxAlias;
        private Label labelPath;
        private TextBox textBoxPath;
        private Button buttonOK;
        private Button buttonCancel;
        private ImageList imageList1;
        public TextBox textBoxSearch;
        private Label hasNoResultLabel;
        private CheckBox checkBoxFilterCatalog;
        private ToolTip toolTip1;

        public SelectExcelImportForm(string ExcelTemplate)
        {
            ExcelTemplateId = ExcelTemplate;
            InitializeComponent();
            templateTree = new ExcelTemplateTree(treeView1);
            templateTree.initTree(ExcelAddin.ThisAddin.WebConnect, null);
            // Hooked before the path walk below, so each SelectedNode assignment there also fills
            // the text boxes and can enable OK.
            treeView1.AfterSelect += treeView1_AfterSelect;
            // Stays disabled until a workbook node is selected; UpdateTextInfo switches it on and
            // off from then on.
            this.buttonOK.Enabled = false;

            // Excel工作表适配Talsarix4.0界面的改变，因此目录名不显示截断
            if (this.treeView1.ItemHeight < 20)
            {
                this.treeView1.ItemHeight = 20;
            }

            //选中当前列表
            if (ExcelTemplate != null)
            {
                Talsarix.WebClient.Http.CatalogService catalogService = new Talsarix.WebClient.Http.CatalogService(ExcelAddin.ThisAddin.WebConnect);
                // The loop treats the path as ordered from the root down, looking up each element
                // by id among one level of nodes, starting at the roots.
                var elementPath = catalogService.getCatalogElementPath(ExcelTemplate);
                if (elementPath != null)
                {
                    var tempNodes = treeView1.Nodes;
                    foreach (var elem in elementPath)
                    {
                        bool bMatch = false;
                        foreach (WordAddInBase.Tree.AsyncTreeNode node in tempNodes)
                        {
                            if (node.NodeId == elem.id)
                            {
                                tempNodes = node.Nodes;
                                // Children are fetched before descending, because a node with
                                // children otherwise holds only the "temp" placeholder that
                                // AddTreeNode adds.
                                templateTree.initChildren2(node);
                                node.Expand();
                                // Each matched level becomes the selection in turn, so the deepest
                                // matched node is the one left selected.
                                treeView1.SelectedNode = node;
                                bMatch = true;
                                break;
                            }
                        }
                        // Stops at the first level without a match, for example when FillChild
                        // skipped that element, and keeps the last match selected.
                        if (!bMatch)
                            break;
                    }
                }
            }
            // The four detail boxes are read-only, and each hides its caret whenever it gains
            // focus.
            textBoxID.GotFocus += new EventHandler(TextBox_GotFocus);
            textBoxName.GotFocus += new EventHandler(TextBox_GotFocus);
            textBoxAlias.GotFocus += new EventHandler(TextBox_GotFocus);
            textBoxPath.GotFocus += new EventHandler(TextBox_GotFocus);
        }
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.UpdateTextInfo(e.Node);
        }
        private void TextBox_GotFocus(Object sender, EventArgs e)
        {
            HideCaret(((Control)sender).Handle);
        }
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool HideCaret(IntPtr hWnd);

        // 更新路径id等4个信息
        private void UpdateTextInfo(TreeNode node)
        {
            // Nodes that are not AsyncTreeNode leave the boxes and the OK button unchanged.
            WordAddInBase.Tree.AsyncTreeNode asynNode = node as WordAddInBase.Tree.AsyncTreeNode;
            if (asynNode != null)
            {
                if (asynNode.NodeType == Talsarix.WebClient.CatalogElementType.WORKBOOK.ToString())
                {
                    this.textBoxID.Text = asynNode.NodeId;
                    this.textBoxName.Text = asynNode.NodeName;
                    this.textBoxAlias.Text = asynNode.NodeAlias;
                    var nodeNames = new List<string>();
                    // Walks up through the parents, prepending each alias, so workbook "Q1" under
                    // "Reports" under "Root" gives "Root/Reports/Q1". The walk stops at the first
                    // parent that is not an AsyncTreeNode, including a root's null parent.
                    while (asynNode != null)
                    {
                        nodeNames.Insert(0, asynNode.NodeAlias);
                        asynNode = asynNode.Parent as WordAddInBase.Tree.AsyncTreeNode;
                    }
                    this.textBoxPath.Text = String.Join("/", nodeNames);
                    if (!buttonOK.Enabled)
                    {
                        buttonOK.Enabled = true;
                    }
                }
                else
                {
                    // Any non-workbook node, such as a folder, clears all four boxes and disables
                    // OK.
                    this.textBoxID.Text = String.Empty;
                    this.textBoxName.Text = String.Empty;
                    this.textBoxAlias.Text = String.Empty;
                    this.textBoxPath.Text = String.Empty;
                    if (buttonOK.Enabled)
                    {
                        buttonOK.Enabled = false;
                    }
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Both values are read back from the boxes, so they reflect the last workbook that was
            // selected.
            ExcelTemplateId = this.textBoxID.Text;
            ExcelTemplatePath = this.textBoxPath.Text;
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void treeView1_DoubleClick(object sender, EventArgs e)
        {
            // The ID box is filled only for workbook nodes, so a double-click on a folder does not
            // confirm.
            if (!string.IsNullOrEmpty(this.textBoxID.Text))
                buttonOK_Click(sender, e);
        }

        private void textBoxSearch_Enter(object sender, EventArgs e)
        {
            // Clearing AcceptButton stops Enter in the search box from pressing OK, so KeyPress
            // runs the search instead; Leave restores it.
            this.AcceptButton = null;
            // A null Tag means the box shows the grey placeholder, which is cleared on entry; a
            // set Tag means the text was typed by the user.
            if (textBoxSearch.Tag == null)
            {
                textBoxSearch.Text = "";
                textBoxSearch.ForeColor = label1.ForeColor;
            }
        }

        private void textBoxSearch_Leave(object sender, EventArgs e)
        {
            this.AcceptButton = buttonOK;
            // An empty box gets its placeholder back and its Tag reset, which marks that no search
            // is active.
            if (textBoxSearch.Text == "")
            {
                textBoxSearch.Tag = null;
                textBoxSearch.ForeColor = System.Drawing.Color.LightGray;
                textBoxSearch.Text = SeldaRa.Search;
                // The full tree is reloaded here only when the last search found nothing.
                if (hasNoResultLabel.Visible)
                {
                    hasNoResultLabel.Visible = false;
                    WordAddInBase.Util.WaitWindow.Show(new EventHandler<WordAddInBase.Util.WaitWindowEventArgs>((s, we) =>
                    {
                        templateTree.initTree(ExcelAddin.ThisAddin.WebConnect, null);
                    }), SeldaRa.Search + "...");
                }
            }
            else
            {
                textBoxSearch.Tag = "NOT_NULL";
                textBoxSearch.ForeColor = label1.ForeColor;
            }
        }

        private void textBoxSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The Enter key ('\r') runs the search; other keys are typed normally.
            if (e.KeyChar == '\r')
            {
                SearchCatalog();
            }
        }

        // 按关键字搜索工作簿，结果以完整路径作为别名显示
        private void SearchCatalog()
        {
            hasNoResultLabel.Visible = false;
            // Text that is only whitespace counts as empty and reloads the full tree further down.
            if (textBoxSearch.Text.Trim().Length > 0)
            {
                WordAddInBase.Util.WaitWindow.Show(new EventHandler<WordAddInBase.Util.WaitWindowEventArgs>((s, we) =>
                {
                    WordAddInBase.Util.WaitWindow waitWindow = s as WordAddInBase.Util.WaitWindow;
                    Talsarix.WebClient.Http.CatalogService catalogService = new Talsarix.WebClient.Http.CatalogService(ExcelAddin.ThisAddin.WebConnect);
                    Talsarix.WebClient.Http.ICatalogElement[][] results;
                    // With filtering on, the tree's type filter is sent as strings along with the
                    // query.
                    if (templateTree.isFilterEmptyCatalog)
                        results = catalogService.getNodesAndParentExAfterFilter(textBoxSearch.Text.Trim(), "READ", -1, templateTree.FilterTypes.Select(t => t.ToString()).ToArray());
                    else
                        results = catalogService.getNodesAndParentEx(textBoxSearch.Text.Trim(), "READ", -1);

                    waitWindow.Visible = false;
                    treeView1.Nodes.Clear();
                    // Each result array is treated as ordered from the root first to the matched
                    // element last.
                    foreach (var elements in results)
                    {
                        var last = elements[elements.Length - 1];
                        // A result is dropped if its last element or its first element is hidden
                        // by the two type lists.
                        if (Talsarix.WebClient.TreeFilterType.IsHideTreeNode(last, PubblicDisplayType, SelfFittleType))
                            continue;
                        if (Talsarix.WebClient.TreeFilterType.IsHideSaveTreeNode(elements[0], PubblicDisplayType, SelfFittleType))
                            continue;
                        // Only workbooks are shown among the search results.
                        if (elements.Last().type != Talsarix.WebClient.CatalogElementType.WORKBOOK.ToString())
                            continue;
                        // Prefixes the ancestors' aliases onto the match's alias, so [Root,
                        // Reports, Q1] becomes "Root/Reports/Q1", and the node is added flat at
                        // the top level. UpdateTextInfo then gets the same path from this single
                        // root.
                        for (int i = elements.Count() - 2; i >= 0; i--)
                        {
                            elements.Last().alias = elements[i].alias + "/" + elements.Last().alias;
                        }
                        templateTree.AddTreeNode(elements.Last(), treeView1.Nodes, true);
                    }
                    // An empty tree after filtering shows the no-result label, which
                    // textBoxSearch_Leave later checks to decide whether to reload.
                    if (treeView1.Nodes.Count == 0)
                    {
                        hasNoResultLabel.Visible = true;
                    }
                    treeView1.ExpandAll();
                }), SeldaRa.Search + "...");
                return;
            }
            // An empty query restores the normal tree from the roots.
            hasNoResultLabel.Visible = false;
            WordAddInBase.Util.WaitWindow.Show(new EventHandler<WordAddInBase.Util.WaitWindowEventArgs>((s, we) =>
            {
                templateTree.initTree(ExcelAddin.ThisAddin.WebConnect, null);
            }), SeldaRa.Search + "...");
        }

        private void checkBoxFilterCatalog_CheckedChanged(object sender, EventArgs e)
        {
            // This flag is read by initChildren and SearchCatalog, so it is set before either one
            // runs.
            templateTree.isFilterEmptyCatalog = checkBoxFilterCatalog.Checked;
            if (templateTree.isFilterEmptyCatalog)
                checkBoxFilterCatalog.BackgroundImage = SeldaRa.filtertree_select;
            else
                checkBoxFilterCatalog.BackgroundImage = SeldaRa.filtertree;

            // A null Tag means no search is active, so only the current node is refreshed;
            // otherwise the search runs again with the new filter.
            if (textBoxSearch.Tag == null)
            {
                templateTree.RefreshCurrentNode();
                return;
            }
            SearchCatalog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and applies their layout and text from the form's resources. The
        /// button, search box, double-click and filter events are wired here, while AfterSelect is
        /// wired in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectExcelImportForm));
            this.treeView1 = new TreeView();
            this.imageList1 = new ImageList(this.components);
            this.label1 = new Label();
            this.labelID = new Label();
            this.labelName = new Label();
            this.textBoxID = new TextBox();
            this.textBoxName = new TextBox();
            this.labelAlias = new Label();
            this.textBoxAlias = new TextBox();
            this.labelPath = new Label();
            this.textBoxPath = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.textBoxSearch = new TextBox();
            this.hasNoResultLabel = new Label();
            this.checkBoxFilterCatalog = new CheckBox();
            this.toolTip1 = new ToolTip(this.components);
            this.SuspendLayout();
            // 
            // treeView1
            // 
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Name = "treeView1";
            this.treeView1.DoubleClick += new EventHandler(this.treeView1_DoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelID
            // 
            resources.ApplyResources(this.labelID, "labelID");
            this.labelID.Name = "labelID";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textBoxID
            // 
            resources.ApplyResources(this.textBoxID, "textBoxID");
            this.textBoxID.Name = "textBoxID";
            this.textBoxID.ReadOnly = true;
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
            // 
            // labelAlias
            // 
            resources.ApplyResources(this.labelAlias, "labelAlias");
            this.labelAlias.Name = "labelAlias";
            // 
            // textBoxAlias
            // 
            resources.ApplyResources(this.textBoxAlias, "textBoxAlias");
            this.textBoxAlias.Name = "textBoxAlias";
            this.textBoxAlias.ReadOnly = true;
            // 
            // labelPath
            // 
            resources.ApplyResources(this.labelPath, "labelPath");
            this.labelPath.Name = "labelPath";
            // 
            // textBoxPath
            // 
            resources.ApplyResources(this.textBoxPath, "textBoxPath");
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.ReadOnly = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // textBoxSearch
            // 
            resources.ApplyResources(this.textBoxSearch, "textBoxSearch");
            this.textBoxSearch.ForeColor = System.Drawing.Color.LightGray;
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Enter += new EventHandler(this.textBoxSearch_Enter);
            this.textBoxSearch.KeyPress += new KeyPressEventHandler(this.textBoxSearch_KeyPress);
            this.textBoxSearch.Leave += new EventHandler(this.textBoxSearch_Leave);
            // 
            // hasNoResultLabel
            // 
            resources.ApplyResources(this.hasNoResultLabel, "hasNoResultLabel");
            this.hasNoResultLabel.BackColor = System.Drawing.SystemColors.Window;
            this.hasNoResultLabel.Name = "hasNoResultLabel";
            // 
            // checkBoxFilterCatalog
            // 
            resources.ApplyResources(this.checkBoxFilterCatalog, "checkBoxFilterCatalog");
            this.checkBoxFilterCatalog.BackgroundImage = SeldaRa.filtertree;
            this.checkBoxFilterCatalog.FlatAppearance.BorderSize = 0;
            this.checkBoxFilterCatalog.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            this.checkBoxFilterCatalog.Name = "checkBoxFilterCatalog";
            this.toolTip1.SetToolTip(this.checkBoxFilterCatalog, resources.GetString("checkBoxFilterCatalog.ToolTip"));
            this.checkBoxFilterCatalog.UseVisualStyleBackColor = true;
            this.checkBoxFilterCatalog.CheckedChanged += new EventHandler(this.checkBoxFilterCatalog_CheckedChanged);
            // 
            // SelectExcelImportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.checkBoxFilterCatalog);
            this.Controls.Add(this.hasNoResultLabel);
            this.Controls.Add(this.textBoxSearch);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxPath);
            this.Controls.Add(this.labelPath);
            this.Controls.Add(this.textBoxAlias);
            this.Controls.Add(this.labelAlias);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.textBoxID);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.treeView1);
            this.Name = "SelectExcelImportForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Passed together with SelfFittleType to the TreeFilterType checks that decide which
        /// catalog elements stay hidden, both while browsing and in search results.
        /// </summary>
        public static List<Talsarix.WebClient.TreeProposalTypes> PubblicDisplayType = new List<Talsarix.WebClient.TreeProposalTypes>()
        { Talsarix.WebClient.TreeProposalTypes.PUBLICFOLDER, Talsarix.WebClient.TreeProposalTypes.GLOBALRESOURCES};

        public static List<Talsarix.WebClient.TreeProposalTypes> SelfFittleType = new List<Talsarix.WebClient.TreeProposalTypes>()
        { Talsarix.WebClient.TreeProposalTypes.MYFOLDER,
        Talsarix.WebClient.TreeProposalTypes.PREPAREDDATA,
        Talsarix.WebClient.TreeProposalTypes.MYDATASOURCE,
        Talsarix.WebClient.TreeProposalTypes.PLATFORM,
        Talsarix.WebClient.TreeProposalTypes.PERSONALDATA,
        Talsarix.WebClient.TreeProposalTypes.CATALOG,
        Talsarix.WebClient.TreeProposalTypes.FREETHEME
    };

        /// <summary>
        /// A catalog tree limited to catalogs, saved folders and workbooks, which loads each node's
        /// children only when they are first needed.
        /// </summary>
        private class ExcelTemplateTree : global::WordAddInBase.Tree.CatalogTree
        {
            private Talsarix.WebClient.Http.CatalogService catalogService;

            public ExcelTemplateTree(TreeView treeView) : base(treeView)
            {
                List<Talsarix.WebClient.CatalogElementType> types = new List<Talsarix.WebClient.CatalogElementType>();
                types.Add(Talsarix.WebClient.CatalogElementType.CATALOG);
                types.Add(Talsarix.WebClient.CatalogElementType.SAVEDFOLDER);
                types.Add(Talsarix.WebClient.CatalogElementType.WORKBOOK);
                // filterTypes is also sent as strings to the filtered child query.
                this.filterTypes = types.ToArray();
            }

            /// <summary>
            /// Discards all existing nodes, including any search results, and rebuilds the tree
            /// from the root elements with a fresh service.
            /// </summary>
            public override void initTree(AddinWebConnect status, object[] args)
            {
                base.initTree(status, args);
                treeView.Nodes.Clear();
                catalogService = new Talsarix.WebClient.Http.CatalogService(addInStatus);

                // BeginUpdate and EndUpdate hold back repainting while the nodes are added.
                treeView.BeginUpdate();
                Talsarix.WebClient.Http.ICatalogElement[] elements = catalogService.getRootElements();
                FillChild(elements, treeView.Nodes);
                // 智能报告的模板库结构和Excel不同，需展开节点显示其子节点目录信息
                if (treeView.Nodes.Count > 0)
                {
                    treeView.Nodes[0].ExpandAll();
                }
                treeView.EndUpdate();
            }

            /// <summary>
            /// A public wrapper, so the form can fetch a node's children during its path walk even
            /// though initChildren is protected.
            /// </summary>
            public void initChildren2(WordAddInBase.Tree.AsyncTreeNode node)
            {
                initChildren(node);
            }

            protected override void initChildren(WordAddInBase.Tree.AsyncTreeNode node)
            {
                // hasFetch is set only after a successful fetch, so a null result leaves the node
                // emptied but unfetched, and a later call tries again.
                if (node.hasFetch)
                    return;

                node.Nodes.Clear();
                Talsarix.WebClient.Http.ICatalogElement[] children;
                // The filtered query is sent with an empty second argument and the tree's type
                // filter.
                if (isFilterEmptyCatalog)
                    children = catalogService.getChildElementsFilterFolder(node.NodeId, "", filterTypes.Select(t => t.ToString()).ToArray());
                else
                    children = catalogService.getChildElements(node.NodeId);

                if (children == null)
                    return;

                FillChild(children, node.Nodes);
                node.hasFetch = true;
            }

            private void FillChild(Talsarix.WebClient.Http.ICatalogElement[] elements, TreeNodeCollection nodes)
            {
                foreach (var e in elements)
                {
                    // An element is skipped if the shared type lists hide it; otherwise it is
                    // added only when it matches the tree's type filter.
                    if (Talsarix.WebClient.TreeFilterType.IsHideTreeNode(e, PubblicDisplayType, SelfFittleType))
                        continue;
                    if (isTypeMatch(e))
                        AddTreeNode(e, nodes, true);
                }
            }

            public WordAddInBase.Tree.AsyncTreeNode AddTreeNode(Talsarix.WebClient.Http.ICatalogElement element, TreeNodeCollection nodes, bool delay)
            {
                int index = getImageIndex(element);
                WordAddInBase.Tree.AsyncTreeNode node = new WordAddInBase.Tree.AsyncTreeNode(element.alias, index, index);
                node.NodeId = element.id;
                node.NodeType = element.type;
                node.NodeName = element.name;
                node.NodeAlias = element.alias;
                // A childless "temp" node gives the parent an expand glyph until initChildren
                // replaces it with the real children.
                if (element.hasChild)
                {
                    if (delay)
                    {
                        node.Nodes.Add(new WordAddInBase.Tree.AsyncTreeNode("temp"));
                    }
                }
                else
                {
                    // Leaf nodes are marked as fetched, so initChildren never queries the server
                    // for them.
                    node.hasFetch = true;
                    // 不包含子节点时按节点类型显示图标
                    node.ImageKey = node.SelectedImageKey = node.NodeType;
                    // The index is worked out again from the node, after its image keys were set
                    // from its type.
                    node.ImageIndex = node.SelectedImageIndex = getImageIndex(node);
                }
                if (node != null)
                {
                    nodes.Add(node);
                }
                return node;
            }
        }
    }
}
