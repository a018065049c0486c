/*
 * Sorts number format strings into kinds using regex matches and decimal parsing.
 */
using System;
using System.Text.RegularExpressions;
namespace SeldeRia.Util
{
    public static class NumberFormatUtil
    {
        /// <summary>
        /// Matches "#,##" or a "0" anywhere in the format, so both "0.00" and "#,##0" count.
        /// </summary>
        private static string numberPattern = @"(#,##|0)";
        
        private static string fractionPattern = @"#\s\?+/(\d|\?)+";
        public static bool IsNumber(string format)
        {
            return Regex.IsMatch(format, numberPattern);
        }
        public static bool IsFraction(string format)
        {
            return Regex.IsMatch(format, fractionPattern);
        }

        /// <summary>
        /// True only for text that contains E or e and parses as a decimal with an exponent, e.g.
        /// "1.5E3"; "E" alone gives false. The null provider means current-culture separators.
        /// </summary>
        public static bool IsENumber(this string format)
        {

            if (format.Contains("E") || format.Contains("e"))
            {
                decimal result = new decimal(0);
                bool isNum = Decimal.TryParse(format, System.Globalization.NumberStyles.Float, null, out result);
                return isNum;
            }
            return false;
        }
      
    }

}
