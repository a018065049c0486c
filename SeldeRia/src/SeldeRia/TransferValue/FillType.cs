using SeldeRia.FiledProperty;

namespace SeldeRia.TransferValue
{
    /// <summary>
    /// 传值方式; its captions are the ConditionValueType_{name} resources.
    /// </summary>
    public enum FillType
    {
        [EnumNameOrder(Order = 0)]
        Cell,
        [EnumNameOrder(Order = 1)]
        Parameter
    }
}
