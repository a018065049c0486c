// Stand-in for the JsonPath engine's JsonPathContext and JsonPathNode (the JSONPath library
// beside IJsonPathValueSystem in JsonPath.cs, not in the tree). It hands the path on to
// Json.NET's SelectTokens, which reads the same JSONPath syntax ($..book[?(@.price<10)]).
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace JsonPath
{
    public sealed class JsonPathNode
    {
        public JsonPathNode(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    public sealed class JsonPathContext
    {
        /// <summary>
        /// Set by the callers to JsonNetValueSystem; Json.NET walks its own objects, so the
        /// selection does not go through it.
        /// </summary>
        public IJsonPathValueSystem ValueSystem { get; set; }

        /// <summary>
        /// The nodes the path matches, in document order; none when nothing matches. A JSON
        /// string is parsed first.
        /// </summary>
        public JsonPathNode[] SelectNodes(object obj, string expr)
        {
            JToken root = obj as JToken;
            if (root == null)
                root = obj is string ? JToken.Parse((string)obj) : JToken.FromObject(obj);
            List<JsonPathNode> nodes = new List<JsonPathNode>();
            foreach (JToken token in root.SelectTokens(expr))
                nodes.Add(new JsonPathNode(token));
            return nodes.ToArray();
        }
    }
}
