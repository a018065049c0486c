/*
 * Splits Excel selections into chart data series and infers a value type for each series.
 * GetDatasourceListFromSelect turns each area of a selection into CellRange series, choosing rows
 * or columns from a command id or from how bound dataset cells extend; AddOrEditField does the
 * same for one edited range. GetDataSourceTypeEntity and ChartOptionAddDataType then tag series
 * with a type from GetRangeDataType, which reads cell bindings, number formats and values, and
 * reuses field metadata held in IFieldCache until a caller asks to clear it. initWorkbookEleInfos
 * separately scans bound cells on every sheet to refresh CurrentDatasetEleInfos from the catalog
 * service.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetOffice.ExcelApi;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using SeldeRia.Helper;
using SeldeRia.Module;
using SeldeRia.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NLog;
using PelraVio;
using ValueType = Talsarix.WebClient.ValueType;

namespace SeldeRia.ECharts
{
    /// <summary>
    /// All state is static, so every caller in the add-in shares the same caches and service
    /// instance.
    /// </summary>
    public static class EChartsHelper
    {
        /// <summary>
        /// Created on the first read of the BusinessViewService property and reused afterwards.
        /// </summary>
        private static BusinessViewService serv;

        /// <summary>
        /// Field metadata keyed by business view id, filled by GetRangeDataType. A null lookup
        /// result is not stored, so it is fetched again next time. Emptied when a caller passes
        /// isClearIField.
        /// </summary>
        private static Dictionary<string, IField[]> IFieldCache { get; set; }

        /// <summary>
        /// Both dictionaries are created here and never replaced, so callers only ever clear or
        /// fill them.
        /// </summary>
        static EChartsHelper()
        {
            CurrentDatasetEleInfos = new Dictionary<string, ICatalogElementInfo>();
            IFieldCache = new Dictionary<string, IField[]>();
        }

        /// <summary>
        /// Catalog element infos keyed by element id, replaced by initWorkbookEleInfos whenever it
        /// finds at least one bound field id.
        /// </summary>
        public static Dictionary<string, Talsarix.WebClient.Http.ICatalogElementInfo> CurrentDatasetEleInfos { get; private set; }

        /// <summary>
        /// Collects the table ids behind bound field cells on every sheet, then loads their catalog
        /// infos. This runs only when WebConnect.hasLogging and listenOnSheetChange are both set.
        /// If the user stops a large scan, or no id is found, CurrentDatasetEleInfos keeps its
        /// previous contents.
        /// </summary>
        public static void initWorkbookEleInfos()
        {
            List<string> ids = new List<string>();
            if ((ExcelAddin.ThisAddin.WebConnect.hasLogging) && (ExcelAddin.ThisAddin.listenOnSheetChange))
            {
                foreach (Worksheet sheet in (ExcelAddin.ThisAddin.ActiveWorkbook as Workbook).Worksheets)
                {
                    // 大表提示
                    ScanRangePrompt scanRangePrompt = new ScanRangePrompt();
                    // One prompt per sheet. It can ask the user whether to keep scanning a large
                    // used range.
                    scanRangePrompt.Start();

                    var sheetUsedRange = SheetHelper.GetSheetUsedRange(sheet);
                    foreach (Range range in sheetUsedRange)
                    {
                        if (scanRangePrompt.IsScan() && !scanRangePrompt.IsScanContinue(sheet.Name, sheetUsedRange.Address))
                        {
                            // Leaves the whole method, so ids from sheets already scanned are not
                            // sent to the catalog service either.
                            return;
                        }

                        if (ExcelAddin.IsField(range))
                        {
                            if (!string.IsNullOrEmpty(range.ID) && CellHelper.GetDatasetFieldByCell(range) != null)
                            {
                                // The cell ID holds the field binding as JSON.
                                var field = JsonConvert.DeserializeObject<DatasetField>(range.ID);
                                if (!string.IsNullOrEmpty(field.Field.Id))
                                {
                                    string[] tmp = field.Field.Id.Split('.');
                                    // A field id of the form FIELD.a.b.c becomes the table id
                                    // TAB.a.b. The builder starts with TAB, adds the empty
                                    // remainder of FIELD and a dot, then each middle segment
                                    // followed by a dot, and finally removes the trailing dot.
                                    // Other ids use their second segment as is.
                                    if (tmp[0] == "FIELD")
                                    {
                                        StringBuilder sb = new StringBuilder("TAB");
                                        sb.Append(tmp[0].Substring("FIELD".Length)).Append('.');
                                        for (int i = 1; i < tmp.Length - 1; ++i)
                                            sb.Append(tmp[i]).Append('.');
                                        --sb.Length;
                                        tmp[1] = sb.ToString();
                                    }

                                    // Duplicates are dropped so each id is requested once.
                                    if (!ids.Contains(tmp[1]))
                                        ids.Add(tmp[1]);
                                }
                            }
                        }
                    }

                    scanRangePrompt.Finished();
                }
            }

            if (ids.Count == 0)
                return;
            ICatalogElementInfo[] eleInfoArr = ExcelAddin.ThisAddin.CatalogService.getCatalogElementInfos(ids.ToArray());
            // Cleared only after the request returns, so a request that throws leaves the old
            // entries in place.
            CurrentDatasetEleInfos.Clear();
            if (eleInfoArr != null)
            {
                foreach (ICatalogElementInfo eleInfo in eleInfoArr)
                {
                    CurrentDatasetEleInfos.Add(eleInfo.element.id, eleInfo);
                }
            }
        }

        public static BusinessViewService BusinessViewService
        {
            get
            {
                // The WebConnect present at first access is the one the cached service keeps.
                if (serv == null)
                {
                    serv = new Talsarix.WebClient.Http.BusinessViewService(ExcelAddin.ThisAddin.WebConnect);
                    return serv;
                }

                return serv;
            }
        }

        /// <summary>
        /// Splits a sheet-qualified address at the last '!'. For example, Sheet1!$A$2:$A$5 gives
        /// WorksheetName Sheet1 and Address $A$2:$A$5. Empty input, no '!', or a '!' in first or
        /// last position returns an empty CellRange.
        /// </summary>
        public static CellRange FromFullAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return new CellRange();
            }
            int index = address.LastIndexOf("!");
            if (index <= 0 || (index + 1 >= address.Length))
            {
                return new CellRange();
            }
            CellRange ret = new CellRange()
            {
                Address = address.Substring(index + 1, address.Length - index - 1),
                WorksheetName = address.Substring(0, index)
            };
            return ret;
        }

        /// <summary>
        /// Builds one CellRange per data series from each area of a selection. A controlId
        /// containing InsertChartRows or InsertChartColumns forces series by rows or by columns;
        /// otherwise the area's bound cells decide, and plain areas fall back to columns. The
        /// address list is shared across areas, so a series reached from two areas is added once.
        /// </summary>
        public static List<CellRange> GetDatasourceListFromSelect(Range ranges, string controlId = "")
        {
            List<CellRange> list = new List<CellRange>();
            if (ranges == null)
            {
                return list;
            }

            List<String> address = new List<string>();
            foreach (Range range in ranges.Areas)
            {
                var forceRows = false;
                var forceColumns = false;
                var cellTraversalCount = 0;
                // Command ids take precedence over any cell bindings.
                if (controlId.Contains("InsertChartRows"))
                {
                    forceRows = true;
                }
                else if (controlId.Contains("InsertChartColumns"))
                {
                    forceColumns = true;
                }
                else
                {
                    // Bound cells are not counted toward the limit, so only about 3000 unbound
                    // cells are examined before the scan gives up looking for an extension
                    // direction.
                    foreach (Range cell in range.Cells)
                    {
                        using (cell)
                        {
                            var field = string.IsNullOrEmpty(cell.ID) ? null : CellHelper.GetDatasetFieldByCell(cell);
                            if (field != null && field.Field != null && field.BizView != null)
                            {
                                if (field.ExtensionDir == ExtensionDirection.LeftToRight)   // 横向（行）扩展
                                {
                                    forceRows = true;
                                }

                                // Vertical extension wins over horizontal, so the scan can stop at
                                // the first such cell.
                                if (field.ExtensionDir == ExtensionDirection.TopToBottom)   // 纵向（列）扩展
                                {
                                    forceColumns = true;
                                    break;
                                }
                                continue;
                            }

                            if (cellTraversalCount++ > 3000)
                            {
                                break;
                            }
                        }
                    }
                }

                // Row-wise series: a single-column area is taken cell by cell; otherwise each row
                // becomes one series with its first cell as the title.
                if (!forceColumns && forceRows)
                {
                    if (range.Columns.Count == 1)
                    {
                        AddOneRowOrColumn(ref list, range, ref address);
                    }
                    else
                    {
                        for (int i = 1; i <= range.Rows.Count; i++)
                        {
                            var r = range.Rows[i];
                            AddCoupleRowsOrColumns(ref list, r, ref address);
                            r.Dispose();
                        }
                    }
                }
                else if (range.Rows.Count == 1)
                {
                    // A single row, whatever the direction, is taken cell by cell.
                    AddOneRowOrColumn(ref list, range, ref address);
                }
                else
                {
                    // Column-wise default: each column becomes one series with its first cell as
                    // the title. The check after the call stops the loop once the 31st column is
                    // done.
                    for (int i = 1; i <= range.Columns.Count; i++)
                    {
                        var r = range.Columns[i];
                        AddCoupleRowsOrColumns(ref list, r, ref address, !forceRows && !forceColumns || controlId.Contains("InsertChartRows") || controlId.Contains("InsertChartColumns"));
                        r.Dispose();
                        if (i > 30)
                            break;
                    }
                }

                // Each area is disposed once its series have been taken.
                range.Dispose();
            }
            return list;
        }

        /// <summary>
        /// Adds each bound cell as its own series named by the field alias, and each formula cell
        /// named with the Formula text. Plain value cells are skipped. The loop stops after about
        /// 1000 cells.
        /// </summary>
        private static void AddOneRowOrColumn(ref List<CellRange> list, Range range, ref List<string> address)
        {
            int count = 0;
            foreach (Range cell in range.Cells)
            {
                if (count++ > 1000)
                {
                    break;
                }
                using (cell)
                {
                    var field = string.IsNullOrEmpty(cell.ID) ? null : CellHelper.GetDatasetFieldByCell(cell);
                    if (field != null && field.Field != null && field.BizView != null)
                    {
                        var t = CellRange.Parse(cell);
                        t.Alias = field.Field.Alias;
                        if (!address.Contains(t.Address))
                        {
                            list.Add(t);
                            address.Add(t.Address);
                        }
                    }
                    else if (cell.HasFormula is true)
                    {
                        var t = CellRange.Parse(cell);
                        t.Alias = SeldaRa.Formula;
                        if (!address.Contains(t.Address))
                        {
                            list.Add(t);
                            address.Add(t.Address);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Treats the first cell as a title and the remaining cells as data. The series is added
        /// only if at least one data cell holds a non-empty value. For example, Sales in A1 and
        /// numbers in A2:A5 give Address $A$2:$A$5 and Alias Sales.
        /// </summary>
        private static void AddCoupleRowsOrColumns(ref List<CellRange> list, Range r, ref List<string> address, bool staticData = false)
        {
            bool isStaticData = true;
            for (int i = 2; i <= r.Cells.Count; i++)
            {
                using (Range cell = r.Cells[i])
                {
                    if (cell.Value != null && !string.IsNullOrEmpty(cell.Value.ToString()))
                    {
                        isStaticData = false;
                    }
                }

                if (i > 1000)
                {
                    return;
                }
            }

            if (!isStaticData)
            {
                var t = new CellRange();
                // A two-cell row or column gives a single-cell address; longer ones give a span
                // from cell 2 to the last cell.
                t.Address = r.Cells.Count == 2 ? r.Cells[2].Address : r.Cells[2].Address + ":" + r.Cells[r.Cells.Count].Address;
                t.WorksheetName = r.Worksheet.Name;
                // A formula header showing #VALUE! or #NAME? is treated like an empty header and
                // gets the empty-title text.
                if (r.Cells[1].HasFormula is true && r.Cells[1].Text != null
                    && (r.Cells[1].Text.ToString() == "#VALUE!" || r.Cells[1].Text.ToString() == "#NAME?"))
                {
                    t.Alias = SeldaRa.EChartsHelper_Empty_Title;
                }
                else
                {
                    t.Alias = r.Cells[1].Value == null || r.Cells[1].Value.ToString() == string.Empty ? SeldaRa.EChartsHelper_Empty_Title : r.Cells[1].Value.ToString();
                }

                if (!address.Contains(t.Address))
                {
                    list.Add(t);
                    address.Add(t.Address);
                }
            }
        }

        /// <summary>
        /// 数据集类型准备
        /// </summary>
        /// <param name="DataSourceChoosed"></param>
        /// <returns></returns>
        public static List<DataSourceEntity> GetDataSourceTypeEntity(List<CellRange> DataSourceChoosed, bool isClearIField)
        {
            // Each entity carries the alias, the full address as id, the inferred type and a
            // display address. Name is left unset, so null-ignoring serialization drops it.
            List<DataSourceEntity> list = new List<DataSourceEntity>();
            if (ExcelAddin.ThisAddin.ActiveWorkbook == null)
            {
                return list;
            }
            var activeSheet = ExcelAddin.ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;
            for (var i = 0; i < DataSourceChoosed.Count; i++)
            {
                // Cells resolves the CellRange to a live range; entries that cannot be resolved
                // are skipped.
                Range ranges = DataSourceChoosed[i].Cells;
                if (ranges == null)
                {
                    continue;
                }

                // The display address drops $ signs and is prefixed with the sheet name only for
                // other sheets, for example Sheet2(A2:A5).
                list.Add(new DataSourceEntity()
                {
                    alias = DataSourceChoosed[i].Alias,
                    id = DataSourceChoosed[i].FullAddress,
                    dataType = GetRangeDataType(ranges).ToString(),
                    address = activeSheet.Name == DataSourceChoosed[i].WorksheetName ? DataSourceChoosed[i].Address.Replace("$", "") : DataSourceChoosed[i].WorksheetName + "(" + DataSourceChoosed[i].Address.Replace("$", "") + ")"
                });
                ranges.Dispose();
            }

            // Clearing only after the loop lets every entry in this call share cached field
            // metadata.
            if (isClearIField)
            {
                IFieldCache.Clear();
            }
            return list;
        }

        /// <summary>
        /// 添加数据集类型，并以json返回
        /// </summary>
        /// <param name="DataSourceChoosed"></param>
        /// <returns></returns>
        public static string DataSourceAddDataType(List<CellRange> DataSourceChoosed, bool isClearIField)
        {
            var list = GetDataSourceTypeEntity(DataSourceChoosed, isClearIField);
            // Produces indented JSON with null properties omitted.
            return JsonConvert.SerializeObject(list, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore
            });
        }

        /// <summary>
        /// Fills dataType for each entry of chartDatas.fieldList in a chart option JSON, reading
        /// each entry's id as a sheet-qualified address. Entries whose address cannot be resolved
        /// keep their old dataType. Empty input, a missing list or any exception yields an empty
        /// string.
        /// </summary>
        public static string ChartOptionAddDataType(string ChartOption, bool isClearIField)
        {
            try
            {
                if (string.IsNullOrEmpty(ChartOption))
                {
                    return string.Empty;
                }
                JObject obj = JObject.Parse(ChartOption);
                // A missing chartDatas makes the second indexer throw, and the catch turns that
                // into an empty string.
                JToken fields = obj["chartDatas"]["fieldList"];
                if (fields == null)
                {
                    return string.Empty;
                }
                var f = fields.Children();
                foreach (var v in f)
                {
                    var pos = FromFullAddress(v["id"].ToString());
                    if (pos.IsAddressExist)
                    {
                        Range range = pos.Cells;
                        v["dataType"] = GetRangeDataType(range).ToString();
                        range.Dispose();
                    }
                }
                return obj.ToString();
            }
            catch
            {
                return string.Empty;
            }
            finally
            {
                // Runs on every exit path, including early returns and errors.
                if (isClearIField)
                {
                    IFieldCache.Clear();
                }
            }
        }

        /// <summary>
        /// Infers one value type for a range, and bound cells decide first. Non-extended COUNT or
        /// DISTINCT_COUNT aggregations count as Int, a Text format returns String at once, and a
        /// business-view binding returns the matching metadata field's type at once. Other
        /// non-empty cells count as String or Number by format and content. Collected types are
        /// ranked String, Number, Int, Date, DateTime; an empty range gives String and any
        /// exception gives Undefined.
        /// </summary>
        private static ValueType GetRangeDataType(Range ranges)
        {
            if (ranges == null)
            {
                return ValueType.String;
            }

            List<ValueType> list = new List<ValueType>();
            try
            {
                foreach (Range r in ranges)
                {
                    using (r)
                    {
                        {
                            DatasetField field = string.IsNullOrEmpty(r.ID) ? null : CellHelper.GetDatasetFieldByCell(r);
                            if (field != null &&
                                field.ExtensionDir == ExtensionDirection.None &&
                                field.DataConfig != null &&
                                field.DataConfig.Type == DataConfigType.Aggregation)
                            {
                                if (field.DataConfig.AggType == AggregationType.COUNT ||
                                    field.DataConfig.AggType == AggregationType.DISTINCT_COUNT)
                                {
                                    list.Add(ValueType.Int);
                                    continue;
                                }
                            }

                            if (field != null && field.Format == CellFormat.Text)
                            {
                                return ValueType.String;
                            }

                            if (field != null && field.BizView != null && !string.IsNullOrEmpty(field.BizView.Id))
                            {
                                IField[] fields = null;
                                // Metadata is fetched once per business view id and cached until a
                                // caller clears IFieldCache.
                                if (!IFieldCache.ContainsKey(field.BizView.Id))
                                {
                                    fields = GetIfields(field);
                                    if (fields != null)
                                    {
                                        IFieldCache.Add(field.BizView.Id, fields);
                                    }
                                }
                                else
                                {
                                    fields = IFieldCache[field.BizView.Id];
                                }

                                if (fields == null)
                                {
                                    // Without metadata the cell's own value is not examined; the
                                    // loop moves on to the next cell.
                                    continue;
                                }

                                // Matches by id or by name. The first bound cell that has metadata
                                // decides the type of the whole range.
                                return fields.Where(x => x.id == field.Field.Id || x.name == field.Field.Name).FirstOrDefault().dataType;
                            }
                        }

                        // Formula results count as Number unless the cell is text-formatted (@).
                        if (r.HasFormula is true)
                        {
                            if (r.Value != null && r.Value.ToString() != string.Empty)
                            {
                                if (r.NumberFormat.ToString().Equals("@"))
                                {
                                    list.Add(ValueType.String);
                                }
                                else
                                {
                                    list.Add(ValueType.Number);
                                }
                            }
                        }
                        else if (r.Value != null && r.Value.ToString() != string.Empty)
                        {
                            // Values passing IsENumber under the General or a percentage format
                            // count as Number. For example, 25% is stored as 0.25.
                            if ((r.NumberFormat.ToString() == "General" || r.NumberFormat.ToString().EndsWith("%")) && (r.Value.ToString().IsENumber()))
                            {
                                list.Add(ValueType.Number);
                                continue;
                            }

                            // Otherwise a value that fails regNumber, or any text-formatted cell,
                            // counts as String; a matching value counts as Number.
                            if (!GlobalRegex.regNumber.IsMatch(r.Value.ToString()) || r.NumberFormat.ToString().Contains("@"))
                            {
                                list.Add(ValueType.String);
                            }
                            else if (GlobalRegex.regNumber.IsMatch(r.Value.ToString()))
                            {
                                list.Add(ValueType.Number);
                            }
                        }
                    }
                }
            }
            catch
            {
                return ValueType.Undefined;
            }


            // For example, one text cell among numbers makes the whole range String.
            if (list.Contains(ValueType.String))
            {
                return ValueType.String;
            }
            if (list.Contains(ValueType.Number))
            {
                return ValueType.Number;
            }
            if (list.Contains(ValueType.Int))
            {
                return ValueType.Int;
            }
            if (list.Contains(ValueType.Date))
            {
                return ValueType.Date;
            }
            if (list.Contains(ValueType.DateTime))
            {
                return ValueType.DateTime;
            }

            return ValueType.String;
        }

        /// <summary>
        /// Loads field metadata for a resource id against the active workbook's bind data. Returns
        /// null if either argument is empty.
        /// </summary>
        public static IField[] GetIfields(string type, string nodeId)
        {
            if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(nodeId))
            {
                return null;
            }

            WorkbookBindData workbook = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook);
            List<IField> list = DatasetMetaDataHelper.GetFieldsByResourceId(nodeId, workbook);
            return list.ToArray();
        }

        /// <summary>
        /// Returns null when the binding has no field id, and GetRangeDataType then leaves that
        /// view uncached.
        /// </summary>
        private static IField[] GetIfields(DatasetField f)
        {
            if (f == null || f.Field == null || string.IsNullOrEmpty(f.Field.Id))
            {
                return null;
            }
            List<IField> list = DatasetMetaDataHelper.GetFieldsByFieldId(f);
            return list.ToArray();
        }

        /// <summary>
        /// Serializes field metadata to compact JSON for the data source list. A null array gives
        /// [], null entries are skipped, and alias falls back to name when it is empty.
        /// </summary>
        public static string GetDataSetSourceJson(IField[] ifields)
        {
            if (ifields == null)
            {
                return "[]";
            }
            else
            {
                List<DataSourceEntity> list = new List<DataSourceEntity>();
                foreach (var field in ifields)
                {
                    if (field == null)
                    {
                        continue;
                    }
                    list.Add(new DataSourceEntity()
                    {
                        dataType = field.dataType.ToString(),
                        id = field.id,
                        alias = string.IsNullOrEmpty(field.alias) ? field.name : field.alias,
                        name = field.name
                    });
                }
                return JsonConvert.SerializeObject(list, new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore
                });
            }
        }

        /// <summary>
        /// Builds one series from an edited range, taking the title from the first cell by the same
        /// rule as AddCoupleRowsOrColumns. One cell gives that cell with the title; two cells give
        /// the second cell; more give cell 2 through the last, so A1:A10 becomes $A$2:$A$10. Unlike
        /// AddCoupleRowsOrColumns, no data check is made.
        /// </summary>
        public static CellRange AddOrEditField(Range range)
        {
            CellRange ret = null;
            string title = SeldaRa.EChartsHelper_Empty_Title;


            if (range.Cells.Count >= 1)
            {
                if (range.Cells[1].HasFormula is true && range.Cells[1].Text != null
                    && (range.Cells[1].Text.ToString() == "#VALUE!" || range.Cells[1].Text.ToString() == "#NAME?"))
                {
                    title = SeldaRa.EChartsHelper_Empty_Title;
                }
                else
                {
                    title = range.Cells[1].Value == null || range.Cells[1].Value.ToString() == string.Empty ? SeldaRa.EChartsHelper_Empty_Title : range.Cells[1].Value.ToString();
                }
            }
            if (range.Count == 1)
            {
                ret = CellRange.Parse(range);
                ret.Alias = title;
            }
            else if (range.Count == 2)
            {
                ret = CellRange.Parse(range.Last());
                ret.Alias = title;
            }
            else
            {
                ret = new CellRange()
                {
                    WorksheetName = range.Worksheet.Name,
                    Address = range.Cells[2].Address + ":" + range.Last().Address,
                    Alias = title
                };
            }

            return ret;
        }

        /// <summary>
        /// Reports whether the current selection, split into series as the given command would
        /// split it, yields any series of more than 100 cells. A single empty cell gives false, and
        /// errors are logged and give false.
        /// </summary>
        public static bool CheckEchartRangeCountOver100(string id)
        {
            try
            {
                Range Cel = ExcelAddin.ThisAddin.Application.Selection as Range;
                if (Cel != null && Cel.Count >= 1 && Cel.Value != null)
                {
                    var arr = EChartsHelper.GetDatasourceListFromSelect(Cel, id);
                    for (int i = 0; i < arr.Count; i++)
                    {
                        if (arr[i].Cells.Count > 100)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex);

            }

            return false;
        }
    }

    /// <summary>
    /// Shape of each entry in the data source JSON. The lower-case property names become the JSON
    /// keys.
    /// </summary>
    public class DataSourceEntity
    {
        /// <summary>
        /// The sheet-qualified address of a selected series, or the id of a metadata field.
        /// </summary>
        public string id { get; set; }

        public string alias { get; set; }

        /// <summary>
        /// Name of a ValueType member, such as Number.
        /// </summary>
        public string dataType { get; set; }

        /// <summary>
        /// Display address, set only for selected series.
        /// </summary>
        public string address { get; set; }

        /// <summary>
        /// Set only for metadata fields.
        /// </summary>
        public string name { get; set; }
    }
}
