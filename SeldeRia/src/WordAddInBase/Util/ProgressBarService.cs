using System;
using System.Windows.Forms;
using System.Threading;

namespace WordAddInBase.Util
{
    public class ProgressBarService
    {
        static readonly object syncLock = new object();

        Thread thred;
        PrBar bar;
        private static ProgressBarService _instance;

        public ProgressBarService()
        {

        }

        static public ProgressBarService Instance
        {
            get
            {
                // No need to lock: if instance isn't null, we're done.
                if (_instance == null)
                {
                    // Nobody has created the instance yet. 
                    // Make sure that no other thread can create it
                    // concurrently-gate-out other callers.
                    lock (syncLock)
                    {
                        // By now, another thread may have created the instance
                        // --we haven't locked yet so both could have passed the
                        // first test.
                        if (_instance == null)
                            _instance = new ProgressBarService();
                    }
                }
                // At this point _instance is definitely set.
                return _instance;
            }
        }

        /// <summary>
        ///   Create general progress bar with title and text,it can be updated progress and text during.
        /// </summary>
        /// <param name="title">bar's title</param>
        /// <param name="text">bar's text,you can also update text anytime</param>
        /// <param name="step">progress completion percentage</param>
        public static void CreateBarForm(string title, string text,int step,bool showCustomClose=false)
        {
            Instance.CreateForm(title, text,step,showCustomClose);
        }

        private void CreateForm(string title, string text,int step,bool showCustomClose)
        {
            if (thred != null)
            {
                try
                {
                    thred = null;
                    bar = null;
                }
                catch (Exception)
                { }

            }

            ManualResetEvent barReady = new ManualResetEvent(false);
            thred = new Thread(() =>
            {
                try
                {
                    bar = new PrBar(title, text, step,showCustomClose);
                }
                finally
                {
                    barReady.Set();
                }
                System.Windows.Forms.Application.Run(bar);
            });

            thred.Start();
            barReady.WaitOne();
            barReady.Close();
        }
        #region void CloseBarForm()
        /// <summary>
        ///   close bar form
        /// </summary>
        public static void CloseBarForm()
        {
            Instance.CloseForm();
        }
        #endregion
        public void CloseForm()
        {

            if (thred != null)
            {
                try
                {
                    bar.SetText("CLOSE");
                    thred = null;
                    bar = null;
                }
                catch (Exception)
                { }

            }
        }
        #region void SetBarFormCaption(string text)
        /// <summary>
        ///  set bar form win caption
        /// </summary>
        /// <param name="text">bar caption</param>
        public static void SetBarFormCaption(string text)
        {
            Instance.SetFormCaption(text);
        }
        #endregion

        private void SetFormCaption(string text)
        {
            if (bar != null)
            {
                try
                {
                    bar.SetText(text);
                }
                catch (Exception)
                { }

            }
        }
        #region void UpdateProgress(int step)
        /// <summary>
        ///  更新进度条值
        /// </summary>
        /// <param name="step">进度条值</param>
        public static void UpdateProgress(int step)
        {
            Instance.SetProgress(step);
        }
        #endregion


        private void SetProgress(int step)
        {
            if (bar != null)
            {
                try
                {
                    bar.UpdataUIStatus(step);
                }
                catch (Exception)
                { }

            }
        }
    }
}
