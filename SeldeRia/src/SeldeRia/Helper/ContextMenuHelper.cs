using System.Windows.Forms;
using WordAddInBase.Tree;

namespace SeldeRia.Helper
{
    /// <summary>
    /// Builds tree menu entries. An entry's Name is its command (or key), which is how the trees
    /// find it again and tell which one was clicked.
    /// </summary>
    public static class ContextMenuHelper
    {
        public static ToolStripItem createMenuItem(TreeContextMenuCommand cmd, string text, string tipText)
        {
            return createMenuItem(cmd.ToString(), text, tipText);
        }

        public static ToolStripItem createMenuItem(string key, string text, string tipText)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            item.Name = key;
            item.ToolTipText = tipText;
            return item;
        }

        public static ToolStripItem createMenuSeparator(string key)
        {
            ToolStripSeparator separator = new ToolStripSeparator();
            separator.Name = key;
            return separator;
        }
    }
}
