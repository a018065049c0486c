/*
 * ServiceBase gives every remote service class a connection and two InvokeMethod forms. These send
 * the subclass's ServiceName, a method name and the arguments through RemoteInvoker, with or
 * without a typed result. The remaining classes are field-only data types.
 */
using System.Runtime.CompilerServices;

namespace Talsarix.WebClient.Http
{
    public abstract class ServiceBase
    {
        private WebConnect _webConnect;

        /// <summary>
        /// Each subclass returns its own SERVICE_NAME here, and every call made through this base
        /// sends it.
        /// </summary>
        public abstract string ServiceName { get; }

        public ServiceBase(WebConnect webConnect)
        {
            this.WebConnect = webConnect;
        }

        public WebConnect WebConnect
        {
            get { return this._webConnect; }
            set { this._webConnect = value; }
        }

        /// <summary>
        /// args is a params array, so a single object[] or string[] passed alone becomes the
        /// argument list itself and is spread out. Callers wrap such arrays in a JArray to send
        /// them as one argument.
        /// </summary>
        public T InvokeMethod<T>(string methodName, params object[] args)
        {
            return RemoteInvoker.InvokeMethod<T>(this.WebConnect, this.ServiceName, methodName, args);
        }

        public void InvokeMethod(string methodName, params object[] args)
        {
            RemoteInvoker.InvokeMethod(this.WebConnect, this.ServiceName, methodName, args);
        }
    }

    public class InsightFieldBO
    {
        public string id = null;
        public string name = null;
        public string alias = null;
        public string dataType = null;
        public string sqlPart = null;
        public string fieldType = null;
        public string position = null;
        public string dataFormat;
        public string paramId = null;

        public string paramAlias = null;
        public string aggregate = null;

        public string hasSubTotal;

        public string showFunc;

        public string transformRule;

        public int positionNum = 0;
    }
    /// <summary>
    /// Its defaults describe one visible cell spanning one row and one column, with style 0 and
    /// rowNum and colNum at -1 until set.
    /// </summary>
    public class CellWrapper
    {
        public CellData cellData;

        public int rowSpan = 1;

        public int colSpan = 1;

        public int rowNum = -1;

        public int colNum = -1;

        public int styleNo = 0;

        public bool show = true;

        public string headerBackColor = null;

        public string warningFontColor = null;


        public string warningBackColor = null;


        public string warningFontStyle = null;


        public string warningFontSize = null;


        public string warningFontFamily = null;


        public bool isGridRowHeader = false;
    }
    public class InsightBO
    {
        public string clientId;
        public InsightFieldBO[] fieldList;
        public string originalBusinessViewId;
        public string clientConfig;
        public string paramPanelId;
        public IChartBO[] charts;

    }


}
