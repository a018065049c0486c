/*
 * Builds or refreshes a WinForms tree of AsyncTreeNode items from the rows of a DataTable. Rows
 * are linked through their parentid and id columns, and the method recurses through each child.
 * Each row also carries the node's expanded and selected state, which is applied only after the
 * node's children have been built. A separate helper escapes text for use in DataTable filter
 * expressions.
 */
using Talsarix.WebClient;
using System;
using System.Linq;
using System.Windows.Forms;
using WordAddInBase.Tree;

namespace SeldeRia.Helper
{
    public class MwTreeViewHelper
    {

        public static AsyncTreeNode AddOrUpdateTreeNodeFromDataRow(TreeNodeCollection nodes, System.Data.DataRow dataRow,
            AsyncTreeNode currentNode = null, bool onlyFolder = false)
        {
            // When currentNode is given, that node is updated in place and not added again;
            // otherwise a new node is created with the row's alias as its text.
            AsyncTreeNode node = currentNode == null ? new AsyncTreeNode(dataRow["alias"].ToString()) : currentNode;

            node.Tag = dataRow;
            // The hasChild, isExpanded and isSelected columns must hold text that Boolean.Parse
            // accepts, such as "True" or "false"; other text throws FormatException.
            node.hasChild = Boolean.Parse(dataRow["hasChild"].ToString());
            node.NodeId = dataRow["id"].ToString();
            node.NodeType = dataRow["type"].ToString();
            node.QueryType = dataRow["queryType"].ToString();
            node.NodeName = dataRow["name"].ToString();
            node.NodeAlias = dataRow["alias"].ToString();
            node.NodeDesc = dataRow["desc"].ToString();

            node.ImageKey = node.SelectedImageKey = node.QueryType;
            node.ImageIndex = node.SelectedImageIndex = ImageHelper.getImageIndex(node.QueryType);
            node.SelectedImageKey = node.ImageKey;
            node.SelectedImageIndex = node.ImageIndex;

            // The new node is added to the collection before its children are built and before its
            // selection is set. The SelectNode and DeselectNode calls need node.TreeView to be an
            // MWTreeView, and that only holds once the node is attached to the tree.
            if (currentNode == null)
            {
                nodes.Add(node);
            }

            if (node.hasChild)
            {
                System.Data.DataTable table = dataRow.Table;
                // The node id is escaped before it is put into the Select filter expression, so
                // quotes in ids don't break the filter.
                System.Data.DataRow[] rows = table.Select("parentid = '" + node.NodeId.Replace("'", "''") + "'");

                for (int i = 0; i < rows.Length; i++)
                {
                    // With onlyFolder set, only child rows whose type equals the folder catalog
                    // type are added. The recursion passes onlyFolder down, so every level of the
                    // tree is filtered the same way.
                    if ((!onlyFolder) || ((rows[i]["type"]).ToString() == CatalogElementType.CatalogElementTypeFolder.ToString()))
                    {
                        AddOrUpdateTreeNodeFromDataRow(node.Nodes, rows[i], null, onlyFolder);
                    }
                }
            }
            //展开状态一定要在加载子节点结束后设置，不然又无法恢复状态。
            if (Boolean.Parse(dataRow["isExpanded"].ToString()))
            {
                node.Expand();
            }
            //选中状态一定要在加载子节点结束后设置，不然TreeView控件内部会出现选中状态无法滚动的问题
            if (Boolean.Parse(dataRow["isSelected"].ToString()))
            {
                (node.TreeView as MWControlSuite.MWTreeView).SelectNode(node, false);
                node.TreeView.Focus();
            }
            else
            {
                (node.TreeView as MWControlSuite.MWTreeView).DeselectNode(node, false);
            }
            return node;
        }


        public static String DatatableReplaceFilter(String oldStr)
        {
            // Null or empty input gives "".
            if (String.IsNullOrEmpty(oldStr))
            {
                return "";
            }
            // 特殊字符加方括号转义，单引号特殊处理
            String result = System.Text.RegularExpressions.Regex.Replace(oldStr, @"[\[\+\\\|\(\)\^\*\""\]'%~#-&]", delegate (System.Text.RegularExpressions.Match match)
            {
                if (match.Value == @"'")
                {
                    return @"''";
                }
                return "[" + match.Value + "]";

            });
            return result;
        }
    }
}
