/*
 * Tracks Excel state per workbook. WorkBookData wraps one Workbook and keeps a WorkSheetData for
 * each worksheet, along with write-back and restricted-rule settings that it reads from and writes
 * to XML. WorkBookManager keeps the list of WorkBookData and finds or creates the entry for a
 * Workbook. During that lookup it drops entries whose workbook no longer responds. WorkSheetData
 * holds the per-sheet collections, all created empty.
 */
using SeldeRia.ECharts;
using SeldeRia.ExcelCharts;
using SeldeRia.Fill;
using System;
using System.Collections.Generic;
using System.Xml;
using NetOffice;
using NetOffice.ExcelApi;
using NetOffice.OfficeApi;
using SeldeRia.Helper;
using SeldeRia.RestrictedRule;
using NLog;
using SeldeRia.TransferValue;

namespace SeldeRia.Module
{
    public partial class WorkBookData
    {
        /// <summary>
        /// Created on the first read of Log rather than when the type loads.
        /// </summary>
        private static NLog.Logger _logger = null;
        public static NLog.Logger Log
        {
            get
            {
                if (_logger == null)
                {
                    _logger = NLog.LogManager.GetCurrentClassLogger();
                }
                return _logger;
            }
        }

        /// <summary>
        /// Subscribes to the workbook's dispose and new-sheet events and builds sheet data for the
        /// worksheets present now. Sheets added later are picked up by Workbook_NewSheetEvent. The
        /// rule list starts empty, ready for LoadRestrictedRules to fill.
        /// </summary>
        public WorkBookData(Workbook workbook)
        {
            this.Workbook = workbook;
            // WorkBookManager.GetWorkbookData detaches this same handler before it disposes a
            // workbook that no longer responds.
            this.Workbook.OnDispose += WindowHelper.Cancel_OnDispose;
            this.Workbook.NewSheetEvent += Workbook_NewSheetEvent;
            this.SheetDatas = new List<WorkSheetData>();
            // Sheets may include chart sheets, so "as Worksheet" can give null; those sheets
            // are skipped.
            foreach (var worksheet in this.Workbook.Sheets)
            {
                if (!(worksheet is Worksheet))
                    continue;
                this.SheetDatas.Add(new WorkSheetData(worksheet as Worksheet));
            }
            StopAfterMatching = false;
            RestrictedRules = new List<RestrictedRule.RestrictedRule>();
        }

        public Workbook Workbook { get; set; }

        public List<WorkSheetData> SheetDatas { get; set; }

        /// <summary>
        /// 一旦匹配了任何限制规则就停止检验其它规则
        /// </summary>
        public bool StopAfterMatching { get; set; }

        public List<RestrictedRule.RestrictedRule> RestrictedRules { get; set; }

        /// <summary>
        /// Starts false. Load can only set it to true, and ToXml writes or removes the attribute
        /// according to its value.
        /// </summary>
        public bool WriteBacksAllowBatchImport { get; set; }


        /// <summary>
        /// Keeps SheetDatas in step with sheets added after construction. Sheets that are not
        /// worksheets are ignored, as in the constructor.
        /// </summary>
        public void Workbook_NewSheetEvent(COMObject Sh)
        {
            if (!(Sh as Worksheet is Worksheet))
                return;
            this.SheetDatas.Add(new WorkSheetData(Sh as Worksheet));
        }

        /// <summary>
        /// Only the exact attribute value "true" sets the flag. Each WriteBack child is parsed and
        /// attached to the sheet data named by its sheet attribute. When GetSheetData yields null,
        /// the element is skipped without notice.
        /// </summary>
        public void Load(XmlElement xml)
        {
            if (xml.GetAttribute("allowBatchImport") == "true")
            {
                this.WriteBacksAllowBatchImport = true;
            }
            foreach (XmlNode node in xml.SelectNodes("WriteBack"))
            {
                XmlElement writeBackXml = node as XmlElement;
                if (writeBackXml == null)
                    continue;
                var sheetname = writeBackXml.GetAttribute("sheet");
                WorkSheetData sheetData = this.GetSheetData(sheetname);
                if (sheetData != null)
                {
                    WriteBack writeBack = new WriteBack();
                    writeBack.FromXml(writeBackXml);
                    sheetData.WriteBacks.Add(writeBack);
                }
            }
        }

