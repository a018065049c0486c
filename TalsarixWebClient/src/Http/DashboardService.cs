using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 仪表盘服务 (Dashboard and DashboardMap): a session opened by resource id that gives a
    /// client id and a parameter panel id, like the other session services.
    /// </summary>
    public class DashboardService : SessionService
    {
        public static readonly string SERVICE_NAME = "DashboardService";

        public override string ServiceName { get { return SERVICE_NAME; } }

        public DashboardService(WebConnect webConnect)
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

        /// <summary>
        /// A new file path in the temp folder; no file exists there yet, so it can be opened with
        /// FileMode.CreateNew.
        /// </summary>
        public static string getRandomPath()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        }
    }
}
