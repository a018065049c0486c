namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 用户管理服务: logs the connection's user in and out with the name and password of its
    /// ServerInfo. The session itself is the JSESSIONID cookie kept in the connection's
    /// CookieContainer.
    /// </summary>
    public class UserManagerService : ServiceBase
    {
        public static readonly string SERVICE_NAME = "UserManagerService";

        public override string ServiceName { get { return SERVICE_NAME; } }

        public UserManagerService(WebConnect webConnect)
            : base(webConnect)
        {
        }

        public bool login()
        {
            ServerInfo info = WebConnect.getServerInfo();
            return InvokeMethod<bool>("login", info.userName, info.password);
        }

        public bool logout()
        {
            return InvokeMethod<bool>("logout");
        }

        public bool isLogged()
        {
            return InvokeMethod<bool>("isLogged");
        }

        /// <summary>
        /// 当前用户; an error here means the session has ended.
        /// </summary>
        public object getCurrentUser()
        {
            return InvokeMethod<object>("getCurrentUser");
        }
    }
}
