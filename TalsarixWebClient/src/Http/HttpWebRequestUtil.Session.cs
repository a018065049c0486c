using Talsarix.WebClient.Http;
using System;
using System.IO;
using System.Net;

namespace Talsarix.WebClient.Http
{
    public static partial class HttpWebRequestUtil
    {
        /// <summary>
        /// 创建Request信息
        /// </summary>
        /// <param name="webConnect"></param>
        /// <param name="url"></param>
        /// <param name="sessionId"></param>
        /// <param name="parameterPanelId"></param>
        /// <returns></returns>
        public static HttpWebRequest CreateWebRequest(WebConnect webConnect, string url, string sessionId, string parameterPanelId)
        {
            // Every request shares webConnect.CookieContainer, so cookies the server sets on one
            // call are sent with later calls on the same connection.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.CookieContainer = webConnect.CookieContainer;
            string cookieStr = null;
            // The TALSARIXPARAMPANELID cookie header is added only when a non-empty panel id is
            // given. For null or empty, no Cookie header is set here.
            if (!String.IsNullOrEmpty(parameterPanelId))
            {
                if (cookieStr == null)
                {
                    cookieStr = "TALSARIXPARAMPANELID=" + parameterPanelId + "; ";
                }
                else
                {
                    cookieStr += ("TALSARIXPARAMPANELID=" + parameterPanelId + "; ");
                }
            }
            if (cookieStr != null)
            {
                req.Headers[HttpRequestHeader.Cookie] = cookieStr;
            }
            return req;
        }


        /// <summary>
        /// 设置Request的信息，参数panelId, 获取当前sessionId
        /// </summary>
        /// <param name="webConnect"></param>
        /// <param name="url"></param>
        /// <param name="parameterPanelId"></param>
        /// <returns></returns>
        public static HttpWebRequest CreateWebRequest(WebConnect webConnect, string url, string parameterPanelId)
        {
            return CreateWebRequest(webConnect, url, webConnect.SessionId, parameterPanelId);
        }
    }
}
