/*
 * Carries one cell's value as public fields: several typed slots, a display string, a null flag
 * and an optional type marker.
 */
using System;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 单元格数据
    /// </summary>
    public class CellData
    {
        public DateTime? dateValue;
        public string displayValue;
        public double doubleValue;
        public int intValue;
        public long longValue;
        public bool @null;
        public string stringValue;
        public ValueType? type;
        public object value;

        /// <summary>
        /// Leaves every field at its default value.
        /// </summary>
        public CellData()
        {
        }
    }
}
