// Stand-in for MWControlSuite.MWTreeNodeWrapper: the entry MWTreeView keeps in SelNodes for a selected
// node (written from the add-in's callers, which read .Node), holding the node's own colours.
using System.Drawing;
using System.Windows.Forms;

namespace MWControlSuite
{
	public class MWTreeNodeWrapper
	{
		private TreeNode tn;
		private Color cBackColor;
		private Color cForeColor;

		public MWTreeNodeWrapper(TreeNode tn)
		{
			this.tn = tn;
			this.cBackColor = tn.BackColor;
			this.cForeColor = tn.ForeColor;
		}

		public TreeNode Node
		{
			get{return tn;}
		}

		/// <summary>
		/// The node's colours when the wrapper was made, before MWTreeView painted it as selected.
		/// </summary>
		public Color BackColor
		{
			get{return cBackColor;}
		}

		public Color ForeColor
		{
			get{return cForeColor;}
		}
	}
}
