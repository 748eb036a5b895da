using System;
using System.Runtime.InteropServices;
using System.Windows.Threading;

namespace SoltaRix.Services
{
    /// <summary>
    /// Watches the user's input to the whole system (mouse and keyboard) while started, and raises
    /// NoInputHanle on the UI thread once the input has rested for NoInputMilliseconds; it is
    /// raised again only after new input has rested as long.
    /// </summary>
    public class CheckSystemInputSvc
    {
        private const int NoInputMilliseconds = 1000;
        private const int CheckMilliseconds = 200;

        [StructLayout(LayoutKind.Sequential)]
        private struct LASTINPUTINFO
        {
            public uint cbSize;
            public uint dwTime;
        }

        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        private static readonly CheckSystemInputSvc instance = new CheckSystemInputSvc();

        private readonly DispatcherTimer timer;

        /// <summary>
        /// Time of the input last reported through NoInputHanle.
        /// </summary>
        private uint notifiedInputTime;

        public static CheckSystemInputSvc Instance
        {
            get { return instance; }
        }

        public event EventHandler<EventArgs> NoInputHanle;

        private CheckSystemInputSvc()
        {
            timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(CheckMilliseconds) };
            timer.Tick += Timer_Tick;
        }

        public void Start()
        {
            notifiedInputTime = LastInputTime();
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            uint lastInput = LastInputTime();
            // Tick counts wrap after 49.7 days; unsigned subtraction still gives the elapsed time.
            uint idle = unchecked((uint)Environment.TickCount - lastInput);
            if (lastInput != notifiedInputTime && idle >= NoInputMilliseconds)
            {
                notifiedInputTime = lastInput;
                NoInputHanle?.Invoke(this, EventArgs.Empty);
            }
        }

        private static uint LastInputTime()
        {
            var info = new LASTINPUTINFO { cbSize = (uint)Marshal.SizeOf(typeof(LASTINPUTINFO)) };
            return GetLastInputInfo(ref info) ? info.dwTime : 0;
        }
    }
}
