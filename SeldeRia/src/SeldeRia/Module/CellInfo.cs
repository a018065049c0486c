/*
 * Captures one Excel cell as plain strings: its address, sheet name, content, the DatasetField
 * passed in and the name of the table it sits in. The parameterless constructor leaves everything
 * unset, to be filled in through the properties.
 */
using SeldeRia.Helper;
using System;

namespace SeldeRia.Module
{
    internal class CellInfo
    {
        public CellInfo()
        { }
        public CellInfo(NetOffice.ExcelApi.Range cell, DatasetField df)
        {

            string cellValue = string.Empty;
            // Content is chosen in order: the array formula if the cell is part of an array, else
            // Formula, else Value. Value survives only when Formula comes back null.
            if (cell.Value == null)
            {
                cellValue = "";
            }
            else
            {
                cellValue = cell.Value.ToString();
            }
            if ((bool)cell.HasArray && cell.FormulaArray != null)
            {
                cellValue = cell.FormulaArray.ToString();
            }
            else if (cell.Formula != null)
            {
                cellValue = cell.Formula.ToString();
            }

            CellAdress = cell.Address;
            CellValue = cellValue;
            DatasetField = df;
            SheetName = cell.Worksheet.Name;
            SetListObject(cell);
        }

        /// <summary>
        /// Empty string when the cell is outside any table. If reading ListObject throws, the name
        /// is left unchanged.
        /// </summary>
        private void SetListObject(NetOffice.ExcelApi.Range cell)
        {
            try
            {
                if (cell.ListObject == null)
                {
                    ListObjectName = "";
                }
                else
                {
                    ListObjectName = cell.ListObject.Name;
                }

            }
            catch (Exception)
            {
            }
        }

        public string SheetName { get; set; }
        /// <summary>
        /// 单元格关联的字段
        /// </summary>
        public DatasetField DatasetField { get; set; }
        /// <summary>
        /// 单元格地址
        /// </summary>
        public string CellAdress { get; set; }
        /// <summary>
        /// 单元格内容
        /// </summary>
        public string CellValue { get; set; }
        /// <summary>
        /// 单元格ListObject
        /// </summary>
        public string ListObjectName { get; set; }
    }
}
