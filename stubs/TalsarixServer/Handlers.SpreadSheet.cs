// Stands in for the report server's SpreadSheetReportModuleService and its write-back import
// servlet (/vision/ssreportImportServlet): spreadsheet reports and templates saved by the add-in
// (kept in the working folder), opening and running them, dataset rows as CSV and write-back.
// Rows of a self query handed in are its view dataset's; the query's own filters and parameter
// definitions, made in the server's query page that the stand-in does not serve, are not applied.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace TalsarixServer
{
    partial class Server
    {
        void AddSpreadSheetServices()
        {
            const string S = "SpreadSheetReportModuleService";
            Add(S, "openQuery", c =>
            {
                JObject report = ReportNode(c, c.Str(0), false);
                List<JObject> ps = Params(c.Str(0)).ToList();
                JObject ds = Store.All.FirstOrDefault(d => d["params"] != null && ps.Any(p => d["params"].Contains(p)))
                    ?? new JObject { ["params"] = new JArray() };
                var panel = new Panel { Id = "PANEL_" + Guid.NewGuid().ToString("N"), Dataset = ds };
                c.Session.Panels[panel.Id] = panel;
                var q = new Query { Id = "SSR_" + Guid.NewGuid().ToString("N"), Kind = "SPREADSHEET", Node = report, Panel = panel };
                c.Session.Queries[q.Id] = q;
                var layout = new JArray((object)new JArray(ds["params"].Select(p => new JObject { ["id"] = p["id"], ["alias"] = p["alias"], ["name"] = p["name"], ["colspan"] = 1 })));
                return new JObject
                {
                    ["clientId"] = q.Id, ["parameterPanelId"] = panel.Id,
                    ["settings"] = new JObject { ["paramsLayout"] = layout.ToString(Newtonsoft.Json.Formatting.None) }.ToString(Newtonsoft.Json.Formatting.None),
                    ["outputParameters"] = new JArray(ds["params"].Select(p => new JObject { ["id"] = p["id"], ["alias"] = p["alias"],
                        ["value"] = p["defaultValue"] ?? "", ["displayValue"] = p["defaultValue"] ?? "" })),
                };
            });
            Add(S, "closeQuery", c => Close(c, c.Str(0)));
            Add(S, "closeQueryAnsy", c => Close(c, c.Str(0)));
            Add(S, "getSpreadSheetReport", c =>
            {
                JObject n = ReportNode(c, c.Str(0), false), content = (JObject)Store.Content((string)n["id"]).DeepClone();
                foreach (string key in new[] { "id", "name", "alias", "desc" }) content[key] = n[key];
                return content;
            });
            Add(S, "getReportDefinedXml", c => (string)Store.Content((string)ReportNode(c, c.Str(0), false)["id"])["define"] ?? "");
            Add(S, "createSpreadsheetReport", c => SaveReport(c, c.Str(0), c.Obj(1)));
            Add(S, "saveAsSpreadsheetReport", c => SaveReport(c, c.Str(0), c.Obj(1)));
            Add(S, "updateSpreadSheetReport", c => { JObject r = c.Obj(0); WriteReport(c, ReportNode(c, (string)r["id"], true), r); return null; });
            Add(S, "overwriteSpreadsheetReport", c => { WriteReport(c, ReportNode(c, c.Str(1), true), c.Obj(2)); return null; });
            Add(S, "getEChartsIds", c =>
            {
                JObject n = ReportNode(c, c.Str(0), false), ids = new JObject();
                JObject charts = null;
                try { charts = JObject.Parse((string)Store.Content((string)n["id"])["ECharts"] ?? "{}"); } catch (Exception) { }
                int sheet = 0;
                // The charts' options are keyed by sheet (in sheet order), then by picture index.
                foreach (JProperty s in charts?.Properties() ?? Enumerable.Empty<JProperty>())
                {
                    sheet++;
                    if (s.Value is JObject pics && pics.Count > 0)
                        ids[sheet.ToString()] = new JObject(pics.Properties().Select(p => new JProperty(p.Name, "ECH_" + n["id"] + "_" + sheet + "_" + p.Name)));
                }
                return ids;
            });
            Add(S, "exportToType", c =>
            {
                Query q = QueryOf(c, 0);
                if (c.Str(2) != "EXCEL" && c.Str(2) != "EXEC_EXCEL2007") throw new RmiException("Unsupported export type " + c.Str(2));
                foreach (JProperty p in c.Obj(1)?.Properties() ?? Enumerable.Empty<JProperty>())
                {
                    q.Panel.Values[p.Name] = (string)p.Value[0];
                    q.Panel.Displays[p.Name] = (string)p.Value[1];
                }
                string writeBack = Path.Combine(Store.WorkDir, "writeback", q.Node["id"] + ".bin");
                if (File.Exists(writeBack)) return new JObject { ["file"] = Convert.ToBase64String(File.ReadAllBytes(writeBack)), ["pageCount"] = 1, ["pageCountClosed"] = true };
                JObject saved = Store.Content((string)q.Node["id"]);
                int pages;
                byte[] book = Fill.Run(Store, Convert.FromBase64String((string)saved["template"] ?? ""), (string)saved["define"], q.Panel.Values, c.Int(3), out pages);
                return new JObject { ["file"] = Convert.ToBase64String(book), ["pageCount"] = pages, ["pageCountClosed"] = false };
            });
            Add(S, "getCSVData", c =>
            {
                // A self query handed in reads its view dataset, each of its fields that dataset's referenced field.
                JObject query = c.Arr(3).Cast<JObject>().FirstOrDefault(q => (string)q["id"] == c.Str(0));
                JObject ds = Store.Dataset(Store.Node(query == null ? c.Str(0) : (string)query["viewId"]));
                if (!Store.CanRead(c.User, ds)) throw new RmiException("Dataset " + c.Str(0) + " not found or not readable");
                var values = new Dictionary<string, string>();
                foreach (JObject v in c.Arr(2))
                {
                    JToken p = ds["params"].FirstOrDefault(x => new[] { x["id"], x["name"], x["alias"] }.Any(k => (string)k == (string)v["id"] || (string)k == (string)v["alias"]));
                    if (p != null) values[(string)p["id"]] = (string)v["value"];
                }
                var columns = c.Arr(1).Select(f => Store.Field(ds, Store.Referenced(c.Arr(3), (string)f["id"])) ?? Store.Field(ds, (string)f["name"]) ?? throw new RmiException("No field " + f["id"] + " in " + ds["alias"]))
                    .Select(f => (string)f["name"]).ToList();
                var rows = Store.Rows(ds, values);
                int max = c.Int(5, -1);
                // Rows are separated by "\n" with none after the last: the add-in's CSVHelper reads a trailing one as an empty row.
                return string.Join("\n", (max > 0 ? rows.Take(max) : rows).Select(r =>
                    string.Join(",", columns.Select(k => r[k].IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0 ? r[k] : "\"" + r[k].Replace("\"", "\"\"") + "\""))));
            });
            Add(S, "saveWriteBack", c =>
            {
                Query q = QueryOf(c, 0);
                string pending = Path.Combine(Store.WorkDir, "writeback", "pending", Path.GetFileName(c.Str(2) ?? "none") + ".bin");
                if (!File.Exists(pending)) throw new RmiException("No imported workbook " + c.Str(2));
                string target = Path.Combine(Store.WorkDir, "writeback", q.Node["id"] + ".bin");
                File.Delete(target);
                File.Move(pending, target);
                return null;
            });
            Add(S, "getSpreadSheetTemplate", c =>
            {
                JObject n = Store.Node(c.Str(0));
                if (!Store.CanRead(c.User, n) || (string)n["type"] != "SPREADSHEET_TEMPLATE") throw new RmiException("Template " + c.Str(0) + " not found");
                JObject saved = Store.Content((string)n["id"]);
                if (saved != null) return saved;
                return new JObject { ["id"] = n["id"], ["type"] = n["templateType"], ["thumb"] = Convert.ToBase64String(Images.Thumb((string)n["alias"])),
                    ["template"] = Convert.ToBase64String(File.ReadAllBytes(Path.Combine(Store.DataDir, (string)n["file"]))) };
            });
            Add(S, "createSpreadSheetTemplate", c =>
            {
                JObject category = Writable(c, c.Str(0)), tpl = c.Obj(1);
                int count = Store.Children((string)category["id"]).Count + 1;
                JObject n = Store.AddNode((string)category["id"], "SPREADSHEET_TEMPLATE", "template" + count, category["alias"] + " " + count, "", c.User);
                n["templateType"] = tpl["type"];
                Store.Save();
                tpl["id"] = n["id"];
                Store.SaveContent((string)n["id"], tpl);
                return null;
            });
            Add(S, "updateSpreadSheetTemplate", c =>
            {
                JObject tpl = c.Obj(0), n = Writable(c, (string)tpl["id"]);
                if ((string)n["type"] != "SPREADSHEET_TEMPLATE") throw new RmiException(n["alias"] + " is not a template");
                Store.SaveContent((string)n["id"], tpl);
                return null;
            });
            Add(S, "GetFileUploadConfigs", c => Store.System["uploadConfigs"].ToString(Newtonsoft.Json.Formatting.None));
            Add(S, "getAllAccessibleDataSource", c => Elements(c, Store.All.Where(n => (string)n["type"] == "DATASOURCE")));
            Add(S, "checkSubResourceUseParent", c =>
            {
                JObject n = Store.Node(c.Str(1));
                string define = n == null ? "" : (string)Store.Content((string)n["id"])?["define"] ?? "";
                return c.Str(0) != null && define.Contains(c.Str(0)) ? Readable(c, c.Str(1)) : null;
            });
            Add(S, "addSpreadsheetReportDesignerLog", c =>
            {
                lock (Log) Log.Add(string.Format("{0:s} {1} designer {2} report {3} temp {4}", DateTime.Now, c.User.name, c.Str(2), c.Str(0), c.Str(1)));
                return null;
            });
        }

        JObject ReportNode(Call c, string id, bool write)
        {
            JObject n = write ? Writable(c, id) : Store.Node(id);
            if (!Store.CanRead(c.User, n) || (string)n["type"] != "SPREADSHEET_REPORT" || Store.Content(id) == null)
                throw new RmiException("Spreadsheet report " + id + " not found");
            return n;
        }

        /// <summary>A new report in the folder; one of the same name there is overwritten (a replayed call lands on it too).</summary>
        string SaveReport(Call c, string folderId, JObject report)
        {
            JObject folder = Writable(c, Id(c, folderId));
            if (!((string)folder["type"]).EndsWith("_TREENODE") || (string)folder["type"] == "SYSTEM_TREENODE") throw new RmiException(folder["alias"] + " is not a folder");
            string name = (string)report["name"];
            if (string.IsNullOrEmpty(name)) throw new RmiException("A report needs a name");
            JObject n = Store.Children((string)folder["id"]).FirstOrDefault(x => (string)x["name"] == name && (string)x["type"] == "SPREADSHEET_REPORT")
                ?? Store.AddNode((string)folder["id"], "SPREADSHEET_REPORT", name, (string)report["alias"], (string)report["desc"], c.User);
            WriteReport(c, n, report);
            return (string)n["id"];
        }

        void WriteReport(Call c, JObject n, JObject report)
        {
            foreach (string key in new[] { "name", "alias", "desc" })
                if (!string.IsNullOrEmpty((string)report[key])) n[key] = report[key];
            Store.Save();
            var content = new JObject { ["template"] = report["template"], ["define"] = report["define"], ["ECharts"] = report["ECharts"] };
            Store.SaveContent((string)n["id"], content);
        }

        /// <summary>/vision/ssreportImportServlet: keeps the edited workbook of an open report until saveWriteBack takes it.</summary>
        string Import(List<Part> parts, Session session)
        {
            Func<string, string> reply = payload => "writeBackCallback(" + payload + ")";
            Func<string, Part> part = name => parts.FirstOrDefault(p => p.Name == name);
            Query q = null;
            string clientId = part("clientId") == null ? null : Encoding.UTF8.GetString(part("clientId").Data);
            if (session == null) return reply("null,Not logged in or the session has expired");
            lock (Store.Sync)
                if (clientId == null || !session.Queries.TryGetValue(clientId, out q) || q.Kind != "SPREADSHEET") return reply("null,No open report " + clientId);
            if ((string)Store.System["configs"]["SPREAD_SHEET_REPORT_ALLOW_WRITEBACK"] != "true") return reply("null,Write-back is not allowed");
            Part edited = part("importFile"), original = part("orgImportFile");
            if (edited == null || edited.Data.Length == 0) return reply("null,No workbook was sent");
            if (original != null && original.Data.SequenceEqual(edited.Data)) return reply("null,Nothing was changed");
            string token = Guid.NewGuid().ToString("N");
            string dir = Path.Combine(Store.WorkDir, "writeback", "pending");
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, token + ".bin"), edited.Data);
            return reply(token);
        }
    }
}
