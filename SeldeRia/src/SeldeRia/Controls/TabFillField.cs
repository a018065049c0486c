/*
 * Holds the target shape, a cell value and its sheet name.
 */
using Newtonsoft.Json;
namespace SeldeRia.Controls
{
    public class TabFillField
    {
        public ResObject Shape { get; set; }

        public string CellValue { get; set; }

        public string SheetName { get; set; }
    }
}
