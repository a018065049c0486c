namespace Talsarix.WebClient.Forms.CustomValidators
{
    /// <summary>
    ///  ValidationCompareOperator 比较运算符显示用的枚举量
    ///  参考 System.Web.UI.WebControls.ValidationCompareOperator
    /// </summary>
    public enum ValidationCompareOperator
    {
        /// <summary>DataTypeCheck  验证该值是否与在验证类型属性中指定的数据类型相同 </summary>
        DataTypeCheck = 0,
        /// <summary>Equal  等于运算 </summary>
        Equal = 1,
        /// <summary>GreaterThan  大于运算 </summary>
        GreaterThan = 2,
        /// <summary>GreaterThanEqual  大于或等于运算 </summary>
        GreaterThanEqual = 3,
        /// <summary>LessThan  小于运算 </summary>
        LessThan = 4,
        /// <summary>LessThanEqual   小于或等于运算 </summary>
        LessThanEqual = 5,
        /// <summary>NotEqual  不等于运算 </summary>
        NotEqual = 6
    }
}
