/*
 * Holds shared helpers for the add-in: NLog setup, conversion between Excel column letters and
 * 1-based numbers, parsing of row and column address lists, version-string parsing, and marker
 * exception types. LogConfigUtil.Config loads an XML logging configuration from the assembly's own
 * folder, and the TalsarixAddinDir renderer lets that configuration use the same folder in its
 * paths. GetCols relies on FromExcelColumnName to turn each matched letter group into a column
 * number. The types share no state apart from the static letter table and the static RemoteInvoker
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using NLog;
using NLog.LayoutRenderers;
using NLog.Config;
using NLog.Layouts;
using System.Diagnostics;
using Talsarix.WebClient.Http;
using System.Web;
using System.Threading;
using static SeldeRia.ExcelAddin;
using SeldeRia;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using System.Text.RegularExpressions;

namespace PelraVio
{
    /// <summary>
    /// Registers the renderer under the name TalsarixAddinDir, so an NLog layout can refer to it by
    /// that name.
    /// </summary>
    [LayoutRenderer("TalsarixAddinDir")]
    public class TalsarixAddinDirLayoutRenderer : LayoutRenderer
    {
        private string baseDir;
        public TalsarixAddinDirLayoutRenderer()
        {            
            // The folder is read once, when the renderer is created, and the same string is
            // appended to every log event.
            baseDir = Path.GetDirectoryName(GetType().Assembly.Location);
        }

        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            builder.Append(baseDir);
        }
    }
    public class LogConfigUtil
    {
        /// <summary>
        /// Name of a system-wide named event whose existence decides whether remote-invoker logging
        /// is switched on.
        /// </summary>
        static readonly string Event_Name = "TalsarixWebClientLogViewer";
        public static void Config(string fileName)
        {
            try
            {
                // The file name is resolved against the folder of the assembly that holds this
                // class, not against the current working directory.
                LogManager.Configuration = new XmlLoggingConfiguration(Path.Combine(Path.GetDirectoryName(typeof(LogConfigUtil).Assembly.Location), fileName));
            }
            catch (Exception ex)
            {
                // Loading errors are shown to the user with the message and stack trace rather
                // than thrown, so startup carries on without the new configuration.
                MessageBox.Show(SeldaRa.LogConfigUtil_Config_Err + ex.Message +"\r\n" +  ex.StackTrace);
            }
        }

        public static void ConfigRemoteInvoker()
        {
            try
            {
                // OpenExisting throws when no event of that name exists, so reaching the next line
                // means it exists, and the catch turns logging off.
                EventWaitHandle.OpenExisting(Event_Name);
                RemoteInvoker.EnableLog = true;
            }
            catch
            {
                RemoteInvoker.EnableLog = false;
            }
        }
    }
    public static class ConvertUtil
    {
        /// <summary>
        /// Letter table indexed 0 to 25; position 0 is A, so column number k maps to index k - 1.
        /// </summary>
        public static char[] _iMap = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();

        /// <summary>
        /// Bijective base-26 conversion: there is no zero digit, so a remainder of 0 stands for Z
        /// and borrows one from the quotient. Trace for 52: 52 % 26 = 0, so Z with carry 1 and n =
        /// 2 - 1 = 1; then 1 gives A, giving "AZ". For 27: A, then n = 1, A, giving "AA".
        /// </summary>
        public static string ToExcelColumnName(this int n)
        {
            if (n <= 0)
            {
                throw new Exception(SeldaRa.ConvertUtil_ToExcelColumnName_MustBePositive);
            }

            string ret = "";
            do
            {
                int index = n % 26;
                int carry = 0;
                if (index == 0)
                {
                    index = 26;
                    carry = 1;
                }
                index--;
                ret = _iMap[index] + ret;
                n = n / 26 - carry;
            } while (n > 0);
            return ret;
        }

        /// <summary>
        /// Inverse of ToExcelColumnName: each letter adds its 1-based position after multiplying
        /// the running total by 26, so "AB" gives 1 * 26 + 2 = 28. Letters are matched against the
        /// upper-case table only.
        /// </summary>
        public static int FromExcelColumnName(string name)
        {
            int ret = 0;
            for (int i = 0; i < name.Length; i++)
            {
                ret *= 26;
                int idx = 0;
                for (; idx < _iMap.Length; idx++)
                {
                    if (_iMap[idx] == name[i])
                        break;
                }
                idx++;
                ret += idx;
            }
            return ret;
        }

        /// <summary>
        /// Splits the address on commas and matches each part with a shared row pattern. Group 1 is
        /// the first row; when the last group matched, it is the end of an inclusive range, so 3
        /// and 5 add rows 3, 4 and 5. Parts that do not match are skipped, and duplicates from
        /// overlapping parts are kept.
        /// </summary>
        public static int[] GetRows(string address)
        {
            List<int> rows = new List<int>();

            string[] parts = address.Split(new char[] { ',' });

            foreach (string part in parts)
            {
                Match match = GlobalRegex.regRowAddress.Match(part);
                if (match.Success)
                {
                    int first = int.Parse(match.Groups[1].Value);
                    int last = first;

                    if (match.Groups[match.Groups.Count - 1].Success)
                    {
                        last = int.Parse(match.Groups[match.Groups.Count - 1].Value);
                    }
                    for (int row = first; row <= last; row++)
                    {
                        rows.Add(row);
                    }
                }
            }

            // Returns rows in ascending order, or null, not an empty array, when no part matched.
            if (rows.Count > 0)
            {
                rows.Sort();
                return rows.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Same scheme as GetRows, but each letter group is turned into a column number first, so a
        /// range from B to D adds 2, 3 and 4. It also returns null when nothing matched.
        /// </summary>
        public static int[] GetCols(string address)
        {
            List<int> cols = new List<int>();

            string[] parts = address.Split(new char[] { ',' });

            foreach (string part in parts)
            {
                Match match = GlobalRegex.regColAddress.Match(part);
                if (match.Success)
                {
                    int first = FromExcelColumnName(match.Groups[1].Value);
                    int last = first;
                    if (match.Groups[match.Groups.Count - 1].Success)
                    {
                        last = FromExcelColumnName(match.Groups[match.Groups.Count - 1].Value);
                    }
                    for (int col = first; col <= last; col++)
                    {
                        cols.Add(col);
                    }
                }
            }

            if (cols.Count > 0)
            {
                cols.Sort();
                return cols.ToArray();
            }

            return null;
        }

        public static double GetApplicationVersion(string applicationVersionString, double defaultVer)
        {
            double ret = defaultVer;
            double.TryParse(applicationVersionString, out ret);
            return ret;
        }

        /// <summary>
        /// Keeps only the text after the last dot before parsing, so "16.0.4266" is parsed as 4266.
        /// </summary>
        public static double GetBuildVesion(string buildString, double defaultVer)
        {
            double ret = defaultVer;
            int lastDot = buildString.LastIndexOf('.');
            if (lastDot >= 0) buildString = buildString.Substring(lastDot + 1);
            double.TryParse(buildString, out ret);
            return ret;
        }
    }

    /// <summary>
    /// These marker exceptions carry an empty message; the cause, if any, is kept as the inner
    /// exception so that callers can tell the cases apart by type.
    /// </summary>
    class InEditException : Exception
    {
        public InEditException(Exception e) : base(string.Empty, e) { }
    }
    class ProcedureNotBindParamsException : Exception
    {
        public ProcedureNotBindParamsException(Exception e) : base(string.Empty, e) { }
    }
    class ExcelAnalysisCancelException : Exception
    {
        public ExcelAnalysisCancelException(Exception e) : base(string.Empty, e) { }
        public ExcelAnalysisCancelException() : base(string.Empty, new Exception()) { }
    }
    class ExcelAnalysisErrorException : Exception
    {
        public ExcelAnalysisErrorException(Exception e) : base(string.Empty, e) { }
        public ExcelAnalysisErrorException() : base(string.Empty, new Exception()) { }
    }
}
