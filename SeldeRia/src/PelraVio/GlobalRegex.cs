/*
 * Static regular expressions, created once, for A1-style sheet addresses and plain numeric text.
 */
using System.Text.RegularExpressions;

namespace PelraVio
{
    internal class GlobalRegex
    {
        public GlobalRegex()
        {
        }

        #region Regex

        /// <summary>
        /// Not anchored, so it finds absolute references such as "$A$1" or "$A$1:$C$10" inside
        /// longer formula text.
        /// </summary>
        public static Regex regCellRangeAddress = new Regex(@"\$[A-Z]+\$\d+(:\$[A-Z]+\$\d+)?");
        public static Regex regexAllCells = new Regex(@"\$IV\$65536");
        public static Regex regexCell = new Regex(@"^[A-Z]+[1-9]\d*$");
        public static Regex regRowAddress = new Regex(@"^\$(\d+)(:\$(\d+))?$");
        public static Regex regColAddress = new Regex(@"^\$([A-Z]+)(:\$([A-Z]+))?$");
        public static Regex regNumber = new Regex(@"^[+-]?\d*[.]?\d*$");
        #endregion
    }
}
