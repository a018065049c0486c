/*
 * A catalog browser control that switches between two trees: treeView1, the main catalog tree
 * managed by dataSourceTree, and treeViewSearch, which lists search results through
 * dataSourceTree2. Pressing Enter in the search box filters the data source list by name or alias
 * and shows the results tree. Double-clicking a result switches back to the main tree and locates
 * that node there. Double-clicking a data source node in the main tree calls the handler given to
 * Init. Init must run before searching or toggling the filter, because dataSourceTree,
 * dataSourceTree2 and _spreadServ are created only there.
 */
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using SeldeRia.Fill;
using SourceGrid.Cells;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WordAddInBase.Tree;
using Image = System.Drawing.Image;

namespace SeldeRia
{
    public partial class SearchTree : UserControl
    {
        private AddinWebConnect addInStatus;
        private SpreadSheetReportModuleService _spreadServ;
        /// <summary>
        /// Data source elements to search; may be null from Init, in which case SearchCatalog
        /// fetches them from _spreadServ on first use and keeps them.
        /// </summary>
        private List<ICatalogElement> allDataSourcecatalogElements;
        /// <summary>
        /// Set true when the placeholder is cleared on entry, and false when the box is left empty.
        /// </summary>
        private bool isSeach = false;
        private DataSourceTree dataSourceTree, dataSourceTree2;
        public SearchTree()
        {
            InitializeComponent();
            initImage();
            buttonClear.Visible = false;
            // The clear button is kept two pixels shorter than the text box, and the filter
            // checkbox is matched to it.
            buttonClear.Height = textBox1.Height - 2;
            checkBoxFilterCatalog.Height = buttonClear.Height; ;
        }

        /// <summary>
        /// Forwards to the km field. Init assigns km directly, which replaces any handlers added
        /// here earlier.
        /// </summary>
        public event TreeNodeDblclkEventHandler selectCallBackEvent
        {
            add { km += value; }
            remove { km -= value; }
        }
        TreeNodeDblclkEventHandler km;

        /// <summary>
        /// Placeholder logic: empty text restores the gray placeholder and clears Tag. Any other
        /// text sets Tag, so the next Enter keeps what the user typed.
        /// </summary>
        private void textBox1_Leave(object sender, EventArgs e)
        {
            if (textBox1.Text == "")
            {
                textBox1.Tag = null;
                isSeach = false;
                textBox1.ForeColor = Color.LightGray;
                textBox1.Text = SeldaRa.Search;

            }
            else
            {
                textBox1.Tag = "NOT_NULL";
                textBox1.ForeColor = treeView1.ForeColor;
            }
        }

        /// <summary>
        /// A null Tag means the placeholder is showing, so it is cleared and the text colour is
        /// switched to normal.
        /// </summary>
        private void textBox1_Enter(object sender, EventArgs e)
        {
            if (textBox1.Tag == null)
            {
                isSeach = true;
                textBox1.Text = "";
                textBox1.ForeColor = treeViewSearch.ForeColor;
            }
        }


