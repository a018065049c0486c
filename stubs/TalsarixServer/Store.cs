// Stands in for the Talsarix report server's repository: users with their functions, the catalog
// tree (folders, datasets with fields and parameters, reports, templates) and dataset rows, read
// from the data folder (users.json, system.json, catalog.json, *.csv). Whatever a client changes
// (catalog nodes, saved reports and templates, write-backs) goes to the working folder only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalsarixServer
{
    class User
    {
        public string name, password, alias;
        public string[] functions = new string[0];
        public bool mustChangePassword;
        public bool Has(string function) { return functions.Contains(function); }
    }

    class Store
    {
        public const string FieldPrefix = "BizViewOutField.";
        public readonly string DataDir, WorkDir;
        public readonly List<User> Users;
        public readonly JObject System;
        readonly List<JObject> nodes;
        public readonly object Sync = new object();

        public Store(string dataDir, string workDir)
        {
            DataDir = dataDir;
            WorkDir = workDir;
            Directory.CreateDirectory(Path.Combine(workDir, "content"));
            Users = JsonConvert.DeserializeObject<List<User>>(File.ReadAllText(Path.Combine(dataDir, "users.json")));
            System = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "system.json")));
            string saved = Path.Combine(workDir, "catalog.json");
            nodes = JArray.Parse(File.ReadAllText(File.Exists(saved) ? saved : Path.Combine(dataDir, "catalog.json"))).Cast<JObject>().ToList();
        }

        public void Save()
        {
            File.WriteAllText(Path.Combine(WorkDir, "catalog.json"), new JArray(nodes).ToString());
        }

        // ---- catalog ----

        /// <summary>A stored node, or the field node of a dataset ("BizViewOutField.ds.field", an augmented dataset's "INDEX_VIEW.ds.field").</summary>
        public JObject Node(string id)
        {
            if (id == null) return null;
            JObject n = nodes.FirstOrDefault(x => (string)x["id"] == id);
            int first = id.IndexOf('.'), last = id.LastIndexOf('.');
            if (n == null && first > 0 && last > first + 1)
            {
                JObject ds = Node(id.Substring(first + 1, last - first - 1));
                n = ds == null ? null : FieldNodes(ds).FirstOrDefault(f => (string)f["id"] == id);
            }
            return n;
        }

        /// <summary>A field id starts with this, then the dataset id: an augmented dataset's fields carry its type.</summary>
        public static string FieldIdPrefix(JObject ds) { return (string)ds["fieldPrefix"] ?? FieldPrefix; }

        public IEnumerable<JObject> FieldNodes(JObject ds)
        {
            if (ds["rows"] == null) yield break;
            int i = 0;
            foreach (JObject f in ds["fields"])
                yield return new JObject { ["id"] = FieldIdPrefix(ds) + ds["id"] + "." + f["name"], ["pid"] = ds["id"], ["type"] = "BUSINESS_VIEW_FIELD",
                    ["name"] = f["name"], ["alias"] = f["alias"], ["order"] = i++, ["dataType"] = f["dataType"] };
        }

        public List<JObject> Children(string pid)
        {
            JObject parent = Node(pid);
            var list = nodes.Where(n => (string)n["pid"] == pid).OrderBy(n => (int?)n["order"] ?? 0).ToList();
            if (parent != null) list.AddRange(FieldNodes(parent));
            return list;
        }

        public IEnumerable<JObject> All { get { return nodes; } }

        public JObject Parent(JObject n) { return Node((string)n["pid"]); }

        public List<JObject> PathOf(JObject n)
        {
            var path = new List<JObject>();
            for (; n != null; n = Parent(n)) path.Insert(0, n);
            return path;
        }

        /// <summary>A node is readable when neither it nor any folder above it names readers without the user.</summary>
        public bool CanRead(User u, JObject n)
        {
            return n != null && PathOf(n).All(x => x["readers"] == null || x["readers"].Values<string>().Contains(u.name));
        }

        /// <summary>Writing needs the publishing function, except in the user's own folder.</summary>
        public bool CanWrite(User u, JObject n)
        {
            return CanRead(u, n) && (u.Has("CUSTOM_CATALOGPUBLISH") || (string)PathOf(n)[0]["id"] == "SELF_" + u.name.ToUpperInvariant());
        }

        /// <summary>The node as the client's ICatalogElement.</summary>
        public JObject Element(JObject n)
        {
            if (n == null) return null;
            bool hasChild = Children((string)n["id"]).Count > 0;
            return new JObject
            {
                ["id"] = n["id"], ["name"] = n["name"], ["alias"] = n["alias"] ?? n["name"], ["desc"] = n["desc"] ?? "",
                ["type"] = n["type"], ["pid"] = n["pid"], ["order"] = (int?)n["order"] ?? 0,
                ["hasChild"] = hasChild, ["detectChild"] = hasChild, ["hiddenInBrowse"] = (bool?)n["hiddenInBrowse"] ?? false,
                ["customImage"] = n["customImage"], ["customMobileImage"] = n["customMobileImage"],
                ["extended"] = n["extended"] == null ? null : n["extended"].ToString(Formatting.None),
                ["author"] = n["author"] ?? "admin", ["createdDate"] = n["createdDate"],
            };
        }

        public JObject AddNode(string pid, string type, string name, string alias, string desc, User author)
        {
            var n = new JObject
            {
                ["id"] = type.Substring(0, 3) + "_" + Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant(),
                ["pid"] = pid, ["type"] = type, ["name"] = name, ["alias"] = alias ?? name, ["desc"] = desc ?? "",
                ["order"] = Children(pid).Count + 1, ["author"] = author.name, ["createdDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            };
            nodes.Add(n);
            Save();
            return n;
        }

        public void Remove(JObject n)
        {
            foreach (JObject child in nodes.Where(x => (string)x["pid"] == (string)n["id"]).ToList())
                Remove(child);
            nodes.Remove(n);
            File.Delete(ContentPath((string)n["id"]));
        }

        /// <summary>The user's own folder (id SELF_&lt;NAME&gt;), made at first use.</summary>
        public JObject Home(User u)
        {
            string id = "SELF_" + u.name.ToUpperInvariant();
            JObject home = Node(id);
            if (home == null)
            {
                home = new JObject { ["id"] = id, ["type"] = "SELF_TREENODE", ["name"] = u.name, ["alias"] = u.alias,
                    ["order"] = 3, ["readers"] = new JArray(u.name) };
                nodes.Add(home);
                Save();
            }
            return home;
        }

        // ---- datasets ----

        /// <summary>The dataset a node reads: itself when it holds rows, else its source.</summary>
        public JObject Dataset(JObject n)
        {
            if (n == null) return null;
            return n["rows"] != null ? n : Node((string)n["source"]);
        }

        public List<Dictionary<string, string>> Rows(JObject ds)
        {
            string[] lines = File.ReadAllLines(Path.Combine(DataDir, (string)ds["rows"]), Encoding.UTF8).Where(l => !l.StartsWith("#")).ToArray();
            string[] head = lines[0].Split(',');
            return lines.Skip(1).Where(l => l.Length > 0).Select(l =>
            {
                string[] cells = l.Split(',');
                var row = new Dictionary<string, string>();
                for (int i = 0; i < head.Length; i++) row[head[i]] = i < cells.Length ? cells[i] : "";
                return row;
            }).ToList();
        }

        /// <summary>Rows of the dataset that match every parameter value set (a value may list several, comma separated).</summary>
        public List<Dictionary<string, string>> Rows(JObject ds, IDictionary<string, string> paramValues)
        {
            var filters = new List<KeyValuePair<string, string[]>>();
            foreach (JObject p in ds["params"] ?? new JArray())
            {
                string v;
                if (paramValues.TryGetValue((string)p["id"], out v) && !string.IsNullOrEmpty(v))
                    filters.Add(new KeyValuePair<string, string[]>((string)p["field"], v.Split(',')));
            }
            return Rows(ds).Where(r => filters.All(f => f.Value.Contains(r[f.Key]))).ToList();
        }

        /// <summary>The field id a self query's field refers to (its referenceFieldId), else the id itself.</summary>
        public static string Referenced(IEnumerable<JToken> selfQueries, string fieldId)
        {
            return selfQueries.SelectMany(q => q["fields"] ?? new JArray()).Where(f => (string)f["id"] == fieldId).Select(f => (string)f["referenceFieldId"]).FirstOrDefault() ?? fieldId;
        }

        public JObject Field(JObject ds, string name)
        {
            if (name != null && name.StartsWith(FieldIdPrefix(ds))) name = name.Substring(name.LastIndexOf('.') + 1);
            return ds["fields"].Cast<JObject>().FirstOrDefault(f => (string)f["name"] == name);
        }

        // ---- content of reports and templates (working folder) ----

        string ContentPath(string id) { return Path.Combine(WorkDir, "content", id + ".json"); }

        public JObject Content(string id)
        {
            string p = ContentPath(id);
            return File.Exists(p) ? JObject.Parse(File.ReadAllText(p)) : null;
        }

        public void SaveContent(string id, JObject content)
        {
            File.WriteAllText(ContentPath(id), content.ToString(Formatting.None));
        }
    }
}
