/*
 * Models a query with its fields, parameters and filters plus a free-form queryDefine JSON
 * payload. CloneNew and FixNameAndAlias each copy the object through a JSON round-trip and change
 * only the copy. CloneNew gives the copy a fresh GUID as its id and puts that GUID into the second
 * dot-separated segment of each nested id it handles, in both the typed lists and queryDefine.
 * FixNameAndAlias copies name and alias into queryDefine and its dbBean.report. Whenever either
 * method rewrites queryDefine, it stores it back as a JSON string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace SeldeRia.Module
{
    public class SelfQuery
    {
        public string id { get; set; }

        public string alias { get; set; }

        public string name { get; set; }

        public string type { get; set; }

        public string viewId { get; set; }

        public string queryType { get; set; }

        public string extension { get; set; }

        public string desc { get; set; }

        //前端获取来的对象
        public object queryDefine { get; set; }

        public List<SelfQueryField> fields { get; set; }

        public List<SelfQueryParam> parameters { get; set; }

        public List<SelfQueryFilter> filters { get; set; }

        public SelfQuery CloneNew()
        {
            string avc = JsonConvert.SerializeObject(this);
            SelfQuery clone = JsonConvert.DeserializeObject<SelfQuery>(avc);
            // The N format gives 32 hex digits with no dots or hyphens, so inserting it keeps the
            // dot-separated structure of the ids intact.
            string newguid = System.Guid.NewGuid().ToString("N");

            clone.id = newguid;
            int i;
            if (clone.fields != null)
            {
                for (i = 0; i < clone.fields.Count; i++)
                {
                    // For example, id "q.old.f1" becomes "q.<newguid>.f1"; an id with no dot is
                    // left as is.
                    String[] ids = clone.fields[i].id.Split('.');
                    if (ids.Length > 1)
                    {
                        ids[1] = newguid;
                        clone.fields[i].id = String.Join(".", ids);
                    }
                }
            }
            if (clone.parameters != null)
            {
                for (i = 0; i < clone.parameters.Count; i++)
                {
                    String[] ids = clone.parameters[i].id.Split('.');
                    if (ids.Length > 1)
                    {
                        ids[1] = newguid;
                        clone.parameters[i].id = String.Join(".", ids);
                    }
                }
            }
            if (clone.filters != null)
            {
                for (i = 0; i < clone.filters.Count; i++)
                {
                    String[] ids = clone.filters[i].id.Split('.');
                    if (ids.Length > 1)
                    {
                        ids[1] = newguid;
                        clone.filters[i].id = String.Join(".", ids);
                        // A filter's name is set to its new id rather than kept.
                        clone.filters[i].name = String.Join(".", ids);
                    }
                }
            }
            // queryDefine may hold JSON text or a parsed object; both are read through ToString
            // and parsed. Null or empty text skips all rewriting of it.
            if (clone.queryDefine != null && clone.queryDefine.ToString() != "")
            {
                JObject queryDefinJson = JsonConvert.DeserializeObject<JObject>(clone.queryDefine.ToString());
                // The top-level id follows the clone's id, and the arrays below get the same
                // segment swap as the typed lists.
                queryDefinJson["id"] = clone.id;
                if (queryDefinJson["fields"] != null)
                {
                    JArray jfields = queryDefinJson["fields"] as JArray;
                    for (int i1 = 0; i1 < jfields.Count; i1++)
                    {
                        String[] ids = jfields[i1]["id"].ToString().Split('.');
                        if (ids.Length > 1)
                        {
                            ids[1] = newguid;
                            jfields[i1]["id"] = String.Join(".", ids);
                        }
                    }
                }
                if (queryDefinJson["parameters"] != null)
                {
                    JArray jfields = queryDefinJson["parameters"] as JArray;
                    for (int i1 = 0; i1 < jfields.Count; i1++)
                    {
                        String[] ids = jfields[i1]["id"].ToString().Split('.');
                        if (ids.Length > 1)
                        {
                            ids[1] = newguid;
                            jfields[i1]["id"] = String.Join(".", ids);
                        }
                    }
                }
                if (queryDefinJson["filters"] != null)
                {
                    JArray jfields = queryDefinJson["filters"] as JArray;
                    for (int i1 = 0; i1 < jfields.Count; i1++)
                    {
                        String[] ids = jfields[i1]["id"].ToString().Split('.');
                        if (ids.Length > 1)
                        {
                            ids[1] = newguid;
                            jfields[i1]["id"] = String.Join(".", ids);
                            jfields[i1]["name"] = String.Join(".", ids);
                            // The same new dotted id is also written into field.filterId.
                            jfields[i1]["field"]["filterId"] = String.Join(".", ids);
                        }
                    }
                }
                if (queryDefinJson["filterRelation"] != null)
                {
                    JObject sy = queryDefinJson["filterRelation"] as JObject;
                    List<String> keystrings = new List<string>();
                    // Matching keys are gathered first because a JObject cannot be changed while
                    // it is enumerated. The ids computed in this loop are not used.
                    foreach (KeyValuePair<string, JToken> song in sy)
                    {
                        String[] ids = song.Key.ToString().Split('.');
                        if (ids.Length > 1)
                        {
                            ids[1] = newguid;
                            keystrings.Add(song.Key);
                        }
                    }
                    // Each dotted key is removed and re-added under its new name with the same
                    // value, so renamed keys move to the end of the object.
                    foreach (String keystring in keystrings)
                    {
                        JToken value = sy[keystring];
                        sy.Remove(keystring);
                        String[] ids = keystring.ToString().Split('.');
                        ids[1] = newguid;
                        sy.Add(String.Join(".", ids), value);
                    }
                }
                if (queryDefinJson["dbBean"] != null)
                {
                    // dbBean is JSON text inside queryDefine. It is parsed, report.id becomes the
                    // bare GUID with no dots, and the result is stored back as a string.
                    JObject jdbbean = JsonConvert.DeserializeObject<JObject>(queryDefinJson["dbBean"].ToString());
                    if (jdbbean["report"] != null)
                    {
                        JObject jreport = jdbbean["report"] as JObject;
                        jreport["id"] = newguid;
                    }
                    queryDefinJson["dbBean"] = JsonConvert.SerializeObject(jdbbean);
                }
                // queryDefine always leaves here as a JSON string, whatever form it came in.
                clone.queryDefine = JsonConvert.SerializeObject(queryDefinJson);
            }
            return clone;
        }

        /// <summary>
        /// Returns a copy whose name and alias are pushed into queryDefine and, if present, into
        /// dbBean.report. Ids are untouched, and with no queryDefine the result is just a plain
        /// copy.
        /// </summary>
        public SelfQuery FixNameAndAlias()
        {
            string avc = JsonConvert.SerializeObject(this);
            SelfQuery clone = JsonConvert.DeserializeObject<SelfQuery>(avc);
            string name = clone.name;
            string alias = clone.alias;
            if (clone.queryDefine != null && clone.queryDefine.ToString() != "")
            {
                JObject queryDefinJson = JsonConvert.DeserializeObject<JObject>(clone.queryDefine.ToString());
                queryDefinJson["name"] = name;
                queryDefinJson["alias"] = alias;
                if (queryDefinJson["dbBean"] != null)
                {
                    JObject jdbbean = JsonConvert.DeserializeObject<JObject>(queryDefinJson["dbBean"].ToString());
                    if (jdbbean["report"] != null)
                    {
                        JObject jreport = jdbbean["report"] as JObject;
                        jreport["name"] = name;
                        jreport["alias"] = alias;
                    }
                    queryDefinJson["dbBean"] = JsonConvert.SerializeObject(jdbbean);
                }
                clone.queryDefine = JsonConvert.SerializeObject(queryDefinJson);
            }
            return clone;
        }
    }
}
