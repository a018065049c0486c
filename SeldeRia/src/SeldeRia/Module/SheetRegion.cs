/*
 * Pairs a sheet name with a cell address and prints them as sheet!address.
 */
using NetOffice.ExcelApi;
using SeldeRia.Helper;

namespace SeldeRia.Module
{
    public class SheetRegion
    {
        public string sheet;
        public string region;

        public SheetRegion(string sheet, string region)
        {
            this.sheet = sheet;
            this.region = region;
        }

        public SheetRegion(Range region)
        {
            this.sheet = ((Worksheet)region.Worksheet).Name;
            // Removing every '$' turns an absolute address such as $A$1:$B$2 into A1:B2, so both
            // constructors produce the same plain form.
            this.region = region.Address.Replace("$","");
        }

        public override string ToString()
        {
            return sheet + "!" + region;
        }
    }
}
