using Talsarix.Core;
using Talsarix.WebClient.Http;

namespace Talsarix.WebClient.Util
{
    /// <summary>
    /// Identifies the add-in by application name and by the file name of its default server address
    /// configuration.
    /// </summary>
    public interface IAddinInfo
    {
        /// <summary>
        /// 应用程序名称
        /// </summary>
        string ApplicationName { get; }
        
        /// <summary>
        /// 缺省服务地址配置文件名称
        /// </summary>
        string DefaultServUrlConfigFileName { get; }
    }

    /// <summary>
    /// BeginUpdateConfig and EndUpdateConfig hold a lock between them. Every Begin needs a matching
    /// End, also when the update fails, or later updates wait on the lock. TimeOut and
    /// ReadWriteTimeOut are in seconds, while TestServerConnect takes milliseconds. A TimeOut of 5
    /// is therefore passed as 5000.
    /// </summary>
    public interface IAddinSettings
    {
        /// <summary>
        /// 扩展插件信息
        /// </summary>
        IAddinInfo AddinInfo { get; }

        /// <summary>
        /// 扩展插件数据目录
        /// </summary>
        string AppDataDir { get; }

        /// <summary>
        /// 扩展插件安装目录
        /// </summary>
        string InstallDir { get; }

        /// <summary>
        /// 扩展插件临时文件目录
        /// </summary>
        string TempDocDir { get; }

        /// <summary>
        /// 用户文档目录
        /// </summary>
        string MyDocumentDir { get; }

        /// <summary>
        /// 开始修改配置(加线程锁，避免并发访问文件出问题)
        /// </summary>
        void BeginUpdateConfig();

        /// <summary>
        /// 结束修改配置(释放线程锁)
        /// </summary>
        void EndUpdateConfig();

        /// <summary>
        /// 获取默认服务信息
        /// </summary>
        ServerInfo GetDefualtServInfo();

        /// <summary>
        /// 获取服务地址列表
        /// </summary>
        /// <returns>服务地址列表</returns>
        string[] GetServList();

        bool isSavePassword();

        /// <summary>
        /// 读取服务配置信息
        /// </summary>
        ServerInfo ReadServInfo();
        
        /// <summary>
        /// 保存服务配置信息
        /// </summary>
        /// <param name="info">服务信息</param>
        /// <param name="savePassword">是否保存密码</param>
        void SaveServerInfo(ServerInfo info, bool savePassword);
        
        /// <summary>
        /// 更新最新访问的服务地址 
        /// </summary>
        /// <param name="serverURL">服务地址</param>
        void UpdateServUrl(string serverURL);

        /// <summary>
        /// 连接服务超时(单位：秒)
        /// </summary>
        int TimeOut { get; set; }
        
        /// <summary>
        /// 读写服务超时(单位：秒)
        /// </summary>
        int ReadWriteTimeOut { get; set; }
        
        /// <summary>
        /// 升级程序地址
        /// </summary>
        string UpdateInstallerLocation { get; }

        /// <summary>
        /// Default report type of a new report (only one of the three is set), and the other
        /// options of the settings dialog: publish before save, browser type ("webBrowser" opens
        /// pages in the add-in's own window), data folder (empty = the user's folder) and whether
        /// sheet changes are watched.
        /// </summary>
        bool ExcelReport { get; set; }
        bool ListReport { get; set; }
        bool GroupReport { get; set; }
        bool PublishBeforeSave { get; set; }
        string BrowserType { get; set; }
        string DataPath { get; set; }
        bool ListenOnSheetChange { get; set; }
    }
}
