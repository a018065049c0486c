using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using SeldeRia;

namespace Talsarix.WebClient.Util
{
    /// <summary>
    /// 关于: the add-in's product and version and, when logged in, the server's licence and system
    /// properties as the caller read them (null when not logged in or not readable).
    /// </summary>
    public partial class FormAbout : FormBase
    {
        public FormAbout(WebConnect webConnect, Assembly assembly, string version, JObject license, List<List<string>> properties)
        {
            InitializeComponent();
            var product = (AssemblyProductAttribute)System.Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
            var copyright = (AssemblyCopyrightAttribute)System.Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));
            labelProduct.Text = product != null ? product.Product : assembly.GetName().Name;
            labelVersion.Text = version;
            labelCopyright.Text = copyright != null ? copyright.Copyright : "";
            labelServer.Text = webConnect != null && webConnect.hasLogging
                ? webConnect.getServerInfo().serverURL + "  " + webConnect.getServerInfo().userName
                : SeldaRa.AboutForm_UnLogin;

            if (license != null)
            {
                foreach (var pair in license)
                {
                    AddRow(pair.Key, Describe(pair.Value));
                }
            }
            if (properties != null)
            {
                foreach (List<string> row in properties)
                {
                    if (row != null && row.Count > 0)
                    {
                        AddRow(row[0], row.Count > 1 ? row[1] : "");
                    }
                }
            }
        }

        private void AddRow(string name, string value)
        {
            listViewInfo.Items.Add(new ListViewItem(new[] { name, value }));
        }

        /// <summary>
        /// A list shows the alias (or name) of each entry, joined with commas; anything else its
        /// plain text.
        /// </summary>
        private static string Describe(JToken value)
        {
            if (value is JArray array)
            {
                var parts = new List<string>();
                foreach (JToken item in array)
                {
                    parts.Add(item is JObject obj ? (string)(obj["alias"] ?? obj["name"] ?? obj["id"]) ?? obj.ToString() : item.ToString());
                }
                return string.Join(", ", parts);
            }
            return value == null ? "" : value.ToString();
        }
    }
}
