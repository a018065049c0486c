/*
 * Resolves field descriptors bound to worksheet cells against the catalog tree, so each field
 * knows which dataset it belongs to and carries the current id and alias. CheckIdMatch first
 * validates the id prefix and rewrites the second id segment into the parent lookup key.
 * CheckCellField then uses that key with caller-owned catalog and children caches, plus
 * workbook-level and ECharts lookups, to find the parent element and the matching child. When a
 * child is found, CheckCellField can write the corrected field back into the cell. Small helpers
 * classify ids by prefix and fetch output-field metadata to test for numeric or date types.
 */
using NetOffice.ExcelApi;
using NLog;
using Newtonsoft.Json;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using SeldeRia.Module;
using PelraVio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SeldeRia.Helper
{
    class FieldHelper
    {
        /// <summary>
        /// Created on first read of Log, then reused for the process lifetime.
        /// </summary>
        private static Logger _logger = null;
        public static Logger Log
        {
            get
            {
                if (_logger == null)
                {
                    _logger = LogManager.GetCurrentClassLogger();
                }

                return _logger;
            }
        }

        /// <summary>
        /// Id prefixes, meaning the text before the first dot, that IsAugmentedField treats as
        /// derived metrics; CheckIdMatch accepts them as valid.
        /// </summary>
        private static List<String> augmentedFieldType = new List<String>(){CatalogElementType.INDEX_VIEW.ToString(), CatalogElementType.ADVANCED_QUALITATIVE_METRIC.ToString(), CatalogElementType.ADVANCED_QUANTITATIVE_METRIC.ToString(),
                    CatalogElementType.FORECAST_REF_RES.ToString(), CatalogElementType.POOL_VIEW.ToString(), CatalogElementType.ADVANCED_CALC_METRIC.ToString() };
        /// <summary>
        /// Id prefixes reported by IsListReportDenyType; two of them also appear in
        /// augmentedFieldType.
        /// </summary>
        private static List<String> listReportDenyType = new List<string> { CatalogElementType.INDEX_VIEW.ToString(), CatalogElementType.POOL_VIEW.ToString(), CatalogElementType.ADVANCED_CALC_METRIC.ToString(), CatalogElementType.ACTUARIAL_MODEL_INDEX.ToString() };
        //自助查询字段类型
        private static List<String> selfQueryFieldType = new List<string> { CatalogElementType.SELF_QUERY_SERVICE.ToString() };

        //获取输出字段
        public static IField GetOutputField(DatasetField f)
        {
            // Times only the metadata lookup. The elapsed milliseconds are logged at debug level
            // together with the second segment of the field id.
            ProfilerHelper.Start("GetOutputField");
            var field = DatasetMetaDataHelper.GetField(f);
            double timeMs = ProfilerHelper.End("GetOutputField");
            LogManager.GetCurrentClassLogger().Debug(SeldaRa.FieldHelper_OpenResource + "id：" + f.Field.Id.Split('.')[1] + SeldaRa.FieldHelper_TimeConsuming + timeMs);
            return field;
        }

        /// <summary>
        /// 获取值类型
        /// </summary>
        /// <param name="f"></param>
        /// <param name="dicts"></param>
        /// <returns></returns>
        public static Talsarix.WebClient.ValueType GetValueType(DatasetField f, IField[] dicts)
        {
            //补充连接字段
            if (dicts != null)
            {
                // Matches on name, not id, and takes the first hit. A descriptor whose name
                // differs from every entry falls through to the string default.
                var field = dicts.Where(x => x.name == f.Field.Name).FirstOrDefault();
                if (field != null)
                {
                    return field.dataType;
                }
            }
            // The default when dicts is null or no name matches, so callers always get a type.
            return Talsarix.WebClient.ValueType.string_type;
        }

        /// <summary>
        /// 判断数值类型
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static Boolean IsNum(DatasetField f)
        {
            var field = GetOutputField(f);
            Boolean isNum = false;
            if (field != null)
            {
                // Only the one fetched field is offered, so its dataType is used only if its name
                // equals f.Field.Name; otherwise the string default makes the result false.
                Talsarix.WebClient.ValueType type = GetValueType(f, new IField[] { field });
                if (type == Talsarix.WebClient.ValueType.integer_type || type == Talsarix.WebClient.ValueType.decimal_type || type == Talsarix.WebClient.ValueType.double_type
                    || type == Talsarix.WebClient.ValueType.BigDecimal_type || type == Talsarix.WebClient.ValueType.BigInteger_type)
                {
                    isNum = true;
                }
            }
            return isNum;
        }

        /// <summary>
        /// 为了兼容结果集字段 返回字段所属于的数据集id
        /// </summary>
        /// <returns></returns>
        public static string GetDatasetId(DatasetField field)
        {
            // For "BizViewOutField.X.col" the dataset id is the second segment "X". Every other
            // form, including an id with no dot, uses the id already stored on BizView.
            var ids = field.Field.Id.Split('.');
            if (ids.Length > 1)
            {
                var type = ids[0];
                switch (type)
                {
                    case "BizViewOutField":
                        return ids[1];
                    default:
                        return field.BizView.Id;
                }
            }
            return field.BizView.Id;
        }

        /// <summary>
        /// 校验字段所属 并补充
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static ICatalogElement CheckCellField(DatasetField f, Range cell, Dictionary<string, ICatalogElement> catalogCache, Dictionary<string, ICatalogElement[]> childrenCache, List<string> ErrorMsg = null, Boolean fixCell = true)
        {
            //校验id格式
            var ids = f.Field.Id.Split('.');
            // CheckIdMatch also rewrites ids[1] in place into the parent lookup key, so every
            // later use of ids[1] depends on this call running first.
            var b = CheckIdMatch(ids);
            if (!b)
            {
                return null;
            }
            var workbookBindData = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook);
            //匹配自助查询方案
            if (IsSelfQuertField(f.Field.Id))
            {
                // For a self-query field, a hit in the workbook's self-query table sets BizView
                // and returns null with no catalog lookup. A miss falls through to the normal
                // search.
                var selfQueryId = ids[1];
                if (workbookBindData.SelfQuerys.ContainsKey(selfQueryId))
                {
                    f.BizView = new ResObject() { Id = selfQueryId, Alias = workbookBindData.SelfQuerys[selfQueryId].alias, Name = workbookBindData.SelfQuerys[selfQueryId].name };
                    return null;
                }
            }

            //获取父目录 用于检查读取缓存
            ICatalogElement viewCataEle;
            // catalogCache is keyed both by the rewritten ids[1] and by element id (see below), so
            // repeated cells from one dataset skip the service calls.
            if (catalogCache.ContainsKey(ids[1]))
            {
                viewCataEle = catalogCache[ids[1]];
            }
            else
            {
                //单独处理Echarts
                if (ECharts.EChartsHelper.CurrentDatasetEleInfos.ContainsKey(ids[1]))
                {
                    viewCataEle = ECharts.EChartsHelper.CurrentDatasetEleInfos[ids[1]].element;
                }
                else
                {
                    viewCataEle = ExcelAddin.ThisAddin.GetCatalogElement(ids[1]); ;
                }

                //ID不匹配从数据集刷新
                if (viewCataEle == null && ids[0] == "FIELD")
                {
                    //使用替换后的结果
                    if (workbookBindData.wrongSplitFieldId.ContainsKey(ids[1]))
                    {
                        viewCataEle = workbookBindData.wrongSplitFieldId[ids[1]];
                    }
                    else
                    {
                        viewCataEle = ExcelAddin.ThisAddin.CatalogService.getParentCatalogElement(f.Field.Id);
                        if (!workbookBindData.wrongSplitFieldId.ContainsKey(ids[1]) && viewCataEle != null)
                        {
                            //替换id缓存
                            workbookBindData.wrongSplitFieldId.Add(ids[1], viewCataEle);
                        }
                    }

                }

                // A null parent is not cached, so an unresolved key is looked up again on the next
                // call.
                if (viewCataEle != null)
                {
                    //放开字段缓存(包括父目录)
                    catalogCache[ids[1]] = viewCataEle;
                    if (!catalogCache.ContainsKey(viewCataEle.id))
                    {
                        catalogCache[viewCataEle.id] = viewCataEle;
                    }
                }
            }

            if (viewCataEle == null)
            {
                if (ErrorMsg != null && cell != null)
                {
                    // The error names the cell in A1 form, e.g. column 3 row 7 gives "C7". A
                    // message is added only when both ErrorMsg and cell are supplied.
                    ErrorMsg.Add(String.Format(SeldaRa.GlobalResObjDict_GlobalResObjDict_FieldNotExist_Cell, cell.Column.ToExcelColumnName() + Convert.ToString(cell.Row)));
                }
                return null;
            }
            //如果父目录  并且父目录类型是盘古数据集 关联的是大屏 则就返回父目录
            //查询父目录类型  如果是大屏则返回父目录
            if (viewCataEle.type == CatalogElementType.DICHART_VIEW.ToString())
            {
                // A DICHART_VIEW parent is returned as it is, without searching its children or
                // changing the field id.
                f.BizView = new ResObject(viewCataEle);
                return viewCataEle;
            }

            //获取父目录的子目录
            ICatalogElement[] catalogs;
            if (childrenCache.ContainsKey(viewCataEle.id))
            {
                catalogs = childrenCache[viewCataEle.id];
            }
            else
            {
                //单独处理Echarts
                if (ECharts.EChartsHelper.CurrentDatasetEleInfos.ContainsKey(ids[1]))
                {
                    catalogs = ECharts.EChartsHelper.CurrentDatasetEleInfos[ids[1]].children;
                }
                else
                {
                    catalogs = ExcelAddin.ThisAddin.GetAllCatalogElementChildrenElement(viewCataEle.id).ToArray();
                }

                //内置查询的引用组件
                if (viewCataEle.type == "JAVA_BUSINESS_VIEW" && catalogs.Length == 0)
                {
                    //通过引用组件 找到内置查询 找到所有字段
                    var grandpaEle = ExcelAddin.ThisAddin.CatalogService.getParentCatalogElement(viewCataEle.id);
                    //父目录不是最终的内置查询
                    if (grandpaEle.type == "OLAP_DATASET_REF_RES")
                    {
                        grandpaEle = ExcelAddin.ThisAddin.CatalogService.getParentCatalogElement(grandpaEle.id);
                        catalogs = ExcelAddin.ThisAddin.GetAllCatalogElementChildrenElement(grandpaEle.id).ToArray();
                    }
                }
                // Cached even when empty, so the lookup above is not repeated for this parent.
                childrenCache[viewCataEle.id] = catalogs;
            }

            //在父目录查找子目录： 如果是表间关系的字段对象其父目录是表间关系的数据集下面的数据集
            var thisCataEle = catalogs.Where(x => x.id == f.Field.Id || (viewCataEle.type == CatalogElementType.MULTI_BIND_RELA_BIZVIEW.ToString() && (x.name == f.Field.Name || x.alias == f.Field.Alias))).FirstOrDefault();

            if (thisCataEle == null)
            {
                // Second attempt, by name alone, for any parent type.
                thisCataEle = catalogs.Where(x => x.name == f.Field.Name).FirstOrDefault();

                //子目录内没有搜到匹配项 则继续往下寻找
                if (thisCataEle == null)
                {
                    //子目录包含数据集 才进行查找
                    //二级数据集2或二级数据集3或无数据库表 因为里面会有子目录
                    if (viewCataEle.type == CatalogElementType.SECTIONAL_BIND_RELA_BIZVIEW.ToString() ||
                        viewCataEle.type == CatalogElementType.SINGLE_BIND_RELA_BIZVIEW.ToString() ||
                        viewCataEle.type == CatalogElementType.MULTI_BIND_RELA_BIZVIEW.ToString()
                        )
                    {
                        // Walks each child dataset once and loads its own children. Those
                        // grandchildren are appended to the parent's cached list, so the name
                        // search after the loop covers every nested level loaded so far.
                        foreach (var item in catalogs)
                        {
                            if (!childrenCache.ContainsKey(item.id))
                            {
                                //缓存数据集内部二级以下数据集的目录信息
                                var childEle = ExcelAddin.ThisAddin.GetCatalogElement(item.id);
                                if (childEle != null)
                                {
                                    catalogCache[childEle.id] = childEle;
                                }
                                // The children are fetched by the item's own id.
                                var newChildren = ExcelAddin.ThisAddin.GetCatalogElementChildrenElement(item.id);
                                // The child's entry is always written (even when empty), so this
                                // item is never fetched again, but only non-empty results are
                                // merged into the parent's list.
                                if (newChildren.Count() > 0)
                                {
                                    //将查找的父目录附加上去
                                    if (childrenCache.ContainsKey(viewCataEle.id))
                                    {
                                        var oldChildren = childrenCache[viewCataEle.id].ToList();
                                        oldChildren.AddRange(newChildren);

                                        childrenCache[viewCataEle.id] = oldChildren.ToArray();
                                    }
                                    else
                                    {
                                        childrenCache[viewCataEle.id] = newChildren;
                                    }
                                }
                                childrenCache[item.id] = newChildren;
                            }

                            if (childrenCache.ContainsKey(item.id))
                            {
                                catalogs = childrenCache[item.id];
                                //继续往下寻找
                                thisCataEle = catalogs.Where(x => x.id == f.Field.Id).FirstOrDefault();
                                if (thisCataEle != null)
                                {
                                    // If the child dataset's own element could not be loaded, the
                                    // loop stops without changing viewCataEle. The field is then
                                    // attributed to the top-level parent.
                                    if (!catalogCache.ContainsKey(item.id))
                                    {
                                        break;
                                    }
                                    viewCataEle = catalogCache[item.id];
                                    f.BizView = new ResObject(viewCataEle);
                                    // Stored-procedure datasets also carry their alias as
                                    // ProcAlias; the same check is repeated below after the id
                                    // repair.
                                    if (viewCataEle.type == "PROC_BUSINESS_VIEW" || viewCataEle.type == "BASEPROCEDURE")
                                    {
                                        f.BizView.ProcAlias = viewCataEle.alias;
                                    }
                                    break;
                                }

                            }
                        }
                        //继续以字段名称再找
                        if (thisCataEle == null)
                        {
                            catalogs = childrenCache[viewCataEle.id];
                            thisCataEle = catalogs.Where(x => x.name == f.Field.Name).FirstOrDefault();
                        }
                    }

                    if (thisCataEle == null)
                    {
                        if (ErrorMsg != null && cell != null)
                        {
                            ErrorMsg.Add(String.Format(SeldaRa.GlobalResObjDict_GlobalResObjDict_FieldNotExist_Cell, cell.Column.ToExcelColumnName() + Convert.ToString(cell.Row)));
                        }
                        return null;
                    }
                }

                //修复字段ID 不一致
                f.Field.Id = thisCataEle.id;
                f.Field.Alias = thisCataEle.alias;
                //修复cell的值 确保一致性
                if (fixCell && cell != null)
                {
                    // Writing cell.ID would otherwise raise Excel change events that could
                    // re-enter field handling. The finally block turns events back on even if
                    // serialization throws.
                    ExcelAddin.ThisAddin.Application.EnableEvents = false;
                    try
                    {
                        cell.ID = JsonConvert.SerializeObject(f);
                    }
                    finally
                    {
                        ExcelAddin.ThisAddin.Application.EnableEvents = true;
                    }
                }

                // viewCataEle may have been switched to the nested dataset in the loop, so BizView
                // and the returned element refer to the dataset that actually holds the field.
                f.BizView = new ResObject(viewCataEle);
                if (viewCataEle.type == "PROC_BUSINESS_VIEW" || viewCataEle.type == "BASEPROCEDURE")
                {
                    f.BizView.ProcAlias = viewCataEle.alias;
                }
                return viewCataEle;
            }

            // Direct id match: the id is kept and only the alias is refreshed, and the cell is not
            // rewritten.
            f.Field.Alias = thisCataEle.alias;
            if (thisCataEle.parent != null)
            {
                f.BizView = new ResObject(thisCataEle.parent);
                // For procedure sub-queries and result sets, BizView is the immediate parent, but
                // ProcAlias comes from the outer dataset element.
                if ((thisCataEle.parent.type == "PROC_SUBQUERY" || thisCataEle.parent.type == "PROC_RESULTSET") && viewCataEle != null)
                {
                    f.BizView.ProcAlias = viewCataEle.alias;
                }
            }
            else
            {
                f.BizView = new ResObject(viewCataEle);
            }
            return viewCataEle;
        }

        /// <summary>
        /// Returns whether the id prefix is recognised. For the two FIELD forms it also replaces
        /// ids[1] with the parent key built from the middle segments; the last segment (the column)
        /// is always left out.
        /// </summary>
        public static Boolean CheckIdMatch(string[] ids)
        {
            Boolean isMatch = false;
            //匹配不同查询方式下字段父目录别名差异
            if (ids[0].StartsWith("FIELD"))
            {
                //关系型数据库，匹配关系型数据集
                StringBuilder sb = new StringBuilder("TAB");
                // Example: "FIELD.sch.tbl.col" gives "TAB" + "" + "." + "sch." + "tbl.", trimmed
                // to "TAB.sch.tbl". Any text after FIELD in the first segment is kept, so "FIELDX"
                // starts the key with "TABX.".
                sb.Append(ids[0].Substring("FIELD".Length)).Append('.');
                for (int i = 1; i < ids.Length - 1; i++)
                {
                    sb.Append(ids[i]).Append('.');
                }
                sb.Length = sb.Length - 1;
                ids[1] = sb.ToString();
                isMatch = true;
            }
            else if (ids[0].StartsWith("PROCFIELD"))
            {
                //存储过程数据集，匹配存储过程数据集
                StringBuilder sb = new StringBuilder("PROC");
                // Example: "PROCFIELD.p.q.col" gives "PROC." + "p." + "q.", trimmed to "PROC.p.q".
                // Unlike the FIELD branch, any suffix on the prefix is dropped.
                sb.Append('.');
                for (int i = 1; i < ids.Length - 1; i++)
                {
                    sb.Append(ids[i]).Append('.');
                }
                sb.Length = sb.Length - 1;
                ids[1] = sb.ToString();
                isMatch = true;
            }
            else if ("BizViewOutField".Equals(ids[0]))
            {
                //引用的文件或者是单维度，获取的值都是ControllerOutField，匹配任意数据集，后续根据输入引用的文件的id查找对应的数据集
                isMatch = true;
            }
            else if ("INSIGHT_OUPUT_FIELD" == ids[0])
            {
                // The remaining accepted prefixes leave ids unchanged, so ids[1] is used as the
                // parent key exactly as written.
                isMatch = true;
            }
            else if ("CQ_OUTPUT_FIELD" == ids[0])
            {
                isMatch = true;
            }
            else if ("TALSARIXX_DATASET_FIELD" == ids[0])
            {
                isMatch = true;
            }
            else if (IsAugmentedField(ids[0]))
            {
                isMatch = true;
            }
            else if (IsSelfQuertField(ids[0]))
            {
                isMatch = true;
            }
            return isMatch;
        }

        /// <summary>
        /// 获取表格内所有字段
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public static List<DatasetField> GetWorksheetFields(Worksheet sheet)
        {
            List<DatasetField> fields = new List<DatasetField>();
            // Tracks the scan so a long pass over the used range can be interrupted.
            var wk = new ScanRangePrompt();
            wk.Start();
            var usedRange = SheetHelper.GetSheetUsedRange(sheet);
            //遍历每一个单元格 获取字段
            foreach (Range cell in usedRange)
            {
                // When IsScanContinue returns false, the fields collected so far are returned and
                // Finished is not called.
                if (wk.IsScan() && !wk.IsScanContinue(sheet.Name, usedRange.Address))
                    return fields;
                if (ExcelAddin.IsField(cell))
                {
                    // Row and column are recorded on each descriptor so callers can find its cell
                    // again after the scan.
                    var f = CellHelper.GetDatasetFieldByCell(cell);
                    if (f != null)
                    {
                        f.Row = cell.Row;
                        f.Column = cell.Column;
                        fields.Add(f);
                    }
                }
            }
            wk.Finished();
            return fields;
        }


        /// <summary>
        /// 判断日期类型
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static Boolean IsDate(DatasetField f)
        {
            var field = GetOutputField(f);
            Boolean isDate = false;
            if (field != null)
            {
                var type = GetValueType(f, new IField[] { field });
                // Only date and datetime count as dates; other types, including a lookup that
                // falls back to string, give false.
                if (type == Talsarix.WebClient.ValueType.date_type || type == Talsarix.WebClient.ValueType.datetime_type)
                {
                    isDate = true;
                }
            }
            return isDate;
        }

        /// <summary>
        /// 是否是衍生指标
        /// </summary>
        /// <param name="fieldid"></param>
        /// <returns></returns>
        public static Boolean IsAugmentedField(string fieldid)
        {
            var ids = fieldid.Split('.');
            // Only the text before the first dot is compared; an id without a dot is compared as a
            // whole. The match is exact and case-sensitive.
            return augmentedFieldType.Contains(ids[0]);
        }

        /// <summary>
        /// 数据集效果类型
        /// </summary>
        /// <param name="fieldid"></param>
        /// <returns></returns>
        public static Boolean IsListReportDenyType(string fieldid)
        {
            var ids = fieldid.Split('.');
            return listReportDenyType.Contains(ids[0]);
        }

        /// <summary>
        /// 是否自助查询字段
        /// </summary>
        /// <param name="fieldid"></param>
        /// <returns></returns>
        public static Boolean IsSelfQuertField(string fieldid)
        {
            var ids = fieldid.Split('.');
            return selfQueryFieldType.Contains(ids[0]);
        }
    }
}
