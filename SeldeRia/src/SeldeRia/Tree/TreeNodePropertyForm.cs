/*
 * Dialog that shows and edits the properties of one catalog tree node. The constructor fetches the
 * node's element from the add-in's CatalogService, fills the fields and reads per-device
 * visibility flags from the element's JSON "extended" text. It locks editing when the node lacks
 * WRITE access and hides the device row for element types that do not support it. On OK,
 * buttonOK_Click validates lengths and sends the alias, description and a rebuilt extended object
 * back through updateCatalogNode, using the same keys the constructor reads.
 */
using System;
using System.Windows.Forms;
using WordAddInBase.Tree;
using Talsarix.WebClient.Http;
using static SeldeRia.ExcelAddin;
using System.Text;
using PelraVio;
using SeldeRia;
using Newtonsoft.Json.Linq;

namespace SeldeRia.Tree
{
    public partial class TreeNodePropertyForm : Talsarix.WebClient.Util.FormBase
    {
        AsyncTreeNode node;
        /// <summary>
        /// The node is stored before the null check, so it is set even when the element lookup
        /// fails; in that case the fields stay blank and the size is not locked.
        /// </summary>
        public TreeNodePropertyForm(AsyncTreeNode node)
        {
            InitializeComponent();
            CatalogService catalogService = ThisAddin.CatalogService;
            ICatalogElement element = catalogService.getCatalogElementById(node.NodeId);
            this.node = node;
            if (element== null)
                    return;
            textBoxID.Text = element.id;
            textBoxName.Text = element.name;
            textBoxAlias.Text = element.alias;
            textBoxDesc.Text = element.desc;
            textBoxType.Text = element.type;
            JObject extend = null;
            // Only a non-empty extended string is parsed; otherwise an empty object lets the key
            // lookups below return null instead of throwing.
            if (element.extended != null && element.extended != "")
            {
                extend = JObject.Parse(element.extended);
                JToken subResourceType = extend["subResourceType"];
                if (subResourceType != null)
                    textBoxType.Text = subResourceType.ToString();
            }
            else
            {
                extend = new JObject();
            }
            JToken showOnMobile = null;
            showOnMobile = extend["showOnPad"];
            // Pad and phone are ticked only when the key is present and renders as "True", which
            // is how a JSON true boolean prints; buttonOK_Click writes these keys as booleans.
            checkBoxPad.Checked = (showOnMobile != null && showOnMobile.ToString() == "True");
            showOnMobile = extend["showOnPhone"];
            checkBoxPhone.Checked = (showOnMobile != null && showOnMobile.ToString() == "True");
            showOnMobile = extend["showOnPC"];
            // When showOnPC is absent, the box keeps its designer default of checked, unlike pad
            // and phone, which default to unchecked.
            if (showOnMobile != null)
                checkBoxPC.Checked = (showOnMobile.ToString() == "True");
            // Builds a display path from root to node, preferring alias over name, with a
            // backslash after every segment, including the last, e.g. "Root\Reports\".
            ICatalogElement[] path = catalogService.getCatalogElementPath(node.NodeId);
            StringBuilder pathString = new StringBuilder();
            foreach (ICatalogElement ele in path)
            {
                string nodeName = ele.alias;
                if (nodeName == null || nodeName == "")
                    nodeName = ele.name;
                pathString.Append(nodeName).Append('\\');
            }
            textBoxPath.Text = pathString.ToString();
            textBoxCreator.Text = element.author;
            textBoxCreateTime.Text = element.createdDate;
            textBoxCustomImage.Text = element.customImage;
            textBoxMobileImage.Text = element.customMobileImage;
            // The dialog shows "leaf" as the inverse of hasChild; buttonOK_Click stores it back as
            // hasChild = "false".
            checkBoxLeaf.Checked = !element.hasChild;
            checkBoxAutoDetect.Checked = element.detectChild;
            // Without WRITE access the image, device and OK controls are locked; alias and
            // description stay editable, but they cannot be saved.
            if (!catalogService.isCatalogElementAccessible(node.NodeId, "WRITE"))
            {
                textBoxCustomImage.ReadOnly = true;
                textBoxMobileImage.ReadOnly = true;
                checkBoxPhone.Enabled = false;
                checkBoxPad.Enabled = false;
                buttonOK.Enabled = false;
            }
            // The listed types, or a path made entirely of DEFAULT_TREENODE elements, keep the
            // device row; any other type hides it.
            if (element.type == "PAGE" || element.type == "SPREADSHEET_REPORT" || element.type == "SIMPLE_REPORT" || element.type == "OLAP_REPORT"
                || element.type == "Dashboard" || element.type == "DashboardMap" || element.type == "COMBINED_QUERY" || element.type == "INSIGHT" || element.type == "OFFICE_REPORT" || element.type == "URL" || isDefaultTreeNode(path))
            { }
            else
            {
                labelShow.Visible = false;
                checkBoxPC.Visible = false;
                checkBoxPad.Visible = false;
                checkBoxPhone.Visible = false;
                // The gap between the device row and the next row is removed by moving every
                // control below the device label up by that amount, except the two buttons, and
                // then shrinking the form by the same amount.
                int n = labelCustomImage.Top - labelShow.Top;
                foreach (Control c in Controls)
                {
                    if (c != buttonOK && c != buttonCancel && c.Top > labelShow.Top)
                        c.Top -= n;
                }
                Height -= n;
            }
            // Equal minimum and maximum sizes stop the user from resizing the dialog after the
            // layout has been adjusted.
            this.MaximumSize = this.MinimumSize = new System.Drawing.Size(Width, Height);
        }

