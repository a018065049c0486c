/*
 * Defines the three grouping modes, each tagged with an EnumNameOrder Order running 0, 1, 2.
 */
using SeldeRia.FiledProperty;

namespace SeldeRia
{
    /// <summary>
    /// 分组方式
    /// </summary>
    public enum GroupType
    {
        [EnumNameOrder(Order = 0)]
        Default,
        [EnumNameOrder(Order = 1)]
        Continuous,
        [EnumNameOrder(Order = 2)]
        Custom
    }
}
