using System;

namespace Talsarix.WebClient
{
    /// <summary>
    /// 组件类型
    /// </summary>
    public enum ComponentType
    {
        /// <summary>
        /// Values are explicit numbers, so reordering members does not change what a stored number
        /// means.
        /// </summary>
        COMBOBOX = 0,
        DROPDOWNTREE= 1,
        DATETIMEPICK = 2,
        REPORTDATEPICK = 3,
        FREQDATEPICK = 4,
        TEXTINPUT = 5,
        OLAPMEMBERPARAM = 6,
        OLAPMEMBERDIALOG = 7,
        LISTDIALOG = 8,
        LISTPANEL = 9,
        TREEDIALOG = 10,
        MULTICALENDAR = 11,
        OTHER = 12,
        // Names the add-in uses, numbered on from the last one above.
        DATE, DATE_INTERVAL
    }

    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DBType
    {
        /// <summary>
        /// DEFAULT must stay 18. The other database kinds keep their numbers 0 to 17.
        /// </summary>
        DB2 = 0,
        DB2_V9 = 1,
        DB2_400 = 2,
        INFORMIX = 3,
        MYSQL = 4,
        MSSQL= 5,
        ORACLE= 6,
        ORACLE_OCI = 7,
        SYBASE = 8,
        TERADATA= 9,
        TERADATA_V12 = 10,
        EXCEL = 11,
        ODBC = 12,
        ACCESS = 13,
        HSQL = 14,
        POSTGRESQL = 15,
        GREENPLUM = 16,
        KINGBASE = 17,
        /// <summary>
        /// 默认JDBC数据源
        /// </summary>
        DEFAULT = 18
    }

    /// <summary>
    /// 表达式类型
    /// </summary>
    public enum ParamExprType
    {
        /// <summary>
        /// Shared by defaultType, rootType and standByType in Parameter.
        /// </summary>
        SQL = 0,
        OBJECT = 1,
        CONSTLIST = 2,
        FUNC = 3,
        MDX = 4,
        MEMBERTREE = 5
    }

    /// <summary>
    /// 参数类型
    /// </summary>
    public enum ParamType
    {
        /// <summary>
        /// OLTP查询用
        /// </summary>
        OLTP= 0,

        /// <summary>
        /// OLAP查询用
        /// </summary>
        OLAP= 1,
        /// <summary>
        /// 页面用参数
        /// </summary>
        PAGE = 2,
        
        /// <summary>
        /// DP参数
        /// </summary>
        DP = 3
    }

    /// <summary>
    /// 下拉树扩展类型
    /// </summary>
    public enum DropDownTreeExtendType
    {
        PARENT_CHILD = 0,
        EXT_STANDARD = 1
    }

    /// <summary>
    /// 数据类型
    /// </summary>
	public enum ValueType
	{
		/// <summary>
		/// UNKNOWN (10) and UNKNOW (11) are distinct values, and both must be kept.
		/// </summary>
		INTEGER = 0,
		DOUBLE = 1,
		LONG = 2,		
		STRING = 3,		
		DATE = 4,
        TIME = 5,
        DATETIME = 6,
        ASCII = 7,
        BINARY = 8,
        SET = 9,
        UNKNOWN = 10,
        UNKNOW = 11,
        // Names the add-in uses, numbered on from the last one above.
        BIGDECIMAL, BIGINT, BOOLEAN,
        Date, DateTime, Int, Number, String, Undefined, decimal_type,
        // The add-in reads one field type answer by these names as well as by those above
        // (FieldHelper.IsNum/IsDate beside ExtensionControl and CellHelper): each is the same type.
        BigDecimal_type = BIGDECIMAL, BigInteger_type = BIGINT, DATE_TIME = DATETIME, date_type = DATE, datetime_type = DATETIME,
        double_type = DOUBLE, integer_type = INTEGER, string_type = STRING
    }

    /// <summary>
    /// 查询参数
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// The enum fields are nullable, so an absent value stays null instead of reading as member
        /// 0, such as COMBOBOX, SQL or OLTP.
        /// </summary>
        public string alias;
        public bool checkDescendents;
        public string checkedInStandby;
        public string componentDefine;

        public ComponentType? componentType;
        public object dataSource;
        public ParamExprType? defaultType;
        public string defaultValue;
        public string desc;
        public bool display;

        public string displayValue;
        public object extension;
        public string id;
        public bool manual;

        public bool multSelect;
        public string name;
        public ParamType? paramType;

        public ParamValue paramValue;
        public ParamExprType? rootType;
        public string rootValue;

        public ParamExprType? standByType;
        public string standByValue;

        public DropDownTreeExtendType? treeExtType;
        public object type;

        public String value;


        /// <summary>
        /// Equality uses name alone. Two parameters with the same name but different values collide
        /// in sets and dictionaries. Two null names count as equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;
            Parameter param = obj as Parameter;
            if (param == null)
                return false;
            return this.name == param.name;
        }

        public override int GetHashCode()
        {
            // This matches Equals: only name is hashed, and a null name hashes to 0.
            return name == null ? 0 : name.GetHashCode();
        }
    }

    /// <summary>
    /// 参数值
    /// </summary>
    public class ParamValue
    {
        /// <summary>
        /// dBType and valueType are nullable for the same reason as in Parameter.
        /// </summary>
        public DBType? dBType;
        public object value;
        //objectValue / stringList / rowsetList / stringValue / rowsetValue 根据具体参数类型不同而不同
        public ValueType? valueType;
    }
}
