/*
 * Walks a dotted path through JSON data, parsing string values as JSON objects along the way.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace WordAddInBase.Util
{
    public static class JsonUtil
    {

        /// <summary>
        /// Each segment applies to the current value: a JObject gets a property lookup, a string is
        /// parsed as an object first, and a JArray takes an index "[n]" or "n". E.g. "a.b.[1]" on
        /// {"a":{"b":[10,20]}} returns 20; a missing key yields null, which no branch matches, so
        /// null is returned.
        /// </summary>
        public static object GetJVal(object obj, string p)
        {
            
            string[] paths = p.Split(".".ToCharArray());
            object val = obj;
            for (int i = 0; i < paths.Length; i++)
            {
                if (val is JObject)
                {
                    val = ((JObject)val).GetValue(paths[i]);
                }
                else if (val is JValue && ((JValue)val).Type == JTokenType.String)
                {
                    val = JObject.Parse((string)((JValue)val).Value).GetValue(paths[i]);
                }
                else if(val is string)
                {
                    val = JObject.Parse((string)val).GetValue(paths[i]);
                }
                else if (val is JArray)
                {
                    int start = paths[i].IndexOf('[');
                    int end = paths[i].LastIndexOf(']');
                    string index = start >= 0 && end > (start + 1) ? paths[i].Substring(start + 1, end - start - 1) : paths[i];
                    val = ((JArray)val)[int.Parse(index)];
                }
            }
            return val;
        }
       
    }
}
