namespace SeldeRia
{
    /// <summary>
    /// 自定义分组中不属于任何组的数据: 归为一组, 保留, 丢弃. Written by name.
    /// </summary>
    public enum GroupItemOther
    {
        GROUP,
        KEEP,
        DISCARD
    }
}
