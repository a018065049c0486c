/*
 * Lets JsonPath walk Json.NET tokens: JObject members are property names, JArray members are
 * decimal index strings, and any other value counts as primitive.
 */
using System;
using System.Collections.Generic;
using JsonPath;
using Newtonsoft.Json.Linq;

namespace Talsarix.WebClient.Util
{
    public sealed class JsonNetValueSystem : IJsonPathValueSystem
    {
        public bool HasMember(object value, string member)
        {
            if (value is JObject)
                return (value as JObject).Property(member) != null;
            else if (value is JArray)
            {
                // On a 3-element array "2" is a member, while "3" and "x" are not, since a failed
                // parse gives -1.
                int index = ParseInt(member, -1);
                return index >= 0 && index < (value as JArray).Count;
            }
            return false;
        }
        
        public object GetMemberValue(object value, string member)
        {
            if (value is JObject)
            {
                // The indexer gives null for a missing property.
                JToken result = (value as JObject)[member];
                return result;
            }
            else if (value is JArray)
            {
                int index = ParseInt(member, -1);
                return (value as JArray)[index];
            }
            return null;
        }

        public System.Collections.IEnumerable GetMembers(object value)
        {
            JObject jObject = value as JObject;
            List<string> result = new List<string>();
            // Names come in the object's property order.
            foreach (var prop in jObject.Properties())
            {
                result.Add(prop.Name);
            }
            return result;
        }

        public bool IsObject(object value)
        {
            return value is JObject;
        }

        public bool IsArray(object value)
        {
            return value is JArray;
        }

        public bool IsPrimitive(object value)
        {
            if (value == null) throw new ArgumentNullException("value");
            // JValue tokens, and objects that are not Json.NET containers, count as primitive;
            // null is rejected.
            return !(value is JObject || value is JArray);
        }

        private int ParseInt(string s, int defaultValue)
        {
            int result;
            // Any text that int.TryParse rejects yields defaultValue.
            return (int.TryParse(s, out result)) ? result : defaultValue;
        }
    }
}
