namespace SeldeRia
{
    /// <summary>
    /// 单元格分页 flags, saved as a comma-separated list of names.
    /// </summary>
    [System.Flags]
    public enum CellPaging
    {
        None = 0
    }
}
