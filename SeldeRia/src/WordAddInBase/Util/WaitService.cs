/*
 * Shows a Waiting form on a thread of its own, with its own message loop, so the form stays
 * responsive while the caller works. One shared instance holds that thread and form.
 * CreateWaitForm starts them, SetWaitFormCaption changes the text, and CloseWaitForm closes the
 * form and clears both references so that the next create starts fresh.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace WordAddInBase.Util
{
    public class WaitService
    {

        private static readonly object syncLock = new object();
        static WaitService _instance;
        public WaitService()
        {
        }
        /// <summary>
        /// Double-checked locking: the second null test inside the lock stops two threads from both
        /// creating an instance.
        /// </summary>
        public static WaitService Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (syncLock)
                    {
                        if (_instance == null)
                            _instance = new WaitService();
                    }
                }
                return _instance;
            }
        }
        Thread thred;
        private Waiting w;

        public static void CreateWaitForm(string title, string text, bool showCustomClose = false, EventHandler formLoadHandler = null)
        {
            // Does nothing while a form and its thread are both recorded, so nested calls share
            // one form.
            if (_instance == null || _instance.w == null || _instance.thred == null)
            {
                Instance.CreateForm(title, text,showCustomClose, formLoadHandler);
            }
        }

        private void CreateForm(string title, string text, bool showCustomClose, EventHandler formLoadHandler = null)
        {
            if (thred != null)
            {
                try
                {
                    thred = null;
                    w = null;
                }
                catch (Exception)
                {

                }
            }
            thred = new Thread(() =>
            {
                w = new Waiting(title, text, showCustomClose);
                if (formLoadHandler != null)
                {
                    w.Load += formLoadHandler;
                }
                // Application.Run gives the new thread a message loop, and the thread ends when
                // the form closes.
                Application.Run(w);
            });
            thred.Start();

            // Blocks the caller until the other thread has assigned w, polling every 10 ms for at
            // most 10 * 1000 = 10000 ms. After a timeout, w may still be null.
            var t = new System.Threading.Tasks.Task(() =>
            {
                DateTime beginTime = DateTime.Now;
                while (w == null && beginTime.AddMilliseconds(10 * 1000) > DateTime.Now)
                {
                    Thread.Sleep(10);
                }
            });
            t.Start();
            t.Wait();
        }

        public static void CloseWaitForm()
        {
            Instance.CloseForm();
        }

        private void CloseForm()
        {
            if (thred != null)
            {
                try
                {
                    // Waiting.SetText treats "CLOSE" as a close request and marshals it onto the
                    // form's thread.
                    w.SetText("CLOSE");
                    thred = null;
                    w = null;
                }
                catch (Exception)
                {
                }
            }
        }

        public static void SetWaitFormCaption(string text)
        {
            lock (Instance)
            {
                Instance.SetFormCaption(text);
            }
        }

        private void SetFormCaption(string text)
        {
            if (w != null)
            {
                try
                {
                    // After the user confirms cancelling, isClose is set and captions stop
                    // changing, so the cancelling message stays. A caption that upper-cases to
                    // "CLOSE" closes the form instead of showing.
                    if (!w.isClose)
                    {
                        w.SetText(text);
                    }
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// Replaces the recorded form and leaves the thread reference unchanged.
        /// </summary>
        public static void SetForm(Waiting waiting)
        {
            try
            {
                lock (Instance)
                {
                    Instance.w = waiting;
                }
            }
            catch (Exception)
            {

            }
        }
        public static Waiting GetForm()
        {
            return Instance.w;
        }
    }
}
