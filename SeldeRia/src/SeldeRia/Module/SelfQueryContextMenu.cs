/*
 * Holds one context-menu entry as settable properties with no logic; order defaults to 0 and
 * access to false until assigned.
 */
using Newtonsoft.Json.Linq;
using SeldeRia.Helper;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace SeldeRia.Module
{
    public class SelfQueryContextMenu
    {
        public string key { get; set; }

        public string text { get; set; }

        public bool access { get; set; }

        public string tiptext { get; set; }

        public string url { get; set; }

        public int order { get; set; }
    }
}
