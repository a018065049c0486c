/*
 * Checks RibbonUILoader against a ribbon file written into a throwaway base folder. One test
 * writes Resource/Ribbon.xml with a single tab. It expects the returned XML to carry the group
 * that TestTabRibbonExtend, an IRibbonUIExtend in this assembly, appends to that tab. The other
 * test expects an IOException-derived error when the named file does not exist. Each test instance
 * gets its own folder, which Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Talsarix.ExtensionWrapper;
using Talsarix.ExtensionWrapper.Loader;
using Talsarix.ExtensionWrapper.Models;
using Xunit;

namespace Tests.ExtensionWrapper
{
    /// <summary>Found by RibbonUILoader among the loaded assemblies: adds a group to the test's own tab only.</summary>
    public class TestTabRibbonExtend : IRibbonUIExtend
    {
        public void Extend(XmlDocument document)
        {
            // Only the tab with this id is changed. The group is created in the tab's namespace so
            // that the namespaced XPath in the test can find it.
            foreach (XmlElement tab in document.GetElementsByTagName("tab"))
                if (tab.GetAttribute("id") == "RibbonUILoaderTestTab")
                    tab.AppendChild(document.CreateElement("group", tab.NamespaceURI)).Attributes.Append(document.CreateAttribute("id")).Value = "FromExtension";
        }
    }

    public class RibbonUILoaderTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder under the temp path keeps repeated or parallel runs from sharing
        /// files.
        /// </summary>
        private readonly string baseDir = Path.Combine(Path.GetTempPath(), "ribbon-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The missing-file test never creates the folder. Delete then throws
            // DirectoryNotFoundException, which derives from IOException and is swallowed here.
            try { Directory.Delete(baseDir, true); } catch (IOException) { }
        }

        [Fact]
        public void Load_ReturnsTheRibbonFileAsEditedByTheExtenders()
        {
            Directory.CreateDirectory(Path.Combine(baseDir, "Resource"));
            File.WriteAllText(Path.Combine(baseDir, "Resource", "Ribbon.xml"),
                "<customUI xmlns=\"http://schemas.microsoft.com/office/2009/07/customui\"><ribbon><tabs><tab id=\"RibbonUILoaderTestTab\"/></tabs></ribbon></customUI>");

            // The loader gets only the file name, the base folder and no extensions, yet the test
            // expects it to find the file under Resource.
            var xml = (string)new RibbonUILoader("Ribbon.xml", baseDir, new List<ExtensionInfo>()).Load();

            var doc = new XmlDocument();
            doc.LoadXml(xml);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("c", "http://schemas.microsoft.com/office/2009/07/customui");
            Assert.NotNull(doc.SelectSingleNode("//c:tab[@id='RibbonUILoaderTestTab']/c:group[@id='FromExtension']", ns));
        }

        [Fact]
        public void Load_ThrowsWhenTheRibbonFileIsMissing()
        {
            Assert.ThrowsAny<IOException>(() => new RibbonUILoader("Missing.xml", baseDir, new List<ExtensionInfo>()).Load());
        }
    }
}
