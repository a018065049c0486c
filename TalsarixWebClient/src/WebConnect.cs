/*
 * Holds one client connection to a server: its settings, a cookie container that carries the
 * session, and a UserManagerService built over this object. Login runs the current auth plugin, if
 * any, before the user service, and CheckLogin skips both once already logged in. The navigation
 * methods check login, build a URL on serverURL with the JSESSIONID from the cookie container
 * appended as talsarixCookie, and hand it to OpenBrowse, which starts either WebBrowser.exe beside
 * the assembly or the system handler. logout swaps in an empty cookie container, so later session
 * lookups read from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Talsarix.WebClient.Authentication;
using Talsarix.WebClient.Http;
using Talsarix.Core;
using Talsarix.WebClient.Util;

namespace Talsarix.WebClient
{
    /// <summary>
    /// 服务联接
    /// </summary>
    public class WebConnect
    {
        /// <summary>
        /// Replaced as a whole by updateServerInfo; the methods below read it through the virtual
        /// getServerInfo, so a subclass can serve another object.
        /// </summary>
        protected ServerInfo serverInfo;

        public WebConnect()
        {
            // The server info and cookie container are in place before the user service receives
            // this connection.
            serverInfo = new ServerInfo();
            CookieContainer = new CookieContainer();
            userService = new UserManagerService(this);
            hasLogging = false;
        }

        /// <summary>
        /// 获取服务配置
        /// </summary>
        /// <returns></returns>
        public virtual ServerInfo getServerInfo()
        {
            return serverInfo;
        }

        /// <summary>
        /// 获取联接服务时返回的全局Cookie容器(保持会话)
        /// </summary>
        public CookieContainer CookieContainer { get; set; }

        /// <summary>
        /// 当前会话id: the JSESSIONID held in CookieContainer, empty before login.
        /// </summary>
        public string SessionId
        {
            // Computed on every read by walking the cookie container, so it reflects the current
            // container, including one swapped in by logout.
            get { return GetSessionID(CookieContainer); }
        }

        /// <summary>
        /// 添加的功能，应用程序类型
        /// </summary>
        public virtual string PluginType { get; set; }

        /// <summary>
        /// 正在登录
        /// </summary>
        public bool hasLogging { get; set; }

        /// <summary>
        /// 登录管理器
        /// </summary>
        public UserManagerService userService { get; set; }

        /// <summary>
        /// 判断服务器是否联通
        /// </summary>
        /// <param name="milisecondsTimeout">超时阀值（默认，1000为1秒钟）</param>
        /// <returns>ture:能连通 false:不能连通</returns>
        public bool TestServerConnect(int milisecondsTimeout)
        {
            //创建一个实例
            Uri serverUri = new Uri(getServerInfo().serverURL);
            // Only a TCP connect to the host and port of serverURL is tried, with no HTTP request;
            // a URL without a port uses the scheme's default, such as 80 for http.
            using (TcpClient tcpClient = new TcpClient())
            {
                //开始连接
                IAsyncResult result = tcpClient.BeginConnect(serverUri.Host, serverUri.Port, null, null);
                WaitHandle waitHandle = result.AsyncWaitHandle;
                try
                {
                    // WaitOne returns false when the timeout passes first, for example after one
                    // second with 1000, and the client is then closed and false returned.
                    if (!result.AsyncWaitHandle.WaitOne(milisecondsTimeout, false))
                    {
                        tcpClient.Close();
                        return false;
                    }//等待完成
                    // EndConnect rethrows any connect failure, such as a refused connection, which
                    // the catch turns into false.
                    tcpClient.EndConnect(result);
                }
                catch (Exception) //连接出错
                {
                    return false;
                }
                finally
                {
                    // The wait handle is closed on every path, including the timeout and failure
                    // returns.
                    waitHandle.Close();
                }
                //连接成功
                return true;
            }
        }

        /// <summary>
        /// 检查是否已登录
        /// </summary>
        /// <returns></returns>
        public bool CheckLogin(bool showTip)
        {
            try
            {
                // The static flag is off only while doCheckLogin runs and is set back to true in
                // finally, even if the check throws.
                RemoteInvoker.IsCheckLogin = false;
                return doCheckLogin(showTip);
            }
            finally
            {
                RemoteInvoker.IsCheckLogin = true;
            }
        }

        /// <summary>
        /// With no current plugin, authentication counts as passed.
        /// </summary>
        protected bool AuthLogin()
        {
            IAuthPlugin currAuthPlugin = AuthManager.CurrentPlugin;
            if (currAuthPlugin != null)
                return currAuthPlugin.Login(this);
            return true;
        }

        protected bool AuthLogout()
        {
            IAuthPlugin currAuthPlugin = AuthManager.CurrentPlugin;
            if (currAuthPlugin != null)
                return currAuthPlugin.Logout(this);
            return true;
        }

        /// <summary>
        /// The plugin login runs here before the check, and when the user is not yet logged in
        /// doCheckLogin runs it once more.
        /// </summary>
        public bool CheckLogin()
        {
            if (!AuthLogin())
                return false;
            return CheckLogin(true);
        }

        /// <summary>
        /// When already logged in it returns true without touching the plugin or the user service.
        /// Otherwise a null userService is rebuilt, the plugin must pass, and then
        /// userService.login decides. A failed user login shows a message box only when showTip is
        /// true.
        /// </summary>
        protected virtual bool doCheckLogin(bool showTip)
        {
            if (!isLogged())
            {
                if (userService == null) userService = new UserManagerService(this);
                //登录认证
                if (!AuthLogin())
                    return false;
                if (!userService.login())
                {
                    if (showTip)
                    {
                        MessageBox.Show(Resource.WebConnect_UserError, Resource.System_Tip);
                    }
                    return false;
                }
                return true;
            }
            return true;
        }

        public bool isLogged()
        {
            try
            {
                // Any exception, including one from a null userService, is reported as not logged
                // in.
                return userService.isLogged();
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool login()
        {
            if (!AuthLogin())
                return false;
            return userService.login();
        }

        public bool logout()
        {
            // The plugin's result is not used; the user service logs out regardless.
            AuthLogout();
            bool ret = userService.logout();
            // A fresh container drops the session cookie, so later session lookups find no
            // JSESSIONID until the next login sets one.
            CookieContainer = new CookieContainer();
            return ret;
        }

        public virtual void updateServerInfo(ServerInfo info)
        {
            // Stores the reference as given, and later URLs and connection tests use it.
            serverInfo = info;
        }

        public bool NavigateResource(string nodeId)
        {
            ServerInfo serverInfo = getServerInfo();
            try
            {
                // Only an exception ends the call with false; a false login result still goes on
                // to open the page.
                CheckLogin(false);
            }
            catch (Exception)
            {
                return false;
            }

            // nodeId is appended as given, without URL encoding.
            string url = serverInfo.serverURL + "/vision/openresource.jsp?refresh=true&showtoolbar=false&resid=" + nodeId;
            
            url += string.Format("&talsarixCookie=JSESSIONID={0}", GetSessionID(CookieContainer));
            OpenBrowse(url);

            return true;
        }

        public void OpenBrowse(string url)
        {
            // 是否使用系统浏览器
            if (PropertyService.Initialized && !PropertyService.Get<bool>("UseSystemBrowse", false))
            {
                // Reached when settings are loaded and UseSystemBrowse is false or unset. The flag
                // is joined with '&', so url is expected to carry a query string already, as every
                // caller here builds one.
                url += string.Format("&isWebBrowserCrl={0}", "true");

                string strExecuteFile = GetType().Assembly.Location;
                // WebBrowser.exe is looked for in the folder of the assembly that holds this
                // class.
                string path = Path.Combine(Path.GetDirectoryName(strExecuteFile), "WebBrowser.exe");
                if (File.Exists(path))
                {
                    // The whole URL goes to WebBrowser.exe as its command-line argument.
                    Process.Start(path, url);
                }
                else
                {
                    // Without WebBrowser.exe, the URL, still carrying isWebBrowserCrl=true, goes
                    // to the system handler.
                    Process.Start(url);
                }
            }
            else
            {
                // Before settings are initialized, or when UseSystemBrowse is true, the shell
                // opens the URL with its default handler.
                Process.Start(url);
            }
        }

        /// <summary>
        /// Reads the container's non-public domain table by reflection to learn which domains hold
        /// cookies, then asks the public GetCookies for each domain and path.
        /// </summary>
        public static string GetSessionID(CookieContainer cookies)
        {
            // pull all cookie domains into a hashtable
            Hashtable table = (Hashtable)cookies.GetType().InvokeMember("m_domainTable",
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.GetField |
                System.Reflection.BindingFlags.Instance,
                null,
                cookies,
                new object[] { });

            foreach (object pathList in table.Keys)
            {
                string domain = (string)pathList;
                // trim the leading . if one exists as it will not work with the Cookies.GetCookies() method
                if (domain[0] == '.')
                {
                    // GetCookies needs a plain host, so ".example.org" becomes "example.org".
                    domain = domain.Substring(1);
                }

                // Each domain entry holds a sorted list keyed by cookie path, whose keys are read
                // by reflection in the same way.
                SortedList lstPath = (SortedList)table[pathList].GetType().InvokeMember("m_list",
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.GetField |
                System.Reflection.BindingFlags.Instance,
                null,
                table[pathList],
                new object[] { });

                // The https scheme makes GetCookies return secure cookies too, and the first
                // JSESSIONID found in any domain or path wins.
                foreach (object listItem in lstPath.Keys)
                {
                    // build the complete domain and URL string
                    string url = "https://" + domain + (string)listItem;

                    // get the cookies for that URL
                    CookieCollection lstCookies = cookies.GetCookies(new Uri(url));
                    foreach (Cookie c in lstCookies)
                    {
                        if (c.Name == "JSESSIONID")
                            return c.Value;
                    }
                }
            }

            // An empty container, or one without JSESSIONID, gives an empty string.
            return string.Empty;
        }

        /// <summary>
        /// The session cookie as name and value, for pages opened outside this connection.
        /// </summary>
        public Tuple<string, string> GetSessionID()
        {
            return Tuple.Create("JSESSIONID", GetSessionID(CookieContainer));
        }

        /// <summary>
        /// The cookies the server has set on this connection, by name.
        /// </summary>
        public Dictionary<string, string> GetCookies()
        {
            Dictionary<string, string> cookies = new Dictionary<string, string>();
            // Only cookies that apply to the /vision/ path of serverURL are returned, and a later
            // cookie with a name already seen overwrites the earlier value.
            foreach (Cookie c in CookieContainer.GetCookies(new Uri(getServerInfo().serverURL + "/vision/")))
                cookies[c.Name] = c.Value;
            return cookies;
        }

        /// <summary>
        /// Forgets the permissions remembered for the user; called on logout.
        /// </summary>
        public virtual void clearPerms()
        {
        }

        /// <summary>
        ///  打开资源
        /// </summary>
        /// <param name="id">资源ID</param>
        /// <returns></returns>
        public bool NavigateResource(string id, Dictionary<string,string> paramDict)
        {
            ServerInfo serverInfo = getServerInfo();
            //检查是否已登录
            try
            {
                // As in the one-argument overload, only an exception makes this return false.
                CheckLogin(false);
            }
            catch (Exception)
            {
                return false;
            }

            //生成URL 参数
            StringBuilder url = new StringBuilder();
            url.Append(serverInfo.serverURL);
            url.Append("/vision/openresource.jsp?");
            if (paramDict != null)
            {
                // Each parameter is prefixed with '&' because the builder already holds the server
                // URL, and each value is URL-encoded, a space becoming '+'.
                foreach (var param in paramDict)
                {
                    if (url.Length > 0)
                        url.Append("&");
                    url.Append(param.Key);
                    url.Append("=");
                    url.Append(HttpUtility.UrlEncode(param.Value));
                }
            }

            url.Append("&");
            url.Append("resid");
            url.Append("=");
            // resid follows the extra parameters and, unlike in the one-argument overload, is
            // URL-encoded.
            url.Append(HttpUtility.UrlEncode(id));
            
            url.AppendFormat("&talsarixCookie=JSESSIONID={0}", GetSessionID(CookieContainer));

            string str = url.ToString();
            OpenBrowse(str);
            return true;
        }

        /// <summary>
        ///  打开模块
        /// </summary>
        /// <param name="moduleId">模块ID</param>
        /// <returns></returns>
        public bool OpenModule(string moduleId)
        {
            ServerInfo serverInfo = getServerInfo();
            //检查是否已登录
            try
            {
                CheckLogin(false);
            }
            catch (Exception)
            {
                return false;
            }

            // moduleId goes into the URL without encoding.
            string url = serverInfo.serverURL + "/vision/openmodule.jsp?id=" + moduleId;
            
            url += string.Format("&talsarixCookie=JSESSIONID={0}", GetSessionID(CookieContainer));
            OpenBrowse(url);
            return true;
        }

        /// <summary>
        ///  打开资源
        /// </summary>
        /// <param name="path">路径，比如/vision/index.jsp</param>
        /// <param name="paramDict">URL附加的参数</param>
        /// <returns></returns>
        public bool NavigateUrl(string path, Dictionary<string, string> paramDict = null)
        {
            ServerInfo serverInfo = getServerInfo();

            //检查是否已登录
            try
            {
                CheckLogin(false);
            }
            catch (Exception)
            {
                return false;
            }

            //生成URL 参数
            StringBuilder url = new StringBuilder();
            url.Append(serverInfo.serverURL);
            // Every parameter and the session id are joined with '&'. A '?' is added when path
            // does not already contain one.
            url.Append(path);
            // A null path appends nothing but still gets the '?'. For example, path
            // "/vision/index.jsp?x=1" with {a: "b"} gives serverURL +
            // "/vision/index.jsp?x=1&a=b&talsarixCookie=JSESSIONID=" followed by the session id.
            if (path == null || path.IndexOf('?') < 0)
                url.Append("?");
            if (paramDict != null)
            {
                foreach (var param in paramDict)
                {
                    if (url.Length > 0)
                        url.Append("&");
                    url.Append(param.Key);
                    url.Append("=");
                    url.Append(HttpUtility.UrlEncode(param.Value));
                }
            }
            
            url.AppendFormat("&talsarixCookie=JSESSIONID={0}", GetSessionID(CookieContainer));

            string str = url.ToString();
            OpenBrowse(str);
            return true;
        }

        /// <summary>
        /// 获取资源树的图标
        /// </summary>
        public System.Drawing.Image GetCatalogTeeNodeImage(string type)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                 // The icon is fetched as {type}.gif under /vision/img/catalogtree/ into the
                 // memory stream.
                 RemoteInvoker.getBOFResource(getServerInfo().serverURL + "/vision/img/catalogtree/" + type + ".gif", ms, null);
                // The stream is rewound so that decoding starts at the first byte of the
                // downloaded data.
                ms.Position = 0;
                // The stream is not disposed, because GDI+ needs it open for as long as the image
                // is used.
                System.Drawing.Image img = System.Drawing.Image.FromStream(ms);
                return img;
            }
            catch (Exception) 
            {
                // Any failure, in the download or in decoding, yields null rather than an
                // exception.
                return null;
            }
        }
    }
}
