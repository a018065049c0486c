/*
 * Names an extension that must load first, matched against the end of extension directory paths.
 */
using System.Xml.Serialization;

namespace Talsarix.ExtensionWrapper.Models
{
    [XmlRoot(Namespace = "")]
    public class Dependency
    {
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
