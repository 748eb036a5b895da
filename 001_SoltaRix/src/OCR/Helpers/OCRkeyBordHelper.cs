using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SoltaRix.OCR.Helpers
{
    /// <summary>
    /// OCRkeyBordHelper uses user32.dll to simulate key-bord events.
    /// </summary>
    public class OCRkeyBordHelper
    {
        [DllImport("user32.dll", EntryPoint = "keybd_event", SetLastError = true)]
        static extern void keybd_event(Keys bVk, byte bScan, uint dwFlags, uint dwExtraInfo);
        private const int KEYEVENTF_KEYUP = 2;
        private const int KEYEVENTF_KEYDOWN = 0;
        /// <summary>
        /// select all text.
        /// </summary>
        public static void KeyBordAllSelect()
        {
            // Presses Ctrl and A, then releases both. The events reach whichever window has input
            // focus at that moment.
            keybd_event(Keys.ControlKey, 0, KEYEVENTF_KEYDOWN, 0);
            keybd_event(Keys.A, 0, KEYEVENTF_KEYDOWN, 0);   
            keybd_event(Keys.ControlKey, 0, KEYEVENTF_KEYUP, 0);
            keybd_event(Keys.A, 0, KEYEVENTF_KEYUP, 0);
        } 
    }
}
