/*
 * Sends the active workbook to the report server to preview, page and publish it, and holds
 * helpers for host detection, cached Office icons and replacing a workbook's content with another
 * file. Per-workbook report state lives in the static _manager and is looked up by the active
 * workbook. Server calls go through WebConnect or the static _addInStatus. PreviewReport checks
 * the workbook, saves it with SaveReport or SaveReportAs, and opens the saved report with preview
 * parameters. SaveToSandrock asks for a name and catalog node, saves the workbook locally as
 * .xlsx, uploads its bytes and definition, then may export the result for printing.
 * CopyFromWorkbook pulls a given file's sheets into the active workbook (or, when
 * IsExcel2013OrLater is false, swaps workbooks by save-as) and deletes that file afterwards.
 */
using NetOffice.ExcelApi;
using Newtonsoft.Json.Linq;
using Talsarix.ExtensionWrapper;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using SeldeRia.Helper;
using SeldeRia.Module;
using System;
using System.IO;
using NLog;
using System.Collections.Generic;
using WordAddInBase.DocEdit;
using WordAddInBase.Util;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using SeldeRia.ECharts;
using PelraVio;
using stdole;
using NetOffice.ExcelApi.Enums;
using System.Runtime.InteropServices;
using Talsarix;
using HtmlAgilityPack;
using Newtonsoft.Json;

namespace SeldeRia
{
    public partial class ExcelAddin : NetOffice.ExcelApi.Tools.COMAddin, IExcelAddinInternal
    {
        #region IExcelAddinInternal 成员

        /// <summary>
        /// Returns the static _addInStatus, so every add-in instance shares one connection object.
        /// </summary>
        public Talsarix.WebClient.WebConnect ExcelWebConnect
        {
            get { return _addInStatus; }
        }

        public NetOffice.ExcelApi.Application ExcelApplication
        {
            get { return Application; }
        }

        #endregion
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger _logger = null;
        /// <summary>
        /// Shared by all instances: ChangePage, PreviewReport and CopyFromWorkbookFor2010 read the
        /// active workbook's binding through Find, and CopyFromWorkbookFor2010 also moves entries
        /// between workbooks.
        /// </summary>
        public static WorkbookBindDataManager _manager = new WorkbookBindDataManager();

        #region 数据库连接

        /// <summary>
        /// Static and readonly, so one connection lives for the process; SaveToSandrock passes it
        /// to the UtilityFile cleanup calls before printing.
        /// </summary>
        public static readonly AddinWebConnect _addInStatus = new AddinWebConnect(true);
        #endregion

        /// <summary>
        /// Holds the characters Windows rejects in file names, plus carriage return and line feed.
        /// </summary>
        public static string invalidFileNameChars = "\\/:*?\"<>|\r\n";

        public delegate bool LoginDelegate(Form waiting);

        /// <summary>
        /// 修改浏览器仿真注册表项（仅执行一次）
        /// </summary>
        public void SetBrowserEmulation()
        {
            // The flag becomes true only when setValueRegEdit reports success, so a failed attempt
            // is tried again on the next call.
            if (!hasSetWebBrowserReg)
            {
                hasSetWebBrowserReg = RegHelper.setValueRegEdit();
            }
        }

        private void ChangePage(bool nextPage)
        {
            // Rebuilds the query from the stored design report id and page id, then merges the
            // saved execution parameters into a parameter dictionary for ExecExcel.
            WorkbookBindData bindData = _manager.Find(ActiveWorkbook);

            SpreadSheetReportModuleService srms = new SpreadSheetReportModuleService(WebConnect);
            srms.PageId = bindData.PageId;
            ReportContext context = srms.openQuery(bindData.DesignReportId, null);
            string belongExecParamsInfo = bindData.ExecParamsInfo;
            Dictionary<string, string[]> paramDict = ReportHelper.ProcessParamsInfo(context, belongExecParamsInfo);

            // Maps the direction to a page step: nextPage true gives +1, false gives -1.
            ExecExcel(bindData, srms, context, paramDict, nextPage == true ? 1 : -1,null);
        }

