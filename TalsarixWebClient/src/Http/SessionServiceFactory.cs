/*
 * Maps a catalog element type to a new session service bound to the given connection. The type can
 * be passed as the enum value or as its name; the string overload parses the name and then calls
 * the enum overload.
 */
using System;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 报表Session工厂
    /// </summary>
    public static class SessionServiceFactory
    {
        /// <summary>
        /// 创建需要的Session
        /// </summary>
        /// <param name="type"></param>
        /// <param name="webConnect"></param>
        /// <returns></returns>
        public static SessionService BuildService(CatalogElementType type, WebConnect webConnect)
        {          
            switch (type)
            {
                // The ClientReportService built here has no client id until OpenSession opens the
                // query.
                case CatalogElementType.SIMPLE_REPORT:
                    return new ClientReportService(webConnect);
                case CatalogElementType.OLAP_REPORT:
                    return new OlapQueryService(webConnect);
                // Both dashboard kinds share one service.
                case CatalogElementType.DashboardMap:
                case CatalogElementType.Dashboard:
                    return new DashboardService(webConnect);
                case CatalogElementType.METRIC_REPORT:
                case CatalogElementType.FREE_REPORT:
                    return new ManageReportService(webConnect);
                case CatalogElementType.SPREADSHEET_REPORT:
                    return new SpreadSheetReportModuleService(webConnect);
                case CatalogElementType.COMBINED_QUERY:
                    return new CombinedQueryService(webConnect);
                case CatalogElementType.INSIGHT:
                    return new InsightService(webConnect);
            }
            // Any other enum value gets null, so callers must check the result.
            return null;
        }

        /// <summary>
        /// 创建需要的Session
        /// </summary>
        /// <param name="type"> 文档类型(CatalogElementType枚举类的名称)</param>
        /// <param name="webConnect"></param>
        /// <returns></returns>
        public static SessionService BuildService(string type, WebConnect webConnect)
        {
            // Enum.Parse is case-sensitive here: "OLAP_REPORT" yields an OlapQueryService, while
            // "olap_report" throws ArgumentException.
            return BuildService((CatalogElementType)Enum.Parse(typeof(CatalogElementType), type), webConnect);
        }
    }
}
