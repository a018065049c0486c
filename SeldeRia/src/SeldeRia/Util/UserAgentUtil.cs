/*
 * Sets the user-agent string that urlmon sends for this process, through the UrlMkSetSessionOption
 * session option. The base string is read once from a hidden WebBrowser control's
 * navigator.userAgent and cached in a static field. ChangeExcelUserAgent and AppendUserAgent each
 * build a new string from that base and pass it to ChangeUserAgent.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SeldeRia.Util
{
    public class UserAgentUtil
    {
        [DllImport("urlmon.dll", CharSet = CharSet.Ansi, EntryPoint = "UrlMkSetSessionOption")]
        private static extern int UrlMkSetSessionOption(int option, string pBuffer, int bufferLength, int reserved);
        const int URLMON_OPTION_USERAGENT = 0x10000001;

        public static void ChangeExcelUserAgent()
        {
            // Trace: "A; Touch; B" gains ";ExcelPlugin", splits into "A", " Touch", " B" and
            // "ExcelPlugin", drops " Touch", and rejoins as "A; B;ExcelPlugin". Kept parts keep
            // their spaces because only the comparison trims.
            string userAgent = GetDefaultUserAgent();
            if (!userAgent.EndsWith("ExcelPlugin"))
            {
                userAgent += ";ExcelPlugin";
            }
            string[] strs = userAgent.Split(';');
            List<string> list = new List<string>();
            foreach (string str in strs)
            {
                if (str.Trim().ToLower() != "touch")
                {
                    list.Add(str);
                }
            }
            userAgent = string.Join(";", list);
            ChangeUserAgent(userAgent);
        }
        /// <summary>
        /// Builds on the cached default rather than on the current session value, so a second call
        /// replaces the earlier suffix instead of adding to it.
        /// </summary>
        public static void AppendUserAgent(string appendUserAgent)
        {
            if (string.IsNullOrEmpty(defaultUserAgent))
                defaultUserAgent = GetDefaultUserAgent();
            string userAgent = defaultUserAgent + ";"  + appendUserAgent;
            ChangeUserAgent(userAgent);
        }
        public static void ChangeUserAgent(string userAgent)
        {
            UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, userAgent, userAgent.Length, 0);

        }

        private static string defaultUserAgent;
        public static string GetDefaultUserAgent()
        {
            if (!string.IsNullOrEmpty(defaultUserAgent))
            {
                return defaultUserAgent;
            }
            var webBrowser = new WebBrowser();
            webBrowser.Navigate("about:blank");
            // Pumping messages lets the about:blank load finish, so the DOM window exists when it
            // is read below.
            while (webBrowser.IsBusy)
                Application.DoEvents();
            var window = webBrowser.Document.Window.DomWindow;
            var htmlWindow2Type = window.GetType();
            // navigator and userAgent are read late-bound, through reflection on the DOM window's
            // COM object.
            var navigator = htmlWindow2Type.InvokeMember("navigator", BindingFlags.GetProperty, null, window, new object[] { });
            var navigatorType = navigator.GetType();
            var userAgent = navigatorType.InvokeMember("userAgent", BindingFlags.GetProperty, null, navigator, new object[] { }).ToString();
            defaultUserAgent = userAgent;
            return defaultUserAgent;
        }
    }
}
