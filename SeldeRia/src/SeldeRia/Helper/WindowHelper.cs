/*
 * Connects the add-in to Excel: static handlers subscribed to application events keep report field
 * bindings, stored as JSON in each cell's ID, in step with sheet edits, and manage the custom task
 * panes beside each window. The handlers share static state. selectState holds the current
 * selection, and lastCellData passes from a double-click to the next sheet change. nodes and
 * isInsertName pass from a multi-node drop to the insert-direction menu click. Pane lookups go
 * through CreateWindowData, which keeps one WindowData per window when IsExcel2013OrLater is true
 * and a single shared entry otherwise. RegisterAddinEvent must run before any handler can fire.
 */
using NetOffice;
using NetOffice.ExcelApi;
using NLog;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using SeldeRia.ECharts;
using SeldeRia.Fill;
using SeldeRia.RestrictedRule;
using PelraVio;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using WordAddInBase.Tree;
using Talsarix.WebClient.Data;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Enums;
using SeldeRia.Module;
using Application = NetOffice.ExcelApi.Application;
using Window = NetOffice.ExcelApi.Window;
using Workbook = NetOffice.ExcelApi.Workbook;
using Worksheet = NetOffice.ExcelApi.Worksheet;
using SeldeRia.FiledProperty;
using NetOffice.ExcelApi.Tools;
using NetOffice.ExcelApi.Enums;

namespace SeldeRia.Helper
{
    /// <summary>
    /// 对Windows消息的处理。
    /// </summary>
    class WindowHelper
    {
        /// <summary>
        /// 选中状态。
        /// </summary>
        public static SelectState selectState = new SelectState();

        /// <summary>
        /// Nodes from the latest drop of more than one tree node, kept so that menuItem_Click can
        /// insert them once the user picks a direction; it stays null until the first such drop and
        /// is replaced on each one.
        /// </summary>
        static List<AsyncTreeNode> nodes = null;

        /// <summary>
        /// Cached insert-direction menu, built on first use by the InsertDirPopmenu getter and then
        /// reused for the rest of the session, with only item visibility refreshed on each access.
        /// </summary>
        public static System.Windows.Forms.ContextMenuStrip _insertDirPopmenu;

        /// <summary>
        /// 为了 WebUI 暴露，暂时设置为 public
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(ref System.Drawing.Point lpPoint);


        /// <summary>
        /// 撤销、重做、公式计算这些操作变始终成功，如果不进入编辑状态，
        /// 就无法给公式编辑器赋值，也无法让光标跟随选区变化；
        /// 而进入编辑状态的过程通常不会成功，如果不捕获异常就会影响后续流程。
        /// </summary>
        public static void CheckCellEditing()
        {
            // Assigning DisplayAlerts to its own value changes nothing and works as a probe: if
            // Excel refuses the property write, the failure surfaces as InEditException, so
            // callers stop before touching any cells.
            try
            {
                ExcelAddin.ThisAddin.Application.DisplayAlerts = ExcelAddin.ThisAddin.Application.DisplayAlerts;
            }
            catch (Exception e)
            {
                throw new InEditException(e);
            }
        }

        /// <summary>
        /// 获取Excel设置信息。
        /// </summary>
        /// <returns></returns>
        public static ExcelSettingInfo GetExcelSettingInfo()
        {
            // Snapshots the live application settings so they can later be handed back to
            // ApplyExcelSettingInfo; the nested initializers without new assign into the
            // AutoCorrect, ErrorCheckingOptions and SpellingOptions objects that the
            // ExcelSettingInfo constructor must already have created.
            return new ExcelSettingInfo()
            {
                Calculation = ExcelAddin.ThisAddin.Application.Calculation,
                AutoCorrect =
                {
                    AutoExpandListRange = ExcelAddin.ThisAddin.Application.AutoCorrect.AutoExpandListRange,
                    AutoFillFormulasInLists = ExcelAddin.ThisAddin.Application.AutoCorrect.AutoFillFormulasInLists,
                    CapitalizeNamesOfDays = ExcelAddin.ThisAddin.Application.AutoCorrect.CapitalizeNamesOfDays,
                    CorrectCapsLock = ExcelAddin.ThisAddin.Application.AutoCorrect.CorrectCapsLock,
                    CorrectSentenceCap = ExcelAddin.ThisAddin.Application.AutoCorrect.CorrectSentenceCap,
                    DisplayAutoCorrectOptions = ExcelAddin.ThisAddin.Application.AutoCorrect.DisplayAutoCorrectOptions,
                    ReplaceText = ExcelAddin.ThisAddin.Application.AutoCorrect.ReplaceText,
                    TwoInitialCapitals = ExcelAddin.ThisAddin.Application.AutoCorrect.TwoInitialCapitals
                },
                ErrorCheckingOptions =
                {
                    EvaluateToError = ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.EvaluateToError,
                    InconsistentFormula = ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.InconsistentFormula,
                    InconsistentTableFormula = ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.InconsistentTableFormula,
                    ListDataValidation = ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.ListDataValidation,
                    NumberAsText = ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.NumberAsText,
                    OmittedCells = ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.OmittedCells,
                    TextDate = ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.TextDate,
                    UnlockedFormulaCells = ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.UnlockedFormulaCells
                },
                SpellingOptions =
                {
                    IgnoreCaps = ExcelAddin.ThisAddin.Application.SpellingOptions.IgnoreCaps,
                    IgnoreFileNames = ExcelAddin.ThisAddin.Application.SpellingOptions.IgnoreFileNames,
                    IgnoreMixedDigits = ExcelAddin.ThisAddin.Application.SpellingOptions.IgnoreMixedDigits,
                    SuggestMainOnly = ExcelAddin.ThisAddin.Application.SpellingOptions.SuggestMainOnly
                }
            };
        }

        /// <summary>
        /// 获取Excel设置信息。
        /// </summary>
        /// <returns></returns>
        public static ExcelSettingInfo GetExcelSettingInfoIgnoreCalculation()
        {
            // Reads nothing from Excel; it returns a fixed profile with manual calculation and
            // every listed AutoCorrect, error-checking and spelling flag false, so passing it to
            // ApplyExcelSettingInfo switches those features off.
            return new ExcelSettingInfo()
            {
                Calculation = XlCalculation.xlCalculationManual,
                AutoCorrect =
                {
                    AutoExpandListRange = false,
                    AutoFillFormulasInLists = false,
                    CapitalizeNamesOfDays = false,
                    CorrectCapsLock = false,
                    CorrectSentenceCap = false,
                    DisplayAutoCorrectOptions = false,
                    ReplaceText = false,
                    TwoInitialCapitals = false
                },
                ErrorCheckingOptions =
                {
                    EvaluateToError = false,
                    InconsistentFormula = false,
                    InconsistentTableFormula = false,
                    ListDataValidation = false,
                    NumberAsText = false,
                    OmittedCells = false,
                    TextDate = false,
                    UnlockedFormulaCells = false
                },
                SpellingOptions =
                {
                    IgnoreCaps = false,
                    IgnoreFileNames = false,
                    IgnoreMixedDigits = false,
                    SuggestMainOnly = false
                }
            };
        }

        /// <summary>
        /// 应用Excel设置。
        /// </summary>
        /// <param name="excelSettingInfo"></param>
        public static void ApplyExcelSettingInfo(ExcelSettingInfo excelSettingInfo)
        {
            // Writes each flag of the given info back to the application in the same grouping as
            // the getters; a null argument fails on the first property read, before anything has
            // been changed.
            ExcelAddin.ThisAddin.Application.AutoCorrect.AutoExpandListRange = excelSettingInfo.AutoCorrect.AutoExpandListRange;
            ExcelAddin.ThisAddin.Application.AutoCorrect.AutoFillFormulasInLists = excelSettingInfo.AutoCorrect.AutoFillFormulasInLists;
            ExcelAddin.ThisAddin.Application.AutoCorrect.CapitalizeNamesOfDays = excelSettingInfo.AutoCorrect.CapitalizeNamesOfDays;
            ExcelAddin.ThisAddin.Application.AutoCorrect.CorrectCapsLock = excelSettingInfo.AutoCorrect.CorrectCapsLock;
            ExcelAddin.ThisAddin.Application.AutoCorrect.CorrectSentenceCap = excelSettingInfo.AutoCorrect.CorrectSentenceCap;
            ExcelAddin.ThisAddin.Application.AutoCorrect.DisplayAutoCorrectOptions = excelSettingInfo.AutoCorrect.DisplayAutoCorrectOptions;
            ExcelAddin.ThisAddin.Application.AutoCorrect.ReplaceText = excelSettingInfo.AutoCorrect.ReplaceText;
            ExcelAddin.ThisAddin.Application.AutoCorrect.TwoInitialCapitals = excelSettingInfo.AutoCorrect.TwoInitialCapitals;

            ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.EvaluateToError = excelSettingInfo.ErrorCheckingOptions.EvaluateToError;
            ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.InconsistentFormula = excelSettingInfo.ErrorCheckingOptions.InconsistentFormula;
            ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.InconsistentTableFormula = excelSettingInfo.ErrorCheckingOptions.InconsistentTableFormula;
            ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.ListDataValidation = excelSettingInfo.ErrorCheckingOptions.ListDataValidation;
            ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.NumberAsText = excelSettingInfo.ErrorCheckingOptions.NumberAsText;
            ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.OmittedCells = excelSettingInfo.ErrorCheckingOptions.OmittedCells;
            ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.TextDate = excelSettingInfo.ErrorCheckingOptions.TextDate;
            ExcelAddin.ThisAddin.Application.ErrorCheckingOptions.UnlockedFormulaCells = excelSettingInfo.ErrorCheckingOptions.UnlockedFormulaCells;

            ExcelAddin.ThisAddin.Application.SpellingOptions.IgnoreCaps = excelSettingInfo.SpellingOptions.IgnoreCaps;
            ExcelAddin.ThisAddin.Application.SpellingOptions.IgnoreFileNames = excelSettingInfo.SpellingOptions.IgnoreFileNames;
            ExcelAddin.ThisAddin.Application.SpellingOptions.IgnoreMixedDigits = excelSettingInfo.SpellingOptions.IgnoreMixedDigits;
            ExcelAddin.ThisAddin.Application.SpellingOptions.SuggestMainOnly = excelSettingInfo.SpellingOptions.SuggestMainOnly;

            // Calculation is assigned after all option flags, so if any earlier write throws, the
            // calculation mode is left as it was.
            ExcelAddin.ThisAddin.Application.Calculation = excelSettingInfo.Calculation;
        }

        /// <summary>
        /// 记录上次单元格信息
        /// </summary>
        static LastCellData lastCellData = null;

        /// <summary>
        /// Excel 退出的时候是否关闭所有窗口的标志。
        /// </summary>
        static bool _close = false;

        /// <summary>
        /// Fallback resource pane, created in WorkbookBeforeCloseEvent from the active window when
        /// still null; showCustomTaskPane and IsPaneVisible fall back to it when the per-window
        /// lookup yields no pane.
        /// </summary>
        public static NetOffice.OfficeApi.CustomTaskPane taskPane = null;

        #region 事件

