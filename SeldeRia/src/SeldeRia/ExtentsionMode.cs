namespace SeldeRia
{
    /// <summary>
    /// 扩展方式: 插入或者覆盖
    /// </summary>
    public enum ExtentsionMode
    {
        Insert,
        Overwrite
    }
}
