/*
 * Plain parameter definition with string properties and a list of ReferenceParameter entries that
 * stays null until assigned.
 */
using System.Collections.Generic;

namespace SeldeRia.Module
{
    public class ParamDefine
    {
        public string id { get; set; }

        public string alias { get; set; }

        public string name { get; set; }

        public string sourceType { get; set; }

        public string extension { get; set; }
        
        public string paramDefine { get; set; }

        public List<ReferenceParameter> referenceParameters { get; set; }
    }
}
