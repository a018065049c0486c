using System;
using System.Net;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Collections.Concurrent;
using Newtonsoft.Json.Linq;
using Talsarix.WebClient.Util;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// Declared in this namespace, it is found before System.Action&lt;T1, T2&gt; for code inside
    /// Talsarix.WebClient.Http. Internal, so code of other assemblies that imports both namespaces
    /// sees only System.Action&lt;T1, T2&gt;.
    /// </summary>
    internal delegate void Action<T1, T2>(T1 arg1, T2 arg2);
    public delegate void ConnectionIssue(WebException ex);
}
