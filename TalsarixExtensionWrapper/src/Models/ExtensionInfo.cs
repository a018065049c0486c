/*
 * Descriptor deserialized from an extension's Extension.xml, with root element ExtensionInfo in no
 * namespace. FileName, Version, Description and Dependencies come from the XML. Name, DirPath and
 * Status are ignored by the serializer and filled in by the loader after reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Talsarix.ExtensionWrapper.Models
{
    [XmlRoot(Namespace = "")]
    public class ExtensionInfo
    {
        #region Xml Properties
        private string fileName;

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        private string version;

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        private string description;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        private List<Dependency> dependencies;

        public List<Dependency> Dependencies
        {
            get { return dependencies; }
            set { dependencies = value; }
        }
        #endregion

        private string name;

        [XmlIgnore]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string dirPath;

        [XmlIgnore]
        public string DirPath
        {
            get { return dirPath; }
            set { dirPath = value; }
        }
        [XmlIgnore]
        public string FullName
        {
            // FileName is given without an extension: DirPath ...\Charts and FileName Charts give
            // ...\Charts\Charts.dll.
            get { return Path.Combine(DirPath, FileName + ".dll"); }
        }

        /// <summary>
        /// Defaults to 0, which is none of the named values; the loader sets UnLoaded right after
        /// deserializing.
        /// </summary>
        private ExtensionLoadStatus status;

        [XmlIgnore]
        public ExtensionLoadStatus Status
        {
            get { return status; }
            set { status = value; }
        }
    }
}
