using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;

namespace SeldeRia
{
    /// <summary>
    /// The add-in's connection to the report server. Besides what WebConnect does, it takes the
    /// server from the add-in settings, answers the current user's permissions (remembered until
    /// clearPerms) and fetches tree icons.
    /// </summary>
    public class AddinWebConnect : WebConnect
    {
        private readonly bool useSettings;
        private readonly Dictionary<string, bool> perms = new Dictionary<string, bool>();

        /// <summary>
        /// useSettings: take the server from AddinSettings until updateServerInfo sets one.
        /// </summary>
        public AddinWebConnect(bool useSettings)
        {
            this.useSettings = useSettings;
        }

        /// <summary>
        /// How published files are uploaded; set from the server's configuration at login.
        /// </summary>
        public UploadType UploadType { get; set; }

        /// <summary>
        /// The add-in's user interface culture.
        /// </summary>
        public CultureInfo Culture { get; set; }

        public override ServerInfo getServerInfo()
        {
            if (useSettings && string.IsNullOrEmpty(serverInfo.serverURL))
                serverInfo = AddinSettings.Instance.ReadServInfo();
            return serverInfo;
        }

        /// <summary>
        /// Whether the server requires the user to change the password before working on.
        /// </summary>
        public bool isNeedEnforceChangePassword()
        {
            return userService.InvokeMethod<bool>("isNeedEnforceChangePassword");
        }

        /// <summary>
        /// Whether the user may use the function funcId. The server's answer is kept until
        /// clearPerms; a failed question counts as no and is asked again next time.
        /// </summary>
        public bool isCurUserFuncTypeAccessible(string funcId)
        {
            lock (perms)
            {
                bool accessible;
                if (perms.TryGetValue(funcId, out accessible))
                    return accessible;
            }
            try
            {
                bool accessible = userService.InvokeMethod<bool>("isCurUserFuncTypeAccessible", funcId);
                lock (perms)
                    perms[funcId] = accessible;
                return accessible;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override void clearPerms()
        {
            lock (perms)
                perms.Clear();
        }

        /// <summary>
        /// The text shown instead of server error details to users not allowed to see them; null
        /// when the server has none or cannot be asked.
        /// </summary>
        public string getUnifiedPromptInfo()
        {
            try
            {
                return userService.InvokeMethod<string>("getUnifiedPromptInfo");
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A tree icon: with isType, the server's icon for the node type path (the unknown-file
        /// icon when it has none); otherwise the picture at path under the server address. Null
        /// when none can be fetched.
        /// </summary>
        public Image GetCatalogTeeNodeImage(string path, bool isType)
        {
            string baseUrl = getServerInfo().serverURL;
            List<string> urls = new List<string>();
            if (isType)
            {
                urls.Add(baseUrl + "/vision/img/catalogtree/" + path + ".png");
                urls.Add(baseUrl + "/vision/img/catalogtree/UNKNOWN_FILE_TYPE.png");
            }
            else
            {
                urls.Add(baseUrl + path);
            }
            foreach (string url in urls)
            {
                try
                {
                    // The stream stays open for the image's lifetime, as Image.FromStream needs.
                    MemoryStream ms = new MemoryStream();
                    RemoteInvoker.getBOFResource(url, ms, CookieContainer);
                    ms.Position = 0;
                    return Image.FromStream(ms);
                }
                catch (Exception)
                {
                }
            }
            return null;
        }
    }
}
