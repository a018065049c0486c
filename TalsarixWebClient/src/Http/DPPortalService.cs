using Newtonsoft.Json.Linq;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 门户服务
    /// </summary>
    public class DPPortalService : ServiceBase
    {
        public static readonly string SERVICE_NAME = "DPPortalService";

        public override string ServiceName { get { return SERVICE_NAME; } }

        public DPPortalService(WebConnect webConnect)
            : base(webConnect)
        {
        }

        /// <summary>
        /// The parameters of a report: [{id:"x&amp;paramId", name, alias, desc:paramDefineId}].
        /// </summary>
        public JArray getParamCataolgInfoByReportId(string reportId, string type)
        {
            return InvokeMethod<JArray>("getParamCataolgInfoByReportId", reportId, type);
        }
    }
}