        /// <summary>
        /// 注册 Excel 事件。
        /// </summary>
        public static void RegisterAddinEvent()
        {
            // Each call subscribes fresh delegates, so calling this twice without
            // UnRegisterAddinEvent in between makes every handler run twice per event.
            ExcelAddin.ThisAddin.Application.WorkbookNewChartEvent += new Application_WorkbookNewChartEventHandler(Application_WorkbookNewChartEvent);
            ExcelAddin.ThisAddin.Application.NewWorkbookEvent += new Application_NewWorkbookEventHandler(Application_NewWorkbookEvent);
            ExcelAddin.ThisAddin.Application.WorkbookOpenEvent += new Application_WorkbookOpenEventHandler(Application_WorkbookOpenEvent);
            ExcelAddin.ThisAddin.Application.SheetSelectionChangeEvent += new Application_SheetSelectionChangeEventHandler(Application_SheetSelectionChangeEvent);
            ExcelAddin.ThisAddin.Application.WorkbookBeforeCloseEvent += new Application_WorkbookBeforeCloseEventHandler(Application_WorkbookBeforeCloseEvent);
            ExcelAddin.ThisAddin.Application.WorkbookBeforeSaveEvent += new Application_WorkbookBeforeSaveEventHandler(Application_WorkbookBeforeSaveEvent);
            ExcelAddin.ThisAddin.Application.SheetBeforeDoubleClickEvent += new Application_SheetBeforeDoubleClickEventHandler(Application_SheetBeforeDoubleClickEvent);
            ExcelAddin.ThisAddin.Application.WorkbookAfterSaveEvent += new Application_WorkbookAfterSaveEventHandler(Application_WorkbookAfterSaveEvent);
            ExcelAddin.ThisAddin.Application.WorkbookDeactivateEvent += new Application_WorkbookDeactivateEventHandler(Application_WorkbookDeactivateEvent);
            ExcelAddin.ThisAddin.Application.WorkbookActivateEvent += new Application_WorkbookActivateEventHandler(Application_WorkbookActivateEvent);
            ExcelAddin.ThisAddin.Application.SheetActivateEvent += new Application_SheetActivateEventHandler(Application_SheetActivateEvent);
            ExcelAddin.ThisAddin.Application.SheetDeactivateEvent += new Application_SheetDeactivateEventHandler(Application_SheetDeactivateEvent);
            ExcelAddin.ThisAddin.Application.SheetChangeEvent += new Application_SheetChangeEventHandler(Application_SheetChangeEvent);
            ExcelAddin.ThisAddin.Application.SheetBeforeRightClickEvent += new Application_SheetBeforeRightClickEventHandler(Application_SheetBeforeRightClickEvent);
        }

        /// <summary>
        /// 取消注册 Excel 事件。
        /// </summary>
        public static void UnRegisterAddinEvent()
        {
            // A new delegate instance can remove the earlier subscription because delegates to the
            // same static method compare equal; each line removes one subscription.
            ExcelAddin.ThisAddin.Application.WorkbookNewChartEvent -= new Application_WorkbookNewChartEventHandler(Application_WorkbookNewChartEvent);
            ExcelAddin.ThisAddin.Application.NewWorkbookEvent -= new Application_NewWorkbookEventHandler(Application_NewWorkbookEvent);
            ExcelAddin.ThisAddin.Application.WorkbookOpenEvent -= new Application_WorkbookOpenEventHandler(Application_WorkbookOpenEvent);
            ExcelAddin.ThisAddin.Application.SheetSelectionChangeEvent -= new Application_SheetSelectionChangeEventHandler(Application_SheetSelectionChangeEvent);
            ExcelAddin.ThisAddin.Application.WorkbookBeforeCloseEvent -= new Application_WorkbookBeforeCloseEventHandler(Application_WorkbookBeforeCloseEvent);
            ExcelAddin.ThisAddin.Application.WorkbookBeforeSaveEvent -= new Application_WorkbookBeforeSaveEventHandler(Application_WorkbookBeforeSaveEvent);
            ExcelAddin.ThisAddin.Application.SheetBeforeDoubleClickEvent -= new Application_SheetBeforeDoubleClickEventHandler(Application_SheetBeforeDoubleClickEvent);
            ExcelAddin.ThisAddin.Application.WorkbookAfterSaveEvent -= new Application_WorkbookAfterSaveEventHandler(Application_WorkbookAfterSaveEvent);
            ExcelAddin.ThisAddin.Application.WorkbookDeactivateEvent -= new Application_WorkbookDeactivateEventHandler(Application_WorkbookDeactivateEvent);
            ExcelAddin.ThisAddin.Application.WorkbookActivateEvent -= new Application_WorkbookActivateEventHandler(Application_WorkbookActivateEvent);
            ExcelAddin.ThisAddin.Application.SheetActivateEvent -= new Application_SheetActivateEventHandler(Application_SheetActivateEvent);
            ExcelAddin.ThisAddin.Application.SheetDeactivateEvent -= new Application_SheetDeactivateEventHandler(Application_SheetDeactivateEvent);
            ExcelAddin.ThisAddin.Application.SheetChangeEvent -= new Application_SheetChangeEventHandler(Application_SheetChangeEvent);
            ExcelAddin.ThisAddin.Application.SheetBeforeRightClickEvent -= new Application_SheetBeforeRightClickEventHandler(Application_SheetBeforeRightClickEvent);
        }


        static void Application_WorkbookNewChartEvent(Workbook Wb, Chart Ch)
        {
            // Only while logged in, charts created inside a ChartObject are set to move with their
            // cells; charts whose parent is not a ChartObject are left untouched.
            if (ExcelAddin.ThisAddin.WebConnect.hasLogging)
            {
                ChartObject o = Ch.Parent as ChartObject;
                if (o == null)
                {
                    return;
                }
                o.Placement = XlPlacement.xlMove;
            }
        }

        static void Application_NewWorkbookEvent(Workbook Wb)
        {
            // New and opened workbooks take the same path and differ only in the first argument to
            // setDefalutReportType, false here and true for an opened workbook; the COM proxies
            // are freed afterwards.
            ExcelAddin.ThisAddin.Open(Wb);
            ExcelAddin.ThisAddin.setDefalutReportType(false, false);
            ExcelAddin.ThisAddin.FreeCOMProxy();
        }

        static void Application_WorkbookOpenEvent(Workbook Wb)
        {
            ExcelAddin.ThisAddin.Open(Wb);
            ExcelAddin.ThisAddin.setDefalutReportType(true, false);
            ExcelAddin.ThisAddin.FreeCOMProxy();
        }

        /// <summary>
        /// Does nothing while logged out; for design-report workbooks with the write-back setting
        /// on it also returns before selectState is touched. Otherwise it updates the selection
        /// without a used range, feeds parent-cell texts into the parent item lists when isWps() is
        /// true, and then refreshes the UI.
        /// </summary>
        public static void Application_SheetSelectionChangeEvent(COMObject Sh, Range Target)
        {
            if (ExcelAddin.ThisAddin.WebConnect.hasLogging)
            {
                WorkbookBindData w = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook);
                if (!string.IsNullOrEmpty(w.DesignReportId))
                {
                    // The same SPREAD_SHEET_REPORT_ALLOW_WRITEBACK gate appears in the
                    // double-click and sheet-change handlers, so with the setting on, a
                    // design-report workbook gets none of the add-in's cell handling.
                    var config = SystemConfigProvider.Retrieve<bool>("SPREAD_SHEET_REPORT_ALLOW_WRITEBACK");
                    if (config.Value)
                    {
                        return;
                    }
                }
                // A non-worksheet Sh becomes null here, and the used range is passed as null,
                // unlike SheetChangeEvent, which supplies the sheet's used range.
                selectState.Update(Target, Sh as Worksheet, null);
                // For each selected field, the text of its left and top parent cells, when
                // present, is pushed into leftParentItems and topParentItems respectively.
                if (ExcelAddin.ThisAddin.isWps())
                {
                    foreach (DatasetField f in selectState.selectFieldList)
                    {
                        if (f.LeftParentCell != null)
                        {
                            ExcelAddin.ThisAddin.SetParentItems(ExcelAddin.ThisAddin.leftParentItems, f.LeftParentCell.GetText());
                        }
                        if (f.TopParentCell != null)
                        {
                            ExcelAddin.ThisAddin.SetParentItems(ExcelAddin.ThisAddin.topParentItems, f.TopParentCell.GetText());
                        }
                    }
                }
                ExcelAddin.ThisAddin.OnUpateUI();
                ExcelAddin.ThisAddin.FreeCOMProxy();
            }
        }

        static void Application_WorkbookBeforeCloseEvent(Workbook Wb, ref bool Cancel)
        {
            // A workbook without bind data skips straight to the pane handling below.
            WorkbookBindData bindData = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
            if (bindData != null)
            {
                // A workbook that has a DesignReportId but no ReportId closes the first other open
                // workbook whose ReportId equals that DesignReportId, without saving it
                // (Close(false)); break stops at the first match.
                if (bindData.ReportId == null && !string.IsNullOrEmpty(bindData.DesignReportId))
                {
                    foreach (Workbook wbk in ExcelAddin.ThisAddin.Application.Workbooks)
                    {
                        if (ExcelAddin.ThisAddin.GetWorkbookBindData(wbk).ReportId == bindData.DesignReportId)
                        {
                            wbk.Close(false);
                            break;
                        }
                    }
                }
            }

            // If no fallback pane exists yet, one is installed for the active window; a null
            // active window leaves taskPane null.
            if(taskPane == null)
            {
                Window win = ExcelAddin.ThisAddin.Application.ActiveWindow;
                taskPane = win == null ? null : InstallPane(win);
            }
            foreach (Window win in Wb.Windows)
            {
            }

            // Refreshes the UI from whatever selection remains after the close.
            ExcelAddin.ThisAddin.UpdateUIByCurrentSelection();
        }

