// Stands in for the report server's query services: ParameterPanelService, ClientReportService,
// CombinedQueryService, OlapQueryClientService / OlapQueryService / OlapMetadataService,
// BusinessViewService, InsightService, DashboardService and ManageReportService. Each opened
// query lives in the caller's session and reads the rows of its dataset, filtered by the values
// set on its parameter panel.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TalsarixServer
{
    /// <summary>The parameter values of one opened query.</summary>
    class Panel
    {
        public string Id;
        public JObject Dataset;
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        public readonly Dictionary<string, string> Displays = new Dictionary<string, string>();
    }

    /// <summary>An opened report, business view, combined query or OLAP report.</summary>
    class Query
    {
        public string Id, Kind;
        public JObject Node, Dataset;
        public List<string> Columns;
        public Panel Panel;
        public int RowsPerPage = 20;
        public string Linked, BizView;
    }

    partial class Server
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        void AddQueryServices()
        {
            const string P = "ParameterPanelService";
            Add(P, "getParameterPanel", c =>
            {
                Panel panel = PanelOf(c);
                var ps = new JObject();
                foreach (JObject p in panel.Dataset["params"]) ps[(string)p["id"]] = Parameter(p, panel, panel.Dataset);
                return new JObject { ["id"] = panel.Id, ["params"] = ps };
            });
            Add(P, "setParamValue", c =>
            {
                Panel panel = PanelOf(c);
                string id = (string)ParamOf(panel, c.Str(1))["id"];
                panel.Values[id] = c.Str(2);
                panel.Displays[id] = c.Str(3) ?? c.Str(2);
                return true;
            });
            Add(P, "getParamDefaultValue", c => { JObject p = ParamOf(PanelOf(c), c.Str(1)); return new[] { (string)p["defaultValue"] ?? "", (string)p["defaultValue"] ?? "" }; });
            Add(P, "getOlapParamDefaultValue", c => { JObject p = ParamOf(PanelOf(c), c.Str(1)); return new[] { new[] { (string)p["defaultValue"] ?? "", (string)p["defaultValue"] ?? "" } }; });
            Add(P, "getParamStandbyValue", c => Pairs(StandBy(PanelOf(c), c.Str(1))));
            Add(P, "getParamRootValue", c => Pairs(StandBy(PanelOf(c), c.Str(1))));
            Add(P, "getParamTreeStandByValue", c => Pairs(StandBy(PanelOf(c), c.Str(1))));
            Add(P, "searchTreeParamValueByKeyword", c => Pairs(StandBy(PanelOf(c), c.Str(1)).Where(v => v.IndexOf(c.Str(3) ?? "", StringComparison.OrdinalIgnoreCase) >= 0)));
            Add(P, "getParamChildValue", c =>
            {
                Panel panel = PanelOf(c);
                string field = (string)ParamOf(panel, c.Str(1))["field"];
                return Pairs(Store.Rows(panel.Dataset).Where(r => r.ContainsKey(c.Str(2)) && r[c.Str(2)] == c.Str(3)).Select(r => r[field]).Distinct());
            });
            Add(P, "getRelatedOutputParameterIdList", c =>
            {
                Panel panel = PanelOf(c);
                ParamOf(panel, c.Str(1));
                // Every parameter filters the stand-by values of the others.
                return panel.Dataset["params"].Select(p => (string)p["id"]).Where(id => id != c.Str(1)).ToArray();
            });
            Func<Call, object> members = c =>
            {
                Panel panel = PanelOf(c);
                string field = (string)ParamOf(panel, c.Str(1))["field"];
                return StandBy(panel, c.Str(1)).Skip(c.Int(4)).Take(c.Int(5, int.MaxValue)).Select(v => new[] { "[" + field + "].[" + v + "]", v }).ToArray();
            };
            Add(P, "getOlapParamMemberChildren", members);
            Add(P, "getOlapParamLevelMembers", members);

            const string R = "ClientReportService";
            Add(R, "openQuery", c => ReportView(c, Open(c, "REPORT", c.Str(0), null)));
            Add(R, "closeQuery", c => Close(c, c.Str(0)));
            Add(R, "getRawReportData", c => Page(QueryOf(c, 0), c.Int(1)));
            Add(R, "getReportDataWithFuture", c => new JArray(Page(QueryOf(c, 0), c.Int(1)), new JArray()));
            Add(R, "setRowsPerPage", c => { Query q = QueryOf(c, 0); q.RowsPerPage = Math.Max(1, c.Int(1)); return true; });
            Add(R, "getTotalRows", c => { Query q = QueryOf(c, 0); return Store.Rows(q.Dataset, q.Panel.Values).Count; });
            Add(R, "getBusinessViewParams", c => new JArray(Params(c.Str(0)).Select(p => Parameter(p, null, null))));
            Add(R, "getCharts", c => Charts(QueryOf(c, 0)));
            Add(R, "getChartOptions", c => Store.System["chartOptions"]);
            Add(R, "getSvg", c => Images.Svg(Bars(QueryOf(c, 0))));

            const string Q = "CombinedQueryService";
            Add(Q, "openCombinedQuery", c =>
            {
                Query cq = Open(c, "COMBINED_QUERY", c.Str(0), null);
                Query bv = Open(c, "BUSINESS_VIEW", (string)cq.Dataset["id"], cq.Panel);
                cq.BizView = bv.Id;
                return new JArray(cq.Id, cq.Dataset["id"], cq.Node["alias"], cq.Panel.Id, new JArray(cq.Columns), c.Str(1), cq.Node["desc"] ?? "", cq.Node["id"], bv.Id);
            });
            Add(Q, "createSimpleReport", c =>
            {
                Query cq = QueryOf(c, 0);
                Query report = Open(c, "REPORT", (string)cq.Node["id"], cq.Panel);
                return ReportView(c, report);
            });
            Add(Q, "setSimpleReportClientId", c => { Query cq = QueryOf(c, 0); cq.Linked = QueryOf(c, 1).Id; return null; });
            Add(Q, "initFromBizViewEx", c =>
            {
                Query cq = QueryOf(c, 0), report = QueryOf(c, 1);
                if (c.Str(2) != (string)cq.Dataset["id"]) throw new RmiException("Business view " + c.Str(2) + " is not the one of " + cq.Node["alias"]);
                report.Columns = new List<string>(cq.Columns);
                return null;
            });
            Add(Q, "closeCombinedQuery", c =>
            {
                Query cq = QueryOf(c, 0);
                foreach (string id in new[] { cq.Linked, cq.BizView, cq.Id }) if (id != null) c.Session.Queries.Remove(id);
                return null;
            });

            Add("OlapQueryClientService", "openOlapReport", c =>
            {
                Query q = Open(c, "OLAP", c.Str(0), null);
                if (q.Node["cube"] == null) throw new RmiException(q.Node["alias"] + " is not an OLAP report");
                return new JObject { ["clientId"] = q.Id, ["cubeId"] = q.Node["cube"]["id"], ["parameterPanelId"] = q.Panel.Id };
            });
            const string O = "OlapQueryService";
            Add(O, "executeQuery", c => Olap(QueryOf(c, 0)));
            Add(O, "executeQueryToTableBean", c =>
            {
                JObject r = Olap(QueryOf(c, 0));
                var cols = r["axes"][0]["positions"].Select(p => p["members"][0]["caption"]).ToList();
                var rows = r["axes"][1]["positions"].Select((p, i) => new JArray(new JToken[] { p["members"][0]["caption"] }
                    .Concat(cols.Select((x, j) => r["cells"][i * cols.Count + j]["value"]))));
                return new JObject { ["heads"] = new JArray(new JToken[] { QueryOf(c, 0).Node["cube"]["rows"] }.Concat(cols)), ["rows"] = new JArray(rows) };
            });
            Add(O, "getCharts", c => Charts(QueryOf(c, 0)));
            Add(O, "closeQuery", c => Close(c, c.Str(0)));
            const string M = "OlapMetadataService";
            Add(M, "getLevelInfoListByCubeAndMemberName", c => LevelInfo(Cube(c.Str(0)), c.Str(1)));
            Add(M, "getLevelInfoListByHierarchyIdAndMemberName", c => LevelInfo(Store.All.FirstOrDefault(n => n["cube"] != null && Hierarchies(n).Contains(c.Str(0))), c.Str(1)));
            Add(M, "getHierarchyByCubeIdAndName", c =>
            {
                JObject node = Cube(c.Str(0));
                string name = c.Str(1).Trim('[', ']');
                if (!Hierarchies(node).Contains("[" + name + "]")) throw new RmiException("No hierarchy " + name + " in cube " + c.Str(0));
                JObject f = Store.Field(Store.Dataset(node), name);
                return new JObject { ["uniqueName"] = "[" + name + "]", ["name"] = name, ["caption"] = f["alias"],
                    ["levels"] = new JArray(new JObject { ["uniqueName"] = "[" + name + "].[" + name + "]", ["name"] = name, ["caption"] = f["alias"], ["depth"] = 1 }) };
            });

            const string B = "BusinessViewService";
            Add(B, "openBusinessView", c => { Query q = Open(c, "BUSINESS_VIEW", c.Str(0), null); return new JArray(q.Id, q.Node["alias"], q.Panel.Id); });
            Add(B, "closeBusinessView", c => Close(c, c.Str(0)));
            Add(B, "getOutputParameters", c => { Query q = QueryOf(c, 0); return new JArray(q.Dataset["params"].Select(p => Parameter((JObject)p, q.Panel, q.Dataset))); });
            Add(B, "getOutputFieldList", c => new JArray(QueryFields(QueryOf(c, 0))));
            Add(B, "getOutputFieldByID", c => QueryFields(QueryOf(c, 0)).FirstOrDefault(f => (string)f["id"] == c.Str(1) || (string)f["name"] == c.Str(1)));
            Add(B, "getOutputFieldListById", c => new JArray(Fields(c, 0)));
            Func<Call, object> bo = c =>
            {
                JObject ds = Store.Dataset(Store.Node(c.Str(0))) ?? throw new RmiException("Dataset " + c.Str(0) + " not found");
                return new JObject { ["id"] = ds["id"], ["name"] = ds["name"], ["alias"] = ds["alias"], ["desc"] = ds["desc"] ?? "", ["fields"] = new JArray(Fields(c, 0)) };
            };
            Add(B, "createBusinessViewBO", bo);
            Add(B, "createBusinessViewBOFromBaseTable", bo);

            Add("InsightService", "openQuery", c =>
            {
                Query q = Open(c, "INSIGHT", c.Str(0), null);
                return new JObject { ["clientId"] = q.Id, ["paramPanelId"] = q.Panel.Id, ["originalBusinessViewId"] = q.Dataset["id"], ["fieldList"] = new JArray(QueryFields(q)) };
            });
            Add("InsightService", "closeQuery", c => Close(c, c.Str(0)));
            foreach (string s in new[] { "DashboardService", "ManageReportService" })
            {
                Add(s, "openQuery", c => { Query q = Open(c, s, c.Str(0), null); return new JObject { ["clientId"] = q.Id, ["parameterPanelId"] = q.Panel.Id }; });
                Add(s, "closeQuery", c => Close(c, c.Str(0)));
            }
        }

        // ---- opened queries ----

        Query Open(Call c, string kind, string resId, Panel panel)
        {
            JObject node = Store.Node(resId);
            if (!Store.CanRead(c.User, node)) throw new RmiException("Resource " + resId + " not found or not readable");
            JObject ds = Store.Dataset(node) ?? throw new RmiException(node["alias"] + " reads no dataset");
            if (panel == null)
            {
                panel = new Panel { Id = "PANEL_" + Guid.NewGuid().ToString("N"), Dataset = ds };
                foreach (JObject p in ds["params"]) if (p["defaultValue"] != null) panel.Values[(string)p["id"]] = panel.Displays[(string)p["id"]] = (string)p["defaultValue"];
                c.Session.Panels[panel.Id] = panel;
            }
            var q = new Query
            {
                Id = kind + "_" + Guid.NewGuid().ToString("N"), Kind = kind, Node = node, Dataset = ds, Panel = panel,
                Columns = (node["columns"] ?? new JArray(ds["fields"].Select(f => f["name"]))).Values<string>().ToList(),
                RowsPerPage = (int?)node["rowsPerPage"] ?? 20,
            };
            c.Session.Queries[q.Id] = q;
            return q;
        }

        static object Close(Call c, string id)
        {
            Query q;
            if (id != null && c.Session.Queries.TryGetValue(id, out q))
            {
                c.Session.Queries.Remove(id);
                if (!c.Session.Queries.Values.Any(x => x.Panel == q.Panel)) c.Session.Panels.Remove(q.Panel.Id);
            }
            return null;
        }

        static Query QueryOf(Call c, int i)
        {
            Query q;
            if (c.Str(i) == null || !c.Session.Queries.TryGetValue(c.Str(i), out q)) throw new RmiException("No open query " + c.Str(i));
            return q;
        }

        static Panel PanelOf(Call c)
        {
            Panel p;
            if (c.Str(0) == null || !c.Session.Panels.TryGetValue(c.Str(0), out p)) throw new RmiException("No parameter panel " + c.Str(0));
            return p;
        }

        static JObject ParamOf(Panel panel, string id)
        {
            return panel.Dataset["params"].Cast<JObject>().FirstOrDefault(p => (string)p["id"] == id || (string)p["name"] == id)
                ?? throw new RmiException("No parameter " + id);
        }

        /// <summary>The values a parameter may take: its field's values among the rows the other parameters leave.</summary>
        List<string> StandBy(Panel panel, string paramId)
        {
            JObject p = ParamOf(panel, paramId);
            var others = panel.Values.Where(v => v.Key != (string)p["id"]).ToDictionary(v => v.Key, v => v.Value);
            return Store.Rows(panel.Dataset, others).Select(r => r[(string)p["field"]]).Distinct().ToList();
        }

        static string[][] Pairs(IEnumerable<string> values) { return values.Select(v => new[] { v, v }).ToArray(); }

        /// <summary>A parameter as the client's Parameter, with the panel's current value when given.</summary>
        JObject Parameter(JObject p, Panel panel, JObject ds)
        {
            string id = (string)p["id"], value = null, display = null;
            if (panel != null) { panel.Values.TryGetValue(id, out value); panel.Displays.TryGetValue(id, out display); }
            return new JObject
            {
                ["id"] = id, ["name"] = p["name"], ["alias"] = p["alias"], ["desc"] = p["desc"] ?? "",
                ["value"] = value, ["displayValue"] = display, ["defaultValue"] = p["defaultValue"] ?? "",
                ["standByValue"] = panel == null ? null : string.Join(",", StandBy(panel, id)),
                ["componentType"] = p["componentType"] ?? "COMBOBOX", ["componentDefine"] = p["componentDefine"] ?? "{}", ["paramType"] = "OLTP", ["standByType"] = "SQL",
                ["display"] = true, ["multSelect"] = false, ["manual"] = false, ["checkDescendents"] = false,
                ["type"] = "PARAM", ["dataSource"] = ds?["id"],
            };
        }

        IEnumerable<JObject> QueryFields(Query q)
        {
            return q.Columns.Select(name => Store.Field(q.Dataset, name)).Select(f => new JObject { ["id"] = Store.FieldIdPrefix(q.Dataset) + q.Dataset["id"] + "." + f["name"],
                ["name"] = f["name"], ["alias"] = f["alias"], ["desc"] = "", ["dataType"] = f["dataType"] });
        }

        JObject ReportView(Call c, Query q)
        {
            return new JObject
            {
                ["clientId"] = q.Id, ["parameterPanelId"] = q.Panel.Id, ["rowsPerPage"] = q.RowsPerPage,
                ["hasValidCustomOrderRule"] = false, ["isEnabledCache"] = false, ["parameterPanelDisable"] = false, ["retrieveCountSettingValue"] = 0,
                ["reportBean"] = new JObject { ["id"] = q.Node["id"], ["name"] = q.Node["name"], ["alias"] = q.Node["alias"],
                    ["businessViewId"] = q.Dataset["id"], ["fields"] = new JArray(QueryFields(q)) },
            };
        }

        /// <summary>One page (from 1) of the query's rows as CellData.</summary>
        JArray Page(Query q, int page)
        {
            var rows = Store.Rows(q.Dataset, q.Panel.Values).Skip((Math.Max(1, page) - 1) * q.RowsPerPage).Take(q.RowsPerPage);
            return new JArray(rows.Select(r => new JArray(q.Columns.Select(name => Cell(r[name], (string)Store.Field(q.Dataset, name)["dataType"])))));
        }

        static JObject Cell(string text, string type)
        {
            var cell = new JObject { ["type"] = type, ["displayValue"] = text, ["null"] = text.Length == 0 };
            if (type == "DOUBLE") cell["value"] = cell["doubleValue"] = double.Parse(text, Inv);
            else if (type == "INTEGER") cell["value"] = cell["intValue"] = int.Parse(text, Inv);
            else cell["value"] = cell["stringValue"] = text;
            return cell;
        }

        // ---- charts: the first text column against the sum of the first number column ----

        List<KeyValuePair<string, double>> Bars(Query q)
        {
            if (q.Kind == "OLAP")
            {
                JObject cube = (JObject)q.Node["cube"];
                return Store.Rows(q.Dataset, q.Panel.Values).GroupBy(r => r[(string)cube["rows"]])
                    .Select(g => new KeyValuePair<string, double>(g.Key, g.Sum(r => double.Parse(r[(string)cube["measure"]], Inv)))).ToList();
            }
            string cat = q.Columns.FirstOrDefault(n => (string)Store.Field(q.Dataset, n)["dataType"] == "STRING");
            string val = q.Columns.FirstOrDefault(n => (string)Store.Field(q.Dataset, n)["dataType"] != "STRING");
            if (cat == null || val == null) return new List<KeyValuePair<string, double>>();
            return Store.Rows(q.Dataset, q.Panel.Values).GroupBy(r => r[cat])
                .Select(g => new KeyValuePair<string, double>(g.Key, g.Sum(r => double.Parse(r[val], Inv)))).ToList();
        }

        JArray Charts(Query q)
        {
            var bars = Bars(q);
            if (bars.Count == 0) return new JArray();
            return new JArray(new JObject
            {
                ["clientId"] = q.Id,
                ["chartDefine"] = new JObject { ["id"] = "CHART_" + q.Node["id"], ["chartType"] = "COLUMN", ["resId"] = q.Node["id"] },
                ["chartData"] = new JObject { ["columnsCount"] = 2, ["rowsCount"] = bars.Count,
                    ["data"] = new JArray(bars.Select(b => new JArray(b.Key, b.Value))) },
            });
        }

        // ---- OLAP: rows and columns are two fields of the dataset, cells the sum of the measure ----

        JObject Cube(string cubeId)
        {
            return Store.All.FirstOrDefault(n => (string)n["cube"]?["id"] == cubeId) ?? throw new RmiException("No cube " + cubeId);
        }

        static string[] Hierarchies(JObject node) { return new[] { "[" + node["cube"]["rows"] + "]", "[" + node["cube"]["columns"] + "]" }; }

        JObject LevelInfo(JObject node, string member)
        {
            if (node == null || member == null) throw new RmiException("No such cube");
            string hier = member.Substring(0, member.IndexOf(']') + 1);
            if (!Hierarchies(node).Contains(hier)) throw new RmiException("Member " + member + " is not in the cube");
            JObject f = Store.Field(Store.Dataset(node), hier.Trim('[', ']'));
            return new JObject { ["name"] = f["name"], ["alias"] = f["alias"], ["desc"] = f["desc"] ?? "" };
        }

        JObject Olap(Query q)
        {
            JObject cube = (JObject)q.Node["cube"];
            string rowField = (string)cube["rows"], colField = (string)cube["columns"], measure = (string)cube["measure"];
            var rows = Store.Rows(q.Dataset, q.Panel.Values);
            var rowKeys = rows.Select(r => r[rowField]).Distinct().ToList();
            var colKeys = rows.Select(r => r[colField]).Distinct().ToList();
            Func<string, string, JObject> position = (field, key) => new JObject { ["members"] = new JArray(new JObject
            {
                ["caption"] = key, ["uniqueName"] = "[" + field + "].[" + key + "]", ["parentUniqueName"] = "[" + field + "]",
                ["level"] = new JObject { ["depth"] = 1, ["uniqueName"] = "[" + field + "].[" + field + "]", ["hierarchyName"] = field,
                    ["hierarchy"] = new JObject { ["hierarchyUniqueName"] = "[" + field + "]", ["hierarchyCaption"] = Store.Field(q.Dataset, field)["alias"],
                        ["dimensionCaption"] = Store.Field(q.Dataset, field)["alias"] } },
            }) };
            var cells = new JArray();
            foreach (string rk in rowKeys)
                foreach (string ck in colKeys)
                {
                    var hits = rows.Where(r => r[rowField] == rk && r[colField] == ck).ToList();
                    double sum = hits.Sum(r => double.Parse(r[measure], Inv));
                    cells.Add(new JObject { ["value"] = hits.Count == 0 ? null : (JToken)sum,
                        ["formattedValue"] = hits.Count == 0 ? "" : sum.ToString("#,##0.##", Inv), ["rowsPosition"] = position(rowField, rk) });
                }
            return new JObject
            {
                ["axes"] = new JArray(new JObject { ["positions"] = new JArray(colKeys.Select(k => position(colField, k))) },
                                      new JObject { ["positions"] = new JArray(rowKeys.Select(k => position(rowField, k))) }),
                ["cells"] = cells, ["columnSize"] = colKeys.Count, ["rowSize"] = rowKeys.Count, ["rowCount"] = rowKeys.Count,
            };
        }
    }
}
