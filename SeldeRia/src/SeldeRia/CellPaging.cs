namespace SeldeRia
{
    /// <summary>
    /// 单元格分页 flags: a page break before or after the cell's row or column, saved as a
    /// comma-separated list of names.
    /// </summary>
    [System.Flags]
    public enum CellPaging
    {
        None = 0,
        BeforeRow = 1,
        AfterRow = 2,
        BeforeColumn = 4,
        AfterColumn = 8
    }
}
