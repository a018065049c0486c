/*
 * Builds HttpWebRequest objects that share one user agent string and bypass caching, with the
 * cookies of a connection or container when one is given.
 */
using System.IO;
using System.Net;
using System.Net.Cache;
using Talsarix.WebClient.Forms;
using Talsarix.WebClient.Util;
using Newtonsoft.Json;


namespace Talsarix.WebClient.Http
{
    public static partial class HttpWebRequestUtil
    {
        public const string User_Agent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.1; Trident/6.0;)";

        public static HttpWebRequest CreateWebRequest(WebConnect conn, string url)
        {
            return CreateWebRequest(conn.CookieContainer, url);
        }
        public static HttpWebRequest CreateWebRequest(CookieContainer cookie, string url)
        {
            HttpWebRequest request = CreateWebRequest(url);
            // Sharing the container lets cookies set by earlier responses go with later requests.
            request.CookieContainer = cookie;
            return request;
        }
        public static HttpWebRequest CreateWebRequest(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.UserAgent = User_Agent;
            // NoCacheNoStore means a request is never answered from a cache and its response is
            // never stored in one.
            request.CachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
            return request;
        }
    }
}