        static void Application_WorkbookBeforeSaveEvent(Workbook Wb, bool SaveAsUI, ref bool Cancel)
        {
            string message;
            // Setting Cancel to true stops Excel from saving; the early return also skips the
            // after-save emulation and the XML rewrite below.
            if(ExcelAddin.ThisAddin.WebConnect.hasLogging)
            {
                if(!ReportHelper.ListReportAndSheetsNumsCheck(out message))
                {
                    MessageBox.Show(message, SeldaRa.ExcelAddin_ExcuteFalse, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    Cancel = true;
                    return;
                }
            }

            // Excel 2010 的 Application_Workbook 没有其它事件，但是报表版本较高，必须用其它方法来监视
            //Excel 2007 会触发两次 WorkbookAfterSave 事件，需要手动处理
            if (!SaveAsUI && ExcelAddin.ThisAddin.ApplicationVersion < 14)
            {
                // With ApplicationVersion below 14 and a plain save rather than Save As, the
                // after-save handler is called here with Success true, before Excel has written
                // the file; in other cases it runs only from WorkbookAfterSaveEvent.
                Application_WorkbookAfterSaveEvent(Wb, true);
            }

            WorkbookBindData bindData = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
            if (ExcelAddin.ThisAddin.WebConnect.hasLogging)
            {
                // && binds tighter than ||, so this reads (no ReportId and no DesignReportId) or
                // isExcelAnalysis: a workbook that is neither bound nor a design copy, or any
                // analysis workbook.
                if (bindData.ReportId == null && bindData.DesignReportId == null || bindData.isExcelAnalysis)
                {
                    // The definition XML is rebuilt from the workbook, and existing Report and
                    // ECharts parts are then replaced, so the stored parts always reflect the
                    // state at save time.
                    string defineXml = ReportHelper.GetDefineXml(Wb, false);

                    //如果没有填报单元格则不保存数据填报xml
                    XmlDocument defineXmlDoc = new XmlDocument();
                    // With XmlResolver null, LoadXml resolves no external DTDs or entities while
                    // parsing the definition.
                    defineXmlDoc.XmlResolver = null;
                    defineXmlDoc.LoadXml(defineXml);

                    // The flag stays true only when every Sheet has empty Cells, ECharts and
                    // ExcelCharts nodes and WriteBacks is empty; any content flips it to false,
                    // and only false leads to new parts being stored.
                    bool hasWriteBackSheets = true;
                    XmlNodeList nodeList = defineXmlDoc.DocumentElement.SelectNodes("Sheet");
                    foreach (XmlElement sheetNode in nodeList)
                    {
                        //如果存在明细、图表节点，则表示还有报表内容
                        if (sheetNode.SelectSingleNode("Cells").ChildNodes.Count > 0 || sheetNode.SelectSingleNode("ECharts").ChildNodes.Count > 0 || sheetNode.SelectSingleNode("ExcelCharts").ChildNodes.Count > 0)
                        {
                            hasWriteBackSheets = false;
                            break;
                        }
                    }

                    if (defineXmlDoc.DocumentElement.SelectSingleNode("WriteBacks").ChildNodes.Count > 0)
                    {
                        hasWriteBackSheets = false;
                    }

                    // 删除自定义部件
                    CustomXMLParts parts = ExcelAddin.ThisAddin.ActiveWorkbook.CustomXMLParts;
                    // Built-in parts and those ReportHelper.IsEmptyXmlPart reports as empty are
                    // skipped; every other part of the active workbook whose root element is
                    // Report or ECharts is deleted, whether or not new parts are stored
                    // afterwards.
                    foreach (CustomXMLPart part in parts)
                    {
                        if (part.BuiltIn || ReportHelper.IsEmptyXmlPart(part))
                        {
                            continue;
                        }

                        var root = part.DocumentElement.BaseName;
                        if (root == "Report" || root == "ECharts")
                        {
                            part.Delete();
                        }
                    }


                    // 保存 XML
                    if (!hasWriteBackSheets)
                    {
                        // true.ToString() is "True", so any publish state other than exactly
                        // "True", for example "False", is rewritten as unpublished before storing.
                        if (true.ToString() != ReportHelper.GetReportPublishState(defineXml))
                        {
                            defineXml = ReportHelper.SetReportPublishState(defineXml, false);
                        }
                        // The definition goes in as one part, then a second part <ECharts/> gets a
                        // CDATA child holding the JSON of every ECharts option the add-in returns
                        // from GetAllEChartsOptions.
                        parts.Add(defineXml);

                        CustomXMLPart echartpart = parts.Add("<ECharts/>");
                        echartpart.DocumentElement.AppendChildNode("ECharts", null, MsoCustomXMLNodeType.msoCustomXMLNodeCData, JsonConvert.SerializeObject(ExcelAddin.ThisAddin.GetAllEChartsOptions()));
                    }
                }
            }
        }

        static void Application_SheetBeforeDoubleClickEvent(COMObject Sh, Range Target, ref bool Cancel)
        {
            // While logged out, or for a design report with write-back allowed, Cancel is left
            // false, so Excel handles the double-click itself.
            if (!ExcelAddin.ThisAddin.WebConnect.hasLogging)
            {
                return;
            }

            WorkbookBindData w = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook);
            if (!string.IsNullOrEmpty(w.DesignReportId))
            {
                var config = SystemConfigProvider.Retrieve<bool>("SPREAD_SHEET_REPORT_ALLOW_WRITEBACK");
                if (config.Value)
                {
                    return;
                }
            }

            // 只处理单元格
            if (GlobalRegex.regCellRangeAddress.Match(Target.Address) != Match.Empty && !string.IsNullOrEmpty(Target.Cells[1].ID))
            {
                // Reached only when the target address matches regCellRangeAddress and its first
                // cell carries a non-empty ID; everything below works on that first cell even if
                // more were hit.
                Range cell = Target.Cells[1];
                // lastCellData is taken right after this lookup, before the binding checks, so
                // even a cell without a usable field records its row, column, ID and value for the
                // restore in SheetChangeEvent.
                DatasetField field = CellHelper.GetDatasetFieldByCell(cell);

                // 记录上次单元格信息
                lastCellData = new LastCellData() { row = cell.Row, column = cell.Column, cellid = cell.ID, value = cell.Value };

                // 处理填报单元格，其它的单元格不处理
                if (field == null || string.IsNullOrEmpty(field.Field.Id))
                {
                    return;
                }
                
                if (string.IsNullOrEmpty(field.Field.Id))
                {
                    return;
                }

                // 如果当前报表定义为 EXCEL，禁用双击，定位数据集仍然允许使用
                if (w.ReportType == ReportType.EXCEL)
                {
                    // For EXCEL report types the in-cell edit is suppressed and the property form
                    // is never shown; the field is only located in the resource pane, and any
                    // lookup failure is ignored.
                    Cancel = true;
                    try
                    {
                        ICatalogElement ele = ExcelAddin.ThisAddin.CatalogService.getCatalogElementById(field.Field.Id);
                        if (ele != null)
                        {
                            getResourcePane().Locate(ele.id);
                        }
                    }
                    catch (Exception)
                    {
                        //We don't handle this exception, we just auto-ignored it.
                    }
                    return;
                }

                // When the cell text no longer matches the field: Yes unbinds the field by
                // clearing Field, BizView and direction and writing the JSON back into cell.ID; No
                // restores the expected value without raising events; Cancel suppresses the
                // double-click and stops.
                if (field.Field.Id != string.Empty && CellHelper.CheckCellFieldChange(cell, field))
                {
                    // 如果单元格内容和引用字段不一致，则提示用户
                    string message = string.Format(SeldaRa.ExcelAddin_FieldCellValueChangeClick, cell.Address, field.GetCellVale());
                    DialogResult result = MessageBox.Show(message, SeldaRa.System_Tip, MessageBoxButtons.YesNoCancel);
                    if (result == DialogResult.Yes)
                    {
                        // 解绑
                        field.Field = new ResObject();
                        field.BizView = null;
                        field.ExtensionDir = ExtensionDirection.None;
                        // The cell ID is where a binding lives, so re-serializing the modified
                        // field is what persists the unbinding.
                        cell.ID = JsonConvert.SerializeObject(field);
                    }
                    else if (result == DialogResult.No)
                    {
                        CellHelper.SetCellValueWithoutEvent(cell, field.GetCellVale());
                    }
                    else
                    {
                        Cancel = true;
                        return;
                    }
                }

                // 显示属性窗体，每次都重新加载窗体，使得每次打开窗体的尺寸保持不变
                try
                {
                    // The form receives the whole target range plus the first cell's field. Cancel
                    // is set only after the form has shown; if showing throws, the error goes to
                    // the thread-exception handler and Excel still enters edit mode.
                    PropertyForm dataListForm = ExcelAddin.ThisAddin.GetPropertyForm(true);
                    dataListForm.Select(Target, field, ExcelAddin.ThisAddin.WebConnect);
                    dataListForm.Show();
                    dataListForm.Activate();
                    Cancel = true;
                }
                catch (Exception ex)
                {
                    ExceptionUtil.Application_ThreadException(ExcelAddin.ThisAddin, new ThreadExceptionEventArgs(ex));
                }
            }
        }

        static void Application_WorkbookAfterSaveEvent(Workbook Wb, bool Success)
        {
           // savingWorkbook marks the workbook being saved for as long as the internal handler
           // runs and is cleared in finally even if it throws; the internal handler also clears it
           // early before uploading.
           ExcelAddin.ThisAddin.savingWorkbook = Wb;
            try
            {
                Application_WorkbookAfterSaveEventInternal(Wb, Success);
            }
            finally
            {
                ExcelAddin.ThisAddin.savingWorkbook = null;
            }
        }

        static void Application_WorkbookAfterSaveEventInternal(Workbook Wb, bool Success)
        {
            // Failed saves and logged-out sessions do nothing; from here on the bind data comes
            // from the active workbook.
            if (!Success)
            {
                return;
            }

            if (!ExcelAddin.ThisAddin.WebConnect.hasLogging)
            {
                return;
            }

            WorkbookBindData w = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook);
            string rptId = w.ReportId;

            // Analysis workbooks continue only when the PublishBeforeSave setting is on and
            // CheckIsClearData approves the active workbook.
            if (w.isExcelAnalysis)
            {
                if (!Talsarix.WebClient.Util.GlobalConfig.Settings.PublishBeforeSave)
                {
                    return;
                }

                if (!WorkbookHelper.CheckIsClearData(ExcelAddin.ThisAddin.ActiveWorkbook))
                {
                    return;
                }
            }

