using System;
using System.IO;
using System.Linq;
using System.Reflection;
using NLog;

namespace Talsarix.WebClient.Update
{
    /// <summary>
    /// The add-in's plug-ins (authentication plug-ins and the like) live in the Plugin folder
    /// beside it. New versions are dropped into Plugin/Update and put in place at the next start,
    /// before any plug-in is loaded.
    /// </summary>
    public static class UpdatePlugins
    {
        private static string AddinDir
        {
            get { return Path.GetDirectoryName(typeof(UpdatePlugins).Assembly.Location); }
        }

        /// <summary>
        /// Moves the files waiting in Plugin/Update over those in Plugin. A file that cannot be
        /// moved stays waiting for the next start.
        /// </summary>
        public static void UpdateFile()
        {
            string pluginDir = Path.Combine(AddinDir, "Plugin");
            string updateDir = Path.Combine(pluginDir, "Update");
            if (!Directory.Exists(updateDir))
                return;
            foreach (string file in Directory.GetFiles(updateDir))
            {
                try
                {
                    string target = Path.Combine(pluginDir, Path.GetFileName(file));
                    if (File.Exists(target))
                        File.Delete(target);
                    File.Move(file, target);
                }
                catch (Exception ex)
                {
                    LogManager.GetCurrentClassLogger().Error(ex);
                }
            }
        }

        /// <summary>
        /// Finds an assembly the runtime cannot find by itself in the add-in's folder or its
        /// Plugin folder (Office loads the add-in from elsewhere, so these are not searched).
        /// </summary>
        public static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string name = new AssemblyName(args.Name).Name + ".dll";
            foreach (string dir in new[] { AddinDir, Path.Combine(AddinDir, "Plugin") })
            {
                string file = Path.Combine(dir, name);
                if (File.Exists(file))
                    return Assembly.LoadFrom(file);
            }
            return null;
        }
    }
}
