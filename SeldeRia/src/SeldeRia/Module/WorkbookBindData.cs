/*
 * Holds a workbook's report binding state as public fields with no logic. WorkbookBindDataManager
 * creates one instance per Workbook and sets Wb, and other code fills in the remaining fields.
 */
using System.Collections.Generic;
using System.Data;
using NetOffice;
using NetOffice.ExcelApi;
using SeldeRia.Helper;
using SeldeRia.RestrictedRule;

namespace SeldeRia.Module
{
    public class WorkbookBindData
    {
        public Workbook Wb;

        public string DesignReportId;

        /// <summary>
        /// Starts at int.MaxValue rather than 0 and keeps that value until a real page count is
        /// assigned.
        /// </summary>
        public int TotalPage = int.MaxValue;

        /// <summary>
        /// Each dictionary is created inline, so every new instance starts with empty, non-null
        /// collections.
        /// </summary>
        public Dictionary<string, Talsarix.WebClient.Http.ICatalogElement> wrongSplitFieldId = new Dictionary<string, Talsarix.WebClient.Http.ICatalogElement>();

        public Dictionary<string, DatasetField> cellNameID = new Dictionary<string, DatasetField>();

        public Dictionary<string, bool> WebSheetHidden = new Dictionary<string, bool>();

        public Dictionary<string, ParamDefine> ParamDefines = new Dictionary<string, ParamDefine>();

        public Dictionary<string, SelfQuery> SelfQuerys = new Dictionary<string, SelfQuery>();

        public Dictionary<string, SelfQueryOperationLog> SelfQueryOperationLogs = new Dictionary<string, SelfQueryOperationLog>();

        public Dictionary<string, List<DatasetField>> AugmentedDatasetField = new Dictionary<string, List<DatasetField>>();

        /// <summary>
        /// 参数的状态 true已保存 false未保存
        /// </summary>
        public bool Saved;

        /// <summary>
        /// true: 分析模式 false：报表模式
        /// </summary>
        public bool isExcelAnalysis;

        /// <summary>
        /// firstExecution starts true, while Saved, isExcelAnalysis and the other bool fields start
        /// false.
        /// </summary>
        public bool firstExecution = true;

        /// <summary>
        /// 是否执行过过滤区按钮 SEMA-41670
        /// </summary>
        public bool SyncExecParamsInfoToDefault;

        /// <summary>
        /// 默认参数状态
        /// </summary>
        public bool IsExecParamsInfoUpdated;

        /// <summary>
        /// 初始化的参数
        /// </summary>
        public string DefaultParamsInfo;

        /// <summary>
        /// 刷新的参数
        /// </summary>
        public string ExecParamsInfo;

        public string ReportId;

        /// <summary>
        /// 过滤区布局信息
        /// </summary>
        public string ParamLayout;

        /// <summary>
        /// 报表类型
        /// </summary>
        public ReportType ReportType;

        public int PageId;

        public string noPurviewDataSet;

        /// <summary>
        /// 结果集为空点击下载导出excel
        /// </summary>
        public byte[] execExcelFileByte;

        /// <summary>
        /// 自助报表标识
        /// </summary>
        public string IsSelfQueryReport = "";

        /// <summary>
        /// 内存中生成的规则实体，在准备参数区数据时生成，布局修改后应置为null或从加载规则的xml生成
        /// </summary>
        public RestrictedRule.RestrictedRule tempRestrictedRule;

        /// <summary>
        /// Unlike the dictionaries, this DataSet stays null until assigned.
        /// </summary>
        public DataSet SelfQueryFolder;

        /// <summary>
        /// （自助数据集）0：全部；1：个人；2：公共 默认值0
        /// </summary>
        public int DatasetTypeIndex = 0;
    }
}
