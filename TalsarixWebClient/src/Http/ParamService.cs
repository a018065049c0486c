/*
 * Client for the server service named by SERVICE_NAME, whose one call fetches a parameter by its
 * id.
 */
namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 参数服务
    /// </summary>
    public class ParamService : ServiceBase
    {
        public static readonly string SERVICE_NAME = "ParamService";

        public override string ServiceName { get { return SERVICE_NAME; } }

        public ParamService(WebConnect webConnect)
            : base(webConnect)
        {
        }

        public Parameter GetParamById(string paramId)
        {
            // The server's answer is returned typed as Parameter.
            return InvokeMethod<Parameter>("GetParamById", paramId);
        }
    }
}
