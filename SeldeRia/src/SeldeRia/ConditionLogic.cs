/*
 * The two ways conditions are joined, And and Or, with EnumNameOrder positions 0 and 1.
 */
using SeldeRia.FiledProperty;

namespace SeldeRia
{
    /// <summary>
    /// 条件之间的逻辑关系
    /// </summary>
    public enum ConditionLogic
    {
        [EnumNameOrder(Order = 0)]
        And,
        [EnumNameOrder(Order = 1)]
        Or
    }
}
