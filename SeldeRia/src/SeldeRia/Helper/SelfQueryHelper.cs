using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Excel = NetOffice.ExcelApi;
using ToolStrip = System.Windows.Forms.ToolStrip;
using Button = System.Windows.Forms.Button;
using NetOffice.ExcelApi;
using Office = NetOffice.OfficeApi;
using VBIDE = NetOffice.VBIDEApi;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talsarix.WebClient;
using Talsarix.WebClient.Data;
using Talsarix.WebClient.Http;
using SeldeRia.ECharts;
using SeldeRia.Module;
using SeldeRia.Controls;
using Talsarix.WebClient.Util;
using WordAddInBase.Util;

namespace SeldeRia.Helper
{
    using SelfQuery = SeldeRia.Module.SelfQuery;
    public class SelfQueryHelper
    {
        public static List<SeldeRia.Module.SelfQueryContextMenu> SelfQueryContextMenus = new List<Module.SelfQueryContextMenu>();

        public static Dictionary<String, Bitmap> SelfQueryTypeImage = new Dictionary<string, Bitmap>() { { SelfQueryType.MODEL_VIEW.ToString(),SeldaRa.AUGMENTED_DATASET }, { SelfQueryType.SQL_VIEW.ToString(),SeldaRa.RAWSQL_BUSINESS_VIEW } };

        public static SelfQuery CopySelfQueryData = null;
        public static Boolean ShowSystemDataset = false;

        public static void GetSelfQueryContextMenu(WebConnect webConnect, Form waiting)
        {
            // Cleared before the fetch, so after a failure the list stays empty instead of keeping
            // the old menus.
            SelfQueryContextMenus.Clear();
            try
            {
                SelfQueryService service = new SelfQueryService(webConnect);

                JArray jArray = service.getSelfQueryFunction();
                if (jArray != null)
                {
                    for (int i = 0; i < jArray.Count; i++)
                    {
                        JObject data = jArray[i] as JObject;
                        string key = data["key"].ToString();
                        int order = Convert.ToInt32(data["order"]);
                        string name = data["text"].ToString();
                        // Access is granted only for the exact lowercase text "true".
                        Boolean access = data["access"].ToString() == "true";
                        string url = data["url"].ToString();
                        var menu = new SelfQueryContextMenu();
                        menu.key = key;
                        menu.text = name;
                        menu.access = access;
                        menu.tiptext = name;
                        menu.url = url;
                        menu.order = order;
                        SelfQueryContextMenus.Add(menu);

                        Bitmap image = SeldaRa.AUGMENTED_DATASET;
                        if (SelfQueryTypeImage.ContainsKey(key))
                        {
                            image = SelfQueryTypeImage[key];
                        }
                        //获取图标
                        if (waiting != null && waiting.InvokeRequired)
                        {
                            waiting.Invoke(new Action(() =>
                            {
                                ImageHelper.addCatalogImage(image, key);
                            }));
                        }
                        else
                        {
                            ImageHelper.addCatalogImage(image, key);
                        }

                    }
                    // Sorted by the server-given order after all the menus are loaded.
                    SelfQueryContextMenus = SelfQueryContextMenus.OrderBy(t => t.order).ToList();
                }
            }
            catch (Exception e)
            {
                NLog.LogManager.GetCurrentClassLogger().Error(e);
            }
        }

        public static void GetShowSystemDataset(WebConnect webConnect, Form waiting)
        {
            SystemConfigProvider.Initialize(webConnect);
            var _sc = SystemConfigProvider.Retrieve<string>("SPREAD_SHEET_EXCELADDIN_REPORT_SHOW_SYSTEMDATASET");
            // Any value other than a case-insensitive "true", or a missing setting, leaves this
            // false.
            if (_sc != null && _sc.Value != null && _sc.Value.ToLower() == "true")
            {
                ShowSystemDataset = true;
                return;
            }
            ShowSystemDataset = false;
        }

        public static DataSet InitSelfQueryFolder()
        {
            DataSet ds = new DataSet();
            DataTable dt_folder = new DataTable("t_folder");
            dt_folder.Columns.Add("id");
            dt_folder.Columns.Add("name");
            dt_folder.Columns.Add("alias");
            dt_folder.Columns.Add("desc");
            dt_folder.Columns.Add("parentid");
            dt_folder.Columns.Add("type");
            dt_folder.Columns.Add("queryType");
            dt_folder.Columns.Add("index");
            dt_folder.Columns.Add("hasChild");
            dt_folder.Columns.Add("isExpanded");
            dt_folder.Columns.Add("isSelected");
            DataRow rootRow = dt_folder.NewRow();
            rootRow["id"] = "root";
            rootRow["name"] = "root";
            rootRow["alias"] = "root";
            rootRow["desc"] = "";
            rootRow["parentid"] = "";
            rootRow["type"] = "";
            rootRow["queryType"] = "";
            rootRow["index"] = "0";
            rootRow["hasChild"] = "True";
            rootRow["isExpanded"] = "True";
            rootRow["isSelected"] = "False";
            dt_folder.Rows.Add(rootRow);
            ds.Tables.Add(dt_folder);
            return ds;
        }
        public static void SaveSelfQueryLog(NetOffice.ExcelApi.Workbook workbook, OperationLogType operationType, SelfQuery selfQuery)
        {
            SelfQueryOperationLog selfQueryOperationLog = new SelfQueryOperationLog();
            // The log records local time, not UTC.
            string dsLocalTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            selfQueryOperationLog.id = Guid.NewGuid().ToString("N");
            selfQueryOperationLog.operationTime = dsLocalTime;
            selfQueryOperationLog.queryId = selfQuery.id;
            selfQueryOperationLog.queryAlias = selfQuery.alias;
            selfQueryOperationLog.queryName = selfQuery.name;
            selfQueryOperationLog.operationType = operationType.ToString();
            selfQueryOperationLog.queryType = selfQuery.queryType;
            WorkbookBindData bdata = ExcelAddin.ThisAddin.GetWorkbookBindData(workbook);
            // Dictionary.Add throws on a duplicate id, which a new GUID avoids.
            bdata.SelfQueryOperationLogs.Add(selfQueryOperationLog.id, selfQueryOperationLog);
        }


