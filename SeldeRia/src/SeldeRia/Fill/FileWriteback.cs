/*
 * Holds a file write-back's upload settings and converts them to and from attributes of an XML
 * element. The form fills these settings from user input; FromXml reads stored attributes and
 * tolerates missing or malformed ones, and ToXml writes the non-default ones.
 */
using System;
using System.Xml;

namespace SeldeRia.Fill
{
    public class FileWriteBack : ICloneable
    {
        public string FileAddressId
        {
            get;
            set;
        }
        public string FileServerType
        {
            get;
            set;
        }
        public string FileRelativePath
        {
            get;
            set;
        }
        public int FileSize
        {
            get;
            set;
        }
        public bool FileCover
        {
            get;
            set;
        }
        public string FileFilter
        {
            get;
            set;
        }
        public string OuterType
        {
            get;
            set;
        }

        /// <summary>
        /// Updates this instance and returns it. Attributes that are missing leave their properties
        /// unchanged. A fileSize or fileCover value that does not parse gives 0 or false, because
        /// TryParse writes its default on failure.
        /// </summary>
        public FileWriteBack FromXml(XmlElement xml)
        {
            int size = 0;
            bool isCover = false;
            if (xml.HasAttribute("fileServerType"))
            {
                this.FileServerType = xml.GetAttribute("fileServerType");
            }
            else//为了兼容之前的格式，当没有fileServerType属性时需要保存默认值
            {
                this.FileServerType = UploadMode.Database.ToString();
            }

            if (xml.HasAttribute("fileAddressId"))
            {
                this.FileAddressId = xml.GetAttribute("fileAddressId");
            }
            if (xml.HasAttribute("fileRelativePath"))
            {
                this.FileRelativePath = xml.GetAttribute("fileRelativePath");
            }
            if (xml.HasAttribute("fileSize"))
            {
                Int32.TryParse(xml.GetAttribute("fileSize"), out size);
                this.FileSize = size;
            }
            if (xml.HasAttribute("fileFilter"))
            {
                this.FileFilter = xml.GetAttribute("fileFilter");
            }
            if (xml.HasAttribute("fileCover"))
            {
                Boolean.TryParse(xml.GetAttribute("fileCover"), out isCover);
                this.FileCover = isCover;
            }
            // OuterType is not stored in the XML; it always mirrors the server type.
            this.OuterType = this.FileServerType;
            return this;
        }

        /// <summary>
        /// The type and cover flag are always written. Empty strings and a size of 0 are omitted,
        /// and FromXml reads missing attributes back as unset values.
        /// </summary>
        public void ToXml(XmlElement xml)
        {
            xml.SetAttribute("fileServerType", this.FileServerType.ToString());
            if (!String.IsNullOrEmpty(this.FileAddressId))
            {
                xml.SetAttribute("fileAddressId", this.FileAddressId);
            }
            if (!String.IsNullOrEmpty(this.FileRelativePath))
            {
                xml.SetAttribute("fileRelativePath", this.FileRelativePath);
            }
            if (this.FileSize != 0)
            {
                xml.SetAttribute("fileSize", this.FileSize.ToString());
            }
            if (!String.IsNullOrEmpty(this.FileFilter))
            {
                xml.SetAttribute("fileFilter", this.FileFilter);
            }

            // This writes "True" or "False", which Boolean.TryParse in FromXml accepts.
            xml.SetAttribute("fileCover", this.FileCover.ToString());
        }

        /// <summary>
        /// Makes a shallow copy. Every member is a string, int or bool, so changing a property on
        /// the copy does not affect the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

}
