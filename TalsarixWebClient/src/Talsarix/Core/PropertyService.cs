using System;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Talsarix.Core
{
    /// <summary>
    /// The add-in's settings: one Properties store kept as the JSON file
    /// "&lt;propertiesName&gt;.json" in the config directory (the add-in's data folder). Nothing is
    /// read from the data directory.
    /// </summary>
    public static class PropertyService
    {
        private static string configDirectory;
        private static string propertiesName;
        private static Properties properties = new Properties();

        public static bool Initialized { get; private set; }

        public static void InitializeService(string configDirectory, string dataDirectory, string propertiesName)
        {
            PropertyService.configDirectory = configDirectory;
            PropertyService.propertiesName = propertiesName;
            Initialized = true;
        }

        /// <summary>
        /// Later Save calls write into the new directory; the values held in memory stay.
        /// </summary>
        public static void ChangeDirectory(string configDirectory, string dataDirectory)
        {
            PropertyService.configDirectory = configDirectory;
        }

        private static string FileName
        {
            get { return Path.Combine(configDirectory, propertiesName + ".json"); }
        }

        /// <summary>
        /// Reads the file if there is one; a missing file leaves the store empty.
        /// </summary>
        public static void Load()
        {
            if (!Initialized)
                throw new CoreException("PropertyService is not initialized");
            if (File.Exists(FileName))
                properties = Properties.FromJson(JObject.Parse(File.ReadAllText(FileName, Encoding.UTF8)));
        }

        public static void Save()
        {
            if (!Initialized)
                throw new CoreException("PropertyService is not initialized");
            Directory.CreateDirectory(configDirectory);
            File.WriteAllText(FileName, properties.ToJson().ToString(), Encoding.UTF8);
        }

        public static T Get<T>(string key, T defaultValue)
        {
            return properties.Get<T>(key, defaultValue);
        }

        public static void Set<T>(string key, T value)
        {
            properties.Set<T>(key, value);
        }
    }
}
