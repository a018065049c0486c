/*
 * Holds three settable strings with no logic; an instance is nested in
 * SelfQueryField.quickCalculation.
 */
using Newtonsoft.Json.Linq;
using SeldeRia.Helper;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace SeldeRia.Module
{
    public class SelfQueryQuickCalculation
    {
        public string calcType { get; set; }

        public string timeType { get; set; }

        public string timeHierId { get; set; }
	}
}