        public static ParamDefine JobjectToParamDefine(JObject data)
        {
            var paramDefine = new ParamDefine();
            var id = data["id"].ToString();
            // A bare id gets the full "PARAMDEFINE.ParamDefine." prefix. An id that already has a
            // dot is kept as is.
            if(!id.Contains("."))
            {
                id = CatalogElementType.PARAMDEFINE.ToString() + ".ParamDefine." + id;
            }
            paramDefine.id = id;
            paramDefine.alias = data["alias"].ToString();
            paramDefine.name = data["name"].ToString();
            paramDefine.sourceType = data["sourceType"].ToString();
            var referenceParameters = (JArray)data["referenceParameters"];
            if (referenceParameters!=null)
            {
                paramDefine.referenceParameters = new List<ReferenceParameter>();
                for (int i = 0; i < referenceParameters.Count; i++)
                {
                    var reference = new ReferenceParameter();
                    reference.viewId = referenceParameters[i]["queryId"].ToString();
                    reference.parameterId = referenceParameters[i]["parameterId"].ToString();

                    paramDefine.referenceParameters.Add(reference);
                }
            }

            paramDefine.paramDefine = JsonConvert.SerializeObject(data);

            return paramDefine;
        }

        public static JObject GetAugmentedParams(string resid,string paramid)
        {
            var service = new SelfQueryService((WebConnect)ExcelAddin.ThisAddin.WebConnect);
            var parms = service.getAugmentedParams(resid);
            // service.getAugmentedParams(resid) returns a list that is scanned for the parameter.
            // Returns null when nothing matches.
            for (int i = 0; i < parms.Count; i++)
            {
                var jo = (JObject)parms[i];
                var id = jo["id"].ToString();
                if (id == paramid)
                { 
                    return parms[i] as JObject;
                }else if(paramid.IndexOf(".")>0 && paramid.Substring(paramid.LastIndexOf(".")+1)==id)
                {
                    return jo;
                }
            }

            return null;
        }

