/*
 * Finds extension folders under an Extensions directory below the given path, reads each folder's
 * Extension.xml into an ExtensionInfo, and loads the named DLL into the current AppDomain. Load
 * reads every descriptor first and only then loads them. Loading an extension first loads its
 * dependencies recursively, matched by directory name among the descriptors already read. Each
 * ExtensionInfo's Status records the outcome, so an extension reached both as a dependency and in
 * the main loop is attempted only once. Results and failures go to the class logger.
 */
using System;
using System.IO;
using NLog;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.Text.RegularExpressions;
using Talsarix.ExtensionWrapper.Models;
using System.Collections.Generic;
using System.Linq;

namespace Talsarix.ExtensionWrapper.Loader
{
    public class ExtensionLoader : ILoader
    {
        /// <summary>
        /// Returns the same list instance that Load fills, so it is empty until Load runs.
        /// </summary>
        public List<ExtensionInfo> ExtentionInfos
        {
            get { return infos; }
        }

        private List<ExtensionInfo> infos = new List<ExtensionInfo>();

        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        private string basePath = "";

        public ExtensionLoader(string path)
        {
            // Path.Combine keeps the trailing slash: for example, C:\Addin gives
            // C:\Addin\Extensions/, which Directory.Exists and DirectoryInfo accept.
            basePath = Path.Combine(path, ConstPrivoder.EXDIR);
        }

        /// <summary>
        /// 搜索可加载的扩展，并且进行加载
        /// </summary>
        public object Load(params object[] objs)
        {
            // All descriptors are gathered before any assembly loads, so a dependency resolves
            // whichever folder is enumerated first.
            var paths = SearchExtentions();
            foreach (var path in paths)
            {
                var info = ReadExInfo(path);
                if (info != null)
                {
                    infos.Add(info);
                }
            }
            // Entries already handled as someone's dependency return early from LoadExtends with
            // their stored result.
            for (int i = 0; i < ExtentionInfos.Count; i++)
            {
                LoadExtends(ExtentionInfos[i]);
            }
            // The objs arguments are ignored; callers get the descriptor list, each entry with its
            // Status set.
            return ExtentionInfos;
        }

        /// <summary>
        /// 加载拓展
        /// </summary>
        /// <param name="ext">拓展信息，若为null则不加载</param>
        /// <returns></returns>
        private bool LoadExtends(ExtensionInfo ext)
        {
            if (ext == null) return false;
            // Loaded is Successed|Faild, so OR-ing it in leaves it unchanged only when Status has
            // no UnLoaded bit. Successed or Faild entries return their stored result at once,
            // while UnLoaded (1|6 = 7) goes on to load. A Status of 0 also passes this test and
            // returns false.
            if (ExtensionLoadStatus.Loaded == (ext.Status | ExtensionLoadStatus.Loaded))
            {
                return ext.Status == ExtensionLoadStatus.Successed;
            }
            var info = new StringBuilder();
            var error = new StringBuilder();
            info.Append(String.Format("  Now is loading plugin[{0}]...", ext.Name));
            var result = true;

            // Marked failed while it loads, so a dependency cycle that leads back here fails
            // instead of recursing without end.
            ext.Status = ExtensionLoadStatus.Faild;
            result = LoadDependencies(ext.Dependencies, ref error);
            // The extension's own assembly is loaded only if every dependency succeeded.
            result = result ? LoadExtendAssembly(ext, ref info, ref error) : result;
            WriteLog(ext, result, info, error);
            // The final status is set after the attempt, so a failed dependency leaves this
            // extension Faild as well.
            ext.Status = result ? ExtensionLoadStatus.Successed : ExtensionLoadStatus.Faild;
            return result;
        }

        /// <summary>
        /// 加载扩展的依赖
        /// </summary>
        /// <param name="dependencies">依赖</param>
        /// <param name="error">返回出错消息</param>
        /// <returns>是否加载依赖成功</returns>
        private bool LoadDependencies(List<Dependency> dependencies, ref StringBuilder error)
        {
            // A null or empty list means nothing to wait on, so it counts as success.
            if (dependencies == null || dependencies.Count <= 0) return true;
            var result = true;
            foreach (var dependency in dependencies)
            {
                // Null entries and entries without a name are skipped rather than treated as
                // failures.
                if (dependency == null) continue;
                if (String.IsNullOrEmpty(dependency.Name))
                {
                    continue;
                }
                // This is a suffix match on the directory path, and the first match in descriptor
                // order wins. For example, a dependency named Core matches a folder ending in
                // Core, including one named MyCore.
                var dependExt = ExtentionInfos.FirstOrDefault(w => w.DirPath.EndsWith(dependency.Name));
                if (dependExt == null)
                {
                    result = false;
                    // No separator is added, so several messages would run together; in practice
                    // the loop stops after the first one.
                    error.Append(String.Format("Can not find dependence ext {0}", dependency.Name));
                }
                else
                {
                    // For dependencies already handled, the recursion returns their stored result
                    // without loading again.
                    result = LoadExtends(dependExt);
                }
                // Stops at the first failed dependency, so later ones are not tried.
                if (!result) break;
            }
            return result;
        }

