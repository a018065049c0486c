/*
 * Holds one parameter as settable string properties with no logic; extension keeps its key-value
 * data as a single unparsed string.
 */
using Newtonsoft.Json.Linq;
using SeldeRia.Helper;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace SeldeRia.Module
{
    public class SelfQueryParam
    {
        public string id { get; set; }

        public string name { get; set; }

        public string alias { get; set; }

        public string desc { get; set; }

        public string valueType { get; set; }

        // 扩展字段,key-value形式
        public string extension { get; set; }
    }
}
