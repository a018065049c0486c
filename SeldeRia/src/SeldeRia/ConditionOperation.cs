/*
 * Fourteen condition operators, each tagged with an EnumNameOrder position from 0 to 13 that
 * follows declaration order.
 */
using SeldeRia.FiledProperty;

namespace SeldeRia
{
    /// <summary>
    /// 条件运算符
    /// </summary>
    public enum ConditionOperation
    {
        [EnumNameOrder(Order = 0)]
        Equal,
        [EnumNameOrder(Order = 1)]
        NotEqual,
        [EnumNameOrder(Order = 2)]
        Great,
        [EnumNameOrder(Order = 3)]
        GreatEqual,
        [EnumNameOrder(Order = 4)]
        Less,
        [EnumNameOrder(Order = 5)]
        LessEqual,
        /// <summary>
        /// From BeginWidth on, each operator is directly followed by its Not form, so every pair
        /// sits side by side.
        /// </summary>
        [EnumNameOrder(Order = 6)]
        BeginWidth,
        [EnumNameOrder(Order = 7)]
        NotBeginWidth,
        [EnumNameOrder(Order = 8)]
        EndWidth,
        [EnumNameOrder(Order = 9)]
        NotEndWidth,
        [EnumNameOrder(Order = 10)]
        Include,
        [EnumNameOrder(Order = 11)]
        NotInclude,
        [EnumNameOrder(Order = 12)]
        Within,
        /// <summary>
        /// NotWithin holds the last position, 13.
        /// </summary>
        [EnumNameOrder(Order = 13)]
        NotWithin
    }
}
