/*
 * Keeps the add-in's stored workbook metadata in step when a worksheet is renamed or its print
 * titles change, and opens or creates report workbooks from server templates.
 * CheckSheetNameChanged compares the sheet name held in the per-sheet data from _mgr with the live
 * name. When they differ, it rewrites each stored reference to the old name it handles: sheet
 * dictionaries, chart and control sources, transfer values, cell JSON, page-config regions and
 * restricted-rule scopes. Both the rename and print-title checks run only when logged in with
 * listenOnSheetChange set. Both load PageConfig through the shared form field and write it back
 * only when something changed. OpenReport and NewReport decode a Base64 template, choose a file
 * extension from its first byte, write it under GetExcelPath and open it with Excel events
 * switched off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using System.Windows.Forms;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using NetOffice.ExcelApi.Tools;
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Enums;

using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using WordAddInBase.DocEdit;
using WordAddInBase.Util;
using SeldeRia.Helper;
using SeldeRia.FiledProperty;
using SeldeRia.Controls;
using SeldeRia.Module;
using SeldeRia.Util;
using SeldeRia.ECharts;
using SeldeRia.Fill;
using System.Data.Common;
using NLog;
using NLog.Targets;
using Talsarix.ExtensionWrapper;
using SeldeRia.TransferValue;
using SeldeRia.RestrictedRule;

namespace SeldeRia
{
    public partial class ExcelAddin : COMAddin, IExcelAddinInternal
    {
        #region IExcelAddinInternal 成员
        /// <summary>
        /// The old name is whatever _mgr last stored for this sheet. Step 83 overwrites that stored
        /// name, so a second call for the same sheet finds the names equal and does nothing.
        /// </summary>
        public void CheckSheetNameChanged(Worksheet sheet)
        {
            // Nothing is tracked unless the web connection is logged in and sheet-change listening
            // is on; otherwise renames pass without any metadata being updated.
            if (ThisAddin.WebConnect.hasLogging && ThisAddin.listenOnSheetChange)
            {
                var oldsheetName = _mgr.GetSheetData(sheet).SheetName;
                var newsheetName = sheet.Name;
                if (oldsheetName != newsheetName)
                {
                    // Moves the SheetPage entry from the old key to the new one, replacing any
                    // entry already under the new name. Renaming "Sheet1" to "Data" leaves the
                    // value under "Data" and no "Sheet1" key.
                    if(SheetPage.ContainsKey(oldsheetName))
                    {
                        if (SheetPage.ContainsKey(newsheetName))
                        {
                            SheetPage[newsheetName] = SheetPage[oldsheetName];
                        }
                        else
                        {
                            SheetPage.Add(newsheetName, SheetPage[oldsheetName]);
                        }
                        SheetPage.Remove(oldsheetName);

                    }

                    //联动隐藏列数据修改
                    WorkbookBindData data = _manager.Find(this.ActiveWorkbook);
                    // The same key move for the hidden-column map. That map lives on the active
                    // workbook's bind data from _manager, not on the _mgr sheet data.
                    if(data.WebSheetHidden.ContainsKey(oldsheetName))
                    {
                        if (data.WebSheetHidden.ContainsKey(newsheetName))
                        {
                            data.WebSheetHidden[newsheetName] = data.WebSheetHidden[oldsheetName];
                        }
                        else
                        {
                            data.WebSheetHidden.Add(newsheetName, data.WebSheetHidden[oldsheetName]);
                        }
                        data.WebSheetHidden.Remove(oldsheetName);

                    }

                    // The stored name is updated before the loop below, which visits every sheet
                    // including this one.
                    _mgr.GetSheetData(sheet).SheetName = newsheetName;
                    // Every sheet is scanned because charts, controls, transfer values and cell
                    // fields on any sheet can point at the renamed one.
                    foreach (Worksheet sheet1 in ActiveWorkbook.Worksheets)
                    {
                        //修改echart工作表名称
                        Dictionary<int, EChartsField> eCharts = _mgr.GetSheetData(sheet1).EChartsPictures;
                        foreach (var pair in eCharts)
                        {
                            // Chart data-source ranges are matched on the whole worksheet name,
                            // then the chart options are given the same rename.
                            foreach (var cellrange in pair.Value.DataSourceChoosed)
                            {
                                if (cellrange.WorksheetName == oldsheetName)
                                {
                                    cellrange.WorksheetName = newsheetName;
                                }
                            }
                            pair.Value.UpdateOptionSheetName(oldsheetName, newsheetName);
                        }
                        //修改控件工作表名称
                        var ctrPictures = _mgr.GetSheetData(sheet1).ControlsPicture;
                        foreach (var pair in ctrPictures)
                        {
                            // Reflection finds MappedSource values in two places: properties typed
                            // MappedSource directly, and properties one level down inside a
                            // SliderStyle or TitleStyle value. A source nested any deeper is not
                            // visited.
                            PropertyInfo[] properties = pair.Value.GetType().GetProperties();
                            foreach (var property in properties)
                            {
                                var p = property.GetValue(pair.Value, null);
                                if (property.PropertyType == typeof(SeldeRia.Controls.SliderStyle) || property.PropertyType == typeof(SeldeRia.Controls.TitleStyle))
                                {
                                    if (p != null)
                                    {
                                        PropertyInfo[] properties1 = p.GetType().GetProperties();
                                        foreach (var item1 in properties1)
                                        {
                                            if (item1.PropertyType == typeof(MappedSource))
                                            {
                                                var source = (MappedSource)item1.GetValue(p, null);
                                                // CompareSheetName rewrites the address strings of
                                                // the source it is handed.
                                                CompareSheetName(ref source, newsheetName, oldsheetName);
                                            }
                                        }
                                    }
                                }
                                else if (property.PropertyType == typeof(MappedSource))
                                {
                                    var source = (MappedSource)property.GetValue(pair.Value, null);
                                    CompareSheetName(ref source, newsheetName, oldsheetName);
                                }
                            }
                        }
                        //修改转移值工作表名称
                        var transfer = _mgr.GetSheetData(sheet1).TransferValue;
                        foreach (var pair in transfer)
                        {
                            foreach (var item in pair.Value.cellData)
                            {
                                // The scope is split at the last "!", so everything before it is
                                // treated as the sheet name. For "Sales!B2", index is 5, the
                                // prefix "Sales" is compared, and a rename to "Data" gives
                                // "Data!B2".
                                var index = item.actionscope.LastIndexOf("!");
                                if (item.actionscope.Substring(0, index) == oldsheetName)
                                {
                                    item.actionscope = newsheetName + item.actionscope.Substring(index);
                                }
                            }
                        }
                        //单元格扩展属性 webSheet、filterBar、summaryBar、quickLook、button、download
                        var usedRange = SeldeRia.Helper.SheetHelper.GetSheetUsedRange(sheet1);
                        foreach (var cell in usedRange.Cells)
                        {
                            if (IsField(cell))
                            {
                                DatasetField fieldInfo = CellHelper.GetDatasetFieldByCell(cell);
                                if (fieldInfo == null) continue; 
                                if (!string.IsNullOrEmpty(fieldInfo.CellSendData))
                                {
                                    // Two places in the JSON can name a sheet: the top-level
                                    // "actioncell" and the "actionscope" of each
                                    // "cellSendDataArray" item whose type is "cell". Items of
                                    // other types keep their scope unchanged.
                                    JObject jobject = JObject.Parse(fieldInfo.CellSendData);
                                    JArray sendData = (JArray)jobject["cellSendDataArray"];
                                    bool isModify = false;
                                    JToken actioncell = jobject["actioncell"];
                                    if (actioncell != null)
                                    {
                                        string name = actioncell.ToString();
                                        int index = name.LastIndexOf("!");
                                        if (name.Substring(0, index) == oldsheetName)
                                        {
                                            jobject["actioncell"] = newsheetName + name.Substring(index);
                                            isModify = true;
                                        }
                                    }
                                    if (sendData != null)
                                    {
                                        foreach (var item1 in sendData)
                                        {
                                            if (item1["type"].ToString() == "cell")
                                            {
                                                string name = item1["actionscope"].ToString();
                                                int index = name.LastIndexOf("!");
                                                if (name.Substring(0, index) == oldsheetName)
                                                {
                                                    item1["actionscope"] = newsheetName + name.Substring(index);
                                                    isModify = true;
                                                }
                                            }
                                        }
                                    }
                                    // The field is re-serialized into the cell ID only when a
                                    // reference actually changed, so untouched cells keep their ID
                                    // exactly as it was.
                                    if (isModify)
                                    {
                                        jobject["cellSendDataArray"] = sendData;
                                        fieldInfo.CellSendData = jobject.ToString();
                                        cell.ID = JsonConvert.SerializeObject(fieldInfo);
                                    }
                                }
                            }
                        }
                    }

                    // The form is created lazily. A new form or one without PageConfig is
                    // initialised from the workbook; otherwise its PageConfig is re-read so the
                    // edits below start from the workbook's current state.
                    if (form == null)
                    {
                        form = new PageConfigForm();
                        form.Init(ActiveWorkbook);
                    }
                    else if(form.PageConfig == null)
                    {
                        form.Init(ActiveWorkbook);
                    }
                    else
                    {
                        form.PageConfig.Read(ActiveWorkbook);
                    }

                    bool change = false;
                    //修改冻结区域工作表名
                    if (form.PageConfig.Regions != null)
                    {
                        // The loop breaks right after adding and removing keys, because continuing
                        // to enumerate a Dictionary after changing it throws. The old list is
                        // copied into a new List under the new name.
                        foreach (var item in form.PageConfig.Regions)
                        {
                            if (item.Key == oldsheetName)
                            {
                                form.PageConfig.Regions.Add(newsheetName, new List<string>(form.PageConfig.Regions[oldsheetName]));
                                form.PageConfig.Regions.Remove(oldsheetName);
                                change = true;
                                break;
                            }
                        }
                    }

                    // Same move for hidden regions. Either map changing sets the flag that
                    // triggers the single write below.
                    if (form.PageConfig.HideRegions != null)
                    {
                        foreach (var item in form.PageConfig.HideRegions)
                        {
                            if (item.Key == oldsheetName)
                            {
                                form.PageConfig.HideRegions.Add(newsheetName, new List<string>(form.PageConfig.HideRegions[oldsheetName]));
                                form.PageConfig.HideRegions.Remove(oldsheetName);
                                change = true;
                                break;
                            }
                        }
                    }

                    if (change)
                    {
                        form.PageConfig.Write(ActiveWorkbook, null, null, null);
                    }

                    var wbData = _mgr.GetWorkbookData(this.ActiveWorkbook);
                    // A scope of type "Sheet" names its sheet in Value, so both Value and Sheet
                    // are renamed. Any other scope type only has its Sheet field compared and
                    // renamed.
                    foreach(var restrictedRule in wbData.RestrictedRules)
                    {
                        foreach(var scope in restrictedRule.Scopes)
                        {
                            if(scope.Type.Equals("Sheet"))
                            {
                                if(scope.Value.Equals(oldsheetName))
                                {
                                    scope.Sheet = newsheetName;
                                    scope.Value = newsheetName;
                                }
                            }
                            else if(scope.Sheet.Equals(oldsheetName))
                            {
                                scope.Sheet = newsheetName;
                            }
                        }
                    }
                    // The restricted-rule pane, when it exists, is told about the rename so its
                    // display matches the updated scopes.
                    var restrictedRulePane = WindowHelper.getRestrictedRulePane();
                    if(restrictedRulePane != null)
                    {
                        restrictedRulePane.refreshSheetName(oldsheetName, newsheetName);
                    }
                }
            }
        }

        /// <summary>
        /// 工作表属性改变
        /// </summary>
        public void CheckSheetPropertiesChanged()
        {
            //修改冻结区域工作表名
            CheckSheetPropertiesChangedForTitleFixed();
        }

        /// <summary>
        /// 工作表属性改变
        /// </summary>
        private void CheckSheetPropertiesChangedForTitleFixed()
        {
            // Same login and listening guard as the rename check, so print-title changes are
            // ignored while either is off.
            if (ThisAddin.WebConnect.hasLogging && ThisAddin.listenOnSheetChange)
            {
                // Same lazy form set-up as in CheckSheetNameChanged, so PageConfig is current
                // before it is compared.
                if (form == null)
                {
                    form = new PageConfigForm();
                    form.Init(ActiveWorkbook);
                }
                else if (form.PageConfig == null)
                {
                    form.Init(ActiveWorkbook);
                }
                else
                {
                    form.PageConfig.Read(ActiveWorkbook);
                }
                // Returns true if any title-fixed setting was renamed or had its rows or columns
                // updated, and only then is PageConfig written back.
                bool change = CheckSheetPropertiesChangedForTitleFixed(form.PageConfig);
                if (change)
                {
                    form.PageConfig.Write(ActiveWorkbook, null, null, null);
                }
            }
        }

        /// <summary>
        /// 工作表属性改变
        /// </summary>
        private bool CheckSheetPropertiesChangedForTitleFixed(PageConfig pageConfig)
        {
            // A setting is matched by comparing its SheetName with the name _mgr has stored for
            // each sheet. On a match it takes the sheet's live name and copies PrintTitleRows and
            // PrintTitleColumns into Top and Left when they differ. Several settings for one sheet
            // are all updated.
            bool change = false;
            try
            {
                if (pageConfig.TitleFixedSettings != null && pageConfig.TitleFixedSettings.Count > 0)
                {
                    foreach (Worksheet sheet in Application.ActiveWorkbook.Worksheets)
                    {
                        var oldsheetName = _mgr.GetSheetData(sheet).SheetName;
                        var newsheetName = sheet.Name;
                        foreach (var titleFixed in pageConfig.TitleFixedSettings)
                        {
                            if (titleFixed.SheetName == oldsheetName)
                            {
                                if (oldsheetName != newsheetName)
                                {
                                    titleFixed.SheetName = newsheetName;
                                    change = true;
                                }
                                // The inner try logs a PageSetup failure and carries on with the
                                // remaining settings and sheets. The outer try logs anything else
                                // and still returns the change flag gathered so far.
                                try
                                {
                                    if (sheet.PageSetup.PrintTitleRows != titleFixed.Top || sheet.PageSetup.PrintTitleColumns != titleFixed.Left)
                                    {
                                        titleFixed.Top = sheet.PageSetup.PrintTitleRows;
                                        titleFixed.Left = sheet.PageSetup.PrintTitleColumns;
                                        change = true;
                                    }
                                }
                                catch (Exception e)
                                {
                                    Log.Error(e);
                                }

                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            return change;
        }

        /// <summary>
        /// Only sources with SourceType "1" are touched. Each of the four address fields is split
        /// at its last "!" and gets the new name when the prefix equals the old one.
        /// "Sheet1!$A$1:$A$5" becomes "Data!$A$1:$A$5", because the substring from index keeps the
        /// "!" and the address.
        /// </summary>
        private void CompareSheetName(ref SeldeRia.Controls.MappedSource source, string newSheetName, string oldSheetName)
        {
            // A null source or any other source type is left as it is.
            if (source == null || source.SourceType != "1")
                return;
            if (!string.IsNullOrEmpty(source.ValueRange))
            {
                string value = source.ValueRange;
                var index = value.LastIndexOf("!");
                string dbName = value.Substring(0, index);
                if (dbName == oldSheetName)
                {
                    source.ValueRange = newSheetName + value.Substring(index, value.Length - index);
                }
            }
            if (!string.IsNullOrEmpty(source.ValueRange2))
            {
                string value = source.ValueRange2;
                var index = value.LastIndexOf("!");
                string dbName = value.Substring(0, index);
                if (dbName == oldSheetName)
                {
                    source.ValueRange2 = newSheetName + value.Substring(index, value.Length - index);
                }
            }
            if (!string.IsNullOrEmpty(source.DisplayValueRange))
            {
                string value = source.DisplayValueRange;
                var index = value.LastIndexOf("!");
                string dbName = value.Substring(0, index);
                if (dbName == oldSheetName)
                {
                    source.DisplayValueRange = newSheetName + value.Substring(index, value.Length - index);
                }
            }
            if (!string.IsNullOrEmpty(source.DisplayValueRange2))
            {
                string value = source.DisplayValueRange2;
                var index = value.LastIndexOf("!");
                string dbName = value.Substring(0, index);
                if (dbName == oldSheetName)
                {
                    source.DisplayValueRange2 = newSheetName + value.Substring(index, value.Length - index);
                }
            }
        }
        /// <summary>
        /// Looks the sheet up by its stored name in the active workbook's data and resolves the
        /// address on it. Returns null when no sheet data has that name.
        /// </summary>
        public Range GetRange(string sheetName, string address)
        {
            WorkBookData data = _mgr.GetWorkbookData(this.ActiveWorkbook);
            WorkSheetData sheetData = data.GetSheetData(sheetName);
            if (sheetData != null)
            {
                return sheetData.Sheet.Range(address);
            }
            return null;
        }
        #endregion

        private WorkSheetData GetSheetData(Worksheet sheet)
        {
            return null;
        }

        /// <summary>
        /// Shows the fill-rule dialog for the active sheet, preloaded with that sheet's write-backs
        /// and the workbook's batch-import flag. Both are stored back only when the user confirms
        /// with OK.
        /// </summary>
        private void OnFillRule()
        {
            Worksheet sheet = ((_Workbook)ActiveWorkbook).ActiveSheet as Worksheet;
            FillRuleForm dlg = new FillRuleForm(WebConnect, GetWorkbookResObjects(ActiveWorkbook, WebConnect, true, false));
            dlg.SheetName = sheet.Name;
            WorkSheetData data = _mgr.GetSheetData(sheet);
            WorkBookData wbdata = _mgr.GetWorkbookData(this.ActiveWorkbook);
            dlg.SetWriteBacks(data.WriteBacks);
            dlg.AllowBatchImport = wbdata.WriteBacksAllowBatchImport;
            using (dlg)
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    data.WriteBacks = dlg.GetWriteBacks();
                    wbdata.WriteBacksAllowBatchImport = dlg.AllowBatchImport;

                    Log.Info(new System.Diagnostics.StackTrace(true).ToString());
                    foreach (WriteBack back in data.WriteBacks)
                    {
                        foreach (FillField field in back.Columns)
                        {
                            if (field.ValueType == DataTaskRowValueType.BackValueCell
                                && field.CellValue != null)
                            {
                                // Splitting on both ',' and ':' yields single addresses.
                                // "A1:B3,C5" gives "A1", "B3" and "C5", so only the corners of a
                                // range and the listed cells get an ID, not every cell in between.
                                string[] addresses = field.CellValue.Split(',', ':');
                                foreach (string address in addresses)
                                {
                                    Range range;
                                    // If the address cannot be resolved on the sheet captured
                                    // before the dialog, it is resolved on the workbook's current
                                    // active sheet instead.
                                    try
                                    {
                                        range = sheet.Range(address);
                                    }
                                    catch
                                    {
                                        range = (ActiveWorkbook.ActiveSheet as Worksheet).Range(address);
                                    }
                                    using (range)
                                    {
                                        try
                                        {
                                            // Only cells with an empty ID get a fresh empty field
                                            // that carries their row and column, so existing field
                                            // JSON is never replaced. Errors on a single cell are
                                            // swallowed and the loop moves on.
                                            if (string.IsNullOrEmpty(range.ID))
                                            {
                                                DatasetField fieldInfo = CreateEmpyField();
                                                fieldInfo.Row = range.Row;
                                                fieldInfo.Column = range.Column;
                                                range.ID = Newtonsoft.Json.JsonConvert.SerializeObject(fieldInfo);
                                            }
                                        }
                                        catch (Exception)
                                        { }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #region 引用参数

        /// <summary>
        /// 引用参数
        /// </summary>
        private void ReferenceParam()
        {
            // Stops early when the range check on the active sheet fails. A COMException while
            // gathering resources is reported as the user still editing a cell.
            if (!SheetHelper.CheckOverNormalRange((Worksheet)Application.ActiveSheet))
            {
                return;
            }
            GlobalResObjDict dict = null;
            try
            {
                dict = GetWorkbookResObjects(ActiveWorkbook, WebConnect, false, true);
            }
            catch (COMException)
            {
				MessageBox.Show(StringResource.ShouldExitEditCell, StringResource.SystemTip);
                return;
            }

            // With no parameters defined there is nothing to reference, so the user is told and no
            // dialog opens.
            if (dict.ParamDict.Count == 0)
            {
                MessageBox.Show(SeldeRia.SeldaRa.ExcelAddin_ReferenceParam_NoParam, StringResource.SystemTip);
                return;
            }

            using (ReferenceParamForm dlg = new ReferenceParamForm())
            {
                Range activeRage = Application.Selection as Range;
                string defaultFormula = null;
                if (activeRage != null)
                {
                    // A multi-cell selection is reduced to its top-left cell. That cell's formula,
                    // if it has one, seeds the dialog.
                    if (activeRage.Rows.Count > 1 || activeRage.Columns.Count > 1)
                    {
                        activeRage = activeRage.Cells[1, 1];
                    }
                    if (activeRage.HasFormula)
                    {
                        defaultFormula = (string)activeRage.Formula;
                    }
                }
                dlg.Init(dict, defaultFormula);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The cell's ID is emptied, dropping any field JSON stored there, before the
                    // formula is written. A parameter with alias "year" becomes
                    // =SSR_GetParamValue("year"), or the display-value function when that option
                    // was chosen.
                    Application.ActiveCell.ID = "";
                    if (dlg.IsDisplayValue)
                    {
                        Application.ActiveCell.Formula = string.Format("=SSR_GetParamDisplayValue(\"{0}\")", dlg.SelectParam.Alias);
                    }
                    else
                    {
                        Application.ActiveCell.Formula = string.Format("=SSR_GetParamValue(\"{0}\")", dlg.SelectParam.Alias);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Sets the excelDir field from the registry on every call. When it is empty, falls back to
        /// the personal documents folder plus the project temp path. The chosen directory is
        /// created if missing, mapped through GetLocalDiskFileName and combined with fileName.
        /// Path.Combine returns fileName alone when fileName is already a rooted path.
        /// </summary>
        public string GetExcelPath(string fileName)
        {
            excelDir = RegUtil.GetExcelDir();
            string dir = excelDir;
            if (string.IsNullOrEmpty(excelDir))
            {
                var path = AddinSettings.Instance.GetFolderPath(Environment.SpecialFolder.Personal) +
                    "\\" + WindowHelper.GetProjectTempPath();
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                dir = path;
            }
            else
            {
                if (!Directory.Exists(excelDir))
                {
                    Directory.CreateDirectory(excelDir);
                }
                dir = excelDir;
            }
            dir = WorkbookHelper.GetLocalDiskFileName(dir);
            dir = Path.Combine(dir, fileName);
            return dir;
        }

        /// <summary>
        /// 过滤掉名字中不合法的字符
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string ValidName(string name)
        {
            // Copies the name while dropping each character found in invalidFileNameChars, so the
            // result is never longer than the input. An input made only of such characters gives
            // an empty string.
            StringBuilder builder = new StringBuilder(name.Length);
            foreach (char c in name)
            {
                if (invalidFileNameChars.IndexOf(c) < 0)
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Collects the active workbook's windows that have an entry in the pane list while the
        /// workbook is still open. After Close, each collected window has its pane data released.
        /// Any exception during this makes the method return false.
        /// </summary>
        public bool closeCurrentDoc()
        {
            try
            {
                List<Window> windows = new List<Window>();
                foreach (Window window in ActiveWorkbook.Windows)
                {
                    foreach (WindowData windowData in WindowHelper._paneList)
                    {
                        if (windowData.Window == window)
                        {
                            windows.Add(windowData.Window);
                            break;
                        }
                    }
                }
                ActiveWorkbook.Close();
                foreach (Window window in windows)
                {
                    WindowHelper.CloseWindowData(window);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Lets the user pick a template, fetches and decodes it, and creates a new workbook based
        /// on it. Events are off while the workbook is added and Open runs, and they are switched
        /// back on afterwards. The temporary file is deleted once the workbook exists or the
        /// attempt fails.
        /// </summary>
        private void NewReport()
        {
            WindowHelper.CheckCellEditing();
            NewReportForm dlg = new NewReportForm(WebConnect);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string templateId = dlg.SelectedTemplate.Id;
                SpreadSheetReportModuleService service = new SpreadSheetReportModuleService(this.WebConnect);
                SpreadSheetTemplate tpl = service.getSpreadSheetTemplate(templateId);
                byte[] body = Convert.FromBase64String(tpl.template);

                // 判断文件格式,是OOXml还是OLE复合文档
                string formatType = ".xlt";
                // Only the first byte is tested. A body starting 80, 75 is saved as .xltx; any
                // other body, or one of a single byte, as .xlt.
                if (body.Length > 1 && body[0] == 80)
                {   // first 2 bytes are 50,4B (PK)
                    formatType = ".xltx";
                }

                string tempFileName = System.IO.Path.GetTempFileName() + formatType;
                string filePath = GetExcelPath(tempFileName);
                File.WriteAllBytes(filePath, body);
                Application.EnableEvents = false;
                try
                {
                    Workbook newWb = this.Application.Workbooks.Add(filePath);
                    Open(newWb);
                }
                catch(Exception ex)
                {
                    // Failures are logged with the template id. A nested message mentioning CAPS
                    // LOCK is also shown to the user; any other error is only logged.
                    if (ex.InnerException != null && ex.InnerException.InnerException != null && ex.InnerException.InnerException.Message.Contains("CAPS LOCK"))
                    {
                        MessageBox.Show(ex.InnerException.InnerException.Message);
                    }
                    NLog.LogManager.GetCurrentClassLogger().Error("NewReport ERROR:" + templateId + ex);
                }
                Application.EnableEvents = true;
                FileUitl.SafeDelete(filePath);
            }
        }
        /// <summary>
        /// The open dialog is created once with the current connection and then reused across
        /// calls. On OK the open is logged, the report is opened, and the ribbon tab is activated
        /// when the call came from the ribbon.
        /// </summary>
        public void OpenReport(bool fromRibbon = false)
        {
            WindowHelper.CheckCellEditing();

            AddinWebConnect wc = this.WebConnect;
            if (openDocDialog == null)
                openDocDialog = new OpenDocDialog(wc);
            var dialogResult = openDocDialog.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                var id = openDocDialog.selectResource.id;
                OperationLogHelper.addSpreadsheetReportDesignerLog(id, "", OperationLogType.SPREAD_SHEET_REPORT_DESIGNER_OPEN);
                this.OpenReport(wc, id);
                if (fromRibbon)
                    this.ActiveRibbonTab();
            }
        }      

        /// <summary>
        /// 打开报表
        /// </summary>
        /// <param name="reportId"></param>
        public bool OpenReport(AddinWebConnect status, string reportId)
        {
            // Fetches the report and decodes its Base64 template, using the same first-byte test
            // to choose .xlsx or .xls. The file name is the alias, or the name when the alias is
            // empty, filtered by ValidName. A name "Q1 Sales" with a PK body gives "Q1
            // Sales.xlsx". When CheckCloseFile refuses, nothing is written and false is returned.
            SpreadSheetReportModuleService service = new SpreadSheetReportModuleService(status);
            SpreadSheetReport report = service.getSpreadSheetReport(reportId);
            byte[] body = Convert.FromBase64String(report.template);

            // 判断文件格式,是OOXml还是OLE复合文档
            string formatType = ".xls";
            if (body.Length > 1 && body[0] == 80)
            {   // first 2 bytes are 50,4B (PK)
                formatType = ".xlsx";
            }

            var fileName = ValidName(string.IsNullOrEmpty(report.alias) ? report.name : report.alias) + formatType;
            if (!CheckCloseFile(fileName))
            {
                return false;
            }
            string filePath = GetExcelPath(fileName);

            // The bytes are written to the path GetExcelPath builds from the report name.
            File.WriteAllBytes(filePath, body);
            // Events stay off during the open and the read-only fallback. They are turned back on
            // even if the fallback itself throws.
            Application.EnableEvents = false;
            // The restricted rule being edited is recorded for the workbook that is active before
            // the new one opens.
            WindowHelper.RecordCurrentEditingRestrictedRule(ActiveWorkbook);
            Workbook workbook = null;
            string newWorkbookName = "";
            try
            {
                workbook = Application.Workbooks.Open(filePath);
                newWorkbookName = workbook.Name;
            }
            catch (Exception e)
            {
                // The fallback logs the first error and opens the file again with a longer
                // argument list. It then deletes the file on disk and saves the reopened workbook
                // back to the same path. An exception here propagates after the finally block
                // restores events.
                Log.Error(e);
                // 以只读方式打开
                Workbook temp = Application.Workbooks.Open(filePath, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, true);
                // 再文件另存为
                FileUitl.SafeDelete(filePath);
                temp.SaveAs(filePath);
                newWorkbookName = temp.Name;
            }
            finally
            {
                Application.EnableEvents = true;
            }
            // The workbook is looked up again by name because the fallback path never assigns the
            // workbook variable.
            if (newWorkbookName != "")
            {
                workbook = WorkbookHelper.GetWorkbookByName(newWorkbookName);
                // 添加customXMLPart
                ReportHelper.AddCustomXMLPart(workbook, report.define, report.ECharts);
                // After the report definition and chart data are stored as custom XML parts, the
                // workbook is made visible. Under WPS it is also activated and the restricted-rule
                // pane is hidden, before the shared open processing runs.
                ShapeHelper.SetWorkbookVisable(Application.Workbooks, workbook, true);
                if (isWps())
                {
                    workbook.Activate();
                    WindowHelper.HideRestrictedRulePane();
                }
                processOpenWorkbook(report, newWorkbookName);
            }
            return true;
        }
    }
}
