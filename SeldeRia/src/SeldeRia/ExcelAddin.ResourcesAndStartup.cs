/*
 * Collects the data-bound fields, charts and report parameters of an Excel workbook, and handles
 * the add-in's login, workbook opening, shutdown and report-type selection. GetWorkbookResObjects
 * walks each sheet's used range or list tables, resolves each bound field against the catalog
 * through caches shared for the whole scan, and then queries the server for the parameters of
 * reports shown as pictures and of datasets behind charts. Open reads the workbook's custom XML
 * parts and, when a report definition is found, may prompt for login before processing it.
 * setDefalutReportType picks a report type from global settings, writes it into the settings XML
 * and refreshes the ribbon through UpdateUIByCurrentSelection.
 */
#define DEBUG

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using NetOffice.OfficeApi;
using NetOffice.Tools;
using NetOffice.ExcelApi.Tools;
using SeldeRia.Helper;
using SeldeRia.Module;
using PelraVio;
using Talsarix.WebClient.Util;
using Talsarix.WebClient.Http;
using System.Windows;
using System.Threading;
using Microsoft.Win32;
using Talsarix.ExtensionWrapper;
using NLog;
using SeldeRia.ECharts;
using stdole;
using NetOffice.ExcelApi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talsarix.WebClient;
using WordAddInBase.Tree;
using Talsarix.AutoUpdate;
using System.Net;
using SeldeRia.FiledProperty;
using System.IO;
using SeldeRia.Controls;
using Timer = System.Windows.Forms.Timer;
using MessageBox = System.Windows.Forms.MessageBox;
namespace SeldeRia
{
    public partial class ExcelAddin : COMAddin,IExcelAddinInternal
    {
        public static GlobalResObjDict GetWorkbookResObjects(Workbook Wb, AddinWebConnect addInStatus, bool OnlyScanActiveSheet = false, bool ForceListenOnSheetChange = true)
        {
            // The catalog element cache is refreshed first so that the field checks below resolve
            // against current server data.
            ThisAddin.UpdateCatalogElementCache();

            //采集链接符
            Dictionary<string, Tuple<DatasetField, ICatalogElement>> fieldSet = new Dictionary<string, Tuple<DatasetField, ICatalogElement>>();
            // These two caches are passed into every CheckCellField call, so a catalog element or
            // its children are fetched at most once per scan, however many cells refer to them.
            Dictionary<string, ICatalogElement> catalogCache = new Dictionary<string, ICatalogElement>();
            Dictionary<string, ICatalogElement[]> childrenCache = new Dictionary<string, ICatalogElement[]>();
            // Collects dataset ids of charts found on the scanned sheets; duplicates are skipped,
            // and after the parameter pass the ids feed AddParamByDatasetIds.
            List<string> reportIds = new List<string>();
            // Holds every bound field of the active sheet, including duplicates and fields that
            // fail to resolve, and is exposed afterwards as listDatasetField.
            List<DatasetField> listfield = new List<DatasetField>();//多选区使用
            // When not logged in, no sheet is scanned and the result carries empty field and chart
            // collections; the report-parameter pass further down still runs.
            if (ThisAddin.WebConnect.hasLogging)
            {
                if (ForceListenOnSheetChange ||ThisAddin.listenOnSheetChange){
                    foreach (Worksheet sheet in Wb.Worksheets)
                    {
                        bool isActiveSheet = Wb.ActiveSheet == sheet;
                        // With OnlyScanActiveSheet set, every other sheet is skipped entirely,
                        // including its charts.
                        if (!OnlyScanActiveSheet ||isActiveSheet)
                        {
                            ScanRangePrompt prompt = new ScanRangePrompt();
                            prompt.Start();

                            // The workbook's data decides how fields are found: list objects for
                            // Excel analysis workbooks, every used cell otherwise.
                            var wbData = _manager.Find(Wb);
                            if (wbData.isExcelAnalysis)
                            {
                                //Excel 分析型列表
                                for (int k = 0; k < sheet.ListObjects.Count; k++)
                                {
                                    // ListObjects is a 1-based COM collection, so index k + 1
                                    // reaches tables 1 through Count.
                                    ListObject listo = sheet.ListObjects[k + 1];
                                    var fileds = RangeHelper.GetTableField(listo.Range);
                                    for (int i = 0; i < fileds.Count; i++)
                                    {
                                        var field = fileds[i];
                                        if (isActiveSheet)
                                        {
                                            listfield.Add(field);
                                        }
                                        // Only fields with a non-empty catalog id are resolved;
                                        // the rest are kept just in listfield when on the active
                                        // sheet.
                                        if (field.Field != null && field.Field.Id.Length > 0)
                                        {
                                            var element = FieldHelper.CheckCellField(field, sheet.Cells[field.Row, field.Column], catalogCache, childrenCache);
                                            if (element == null)
                                            {
                                                // A self-query field is kept even though
                                                // CheckCellField found no catalog element, so its
                                                // tuple holds a null element.
                                                if (FieldHelper.IsSelfQuertField(field.Field.Id))
                                                {
                                                    // The first occurrence of an id wins; later cells
                                                    // bound to the same field id are not recorded again.
                                                    if (!fieldSet.ContainsKey(field.Field.Id))
                                                    {
                                                        fieldSet.Add(field.Field.Id, Tuple.Create(field, element));
                                                    }
                                                }

                                            }
                                            if (element != null)
                                            {
                                                if (!fieldSet.ContainsKey(field.Field.Id))
                                                {
                                                    fieldSet.Add(field.Field.Id, Tuple.Create(field, element));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //透视报表
                                Range range = SheetHelper.GetSheetUsedRange(sheet);
                                foreach (Range cell in range)
                                {
                                    // Once the prompt is scanning and IsScanContinue returns
                                    // false, the scan stops and returns what has been gathered so
                                    // far, without listDatasetField, chart dataset ids or report
                                    // parameters.
                                    if (prompt.IsScan() && !prompt.IsScanContinue(sheet.Name, range.Address))
                                    {
                                        return new GlobalResObjDict(addInStatus, fieldSet, catalogCache, childrenCache);
                                    }
                                    if (IsField(cell))
                                    {
                                        // The cell's ID property holds the field binding as JSON,
                                        // which is deserialized into a fresh DatasetField.
                                        DatasetField field = JsonConvert.DeserializeObject<DatasetField>(cell.ID);
                                        if (isActiveSheet)
                                        {
                                            // Row and Column are stamped here only for
                                            // active-sheet fields; for other sheets they are set
                                            // below, and only when the field is added to fieldSet.
                                            field.Row = cell.Row;
                                            field.Column = cell.Column;
                                            listfield.Add(field);
                                        }
                                        if (field.Field != null && field.Field.Id.Length > 0)
                                        {
                                            var element = FieldHelper.CheckCellField(field, cell, catalogCache, childrenCache);
                                            if (element == null)
                                            {
                                                if (FieldHelper.IsSelfQuertField(field.Field.Id))
                                                {
                                                    if (!fieldSet.ContainsKey(field.Field.Id))
                                                    {
                                                        fieldSet.Add(field.Field.Id, Tuple.Create(field, element));
                                                        field.Row = cell.Row;
                                                        field.Column = cell.Column;
                                                    }

                                                }

                                            }
                                            if (element != null)
                                            {
                                                if (!fieldSet.ContainsKey(field.Field.Id))
                                                {
                                                    fieldSet.Add(field.Field.Id, Tuple.Create(field, element));
                                                    field.Row = cell.Row;
                                                    field.Column = cell.Column;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Finished is reached only when the sheet was scanned to the end; an
                            // early return above skips it.
                            prompt.Finished();

                            //采集图形
                            var echartsDict = ThisAddin._mgr.GetSheetData(sheet).EChartsPictures;
                            if (echartsDict.Count > 0)
                            {
                                // Shape ids are gathered once per sheet so each chart entry is
                                // checked against a list instead of walking the COM Shapes
                                // collection again.
                                List<int> shapeIDs = new List<int>();
                                foreach (Shape shape in sheet.Shapes)
                                {
                                    shapeIDs.Add(shape.ID);
                                }
                                foreach (var echart in echartsDict)
                                {
                                    if (shapeIDs.Contains(echart.Key)) 
                                    {
                                        if (!string.IsNullOrEmpty(echart.Value.DatasetId)) 
                                        {
                                            if (!reportIds.Contains(echart.Value.DatasetId))
                                            {
                                                reportIds.Add(echart.Value.DatasetId);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // The result is built from whatever the scan gathered, empty when not logged in, and
            // is then filled with report parameters.
            var resObjDict = new GlobalResObjDict(addInStatus, fieldSet, catalogCache, childrenCache);
            resObjDict.listDatasetField = listfield;


            //获取报表参数
            DPPortalService svr = new DPPortalService(addInStatus);
            // Every sheet is visited here regardless of OnlyScanActiveSheet or login state, so
            // pictures linked to reports always contribute parameters.
            foreach (Worksheet sheet in Wb.Worksheets)
            {
                Dictionary<int, URLField> picDict = ThisAddin._mgr.GetSheetData(sheet).URLPictures;
                if (picDict.Count > 0)
                {
                    List<string> ids = new List<string>();
                    foreach (KeyValuePair<int, URLField> pic in picDict)
                    {
                        // Pictures of type WEBURL point at plain web pages and carry no report
                        // parameters, so only the other resource ids are looked up.
                        if (pic.Value.ResType != "WEBURL")
                        {
                            ids.Add(pic.Value.ResId);
                        }
                    }
                    if (ids.Count > 0)
                    {
                        // One catalog call fetches the info of all report pictures on this sheet,
                        // later searched for each picture's type, name and alias.
                        ICatalogElementInfo[] catalogs = ThisAddin.CatalogService.getCatalogElementInfos(ids.ToArray());
                        // Names and aliases of parameters already known; it is rebuilt per sheet
                        // from ParamDict, so parameters added for earlier sheets also count as
                        // known.
                        List<string> exe = new List<string>();
                        //缓存的是原始参数的名称和别名
                        foreach (KeyValuePair<string, ResObject> kv in resObjDict.ParamDict)
                        {
                            if (!exe.Contains(kv.Value.Alias))
                            {
                                exe.Add(kv.Value.Alias);
                            }
                            if (!exe.Contains(kv.Value.Name))
                            {
                                exe.Add(kv.Value.Name);
                            }
                        }

                        foreach (KeyValuePair<int, URLField> pic in picDict)
                        {
                            foreach (Shape shape in sheet.Shapes)
                            {
                                // Matches the picture entry to a live shape on the sheet; the
                                // ReportParamsDict check means a report shown several times, even
                                // on several sheets, is queried only once.
                                if (shape.ID == pic.Key && !resObjDict.ReportParamsDict.ContainsKey(pic.Value.ResId))
                                {
                                    string type = "";
                                    string reportName = "";
                                    string reportAlias = "";
                                    // If several catalog entries match, the last one wins; if none
                                    // match, type, name and alias stay empty and the query below
                                    // is made with an empty type.
                                    foreach (ICatalogElementInfo catalog in catalogs)
                                    {
                                        if (pic.Value.ResId == catalog.element.id)
                                        {
                                            type = catalog.element.type;
                                            reportName = catalog.element.name;
                                            reportAlias = catalog.element.alias;
                                        }
                                    }

                                    JArray paramsJson = svr.getParamCataolgInfoByReportId(pic.Value.ResId, type);
                                    List<ResObject> lstReporParams = new List<ResObject>();

                                    //遍历报表中所有的参数
                                    foreach (JObject paramj in paramsJson)
                                    {
                                        // The parameter id is the text after the first '&'; for
                                        // "r1&p7" it is "p7", and an id without '&' makes the
                                        // index throw.
                                        string id = paramj["id"].ToString().Split('&')[1];
                                        string name = paramj["name"].ToString();
                                        string alias = paramj["alias"].ToString();
                                        // The desc field carries the id used to load the full
                                        // parameter definition.
                                        string paramid = paramj["desc"].ToString();

                                        //已存在的参数名
                                        if (!exe.Contains(alias)) 
                                        {
                                            Talsarix.WebClient.Http.ParamService ps = new Talsarix.WebClient.Http.ParamService(addInStatus);
                                            Talsarix.WebClient.Parameter pa = ps.GetParamById(paramid);
                                            resObjDict.WholeParamDict.Add(alias, pa);
                                            exe.Add(alias);
                                            resObjDict.ParamDict.Add(alias, new ResObject {Name = name, Alias = alias, Id = id });
                                            //存储报表参数，同一报表可以有不同参数，同一参数可以是多个报表
                                            if (!resObjDict.ParamReportsDict.ContainsKey(alias)) 
                                            {
                                                resObjDict.ParamReportsDict.Add(alias, new List<ResObject>());
                                            }
                                            // Because later reports skip known aliases, this list
                                            // records the report that first brought in the
                                            // parameter.
                                            resObjDict.ParamReportsDict[alias].Add(new ResObject { Alias = reportAlias, Name = reportName, Id = pic.Value.ResId });
                                        }
                                        // The per-report list takes every parameter of the report,
                                        // including those already registered by another report.
                                        lstReporParams.Add(new ResObject { Id = id, Alias = alias, Name = name  });
                                    }
                                    resObjDict.ReportParamsDict.Add(pic.Value.ResId, lstReporParams.ToArray());
                                }                              
                            }
                        }
                    }
                }
            }
            if (reportIds.Count > 0) 
            {
                // Parameters of datasets behind charts are added last, after those of picture
                // reports.
                resObjDict.AddParamByDatasetIds(reportIds, addInStatus);
            }
            resObjDict.listDatasetIds = reportIds;
            return resObjDict;
        }


        /// <summary>
        /// Scans a single sheet's used range regardless of login state and returns only resolved
        /// fields; unlike the workbook scan it collects no charts, report parameters or
        /// listDatasetField.
        /// </summary>
        public static GlobalResObjDict GetWorksheetResObjects(
            Worksheet sheet,
            AddinWebConnect addInStatus)
        {
            ThisAddin.UpdateCatalogElementCache();
            Dictionary<string, Tuple<DatasetField, ICatalogElement>> fieldSet = new Dictionary<string, Tuple<DatasetField, ICatalogElement>>();
            Dictionary<string, ICatalogElement> catalogCache = new Dictionary<string, ICatalogElement>();
            Dictionary<string, ICatalogElement[]> childrenCache = new Dictionary<string, ICatalogElement[]>();
            ScanRangePrompt prompt = new ScanRangePrompt();
            prompt.Start();
            Range range = SheetHelper.GetSheetUsedRange(sheet);
            foreach (var cell in range)
            {
                // As in the workbook scan, when IsScanContinue returns false the partial result is
                // returned and Finished is skipped.
                if (prompt.IsScan() && !prompt.IsScanContinue(sheet.Name, range.Address))
                {
                    return new GlobalResObjDict(addInStatus, fieldSet, catalogCache, childrenCache);
                }
                if (IsField(cell))
                {
                    AddCell(cell, fieldSet, catalogCache, childrenCache);
                }
            }
            prompt.Finished();
            return new GlobalResObjDict(addInStatus, fieldSet, catalogCache, childrenCache);
        }

        /// <summary>
        /// Adds one bound cell to fieldSet when its field has a catalog id and resolves to an
        /// element; self-query fields that do not resolve are dropped here.
        /// </summary>
        private static void AddCell(Range cell, Dictionary<string, Tuple<DatasetField, ICatalogElement>> fieldSet, Dictionary<string, ICatalogElement> catalogCache, Dictionary<string, ICatalogElement[]> childrenCache)
        {
            var field = CellHelper.GetDatasetFieldByCell(cell);
            if (field == null || field.Field == null ||field.Field.Id.Length== 0)
            {
                return;
            }
            var element = FieldHelper.CheckCellField(field, cell, catalogCache, childrenCache);
            if (element != null)
            {
                // First occurrence per field id wins, and Row and Column are stamped only on the
                // instance actually stored.
                if (!fieldSet.ContainsKey(field.Field.Id))
                {
                    fieldSet.Add(field.Field.Id, Tuple.Create(field, element));
                    field.Row = cell.Row;
                    field.Column = cell.Column;
                }
            }
        }

        /// <summary>
        /// Builds a DatasetField whose enums are all set to EnumSize. The nested initializers
        /// assign into the LeftParentCell, TopParentCell and DataConfig objects that DatasetField
        /// already holds rather than creating new ones, so those members must be non-null after
        /// construction or this throws a NullReferenceException.
        /// </summary>
        public static DatasetField CreateEmpyField()
        {
            return new DatasetField()
            {
                ExtensionDir = ExtensionDirection.EnumSize,
                LeftParentCell =
                {
                    Type = ParentCellType.EnumSize
                },
                TopParentCell =
                {
                    Type = ParentCellType.EnumSize
                },
                DataConfig =
                {
                    Type = DataConfigType.EnumSize,
                    AggType = AggregationType.EnumSize
                }
            };
        }







        /// <summary>
        /// 取栏位的所有子栏位
        /// </summary>
        /// <param name="eleId"></param>
        /// <param name="childrenCache"></param>
        /// <param name="catalogCache"></param>
        public void GetElementChilds(string rootId, string eleId, Dictionary<string, ICatalogElement[]> childrenCache,
            Dictionary<string, ICatalogElement> catalogCache)
        {
            // Requires childrenCache to already hold an entry for rootId, since the indexer below
            // throws KeyNotFoundException otherwise; all descendants found at any depth are
            // appended to that one entry.
            ICatalogElementInfo[] infos = CatalogService.getCatalogElementInfos(new[] { eleId });

            for (int i = 0; i < infos.Length; i++)
            {
                var info = infos[i];
                if (info.element != null)
                {
                    foreach (var child in info.children)
                    {
                        // Each child is linked to its parent element before it is cached, so
                        // cached fields can be traced back up.
                        child.parent = infos[i].element;
                        if (child.type == CatalogElementType.Folder.ToString())
                        {
                            // Folders are not cached themselves; their contents are fetched by
                            // recursing with the same rootId.
                            GetElementChilds(rootId, child.id, childrenCache, catalogCache);
                        }
                        else
                        {
                            // Concat builds a new array on each addition, so a tree of n leaves
                            // costs n array copies.
                            childrenCache[rootId] = childrenCache[rootId].Concat(new ICatalogElement[] { child }).ToArray();
                        }
                        // A FieldSet is both cached as an element above and expanded here, so its
                        // own children are flattened into the same root entry.
                        if (child.type == CatalogElementType.FieldSet.ToString())
                        {
                            GetElementChilds(rootId,child.id, childrenCache, catalogCache);
                        }
                    }
                }
            }
        }
        #region IExcelAddinInternal 成员


        /// <summary>
        /// 更新Ribbon,通知其他插件Ribbon变化了
        /// </summary>
        public virtual void OnUpateUI()
        {  
            // Invalidate makes Office ask every ribbon callback again, which refreshes enabled
            // states and labels.
            RibbionUi.Invalidate();
        }
        #endregion

        #region IExcelAddinInternal 成员

        public bool IsReportOpen(AsyncTreeNode node)
        {
            // A report counts as open when the workbook manager has a workbook registered under
            // the tree node's id.
            return _manager.Find(node.NodeId) != null;
        }

        #endregion

        /// <summary>
        /// Looks for another bound cell in the same column as cell, from row 1 down; on the first
        /// hit it warns with that cell's address, turns screen updating back on and returns true.
        /// </summary>
        private bool hasFileldOnColumn(Range userrange, Range cell)
        {
            // Last row of the used range; for a used range starting at row 3 with 5 rows, maxRow
            // is 3 + 5 - 1 = 7.
            int maxRow = userrange.Rows.Count + userrange.Row - 1;
            // Offsetting by -(Row - 1) moves to row 1 of the cell's column, the start of the walk.
            Range startCell = cell.Offset(-(cell.Row - 1), 0);
            for (int i = 0; i <= maxRow; i++)
            {
                Range curCell = startCell.Offset(i, 0);
                // The cell being bound is skipped; any other cell with a non-empty ID already
                // holds a binding.
                if (curCell.Row != cell.Row && !String.IsNullOrEmpty(curCell.ID))
                {
                    MessageBox.Show(curCell.Address + SeldaRa.ExcelAddIn_FieldAlreadyBound);
                    // Screen updating is turned back on because the warning ends the operation
                    // that had switched it off.
                    Application.ScreenUpdating = true;
                    return true;
                }
            }
            return false;
        }


        public double ApplicationVersion { get; set; }



        public void UpdateUIByCurrentSelection()
        {
            try
            {
                // Nothing is refreshed before login or when no workbook is active.
                if (WebConnect.hasLogging && ActiveWorkbook!=null)
                {
                    try
                    {
                        // Selection state is captured before the ribbon is invalidated, so the
                        // callbacks it triggers read the current selection.
                        WindowHelper.selectState.Update(Application.Selection as Range, ActiveWorkbook.ActiveSheet as Worksheet);
                        OnUpateUI();
                    }
                    catch (Exception ex)
                    {
                        // Errors while updating selection state are logged and ignored; the outer
                        // catch covers failures in the checks themselves.
                        Log.Error("UpdateUIByCurrentSelection Error:"+ex);
                    }
                }
            }
            catch(Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex);
            }

        }


        public void Open(Workbook Wb)
        {
            // Remote logging is configured before any parsing, so failures while opening can be
            // reported.
            LogConfigUtil.ConfigRemoteInvoker();
            string WbName = Wb.Name;
            CustomXMLParts parts = Wb.CustomXMLParts;
            SpreadSheetReport ssr = null;


            // Built-in and empty parts are ignored; a part rooted at Report supplies the report
            // definition and one rooted at ECharts supplies the chart text, and if several match,
            // the last one read wins.
            foreach (CustomXMLPart part in parts)
            {
                if (!part.BuiltIn && !ReportHelper.IsEmptyXmlPart(part))
                {
                    string rootName = part.DocumentElement.BaseName;
                    if (rootName == "Report")
                    {
                        if (ssr == null)
                        {
                            ssr = new SpreadSheetReport();
                        }
                        ssr.define = part.XML;
                    }
                    else if (rootName == "ECharts")
                    {
                        if (ssr == null)
                        {
                            ssr = new SpreadSheetReport();
                        }
                        ssr.ECharts = part.DocumentElement.Text;
                    }
                }
            }
            // Each window of the workbook gets the add-in's pane, whether or not the workbook
            // holds a report.
            foreach (NetOffice.ExcelApi.Window wn in Wb.Windows)
            {
                WindowHelper.InstallPane(wn);
            }

            if (ssr != null)
            {
                if (!WebConnect.hasLogging)
                {
                    var state = ReportHelper.GetReportPublishState(ssr.define);
                    // Login is offered when the definition's publish state is "True" (the text of
                    // true.ToString()), or when no state is set and the definition has bound
                    // fields.
                    if ((true.ToString() == state) || (state == "" && ReportHelper.HasBindField(ssr.define)))
                    {
                        if (MessageBox.Show(SeldaRa.NotLogined + SeldaRa.NotLoginedWarnning, "",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            doLogin();
                        }
                    }
                }
                // Checked again because the login offered above may have succeeded; if not, the
                // report is left unprocessed.
                if (WebConnect.hasLogging)
                {
                    processOpenWorkbook(ssr, WbName);
                }
                ActiveRibbonTab();
            }
            else
            {
                //先初始化资源面板,后加载工作表中的图形和文件再刷新Ribbon
                WindowHelper.getResourcePane().SetPanelSelectMode();
                WindowHelper.getResourcePane().InitSelfQueryTreeViewNode();
            }

            // The ribbon is refreshed on every path so its state matches the workbook just opened.
            OnUpateUI();
        }
        #region IExcelAddinInternal 成员

        private void Addin_OnStartupComplete(ref Array custom)
        {

        }


        private void Addin_OnDisconnection(NetOffice.Tools.ext_DisconnectMode RemoveMode, ref Array custom)
        {
            // Each shutdown step has its own try block so a failure in one does not stop the later
            // steps.
            try
            {
                //注销MessageBox的自动定位
                System.Windows.Forms.MessageBoxManager.Unregister();

            }
            catch (Exception)
            {
            }
            try
            {
                if (WebConnect.hasLogging)
                {
                    WebConnect.logout();

                }
                // The flag is cleared only when logout returns normally; if logout throws, the
                // catch logs the error and the flag is left as it was.
                WebConnect.hasLogging = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            connect = false;
            try
            {
                // Releasing all NetOffice COM proxies last lets Excel let go of its objects when
                // the add-in disconnects.
                NetOffice.Factory.DisposeAllCOMProxies();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region IExcelAddinInternal 成员



        public IPictureDisp OnGetImage(string resName)
        {
            // Returns the named resource image as an IPictureDisp, the picture type Office accepts
            // from COM callbacks.
            return ResourceUtil.GetImageAsIPictureDisp(resName);
        }
        #endregion

        #region IExcelAddinInternal 成员

        public bool doLogin()
        {
            // A second login while already logged in is refused with a message.
            if (WebConnect.hasLogging)
            {
                MessageBox.Show(SeldaRa.ExcelAddin_Err_hasLogin, StringResource.SystemTip);
                return false;
            }

            ServerInfo oServerInfo = new ServerInfo();
            // Loops until a server URL is known; when none is set, doSetLogin is asked to set one,
            // and the loop reads the server info again only if it returns true.
            while (true)
            {
                oServerInfo = WebConnect.getServerInfo();
                if (ServerInfoExtensionFunc != null)
                {
                    // The extension hook may rewrite the server info before the URL check.
                    oServerInfo = ServerInfoExtensionFunc(oServerInfo);
                }
                if (string.IsNullOrEmpty(oServerInfo.serverURL))
                {
                    if (doSetLogin())
                    {
                        continue;
                    }
                    return false;
                }
                break;
            }
            // loginResult is preset to true, and the value returned is whatever it holds once
            // AsynLogin has returned.
            loginResult = true;
            AsynLogin();
            if (ServerInfoExtensionRevertFunc != null)
            {
                // The revert hook's output is what gets saved back as the server info.
                WebConnect.updateServerInfo(ServerInfoExtensionRevertFunc(oServerInfo));
            }
            return loginResult;
        }
        #endregion


        /// <summary>
        /// 设定默认的报表类型
        /// </summary>
        /// <param name="fromOpenEvent">是否从打开工作簿事件调用</param>
        /// <param name="fromRibbon">是否从ribbon调用</param>
        public void setDefalutReportType(bool fromOpenEvent = false, bool fromRibbon = false)
        {
            try
            {
                // Runs only for an active workbook while logged in; any exception in here is
                // swallowed, leaving the settings XML unchanged when it occurs before the final
                // write.
                var workbook = ActiveWorkbook;
                if (workbook != null && WebConnect.hasLogging)
                {
                    var wbData = _manager.Find(ActiveWorkbook);
                    string settingXml = ReportHelper.GetSettingsXml(ActiveWorkbook);
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(settingXml);
                    bool hasValue = WorkbookHelper.CheckHasData(ActiveWorkbook);
                    bool isExistExcelReport = false;
                    // From the open event or the ribbon, a workbook that has data and already
                    // carries a Report or ECharts part is left as it is, because the loop returns
                    // from the method; one with data but no such part is treated as empty, so the
                    // default type is applied without asking.
                    if (fromOpenEvent || fromRibbon)
                    {
                        if (hasValue)
                        {
                            foreach (CustomXMLPart part in workbook.CustomXMLParts)
                            {
                                if (!part.BuiltIn && !ReportHelper.IsEmptyXmlPart(part))
                                {
                                    var partBaseName = part.DocumentElement.BaseName;
                                    if (partBaseName == "Report" || partBaseName == "ECharts")
                                    {
                                        isExistExcelReport = true;
                                        return;
                                    }
                                }
                            }
                            if (!isExistExcelReport)
                            {
                                hasValue = false;
                            }
                        }
                    }
                    XmlElement pageSetting = doc.SelectSingleNode("//PageSetting") as XmlElement;
                    getDefaultTypeFromLicense();
                    // Settings decide the type in this order: Excel analysis first, then list,
                    // then group. When the workbook has data and a different type, the user must
                    // confirm the change.
                    if (GlobalConfig.Settings.ExcelReport)
                    {
                        if (hasValue && wbData.ReportType != ReportType.EXCEL)
                        {
                            if (MessageBox.Show(SeldaRa.PageConfigForm_ConvertReportTypeWarning,
                                SeldaRa.System_Tip, MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                pageSetting.SetAttribute("reportType", "EXCEL");
                                wbData.ReportType = ReportType.EXCEL;
                                wbData.isExcelAnalysis = true;
                            }
                        }
                        else
                        {
                            pageSetting.SetAttribute("reportType", "EXCEL");
                            wbData.ReportType = ReportType.EXCEL;
                            wbData.isExcelAnalysis = true;
                        }
                    }
                    else if (GlobalConfig.Settings.ListReport)
                    {
                        bool flag = false;
                        if (hasValue && wbData.ReportType != ReportType.LIST)
                        {
                            if (MessageBox.Show(SeldaRa.PageConfigForm_ConvertReportTypeWarning,
                                SeldaRa.System_Tip, MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                flag = true;
                            }
                        }
                        else
                        {
                            flag = true;
                        }
                        if (flag)
                        {
                            // The conversion to a list report runs only when the type actually
                            // changes, so reapplying LIST leaves the sheet alone.
                            if (wbData.ReportType != ReportType.LIST)
                            {
                                RibbionUi.Invalidate();
                                ReportHelper.ConvertToListReport();
                            }
                            pageSetting.SetAttribute("reportType", "LIST");
                            wbData.ReportType = ReportType.LIST;
                            wbData.isExcelAnalysis = false;
                        }
                    }
                    else
                    {
                        if (hasValue && wbData.ReportType != ReportType.GROUP)
                        {
                            if (MessageBox.Show(SeldaRa.PageConfigForm_ConvertReportTypeWarning,
                                SeldaRa.System_Tip, MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                // The group type is stored as the absence of a reportType
                                // attribute.
                                pageSetting.RemoveAttribute("reportType");
                                wbData.ReportType = ReportType.GROUP;
                                wbData.isExcelAnalysis = false;
                            }
                        }
                        else
                        {
                            pageSetting.RemoveAttribute("reportType");
                            wbData.ReportType = ReportType.GROUP;
                            wbData.isExcelAnalysis = false;
                        }
                    }

                    // The edited settings are written back in one step and the ribbon is refreshed
                    // to show the new type.
                    ReportHelper.SetSettingsXml(workbook, doc.InnerXml); 
                    UpdateUIByCurrentSelection();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Picks a report type from the license: an Excel analysis license gives EXCEL; otherwise a
        /// group license, or neither a group nor a list license, gives GROUP; only a list license
        /// without a group license gives LIST.
        /// </summary>
        public ReportType getDefaultTypeFromLicense()
        {
            if (LicenseHelper.License.HasExcelAnalysisLicense)
            {
                return ReportType.EXCEL;
            }
            else if (!LicenseHelper.License.HasListReportLicense && !LicenseHelper.License.HasGroupReportLicense)
            {
                return ReportType.GROUP;
            }
            if (LicenseHelper.License.HasGroupReportLicense)
            {
                return ReportType.GROUP;
            }
            else
            {
                return ReportType.LIST;
            }
        }
    }
}
