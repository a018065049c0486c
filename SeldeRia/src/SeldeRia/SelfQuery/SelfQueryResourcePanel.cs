/*
 * Shows the active workbook's saved self queries as a folder tree, lets the user search, create,
 * edit, sync, copy, paste, move, delete and rename them, and hands field nodes to a subscriber on
 * drag or double-click. Two stores are kept in step on every edit: the "t_folder" table in the
 * workbook bind data's SelfQueryFolder DataSet, and the SelfQuerys dictionary keyed by query id.
 * mwTreeView1 is the live tree, and its nodes carry their DataRow in Tag. mwTreeView2 holds a
 * filtered copy while a search is active, and its nodes carry a bool match flag instead. The
 * context menu is rebuilt by InitAddSelfQueryContextMenu and reshaped on each opening to suit the
 * selected node type; its ItemClicked handler performs the command chosen. InitPanel must run
 * before use, since it loads the tree and fills the menu that Opening looks items up in.
 */
using MWControlSuite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SeldeRia.SelfQuery
{
    /// <summary>
    /// A user control that joins a search box, a menu button, two stacked trees and a no-data
    /// panel. Exactly one tree is visible at a time: mwTreeView1 normally, mwTreeView2 while search
    /// results are shown.
    /// </summary>
    public class SelfQueryResourcePanel : UserControl
    {

        /// <summary>
        /// Raised with the selected field nodes when a drag out of mwTreeView1 completes, or with
        /// one field node on double-click. BindingDragAndDropEvent replaces rather than adds
        /// subscribers.
        /// </summary>
        public event EventHandler<DragDropArgs> dragAndDropEvent;

        /// <summary>
        /// Set by InitPanel. Not read here except to pass it on inside every DragDropArgs raised by
        /// this control.
        /// </summary>
        private AddinWebConnect _addInStatus;

        public SelfQueryResourcePanel()
        {
            InitializeComponent();
        }

        //解决Panel控件闪烁问题
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // The bit is OR-ed in so the styles set by the base class survive. CreateParams is
                // read when the window handle is created, so the flag takes effect from handle
                // creation onward.
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        /// <summary>
        /// Setup order matters. The placeholder text and button geometry are set first, then
        /// InitFolder fills the tree for the active workbook, then the menu is built.
        /// contextMenuStrip1_Opening indexes menu items by name, so it needs the items created
        /// here.
        /// </summary>
        public void InitPanel(AddinWebConnect _addInStatus)
        {
            this._addInStatus = _addInStatus;

            // The extra hint text is added only when isWps() is true and the panel has no parent
            // form. The Leave handler builds the same string, so the placeholder looks identical
            // after the box is cleared.
            textBoxSearchReportDataset.Text = SeldaRa.Search + (ExcelAddin.ThisAddin.isWps() && ParentForm == null ? SeldaRa.MousePasteIsRecommended : "");
            // The clear button is placed one pixel below the text box top and made two pixels
            // shorter, so it sits inside the box border. For example, a box at top 5 with height
            // 23 gives a button at top 6 with height 21.
            buttonClearReportDataset.Top = textBoxSearchReportDataset.Top + 1;
            buttonClearReportDataset.Height = textBoxSearchReportDataset.Height - 2;
            buttonSelfQueryMenu.Height = buttonClearReportDataset.Height;

            InitFolder();
            InitAddSelfQueryContextMenu();
        }

        private void InitAddSelfQueryContextMenu()
        {
            // The items are cleared first so that calling InitPanel again rebuilds the menu
            // instead of appending duplicates. Opening and ItemClicked find items by Name, using
            // TreeContextMenuCommand.ToString() and the separator names "SP1" and "SP2", so these
            // names must match what createMenuItem receives.
            contextMenuStrip1.Items.Clear();

            ToolStripItem menuItem = SeldeRia.Helper.ContextMenuHelper.createMenuItem(WordAddInBase.Tree.TreeContextMenuCommand.EDIT, SeldaRa.DataSet_EditQuery_Caption, SeldaRa.DataSet_EditQuery_Caption);
            contextMenuStrip1.Items.Add(menuItem);
            menuItem = SeldeRia.Helper.ContextMenuHelper.createMenuItem(WordAddInBase.Tree.TreeContextMenuCommand.SYNC, SeldaRa.Sync, SeldaRa.Sync);
            contextMenuStrip1.Items.Add(menuItem);
            menuItem = SeldeRia.Helper.ContextMenuHelper.createMenuItem(WordAddInBase.Tree.TreeContextMenuCommand.NEW_FOLDER, SeldaRa.DataSet_NewDir_Caption, SeldaRa.DataSet_NewDir_Tip);
            contextMenuStrip1.Items.Add(menuItem); 
            menuItem = SeldeRia.Helper.ContextMenuHelper.createMenuItem(WordAddInBase.Tree.TreeContextMenuCommand.COPY, SeldaRa.Copy, SeldaRa.Copy);
            contextMenuStrip1.Items.Add(menuItem); 
            menuItem = SeldeRia.Helper.ContextMenuHelper.createMenuItem(WordAddInBase.Tree.TreeContextMenuCommand.PASTE, SeldaRa.Paste, SeldaRa.Paste);
            contextMenuStrip1.Items.Add(menuItem); 
            menuItem = SeldeRia.Helper.ContextMenuHelper.createMenuItem(WordAddInBase.Tree.TreeContextMenuCommand.DELETE, SeldaRa.DataSet_Del_Caption, SeldaRa.DataSet_Del_Caption);
            contextMenuStrip1.Items.Add(menuItem);
            menuItem = SeldeRia.Helper.ContextMenuHelper.createMenuItem(WordAddInBase.Tree.TreeContextMenuCommand.MOVETO, SeldaRa.MoveTo, SeldaRa.MoveTo);
            contextMenuStrip1.Items.Add(menuItem);
            contextMenuStrip1.Items.Add(SeldeRia.Helper.ContextMenuHelper.createMenuSeparator("SP1"));

            // Adds one item per custom entry the user has access to, placed between SP1 and SP2.
            // Entries with access false get no item at all. The entry's url is kept in Tag, and
            // ItemClicked reads it back to open FormSelfQuery.
            foreach (SeldeRia.Module.SelfQueryContextMenu contextMenu in SeldeRia.Helper.SelfQueryHelper.SelfQueryContextMenus)
            {
                if (contextMenu.access)
                {
                    menuItem = SeldeRia.Helper.ContextMenuHelper.createMenuItem(contextMenu.key, contextMenu.text, contextMenu.tiptext);
                    menuItem.Tag = contextMenu.url;
                    contextMenuStrip1.Items.Add(menuItem);
                }
            }
            contextMenuStrip1.Items.Add(SeldeRia.Helper.ContextMenuHelper.createMenuSeparator("SP2"));
            menuItem = SeldeRia.Helper.ContextMenuHelper.createMenuItem(WordAddInBase.Tree.TreeContextMenuCommand.PROPERTY, SeldaRa.Property, SeldaRa.Property);
            contextMenuStrip1.Items.Add(menuItem);
        }

        /// <summary>
        /// Builds the tree lazily from the active workbook. Nothing happens when no workbook is
        /// open. A missing SelfQueryFolder is created on first use and stored back into the bind
        /// data, so later calls and edits share the same DataSet.
        /// </summary>
        private void InitFolder()
        {
            NetOffice.ExcelApi.Workbook workbook = ExcelAddin.ThisAddin.ActiveWorkbook;
            if (workbook != null)
            {
                SeldeRia.Module.WorkbookBindData workbookBindData = ExcelAddin.ThisAddin.GetWorkbookBindData(workbook);
                if (workbookBindData.SelfQueryFolder == null)
                {
                    workbookBindData.SelfQueryFolder = SeldeRia.Helper.SelfQueryHelper.InitSelfQueryFolder();
                }
                // DataSet does not overload ==, so this is a reference comparison. The tree is
                // rebuilt only when the active workbook's DataSet differs from the one already
                // shown, for example after switching workbooks.
                if (mwTreeView1.Tag != null && (DataSet)mwTreeView1.Tag == workbookBindData.SelfQueryFolder)
                    return;

                // The menu is closed and the search tree hidden before the nodes are discarded, so
                // no visible UI keeps acting on old nodes.
                contextMenuStrip1.Close();
                mwTreeView1.Visible = true;
                mwTreeView2.Visible = false;

                mwTreeView1.Nodes.Clear();
                mwTreeView1.ClearSelNodes();
                if (mwTreeView1.SelNode != null)
                {
                    // Any exception raised while dropping the selection is swallowed, so the
                    // rebuild still goes on.
                    try
                    {
                        mwTreeView1.SelNode = null;
                    }
                    catch (Exception)
                    {
                    }
                }
                // The DataSet is stored on the tree itself. The check above compares against it,
                // and MwTreeView1_AfterSelNodeChanged reaches "t_folder" through the sender's Tag.
                mwTreeView1.Tag = workbookBindData.SelfQueryFolder;
                DataTable table = workbookBindData.SelfQueryFolder.Tables["t_folder"];
                // "root" is the parent marker for top-level rows. NEW_FOLDER and
                // AddOrUpdateSelfQuery write the same literal, so rows created there are loaded
                // here.
                DataRow[] rows = table.Select("parentid = 'root'");
                for (int i = 0; i < rows.Length; i++)
                {
                    SeldeRia.Helper.MwTreeViewHelper.AddOrUpdateTreeNodeFromDataRow(mwTreeView1.Nodes, rows[i]);
                }
                // The empty-tree tip label is shown only when there are no top-level rows.
                CheckTreeViewTipText(mwTreeView1.Nodes.Count == 0);
            }
        }

        /// <summary>
        /// The field is set to null before the add, so after this call exactly one handler is
        /// attached, or none if null is passed.
        /// </summary>
        public void BindingDragAndDropEvent(EventHandler<DragDropArgs> dragAndDropEvent)
        {
            this.dragAndDropEvent = null;
            this.dragAndDropEvent += dragAndDropEvent;
        }

        /// <summary>
        /// Prepares both trees: hides the clear button and the no-data panel, gives both trees the
        /// shared image list, and sets MouseClearSelNodes.Bottom on each. It also attaches the
        /// selection handler that mirrors isSelected into the folder table.
        /// </summary>
        public void InitSelfQueryTreeViewControl()
        {
            buttonClearReportDataset.Visible = false;
            panelNoData.Visible = false;
            mwTreeView1.ImageList = SeldeRia.Helper.ImageHelper.Images;
            mwTreeView2.ImageList = SeldeRia.Helper.ImageHelper.Images;
            mwTreeView1.MouseClearSelNodes = MouseClearSelNodes.Bottom;
            mwTreeView2.MouseClearSelNodes = MouseClearSelNodes.Bottom;
            mwTreeView1.AfterSelNodeChanged += MwTreeView1_AfterSelNodeChanged;
        }

        private void buttonSelfQueryMenu_Click(object sender, EventArgs e)
        {
            // The point is one button-height below the button's Location. It is converted with the
            // button's PointToScreen, so the menu pops up just under the button. Opened this way,
            // SourceControl is not a tree, and Opening takes its non-tree branch.
            Point pt = new Point(buttonSelfQueryMenu.Location.X, buttonSelfQueryMenu.Location.Y + buttonSelfQueryMenu.Height);
            contextMenuStrip1.Show(buttonSelfQueryMenu.PointToScreen(pt));
        }

        private void buttonClearReportDataset_Click(object sender, EventArgs e)
        {
            textBoxSearchReportDataset.Text = string.Empty;
            // The Leave handler is called with empty text, which restores the gray placeholder and
            // sets Tag back to null. The next Enter then clears the placeholder again.
            textBoxSearchReportDataset_Leave(textBoxSearchReportDataset, e);
            buttonClearReportDataset.Visible = false;
            panelNoData.Visible = false;
            // Only when search results are on screen: the main tree is shown and focused again,
            // and the results tree is hidden.
            if (mwTreeView2.Visible)
            {
                SetSelfReportTreeVisible(true);
                mwTreeView2.Visible = false;
                mwTreeView1.Focus();
            }
            CheckTreeViewTipText(mwTreeView1.Nodes.Count == 0);
        }

        /// <summary>
        /// Tag records the box state. null means the placeholder is showing, and "NOT_NULL" means
        /// the user typed something. Enter reads Tag to decide whether to wipe the text.
        /// </summary>
        private void textBoxSearchReportDataset_Leave(object sender, EventArgs e)
        {
            if (textBoxSearchReportDataset.Text == "")
            {
                textBoxSearchReportDataset.Tag = null;
                textBoxSearchReportDataset.ForeColor = Color.LightGray;
                textBoxSearchReportDataset.Text = SeldaRa.Search + (ExcelAddin.ThisAddin.isWps() && ParentForm == null ? SeldaRa.MousePasteIsRecommended : "");
            }
            else
            {
                textBoxSearchReportDataset.Tag = "NOT_NULL";
                textBoxSearchReportDataset.ForeColor = mwTreeView1.ForeColor;
            }
        }

        private void textBoxSearchReportDataset_Enter(object sender, EventArgs e)
        {
            // Only the placeholder is wiped on focus. Text the user typed earlier is kept, because
            // its Tag is non-null.
            if (textBoxSearchReportDataset.Tag == null)
            {
                textBoxSearchReportDataset.Text = "";
                textBoxSearchReportDataset.ForeColor = mwTreeView1.ForeColor;
            }
        }

        private void SetSelfReportTreeVisible(bool b)
        {
            // HighLightOnLostFocus follows visibility, so the hidden main tree does not keep a
            // highlight while search results are shown.
            mwTreeView1.HighLightOnLostFocus = b;
            if (b) mwTreeView1.Focus();
            mwTreeView1.Visible = b;
        }

        private void textBoxSearchReportDataset_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only the Enter key starts a search, and only when the text is not blank after
            // trimming. Spaces alone do nothing.
            if (e.KeyChar == '\r' && textBoxSearchReportDataset.Text.Trim().Length > 0)
            {
                SearchSelfQueryCatalog();
            }
        }

        /// <summary>
        /// Sets up a picking-only mode. The menu button is hidden and undocked, the text box fills
        /// its space, and the clear button moves right by its own width to take the freed room.
        /// Both trees switch to single selection.
        /// </summary>
        public void HideContextMenuAndButtonAdd()
        {
            buttonSelfQueryMenu.Visible = false;
            buttonSelfQueryMenu.Dock = DockStyle.None;
            textBoxSearchReportDataset.Dock = DockStyle.Fill;
            buttonClearReportDataset.Location = new Point(buttonClearReportDataset.Location.X + buttonClearReportDataset.Width, buttonClearReportDataset.Location.Y);
            mwTreeView1.MultiSelect = TreeViewMultiSelect.NoMulti;
            mwTreeView2.MultiSelect = TreeViewMultiSelect.NoMulti;
        }

        /// <summary>
        /// Searches a copy, not the live tree. The nodes of mwTreeView1 are deep-copied into
        /// mwTreeView2, flagged, pruned to matches and their ancestors, then fully expanded.
        /// mwTreeView1 and the DataRows in its Tags are not touched by the search.
        /// </summary>
        private void SearchSelfQueryCatalog()
        {
            buttonClearReportDataset.Visible = true;
            string key = textBoxSearchReportDataset.Text.Trim();
            mwTreeView1.Visible = false;
            mwTreeView2.Visible = true;
            mwTreeView2.Nodes.Clear();
            // CopyNodes gives every copy a Tag of false. This is required before SerachNode runs,
            // because RemoveNotSearchNodes casts each Tag to bool.
            List<TreeNode> lstNodes = CopyNodes(mwTreeView1.Nodes);
            foreach (TreeNode node in lstNodes)
            {
                mwTreeView2.Nodes.Add(node);
            }

            // Marking must come before pruning. Example: searching "Sales" under folder "Finance"
            // with child query "Sales Q" marks the child true, then its ancestor walk marks
            // "Finance" true, so both survive the prune.
            SerachNode(mwTreeView2.Nodes, key);
            RemoveNotSearchNodes(mwTreeView2.Nodes);
            foreach (TreeNode node in mwTreeView2.Nodes)
            {
                node.ExpandAll();
            }
            // The no-data panel appears when pruning left no top-level node, meaning nothing
            // matched anywhere.
            panelNoData.Visible = mwTreeView2.Nodes.Count == 0;

            mwTreeView2.ClearSelNodes();
            mwTreeView2.DeselectNode(mwTreeView2.SelNode, true);
            mwTreeView2.Refresh();

            // The empty-tree tip is always hidden in search view; the no-data panel covers the
            // no-match case instead.
            CheckTreeViewTipText(false);
        }

        /// <summary>
        /// Removes every node whose flag is false, together with its whole subtree, and recurses
        /// only into kept nodes. After a removal, i is decremented so the sibling that shifts into
        /// slot i is checked next. Example: [A false, B true] removes A, i goes to -1 then 0, and B
        /// is checked.
        /// </summary>
        private void RemoveNotSearchNodes(TreeNodeCollection nodes)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                if ((bool)nodes[i].Tag == false)
                {
                    nodes.Remove(nodes[i]);
                    i--;
                }
                else
                {
                    RemoveNotSearchNodes(nodes[i].Nodes);
                }
            }
        }

        /// <summary>
        /// Flags each node true when its Text, NodeAlias or NodeName contains key (ordinal,
        /// case-sensitive), or when NodeId equals key exactly. A match also sets every ancestor
        /// true. The returned value only reports matches among nodes directly in the passed
        /// collection.
        /// </summary>
        public bool SerachNode(TreeNodeCollection nodes, string key)
        {
            bool find = false;
            // The foreach casts every node to AsyncTreeNode, so a node of another type throws
            // InvalidCastException.
            foreach (WordAddInBase.Tree.AsyncTreeNode node in nodes)
            {
                if (node.Text.Contains(key) || node.NodeAlias.Contains(key) || node.NodeName.Contains(key) || node.NodeId == key)
                {
                    find = true;
                    node.Tag = true;
                    TreeNode parent = node;
                    while ((parent = parent.Parent) != null)
                    {
                        parent.Tag = true;
                    }
                }
                else
                {
                    node.Tag = false;
                }
                // Recursion runs after this node has been flagged. A child that matches can then
                // set this node back to true through its ancestor walk, even if the node itself
                // was just flagged false.
                SerachNode(node.Nodes, key);
            }
            return find;
        }

        /// <summary>
        /// Makes recursive copies carrying only the listed display and identity properties. Tag is
        /// set to false, the search flag, instead of the DataRow. Handlers that cast Tag to DataRow
        /// get null for these copies.
        /// </summary>
        private List<TreeNode> CopyNodes(TreeNodeCollection nodes)
        {
            List<TreeNode> lstNodes = new List<TreeNode>();
            foreach (WordAddInBase.Tree.AsyncTreeNode node in nodes)
            {
                WordAddInBase.Tree.AsyncTreeNode newNode = new WordAddInBase.Tree.AsyncTreeNode(node.Text);
                newNode.Tag = false;
                newNode.hasChild = node.hasChild;
                newNode.NodeId = node.NodeId;
                newNode.NodeType = node.NodeType;
                newNode.NodeName = node.NodeName;
                newNode.NodeAlias = node.NodeAlias;
                newNode.NodeDesc = node.NodeDesc;
                newNode.QueryType = node.QueryType;
                newNode.ImageKey = node.ImageKey;
                newNode.ImageIndex = node.ImageIndex;
                newNode.SelectedImageKey = node.SelectedImageKey;
                newNode.SelectedImageIndex = node.SelectedImageIndex;
                // Children are copied depth-first and attached before the copy is returned, so the
                // whole subtree structure is rebuilt.
                newNode.Nodes.AddRange(CopyNodes(node.Nodes).ToArray());
                lstNodes.Add(newNode);
            }
            return lstNodes;
        }

        private void mwTreeView1_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Persists the expanded state into the node's row as bool.ToString(), i.e. "True" or
            // "False", the same text format the other row writes use.
            ChangeNodeExpandState(true, e);
        }

        private void mwTreeView1_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            ChangeNodeExpandState(false, e);
        }

        /// <summary>
        /// 更改是否展开到缓存
        /// </summary>
        private void ChangeNodeExpandState(bool v, TreeViewEventArgs e)
        {
            // Writes only when a workbook is open and its folder DataSet exists. Nodes without a
            // DataRow in Tag are skipped.
            NetOffice.ExcelApi.Workbook workbook = ExcelAddin.ThisAddin.ActiveWorkbook;
            if (workbook != null)
            {
                SeldeRia.Module.WorkbookBindData workbookBindData = ExcelAddin.ThisAddin.GetWorkbookBindData(workbook);
                if (workbookBindData.SelfQueryFolder != null)
                {
                    DataRow row = e.Node.Tag as DataRow;
                    if (row != null)
                    {
                        row["isExpanded"] = v.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// 缓存之前选中的节点
        /// </summary>
        private void MwTreeView1_AfterSelNodeChanged(object sender, MWPropertyEventArgs e)
        {
            // Mirrors the current selection into "t_folder". Every row's isSelected is reset to
            // "False", then the row of each node in SelNodes is set to "True". When e.Updated is
            // null, all rows stay "False". The table is reached through the sender's Tag, which
            // InitFolder sets.
            if (mwTreeView1.Nodes.Count == 0) return;

            DataTable table = ((sender as Control).Tag as DataSet).Tables["t_folder"];
            for (int i = 0; i < table.Rows.Count; i++)
            {
                table.Rows[i]["isSelected"] = false.ToString();
            }
            if (e.Updated != null)
            {
                foreach (MWTreeNodeWrapper node in mwTreeView1.SelNodes.Values)
                {
                    DataRow row = node.Node.Tag as DataRow;
                    if (row != null)
                    {
                        row["isSelected"] = true.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// 右键菜单打开前处理
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Each opening starts by making all items visible, then hides those whose name matches
            // a custom entry without access. Every name-indexed lookup below needs the item to
            // exist: the string indexer returns null for an unknown name, and setting Visible on
            // null throws.
            ContextMenuStrip contextMenuStrip = (ContextMenuStrip)sender;
            for (int i = 0; i < contextMenuStrip.Items.Count; i++)
            {
                contextMenuStrip.Items[i].Visible = true;
                List<SeldeRia.Module.SelfQueryContextMenu> menus = SeldeRia.Helper.SelfQueryHelper.SelfQueryContextMenus;
                if (menus.Exists(t => !t.access && contextMenuStrip.Items[i].Name == t.key))
                {
                    contextMenuStrip.Items[i].Visible = false;
                }
            }

            // Baseline state: all node-specific commands are hidden. The branches below switch on
            // only those that suit the node under the selection.
            contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.EDIT.ToString()].Visible = false;
            contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.SYNC.ToString()].Visible = false;
            contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.COPY.ToString()].Visible = false;
            contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.COPY.ToString()].Enabled = false;
            contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.MOVETO.ToString()].Visible = false;
            contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.MOVETO.ToString()].Enabled = false;
            contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.PASTE.ToString()].Visible = false;
            contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.DELETE.ToString()].Visible = false;
            contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.DELETE.ToString()].Enabled = false;

            // The tree branch runs when the menu was opened on mwTreeView1. Opening from the tip
            // label or via the menu button falls to the else branch.
            if (contextMenuStrip.SourceControl is MWTreeView)
            {
                MWTreeView mwTreeView = contextMenuStrip.SourceControl as MWTreeView;
                WordAddInBase.Tree.AsyncTreeNode curNode = mwTreeView.SelNode as WordAddInBase.Tree.AsyncTreeNode;

                contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.DELETE.ToString()].Visible = true;
                if (curNode != null)
                {
                    // A field node allows Property only. Every item, including the Delete made
                    // visible above, is hidden first.
                    if (curNode.NodeType == Talsarix.WebClient.CatalogElementType.SELF_QUERY_FIELD.ToString())
                    {
                        for (int i = 0; i < contextMenuStrip.Items.Count; i++)
                        {
                            contextMenuStrip.Items[i].Visible = false;
                        }
                        contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.PROPERTY.ToString()].Visible = true;
                    }
                    else
                    {
                        // A query node hides everything, including custom create items, then shows
                        // Edit, Copy and MoveTo. Sync is shown only for a query found in
                        // SelfQuerys whose queryType is "MODEL_VIEW". Queries and folders both get
                        // Delete, SP2 and Property below.
                        if (curNode.NodeType == Talsarix.WebClient.CatalogElementType.SELF_QUERY.ToString())
                        {
                            for (int i = 0; i < contextMenuStrip.Items.Count; i++)
                            {
                                contextMenuStrip.Items[i].Visible = false;
                            }
                            NetOffice.ExcelApi.Workbook workbook = ExcelAddin.ThisAddin.ActiveWorkbook;
                            if (workbook != null)
                            {
                                SeldeRia.Module.WorkbookBindData workbookBindData = ExcelAddin.ThisAddin.GetWorkbookBindData(workbook);
                                if (workbookBindData.SelfQuerys.ContainsKey(curNode.NodeId))
                                {
                                    SeldeRia.Module.SelfQuery query = workbookBindData.SelfQuerys[curNode.NodeId];
                                    // 行业模型视图才显示同步按钮
                                    if (query.queryType == "MODEL_VIEW")
                                    {
                                        contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.SYNC.ToString()].Visible = true;
                                    }
                                }
                            }
                            contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.EDIT.ToString()].Visible = true;
                            contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.COPY.ToString()].Visible = true;
                            contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.COPY.ToString()].Enabled = true;
                            contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.MOVETO.ToString()].Visible = true;
                            contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.MOVETO.ToString()].Enabled = true;
                        }
                        contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.DELETE.ToString()].Visible = true;
                        contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.DELETE.ToString()].Enabled = true;
                        contextMenuStrip.Items["SP2"].Visible = true;
                        contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.PROPERTY.ToString()].Visible = true;
                    }
                }
                else
                {
                    contextMenuStrip.Items["SP2"].Visible = false;
                    contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.PROPERTY.ToString()].Visible = false;
                }
                // Paste needs a target folder, or no selection meaning the root. It is enabled
                // only after a Copy has filled CopySelfQueryData, so the PASTE handler can rely on
                // that value being non-null.
                if (curNode == null || curNode.NodeType == Talsarix.WebClient.CatalogElementType.CATALOG.ToString())
                {
                    contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.PASTE.ToString()].Visible = true;
                    contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.PASTE.ToString()].Enabled = SeldeRia.Helper.SelfQueryHelper.CopySelfQueryData != null;
                }
            }
            else
            {
                contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.PROPERTY.ToString()].Visible = false;
                contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.DELETE.ToString()].Visible = false;
                contextMenuStrip.Items[WordAddInBase.Tree.TreeContextMenuCommand.DELETE.ToString()].Enabled = false;
                contextMenuStrip.Items["SP2"].Visible = false;
                // Outside the tree, the selection is trimmed to a valid target for new items. A
                // multi-selection, or a single selected node that is not a folder, is cleared.
                // NEW_FOLDER and AddOrUpdateSelfQuery then take the selected folder or the root as
                // parent.
                if (mwTreeView1.SelNodes.Count > 0)
                {
                    if (mwTreeView1.SelNodes.Count > 1)
                    {
                        mwTreeView1.ClearSelNodes();
                        mwTreeView1.SelNode = null;
                    }
                    else
                    {
                        foreach (MWTreeNodeWrapper node in mwTreeView1.SelNodes.Values)
                        {
                            WordAddInBase.Tree.AsyncTreeNode _node = node.Node as WordAddInBase.Tree.AsyncTreeNode;
                            if (_node.NodeType != Talsarix.WebClient.CatalogElementType.CATALOG.ToString())
                            {
                                mwTreeView1.ClearSelNodes();
                                mwTreeView1.SelNode = null;
                                break;
                            }
                        }
                    }
                }
            }

            // SP1 is hidden when no custom entry is accessible, since no items would follow it
            // before SP2.
            if (SeldeRia.Helper.SelfQueryHelper.SelfQueryContextMenus.Count(t => t.access) == 0)
            {
                contextMenuStrip.Items["SP1"].Visible = false;
            }
        }

        /// <summary>
        /// 选择并高亮节点
        /// </summary>
        private void mwTreeView1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right-click on a node makes it the only selection, so menu commands act on the
                // clicked node. A right-click on empty space returns here; MouseDown has already
                // cleared the selection in that case.
                MWTreeView treeView = sender as MWTreeView;
                Point pt = new Point(e.X, e.Y);
                TreeNode node = treeView.GetNodeAt(pt);
                if (node == null)
                {
                    return;
                }

                treeView.ClearSelNodes();
                treeView.SelNode = null;
                treeView.SelectNode(node, true);
            }
        }

        /// <summary>
        /// 字段和已加载节点支持双击定位
        /// </summary>
        private void mwTreeView2_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a search result uses its NodeId to jump to the matching node in the
            // live tree.
            WordAddInBase.Tree.AsyncTreeNode currentNode = (sender as MWTreeView).SelNode as WordAddInBase.Tree.AsyncTreeNode;
            if (currentNode != null)
            {
                LocateSelfQuery(currentNode.NodeId);
            }
        }

        public bool LocateSelfQuery(string nodeid)
        {
            // Wraps the single id in an array for the overload below.
            return LocateSelfQuery(new string[] { nodeid });
        }

        /// <summary>
        /// Switches back to the main tree and clears the selection in both trees. It then selects
        /// every id it finds, adding to the selection each time. Returns true when at least one id
        /// was found. The search text is left as it is.
        /// </summary>
        public bool LocateSelfQuery(string[] nodeids)
        {
            mwTreeView2.Visible = false;
            mwTreeView1.Visible = true;
            mwTreeView1.SelNode = null;
            mwTreeView1.ClearSelNodes();
            mwTreeView2.SelNode = null;
            mwTreeView2.ClearSelNodes();

            bool flag = false;
            foreach (string nodeid in nodeids)
            {
                if (SelectSelfQueryTreeNode(mwTreeView1.Nodes, nodeid))
                {
                    flag = true;
                }
            }
            return flag;
        }

        private bool SelectSelfQueryTreeNode(TreeNodeCollection nodes, string nodeid)
        {
            // The lookup runs over all of mwTreeView1's nodes. On success the node is selected
            // additively and the tree takes focus.
            TreeNode treeNode = FindTreeNode(mwTreeView1.Nodes, nodeid);
            if (treeNode != null)
            {
                mwTreeView1.SelectNode(treeNode, true);
                mwTreeView1.Focus();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Depth-first, pre-order search returning the first node whose NodeId equals id, or null
        /// when there is none. Every node must be an AsyncTreeNode because of the foreach cast.
        /// </summary>
        private TreeNode FindTreeNode(TreeNodeCollection nodes, string id)
        {
            foreach (WordAddInBase.Tree.AsyncTreeNode node in nodes)
            {
                if (node.NodeId == id) return node;
                TreeNode tnode = FindTreeNode(node.Nodes, id);
                if (tnode != null) return tnode;
            }
            return null;
        }

        /// <summary>
        /// Holds the mouse button that started the most recent drag from mwTreeView1. It is set in
        /// MouseMove just before DoDragDrop.
        /// </summary>
        public MouseButtons MouseButtonsDie { get; private set; }

        /// <summary>
        /// 取消多选和高亮
        /// </summary>
        private void mwTreeView1_MouseDown(object sender, MouseEventArgs e)
        {
            // The menu is closed on any press. A left press stores its location so MouseMove can
            // tell a drag from a click. A right press on empty space clears the selection, so the
            // menu then targets the root.
            contextMenuStrip1.Close();

            if ((e.Button == MouseButtons.Left))
            {
                clickPt = e.Location;

                MWTreeView treeview = mwTreeView1;
                TreeNode aNode = treeview.GetNodeAt(e.X, e.Y);
                if (aNode != null)
                {
                    // The clicked node becomes the only selection unless it is already selected,
                    // or a multi-select modifier applies. Shift counts only when
                    // AllowMouseModKeyShift is true, and Control only when AllowMouseModKeyControl
                    // is true. Dragging an already selected node therefore keeps the whole
                    // selection.
                    if (!treeview.IsTreeNodeSelected(aNode) && (treeview.AllowMouseModKeyShift == false || (Control.ModifierKeys & Keys.Shift) != Keys.Shift) && (treeview.AllowMouseModKeyControl == false || (Control.ModifierKeys & Keys.Control) != Keys.Control))
                    {
                        treeview.ClearSelNodes();
                        treeview.SelectNode(aNode, true);
                    }
                }
            }
            if ((e.Button == MouseButtons.Right))
            {
                MWTreeView treeview = mwTreeView1;
                TreeNode aNode = treeview.GetNodeAt(e.X, e.Y);
                if (aNode == null)
                {
                    treeview.ClearSelNodes();
                    treeview.SelNode = null;
                }
            }
        }

        /// <summary>
        /// Location of the last left-button press, shared between MouseDown and MouseMove.
        /// </summary>
        private System.Drawing.Point clickPt;

        private void mwTreeView1_MouseMove(object sender, MouseEventArgs e)
        {
            // No drag starts while the context menu is open.
            if (contextMenuStrip1.Visible == true)
            {
                return;
            }
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle)
            {
                // A move event reported at the exact press point is not treated as a drag.
                if (clickPt == e.Location)
                {
                    return;
                }
                MouseButtonsDie = e.Button;

                MWTreeView treeview = mwTreeView1;
                List<WordAddInBase.Tree.AsyncTreeNode> nodes = new List<WordAddInBase.Tree.AsyncTreeNode>();
                List<WordAddInBase.Tree.AsyncTreeNode> otherNodes = new List<WordAddInBase.Tree.AsyncTreeNode>();
                // The selection is split in two: field nodes go into nodes, everything else into
                // otherNodes. A drag starts only if at least one field is selected.
                foreach (MWTreeNodeWrapper nw in treeview.SelNodes.Values)
                {
                    WordAddInBase.Tree.AsyncTreeNode node = (WordAddInBase.Tree.AsyncTreeNode)nw.Node;
                    if (node.NodeType == Talsarix.WebClient.CatalogElementType.SELF_QUERY_FIELD.ToString())
                    {
                        nodes.Add(node);
                    }
                    else
                    {
                        otherNodes.Add(node);
                    }
                }
                if (nodes.Count == 0) return;
                DropData dd = new DropData();
                // DoDragDrop blocks until the drop ends. It returns None when the drop was
                // cancelled or refused, and in that case no event is raised.
                DragDropEffects dde = mwTreeView1.DoDragDrop(dd, DragDropEffects.Move);
                // The field list is ordered with DatasetResourceTree.CompareTreeNode before being
                // handed to subscribers.
                nodes.Sort(DatasetResourceTree.CompareTreeNode);
                if (dde != DragDropEffects.None && dragAndDropEvent != null)
                    dragAndDropEvent(this, new DragDropArgs() { nodes = nodes, addinStatus = _addInStatus, otherNodes = otherNodes });
            }
        }

        private void mwTreeView1_MouseUp(object sender, MouseEventArgs e)
        {
        }


        /// <summary>
        /// 支持字段双击添加
        /// </summary>
        private void mwTreeView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A right double-click is ignored. This uses the standard SelectedNode property rather
            // than SelNode, and only a field node goes on. It is raised as a one-element list,
            // with otherNodes left unset.
            if (e.Button == MouseButtons.Right) { return; }
            WordAddInBase.Tree.AsyncTreeNode node = mwTreeView1.SelectedNode as WordAddInBase.Tree.AsyncTreeNode;
            if (node == null || node.NodeType != Talsarix.WebClient.CatalogElementType.SELF_QUERY_FIELD.ToString())
            {
                return;
            }
            List<WordAddInBase.Tree.AsyncTreeNode> list = new List<WordAddInBase.Tree.AsyncTreeNode>();
            list.Add(node);
            if (dragAndDropEvent != null)
                dragAndDropEvent(this, new DragDropArgs() { nodes = list, addinStatus = _addInStatus });
        }

        private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The name is read before the menu is closed. Custom entry keys are checked first, so
            // a key equal to a command name still opens FormSelfQuery.
            string itemName = e.ClickedItem.Name;
            contextMenuStrip1.Close();
            if (SeldeRia.Helper.SelfQueryHelper.SelfQueryContextMenus.Any(t => t.key == itemName))
            {
                string url = e.ClickedItem.Tag.ToString();
                // A null query opens the form in create mode with the URL stored in the item's
                // Tag. A saved result comes back through Form_SaveSelfQueryEvent.
                FormSelfQuery form = new FormSelfQuery(url, itemName, null);
                form.Text = e.ClickedItem.Text;
                form.SaveSelfQueryEvent += Form_SaveSelfQueryEvent;
                form.ShowDialog();
            }
            else
            {
                WordAddInBase.Tree.TreeContextMenuCommand cmd;
                // Names that do not parse as a command, such as separator names, do nothing.
                if (Enum.TryParse(itemName, out cmd))
                {
                    switch (cmd)
                    {
                        // These three commands do nothing in this panel.
                        case WordAddInBase.Tree.TreeContextMenuCommand.INSERTECHARTS:
                        case WordAddInBase.Tree.TreeContextMenuCommand.ROWPERMISSION:
                        case WordAddInBase.Tree.TreeContextMenuCommand.SELFQUERY:
                            break;
                        case WordAddInBase.Tree.TreeContextMenuCommand.COPY:
                            // Copy needs a selected query that is present in SelfQuerys. CloneNew
                            // is stored in the shared CopySelfQueryData only when an accessible
                            // custom entry has the query's type as key. Otherwise a message names
                            // that entry's text, or falls back to the raw queryType.
                            WordAddInBase.Tree.AsyncTreeNode vNode = mwTreeView1.SelNode as WordAddInBase.Tree.AsyncTreeNode;
                            if (vNode == null) break;

                            NetOffice.ExcelApi.Workbook workbook = ExcelAddin.ThisAddin.ActiveWorkbook;
                            if (workbook == null) break;

                            SeldeRia.Module.WorkbookBindData workbookBindData = ExcelAddin.ThisAddin.GetWorkbookBindData(workbook);
                            if (!workbookBindData.SelfQuerys.ContainsKey(vNode.NodeId)) break;

                            SeldeRia.Module.SelfQuery query = workbookBindData.SelfQuerys[vNode.NodeId];
                            if (SeldeRia.Helper.SelfQueryHelper.SelfQueryContextMenus.Any(t => t.key == query.queryType && t.access))
                            {
                                SeldeRia.Helper.SelfQueryHelper.CopySelfQueryData = query.CloneNew();
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show(string.Format(SeldaRa.SelfQueryResourceRanel_NoAccess, SeldeRia.Helper.SelfQueryHelper.SelfQueryContextMenus.Where(t => t.key == query.queryType).Select(t => t.text).FirstOrDefault() ?? query.queryType), SeldaRa.System_Tip);
                            }
                            break;
                        case WordAddInBase.Tree.TreeContextMenuCommand.PASTE:
                            // The stored copy is cloned again, so it can be pasted more than once.
                            // On cancel nothing changes. An empty alias takes query1.name before
                            // the new name is assigned. Example: copied name "q1", typed name "q2"
                            // and alias "" give alias "q1" and name "q2".
                            SeldeRia.Module.SelfQuery query1 = SeldeRia.Helper.SelfQueryHelper.CopySelfQueryData;
                            query1 = query1.CloneNew();
                            MakeFolderForm selfQueryForm = new MakeFolderForm(false);
                            WordAddInBase.Tree.AsyncTreeNode node3 = new WordAddInBase.Tree.AsyncTreeNode();
                            node3.NodeName = query1.name;
                            node3.NodeAlias = query1.alias;
                            node3.NodeDesc = query1.desc;
                            selfQueryForm.EditingNode = node3;
                            selfQueryForm.Text = SeldaRa.Paste;
                            selfQueryForm.setDisableTextBoxName(false);
                            if (selfQueryForm.ShowDialog() != DialogResult.OK) break;
                            string alias = selfQueryForm.FolderAlias;
                            string desc = selfQueryForm.FolderDescription;
                            string name = selfQueryForm.FolderName;
                            alias = alias == "" ? query1.name : alias;
                            query1.alias = alias;
                            query1.desc = desc;
                            query1.name = name;
                            query1 = query1.FixNameAndAlias();
                            // With no currentNode, AddOrUpdateSelfQuery adds the pasted query
                            // under the selected folder or at root, together with its field rows.
                            // The paste is then logged as a creation.
                            AddOrUpdateSelfQuery(query1);
                            SeldeRia.Helper.SelfQueryHelper.SaveSelfQueryLog(ExcelAddin.ThisAddin.ActiveWorkbook, SeldeRia.Module.OperationLogType.SPREAD_SHEET_REPORT_DESIGNER_CREARE_SELF_QUERY, query1);
                            break;
                        case WordAddInBase.Tree.TreeContextMenuCommand.MOVETO:
                            // Move needs a selected query that is present in SelfQuerys, plus a
                            // folder chosen in FormSelectFolder. Only the query row's parentid
                            // changes. Its field rows keep parentid equal to the query id, so they
                            // stay attached.
                            WordAddInBase.Tree.AsyncTreeNode vNode2 = mwTreeView1.SelNode as WordAddInBase.Tree.AsyncTreeNode;
                            if (vNode2 == null) break;

                            NetOffice.ExcelApi.Workbook workbook1 = ExcelAddin.ThisAddin.ActiveWorkbook;
                            if (workbook1 == null) break;

                            SeldeRia.Module.WorkbookBindData workbookBindData1 = ExcelAddin.ThisAddin.GetWorkbookBindData(workbook1);
                            if (!workbookBindData1.SelfQuerys.ContainsKey(vNode2.NodeId)) break;

                            SeldeRia.Module.SelfQuery query2 = workbookBindData1.SelfQuerys[vNode2.NodeId];

                            FormSelectFolder selectFolderForm = new FormSelectFolder(workbookBindData1.SelfQueryFolder);
                            if (selectFolderForm.ShowDialog() != DialogResult.OK) break;

                            DataRow rowInfo = vNode2.Tag as DataRow;
                            string nodeid = selectFolderForm.SelectNodeId;
                            rowInfo["parentid"] = nodeid;

                            // The node is removed before being re-added. If no node has the chosen
                            // id (for example the root), the query is recreated at top level;
                            // otherwise it goes under that folder, which is then expanded.
                            mwTreeView1.Nodes.Remove(vNode2);
                            TreeNode targetNode = FindTreeNode(mwTreeView1.Nodes, nodeid);
                            if (targetNode == null)
                            {
                                vNode2 = SeldeRia.Helper.MwTreeViewHelper.AddOrUpdateTreeNodeFromDataRow(mwTreeView1.Nodes, rowInfo);
                                mwTreeView1.SelectNode(vNode2, true);
                                mwTreeView1.Focus();
                            }
                            else
                            {
                                WordAddInBase.Tree.AsyncTreeNode vNode3 = SeldeRia.Helper.MwTreeViewHelper.AddOrUpdateTreeNodeFromDataRow(targetNode.Nodes, rowInfo);
                                mwTreeView1.SelectNode(vNode3, true);
                                mwTreeView1.Focus();
                                targetNode.Expand();
                            }
                            break;
                        case WordAddInBase.Tree.TreeContextMenuCommand.EDIT:
                            // Edit looks up the custom entry whose key equals the query's
                            // queryType to get the form URL. With no such entry, nothing opens.
                            // Saving goes through Form_SaveSelfQueryEvent, which finds the id
                            // already present and takes its update path.
                            WordAddInBase.Tree.AsyncTreeNode node1 = mwTreeView1.SelNode as WordAddInBase.Tree.AsyncTreeNode;
                            if (node1 == null) break;
                            NetOffice.ExcelApi.Workbook workbook2 = ExcelAddin.ThisAddin.ActiveWorkbook;
                            if (workbook2 == null) break;
                            SeldeRia.Module.WorkbookBindData workbookBindData2 = ExcelAddin.ThisAddin.GetWorkbookBindData(workbook2);
                            if (!workbookBindData2.SelfQuerys.ContainsKey(node1.NodeId)) break;
                            SeldeRia.Module.SelfQuery query3 = workbookBindData2.SelfQuerys[node1.NodeId];
                            var menus = from t in SeldeRia.Helper.SelfQueryHelper.SelfQueryContextMenus where t.key == query3.queryType select t;
                            if (menus == null || menus.Count() <= 0) break;
                            FormSelfQuery form = new FormSelfQuery(menus.First().url, menus.First().key, query3);
                            form.SaveSelfQueryEvent += Form_SaveSelfQueryEvent;
                            form.Text = query3.alias;
                            form.ShowDialog();
                            break;
                        case WordAddInBase.Tree.TreeContextMenuCommand.SYNC:
                            WordAddInBase.Tree.AsyncTreeNode node2 = mwTreeView1.SelNode as WordAddInBase.Tree.AsyncTreeNode;
                            if (node2 == null) break;
                            NetOffice.ExcelApi.Workbook workbook3 = ExcelAddin.ThisAddin.ActiveWorkbook;
                            if (workbook3 == null) break;
                            SeldeRia.Module.WorkbookBindData workbookBindData3 = ExcelAddin.ThisAddin.GetWorkbookBindData(workbook3);
                            if (!workbookBindData3.SelfQuerys.ContainsKey(node2.NodeId)) break;

                            // Yes keeps the user's field aliases, No takes the server's, and
                            // Cancel aborts before any request is made.
                            DialogResult dr = System.Windows.Forms.MessageBox.Show(SeldaRa.SelfQueryResourcePanel_KeepFieldAlias, SeldaRa.System_Tip, MessageBoxButtons.YesNoCancel);
                            if (dr == DialogResult.Cancel) break;

                            SeldeRia.Module.SelfQuery query4 = workbookBindData3.SelfQuerys[node2.NodeId];

                            Talsarix.WebClient.Http.SelfQueryService selfQueryService = new Talsarix.WebClient.Http.SelfQueryService(ExcelAddin.ThisAddin.WebConnect);
                            // The stored query is sent as JSON to refreshDefine, and the returned
                            // JSON is deserialized into a fresh SelfQuery.
                            Newtonsoft.Json.Linq.JObject refreshResult = selfQueryService.refreshDefine(Newtonsoft.Json.Linq.JObject.FromObject(query4));
                            var newSelfQuery = Newtonsoft.Json.JsonConvert.DeserializeObject<SeldeRia.Module.SelfQuery>(refreshResult.ToString());

                            if (dr == DialogResult.Yes)
                            {
                                var oldFields = query4.fields;
                                var newFields = newSelfQuery.fields;
                                // Aliases are matched by field id. Example: old f1 "Revenue" and
                                // new f1 "amt" give "Revenue". A new field f9 with no old match
                                // keeps the server alias, and old fields missing from the result
                                // are dropped.
                                for (int n = 0; n < newFields.Count; n++)
                                {
                                    var newField = newFields[n];
                                    for (int m = 0; m < oldFields.Count; m++)
                                    {
                                        var oldField = oldFields[m];
                                        if (oldField.id == newField.id)
                                        {
                                            newField.alias = oldField.alias;
                                            break;
                                        }
                                    }
                                }
                            }

                            // Reuses the form save path, so the refreshed query replaces the old
                            // one in the tree, the table and SelfQuerys, and the sync is logged as
                            // an update.
                            Form_SaveSelfQueryEvent(this, new SelfQueryArgs() { SelfQuery = newSelfQuery });
                            System.Windows.Forms.MessageBox.Show(SeldaRa.SelfQueryResourcePanel_SyncSuccess, SeldaRa.System_Tip);
                            break;
                        case WordAddInBase.Tree.TreeContextMenuCommand.DELETE:
                            WordAddInBase.Tree.AsyncTreeNode node4 = mwTreeView1.SelNode as WordAddInBase.Tree.AsyncTreeNode;
                            if (node4 == null) break;
                            if (System.Windows.Forms.MessageBox.Show(SeldaRa.NewReportForm_Delete, SeldaRa.NewReportForm_Warning, MessageBoxButtons.YesNo) != DialogResult.Yes)
                                break;
                            // The deleted node and all its descendants are gathered before the
                            // node leaves the tree, so every matching row can then be removed from
                            // "t_folder".
                            List<WordAddInBase.Tree.AsyncTreeNode> lstDelNodes = new List<WordAddInBase.Tree.AsyncTreeNode>();
                            lstDelNodes.Add(node4);
                            GetChildren(lstDelNodes, node4);

                            mwTreeView1.RemoveNode(node4);

                            NetOffice.ExcelApi.Workbook workbook4 = ExcelAddin.ThisAddin.ActiveWorkbook;
                            // With no active workbook, only the tree node goes away and the rows
                            // remain. Otherwise each row is removed, and each query row also has
                            // its SelfQuerys entry logged as deleted and removed.
                            if (workbook4 != null)
                            {
                                SeldeRia.Module.WorkbookBindData workbookBindData4 = ExcelAddin.ThisAddin.GetWorkbookBindData(workbook4);
                                foreach (WordAddInBase.Tree.AsyncTreeNode childnode in lstDelNodes)
                                {
                                    DataRow row = childnode.Tag as DataRow;
                                    // The id is read before the row leaves the table.
                                    string id = row["id"].ToString();
                                    row.Table.Rows.Remove(row);
                                    if (childnode.NodeType == Talsarix.WebClient.CatalogElementType.SELF_QUERY.ToString() && workbookBindData4.SelfQuerys.ContainsKey(id))
                                    {
                                        SeldeRia.Module.SelfQuery deletedQuery = workbookBindData4.SelfQuerys[id];
                                        SeldeRia.Helper.SelfQueryHelper.SaveSelfQueryLog(ExcelAddin.ThisAddin.ActiveWorkbook, SeldeRia.Module.OperationLogType.SPREAD_SHEET_REPORT_DESIGNER_DELETE_SELF_QUERY, deletedQuery);
                                        workbookBindData4.SelfQuerys.Remove(id);
                                    }
                                }
                            }
                            break;
                        case WordAddInBase.Tree.TreeContextMenuCommand.PROPERTY:
                            WordAddInBase.Tree.AsyncTreeNode vNode1 = mwTreeView1.SelNode as WordAddInBase.Tree.AsyncTreeNode;
                            if (vNode1 == null) break;
                            // A field node opens SelfQueryPropertyForm for the field with the same
                            // id in its parent query. The parent's NodeId must be a key in
                            // SelfQuerys, since the indexer is used directly. A field id not found
                            // in the query's fields does nothing.
                            if (vNode1.NodeType == Talsarix.WebClient.CatalogElementType.SELF_QUERY_FIELD.ToString())
                            {
                                NetOffice.ExcelApi.Workbook workbook5 = ExcelAddin.ThisAddin.ActiveWorkbook;
                                SeldeRia.Module.WorkbookBindData workbookBindData5 = ExcelAddin.ThisAddin.GetWorkbookBindData(workbook5);
                                WordAddInBase.Tree.AsyncTreeNode vParentNode = vNode1.Parent as WordAddInBase.Tree.AsyncTreeNode;
                                if (vParentNode == null) break;
                                SeldeRia.Module.SelfQuery query5 = workbookBindData5.SelfQuerys[vParentNode.NodeId];
                                var selectFields = from t in query5.fields where t.id == vNode1.NodeId select t;
                                if (selectFields.Count() <= 0) break;
                                SeldeRia.Module.SelfQueryField selectField = selectFields.First();
                                SelfQueryPropertyForm fieldPropertyForm = new SelfQueryPropertyForm(selectField);
                                fieldPropertyForm.ShowDialog();
                                break;
                            } 

                            // For a folder or query, MakeFolderForm edits alias and description.
                            // An empty alias falls back to NodeName. Row, node text and node
                            // properties are updated together, and a query also gets its
                            // SelfQuerys entry updated.
                            MakeFolderForm propertyForm = new MakeFolderForm(false);
                            WordAddInBase.Tree.AsyncTreeNode node = mwTreeView1.SelNode as WordAddInBase.Tree.AsyncTreeNode;
                            propertyForm.EditingNode = node;
                            propertyForm.Text = SeldaRa.Property;
                            if (propertyForm.ShowDialog() != DialogResult.OK) break;
                            string FolderAlias = propertyForm.FolderAlias;
                            string FolderDescription = propertyForm.FolderDescription;

                            DataRow rowInfo2 = node.Tag as DataRow;
                            FolderAlias = FolderAlias == "" ? node.NodeName : FolderAlias;
                            rowInfo2["alias"] = FolderAlias;
                            rowInfo2["desc"] = FolderDescription;
                            node.NodeAlias = FolderAlias;
                            node.Text = FolderAlias;
                            node.NodeDesc = FolderDescription;

                            NetOffice.ExcelApi.Workbook workbook6 = ExcelAddin.ThisAddin.ActiveWorkbook;
                            if (node.NodeType == Talsarix.WebClient.CatalogElementType.SELF_QUERY.ToString() && workbook6 != null)
                            {
                                SeldeRia.Module.WorkbookBindData workbookBindData6 = ExcelAddin.ThisAddin.GetWorkbookBindData(workbook6);
                                workbookBindData6.SelfQuerys[node.NodeId].alias = FolderAlias;
                                workbookBindData6.SelfQuerys[node.NodeId].desc = FolderDescription;
                            }
                            break;
                        case WordAddInBase.Tree.TreeContextMenuCommand.NEW_FOLDER:
                            // New folders are made only while the main tree is visible. If a query
                            // or field is selected, the handler returns at once and the tip label
                            // below is not refreshed. Otherwise the parent is the selected folder,
                            // or root when nothing is selected.
                            if (mwTreeView1.Visible)
                            {
                                WordAddInBase.Tree.AsyncTreeNode node7 = mwTreeView1.SelNode as WordAddInBase.Tree.AsyncTreeNode;
                                if (node7 != null && node7.NodeType != Talsarix.WebClient.CatalogElementType.CATALOG.ToString())
                                    return;
                                MakeFolderForm form2 = new MakeFolderForm(false); 
                                if (form2.ShowDialog() == DialogResult.OK)
                                {
                                    string name2 = form2.FolderName;
                                    string alias2 = form2.FolderAlias;
                                    // An empty alias takes the folder name, the same fallback used
                                    // by the Property command.
                                    alias2 = alias2 == "" ? name2 : alias2;
                                    string desc2 = form2.FolderDescription;
                                    NetOffice.ExcelApi.Workbook workbook8 = ExcelAddin.ThisAddin.ActiveWorkbook;
                                    if (workbook8 != null)
                                    {
                                        SeldeRia.Module.WorkbookBindData workbookBindData8 = ExcelAddin.ThisAddin.GetWorkbookBindData(workbook8);
                                        if (workbookBindData8.SelfQueryFolder != null)
                                        {
                                            mwTreeView1.ClearSelNodes();
                                            mwTreeView1.SelNode = null;
                                            DataTable selfQueryFolder = workbookBindData8.SelfQueryFolder.Tables["t_folder"];
                                            DataRow row = selfQueryFolder.NewRow();
                                            // Format "N" gives 32 hex digits with no hyphens,
                                            // matching the id form the tree helper reads from the
                                            // row.
                                            row["id"] = Guid.NewGuid().ToString("N");
                                            row["name"] = name2;
                                            row["alias"] = alias2;
                                            row["desc"] = desc2;
                                            row["parentid"] = node7 == null ? "root" : node7.NodeId;
                                            row["type"] = Talsarix.WebClient.CatalogElementType.CATALOG.ToString();
                                            row["queryType"] = Talsarix.WebClient.CatalogElementType.CATALOG.ToString();
                                            row["index"] = "0";
                                            row["hasChild"] = false.ToString();
                                            row["isExpanded"] = false.ToString();
                                            row["isSelected"] = true.ToString();
                                            selfQueryFolder.Rows.Add(row);
                                            SeldeRia.Helper.MwTreeViewHelper.AddOrUpdateTreeNodeFromDataRow(node7 == null ? mwTreeView1.Nodes : node7.Nodes, row);
                                            // Adding a child marks the parent folder's row with
                                            // hasChild "True" and expands it, so the new folder is
                                            // visible.
                                            if (node7 != null)
                                            {
                                                node7.Expand();
                                                (node7.Tag as DataRow)["hasChild"] = true.ToString();
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            // After any command, the empty-tree tip is shown only when no top-level node remains.
            CheckTreeViewTipText(mwTreeView1.Nodes.Count == 0);
        }

        /// <summary>
        /// Handles both the save event from the query forms and the SYNC command. For a known id,
        /// the node's old descendants and their rows are discarded, then the same node and row are
        /// refilled. This path needs the query's node in mwTreeView1, since FindTreeNode's result
        /// is used without a null check.
        /// </summary>
        private void Form_SaveSelfQueryEvent(object sender, SelfQueryArgs e)
        {
            SeldeRia.Module.WorkbookBindData workbookBindData = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook);
            if (workbookBindData.SelfQuerys.ContainsKey(e.SelfQuery.id))
            {
                WordAddInBase.Tree.AsyncTreeNode node = FindTreeNode(mwTreeView1.Nodes, e.SelfQuery.id) as WordAddInBase.Tree.AsyncTreeNode;
                List<WordAddInBase.Tree.AsyncTreeNode> lstDelNodes = new List<WordAddInBase.Tree.AsyncTreeNode>();
                GetChildren(lstDelNodes, node);
                node.Nodes.Clear();
                foreach (WordAddInBase.Tree.AsyncTreeNode childnode in lstDelNodes)
                {
                    DataRow row = childnode.Tag as DataRow;
                    string id = row["id"].ToString();
                    row.Table.Rows.Remove(row);
                    if (childnode.NodeType == Talsarix.WebClient.CatalogElementType.SELF_QUERY.ToString())
                    {
                        workbookBindData.SelfQuerys.Remove(id);
                    }
                }
                // Passing the found node makes AddOrUpdateSelfQuery reuse its row and keep it
                // under its current parent, instead of placing it by selection.
                AddOrUpdateSelfQuery(e.SelfQuery, node);

                SeldeRia.Helper.SelfQueryHelper.SaveSelfQueryLog(ExcelAddin.ThisAddin.ActiveWorkbook, SeldeRia.Module.OperationLogType.SPREAD_SHEET_REPORT_DESIGNER_UPDATE_SELF_QUERY, e.SelfQuery);
            }
            else
            {
                // An unknown id is a new query. It goes under the selected folder or root, and the
                // save is logged as a creation.
                AddOrUpdateSelfQuery(e.SelfQuery);
                SeldeRia.Helper.SelfQueryHelper.SaveSelfQueryLog(ExcelAddin.ThisAddin.ActiveWorkbook, SeldeRia.Module.OperationLogType.SPREAD_SHEET_REPORT_DESIGNER_CREARE_SELF_QUERY, e.SelfQuery);
            }
        }

        /// <summary>
        /// Writes the query into SelfQuerys first. When the folder DataSet exists, it also writes
        /// the query row (new, or the node's existing row) and one new row per field, creates or
        /// updates the tree nodes, expands the query and highlights it. Without a folder DataSet,
        /// only the dictionary changes.
        /// </summary>
        private void AddOrUpdateSelfQuery(SeldeRia.Module.SelfQuery query, WordAddInBase.Tree.AsyncTreeNode currentNode = null)
        {
            NetOffice.ExcelApi.Workbook workbook = ExcelAddin.ThisAddin.ActiveWorkbook;
            if (workbook != null)
            {
                // SelNode is read here, before the selection is cleared further down. For a new
                // query, a selected query or field means the parent falls back to the top level,
                // so only a folder can be the target. An updated query stays under its parent.
                WordAddInBase.Tree.AsyncTreeNode currentCatalogNode = mwTreeView1.SelNode as WordAddInBase.Tree.AsyncTreeNode;
                if (currentCatalogNode != null && (currentCatalogNode.NodeType == Talsarix.WebClient.CatalogElementType.SELF_QUERY.ToString() || currentCatalogNode.NodeType == Talsarix.WebClient.CatalogElementType.SELF_QUERY_FIELD.ToString()))
                {
                    currentCatalogNode = null;
                }
                // For an update, the parent comes from the node itself. A top-level query has no
                // Parent, so its parentid becomes "root".
                if (currentNode != null)
                {
                    currentCatalogNode = currentNode.Parent as WordAddInBase.Tree.AsyncTreeNode;
                }

                SeldeRia.Module.WorkbookBindData workbookBindData = ExcelAddin.ThisAddin.GetWorkbookBindData(workbook);
                // Adds the query or replaces it, so a repeated id never throws on Add.
                if (workbookBindData.SelfQuerys.ContainsKey(query.id))
                {
                    workbookBindData.SelfQuerys[query.id] = query;
                }
                else
                {
                    workbookBindData.SelfQuerys.Add(query.id, query);
                }

                if (workbookBindData.SelfQueryFolder != null)
                {
                    mwTreeView1.ClearSelNodes();
                    mwTreeView1.SelNode = null;
                    DataTable selfQueryFolder = workbookBindData.SelfQueryFolder.Tables["t_folder"];
                    // Reusing the node's own row keeps the DataRow in the node's Tag and in the
                    // table the same object. Only a brand-new row is added to the table below.
                    DataRow row = currentNode == null ? selfQueryFolder.NewRow() : currentNode.Tag as DataRow;
                    row["id"] = query.id;
                    row["name"] = query.name;
                    row["alias"] = query.alias;
                    row["desc"] = query.desc;
                    row["parentid"] = currentCatalogNode == null ? "root" : currentCatalogNode.NodeId;
                    row["type"] = query.type.ToString();
                    row["queryType"] = query.queryType.ToString();
                    row["index"] = "0";
                    row["hasChild"] = true.ToString();
                    row["isExpanded"] = true.ToString();
                    row["isSelected"] = true.ToString();
                    if (currentNode == null)
                    {
                        selfQueryFolder.Rows.Add(row);
                    }
                    // The parent folder's row is marked as having children whenever a query is
                    // placed inside it.
                    if (currentCatalogNode != null)
                    {
                        (currentCatalogNode.Tag as DataRow)["hasChild"] = true.ToString();
                    }
                    WordAddInBase.Tree.AsyncTreeNode node = SeldeRia.Helper.MwTreeViewHelper.AddOrUpdateTreeNodeFromDataRow(currentCatalogNode == null ? mwTreeView1.Nodes : currentCatalogNode.Nodes, row, currentNode);
                    // Each field always gets a new row with parentid set to the query id. On the
                    // update path, the caller has already removed the old field rows, so the
                    // fields are not duplicated.
                    for (int i = 0; i < query.fields.Count; i++)
                    {
                        SeldeRia.Module.SelfQueryField field = query.fields[i];
                        DataRow row1 = selfQueryFolder.NewRow();
                        row1["id"] = field.id;
                        row1["name"] = field.name;
                        row1["alias"] = field.alias;
                        row1["desc"] = field.desc;
                        row1["parentid"] = query.id;
                        row1["type"] = Talsarix.WebClient.CatalogElementType.SELF_QUERY_FIELD.ToString();
                        // A null or empty dataType is stored as ValueType.STRING.ToString(); any
                        // other dataType is copied as given.
                        row1["queryType"] = string.IsNullOrEmpty(field.dataType) ? Talsarix.WebClient.ValueType.STRING.ToString() : field.dataType;
                        row1["index"] = "0";
                        row1["hasChild"] = false.ToString();
                        row1["isExpanded"] = false.ToString();
                        row1["isSelected"] = false.ToString();
                        selfQueryFolder.Rows.Add(row1);
                        WordAddInBase.Tree.AsyncTreeNode node2 = SeldeRia.Helper.MwTreeViewHelper.AddOrUpdateTreeNodeFromDataRow(node.Nodes, row1);
                        GenerateFieldNodeToolTipText(node2, field);
                    }
                    node.Expand();
                    mwTreeView1.HighlightNode(node, true);
                }
            }
        }

        /// <summary>
        /// Builds a three-line tooltip of name, alias, and then either the description or, when it
        /// is non-empty, the business caliber. Example: businessCaliber "x" makes the third line
        /// BusinessCaliber + "x". Only mwTreeView1 has ShowNodeToolTips on.
        /// </summary>
        private void GenerateFieldNodeToolTipText(WordAddInBase.Tree.AsyncTreeNode fieldNode, SeldeRia.Module.SelfQueryField field)
        {
            string tooltipText = SeldaRa.Name + field.name;
            tooltipText += "\r\n" + SeldaRa.Alias + field.alias;
            if (field.businessCaliber == null || field.businessCaliber == "")
            {
                tooltipText += "\r\n" + SeldaRa.Desc + field.desc;
            }
            else
            {
                tooltipText += "\r\n" + SeldaRa.BusinessCaliber + field.businessCaliber;
            }
            fieldNode.ToolTipText = tooltipText;
        }

        private void textBoxSearchReportDataset_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Appends every descendant of Node in pre-order, but not Node itself. DELETE adds the root
        /// node to the list separately.
        /// </summary>
        private void GetChildren(List<WordAddInBase.Tree.AsyncTreeNode> Nodes, TreeNode Node)
        {
            foreach (WordAddInBase.Tree.AsyncTreeNode childNode in Node.Nodes)
            {
                Nodes.Add(childNode);
                GetChildren(Nodes, childNode);
            }
        }

        private void CheckTreeViewTipText(bool visible)
        {
            // Shows or hides the hint label drawn over the tree when it is empty.
            labelTreeViewTip.Visible = visible;
        }

        private void panelNoData_Paint(object sender, PaintEventArgs e)
        {
            // Draws a one-pixel border in a fixed gray on the left, top and right edges. The
            // bottom edge uses style None, so no bottom line is drawn.
            Color color = Color.FromArgb(130, 135, 144);
            ControlPaint.DrawBorder(e.Graphics, panelNoData.ClientRectangle, color, 1, ButtonBorderStyle.Solid, color, 1, ButtonBorderStyle.Solid, color, 1, ButtonBorderStyle.Solid, Color.Transparent, 1, ButtonBorderStyle.None);
        }

        /// <summary>
        /// Event payload carrying the saved or refreshed query into Form_SaveSelfQueryEvent.
        /// </summary>
        public class SelfQueryArgs : EventArgs
        {
            public SeldeRia.Module.SelfQuery SelfQuery;
        }

        protected override void Dispose(bool disposing)
        {
            // contextMenuStrip1 is created with components as its container, so disposing
            // components also disposes the menu.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. Both trees are stacked inside panelTreeView, and only
        /// mwTreeView1 and the tip label use contextMenuStrip1. mwTreeView2 is wired only for
        /// DoubleClick. The search box starts LightGray, matching the placeholder colors set in
        /// Enter and Leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelfQueryResourcePanel));
            this.panelSelfQuery = new System.Windows.Forms.Panel();
            this.panelTreeView = new System.Windows.Forms.Panel();
            this.panelNoData = new System.Windows.Forms.Panel();
            this.labelNoData = new System.Windows.Forms.Label();
            this.labelTreeViewTip = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.panelSearchReport = new System.Windows.Forms.Panel();
            this.buttonClearReportDataset = new System.Windows.Forms.Button();
            this.textBoxSearchReportDataset = new System.Windows.Forms.TextBox();
            this.panelContextMenu = new System.Windows.Forms.Panel();
            this.buttonSelfQueryMenu = new System.Windows.Forms.Button();
            this.mwTreeView2 = new MWControlSuite.MWTreeView();
            this.mwTreeView1 = new MWControlSuite.MWTreeView();
            this.panelSelfQuery.SuspendLayout();
            this.panelTreeView.SuspendLayout();
            this.panelNoData.SuspendLayout();
            this.panelSearchReport.SuspendLayout();
            this.panelContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSelfQuery
            // 
            this.panelSelfQuery.Controls.Add(this.panelTreeView);
            this.panelSelfQuery.Controls.Add(this.panelSearchReport);
            resources.ApplyResources(this.panelSelfQuery, "panelSelfQuery");
            this.panelSelfQuery.Name = "panelSelfQuery";
            // 
            // panelTreeView
            // 
            this.panelTreeView.Controls.Add(this.panelNoData);
            this.panelTreeView.Controls.Add(this.labelTreeViewTip);
            this.panelTreeView.Controls.Add(this.mwTreeView2);
            this.panelTreeView.Controls.Add(this.mwTreeView1);
            resources.ApplyResources(this.panelTreeView, "panelTreeView");
            this.panelTreeView.Name = "panelTreeView";
            // 
            // panelNoData
            // 
            this.panelNoData.BackColor = System.Drawing.SystemColors.Window;
            this.panelNoData.Controls.Add(this.labelNoData);
            resources.ApplyResources(this.panelNoData, "panelNoData");
            this.panelNoData.Name = "panelNoData";
            this.panelNoData.Paint += new System.Windows.Forms.PaintEventHandler(this.panelNoData_Paint);
            // 
            // labelNoData
            // 
            resources.ApplyResources(this.labelNoData, "labelNoData");
            this.labelNoData.BackColor = System.Drawing.SystemColors.Window;
            this.labelNoData.Name = "labelNoData";
            // 
            // labelTreeViewTip
            // 
            resources.ApplyResources(this.labelTreeViewTip, "labelTreeViewTip");
            this.labelTreeViewTip.BackColor = System.Drawing.SystemColors.Window;
            this.labelTreeViewTip.ContextMenuStrip = this.contextMenuStrip1;
            this.labelTreeViewTip.ForeColor = System.Drawing.Color.LightGray;
            this.labelTreeViewTip.Name = "labelTreeViewTip";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            this.contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip1_ItemClicked);
            // 
            // panelSearchReport
            // 
            this.panelSearchReport.Controls.Add(this.buttonClearReportDataset);
            this.panelSearchReport.Controls.Add(this.textBoxSearchReportDataset);
            this.panelSearchReport.Controls.Add(this.panelContextMenu);
            resources.ApplyResources(this.panelSearchReport, "panelSearchReport");
            this.panelSearchReport.Name = "panelSearchReport";
            // 
            // buttonClearReportDataset
            // 
            resources.ApplyResources(this.buttonClearReportDataset, "buttonClearReportDataset");
            this.buttonClearReportDataset.BackColor = System.Drawing.Color.White;
            this.buttonClearReportDataset.BackgroundImage = SeldaRa.clear;
            this.buttonClearReportDataset.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonClearReportDataset.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonClearReportDataset.FlatAppearance.BorderSize = 0;
            this.buttonClearReportDataset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonClearReportDataset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonClearReportDataset.Name = "buttonClearReportDataset";
            this.buttonClearReportDataset.UseVisualStyleBackColor = false;
            this.buttonClearReportDataset.Click += new System.EventHandler(this.buttonClearReportDataset_Click);
            // 
            // textBoxSearchReportDataset
            // 
            resources.ApplyResources(this.textBoxSearchReportDataset, "textBoxSearchReportDataset");
            this.textBoxSearchReportDataset.ForeColor = System.Drawing.Color.LightGray;
            this.textBoxSearchReportDataset.Name = "textBoxSearchReportDataset";
            this.textBoxSearchReportDataset.Enter += new System.EventHandler(this.textBoxSearchReportDataset_Enter);
            this.textBoxSearchReportDataset.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxSearchReportDataset_KeyPress);
            this.textBoxSearchReportDataset.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxSearchReportDataset_KeyUp);
            this.textBoxSearchReportDataset.Leave += new System.EventHandler(this.textBoxSearchReportDataset_Leave);
            // 
            // panelContextMenu
            // 
            this.panelContextMenu.Controls.Add(this.buttonSelfQueryMenu);
            resources.ApplyResources(this.panelContextMenu, "panelContextMenu");
            this.panelContextMenu.Name = "panelContextMenu";
            // 
            // buttonSelfQueryMenu
            // 
            resources.ApplyResources(this.buttonSelfQueryMenu, "buttonSelfQueryMenu");
            this.buttonSelfQueryMenu.BackColor = System.Drawing.Color.Transparent;
            this.buttonSelfQueryMenu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSelfQueryMenu.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonSelfQueryMenu.FlatAppearance.BorderSize = 0;
            this.buttonSelfQueryMenu.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonSelfQueryMenu.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonSelfQueryMenu.Name = "buttonSelfQueryMenu";
            this.buttonSelfQueryMenu.UseVisualStyleBackColor = false;
            this.buttonSelfQueryMenu.Click += new System.EventHandler(this.buttonSelfQueryMenu_Click);
            // 
            // mwTreeView2
            // 
            this.mwTreeView2.AllowKeyASelectAll = false;
            this.mwTreeView2.AllowKeyF2LabelEditing = false;
            this.mwTreeView2.BackColor = System.Drawing.SystemColors.Window;
            this.mwTreeView2.CheckedNodes = ((System.Collections.Hashtable)(resources.GetObject("mwTreeView2.CheckedNodes")));
            resources.ApplyResources(this.mwTreeView2, "mwTreeView2");
            this.mwTreeView2.ExtendedTemporaryMarking = false;
            this.mwTreeView2.HideSelection = false;
            this.mwTreeView2.Name = "mwTreeView2";
            this.mwTreeView2.RubberbandGradientBlend = new MWControlSuite.MWRubberbandGradientBlend[0];
            this.mwTreeView2.RubberbandGradientColorBlend = new MWControlSuite.MWRubberbandGradientColorBlend[0];
            this.mwTreeView2.RubberbandSelection = MWControlSuite.RubberbandSelectionMode.None;
            this.mwTreeView2.SelNodes = ((System.Collections.Hashtable)(resources.GetObject("mwTreeView2.SelNodes")));
            this.mwTreeView2.UseExtendedDisabledColors = false;
            this.mwTreeView2.UseExtendedSelectionColors = false;
            this.mwTreeView2.DoubleClick += new System.EventHandler(this.mwTreeView2_DoubleClick);
            // 
            // mwTreeView1
            // 
            this.mwTreeView1.AllowKeyASelectAll = false;
            this.mwTreeView1.AllowKeyF2LabelEditing = false;
            this.mwTreeView1.CheckedNodes = ((System.Collections.Hashtable)(resources.GetObject("mwTreeView1.CheckedNodes")));
            this.mwTreeView1.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.mwTreeView1, "mwTreeView1");
            this.mwTreeView1.ExtendedTemporaryMarking = false;
            this.mwTreeView1.HideSelection = false;
            this.mwTreeView1.Name = "mwTreeView1";
            this.mwTreeView1.RubberbandGradientBlend = new MWControlSuite.MWRubberbandGradientBlend[0];
            this.mwTreeView1.RubberbandGradientColorBlend = new MWControlSuite.MWRubberbandGradientColorBlend[0];
            this.mwTreeView1.RubberbandSelection = MWControlSuite.RubberbandSelectionMode.None;
            this.mwTreeView1.ScrollToSelNode = false;
            this.mwTreeView1.SelNodes = ((System.Collections.Hashtable)(resources.GetObject("mwTreeView1.SelNodes")));
            this.mwTreeView1.ShowNodeToolTips = true;
            this.mwTreeView1.AfterSelNodeChanged += new MWControlSuite.MWPropertyEventHandler(this.MwTreeView1_AfterSelNodeChanged);
            this.mwTreeView1.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.mwTreeView1_AfterCollapse);
            this.mwTreeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.mwTreeView1_AfterExpand);
            this.mwTreeView1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.mwTreeView1_MouseClick);
            this.mwTreeView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.mwTreeView1_MouseDoubleClick);
            this.mwTreeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mwTreeView1_MouseDown);
            this.mwTreeView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mwTreeView1_MouseMove);
            this.mwTreeView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mwTreeView1_MouseUp);
            // 
            // SelfQueryResourcePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSelfQuery);
            this.DoubleBuffered = true;
            this.Name = "SelfQueryResourcePanel";
            this.panelSelfQuery.ResumeLayout(false);
            this.panelTreeView.ResumeLayout(false);
            this.panelNoData.ResumeLayout(false);
            this.panelNoData.PerformLayout();
            this.panelSearchReport.ResumeLayout(false);
            this.panelSearchReport.PerformLayout();
            this.panelContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Owns components created with it, such as contextMenuStrip1, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelSelfQuery;
        private System.Windows.Forms.Panel panelTreeView;
        private System.Windows.Forms.Panel panelSearchReport;
        private System.Windows.Forms.Button buttonClearReportDataset;
        private System.Windows.Forms.Button buttonSelfQueryMenu;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        /// <summary>
        /// Holds the filtered search copy. Its node Tags are bool match flags, not DataRows.
        /// </summary>
        public MWControlSuite.MWTreeView mwTreeView2;
        /// <summary>
        /// The live tree. Its node Tags are "t_folder" DataRows, and its own Tag is the
        /// SelfQueryFolder DataSet it was built from.
        /// </summary>
        public MWControlSuite.MWTreeView mwTreeView1;
        /// <summary>
        /// Its Tag tracks placeholder state: null while the placeholder shows, "NOT_NULL" once the
        /// user has typed.
        /// </summary>
        public System.Windows.Forms.TextBox textBoxSearchReportDataset;
        /// <summary>
        /// Shown through CheckTreeViewTipText only when the main tree has no top-level nodes. It
        /// shares the context menu so an empty tree can still be used.
        /// </summary>
        public System.Windows.Forms.Label labelTreeViewTip;
        private System.Windows.Forms.Panel panelContextMenu;
        private System.Windows.Forms.Panel panelNoData;
        private System.Windows.Forms.Label labelNoData;
    }
}
