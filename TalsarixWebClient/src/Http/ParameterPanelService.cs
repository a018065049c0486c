/*
 * Wraps the server's parameter-panel calls: each parameter method sends one remote call under
 * SERVICE_NAME through RemoteInvoker, with ParameterPanelId as the first argument. The panel id
 * comes from one of two sources. The first constructor is given it directly. Otherwise a
 * SessionService is supplied, through the second constructor or BuildService, and openQuery reads
 * the id from the opened session. On that second path ParameterPanelId stays null until openQuery
 * has run, and closeQuery ends the session. openQuery and closeQuery need Serivce, which only the
 * SessionService constructor sets.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Talsarix.WebClient.Http
{
    
    public class ParameterPanelService
    {
        /// <summary>
        /// Sent as the className of every remote call made by InvokeMethod.
        /// </summary>
        public static readonly String SERVICE_NAME = "ParameterPanelService";
        protected WebConnect WebConnect;
        private SessionService _Serivce;
        private String _ParameterPanelId;
        public SessionService Serivce
        {
            get { return this._Serivce; }
            protected set { this._Serivce = value; }
        }

        /// <summary>
        /// Sets the connection and panel id directly and leaves Serivce null, so openQuery and
        /// closeQuery cannot be used on an instance built this way.
        /// </summary>
        public ParameterPanelService(String parameterPanelId, WebConnect webConnect)
        {
            this.WebConnect = webConnect;
            this.ParameterPanelId = parameterPanelId;
        }

        /// <summary>
        /// Takes its connection from the session; the panel id is filled in later by openQuery.
        /// </summary>
        public ParameterPanelService(SessionService serv)
        {
            this.Serivce = serv;
            this.WebConnect = Serivce.WebConnect;
        }

        /// <summary>
        /// Chooses the session implementation for the catalog element type through
        /// SessionServiceFactory, then wraps it with the session constructor.
        /// </summary>
        public static ParameterPanelService BuildService(CatalogElementType type, WebConnect webConnect)
        {
            ParameterPanelService service = new ParameterPanelService(SessionServiceFactory.BuildService(type, webConnect));
            return service;
        }

        public void openQuery(String resId)
        {
            // The session must be open, and for a combined query its simple report created, before
            // the panel id is read below.
            this.Serivce.OpenSession(resId);
            //自助分析创建一个simpleReport
            if (this.Serivce is CombinedQueryService)
                (this.Serivce as CombinedQueryService).createSimpleReport();
            // Copies the id from the ParameterPanelService exposed by the opened session, so later
            // calls on this instance address that panel.
            this.ParameterPanelId = this.Serivce.ParameterPanelService.ParameterPanelId;
        }

        public void closeQuery()
        {
            this.Serivce.CloseSession();
        }

        /// <summary>
        /// The arguments go to the server as a JSON array in the order given. The call goes through
        /// RemoteInvoker's login check and single retry. A reply without a result gives default(T).
        /// </summary>
        public T InvokeMethod<T>(String methodName, params object[] args)
        {
            return RemoteInvoker.InvokeMethod<T>(this.WebConnect, SERVICE_NAME, methodName, args);
        }

        public String ParameterPanelId
        {
            get { return this._ParameterPanelId; }
            set { this._ParameterPanelId = value; }
        }


        /// <summary>
        /// 设置参数值
        /// 参数1：参数对象Id
        /// 参数2：参数值
        /// 参数3：参数显示参数值
        /// </summary>
        public Boolean setParamValue(String paramId,String paramValue, String paramDisplayValue)
        {
            // Returns false when the server sends back no result.
            return this.InvokeMethod<Boolean>("setParamValue", this.ParameterPanelId, paramId, paramValue, paramDisplayValue);
        }

        /// <summary>
        /// 获取级联父参数子节点值
        /// 参数1：参数对象Id
        /// 参数2：级联参数过滤字段
        /// 参数3：级联参数父节点值
        /// 返回：[][]
        /// </summary>
        public String[][] getParamChildValue(String paramId,String parentField,String parentId)
        {
            return this.InvokeMethod<String[][]>("getParamChildValue",this.ParameterPanelId, paramId, parentField, parentId);
        }

        /// <summary>
        /// 获取参数默认值
        /// 参数1：参数对象Id
        /// 返回：[]
        /// </summary>
        public String[] getParamDefaultValue(String paramId)
        {
            return this.InvokeMethod<String[]>("getParamDefaultValue", this.ParameterPanelId, paramId);
        }

        /// <summary>
        /// 获取级联参数根节点数据
        /// 参数1：参数对象Id
        /// 返回：[][]
        /// </summary>
        public String[][] getParamRootValue(String paramId)
        {
            return this.InvokeMethod<String[][]>("getParamRootValue", this.ParameterPanelId, paramId);
        }

        /// <summary>
        /// 获取备选对象值
        /// 参数1：参数对象Id
        /// 返回：[][]
        /// </summary>
        public String[][] getParamStandbyValue(String paramId)
        {
            return this.InvokeMethod<String[][]>("getParamStandbyValue", this.ParameterPanelId, paramId);
        }

        /// <summary>
        /// 获取和指定参数相关的输出参数Id列表
        /// 参数1：参数对象Id
        /// 返回：[]
        /// </summary>
        public String[] getRelatedOutputParameterIdList(String paramId)
        {
            return this.InvokeMethod<String[]>("getRelatedOutputParameterIdList", this.ParameterPanelId, paramId);
        }


        /// <summary>
        /// 获取树型参数备选项
        /// 参数1：参数对象Id
        /// 返回：[][]
        /// </summary>
        public String[][] getParamTreeStandByValue(String paramId)
        {
            return this.InvokeMethod<String[][]>("getParamTreeStandByValue", this.ParameterPanelId, paramId);
        }

        /// <summary>
        /// One shared empty array, returned to every caller whose panel reply is missing.
        /// </summary>
        private static readonly Parameter[] EmptyParamList = new Parameter[0];

        /// <summary>
        /// 获取参数对象列表
        /// 返回：Parameter[]
        /// </summary>
        public Parameter[] getParameterList()
        {
            // The server method is getParameterPanel. A null result, which is what a reply without
            // "result" turns into, gives the shared empty array.
            JObject resultObj = this.InvokeMethod<JObject>("getParameterPanel", this.ParameterPanelId);
            if (resultObj == null) return EmptyParamList;
            List<Parameter> list = new List<Parameter>();

            JObject paramsObj = resultObj.Value<JObject>("params");
            // Walks the property values of the "params" object in reply order. Each value must be
            // a JSON object and is converted to a Parameter by Json.NET.
            foreach (JObject json in paramsObj.Values())
            {
                Parameter param = json.ToObject<Parameter>();
                list.Add(param);
            }
            return list.ToArray();
        }

        /// <summary>
        /// 获取多维参数的默认值
        /// 参数1：参数对象Id
        /// 返回：[][]
        /// </summary>
          public String[][] getOlapParamDefaultValue(String paramId)
        {
            return this.InvokeMethod<String[][]>("getOlapParamDefaultValue", this.ParameterPanelId, paramId);
        }

        /// <summary>
        /// 获取多维参数的指定父对象的子对象的列表
        /// </summary>
          public String[][] getOlapParamMemberChildren(String paramId, String hierarchyId, String memberName,Int32 from,Int32 count)
        {
            // The two Int32 values travel as JSON numbers after the member name, in the order
            // given.
            return this.InvokeMethod<String[][]>("getOlapParamMemberChildren", ParameterPanelId, paramId, hierarchyId, memberName, from, count);
        }

          public String[][] getOlapParamLevelMembers(String paramId, String hierarchyId, String memberName, Int32 from, Int32 count)
          {
              return this.InvokeMethod<String[][]>("getOlapParamLevelMembers", ParameterPanelId, paramId, hierarchyId, memberName, from, count);
          }

          public String[][] searchTreeParamValueByKeyword(String paramId, String parentField, String keyword)
          {
              return this.InvokeMethod<String[][]>("searchTreeParamValueByKeyword", ParameterPanelId, paramId, parentField,keyword);
          }
    }
}
