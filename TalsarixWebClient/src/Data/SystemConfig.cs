using Talsarix.WebClient.Http;

namespace Talsarix.WebClient.Data
{
    /// <summary>
    /// 泛型系统参数
    /// </summary>
    /// <typeparam name="T">系统参数值的类型</typeparam>
    public class SystemConfig<T> : SystemConfig
    {
        private T typedValue;
        /// <summary>
        /// 系统参数的值
        /// </summary>
        public T Value
        {
            // Hides the base string Value, so code holding a SystemConfig reference sees the base
            // Value, not this typed one.
            get => typedValue;
            set => typedValue = value;
        }
    }
}
