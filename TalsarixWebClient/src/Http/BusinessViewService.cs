/*
 * Client for the server's "BusinessViewService". Each method makes one remote call through
 * ServiceBase.InvokeMethod. openBusinessView, createBusinessViewBO and
 * createBusinessViewBOFromBaseTable store the server's id for the view in _clientId.
 * closeBusinessView, getOutputParameters, getOutputFieldByID and getOutputFieldList send that id,
 * so one of those three calls must come first, unless the id was given to the constructor.
 * getOutputFieldListById sends only a dataset id and does not touch _clientId.
 */
using System;
using Newtonsoft.Json;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Forms;
using Newtonsoft.Json.Converters;
using Talsarix.WebClient.Util;
using Newtonsoft.Json.Linq;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// Result type of getOutputFieldByID, holding one output field of an open view.
    /// </summary>
    public class BusinessViewOutputFieldBO
    {
        /// <summary>
        /// 返回结果集的字段的id
        /// </summary>
        public string id;
        /// <summary>
        /// 返回结果集的字段的名称
        /// </summary>
        public string alias;
        /// <summary>
        /// 返回结果集的字段的描述
        /// </summary>
        public string desc;
        /// <summary>
        /// 返回结果集的字段的数据格式
        /// </summary>
        public string dataFormat;
        /// <summary>
        /// 返回结果集的字段的昵名
        /// </summary>
        public string name;
    }

    /// <summary>
    /// Element type of the arrays returned by getOutputFieldList and getOutputFieldListById.
    /// </summary>
    public class IField
    {
        public string id;
        public string name;
        public string alias;
        public string desc;
        public string dataFormat;
        public ValueType dataType;
    }
    /// <summary>
    /// BusinessViewService: 封装BI系统服务端BIZ分析服务接口的客户端类
    /// </summary>
    public class BusinessViewService : ServiceBase
    {
        /// <summary>
        /// ServiceName returns this value, and ServiceBase sends it with every call of this class.
        /// </summary>
        public static readonly string SERVICE_NAME = "BusinessViewService";
        public string _clientId;

        private string _resId;

        public override string ServiceName { get { return SERVICE_NAME; } }

        /// <summary>
        /// 资源id
        /// </summary>
        public string ResId { get { return _resId; } protected set { _resId = value; } }

        public BusinessViewService(WebConnect webConnect)
            : base(webConnect)
        {
        }

        /// <summary>
        /// Lets later calls address a view that is already open on the server without opening it
        /// again.
        /// </summary>
        public BusinessViewService(WebConnect webConnect, string clientId)
            : base(webConnect)
        {
            this._clientId = clientId;
        }
        /// <summary>
        /// 打开查询
        /// </summary>
        public object[] openBusinessView(string resId)
        {
            // The first element of the result becomes the client id. If it is not a string, `as`
            // yields null. ResId is set only after the call returns, so a failed call keeps the
            // earlier ResId.
            object[] ret = InvokeMethod<object[]>("openBusinessView", resId);
            this.ResId = resId;
            _clientId = ret[0] as string;
            return ret; ;
        }

        public void closeBusinessView()
        {
            // Sends the stored id but does not clear _clientId afterwards.
            InvokeMethod("closeBusinessView", _clientId);
        }

        /// <summary>
        /// 获取查询的输出参数
        /// </summary>
        public Parameter[] getOutputParameters()
        {
            return InvokeMethod<Parameter[]>("getOutputParameters", _clientId);
        }
        /// <summary>
        /// 根据字段id得到查询结果集的输出字段
        /// </summary>
        public BusinessViewOutputFieldBO getOutputFieldByID(string fieldId)
        {
            return InvokeMethod<BusinessViewOutputFieldBO>("getOutputFieldByID", _clientId, fieldId);
        }

        /// <summary>
        /// 得到结果集的所有输出字段
        /// </summary>
        /// <returns>字段数组</returns>
        public IField[] getOutputFieldList()
        {
            return InvokeMethod<IField[]>("getOutputFieldList", _clientId);
        }

        /// <summary>
        /// The output fields of the dataset dataSetId, without opening it.
        /// </summary>
        public IField[] getOutputFieldListById(string dataSetId)
        {
            return InvokeMethod<IField[]>("getOutputFieldListById", dataSetId);
        }

        /// <summary>
        /// Makes a temporary business view of the dataset; closeBusinessView removes it again.
        /// </summary>
        public BusinessViewBO createBusinessViewBO(string dataSetId)
        {
            BusinessViewBO bo = InvokeMethod<BusinessViewBO>("createBusinessViewBO", dataSetId);
            // The returned view's id replaces _clientId, so later calls address this temporary
            // view.
            _clientId = bo.id;
            return bo;
        }

        /// <summary>
        /// As createBusinessViewBO, from a base table or view.
        /// </summary>
        public BusinessViewBO createBusinessViewBOFromBaseTable(string tableId)
        {
            BusinessViewBO bo = InvokeMethod<BusinessViewBO>("createBusinessViewBOFromBaseTable", tableId);
            _clientId = bo.id;
            return bo;
        }
    }
}
