/*
 * Names a pivot table and its sheet, with its filter kept as JSON text.
 */
namespace SeldeRia.Module
{
    //数据透视表实体类
    public class PivotTableInfo
    {
        public string Name { get; set; }

        public string SheetName { get; set; }

        public string FilterJson { get; set; }
    }
}
