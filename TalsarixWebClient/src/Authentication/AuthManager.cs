/*
 * Finds authentication plugins by scanning every DLL in a "Plugin" folder beside this assembly and
 * creating one instance of each concrete class that implements IAuthPlugin. The list is built on
 * first access through Plugins or CurrentPlugin and then reused for the life of the process. The
 * active plugin is the loaded one whose simple type name equals the class name stored through
 * PropertyService. Init runs that plugin's own Init only when a class name is stored and a loaded
 * type matches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using Talsarix.Core;
using Talsarix.WebClient.Authentication;

namespace Talsarix.WebClient.Authentication
{
    public class AuthManager
    {
        private const string Plugin_Assembly = "AuthPluginAssembly";
        private const string Plugin_Class = "AuthPluginClass";

        /// <summary>
        /// Null means the folder has not been scanned yet. After the first scan it holds the cached
        /// result, which may be an empty list.
        /// </summary>
        private static List<IAuthPlugin> _plugins = null;

        public static void Init()
        {
            var cls = ClassName;
            // If no class name is stored, or no loaded type has that name, Init returns without
            // doing anything.
            if (cls != string.Empty && CurrentPlugin != null)
            {
                CurrentPlugin.Init();
            }
        }

        public static IAuthPlugin[] Plugins
        {
            get
            {
                LoadPlugins();
                // ToArray returns a new array, so callers cannot add to or remove from the cached
                // list.
                return _plugins.ToArray();
            }
        }

        public static string AssemlbyName
        {
            get
            {
                // string.Empty is passed as the fallback for an unset key, and the other members
                // compare against that value.
                return PropertyService.Get<string>(Plugin_Assembly, string.Empty);
            }
            set
            {
                PropertyService.Set<string>(Plugin_Assembly, value);
            }
        }

        public static string ClassName
        {
            get
            {
                return PropertyService.Get<string>(Plugin_Class, string.Empty);
            }
            set
            {
                PropertyService.Set<string>(Plugin_Class, value);
            }
        }

        public static IAuthPlugin CurrentPlugin
        {
            get
            {
                if (ClassName == string.Empty)
                    return null;

                string cls = ClassName;

                foreach (var p in Plugins)
                {
                    // The match uses the type name without its namespace. If two plugins share a
                    // name, such as "LdapAuth" in two namespaces, the first one loaded wins.
                    if (p.GetType().Name == cls)
                    {
                        return p;
                    }
                }

                return null;
            }
        }

        static List<IAuthPlugin> LoadPlugins()
        {
            if (_plugins != null)
                return _plugins;

            // The list is assigned before scanning, so a missing folder or a failed scan still
            // caches an empty list and later calls do not scan again.
            _plugins = new List<IAuthPlugin>();

            var basePath = Path.Combine(Path.GetDirectoryName(typeof(AuthManager).Assembly.Location), "Plugin");

            if (Directory.Exists(basePath))
            {
                var files = Directory.GetFiles(basePath, "*.dll");
                foreach (var f in files)
                {
                    try
                    {
                        var ass = Assembly.LoadFile(f);
                        foreach (var t in ass.GetTypes())
                        {
                            // Activator.CreateInstance needs a parameterless constructor. If it
                            // throws, the catch below skips the rest of that file's types, but
                            // plugins already added from that file stay in the list.
                            if (t.IsClass && !t.IsAbstract && t.GetInterfaces().Contains(typeof(IAuthPlugin)))
                            {
                                _plugins.Add((IAuthPlugin)Activator.CreateInstance(t));
                            }
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }
            return _plugins;
        }
    }
}
