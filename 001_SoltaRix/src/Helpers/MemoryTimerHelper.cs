/*
 * Start creates one shared timer that, a minute after the first call and every minute after,
 * forces a garbage collection and then trims the process working set.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Trims the process working set once a minute while the program runs.
    /// </summary>
    public static class MemoryTimerHelper
    {
        private const int IntervalMilliseconds = 60 * 1000;

        private static Timer timer;

        public static void Start()
        {
            // Later calls keep the running timer, so its schedule never restarts.
            if (timer == null)
            {
                timer = new Timer(Clear, null, IntervalMilliseconds, IntervalMilliseconds);
            }
        }

        private static void Clear(object state)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            User32Helper.SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
        }
    }
}