        /// <summary>
        /// 判断当前是否运行在WPS中
        /// </summary>
        public bool isWps()
        {
            // Starts as true, so if the process or path lookup throws, the host is treated as
            // matching and isWps returns true.
            bool wps = true;
            try
            {
                // Matches case-insensitively on a process named "et" or an application path
                // containing "wps office"; either alone is enough.
                wps = Process.GetCurrentProcess().ProcessName.ToLower() == "et" || ThisAddin.Application.Path.ToLower().Contains("wps office");
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error(e.ToString());
            }
            return wps;
        }

        #region 另存为

        public void NavigateResource(string id, Dictionary<string, string> paramDict = null)
        {
            this.WebConnect.NavigateResource(id, paramDict);
        }

        /// <summary>
        /// 获取Office内置图标，按尺寸缓存
        /// </summary>
        public Bitmap GetMsoImage(string id, Size size)
        {
            // The cache is keyed by image id, and each id holds a list of (size, bitmap) pairs
            // searched linearly for an exact Size match.
            List<Tuple<Size, Bitmap>> images = null;
            if (!imageCache.TryGetValue(id, out images))
            {
                images = new List<Tuple<Size, Bitmap>>();
                imageCache.Add(id, images);
            }
            int index = 0;
            for (; index < images.Count; index++)
            {
                if (images[index].Item1 == size)
                {
                    break;
                }
            }
            // An index short of Count means the loop broke on a match, so the cached bitmap is
            // returned without touching COM.
            if (index != images.Count)
            {
                return images[index].Item2;
            }

            object picture = null;
            try
            {
                // The size argument only serves as the cache key; the icon is always requested at
                // 16x16 and later scaled by screen DPI. Any COM failure leaves picture null, so
                // nothing is cached and the next call tries again.
                picture = NetOffice.Invoker.SingleMethodReturn(Application.CommandBars, "GetImageMso", new object[] { id, 16, 16 });
            }
            catch
            {
            }
            if (picture != null)
            {
                Bitmap image = OleCreateConverter.PictureDispToImage(picture as IPictureDisp);
                Graphics graphics = new Form().CreateGraphics();
                float dpiX = graphics.DpiX;
                float dpiY = graphics.DpiY;
                graphics.Dispose();
                // Scales only off 96 DPI. At 144 DPI a 16x16 icon becomes 24x24 (16 * 144 / 96),
                // drawn with bicubic interpolation.
                if (dpiX != 96f || dpiY != 96f)
                {
                    Bitmap scaled = new Bitmap((int)(image.Width * dpiX / 96f), (int)(image.Height * dpiY / 96f));
                    Graphics scaledGraphics = Graphics.FromImage(scaled);
                    scaledGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    scaledGraphics.DrawImage(image, new RectangleF(0f, 0f, scaled.Width, scaled.Height));
                    scaledGraphics.Dispose();
                    image = scaled;
                }
                // Callers receive the cached Bitmap instance itself, so disposing it would break
                // later cache hits for the same id and size.
                images.Add(Tuple.Create(size, image));
                Marshal.ReleaseComObject(picture);
                return image;
            }
            return null;
        }

