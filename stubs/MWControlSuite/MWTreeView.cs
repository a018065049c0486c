// Stand-in for MWControlSuite.MWTreeView (Mikael Wiberg's multi-select TreeView), written from the
// add-in's callers: the selection kept in SelNodes/SelNode, mouse and key selection (Control toggles,
// Shift selects a range, Ctrl+A selects all, F2 edits the label), selected nodes painted in the
// selection colours, and the designer settings the callers set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MWControlSuite
{
	public class MWTreeView : TreeView
	{
		private Hashtable htSelNodes = new Hashtable();
		private Hashtable htHighlightedNodes = new Hashtable();
		private Hashtable htCheckedNodes = new Hashtable();
		// Painted nodes: the wrapper taken when a node was first painted holds its own colours.
		private Hashtable htOwnColors = new Hashtable();
		private TreeNode tnSelNode = null;
		// Set while this class moves the base SelectedNode itself, so its own select handlers skip it.
		private bool bSyncingSelectedNode = false;
		// A plain left press on an already selected node keeps the selection (so a drag carries all of it);
		// the release without a drag then narrows the selection to that node.
		private TreeNode tnPressedSelected = null;
		private Point ptPressed;
		private TreeViewMultiSelect tvmsMultiSelect = TreeViewMultiSelect.Multi;

		/// <summary>
		/// Raised when SelNode changes; MWPropertyEventArgs.Updated is the new SelNode (null when none).
		/// </summary>
		public event MWPropertyEventHandler AfterSelNodeChanged;

		public TreeViewMultiSelect MultiSelect
		{
			get{return tvmsMultiSelect;}
			set
			{
				tvmsMultiSelect = value;
				if(value == TreeViewMultiSelect.NoMulti && htSelNodes.Count > 1)
				{
					ClearSelNodes();
					SelectNode(tnSelNode, true);
				}
			}
		}

		public bool AllowMouseModKeyControl { get; set; } = true;
		public bool AllowMouseModKeyShift { get; set; } = true;
		public bool AllowKeyASelectAll { get; set; } = true;
		public bool AllowKeyF2LabelEditing { get; set; } = true;

		/// <summary>
		/// When true, a node that becomes SelNode is scrolled into view; setting it to true scrolls to the current SelNode.
		/// </summary>
		private bool bScrollToSelNode = true;
		public bool ScrollToSelNode
		{
			get{return bScrollToSelNode;}
			set
			{
				bScrollToSelNode = value;
				if(value && tnSelNode != null && tnSelNode.TreeView == this)
				{
					tnSelNode.EnsureVisible();
				}
			}
		}

		public MWTreeView()
		{
			// Selected nodes stay marked without focus unless HighLightOnLostFocus is set false.
			HideSelection = false;
			// The resource pane gives it a transparent background (ResourcePanelControl.SetPanelSelectMode).
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		/// <summary>
		/// Whether the selected nodes stay marked (in the inactive colours) while the tree has no focus;
		/// the opposite of the base TreeView's HideSelection, which marks its SelectedNode the same way.
		/// </summary>
		public bool HighLightOnLostFocus
		{
			get{return !HideSelection;}
			set{HideSelection = !value; RepaintMarkedNodes();}
		}

		/// <summary>
		/// Where a left click that hits no node clears the selection.
		/// </summary>
		public MouseClearSelNodes MouseClearSelNodes { get; set; } = MouseClearSelNodes.None;

		// Rubber-band and extended colour settings, kept as the designer sets them. This stand-in draws no
		// rubber band (the only mode the callers set is None) and uses the plain selection colours.
		public RubberbandSelectionMode RubberbandSelection { get; set; } = RubberbandSelectionMode.None;
		public bool ConstrainedRubberbandSelection { get; set; }
		public MWRubberbandGradientBlend[] RubberbandGradientBlend { get; set; } = new MWRubberbandGradientBlend[0];
		public MWRubberbandGradientColorBlend[] RubberbandGradientColorBlend { get; set; } = new MWRubberbandGradientColorBlend[0];
		public bool ExtendedTemporaryMarking { get; set; }
		public bool UseExtendedDisabledColors { get; set; }
		public bool UseExtendedSelectionColors { get; set; }

		/// <summary>
		/// The selected nodes: key the TreeNode, value its MWTreeNodeWrapper. Setting it (the designer sets it
		/// from resources, possibly null) replaces the selection with the nodes the table holds.
		/// </summary>
		public Hashtable SelNodes
		{
			get{return htSelNodes;}
			set
			{
				ClearSelNodes();
				if(value != null)
				{
					foreach(MWTreeNodeWrapper mwtnw in new ArrayList(value.Values))
					{
						SelectNode(mwtnw.Node, false);
					}
				}
			}
		}

		/// <summary>
		/// The checked nodes (key and value the TreeNode), kept up to date as nodes are checked and unchecked.
		/// </summary>
		public Hashtable CheckedNodes
		{
			get{return htCheckedNodes;}
			set
			{
				htCheckedNodes = value ?? new Hashtable();
			}
		}

		/// <summary>
		/// The current node of the selection. Setting a node selects it too; setting null leaves SelNodes as they are.
		/// </summary>
		public TreeNode SelNode
		{
			get{return tnSelNode;}
			set
			{
				if(value != null)
				{
					SelectNode(value, true);
				}
				else
				{
					SetSelNode(null);
				}
			}
		}

		public bool IsTreeNodeSelected(TreeNode tn)
		{
			return tn != null && htSelNodes.ContainsKey(tn);
		}

		/// <summary>
		/// Adds tn to the selection (alone when MultiSelect is NoMulti); bChangeSelNode makes it SelNode too.
		/// </summary>
		public void SelectNode(TreeNode tn, bool bChangeSelNode)
		{
			if(tn == null)
			{
				return;
			}
			if(tvmsMultiSelect == TreeViewMultiSelect.NoMulti)
			{
				foreach(TreeNode tnOther in new ArrayList(htSelNodes.Keys))
				{
					if(tnOther != tn)
					{
						DeselectNode(tnOther, false);
					}
				}
			}
			if(!htSelNodes.ContainsKey(tn))
			{
				htSelNodes[tn] = new MWTreeNodeWrapper(tn);
				PaintNode(tn);
			}
			if(bChangeSelNode || tvmsMultiSelect == TreeViewMultiSelect.NoMulti)
			{
				SetSelNode(tn);
			}
		}

		/// <summary>
		/// Removes tn from the selection; with bChangeSelNode, SelNode is cleared if it was tn.
		/// </summary>
		public void DeselectNode(TreeNode tn, bool bChangeSelNode)
		{
			if(tn == null)
			{
				return;
			}
			if(htSelNodes.ContainsKey(tn))
			{
				htSelNodes.Remove(tn);
				PaintNode(tn);
			}
			if(bChangeSelNode && tn == tnSelNode)
			{
				SetSelNode(null);
			}
		}

		/// <summary>
		/// Empties SelNodes; SelNode keeps its value (callers clear it with SelNode = null).
		/// </summary>
		public void ClearSelNodes()
		{
			foreach(TreeNode tn in new ArrayList(htSelNodes.Keys))
			{
				htSelNodes.Remove(tn);
				PaintNode(tn);
			}
			SyncSelectedNode(null);
		}

		/// <summary>
		/// Draws tn in the selection colours (bHighlight true) without selecting it, or back in its own colours.
		/// </summary>
		public void HighlightNode(TreeNode tn, bool bHighlight)
		{
			if(tn == null)
			{
				return;
			}
			if(bHighlight)
			{
				if(!htHighlightedNodes.ContainsKey(tn))
				{
					htHighlightedNodes[tn] = new MWTreeNodeWrapper(tn);
				}
			}
			else
			{
				htHighlightedNodes.Remove(tn);
			}
			PaintNode(tn);
		}

		/// <summary>
		/// Takes tn and its descendants out of the selection and the tree.
		/// </summary>
		public void RemoveNode(TreeNode tn)
		{
			if(tn == null)
			{
				return;
			}
			List<TreeNode> ltn = new List<TreeNode>();
			AddSubtree(tn, ltn);
			foreach(TreeNode tnGone in ltn)
			{
				DeselectNode(tnGone, true);
				htHighlightedNodes.Remove(tnGone);
				htCheckedNodes.Remove(tnGone);
			}
			tn.Remove();
		}

		private static void AddSubtree(TreeNode tn, List<TreeNode> ltn)
		{
			ltn.Add(tn);
			foreach(TreeNode tnChild in tn.Nodes)
			{
				AddSubtree(tnChild, ltn);
			}
		}

		private void SetSelNode(TreeNode tn)
		{
			bool bChanged = tn != tnSelNode;
			tnSelNode = tn;
			SyncSelectedNode(tn);
			if(tn != null && bScrollToSelNode && tn.TreeView == this)
			{
				tn.EnsureVisible();
			}
			if(bChanged && AfterSelNodeChanged != null)
			{
				AfterSelNodeChanged(this, new MWPropertyEventArgs(tn));
			}
		}

		// The base TreeView's SelectedNode follows SelNode, so its own highlight and AfterSelect agree with it.
		private void SyncSelectedNode(TreeNode tn)
		{
			// Inside a change the base TreeView is making itself, it already holds the node.
			if(bSyncingSelectedNode)
			{
				return;
			}
			if(tn != null && tn.TreeView != this)
			{
				tn = null;
			}
			if(SelectedNode == tn)
			{
				return;
			}
			bSyncingSelectedNode = true;
			try
			{
				SelectedNode = tn;
			}
			finally
			{
				bSyncingSelectedNode = false;
			}
		}

		private void PaintNode(TreeNode tn)
		{
			MWTreeNodeWrapper mwtnw = (htSelNodes[tn] ?? htHighlightedNodes[tn]) as MWTreeNodeWrapper;
			MWTreeNodeWrapper mwtnwOwn = htOwnColors[tn] as MWTreeNodeWrapper;
			if(mwtnw == null)
			{
				// Neither selected nor highlighted: back to the colours it had before it was painted.
				if(mwtnwOwn != null)
				{
					tn.BackColor = mwtnwOwn.BackColor;
					tn.ForeColor = mwtnwOwn.ForeColor;
					htOwnColors.Remove(tn);
				}
				return;
			}
			if(mwtnwOwn == null)
			{
				htOwnColors[tn] = mwtnwOwn = mwtnw;
			}
			// The colours the base TreeView gives its SelectedNode: highlight while focused, the inactive
			// colours without focus unless HideSelection, else the node's own.
			if(Focused)
			{
				tn.BackColor = SystemColors.Highlight;
				tn.ForeColor = SystemColors.HighlightText;
			}
			else if(!HideSelection)
			{
				tn.BackColor = SystemColors.Control;
				tn.ForeColor = SystemColors.ControlText;
			}
			else
			{
				tn.BackColor = mwtnwOwn.BackColor;
				tn.ForeColor = mwtnwOwn.ForeColor;
			}
		}

		private void RepaintMarkedNodes()
		{
			foreach(TreeNode tn in new ArrayList(htOwnColors.Keys))
			{
				PaintNode(tn);
			}
		}

		// The nodes in display order: top-level nodes and the children of expanded nodes.
		private List<TreeNode> GetShownNodes()
		{
			List<TreeNode> ltn = new List<TreeNode>();
			AddShown(Nodes, ltn);
			return ltn;
		}

		private static void AddShown(TreeNodeCollection tnc, List<TreeNode> ltn)
		{
			foreach(TreeNode tn in tnc)
			{
				ltn.Add(tn);
				if(tn.IsExpanded)
				{
					AddShown(tn.Nodes, ltn);
				}
			}
		}

		private bool MultiSelectKey(Keys k, bool bAllowed)
		{
			return tvmsMultiSelect != TreeViewMultiSelect.NoMulti && bAllowed && (Control.ModifierKeys & k) == k;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			tnPressedSelected = null;
			if(e.Button == MouseButtons.Left)
			{
				TreeViewHitTestInfo tvhti = HitTest(e.Location);
				TreeNode tn = tvhti.Node;
				if(tn == null)
				{
					if(MouseClearSelNodes == MouseClearSelNodes.Bottom)
					{
						ClearSelNodes();
						SelNode = null;
					}
				}
				else if(tvhti.Location != TreeViewHitTestLocations.PlusMinus && tvhti.Location != TreeViewHitTestLocations.StateImage)
				{
					if(MultiSelectKey(Keys.Control, AllowMouseModKeyControl))
					{
						if(IsTreeNodeSelected(tn))
						{
							DeselectNode(tn, true);
						}
						else
						{
							SelectNode(tn, true);
						}
					}
					else if(MultiSelectKey(Keys.Shift, AllowMouseModKeyShift) && tnSelNode != null && tnSelNode.TreeView == this)
					{
						// Everything shown between SelNode and the clicked node; SelNode stays the anchor.
						List<TreeNode> ltn = GetShownNodes();
						int iFrom = ltn.IndexOf(tnSelNode), iTo = ltn.IndexOf(tn);
						TreeNode tnAnchor = tnSelNode;
						ClearSelNodes();
						for(int i = Math.Min(iFrom, iTo); i <= Math.Max(iFrom, iTo); i++)
						{
							SelectNode(ltn[i], false);
						}
						SelectNode(tnAnchor, true);
					}
					else if(!IsTreeNodeSelected(tn))
					{
						ClearSelNodes();
						SelectNode(tn, true);
					}
					else
					{
						tnPressedSelected = tn;
						ptPressed = e.Location;
					}
				}
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if(tnPressedSelected != null && (Math.Abs(e.X - ptPressed.X) > SystemInformation.DragSize.Width / 2 || Math.Abs(e.Y - ptPressed.Y) > SystemInformation.DragSize.Height / 2))
			{
				tnPressedSelected = null;
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(tnPressedSelected != null && e.Button == MouseButtons.Left)
			{
				TreeNode tn = tnPressedSelected;
				tnPressedSelected = null;
				ClearSelNodes();
				SelectNode(tn, true);
			}
			base.OnMouseUp(e);
		}

		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			// A mouse click is handled in OnMouseDown; the base TreeView must not select on its own.
			if(!bSyncingSelectedNode && e.Action == TreeViewAction.ByMouse)
			{
				e.Cancel = true;
			}
			base.OnBeforeSelect(e);
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			// Moving with the arrow keys selects the node reached, alone.
			if(!bSyncingSelectedNode && e.Node != null && e.Action != TreeViewAction.ByMouse)
			{
				bSyncingSelectedNode = true;
				try
				{
					ClearSelNodes();
					SelectNode(e.Node, true);
				}
				finally
				{
					bSyncingSelectedNode = false;
				}
			}
			base.OnAfterSelect(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if(e.KeyCode == Keys.A && e.Control && AllowKeyASelectAll && tvmsMultiSelect != TreeViewMultiSelect.NoMulti)
			{
				foreach(TreeNode tn in GetShownNodes())
				{
					SelectNode(tn, false);
				}
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.F2 && AllowKeyF2LabelEditing && LabelEdit && tnSelNode != null && tnSelNode.TreeView == this)
			{
				tnSelNode.BeginEdit();
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			if(e.Node.Checked)
			{
				htCheckedNodes[e.Node] = e.Node;
			}
			else
			{
				htCheckedNodes.Remove(e.Node);
			}
			base.OnAfterCheck(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			RepaintMarkedNodes();
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			RepaintMarkedNodes();
			base.OnLostFocus(e);
		}
	}
}
