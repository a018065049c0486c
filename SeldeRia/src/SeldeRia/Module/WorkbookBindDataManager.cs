/*
 * Keeps one WorkbookBindData per Workbook in a private list. Find(Workbook) first drops entries
 * whose workbook no longer answers, then returns the matching entry or appends a new one with the
 * dispose handler attached. Find(string) and Remove look entries up by ReportId and detach the
 * handler before removing one. Only Find(Workbook) takes a lock.
 */
using NetOffice.ExcelApi;
using SeldeRia.Helper;
using System;
using System.Collections.Generic;

namespace SeldeRia.Module
{
    /// <summary>
    /// 报表和工作簿一一对应，一个工作簿由一个绑定信息对象WorkbookBindData进行描述（包含报表ID、参数布局等）
    /// </summary>
    public class WorkbookBindDataManager
    {
        private List<WorkbookBindData> _dataList = new List<WorkbookBindData>();

        /// <summary>
        /// 绑定当前Excel的PropertyWindow面板需要的Workbook
        /// </summary>
        /// <param name="Wb">当前EXCEL对象</param>
        /// <returns>WorkbookBindData：EXCEL的报表信息</returns>
        public WorkbookBindData Find(Workbook Wb)
        {
            //为了防止进程冲突，加锁   
            lock (this)
            {
                //当前EXCEL对象为空，返回WorkbookBindData的实例
                if (Wb == null)
                    return new WorkbookBindData();

                // Declared outside the loops because i is reused after the search: it is either
                // the matching index or Count. For example, with three entries and no match, i
                // ends at 3, the new entry is added at index 3, and _dataList[3] is returned.
                int i;
                //遍历绑定信息WorkbookBindData
                for (i = _dataList.Count - 1; i >= 0; i--)
                {
                    try
                    {
                        //获取Workbook的Application
                        Application app = ((_Workbook)_dataList[i].Wb).Application;
                        // Reading Application is the liveness test, since it throws for a workbook
                        // that has gone away. The wrapper obtained is disposed at once so the test
                        // does not hold it.
                        app.Dispose();
                    }
                    catch (Exception)
                    {
                        //SEMA-50818   1.先Cancel_OnDispose，2.从datalist中移除
                        _dataList[i].Wb.OnDispose -= WindowHelper.Cancel_OnDispose;
                        _dataList.RemoveAt(i);
                    }
                }

                //把当前打开的Excel与绑定集合中的Excel进行比对
                for (i = 0; i < _dataList.Count; i++)
                {
                    //当绑定集合有相同的Excel时跳出
                    if (_dataList[i].Wb == Wb)
                        break;
                }
                //绑定集合中没有当前Excel
                if (i == _dataList.Count)
                {
                    //实例化WorkbookBindData
                    WorkbookBindData info = new WorkbookBindData();
                    //给WorkbookBindData赋值
                    info.Wb = Wb;
                    //加入Excel中关闭的事件
                    Wb.OnDispose += WindowHelper.Cancel_OnDispose;
                    //绑定集合增加一个WorkbookBindData对象
                    _dataList.Add(info);
                }
                return _dataList[i];
            }
        }

        /// <summary>
        /// Scans from the end and returns the most recently added live workbook with this ReportId,
        /// or null if there is none. Entries whose Wb access throws are removed along the way.
        /// </summary>
        public Workbook Find(string reportId)
        {
            int i;
            for (i = _dataList.Count - 1; i >= 0; i--)
            {
                try
                {
                    // Reading Application doubles as the liveness test. A null Application skips
                    // the entry but leaves it in the list.
                    if (_dataList[i].ReportId == reportId && _dataList[i].Wb.Application != null)
                        return _dataList[i].Wb;
                }
                catch (Exception)
                {
                    _dataList[i].Wb.OnDispose -= WindowHelper.Cancel_OnDispose;
                    _dataList.RemoveAt(i);
                }
            }
            return null;
        }

        /// <summary>
        /// Removes every entry with the given ReportId and detaches the dispose handler first. If
        /// detaching throws, RemoveAt is skipped and that entry stays.
        /// </summary>
        internal void Remove(string reportId)
        {
            for (int i = _dataList.Count - 1; i >= 0; i--)
            {
                if (_dataList[i].ReportId == reportId)
                {
                    try
                    {
                        _dataList[i].Wb.OnDispose -= WindowHelper.Cancel_OnDispose;
                        _dataList.RemoveAt(i);
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
