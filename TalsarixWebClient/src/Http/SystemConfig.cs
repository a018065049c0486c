namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 系统参数
    /// </summary>
    public class SystemConfig
    {
        /// <summary>
        /// 程序中使用的Key
        /// </summary>
        private string key;

        /// <summary>
        /// 系统参数的值
        /// </summary>
        private string value;

        /// <summary>
        /// 长系统参数的值
        /// </summary>
        private string longValue;

        /// <summary>
        /// 系统参数的key
        /// </summary>
        public string Key
        {
            // Holds the setting name used as the lookup key on the server.
            get => key;
            set => key = value;
        }

        /// <summary>
        /// 系统参数的值
        /// </summary>
        public string Value
        {
            // Short form of the setting as text; long settings are read through LongValue instead.
            get => this.value;
            set => this.value = value;
        }

        /// <summary>
        /// 长系统参数的值
        /// </summary>
        public string LongValue
        {
            // Filled for settings whose text is too long for Value.
            get => longValue;
            set => longValue = value;
        }
    }
}
