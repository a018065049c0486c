/*
 * Builds throwaway extension folders, each with an Extension.xml description and sometimes a
 * dynamically emitted dll, then runs ExtensionLoader over them and checks load order, each
 * extension's status and the logged text. Load points NLog at a MemoryTarget for the length of the
 * call. It also records, through the AppDomain's AssemblyLoad event, only assemblies whose names
 * start with this instance's tag, so assemblies loaded by the runner or other tests can't disturb
 * the order checks. xUnit builds a new instance per test, so each test gets its own directory and
 * tag, and Dispose removes the directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using NLog;
using NLog.Config;
using NLog.Targets;
using Talsarix.ExtensionWrapper.Loader;
using Talsarix.ExtensionWrapper.Models;
using Xunit;

namespace Tests.ExtensionWrapper
{
    public class ExtensionLoaderTests : IDisposable
    {
        /// <summary>
        /// Unique per instance, so one test never sees another test's Extensions folders.
        /// </summary>
        private readonly string baseDir = Path.Combine(Path.GetTempPath(), "extloader-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// An 8-hex-digit prefix on every assembly name this instance emits, so dll names differ
        /// between tests and the AssemblyLoad filter in Load can pick them out.
        /// </summary>
        private readonly string tag = "Ext" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public void Dispose()
        {
            // Only an IOException is swallowed; a dll the loader has loaded can still be in use
            // when the directory is deleted.
            try { Directory.Delete(baseDir, true); } catch (IOException) { }
        }

        /// <summary>Extensions/&lt;folder&gt;/Extension.xml naming &lt;FileName&gt;.dll and its dependencies; the dll is built when withDll.</summary>
        private string AddExtension(string folder, bool withDll, params string[] dependencies)
        {
            var dir = Path.Combine(baseDir, "Extensions", folder);
            Directory.CreateDirectory(dir);
            // With a tag of "Ext1a2b3c4d" and folder "A", this gives "Ext1a2b3c4dA", used as both
            // the dll file name and the assembly name. Dependencies are written exactly as passed:
            // folder names such as "B", which is also the Name the loader reports in the tests
            // below.
            var fileName = tag + folder;
            File.WriteAllText(Path.Combine(dir, "Extension.xml"),
                "<ExtensionInfo><FileName>" + fileName + "</FileName><Version>1.0</Version><Description>test</Description><Dependencies>"
                + string.Concat(dependencies.Select(d => "<Dependency><Name>" + d + "</Name></Dependency>")) + "</Dependencies></ExtensionInfo>");
            if (withDll)
            {
                // Save access with dir as the output directory lets builder.Save write the dll
                // straight into the extension folder; the Marker type gives the module one public
                // type.
                var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(fileName), AssemblyBuilderAccess.Save, dir);
                builder.DefineDynamicModule(fileName, fileName + ".dll").DefineType(fileName + ".Marker", TypeAttributes.Public).CreateType();
                builder.Save(fileName + ".dll");
            }
            return fileName;
        }

        /// <summary>Runs the loader, returning the infos, the names of the test's assemblies in load order and the log.</summary>
        private List<ExtensionInfo> Load(List<string> loaded, List<string> log)
        {
            // The previous configuration is kept so the finally block can put it back for other
            // tests.
            var oldConfig = LogManager.Configuration;
            var target = new MemoryTarget { Layout = "${message}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(target);
            LogManager.Configuration = config;
            // Appends in event order, so the list shows the order in which the loader brought the
            // test's assemblies in.
            AssemblyLoadEventHandler onLoad = (s, e) => { if (e.LoadedAssembly.GetName().Name.StartsWith(tag)) loaded.Add(e.LoadedAssembly.GetName().Name); };
            AppDomain.CurrentDomain.AssemblyLoad += onLoad;
            try
            {
                // The cast expects the returned collection to be a List<ExtensionInfo> at run time
                // and throws InvalidCastException otherwise.
                return (List<ExtensionInfo>)new ExtensionLoader(baseDir).Load();
            }
            finally
            {
                // Unhooking and copying the logs happen in finally, so both still happen when Load
                // throws, as in the malformed-description test.
                AppDomain.CurrentDomain.AssemblyLoad -= onLoad;
                log.AddRange(target.Logs);
                LogManager.Configuration = oldConfig;
            }
        }

        [Fact]
        public void Load_LoadsEachExtensionAfterItsDependencies()
        {
            // A is created before B and needs it, so a load in plain folder order would fail the
            // order assertion.
            var app = AddExtension("A", true, "B");
            var lib = AddExtension("B", true);
            var loaded = new List<string>();

            var infos = Load(loaded, new List<string>());

            Assert.Equal(new[] { lib, app }, loaded);
            // Sorted because the order of the returned infos is not part of what is checked.
            Assert.Equal(new[] { "A", "B" }, infos.Select(i => i.Name).OrderBy(n => n));
            Assert.All(infos, i => Assert.Equal(ExtensionLoadStatus.Successed, i.Status));
        }

        [Fact]
        public void Load_FailsAnExtensionWithoutItsDllOrDependency_AndWhatDependsOnIt()
        {
            AddExtension("NoDll", false);
            AddExtension("NeedsMissing", true, "Nowhere");
            // Needs NoDll, which fails, so the failure has to pass on to it.
            AddExtension("NeedsNoDll", true, "NoDll");
            var healthy = AddExtension("Healthy", true);
            // Two extensions that need each other, and one that needs itself, can't be loaded.
            AddExtension("CycleA", true, "CycleB");
            AddExtension("CycleB", true, "CycleA");
            AddExtension("Itself", true, "Itself");
            var loaded = new List<string>();
            var log = new List<string>();

            var infos = Load(loaded, log).ToDictionary(i => i.Name);

            Assert.Equal(ExtensionLoadStatus.Faild, infos["NoDll"].Status);
            Assert.Equal(ExtensionLoadStatus.Faild, infos["NeedsMissing"].Status);
            Assert.Equal(ExtensionLoadStatus.Faild, infos["NeedsNoDll"].Status);
            Assert.Equal(ExtensionLoadStatus.Successed, infos["Healthy"].Status);
            Assert.All(new[] { "CycleA", "CycleB", "Itself" }, n => Assert.Equal(ExtensionLoadStatus.Faild, infos[n].Status));
            // Only Healthy's dll is loaded: no failing extension's dll is loaded, even one that
            // has a dll and fails only through a dependency or a cycle.
            Assert.Equal(new[] { healthy }, loaded);
            Assert.Contains(log, l => l.Contains("plugin[NeedsMissing]") && l.Contains("Can not find dependence ext Nowhere"));
            Assert.Contains(log, l => l.Contains("plugin[NoDll]") && l.Contains("Fail reason") && l.Contains(tag + "NoDll.dll"));
        }

        [Fact]
        public void Load_ThrowsOnAMalformedDescription_BeforeLoadingAnything()
        {
            AddExtension("Good", true);
            var bad = Path.Combine(baseDir, "Extensions", "Bad");
            Directory.CreateDirectory(bad);
            // The description stops after FileName, so it isn't well-formed XML.
            File.WriteAllText(Path.Combine(bad, "Extension.xml"), "<ExtensionInfo><FileName>x</FileName>");
            var loaded = new List<string>();

            Assert.Throws<InvalidOperationException>(() => Load(loaded, new List<string>()));
            // Not even Good was loaded, so every description is read before any dll is loaded.
            Assert.Empty(loaded);
        }
    }
}
