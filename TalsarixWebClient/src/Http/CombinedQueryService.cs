/*
 * Session-style services: SessionService adds a ResId, a ParameterPanelService and abstract
 * OpenSession/CloseSession to ServiceBase. CombinedQueryService implements them with
 * openCombinedQuery and closeCombinedQuery. Opening stores the server's result array and reads the
 * client, business view and business view client ids from it. createSimpleReport needs that opened
 * state: it creates the result report once, hands its parameter panel id to ParameterPanelService,
 * and ties the report to the query with two more calls.
 */
using Newtonsoft.Json;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Forms;
using Newtonsoft.Json.Converters;
using Talsarix.WebClient.Util;
using Newtonsoft.Json.Linq;

namespace Talsarix.WebClient.Http
{
    public abstract class SessionService : ServiceBase
    {
        private ParameterPanelService _parameterPanelService;
        private string _resId;

        public abstract void OpenSession(string resId);

        public abstract void CloseSession();
        /// <summary>
        /// 校验过后的条件面板
        /// </summary>
        public ParameterPanelService ParameterPanelService { get { return this._parameterPanelService; } set { _parameterPanelService = value; } }
        /// <summary>
        /// 资源id
        /// </summary>
        public string ResId { get { return _resId; } protected set { _resId = value; } }
        public SessionService(WebConnect webConnect)
            : base(webConnect)
        {
            // The panel service starts without a panel id. createSimpleReport sets it later from
            // the report it creates.
            this.ParameterPanelService = new ParameterPanelService(null, webConnect);
        }

    }
    /// <summary>
    /// Combined查询服务类
    /// </summary>
    public class CombinedQueryService : SessionService
    {
        public static readonly string SERVICE_NAME = "CombinedQueryService";
        public override string ServiceName { get { return SERVICE_NAME; } }
        public CombinedQueryService(WebConnect webConnect)
            : base(webConnect)
        {
        }
        /// <summary>
        /// 打开查询
        /// </summary>
        public object[] openCombinedQuery(string queryId, string pageId)
        {
            // The result must have at least nine elements, because positions 0, 1 and 8 are read.
            // A shorter array throws IndexOutOfRangeException.
            this._combineQuery = InvokeMethod<object[]>("openCombinedQuery", queryId, pageId);
            this.ClientId = _combineQuery[0].ToString();
            this.BizViewId = _combineQuery[1].ToString();
            this.BizViewCientId = _combineQuery[8].ToString();
            return _combineQuery;
        }
        /// <summary>
        /// 创建出结果区域的report
        /// </summary>
        public ClientReportView createSimpleReport()
        {
            // The report is created once per service object. Later calls return the stored view
            // without any remote call.
            if (this.ReportView == null)
            {
                this.ReportView = this.InvokeMethod<ClientReportView>("createSimpleReport", this.ClientId);
                this.ParameterPanelService.ParameterPanelId = this.ReportView.parameterPanelId;
                // Order matters here: the report must exist before its clientId can be passed on.
                // It is linked to the query first, then initFromBizViewEx is called with the
                // business view id from position 1 of the open result.
                base.InvokeMethod("setSimpleReportClientId", this.ClientId, this.ReportView.clientId);
                base.InvokeMethod("initFromBizViewEx", this.ClientId, this.ReportView.clientId, this._combineQuery[1].ToString(), true);
            }
            return this.ReportView;
        }

        public void closeCombinedQuery()
        {
            InvokeMethod("closeCombinedQuery", this.ClientId);
        }

        public string ClientId { get; protected set; }
        public string BizViewId { get; protected set; }
        public string BizViewCientId { get; protected set; }
        public ClientReportView ReportView { get; protected set; }
        private object[] _combineQuery;
        public override void OpenSession(string resId)
        {
            // Opens with a null page id.
            this.openCombinedQuery(resId, null);
        }
        public override void CloseSession()
        {
            this.closeCombinedQuery();
        }
    }
}
