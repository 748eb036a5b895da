/*
 * Wraps a native screen-recording library behind one eagerly created shared instance. Init
 * registers the licence and checks the library's components. Start initializes the library and
 * records the whole primary screen at its physical pixel size, with microphone audio, to the given
 * path. Stop ends the recording and uninitializes. Start and Stop each check the library's
 * recording state first, so Start while recording or Stop while idle does nothing, and failures
 * are logged with the library's own error text rather than thrown.
 */
namespace SoltaRix.Helpers
{
    using LanleVel.Log;
    using VideoRecord = SoltaRix.Helpers.Record.RecordSDKHepler;
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows;

    public class RecordHelper
    {
        private const int PackSize = 0x400;
        private const int ErrorPackSize = 0x800;
        private volatile bool IsEnableds;
        /// <summary>
        /// Created by the static initializer, so every caller of Instance shares this one object.
        /// </summary>
        private static RecordHelper instance = new RecordHelper();

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// Reads a device capability of the primary screen DC (118 = DESKTOPHORZRES, 117 = DESKTOPVERTRES).
        /// </summary>
        private static int GetScreenDeviceCaps(int index)
        {
            // The DC for a null window covers the whole screen, and finally releases it even when
            // the query throws.
            IntPtr hdc = GetDC(IntPtr.Zero);
            try
            {
                return GetDeviceCaps(hdc, index);
            }
            finally
            {
                ReleaseDC(IntPtr.Zero, hdc);
            }
        }

        public static RecordHelper Instance =>
            instance;

        public void Init()
        {
            VideoRecord.ScnLib_SetLicenseA("Garvetia", "rd@vendor.example", "YOUR-LICENSE-KEY");
            if (!VideoRecord.ScnLib_CheckComponents())
            {
                // The library fills a fixed 2048-byte buffer, and the whole buffer is decoded with
                // the system's default code page.
                byte[] buffer = new byte[ErrorPackSize];
                VideoRecord.ScnLib_GetErrorMessageA(buffer, ErrorPackSize);
                string str = Encoding.Default.GetString(buffer);
                LogHelper.LogError("record init eror msg:" + str);
            }
        }

        public void Start(string path)
        {
            if (!VideoRecord.ScnLib_IsRecording())
            {
                if (!VideoRecord.ScnLib_Initialize())
                {
                    byte[] buffer = new byte[ErrorPackSize];
                    VideoRecord.ScnLib_GetErrorMessageA(buffer, ErrorPackSize);
                    string errorMessage = Encoding.Default.GetString(buffer);
                    LogHelper.LogError("ScnLib_Initialize error msg:" + errorMessage);
                    // A failed initialization is undone before returning, so no region, path or
                    // audio settings are applied.
                    VideoRecord.ScnLib_Uninitialize();
                    return;
                }
                else
                {
                    int videoHeight;
                    // The screen size is read in physical pixels, so a scaled display is
                    // recorded in full.
                    int screenWidth = GetScreenDeviceCaps(118);
                    int screenHeight = GetScreenDeviceCaps(117);
                    VideoRecord.ScnLib_SetRecordRegion(0, 0, screenWidth, screenHeight);
                    VideoRecord.ScnLib_SetVideoPathA(path);
                    VideoRecord.ScnLib_RecordMicrophone(true);
                    // The output video keeps the screen's own size, so frames are not scaled.
                    videoHeight = screenHeight;
                    VideoRecord.ScnLib_SetVideoResolution(screenWidth, videoHeight);
                }
                if (!VideoRecord.ScnLib_StartRecording())
                {
                    byte[] buffer2 = new byte[ErrorPackSize];
                    VideoRecord.ScnLib_GetErrorMessageA(buffer2, ErrorPackSize);
                    string errorMessage = Encoding.Default.GetString(buffer2);
                    LogHelper.LogError("ScnLib_StartRecording error msg:" + errorMessage);
                    // Both stop and uninitialize run, so nothing from this attempt stays
                    // initialized and the next Start repeats the full setup.
                    VideoRecord.ScnLib_StopRecording();
                    VideoRecord.ScnLib_Uninitialize();
                }
            }
        }

        public void Stop()
        {
            if (VideoRecord.ScnLib_IsRecording())
            {
                this.IsEnableds = false;
                VideoRecord.ScnLib_StopRecording();
                VideoRecord.ScnLib_Uninitialize();
            }
        }
    }
}
