/*
 * Bounds of a rectangular cell block as minimum and maximum row and column.
 */
namespace SeldeRia.Module
{
    public class RangeInfo
    {
        public int minrow, maxrow, mincol, maxcol;
    }
}
