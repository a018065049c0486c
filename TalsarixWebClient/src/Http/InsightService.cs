using System;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 透视分析服务: opens an insight on the server and closes it again by its client id.
    /// </summary>
    public class InsightService : SessionService
    {
        public static readonly string SERVICE_NAME = "InsightService";

        public override string ServiceName { get { return SERVICE_NAME; } }

        public InsightService(WebConnect webConnect)
            : base(webConnect)
        {
        }

        /// <summary>
        /// Set by openQuery; closeQuery sends it.
        /// </summary>
        public string ClientId { get; protected set; }

        /// <summary>
        /// 打开透视分析
        /// </summary>
        public InsightBO openQuery(string insightId, string pageId)
        {
            InsightBO insight = InvokeMethod<InsightBO>("openQuery", insightId, pageId);
            ParameterPanelService.ParameterPanelId = insight.paramPanelId;
            ResId = insightId;
            ClientId = insight.clientId;
            return insight;
        }

        /// <summary>
        /// 关闭透视分析; does nothing when no query was opened.
        /// </summary>
        public void closeQuery()
        {
            if (ClientId == null)
                return;
            InvokeMethod("closeQuery", ClientId);
            ClientId = null;
        }

        public override void OpenSession(string resId)
        {
            openQuery(resId, null);
        }

        public override void CloseSession()
        {
            closeQuery();
        }
    }
}
