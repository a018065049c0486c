using System.Collections.Generic;

namespace Talsarix.WebClient
{
    /// <summary>
    /// OLAP查询结果 (OlapQueryService.executeQuery). Axis 0 holds the column positions and axis 1
    /// the row positions; cells is a flat row-major array, so the cell at row r and column c is
    /// cells[r * columnSize + c].
    /// </summary>
    public class IResult
    {
        public List<IAxis> axes;
        public ICell[] cells;
        public int columnSize;
        public int rowCount;
        public int rowSize;
        /// <summary>
        /// Filled on the client, one entry per member of a row position.
        /// </summary>
        public LevelInfo[] levelInfos;
    }

    public class IAxis
    {
        public List<IPosition> positions;
    }

    /// <summary>
    /// One position on an axis: the members that together make one row or column head.
    /// </summary>
    public class IPosition
    {
        public List<IMember> members;
    }

    public class ICell
    {
        public object value;
        public string formattedValue;
        public IPosition rowsPosition;
    }

    /// <summary>
    /// 层级信息
    /// </summary>
    public class LevelInfo
    {
        public string name;
        public string alias;
        public string desc;
    }

    /// <summary>
    /// Olap查询实体 (OlapQueryClientService.openOlapReport)
    /// </summary>
    public class OlapQueryBean
    {
        public string clientId;
        public string cubeId;
        public string parameterPanelId;
    }

    /// <summary>
    /// 分析报表数据: cells is flat and row-major like IResult.cells; entries may be null.
    /// </summary>
    public class AnalysisReportData
    {
        public AnalysisReportCell[] cells;
        public int columnSize;
        public int rowCount;
    }

    public class AnalysisReportCell
    {
        public IMember[] rowMembers;
        public IMember[] columnMembers;
        public double doubleValue;
    }

    /// <summary>
    /// 多级表头: one level of a column's header. Columns with the same Id on neighbouring levels
    /// or columns are merged.
    /// </summary>
    public class MultiHead
    {
        public string Id;
        public string Label;
        public string Fieldid;
        public string Fieldlabel;
        public bool Isleaf;
    }
}
