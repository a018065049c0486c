/*
 * Deletes files either at once with errors ignored, or after a delay on a new thread that first
 * closes, without saving, any open workbook with the same full path, then deletes the file and
 * marks the active workbook saved.
 */
using NetOffice.ExcelApi;
using static SeldeRia.ExcelAddin;
using System;
using System.Threading;

namespace WordAddInBase.Util
{
    public static class FileUitl
    {
        /// <summary>
        /// 安全删除，如果文件不存在，不删除
        /// </summary>
        /// <param name="file"></param>
        public static void SafeDelete(string file)
        {
            // File.Delete does not throw for a missing file, and other errors, such as a locked
            // file, are swallowed.
            try
            {
                System.IO.File.Delete(file);
            }
            catch (Exception)
            { }

        }
        /// <summary>
        /// time is a delay in milliseconds; the caller returns at once while a new foreground
        /// thread does the work.
        /// </summary>
        public static void SafeDelete(string file, int time)
        {

            //run delete on other thread, avoid blocking on running thread
            new Thread(Delete).Start(new object[] { file, time });

        }

        private static void Delete(object obj)
        {
            try
            {
                // The array must hold the path at index 0 and the delay at index 1, as SafeDelete
                // builds it.
                object[] oriParams = (object[])obj;

                //因为下载的文件，跟当前打开的临时文件保存在同一个目录了，这里执行导出操作后
                //要把原先临时文件先删除，不然就会出现覆盖提示，因为不能对后面执行的操作有影响，所以这里只能先延迟执行
                Thread.Sleep(int.Parse(oriParams[1].ToString()));

                //先关闭已经打开的文档
                for (int i = 1; i <= ThisAddin.Application.Workbooks.Count; i++)
                {
                    // Workbooks is 1-based, and the path must equal FullName exactly, case
                    // included.
                    if(ThisAddin.Application.Workbooks[i].FullName == oriParams[0].ToString())
                        {
                        ThisAddin.Application.Workbooks[i].Close(false);

                        break;
                        }
                     }

                System.IO.File.Delete(oriParams[0].ToString());
                // Any failure here, including the case of no active workbook, is swallowed.
                ThisAddin.ActiveWorkbook.Saved = true;
            }
            catch
            {
                
            }

        }
    }
}
