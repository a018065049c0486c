// Stands in for the report server's CatalogService: browsing, searching and editing the catalog
// tree of the store, within what the logged-in user may read or write.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalsarixServer
{
    partial class Server
    {
        void AddCatalogService()
        {
            const string C = "CatalogService";
            Add(C, "getRootElements", c => Elements(c, Store.All.Where(n => n["pid"] == null || n["pid"].Type == JTokenType.Null)
                .OrderBy(n => (int?)n["order"] ?? 0)));
            Add(C, "getChildElements", c => Elements(c, Store.Children(Id(c, 0))));
            Add(C, "getChildElementsFilterFolder", c =>
            {
                string[] types = c.Arr(2).Values<string>().ToArray();
                return Elements(c, Store.Children(Id(c, 0)).Where(n => types.Contains((string)n["type"]) || Holds(c.User, n, types)));
            });
            Add(C, "getCatalogElementById", c =>
            {
                JObject e = Readable(c, Id(c, 0));
                // Asked by that name, the user's own folder says so in its type.
                if (e != null && c.Str(0) == "CURRENT_USER_HOME") e["type"] = "CURRENT_USER_HOME";
                return e;
            });
            Add(C, "getCatalogElementByIdIgnorePurview", c => Store.Element(Store.Node(Id(c, 0))));
            Add(C, "getParentCatalogElement", c => { JObject n = Store.Node(Id(c, 0)); return n == null ? null : Readable(c, (string)n["pid"]); });
            Add(C, "getCatalogElementPath", c => PathElements(c, Id(c, 0)));
            Add(C, "getCatalogElementFullPath", c => { JArray p = PathElements(c, Id(c, 0)); return p == null ? null : "/" + string.Join("/", p.Select(e => (string)e["alias"])); });
            Add(C, "getCatalogElementInfos", c => new JArray(c.Arr(0).Values<string>().Select(id =>
            {
                JObject e = Readable(c, Id(c, id));
                return new JObject { ["element"] = e, ["children"] = e == null ? new JArray() : Elements(c, Store.Children((string)e["id"])) };
            })));
            Add(C, "isCatalogElementAccessible", c =>
            {
                JObject n = Store.Node(Id(c, 0));
                return c.Str(1) == "WRITE" ? Store.CanWrite(c.User, n) : Store.CanRead(c.User, n);
            });
            Add(C, "getTree", c => Elements(c, Store.All));
            Add(C, "getNodesAndParent", c => Search(c, null));
            Add(C, "getNodesAndParentEx", c => Search(c, null));
            Add(C, "getNodesAndParentExAfterFilter", c => Search(c, c.Arr(3).Values<string>().ToArray()));
            Add(C, "getNodesAndParentExAfterFilterAccessible", c => Search(c, c.Arg(3) == null ? null : c.Arr(3).Values<string>().ToArray()));
            Add(C, "createFolder", c =>
            {
                JObject parent = Writable(c, Id(c, 0));
                string type = c.Args.Count > 4 ? c.Str(4) : ((string)parent["type"]).EndsWith("_TREENODE") && (string)parent["type"] != "SYSTEM_TREENODE" ? (string)parent["type"] : "DEFAULT_TREENODE";
                // A replayed call finds the folder it made the first time.
                JObject n = Store.Children((string)parent["id"]).FirstOrDefault(x => (string)x["name"] == c.Str(1) && (string)x["type"] == type);
                if (n == null)
                {
                    n = Store.AddNode((string)parent["id"], type, c.Str(1), c.Str(2), c.Str(3), c.User);
                    if (c.Args.Count > 5 && (bool)c.Arg(5)) { n["hiddenInBrowse"] = true; Store.Save(); }
                }
                return Store.Element(n);
            });
            Add(C, "updateCatalogNode", c =>
            {
                JObject n = Writable(c, Id(c, 0));
                JObject change = c.Obj(1) ?? new JObject();
                foreach (string key in new[] { "name", "alias", "desc" })
                    if (change[key] != null) n[key] = change[key];
                JObject ext = (JObject)n["extended"] ?? new JObject();
                JToken e = change["extended"];
                if (e != null) ext.Merge(e.Type == JTokenType.String ? JObject.Parse((string)e) : e);
                if (c.Obj(2) != null) ext.Merge(c.Obj(2));
                foreach (string key in ((string)change["deletedExtKeys"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    ext.Remove(key.Trim());
                n["extended"] = ext;
                Store.Save();
                return null;
            });
            Add(C, "changeChildrenOrders", c =>
            {
                Writable(c, Id(c, 0));
                int i = 0;
                foreach (string id in c.Arr(1).Values<string>())
                    Store.Node(id)["order"] = ++i;
                Store.Save();
                return null;
            });
            Add(C, "deleteCatalogElement", c => Delete(c, true));
            Add(C, "deleteCatalogElementWithoutCheck", c => Delete(c, false));
            Add(C, "exportPDFExcelTxtReport", c => Export(c, c.Str(2)));
            Add(C, "exportPrintReport", c => Export(c, c.Str(1)));
        }

        /// <summary>Argument i as a node id; CURRENT_USER_HOME names the user's own folder.</summary>
        static string Id(Call c, int i) { return Id(c, c.Str(i)); }

        static string Id(Call c, string id) { return id == "CURRENT_USER_HOME" ? (string)c.Store.Home(c.User)["id"] : id; }

        JArray Elements(Call c, IEnumerable<JObject> nodes)
        {
            return new JArray(nodes.Where(n => Store.CanRead(c.User, n)).Select(Store.Element));
        }

        JObject Readable(Call c, string id)
        {
            JObject n = Store.Node(id);
            return Store.CanRead(c.User, n) ? Store.Element(n) : null;
        }

        JObject Writable(Call c, string id)
        {
            JObject n = Store.Node(id) ?? throw new RmiException("Resource " + id + " not found");
            if (!Store.CanWrite(c.User, n)) throw new RmiException("No right to change " + n["alias"]);
            return n;
        }

        JArray PathElements(Call c, string id)
        {
            JObject n = Store.Node(id);
            return Store.CanRead(c.User, n) ? new JArray(Store.PathOf(n).Select(Store.Element)) : null;
        }

        /// <summary>Whether a folder holds, at any depth, a readable node of one of the types.</summary>
        bool Holds(User u, JObject folder, string[] types)
        {
            return Store.Children((string)folder["id"]).Any(n => Store.CanRead(u, n) && (types.Contains((string)n["type"]) || Holds(u, n, types)));
        }

        /// <summary>Paths (root first) of the readable nodes whose name or alias holds the text; arguments (text, purview, limit[, types]).</summary>
        JArray Search(Call c, string[] types)
        {
            string text = (c.Str(0) ?? "").ToLowerInvariant();
            int limit = c.Int(2, -1);
            var hits = Store.All.Concat(Store.All.SelectMany(Store.FieldNodes)).Where(n => Store.CanRead(c.User, n) && (types == null || types.Contains((string)n["type"]))
                && (((string)n["name"] ?? "").ToLowerInvariant().Contains(text) || ((string)n["alias"] ?? "").ToLowerInvariant().Contains(text)));
            if (limit > 0) hits = hits.Take(limit);
            return new JArray(hits.Select(n => new JArray(Store.PathOf(n).Select(Store.Element))));
        }

        object Delete(Call c, bool check)
        {
            JObject n = Writable(c, Id(c, 0));
            if (check)
            {
                JObject user = Store.All.FirstOrDefault(x => (string)x["source"] == (string)n["id"]);
                if (user != null) throw new RmiException(n["alias"] + " is used by " + user["alias"]);
            }
            Store.Remove(n);
            Store.Save();
            return null;
        }

        /// <summary>Writes a report's workbook under exports/ in the working folder.</summary>
        object Export(Call c, string fileName)
        {
            JObject report = Store.Content(c.Str(0)) ?? throw new RmiException("Report " + c.Str(0) + " not found");
            string dir = Path.Combine(Store.WorkDir, "exports");
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, Path.GetFileName(fileName)), Convert.FromBase64String((string)report["template"] ?? ""));
            return null;
        }
    }
}
