/*
 * Static helpers that act on workbooks through the add-in's Excel application object. They find a
 * workbook by name, test whether sheets hold data or tables need refreshing, and save or toggle
 * events and calculation. They also map cloud-synced paths to a temp folder, copy backups, and
 * open or close the add-in's macro workbooks. DisableEventAndAutoCalculate and
 * RecoveryEventAndAutoCalulate form a pair joined by the oldAutoCalc value. IsOnlineFile relies on
 * GetLocalDiskFileName, and OpenMacro and CloseMacro both ask IsMacroOpened first.
 */
using System;
using System.Collections.Generic;
using ExcelApi = NetOffice.ExcelApi;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using NLog;

namespace SeldeRia.Helper
{
    class WorkbookHelper
    {
        /// <summary>
        /// Looks the name up among the open workbooks. A missing name, or a lookup that throws,
        /// falls back to the active workbook instead of failing.
        /// </summary>
        public static ExcelApi.Workbook GetWorkbookByName(string workbookName)
        {
			ExcelApi.Workbook workbook = null;


			//增加try catch,防止异常
			try {
				workbook = ((ExcelApi._Application)ExcelAddin.ThisAddin.Application).Workbooks[workbookName];
			} catch (Exception e) {

			}

			if (workbook == null)
            {
                workbook = ExcelAddin.ThisAddin.ActiveWorkbook;
            }
            return workbook;
        }
        /// <summary>
        /// Scans sheets in order and stops at the first one with data; Worksheets is 1-based, hence
        /// i + 1. A sheet counts as empty only when its used range is the single cell A1 with no
        /// text and no ID. A lone blank cell elsewhere, say B5, counts as data, as does any used
        /// range of two or more cells. A workbook with no sheets, or only empty ones, gives false.
        /// </summary>
        public static bool CheckHasData(ExcelApi.Workbook wb)
        {
            bool hasData = false;
            for(int i=0; i<wb.Worksheets.Count;i ++)
            {
                ExcelApi.Worksheet ws = wb.Worksheets[i + 1] as ExcelApi.Worksheet;
                if(ws.UsedRange != null)
                {
                    if (ws.UsedRange.Cells.Count == 1)
                    {
                        ExcelApi.Range cell = ws.UsedRange.Cells[1];
                        if(cell.Row == 1 && cell.Column == 1 && string.IsNullOrEmpty(cell.Text as string) && string.IsNullOrEmpty(cell.ID))
                        {
                            hasData = false;
                            continue;
                        }
                        hasData = true;
                        break;
                    }
                    else
                    {
                        hasData = true;
                        break;
                    }
                }
            }
            return hasData;
        }
        /// <summary>
        /// Returns false as soon as ListObjectHelper.CheckIsRefresh reports any table on any sheet,
        /// and true when none does, including a workbook with no tables. GetSheetData is called on
        /// each sheet before its tables are checked, and its result is not used here.
        /// </summary>
        public static bool CheckIsClearData(ExcelApi.Workbook workbook)
        {
            for (int i = 1; i <= workbook.Worksheets.Count; ++i)
            {
                ExcelApi.Worksheet sheet = workbook.Worksheets[i] as ExcelApi.Worksheet;

                ExcelAddin.ThisAddin._mgr.GetSheetData(sheet);

                for (int j = 1; j <= sheet.ListObjects.Count; ++j)
                {
                    ExcelApi.ListObject lo = sheet.ListObjects[j];
                    bool check2 = ListObjectHelper.CheckIsRefresh(lo);

                    if (check2 == true)
                        return false;
                }

            }
            return true;
        }

        //保存为新文件，method Application.enableEvent可以禁止excel事件
        public static void SaveAsWithoutEvent(ExcelApi.Workbook workbook, String newFullName)
        {
            // Events are turned off so the SaveAs does not set off the add-in's own workbook
            // handlers. The old setting is put back even if SaveAs throws.
            bool oldEnableEvent = ((ExcelApi._Application)(ExcelAddin.ThisAddin.Application)).EnableEvents;
            ((ExcelApi._Application)(ExcelAddin.ThisAddin.Application)).EnableEvents = false;
            try
            {
                ((ExcelApi._Workbook)workbook).SaveAs(newFullName);
            }
            finally
            {
                ((ExcelApi._Application)(ExcelAddin.ThisAddin.Application)).EnableEvents = oldEnableEvent;
            }
        }

