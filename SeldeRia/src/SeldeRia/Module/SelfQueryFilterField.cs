/*
 * Describes the field that a SelfQueryFilter refers to through its field property; all members are
 * settable strings with no logic.
 */
using Newtonsoft.Json.Linq;
using SeldeRia.Helper;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace SeldeRia.Module
{
    public class SelfQueryFilterField
    {
        public string id { get; set; }

        public string name { get; set; }

        public string alias { get; set; }

        public string desc { get; set; }

        public string type { get; set; }

        public string dataType { get; set; }
    }
}
