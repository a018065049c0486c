/*
 * Measures elapsed wall-clock time per string key. Start pushes the current time onto that key's
 * stack, and End pops the most recent one, so nested Start/End pairs under one key match last-in,
 * first-out. All access to the shared static dictionary is serialized by locking on it.
 */
using NetOffice.ExcelApi;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace SeldeRia.Helper
{
    class ProfilerHelper
    {
        static Dictionary<string, ConcurrentStack<DateTime>> dic = new Dictionary<string, ConcurrentStack<DateTime>>();
        public static void Start(string key)
        {
            lock (dic)
            {
                ConcurrentStack<DateTime> time;
                if (dic.TryGetValue(key, out time))
                {
                    time.Push(DateTime.Now);
                }
                else
                {
                    time = new ConcurrentStack<DateTime>();
                    time.Push(DateTime.Now);
                    dic.Add(key, time);
                }
            }
        }
        public static double End(string key)
        {
            lock (dic)
            {
                ConcurrentStack<DateTime> time;
                if (dic.TryGetValue(key, out time))
                {
                    DateTime begin = DateTime.Now;
                    if (time.TryPop(out begin))
                    {
                        // The key is dropped once its last pending start is consumed, so the
                        // dictionary holds only keys with open timings.
                        if (time.Count == 0)
                        {
                            dic.Remove(key);
                        }
                        return (DateTime.Now - begin).TotalMilliseconds;
                    }
                }
            }
            // Signals an End with no matching Start, including an End after Clear.
            return -1;
        }
        public static void Clear()
        {
            lock (dic)
            {
                dic.Clear();
            }
        }
    }
}
