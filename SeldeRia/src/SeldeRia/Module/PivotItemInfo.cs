/*
 * Names a pivot item together with its pivot table and sheet; all three default to empty strings.
 */
using System;

namespace SeldeRia.Module
{
    class PivotItemInfo
    {
        public String Name = "";

        public String PivotTableName = "";

        public String SheetName = "";
    }
}
