/*
 * Names the commands a tree node's context menu can run; the members have no explicit values, so
 * they count up from 0 in the order listed.
 */
namespace WordAddInBase.Tree
{
    /// <summary>
    /// 树节点右键菜单命令; 菜单项的 Name 就是成员名 (Enum.Parse).
    /// </summary>
    public enum TreeContextMenuCommand
    {
        /// <summary>
        /// A member is matched to its menu item by name through Enum.Parse, so renaming one means
        /// renaming that item's Name too.
        /// </summary>
        OPEN,
        BROWSE,
        REFRESH,
        DELETE,
        EDIT,
        COPY,
        PASTE,
        MOVETO,
        SYNC,
        PROPERTY,
        NEW_FOLDER,
        NEW_SQL,
        NEW_VISUAL,
        NEW_RAWSQL,
        NEW_JAVA,
        NEW_PROC,
        NEW_OLAPDATASET,
        NEW_TALSARIXXDATASET,
        NEW_COMBINED_QUERY,
        NEW_INSIGHT,
        NEW_AUGMENTEDDATASET,
        ROWPERMISSION,
        INSERTECHARTS,
        MACROEDIT,
        SELFQUERY,
        SYSTEMMANAGER,
        DATASETMANAGE,
        COMMONSET,
        LOADALL
    }
}
