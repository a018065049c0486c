/*
 * Plain holder for one column filter; the defaults are column 1, operator text "xlOr", off, and no
 * criteria.
 */
using System;

namespace SeldeRia.Module
{
    class FilterColumnInfo
    {
        public int Column = 1;
        public String Operator = "xlOr";
        public Boolean On = false;
        public Object Criteria1 = null;
        public Object Criteria2 = null;
    }
}
