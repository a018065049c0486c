namespace Talsarix.WebClient.Authentication
{
    /// <summary>
    /// 认证插件接口
    /// </summary>
    public interface IAuthPlugin
    {
        /// <summary>
        /// 名称
        /// </summary>
        string Name { get; }
        /// <summary>
        /// WebConnect calls Login before its own user login, and a false result stops that login.
        /// It calls Logout before its own logout and ignores the result.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// 初始化插件
        /// </summary>
        void Init();

        /// <summary>
        /// 插件自己登录
        /// </summary>
        /// <returns>登录成功或者失败</returns>
        bool Login(WebConnect conn);

        /// <summary>
        /// 插件自己退出
        /// </summary>
        /// <returns>退出成功或者失败</returns>
        bool Logout(WebConnect conn);

        /// <summary>
        /// 弹出配置对话框（可以为空，如果不想配置类似登录信息，自己写在配置文件里）
        /// </summary>
        void ShowConfigDialog();
    }
}
