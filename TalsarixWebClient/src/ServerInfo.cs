using System;

namespace Talsarix.WebClient
{
    /// <summary>
    /// 服务信息: the server address (without "/vision") and the account used to log in to it.
    /// </summary>
    [Serializable]
    public class ServerInfo : ICloneable
    {
        /// <summary>
        /// 服务地址, e.g. http://host:port
        /// </summary>
        public string serverURL;

        public string userName;

        public string password;

        /// <summary>
        /// 认证插件(单点登录)名称; empty when the user logs in with name and password.
        /// </summary>
        public string addin;

        /// <summary>
        /// 是否使用验证码
        /// </summary>
        public bool useCode;

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Two infos are equal when they name the same server and the same account.
        /// </summary>
        public override bool Equals(object obj)
        {
            ServerInfo other = obj as ServerInfo;
            if (other == null)
                return false;
            return serverURL == other.serverURL && userName == other.userName && password == other.password;
        }

        public override int GetHashCode()
        {
            return (serverURL ?? string.Empty).GetHashCode() ^ (userName ?? string.Empty).GetHashCode();
        }
    }
}
