using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace SeldeRia.Helper
{
    class CSVHelper
    {
        /// <summary>
        /// 使用自定义算法处理csv样式的字符串的换行符问题
        /// </summary>
        /// <param name="csvContent"></param>
        /// <returns></returns>
        public static string[][] ConvertCsvToArray(string csvContent)
        {
            // Null or empty input gives zero rows, not one row with an empty cell.
            if (string.IsNullOrEmpty(csvContent))
            {
                return new string[][] { };
            }
            List<string[]> rows = new List<string[]>(); // 存储所有行的数据
            List<string> currentRow = new List<string>(); // 存储当前行的数据
            StringBuilder currentValue = new StringBuilder(""); // 存储当前单元格的值
            bool inQuotes = false; // 标记是否在引号内

            for (int i = 0; i < csvContent.Length; i++)
            {
                if (csvContent[i] == '"')
                {
                    // A doubled quote "" is read as one literal quote and does not toggle quote
                    // mode, except at the start of an unquoted cell where it is an empty quoted value.
                    // For example, a""b becomes a"b.
                    if ((inQuotes || currentValue.Length > 0) && i < csvContent.Length - 1 && csvContent[i + 1] == '"')
                    {
                        // 转义的双引号，直接添加到当前单元格的值中
                        currentValue.Append(csvContent[i]);
                        i++;
                    }
                    else
                    {
                        // 双引号内免除逗号
                        inQuotes = !inQuotes;
                    }
                }
                else if (csvContent[i] == ',')
                {
                    if (!inQuotes)
                    {
                        // 当前单元格的值结束
                        currentRow.Add(currentValue.ToString());
                        currentValue.Clear();
                    }
                    else
                    {
                        // 双引号内的逗号直接添加到当前单元格的值中
                        currentValue.Append(csvContent[i]);
                    }
                }
                else if (csvContent[i] == '\r' && !inQuotes && i < csvContent.Length - 1 && csvContent[i + 1] == '\n')
                {
                    // The \r of an unquoted CRLF line end is not part of the last cell's value.
                }
                else if (csvContent[i] == '\n')
                {
                    // Only an unquoted \n ends a row.
                    if (!inQuotes)
                    {
                        // 当前行的数据结束
                        currentRow.Add(currentValue.ToString());
                        currentValue.Clear();
                        rows.Add(currentRow.ToArray());
                        currentRow.Clear();
                    }
                    else
                    {
                        // 双引号内的换行符直接添加到当前单元格的值中
                        currentValue.Append(csvContent[i]);
                    }
                }
                else
                {
                    // 其他字符直接添加到当前单元格的值中
                    currentValue.Append(csvContent[i]);
                }
            }

            // 处理最后一行的数据
            currentRow.Add(currentValue.ToString());
            currentValue.Clear();
            rows.Add(currentRow.ToArray());
            currentRow.Clear();
            return rows.ToArray();
        }
    }
}