        /// <summary>
        /// 关闭事件和自动计算. oldAutoCalc tells whether calculation was automatic, or is null when the
        /// mode could not be read or set, so that RecoveryEventAndAutoCalulate leaves it as it is.
        /// </summary>
        public static void DisableEventAndAutoCalculate(out bool? oldAutoCalc)
        {
            // Set before anything can fail, so if reading or setting Calculation throws, the
            // caller gets null and RecoveryEventAndAutoCalulate leaves calculation alone. Events
            // are switched off outside the try, so they stay off even then.
            oldAutoCalc = null;
            ExcelAddin.ThisAddin.Application.EnableEvents = false;
            try
            {
                oldAutoCalc = ExcelAddin.ThisAddin.Application.Calculation == ExcelApi.Enums.XlCalculation.xlCalculationAutomatic;
                ExcelAddin.ThisAddin.Application.Calculation = ExcelApi.Enums.XlCalculation.xlCalculationManual;
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error("DisableEventAndAutoCalculate error: " + e);
            }
        }

        /// <summary>
        /// 恢复事件, and automatic calculation when it was on before DisableEventAndAutoCalculate.
        /// </summary>
        public static void RecoveryEventAndAutoCalulate(bool? oldAutoCalc)
        {
            // Events are always turned back on here, whatever they were before the matching
            // Disable call.
            ExcelAddin.ThisAddin.Application.EnableEvents = true;
            // Both null and false skip this, so calculation that was already manual stays manual.
            if (oldAutoCalc == true)
            {
                ExcelAddin.ThisAddin.Application.Calculation = ExcelApi.Enums.XlCalculation.xlCalculationAutomatic;
            }
        }

        /// <summary>
        /// Returns the path unchanged unless it contains the value of one of the listed OneDrive
        /// environment variables. The first match instead yields a folder under the temp path named
        /// by WindowHelper.GetProjectTempPath, created if missing. For example, with OneDrive set
        /// to X:\Cloud, X:\Cloud\a.xlsx maps to that temp folder while X:\Work\a.xlsx comes back as
        /// is. The Contains test is case-sensitive.
        /// </summary>
        public static string GetLocalDiskFileName(string excelPath)
        {
            //云盘
            List<string> oneDriveList = new List<string>() { "OneDriveCommercial", "OneDriveConsumer", "OneDrive", "onedrive" };
            foreach (string onedrive in oneDriveList)
            {
                string one = Environment.GetEnvironmentVariable(onedrive);
                if (!string.IsNullOrEmpty(one) && excelPath.Contains(one))
                {
                    string com = Path.Combine(Path.GetTempPath(), WindowHelper.GetProjectTempPath());
                    if (!Directory.Exists(com))
                    {
                        Directory.CreateDirectory(com);
                    }
                    excelPath = com;
                    break;
                }
            }
            return excelPath;
        }

