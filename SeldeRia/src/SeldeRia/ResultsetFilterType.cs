/*
 * Lists the ways a result set can be filtered; each member's EnumNameOrder Order matches its
 * declaration position, 0 to 5.
 */
using SeldeRia.FiledProperty;

namespace SeldeRia
{
    /// <summary>
    /// 结果集筛选类型; None is the default.
    /// </summary>
    public enum ResultsetFilterType
    {
        [EnumNameOrder(Order = 0)]
        None,
        [EnumNameOrder(Order = 1)]
        TopN,
        [EnumNameOrder(Order = 2)]
        LastN,
        [EnumNameOrder(Order = 3)]
        Odd,
        [EnumNameOrder(Order = 4)]
        Even,
        [EnumNameOrder(Order = 5)]
        Custom
    }
}
