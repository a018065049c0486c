namespace SeldeRia
{
    /// <summary>
    /// 数据设置类型. The order follows DatasetField.dataConfigTypeDict ("G", "L", "S"); EnumSize means not set.
    /// </summary>
    public enum DataConfigType
    {
        Group,
        List,
        Aggregation,
        EnumSize
    }
}
