/*
 * Sends remote method calls to the server as HTTP POSTs and turns the JSON reply into typed
 * results, and also does plain GETs, downloads and multipart uploads. The public InvokeMethod
 * overloads pack their arguments into JSON array text. They pass it through a wrapper that calls
 * InvokeMethod_ and, on any exception, checks the login and calls again once. InvokeMethod_
 * returns the reply's "result" when "retCode" is "0" and otherwise throws RemoteInvokerException.
 * With EnableLog on, requests and replies are also broadcast as numbered UDP packets, which Decode
 * reads back. The timeouts, encoding and log flag are shared statics; the login flag and UDP
 * socket are per thread.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Net.Sockets;
using System.Text;
using System.Collections.Specialized;
using System.IO;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// RemoteInvoker exception class
    /// </summary>
    public class RemoteInvokerException : Exception
    {
        /// <summary>
        /// These fields are filled from the reply's "detail", "stackTrace" and "result" fields by
        /// InvokeMethod_, or with resource strings by CheckLogin. Message keeps the base default.
        /// </summary>
        private String mServerDetail = null;
        private String mServerStackTrace = null;
        private String mResult = null;

        public RemoteInvokerException() : base()
        { 
        }

        public String ServerDetail
        {
            get { return this.mServerDetail; }
            set { this.mServerDetail = value; }
        }

        public String ServerStackTrace
        {
            get { return this.mServerStackTrace ;}
            set { this.mServerStackTrace = value; }
        }

        public String Result
        {
            get { return this.mResult; }
            set { this.mResult = value; }
        }

    }

    /// <summary>
    /// UDP package decode result
    /// </summary>
    public class LogMessage
    {
        /// <summary>
        /// The fields follow the order in which Decode reads them from the 24-byte header. Data
        /// holds the payload bytes that follow the header.
        /// </summary>
        int _Length;
        int _Version;
        int _ThreadId;
        UInt32 _Seq;
        int _Count;
        int _PK;
        private byte[] _Data;
        public DateTime Time;

        public int Length { get { return _Length; } set { _Length = value; } }
        public int Version { get { return _Version; } set { _Version = value; } }
        public int ThreadId { get { return _ThreadId; } set { _ThreadId = value; } }
        public UInt32 Seq { get { return _Seq; } set { _Seq = value; } }
        public int Count { get { return _Count; } set { _Count = value; } }
        public int PK { get { return _PK; } set { _PK = value; } }
        public byte[] Data { get { return _Data; } set { _Data = value; } }
    }

    /// <summary>
    /// WebService remote call
    /// </summary>
    public class RemoteInvoker
    {
         /**
         * Encoding
         */
         public static String encode = "UTF-8";

         /// <summary>
        /// Whether calls on the current thread check the login; true on every thread until turned off on it
        /// </summary>
        [ThreadStaticAttribute]
        private static Boolean isCheckLoginOff;
        /// <summary>
        /// Stored negated so that the false default each thread sees for the [ThreadStatic] field
        /// means checking is on.
        /// </summary>
        internal static Boolean IsCheckLogin { get { return !isCheckLoginOff; } set { isCheckLoginOff = !value; } }

        /// <summary>
        /// timeout, the default is 180 seconds
        /// </summary>
        private static int timeOut = 180000;

        /// <summary>
        /// read/write timeout, the default is 0
        /// </summary>
        private static int readWriteTimeout = 0;

        /// <summary>
        /// [ThreadStatic] gives each thread its own socket, created on first use by the UdpClient
        /// property and never closed here.
        /// </summary>
        [ThreadStaticAttribute]
        private static UdpClient _udpClient;
        /// <summary>
        /// All log packets go to port 11001 on the loopback address, so only a listener on the same
        /// machine receives them.
        /// </summary>
        private static IPEndPoint LocalPoint = new IPEndPoint(IPAddress.Loopback, 11001);

        /// <summary>
        /// The largest payload per packet; each packet also carries the 24-byte header.
        /// </summary>
        private static int PackSize = 2048;
        /// <summary>
        /// Shared by all threads and advanced with Interlocked.Increment in BroadLog.
        /// </summary>
        private static long Seq = 0;
        /// <summary>
        /// When true, InvokeMethod_ sends each request and each reply through BroadLog.
        /// </summary>
        public static bool EnableLog = false;

        private static UdpClient UdpClient
        {
            get
            {
                if (_udpClient == null)
                {
                    _udpClient = new UdpClient();
                }
                return _udpClient;
            }
        }

        /// <summary>
        /// UDP package decode
        /// </summary>
        public static LogMessage Decode(byte[] receiveBytes)
        {
            // Reads the big-endian header BroadLog writes: length (2 bytes), version (1), thread
            // id (4), sequence (4), packet count (2) and packet number (2). Then come year (2);
            // month, day, hour, minute and second (1 each); and millisecond (2), for 24 bytes.
            int offset = 0;
            int len = (receiveBytes[offset++] << 8) + receiveBytes[offset++];
            // Rejects a packet whose stated length differs from the bytes received, or that has no
            // payload after the header.
            if (len != receiveBytes.Length || len <= 24) return null;

            try
            {
                LogMessage lm = new LogMessage();
                lm.Length = len;
                lm.Version = receiveBytes[offset++];
                lm.ThreadId = (receiveBytes[offset++] << 24) + (receiveBytes[offset++] << 16) + (receiveBytes[offset++] << 8) + receiveBytes[offset++];
                lm.Seq = (UInt32)((receiveBytes[offset++] << 24) + (receiveBytes[offset++] << 16) + (receiveBytes[offset++] << 8) + receiveBytes[offset++]);
                lm.Count = (receiveBytes[offset++] << 8) + receiveBytes[offset++];
                lm.PK = (receiveBytes[offset++] << 8) + receiveBytes[offset++];
                // A date field outside DateTime's ranges throws here. The catch below turns that
                // into null, as it does for any other failure inside the try.
                lm.Time = new DateTime(receiveBytes[offset++] * 256 + receiveBytes[offset++], receiveBytes[offset++], receiveBytes[offset++], receiveBytes[offset++], receiveBytes[offset++], receiveBytes[offset++], receiveBytes[offset++] * 256 + receiveBytes[offset++]);
                // Data gets every byte from offset 24 on; for a 1,000-byte packet that is 976
                // bytes.
                lm.Data = new byte[receiveBytes.Length - offset];
                int j = 0;
                for (; offset < receiveBytes.Length; offset++, j++) lm.Data[j] = receiveBytes[offset];
                return lm;
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Splits the UTF-8 bytes of message into payloads of at most PackSize bytes. Each payload
        /// goes out as one UDP datagram to LocalPoint, behind the same header. An empty message
        /// sends nothing.
        /// </summary>
        public static void BroadLog(String message, int version)
        {
            DateTime now = DateTime.Now;
            byte[] messageBytes = Encoding.UTF8.GetBytes(message);
            byte[] sendBytes = new byte[PackSize + 24];
            // One sequence number per message, shared by all of its packets; only its low 32 bits
            // are written.
            long j = Interlocked.Increment(ref Seq);
            // The packet count rounds up. A 5,000-byte message gives 5000 / 2048 = 2 with
            // remainder 904, so 3 packets of 2,048, 2,048 and 904 bytes.
            int count = messageBytes.Length / PackSize;
            if (messageBytes.Length % PackSize != 0) count++;
            int i = 0;
            // The length bytes here, and the packet number at offsets 13 and 14, start as zero and
            // are rewritten for each packet in the loop.
            sendBytes[i++] = 0;
            sendBytes[i++] = 0;
            sendBytes[i++] = (byte)version;
            int threadId = Thread.CurrentThread.ManagedThreadId;
            sendBytes[i++] = (byte)(threadId >> 24);
            sendBytes[i++] = (byte)((threadId >> 16) & 0xff);
            sendBytes[i++] = (byte)((threadId >> 8) & 0xff);
            sendBytes[i++] = (byte)(threadId & 0xff);
            sendBytes[i++] = (byte)(j >> 24);
            sendBytes[i++] = (byte)((j >> 16) & 0xff);
            sendBytes[i++] = (byte)((j >> 8) & 0xff);
            sendBytes[i++] = (byte)(j & 0xff);
            // The count and the packet number keep only their low 16 bits.
            sendBytes[i++] = (byte)((count >> 8) & 0xff);
            sendBytes[i++] = (byte)(count & 0xff);
            sendBytes[i++] = 0;
            sendBytes[i++] = 0;
            sendBytes[i++] = (byte)(now.Year >> 8);
            sendBytes[i++] = (byte)(now.Year & 0xff);
            sendBytes[i++] = (byte)now.Month;
            sendBytes[i++] = (byte)now.Day;
            sendBytes[i++] = (byte)now.Hour;
            sendBytes[i++] = (byte)now.Minute;
            sendBytes[i++] = (byte)now.Second;
            sendBytes[i++] = (byte)(now.Millisecond >> 8);
            sendBytes[i++] = (byte)(now.Millisecond & 0xff);
            // The header is built once and the buffer reused. Each pass overwrites only the packet
            // number and the length, then copies the next slice of the message after offset 24.
            for (int k = 0, pk = 1; k < messageBytes.Length; pk++)
            {
                sendBytes[13] = (byte)((pk >> 8) & 0xff);
                sendBytes[14] = (byte)(pk & 0xff);
                i = 0;
                for (; i < PackSize && k < messageBytes.Length; i++, k++)
                    sendBytes[24 + i] = messageBytes[k];
                // Length is header plus payload, e.g. 24 + 904 = 928 for the last packet above.
                // Only that many bytes are sent, so bytes left in the buffer from an earlier,
                // longer packet are not.
                int len = 24 + i;
                sendBytes[0] = (byte)(len >> 8);
                sendBytes[1] = (byte)(len & 0xff);
                UdpClient.Send(sendBytes, len, LocalPoint);
            }
        }


        /// <summary>
        ///  get or set timeout(timeout must > 0)
        /// </summary>
        public static int TimeOut
        {
            get
            {
                return timeOut;
            }
            set
            {
                // Zero or negative values are ignored, keeping the previous timeout.
                if (value > 0)
                {
                    timeOut = value;
                }
            }
        }

        /// <summary>
        ///  get or set readWriteTimeout(readWriteTimeout must > 0)
        /// </summary>
        public static int ReadWriteTimeout
        {
            get
            {
                return readWriteTimeout;
            }
            set
            {
                // As with TimeOut, non-positive values are ignored, so once set above 0 the value
                // cannot return to 0. At 0, InvokeMethod_ leaves the request's own read/write
                // timeout alone.
                if (value > 0)
                {
                    readWriteTimeout = value;
                }
            }
        }

        public static void setEncode(String settingEncode)
        {
            // Nothing is checked here. A name that Encoding.GetEncoding does not know fails only
            // when a body or reply is next encoded or decoded with it.
            encode = settingEncode;
        }

        private static void CheckLogin(WebConnect conn)
        {
            // Skipped when the current thread has turned checks off through IsCheckLogin.
            // Otherwise a false answer from the connection's CheckLogin(false) becomes a
            // RemoteInvokerException carrying the login-error resource strings.
            if (!IsCheckLogin) return;
            if (!conn.CheckLogin(false)) 
                throw new RemoteInvokerException(){
                     ServerDetail = Resource.RemoteInvoker_UserError,
                     ServerStackTrace = Resource.RemoteInvoker_LoginError
                };
         }

        public static Object InvokeMethod(WebConnect conn, String serviceName, String methodName, JArray paramArray)
        {
            // The JArray overloads send paramArray as its JSON text. The params overloads below
            // first copy each argument, in order, into a new JArray.
            return InvokeMethod<Object>(conn, conn.getServerInfo().serverURL, serviceName, methodName, paramArray + "");
        }

        public static T InvokeMethod<T>(WebConnect conn, String serviceName, String methodName, JArray paramArray)
        {
            return InvokeMethod<T>(conn, conn.getServerInfo().serverURL, serviceName, methodName, paramArray + "");
        }

        public static Object InvokeMethod(WebConnect conn, String serviceName, String methodName, params object[] methodParams)
        {
            // Arguments keep their order, so ("p1", 2) reaches the server as a two-element JSON
            // array; no arguments at all become "[]".
            JArray paramArray = new JArray();
            for (int i = 0; i < methodParams.Length; i++)
            {
                paramArray.Add(methodParams[i]);
            }
            return InvokeMethod<Object>(conn, conn.getServerInfo().serverURL, serviceName, methodName, paramArray + "");
        }

        public static T InvokeMethod<T>(WebConnect conn, String serviceName, String methodName, params object[] methodParams)
        {
            JArray paramArray = new JArray();
            for (int i = 0; i < methodParams.Length; i++)
            {
                paramArray.Add(methodParams[i]);
            }
            return InvokeMethod<T>(conn, conn.getServerInfo().serverURL, serviceName, methodName, paramArray + "");
        }

        /// <summary>
        /// Any exception from the first call leads to a login check and one identical second call:
        /// a network failure, an unparsable reply or a non-zero retCode alike. Exceptions from the
        /// check or the second call reach the caller, and the request can reach the server twice.
        /// </summary>
        private static T InvokeMethod<T>(WebConnect conn, String serviceUrl, String serviceName, String methodName, String paramInfo)
        {
            try
            {
                return InvokeMethod_<T>(conn.CookieContainer, serviceUrl, serviceName, methodName, paramInfo, conn.PluginType);
            }
            catch (Exception)
            {
                CheckLogin(conn);
                return InvokeMethod_<T>(conn.CookieContainer, serviceUrl, serviceName, methodName, paramInfo, conn.PluginType);
            }
        }
        
                
        /// <summary>
        /// Posts className, methodName and params to serviceUrl + "/vision/RMIServlet" with the
        /// given cookies. It reads the whole reply as UTF-8 JSON and maps it to T or to an
        /// exception.
        /// </summary>
        private static T InvokeMethod_<T>(CookieContainer cookieContainer, String serviceUrl, String serviceName, String methodName, String paramInfo,string pluginType)
        {
        WebResponse response = null;
        HttpWebRequest httpWebRequest = null;
            // The request is logged before anything is sent, so it appears in the log even when
            // sending fails.
            if (EnableLog)
            {
                JObject log = new JObject();
                log.Add("Type", "Request");
                JObject content = new JObject();
                content.Add("serviceName", serviceName);
                content.Add("methodName", methodName);
                content.Add("paramInfo", paramInfo);
                log.Add("Content", content);
                BroadLog(log.ToString(), 1);
            }

            try
            {
            #region
                byte[] bf = Encoding.GetEncoding(encode).GetBytes(paramInfo);

                string s = Encoding.Default.GetString(bf);

                string url = serviceUrl + "/vision/RMIServlet";
                byte[] paramData = null;
                httpWebRequest = HttpWebRequestUtil.CreateWebRequest(cookieContainer, url);
                // Only the params value is URL-encoded; the service and method names go in
                // unchanged. The whole string is then turned into bytes with the configured
                // encoding.
                String paramStr = "className=" + serviceName + "&methodName=" + methodName
                       + "&params=" + System.Web.HttpUtility.UrlEncode(paramInfo);
                paramData = System.Text.Encoding.GetEncoding(encode).GetBytes(paramStr);
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";

                // A body over 500,000 bytes is rebuilt as multipart/form-data with the same three
                // fields as UTF-8 parts, and the params text is not URL-encoded. The closing
                // boundary follows the parts, and the content type is switched to match.
                if (paramData.Length > 500000)
                {
                    MemoryStream encodedStuff = new MemoryStream();
                    // The boundary is built from the current tick count in hex, so it differs from
                    // call to call.
                    string contentBoundary = "---------------" + DateTime.Now.Ticks.ToString("x");
                    byte[] _boundaryBytes = System.Text.Encoding.ASCII.GetBytes("--" + contentBoundary + "\r\n");
                    byte[] _trailerBytes = System.Text.Encoding.ASCII.GetBytes("--" + contentBoundary + "--\r\n");

                    httpWebRequest.ContentType = "multipart/form-data; boundary=" + contentBoundary;
                    String headerTemplate = "--" + contentBoundary + "\r\nContent-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
                    String formitem = string.Format(headerTemplate, "className", serviceName);
                    byte[] formitembytes = Encoding.UTF8.GetBytes(formitem);
                    encodedStuff.Write(formitembytes, 0, formitembytes.Length);

                    formitem = string.Format(headerTemplate, "methodName", methodName);
                    formitembytes = Encoding.UTF8.GetBytes(formitem);
                    encodedStuff.Write(formitembytes, 0, formitembytes.Length);

                    formitem = string.Format(headerTemplate, "params", paramInfo);
                    formitembytes = Encoding.UTF8.GetBytes(formitem);
                    encodedStuff.Write(formitembytes, 0, formitembytes.Length);
                    
                    encodedStuff.Write(_trailerBytes, 0, _trailerBytes.Length);

                    paramData = encodedStuff.ToArray();
                }

                // The plugin type is appended, after a semicolon, to whatever user agent the
                // request already has.
                httpWebRequest.UserAgent = httpWebRequest.UserAgent + ";"+pluginType;

                // The overall timeout is applied only to bodies under 1,024 bytes; larger ones
                // keep the timeout the request was created with.
                if (TimeOut > 0 && paramData.Length < 1024)
                    httpWebRequest.Timeout = TimeOut;

                if (ReadWriteTimeout > 0)
                    httpWebRequest.ReadWriteTimeout = ReadWriteTimeout;

                httpWebRequest.Method = "POST";
                // ContentLength has to be set before GetRequestStream and matches the bytes
                // written next.
                httpWebRequest.ContentLength = paramData.Length;
                Stream newStream = httpWebRequest.GetRequestStream();
                newStream.Write(paramData, 0, paramData.Length);
                newStream.Close();

                response = httpWebRequest.GetResponse();
                Stream inStream = response.GetResponseStream();

                BufferedStream bufferedStream = new BufferedStream(inStream);
                int readSize = 0;
                // The reply is read to its end in 20 KB chunks and decoded as a whole. A reply
                // that is not JSON object text throws at JObject.Parse, which the generic wrapper
                // then retries.
                byte[] buf = new byte[20480];
                List<byte> allBytes = new List<byte>();
                while ( (readSize = bufferedStream.Read(buf, 0, buf.Length)) > 0)
                {
                    for (int i = 0; i < readSize; i++)
                        allBytes.Add(buf[i]);
                }

                String result = Encoding.UTF8.GetString(allBytes.ToArray(),0,allBytes.Count);
                JObject resultJson = JObject.Parse(result);

                if (EnableLog)
                {
                    try
                    {
                        JObject log = new JObject();
                        log.Add("Type", "Response");
                        log.Add("Content", resultJson);
                        BroadLog(log.ToString(), 1);
                    }
                    catch (Exception)
                    {
                        // If building the log object fails, the raw reply text is spliced into a
                        // JSON-like string instead.
                        String logStr = "{\"Type\":\"Response\",\"Content\"," + result + "}";
                        BroadLog(logStr, 1);
                    }
                }

                // A retCode of "0" means success. A missing "result" then gives default(T), e.g.
                // false for Boolean or null for arrays and objects; otherwise Json.NET converts
                // it. Any other retCode, or none at all, throws with the server's stackTrace,
                // detail and result.
                if (resultJson.Value<String>("retCode") == "0")
                {
                    JToken token = resultJson.GetValue("result");
                    if (token == null) 
                        return default(T);
                    return resultJson.GetValue("result").ToObject<T>();
                }
                else
                {
                    throw new RemoteInvokerException()
                    {
                        ServerStackTrace = resultJson.Value<String>("stackTrace"),
                        ServerDetail = resultJson.Value<String>("detail"),
                        Result = resultJson.Value<String>("result")
                    };
                }
            #endregion
            }

            finally
            {
                // Runs on success and on every exception: it closes the reply and aborts the
                // request so that its connection is released.
                if (response != null)
                {
                    response.Close();
                }

                if (httpWebRequest != null)
                {
                    httpWebRequest.Abort();
                }
            }
        }

        private static object InvokeMethod(CookieContainer cookieContainer, String serviceUrl, String serviceName, String methodName, String paramInfo, string pluginType)
        {
            return InvokeMethod_<object>(cookieContainer,serviceUrl, serviceName, methodName, paramInfo, pluginType);
        }

        /// <summary>
        /// Calls InvokeMethod_ directly, without the login check and second attempt of the generic
        /// path, and returns the result untyped.
        /// </summary>
        public static object InvokeMethodOld(CookieContainer cookieContainer, String serviceUrl, String serviceName, String methodName, String paramInfo, string pluginType)
        {
            return InvokeMethod_<object>(cookieContainer, serviceUrl, serviceName, methodName, paramInfo, pluginType);
        }

        public static string UrlEncode(string str, Encoding e)
        {
            // Encodes str with e, percent-encodes the bytes and returns them as ASCII text; a null
            // str gives null.
            if (str == null)
            {
                return null;
            }
            //字符串使用指定的编码格式进行 URL 编码。
            return Encoding.ASCII.GetString(UrlEncodeToBytes(str, e));
        }

        public static byte[] UrlEncodeToBytes(string str, Encoding e)
        {
            if (str == null)
            {
                return null;
            }

            //把字符串以指定的编码格式编码为一个字节流。
            byte[] bytes = e.GetBytes(str);
            // alwaysCreateReturnValue is false, so the encoder may return the very array it was
            // given.
            return UrlEncodeBytesToBytesInternal(bytes, 0, bytes.Length, false);
        }

        private static byte[] UrlEncodeBytesToBytesInternal(byte[] bytes, int offset, int count, bool alwaysCreateReturnValue)
        {

            // A first pass sizes the output. Spaces each become one '+', and every other byte that
            // IsSafe rejects grows by two into "%xy", so the output length is count + 2 ×
            // unsafeCount.
            int spaceCount = 0;//空格个数
            int unsafeCount = 0;//UrlEncoding后会增加的量

            for (int i = 0; i < count; i++)
            {
                char ch = (char)bytes[offset + i];
                if (ch == ' ')
                {
                    spaceCount++;
                }
                else if (!IsSafe(ch))
                {
                    unsafeCount++;
                }
            }
            // With no space, no rejected byte and alwaysCreateReturnValue false, the input array
            // itself is returned, not a copy; an empty input takes this path.
            if ((!alwaysCreateReturnValue && (spaceCount == 0)) && (unsafeCount == 0))
            {
                return bytes;
            }
            byte[] buffer = new byte[count + (unsafeCount * 2)];
            int position = 0;
            for (int j = 0; j < count; j++)
            {
                byte value = bytes[offset + j];
                char ch2 = (char)value;
                if (IsSafe(ch2))
                {
                    buffer[position++] = value;
                }
                else if (ch2 == ' ')
                {
                    buffer[position++] = 0x2b;
                }
                else
                {
                    // Writes '%' and then the two hex digits of the byte, e.g. 0x2F becomes "%2f".
                    buffer[position++] = 0x25;
                    buffer[position++] = (byte)IntToHex((value >> 4) & 15);
                    buffer[position++] = (byte)IntToHex(value & 15);
                }
            }
            return buffer;
        }




        internal static bool IsSafe(char c)
        {
                return false;
        }

        internal static char IntToHex(int n)
        {
            // Maps 0–9 to '0'–'9' and 10–15 to lowercase 'a'–'f'. Both callers mask with 15, so no
            // other value arrives.
            if (n <= 9)
            {
                return (char)(n + 0x30);
            }
            return (char)((n - 10) + 0x61);
        }

        public static void HttpGet(CookieContainer cookieContainer, String requestUrl, String method)
        {
            WebResponse response = null;
            try
            {
                HttpWebRequest httpWebRequest = HttpWebRequestUtil.CreateWebRequest(cookieContainer, requestUrl);
                // Sends the request with the given method and discards the reply body; GetResponse
                // throws for an error status.
                httpWebRequest.Method = method;
                response = httpWebRequest.GetResponse();
                httpWebRequest.Abort();
            }
            finally
            {
                // The empty catch keeps a failing Close, including one on a response still null
                // because GetResponse threw, from replacing the request's own exception.
                try
                {
                    response.Close();
                }
                catch
                {
                }
            }
        }

        public static void InvokeBIOfficeDownload(CookieContainer cookieContainer, String requestUrl, String method, Stream stream)
        {
            WebResponse response = null;
            try
            {
                HttpWebRequest httpWebRequest = HttpWebRequestUtil.CreateWebRequest(cookieContainer, requestUrl);
                httpWebRequest.Method = method;
                response = httpWebRequest.GetResponse();
                // The reply body is copied into stream, which the caller owns; it is not flushed,
                // rewound or closed here.
                CopyStream(response.GetResponseStream(), stream);
                httpWebRequest.Abort();
            }
            finally
            {
                try
                {
                    response.Close();
                }
                catch
                {
                }
            }
        }

        
        /// <summary>
        /// 获得BO的资源
        /// </summary>
        /// <param name="resourceUrl">资源Url</param>
        /// <param name="outputStream">资源输出流</param>
        public static void getBOFResource(String resourceUrl, Stream outputStream,CookieContainer cookieContainer=null)
        {
        WebResponse response = null;
            try
            {
                HttpWebRequest webRequest = HttpWebRequestUtil.CreateWebRequest(resourceUrl);
                // A given cookieContainer replaces the container the request was created with;
                // without one the request keeps its own.
                if (cookieContainer != null)
                    webRequest.CookieContainer = cookieContainer;
                webRequest.Method = "GET";
                response = webRequest.GetResponse();

                Stream inputStream = response.GetResponseStream();

                CopyStream(inputStream, outputStream);
                webRequest.Abort();
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
        }
        
        public static void CopyStream(Stream input, Stream output)
        {
            // Copies in 32 KB chunks from the streams' current positions until Read returns 0,
            // leaving both streams open and not rewound.
            byte[] buffer = new byte[32768];
            while (true)
            {
                int i = input.Read(buffer, 0, buffer.Length);
                if (i <= 0)
                    break;

                output.Write(buffer, 0, i);
            }
        }

        /// <summary>
        /// 图像增强功能post服务端
        /// </summary>
        /// <param name="cookieContainer">登录用户的cookie</param>
        /// <param name="serviceUrl">获得图片Url</param>
        /// <param name="fileKeyName">图片的名字</param>
        /// <param name="fileName">文件名</param>
        /// <param name="fileStream">文件流</param>
        /// <param name="nameValues">参数集合</param>
        public static string postMultipartData(CookieContainer cookieContainer, String serviceUrl, String fileKeyName, String fileName, Stream fileStream, NameValueCollection nameValues)
        {
            String retString;
            // The whole body is built in memory first so that ContentLength is known. It holds the
            // opening boundary, the file part header and file bytes, one part per name/value pair,
            // and the closing boundary.
            Stream formDataStream = new System.IO.MemoryStream();

            HttpWebRequest requestPost = HttpWebRequestUtil.CreateWebRequest(cookieContainer, serviceUrl);
       
            System.Text.Encoding code = System.Text.Encoding.GetEncoding(encode);
            string boundary = "---------------" + DateTime.Now.Ticks.ToString("x");
            byte[] boundaryBytes = System.Text.Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
            byte[] trailerBytes = System.Text.Encoding.ASCII.GetBytes("--" + boundary + "--\r\n");

            requestPost.Method = "POST";
            requestPost.ContentType = "multipart/form-data; boundary="+boundary;
          
            String formdataTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n";
               
            string header = String.Format(formdataTemplate, fileKeyName, fileName);

            // Part headers and field values use the configured encoding; boundary lines use ASCII.
            byte[] headerBytes = code.GetBytes(header);

            formDataStream.Write(boundaryBytes, 0, boundaryBytes.Length);
            formDataStream.Write(headerBytes, 0, headerBytes.Length);

            byte[] buffer = new byte[1024];
            int bytesRead = 0;
            // fileStream is read from its current position to its end and is not closed.
            while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                formDataStream.Write(buffer, 0, bytesRead);
            }
            String formdataTemplate2 = "--" + boundary
                   + "\r\nContent-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
            
            int count = 0;
            String formitem;
            byte[] formitembytes;
            for (;count < nameValues.Keys.Count; count++)
            {
                String key = nameValues.Keys.Get(count);
                // The NameValueCollection indexer joins several values under one key with commas,
                // so each key becomes a single part.
                formitem = String.Format(formdataTemplate2, key, nameValues[key]);
                //第一个参数前面要加换行符否则会漏掉第一个参数
                if(count==0){
                     formitem = "\r\n" + formitem;
                }
                formitembytes = code.GetBytes(formitem);
                formDataStream.Write(formitembytes, 0, formitembytes.Length);
            }

            formDataStream.Write(trailerBytes, 0, trailerBytes.Length);

            //POST提交设置
            requestPost.ContentLength = formDataStream.Length;
            Stream requestStream = requestPost.GetRequestStream();

            // The memory stream is rewound before being copied out. One Read gets it all because a
            // MemoryStream holds its whole length in memory.
            formDataStream.Position = 0;
            byte[] tempBuffer = new byte[formDataStream.Length];
            formDataStream.Read(tempBuffer, 0, tempBuffer.Length);
            formDataStream.Close();

            //将表单数据写入到POST提交数据流中
            requestStream.Write(tempBuffer, 0, tempBuffer.Length);
            requestStream.Close();

            //发送数据，并获取返回值
            HttpWebResponse response = (HttpWebResponse)requestPost.GetResponse();
            // The reply is decoded with the same configured encoding as the request.
            System.Text.Encoding responseEncoding = System.Text.Encoding.GetEncoding(encode);
            StreamReader sr = new StreamReader(response.GetResponseStream(), responseEncoding);
            try
            {
                retString = sr.ReadToEnd();
            }
            finally
            {
                if (sr != null)
                    sr.Dispose();
            }
            response.Close();
            requestPost.Abort();

            return retString;
        }

        /// <summary>
        /// 多文件post服务端: one file part per stream (field name and file name at the same index),
        /// then the name/value fields, in the layout of the single-file overload above.
        /// </summary>
        public static string postMultipartData(CookieContainer cookieContainer, String serviceUrl, List<String> fileKeyNames, List<String> fileNames, List<Stream> fileStreams, NameValueCollection nameValues)
        {
            // fileKeyNames and fileNames are indexed by position in fileStreams. Each needs at
            // least as many entries, or the loop throws ArgumentOutOfRangeException.
            HttpWebRequest requestPost = HttpWebRequestUtil.CreateWebRequest(cookieContainer, serviceUrl);
            System.Text.Encoding code = System.Text.Encoding.GetEncoding(encode);
            string boundary = "---------------" + DateTime.Now.Ticks.ToString("x");
            requestPost.Method = "POST";
            requestPost.ContentType = "multipart/form-data; boundary=" + boundary;

            MemoryStream formDataStream = new MemoryStream();
            String formdataTemplate = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n";
            for (int i = 0; i < fileStreams.Count; i++)
            {
                byte[] headerBytes = code.GetBytes(String.Format(formdataTemplate, fileKeyNames[i], fileNames[i]));
                formDataStream.Write(headerBytes, 0, headerBytes.Length);
                CopyStream(fileStreams[i], formDataStream);
                // Ends the file bytes, so the next boundary starts on its own line.
                formDataStream.Write(new byte[] { 13, 10 }, 0, 2);
            }
            String formdataTemplate2 = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
            // AllKeys yields each key once; several values under one key arrive comma-joined
            // through the indexer.
            foreach (String key in nameValues.AllKeys)
            {
                byte[] formitembytes = code.GetBytes(String.Format(formdataTemplate2, key, nameValues[key]));
                formDataStream.Write(formitembytes, 0, formitembytes.Length);
            }
            byte[] trailerBytes = System.Text.Encoding.ASCII.GetBytes("--" + boundary + "--\r\n");
            formDataStream.Write(trailerBytes, 0, trailerBytes.Length);

            byte[] body = formDataStream.ToArray();
            requestPost.ContentLength = body.Length;
            // The using blocks close the request stream, reply and reader even when reading fails;
            // the file streams stay open.
            using (Stream requestStream = requestPost.GetRequestStream())
            {
                requestStream.Write(body, 0, body.Length);
            }

            using (HttpWebResponse response = (HttpWebResponse)requestPost.GetResponse())
            using (StreamReader sr = new StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding(encode)))
            {
                return sr.ReadToEnd();
            }
        }
    }

}
