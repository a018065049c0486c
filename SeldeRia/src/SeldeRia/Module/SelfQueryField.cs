/*
 * Holds one field's description as settable properties with no logic. quickCalculation nests a
 * SelfQueryQuickCalculation, and it stays null unless a caller assigns one. The string members
 * default to null.
 */
using Newtonsoft.Json.Linq;
using SeldeRia.Helper;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace SeldeRia.Module
{
    public class SelfQueryField
    {
        public string id { get; set; }

        public string name { get; set; }

        public string alias { get; set; }

        public string desc { get; set; }

        public string businessCaliber { get; set; }

        public string dataType { get; set; }

        public string dataFormat { get; set; }

        public string type { get; set; }

        public string referenceFieldId { get; set; }

        public SelfQueryQuickCalculation quickCalculation { get; set; }

        public string orderBy { get; set; }

        public string extension { get; set; }
    }
}
