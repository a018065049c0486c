// Stand-in for MWControlSuite's MWPropertyEventArgs/MWPropertyEventHandler, raised by MWTreeView's
// AfterSelNodeChanged (written from the add-in's callers, which read .Updated).
using System;

namespace MWControlSuite
{
	public delegate void MWPropertyEventHandler(object sender, MWPropertyEventArgs e);

	public class MWPropertyEventArgs : EventArgs
	{
		private object oUpdated;

		public MWPropertyEventArgs(object oUpdated)
		{
			this.oUpdated = oUpdated;
		}

		/// <summary>
		/// The property's new value (for AfterSelNodeChanged the new SelNode, null when none).
		/// </summary>
		public object Updated
		{
			get{return oUpdated;}
		}
	}
}
