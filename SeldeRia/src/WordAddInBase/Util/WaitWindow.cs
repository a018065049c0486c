/*
 * Runs a worker method on the calling thread while a WaitWindowGUI form is shown, then closes and
 * disposes that form. The worker gets this object as sender, plus a WaitWindowEventArgs that holds
 * it and the arguments. Through these it can change the message or call Cancel while it runs.
 */
using SeldeRia;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WordAddInBase.Util;

namespace WordAddInBase.Util
{
    public class WaitWindow
    {
        private WaitWindowGUI _GUI;
        internal EventHandler<WaitWindowEventArgs> _WorkerMethod;
        internal List<object> _Args;

        public static object Show(EventHandler<WaitWindowEventArgs> workerMethod)
        {
            return WaitWindow.Show(workerMethod, (string)null);
        }

        public static object Show(EventHandler<WaitWindowEventArgs> workerMethod, string message)
        {
            WaitWindow waitWindow = new WaitWindow();
            return waitWindow.ShowWindow(workerMethod, message, new List<object>());
        }

        /// <summary>
        /// The params values are copied into a new list, which the worker sees as e.Arguments.
        /// </summary>
        public static object Show(EventHandler<WaitWindowEventArgs> workerMethod, string message, params object[] args)
        {
            List<object> args1 = new List<object>();
            args1.AddRange((IEnumerable<object>)args);
            WaitWindow waitWindow = new WaitWindow();
            return waitWindow.ShowWindow(workerMethod, message, args1);
        }

        /// <summary>
        /// Instances come only from the Show methods, so _GUI is set whenever a worker can reach
        /// the object. It is disposed once the worker returns.
        /// </summary>
        private WaitWindow()
        {
        }

        public bool Visible
        {
            get
            {
                return this._GUI.Visible;
            }
            set
            {
                this._GUI.Visible = value;
            }
        }

        public string Message
        {
            set
            {
                // From another thread, the text is marshalled onto the form's thread. On the
                // form's own thread, Update repaints at once, because the worker keeps that thread
                // from pumping messages.
                if (this._GUI.InvokeRequired)
                    this._GUI.Invoke((Delegate)new WaitWindow.MethodInvoker<string>(this._GUI.SetMessage), (object)value);
                else
                {
                    this._GUI.SetMessage(value);
                    this._GUI.Update();
                }
            }
        }

        public void Cancel()
        {
            this._GUI.Invoke((Delegate)new MethodInvoker(this._GUI.Cancel), (object[])null);
        }

        private object ShowWindow(EventHandler<WaitWindowEventArgs> workerMethod, string message, List<object> args)
        {
            if (workerMethod == null)
                throw new ArgumentException("No worker method has been specified.", "workerMethod");
            this._WorkerMethod = workerMethod;
            this._Args = args;
            if (string.IsNullOrEmpty(message))
                message = SeldaRa.WaitWindow_ShowWindow;
            this._GUI = new WaitWindowGUI(this);
            this._GUI.MessageLabel.Text = message;
            this._GUI.StartPosition = FormStartPosition.CenterScreen;
            // Show is modeless, so control returns here and the worker runs on this thread; Update
            // paints the form before the worker starts.
            this._GUI.Show();
            this._GUI.MessageLabel.Text = message;
            this._GUI.Update();
            WaitWindowEventArgs e = new WaitWindowEventArgs(this, args);
            try
            {
                workerMethod((object)this, e);
            }
            finally
            {
                // Runs even when the worker throws, so the form never outlives the call; the
                // exception still reaches the caller.
                this._GUI.Close();
                this._GUI.Dispose();
            }
            return (object)null;
        }

        internal delegate void MethodInvoker<T>(T parameter1);
    }
}
