namespace SeldeRia
{
    /// <summary>
    /// 父单元格类型; EnumSize means not set.
    /// </summary>
    public enum ParentCellType
    {
        None,
        Default,
        Custom,
        EnumSize
    }
}
