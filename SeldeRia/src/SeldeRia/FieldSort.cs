/*
 * Sort settings for a field: none, ascending or descending, each tagged with an EnumNameOrder
 * order.
 */
using SeldeRia.FiledProperty;

namespace SeldeRia
{
    /// <summary>
    /// 排序设置
    /// </summary>
    public enum FieldSort
    {
        [EnumNameOrder(Order = 0)]
        None,
        [EnumNameOrder(Order = 1)]
        Ascending,
        [EnumNameOrder(Order = 2)]
        Descending
    }
}
