// Stand-in for the MWControlSuite enums the add-in sets on MWTreeView (written from its callers).
namespace MWControlSuite
{
	/// <summary>
	/// How many nodes MWTreeView lets the user select.
	/// </summary>
	public enum TreeViewMultiSelect
	{
		NoMulti,
		Multi
	}

	/// <summary>
	/// Where a left click that hits no node clears MWTreeView's selection: nowhere, or in the empty
	/// space below the last node.
	/// </summary>
	public enum MouseClearSelNodes
	{
		None,
		Bottom
	}

	/// <summary>
	/// MWTreeView's rubber-band selection; the stand-in has none, the value every caller sets.
	/// </summary>
	public enum RubberbandSelectionMode
	{
		None
	}
}
