using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Talsarix.WebClient;
using Talsarix.WebClient.Util;

namespace SeldeRia
{
    /// <summary>
    /// The add-in's settings, kept in AddinSettings.xml in the add-in's folder under the user's
    /// application data (the data folder the user may move elsewhere through DataPath holds the
    /// add-in's other files). With no server stored yet, the server address comes from the
    /// DefaultServerUrl.txt file beside the add-in, if there is one; there is no built-in address.
    /// </summary>
    public class AddinSettings : IAddinSettings
    {
        private class Info : IAddinInfo
        {
            public string ApplicationName { get { return "SeldeRia"; } }
            public string DefaultServUrlConfigFileName { get { return "DefaultServerUrl.txt"; } }
        }

        private static AddinSettings _instance;
        private static readonly object _sync = new object();

        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private readonly string _file;
        private string _appDataDir;

        /// <summary>
        /// Created on first use; it then also serves as GlobalConfig.Settings.
        /// </summary>
        public static AddinSettings Instance
        {
            get
            {
                lock (_sync)
                {
                    if (_instance == null)
                    {
                        _instance = new AddinSettings();
                        GlobalConfig.Settings = _instance;
                    }
                    return _instance;
                }
            }
        }

        private AddinSettings()
        {
            AddinInfo = new Info();
            string dir = Path.Combine(GetFolderPath(Environment.SpecialFolder.ApplicationData), AddinInfo.ApplicationName);
            _file = Path.Combine(dir, "AddinSettings.xml");
            if (File.Exists(_file))
            {
                foreach (XElement e in XDocument.Load(_file).Root.Elements("Entry"))
                    _values[(string)e.Attribute("key")] = (string)e.Attribute("value");
            }
            InitDir();
        }

        public IAddinInfo AddinInfo { get; private set; }

        /// <summary>
        /// The add-in's folder under DataPath, or under the user's application data when no
        /// DataPath is set. Fixed by InitDir, which runs again after DataPath changes.
        /// </summary>
        public string AppDataDir { get { return _appDataDir; } }

        public string InstallDir { get { return Path.GetDirectoryName(typeof(AddinSettings).Assembly.Location); } }

        public string TempDocDir { get { return Path.Combine(AppDataDir, "Temp"); } }

        public string MyDocumentDir { get { return GetFolderPath(Environment.SpecialFolder.Personal); } }

        public string UpdateInstallerLocation { get { return Path.Combine(InstallDir, AddinInfo.ApplicationName, "AutoUpdate"); } }

        public void InitDir()
        {
            string root = string.IsNullOrEmpty(DataPath) ? GetFolderPath(Environment.SpecialFolder.ApplicationData) : DataPath;
            _appDataDir = Path.Combine(root, AddinInfo.ApplicationName);
            Directory.CreateDirectory(_appDataDir);
        }

        /// <summary>
        /// A system folder; the temp folder where the system has none (as for a service account).
        /// </summary>
        public string GetFolderPath(Environment.SpecialFolder folder)
        {
            string path = Environment.GetFolderPath(folder);
            return string.IsNullOrEmpty(path) ? Path.GetTempPath() : path;
        }

        public void BeginUpdateConfig()
        {
            Monitor.Enter(_sync);
        }

        public void EndUpdateConfig()
        {
            Monitor.Exit(_sync);
        }

        private string Get(string key, string def)
        {
            lock (_sync)
            {
                string v;
                return _values.TryGetValue(key, out v) ? v : def;
            }
        }

        private bool GetBool(string key, bool def)
        {
            bool b;
            return bool.TryParse(Get(key, null), out b) ? b : def;
        }

        private int GetInt(string key, int def)
        {
            int i;
            return int.TryParse(Get(key, null), out i) ? i : def;
        }

        /// <summary>
        /// Every change is written to the file at once.
        /// </summary>
        private void Set(string key, object value)
        {
            lock (_sync)
            {
                _values[key] = value == null ? null : value.ToString();
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                new XDocument(new XElement("AddinSettings", _values.Where(p => p.Value != null)
                    .Select(p => new XElement("Entry", new XAttribute("key", p.Key), new XAttribute("value", p.Value))))).Save(_file);
            }
        }

        public ServerInfo GetDefualtServInfo()
        {
            ServerInfo info = new ServerInfo();
            string file = Path.Combine(InstallDir, AddinInfo.DefaultServUrlConfigFileName);
            if (File.Exists(file))
                info.serverURL = File.ReadAllLines(file).Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
            return info;
        }

        public string[] GetServList()
        {
            string list = Get("ServerList", "");
            return list.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public bool isSavePassword()
        {
            return GetBool("SavePassword", false);
        }

        /// <summary>
        /// The stored server, or the default one while none is stored. The password is kept only
        /// when the user chose to save it.
        /// </summary>
        public ServerInfo ReadServInfo()
        {
            string url = Get("ServerUrl", null);
            if (string.IsNullOrEmpty(url))
                return GetDefualtServInfo();
            ServerInfo info = new ServerInfo();
            info.serverURL = url;
            info.userName = Get("UserName", null);
            info.password = isSavePassword() ? Get("Password", null) : null;
            info.addin = Get("Addin", null);
            info.useCode = GetBool("UseCode", false);
            return info;
        }

        public void SaveServerInfo(ServerInfo info, bool savePassword)
        {
            lock (_sync)
            {
                Set("ServerUrl", info.serverURL);
                Set("UserName", info.userName);
                Set("Password", savePassword ? info.password : null);
                Set("Addin", info.addin);
                Set("UseCode", info.useCode);
                Set("SavePassword", savePassword);
                AddToServList(info.serverURL);
            }
        }

        /// <summary>
        /// The address last logged in to becomes the current one and heads the list.
        /// </summary>
        public void UpdateServUrl(string serverURL)
        {
            lock (_sync)
            {
                Set("ServerUrl", serverURL);
                AddToServList(serverURL);
            }
        }

        private void AddToServList(string url)
        {
            if (string.IsNullOrEmpty(url))
                return;
            List<string> list = GetServList().Where(u => u != url).ToList();
            list.Insert(0, url);
            Set("ServerList", string.Join("|", list));
        }

        public int TimeOut { get { return GetInt("TimeOut", 180000); } set { Set("TimeOut", value); } }

        public int ReadWriteTimeOut { get { return GetInt("ReadWriteTimeOut", 0); } set { Set("ReadWriteTimeOut", value); } }

        public bool ExcelReport { get { return GetBool("ExcelReport", false); } set { Set("ExcelReport", value); } }

        public bool ListReport { get { return GetBool("ListReport", false); } set { Set("ListReport", value); } }

        public bool GroupReport { get { return GetBool("GroupReport", false); } set { Set("GroupReport", value); } }

        public bool PublishBeforeSave { get { return GetBool("PublishBeforeSave", false); } set { Set("PublishBeforeSave", value); } }

        public string BrowserType { get { return Get("BrowserType", "webBrowser"); } set { Set("BrowserType", value); } }

        public string DataPath { get { return Get("DataPath", ""); } set { Set("DataPath", value); } }

        public bool ListenOnSheetChange { get { return GetBool("ListenOnSheetChange", true); } set { Set("ListenOnSheetChange", value); } }

        /// <summary>
        /// A culture name, or "default" (or empty) for the system's language.
        /// </summary>
        public string Language { get { return Get("Language", "default"); } set { Set("Language", value); } }
    }
}