        /// <summary>
        /// 切换到其他文件
        /// </summary>
        private bool CopyFromWorkbookFor2010(string file)
        {
            // Hides the workbook swap on screen; finally restores ScreenUpdating, DisplayAlerts
            // and _freeCOM whether the swap succeeds or fails.
            Application.ScreenUpdating = false;
            Workbook newbook = null;
            try
            {
                _freeCOM = false;
                Application.DisplayAlerts = false;

                // 保存当前绑定数据
                WorkbookBindData belongto = _manager.Find(ActiveWorkbook);
                // Drops the old entry, keyed by ReportId or by DesignReportId when ReportId is
                // null; belongto stays in hand so its fields can be copied to the new workbook's
                // entry.
                _manager.Remove(belongto.ReportId ?? belongto.DesignReportId);

                var curFileFullName = ActiveWorkbook.FullName;
                var curFileName = ActiveWorkbook.Name;
                // Builds a temp name in the same folder: for C:\r\a.xlsx at second 7 it becomes
                // C:\r\7 + the resource text + a.xlsx. Saving under it frees the original path for
                // the new workbook.
                var tempFileFullName = curFileFullName.Replace(curFileName, DateTime.Now.Second.ToString() + SeldaRa.ExcelAddin_Executing + curFileName);
                for (int i = 1; i <= Application.Workbooks.Count; i++)
                {
                    if (Application.Workbooks[i].FullName == curFileFullName)
                    {
                        Application.Workbooks[i].SaveAs(tempFileFullName);
                        // When isWps is true, the workbook is closed before its temp copy is
                        // deleted; otherwise the temp file goes through the SafeDelete overload
                        // that takes 2500.
                        if (isWps() == true)
                        {
                            Application.Workbooks[i].Close(false); //关闭当前工作簿
                            FileUitl.SafeDelete(tempFileFullName);
                        }
                        else
                        {
                            FileUitl.SafeDelete(tempFileFullName, 2500);
                        }
                        break;
                    }
                }

                try
                {
                    newbook = Application.Workbooks.Open(file);
                }
                catch (Exception e)
                {
                    // Unwraps to the innermost exception, whose message is shown to the user.
                    while (e.InnerException != null)
                    {
                        e = e.InnerException;
                    }
                    MessageBox.Show(SeldaRa.ExcelAddin_ErrorOpenWorkbook + ":" + e.Message);

                    //把当前工作簿的Saved设为true
                    ActiveWorkbook.Saved = true;

                    ResetExcel(false, false);
                    return false;
                }

                // Logs the DisplayAlerts state with the current stack frame, because the following
                // delete and SaveAs depend on alerts being off.
                StackTrace t = new StackTrace(new StackFrame(true));
                Log.Info("Application.DisplayAlerts = {0}\n{1}", this.Application.DisplayAlerts.ToString(), t.ToString());
                // Removes any file still at the original path so SaveAs can write the new workbook
                // there without a conflict.
                if (File.Exists(curFileFullName))
                {
                    FileUitl.SafeDelete(curFileFullName);
                }
                // Gives the opened workbook the original full name, so it takes over the original
                // workbook's place on disk.
                newbook.SaveAs(curFileFullName);

                newbook.Activate();

                //移动绑定数据
                WorkbookBindData currentBindData = _manager.Find(ActiveWorkbook);
                // Each binding field is copied from the old entry to the entry Find returns for
                // the newly activated workbook; any field added to WorkbookBindData must also be
                // copied here or it is lost on a swap.
                currentBindData.ReportId = belongto.ReportId;
                currentBindData.ParamLayout = belongto.ParamLayout;
                currentBindData.DesignReportId = belongto.DesignReportId;
                currentBindData.SyncExecParamsInfoToDefault = belongto.SyncExecParamsInfoToDefault;
                currentBindData.IsExecParamsInfoUpdated = belongto.IsExecParamsInfoUpdated;
                currentBindData.DefaultParamsInfo = belongto.DefaultParamsInfo;
                currentBindData.ExecParamsInfo = belongto.ExecParamsInfo;
                currentBindData.Saved = belongto.Saved;

                return true;
            }
            finally
            {
                _freeCOM = true;
                Application.DisplayAlerts = true;
                Application.ScreenUpdating = true;
                //同时把临时文件删掉
                FileUitl.SafeDelete(file);
            }
        }
        private bool CopyFromWorkbook(string file)
        {
            // Older hosts use the save-as swap; the code below keeps the same workbook and moves
            // the file's sheets into it.
            if (!IsExcel2013OrLater)
            {
                return CopyFromWorkbookFor2010(file);
            }

            Application.ScreenUpdating = false;
            Workbook newbook = null;
            try
            {
                _freeCOM = false;
                Application.DisplayAlerts = false;
                // Snapshots the names first, because deleting from the live Names collection while
                // enumerating it would change it mid-loop; a name whose deletion throws is
                // skipped.
                List<Name> nameList = new List<Name>();
                foreach(Name name in ActiveWorkbook.Names)
                {
                    nameList.Add(name);
                }
                foreach(Name name in nameList)
                {
                    try
                    {

                         name.Delete();
                    }catch(Exception e)
                    {

                    }
                }
                var currentSheet = ActiveWorkbook.ActiveSheet as Worksheet;
                int sheetIndex = currentSheet.Index;

                int indexOfWorkBook;
                // Records the workbook's position so it can be fetched again after the opened file
                // becomes the active workbook.
                for (indexOfWorkBook = 1; indexOfWorkBook <= Application.Workbooks.Count; indexOfWorkBook++)
                {
                    if (Application.Workbooks[indexOfWorkBook] == ActiveWorkbook)
                    {
                        break;
                    }
                }
                // A workbook must keep at least one sheet, so a blank sheet goes in front before
                // every other sheet is deleted from position 2.
                ActiveWorkbook.Worksheets.Add(ActiveWorkbook.Worksheets[1]);
                while (ActiveWorkbook.Worksheets.Count > 1)
                {
                    (ActiveWorkbook.Worksheets[2] as Worksheet).Delete();
                }
                try
                {
                    newbook = Application.Workbooks.Open(file);
                }
                catch (Exception e)
                {
                    while (e.InnerException != null)
                    {
                        e = e.InnerException;
                    }

                    MessageBox.Show(SeldaRa.ExcelAddin_ErrorOpenWorkbook + ":\r\n\t" + e.Message);
                    //把之前临时设置这个值为true
                    ActiveWorkbook.Saved = true;
                    ResetExcel(false, false);
                    return false;
                }

                // The placeholder keeps the opened book non-empty, so all of its original sheets
                // can be moved out.
                newbook.Worksheets.Add(newbook.Worksheets[1]);
                Worksheet insertbeforeWorksheet = Application.Workbooks[indexOfWorkBook].Worksheets[1] as Worksheet;
                // Move(null, sheet) places each sheet after the blank first sheet, working from
                // the last sheet back. For a file with A, B, C the target goes blank,C then
                // blank,B,C then blank,A,B,C, keeping the file's order.
                for (int i = newbook.Worksheets.Count; i >= 2; i--)
                {
                    (newbook.Worksheets[i] as Worksheet).Move(null, insertbeforeWorksheet);
                    insertbeforeWorksheet = Application.Workbooks[indexOfWorkBook].Worksheets[1] as Worksheet;
                }

                // Only the placeholder is left, so the book is closed without saving; setting it
                // to null stops finally from closing it a second time.
                newbook.Close(false);

                newbook = null;
                Application.Workbooks[indexOfWorkBook].Activate();

                //取出选择字段
                if (WindowHelper.selectState.selectFieldList.Count > 0)
                {
                    selectField = new DatasetField[WindowHelper.selectState.selectFieldList.Count];
                    WindowHelper.selectState.selectFieldList.CopyTo(selectField);
                }

                (Application.Workbooks[indexOfWorkBook].Worksheets[1] as Worksheet).Delete();
                (ActiveWorkbook.Worksheets[sheetIndex] as Worksheet).Activate();

                return true;
            }
            finally
            {
                _freeCOM = true;
                //关闭打开的工作簿
                if (newbook != null)
                {
                    // Reached with a non-null book only when an exception was thrown after the
                    // file opened, so the opened file is never left open.
                    newbook.Close(false);
                }

                Application.DisplayAlerts = true;
                Application.ScreenUpdating = true;
                //同时把临时文件删掉
                FileUitl.SafeDelete(file);
            }
        }