        /// <summary>
        /// Copies the workbook file into a Backup folder beside filePath, creating the folder if
        /// missing. The copy is named from workbookName's stem, a dot, the current time as
        /// yyyyMMddHHmmssfff and the original extension, so Sales.xlsx becomes Sales.&lt;17
        /// digits&gt;.xlsx. File.Copy does not overwrite, so a name clash, like any other failure,
        /// is only logged.
        /// </summary>
        public static void BackUpExcel(string workbookFullName, string filePath, string workbookName)
        {
            try
            {
                string extension = Path.GetExtension(workbookName);
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(workbookName);

                string dateTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");

                string backupFileName = fileNameWithoutExtension + "." + dateTime + extension;

                string directoryName = Path.GetDirectoryName(filePath);
                directoryName = Path.Combine(directoryName, "Backup");
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }
                File.Copy(workbookFullName, Path.Combine(directoryName, backupFileName));
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error("Backup error:" + workbookFullName);
                LogManager.GetCurrentClassLogger().Error(ex);
            }
            
        }
        /// <summary>
        /// 判断工作簿是否是网络文件
        /// </summary>
        /// <param name="workbookFullName"></param>
        /// <returns></returns>
        public static bool IsOnlineWorkbook(String workbookFullName)
        {
            if (workbookFullName != null && (workbookFullName.ToLower().StartsWith("http://") || workbookFullName.ToLower().StartsWith("https://")))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when GetLocalDiskFileName rewrote the path, that is, when the path lies under
        /// a OneDrive folder. This call can create the temp folder as a side effect.
        /// </summary>
        public static bool IsOnlineFile(string filePath)
        {
            string localFilePath = GetLocalDiskFileName(filePath);
            if (filePath != localFilePath)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Macro workbook file names opened from the install folder. IsMacroOpened and CloseMacro
        /// match them by exact, case-sensitive name.
        /// </summary>
        static List<string> MacroFile = new List<string>() { "SpreadsheetReportExcelAddIn.XLSB", "SpreadsheetFunctions.xlam" };
		/// <summary>
		///加载宏
		/// </summary>
		public static void OpenMacro()
        {
	        // Each file has its own try, so a failure on one does not stop the other. A file that
	        // is already open, or absent from InstallDir, is skipped without logging.
	        try
	        {
                for (int i = 0; i < MacroFile.Count; ++i)
                {
                    string fn = MacroFile[i];
                    try
                    {
                        if (IsMacroOpened(fn))
                        {
                            continue;
                        }
                        string path = Path.Combine(AddinSettings.Instance.InstallDir, fn);
                        if (File.Exists(path))
                        {
                            ((ExcelApi._Application)(ExcelAddin.ThisAddin.Application)).Workbooks.Open(path); // 打开目标workbook
                        }

                    }
                    catch (Exception ex)
                    {
                        LogManager.GetCurrentClassLogger().Error("OpenMacro Error, FileName:" + fn + "\r\n" + ex);
                    }
                }
		
	        }
            catch(Exception e)
            {
                LogManager.GetCurrentClassLogger().Error("OpenMacro Error:" + e);
            }
        }

        /// <summary>
        /// 关闭宏
        /// </summary>
        public static void CloseMacro()
        {
	        // For each macro file, closes the first open workbook with that name without saving,
	        // then forces a garbage collection so the COM wrapper can be released. If
	        // IsMacroOpened found the file only as a VB project or add-in, no workbook matches and
	        // nothing is closed.
	        try
	        {
                for (int i = 0; i < MacroFile.Count; ++i)
                {
                    string fn = MacroFile[i];
                    try
                    {
                        if (!IsMacroOpened(fn))
                        {
                            continue;
                        }
                        // 根据名字获取宏相关的workbook
                        for (int j = 0; j < ((ExcelApi._Application)(ExcelAddin.ThisAddin.Application)).Workbooks.Count; ++j)
                        {
                            // Workbooks is 1-based, hence j + 1.
                            ExcelApi.Workbook workbook = ((ExcelApi._Application)(ExcelAddin.ThisAddin.Application)).Workbooks[j + 1];
                            if (((ExcelApi._Workbook)workbook).Name == fn) // 找到
                            {
                                // 不保存
                                ((ExcelApi._Workbook)workbook).Close(false);
                                workbook = null;
                                // 垃圾回收
                                System.GC.Collect();
                                break;
                            }
                        }
		
                    }
                    catch (Exception ex)
                    {
                        LogManager.GetCurrentClassLogger().Error("CloseMacro Error, FileName:" + fn + "\r\n" + ex);
                    }
                }
		
	        }
            catch(Exception e)
            {
                LogManager.GetCurrentClassLogger().Error("CloseMacro Error" + e);
            }
        }

        /// <summary>
        /// Tries three sources in turn, each only if the earlier ones found nothing: open workbook
        /// names, the file names of VBA projects in the VBE, then AddIns2 entries named filename
        /// that are open. Each step swallows its own exceptions, so a source that cannot be read
        /// counts as not found and the result stays false.
        /// </summary>
        public static bool IsMacroOpened(string filename)
        {
            bool opened = false;
            try
            {
                foreach (ExcelApi.Workbook wb in ((ExcelApi._Application)(ExcelAddin.ThisAddin.Application)).Workbooks)
                {
                    if (((ExcelApi._Workbook)wb).Name == filename)
                    {
                        opened = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            try
            {
                if (!opened)
                {

                    foreach (NetOffice.VBIDEApi.VBProject project in ((NetOffice.VBIDEApi._VBProjects_Old)((ExcelApi._Application)(ExcelAddin.ThisAddin.Application)).VBE.VBProjects))
                    {
                        try
                        {
                            // Compares only the file-name part of the project's path. Projects
                            // whose FileName cannot be read are skipped.
                            FileInfo info = new FileInfo(project.FileName);
                            if (info.Name == filename)
                            {
                                opened = true;
                                break;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            try
            {
                if (!opened)
                {

                    foreach (ExcelApi.AddIn ai in ((ExcelApi._Application)(ExcelAddin.ThisAddin.Application)).AddIns2)
                    {
                        try
                        {
                            if (ai.Name == filename && ai.IsOpen)
                            {
                                opened = true;
                                break;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return opened;
        }


    }
}
