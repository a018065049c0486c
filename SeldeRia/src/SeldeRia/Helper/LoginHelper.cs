/*
 * Runs the setup and teardown tied to a web session. Login starts two singleton helpers,
 * initializes the system configuration and dataset metadata providers with the connection, and
 * then loads the self-query context menu and ShowSystemDataset setting. Logout clears the
 * permissions, stops both helpers, destroys both providers, clears the cache and the self-query
 * state, and releases the parameter form.
 */
using SeldeRia.Module;
using Talsarix.WebClient;
using Talsarix.WebClient.Data;
using System.Windows.Forms;

namespace SeldeRia.Helper
{
    /// <summary>
    /// 登录帮助类
    /// </summary>
    class LoginHelper
    {
        /// <summary>
        /// 处理登录时的相关操作
        /// </summary>
        /// <param name="webConnect"></param>
        /// <param name="waiting"></param>
        public static void ProcessLoginAction(WebConnect webConnect,Form waiting)
        {
            //启动
            NoopHelper.Instance.Execute();
            WPSPictureHelper.Instance.Execute();
            // Both providers are initialized before the two self-query calls below run.
            SystemConfigProvider.Initialize(webConnect);
            DatasetMetaDataProvider.Initialize(webConnect);
            //临时数据集的右键菜单和上次编辑的数据集
            SelfQueryHelper.GetSelfQueryContextMenu(webConnect, waiting);
            SelfQueryHelper.GetShowSystemDataset(webConnect, waiting);
        }

        /// <summary>
        /// 注销时的相关操作
        /// </summary>
        /// <param name="webConnect"></param>
        public static void ProcessLogoutAction(WebConnect webConnect)
        {
            webConnect.clearPerms();
            NoopHelper.Instance.Stop();
            WPSPictureHelper.Instance.Stop();
            SystemConfigProvider.Destory();
            DatasetMetaDataProvider.Destory();
            CacheManager.Clear();
            SelfQueryHelper.CopySelfQueryData = null;
            SelfQueryHelper.ShowSystemDataset = false;
            //释放窗口和参数
            SelfQuery.FormParamDefine.GetInstance().DestoryForm();
        }
    }
}
