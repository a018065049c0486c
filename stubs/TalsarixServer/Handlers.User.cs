// Stands in for the report server's user, configuration and small helper services
// (UserManagerService, ConfigClientService, CommonService, SelfQueryService, ParamService,
// DPPortalService, AugmentedDataSetForVService, DataSourceService,
// SpreadsheetReportExtendOptionService). It never grants a licence: the account and licence
// answers carry the user's functions and an empty licence list.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TalsarixServer
{
    partial class Server
    {
        void AddUserServices()
        {
            const string U = "UserManagerService";
            Add(U, "login", c =>
            {
                User user = Store.Users.FirstOrDefault(u => u.name == c.Str(0) && u.password == c.Str(1));
                if (user == null) return false;
                if (c.Session != null) EndSession(c.Session);
                Store.Home(user);
                c.Session = NewSession(user, c.Response);
                return true;
            }, true);
            Add(U, "isLogged", c => c.Session != null, true);
            Add(U, "logout", c => { if (c.Session != null) EndSession(c.Session); return true; }, true);
            Add(U, "getCurrentUser", c => new JObject { ["id"] = c.User.name, ["name"] = c.User.name, ["alias"] = c.User.alias });
            Add(U, "getMyAccountInfo", c => Account(c.User));
            Add(U, "isNeedEnforceChangePassword", c => c.User.mustChangePassword);
            Add(U, "isCurUserFuncTypeAccessible", c => c.User.Has(c.Str(0)));
            Add(U, "getUnifiedPromptInfo", c => (string)Store.System["prompt"] ?? "");

            Add("ConfigClientService", "getSystemConfig", c =>
            {
                JToken v = Store.System["configs"][c.Str(0) ?? ""];
                return v == null ? null : new JObject { ["key"] = c.Str(0), ["value"] = v, ["longValue"] = v };
            });
            Add("CommonService", "getLicenseInfo", c => Account(c.User));
            Add("CommonService", "getSystemProperties", c =>
            {
                var props = (JArray)Store.System["properties"].DeepClone();
                props.Add(new JArray("server.users", Store.Users.Count));
                props.Add(new JArray("server.catalogNodes", Store.All.Count()));
                return props;
            });

            const string E = "SpreadsheetReportExtendOptionService";
            Add(E, "hasExtend", c => Store.System["extend"] != null);
            Add(E, "getHelpUrl", c => (string)Extend()["helpUrl"]);
            Add(E, "getContextMenuList", c => Extend()["contextMenus"]?[(string)Store.Node(c.Str(0))?["type"] ?? ""] ?? new JObject());
            Add(E, "getIsDefaultSelectSelf", c => (bool?)Extend()["defaultSelectSelf"] ?? false);

            Add("SelfQueryService", "getSelfQueryFunction", c => new JArray((Store.System["selfQueryFunctions"] ?? new JArray())
                .Where(f => f["function"] == null || c.User.Has((string)f["function"]))));
            Add("SelfQueryService", "getAugmentedParams", c => new JArray(Params(c.Str(0)).Select(p => Parameter(p, null, null))));
            Add("SelfQueryService", "refreshDefine", c =>
            {
                // Each field is read again from the query's dataset, found by the field it refers to.
                JObject query = c.Obj(0), ds = Store.Dataset(Store.Node((string)query["viewId"]));
                foreach (JObject f in query["fields"] ?? new JArray())
                {
                    string source = (string)f["referenceFieldId"] ?? (string)f["id"];
                    JObject n = ds == null ? null : Store.Field(ds, source.Substring(source.LastIndexOf('.') + 1));
                    if (n == null) throw new RmiException("Field " + source + " no longer exists");
                    f["alias"] = n["alias"];
                    f["dataType"] = n["dataType"];
                }
                return query;
            });
            Add("ParamService", "GetParamById", c =>
            {
                foreach (JObject ds in Store.All.Where(n => n["params"] != null))
                    foreach (JObject p in ds["params"])
                        if ((string)p["id"] == c.Str(0)) return Parameter(p, null, ds);
                return null;
            });
            Add("DPPortalService", "getParamCataolgInfoByReportId", c => new JArray(Params(c.Str(0)).Select(p =>
                new JObject { ["id"] = c.Str(0) + "&" + p["id"], ["name"] = p["name"], ["alias"] = p["alias"], ["desc"] = p["id"] })));
            Add("AugmentedDataSetForVService", "getDataSetFieldTreeNodeVOs", c => new JArray(Fields(c, 0).Select(f =>
                new JObject { ["id"] = f["id"], ["name"] = f["name"], ["alias"] = f["alias"], ["type"] = "FIELD", ["dataType"] = f["dataType"] })));
            Add("DataSourceService", "getFields", c => new JArray(Fields(c, 0)));
        }

        JObject Extend()
        {
            return (JObject)Store.System["extend"] ?? throw new RmiException("The server has no spreadsheet extension");
        }

        /// <summary>The user's account: functions, never a licence.</summary>
        static JObject Account(User u)
        {
            return new JObject
            {
                ["userName"] = u.name,
                ["alias"] = u.alias,
                ["functions"] = new JArray(u.functions.Select(f => new JObject { ["id"] = f, ["name"] = f, ["alias"] = f, ["desc"] = "", ["systemId"] = "Talsarix" })),
                ["licenses"] = new JArray(),
            };
        }

        /// <summary>The parameters of a report or dataset: its own dataset's, or those of every dataset a spreadsheet report's definition names.</summary>
        System.Collections.Generic.IEnumerable<JObject> Params(string resId)
        {
            JObject n = Store.Node(resId) ?? throw new RmiException("Resource " + resId + " not found");
            JObject ds = Store.Dataset(n);
            if (ds != null) return ds["params"].Cast<JObject>();
            string define = (string)Store.Content(resId)?["define"] ?? "";
            return Store.All.Where(d => d["params"] != null && define.Contains((string)d["id"])).SelectMany(d => d["params"].Cast<JObject>());
        }

        /// <summary>The fields of the dataset named by argument i, as {id,name,alias,dataType}.</summary>
        System.Collections.Generic.IEnumerable<JObject> Fields(Call c, int i)
        {
            JObject ds = Store.Dataset(Store.Node(c.Str(i))) ?? throw new RmiException("Dataset " + c.Str(i) + " not found");
            return ds["fields"].Cast<JObject>().Select(f => new JObject { ["id"] = Store.FieldIdPrefix(ds) + ds["id"] + "." + f["name"],
                ["name"] = f["name"], ["alias"] = f["alias"], ["desc"] = "", ["dataType"] = f["dataType"] });
        }
    }
}
