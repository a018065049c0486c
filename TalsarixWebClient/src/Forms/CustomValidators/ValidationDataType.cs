using System;

namespace Talsarix.WebClient.Forms.CustomValidators
{
    /// <summary>
    ///  ValidationDataType 数据类型枚举
    /// </summary>
    public enum ValidationDataType
    {
        /// <summary>Currency 格式的货币数据</summary>
        Currency = 0,
        /// <summary>Date 日期值数据</summary>
        Date = 1,
        /// <summary>Double 包含小数点的 double 型数据</summary>
        Double = 2,
        /// <summary>Integer 有符号的整型数据</summary>
        Integer = 3,
        /// <summary>String 字符串数据</summary>
        String = 4,
    }
}