        /// <summary>
        /// 根据配置文件加载规则信息，添加到程序内存中，并未写入到每个sheet中
        /// </summary>
        /// <param name="xml"></param>
        public void LoadRestrictedRules(XmlElement xml)
        {
            // A null element leaves StopAfterMatching and RestrictedRules as they were.
            if (xml == null)
            {
                return;
            }
            // Boolean.Parse throws FormatException when the attribute is missing or is not
            // true/false (case is ignored), so no rule from this element is loaded.
            StopAfterMatching = Boolean.Parse(xml.GetAttribute("stopAfterMatching"));
            foreach (XmlNode node in xml.SelectNodes("RestrictedRule"))
            {
                XmlElement writeBackXml = node as XmlElement;
                if (writeBackXml == null)
                    continue;
                RestrictedRule.RestrictedRule restrictedRule = new RestrictedRule.RestrictedRule();
                restrictedRule.FromXml(writeBackXml);
                // Rules are appended, so loading the same XML twice duplicates them.
                this.RestrictedRules.Add(restrictedRule);
            }
        }

        /// <summary>
        /// 仅把批量导入规则写入xml
        /// </summary>
        /// <param name="WriteBacksXml"></param>
        /// <param name="Wb"></param>
        public void ToXml(XmlElement WriteBacksXml, Workbook Wb)
        {
            if (this.WriteBacksAllowBatchImport)
            {
                WriteBacksXml.SetAttribute("allowBatchImport", "true");
            }
            else
            {
                WriteBacksXml.RemoveAttribute("allowBatchImport");
            }
            // Walks the given workbook's worksheets rather than SheetDatas. Each sheet's
            // WriteBacks become WriteBack children tagged with the sheet name, in the shape that
            // Load reads back.
            foreach (Worksheet sheet in Wb.Worksheets)
            {
                String sheetname = sheet.Name;
                WorkSheetData sheetData = this.GetSheetData(sheet);
                foreach (WriteBack writeBack in sheetData.WriteBacks)
                {
                    // The element is appended before its attributes are set; writeBack.ToXml then
                    // fills in the rest.
                    XmlElement xml = WriteBacksXml.OwnerDocument.CreateElement("WriteBack");
                    WriteBacksXml.AppendChild(xml);
                    xml.SetAttribute("sheet", sheetname);
                    writeBack.ToXml(xml);
                }
            }
        }

        public void RestrictedRuleToXml(XmlElement RestrictedRuleXml)
        {
            // Writes lowercase "true" or "false", which Boolean.Parse in LoadRestrictedRules reads
            // back. Each rule is then handed the same parent element to write into.
            RestrictedRuleXml.SetAttribute("stopAfterMatching", this.StopAfterMatching.ToString().ToLower());
            foreach (RestrictedRule.RestrictedRule rule in this.RestrictedRules)
            {
                rule.ToXml(RestrictedRuleXml);
            }
        }
    }
    /// <summary>
    /// 管理所有工作簿对应的WorkBookData
    /// </summary>
    public class WorkBookManager
    {
        private static NLog.Logger _logger = null;
        public static NLog.Logger Log
        {
            get
            {
                if (_logger == null)
                {
                    _logger = NLog.LogManager.GetCurrentClassLogger();
                }
                return _logger;
            }
        }

        /// <summary>
        /// Entries are appended by Load and GetWorkbookData and removed only inside
        /// GetWorkbookData.
        /// </summary>
        public List<WorkBookData> _list = new List<WorkBookData>(); //工作簿数据列表

        //把workbook工作簿添加到_list集合中，并从xml中加载回写信息
        public void Load(Workbook wb, XmlElement xml)
        {
            // Appends without checking for an existing entry. A workbook that is already tracked
            // gets a second entry, and GetWorkbookData then returns the later one.
            WorkBookData workBookData = new WorkBookData(wb);//创建某工作簿数据
            _list.Add(workBookData); //加入到工作簿列表
            workBookData.Load(xml);
        }

