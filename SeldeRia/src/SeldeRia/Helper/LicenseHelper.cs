using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using SeldeRia.Module;

namespace SeldeRia.Helper
{
    /// <summary>
    /// The licence of the server the add-in is logged in to, as that server reported it at login
    /// (getMyAccountInfo): {functions:[{id,name,alias,desc,systemId} or id], licenses:["SpreadSheet",
    /// "ExcelAnalysis", ...]}. "SpreadSheet" gives HasLicense; any other name X gives the flag
    /// HasXLicense. Nothing is licensed until the server says so.
    /// </summary>
    public static class LicenseHelper
    {
        private static LicenseInfo _license = new LicenseInfo();

        public static LicenseInfo License
        {
            get { return _license; }
            set { _license = value ?? new LicenseInfo(); }
        }

        /// <summary>
        /// Replaces the licence with the one in the server's account answer.
        /// </summary>
        public static void ProcessLicenseInfo(JObject accountInfo)
        {
            LicenseInfo info = new LicenseInfo();
            JArray functions = accountInfo["functions"] as JArray ?? new JArray();
            // An entry is a function object, or just its id.
            info._functionArr = functions.Select(t => t.Type == JTokenType.String ? new Function { id = (string)t } : t.ToObject<Function>()).ToArray();
            foreach (Function f in info._functionArr)
            {
                if (f != null && f.id != null)
                    info._functionSet.Add(f.id);
            }
            JArray licenses = accountInfo["licenses"] as JArray;
            info._licenses = licenses == null ? new string[0] : licenses.ToObject<string[]>();
            foreach (string name in info._licenses)
            {
                string flag = name == "SpreadSheet" ? "HasLicense" : "Has" + name + "License";
                PropertyInfo p = typeof(LicenseInfo).GetProperty(flag);
                if (p != null && p.PropertyType == typeof(bool))
                    p.SetValue(info, true, null);
            }
            License = info;
        }

        /// <summary>
        /// Whether the user's licensed functions include funcId.
        /// </summary>
        public static bool HasFunction(string funcId)
        {
            return License._functionSet.Contains(funcId);
        }

        /// <summary>
        /// Whether any of the older dataset kinds (SQL, visual, procedure, Java, OLAP, X datasets,
        /// combined queries, insights) is licensed.
        /// </summary>
        public static bool hasOldDataSet()
        {
            LicenseInfo l = License;
            return l.HasSqlQueryLicense || l.HasVisualQueryLicense || l.HasProcedureQueryLicense || l.HasJavaQueryLicense
                || l.HasOlapQueryLicense || l.HasXDatasetLicense || l.HasCombinedQueryLicense || l.HasInsightLicense;
        }

        /// <summary>
        /// A licence belongs to the server it came from: when url is not the server the add-in is
        /// logged in to, nothing is licensed for it.
        /// </summary>
        public static void CheckUrlLicense(string url)
        {
            AddinWebConnect conn = ExcelAddin._addInStatus;
            string current = conn.getServerInfo().serverURL;
            if (!conn.hasLogging || !SameUrl(current, url))
                License = new LicenseInfo();
        }

        private static bool SameUrl(string a, string b)
        {
            return string.Equals((a ?? "").Trim().TrimEnd('/'), (b ?? "").Trim().TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
        }
    }
}