        #endregion

        #region 报表制作器预览

        private void PreviewReport()
        {
            //检查当前cell是否正在编辑
            WindowHelper.CheckCellEditing();

            WorkbookBindData bindData = _manager.Find(ActiveWorkbook);
            // Excel-analysis workbooks pass three checks (duplicate dataset use, hidden sheets,
            // pivot tables) before defaults are applied and every sheet is reset; any failed check
            // ends the preview.
            if(bindData.isExcelAnalysis == true)
            {
                List<object[]> dataList = ExcelAnalysisHelper.ExcelAnalysisCheckTable();

                if (dataList.Count() > 0)
                {
                    string str = "";
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        // Each row's first two elements fill the resource format string, one line
                        // per conflict.
                        str += string.Format(SeldaRa.ExcelAddIn_DataSetMoreThenOne, dataList[i][0], dataList[i][1]) + "\r\n";
                    }

                    MessageBox.Show(str, SeldaRa.System_Tip);
                    return;
                }

                if (!SheetHelper.SheetHiddenCheck(bindData, webSheetHiddenCheck))
                {
                    return;
                }

                 if(!ExcelAnalysisHelper.ExcelAnalysisCheckPivotTable())
                {
                    return;
                }
                    ExcelAnalysisHelper.ExcelAnalysisSetDefaultValue();
                    ExcelAnalysisHelper.ExcelAnalysisResetAllSheet(false, false, null, null);
                    UpdateUIByCurrentSelection();
            }
            //动态单元格，多Sheet报表图表检查
            string error = "";
            if (!ReportHelper.ListReportAndSheetsNumsCheck(out error))
            {
                MessageBox.Show(error, SeldaRa.ExcelAddin_ExcuteFalse, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }
            string reportId =ReportHelper.GetReportId(ActiveWorkbook);
            // A workbook with no bound report id is first saved as a new report; cancelling that
            // save (null id) ends the preview.
            if(reportId == null)
            {
                reportId = SaveReportAs(false);
                if (reportId == null)
                    return;
            }
            else
            {
                //保存一次report，返回当前reportId
                bool saveflag = ActiveWorkbook.Saved;
                reportId = SaveReport(true, false); // 还是要保存一次，不然预览的是未更新的报表
                if (reportId == null)
                    return;
                //保存会设置未已经保存所以无论保存前是否开启修改提醒，都关闭
                if (!saveflag)
                {
                    // Example: the workbook had unsaved edits, so saveflag is false; SaveReport
                    // marks it saved, and resetting Saved keeps the close prompt.
                    ActiveWorkbook.Saved = false;
                }
            }
            //提交操作日志记录到服务端
            Dictionary<string, string> headers = OperationLogHelper.getLogHeaders();
            OperationLogHelper.addSpreadsheetReportDesignerLog(bindData.ReportId, reportId, OperationLogType.SPREAD_SHEET_REPORT_DESIGNER_PREVIEW, headers);

            // The log headers are appended to these query parameters; Dictionary.Add throws if a
            // header key repeats one of these three keys.
            var paramDict = new Dictionary<string, string>{
                    { "showToolbar", "true" },
                    { "showLocationBar", "false" },
                    { "previewReport", "true" }
                };
            foreach (KeyValuePair<string, string> keyValue in headers)
            {
                paramDict.Add(keyValue.Key, keyValue.Value);
            }
            this.NavigateResource(reportId, paramDict);
        }

