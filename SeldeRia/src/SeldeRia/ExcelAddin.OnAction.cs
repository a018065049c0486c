/*
 * Handles clicks on the add-in's ribbon buttons through a single callback. Each click is first
 * offered to the registered control handlers through OnEvent<IOnAction>. If they report it
 * unhandled, the click is logged and a switch on the control id calls a method of this partial
 * class, a helper or a dialog. Many branches first check shared state, such as whether the add-in
 * is logged in (WebConnect.hasLogging) or whether the restricted-rule pane is showing, and return
 * early without doing anything. Any exception raised inside the dispatch goes to the shared
 * thread-exception handler, so it never propagates back to Excel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using NetOffice.ExcelApi.Tools;
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Enums;
using NetOffice.Tools;
using NLog;
using NLog.Config;
using NLog.Targets;
using Talsarix.ExtensionWrapper;
using Talsarix.ExtensionWrapper.ControlsInterface;
using Talsarix.WebClient;
using Talsarix.WebClient.Data;
using SeldeRia.Controls;
using SeldeRia.Helper;
using SeldeRia.Module;
using SeldeRia.ParameterSetting;
using SeldeRia.RestrictedRule;
using SeldeRia.SelfQuery;
using SeldeRia.TransferValue;
using PelraVio;
using Document = System.Xml.XmlDocument;
using Element = System.Xml.XmlElement;
using Object = System.Object;

namespace SeldeRia
{
    public partial class ExcelAddin : COMAddin, IExcelAddinInternal
    {
        /// <summary>
        /// Ribbon callback for every button, with control.Id selecting the action. Each handled
        /// branch returns as soon as its work is done. An id that matches no case leaves the switch
        /// and ends the method without any effect.
        /// </summary>
        public void OnAction(IRibbonControl control)
        {
            // The try covers the handler dispatch and the whole switch, so exceptions from
            // dialogs, COM calls or server requests all reach the single catch at the end.
            try
            {
                // The id and a delegate that calls OnAction on a matching control are handed to
                // OnEvent. Only a false result lets the built-in switch below run. A true result
                // skips logging and all built-in handling.
                var result = OnEvent<IOnAction>(control.Id, ctrl => ctrl.OnAction());
                if (!result)
                {
                    // Only clicks that reach the built-in switch are logged, so the log shows
                    // nothing for ids that OnEvent handled.
                    Log.Info("action: " + control.Id);
                    switch (control.Id)
                    {
                        // Works as a toggle. When already logged in, the click logs out. Otherwise
                        // it logs in, and on success it also activates the ribbon tab.
                        case "PelraVio2007.loginlogoutBtn":
                            {
                                if (WebConnect.hasLogging)
                                {
                                    // Logout is refused while the restricted-rule pane is open, so
                                    // the click silently does nothing in that state.
                                    if (WindowHelper.IsRestrictedRulePaneShowing())
                                        return;
                                    doLogout();
                                    return;
                                }

                                // doLogin returns whether the login succeeded. On failure
                                // LoginFalseHandle runs. On success LoginTureHandle runs, followed
                                // by ActiveRibbonTab.
                                if (!doLogin())
                                {
                                    LoginFalseHandle();
                                    return;
                                }
                                else
                                {
                                    LoginTureHandle();
                                    ActiveRibbonTab();
                                }


                                return;
                            }
                        // Unlike the toggle, this does not look at the current login state first,
                        // and on success it does not call ActiveRibbonTab.
                        case "PelraVio2007.loginBtn":
                            {
                                if (doLogin())
                                {
                                    LoginTureHandle();
                                    return;
                                }

                                LoginFalseHandle();
                                return;
                            }
                        // Calls doLogout directly, without the restricted-rule-pane check that the
                        // toggle button makes before logging out.
                        case "PelraVio2007.logoutBtn":
                            {
                                doLogout();
                                return;
                            }
                        case "PelraVio2007.configBtn":
                            {
                                doSetting();
                                return;
                            }
                        case "PelraVio2007.exportXml":
                            {
                                ExportToXml();
                                return;
                            }
                        case "PelraVio2007.helpBtn":
                            {
                                doOpenHelp();
                                return;
                            }
                        case "PelraVio2007.checkUpdate":
                            {
                                // The server URL is read from WebConnect.getServerInfo() at click
                                // time and passed to AutoUpdate with the two fixed flags shown.
                                AutoUpdate(true, WebConnect.getServerInfo().serverURL, false);
                                return;
                            }
                        case "PelraVio2007.aboutBtn":
                            {
                                About();
                                return;
                            }
                        case "PelraVio2007.new":
                            {
                                NewReport();
                                return;
                            }
                        case "PelraVio2007.open":
                            {
                                // Open, save and save-as call WebConnect.CheckLogin before their
                                // work. New, save-as-template and preview do not.
                                WebConnect.CheckLogin();
                                OpenReport();
                                return;
                            }
                        case "PelraVio2007.save":
                            {
                                // CheckLogin runs before the pane check. A save attempted while
                                // the restricted-rule pane is open still goes through the login
                                // check before it is skipped.
                                WebConnect.CheckLogin();
                                if (WindowHelper.IsRestrictedRulePaneShowing())
                                    return;
                                SaveReport();
                                return;
                            }
                        // Both save-as ids run the same steps, including the login check and the
                        // pane guard.
                        case "PelraVio2007.saveas":
                        case "PelraVio2007.saveasM":
                            {
                                WebConnect.CheckLogin();
                                if (WindowHelper.IsRestrictedRulePaneShowing())
                                    return;
                                SaveReportAs();
                                return;
                            }
                        // Save-as-template has neither the login check nor the
                        // restricted-rule-pane guard that plain save and save-as have.
                        case "PelraVio2007.saveasTemplate":
                            {
                                SaveReportAsTemplate();
                                return;
                            }
                        case "PelraVio2007.refParam":
                            {
                                ReferenceParam();
                                return;
                            }
                        case "PelraVio2007.viewXml":
                            {
                                ViewXml();
                                return;
                            }
                        case "PelraVio2007.paramLayout":
                            {
                                ParamLayout();
                                return;
                            }
                        case "PelraVio2007.pageConfig":
                            {
                                PageConfig();
                                return;
                            }
                        case "PelraVio2007.clearLocalCache":
                            {
                                // The parameter-definition singleton's form is destroyed first,
                                // and only then is the local cache cleared.
                                FormParamDefine.GetInstance().DestoryForm();
                                CacheManager.ClearCache();
                                return;
                            }
                        case "PelraVio2007.preview":
                            {
                                // Preview is blocked while the restricted-rule pane is showing,
                                // but it makes no login check of its own.
                                if (WindowHelper.IsRestrictedRulePaneShowing())
                                    return;
                                PreviewReport();
                                return;
                            }
                        // Both ids end in ExecExcel. Its flag is true only for the WithParams id,
                        // so "execExcel" passes false.
                        case "PelraVio2007.execExcel":
                        case "PelraVio2007.execExcelWithParams":
                            {
                                // The binding data for the active workbook is looked up through
                                // _manager, and its DesignReportId is used in the guard below.
                                WorkbookBindData bindData = _manager.Find(ActiveWorkbook);
                                // Execution is skipped silently only when all three hold: logged
                                // in, the license grants exec-in-Excel, and the workbook has a
                                // DesignReportId. For example, when logged out the first test is
                                // false, so the method goes on to the pane check and ExecExcel.
                                if (WebConnect.hasLogging && LicenseHelper.License.HasExecInExcelLicense && bindData.DesignReportId != null)
                                    return;
                                if(WindowHelper.IsRestrictedRulePaneShowing())
                                    return;
                                ExecExcel(control.Id == "PelraVio2007.execExcelWithParams");
                                return;
                            }
                        case "PelraVio2007.reset":
                        case "PelraVio2007.reset2":
                        case "PelraVio2007.resetAndApplyChart":
                        case "PelraVio2007.resetAndApplyChart2":
                        case "PelraVio2007.resetExcel":
                        case "PelraVio2007.resetExcel2":
                            {
                                // All six reset ids call ResetExcel. The flag is true only for the
                                // two resetAndApplyChart ids, so "reset2" or "resetExcel" pass
                                // false and "resetAndApplyChart2" passes true.
                                bool ds = control.Id == "PelraVio2007.resetAndApplyChart" || control.Id == "PelraVio2007.resetAndApplyChart2";
                                ResetExcel(ds);
                                return;
                            }
                        case "PelraVio2007.upload":
                            {
                                UploadExcel();
                                return;
                            }
                        case "PelraVio2007.refreshTable":
                            {
                                // The table and dataset commands here delegate to static
                                // ExcelAnalysisHelper methods, with no login or pane check in this
                                // method.
                                Helper.ExcelAnalysisHelper.ExcelAnalysisRefreshTable();
                                return;
                            }
                        case "PelraVio2007.refreshDataSet":
                            {
                                Helper.ExcelAnalysisHelper.ExcelAnalysisRefreshDataSet();
                                return;
                            }
                        case "PelraVio2007.refreshAllTable":
                            {
                                Helper.ExcelAnalysisHelper.ExcelAnalysisRefreshAllTable();
                                return;
                            }
                        case "PelraVio2007.insertRightColumn":
                            {
                                // The helper tells the two directions apart by its argument: 2 for
                                // inserting on the right, 1 for the left.
                                Helper.ExcelAnalysisHelper.ExcelAnalysisInsertColumn(2);
                                return;
                            }
                        case "PelraVio2007.insertLeftColumn":
                            {
                                Helper.ExcelAnalysisHelper.ExcelAnalysisInsertColumn(1);
                                return;
                            }
                        case "PelraVio2007.sheetSetting":
                            {
                                Helper.ExcelAnalysisHelper.ExcelAnalysisSheetSetting();
                                return;
                            }
                        case "PelraVio2007.webSheetDisplay":
                            {
                                Helper.ExcelAnalysisHelper.ExcelAnalysisWebSheetDisplay();
                                return;
                            }
                        case "PelraVio2007.webSheetHiddenEdit":
                            {
                                // The name of the active sheet is passed into the hidden-edit
                                // form, which is shown modally. The switch resumes only after it
                                // closes.
                                new WebSheetHiddenForm((ActiveWorkbook.ActiveSheet as Worksheet).Name).ShowDialog();
                                return;
                            }
                        case "PelraVio2007.PrevPage":
                            {
                                // One ChangePage method serves both directions: false moves to the
                                // previous page and true to the next.
                                ChangePage(false);
                                return;
                            }
                        case "PelraVio2007.NextPage":
                            {
                                ChangePage(true);
                                return;
                            }
                        case "PelraVio2007.clearTable":
                            {
                                Helper.ExcelAnalysisHelper.ExcelAnalysisClearTable();
                                return;
                            }
                        case "PelraVio2007.clearAllTable":
                            {
                                Helper.ExcelAnalysisHelper.ExcelAnalysisClearAllTable();
                                return;
                            }
                        // All five field-location ids run the same Location method and pass
                        // nothing that tells them apart.
                        case "PelraVio2007.fieldLocation":
                        case "PelraVio2007.fieldLocation1":
                        case "PelraVio2007.fieldLocation2":
                        case "PelraVio2007.fieldLocation3":
                        case "PelraVio2007.fieldLocation4":
                            {
                                Location();
                                return;
                            }
                        case "PelraVio2007.filter":
                            {
                                OnFilter();
                                return;
                            }
                        case "PelraVio2007.clearCell":
                            {
                                ClearCell();
                                return;
                            }
                        case "PelraVio2007.editCellMacroGuide":
                            {
                                EditCellMacroGuide();
                                return;
                            }
                        // The eleven shape macro-guide ids all call EditShapeMacroGuide with no
                        // argument, so that method cannot learn from here which button was
                        // pressed.
                        case "PelraVio2007.editShapeMacroGuide1":
                        case "PelraVio2007.editShapeMacroGuide2":
                        case "PelraVio2007.editShapeMacroGuide2_1":
                        case "PelraVio2007.editShapeMacroGuide3":
                        case "PelraVio2007.editShapeMacroGuide4":
                        case "PelraVio2007.editShapeMacroGuide4_1":
                        case "PelraVio2007.editShapeMacroGuide5":
                        case "PelraVio2007.editShapeMacroGuide6":
                        case "PelraVio2007.editShapeMacroGuide7":
                        case "PelraVio2007.editShapeMacroGuide8":
                        case "PelraVio2007.editShapeMacroGuide9":
                            {
                                EditShapeMacroGuide();
                                return;
                            }
                        case "PelraVio2007.clearCellFormat":
                            {
                                ClearCellFormat();
                                return;
                            }
                        case "PelraVio2007.cellFormat.clear":
                            {
                                // The control itself and true are passed to OnPressFormat for the
                                // clear-format entry.
                                OnPressFormat(control, true);
                                return;
                            }
                        case "PelraVio2007.moreConfig":
                            {
                                More();
                                return;
                            }
                        case "PelraVio2007.fillRule":
                            {
                                OnFillRule();
                                return;
                            }
                        case "PelraVio2007.cellWriteBack":
                            {
                                OnCellWriteBack();
                                return;
                            }
                        case "PelraVio2007.cellWriteBackList":
                            {
                                OnCellWriteBackList();
                                return;
                            }
                        case "PelraVio2007.cellPaging":
                            {
                                OnCellPaging();
                                return;
                            }
                        case "PelraVio2007.datasetMgr":
                            {
                                // Each management or customization button differs only in the
                                // server-relative module path and the constant key handed to
                                // OpenModule.
                                OpenModule("/vision/openmodule.jsp?id=dataset", "CUSTOM_DEFINEDATASET");
                                return;
                            }
                        case "PelraVio2007.customiz.param":
                            {
                                // The same commonset module serves parameters, transform rules and
                                // data formats. Only the treefiltertypes value and the key differ.
                                OpenModule("/vision/openmodule.jsp?id=commonset&treefiltertypes=PARAMS,PARAM", "CUSTOM_COMMONSETTINGS_PARAMETER");
                                return;
                            }
                        case "PelraVio2007.customiz.convertRule":
                            {
                                OpenModule("/vision/openmodule.jsp?id=commonset&treefiltertypes=TRANSFORMRULES,TRANSFORMRULE", "CUSTOM_COMMONSETTINGS_TRANSFORMRULE");
                                return;
                            }
                        case "PelraVio2007.customiz.dataFormat":
                            {
                                OpenModule("/vision/openmodule.jsp?id=commonset&treefiltertypes=DATAFORMATS", "CUSTOM_COMMONSETTINGS_DATAFORMAT");
                                return;
                            }
                        case "PelraVio2007.customiz.macro":
                            {
                                OpenModule("/vision/openmodule.jsp?id=macromanagement", "MACRO_MANAGEMENT");
                                return;
                            }
                        case "PelraVio2007.mgr.sys":
                            {
                                OpenModule("/vision/openmodule.jsp?id=systemmanager", "MANAGE_SYSTEMMANAGEMENT");
                                return;
                            }
                        case "PelraVio2007.mgr.user":
                            {
                                OpenModule("/vision/openmodule.jsp?id=usermanager", "MANAGE_USERMANAGEMENT");
                                return;
                            }
                        case "PelraVio2007.mgr.mobile":
                            {
                                OpenModule("/vision/openmodule.jsp?id=action&classname=ext.IPad.DevicesManagerAction", "MANAGER_DEVICE_MANAGER");
                                return;
                            }
                        case "PelraVio2007.mgr.meta":
                            {
                                OpenModule("/vision/openmodule.jsp?id=metadata", "MANAGE_METADATAANALYSIS");
                                return;
                            }
                        case "PelraVio2007.mgr.session":
                            {
                                OpenModule("/vision/openmodule.jsp?id=sessionmanagement", "MANAGE_SESSION");
                                return;
                            }
                        case "PelraVio2007.mgr.task":
                            {
                                OpenModule("/vision/openmodule.jsp?id=ScheduleTask", "CUSTOM_SCHEDULETASK");
                                return;
                            }
                        case "PelraVio2007.mgr.dirPublish":
                            {
                                OpenModule("/vision/openmodule.jsp?id=catalogpublish", "CUSTOM_CATALOGPUBLISH");
                                return;
                            }
                        case "PelraVio2007.mgr.dataImport":
                            {
                                OpenModule("/vision/openmodule.jsp?id=dataimporter", "CUSTOM_DAQ");
                                return;
                            }
                        case "PelraVio2007.tool":
                            {
                                OpenModule("/vision/openmodule.jsp?id=tool", "MANAGE_TOOLKIT");
                                return;
                            }
                        case "PelraVio2007.paramValueSetting":
                        case "PelraVio2007.paramValueSetting2":
                            {
                                // Setting parameter values is blocked while the restricted-rule
                                // pane is showing.
                                if (WindowHelper.IsRestrictedRulePaneShowing())
                                    return;
                                setParameterValue();
                                return;
                            }
                        case "PelraVio2007.InsertChart":
                        case "PelraVio2007.InsertChartRows":
                        case "PelraVio2007.InsertChartColumns":
                        case "PelraVio2007.InsertChart2":
                        case "PelraVio2007.InsertChartRows2":
                        case "PelraVio2007.InsertChartColumns2":
                            {
                                // When not logged in, a Yes/No prompt offers to log in. The chart
                                // is inserted only if the user picks Yes and WebConnect.hasLogging
                                // is true after doLogin. The return value of doLogin is not used,
                                // and neither LoginTureHandle nor LoginFalseHandle runs on this
                                // path.
                                if (!WebConnect.hasLogging)
                                {
                                    // Only this chart prompt shows a question icon. The
                                    // change-chart and save-template prompts below use the default
                                    // icon.
                                    DialogResult dres = MessageBox.Show(SeldaRa.NotLogined, "",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                    if (dres == DialogResult.Yes)
                                    {
                                        doLogin();
                                        if (WebConnect.hasLogging)
                                        {
                                            InsertChart(control.Id);
                                        }
                                    }
                                    return;
                                }


                                // When already logged in, InsertChart receives the full id so it
                                // can tell the six insert variants apart.
                                InsertChart(control.Id);
                                return;
                            }
                        case "PelraVio2007.ChangeChart":
                        case "PelraVio2007.ChangeChart2":
                        case "PelraVio2007.ChangeChart3":
                            {
                                // Same login-prompt pattern as chart insertion. changeChart runs
                                // only after a Yes answer and a login that left hasLogging true.
                                if (!WebConnect.hasLogging)
                                {
                                    DialogResult dres = MessageBox.Show(SeldaRa.NotLogined, "",
                                        MessageBoxButtons.YesNo);
                                    if (dres == DialogResult.Yes)
                                    {
                                        doLogin();
                                        if (WebConnect.hasLogging)
                                        {
                                            changeChart();
                                        }
                                    }
                                    return;
                                }


                                changeChart();
                                return;
                            }
                        case "PelraVio2007.saveChartTemplate":
                        case "PelraVio2007.saveChartTemplate2":
                        case "PelraVio2007.saveChartTemplate3":
                            {
                                // Same login-prompt pattern again. A No answer, or a login that
                                // does not set hasLogging, ends the click with nothing saved.
                                if (!WebConnect.hasLogging)
                                {
                                    DialogResult dres = MessageBox.Show(SeldaRa.NotLogined, "",
                                        MessageBoxButtons.YesNo);
                                    if (dres == DialogResult.Yes)
                                    {
                                        doLogin();
                                        if (WebConnect.hasLogging)
                                        {
                                            saveChartTemplate();
                                        }
                                    }
                                    return;

                                }

                                saveChartTemplate();
                                return;
                            }
                        case "PelraVio2007.regionSetting":
                            {
                                doRegionSetting();
                                return;
                            }
                        case "PelraVio2007.regionHideSetting":
                            {
                                doRegionHideSetting();
                                return;
                            }
                        case "PelraVio2007.feedback":
                            {
                                var url = "https://bbs.vendor-forum.example/forum.php?mod=post&action=newthread&fid=79&chanpin";
                                // A fixed web address is handed to Process.Start, which opens it
                                // with the system's default handler for that address.
                                System.Diagnostics.Process.Start(url);
                                return;
                            }
                        case "PelraVio2007.mgr":
                            {
                                // The management entry opens the index path with an empty key,
                                // unlike the module buttons above.
                                OpenModule("/vision/index.jsp?", "");
                                return;
                            }
                        case "PelraVio2007.editMacro":
                            {
                                // Macro editing needs the report stored on the server first. The
                                // steps below save it, then open the macro editor page for its id.
                                if (WindowHelper.IsRestrictedRulePaneShowing())
                                    return;
                                // An unsaved workbook triggers a confirmation prompt. Any answer
                                // other than Yes cancels the whole action before anything is
                                // saved.
                                if (!Application.ActiveWorkbook.Saved)
                                {
                                    DialogResult dres = MessageBox.Show(SeldaRa.ExcelAddin_ExecutePublish, StringResource.SystemTip,
                                     MessageBoxButtons.YesNo);
                                    if (dres != DialogResult.Yes)
                                        return;
                                }
                                // A null report id is taken to mean the workbook has no stored
                                // report yet, so save-as is run to obtain one. A null from
                                // SaveReportAs stops the action.
                                string rid = ReportHelper.GetReportId(ActiveWorkbook);
                                if (rid == null)
                                {
                                    rid = SaveReportAs(false);
                                    if (rid == null)
                                        return;
                                }
                                else
                                {
                                    // With an existing id, the report is saved in place. Only a
                                    // null result is checked, and rid keeps the id read before the
                                    // save.
                                    string res = SaveReport(false, false);
                                    if (res == null)
                                        return;
                                }
                                // For example, a report id of "r1" gives the path
                                // "/vision/macroide.jsp?id=r1&notNeedLogon=true&isEditable=true".
                                NavigateUrl($"/vision/macroide.jsp?id={rid}&notNeedLogon=true&isEditable=true");

                                return;
                            }
                        case "PelraVio2007.pictureExtraSettings":
                        case "PelraVio2007.pictureExtraSettings1":
                            {
                                EditPictureExtra();
                                return;
                            }
                        // All thirteen control ids are passed unchanged to AddControls, which
                        // decides from the id which kind of control to add.
                        case "PelraVio2007.control.button":
                        case "PelraVio2007.control.radio":
                        case "PelraVio2007.control.checkbox":
                        case "PelraVio2007.control.combobox":
                        case "PelraVio2007.control.textbox":
                        case "PelraVio2007.control.scrollbar":
                        case "PelraVio2007.control.date":
                        case "PelraVio2007.control.numericalbox":
                        case "PelraVio2007.control.slider":
                        case "PelraVio2007.control.iframe":
                        case "PelraVio2007.control.tab":
                        case "PelraVio2007.control.swiper":
                        case "PelraVio2007.control.marquee":
                            {
                                AddControls(control.Id);
                                return;
                            }
                        case "PelraVio2007.pictureExtraMoveTo":
                        case "PelraVio2007.pictureExtraMoveTo1":
                            {
                                PictureExtraMoveTo();
                                return;
                            }
                        case "PelraVio2007.dataTransferValue":
                        case "PelraVio2007.dataTransferValue1":
                            {
                                EditTransferValue();
                                return;
                            }
                        case "PelraVio2007.settingExChartParentCell":
                        case "PelraVio2007.unSettingExChartParentCell":
                        case "PelraVio2007.settingExChartParentCell2":
                        case "PelraVio2007.unSettingExChartParentCell2":
                            {                                
                                // The set and unset ids call the same toggle method, so the
                                // resulting state depends on the current state, not on which
                                // button was pressed. OnUpateUI follows in every case.
                                ToggleExChartExtend();
                                OnUpateUI();
                                return;
                            }
                        case "PelraVio2007.settingEChartsParentCell":
                        case "PelraVio2007.unSettingEChartsParentCell":
                        case "PelraVio2007.settingEChartsParentCell2":
                        case "PelraVio2007.unSettingEChartsParentCell2":
                            {                                
                                // Same pattern as the chart-extension case: one toggle for both
                                // set and unset, then OnUpateUI.
                                ToggleEchartsExtend();
                                OnUpateUI();
                                return;
                            }
                        case "PelraVio2007.cellSendData":
                        case "PelraVio2007.cellSendData1":
                            {
                                // Send-data settings apply only to cells. Any other selection
                                // shows a message and stops.
                                if (!(Application.Selection is Range))
                                {
                                    System.Windows.Forms.MessageBox.Show(SeldaRa.ExcelAddin_Select_Cell);
                                    return;
                                }
                                // The active sheet's name is checked before both the send-data
                                // setting and the cell-transfer manager form open.
                                CheckSheetNameChanged(ActiveWorkbook.ActiveSheet as Worksheet);
                                setCellSendData();
                                return;
                            }
                        case "PelraVio2007.editCells":
                            {
                                CheckSheetNameChanged(ActiveWorkbook.ActiveSheet as Worksheet);
                                new CellTransferManagerForm().ShowDialog();
                                return;
                            }
                        case "PelraVio2007.SelectTabs":
                        case "PelraVio2007.SelectTabs2":
                            {
                                SelectTabs();
                                return;
                            }
                        case "PelraVio2007.TabAlignLeft":
                        case "PelraVio2007.TabAlignTop":
                        case "PelraVio2007.TabAlignAll":
                        case "PelraVio2007.TabAlignLeft2":
                        case "PelraVio2007.TabAlignTop2":
                        case "PelraVio2007.TabAlignAll2":
                        case "PelraVio2007.TabAlignRight":
                        case "PelraVio2007.TabAlignRight2":
                        case "PelraVio2007.TabAlignBottom":
                        case "PelraVio2007.TabAlignBottom2":
                        case "PelraVio2007.SwiperAlignAll":
                        case "PelraVio2007.SwiperAlignAll2":
                            {
                                // All twelve tab and swiper alignment ids go to TabAlign with the
                                // id, which picks the alignment from it.
                                TabAlign(control.Id);
                                return;
                            }
                        case "PelraVio2007.ViewTabs":
                        case "PelraVio2007.ViewTabs2":
                            {
                                ViewTabs();
                                return;
                            }
                        case "PelraVio2007.pictureAjaxRefresh":
                        case "PelraVio2007.pictureAjaxRefresh1":
                            {
                                // The same method switches refresh on (true) for the refresh ids
                                // and off (false) for the cancel ids.
                                pictureAjaxRefreshChange(true);
                                return;
                            }
                        case "PelraVio2007.pictureAjaxRefreshCancel":
                        case "PelraVio2007.pictureAjaxRefreshCancel1":
                            {
                                pictureAjaxRefreshChange(false);
                                return;
                            }
                        case "PelraVio2007.adjustSize":
                        case "PelraVio2007.adjustSize2":
                            {
                                // Size adjustment applies only to a selected picture. Any other
                                // selection returns without a message.
                                var selectedShape = ThisAddin.Application.Selection as Picture;
                                if (selectedShape == null)
                                    return;
                                // ShapeRange is one-based, so index 1 is the first shape of the
                                // selection. Its ID is the key for the control-picture lookup.
                                var selectedItem = selectedShape.ShapeRange[1];
                                var pictures = ThisAddin.GetControlPictures(ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet);
                                // The form opens only when the picture is a registered control
                                // picture whose Type is "SWIPER". For any other control type, or
                                // an unregistered picture, the click is ignored.
                                if (!pictures.ContainsKey(selectedItem.ID) || pictures[selectedItem.ID].Type != "SWIPER")
                                    return;
                                new AdjustSizeForm().ShowDialog();
                                return;
                            }
                        case "PelraVio2007.paramValueBroadcast":
                            {
                                // The broadcast form is shown modally, with no login or pane check
                                // here.
                                new ParamBroadcastForm().ShowDialog();
                                return;
                            }
                        case "PelraVio2007.restrictedRuleList":
                            {
                                ShowRestrictedRuleList();
                                return;
                            }
                        case "PelraVio2007.restrictedRuleListRow":
                        case "PelraVio2007.restrictedRuleListColumn":
                        case "PelraVio2007.restrictedRuleListCell":
                        case "PelraVio2007.restrictedRuleListRange":
                        case "PelraVio2007.restrictedRuleListPicture":
                        case "PelraVio2007.restrictedRuleListShape":
                        case "PelraVio2007.restrictedRuleListChartArea":
                            {
                                // The pane is installed on the active window. A null task pane
                                // ends the click.
                                CustomTaskPane task  = WindowHelper.InstallRestrictedRulePane(Application.ActiveWindow);
                                if(task == null)
                                    return;
                                RestrictedRulePanelControl pane = WindowHelper.getRestrictedRulePane();
                                if (pane == null)
                                    return;
                                // A pane that is already visible and reports IsStopSavedRule as
                                // true keeps its current state, and the click is ignored.
                                if (task.Visible && pane.IsStopSavedRule())
                                    return;
                                // Visibility is captured before anything changes. It decides
                                // whether the resource pane is hidden, and its negation tells Init
                                // whether the pane is being opened fresh.
                                bool alreadyVisible = task.Visible;
                                if(!alreadyVisible)
                                    WindowHelper.hideResourcePane();
                                // The active workbook's rules are searched for one whose scope
                                // matches the current selection. If none matches, the pane is
                                // initialised with a null rule.
                                List<RestrictedRule.RestrictedRule> rules = getRestrictedRules(ActiveWorkbook);
                                RestrictedRule.RestrictedRule rule = null;
                                bool isCell = false;
                                bool isChart = false;
                                // Each of the seven ids falls into exactly one group by substring.
                                // Row, column, cell and range ids compare against the selected
                                // range's address. Picture, shape and chart-area ids compare
                                // against the selected object's name.
                                if (control.Id.Contains("restrictedRuleListCell") || control.Id.Contains("restrictedRuleListRange") ||
                                    control.Id.Contains("restrictedRuleListColumn") || control.Id.Contains("restrictedRuleListRow"))
                                {
                                    isCell = true;
                                }
                                else if (control.Id.Contains("restrictedRuleListChartArea") || control.Id.Contains("restrictedRuleListShape") ||
                                         control.Id.Contains("restrictedRuleListPicture"))
                                {
                                    isChart = true;
                                }

                                for (int i = 0; i < rules.Count; i++)
                                {
                                    for (int j = 0; j < rules[i].Scopes.Count; j++)
                                    {
                                        RestrictedRuleScope scope = (RestrictedRuleScope)rules[i].Scopes[j];
                                        // A range scope matches only when its sheet equals the
                                        // active sheet's name and its Value equals the selection's
                                        // Address string exactly. A scope stored as "$A$1:$B$2"
                                        // matches only when that same block is selected.
                                        if (isCell && scope.Type == "Range" && scope.Sheet == (ActiveWorkbook.ActiveSheet as Worksheet).Name &&  scope.Value == (Application.Selection as Range).Address)
                                        {
                                            rule = rules[i];
                                            // This break leaves only the scope loop. The check
                                            // after it stops the rule loop, so the first matching
                                            // rule in list order wins.
                                            break;
                                        }

                                        if (isChart && scope.Type == "Widget")
                                        {
                                            // The selection's name is read late-bound by property
                                            // name, because here the selection may be a picture, a
                                            // shape or a chart area.
                                            string shape = NetOffice.Invoker.PropertyGet(Application.Selection, "Name", null).ToString();
                                            // The shape name is passed through replaceShapeName
                                            // before it is compared with the stored scope value.
                                            if(scope.Sheet == (ActiveWorkbook.ActiveSheet as Worksheet).Name && scope.Value == WordAddInBase.Util.StringUtil.replaceShapeName(shape))
                                            {
                                                rule = rules[i];
                                                break;
                                            }
                                        }
                                    }                                    
                                    if(rule != null)
                                    {
                                        break;
                                    }
                                }
                                // Init receives the task pane, the found rule or null, this
                                // add-in, and whether the pane was just opened. The pane is made
                                // visible only after Init.
                                pane.Init(task, rule, this, !alreadyVisible);
                                task.Visible = true;
                                

                                return;
                            }
                        case "PelraVio2007.importFile":
                            {
                                OpenImportFileJsp();
                                return;
                            }
                        case "PelraVio2007.convertAugmentedToSelfQuery":
                            {
                                Workbook app = ActiveWorkbook;
                                // The active workbook is handed to SelfQueryHelper, which checks
                                // it and converts its augmented datasets.
                                SelfQueryHelper.CheckAndChangeAugmentedDataset(app);
                                return;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is wrapped in ThreadExceptionEventArgs and passed to the shared
                // handler, the same path used for thread exceptions.
                PelraVio.ExceptionUtil.Application_ThreadException(this, new System.Threading.ThreadExceptionEventArgs(ex));
            }
        }
    }
}
