/*
 * Reads typed system parameters from the server through one shared ConfigClientService and caches
 * them in CacheManager.SystemConfigs. Initialize must run first to create the service. Retrieve
 * returns a cached entry, or queries the server and caches the result. RetrieveWithRTQ always
 * queries and overwrites the cached entry. Destory drops the service so that a later Initialize
 * builds a new one, but cached values stay in place.
 */
using Talsarix.WebClient.Http;
using System;
using System.Security.AccessControl;

namespace Talsarix.WebClient.Data
{
    public static class SystemConfigProvider
    {
        public const string SPREAD_SHEET_REPORT_WRITEBACK_TRIM_DEFAULT = "SPREAD_SHEET_REPORT_WRITEBACK_TRIM_DEFAULT";

        public const string SPREAD_SHEET_REPORT_ALLOW_WRITEBACK = "SPREAD_SHEET_REPORT_ALLOW_WRITEBACK";

        public const string USE_SPREADSHEET_REPORT_LEVEL_WATERMARK = "USE_SPREADSHEET_REPORT_LEVEL_WATERMARK";

        public const string SPREADSHEETREPORT_UNSAVEPIVOTTABLEITEM = "SPREADSHEETREPORT_UNSAVEPIVOTTABLEITEM";

        /// <summary>
        /// 电子表格报告发布到服务器的文件格式
        /// </summary>
        public const string SPREAD_SHEET_EXCELADDIN_REPORT_PUBLISH_UPLOADTYPE = "SPREAD_SHEET_EXCELADDIN_REPORT_PUBLISH_UPLOADTYPE";

        public const string SPREAD_SHEET_EXCELADDIN_REPORT_SHOW_SYSTEMDATASET = "SPREAD_SHEET_EXCELADDIN_REPORT_SHOW_SYSTEMDATASET";

        public const string DISABLE_OLD_DATASET_NEW_ENTRY = "DISABLE_OLD_DATASET_NEW_ENTRY";

        public const string SSR_FIELD_USE_DISPLAYVALUE_DEFAULT = "SSR_FIELD_USE_DISPLAYVALUE_DEFAULT";

        public const string IS_HIDDEN_DEFAULT_TREENODE = "IS_HIDDEN_DEFAULT_TREENODE";

        public const string CUSTOM_USE_DISPLAY_VALUE = "CUSTOM_USE_DISPLAY_VALUE";
        /// <summary>
        /// Keeps the existing service when it points at the same server, judged by Equals on
        /// getServerInfo. Otherwise, or when there is no service yet, a new one replaces it while
        /// the lock is held.
        /// </summary>
        public static void Initialize(WebConnect webConnect)
        {
            lock (serviceLock)
            {
                if (service == null || !webConnect.getServerInfo().Equals(service.WebConnect.getServerInfo()))
                {
                    service = new ConfigClientService(webConnect);
                }
            }
        }
        public static SystemConfig<T> Retrieve<T>(string key)
        {
            SystemConfig systemConfig = null;
            if (CacheManager.SystemConfigs.TryGetValue(key, out systemConfig))
            {
                // A cache hit returns without contacting the server. If the entry was cached under
                // a different type argument, the as cast gives null instead of throwing.
                return systemConfig as SystemConfig<T>;
            }
            SystemConfig<T> sysConfig = Query<T>(key);
            CacheManager.SystemConfigs[key] = sysConfig;
            return sysConfig;
        }

        /// <summary>
        /// 根据key从服务器获取系统参数的值，更新缓存中的值并返回服务器的值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public static SystemConfig<T> RetrieveWithRTQ<T>(string key)
        {
            SystemConfig<T> sysConfig = Query<T>(key);
            CacheManager.SystemConfigs[key] = sysConfig;
            return sysConfig;
        }
        /// <summary>
        /// Requires service to have been set by Initialize. A null or empty reply gives default(T),
        /// for example false for bool or 0 for int. Otherwise Convert.ChangeType parses the string:
        /// "true" with T as bool gives true, and an unconvertible string such as "abc" for int
        /// throws.
        /// </summary>
        private static SystemConfig<T> Query<T>(string key)
        {
            var value = service.GetSystemConfigByKey(key);

            T typeValue = default(T);
            if (!string.IsNullOrEmpty(value))
            {
                typeValue = (T)Convert.ChangeType(value, typeof(T));
            }

            SystemConfig<T> sysConfig = new SystemConfig<T>
            {
                Key = key,
                Value = typeValue
            };
            return sysConfig;
        }
        public static void Destory()
        {
            lock (serviceLock)
            {
                service = null;
            }
        }
        private static ConfigClientService service = null;
        private static object serviceLock = new object();
        
    }
}
