using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace Talsarix.Core
{
    /// <summary>
    /// Strings, icons and files of the add-in's Resource folder:
    /// - strings: "Strings.txt" holds one "key=value" a line ("\n" in a value is a line break);
    ///   "Strings.&lt;culture&gt;.txt" (e.g. Strings.en.txt) for the current UI culture overrides
    ///   it key by key;
    /// - icons: "&lt;name&gt;.ico", e.g. System.AppIcon.ico;
    /// - files: any other file, found by its name.
    /// </summary>
    public static class ResourceService
    {
        private static string resourceDirectory;
        private static Dictionary<string, string> strings = new Dictionary<string, string>();

        public static bool IsInit { get; private set; }

        /// <summary>
        /// For handlers that rebuild their texts when the language of the strings changes.
        /// </summary>
        public static event EventHandler LanguageChanged;

        public static void InitializeService(string resourceDirectory)
        {
            ResourceService.resourceDirectory = resourceDirectory;
            LoadStrings(Thread.CurrentThread.CurrentUICulture);
            IsInit = true;
        }

        private static void LoadStrings(CultureInfo culture)
        {
            Dictionary<string, string> loaded = new Dictionary<string, string>();
            ReadStrings(Path.Combine(resourceDirectory, "Strings.txt"), loaded);
            if (!culture.Equals(CultureInfo.InvariantCulture))
                ReadStrings(Path.Combine(resourceDirectory, "Strings." + culture.Name + ".txt"), loaded);
            strings = loaded;
        }

        private static void ReadStrings(string file, Dictionary<string, string> into)
        {
            if (!File.Exists(file))
                return;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                if (eq <= 0 || line.StartsWith("#"))
                    continue;
                into[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
            }
        }

        /// <summary>
        /// The string of that key, or defaultValue when there is none.
        /// </summary>
        public static string GetString(string key, string defaultValue)
        {
            string value;
            return strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// The icon "&lt;name&gt;.ico", or null when the folder has none.
        /// </summary>
        public static Icon GetIcon(string name)
        {
            string file = GetFilePath(name + ".ico");
            return File.Exists(file) ? new Icon(file) : null;
        }

        /// <summary>
        /// The full path of a file in the Resource folder; the file need not exist.
        /// </summary>
        public static string GetFilePath(string fileName)
        {
            if (!IsInit)
                throw new CoreException("ResourceService is not initialized");
            return Path.Combine(resourceDirectory, fileName);
        }
    }
}
