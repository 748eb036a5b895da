/*
 * Declares the P/Invoke entry points into the native ScnLib.dll screen-recording library as public
 * static externs with no managed logic. Each call goes straight to the DLL, and the class itself
 * enforces no call order or argument checks. Strings are marshaled as ANSI for the A-suffixed and
 * most other imports, and as UTF-16 for the W-suffixed ones. Getters that return values through
 * IntPtr or buffer arguments need memory that the caller supplies.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers.Record
{
    public static class RecordSDKHepler
    {
        #region SDK

        /// <summary>
        /// Every import in the class names this one constant, so changing it moves them all. The
        /// DLL is resolved by the normal Windows search the first time any extern is called, not
        /// when the class loads.
        /// </summary>
        private const string SDK_DLL_PATH = "ScnLib.dll";

        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_About();

        /// <summary>
        /// The A and W pair differ only in marshaling. CharSet.Ansi converts the three strings to
        /// the system ANSI code page, so characters outside that page are lost, while
        /// CharSet.Unicode passes them unchanged as UTF-16.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern bool ScnLib_SetLicenseA(string pcszName, string pcszEmail, string pcszKey);
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Unicode)]
        public static extern bool ScnLib_SetLicenseW(string pcwszName, string pcwszEmail, string pcwszKey);
        /// <summary>
        /// A bool return is marshaled by default as a 4-byte Win32 BOOL, so this matches a native
        /// BOOL and not a one-byte C++ bool; the same applies to every bool here.
        /// </summary>
        [DllImport(SDK_DLL_PATH)]
        public static extern bool ScnLib_CheckComponents();
        #endregion

        #region 录屏api参数

        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern bool ScnLib_Initialize();
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_Uninitialize();

        /// <summary>
        /// Same A/W split as the license pair: use the W form for paths with characters outside the
        /// ANSI code page.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_SetVideoPathA(string path);
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Unicode)]
        public static extern void ScnLib_SetVideoPathW(string path);
       
        /// <summary>
        /// The region is given as its four edges, not as origin plus size, so a 1280x720 area at
        /// the top-left corner is 0, 0, 1280, 720.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_SetCaptureRegion(int left, int top, int right, int bottom);
        /// <summary>
        /// The four IntPtr arguments are passed as raw addresses and the marshaler allocates
        /// nothing for them. The caller supplies memory for each one and reads the values back
        /// itself, for example with Marshal.ReadInt32.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_GetCaptureRegion(IntPtr left, IntPtr top, IntPtr right, IntPtr bottom);
               
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern bool ScnLib_StartRecording();
        
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern bool ScnLib_PauseRecording();
       
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern bool ScnLib_ResumeRecording();
       
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_StopRecording();
       
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern bool ScnLib_IsRecording();
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern bool ScnLib_IsPaused();
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern int ScnLib_GetRecTime();
      
        /// <summary>
        /// pRGB is passed as an unchanged raw pointer, so the frame memory must stay valid and must
        /// not move for the whole call. nWidth, nHeight and nBitCount describe how that memory is
        /// laid out.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_InputWebcamFrame(IntPtr pRGB, int nWidth, int nHeight, int nBitCount);
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_RecordWebcamOnly(bool isEnable);
        
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_SetWebcamDirection(bool Mirroring, bool Flipping);
       
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern bool ScnLib_SelectWebcamDevice(int Index);
       
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern int ScnLib_GetSpeakerVolumeLevel();
      
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern int ScnLib_GetAudioSourceVolumeLevel(bool bPlayback);
      
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_MonitorVolumeLevel(bool nEnable);
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_RecordAudioSource(bool bPlayback, bool bEnable);
       
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_SetMicrophoneDelay(int nMilliseconds);
      
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_SelectAudioSourceDevice(bool bPlayback, int nIndex);
        /// <summary>
        /// The StringBuilder is marshaled as a writable UTF-16 buffer sized by its Capacity. No
        /// length argument is passed, so set the Capacity large enough before calling.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Unicode)]
        public static extern bool ScnLib_GetAudioSourceDeviceW(bool bPlayback, int nIndex, StringBuilder pwszBuffer);
       
       
        /// <summary>
        /// Like ScnLib_GetCaptureRegion, both IntPtr arguments are bare addresses that the caller
        /// allocates and reads back.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_GetVideoResolution(IntPtr pWidth, IntPtr pHeight);
       
        
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_SetVideoResolution(int nWidth, int nHeight);
       
        
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_SetVideoFrameRate(Double dFPS);
        
        
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_SetVideoVariableFrameRate(bool isEnable);
       
        /// <summary>
        /// handParent is passed through as a raw window handle.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_ConfigureVideoCodec(IntPtr handParent);
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_SetVideoQuality(int nCRF);
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_SetVideoBitrate(int nKbps);
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_SetAudioBitrate(int nKbps);
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern int ScnLib_GetAudioSourceDeviceCount(bool bPlayback);
        /// <summary>
        /// ANSI twin of ScnLib_GetAudioSourceDeviceW. The StringBuilder Capacity sets the buffer
        /// size here too.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern bool ScnLib_GetAudioSourceDeviceA(bool bPlayback, int nIndex, StringBuilder pszBuffer);

        /// <summary>
        /// Copies the text of the last error, ANSI and NUL-terminated, into a caller-allocated
        /// buffer of nSize bytes.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_GetErrorMessageA(byte[] pszBuffer, int nSize);
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_RecordMicrophone(bool bEnable);
        /// <summary>
        /// Like ScnLib_SetCaptureRegion, the region is given by its edges (right, bottom).
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi)]
        public static extern void ScnLib_SetRecordRegion(int left, int top, int right, int bottom);
        #endregion
    }
}
