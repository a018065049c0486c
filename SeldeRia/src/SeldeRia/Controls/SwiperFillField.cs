/*
 * Mutable holder grouping a ResObject with a cell value and sheet name, without validation.
 */
namespace SeldeRia.Controls
{
    public class SwiperFillField
    {
        public ResObject Shape { get; set; }
        public string CellValue { get; set; }
        public string SheetName { get; set; }
    }
}
