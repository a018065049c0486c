using System;

namespace SeldeRia
{
	/// <summary>
	/// 服务器操作事件参数
	/// </summary>
	public class ServerActionEventArgs : EventArgs
	{
		/// <summary>
		/// Carries the server action together with the server it applies to.
		/// </summary>
		public ServerActionEventArgs(ServerAction action, Talsarix.WebClient.ServerInfo servInfo)
		{
			Action = action;
			ServInfo = servInfo;
		}

		/// <summary>
		/// 操作类型
		/// </summary>
		public ServerAction Action { get; protected set; }

		/// <summary>
		/// 服务器信息
		/// </summary>
		public Talsarix.WebClient.ServerInfo ServInfo { get; protected set; }
	}
}
