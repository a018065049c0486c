using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Talsarix.Core
{
    /// <summary>
    /// A key/value store. Values are kept as JSON, so any value Json.NET can write is stored and
    /// read back as the type asked for.
    /// </summary>
    public class Properties
    {
        private readonly Dictionary<string, JToken> values = new Dictionary<string, JToken>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A missing key or a null value gives defaultValue.
        /// </summary>
        public T Get<T>(string key, T defaultValue)
        {
            lock (values)
            {
                JToken token;
                if (!values.TryGetValue(key, out token) || token == null || token.Type == JTokenType.Null)
                    return defaultValue;
                return token.ToObject<T>();
            }
        }

        public void Set<T>(string key, T value)
        {
            object oldValue;
            lock (values)
            {
                JToken token;
                oldValue = values.TryGetValue(key, out token) && token != null ? token.ToObject<object>() : null;
                values[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(this, key, oldValue, value));
        }

        internal JObject ToJson()
        {
            lock (values)
            {
                JObject json = new JObject();
                foreach (var pair in values)
                    json[pair.Key] = pair.Value;
                return json;
            }
        }

        internal static Properties FromJson(JObject json)
        {
            Properties properties = new Properties();
            foreach (var pair in json)
                properties.values[pair.Key] = pair.Value;
            return properties;
        }
    }
}
