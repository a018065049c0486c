using System;

namespace Talsarix.ExtensionWrapper.Models
{
    /// <summary>
    /// Flags values. Loaded is Successed | Faild (0x02 | 0x04 = 0x06), meaning the attempt finished
    /// either way.
    /// </summary>
    [Flags]
    public enum ExtensionLoadStatus
    {
        /// <summary>
        /// 没加载
        /// </summary>
        UnLoaded = 0x01,
        /// <summary>
        /// 成功装载
        /// </summary>
        Successed = 0x02,
        /// <summary>
        /// 加载错误
        /// </summary>
        Faild = 0x04,
        /// <summary>
        /// 已加载
        /// </summary>
        Loaded = 0x06
    }
}