        #endregion

        #region 发布

        public string SaveToSandrock(object printFlag,string textAnalysis = null)
        {
            //检查当前cell是否正在编辑
            WindowHelper.CheckCellEditing();
            
            SaveDocDialog dlg;

            try
            {
                dlg = new SaveDocDialog(WebConnect);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, SeldaRa.System_Tip, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            // 显示保存窗体
            var ret = dlg.ShowDialog();
            // Any result other than OK cancels publishing, and the method returns null.
            if (ret != DialogResult.OK)
            {
                return null;
            }

            string toShowReport = null;

            if (string.IsNullOrWhiteSpace(dlg.resDesc))
            {
                dlg.resDesc = null;
            }

            string reportId = null;
            CatalogService catalogService = new CatalogService(WebConnect);

            CallLongTimeMethod(SeldaRa.System_Waiting, delegate(object s, WaitWindowEventArgs e)
            {
                // 创建报表文档对象
                SpreadSheetReport report = new SpreadSheetReport();

                //检查图表中的数据是否报错和检查透视表的名称是否更改
                CheckSheetPropertiesChanged();
                //检查当前sheet名称是否合法
                CheckSheetNameChanged(ActiveWorkbook.ActiveSheet as Worksheet);
                string fileName;
                // The local file name is the typed name for a new report; when overwriting, it is
                // the node alias, or the node name if the alias is empty.
                if (dlg.overwriteNode == null)
                {
                    fileName = dlg.resName;
                }
                else
                {
                    if (!string.IsNullOrEmpty(dlg.overwriteNode.alias))
                    {
                        fileName = dlg.overwriteNode.alias;
                    }
                    else
                    {
                        fileName = dlg.overwriteNode.name;
                    }
                }
                string excelFileName = ValidName(fileName) + ".xlsx";
                // 获取模板xml
                report.define = ReportHelper.GetDefineXml(ActiveWorkbook, false, excelFileName);
                // A return inside the delegate ends only the delegate; reportId stays null, so
                // printing is skipped and the method returns null.
                if (report.define == null) return;
                report.ECharts = JsonConvert.SerializeObject(GetAllEChartsOptions());

                #region 处理原文件
                string newFile;
                // When the workbook does not already carry the report's file name, it is closed
                // and saved under that name. An existing file at the target goes into a Backup
                // subfolder, replacing an older backup and any plain file named Backup; errors in
                // that step are ignored.
                if (!ActiveWorkbookIsName(excelFileName))
                {
                    //把excel工作簿关闭，备份到“EXCEL文件当前目录\backup文件夹”
                    if (!CheckCloseFile(excelFileName))
                    {
                        return;
                    }

                    newFile = GetExcelPath(excelFileName);
                    if (File.Exists(newFile))
                    {
                        try
                        {
                            var dir = Path.GetDirectoryName(newFile);
                            var bak = Path.Combine(dir, "Backup");
                            if (File.Exists(bak))
                            {
                                File.Delete(bak);
                            }
                            Directory.CreateDirectory(bak);

                            var newFileBak = Path.Combine(bak, Path.GetFileName(newFile));
                            if (File.Exists(newFileBak))
                            {
                                File.Delete(newFileBak);
                            }
                            File.Move(newFile, newFileBak);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    var oldFile = this.ActiveWorkbook.FullName;
                    //如果打开的Excel文件路径没有被publish的report文件时，则不提示用户覆盖
                    if (File.Exists(oldFile))
                    {
                        var dir = Path.GetDirectoryName(oldFile);
                        var reportFile = Path.Combine(dir, excelFileName);
                        // Example: active workbook C:\work\draft.xlsx, name Sales.xlsx. If C:\work
                        // has no Sales.xlsx, the save goes to C:\work\Sales.xlsx instead of the
                        // GetExcelPath location.
                        if (!File.Exists(reportFile))
                        {
                            newFile = reportFile;
                        }
                    }
                    SaveWithoutEvent(newFile);
                }
                #endregion

                // 检查报表名称合法
                if (!this.CheckSuffixName(this.ActiveWorkbook.Name))
                {
                    MessageBox.Show(SeldaRa.ExcelAddin_ForbidPublish, StringResource.SystemTip);
                    return;
                }
                
                // 获取excel文件数据
                byte[] data = GetActiveWorkbookFileData(report);

                // The bytes were just read from the saved file, so the workbook is marked
                // unchanged before upload.
                this.ActiveWorkbook.Saved = true;

                if (dlg.overwriteNode != null)
                {
                    // 覆盖现有报表
                    report.id = dlg.overwriteNode.id;
                    report.name = dlg.overwriteNode.name;
                    report.desc = dlg.resDesc;
                    report.alias = dlg.overwriteNode.alias;
                    report.template = Convert.ToBase64String(data);

                    SpreadSheetReportModuleService srms = new SpreadSheetReportModuleService(this.WebConnect);

                    var curReportId = ReportHelper.GetReportId(ActiveWorkbook);
                    // Without a bound report id, the overwrite updates the server report by node
                    // id; with one, the server replaces the selected node using the current report
                    // id.
                    if (string.IsNullOrEmpty(curReportId))
                    {
                        //另存为 
                        srms.updateSpreadSheetReport(report, OperationLogHelper.getLogHeaders());
                    }
                    else
                    {
                        //覆盖原来excel图表
                        srms.overwriteSpreadsheetReport(dlg.selectNode.NodeId, curReportId, report, OperationLogHelper.getLogHeaders());
                    }
                    // Clears every chart id before applying the ids the server returns for the
                    // saved report.
                    foreach (Worksheet sheet in ActiveWorkbook.Worksheets)
                    {
                        foreach (var item in _mgr.GetSheetData(sheet).EChartsPictures)
                        {
                            item.Value.ChartId = string.Empty;
                        }
                    }
                    ReportHelper.SetNewEChartsId(srms.getEChartsIds(report.id));

                    reportId = report.id;
                }
                else
                {
                    // 如果服务端已不存在该报表，则重新创建报表
                    if (reportId != null && catalogService.getCatalogElementById(reportId) == null)
                    {
                        reportId = null;
                    }
                    report.id = reportId;
                    // 调用模块接口
                    report.name = dlg.resName;
                    report.desc = dlg.resDesc;
                    report.template = Convert.ToBase64String(data);

                    SpreadSheetReportModuleService srms = new SpreadSheetReportModuleService(this.WebConnect);

                    string newReportId;
                    if (reportId == null)
                    {
                        // 创建报表
                        newReportId = srms.createSpreadsheetReport(dlg.selectNode.NodeId, report, OperationLogHelper.getLogHeaders());
                    }
                    else
                    {
                        // 重新保存（另存为）
                        newReportId = srms.saveAsSpreadsheetReport(dlg.selectNode.NodeId, report, OperationLogHelper.getLogHeaders());
                    }

                    foreach (Worksheet sheet in ActiveWorkbook.Worksheets)
                    {
                        foreach (var item in _mgr.GetSheetData(sheet).EChartsPictures)
                        {
                            item.Value.ChartId = string.Empty;
                        }
                    }
                    ReportHelper.SetNewEChartsId(srms.getEChartsIds(newReportId));
                    reportId = newReportId;
                }
                // 更新目录属性
                ReportHelper.UpdateCatalogShowExtended(reportId, catalogService, dlg.overwriteNode != null,
                    dlg.CLIENT_PC.Checked, dlg.CLIENT_PAD.Checked, dlg.CLIENT_MOBILE.Checked);

                // 绑定报表Id
                ReportHelper.SetReportId(this.ActiveWorkbook, reportId);

                if (toShowReport != null)
                {
                    Workbook newBook = this.Application.Workbooks[toShowReport];
                    foreach (Window w in newBook.Windows)
                    {
                        w.Visible = true;
                    }
                }
            });

            // Runs only when a print flag was passed and publishing produced an id.
            if (printFlag != null && reportId != null)
            {
                UtilityFile.DeleteSdr2File(_addInStatus);
                UtilityFile.DeleteConfigurationFile(_addInStatus, reportId);

                OperationLogHelper.addPrintReportLog(reportId, null, true);// 打印临时报表
                if (catalogService == null)
                {
                    catalogService = new CatalogService(WebConnect);
                }
                // Text export needs printFlag to equal textAnalysis and to be "textAnalysis":
                // SaveToSandrock("textAnalysis", "textAnalysis") exports .txt, while
                // SaveToSandrock("textAnalysis") exports for printing.
                if ((printFlag.ToString() == textAnalysis) && (printFlag.ToString().Equals("textAnalysis")))
                {
                    catalogService.exportPDFExcelTxtReport(reportId, "txt", SeldaRa.ExcelAddin_PrintFile + ".txt");
                }
                else
                {
                    catalogService.exportPrintReport(reportId, SeldaRa.ExcelAddin_PrintFile);// 临时报表
                }

            }
            return reportId;
        }

        #endregion
    }
}
