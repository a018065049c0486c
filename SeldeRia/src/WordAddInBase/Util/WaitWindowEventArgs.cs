/*
 * Passed to a WaitWindow worker. Window lets the worker update the message or cancel, Arguments is
 * the list built by the Show call, and Result is a slot the worker may set.
 */
using System;
using System.Collections.Generic;

namespace WordAddInBase.Util
{
    public class WaitWindowEventArgs : EventArgs
    {
        private WaitWindow _Window;
        private List<object> _Arguments;
        private object _Result;

        public WaitWindowEventArgs(WaitWindow GUI, List<object> args)
        {
            this._Window = GUI;
            this._Arguments = args;
        }

        public WaitWindow Window
        {
            get
            {
                return this._Window;
            }
        }

        public List<object> Arguments
        {
            get
            {
                return this._Arguments;
            }
        }

        /// <summary>
        /// Only stored here; ShowWindow does not read it back.
        /// </summary>
        public object Result
        {
            get
            {
                return this._Result;
            }
            set
            {
                this._Result = value;
            }
        }
    }
}
