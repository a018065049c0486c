/*
 * Extends TreeNode with catalog metadata (id, type, name, alias), a hasFetch flag that
 * lazy-loading trees use to know whether the children are loaded, and import and bookmark fields.
 * Clone copies most of this metadata onto the base clone. WriteToXml and ReadFromXml round-trip a
 * subset of it as XML attributes. ParamStandByValue and ParamValue wrap values so that list
 * controls show them through ToString.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;

namespace WordAddInBase.Tree
{
    public class AsyncTreeNode : TreeNode
    {
        private bool hasFetchChildrenFromServer = false;
        private int headRowNum;

        public int HeadRowNum
        {
            get { return headRowNum; }
            set { headRowNum = value; }
        }

        public string NodeDesc { get; set; }

        /// <summary>
        /// Both constructors set this to 1, and addImportCount increases it from there.
        /// </summary>
        public int importCount { get; set; }

        /// <summary>
        /// Reports whether the catalog element has children, regardless of what Nodes currently
        /// holds, such as a placeholder.
        /// </summary>
        public bool hasChild { get; set; }

        public string bookmarkName { get; set; }

        /// <summary>
        /// False by default. Tree code sets it once children are loaded and clears it to force a
        /// reload.
        /// </summary>
        public bool hasFetch
        {
            get { return hasFetchChildrenFromServer; }
            set { hasFetchChildrenFromServer = value; }
        }

        string nodeId = string.Empty;
        public string NodeId
        {
            get { return nodeId; }
            set { nodeId = value; }
        }

        string type = string.Empty;
        public string NodeType
        {
            get { return type; }
            set { type = value; }
        }

        string bofNodeName = string.Empty;
        public string NodeName
        {
            get { return bofNodeName; }
            set { bofNodeName = value; }
        }

        string bofNodeAlias = string.Empty;
        public string NodeAlias
        {
            get
            {
                // Falls back to NodeName when the alias is null or empty: with alias "" and name
                // "Sales" the result is "Sales".
                if (!string.IsNullOrEmpty(bofNodeAlias))
                {
                    return bofNodeAlias;
                }
                return NodeName;
            }
            set
            {
                bofNodeAlias = value;
            }
        }
        private bool bofNodeChecked = false;
        public bool NodeChecked
        {
            get { return bofNodeChecked; }
            set { bofNodeChecked = value; }
        }

        public AsyncTreeNode(string text)
            : base(text)
        {
            importCount = 1;
            bookmarkName = string.Empty;
        }

        /// <summary>
        /// Chains to the text constructor so that importCount and bookmarkName get the same
        /// defaults.
        /// </summary>
        public AsyncTreeNode()
            : this(string.Empty)
        {
        }

        public AsyncTreeNode(string text, int imageIndex, int selectedImageIndex)
            : base(text, imageIndex, selectedImageIndex)
        {
            importCount = 1;
            bookmarkName = string.Empty;
        }

        string queryType = null;
        public string QueryType
        {
            get { return queryType; }
            set { queryType = value; }
        }

        string extended = null;
        public string Extended
        {
            get { return extended; }
            set { extended = value; }
        }

        public Parameter param { get; set; }
        public string hierId { get; set; }

        public override object Clone()
        {
            // The cast relies on TreeNode.Clone creating an instance of the derived type.
            // hasChild, hasFetch, NodeDesc, NodeChecked and HeadRowNum are not copied, so the
            // clone starts unfetched. Copying the resolved NodeAlias turns an empty alias into an
            // explicit copy of the name.
            AsyncTreeNode newNode = (AsyncTreeNode)base.Clone();
            newNode.NodeId = NodeId;
            newNode.NodeType = NodeType;
            newNode.NodeName = NodeName;
            newNode.NodeAlias = NodeAlias;
            newNode.importCount = importCount;
            newNode.ImageIndex = ImageIndex;
            newNode.SelectedImageIndex = SelectedImageIndex;
            newNode.bookmarkName = bookmarkName;
            newNode.QueryType = queryType;
            newNode.Extended = extended;
            newNode.param = param;
            newNode.hierId = hierId;
            return newNode;
        }

        public void addImportCount()
        {
            addImportCount(1);
        }

        public void addImportCount(int count)
        {
            importCount += count;
        }

        public bool IsType(object t)
        {
            // Ordinal comparison with t.ToString(); for an enum argument that is the member name,
            // such as "FOLDER_COMMON".
            return NodeType == t.ToString();
        }

        internal void WriteToXml(XmlElement xmlElement)
        {
            // NodeAlias is written in its resolved form, and null NodeDesc or bookmarkName become
            // "", so ReadFromXml finds every attribute it requires.
            xmlElement.SetAttribute("nodeId", NodeId);
            xmlElement.SetAttribute("nodeText", Text);
            xmlElement.SetAttribute("nodeAlias", this.NodeAlias);
            xmlElement.SetAttribute("nodeType", NodeType);
            xmlElement.SetAttribute("nodeChecked", NodeChecked.ToString());
            xmlElement.SetAttribute("IsExpanded", IsExpanded.ToString());
            xmlElement.SetAttribute("importCount", importCount.ToString());
            xmlElement.SetAttribute("nodeDesc", NodeDesc ?? "");
            xmlElement.SetAttribute("bookmarkName", bookmarkName ?? "");
        }

        public void ReadFromXml(XmlElement var)
        {
            // Every attribute except IsExpanded must be present, because a missing one makes
            // Attributes[...] return null and .Value throws. Text is overwritten by nodeText a few
            // steps later.
            Text = NodeAlias = var.Attributes["nodeAlias"].Value;
            ImageKey = SelectedImageKey = var.Attributes["nodeType"].Value;
            Text = var.Attributes["nodeText"].Value;
            NodeAlias = var.Attributes["nodeAlias"].Value;
            NodeId = var.Attributes["nodeId"].Value;
            NodeType = var.Attributes["nodeType"].Value;
            // These parse the ToString output written by WriteToXml ("True"/"False" and decimal
            // integers).
            importCount = Convert.ToInt32(var.Attributes["importCount"].Value);
            NodeChecked = Convert.ToBoolean(var.Attributes["nodeChecked"].Value);
            NodeDesc = var.Attributes["nodeDesc"].Value;
            // Expands only when the optional attribute is present and true.
            if (var.Attributes["IsExpanded"] != null && Convert.ToBoolean(var.Attributes["IsExpanded"].Value))
                Expand();
            bookmarkName = var.Attributes["bookmarkName"].Value;
        }
    }

    public class ParamStandByValue
    {
        public string paramValue;
        public string paramDisplayValue;
        public ParamStandByValue(string value, string displayValue)
        {
            paramValue = value;
            paramDisplayValue = displayValue;
        }

        public override string ToString()
        {
            // List controls show the display text while paramValue holds the underlying value.
            return paramDisplayValue;
        }
    }

    public class ParamValue
    {
        public Parameter Param;
        public ParamValue(Parameter p)
        {
            Param = p;
        }

        public override string ToString()
        {
            // Shows the wrapped parameter by its alias.
            return Param.alias;
        }
    }
}
