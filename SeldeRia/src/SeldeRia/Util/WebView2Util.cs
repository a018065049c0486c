using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using NLog;

namespace Talsarix.WebClient.Util
{
    /// <summary>
    /// The server's pages are shown in WebView2, which needs the Edge WebView2 runtime installed.
    /// Forms ask checkWebView2Exist first and take their own way when it is missing.
    /// </summary>
    public static class WebView2Util
    {
        /// <summary>
        /// Whether the WebView2 runtime can be loaded on this machine (the connection is the one
        /// the page would be opened for).
        /// </summary>
        public static bool checkWebView2Exist(WebConnect conn)
        {
            try
            {
                return !string.IsNullOrEmpty(CoreWebView2Environment.GetAvailableBrowserVersionString());
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Info("WebView2 runtime not available: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Starts the browser of the control, with its data kept in the add-in's data folder. The
        /// control raises CoreWebView2InitializationCompleted when done; a failure is logged.
        /// </summary>
        public static async Task InitializeWebView2Async(WebView2 webView2)
        {
            try
            {
                string dataDir = Path.Combine(GlobalConfig.Settings.AppDataDir, "WebView2");
                CoreWebView2Environment env = await CoreWebView2Environment.CreateAsync(null, dataDir);
                await webView2.EnsureCoreWebView2Async(env);
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex);
            }
        }
    }
}
