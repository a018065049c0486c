using System;
using System.IO;
using Talsarix.WebClient.Util;

namespace SeldeRia
{
    /// <summary>
    /// Removes what an earlier print of a report left in the add-in's temporary folder, before the
    /// server is asked for a new print file.
    /// </summary>
    public static class UtilityFile
    {
        /// <summary>
        /// The print files (*.sdr2) of the server the connection points at.
        /// </summary>
        public static void DeleteSdr2File(AddinWebConnect addInStatus)
        {
            string dir = PrintDir(addInStatus);
            if (!Directory.Exists(dir))
                return;
            foreach (string file in Directory.GetFiles(dir, "*.sdr2"))
                TryDelete(file);
        }

        /// <summary>
        /// The print configuration kept for the report (reportId.config).
        /// </summary>
        public static void DeleteConfigurationFile(AddinWebConnect addInStatus, string reportId)
        {
            if (string.IsNullOrEmpty(reportId))
                return;
            TryDelete(Path.Combine(PrintDir(addInStatus), reportId + ".config"));
        }

        /// <summary>
        /// One print folder per server host, so that two servers' files are kept apart.
        /// </summary>
        private static string PrintDir(AddinWebConnect addInStatus)
        {
            string host = "local";
            Uri uri;
            if (Uri.TryCreate(addInStatus.getServerInfo().serverURL, UriKind.Absolute, out uri))
                host = uri.Host + "_" + uri.Port;
            return Path.Combine(GlobalConfig.Settings.TempDocDir, "Print", host);
        }

        private static void TryDelete(string file)
        {
            try
            {
                if (File.Exists(file))
                    File.Delete(file);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
