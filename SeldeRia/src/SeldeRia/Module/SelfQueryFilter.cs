/*
 * Holds one filter's settings as settable properties with no logic. field nests a
 * SelfQueryFilterField. The delimiters and values lists are not created here, so they stay null
 * until assigned. listColumnCount defaults to 0.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using SeldeRia.Helper;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace SeldeRia.Module
{
    public class SelfQueryFilter
    {
        public string id { get; set; }

        public string name { get; set; }

        public string alias { get; set; }

        public string valueType { get; set; }

        public string desc { get; set; }

        public string operatorType { get; set; }

        public SelfQueryFilterField field { get; set; }

        public string controlType { get; set; }

        public int listColumnCount { get; set; }

        public List<string> delimiters { get; set; }

        public string dateFormat { get; set; }

        public List<string> values { get; set; }

        // 扩展字段,key-value形式
        public string extension { get; set; }
    }
}
