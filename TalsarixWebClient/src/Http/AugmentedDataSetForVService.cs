/*
 * Client for the server service named by SERVICE_NAME, built on a WebConnect passed to
 * ServiceBase. Its one call fetches the field tree of an augmented dataset by resource id.
 */
using Newtonsoft.Json.Linq;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 增强数据集服务
    /// </summary>
    public class AugmentedDataSetForVService : ServiceBase
    {
        public static readonly string SERVICE_NAME = "AugmentedDataSetForVService";

        public override string ServiceName { get { return SERVICE_NAME; } }

        public AugmentedDataSetForVService(WebConnect webConnect)
            : base(webConnect)
        {
        }

        /// <summary>
        /// The field tree of an augmented dataset: [{id,type,...}].
        /// </summary>
        public JArray getDataSetFieldTreeNodeVOs(string resId)
        {
            // Sends the method name with resId as its only argument through the base class
            // InvokeMethod, and returns the answer as a JArray.
            return InvokeMethod<JArray>("getDataSetFieldTreeNodeVOs", resId);
        }
    }
}
