/*
 * Opens a server-side OLAP report session and runs follow-up calls against it. openOlapReport
 * fetches the query bean, then stores its client id and parameter panel id. The chart, query and
 * close methods send that client id back to the server. They read QueryBean, so openOlapReport (or
 * OpenSession) must run first or they throw NullReferenceException. getImage posts a form body to
 * an export servlet and streams the reply into a new local file. ExecuteQuery recomputes the
 * result's sizes from its axes and attaches one level description per row-axis member.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;
/// <summary>
/// Olap查询服务
/// </summary>
namespace Talsarix.WebClient.Http
{
	public class OlapQueryService : SessionService
	{
		/// <summary>
		/// 服务名称
		/// </summary>
		public static readonly string SERVICE_NAME = "OlapQueryService";
		/// <summary>
		/// 当前查询实体
		/// </summary>
		public OlapQueryBean QueryBean;
		/// <summary>
		/// Set only by openOlapReport or the ClientId setter, and read by getImage when it builds
		/// the export request.
		/// </summary>
		private string clientId;

        /// <summary>
		/// 服务名称
        /// </summary>
        public override string ServiceName { get { return SERVICE_NAME; } }

		/// <summary>
		/// 构造函数
		/// </summary>
		public OlapQueryService(WebConnect webConnect) : base(webConnect) { }

		/// <summary>
		/// 打开Olap报表
		/// </summary>
		/// <param name="resId">资源id</param>
		/// <returns>查询实体</returns>
		public OlapQueryBean openOlapReport(String resId)
		{
			//获取服务端查询实体
			QueryBean = RemoteInvoker.InvokeMethod<OlapQueryBean>(this.WebConnect, "OlapQueryClientService", "openOlapReport", new Object[] { resId });
			//设置参数服务中的控件面板id
			this.ParameterPanelService.ParameterPanelId = QueryBean.parameterPanelId;
			ResId = resId;
			// Kept apart from QueryBean so that getImage can read it through the ClientId
			// property.
			ClientId = QueryBean.clientId;
			return QueryBean;
		}

		/// <summary>
		/// 获取报表中的图形控件
		/// </summary>
		/// <returns>图形控件数组</returns>
		public IChartBO[] getCharts()
		{
			return InvokeMethod<IChartBO[]>("getCharts", new Object[] { QueryBean.clientId });
		}


		/// <summary>
		/// 获取图形控件图片
		/// </summary>
		/// <param name="chartId">图形控件id</param>
		/// <param name="index">序号</param>
		/// <param name="width">图片宽度</param>
		/// <param name="height">图片高度</param>
		/// <returns>图片本地路径</returns>
		public String getImage(String chartId, int index, int width = -1, int height = -1)
		{
			//生成图片流
			string path = DashboardService.getRandomPath();
			// CreateNew throws IOException if a file already exists at the random path, so no
			// existing file is overwritten.
			FileStream fs = new FileStream(path, System.IO.FileMode.CreateNew);
			BinaryWriter w = new BinaryWriter(fs);
			System.Net.WebResponse response = null;
			System.Net.HttpWebRequest request = null;
			try
			{
				String encoding = "UTF-8";
				String urlString = WebConnect.getServerInfo().serverURL + "/vision/OlapExportServlet";
				Guid g = System.Guid.NewGuid();
				String sGuid = g.ToString().Replace("-", string.Empty);
				// With the default sizes the body is, for example,
				// clientId=abc&type=JPEG&width=-1&height=-1&chartClientId=c1&chartIndex=0, so -1
				// is sent literally.
				String reqBody = "clientId=" + ClientId + "&type=JPEG&width=" + width + "&height=" + height + "&chartClientId=" + chartId + "&chartIndex=" + index;
				byte[] data = System.Text.Encoding.GetEncoding(encoding).GetBytes(reqBody);
				request = HttpWebRequestUtil.CreateWebRequest(this.WebConnect, urlString);
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				// Uses the length of the UTF-8 byte array, which differs from the string length
				// when the body holds non-ASCII characters.
				request.ContentLength = data.Length;
				System.IO.Stream stream = request.GetRequestStream();
				stream.Write(data, 0, data.Length);
				stream.Close();

				response = request.GetResponse();
				System.IO.Stream s = response.GetResponseStream();
				byte[] buffer = new byte[1024];
				while (true)
				{
					// Copies the reply in chunks of up to 1024 bytes; Read returns 0 only at end
					// of stream, which ends the loop.
					int temp = s.Read(buffer, 0, buffer.Length);
					if (temp <= 0) break;
					w.Write(buffer, 0, temp);
				}
				w.Flush();
				w.Close();

			}
			catch (Exception)
			{
				// On any failure the writer is closed and the partial file deleted before
				// rethrowing, so the caller never receives a path to an incomplete image.
				w.Close();
				File.Delete(path);
				throw;
			}
			finally
			{
				// Runs on success and failure alike, releasing the response and aborting the
				// request connection.
				if (response != null) response.Close();
				if (request != null) request.Abort();
			}
			return path;
		}

		/// <summary>
		/// 关闭查询
		/// </summary>
		public void closeQuery()
        {
            InvokeMethod("closeQuery", new Object[] { QueryBean.clientId });
		}

		/// <summary>
		/// 执行查询, 查询返回的是查询结果表的xml格式数据
		/// </summary>
		/// <exception cref="Exception">执行查询出错</exception>
		/// <returns>查询结果</returns>
		public IResult ExecuteQuery()
		{
            IResult result = InvokeMethod<IResult>("executeQuery", new Object[] { QueryBean.clientId });
            //_executeQuery方法返回的result.columnSize为度量值数量，这里改成查询结果集的真正的列数
            result.columnSize = result.axes[0].positions.Count;

            // Axis 1 holds the rows, so 12 row positions give rowCount = rowSize = 12.
            result.rowCount = result.rowSize = result.axes[1].positions.Count;

            List<LevelInfo> levelInfos = new List<LevelInfo>();
            // Levels are taken only from the first row position's members, one per member; with no
            // rows, levelInfos becomes an empty array.
            if (result.axes[1].positions.Count > 0)
                foreach(IMember member in result.axes[1].positions[0].members)
                {
                    //可能存在已经被删除不存在的维度名字
                    try
                    {
                        levelInfos.Add(getLevelInfoListByMemberName(member.uniqueName));
                    }
                    catch(Exception)
                    {
                        // The fallback uses the member caption as both alias and name, so a failed
                        // lookup leaves the list the same length as the members.
                        levelInfos.Add(new LevelInfo { alias = member.caption, desc = string.Empty, name = member.caption });
                    }
                }
            result.levelInfos = levelInfos.ToArray();
			return result;
		}
        /// <summary>
        /// 执行查询，返回的是TableResultBean的JSON格式数据
        /// </summary>
        /// <returns>包含TableResultBean的JObject对象</returns>
        public JObject executeQueryToTableBean ()
        {
            return InvokeMethod<JObject>("executeQueryToTableBean", new Object[] { QueryBean.clientId });
        }
        /// <summary>
        /// 根据维度id和成员的uniqueName获取层级信息列表
        /// </summary>
        /// <exception cref="Exception">获取层级信息列表出错</exception>
        /// <param name="hierId">维度Id</param>
        /// <param name="uniqueName">成员的uniqueName</param>
        /// <returns>串级信息列表</returns>
        public LevelInfo getLevelInfoListByHierarchyIdAndMemberName(String hierId, String uniqueName)
        {
            // Calls OlapMetadataService directly instead of this service's InvokeMethod and sends
            // no client id, so it does not need an open report.
            return RemoteInvoker.InvokeMethod<LevelInfo>(this.WebConnect, "OlapMetadataService", "getLevelInfoListByHierarchyIdAndMemberName", new Object[] { hierId, uniqueName});
        }

        /// <summary>
        /// 通过Cube id和维度名称获取Hierarchy对象
        /// </summary>
        /// <param name="cubeId">Cube id</param>
        /// <param name="hierName">维度名称</param>
        /// <returns>Hierarchy对象</returns>
        public JObject getHierarchyByCubeIdAndName(String cubeId, String hierName)
        {
            return RemoteInvoker.InvokeMethod<JObject>(this.WebConnect, "OlapMetadataService", "getHierarchyByCubeIdAndName", new Object[] { cubeId, hierName});
	    }

	    /// <summary>
		/// 根据度量值和成员的uniqueName获取层级信息列表
		/// </summary>
		/// <exception cref="Exception">获取层级信息列表出错</exception>
		/// <param name="uniqueName">度量值和成员的uniqueName</param>
		/// <returns>串级信息列表</returns>
		public LevelInfo getLevelInfoListByMemberName(String uniqueName)
		{
            // Sends QueryBean.cubeId with the name, so it fails if no report is open; ExecuteQuery
            // catches that failure.
            return RemoteInvoker.InvokeMethod<LevelInfo>(this.WebConnect, "OlapMetadataService", "getLevelInfoListByCubeAndMemberName", new Object[] { QueryBean.cubeId, uniqueName });
		}

		/// <summary>
		/// 创建报表会话
		/// </summary>
		/// <param name="resId">资源id</param>
		public override void OpenSession(String resId)
		{
			// Session opening is the same as opening the report, so all of openOlapReport's state
			// is set here.
			openOlapReport(resId);
		}

		/// <summary>
		/// 关闭报表会话
		/// </summary>
		public override void CloseSession()
		{
			closeQuery();
		}
		
		/// <summary>
		/// clientId
		/// </summary>
		public string ClientId { get => clientId; set => clientId = value; }
	}
}
