using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 即席查询Service
    /// </summary>
    public class ClientReportService : SessionService
    {
        /// <summary>
        /// Both fields stay null until openQuery runs, unless the two-argument constructor supplies
        /// the client id. Every later call passes ClientId, so calling them before that passes
        /// null.
        /// </summary>
        ClientReportView _reportView;
        string _clientId;
        /// <summary>
        /// 服务名称
        /// </summary>
        public static readonly string SERVICE_NAME = "ClientReportService";

        /// <summary>
        /// 即席查询Service
        /// </summary>
        /// <param name="webConnect"></param>
        public ClientReportService(WebConnect webConnect)
            : base(webConnect)
        {
        }

        /// <summary>
        /// 即席查询Service
        /// </summary>
        /// <param name="webConnect"></param>
        /// <param name="clientId"></param>
        public ClientReportService(WebConnect webConnect,string clientId)
            : base(webConnect)
        {
            ClientId = clientId;
        }        

        /// <summary>
        /// 服务名称
        /// </summary>
        public override string ServiceName
        {
            get { return SERVICE_NAME; }
        }

        /// <summary>
        /// 即席查询视图
        /// </summary>
        public ClientReportView ReportView
        {
            get { return _reportView; }
            protected set { _reportView = value; }
        }


        /// <summary>
        /// 获取图表
        /// </summary>
        /// <param name="chartId"></param>
        /// <param name="index"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public string getImage(string chartId, int index, int width = -1, int height = -1)
        {
            // FileMode.CreateNew throws IOException if the file already exists. This happens
            // before the try block, so that exception reaches the caller. If the download fails the
            // file is deleted and the error rethrown; on success the caller gets its path and must
            // remove it.
            string savePath = DashboardService.getRandomPath();
            FileStream stream = new FileStream(savePath, FileMode.CreateNew);
            BinaryWriter binWriter = new BinaryWriter(stream);

            WebResponse webResponse = null;
            HttpWebRequest req = null;
            try
            {
                string encoding = "UTF-8";
                String url = WebConnect.getServerInfo().serverURL + "/vision/ExportServlet";

                // With the default size, chartId "c1" and index 0 the body ends
                // "&type=JPEG&width=-1&height=-1&chartClientId=c1&chartIndex=0".
                string param = "clientId=" + ClientId + "&type=JPEG" + "&width=" + width + "&height=" + height + "&chartClientId=" + chartId + "&chartIndex=" + index;
                byte[] postData = Encoding.GetEncoding(encoding).GetBytes(param);

                req = HttpWebRequestUtil.CreateWebRequest(WebConnect, url);
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                // ContentLength must equal the bytes actually written. It is taken from the
                // encoded postData, not from param.Length, so multi-byte UTF-8 characters are
                // counted correctly.
                req.ContentLength = postData.Length;
                Stream newStream = req.GetRequestStream();
                newStream.Write(postData, 0, postData.Length);
                newStream.Close();
                webResponse = req.GetResponse();
                Stream responseStream = webResponse.GetResponseStream();

                // The response is copied in 1024-byte chunks until Read returns 0 at end of
                // stream. Only count bytes are written each time, because a read may fill just
                // part of the buffer.
                byte[] bytes = new Byte[1024];
                while (true)
                {
                    int count = responseStream.Read(bytes, 0, bytes.Length);
                    if (count <= 0)
                    {
                        break;
                    }
                    binWriter.Write(bytes, 0, count);
                }
                binWriter.Flush();
                binWriter.Close();
            }
            catch (Exception)
            {
                binWriter.Close();
                File.Delete(savePath);
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the file handle and the HTTP connection are
                // released either way.
                binWriter.Close();
                if (webResponse != null)
                {
                    webResponse.Close();
                }
                if (req != null)
                {
                    req.Abort();
                }
            }

            return savePath;
        }


        /// <summary>
        /// 打开即席查询
        /// </summary>
        /// <param name="resId"></param>
        /// <returns></returns>
        public ClientReportView openQuery(string resId)
        {
            // The result is dereferenced at once, so a null view throws NullReferenceException
            // here. ClientId can only be set after the call, because it comes from the returned
            // view.
            _reportView = InvokeMethod<ClientReportView>("openQuery", new object[] { resId });
            ParameterPanelService.ParameterPanelId = _reportView.parameterPanelId;
            ResId = resId;
            ClientId = _reportView.clientId;
            return _reportView;
        }
        /// <summary>
        /// 报表ClientId
        /// </summary>
        public string ClientId
        {
            get { return _clientId; }
            protected set { _clientId = value; }
        }
        /// <summary>
        /// 关闭即席查询
        /// </summary>
        public void closeQuery()
        {
            // Closes by ClientId, so this must follow openQuery or the two-argument constructor.
            InvokeMethod("closeQuery", new object[] { ClientId});
        }
        /// <summary>
        /// 获取即席表格数据
        /// </summary>
        /// <param name="pageNum"></param>
        /// <returns></returns>
        public CellData[][] getRawReportData(int pageNum)
        {

            return InvokeMethod<CellData[][]>("getRawReportData", new object[] { ClientId, pageNum });
        }

        /// <summary>
        /// 设置一页显示的数据数量
        /// </summary>
        /// <param name="rowsPerPage"></param>
        /// <returns></returns>
        public bool setRowsPerPage(int rowsPerPage)
        {
            return InvokeMethod<bool>("setRowsPerPage", new object[] { ClientId, rowsPerPage });
        }

        /// <summary>
        /// 获取数据总数
        /// </summary>
        /// <returns></returns>
        public int getTotalRows()
        {

            return InvokeMethod<int>("getTotalRows", new object[] { ClientId });
        }

        /// <summary>
        /// 获取即席查询实例
        /// </summary>
        /// <param name="resId"></param>
        public override void OpenSession(string resId)
        {
            // These overrides let code holding a factory-built SessionService open and close this
            // report without knowing its concrete type.
            this.openQuery(resId);
        }


        /// <summary>
        /// 关闭
        /// </summary>
        public override void CloseSession()
        {
            this.closeQuery();
        }

        /// <summary>
        /// 获取业务图查询参数
        /// </summary>
        /// <param name="bizViewId"></param>
        /// <returns></returns>
        public List<Parameter> getBusinessViewParams(string bizViewId)
        {
            return InvokeMethod<List<Parameter>>("getBusinessViewParams", new object[] { bizViewId});
        }

        /// <summary>
        /// 获取数据及未来信息
        /// </summary>
        /// <param name="pageNum"></param>
        /// <returns>
        /// 包含两个对象：
        /// object1: CellData[][]实例，
        /// object2:Future[]实例
        /// </returns>
        public List<object> getReportDataWithFuture(int pageNum)
        {
            return InvokeMethod<List<object>>("getReportDataWithFuture", new object[] { ClientId, pageNum });
        }

        /// <summary>
        /// 获取即席查询所有图表
        /// </summary>
        /// <returns></returns>
        public IChartBO[] getCharts()
        {
            return InvokeMethod<IChartBO[]>("getCharts", new object[]{ClientId }) ;
        }

        /// <summary>
        /// 获取报表图库图标类型
        /// </summary>
        /// <returns> 为String数组，[0]为二维类型，[1]为三维类型，[2]为横向条形类型， [3] 为斜面类型</returns>
        public string[] getChartOptions() {
            return InvokeMethod<string[]>("getChartOptions", new object[] { ClientId });
        }

        /// <summary>
        /// 获取图表指定的原始SVG(一定要是已经加载到报表中的图表）
        /// </summary>
        /// <param name="chartId"></param>
        /// <param name="chartIndex"></param>
        /// <returns></returns>
        public String getSvg(String chartId, int chartIndex) {

            return InvokeMethod<String>("getSvg", new object[] { ClientId, chartId ,chartIndex});
        }

    }
}