        /// <summary>
        /// 加载拓展程序集
        /// </summary>
        /// <param name="ext">拓展</param>
        /// <param name="info">加载信息</param>
        /// <param name="error">错误信息</param>
        /// <returns>是否加载成功</returns>
        private bool LoadExtendAssembly(ExtensionInfo ext, ref StringBuilder info, ref StringBuilder error)
        {
            var result = true;
            try
            {
                // The DLL is read fully into memory and loaded from bytes, so the file is closed
                // before Assembly.Load runs.
                var file = File.ReadAllBytes(ext.FullName);
                Assembly.Load(file);
                info.Append(String.Format("Success", ext.Name));
            }
            catch (Exception ex)
            {
                // Any exception from reading or loading is recorded with its stack trace; a line
                // break separates it from earlier error text.
                if (error.Length > 0) error.AppendLine();
                error.AppendLine(ex.Message);
                error.Append(ex.StackTrace);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 写入讯息到日志中
        /// </summary>
        /// <param name="ext">拓展信息</param>
        /// <param name="extLoaded">是否加载成功</param>
        /// <param name="msg">加载讯息</param>
        /// <param name="error">错误讯息</param>
        private void WriteLog(ExtensionInfo ext, bool extLoaded, StringBuilder msg, StringBuilder error)
        {
            StringBuilder infoLog = new StringBuilder();
            // Failures are logged at Info level too. The entry starts on a new line, and the
            // reason follows on its own line when error text exists.
            if (!extLoaded)
            {
                msg.Append(String.Format("Fail", ext.Name));
            }
            infoLog.AppendLine();
            infoLog.Append(msg.ToString());
            if (error.Length > 0)
            {
                infoLog.AppendLine();
                infoLog.Append(String.Format("  Fail reason: {0}", error));
            }
            logger.Info(infoLog);
        }

        /// <summary>
        /// 搜索可加载的拓展组件
        /// </summary>
        /// <returns>拓展信息集合</returns>
        private List<string> SearchExtentions()
        {
            var paths = new List<string>();
            // A missing Extensions folder yields an empty list rather than an error.
            if (!Directory.Exists(basePath)) return paths;
            DirectoryInfo basedir = new DirectoryInfo(basePath);
            var exDirs = basedir.GetDirectories();
            // Only immediate subfolders are checked, and the file name must equal Extension.xml
            // exactly (ordinal, case-sensitive).
            foreach (var exDir in exDirs)
            {
                var exConfig = exDir
                    .GetFiles()
                    .Where(w => w.Name == ConstPrivoder.EXCONFIG)
                    .FirstOrDefault();
                if (exConfig != null)
                {
                    paths.Add(exDir.FullName);
                }
            }
            return paths;
        }

        private ExtensionInfo ReadExInfo(string path)
        {
            string filepath = Path.Combine(path, ConstPrivoder.EXCONFIG);
            ExtensionInfo info = new ExtensionInfo();
            if (!File.Exists(filepath)) return null;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ExtensionInfo));
            using (StreamReader reader = new StreamReader(filepath, Encoding.UTF8))
            using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                // A malformed file throws from Deserialize, and nothing in Load catches it.
                info = xmlSerializer.Deserialize(xmlReader) as ExtensionInfo;
            }
            if (info != null)
            {
                // Name is the last path segment when it is all word characters:
                // ...\Extensions\Charts gives Charts. A segment such as my-ext does not match, so
                // Name becomes empty.
                var pattern = @"[\\/](?<name>\w+)$";
                var match = Regex.Match(path, pattern);
                info.Name = match.Groups["name"].Value;
                info.DirPath = path;
                // UnLoaded is what lets LoadExtends go on to attempt this extension.
                info.Status = ExtensionLoadStatus.UnLoaded;
            }
            return info;
        }

        private void ParseLine<T>(string str, T info)
        {
            string key = "";
            string value = "";
            var pattern = @"^(?<key>[\w]+):(?<value>.*)$";
            var match = Regex.Match(str, pattern);
            key = match.Groups["key"].ToString();
            value = match.Groups["value"].ToString();
            Type t = typeof(T);
            var props = t.GetProperties();
            foreach (var prop in props)
            {
                if (prop.Name.Equals(key))
                {
                    prop.SetValue(info, value.Trim(), null);
                    break;
                }
            }
        }
    }
}
