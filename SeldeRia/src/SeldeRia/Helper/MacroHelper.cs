/*
 * Runs VBA macros in an add-in macro workbook through Excel's Application.Run to read and set
 * pivot field item visibility, and to check that those macros can run at all. Each call builds the
 * "'path'!MacroName" reference from GetMacroFilePath. Two-column array results from the macros are
 * turned into jagged arrays by Convert2DArray, and the Get methods reduce them to string pairs. A
 * null result becomes false for the Set methods and an empty array for the Get methods.
 */
using static SeldeRia.ExcelAddin;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using Talsarix.Core;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using SeldeRia.Module;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WordAddInBase.Util;
using ExcelApi = NetOffice.ExcelApi;

namespace SeldeRia.Helper
{
    class MacroHelper
    {
        public static bool SetPivotItemsVisible(ExcelApi.PivotField pivotField, string[] str)
        {
            // An empty item list succeeds at once, without running the macro.
            if (str.Length == 0)
            {
                return true;
            }
            List<string> send = new List<string>(str);
            // A null is put in front, so the array the macro receives has the item names starting
            // at its second element.
            send.Insert(0, null);
            object ret = ExcelAddin.ThisAddin.Application.Run(GetMacroFilePath() + "!SetPivotItemsVisible", pivotField, send.ToArray());
            if (ret == null)
            {
                return false;
            }
            Boolean val = false;
            // The macro's result counts as success only if its text parses as a Boolean true;
            // anything else, such as "1", leaves val false.
            Boolean.TryParse(ret.ToString(), out val);
            return val;
        }
        public static bool SetPivotItemsHidden(ExcelApi.PivotField pivotField, string[] str)
        {
            if (str.Length == 0)
            {
                return true;
            }
            List<string> send = new List<string>(str);
            send.Insert(0, null);
            object ret = ExcelAddin.ThisAddin.Application.Run(GetMacroFilePath() + "!SetPivotItemsHidden", pivotField, send.ToArray());
            if (ret == null)
            {
                return false;
            }
            Boolean val = false;
            Boolean.TryParse(ret.ToString(), out val);
            return val;
        }
        /// <summary>
        /// 获取每一层前1000条数据的可见
        /// </summary>
        /// <param name="pivotField"></param>
        /// <returns></returns>
        public static string[][] GetPivotItemsVisible(ExcelApi.PivotField pivotField)
        {
            // The macro returns the visible items, limited per level as the summary says; a null
            // result becomes an empty array.
            object ret = ExcelAddin.ThisAddin.Application.Run(GetMacroFilePath() + "!GetPivotItemsVisible", pivotField);
            if (ret == null)
            {
                return new string[0][];
            }

            object[][] outVal = Convert2DArray((Array)ret);
            // Rows that Convert2DArray left null, where the dimension or the item was missing, are
            // dropped. Each remaining row becomes [dimension unique name, item unique name].
            return outVal.Where(t => t != null).Select(t => new string[] { t[0].ToString(), t[1].ToString() }).ToArray();
        }

        /// <summary>
        /// 获取所有隐藏的数据 数据大概要2w多
        /// </summary>
        /// <param name="pivotField"></param>
        /// <returns></returns>
        public static string[][] GetAllPivotItemsHidden(ExcelApi.PivotField pivotField)
        {
            object ret = ExcelAddin.ThisAddin.Application.Run(GetMacroFilePath() + "!GetAllPivotItemsHidden", pivotField);
            if (ret == null)
            {
                return new string[0][];
            }

            object[][] outVal = Convert2DArray((Array)ret);
            return outVal.Where(t => t != null).Select(t => new string[] { t[0].ToString(), t[1].ToString() }).ToArray();
        }

        /// <summary>
        /// 获取所有可见的数据，不分页
        /// </summary>
        /// <param name="pivotField"></param>
        /// <returns></returns>
        public static string[][] GetAllPivotItemsVisible(ExcelApi.PivotField pivotField)
        {
            object ret = ExcelAddin.ThisAddin.Application.Run(GetMacroFilePath() + "!GetAllPivotItemsVisible", pivotField);
            if (ret == null)
            {
                return new string[0][];
            }

            object[][] outVal = Convert2DArray((Array)ret);
            return outVal.Where(t => t != null).Select(t => new string[] { t[0].ToString(), t[1].ToString() }).ToArray();
        }

        /// <summary>
        /// 获取每一层前1000条隐藏的数据
        /// </summary>
        /// <param name="pivotField"></param>
        /// <returns></returns>
        public static string[][] GetPivotItemsHidden(ExcelApi.PivotField pivotField)
        {
            object ret = ExcelAddin.ThisAddin.Application.Run(GetMacroFilePath() + "!GetPivotItemsHidden", pivotField);
            if (ret == null)
            {
                return new string[0][];
            }

            object[][] outVal = Convert2DArray((Array)ret);
            return outVal.Where(t => t != null).Select(t => new string[] { t[0].ToString(), t[1].ToString() }).ToArray();
        }


        /// <summary>
        /// 测试宏是否可以成功运行到excel中
        /// </summary>
        /// <returns></returns>
        public static Boolean CanRunMacro()
        {
            try
            {
                // The result must be exactly the text "True". Any other value, a null result, or
                // any exception from Run, for example when the macro or its workbook is not open,
                // gives false.
                object ret = ExcelAddin.ThisAddin.Application.Run(GetMacroFilePath() + "!Test");
                if (ret != null && ret.ToString() == "True")
                    return true;
                return false;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Turns an Excel two-dimensional array into rows of [column 1, column 2]. The row bounds
        /// are read from the array, but the columns are always read at indexes 1 and 2. For
        /// example, bounds 1..3 give three rows, and a row with either value null is left null.
        /// </summary>
        private static Object[][] Convert2DArray(Array arr)
        {
            int lowerBound = arr.GetLowerBound(0);
            object[][] values = new object[arr.GetUpperBound(0) - lowerBound + 1][];
            for (int r = 0; r < values.Length; r++)
            {
                Object dim = arr.GetValue(r + lowerBound, 1);
                Object item = arr.GetValue(r + lowerBound, 2);
                if (dim != null && item != null)
                {
                    values[r] = new object[2];
                    values[r][0] = dim; //维度的uniquename
                    values[r][1] = item; //值的uniquename
                }
            }

            return values;
        }

        public static string GetMacroFilePath()
        {
            // Used as a quoted workbook name when no open workbook matches the name below.
            string path = "'SpreadsheetReportExcelAddIn.XLSB'";
            foreach (ExcelApi.Workbook wb in ExcelAddin.ThisAddin.Application.Workbooks)
            {
                // The name is compared case-insensitively; if more than one open workbook matches,
                // the last one wins. Its full path replaces the bare name.
                if (wb.Name.ToLower() == "spreadsheetreportexceladdin.xlsb")
                {
                    path = "'" + wb.FullName + "'";
                }
            }
            // The surrounding single quotes are removed only for the File.Exists check; the quoted
            // form is what gets returned.
            String tmp = path.StartsWith("'") && path.EndsWith("'") ? path.Substring(1, path.Length - 2) : path;

            // If the file does not exist, "" is returned, and callers then pass just "!MacroName"
            // to Application.Run.
            if (File.Exists(tmp))
            {
                return path;
            }
            return "";
        }
    }
}
