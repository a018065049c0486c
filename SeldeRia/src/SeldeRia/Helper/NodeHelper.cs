/*
 * Walks up from a catalog tree node's parent, skipping dimension, folder and domain nodes, and
 * returns the first other ancestor or null.
 */
using Talsarix.WebClient;
using WordAddInBase.Tree;

namespace SeldeRia.Helper
{
	class NodeHelper
	{
		public static AsyncTreeNode GetParentTable(AsyncTreeNode n)
		{
			n = n.Parent as AsyncTreeNode;
			while (n != null)
			{
				if (n.NodeType == CatalogElementType.DIMENSION.ToString()
					 || n.NodeType == CatalogElementType.FOLDER.ToString()
					 || n.NodeType == CatalogElementType.DOMAIN.ToString())
				{
					n = n.Parent as AsyncTreeNode;
					continue;
				}
				break;
			}
			return n;
		}
	}
}
