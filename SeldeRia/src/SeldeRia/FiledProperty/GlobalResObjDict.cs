using System;
using System.Collections.Generic;
using System.Linq;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using SeldeRia.Helper;

namespace SeldeRia.FiledProperty
{
    /// <summary>
    /// 工作簿中用到的资源: the datasets behind the bound fields, their fields, and the parameters of those
    /// datasets and of linked reports. Parameters are keyed by alias; the first parameter seen for an
    /// alias is the one in ParamDict and WholeParamDict, while AllParamDict keeps every one.
    /// </summary>
    public class GlobalResObjDict
    {
        private readonly Dictionary<string, ICatalogElement> catalogCache;

        /// <summary>
        /// fieldSet maps a field id to the field (its BizView is the dataset) and its catalog element;
        /// the caches are those filled while the fields were checked. Self-query fields have no
        /// server parameters, so only the other datasets are asked for theirs.
        /// </summary>
        public GlobalResObjDict(AddinWebConnect addInStatus, Dictionary<string, Tuple<DatasetField, ICatalogElement>> fieldSet,
            Dictionary<string, ICatalogElement> catalogCache, Dictionary<string, ICatalogElement[]> childrenCache)
        {
            this.catalogCache = catalogCache;
            ParamDict = new Dictionary<string, ResObject>();
            WholeParamDict = new Dictionary<string, Parameter>();
            AllParamDict = new Dictionary<string, List<Parameter>>();
            AllParamReportDict = new Dictionary<string, ResObject>();
            ReportFieldsDict = new Dictionary<string, ResObject[]>();
            ReportParamsDict = new Dictionary<string, ResObject[]>();
            ParamReportsDict = new Dictionary<string, List<ResObject>>();
            FieldID2ReportIdDict = new Dictionary<string, string>();
            listDatasetIds = new List<string>();
            listDatasetField = new List<DatasetField>();

            Dictionary<string, List<ResObject>> fieldsByDataset = new Dictionary<string, List<ResObject>>();
            List<ResObject> datasets = new List<ResObject>();
            foreach (var pair in fieldSet)
            {
                DatasetField field = pair.Value.Item1;
                string datasetId = field.BizView != null && !string.IsNullOrEmpty(field.BizView.Id) ? field.BizView.Id
                    : (pair.Value.Item2 != null ? pair.Value.Item2.pid : null);
                if (string.IsNullOrEmpty(datasetId))
                    continue;
                FieldID2ReportIdDict[pair.Key] = datasetId;
                if (!fieldsByDataset.ContainsKey(datasetId))
                {
                    fieldsByDataset.Add(datasetId, new List<ResObject>());
                    if (!FieldHelper.IsSelfQuertField(pair.Key))
                        datasets.Add(field.BizView != null && !string.IsNullOrEmpty(field.BizView.Id) ? field.BizView : GetDataset(datasetId, addInStatus));
                }
                fieldsByDataset[datasetId].Add(field.Field);
            }
            foreach (var pair in fieldsByDataset)
            {
                // All fields of the dataset when its children were read, else the bound ones.
                ICatalogElement[] children;
                if (childrenCache.TryGetValue(pair.Key, out children) && children != null && children.Length > 0)
                    ReportFieldsDict[pair.Key] = children.Select(c => new ResObject(c)).ToArray();
                else
                    ReportFieldsDict[pair.Key] = pair.Value.ToArray();
            }
            foreach (ResObject dataset in datasets)
            {
                AddParams(dataset, new ClientReportService(addInStatus).getBusinessViewParams(dataset.Id));
            }
        }

        /// <summary>alias → 参数</summary>
        public Dictionary<string, ResObject> ParamDict { get; private set; }

        /// <summary>alias → 参数定义</summary>
        public Dictionary<string, Parameter> WholeParamDict { get; private set; }

        /// <summary>alias → every parameter with that alias, from all datasets</summary>
        public Dictionary<string, List<Parameter>> AllParamDict { get; private set; }

        /// <summary>parameter id → the dataset it belongs to</summary>
        public Dictionary<string, ResObject> AllParamReportDict { get; private set; }

        /// <summary>dataset id → its fields</summary>
        public Dictionary<string, ResObject[]> ReportFieldsDict { get; private set; }

        /// <summary>dataset or linked report id → its parameters</summary>
        public Dictionary<string, ResObject[]> ReportParamsDict { get; private set; }

        /// <summary>alias → the datasets and reports that have the parameter</summary>
        public Dictionary<string, List<ResObject>> ParamReportsDict { get; private set; }

        /// <summary>field id → dataset id</summary>
        public Dictionary<string, string> FieldID2ReportIdDict { get; private set; }

        /// <summary>Datasets the charts are bound to.</summary>
        public List<string> listDatasetIds;

        /// <summary>Bound fields of the active sheet.</summary>
        public List<DatasetField> listDatasetField;

        /// <summary>
        /// Adds the parameters of datasets not read yet, e.g. those of charts bound to a dataset. A
        /// chart on a self query of the active workbook has no server parameters and is skipped.
        /// </summary>
        public void AddParamByDatasetIds(List<string> ids, AddinWebConnect addInStatus)
        {
            var selfQuerys = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook).SelfQuerys;
            foreach (string id in ids)
            {
                if (ReportParamsDict.ContainsKey(id) || selfQuerys.ContainsKey(id))
                    continue;
                AddParams(GetDataset(id, addInStatus), new ClientReportService(addInStatus).getBusinessViewParams(id));
            }
        }

        /// <summary>
        /// The aliases of the datasets and reports that have the parameter, joined by ",".
        /// </summary>
        public string GetParamReports(string id, string alias)
        {
            List<ResObject> reports;
            if (alias != null && ParamReportsDict.TryGetValue(alias, out reports))
                return string.Join(",", reports.Select(r => r.Alias).Distinct());
            ResObject report;
            if (id != null && AllParamReportDict.TryGetValue(id, out report))
                return report.Alias;
            return string.Empty;
        }

        private void AddParams(ResObject dataset, List<Parameter> parameters)
        {
            List<ResObject> own = new List<ResObject>();
            foreach (Parameter p in parameters ?? new List<Parameter>())
            {
                ResObject param = new ResObject { Id = p.id, Name = p.name, Alias = p.alias };
                own.Add(param);
                if (!AllParamDict.ContainsKey(p.alias))
                    AllParamDict.Add(p.alias, new List<Parameter>());
                AllParamDict[p.alias].Add(p);
                AllParamReportDict[p.id] = dataset;
                if (!ParamDict.ContainsKey(p.alias))
                {
                    ParamDict.Add(p.alias, param);
                    WholeParamDict.Add(p.alias, p);
                }
                if (!ParamReportsDict.ContainsKey(p.alias))
                    ParamReportsDict.Add(p.alias, new List<ResObject>());
                ParamReportsDict[p.alias].Add(dataset);
            }
            ReportParamsDict[dataset.Id] = own.ToArray();
        }

        private ResObject GetDataset(string id, AddinWebConnect addInStatus)
        {
            ICatalogElement element;
            if (!catalogCache.TryGetValue(id, out element))
            {
                element = new CatalogService(addInStatus).getCatalogElementById(id);
            }
            return element == null ? new ResObject { Id = id } : new ResObject(element);
        }
    }
}
