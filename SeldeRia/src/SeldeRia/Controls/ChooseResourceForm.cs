/*
 * Lets the user pick either a catalog resource (a spreadsheet report, a report part or a chart
 * part) or a web address, and places it on the active Excel worksheet as a picture shape whose
 * link data is saved under the shape's ID. For a new shape, the constructor takes position and
 * size from the current selection, and the owner must call InitTree after setting AddInStatus.
 * When editing, InitPosition(Shape) takes the old shape's geometry, loads the trees itself and
 * preselects the stored resource. Two tree controls share one spot: the first browses the catalog,
 * the second holds search results, and only one is visible at a time. On OK, DrawImage renders an
 * icon and caption into a temporary PNG, which insertShape adds to the sheet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using static SeldeRia.ExcelAddin;
using MWControlSuite;
using NLog;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Util;
using SeldeRia.Helper;
using Worksheet = NetOffice.ExcelApi.Worksheet;
using Range = NetOffice.ExcelApi.Range;
using Shape = NetOffice.ExcelApi.Shape;
using WordAddInBase.Tree;
using WordAddInBase.Util;
using Application = NetOffice.ExcelApi.Application;
using Talsarix.WebClient;

namespace SeldeRia.Controls
{
    /// <summary>
    /// A dialog on FormBase that exposes the resulting link data in urlField and the inserted
    /// shape's ID in newInsertShape.
    /// </summary>
    public class ChooseResourceForm : FormBase
    {
        #region 定义变量
        /// <summary>
        /// Connection used for the catalog and report services; set through AddInStatus so both
        /// tree controls receive the same value.
        /// </summary>
        private AddinWebConnect _addInStatus;//系统状态
        #endregion

        /// <summary>
        /// Becomes true once InitTree has loaded the trees, so later calls do nothing.
        /// </summary>
        private bool _init = false;
        /// <summary>
        /// Server information read from AddInStatus the first time InitTree runs.
        /// </summary>
        private ServerInfo _loginServ;

        private IContainer components;
        /// <summary>
        /// Tree for browsing the whole catalog, visible except while search results are shown.
        /// </summary>
        private MultiSelectResourceControl multiSelectResourceControl1;
        /// <summary>
        /// Search result tree, laid exactly over the first by InitResourceControl and shown only
        /// after a search.
        /// </summary>
        private MultiSelectResourceControl multiSelectResourceControl2;
        private TextBox textBox1;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonClear;
        private TabControl tabControl1;
        private TabPage tabPageInternalResource;
        private TabPage tabPageURL;
        private CheckBox checkBoxTranferLogin;
        private TextBox textBoxURL;
        private Label label1;
        private CheckBox checkBoxPost;
        private CheckBox checkBoxFilterCatalog;
        private ToolTip toolTip1;

        /// <summary>
        /// A null urlField means a new insertion: position comes from the current Excel selection,
        /// and isNew makes insertShape generate a shape name. A non-null urlField means editing,
        /// and the caller must follow with InitPosition(Shape), which does the control setup
        /// skipped here.
        /// </summary>
        public ChooseResourceForm(URLField urlField)
        {
            InitializeComponent();
            buttonClear.Visible = false;
            // OK stays disabled until a suitable tree node is selected or the URL tab is chosen.
            buttonOK.Enabled = false;

            this.AcceptButton = buttonOK;

            this.urlField = urlField == null ? new URLField() : urlField;

            if (urlField == null)
            {
                InitResourceControl();
                InitPosition();
                this.isNew = true;
            }
        }

        /// <summary>
        /// Copies the first tree's bounds and anchor onto the second so they overlap exactly. Puts
        /// both trees into single-select chooser mode without context menus, and wires selection,
        /// drag-and-drop forwarding and double-click on search results. Must run only once per
        /// form, because each call adds the handlers again.
        /// </summary>
        private void InitResourceControl()
        {

            this.multiSelectResourceControl2.Location = multiSelectResourceControl1.Location;
            this.multiSelectResourceControl2.Size = multiSelectResourceControl1.Size;
            this.multiSelectResourceControl2.Anchor = multiSelectResourceControl1.Anchor;

            this.multiSelectResourceControl1.treeDataset.isChooseResourceForm = true;
            this.multiSelectResourceControl2.treeDataset.isChooseResourceForm = true;

            this.multiSelectResourceControl1.treeDataset.dragAndDropEvent += treeDataset_dragAndDropEvent;
            this.multiSelectResourceControl2.treeDataset.dragAndDropEvent += treeDataset_dragAndDropEvent;

            // Only the search tree handles double-click, which jumps back to the same node in the
            // browsing tree.
            this.multiSelectResourceControl2.treeDataset.TreeNodeDblclkEvent += treeDataset_TreeNodeDblclkEvent;
            this.multiSelectResourceControl1.setSingleSelect();
            this.multiSelectResourceControl2.setSingleSelect();
            this.multiSelectResourceControl1.TreeView.AfterSelect += TreeView_AfterSelect;
            this.multiSelectResourceControl2.TreeView.AfterSelect += TreeView_AfterSelect;
            this.multiSelectResourceControl1.treeDataset.clearContextMenuStrip();
            this.multiSelectResourceControl2.treeDataset.clearContextMenuStrip();
            checkBoxFilterCatalog.GotFocus += CheckBoxFilterCatalog_GotFocus;
        }

        /// <summary>
        /// Hands focus to the container so the image check box never keeps keyboard focus.
        /// </summary>
        private void CheckBoxFilterCatalog_GotFocus(object sender, EventArgs e)
        {

            (sender as Control).Parent.Focus();
        }

        #region 插入控件位置初始化

        /// <summary>
        /// Edit path: the new picture takes the old shape's size, position and name. An empty or
        /// SPREADSHEET_REPORT type selects the stored node in the browsing tree. Any other type is
        /// treated as a web address, and its URL, login and POST options are restored.
        /// </summary>
        public void InitPosition(Shape shape)
        {
            this.width = shape.Width;
            this.height = shape.Height;
            this.top = shape.Top;
            this.left = shape.Left;
            shapeName = shape.Name;
            InitResourceControl();
            InitTree();
            if (urlField.ResType == "SPREADSHEET_REPORT" || String.IsNullOrEmpty(urlField.ResType))
            {
                multiSelectResourceControl1.Locate(urlField.ResId);
                tabControl1.SelectTab("tabPageInternalResource");
            }
            else
            {
                tabControl1.SelectedTab = tabControl1.TabPages["WEBURL"];
                textBoxURL.Text = urlField.ResId;
                checkBoxTranferLogin.Checked = urlField.IsLogin;
                checkBoxPost.Checked = urlField.IsPost;
                // The URL tab needs no tree selection, so OK is usable at once.
                buttonOK.Enabled = true;
                tabControl1.SelectTab("tabPageURL");
            }
        }

        /// <summary>
        /// New-insertion path. For a range selection, the shape covers the range, capped at 1920 by
        /// 1080 points. A single cell gets 450 by 300 instead; for example, selecting A1 alone
        /// gives 450x300 at A1's top-left corner. A selection that is not a range, such as a shape,
        /// falls back to 450x300 at (100, 100).
        /// </summary>
        private void InitPosition()
        {
            Object o = ((Application)ThisAddin.Application).Selection;

            if (o is Range)
            {
                Range a = o as Range;
                this.width = float.Parse(a.Width.ToString());
                this.height = float.Parse(a.Height.ToString());
                this.top = float.Parse(a.Top.ToString());
                this.left = float.Parse(a.Left.ToString());
                width = width > 1920 ? 1920 : width;
                height = height > 1080 ? 1080 : height;
                if (a.Count == 1)
                {
                    width = 450;
                    height = 300;
                }
                // Releases the COM wrapper for the range once its geometry has been copied.
                a.Dispose();
            }
            else
            {
                left = 100;
                top = 100;
                width = 450;
                height = 300;
            }
        }

        #endregion

        /// <summary>
        /// Enables OK only when some selected node in the last active tree is a report, a report
        /// part or one of the chart parts. Called with a null sender on a tab change, it keeps the
        /// earlier selectedmwtree and re-checks that tree.
        /// </summary>
        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (sender != null)
            {
                selectedmwtree = sender as MWTreeView;
            }

            var isSpreadsheet = false;

            if (selectedmwtree != null)
            {
                // Node types are compared by their enum names, because NodeType is held as a
                // string.
                var types = new[]
                {
                    CatalogElementType.SPREADSHEET_REPORT, CatalogElementType.SPREADSHEET_REPORT_PART,
                    CatalogElementType.COLUMN_CHART_PART, CatalogElementType.CROSS_CHART_PART,
                    CatalogElementType.LINE_CHART_PART, CatalogElementType.BAR_CHART_PART,
                    CatalogElementType.PIE_CHART_PART
                };
                foreach (MWTreeNodeWrapper item in selectedmwtree.SelNodes.Values)
                {
                    var node = (AsyncTreeNode)item.Node;
                    foreach (CatalogElementType type in types)
                    {
                        if ((type).ToString() == node.NodeType)
                        {
                            isSpreadsheet = true;
                            break;
                        }
                    }
                }
            }

            buttonOK.Enabled = isSpreadsheet;
        }

        /// <summary>
        /// Double-click on a search hit returns to the browsing tree and selects the same node
        /// there.
        /// </summary>
        void treeDataset_TreeNodeDblclkEvent(object sender, AsyncTreeNode node)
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
        /// Loads the trees only once; later calls return without reloading. AddInStatus must be set
        /// beforehand, because it is read here.
        /// </summary>
        public void InitTree()
        {

            if (_init == false)
            {
                _loginServ = AddInStatus.getServerInfo();//获取用户登陆信息
                rebuild();
                _init = true;
            }
        }

        /// <summary>
        /// Reloads both trees, passing true to the browsing control and false to the search
        /// control. Then shows the browsing tree and resets the search box to its grey placeholder.
        /// </summary>
        private void rebuild()
        {
            multiSelectResourceControl1.rebuild(true);
            multiSelectResourceControl2.rebuild(false);

            SetTree1Visible(true);
            multiSelectResourceControl2.Visible = false;
            buttonClear.Visible = false;
            textBox1.Text = SeldaRa.Search;
            // A null Tag marks the box as showing the placeholder rather than user text.
            textBox1.Tag = null;
            textBox1.ForeColor = Color.LightGray;
        }

        public event EventHandler<DragDropArgs> dragAndDropEvent;

        void treeDataset_dragAndDropEvent(object sender, DragDropArgs e)
        {
            if (dragAndDropEvent != null)
                dragAndDropEvent(sender, e);
        }

        /// <summary>
        /// Setting this passes the same connection to both tree controls; reading it before it is
        /// set gives null.
        /// </summary>
        public AddinWebConnect AddInStatus
        {
            get { return this._addInStatus; }
            set
            {
                this._addInStatus = value;
                multiSelectResourceControl1.addInStatus = value;
                multiSelectResourceControl2.addInStatus = value;
            }
        }

        /// <summary>
        /// Shows or hides the browsing tree and gives it focus when shown. Its selection stays
        /// highlighted after losing focus only while it is visible.
        /// </summary>
        private void SetTree1Visible(bool b)
        {
            if (multiSelectResourceControl1.TreeView is MWTreeView)
            {
                (multiSelectResourceControl1.TreeView as MWTreeView).HighLightOnLostFocus = b;
                if (b)
                    multiSelectResourceControl1.Focus();
                multiSelectResourceControl1.Visible = b;
            }
        }
        // Event handler for the text box.       
        void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is Enter; a blank or whitespace-only query is ignored.
            if (e.KeyChar == (char)13 && textBox1.Text.Trim().Length > 0) //邦定回车键
            {
                SearchCatalog();
            }
        }

        /// <summary>
        /// Swaps in the search tree and fills it from the catalog service with the trimmed query,
        /// asking for READ access and passing -1. With empty-catalog filtering on, the names of the
        /// browsing tree's chooser types are sent as a filter. Old results are cleared, each
        /// returned array is added as one path, and every root is expanded so hits show at once.
        /// </summary>
        private void SearchCatalog()
        {
            buttonClear.Visible = true;
            SetTree1Visible(false);
            multiSelectResourceControl2.Visible = true;
            CatalogService serv = new CatalogService(AddInStatus);
            ICatalogElement[][] arrayElements;
            if (multiSelectResourceControl2.treeDataset.isFilterEmptyCatalog)
            {
                arrayElements = serv.getNodesAndParentExAfterFilter(textBox1.Text.Trim(), "READ", -1, multiSelectResourceControl1.treeDataset.ChooseResourceFormTypes.Select(t => (t).ToString()).ToArray());
            }
            else
            {
                arrayElements = serv.getNodesAndParentEx(textBox1.Text.Trim(), "READ", -1);
            }
            //查询结果
            multiSelectResourceControl2.TreeView.Nodes.Clear();

            foreach (ICatalogElement[] element in arrayElements)
            {
                multiSelectResourceControl2.treeDataset.AddTree(element, multiSelectResourceControl2.TreeView.Nodes);
            }

            foreach (TreeNode node in multiSelectResourceControl2.TreeView.Nodes)
            {
                node.ExpandAll();
            }
        }

        /// <summary>
        /// Empties the query and lets textBox1_Leave restore the placeholder. If search results
        /// were showing, it goes back to the browsing tree.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            textBox1.Text = string.Empty;
            textBox1_Leave(textBox1, e);
            buttonClear.Visible = false;
            if (!multiSelectResourceControl1.Visible)
            {
                SetTree1Visible(true);
                multiSelectResourceControl2.Visible = false;
            }
        }

        /// <summary>
        /// Restores the grey placeholder when the box is left empty; otherwise it marks the text as
        /// real with the NOT_NULL tag. OK becomes the accept button again.
        /// </summary>
        void textBox1_Leave(object sender, EventArgs e)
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
        /// While the user types, no accept button is set, so Enter reaches textBox1_KeyPress and
        /// starts a search instead of pressing OK. The text is cleared only when Tag shows it is
        /// the placeholder.
        /// </summary>
        void textBox1_Enter(object sender, EventArgs e)
        {
            AcceptButton = null;
            if (textBox1.Tag == null)
            {
                textBox1.Text = "";
                textBox1.ForeColor = multiSelectResourceControl1.ForeColor;
            }
        }

        /// <summary>
        /// For an existing link (non-empty ResId), a switch between report and URL must be
        /// confirmed first. The internal tab inserts the selected nodes and stops on failure. The
        /// URL tab rejects the bare prefix, warns when a plain http address is used with an https
        /// server, and inserts a picture of the URL icon with the address. DialogResult OK then
        /// ends a modal dialog.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(urlField.ResId) && !CheckTypeChanged())
            {
                return;
            }

            if (tabControl1.SelectedTab.Name == "tabPageInternalResource")
            {
                bool b = insertInternalResource();
                if (!b) return;
            }
            if (tabControl1.SelectedTab.Name == "tabPageURL")
            {
                if (textBoxURL.Text == "http://")
                {
                    MessageBox.Show(SeldaRa.ChooseResourceForm_WebAddressNotComplete);
                    return;
                }
                if (textBoxURL.Text.ToLower().StartsWith("http://")
                    && _addInStatus.getServerInfo().serverURL.ToLower().StartsWith("https://"))
                {
                    if (MessageBox.Show(SeldaRa.ChooseResourceForm_HttpViewMaybeError, SeldaRa.System_Tip, MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }
                }
                Image image = AddInStatus.GetCatalogTeeNodeImage("URL", true);
                string temp = DrawImage(image, textBoxURL.Text);
                insertShape(temp, "WEBURL");
                if (urlField == null)
                {
                    urlField = new URLField();
                }
                urlField.ResId = textBoxURL.Text;
                urlField.IsLogin = checkBoxTranferLogin.Checked;
                urlField.IsPost = checkBoxPost.Checked;
                urlField.ResType = "WEBURL";
            }
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// 当 资源类型 变化时提示用户
        /// </summary>
        /// <returns></returns>
        private bool CheckTypeChanged()
        {
            // An empty stored type counts as SPREADSHEET_REPORT. If the current tab's type
            // differs, for example a stored WEBURL while the internal tab is open, the user is
            // shown both tab captions and must press OK. Cancel or closing the prompt returns
            // false, and buttonOK_Click then stops.
            bool flag = true;
            string oldType = urlField.ResType == "" ? "SPREADSHEET_REPORT" : urlField.ResType;
            string currentType = GetResType(tabControl1.SelectedTab.Name);
            if (!currentType.Equals(oldType))
            {
                string oldTypeName = GetResName(oldType);
                string currentTypeName = GetResName(currentType);
                string text = string.Format(SeldaRa.ChooseResourceForm_ResourceTypeChange,oldTypeName,currentTypeName);
                DialogResult dr = MessageBox.Show(text, SeldaRa.System_Tip, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                if (dr != DialogResult.OK)
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// Maps a tab name to its stored type; any other name gives an empty string.
        /// </summary>
        private string GetResType(string tabName)
        {
            string result = string.Empty;
            if (tabPageURL.Name.Equals(tabName))
            {
                result = "WEBURL";
            }
            else if (tabPageInternalResource.Name.Equals(tabName))
            {
                result = "SPREADSHEET_REPORT";
            }
            return result;

        }

        /// <summary>
        /// Maps a stored type back to its tab caption for the change prompt; unknown types give an
        /// empty string.
        /// </summary>
        private string GetResName(string resType)
        {
            string result = "";
            if (resType.Equals("WEBURL"))
            {
                result = tabPageURL.Text;
            }
            else if (resType.Equals("SPREADSHEET_REPORT"))
            {
                result = tabPageInternalResource.Text;
            }
            return result;
        }

        /// <summary>
        /// Inserts one picture for each selected node, in whichever tree is visible, whose type is
        /// among the browsing tree's chooser types. Returns false after a message when the server
        /// check stops a report. Otherwise returns true, including when nothing matched and nothing
        /// was inserted.
        /// </summary>
        private bool insertInternalResource()
        {
            TreeView tree = multiSelectResourceControl1.Visible ? multiSelectResourceControl1.TreeView : multiSelectResourceControl2.TreeView;
            List<AsyncTreeNode> nodes = new List<AsyncTreeNode>();
            if (tree is MWTreeView)
            {
                foreach (MWTreeNodeWrapper item in (tree as MWTreeView).SelNodes.Values)
                {
                    var node = (AsyncTreeNode)item.Node;

                    foreach (CatalogElementType type in multiSelectResourceControl1.treeDataset.ChooseResourceFormTypes)
                    {
                        if ((type).ToString() == node.NodeType)
                        {
                            nodes.Add(node);
                            break;
                        }
                    }
                   
                }
            }
            else
            {
                // A plain TreeView offers only its single SelectedNode.
                nodes.Add((AsyncTreeNode)tree.SelectedNode);
            }

            SpreadSheetReportModuleService spreadSheetReportModuleService = new SpreadSheetReportModuleService(_addInStatus);
            foreach (AsyncTreeNode node in nodes)
            {
                if (node.NodeType == CatalogElementType.SPREADSHEET_REPORT.ToString())
                {
                    // The server is asked, with the active workbook's report ID and the chosen
                    // node, for a related element. Any non-null answer stops the insertion, and
                    // that element's alias is shown.
                    ICatalogElement cat = spreadSheetReportModuleService.checkSubResourceUseParent(ReportHelper.GetReportId(ThisAddin.ActiveWorkbook), node.NodeId);
                    if (cat != null)
                    {
                        MessageBox.Show(string.Format(SeldaRa.ChooseResourceForm_InterEmbeddedResources, cat.alias));
                        return false;
                    }
                }
                // The default picture is the catalog icon for the node type; a custom image set on
                // the element replaces it below.
                Image image = AddInStatus.GetCatalogTeeNodeImage(node.NodeType, true);

                ICatalogElement element = ThisAddin.CatalogService.getCatalogElementById(node.NodeId);
                if (!String.IsNullOrEmpty(element.extended))
                {
                    // The element's extended field is JSON, and a non-empty customImageId names an
                    // uploaded image that is downloaded from the server.
                    var extJson = Newtonsoft.Json.Linq.JObject.Parse(element.extended);

                    var imageId = extJson["customImageId"];
                    if (imageId != null && imageId.ToString() != "")
                    {
                        string imageUrl = ThisAddin.WebConnect.getServerInfo().serverURL + "/vision/UploadImageServlet?type=view&downloadId=" + imageId.ToString();
                        WebRequest req = HttpWebRequestUtil.CreateWebRequest(ThisAddin.WebConnect, imageUrl);
                        WebResponse response = req.GetResponse();
                        using (Stream sr = response.GetResponseStream())
                        {


                            if (sr != null)
                            {
                                try
                                {
                                    using (Image streamImage = System.Drawing.Image.FromStream(sr))
                                    {
                                        // Copying into a new Bitmap detaches the picture from the
                                        // stream, which GDI+ needs kept open for an image built by
                                        // FromStream. A decoding failure is only logged, and the
                                        // default icon is kept.
                                        image = new Bitmap(streamImage);
                                    }
                                }
                                catch (Exception e)
                                {
                                    LogManager.GetCurrentClassLogger().Error("custom image from stream error: " + e);
                                }
                            }
                        }
                    }
                }

                // Last fallback when no icon could be obtained.
                if (image == null)
                {
                    LogManager.GetCurrentClassLogger().Error("Get http Image Error, replace with default image '" + CatalogElementType.SPREADSHEET_REPORT + "'");
                    image = SeldaRa.SPREADSHEET_REPORT;
                }
                string displayName = node.NodeAlias;

                // The alias is the caption; the plain name is used when the alias is null.
                if (displayName == null)
                {
                    displayName = node.Name;

                    LogManager.GetCurrentClassLogger().Error("alias is null set name.");
                }

                if (urlField == null)
                {
                    urlField = new URLField();
                }
                urlField.ResId = node.NodeId;
                // The stored type is SPREADSHEET_REPORT even for chart and report parts, while the
                // shape name below uses the real node type.
                urlField.ResType = CatalogElementType.SPREADSHEET_REPORT.ToString();
                string path = DrawImage(image, displayName);

                insertShape(path, node.NodeType);
            }
            return true;
        }

        /// <summary>
        /// Adds the PNG at the current geometry on the active sheet, saved with the document so the
        /// temporary file can be deleted right after. left and top then move by 40 points, so a
        /// second picture in the same session is offset rather than stacked.
        /// </summary>
        private void insertShape(string path, string type)
        {

            var worksheet = ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;
            Shape shape = worksheet.Shapes.AddPicture(path, NetOffice.OfficeApi.Enums.MsoTriState.msoTrue, NetOffice.OfficeApi.Enums.MsoTriState.msoTrue, left, top, width, height);
            left = left + 40;
            top = top + 40;
            var drawObj = shape.DrawingObject;

            // A zero offset with blur 2 and 60% transparency gives an even, soft shadow around the
            // picture rather than a drop shadow.
            shape.Shadow.Visible = NetOffice.OfficeApi.Enums.MsoTriState.msoTrue;
            shape.Shadow.Blur = 2f;
            shape.Shadow.Style = NetOffice.OfficeApi.Enums.MsoShadowStyle.msoShadowStyleOuterShadow;
            shape.Shadow.Transparency = 0.60000002384185791f;
            shape.Shadow.OffsetX = 0f;
            shape.Shadow.OffsetY = 0f;
            int i = ThisAddin.getSameSharpIndex(1, type + "_", worksheet.Shapes);
            // New shapes are named type_ plus the index getSameSharpIndex returns for that prefix.
            // An edited shape keeps the name set by InitPosition(Shape).
            shape.Name = isNew ? type + "_" + i : shapeName;
            FileUitl.SafeDelete(path);
            // The link data is stored under the shape ID, which newInsertShape also hands back to
            // the caller.
            ThisAddin.SaveURLControl(shape.ID, urlField);
            newInsertShape = shape.ID;
        }


        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            //新建窗口以及编辑窗口的 叉叉和 取消 都等同于点击取消
            //弹出窗口的 点击关闭按钮直接关闭
            Close();
        }

        /// <summary>
        /// Renders a rounded white card with the icon at double size followed by the caption, saves
        /// it as a PNG in a new temporary file and returns its path. The canvas is 1.4 by 1.32
        /// times the target size; for example, 450x300 gives 630x396.
        /// </summary>
        private String DrawImage(Image image, string text)
        {
            int width = (int)Math.Round(this.width * 1.4);
            int height = (int)Math.Round(this.height * 1.32);

            Bitmap returnImage = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(returnImage);
            g.SmoothingMode = SmoothingMode.HighQuality;

            GraphicsPath path = new GraphicsPath();
            int interval = 1;
            int radius = 5;
            // Traces the border clockwise as edges joined by corner arcs of radius 5. The inset is
            // 1 pixel on the left and top and 2 on the right and bottom; pixels outside the path
            // stay transparent.
            path.AddLine(new Point(interval + radius, interval), new Point(width - interval * 2 - radius, interval));
            path.AddArc(new Rectangle(width - interval * 2 - radius * 2, interval, radius * 2, radius * 2), 270F, 90F);
            path.AddLine(new Point(width - interval * 2, interval + radius), new Point(width - interval * 2, height - interval * 2 - radius));
            path.AddArc(new Rectangle(width - interval * 2 - radius * 2, height - interval * 2 - radius * 2, radius * 2, radius * 2), 0F, 90F);
            path.AddLine(new Point(width - interval * 2 - radius, height - interval * 2), new Point(interval + radius, height - interval * 2));
            path.AddArc(new Rectangle(interval, height - interval * 2 - radius * 2, radius * 2, radius * 2), 90F, 90F);
            path.AddLine(new Point(interval, height - interval * 2 - radius), new Point(interval, interval + radius));
            path.AddArc(new Rectangle(interval, interval, radius * 2, radius * 2), 180F, 90F);
            SolidBrush sb = new SolidBrush(Color.White);
            g.FillPath(sb, path);

            Font fontF = new Font("宋体", (float)20, FontStyle.Regular, GraphicsUnit.Pixel);
            SizeF sizeF = g.MeasureString(text, fontF);

            // The icon and text are centred as one block. With text 200 wide and a 16-pixel icon,
            // length is 232, and on a 630-wide canvas x is (630-232)/2 = 199. Icon and text are
            // each centred vertically on their own height. A block wider than the canvas starts at
            // x = 2 and is cut off at the right.
            int length = Convert.ToInt32(sizeF.Width) + image.Width * 2;
            int x = (width - length) / 2;
            int y = (height - image.Height * 2) / 2;
            int y2 = (height - Convert.ToInt32(sizeF.Height)) / 2;
            if (x < 0)
            {
                x = 2;
            }
            
            g.DrawImage(image, new Rectangle() { X = x, Y = y, Width = image.Width * 2, Height = image.Height * 2 });

            sb = new SolidBrush(Color.Black);
            g.DrawString(text, fontF, sb, new PointF() { X = x + image.Width * 2 + 2, Y = y2 });

            string filePath = Path.GetTempFileName();
            try
            {
                // A failed save is ignored, and the path is still returned.
                returnImage.Save(filePath, ImageFormat.Png);
            }
            catch (Exception)
            {

            }

            return filePath;
        }

        /// <summary>
        /// Back on the internal tab, OK is re-checked against the last selection; the URL tab
        /// always allows OK.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabControl tc = sender as TabControl;

            if (tc.SelectedTab.Name == "tabPageInternalResource")
            {
                TreeView_AfterSelect(null, null);
            }
            else
            {
                buttonOK.Enabled = true;
            }
        }

        /// <summary>
        /// Toggles empty-catalog filtering: swaps the icon and tooltip and sets the flag on both
        /// trees. It then refreshes what is shown, re-running the search when results are visible
        /// and otherwise refreshing the browsing tree's current node.
        /// </summary>
        private void checkBoxFilterCatalog_CheckedChanged(object sender, EventArgs e)
        {

            bool filterEmptyCatalog = this.checkBoxFilterCatalog.Checked;
            if (filterEmptyCatalog)
            {
                this.checkBoxFilterCatalog.BackgroundImage = SeldaRa.filtertree_select;
            }
            else
            {
                this.checkBoxFilterCatalog.BackgroundImage = SeldaRa.filtertree;
            }
            this.toolTip1.SetToolTip(this.checkBoxFilterCatalog, this.checkBoxFilterCatalog.Checked ? SeldaRa.CancelFilterEmptyCatalog : SeldaRa.FilterEmptyCatalog);
            this.multiSelectResourceControl1.treeDataset.isFilterEmptyCatalog = this.checkBoxFilterCatalog.Checked;
            this.multiSelectResourceControl2.treeDataset.isFilterEmptyCatalog = this.checkBoxFilterCatalog.Checked;

            if (this.multiSelectResourceControl2.Visible)
            {
                this.SearchCatalog();
            }
            else
            {
                this.multiSelectResourceControl1.treeDataset.RefreshCurrentNode();
            }
        }
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is disposed here; base.Dispose releases the
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseResourceForm));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageInternalResource = new System.Windows.Forms.TabPage();
            this.checkBoxFilterCatalog = new System.Windows.Forms.CheckBox();
            this.multiSelectResourceControl2 = new SeldeRia.MultiSelectResourceControl();
            this.multiSelectResourceControl1 = new SeldeRia.MultiSelectResourceControl();
            this.tabPageURL = new System.Windows.Forms.TabPage();
            this.checkBoxPost = new System.Windows.Forms.CheckBox();
            this.checkBoxTranferLogin = new System.Windows.Forms.CheckBox();
            this.textBoxURL = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPageInternalResource.SuspendLayout();
            this.tabPageURL.SuspendLayout();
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
            this.buttonClear.FlatAppearance.BorderSize = 0;
            this.buttonClear.Image = global::SeldeRia.SeldaRa.clear;
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPageInternalResource);
            this.tabControl1.Controls.Add(this.tabPageURL);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageInternalResource
            // 
            this.tabPageInternalResource.Controls.Add(this.buttonClear);
            this.tabPageInternalResource.Controls.Add(this.checkBoxFilterCatalog);
            this.tabPageInternalResource.Controls.Add(this.textBox1);
            this.tabPageInternalResource.Controls.Add(this.multiSelectResourceControl2);
            this.tabPageInternalResource.Controls.Add(this.multiSelectResourceControl1);
            resources.ApplyResources(this.tabPageInternalResource, "tabPageInternalResource");
            this.tabPageInternalResource.Name = "tabPageInternalResource";
            this.tabPageInternalResource.UseVisualStyleBackColor = true;
            // 
            // checkBoxFilterCatalog
            // 
            resources.ApplyResources(this.checkBoxFilterCatalog, "checkBoxFilterCatalog");
            this.checkBoxFilterCatalog.BackgroundImage = global::SeldeRia.SeldaRa.filtertree;
            this.checkBoxFilterCatalog.FlatAppearance.BorderSize = 0;
            this.checkBoxFilterCatalog.Name = "checkBoxFilterCatalog";
            this.toolTip1.SetToolTip(this.checkBoxFilterCatalog, resources.GetString("checkBoxFilterCatalog.ToolTip"));
            this.checkBoxFilterCatalog.UseVisualStyleBackColor = true;
            this.checkBoxFilterCatalog.CheckedChanged += new System.EventHandler(this.checkBoxFilterCatalog_CheckedChanged);
            // 
            // multiSelectResourceControl2
            // 
            resources.ApplyResources(this.multiSelectResourceControl2, "multiSelectResourceControl2");
            this.multiSelectResourceControl2.Name = "multiSelectResourceControl2";
            // 
            // multiSelectResourceControl1
            // 
            resources.ApplyResources(this.multiSelectResourceControl1, "multiSelectResourceControl1");
            this.multiSelectResourceControl1.Name = "multiSelectResourceControl1";
            // 
            // tabPageURL
            // 
            this.tabPageURL.Controls.Add(this.checkBoxPost);
            this.tabPageURL.Controls.Add(this.checkBoxTranferLogin);
            this.tabPageURL.Controls.Add(this.textBoxURL);
            this.tabPageURL.Controls.Add(this.label1);
            resources.ApplyResources(this.tabPageURL, "tabPageURL");
            this.tabPageURL.Name = "tabPageURL";
            this.tabPageURL.UseVisualStyleBackColor = true;
            // 
            // checkBoxPost
            // 
            resources.ApplyResources(this.checkBoxPost, "checkBoxPost");
            this.checkBoxPost.Name = "checkBoxPost";
            this.checkBoxPost.UseVisualStyleBackColor = true;
            // 
            // checkBoxTranferLogin
            // 
            resources.ApplyResources(this.checkBoxTranferLogin, "checkBoxTranferLogin");
            this.checkBoxTranferLogin.Name = "checkBoxTranferLogin";
            this.checkBoxTranferLogin.UseVisualStyleBackColor = true;
            // 
            // textBoxURL
            // 
            resources.ApplyResources(this.textBoxURL, "textBoxURL");
            this.textBoxURL.Name = "textBoxURL";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ChooseResourceForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseResourceForm";
            this.tabControl1.ResumeLayout(false);
            this.tabPageInternalResource.ResumeLayout(false);
            this.tabPageInternalResource.PerformLayout();
            this.tabPageURL.ResumeLayout(false);
            this.tabPageURL.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Position and size for the next inserted picture, in worksheet points as Excel reports
        /// them; DrawImage also sizes its canvas from width and height.
        /// </summary>
        protected float left { get; set; }
        protected float top { get; set; }
        protected float width { get; set; }
        protected float height { get; set; }

        /// <summary>
        /// Link data for the inserted shape; it is not null after construction.
        /// </summary>
        public URLField urlField { get; private set; }
        /// <summary>
        /// Tree that raised the last selection event, used when OK is re-checked.
        /// </summary>
        public MWControlSuite.MWTreeView selectedmwtree { get; set; }
        /// <summary>
        /// Shape ID of the last picture inserted.
        /// </summary>
        public int newInsertShape { get; private set; }
        /// <summary>
        /// Name of the shape being edited, reused instead of a generated one.
        /// </summary>
        private string shapeName { get; set; }
        /// <summary>
        /// True only when the form was built without a URLField.
        /// </summary>
        private bool isNew { get; set; }
    }
}
