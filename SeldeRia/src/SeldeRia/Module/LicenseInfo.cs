/*
 * Holds license state as one boolean per feature, plus the raw data behind it: a set and an array
 * of Function records and the license strings. The class has no logic, and every flag starts false
 * until set elsewhere.
 */
using System.Collections.Generic;

namespace SeldeRia.Module
{
    public class LicenseInfo
    {
        public bool HasLicense { get; set; }

        public bool HasWriteBackLicense { get; set; }
        public bool HasInsightLicense { get; set; }
        public bool HasCombinedQueryLicense { get; set; }
        public bool HasAugmentedDatasetLicense { get; set; }
        public bool HasChartLicense { get; set; }
        public bool HasDataImportLicense { get; set; }
        public bool HasInstrumentsLicense { get; set; }
        public bool HasSqlQueryLicense { get; set; }
        public bool HasOlapQueryLicense { get; set; }
        public bool HasProcedureQueryLicense { get; set; }
        public bool HasTalsarixUnionDBLicense { get; set; }
        public bool HasTalsarixMPPLicense { get; set; }
        public bool HasTalsarixCacheLicense { get; set; }
        public bool HasVisualQueryLicense { get; set; }
        public bool HasJavaQueryLicense { get; set; }
        public bool HasXDatasetLicense { get; set; }
        public bool HasExcelAnalysisLicense { get; set; }
        public bool HasListReportLicense { get; set; }
        public bool HasGroupReportLicense { get; set; }
        public bool HasExecInExcelLicense { get; set; }

        /// <summary>
        /// Starts as an empty set, whereas _functionArr and _licenses start null until assigned.
        /// </summary>
        public HashSet<string> _functionSet = new HashSet<string>();
        public Function[] _functionArr;
        //获取许可证信息返回的许可字符串
        public string[] _licenses;
    }

    /// <summary>
    /// Plain record of one function entry: alias, description, id, name and system id, all strings.
    /// </summary>
    public class Function
    {
        public string alias;
        public string desc;
        public string id;
        public string name;
        public string systemId;
    }
}