        /// <summary>
        /// Returns true when no element in the path has any other type; an empty path also gives
        /// true.
        /// </summary>
        private bool isDefaultTreeNode(ICatalogElement[] path)
        {
            foreach (ICatalogElement ele in path)
            {
                if(ele.type != "DEFAULT_TREENODE")
                    return false;
            }
            return true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The 80 and 255 limits are checked before anything is built, and a failure leaves the
            // dialog open with nothing sent.
            if (textBoxAlias.Text.Length > 80)
            {
                MessageBox.Show(SeldaRa.TreeNodeProperty_AliasTooLong);
                return;
            }
            if (textBoxDesc.Text.Length > 255)
            {
                MessageBox.Show(SeldaRa.TreeNodeProperty_DescTooLong);
                return;
            }
            CatalogService catalogService = ThisAddin.CatalogService;
            JObject node = new JObject();
            JObject extend = new JObject();
            StringBuilder delKeys = new StringBuilder();
            node["alias"] = textBoxAlias.Text;
            node["desc"] = textBoxDesc.Text;
            // Empty image boxes and unticked boxes are not written with blank values; their keys
            // are added to a comma list of keys to delete instead.
            if (textBoxCustomImage.Text == "")
                delKeys.Append("customImage,");
            else
                extend["customImage"] = textBoxCustomImage.Text;
            if (textBoxMobileImage.Text == "")
                delKeys.Append("customMobileImage,");
            else
                extend["customMobileImage"] = textBoxMobileImage.Text;
            if (checkBoxLeaf.Checked == false)
                delKeys.Append("hasChild,");
            else
                extend["hasChild"] = "false";
            if (checkBoxAutoDetect.Checked == false)
                delKeys.Append("detectChild,");
            else
                extend["detectChild"] = "true";
            // Drops the trailing comma, e.g. "customImage,hasChild," becomes
            // "customImage,hasChild"; the key is left out when nothing is deleted.
            if (delKeys.Length > 0)
            {
                delKeys.Length = delKeys.Length - 1;
                node["deletedExtKeys"] = delKeys.ToString();
            }
            // Device flags are always written as JSON booleans, whether or not the controls were
            // enabled.
            extend["showOnPC"] = checkBoxPC.Checked;
            extend["showOnPad"] = checkBoxPad.Checked;
            extend["showOnPhone"] = checkBoxPhone.Checked;
            // The extended object is nested as a JSON string, not as an object, matching how the
            // constructor parses element.extended.
            node["extended"] = extend.ToString();
            ThisAddin.CatalogService.updateCatalogNode(this.node.NodeId, node.ToString(), null);
            // Setting DialogResult closes the modal dialog only after the update call returns; an
            // exception from that call leaves the dialog open.
            DialogResult = DialogResult.OK;
        }

        private void TreeNodePropertyForm_Load(object sender, EventArgs e)
        {
            // A separate ToolTip instance is created for each of the two image boxes, with its
            // text taken from the localized resources.
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(this.textBoxCustomImage, SeldaRa.TreeNodePropertyForm_CustomIcon);
            toolTip = new ToolTip();
            toolTip.SetToolTip(this.textBoxMobileImage, SeldaRa.TreeNodePropertyForm_CustomIconMobile);
        }
        
    }
}