        /// <summary>
        /// KeyChar 13 is the Enter key. Text made only of whitespace returns to the main tree
        /// instead of searching.
        /// </summary>
        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13 && textBox1.Text.Trim().Length > 0)
            {
                SearchCatalog();
            }
            if (e.KeyChar == 13 && textBox1.Text.Trim().Length == 0)
            {
                SetTree1Visible(true);
            }

        }


        /// <summary>
        /// Empties the box and then runs the Leave logic, so the placeholder and a null Tag are
        /// restored before the main tree is shown again.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            textBox1.Text = string.Empty;
            textBox1_Leave(textBox1, e);
            buttonClear.Visible = false;
            panelNoData.Visible = false;
            if (!treeView1.Visible)
            {
                SetTree1Visible(true);
            }
        }

        private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            AsyncTreeNode node = (AsyncTreeNode)e.Node;
            // Only the two data source node types raise the callback; double-clicks on catalogs or
            // other nodes are ignored.
            if (node.NodeType == CatalogElementType.BIN_TALSARIX_INNER_DATASOURCE.ToString() || node.NodeType == CatalogElementType.BIN_DATASOURCE.ToString())
            {
                km(sender, (AsyncTreeNode)e.Node);
            }
        }

        private void treeViewSearch_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            AsyncTreeNode node = (AsyncTreeNode)e.Node;
            // The main tree is made visible first, then dataSourceTree is asked to find the node
            // with the same id in it.
            SetTree1Visible(true);
            dataSourceTree.Locate(node.NodeId);
        }

        private void checkBoxFilterCatalog_CheckedChanged(object sender, EventArgs e)
        {
            bool isCheck = checkBoxFilterCatalog.Checked;
            if (isCheck)
            {
                checkBoxFilterCatalog.BackgroundImage = SeldaRa.filtertree_select;
            }
            else
            {
                checkBoxFilterCatalog.BackgroundImage = SeldaRa.filtertree;
            }

            toolTip1.SetToolTip(checkBoxFilterCatalog, isCheck ? SeldaRa.CancelFilterEmptyCatalog : SeldaRa.FilterEmptyCatalog);
            // Sets the filter flag and then refreshes whichever view is visible: the current node
            // of the main tree, or the search results by running the search again.
            dataSourceTree.isFilterEmptyCatalog = isCheck;
            if (treeView1.Visible)
            {
                dataSourceTree.RefreshCurrentNode();
            }
            else
            {
                SearchCatalog();
            }
        }

        private void checkBoxFilterCatalog_MouseHover(object sender, EventArgs e)
        {
            if (ExcelAddin.ThisAddin.isWps())
            {
                // On WPS, the tooltip is shown explicitly for 100 ms at the given offset, using
                // the current tooltip text.
                toolTip1.Show(toolTip1.GetToolTip(checkBoxFilterCatalog), checkBoxFilterCatalog, -10000, -10000, 100);
            }
        }

        public void Init(AddinWebConnect _addInStatus, TreeNodeDblclkEventHandler _selectCallBackEvent, List<ICatalogElement> catalogElements)
        {
            this.addInStatus = _addInStatus;
            this.km = _selectCallBackEvent;
            _spreadServ = new SpreadSheetReportModuleService(addInStatus);

            dataSourceTree = new DataSourceTree(treeView1);
            // Only the main tree is initialised through initTree; dataSourceTree2 is used only to
            // add search results.
            dataSourceTree.initTree(addInStatus, null);

            dataSourceTree2 = new DataSourceTree(treeViewSearch);

            this.allDataSourcecatalogElements = catalogElements;
        }

        /// <summary>
        /// Each image is registered under a type string, which is its key. Several types share one
        /// image, for example DIMENSION for both BM_ATTRIBUTECOLUMN and BM_DIM. Both trees use the
        /// same list, so their nodes can look icons up by type.
        /// </summary>
        private void initImage()
        {

            addCatalogImage(SeldaRa.DATACONNECTION, TreeProposalTypes.TREE_DATA_CONNECTION.ToString());
            addCatalogImage(SeldaRa.ANALYSIS, TreeProposalTypes.TREE_ANALYSIS.ToString());
            addCatalogImage(SeldaRa.DEFAULT_TREENODE, CatalogElementType.TCATALOG.ToString());
            addCatalogImage(SeldaRa.BUSINESS_VIEW, CatalogElementType.BV_BEAN.ToString());
            addCatalogImage(SeldaRa.JAVA_BUSINESS_VIEW, CatalogElementType.BV_JAVA.ToString());
            addCatalogImage(SeldaRa.PROC_BUSINESS_VIEW, CatalogElementType.BV_PROC.ToString());
            addCatalogImage(SeldaRa.RAWSQL_BUSINESS_VIEW, CatalogElementType.BV_RAWSQL.ToString());
            addCatalogImage(SeldaRa.TEXT_BUSINESS_VIEW, CatalogElementType.BV_TEXT.ToString());
            addCatalogImage(SeldaRa.BUSINESS_VIEW_FIELD, CatalogElementType.BV_COLUMN.ToString());
            addCatalogImage(SeldaRa.SELF_TREENODE, CatalogElementType.BK_CUSTOM.ToString());
            addCatalogImage(SeldaRa.INSIGHT, CatalogElementType.BK_EVENT.ToString());
            addCatalogImage(SeldaRa.BUSINESS_VIEW_FIELD, CatalogElementType.BK_EVENT_FIELD.ToString());
            addCatalogImage(SeldaRa.DATASOURCES, CatalogElementType.BIN_DATASOURCES.ToString());
            addCatalogImage(SeldaRa.DATASOURCE, CatalogElementType.BIN_DATASOURCE.ToString());
            addCatalogImage(SeldaRa.TALSARIX_CACHE, CatalogElementType.BIN_TALSARIX_INNER_DATABASE.ToString());
            addCatalogImage(SeldaRa.TALSARIX_UNIONDB, CatalogElementType.UNION_DATABASE.ToString());
            addCatalogImage(SeldaRa.TALSARIX_EXCEL_LOCAL, CatalogElementType.BEXCEL.ToString());
            addCatalogImage(SeldaRa.ETL, CatalogElementType.BETL.ToString());
            addCatalogImage(SeldaRa.AUGMENTED_DATASET, CatalogElementType.BM_MODEL.ToString());
            addCatalogImage(SeldaRa.DIMENSION, CatalogElementType.BM_ATTRIBUTECOLUMN.ToString());
            addCatalogImage(SeldaRa.DIMENSION, CatalogElementType.BM_DIM.ToString());
            addCatalogImage(SeldaRa.AUGMENTED_DATASET_CALCMEMBER, CatalogElementType.BM_CALCULATEMEMBER.ToString());
            addCatalogImage(SeldaRa.MEASURE, CatalogElementType.BM_METAMEMBER.ToString());
            addCatalogImage(SeldaRa.MEASURE, CatalogElementType.BM_DERIVEMEASURE.ToString());
            addCatalogImage(SeldaRa.AUGMENTED_DATASET_NAMEDSET, CatalogElementType.BM_NAMEDSET.ToString());
            addCatalogImage(SeldaRa.DEFAULT_TREENODE, CatalogElementType.Index.ToString());
            treeView1.ImageList = imageList1;
            treeViewSearch.ImageList = imageList1;
        }
        protected void addCatalogImage(Image image, string key)
        {
            // The key is set by index on the image that was just added, so Add must come before
            // SetKeyName.
            imageList1.Images.Add(image);
            imageList1.Images.SetKeyName(imageList1.Images.Count - 1, key);
        }
        private void SearchCatalog()
        {
            try
            {
                buttonClear.Visible = true;
                SetTree1Visible(false);
            
                treeViewSearch.Nodes.Clear();
                if (allDataSourcecatalogElements == null)
                {
                    // Lazy fetch: this runs only when Init received null, and the fetched list is
                    // kept for later searches.
                    allDataSourcecatalogElements = _spreadServ.getAllAccessibleDataSource();
                }


                foreach (var item in allDataSourcecatalogElements)
                {
                    // Every element is retagged as BIN_DATASOURCE, so all results use the data
                    // source icon and type.
                    item.customImage = CatalogElementType.BIN_DATASOURCE.ToString();
                    item.type = CatalogElementType.BIN_DATASOURCE.ToString();
                }
                // The match is a case-insensitive substring test on either name or alias. For
                // example, "sal" matches the name "Sales" or the alias "PAYSAL".
                dataSourceTree2.AddTree(allDataSourcecatalogElements.Where(t =>t.name.ToLower().Contains(textBox1.Text.ToLower()) || t.alias.ToLower().Contains(textBox1.Text.ToLower())).ToArray(), treeViewSearch.Nodes);
                foreach (TreeNode item in treeViewSearch.Nodes)
                {
                    item.ExpandAll();
                }
                // The "no data" panel covers the empty results tree when nothing matched.
                panelNoData.Visible = treeViewSearch.Nodes.Count == 0;
                
                treeViewSearch.EndUpdate();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Keeps exactly one of the two trees visible. Focus is given to the main tree only when it
        /// is being shown.
        /// </summary>
        private void SetTree1Visible(bool b)
        {
            if (b)
            {
                treeView1.Focus();
            }

            treeView1.Visible = b;
            treeViewSearch.Visible = !b;
        }

        private void SearchTree_Load(object sender, EventArgs e)
        {
            textBox1.SetTextDispLayout();
        }
    }


    /// <summary>
    /// Signature for the selection callback, which receives the double-clicked data source node.
    /// </summary>
    public delegate void TreeNodeDblclkEventHandler(object sender, AsyncTreeNode node);
}
