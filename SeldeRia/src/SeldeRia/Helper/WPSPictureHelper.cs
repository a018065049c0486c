/*
 * Polls the host's selection while the add-in runs under WPS with sheet-change listening on, and
 * refreshes the UI when something other than a cell range gets selected. Execute creates the
 * one-shot 500 ms timer if needed and restarts it. Each Elapsed run checks the selection and then
 * starts the timer again, so checks repeat about every half second without overlapping. Stop drops
 * the timer and forgets the last selection.
 */
using SeldeRia.Module;
using System;
using NLog;
using System.Timers;

namespace SeldeRia.Helper
{
	/// <summary>
	/// 监听WPS的图表编辑区是否可见
	/// </summary>
    public class WPSPictureHelper
    {
        static WPSPictureHelper instance = new WPSPictureHelper();
        public static WPSPictureHelper Instance { get { return instance; } }

        System.Timers.Timer timer;
        private object timerLock = new object();
        /// <summary>
        /// Last non-range selection seen. It is compared by reference, so only a different object
        /// triggers a UI update.
        /// </summary>
        object lastSel = null;

        public void Execute()
        {
            if (ExcelAddin.ThisAddin.isWps() && ExcelAddin.ThisAddin.listenOnSheetChange)
            {
                lock (timerLock)
                {
                    if (timer == null)
                    {
                        timer = new System.Timers.Timer();
                        timer.AutoReset = false;
                        timer.Interval = 500;
                        timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
                    }
                    timer.Stop();
                    // Stop then Start restarts the countdown, so repeated Execute calls push the
                    // first check back by another 500 ms.
                    timer.Start();
                }
            }
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            timer.Stop();
            try
            {
                var webconnect = ExcelAddin.ThisAddin.WebConnect;
                if (webconnect.hasLogging)
                {
                    var o = ExcelAddin.ThisAddin.Application.Selection;
                    if (!(o is NetOffice.ExcelApi.Range)){
                        if (lastSel != o)
                        {
                            ExcelAddin.ThisAddin.OnUpateUI();
                            lastSel = o;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error("WPSPictureHelper Error:" + ex);
            }
            timer.Start();

        }

        public void Stop()
        {
            lock (timerLock)
            {
                if(timer != null)
                {
                    timer.Stop();
                    timer = null;
                }
                lastSel = null;
            }
        }
    }
}
