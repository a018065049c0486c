/*
 * Plain record of one cell's row, column, id string and value.
 */
using System;

namespace SeldeRia.Module
{
    public class LastCellData
    {
        public int row;
        public int column;
        public string cellid;
        public Object value;
    }
}
