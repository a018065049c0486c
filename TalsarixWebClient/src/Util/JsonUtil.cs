/*
 * Reads values out of Json.NET tokens in two ways: GetJVal walks a dotted path by hand, and the
 * other two methods evaluate JsonPath expressions with a JsonPathContext that sees JObject and
 * JArray through JsonNetValueSystem. Each JsonPath call builds a fresh context.
 */
using JsonPath;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Talsarix.WebClient.Util
{
    public static class JsonUtil
    {
        public static object GetJVal(object obj, string p)
        {
            // Each dot-separated segment moves one step; for {"a":[{"b":5}]} and "a.[0].b", "a"
            // gives the array, "[0]" gives index 0 and "b" gives the JValue 5.
            String[] ps = p.Split(".".ToCharArray());
            var val = obj;
            int i = 0;
            do
            {
                if (val is JObject)
                {
                    val = ((JObject)val).GetValue(ps[i]);
                }
                else if (val is JValue && ((JValue)val).Type == JTokenType.String)
                {
                    // A string holding JSON, whether a string JValue or a raw string, is parsed as
                    // an object before the segment is looked up.
                    val = JObject.Parse((String)((JValue)val).Value).GetValue(ps[i]);
                }
                else if (val is string)
                {
                    val = JObject.Parse((String)val).GetValue(ps[i]);
                }
                else if (val is JArray)
                {
                    var temp = ps[i];
                    var start = ps[i].IndexOf('[');
                    var end = ps[i].LastIndexOf(']');
                    // Brackets are optional, so the segments "[0]" and "0" both give index 0.
                    if (start >= 0 && end > start + 1)
                        temp = ps[i].Substring(start + 1, end - start - 1);
                    val = ((JArray)val)[int.Parse(temp)];
                }
                i = i + 1;
            } while (i < ps.Length);
            // A missing property gives null, and null or any other value type leaves val unchanged
            // for the remaining segments, so null comes back.
            return val;
        }

        public static JsonPathNode[] SelectNodes(object obj, string jsonPath)
        {
            JsonPathContext context = new JsonPathContext()
            {
                                ValueSystem = new JsonNetValueSystem()
            };
            return context.SelectNodes(obj, jsonPath);
        }

        /// <summary>
        /// 返回第一个值
        /// JsonPath
        /// $..book[?(@.price<10)] 价格低于 10 的所有书籍
        /// $..book[?(@.price<30 && @.category=="fiction")]
        /// $..book[?(@.price<30 && @.category=="fiction")].price    只要价格，其他的不要
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="jsonPath"></param>
        /// <returns></returns>
        public static object GetValeByJsonPath(object obj, string jsonPath)
        {
            JsonPathContext context = new JsonPathContext()
            {
                ValueSystem = new JsonNetValueSystem()
            };
            JsonPathNode[] nodes = context.SelectNodes(obj, jsonPath);
            // No match gives null.
            return nodes.Length > 0 ? nodes[0].Value : null;
        }
    }
}
