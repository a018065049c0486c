namespace Talsarix.WebClient.Authentication
{
    //判断用户是否存在接口
    public interface IAuthPluginCheckUserName
    {
        /// <summary>
        /// 是否需要用户是否存在
        /// </summary>
        /// <returns>返回true判断，反之不做操作</returns>
        bool needCheckUserName();
    }
}
