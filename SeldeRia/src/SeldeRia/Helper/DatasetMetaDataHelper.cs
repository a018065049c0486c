using System;
using System.Collections.Generic;
using System.Linq;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using SeldeRia.Module;
using ValueType = Talsarix.WebClient.ValueType;

namespace SeldeRia.Helper
{
    /// <summary>
    /// Fields and parameters of the datasets, fetched from the server once per dataset and kept
    /// for the logged-in session (Initialize at login, Destory at logout).
    /// </summary>
    public static class DatasetMetaDataProvider
    {
        private static WebConnect _webConnect;
        private static readonly Dictionary<string, List<IField>> _fields = new Dictionary<string, List<IField>>();
        private static readonly Dictionary<string, List<Parameter>> _params = new Dictionary<string, List<Parameter>>();

        public static void Initialize(WebConnect webConnect)
        {
            Destory();
            _webConnect = webConnect;
        }

        public static void Destory()
        {
            lock (_fields)
            {
                _fields.Clear();
                _params.Clear();
                _webConnect = null;
            }
        }

        private static WebConnect Connection
        {
            get { return _webConnect ?? ExcelAddin._addInStatus; }
        }

        /// <summary>
        /// The output fields of a dataset; empty when it has none.
        /// </summary>
        public static List<IField> GetFields(string datasetId)
        {
            List<IField> fields;
            lock (_fields)
            {
                if (_fields.TryGetValue(datasetId, out fields))
                    return fields;
            }
            IField[] arr = new BusinessViewService(Connection).getOutputFieldListById(datasetId);
            fields = arr == null ? new List<IField>() : arr.ToList();
            lock (_fields)
                _fields[datasetId] = fields;
            return fields;
        }

        /// <summary>
        /// The parameters of a dataset, read from a business view opened for the purpose.
        /// </summary>
        public static List<Parameter> GetParams(string datasetId)
        {
            List<Parameter> result;
            lock (_fields)
            {
                if (_params.TryGetValue(datasetId, out result))
                    return result;
            }
            BusinessViewService service = new BusinessViewService(Connection);
            service.openBusinessView(datasetId);
            try
            {
                Parameter[] arr = service.getOutputParameters();
                result = arr == null ? new List<Parameter>() : arr.ToList();
            }
            finally
            {
                service.closeBusinessView();
            }
            lock (_fields)
                _params[datasetId] = result;
            return result;
        }
    }

    /// <summary>
    /// Looks up dataset fields for cells and self queries. A self query of the workbook (in
    /// bindData) answers from its own definition; any other dataset from the server.
    /// </summary>
    public static class DatasetMetaDataHelper
    {
        /// <summary>
        /// The dataset id in a field id "PREFIX.datasetId.name".
        /// </summary>
        private static string DatasetIdOf(string fieldId)
        {
            string[] parts = fieldId.Split('.');
            return parts.Length > 1 ? parts[1] : fieldId;
        }

        public static List<IField> GetFieldsByResourceId(string resId, WorkbookBindData bindData)
        {
            SeldeRia.Module.SelfQuery query;
            if (bindData != null && bindData.SelfQuerys.TryGetValue(resId, out query) && query.fields != null)
            {
                return query.fields.Select(f => new IField
                {
                    id = f.id,
                    name = f.name,
                    alias = f.alias,
                    desc = f.desc,
                    dataFormat = f.dataFormat,
                    dataType = ParseValueType(f.dataType)
                }).ToList();
            }
            return DatasetMetaDataProvider.GetFields(resId);
        }

        /// <summary>
        /// All fields of the dataset the field belongs to.
        /// </summary>
        public static List<IField> GetFieldsByFieldId(DatasetField f)
        {
            return GetFieldsByResourceId(DatasetIdOf(f.Field.Id), ActiveBindData());
        }

        /// <summary>
        /// The field itself (by id, else by name), or null.
        /// </summary>
        public static IField GetField(DatasetField f)
        {
            if (f == null || f.Field == null || string.IsNullOrEmpty(f.Field.Id))
                return null;
            List<IField> fields = GetFieldsByFieldId(f);
            return fields.FirstOrDefault(x => x.id == f.Field.Id) ?? fields.FirstOrDefault(x => x.name == f.Field.Name);
        }

        public static List<Parameter> GetParams(string viewId, WorkbookBindData bindData)
        {
            return DatasetMetaDataProvider.GetParams(viewId);
        }

        private static WorkbookBindData ActiveBindData()
        {
            ExcelAddin addin = ExcelAddin.ThisAddin;
            return addin == null || addin.ActiveWorkbook == null ? null : addin.GetWorkbookBindData(addin.ActiveWorkbook);
        }

        private static ValueType ParseValueType(string name)
        {
            ValueType t;
            return Enum.TryParse(name, out t) ? t : ValueType.UNKNOWN;
        }
    }
}
