// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// NetOffice.Factory keeps the live proxies so ProxyCount and DisposeAllCOMProxies work.
using System.Collections.Generic;
using System.Linq;

namespace NetOffice
{
    public static class Factory
    {
        private static readonly HashSet<COMObject> proxies = new HashSet<COMObject>();
        private static readonly object sync = new object();

        /// <summary>Number of objects handed out and not disposed yet.</summary>
        public static int ProxyCount
        {
            get { lock (sync) return proxies.Count; }
        }

        public static void DisposeAllCOMProxies()
        {
            foreach (var o in Snapshot())
                o.Dispose();
        }

        internal static void Add(COMObject o) { lock (sync) proxies.Add(o); }
        internal static void Remove(COMObject o) { lock (sync) proxies.Remove(o); }
        internal static List<COMObject> Snapshot() { lock (sync) return proxies.ToList(); }
    }
}
