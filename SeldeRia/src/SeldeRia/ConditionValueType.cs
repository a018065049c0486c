/*
 * Four kinds of condition value, Value, Parameter, Cell and DataColumn, with EnumNameOrder
 * positions 0 to 3 in declaration order.
 */
using SeldeRia.FiledProperty;

namespace SeldeRia
{
    /// <summary>
    /// 条件值的类型
    /// </summary>
    public enum ConditionValueType
    {
        [EnumNameOrder(Order = 0)]
        Value,
        [EnumNameOrder(Order = 1)]
        Parameter,
        [EnumNameOrder(Order = 2)]
        Cell,
        [EnumNameOrder(Order = 3)]
        DataColumn
    }
}
