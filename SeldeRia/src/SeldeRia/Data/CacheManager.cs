/*
 * Holds caches in static concurrent dictionaries keyed by string, which every caller in the
 * process shares. SystemConfigProvider fills SystemConfigs on lookup. Clear empties all four
 * dictionaries. ClearCache runs Clear and reports the outcome to the user in a message box.
 */
using SeldeRia;
using Talsarix.WebClient.Http;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Talsarix.WebClient.Data
{
    /// <summary>
    /// 存储数据集缓存
    /// </summary>
    public class CacheManager
    {
        /// <summary>
        /// Keyed by system parameter key. Values are SystemConfig&lt;T&gt; instances stored as
        /// their base type, so readers must cast back to the type argument they were created with.
        /// </summary>
        public static ConcurrentDictionary<string, SystemConfig> SystemConfigs = new ConcurrentDictionary<string, SystemConfig>();
        /// <summary>
        /// 获取数据集字段-存储
        /// </summary>
        public static ConcurrentDictionary<string, IField> DataSetFields = new ConcurrentDictionary<string, IField>();

        /// <summary>
        /// 获取数据集描述信息-存储
        /// </summary>
        public static ConcurrentDictionary<string, List<IField>> DataSetResFields = new ConcurrentDictionary<string, List<IField>>();

        /// <summary>
        /// 获取数据集参数-存储
        /// </summary>
        public static ConcurrentDictionary<string, List<Parameter>> DataSetParameters = new ConcurrentDictionary<string, List<Parameter>>();

        /// <summary>
        /// 清除缓存（将调用缓存清除方法）
        /// </summary>
        public static void Clear()
        {
            // 清除数据集缓存
            SystemConfigs.Clear();
            DataSetFields.Clear();
            DataSetParameters.Clear();
            DataSetResFields.Clear();
        }

        public static void ClearCache()
        {
            try
            {
                Clear();
                
                MessageBox.Show(SeldaRa.Emptythecacheiscomplete, SeldaRa.System_Tip);
            }
            catch (System.Exception e)
            {
                // On failure the exception message is appended to the failure text after a colon.
                MessageBox.Show(SeldaRa.Emptythecachefailed + ":" + e.Message, SeldaRa.System_Tip);
            }

        }
    }
}
