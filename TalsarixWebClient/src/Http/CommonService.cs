/*
 * Client for the server's "CommonService", giving the licence information as raw JSON and the
 * system properties as lists of strings.
 */
using System.Collections.Generic;
using Talsarix.WebClient.Util;
using Newtonsoft.Json.Linq;

namespace Talsarix.WebClient.Http
{
    public class CommonService : ServiceBase
    {
        public static readonly string SERVICE_NAME = "CommonService";

        public override string ServiceName { get { return SERVICE_NAME; } }

        public CommonService(WebConnect webConnect)
            : base(webConnect)
        {
        }

        public JObject getLicenseInfo()
        {
            return InvokeMethod<JObject>("getLicenseInfo");

        }

        public List<List<string>> getSystemProperties()
        {
            return InvokeMethod<List<List<string>>>("getSystemProperties");

        }
    }
}
