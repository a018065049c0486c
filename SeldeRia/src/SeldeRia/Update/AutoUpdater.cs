using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;

namespace Talsarix.AutoUpdate
{
    /// <summary>
    /// The outcome of an update check.
    /// </summary>
    public class UpdateInfoEventArgs : EventArgs
    {
        public bool IsUpdateAvailable { get; set; }
        public Version CurrentVersion { get; set; }
        public Version InstalledVersion { get; set; }
        public string DownloadURL { get; set; }
        /// <summary>
        /// Set when the check failed.
        /// </summary>
        public Exception Exception { get; set; }
        /// <summary>
        /// When set, "no update" is not told to the user.
        /// </summary>
        public bool SilentNoUpdate { get; set; }
    }

    /// <summary>
    /// Checks for a newer add-in. The update file at the given address reads
    /// &lt;item&gt;&lt;version&gt;1.2.3.4&lt;/version&gt;&lt;url&gt;installer address&lt;/url&gt;&lt;/item&gt;
    /// ({server_url} in the address stands for ServerUrl). The version is compared with the
    /// installed one; the outcome goes to CheckForUpdateEvent, or, with no listener, a newer
    /// version is offered at once.
    /// </summary>
    public static class AutoUpdater
    {
        public delegate void CheckForUpdateEventHandler(UpdateInfoEventArgs args);

        public static event CheckForUpdateEventHandler CheckForUpdateEvent;

        public static string ProductName;
        public static string DownloadDialogTitle;
        public static string UpdateInstallerLocation;
        public static string ServerUrl;
        public static CultureInfo Culture;

        private static UpdateInfoEventArgs _last;

        /// <summary>
        /// The version of the installed add-in.
        /// </summary>
        public static Version ReadVersion()
        {
            return typeof(AutoUpdater).Assembly.GetName().Version;
        }

        /// <summary>
        /// Runs the check in the background. checkNewVersion and silentNoUpdate are the caller's
        /// (a check the user asked for, and whether "no update" stays unsaid).
        /// </summary>
        public static void Start(string url, bool checkNewVersion, WebConnect webConnect, bool silentNoUpdate)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                if (Culture != null)
                    Thread.CurrentThread.CurrentUICulture = Culture;
                UpdateInfoEventArgs args = Check(url, webConnect);
                args.SilentNoUpdate = silentNoUpdate;
                _last = args;
                CheckForUpdateEventHandler handler = CheckForUpdateEvent;
                if (handler != null)
                    handler(args);
                else if (args.Exception == null && args.IsUpdateAvailable)
                    OpenUpdateDialog();
            });
        }

        private static UpdateInfoEventArgs Check(string url, WebConnect webConnect)
        {
            UpdateInfoEventArgs args = new UpdateInfoEventArgs();
            try
            {
                MemoryStream ms = new MemoryStream();
                RemoteInvoker.getBOFResource(url, ms, webConnect == null ? null : webConnect.CookieContainer);
                ms.Position = 0;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(ms);
                XmlNode version = doc.SelectSingleNode("//item/version");
                if (version == null)
                    throw new InvalidDataException("No version in " + url);
                args.CurrentVersion = new Version(version.InnerText.Trim());
                args.InstalledVersion = ReadVersion();
                XmlNode download = doc.SelectSingleNode("//item/url");
                args.DownloadURL = download == null ? null : download.InnerText.Trim().Replace("{server_url}", ServerUrl);
                args.IsUpdateAvailable = args.CurrentVersion > args.InstalledVersion;
            }
            catch (Exception ex)
            {
                args.Exception = ex;
            }
            return args;
        }

        /// <summary>
        /// Offers the version found by the last check; on yes the installer is downloaded to
        /// UpdateInstallerLocation and started.
        /// </summary>
        public static void OpenUpdateDialog()
        {
            UpdateInfoEventArgs args = _last;
            if (args == null || !args.IsUpdateAvailable || string.IsNullOrEmpty(args.DownloadURL))
                return;
            string text = string.Format("{0} {1} 已发布（当前 {2}），是否下载并安装？", ProductName, args.CurrentVersion, args.InstalledVersion);
            if (MessageBox.Show(text, DownloadDialogTitle ?? ProductName, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            try
            {
                Directory.CreateDirectory(UpdateInstallerLocation);
                string file = Path.Combine(UpdateInstallerLocation, Path.GetFileName(new Uri(args.DownloadURL).LocalPath));
                using (System.Net.WebClient client = new System.Net.WebClient())
                    client.DownloadFile(args.DownloadURL, file);
                Process.Start(file);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, DownloadDialogTitle ?? ProductName);
            }
        }
    }
}
