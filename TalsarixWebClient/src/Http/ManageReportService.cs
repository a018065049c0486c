using Newtonsoft.Json.Linq;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 管理报表服务 (METRIC_REPORT and FREE_REPORT): a session opened by resource id that gives a
    /// client id and a parameter panel id, like the other session services.
    /// </summary>
    public class ManageReportService : SessionService
    {
        public static readonly string SERVICE_NAME = "ManageReportService";

        public override string ServiceName { get { return SERVICE_NAME; } }

        public ManageReportService(WebConnect webConnect)
            : base(webConnect)
        {
        }

        public string ClientId { get; protected set; }

        public override void OpenSession(string resId)
        {
            JObject view = InvokeMethod<JObject>("openQuery", resId);
            ResId = resId;
            ClientId = (string)view["clientId"];
            ParameterPanelService.ParameterPanelId = (string)view["parameterPanelId"];
        }

        public override void CloseSession()
        {
            InvokeMethod("closeQuery", ClientId);
        }
    }
}
