/*
 * Declares plain field-only classes that describe a client report view: its report bean, report
 * fields, charts, chart data and value formats. These classes have no behaviour of their own.
 * CatalogElements is the exception: when the type is first used, it reads an embedded UTF-8 text
 * resource into a key-to-name map. GetTypeName then looks up display names in that map by string
 * or by CatalogElementType member name.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Text;

namespace Talsarix.WebClient
{
	public class DataFormat
	{
		public string dateFormat;
		/// <summary>
		/// The @ prefix lets the C# keyword serve as a field name; the field itself is called
		/// decimal.
		/// </summary>
		public int @decimal;

		public bool forceDecimal;

		public string prefix;
		public double scale;

		public string suffix;

		public string timeFormat;
		public Nullable<ValueType> type;

		public object viewType;
	}

	public class ChartData
	{
		public string @alias;

		public DataFormat dataFormat;

		public string id;
	}

	public class BaseChartData
	{
		public int columnsCount;

		public object[] data;

		public ChartData[] fields;

		public object[] paramsData;

		public int rowsCount;
	}

	public class IChartBO
	{
		public BaseChartData chartData;

		public ChartDefine chartDefine;

		public string clientId;

		public object pageThemeChartOptions;
	}

	public class ChartDefine
	{
		public string chartDefine;

		public string chartType;

		public string externalDefine;

		public string id;

		public string resId;
	}

	public static class CatalogElements
	{
		/// <summary>
		/// This map is filled only by the static constructor and is keyed case-sensitively by
		/// uppercase identifiers.
		/// </summary>
		public static Dictionary<string, string> _dict = new Dictionary<string,string>();

		static CatalogElements()
		{
			// If the resource is missing, stream is null and the StreamReader constructor throws.
			// The catch then leaves the map empty.
			using (var stream = typeof(CatalogElements).Assembly.GetManifestResourceStream("Talsarix.WebClient.CatalogElementTypes.txt"))
			{
				try
				{
					using (var sr = new System.IO.StreamReader(stream,Encoding.UTF8))
					{
						// A line such as REPORT_VIEW : "Report View" gives the key REPORT_VIEW and
						// the value Report View. The value pattern is greedy, so it runs to the
						// last quote on the line. Lines that do not match are ignored.
						var r = new System.Text.RegularExpressions.Regex("(?<k>[A-Z_]+)\\s*:\\s*\"(?<v>.+)\"");
						string line = null;
						while ((line = sr.ReadLine()) != null)
						{
							var m = r.Match(line);
							if (m.Success)
							{
								var key = m.Groups["k"].Value;
								var val = m.Groups["v"].Value;

								// When a key appears more than once, the last line read wins.
								if (_dict.ContainsKey(key))
									_dict[key] = val;
								else
									_dict.Add(key, val);
							}
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}

		public static string GetTypeName(string type)
		{
			string name = string.Empty;
			// On a miss, TryGetValue sets name to null, so an unknown key returns null rather than
			// an empty string. A null argument throws ArgumentNullException.
			_dict.TryGetValue(type, out name);
			return name;
		}

		public static string GetTypeName(CatalogElementType t)
		{
			// The key is the enum member's name. A value with no named member formats as a number,
			// which cannot match any key, so it returns null.
			return GetTypeName(t.ToString());
		}
	}

	public class ReportField
	{
		public Nullable<AggregateMethod> aggregateMethod;

		public string @alias;

		public object businessView;

		public string cacheIdentity;
		/// <summary>
		/// This is a plain string, unlike ChartData.dataFormat, which is a structured DataFormat.
		/// </summary>
		public string dataFormat;

		public Nullable<ValueType> dataType;
		
		public string desc;

		public string format;

		public string id;

		public string name;

		public string refId;

		public string tempId;

		public string transformRule;
	}

	public class ClientReportBean
	{
		public string @alias;

		public Nullable<bool> autoRefresh;

		public string businessViewId;

		public Nullable<CatalogElementType> businessViewType;

		public string clientConfig;

		public string desc;

		public ReportField[] fields;

		public string id;

		public string[] javaQuerySupports;

		public string layout;

		public string name;

		/// <summary>
		/// The @ prefix lets the C# keyword params serve as a field name.
		/// </summary>
		public object[] @params;

		public string reportType;

		public object subtotalSetting;
	}

	public class ClientReportView
	{
		public string[] chartOptions;

		public IChartBO[] charts;

		public string clientId;

		public bool hasValidCustomOrderRule;

		public bool isEnabledCache;

		public string multiHeaders;

		public string orderBys;

		public string paramLayout;

		public bool parameterPanelDisable;

		public string parameterPanelId;

		public ClientReportBean reportBean;
		public int retrieveCountSettingValue;
		public int rowsPerPage;

		public object[] warnings;
	}
}
