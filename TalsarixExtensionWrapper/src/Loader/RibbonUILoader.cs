/*
 * Builds the ribbon XML string from a base ribbon file in the Resource folder under the given
 * path. Every IRibbonUIExtend class found in the loaded assemblies gets to edit that document, and
 * the result is stored as text. Extension assemblies take part only if they were loaded into the
 * AppDomain before GetXml runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Talsarix.ExtensionWrapper;

namespace Talsarix.ExtensionWrapper.Loader
{
    public class RibbonUILoader : ILoader
    {
        /// <summary>
        /// Stays empty until Load or GetXml has run.
        /// </summary>
        public string RibbonUIXml { get { return this.ribbonUIXml; } }
        private string ribbonFileName = "RibbonUI2013.xml";
        private string assemblyPath = "";
        private List<Models.ExtensionInfo> extensionsInfo = new List<Models.ExtensionInfo>();
        private string ribbonUIXml = string.Empty;
        public RibbonUILoader(string ribbonfilename, string aPath, List<Models.ExtensionInfo> exInfos)
        {
            this.ribbonFileName = ribbonfilename;
            this.assemblyPath = aPath;
            this.extensionsInfo = exInfos;
        }
        public object Load(params object[] objs)
        {
            this.GetXml();
            return this.RibbonUIXml;
        }

        public void GetXml()
        {
            const string resPath = "Resource/";
            // With aPath C:\Addin and name RibbonUI2013.xml this is
            // C:\Addin\Resource/RibbonUI2013.xml. doc.Load sits outside the try, so a missing or
            // invalid file throws to the caller.
            var filepath = Path.Combine(this.assemblyPath, resPath, this.ribbonFileName);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filepath);
            try
            {
                List<IRibbonUIExtend> exts = new List<IRibbonUIExtend>();
                var asms = AppDomain.CurrentDomain.GetAssemblies();
                foreach (var asm in asms)
                {
                    try
                    {
                        foreach (var type in asm.GetTypes())
                        {
                            try
                            {
                                // GetInterfaces includes inherited interfaces. Abstract classes,
                                // or classes without a parameterless constructor, fail in
                                // CreateInstance and are skipped, as are assemblies whose types
                                // cannot be listed.
                                if (type.IsClass && type.GetInterfaces().Contains(typeof(IRibbonUIExtend)))
                                {
                                    try
                            {
                                var instance = (IRibbonUIExtend)Activator.CreateInstance(type);
                                exts.Add(instance);
                            }
                                catch
                            {

                            }
                                }
                            }
                            catch
                            {
                                
                            }
                        }
                    }
                    catch
                    {

                    }
                }
                // Extenders edit the same document in discovery order. An exception stops the
                // remaining ones, but edits already made stay in the output.
                foreach (var item in exts)
                {
                    item.Extend(doc);
                }
            }
            catch (Exception)
            {
            }
            ribbonUIXml = doc.OuterXml;
        }


    }
}
