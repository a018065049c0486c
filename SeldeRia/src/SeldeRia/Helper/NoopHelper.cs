/*
 * Keeps a server session alive through one shared instance. Execute starts or restarts a
 * two-minute one-shot timer. When logged in, each firing asks the server for the current user and,
 * if that call fails remotely, logs in again. A failed login calls Stop, which discards the timer
 * so the next Execute builds a new one.
 */
using static SeldeRia.ExcelAddin;
using NLog;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using System;
using System.Timers;

namespace SeldeRia.Helper
{
	public class NoopHelper
	{
		private static NoopHelper instance = new NoopHelper();

		public static NoopHelper Instance
		{
			get
			{
				return instance;
			}
		}

		private Timer timer = null;
		private object timerLock = new object();

		public void Execute()
		{
			lock (timerLock)
			{
				if (timer == null)
				{
					timer = new Timer();
					// AutoReset is false, so each Start yields one firing; the Start at the end of
					// Timer_Elapsed re-arms it, even after a logged error.
					timer.AutoReset = false;
					timer.Interval = 1000 * 60 * 2;
					timer.Elapsed += Timer_Elapsed;

				}
				// Stop followed by Start restarts the countdown, so each Execute call pushes the
				// next check a full two minutes out.
				timer.Stop();
				timer.Start();
			}
		}

		private void Timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			timer.Stop();

			try
			{
				AddinWebConnect webConnect = ThisAddin.WebConnect;
				if (webConnect.hasLogging)
				{
					UserManagerService um = new UserManagerService(webConnect);
					try
					{
						um.getCurrentUser();
					}
					catch (RemoteInvokerException rie)
					{
						//通过session判断是否过期：登录过期，自动登录。
						bool blogin = false;
						try
						{
							blogin = webConnect.login();
							LogManager.GetCurrentClassLogger().Error("Timer_Elapsed getCurrentUser: " + e.SignalTime.ToLongTimeString() + "\r\n");
						}
						catch (Exception er)
						{
							LogManager.GetCurrentClassLogger().Error("Timer_Elapsed getCurrentUser: Login : " + e.SignalTime.ToLongTimeString() + "\r\n" + er);
						}

						if (!blogin)//重登录失败，停止心跳
						{
							Stop();
							return;
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogManager.GetCurrentClassLogger().Error("Noop Error:" + ex);
			}

			timer.Start();
		}

		public void Stop()
		{
			lock (timerLock)
			{
				if (timer != null)
				{
					timer.Stop();
					timer = null;
				}
			}
		}
	}
}