        //加载workbook工作簿对应的规则,规则存储在xml中
        public void LoadRestrictedRules(Workbook wb, XmlElement xml)
        {
            // GetWorkbookData creates the entry if none exists, so rules can load even when Load
            // was not called first for this workbook.
            WorkBookData workBookData = this.GetWorkbookData(wb);
            workBookData.LoadRestrictedRules(xml);
        }

        /// <summary>
        /// One pass finds the entry whose Workbook equals wb, keeping the last match if there are
        /// several. The same pass collects entries whose Name read throws and treats those
        /// workbooks as gone. Those stale entries are then disposed and removed. If nothing
        /// matched, a new WorkBookData is created and appended.
        /// </summary>
        public WorkBookData GetWorkbookData(Workbook wb)
        {
            List<WorkBookData> nolist = new List<WorkBookData>();
            WorkBookData item = null;
            foreach (WorkBookData info in _list)
            {
                try
                {
                    // Reading Name only tests whether the workbook still responds; the value
                    // itself is unused.
                    string newName = info.Workbook.Name;
                }
                catch (Exception)
                {
                    nolist.Add(info);
                }

                if (info.Workbook == wb)
                    item = info;
            }
            // Stale entries are removed after the scan because changing _list inside its foreach
            // would throw InvalidOperationException.
            foreach (WorkBookData item2 in nolist)
            {
                // Detaching the handler first keeps the Dispose call below from running it for
                // this workbook.
                item2.Workbook.OnDispose -= WindowHelper.Cancel_OnDispose;
                try
                {
                    item2.Workbook.Dispose(); //保证几个事件触发，包括关闭删除xml文件，再删除列表项。否则在没删完nolist中的Dispose()，销毁了xml文件无法删除。
                }
                catch (Exception ex)
                {
                    Log.Error<Exception>(ex);
                }
                _list.Remove(item2);
            }
            if (item == null) //没找到时创建，确保存在
            {
                item = new WorkBookData(wb);
                _list.Add(item);
            }
            return item;
        }

        /// <summary>
        /// Resolves the workbook through sheet.Parent, so an entry for that workbook is created if
        /// none is tracked yet.
        /// </summary>
        public WorkBookData GetWorkbookData(Worksheet sheet)
        {
            object obj = sheet.Parent;
            return this.GetWorkbookData(obj as Workbook);
        }

        /// <summary>
        /// 根据WorkSheet工作簿对象得到相关数据 SheetData
        /// </summary>
        /// <param name="sheet">WorkSheet工作簿对象</param>
        /// <returns></returns>
        public WorkSheetData GetSheetData(Worksheet sheet)
        {
            // May create the workbook entry as a side effect; the per-sheet lookup is left to
            // WorkBookData.GetSheetData.
            WorkBookData workBookData = this.GetWorkbookData(sheet);
            return workBookData.GetSheetData(sheet);
        }
    }


    /// <summary>
    /// Per-worksheet container. The constructor creates every collection empty, so callers can add
    /// to them directly. SheetName is copied once at construction and does not follow a later
    /// rename.
    /// </summary>
    public class WorkSheetData
    {
        public string SheetName { get; set; }

        public Worksheet Sheet { get; set; }

        public List<WriteBack> WriteBacks { get; set; }

        public Dictionary<int, EChartsField> EChartsPictures { get; set; }

        public Dictionary<int, ExcelChart> ExcelCharts { get; set; }

        public Dictionary<int, Controls.ControlField> ControlsPicture { get; set; }

        public Dictionary<int, TransferValueField> TransferValue { get; set; }

        public Dictionary<int, Controls.URLField> URLPictures { get; set; }
        
        public Dictionary<string, PivotTableInfo> PivotTables { get; set; }

        public WorkSheetData(Worksheet sheet)
        {
            this.Sheet = sheet;
            this.SheetName = sheet.Name;
            this.WriteBacks = new List<WriteBack>();
            this.EChartsPictures = new Dictionary<int, EChartsField>();
            this.ExcelCharts = new Dictionary<int, ExcelChart>();
            this.ControlsPicture = new Dictionary<int, Controls.ControlField>();
            this.TransferValue = new Dictionary<int, TransferValueField>();
            this.URLPictures = new Dictionary<int, Controls.URLField>();
            this.PivotTables = new Dictionary<string, PivotTableInfo>();
        }
    }
}
