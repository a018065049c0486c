using Newtonsoft.Json.Linq;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 自助查询服务
    /// </summary>
    public class SelfQueryService : ServiceBase
    {
        public static readonly string SERVICE_NAME = "SelfQueryService";

        public override string ServiceName { get { return SERVICE_NAME; } }

        public SelfQueryService(WebConnect webConnect)
            : base(webConnect)
        {
        }

        /// <summary>
        /// The self-query menu entries: [{key,order,text,access,url}].
        /// </summary>
        public JArray getSelfQueryFunction()
        {
            return InvokeMethod<JArray>("getSelfQueryFunction");
        }

        /// <summary>
        /// The parameters of an augmented dataset: [{id,...}].
        /// </summary>
        public JArray getAugmentedParams(string resId)
        {
            return InvokeMethod<JArray>("getAugmentedParams", resId);
        }

        /// <summary>
        /// Sends a self query and gets it back with its definition brought up to date.
        /// </summary>
        public JObject refreshDefine(JObject selfQuery)
        {
            return InvokeMethod<JObject>("refreshDefine", selfQuery);
        }
    }
}