            // 这两种都会发出 WorkbookAfterSave 事件（新建自定义报表的文档、编辑自己订阅的报表）
            if (rptId != null)
            {
                // Events are switched off while the catalog lookup and upload run, so workbook
                // events raised by SaveTo or SaveReportAs are not handled here again; finally
                // restores them even when the catch swallows an error.
                Application application = (Application)ExcelAddin.ThisAddin.Application;
                application.EnableEvents = false;
                try
                {
                    CatalogService catalogService = new CatalogService((WebConnect)ExcelAddin.ThisAddin.WebConnect);
                    ICatalogElement catalogEle = catalogService.getCatalogElementById(rptId);
                    // A report id that the catalog no longer knows leads to a Yes/No prompt, and
                    // Yes saves the report under a new entry through SaveReportAs(false).
                    if (catalogEle == null)
                    {
                        DialogResult result = MessageBox.Show(SeldaRa.ExcelAddin_ReportErr_NotExist, StringResource.SystemTip, MessageBoxButtons.YesNo);
                        if (result == DialogResult.Yes)
                        {
                            ExcelAddin.ThisAddin.SaveReportAs(false);
                        }
                    }
                    else
                    {
                        // The workbook name up to its last dot, e.g. "Sales.xlsx" gives "Sales",
                        // must equal the catalog name, and the full path must contain the fixed
                        // marker text; only then does SaveTo upload. A name without a dot makes
                        // Substring throw, which the catch ignores.
                        if (catalogEle.name.Equals(Wb.Name.Substring(0, Wb.Name.LastIndexOf('.'))) && Wb.FullName.Contains("TalsarixSpreadSheetReport"))
                        {
                            ExcelAddin.ThisAddin.SaveTo(rptId, catalogEle, false);
                        }
                    }
                }
                catch (Exception)
                {
                    //We don't handle this exception, we just auto-ignored it.
                }
                finally
                {
                    application.EnableEvents = true;
                }
            }
            else if (w.DesignReportId != null)
            {
                if (!w.firstExecution)
                {
                    ExcelAddin.ThisAddin.savingWorkbook = null;
                    ExcelAddin.ThisAddin.UploadExcel();
                }
                w.firstExecution = false;
                w.Saved = true;
            }
        }

        static void Application_WorkbookDeactivateEvent(Workbook Wb)
        {
            // The selection is cleared and the pane states of the leaving workbook are recorded
            // before another workbook's activation can apply its own.
            selectState.Reset();
            ExcelAddin.ThisAddin.OnUpateUI();
            RecordCurrentEditingRestrictedRule(Wb);
            RecordCurrentEditingSelfQueryFolder(Wb);
            // With IsExcel2013OrLater true, _close set and exactly one window left, every known
            // resource pane and restricted rule pane is deleted; deletion errors are swallowed per
            // pane so one failure does not stop the rest.
            if (ExcelAddin.ThisAddin.IsExcel2013OrLater && _close)
            {
                if (ExcelAddin.ThisAddin.Application.Windows.Count == 1)
                {
                    foreach (WindowData item in _paneList)
                    {
                        try
                        {
                            item.TaskPane.Delete();
                        }
                        catch (Exception)
                        {
                            //资源管理器是针对窗口的，当没有窗口时，该界面会被销毁，所以此处会报异常。
                        }
                        if (item.RestrictedRulePane != null)
                        {
                            try
                            {
                                item.RestrictedRulePane.Delete();
                            }
                            catch (Exception)
                            {
                                //资源管理器是针对窗口的，当没有窗口时，该界面会被销毁，所以此处会报异常。
                            }
                        }
                    }
                }
            }

            // _close is reset on every deactivation, so the pane deletion above can happen at most
            // on the one deactivation that follows setting it.
            _close = false;
        }

        private static void RecordCurrentEditingSelfQueryFolder(Workbook wb)
        {
            // getResourcePane goes through InstallPane, so this call can create the resource pane
            // for the active window when none exists yet.
            if(ExcelAddin.ThisAddin.isWps())
            {
                ResourcePanelControl panelControl = getResourcePane();
            }
        }

        static void Application_WorkbookActivateEvent(Workbook Wb)
        {
            // When CheckReportLicense returns true, activation ends here: no restricted rule or
            // self-query state is restored and the UI is not refreshed.
            if (ReportHelper.CheckReportLicense(Wb))
            {
                return;
            }

            // Restores the pane states that the deactivation handlers recorded in this workbook's
            // bind data, which only applies when isWps() is true.
            ApplyEditingRestrictedRule(Wb);
            ApplyEditingSelfQueryFolder(Wb);

            // Refreshes the name that _mgr keeps for the newly active sheet, the same step
            // SheetActivateEvent performs.
            Worksheet newSheet = Wb.ActiveSheet as Worksheet;
            ExcelAddin.ThisAddin._mgr.GetSheetData(newSheet).SheetName = newSheet.Name;

            ExcelAddin.ThisAddin.UpdateUIByCurrentSelection();
        }

        private static void ApplyEditingSelfQueryFolder(Workbook Wb)
        {
            // When isWps() is true and the pane is available, it resets the panel's select mode
            // and rebuilds the self-query tree for the workbook now active.
            if(ExcelAddin.ThisAddin.isWps())
            {
                ResourcePanelControl panelControl = getResourcePane();
                if(panelControl != null)
                {
                    panelControl.SetPanelSelectMode();
                    panelControl.InitSelfQueryTreeViewNode();
                }
            }
        }

        static void Application_SheetActivateEvent(COMObject Sh)
        {
            // Chart and other non-worksheet sheets are ignored; for worksheets the name recorded
            // in _mgr is refreshed before the UI is rebuilt from the selection.
            Worksheet sht = Sh as Worksheet;
            if(sht == null)
            {
                return;
            }
            ExcelAddin.ThisAddin._mgr.GetSheetData(sht).SheetName = sht.Name;

            ExcelAddin.ThisAddin.UpdateUIByCurrentSelection();
        }

        static void Application_SheetDeactivateEvent(COMObject Sh)
        {
            Worksheet sht = Sh as Worksheet;
            if (sht == null)
            {
                return;
            }

            // The property and name checks run against the sheet being left, before the selection
            // state is cleared and the UI redrawn.
            ExcelAddin.ThisAddin.CheckSheetPropertiesChanged();
            ExcelAddin.ThisAddin.CheckSheetNameChanged(sht);

            selectState.Reset();
            ExcelAddin.ThisAddin.OnUpateUI();
        }

        static void Application_SheetChangeEvent(COMObject Sh, Range Target)
        {
            // Logged-out sessions and write-back design reports are left alone. Analysis workbooks
            // take a short path of their own. For the rest, every bound cell in the used range is
            // checked for having moved, and its address and dependent ranges, charts, regions and
            // parameters are rewritten.
            if (!ExcelAddin.ThisAddin.WebConnect.hasLogging)
            {
                return;
            }

            WorkbookBindData w = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook);

            if (!string.IsNullOrEmpty(w.DesignReportId))
            {
                var config = SystemConfigProvider.Retrieve<bool>("SPREAD_SHEET_REPORT_ALLOW_WRITEBACK");
                if (config.Value)
                {
                    return;
                }
            }

            // This branch always returns, so everything after it runs only for workbooks that are
            // not analysis workbooks.
            if (w.isExcelAnalysis)
            {
                //更新excelanalysis中tablefield的状态
                try
                {
                    Worksheet sheet = (Worksheet)Sh;
                    // ListObjects is indexed from 1 as a COM collection; the table fields of every
                    // table on the sheet are re-read after each change.
                    for (int j = 1; j <= sheet.ListObjects.Count; j++)
                    {
                        RangeHelper.GetTableField(sheet.ListObjects[j].Range);
                    }
                    //解决从网页拖拉的指标当作文本处理的问题
                    if (Target.Cells.Count == 1 && Target.Cells[1].ListObject != null && Target.Cells[1].Value != null && Target.Cells[1].Value.ToString().StartsWith("=") && Target.Cells[1].NumberFormat != null && Target.Cells[1].NumberFormat.ToString() == "@")
                    {
                        // Example: a single table cell holding "=SUM(A1:A3)" with NumberFormat "@"
                        // gets General format and that text as its formula, so it calculates
                        // instead of showing as text.
                        Target.Cells[1].NumberFormat = "General";
                        Target.Cells[1].Formula = Target.Cells[1].Value.ToString();
                    }
                }
                catch (System.Exception ex)
                {
                    // Errors in the analysis path are logged and the method still returns, leaving
                    // the change itself in place.
                    LogManager.GetCurrentClassLogger().Error("Application_SheetChangeEvent.GetTableField Error." + ex);
                }
                return;
            }

            // 记录上次单元格信息
            //对空值问题作出处理
            if (Target.Cells.Count == 1 && lastCellData != null && Target.Cells[1].Value == null
                && lastCellData.row == Target.Cells[1].Row && lastCellData.column == Target.Cells[1].Column)
            {
                // When the single cell that was last double-clicked is now empty, it gets an empty
                // string and its old ID back, so the binding survives the clearing. Events are off
                // during the writes so they do not re-enter this handler, and lastCellData is
                // consumed.
                Application application = (Application)ExcelAddin.ThisAddin.Application;
                application.EnableEvents = false;
                Target.Cells[1].Value = "";
                Target.Cells[1].ID = lastCellData.cellid;
                lastCellData = null;
                application.EnableEvents = true;
            }

            // Field rewriting is skipped while listening is switched off or while the property
            // form is open.
            if (!ExcelAddin.ThisAddin.listenOnSheetChange || (ExcelAddin.ThisAddin._proForm != null && ExcelAddin.ThisAddin._proForm.Visible == true))
            {
                return;
            }

            //包表从网页拖出来的表头，操作表头修改操作员时安装sheetCahnge事件。
            if (w.isExcelAnalysis && Target.ListObject != null)
            {
                try
                {
                    if (ExcelAddin.ThisAddin.isWps())
                    {
                        Worksheet sheet = (Worksheet)Sh;
                        Application application = (Application)ExcelAddin.ThisAddin.Application;
                        application.EnableEvents = false;
                        ListObject tableObject = Target.ListObject;
                        List<DatasetField> fieldList = RangeHelper.GetTableField(tableObject.Range, true);

                        //如果插入的是列，则将首个单元格复制到整列
                        if (fieldList.Count(t => t.Column == Target.Column) == 0)
                        {
                            int firstRow = fieldList.Min(t => t.Row);
                            int lastRow = tableObject.Range.Rows.Count + firstRow - 1;
                            Target.Cells[1].Copy(sheet.Range(sheet.Cells[firstRow, Target.Column], sheet.Cells[lastRow, Target.Column]));
                        }
                        application.EnableEvents = true;
                    }
                    return;
                }
                catch (Exception)
                {
                    //出错时按普通单元格继续处理
                }
            }

            Worksheet sht = (Worksheet)Sh;

            // Row and column numbers of the changed range, parsed from its address, are passed to
            // every UpdateAddress call together with the cell's current position.
            int[] tgtRows = PelraVio.ConvertUtil.GetRows(Target.Address);
            int[] tgtCols = PelraVio.ConvertUtil.GetCols(Target.Address);

            // The whole used range is scanned, not just Target, because inserting or deleting rows
            // or columns shifts bound cells outside the edited range.
            Range usedRange = SheetHelper.GetSheetUsedRange(sht);

            //写回关系替换
            HashSet<FillField> fillSelectSet = new HashSet<FillField>();
            // Both write-back collections are passed by ref on every ChangeWriteBackRange call, so
            // whatever one moved cell leaves in them is seen by the next.
            Dictionary<FillField, List<int>> fillCellDic = null;

            //Echarts替换
            Dictionary<string, Dictionary<int, List<CellRange>>> echartsReSelectCells = new Dictionary<string, Dictionary<int, List<CellRange>>>();
            List<JToken> extensDataSetInfoList_upDown = new List<JToken>();
            List<JToken> extensDataSetInfoList_leftRight = new List<JToken>();
            List<String> paramsFieldGrids = new List<string>();

            // usedCount is a countdown over the used range; the ECharts de-duplication below fires
            // when it reaches zero.
            var usedCount = usedRange.Cells.Count;
            var lastAddress = usedRange[usedCount].Address;

            Dictionary<string, List<string>> region_index = null;
            Dictionary<string, List<string>> region_range = null;

            //获取变量范围隐藏地址
            PageConfigForm pageConfigForm = null;
            // The settings XML is tested by substring, and one PageConfigForm is built at most
            // once and shared by the hidden-region and region updates.
            var settingXml = ReportHelper.GetSettingsXml(ExcelAddin.ThisAddin.ActiveWorkbook);

            if (settingXml.Contains("SheetHideRegion"))
            {
                pageConfigForm = new PageConfigForm();
                pageConfigForm.Init(ExcelAddin.ThisAddin.ActiveWorkbook);

                region_index = pageConfigForm.PageConfig.HideRegions;
            }

            if (settingXml.Contains("SheetRegion"))
            {
                if (pageConfigForm == null)
                {
                    pageConfigForm = new PageConfigForm();
                    pageConfigForm.Init(ExcelAddin.ThisAddin.ActiveWorkbook);
                }
                region_range = pageConfigForm.PageConfig.Regions;
            }

            // indexList and rangeList are handed by ref to ChangeRegionRange; a non-empty list
            // afterwards triggers writing the region config back.
            List<int> indexList = new List<int>();
            List<int> rangeList = new List<int>();
            List<DatasetField> notifyFields = new List<DatasetField>();
            List<DatasetField> maybeBackFields = new List<DatasetField>();

            bool leftUpBackable = true;  //左上角单元格记录的字段是否是待回写的字段
            bool isFirstGetFieldInfo = true; //是否是首次获取区域字段信息
            bool isOneColSelected = true; //是否只选中了一列
            bool isOneRowSelected = true; //是否只选中了一行

            if (Target.Cells.Count > 0)
            {
                // isOneRowSelected is true when Target spans every row of the sheet, e.g. a whole
                // column C:C, and isOneColSelected when it spans every column, e.g. a whole row
                // 5:5; Target B2:C3 makes both false.
                isOneRowSelected = Target.Cells[1].EntireColumn.Rows.Count == Target.Rows.Count;
                isOneColSelected = Target.Cells[1].EntireRow.Columns.Count == Target.Columns.Count;
            }

            // Each cell with an ID is parsed as a field; cells without one, or whose ID yields no
            // field, are only disposed.
            foreach (Range r in usedRange)
            {
                try
                {
                    if (!string.IsNullOrEmpty(r.ID))
                    {
                        DatasetField field = CellHelper.GetDatasetFieldByCell(r);
                        if (field != null)
                        {
                            //该字段是从Excel首次插入
                            if (isFirstGetFieldInfo)
                            {
                                Workbook wb = ExcelAddin.ThisAddin.ActiveWorkbook;
                                //sheet是否是自定义报表中的
                                if (sht != null)
                                {
                                    wb = sht.Parent as Workbook;
                                }

                                // Only the first field found decides leftUpBackable: if it names a
                                // source workbook other than this sheet's workbook, no moved field
                                // in this pass updates its relations.
                                if (field.SourceWorkbookName != null && field.SourceWorkbookName != wb.Name)
                                {
                                    leftUpBackable = false;
                                }
                                isFirstGetFieldInfo = false;
                            }

                            // A clone keeps the pre-move position and the original is then updated
                            // in place, so the two lists, paired by index, hold old and new
                            // positions for the second pass.
                            maybeBackFields.Add((DatasetField)field.Clone());
                            notifyFields.Add(field);

                            // A stored position that differs from the cell's real one means the
                            // cell was shifted. Example: a field saved at row 5 that now sits in
                            // row 6 after a row was inserted above.
                            if((field.Row != r.Row || field.Column != r.Column))
                            {
                                int fieldRow = field.Row;
                                int cellRow = r.Row;
                                int fieldCol = field.Column;
                                int cellCol = r.Column;

                                // Old names are built with zero-based indices from the stored
                                // position, before UpdateAddress overwrites Row and Column.
                                string oldCellIndex = FillRuleForm.cellIndexToString(field.Row - 1, field.Column - 1, false);
                                string oldCellName = FillRuleForm.cellIndexToString(field.Row - 1, field.Column - 1, true);

                                field.UpdateAddress(r.Row, r.Column, tgtRows, tgtCols);

                                // With a foreign source workbook only the cell's own ID is
                                // rewritten; continue still runs the finally that disposes r.
                                if (leftUpBackable == false)
                                {
                                    r.ID = JsonConvert.SerializeObject(field);
                                    continue;
                                }
                                else if(!isOneColSelected && !isOneRowSelected)
                                {
                                    // A change that is neither a whole-row nor a whole-column
                                    // operation, such as Target B2:C3, only moves the field's own
                                    // address and leaves all other relations unchanged.
                                    r.ID = JsonConvert.SerializeObject(field);
                                    //不能写到方法里，因为需要循环赋值待移动字段信息
                                    continue;
                                }

                                string newCellIndex = FillRuleForm.cellIndexToString(r.Row - 1, r.Column - 1, false);
                                string newCellName = FillRuleForm.cellIndexToString(r.Row - 1, r.Column - 1, true);
                                // Relations are updated in a fixed order: write-back ranges,
                                // parent cells, send-data ranges, then the cell ID, then chart
                                // references, hidden regions, regions and bound parameters.
                                RangeHelper.ChangeWriteBackRange(sht, oldCellIndex, newCellIndex, ref fillSelectSet, ref fillCellDic);
                                RangeHelper.ChangeParentCellRange(sht, field, Target, fieldRow, fieldCol, cellRow, cellCol);
                                RangeHelper.ChangeCellSendDataRange(sht, field, Target, fieldRow, fieldCol, cellRow, cellCol);

                                r.ID = JsonConvert.SerializeObject(field);

                                RangeHelper.ChangeEchartsFieldRange(sht, oldCellName, newCellName, ref extensDataSetInfoList_upDown, ref extensDataSetInfoList_leftRight, ref echartsReSelectCells);

                                //b开头表示变量范围，隐藏范围
                                RangeHelper.ChangeRegionRange(ref region_index, ref indexList, sht, oldCellName, fieldRow, fieldCol, cellRow, cellCol);
                                // Writes HideRegions back to the active workbook whenever
                                // ChangeRegionRange has left entries in indexList.
                                if (indexList.Count > 0)
                                {
                                    pageConfigForm.PageConfig.HideRegions = region_index;
                                    pageConfigForm.PageConfig.Write(ExcelAddin.ThisAddin.ActiveWorkbook, null, null, null);
                                }
                                //区域
                                RangeHelper.ChangeRegionRange(ref region_range, ref rangeList, sht, oldCellName, fieldRow, fieldCol, cellRow, cellCol);
                                if (rangeList.Count > 0)
                                {
                                    pageConfigForm.PageConfig.Regions = region_range;
                                    pageConfigForm.PageConfig.Write(ExcelAddin.ThisAddin.ActiveWorkbook, null, null, null);
                                }


                                // Bound parameter grids are rewritten for the moved field;
                                // paramsFieldGrids carries state across the moved cells by ref.
                                ReportHelper.ChangeBindParam(ExcelAddin.ThisAddin.ActiveWorkbook, Target, field, fieldRow, fieldCol, cellRow, cellCol, ref paramsFieldGrids);

                            }
                        }
                    }
                }
                finally
                {
                    // finally runs even on continue, so each visited cell proxy is disposed.
                    r.Dispose();
                }

                usedCount--;
                // Once the countdown hits zero and some chart references were collected, repeated
                // addresses are removed in a single pass.
                if (usedCount == 0 && echartsReSelectCells.Count > 0)
                {
                    ExcelAddin.ThisAddin.RemoveEchartsRepeatedAdress(echartsReSelectCells);
                }
            }

            //处理区域字段修改问题，修改后需要同步修改到对应字段上，区域中的后续字段无法获取到第一个字段的相关信息
            for (int i = 0; i < notifyFields.Count; i++)
            {
                DatasetField curField = notifyFields[i];
                DatasetField maybeBackField = maybeBackFields[i];
                string curFieldId = curField.CustomVal;
                // CustomVal holds the address of its region's first cell; the marker "$$$" and
                // empty values mean there is no region link to fix.
                if (!string.IsNullOrEmpty(curFieldId) && curFieldId != "$$$")
                {
                    //如果字段位置信息修改了，则修改区域信息
                    if (curField.Row != maybeBackField.Row || curField.Column != maybeBackField.Column)
                    {
                        //获取第一个单元格的位置信息，计算当前修改的单元格和第一个单元格的相对位置，然后修改后面单元格指向第一个单元格的地址信息
                        //因为ercelAnalysis可以在HeaderRow中插入数据，所以不能用单元格地址来判断
                        Range firstRange = sht.Range(curFieldId)[1] as Range;
                        // The first cell's position is read from the old CustomVal, and the field
                        // whose pre-move position equals it is the region's first field.
                        int firstRangeRow = firstRange.Row;
                        int firstRangeCol = firstRange.Column;

                        for (int j = 0; j < maybeBackFields.Count; j++)
                        {
                            DatasetField field = maybeBackFields[j];
                            if (field.Row == firstRangeRow && field.Column == firstRangeCol)
                            {
                                DatasetField fromNotify = notifyFields[j];
                                if (fromNotify.Row != field.Row || fromNotify.Column != field.Column)
                                {
                                    Range fromFormula = sht.Cells[fromNotify.Row, fromNotify.Column][1] as Range;
                                    Range toFormula = sht.Cells[curField.Row, curField.Column][1] as Range;

                                    // Example: CustomVal "B2", and the first field moved from B2
                                    // to B3; CustomVal becomes "B3" without dollar signs and is
                                    // saved into the current field's new cell.
                                    curField.CustomVal = fromFormula.Address.Replace("$", "");

                                    toFormula.ID = JsonConvert.SerializeObject(curField);
                                }
                            }
                        }
                    }
                }
            }

            // Unlike the selection handler, the used range is passed along so selectState can work
            // from the freshly rewritten cells.
            selectState.Update(Target, sht, usedRange);
            ExcelAddin.ThisAddin.OnUpateUI();
        }

        static void Application_SheetBeforeRightClickEvent(COMObject Sh, Range Target, ref bool Cancel)
        {
            // While logged in, Locate follows CanLocate for the target and the clear and format
            // entries are re-enabled; while logged out, all three are disabled.
            if (ExcelAddin.ThisAddin.WebConnect.hasLogging)
            {
                if (ExcelAddin.ThisAddin.btnLocation != null)
                {
                    ExcelAddin.ThisAddin.btnLocation.Enabled = ExcelAddin.ThisAddin.CanLocate(Target);
                }

                if (ExcelAddin.ThisAddin.btnClear != null && !ExcelAddin.ThisAddin.btnClear.Enabled)
                {
                    ExcelAddin.ThisAddin.btnClear.Enabled = true;
                }

                if (ExcelAddin.ThisAddin.popupFormat != null && !ExcelAddin.ThisAddin.popupFormat.Enabled)
                {
                    ExcelAddin.ThisAddin.popupFormat.Enabled = true;
                }

                if (ExcelAddin.ThisAddin.popupFormat != null)
                {
                    CellFormat? cellFormat = ExcelAddin.ThisAddin.GetSelectCellFormat();
                    // With no format detected, CellFormat.Size is used as the pressed one.
                    CellFormat formatType = cellFormat == null ? CellFormat.Size : (CellFormat)cellFormat;
                    // Exactly one of the six format buttons is pressed: the one whose index equals
                    // the format's integer value, e.g. a value of 2 presses btnFormatArr[2] and
                    // releases the others; missing buttons are skipped.
                    for (int i = 0; i < 6; i++)
                    {
                        if (ExcelAddin.ThisAddin.btnFormatArr[i] != null)
                        {
                            if (i==(int)formatType)
                            {
                                ExcelAddin.ThisAddin.btnFormatArr[i].State = MsoButtonState.msoButtonDown;
                            }
                            else
                            {
                                ExcelAddin.ThisAddin.btnFormatArr[i].State = MsoButtonState.msoButtonUp;
                            }
                        }
                    }
                }
            }
            else
            {
                if (ExcelAddin.ThisAddin.btnLocation != null)
                {
                    ExcelAddin.ThisAddin.btnLocation.Enabled = false;
                }

                if (ExcelAddin.ThisAddin.popupFormat != null)
                {
                    ExcelAddin.ThisAddin.popupFormat.Enabled = false;
                }

                if (ExcelAddin.ThisAddin.btnClear != null)
                {
                    ExcelAddin.ThisAddin.btnClear.Enabled = false;
                }
            }
        }

        #endregion

        #region 菜单以及回调方法

        private static ContextMenuStrip InsertDirPopmenu
        {
            get
            {
                #region 创建一个右键菜单
                // Built once. The item Names are the keys menuItem_Click switches on, and the
                // NAME_ prefix on the submenu items selects insert-name mode.
                if (_insertDirPopmenu == null)  //创建一个右键菜单
                {
                    _insertDirPopmenu = new ContextMenuStrip();
                    _insertDirPopmenu.Items.Add(new ToolStripMenuItem() { Text = SeldaRa.ExcelAddin_InsertDirPopmenu_LeftToRight, Name = "L2R" });
                    _insertDirPopmenu.Items.Add(new ToolStripMenuItem() { Text = SeldaRa.ExcelAddin_InsertDirPopmenu_RightToLeft, Name = "R2L" });
                    _insertDirPopmenu.Items.Add(new ToolStripMenuItem() { Text = SeldaRa.ExcelAddin_InsertDirPopmenu_TopToBottom, Name = "T2B" });
                    _insertDirPopmenu.Items.Add(new ToolStripMenuItem() { Text = SeldaRa.ExcelAddin_InsertDirPopmenu_BottomToTop, Name = "B2T" });
                    _insertDirPopmenu.Items.Add(new ToolStripSeparator());
                    ToolStripMenuItem nameItem = new ToolStripMenuItem() { Text = SeldaRa.ExcelAddin_InsertDirPopmenu_InsertName, Name = "NAME" };
                    _insertDirPopmenu.Items.Add(nameItem);
                    nameItem.DropDownItems.Add(new ToolStripMenuItem() { Text = SeldaRa.ExcelAddin_InsertDirPopmenu_LeftToRight, Name = "NAME_L2R" });
                    nameItem.DropDownItems.Add(new ToolStripMenuItem() { Text = SeldaRa.ExcelAddin_InsertDirPopmenu_RightToLeft, Name = "NAME_R2L" });
                    nameItem.DropDownItems.Add(new ToolStripMenuItem() { Text = SeldaRa.ExcelAddin_InsertDirPopmenu_TopToBottom, Name = "NAME_T2B" });
                    nameItem.DropDownItems.Add(new ToolStripMenuItem() { Text = SeldaRa.ExcelAddin_InsertDirPopmenu_BottomToTop, Name = "NAME_B2T" });

                    // Submenu items get the click handler separately, because the loop over
                    // _insertDirPopmenu.Items only reaches top-level entries.
                    foreach (ToolStripMenuItem item in nameItem.DropDownItems)
                    {
                        item.Click += new EventHandler(menuItem_Click);
                    }

                    foreach (var item in _insertDirPopmenu.Items)
                    {
                        if (item is ToolStripMenuItem)
                        {
                            ((ToolStripMenuItem)item).Click += new EventHandler(menuItem_Click);
                        }
                    }

                }
                #endregion

                // Visibility is recomputed on every access: analysis workbooks hide the vertical
                // directions T2B and B2T, both at the top level and in the NAME submenu.
                WorkbookBindData w = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook);
                bool isExcelAnalysis = w.isExcelAnalysis;
                _insertDirPopmenu.Items["T2B"].Visible = !isExcelAnalysis;
                _insertDirPopmenu.Items["B2T"].Visible = !isExcelAnalysis;
                ToolStripMenuItem nameItem2 = _insertDirPopmenu.Items["NAME"] as ToolStripMenuItem;
                nameItem2.DropDownItems["NAME_T2B"].Visible = !isExcelAnalysis;
                nameItem2.DropDownItems["NAME_B2T"].Visible = !isExcelAnalysis;


                return _insertDirPopmenu;
            }
        }

        /// <summary>
        /// Set by a middle-button drop or by a NAME_ menu item and reset after insertion; a
        /// middle-button drop of several nodes keeps it true until the menu click, so any direction
        /// chosen inserts names.
        /// </summary>
        static bool isInsertName = false;

        #endregion
        public static void RecordCurrentEditingRestrictedRule(Workbook Wb)
        {
            // Stashes a copy of the rule being edited in the workbook's bind data when the
            // restricted rule pane is visible, and clears the stash otherwise; installing the pane
            // may create it.
            if(ExcelAddin.ThisAddin.isWps())
            {
                RestrictedRulePanelControl panelControl = getRestrictedRulePane();
                CustomTaskPane taskPane = InstallRestrictedRulePane(ExcelAddin.ThisAddin.Application.ActiveWindow);
                if (panelControl != null && taskPane != null && taskPane.Visible)
                {
                    SeldeRia.RestrictedRule.RestrictedRule tempRule = panelControl.RestrictedRule.Copy(true);
                    WorkbookBindData bindData = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
                    bindData.tempRestrictedRule = tempRule;
                }
                else
                {
                    WorkbookBindData bindData = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
                    bindData.tempRestrictedRule = null;
                }
            }
        }

        public static void ApplyEditingRestrictedRule(Workbook Wb)
        {
            if(ExcelAddin.ThisAddin.isWps())
            {
                RestrictedRulePanelControl panelControl = getRestrictedRulePane();
                CustomTaskPane taskPane = InstallRestrictedRulePane(ExcelAddin.ThisAddin.Application.ActiveWindow);
                WorkbookBindData bindData = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
                if (panelControl != null && taskPane != null)
                {
                    // No stash means nothing was being edited when this workbook was left, so the
                    // pane is hidden; a stash is used once and then cleared.
                    if (bindData.tempRestrictedRule == null)
                    {
                        taskPane.Visible = false;
                        return;
                    }

                    SeldeRia.RestrictedRule.RestrictedRule restrictedRule = bindData.tempRestrictedRule;
                    panelControl.Init(taskPane, restrictedRule, ExcelAddin.ThisAddin, false);
                    taskPane.Visible = true;
                    bindData.tempRestrictedRule = null;
                }
            }

        }

        public static void HideRestrictedRulePane()
        {
                // Installing first means the pane may be created just to be found hidden; only a
                // visible pane is changed.
                CustomTaskPane TaskPanes = InstallRestrictedRulePane(ExcelAddin.ThisAddin.Application.ActiveWindow);
                if (TaskPanes != null && TaskPanes.Visible == true)
                {
                    TaskPanes.Visible = false;
                }
        }

        #region 窗口管理

        /// <summary>
        /// One WindowData per Excel window when IsExcel2013OrLater is true; entries are created by
        /// CreateWindowData and pruned when their window no longer answers.
        /// </summary>
        public static List<WindowData> _paneList = new List<WindowData>();
        /// <summary>
        /// Single shared entry used instead of _paneList when IsExcel2013OrLater is false, so every
        /// window then shares the same panes.
        /// </summary>
        private static WindowData _windowPane = null;

        /// <summary>
        /// 创建并显示资源面板。
        /// </summary>
        public static void showCustomTaskPane()
        {
            // When no pane can be installed for the active window, the fallback taskPane is shown
            // instead; the resource tree is then rebuilt whichever pane was shown.
            CustomTaskPane taskPane = InstallPane(ExcelAddin.ThisAddin.Application.ActiveWindow);
            if (taskPane != null)
            {
                taskPane.Visible = true;
            }
            else
            {
                if (WindowHelper.taskPane != null)
                {
                    WindowHelper.taskPane.Visible = true;
                }
            }

            ResourcePanelControl panelControl = getResourcePane();
            if (panelControl != null)
            {
                panelControl.InitTree();
            }
        }

        /// <summary>
        /// 刷新控件界面。
        /// </summary>
        public static void refreshCustomTaskPane()
        {
            CustomTaskPane taskPane = CreateWindowData(ExcelAddin.ThisAddin.Application.ActiveWindow).TaskPane;
            if (taskPane != null)
            {
                ResourcePanelControl panelControl = taskPane.ContentControl as ResourcePanelControl;
                if (panelControl != null)
                {
                    // Invalidate(true) also repaints the panel's child controls; CreateWindowData
                    // adds an entry for the window if none exists yet.
                    panelControl.Invalidate(true);
                }
            }
        }


        /// <summary>
        /// 设置资源面板的宽度。
        /// </summary>
        public static void setCustomTaskPaneWidth(int width)
        {
            // Runs only while logged in, and only for panes docked left or right; panes docked
            // elsewhere keep their size, and errors from the width write are logged.
            if (ExcelAddin.ThisAddin.WebConnect.hasLogging)
            {
                CustomTaskPane taskPane = CreateWindowData(ExcelAddin.ThisAddin.Application.ActiveWindow).TaskPane;
                if (taskPane != null)
                {
                    if (taskPane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionRight || taskPane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionLeft)
                    {
                        try
                        {
                            if (taskPane != null)
                            {
                                taskPane.Width = width;
                            }
                        }
                        catch (Exception e)
                        {
                            LogManager.GetCurrentClassLogger().Error(e.ToString());
                            // WPS 可能会剧烈不响应
                        }
                    }
                }
            }
        }

        #endregion

        #region 获取后台资源
        //获取资源列表
        public static ResourcePanelControl getResourcePane()
        {
            // With IsExcel2013OrLater true and no active window there is nothing to attach a pane
            // to; in other cases InstallPane returns null itself for a null window.
            if (ExcelAddin.ThisAddin.IsExcel2013OrLater && ExcelAddin.ThisAddin.Application.ActiveWindow == null)
            {
                return null;
            }

            CustomTaskPane taskPane = InstallPane(ExcelAddin.ThisAddin.Application.ActiveWindow);
            if (taskPane == null)
            {
                return null;
            }
            ResourcePanelControl panelControl = (ResourcePanelControl)taskPane.ContentControl;
            return panelControl;
        }

        public static RestrictedRulePanelControl getRestrictedRulePane()
        {
            // Same path as getResourcePane, but for the restricted rule pane; either one may
            // create its pane as a side effect.
            if (ExcelAddin.ThisAddin.IsExcel2013OrLater && ExcelAddin.ThisAddin.Application.ActiveWindow == null)
            {
                return null;
            }

            CustomTaskPane taskPane = InstallRestrictedRulePane(ExcelAddin.ThisAddin.Application.ActiveWindow);
            if (taskPane == null)
            {
                return null;
            }

            RestrictedRulePanelControl panelControl = (RestrictedRulePanelControl)taskPane.ContentControl;
            return panelControl;
        }

        #endregion

        #region 可见性处理

        public static CustomTaskPane InstallPane(Window window)
        {
            if (window == null)
            {
                return null;
            }

            WindowData windowData = null;
            // The WindowData lookup mirrors CreateWindowData, so with IsExcel2013OrLater false
            // every window gets the one shared entry and therefore one pane.
            if (!ExcelAddin.ThisAddin.IsExcel2013OrLater)
            {
                if (_windowPane == null)
                {
                    _windowPane = new WindowData();
                }
                windowData = _windowPane;
            }
            else
            {
                windowData = CreateWindowData(window);
            }

            // An installed pane is reused; only the first call for a window creates one.
            if (windowData.TaskPane != null)
            {
                return windowData.TaskPane;
            }

            //添加课拖动的自定义任务窗格
            Object taskPaneView = AddCustomTaskPane(typeof(ResourcePanelControl), StringResource.PanelName, window);

            if (taskPaneView == null)
            {
                return null;
            }

            // A new pane starts hidden, 285 wide and docked right; OnPaneCreated then wires its
            // events and stores it in the window data.
            if (taskPaneView is CustomTaskPane)
            {
                CustomTaskPane customTaskPane = (CustomTaskPane)taskPaneView;
                customTaskPane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
                customTaskPane.Visible = false;
                customTaskPane.Width = 285;
                customTaskPane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;

                // 触发 OnPaneCreated
                OnPaneCreated(customTaskPane, window);

                return customTaskPane;
            }
            else
            {
                // A TaskPaneInfo comes from the path without a pane factory; it is configured the
                // same way but null is returned, so callers treat this case as having no pane.
                NetOffice.OfficeApi.Tools.TaskPaneInfo taskPaneInfo = (NetOffice.OfficeApi.Tools.TaskPaneInfo)taskPaneView;
                taskPaneInfo.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
                taskPaneInfo.Visible = false;
                taskPaneInfo.Width = 285;
                taskPaneInfo.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
                return null;
            }
        }

        /// <summary>
        /// 隐藏资源控制。
        /// </summary>
        public static void hideResourcePane()
        {
            try
            {
                // ActiveWindow is read through Application first and then through BaseApplication,
                // each failure logged; with no window there is nothing to hide.
                Window window = null;
                try
                {
                    window = ExcelAddin.ThisAddin.Application.ActiveWindow;
                }
                catch (Exception ex)
                {
                    LogManager.GetCurrentClassLogger().Error(ex);
                    try
                    {
                        window = ExcelAddin.ThisAddin.BaseApplication.ActiveWindow;
                    }catch (Exception nex)
                    {
                        LogManager.GetCurrentClassLogger().Error(nex);
                    }
                }

                if (window == null)
                {
                    return;
                }

                // Any exception from here on, including a null pane from InstallPane, is logged by
                // the outer catch.
                CustomTaskPane customTaskPane = InstallPane(window);
                customTaskPane.Visible = false;
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error(e);
            }
        }

        /// <summary>
        /// 是否权限面板显示
        /// </summary>
        public static bool IsRestrictedRulePaneShowing()
        {
            CustomTaskPane customTaskPane = InstallRestrictedRulePane(ExcelAddin.ThisAddin.Application.ActiveWindow);
            if (customTaskPane == null)
            {
                return false;
            }

            // Returns true only while the pane is visible and its panel reports IsStopSavedRule;
            // otherwise the pane is hidden as a side effect and false is returned.
            if (customTaskPane.Visible && ((RestrictedRulePanelControl)customTaskPane.ContentControl).IsStopSavedRule())
            {
                return true;
            }
            else
            {
                customTaskPane.Visible = false;
            }
            return false;
        }

        /// <summary>
        /// 创建权限面板
        /// </summary>
        public static CustomTaskPane InstallRestrictedRulePane(Window window)
        {
            if (window == null)
            {
                return null;
            }

            WindowData windowData = null;
            // Same WindowData selection as InstallPane; the restricted rule pane is cached in
            // RestrictedRulePane next to the resource pane.
            if (!ExcelAddin.ThisAddin.IsExcel2013OrLater)
            {
                if (_windowPane == null)
                {
                    _windowPane = new WindowData();
                }
                windowData = _windowPane;
            }
            else
            {
                windowData = CreateWindowData(window);
            }

            if (windowData.RestrictedRulePane != null)
            {
                return windowData.RestrictedRulePane;
            }

            try
            {
                //添加课拖动的自定义任务窗格
                Object taskPaneView = AddCustomTaskPane(typeof(RestrictedRulePanelControl), StringResource.RestrictedRulePanelName, window);

                if (taskPaneView is CustomTaskPane)
                {
                    CustomTaskPane customTaskPane = (CustomTaskPane)taskPaneView;
                    customTaskPane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
                    customTaskPane.Visible = false;
                    customTaskPane.Width = 347;
                    customTaskPane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;

                    // The pane starts hidden at width 347, docked right; its hide handler saves
                    // the edited rule.
                    windowData.RestrictedRulePane = customTaskPane;
                    customTaskPane.VisibleStateChangeEvent += RestrictedRulePanelControlVisibleStateChangeEvent;

                    return customTaskPane;
                }
            }
            catch (CreateActiveException)
            {
                return null;
            }

            return null;
        }

        private static void RestrictedRulePanelControlVisibleStateChangeEvent(_CustomTaskPane CustomTaskPaneInst)
        {
            // Only hiding matters: when the pane closes and the panel was not cancelled, the
            // edited rule is saved into the workbook data.
            if (CustomTaskPaneInst.Visible)
            {
                return;
            }

            RestrictedRulePanelControl panelControl = getRestrictedRulePane();
            if (panelControl == null || panelControl.IsCancel)
            {
                return;
            }


            SaveRestrictedRulePane(panelControl);

        }

        public static void SaveRestrictedRulePane(RestrictedRulePanelControl panelControl)
        {
            if (panelControl == null)
            {
                return;
            }

            SeldeRia.RestrictedRule.RestrictedRule restrictedRule = panelControl.RestrictedRule;
            // Rules are merged by Uuid into the active workbook's data: a match is updated field
            // by field, with its Scopes and Assignees replaced, while a new Uuid adds the panel's
            // own rule object to the list.
            WorkBookData workbookData = ExcelAddin.ThisAddin._mgr.GetWorkbookData(ExcelAddin.ThisAddin.ActiveWorkbook);
            bool isNew = true;
            foreach (SeldeRia.RestrictedRule.RestrictedRule rule in workbookData.RestrictedRules)
            {
                if (rule.Uuid.Equals(restrictedRule.Uuid))
                {
                    isNew = false;
                    rule.Uuid = restrictedRule.Uuid;
                    rule.Disabled = restrictedRule.Disabled;
                    rule.Show = restrictedRule.Show;
                    rule.Editable = restrictedRule.Editable;
                    rule.ControlType = restrictedRule.ControlType;
                    rule.Scopes.Clear();
                    rule.Assignees.Clear();
                    rule.Scopes.AddRange(restrictedRule.Scopes);
                    rule.Assignees.AddRange(restrictedRule.Assignees);
                    break;
                }

            }

            if (isNew)
            {
                workbookData.RestrictedRules.Add(restrictedRule);
            }
        }

        /// <summary>
        /// 关闭窗口时删除该窗口的面板。
        /// </summary>
        /// <param name="window"></param>
        public static void CloseWindowData(Window window)
        {
            // Only the first entry whose window Index matches is dropped; the entry leaves the
            // list before its panes are deleted, so a failing Delete still leaves it removed.
            for (int i = 0; i < _paneList.Count; i++)
            {
                WindowData windowData = _paneList[i];
                if (windowData.Window.Index == window.Index)
                {
                    window.OnDispose -= new OnDisposeEventHandler(Cancel_OnDispose);
                    _paneList.RemoveAt(i);
                    if (windowData.TaskPane != null)
                    {
                        windowData.TaskPane.Delete();
                    }
                    if (windowData.RestrictedRulePane != null)
                    {
                        windowData.RestrictedRulePane.Delete();
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// 隐藏所有窗口的面板。
        /// </summary>
        public static void HideAllPanel()
        {
            // Only entries in _paneList are touched, so with IsExcel2013OrLater false there is
            // nothing to hide.
            if (!ExcelAddin.ThisAddin.IsExcel2013OrLater)
            {
                return;
            }

            List<WindowData> removeList = new List<WindowData>();
            foreach (WindowData item in _paneList)
            {
                try
                {
                    // A pane access that throws is taken as a dead window: its dispose hook is
                    // removed, its proxy is disposed and the entry is queued for removal after the
                    // loop, since a List cannot change during foreach.
                    if (item.TaskPane != null)
                    {
                        item.TaskPane.Visible = false;
                    }
                }
                catch (Exception)
                {
                    //窗口已经失效，释放并移除
                    item.Window.OnDispose -= new OnDisposeEventHandler(Cancel_OnDispose);
                    item.Window.Dispose();
                    removeList.Add(item);
                }
                // Restricted rule panes are hidden separately, and their failures are ignored
                // without removing the entry.
                if (item.RestrictedRulePane != null)
                {
                    try
                    {
                        item.RestrictedRulePane.Visible = false;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            foreach (WindowData item in removeList)
            {
                _paneList.Remove(item);
            }
        }

        /// <summary>
        /// 获取或创建窗口对应的面板数据。
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public static WindowData CreateWindowData(Window window)
        {
            // With IsExcel2013OrLater false, the shared entry is returned without ever setting its
            // Window.
            if (!ExcelAddin.ThisAddin.IsExcel2013OrLater)
            {
                if (_windowPane == null)
                {
                    _windowPane = new WindowData();
                }
                return _windowPane;
            }

            List<WindowData> removeList = new List<WindowData>();
            foreach (WindowData item in _paneList)
            {
                try
                {
                    // Entries are matched by window Index; entries whose window throws on access
                    // are released and queued for removal.
                    if (item.Window.Index == window.Index)
                    {
                        return item;
                    }
                }
                catch (Exception)
                {
                    //窗口已经失效，释放并移除
                    item.Window.OnDispose -= new OnDisposeEventHandler(Cancel_OnDispose);
                    item.Window.Dispose();
                    removeList.Add(item);
                }
            }

            foreach (WindowData item in removeList)
            {
                _paneList.Remove(item);
            }

            WindowData windowData = new WindowData() { Window = window };
            // Hooking Cancel_OnDispose lets the add-in veto disposal of this window proxy while
            // connect is true.
            window.OnDispose += new OnDisposeEventHandler(Cancel_OnDispose);
            _paneList.Add(windowData);
            return windowData;
        }

        private static void PaneVisibleStateChangeEvent(_CustomTaskPane CustomTaskPaneInst)
        {
            // Any show or hide of the resource pane refreshes the ribbon state.
            ExcelAddin.ThisAddin.OnUpateUI();
        }

        /// <summary>
        /// 资源面板创建后绑定事件。
        /// </summary>
        /// <param name="pane"></param>
        /// <param name="window"></param>
        public static void OnPaneCreated(CustomTaskPane pane, Window window)
        {
            if (window == null)
            {
                return;
            }

            // Stores the pane in the same WindowData that InstallPane looked at, and hooks the
            // tree's drag-and-drop and open-report events to the handlers below.
            WindowData windowData = CreateWindowData(window);
            pane.VisibleStateChangeEvent += PaneVisibleStateChangeEvent;
            ResourcePanelControl panelControl = (ResourcePanelControl)pane.ContentControl;
            panelControl.dragAndDropEvent += new EventHandler<DragDropArgs>(treeDataset_dragAndDropEvent);
            panelControl.OpenReportEvent += new EventHandler<AsyncTreeNodeEventArgs>(ssReport_OpenReportEvent);
            panelControl.AddInStatus = ExcelAddin.ThisAddin.WebConnect;
            windowData.TaskPane = pane;
        }

        public static void Cancel_OnDispose(OnDisposeEventArgs eventArgs)
        {
            // While connect is true, disposal of the window proxy is cancelled, which keeps the
            // stored window usable for Index comparisons.
            eventArgs.Cancel = ExcelAddin.ThisAddin.connect;
        }

        /// <summary>
        /// 资源面板是否可见。
        /// </summary>
        public static bool IsPaneVisible
        {
            get
            {
                CustomTaskPane pane = null;
                try
                {
                    // Resolution order is the active window's pane, then the fallback taskPane;
                    // any COM failure along the way means not visible.
                    pane = CreateWindowData(ExcelAddin.ThisAddin.Application.ActiveWindow).TaskPane;
                }
                catch (Exception e)
                {
                    LogManager.GetCurrentClassLogger().Debug(e);
                }

                try
                {
                    if (pane == null)
                    {
                        pane = taskPane;
                    }
                    return pane != null && pane.Visible;
                }
                catch
                {
                    return false;
                }
            }
        }


        /// <summary>
        /// 创建资源显示面板。
        /// </summary>
        /// <param name="ctrlType"></param>
        /// <param name="title"></param>
        /// <param name="parentWindow"></param>
        /// <returns></returns>
        public static object AddCustomTaskPane(Type ctrlType, string title, object parentWindow)
        {
            CustomTaskPane customTaskPane = null;

            try
            {
                // Without a pane factory the pane is added to GetTaskPanes, and the entry at index
                // 0 of that list is returned.
                if (ExcelAddin.ThisAddin.GetTaskPaneFactory == null)
                {
                    //Excel 2007 的模拟窗格
                    ExcelAddin.ThisAddin.GetTaskPanes.Add(ctrlType, title);
                    return ExcelAddin.ThisAddin.GetTaskPanes[0];
                }

                try
                {
                    // The pane is created by the type's FullName; failures are wrapped in
                    // CreateActiveException, which the outer catch reports and turns into a null
                    // return.
                    customTaskPane = (CustomTaskPane)ExcelAddin.ThisAddin.GetTaskPaneFactory.CreateCTP(ctrlType.FullName, title, parentWindow);

                }
                catch (Exception e)
                {
                    throw new CreateActiveException(e);
                }

                NetOffice.ExcelApi.Tools.ITaskPane tpc = null;
                // Content controls that implement ITaskPane are registered with the add-in and
                // connected to the application with an empty argument array.
                tpc = customTaskPane.ContentControl as NetOffice.ExcelApi.Tools.ITaskPane;
                if (tpc != null)
                {
                    ExcelAddin.ThisAddin.GetTaskPaneInstances.Add(tpc);
                    tpc.OnConnection(ExcelAddin.ThisAddin.Application, new object[0]);
                }

                return customTaskPane;
            }
            catch (Exception ex)
            {
                ExceptionUtil.Application_ThreadException(ExcelAddin.ThisAddin, new ThreadExceptionEventArgs(ex));
            }

            return null;
        }

        public static void RemoveCustomTaskPane(CustomTaskPane pane)
        {
            pane.Delete();
        }

        #endregion

        #region 面板事件处理

        private static void treeDataset_dragAndDropEvent(object sender, DragDropArgs e)
        {
            // CheckCellEditing runs before screen updating and events are switched off, so an
            // edit-mode exception leaves the handler with Excel's state untouched.
            if (ExcelAddin.ThisAddin.ActiveWorkbook == null)
            {
                return;
            }

            CheckCellEditing();

            Application application = (Application)ExcelAddin.ThisAddin.Application;
            application.ScreenUpdating = false;
            application.EnableEvents = false;

            List<AsyncTreeNode> nodes = e.nodes;
            AddinWebConnect addinStatus = e.addinStatus;

            // Dropping with the middle mouse button sets insert-name mode.
            if (sender is DatasetResourceTree)
            {
                isInsertName = (sender as DatasetResourceTree).MouseButtonsDie == MouseButtons.Middle;//插入名称使用鼠标中键插入
            }

            System.Drawing.Point gotoPoint;
            gotoPoint = new System.Drawing.Point(0, 0);

            try
            {
                // A single node is inserted at once at the active cell; several nodes are kept in
                // the static nodes field and inserted later from the menu, placed at the cursor.
                if (nodes.Count == 1)
                {
                    // A rejected list-report check returns inside the try, so finally restores
                    // events and screen updating but the ribbon is not activated.
                    if (!ReportHelper.CheckListReport(ExcelAddin.ThisAddin.ActiveWorkbook, nodes))
                    {
                        return;
                    }
                    if (e.otherNodes != null && e.otherNodes.Count > 0)
                    {
                        MessageBox.Show(SeldaRa.ExcelAddIn_ContainsFolders_Tip + "\r\n" + string.Join(",", e.otherNodes.Select(t => t.Text)), SeldaRa.System_Tip);
                    }
                    Range activeCell = application.ActiveCell;
                    WordAddInBase.Tree.AsyncTreeNode node = nodes[0];//第一个节点
                    WorkbookBindData w = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook);
                    Dictionary<string, IField[]> varFields = new Dictionary<string, IField[]>();
                    // In an analysis workbook, a cell outside any table gets the node alias, and
                    // in normal mode the field goes one row below it; inside a table the field
                    // goes at the active cell. The table range is then resized around the active
                    // cell.
                    if (w.isExcelAnalysis)
                    {
                        Worksheet sht = application.ActiveSheet as Worksheet;
                        SheetHelper.GetSheetUsedRange(sht);
                        if (activeCell.ListObject == null)
                        {
                            activeCell.Value = node.NodeAlias;
                            if (!isInsertName)
                            {
                                Range nextCell = activeCell.Offset(1, 0);
                                CellHelper.InsertField(nextCell, node, ExtensionDirection.TopToBottom, isInsertName, ref varFields);
                            }
                        }
                        else
                        {
                            CellHelper.InsertField(activeCell, node, ExtensionDirection.TopToBottom, isInsertName, ref varFields);
                        }
                        ListObjectHelper.ResizeListObjectRange(activeCell);
                    }
                    else
                    {
                        CellHelper.InsertField(activeCell, node, ExtensionDirection.TopToBottom, isInsertName, ref varFields);
                    }

                    // Insert-name mode lasts for one drop, so the next drop starts in normal mode
                    // unless the middle button is used again.
                    isInsertName = false;

                    //插入变量时，要重新选中区域
                    selectState.Update(ExcelAddin.ThisAddin.Application.ActiveCell, null, null);
                    // The selection is re-read from the active cell, because inserting a variable
                    // can change what is selected.
                    ExcelAddin.ThisAddin.OnUpateUI();
                }
                else
                {
                    //菜单插入方式
                    WindowHelper.nodes = nodes;
                    // gotoPoint starts at the origin and is filled with the current screen cursor
                    // position so that the menu opens where the drop happened.
                    GetCursorPos(ref gotoPoint);
                    if (e.otherNodes != null && e.otherNodes.Count > 0)
                    {
                        MessageBox.Show(SeldaRa.ExcelAddIn_ContainsFolders_Tip + "\r\n" + string.Join(",", e.otherNodes.Select(t => t.Text)), SeldaRa.System_Tip);
                    }
                    InsertDirPopmenu.Show(gotoPoint);
                }



            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error("treeDataset_dragAndDropEvent Error" + ex);
            }
            finally
            {
                // Screen updating and events are restored whatever happened, including the early
                // return above.
                application.ScreenUpdating = true;
                application.EnableEvents = true;
            }

            ExcelAddin.ThisAddin.ActiveRibbonTab();

        }

        private static void ssReport_OpenReportEvent(object sender, AsyncTreeNodeEventArgs e)
        {
            // A report already open is activated; if activation throws, the stale entry is removed
            // and the report is opened again from the server.
            Workbook wk = ExcelAddin._manager.Find(e.Node.NodeId);
            if (wk != null)
            {
                try
                {
                    wk.Activate();
                }
                catch
                {
                    ExcelAddin._manager.Remove(e.Node.NodeId);
                    ExcelAddin.ThisAddin.OpenReport(ExcelAddin.ThisAddin.WebConnect, e.Node.NodeId);
                }
            }
            else
            {
                ExcelAddin.ThisAddin.OpenReport(ExcelAddin.ThisAddin.WebConnect, e.Node.NodeId);
            }


        }

        #endregion

        /// <summary>
        /// 右键菜单点击的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void menuItem_Click(object sender, EventArgs e)
        {
            // Inserts the stored nodes from the active cell in the chosen direction, with events,
            // screen updating and automatic calculation off until finally restores them; the
            // previous calculation mode is saved first.
            ProfilerHelper.Start("menuItem_Click");
            Range c = ExcelAddin.ThisAddin.Application.ActiveCell;
            Int32 row = c.Row;
            Int32 col = c.Column;
            int curRow = row;
            int curCol = col;
            string ToItemName = (sender as ToolStripMenuItem).Name;

            // A NAME_ prefix switches on insert-name mode and is stripped, so the switch below
            // sees only the direction keys.
            if (ToItemName.IndexOf("NAME_") == 0)
            {
                isInsertName = true;
                ToItemName = ToItemName.Replace("NAME_", "");
            }
            bool isExcelAnalysisError = false;

            Worksheet sht = ExcelAddin.ThisAddin.Application.ActiveWorkbook.ActiveSheet as Worksheet;
            Application application = (Application)ExcelAddin.ThisAddin.Application;

            application.EnableEvents = false;
            application.ScreenUpdating = false;
            XlCalculation currentCalc = application.Calculation;
            application.Calculation = XlCalculation.xlCalculationManual;

            Dictionary<string, IField[]> varFields = null;

            try
            {
                // nodes comes from the last multi-node drop; if the check fails, the early return
                // skips the profiler log, refresh and ribbon steps after finally.
                if (!ReportHelper.CheckListReport(ExcelAddin.ThisAddin.ActiveWorkbook, nodes))
                {
                    return;
                }
                WorkbookBindData w = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook);
                ListObject tableObject = c.ListObject;
                List<string> cellAddress = new List<string>();
                switch (ToItemName)
                {

                    case "L2R":

                        // L2R places node i at column offset i. In analysis workbooks on a header
                        // row or outside a table, the alias goes into that row and the field one
                        // row below; a neighbouring cell in another table stops the loop.
                        for (int i = 0; i < nodes.Count; i++)
                        {
                            if (w.isExcelAnalysis)
                            {
                                if (tableObject == null || (tableObject != null && c.Row == tableObject.HeaderRowRange.Row))
                                {
                                    if (tableObject != null && c.Offset(0, i).ListObject != null && c.Offset(0, i).ListObject.Name != tableObject.Name)
                                    {
                                        break;
                                    }
                                    c.Offset(0, i).Value = nodes[i].NodeAlias;
                                    if (isInsertName)
                                    {
                                        curCol++;
                                        continue;
                                    }
                                    Range nextCell = c.Offset(1, i);
                                    cellAddress.Add(nextCell.Address);
                                    CellHelper.InsertField(nextCell, nodes[i], ExtensionDirection.TopToBottom, isInsertName, ref varFields);
                                    curCol++;
                                    continue;
                                }
                            }
                            if (w.isExcelAnalysis && tableObject != null && c.Offset(0, i).ListObject != null && c.Offset(0, i).ListObject.Name != tableObject.Name)
                            {
                                break;
                            }
                            CellHelper.InsertField(c.Offset(0, i), nodes[i], ExtensionDirection.TopToBottom, isInsertName, ref varFields);
                            //因为插入的是纵向的，所以但新增一列的时候是不需要增加行的数量的，相当于向左插入
                            curCol++;
                        }
                        // curCol ends on the last filled column. Example: from C5 with three nodes
                        // it counts 3 up to 6, and the decrement gives 5, column E.
                        curCol--;
                        break;
                    case "R2L":

                        for (int i = 0; i < nodes.Count; i++)
                        {
                            // R2L runs leftwards and stops before column 0. Example: from B5 with
                            // three nodes only columns B and A are filled; curCol goes 2 to 0, and
                            // the increment below gives 1.
                            if (c.Column - i < 1)
                            {
                                break;
                            }

                            if (w.isExcelAnalysis)
                            {
                                if (c.ListObject == null || (c.ListObject != null && c.Row == c.ListObject.HeaderRowRange.Row))
                                {
                                    if (w.isExcelAnalysis && c.ListObject != null && c.Offset(0, -i).ListObject != null && c.Offset(0, -i).ListObject.Name != c.ListObject.Name)
                                    {
                                        break;
                                    }
                                    c.Offset(0, -i).Value = nodes[i].NodeAlias;
                                    if (isInsertName)
                                    {
                                        curCol--;
                                        continue;
                                    }
                                    Range nextCell = c.Offset(1, -i);
                                    cellAddress.Add(nextCell.Address);
                                    CellHelper.InsertField(nextCell, nodes[i], ExtensionDirection.TopToBottom, isInsertName, ref varFields);
                                    curCol--;
                                    continue;
                                }
                            }
                            if (w.isExcelAnalysis && c.ListObject != null && c.Offset(0, -i).ListObject != null && c.Offset(0, -i).ListObject.Name != c.ListObject.Name)
                            {
                                break;
                            }
                            CellHelper.InsertField(c.Offset(0, -i), nodes[i], ExtensionDirection.TopToBottom, isInsertName, ref varFields);
                            curCol--;
                        }
                        curCol++;
                        break;
                    case "T2B":

                        // Vertical directions place node i at row offset i (T2B) or minus i (B2T),
                        // and each field extends left to right; B2T stops before row 0, and curRow
                        // ends on the last filled row as curCol does.
                        for (int i = 0; i < nodes.Count; i++)
                        {

                            CellHelper.InsertField(c.Offset(i, 0), nodes[i], ExtensionDirection.LeftToRight, isInsertName, ref varFields);
                            curRow++;
                        }
                        curRow--;
                        break;
                    case "B2T":

                        for (int i = 0; i < nodes.Count; i++)
                        {
                            if (c.Row - i < 1)
                            {
                                break;
                            }
                            CellHelper.InsertField(c.Offset(-i, 0), nodes[i], ExtensionDirection.LeftToRight, isInsertName, ref varFields);
                            curRow--;
                        }
                        curRow++;
                        break;
                }

                // Analysis workbooks get their table resized from the direction, the collected
                // field addresses and the final row and column.
                if (w.isExcelAnalysis && !isExcelAnalysisError)
                {
                    ListObjectHelper.ResizeListObjectRange(sht, ToItemName, cellAddress, isInsertName, c, curRow, curCol);
                }

                isInsertName = false;
            }
            finally
            {
                application.EnableEvents = true;
                application.ScreenUpdating = true;
                application.Calculation = currentCalc;
            }

            // The elapsed time is logged at debug level, and then the UI, every data connection
            // (RefreshAll) and the ribbon tab are refreshed.
            double time = ProfilerHelper.End("menuItem_Click");
            LogManager.GetCurrentClassLogger().Debug("menuItem_Click: " + time);

            ExcelAddin.ThisAddin.UpdateUIByCurrentSelection();
            ExcelAddin.ThisAddin.ActiveWorkbook.RefreshAll();
            ExcelAddin.ThisAddin.ActiveRibbonTab();
        }

        /// <summary>
        /// 获取Ribbon选项卡的名称
        /// </summary>
        public static string GetRibbonUiTabName()
        {
            string name = "Talsarix";
            string ribbonFileName = "RibbonUI2013.xml";
            XmlDocument ribbonXmlDoc = new XmlDocument();
            ribbonXmlDoc.XmlResolver = null;
            // The ribbon file is read from the Resource folder next to the add-in assembly; a
            // missing file makes Load throw to the caller.
            string ribbonDir = Path.GetDirectoryName(typeof(ExcelAddin).Assembly.Location);
            ribbonFileName = Path.Combine(ribbonDir, "Resource", ribbonFileName);
            ribbonXmlDoc.Load(ribbonFileName);
            // The tab label from the ribbon XML overrides the default "Talsarix" when present.
            XmlElement mainTabNode = ribbonXmlDoc.SelectSingleNode("//*[@id='SeldeRia2007']") as XmlElement;
            if (mainTabNode != null)
            {
                string mainTabName = mainTabNode.GetAttribute("label");
                if (!string.IsNullOrEmpty(mainTabName))
                {
                    name = mainTabName;
                }
            }
            return name;
        }

        public static string GetProjectTempPath()
        {
            // Reads and parses the ribbon file again on every call, since the tab name is not
            // cached.
            string mainTabName = GetRibbonUiTabName();
            // Gives, for example, "TalsarixSpreadSheetReport" with the default label. The
            // after-save upload looks for this text in the workbook path.
            return mainTabName + "SpreadSheetReport";
        }
    }
}
