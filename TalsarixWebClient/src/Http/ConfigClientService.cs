/*
 * Wraps the remote ConfigClientService. It calls the remote getSystemConfig method through the
 * inherited InvokeMethod and returns either the short Value or the LongValue of the reply.
 */
namespace Talsarix.WebClient.Http
{
    public class ConfigClientService : ServiceBase
    {
        public static readonly string SERVICE_NAME = "ConfigClientService";

        public override string ServiceName
        {
            get
            {
                return SERVICE_NAME;
            }
        }

        public ConfigClientService(WebConnect webConnect) : base(webConnect)
        {
        }

        public string GetSystemConfigByKey(string key)
        {
            // Stays empty when the call returns null, and SystemConfigProvider.Query turns an
            // empty string into default(T).
            var value = "";

            //获取短值类型的系统参数
            SystemConfig systemConfig = InvokeMethod<SystemConfig>("getSystemConfig", key);
            if (systemConfig != null)
            {
                value = systemConfig.Value;
            }
            return value;
        }

        /// <summary>
        /// 获取长值类型的系统参数
        /// </summary>
        /// <param name="key">参数key</param>
        /// <returns>参数的值</returns>
        public string GetSystemConfigLongValueByKey(string key)
        {
            var value = "";
            SystemConfig systemConfig = InvokeMethod<SystemConfig>("getSystemConfig", key);
            if (systemConfig != null)
            {
                // Makes the same remote call as GetSystemConfigByKey and differs only in which
                // field of the reply it reads.
                value = systemConfig.LongValue;
            }
            return value;
        }
    }
}
