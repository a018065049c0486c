using SeldeRia.FiledProperty;

namespace SeldeRia
{
    /// <summary>
    /// 汇总方式, written by name. SUM and AVG come first: ExtensionControl drops the first two combo items
    /// for non-numeric fields. ALL (the default of an old template without st) and DISTINCT are shown only
    /// when a field already holds them.
    /// </summary>
    public enum AggregationType
    {
        [EnumNameOrder(Order = 0)]
        SUM,
        [EnumNameOrder(Order = 1)]
        AVG,
        [EnumNameOrder(Order = 2)]
        COUNT,
        [EnumNameOrder(Order = 3)]
        DISTINCT_COUNT,
        [EnumNameOrder(Order = 4)]
        MAX,
        [EnumNameOrder(Order = 5)]
        MIN,
        ALL,
        DISTINCT,
        EnumSize
    }
}