        public static bool CheckAndChangeAugmentedDataset(NetOffice.ExcelApi.Workbook workbook)
        {
            // Answering No leaves the workbook untouched. Anything else goes on with the
            // conversion.
            if(DialogResult.No == MessageBox.Show(SeldaRa.ReportHelper_ConvertAugmentedToSelfQuery, SeldaRa.System_Tip,MessageBoxButtons.YesNo))
            {
                return false;
            }
            // Events are off while cell IDs and values are rewritten. The finally block restores
            // the previous value even when an error is thrown.
            var oldEnableEvent = ExcelAddin.ThisAddin.Application.EnableEvents;
            WorkbookBindData bdata = ExcelAddin.ThisAddin.GetWorkbookBindData(workbook);
            try
            {
                ExcelAddin.ThisAddin.Application.EnableEvents = false;

                // Rebuilt from scratch on every run, so fields collected in an earlier run are not
                // carried over.
                bdata.AugmentedDatasetField.Clear();

                PageConfigForm pagecenter = new PageConfigForm();
                pagecenter.Init(workbook);

                var sheets =  workbook.Worksheets;
                var regions = pagecenter.PageConfig.Regions;
                #region 过滤出增强数据集
                foreach (Excel.Worksheet sheet in sheets)
                {
                    var cells = sheet.UsedRange.Cells;

                    foreach (Excel.Range cell in cells)
                    {
                        var cellId = cell.ID;
                        if (String.IsNullOrEmpty(cellId))
                            continue;

                        var datasetField = CellHelper.GetDatasetFieldByCellID(cell, cellId);
                        if (datasetField == null)
                            continue;

                        // Only cells bound to augmented dataset fields are collected, grouped by
                        // sheet name.
                        if (datasetField.Field.Id != string.Empty &&
                            FieldHelper.IsAugmentedField(datasetField.Field.Id))
                        {
                            if (!bdata.AugmentedDatasetField.ContainsKey(sheet.Name))
                            {
                                bdata.AugmentedDatasetField.Add(sheet.Name, new List<DatasetField>());
                            }
                            bdata.AugmentedDatasetField[sheet.Name].Add(datasetField);
                        }
                    }
                }
                #endregion


                #region 区域划分
                foreach (Excel.Worksheet sheet in sheets)
                {
                    //region:"区域":["A8:F17"] 或者A8:F17
                    if (bdata.AugmentedDatasetField.ContainsKey(sheet.Name))
                    {
                        var dataregions = new Dictionary<string, List<DatasetField>>();
                        // With configured regions, a field goes only to a region that fully
                        // contains its cell. A field inside no configured region is not converted.
                        // Without regions, the whole used range is treated as one region.
                        if (regions != null && regions.ContainsKey(sheet.Name))
                        {
                            foreach (var region in regions[sheet.Name])
                            {
                                //只处理区域中的单元格
                                if (bdata.AugmentedDatasetField.ContainsKey(sheet.Name))
                                {
                                    var region_range = sheet.Range(region);
                                    foreach (DatasetField datasetField in bdata.AugmentedDatasetField[sheet.Name])
                                    {
                                        var cell = sheet.Cells[datasetField.Row, datasetField.Column];
                                        var intersect = ExcelAddin.ThisAddin.Application.Intersect(cell, region_range);
                                        // The intersect count must equal the cell count, so a
                                        // merged cell that is only partly inside the region is
                                        // left out.
                                        if (intersect != null && intersect.Count == cell.Count)
                                        {
                                            if (!dataregions.ContainsKey(region))
                                            {
                                                dataregions.Add(region, new List<DatasetField>());
                                            }
                                            dataregions[region].Add(datasetField);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //整个工作表作为一个区域
                            dataregions.Add(sheet.UsedRange.Address, bdata.AugmentedDatasetField[sheet.Name].ToList());
                        }

                        foreach (var dataregion in dataregions)
                        {
                            //继续处理
                            var regionFields = dataregion.Value;
                            var fieldToQueryMap = new Dictionary<string, SelfQuery>();
                            var GroupbyQuery = new Dictionary<string, List<DatasetField>>();
                            for (int i = 0; i < regionFields.Count; i++)
                            {
                                // Fields are grouped by source dataset, so each source dataset in
                                // a region becomes exactly one new self query.
                                if (!GroupbyQuery.ContainsKey(regionFields[i].BizView.Id))
                                {
                                    GroupbyQuery.Add(regionFields[i].BizView.Id, new List<DatasetField>());
                                }
                                GroupbyQuery[regionFields[i].BizView.Id].Add(regionFields[i]);
                            }
                            foreach (var item in GroupbyQuery)
                            {
                                var query = new SelfQuery();
                                var guid = Guid.NewGuid().ToString("N");
                                query.id = guid;
                                // The alias carries the sheet and region address, for example
                                // "Sales-Sheet1!A8:F17", which keeps queries from different
                                // regions apart.
                                query.alias = item.Value.First().BizView.Alias + "-" + sheet.Name + "!" + dataregion.Key;
                                query.name = item.Value.First().BizView.Name;
                                query.type = CatalogElementType.RESOURCE.ToString();
                                query.queryType = SelfQueryType.MODEL_VIEW.ToString();
                                query.viewId = item.Value.First().BizView.Id;
                                query.fields = new List<SelfQueryField>();
                                var viewId2 = item.Value.First().BizView.Id;
                                var fieldInfos = DatasetMetaDataHelper.GetFieldsByResourceId(viewId2, bdata);
                                var service = new AugmentedDataSetForVService((WebConnect)ExcelAddin.ThisAddin.WebConnect);//获取属性数据集类型，判断当前维是那种类型
                                var treeNodeInfos = service.getDataSetFieldTreeNodeVOs(viewId2);
                                for (int k = 0; k < item.Value.Count; k++)
                                {
                                    //更新查询字段标识
                                    var fieldId = item.Value[k].Field.Id;
                                    var augmentedField = item.Value[k];

                                    //处理过滤条件
                                    var conditionGroup = augmentedField.FilterCondition;
                                    // Filter fields are registered on the query before the cell's
                                    // own field, so a field that only shows up in a filter still
                                    // gets a self-query field. This call also rewrites item.Filed
                                    // inside the condition group to point at that new field.
                                    ProcessAugmentedFieldFilterToSelfQueryField(query, fieldInfos, treeNodeInfos, conditionGroup);

                                    var field = GetOrAddSelfQueryField(query, fieldInfos,treeNodeInfos,fieldId);
                                    {
                                        augmentedField.BizView = new ResObject
                                        {
                                            Id = query.id,
                                            Name = query.name,
                                            Alias = query.alias
                                        };
                                        augmentedField.Field = new ResObject()
                                        {
                                            Id = field.id,
                                            Alias = field.alias,
                                            Name = field.name
                                        };
                                    }
                                    var cell = sheet.Cells[augmentedField.Row, augmentedField.Column];
                                    cell.ID = JsonConvert.SerializeObject(augmentedField);
                                    // The cell text is regenerated so the cell shows the new query
                                    // and field names.
                                    cell.Value = augmentedField.GetCellVale(false);
                                }

                                AutoAddSelfQueryParam(query, bdata);

                                // The snapshot is taken after the fields and parameters are added.
                                // Fields added to the query later are not in queryDefine.
                                query.queryDefine = JsonConvert.SerializeObject(query);

                                AddSelfQueryToReport(query, bdata);

                                // Must run after AutoAddSelfQueryParam, which fills
                                // query.parameters.
                                AddParamDefineToReport(workbook, query, bdata);

                                // Maps each source field id to the query that now owns it. The
                                // filter pass below uses this map to find a DataColumn's new
                                // query. Dictionary.Add throws if the same source field id turns
                                // up in two queries of one region, and within a single query the
                                // ids are already unique.
                                query.fields.ForEach(t => fieldToQueryMap.Add(t.referenceFieldId, query));
                            }

                            #region 处理条件单元格过滤
                            //收集单元格过滤ID映射数据集,数据集内部过滤
                            foreach (var groupitem in GroupbyQuery)
                            {
                                var innerfields = groupitem.Value;
                                for (var i = 0; i < innerfields.Count; i++)
                                {
                                    var field = innerfields[i];
                                    var fieldConditionGroup = field.FilterCondition;
                                    ProcessAugmentedFieldFilterDataColumn(fieldToQueryMap, regionFields, fieldConditionGroup);
                                    var conditionCell = sheet.Cells[field.Row, field.Column];
                                    conditionCell.ID = JsonConvert.SerializeObject(field);
                                }
                                
                            }
                            #endregion
                        }
                    }
                    // 修正echart图表
                    var echartPictures = ExcelAddin.ThisAddin._mgr.GetSheetData(sheet).EChartsPictures;
                    var sheetShapeNames = new Dictionary<int, string>();
                    // Shapes is 1-based in Excel, so index i+1 is used. The map from shape ID to
                    // name gives each chart query's alias.
                    for(var i = 0; i < sheet.Shapes.Count; i++)
                    {
                        sheetShapeNames.Add(sheet.Shapes[(i + 1)].ID, sheet.Shapes[(i + 1)].Name);
                    }
                    foreach (var item in echartPictures)
                    {
                        var eChartsField = item.Value;
                        var chartOption = eChartsField.ChartOptionJObject;

                        var temp = chartOption["chartDatas"] as JObject;
                        var mode = temp["datasetMode"];
                        if(mode != null && mode.ToString().ToLower()=="true")
                        {
                            var fieldList = temp["fieldList"] as JArray;
                            // Only charts in dataset mode whose first field is augmented are
                            // converted. The dataset id is taken from the second dot segment of
                            // that field id.
                            if (fieldList.Count > 0)
                            {
                                var firstFieldId = ((fieldList[0] as JObject)["id"]).ToString();

                                if (FieldHelper.IsAugmentedField(firstFieldId))
                                {
                                    var resid = firstFieldId.Split('.')[1];
                                    var service2 = new AugmentedDataSetForVService((WebConnect)ExcelAddin.ThisAddin.WebConnect);//获取属性数据集类型，判断当前维是那种类型
                                    var treeNodeInfos = service2.getDataSetFieldTreeNodeVOs(resid);

                                    var item2 = (ExcelAddin.ThisAddin.CatalogService.getCatalogElementById(resid));
                                    if (item2 != null)
                                    {
                                        var query = new SelfQuery();
                                        var guid = Guid.NewGuid().ToString("N");
                                        query.id = guid;
                                        query.alias = item2.alias + "-" + sheet.Name + "!" + sheetShapeNames[item.Key];
                                        query.name = item2.name;
                                        query.type = CatalogElementType.RESOURCE.ToString();
                                        query.queryType = SelfQueryType.MODEL_VIEW.ToString();
                                        query.viewId = resid;
                                        query.fields = new List<SelfQueryField>();

                                        var fieldInfos = DatasetMetaDataHelper.GetFieldsByResourceId(resid, bdata);
                                        //fields
                                        for (int i = 0; i < fieldList.Count; i++)
                                        {
                                            var field = fieldList[i] as JObject;
                                            var fieldId = ((field)["id"]).ToString();

                                            var existField = GetOrAddSelfQueryField(query, fieldInfos, treeNodeInfos, fieldId);
                                            // The chart JSON is rewritten in place. ChartOption is
                                            // written back from it below.
                                            field["id"] = existField.id;
                                        }

                                        AutoAddSelfQueryParam(query, bdata);

                                        AddParamDefineToReport(workbook, query, bdata);

                                        //主题需要处理domain的字段。其他都直接根据fields中id处理即可。
                                        var domain = chartOption["yAxis"] as JObject;
                                        if (domain != null)
                                        {
                                            var from = domain["min"];
                                            if (from != null && FieldHelper.IsAugmentedField(from.ToString()))
                                            {
                                                var existField2 = GetOrAddSelfQueryField(query, fieldInfos, treeNodeInfos, from.ToString());
                                                domain["min"] = existField2.id;
                                            }
                                            var to = domain["max"];
                                            if (to != null && FieldHelper.IsAugmentedField(to.ToString()))
                                            {
                                                var existField2 = GetOrAddSelfQueryField(query, fieldInfos, treeNodeInfos, to.ToString());
                                                domain["max"] = existField2.id;
                                            }
                                        }
                                        //tooltip//其他
                                        var tooltip = chartOption["tooltip"] as JObject;
                                        if (tooltip != null)
                                        {
                                            var customSetting = tooltip["CustomSetting"] as JObject;
                                            if (customSetting != null)
                                            {
                                                var showOtherData = customSetting["showOtherData"] as JArray;
                                                if (showOtherData != null && showOtherData.Count > 0)
                                                {
                                                    for (var i = 0; i < showOtherData.Count; i++)
                                                    {
                                                        var v = showOtherData[i];
                                                        if (v != null && FieldHelper.IsAugmentedField(v.ToString()))
                                                        {
                                                            var existField = GetOrAddSelfQueryField(query, fieldInfos, treeNodeInfos, v.ToString());
                                                            showOtherData[i] = existField.id;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        var dataProcessing = chartOption["dataProcessing"] as JObject;
                                        if (dataProcessing != null)
                                        {
                                            var sort = dataProcessing["sort"] as JObject;
                                            if (sort != null)
                                            {
                                                var sortfield = sort["sortField"];
                                                if (sortfield != null && FieldHelper.IsAugmentedField(sortfield.ToString()))
                                                {
                                                    var existField = GetOrAddSelfQueryField(query, fieldInfos, treeNodeInfos, sortfield.ToString());
                                                    sort["sortField"] = existField.id;
                                                }
                                            }
                                        }

                                        var sendDataSetting = chartOption["sendDataSetting"] as JObject;
                                        if (sendDataSetting != null)
                                        {
                                            var cellData = sendDataSetting["cellData"] as JArray;
                                            if (cellData != null)
                                            {
                                                for (var i = 0; i < cellData.Count; i++)
                                                {
                                                    var v = cellData[i];
                                                    var ele = v as JObject;
                                                    var senddatatype = ele["senddatatype"];
                                                    if (senddatatype != null && FieldHelper.IsAugmentedField(senddatatype.ToString()))
                                                    {
                                                        var existField = GetOrAddSelfQueryField(query, fieldInfos, treeNodeInfos, senddatatype.ToString());
                                                        ele["senddatatype"] = existField.id;
                                                    }
                                                    var senddatadispalytype = ele["senddatadispalytype"];
                                                    if (senddatadispalytype != null && FieldHelper.IsAugmentedField(senddatadispalytype.ToString()))
                                                    {
                                                        var existField = GetOrAddSelfQueryField(query, fieldInfos, treeNodeInfos, senddatadispalytype.ToString());
                                                        ele["senddatadispalytype"] = existField.id;
                                                    }
                                                }
                                            }
                                            var paramsData = sendDataSetting["paramsData"] as JArray;
                                            if (paramsData != null)
                                            {
                                                for (var i = 0; i < paramsData.Count; i++)
                                                {
                                                    var v = paramsData[i];
                                                    var ele = v as JObject;
                                                    var senddatatype = ele["senddatatype"];
                                                    if (senddatatype != null && FieldHelper.IsAugmentedField(senddatatype.ToString()))
                                                    {
                                                        var existField = GetOrAddSelfQueryField(query, fieldInfos, treeNodeInfos, senddatatype.ToString());
                                                        ele["senddatatype"] = existField.id;
                                                    }
                                                    var senddatadispalytype = ele["senddatadispalytype"];
                                                    if (senddatadispalytype != null && FieldHelper.IsAugmentedField(senddatadispalytype.ToString()))
                                                    {
                                                        var existField = GetOrAddSelfQueryField(query, fieldInfos, treeNodeInfos, senddatadispalytype.ToString());
                                                        ele["senddatadispalytype"] = existField.id;
                                                    }
                                                }
                                            }
                                        }
                                        // The snapshot and the folder rows come after the axis,
                                        // tooltip, sort and send-data fields are added, so they
                                        // hold those fields too.
                                        query.queryDefine = JsonConvert.SerializeObject(query);

                                        AddSelfQueryToReport(query, bdata);

                                        // Repoints the chart at the new query id.
                                        eChartsField.DatasetId = guid;
                                        eChartsField.ChartOption = chartOption.ToString();
                                    }
                                }
                            }
                        }
                    }

                }
                #endregion

                #region 参数修正
                // Parameter ids are fixed only after all sheets and charts are converted, because
                // bdata.ParamDefines is complete only at that point and matching here is by alias.
                foreach (Excel.Worksheet sheet in sheets)
                {
                    if (bdata.AugmentedDatasetField.ContainsKey(sheet.Name))
                    {
                        foreach (DatasetField item in bdata.AugmentedDatasetField[sheet.Name])
                        {
                            var conditionGroup = item.FilterCondition;
                            ProcessAugmentedFieldFilterParameter(item, bdata, conditionGroup);
                            var cell = sheet.Cells[item.Row, item.Column];
                            cell.ID = JsonConvert.SerializeObject(item);
                        }
                    }

                    //处理控件映射的参数
                    var controlPictures = ExcelAddin.ThisAddin._mgr.GetSheetData(sheet).ControlsPicture;
                    foreach (var item in controlPictures)
                    {
                        var controlField = item.Value;
                        if (controlField.DataSource != null)
                        {
                            if (controlField.DataSource.ParamID != null)
                            {
                                // Only links still holding an old PARAM-prefixed id are remapped,
                                // to the first definition with the same alias. Links with no alias
                                // match keep their old id.
                                if (controlField.DataSource.ParamID.StartsWith(CatalogElementType.PARAM.ToString()))
                                {
                                    foreach (var param in bdata.ParamDefines)
                                    {
                                        if (param.Value.alias == controlField.DataSource.ParamAlias)
                                        {
                                            controlField.DataSource.ParamID = param.Value.id;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (controlField.DataSource.ParamID2 != null)
                            {
                                if (controlField.DataSource.ParamID2.StartsWith(CatalogElementType.PARAM.ToString()))
                                {
                                    foreach (var param in bdata.ParamDefines)
                                    {
                                        if (param.Value.alias == controlField.DataSource.ParamAlias2)
                                        {
                                            controlField.DataSource.ParamID2 = param.Value.id;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (controlField.LinkSource != null)
                        {
                            if (controlField.LinkSource.ParamID != null)
                            {
                                if (controlField.LinkSource.ParamID.StartsWith(CatalogElementType.PARAM.ToString()))
                                {
                                    foreach (var param in bdata.ParamDefines)
                                    {
                                        if (param.Value.alias == controlField.LinkSource.ParamAlias)
                                        {
                                            controlField.LinkSource.ParamID = param.Value.id;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (controlField.LinkSource.ParamID2 != null)
                            {
                                if (controlField.LinkSource.ParamID2.StartsWith(CatalogElementType.PARAM.ToString()))
                                {
                                    foreach (var param in bdata.ParamDefines)
                                    {
                                        if (param.Value.alias == controlField.LinkSource.ParamAlias2)
                                        {
                                            controlField.LinkSource.ParamID2 = param.Value.id;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            catch(Exception e)
            {
                NLog.LogManager.GetCurrentClassLogger().Error(e);
                // Rethrows after logging. The finally block still shows the completion message.
                throw e;
            }
            finally
            {
                ExcelAddin.ThisAddin.Application.EnableEvents = oldEnableEvent;
                // The report is marked and the resource pane refreshed whenever any self query
                // exists in bdata, including ones that existed before this run.
                if (bdata.SelfQuerys.Count > 0)
                { 
                    bdata.IsSelfQueryReport = "true";
                    WindowHelper.getResourcePane().SetPanelSelectMode();
                    WindowHelper.getResourcePane().ClearSelfQueryPanelTag();
                    WindowHelper.getResourcePane().InitSelfQueryTreeViewNode();
                }
                MessageBox.Show(SeldaRa.SelfQueryHelper_AutoChangeFinishWaining, SeldaRa.System_Tip, MessageBoxButtons.OK);
            }
            return true;
        }

        private static SelfQueryField GetOrAddSelfQueryField(SelfQuery query,List<IField> fieldInfos,JArray treeNodeInfos, string fieldId)
        {
            var existFields = query.fields.Where(t => t.referenceFieldId == fieldId);

            // First() throws if the field id is missing from the dataset metadata.
            var fieldInfo = fieldInfos.Where(t => t.id == fieldId).First();

            var selfqueryfield = new SelfQueryField();
            if (existFields != null && existFields.Count() > 0)
            {
                selfqueryfield = existFields.First();
            }
            else
            {
                //属性扩展数据集维时，要通过服务请求字段信息
                var treenodeInfo = treeNodeInfos.Where(t => t["id"] != null && t["id"].ToString() == fieldId);

                // The id holds the owning query id, a fresh GUID and the alias, for example
                // "BIZVIEWELEMENT.<queryId>.<guid>-amount", so every new field is unique across
                // queries.
                selfqueryfield.id = CatalogElementType.BIZVIEWELEMENT + "." + query.id + "." + Guid.NewGuid().ToString("N") + "-" + fieldInfo.alias;
                selfqueryfield.name = fieldInfo.name;
                selfqueryfield.alias = fieldInfo.alias;
                if (treenodeInfo != null && treenodeInfo.Count() > 0)
                {
                    selfqueryfield.type = treenodeInfo.First()["type"].ToString();
                }
                else
                {
                    selfqueryfield.type = "";
                }
                selfqueryfield.dataType = fieldInfo.dataType.ToString();
                selfqueryfield.dataFormat = fieldInfo.dataFormat;
                selfqueryfield.quickCalculation = new SelfQueryQuickCalculation() { calcType = "", timeHierId = "", timeType = "" };
                selfqueryfield.referenceFieldId = fieldId;
                query.fields.Add(selfqueryfield);
            }
            return selfqueryfield;
        }

        private static void AddParamDefineToReport(NetOffice.ExcelApi.Workbook workbook, SelfQuery query, WorkbookBindData bdata)
        {

            // An existing definition with the same id is replaced with the updated one that
            // includes the extra reference.
            if (query.parameters != null)
            {
                for (int i = 0; i < query.parameters.Count; i++)
                {
                    var parameter = query.parameters[i];
                    var paramDefineJObject = BuildParamDefineJObject(workbook,parameter, query, bdata);
                    ParamDefine bizParamDefine = JobjectToParamDefine(paramDefineJObject);
                    if (!bdata.ParamDefines.ContainsKey(bizParamDefine.id))
                    {
                        bdata.ParamDefines.Add(bizParamDefine.id, bizParamDefine);
                    }
                    else
                    {
                        bdata.ParamDefines[bizParamDefine.id] = bizParamDefine;
                    }

                }
            }
        }

        private static JObject BuildParamDefineJObject(NetOffice.ExcelApi.Workbook workbook,SelfQueryParam parameter, SelfQuery query, WorkbookBindData bdata)
        {
            JObject paramDefineJObject = new JObject();

            // One definition is shared per parameter alias across all generated queries. Each
            // later query appends its own queryId/parameterId pair to the existing
            // referenceParameters instead of creating a new definition.
            if (bdata.ParamDefines.Values.Any(t => t.alias == parameter.alias))
            {
                var paramDefineStr = bdata.ParamDefines.Values.First(t => t.alias == parameter.alias).paramDefine;
                paramDefineJObject = JObject.Parse(paramDefineStr);
            }
            else
            {
                var newid = CatalogElementType.PARAMDEFINE.ToString() + ".ParamDefine." + System.Guid.NewGuid().ToString("N");
                paramDefineJObject["id"] = newid;

                paramDefineJObject["alias"] = parameter.alias;
                paramDefineJObject["name"] = parameter.name;
                paramDefineJObject["sourceType"] = ParamDefineType.SELF_PRIVATE.ToString("F");
            }

            if (paramDefineJObject["referenceParameters"] == null)
            {
                paramDefineJObject["referenceParameters"] = new JArray();
            }

            var referenceParameters = paramDefineJObject["referenceParameters"] as JArray;
            // The default, component and stand-by settings are filled only the first time a given
            // query/parameter pair is added. If the pair is already present, the braced block
            // below still appends it again.
            if (!(referenceParameters.Any(t => ((JObject)t)["queryId"].ToString() == query.id && ((JObject)t)["parameterId"].ToString() == parameter.id)))
            {
                var fieldInfos = DatasetMetaDataHelper.GetParams(query.viewId, bdata);
                var augmentedParam = GetAugmentedParams(query.viewId,parameter.id);

                // Parameter ids are compared on the last dot segment only. For example,
                // "PARAM.x.p1" matches parameter id "p1", the same short id AutoAddSelfQueryParam
                // produces.
                if (fieldInfos.Any(t => t.id.Split('.').Last() == parameter.id))
                {
                    var fieldInfo = fieldInfos.First(t => t.id.Split('.').Last() == parameter.id);

                    var defaultValue = "";
                    var defaultTextValue = "";
                    var DefauletParams = new Dictionary<string, string[]>();

                    var defaultParamSettingJson = "";
                    var settingsXml = ReportHelper.GetSettingsXml(workbook);
                    var xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(settingsXml);
                    var paramsNode = xmlDoc.SelectSingleNode("//Params") as XmlElement;
                    if (paramsNode != null)
                    {
                        // The leading "//" searches the whole document, not just under Params. The
                        // Params check only requires that some Params element exists.
                        var settingNode = paramsNode.SelectSingleNode("//DefaultParamSetting") as XmlElement;
                        if (settingNode != null)
                        {
                            defaultParamSettingJson = settingNode.InnerText;
                        }
                    }

                    if (!string.IsNullOrEmpty(defaultParamSettingJson))
                    {
                        var DefauletParamSettings = JsonConvert.DeserializeObject<Dictionary<string, JToken>>(defaultParamSettingJson);
                        if (DefauletParamSettings != null)
                        {
                            foreach (KeyValuePair<string, JToken> kv in DefauletParamSettings)
                            {
                                // Only entries marked non-default count. Any earlier entry whose
                                // stored paramId equals this entry's alias is dropped first, then
                                // the entry is stored under its alias as [value, displayValue,
                                // paramId].
                                if (kv.Value["isDefault"].ToString().ToLower() == "false")
                                {
                                    var filterparams = DefauletParams.Where(p => p.Value.Length > 2 && p.Value[2] == (string)kv.Value["alias"]);
                                    if (filterparams != null && filterparams.Count() > 0)
                                    {
                                        var keys = filterparams.Select(p => p.Key).ToList();
                                        foreach (string tag in keys)
                                        {
                                            DefauletParams.Remove(tag);
                                        }
                                    }
                                    DefauletParams[kv.Value["alias"].ToString()] = new string[] { (string)kv.Value["values"]["value"], (string)kv.Value["values"]["displayValue"], (string)kv.Value["paramId"] };
                                }
                            }

                        }
                    }

                    if (DefauletParams.ContainsKey(parameter.alias))
                    {
                        defaultValue = DefauletParams[parameter.alias][0];
                        // Both slots take the value at index 0, so the display text equals the
                        // stored value.
                        defaultTextValue = DefauletParams[parameter.alias][0];
                        paramDefineJObject["defaultType"] = "CONSTLIST";
                        var defaultValueTemp = new JObject();
                        // A multi-select string parameter is split into one [value, text] pair per
                        // item. Any other parameter becomes a single pair.
                        if (fieldInfo.multSelect && (fieldInfo.type == null || fieldInfo.type.ToString() == "" || fieldInfo.type.ToString().ToLower() == "string"))
                        {
                            var value = new JArray();
                            var valueArr = StringUtil.SplitMultiValueString(defaultValue);
                            var displayValueArr = StringUtil.SplitMultiValueString(defaultTextValue);
                            for (var i = 0; i < valueArr.Length; i++)
                            {
                                var temp = new JArray();
                                temp.Add(valueArr[i]);
                                // If there are fewer display parts than values, the whole default
                                // text is used as the fallback for the missing ones.
                                temp.Add(displayValueArr.Length > i ? displayValueArr[i] : defaultTextValue);
                                value.Add(temp);
                            }
                            defaultValueTemp["value"] = value;
                        }
                        else
                        {
                            var value = new JArray();
                            var temp = new JArray();
                            temp.Add(defaultValue);
                            temp.Add(defaultTextValue);
                            value.Add(temp);
                            defaultValueTemp["value"] = value;
                        }
                        paramDefineJObject["defaultValue"] = defaultValueTemp;
                    }else if (augmentedParam != null)
                    {
                        paramDefineJObject["defaultType"] = augmentedParam["defaultType"];
                        paramDefineJObject["defaultValue"] = augmentedParam["defaultValue"];
                    }
                    else
                    {
                        paramDefineJObject["defaultType"] = fieldInfo.defaultType == null ? "CONSTLIST" : fieldInfo.defaultType.ToString();
                        paramDefineJObject["defaultValue"] = fieldInfo.defaultValue;
                    }

                    paramDefineJObject["componentType"] = "INPUT";
                    if (augmentedParam != null)
                    {
                        var componentType = augmentedParam["componentType"];
                        if (componentType != null)
                        {
                            paramDefineJObject["componentType"] = componentType;
                        }

                        var valueType = augmentedParam["valueType"];
                        if (valueType != null)
                        {
                            paramDefineJObject["valueType"] = valueType;
                        }
                        paramDefineJObject["standByType"] = augmentedParam["standByType"];
                        paramDefineJObject["standByValue"] = augmentedParam["standByValue"];
                        paramDefineJObject["rootType"] = augmentedParam["rootType"];
                        paramDefineJObject["rootValue"] = augmentedParam["rootValue"];
                        paramDefineJObject["extended"] = augmentedParam["extended"];
                        paramDefineJObject["componentDefine"] = augmentedParam["componentDefine"];
                    }
                    else
                    {
                        paramDefineJObject["standByType"] = fieldInfo.standByType == null ? "CONSTLIST" : fieldInfo.standByType.ToString();
                        paramDefineJObject["standByValue"] = fieldInfo.standByValue;
                        paramDefineJObject["rootType"] = fieldInfo.rootType == null ? "CONSTLIST" : fieldInfo.rootType.ToString();
                        paramDefineJObject["rootValue"] = fieldInfo.rootValue;
                    }
                }
            }
            {

                var tempEle = new JObject();
                tempEle["queryId"] = query.id;
                tempEle["parameterId"] = parameter.id;
                referenceParameters.Add(tempEle);
                // The full JSON is stored inside itself as "paramDefine". JobjectToParamDefine
                // then serializes the object again, so the stored string has this nested copy.
                paramDefineJObject["paramDefine"] = paramDefineJObject.ToString();
                return paramDefineJObject;
            }
        }

        private static void ProcessAugmentedFieldFilterDataColumn(Dictionary<String, SelfQuery> fieldToQueryMap, List<DatasetField> regionFields, ConditionGroup conditionGroup)
        {
            foreach (ConditionItem item in conditionGroup.ConditionItems)
            {
                if (item is ConditionGroup)
                {
                    ProcessAugmentedFieldFilterDataColumn(fieldToQueryMap, regionFields, (ConditionGroup)item);
                }
                else
                {
                    if(item.ValueType==ConditionValueType.DataColumn)
                    {
                        var res = item.DataColumn;
                        // The indexer throws KeyNotFoundException when the referenced column was
                        // not converted in this region, so every DataColumn filter needs its
                        // source field inside the same region.
                        var query = fieldToQueryMap[res.Id];
                        var queryfields = query.fields.Where(t => t.referenceFieldId == res.Id);
                        if (queryfields != null && queryfields.Count() >= 0)
                        {
                            var resobj = new ResObject() { Id = queryfields.First().id, Alias = queryfields.First().alias, Name = queryfields.First().name };
                            item.DataColumn = resobj;
                            item.DataSource = new ResObject() { Id = query.id, Name = query.name, Alias = query.alias };
                        }
                    }
                }
            }
        }
        private static void ProcessAugmentedFieldFilterParameter(DatasetField item, WorkbookBindData bdata, ConditionGroup conditionGroup)
        {
            foreach(ConditionItem citem in conditionGroup.ConditionItems)
            {
                if (citem is ConditionGroup)
                {
                    ProcessAugmentedFieldFilterParameter(item,bdata, (ConditionGroup)citem);
                }
                else
                {
                    if(citem.ValueType==ConditionValueType.Parameter)
                    {
                        foreach(var v in bdata.ParamDefines)
                        {
                            // Matches by alias with no break, so if several definitions share an
                            // alias, the last one enumerated wins.
                            if(v.Value.alias==citem.Param.Alias )
                            {
                                citem.Param.Id = v.Value.id;
                                citem.Param.Name = v.Value.name;
                            }
                        }
                    }
                }
            }

        }
        private static void AddSelfQueryToReport(SelfQuery query, WorkbookBindData bdata)
        {
            // Dictionary.Add throws on a duplicate query id. Each query gets a new GUID, so that
            // would mean the same query was added twice.
            bdata.SelfQuerys.Add(query.id, query);

            // The folder table is created on first use with a root row. Queries hang under "root",
            // and fields hang under their query.
            if (bdata.SelfQueryFolder == null)
            {//自助查询目录为空则初始化目录
                bdata.SelfQueryFolder = InitSelfQueryFolder();
            }
            var t_folder = bdata.SelfQueryFolder.Tables["t_folder"];
            DataRow queryRow = t_folder.NewRow();
            queryRow["id"] = query.id;
            queryRow["name"] = query.name;
            queryRow["alias"] = query.alias;
            queryRow["desc"] = query.desc;
            queryRow["parentid"] = "root";
            queryRow["type"] = query.type.ToString();
            queryRow["queryType"] = query.queryType.ToString();
            queryRow["index"] = "0";
            queryRow["hasChild"] = "True";
            queryRow["isExpanded"] = "True";
            queryRow["isSelected"] = "False";
            t_folder.Rows.Add(queryRow);

            for (int j = 0; j < query.fields.Count; j++)
            {
                var datasetField = query.fields[j];
                DataRow newRow = t_folder.NewRow();
                newRow["id"] = datasetField.id;
                newRow["name"] = datasetField.name;
                newRow["alias"] = datasetField.alias;
                newRow["desc"] = datasetField.desc;
                newRow["parentid"] = query.id;
                newRow["type"] = CatalogElementType.BIZVIEWELEMENT.ToString();
                // A field without a data type is listed as STRING.
                newRow["queryType"] = (string.IsNullOrEmpty(datasetField.dataType) ? global::Talsarix.WebClient.ValueType.STRING.ToString() : datasetField.dataType);
                newRow["index"] = "0";
                newRow["hasChild"] = "False";
                newRow["isExpanded"] = "False";
                newRow["isSelected"] = "False";
                t_folder.Rows.Add(newRow);
            }
        }

        private static void AutoAddSelfQueryParam(SelfQuery query, WorkbookBindData bdata)
        {
            var fieldInfos = DatasetMetaDataHelper.GetParams(query.viewId, bdata);

            // Parameters and filters are replaced outright. One parameter is added per dataset
            // parameter, keyed by the last dot segment of its id.
            query.parameters = new List<SelfQueryParam>();
            query.filters = new List<SelfQueryFilter>();
            for (int j = 0; j < fieldInfos.Count; j++)
            {
                var selfQueryParam = new SelfQueryParam()
                {
                    id = fieldInfos[j].id.Split('.').Last(),
                    name = fieldInfos[j].name,
                    alias = fieldInfos[j].alias,
                    desc = "",
                    valueType = fieldInfos[j].type.ToString()
                };
                query.parameters.Add(selfQueryParam);
            }
        }

        private static void ProcessAugmentedFieldFilterToSelfQueryField(SelfQuery query,List<IField> fieldInfos,JArray treeNodeInfos,ConditionGroup conditionGroup)
        {
            foreach (ConditionItem item in conditionGroup.ConditionItems)
            {
                if (item is ConditionGroup)
                {
                    ProcessAugmentedFieldFilterToSelfQueryField(query, fieldInfos, treeNodeInfos, (ConditionGroup)item);
                }
                else
                {
                    var fieldInfoFilter = fieldInfos.Where(t => t.id == item.Filed.Id);
                    if (fieldInfoFilter != null && fieldInfoFilter.Count() > 0)
                    {
                        var existFields = query.fields.Where(t => t.referenceFieldId == fieldInfoFilter.First().id);
                        var selfqueryfield = new SelfQueryField();
                        if (existFields != null && existFields.Count() > 0)
                        {
                            selfqueryfield = existFields.First();
                        }
                        else
                        {
                            //属性扩展数据集维时，要通过服务请求字段信息
                            var treeNodeInfo = treeNodeInfos.Where(t => t["id"] != null && t["id"].ToString() == fieldInfoFilter.First().id);

                            // Unlike GetOrAddSelfQueryField, this id has no alias suffix, and
                            // quickCalculation is left unset.
                            selfqueryfield.id = CatalogElementType.BIZVIEWELEMENT + "." + query.id + "." + Guid.NewGuid().ToString("N");
                            selfqueryfield.name = fieldInfoFilter.First().name;
                            selfqueryfield.alias = fieldInfoFilter.First().alias;
                            if (treeNodeInfo != null && treeNodeInfo.Count() > 0)
                            {
                                selfqueryfield.type = treeNodeInfo.First()["type"].ToString();
                            }
                            else
                            {
                                selfqueryfield.type = "";
                            }
                            selfqueryfield.dataType = fieldInfoFilter.First().dataType.ToString();
                            selfqueryfield.dataFormat = fieldInfoFilter.First().dataFormat;
                            selfqueryfield.referenceFieldId = fieldInfoFilter.First().id;
                            query.fields.Add(selfqueryfield);
                        }
                        item.Filed = new ResObject() { Id = selfqueryfield.id, Alias = selfqueryfield.alias, Name = selfqueryfield.name };
                    }
                }
            }
        }
    }
}
