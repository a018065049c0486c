namespace Talsarix.WebClient
{
    /// <summary>
    /// 资源树节点的类型
    /// </summary>
    public enum TreeProposalTypes
    {
        /// <summary>
        /// 数据连接
        /// </summary>
        DATACONNECTION = 0,
        /// <summary>
        /// ETL
        /// </summary>
        ETL = 1,
        /// <summary>
        /// 业务主题
        /// </summary>
        BUSINESSTHEME = 2,
        /// <summary>
        /// 数据集
        /// </summary>
        DATASET = 3,
        /// <summary>
        /// 数据挖掘
        /// </summary>
        DATAMINING = 4,
        /// <summary>
        /// 分析报告
        /// </summary>
        ANALYSIS = 5,
        /// <summary>
        /// 元数据使用（操作）
        /// </summary>
        DEFAULT_TREENODE = 6,
        /// <summary>
        /// 任务
        /// </summary>
        TASK = 7,
        /// <summary>
        /// 调度
        /// </summary>
        SCHEDULE = 8,
        /// <summary>
        /// ETL自动化
        /// </summary>
        ETL_AUTOMATION = 9,
        /// <summary>
        /// 作业流
        /// </summary>
        JOBFLOW = 10,
        // Names the add-in uses, numbered on from the last one above.
        ANALYSIS_WJ, AUGMENTED_DATASET, BIGDATAVIEW, Bulletin, CATALOG, CHARTMODEL,
        CREDIT, CUBE, CUBE_ALIAS, DATASOURCE, DataSource, EXCELIMPORT,
        EXCELSMART, FOLDER, FOLDER_DATASOURCES, FOLDER_PUBLIC, FREETHEME, FixReport,
        GLOBALRESOURCES, Idea, JOB, LookLike, MODELSH, MYDATASOURCE,
        MYFOLDER, Model, PERSONALDATA, PLATFORM, PREPAREDDATA, PUBLICFOLDER,
        PUBLIC_ANALYSIS, PUBLIC_DATASOURCE, PUBLIC_ETL, Panel, Report, SPGENERATOR,
        Seal, SheetReport, TREE_ANALYSIS, TREE_DATA_CONNECTION, WL, XDATASET
    }
}
