/*
 * Declares the managed entry points into the native library CmCapture.dll and adds one small
 * helper method. Every method except SetCallBackImageSize is an extern import that loads from
 * SDK_DLL_PATH with the cdecl calling convention. Each call goes straight to native code, and the
 * native return value reaches the caller unchanged, with no error translation or exceptions added
 * here. Out values come back through ref parameters, caller-sized StringBuilder buffers or raw
 * IntPtr pointers. Delegates registered as callbacks must be kept referenced by the caller. The
 * class keeps no state of its own apart from the IsUnit flag.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// A static class that only forwards calls to native code. The returned ints are native status
    /// codes and are never checked here, so callers must interpret them. No locking is done on the
    /// managed side, so thread rules are whatever the native library requires.
    /// </summary>
    public static class CamSDKHelper
    {
        /// <summary>
        /// This must be a const because DllImport attribute arguments have to be compile-time
        /// constants. The path is relative, so the DLL is found through the normal native library
        /// search from the application's location. The library is loaded on the first call to any
        /// import, so a missing DLL shows up as DllNotFoundException at that call, not at startup.
        /// A missing export shows up as EntryPointNotFoundException when that one method is first
        /// called.
        /// </summary>
        private const string SDK_DLL_PATH = "CamSDK/CmCapture.dll";

        //录屏功能
        [DllImport(SDK_DLL_PATH, EntryPoint = "camStartRecordScreen", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int StartRecordScreen(string filePath, ///文件存储路径
	                                                int audioindex, ///声音采集设备index
	                                                int left,
                                                    int top,
                                                    int right, ///录屏区域
                                                    int bottom);

        /// <summary>
        /// Takes no argument, so which screen recording gets stopped is decided entirely inside the
        /// native library.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camStopRecordScreen", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int StopRecordScreen();

        /// <summary>
        /// Nothing in this class enforces an order among the Init, Update, Stop and UnInit library
        /// calls. Any required sequence lives in the native library and in the code that calls
        /// these methods.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camInitCameraLib", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camInitCameraLib();

        [DllImport(SDK_DLL_PATH, EntryPoint = "camUpdateCameraLib", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camUpdateCameraLib();

        [DllImport(SDK_DLL_PATH, EntryPoint = "camStopCameraLib", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopCameraLib();

        /// <summary>
        /// The parameter is Int64, so a 64-bit value is passed on every platform. Most other
        /// imports here use a 32-bit int.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetPreviewImageFormat", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetPreviewImageFormat(Int64 nType);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camUnInitCameraLib", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camUnInitCameraLib();

        /// <summary>
        /// The count comes back through the ref parameter, separate from the returned status code.
        /// If the native side does not write it, the variable keeps whatever value the caller
        /// passed in, so initialise it first.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevCount(ref int count);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevType", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevType(int index, ref int type);

        /// <summary>
        /// Returns a raw pointer rather than string, so the marshaler does not try to free the
        /// native buffer after the call. Read it with Marshal.PtrToStringAnsi, which gives null for
        /// IntPtr.Zero.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevName", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevName(int index);

        /// <summary>
        /// The native side writes into the StringBuilder's buffer, which is sized from its
        /// capacity. Give it a capacity large enough for the result before calling, because a new
        /// StringBuilder has a default capacity of only 16 characters.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevVid", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevVid(int devIndex, StringBuilder strVid);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevPid", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevPid(int devIndex, StringBuilder strPid);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevDimension", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevDimension(int devIndex, StringBuilder strType);

        /// <summary>
        /// Takes a device index and a format index and returns a count by ref. camGetResolution
        /// below takes the same two indices plus a third one.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetResolutionCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetResolutionCount(int index, int formatIndex, ref int count);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetResolution", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetResolution(int index, int formatIndex, int resolutionIndex, ref int width, ref int height);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetResolution", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetResolution(int index, int width, int height);

        /// <summary>
        /// Returns the current subtype, width and height through refs. camOpenDev takes the same
        /// three values, and SetCallBackImageSize reads the width and height from this call.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetCurResolution", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetCurResolution(int index, ref int subtype, ref int width, ref int height);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetMediaTypeCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetMediaTypeCount(int index, ref int count);

        /// <summary>
        /// Two ways to read a media type name: this one returns a pointer to read with
        /// Marshal.PtrToStringAnsi, and the Ex variant fills a caller-sized StringBuilder and
        /// returns a status int.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetMediaTypeName", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetMediaTypeName(int index, int formatIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetMediaTypeNameEx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetMediaTypeNameEx(int devIndex, int index, StringBuilder subMediaType);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetMediaType", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetMediaType(int index, int formatIndex);

        /// <summary>
        /// A Boolean return with no MarshalAs attribute is marshaled as a 4-byte Win32 BOOL, so any
        /// nonzero native value reads as true.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camIsStillPin", CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean camIsStillPin(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetFwVersion", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetFwVersion(int devIndex, StringBuilder cVersion);

        /// <summary>
        /// Unlike its neighbours, this takes a 64-bit index. An int argument widens to it
        /// implicitly, so callers pass an int as usual.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevSN", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevSN(Int64 devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevSNEx", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevSNEx(int devIndex, StringBuilder cSn);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetLensModel", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetLensModel(int devIndex, StringBuilder cLensModel);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetCameraModel", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetCameraModel(int devIndex, StringBuilder cCameraModel);

        /// <summary>
        /// The subtype, width and height parameters match the three values that camGetCurResolution
        /// reports.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camOpenDev", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camOpenDev(int devIndex, int subtype, int width, int height);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camCloseDev", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCloseDev(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camPause", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camPause(int devIndex, int lstyle);

        /// <summary>
        /// The delegate instance passed here is handed to native code as a function pointer. Keep
        /// it referenced, for example in a static field, for as long as native code may call it.
        /// Otherwise the garbage collector can collect it and a later callback would crash.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camRegOutCallBackDeviceChange", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camRegOutCallBackDeviceChange(DeviceChangedHandle deviceChanged);

        /// <summary>
        /// This registers a frame callback per device index. The same rule applies: the delegate
        /// must stay referenced for as long as frames can arrive.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camRegOutCallBackGetPreviewImage", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camRegOutCallBackGetPreviewImage(int index, FrameReceivedHandle frameReceived);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camIsAutoFocus", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsAutoFocus(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camAutoFocus", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camAutoFocus(int index, int focusType);

        /// <summary>
        /// The C# name differs from the native export named in EntryPoint, so renaming the C#
        /// method does not affect the native lookup.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camEnableBuzzer", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Buzzer(int index, int count, int duration, int interval);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetSnapState", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetSnapState(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageJPGQuanlity", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetImageJPGQuanlity(int devIndex, int quanlity);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camCaptureImageFile", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureImageFile(int index, StringBuilder path);

        /// <summary>
        /// Returns a pointer to image data and reports width, height and bpp through refs. The
        /// pointer is raw, so reading it needs Marshal.Copy or unsafe code.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camCaptureImageBuff", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camCaptureImageBuff(int devIndex, ref int width, ref int height, ref int bpp);

        /// <summary>
        /// Unlike camCaptureImageBuff, the caller supplies the destination memory as src. The size
        /// parameter is passed by reference along with the dimensions.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camCaptureImageBuffEx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureImageBuffEx(int nCurID, ref int width, ref int height, ref int bpp, ref int size, IntPtr src);

        /// <summary>
        /// src is passed by reference, so the native side writes a pointer back into it rather than
        /// filling caller memory.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camCaptureMJPGBuf", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureMJPGBuf(int nCurID, ref int size, ref IntPtr src);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageAutoCrop", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetImageAutoCrop(int index, int cropType);

        /// <summary>
        /// Binds the same export, camSetImageRotateMode, as the camSetImageRotateMode method
        /// further down. Both C# names reach one native function.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageRotateMode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RotateCapture(int index, int rotateMode);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageCusCropRect", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetCropRectangle(int devIndex, int left, int top, int right, int bottom);

        /// <summary>
        /// Takes a raw IntPtr, so the caller must allocate unmanaged memory for the rectangle
        /// array, for example with Marshal.AllocHGlobal, and read and free it afterwards.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetRectPos", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetRectPos(int devIndex, IntPtr ptMRectRArray);

        /// <summary>
        /// The optional type is applied by the compiler at each call site, so calling
        /// SetAdjust(devIndex) sends 1 to the native function.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageAdjust", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetAdjust(int devIndex, int type = 1);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageDenoise", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RemoveNoise(int index, Boolean enabled);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageColorStyle", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetImageColorStyle(int index, int colorType);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetImageDPI", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetImageDPI(int devIndex, ref int xDPI, ref int yDPI);

        /// <summary>
        /// Both strings are marshaled as ANSI. The Boolean flags each go as 4-byte BOOLs, the angle
        /// and opacity go as 32-bit floats, and the colour as three separate Int32 values. Argument
        /// order must match the native signature exactly, because nothing checks it.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageWaterMark", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetImageWatermark(int index, string content, int position, int fontSize, string font,
            Boolean fItalic,
            Boolean fUnderline,
            Boolean fWeight,
            float angle,
            float opacity,
            Int32 r,
            Int32 g,
            Int32 b,
            Boolean isAvailabel);

        /// <summary>
        /// The captureHandle delegate is called from native code. Keep it referenced for as long as
        /// the native side may invoke it, or the garbage collector may free it.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camStartAutoCapture", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartAutoCapture(int index, int type, int param, AutoCaptureHandler captureHandle, Boolean detection);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camStopAutoCapture", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopAutoCapture(int index);

        /// <summary>
        /// Takes three file paths as ANSI strings. The optional width and height are 0 when
        /// omitted.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camCombineImage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CombineImage(string image1, string image2, string output, int type, int offsetX, int offsetY, int width = 0, int height = 0);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camPauseAutoCapture", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camPauseAutoCapture(int devIndex, int lstyle);

        /// <summary>
        /// Rotates by file path, unlike RotateCapture, which takes a device index.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camRotateImage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RotateImage(string path, int rotateMode);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camCaptureMJPGFile", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureMJPGFile(int devIndex, string filePathPtr);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camShowImageSettingWindow", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camShowImageSettingWindow(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetAudioDevCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetAudioDevCount(ref int count);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetAudioDevName", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetAudioDevName(int index);

        /// <summary>
        /// Returns void, so there is no status code. The result arrives only through count, which
        /// keeps its passed-in value if not written.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetVideoEncodeCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetVideoFormatCount(ref int count);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetVideoEncodeName", CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetVideoEncodeName(int index, StringBuilder name);

        /// <summary>
        /// Defaults are microphone 0 and quanlity 1 when omitted. The path is ANSI-marshaled, so
        /// characters outside the system code page may be replaced during conversion.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camStartRecord", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartRecord(int index, string path, int microphone = 0, int quanlity = 1);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetRecordRate", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetRecordRate(int lFPS, int lVideoBitrate, int lAudioBitrate);

        /// <summary>
        /// Each of the four int arrays is declared as a native array of 32-bit ints with a
        /// SizeConst of 11.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetMultiRecordParam", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetMultiRecordParam(int lLayoutMode, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I4, SizeConst = 11)]int[] offsetX, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I4, SizeConst = 11)]int[] offsetY, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I4, SizeConst = 11)]int[] ImageWidth, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I4, SizeConst = 11)]int[] ImageHeight);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camStopRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopRecord(int index);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetMicrophoneVolumeLevel", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetMicrophoneVolume(int microphoneIndex);

        /// <summary>
        /// The native side cannot know a managed array's length, so the number of entries is passed
        /// separately in CamIDCount. With no CharSet given, filePath is marshaled as ANSI by
        /// default. CompressionRadio defaults to 25.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camStartMultiRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartMultiRecord(int[] array, int CamIDCount, string filePath, int micphone, int videoFormat, int CompressionRadio = 25);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camStopMultiRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopMultiRecord();

        /// <summary>
        /// Each call passes one path and gets no handle back, so any accumulated list must live in
        /// the native library; nothing is collected on the managed side. camCombinePDF then takes
        /// only the output path and a quality value.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camAddFileToPDFList", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camAddFileToPDFList(string inputPath);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camCombinePDF", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCombinePDF(string outputPath, int quality);

        /// <summary>
        /// Same pattern as the PDF pair: add inputs one path at a time, then combine with
        /// camCombineTIF, which takes only the output path.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camAddFileToTIFList", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camAddFileToTIFList(string inputPath);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camCombineTIF", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCombineTIF(string outputPath);

        /// <summary>
        /// The barcode, ID card, OCR, key and otr imports all come from the same DLL as the camera
        /// calls, using their own export prefixes.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "coderInitBarcoder", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int InitBarcoder();

        [DllImport(SDK_DLL_PATH, EntryPoint = "coderUnInitBarcoder", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int UnInitBarcoder();

        /// <summary>
        /// Returns a pointer to be read with Marshal.PtrToStringAnsi. The four ints give a region,
        /// and the Boolean goes as a 4-byte BOOL.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "coderNameByBarcode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NameByBarcode(int devIndex, Boolean bIsAvailabel, int left, int top, int right, int bottom);

        [DllImport(SDK_DLL_PATH, EntryPoint = "coderRecognizeBarcode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr RecognizeBarcode(string imagePath, int left, int top, int right, int bottom);

        /// <summary>
        /// Takes a raw image buffer plus its width, height and byte size instead of a file path.
        /// The caller must keep src valid for the duration of the call.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "coderRecognizeBarcodeByBuffer", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr RecognizeBarcodeByBuffer(IntPtr src, int width, int height, int size, int left, int top, int right, int bottom);

        [DllImport(SDK_DLL_PATH, EntryPoint = "cardOCRInitIDCardOCR", CallingConvention = CallingConvention.Cdecl)]
        public static extern int InitIDCardOCR();

        [DllImport(SDK_DLL_PATH, EntryPoint = "cardOCRUnInitIDCardOCR", CallingConvention = CallingConvention.Cdecl)]
        public static extern int UnInitIDCardOCR();

        [DllImport(SDK_DLL_PATH, EntryPoint = "cardOCRRecognizeIDCard_OCR", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr RecognizeIDCard_OCR(string imagePath, string headerFilePath);

        [DllImport(SDK_DLL_PATH, EntryPoint = "cardOCRNameByIDCard", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NameByIDCard(int devIndex, int n_NameType);

        /// <summary>
        /// Same count-then-name pattern as the camera enumeration: the count comes through ref, and
        /// GetLanguageName fills a caller-sized StringBuilder.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "ocrGetLanguageCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetLanguageCount(ref int count);

        [DllImport(SDK_DLL_PATH, EntryPoint = "ocrGetLanguageName", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetLanguageName(int index, StringBuilder name);

        /// <summary>
        /// No CharSet is given, so fileName is still marshaled as ANSI, the default for DllImport
        /// in C#.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "ocrAddImageFileToOCRList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int InsertImageFileToOCR(string fileName);

        [DllImport(SDK_DLL_PATH, EntryPoint = "ocrCombineToFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CombineOCR(string output, int type);

        /// <summary>
        /// The Key imports take no device index, so the managed side addresses a single key device.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "KeyOpenDevice", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KeyOpenDevice();

        [DllImport(SDK_DLL_PATH, EntryPoint = "KeyCloseDevice", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KeyCloseDevice();

        /// <summary>
        /// The explicit UnmanagedType.Bool gives the same 4-byte BOOL marshaling that a Boolean
        /// gets by default.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "KeySetAutoLights", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KeySetAutoLights([MarshalAs(UnmanagedType.Bool)]Boolean enabled);

        [DllImport(SDK_DLL_PATH, EntryPoint = "KeySetLedState", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KeySetLedState(int state);

        /// <summary>
        /// Returns void, so registration reports no status. The handler is invoked from native code
        /// and must stay referenced for as long as it is registered.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "KeyRegCallBackKeyRecept", CallingConvention = CallingConvention.Cdecl)]
        public static extern void KeyRegCallBackKeyRecept(KeyReceptHandler handler);

        /// <summary>
        /// The C# names Init and UnInit are generic, but they bind to the otr-prefixed exports, not
        /// the camera library init.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "otrInit", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Init();

        [DllImport(SDK_DLL_PATH, EntryPoint = "otrUnInit", CallingConvention = CallingConvention.Cdecl)]
        public static extern int UnInit();

        [DllImport(SDK_DLL_PATH, EntryPoint = "otrGetTemplateCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetTemplateCount(ref int nTCount);

        /// <summary>
        /// The buffer and its size travel together: nMsgSize is passed by reference alongside
        /// chMsg. The StringBuilder still needs enough capacity before the call.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "otrGetTemplateInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetTemplateInfo(int count, StringBuilder chMsg, ref int nMsgSize);

        [DllImport(SDK_DLL_PATH, EntryPoint = "otrRecog", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Recog(int nIndex, string chPath);

        [DllImport(SDK_DLL_PATH, EntryPoint = "otrGetResultCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetResultCount(ref int nCount);

        /// <summary>
        /// Both StringBuilders are written by native code, so each needs enough capacity set before
        /// the call.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "otrGetResultInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetResultInfo(int nIndex, StringBuilder chName, StringBuilder chResult);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camLightSupport", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camLightSupport(int devIndex);

        /// <summary>
        /// The light and laser switches are passed as plain ints, not Booleans.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetLightCtrl", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetLightCtrl(int devIndex, int bIsLight, int bIsLaser);

        /// <summary>
        /// The result comes through the ref int, separately from the returned status code.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camIsSupport162", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsSupport162(int devIndex, ref int isSupport162);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camCaptureIsBook", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureIsBook(int devIndex, ref int IsBook);

        /// <summary>
        /// Sets the callback image size directly in pixels. SetCallBackImageSize below computes
        /// those pixels from a scale factor.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetCallBackImageSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetCallBackImageSize(int devIndex, int width, int height);

        /// <summary>
        /// This scales the device's current resolution by fscale and passes the resulting width and
        /// height to camSetCallBackImageSize above.
        /// </summary>
        public static int SetCallBackImageSize(int devIndex, float fscale)
        {
            // Zero-initialised so that if the native call writes nothing, the values used below
            // are 0 rather than undefined.
            int subtype = 0, width = 0, height = 0;
            // The status returned by camGetCurResolution is ignored. On failure the width and
            // height may stay 0, and the size sent becomes 0 by 0.
            camGetCurResolution(devIndex, ref subtype, ref width, ref height);
            // The float products are truncated toward zero by the int cast. For example, 1920×1080
            // with fscale 0.5 gives 960×540, while a width of 1281 gives 640.5, which becomes 640.
            // A negative fscale produces negative sizes, which are passed on unchanged.
            return camSetCallBackImageSize(devIndex, (int)(width * fscale), (int)(height * fscale));
        }

        /// <summary>
        /// Support is reported through the ref int, and the return value is a separate status.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camIsSupportPZT", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsSupportPZT(int devIndex, ref int bIsPZT);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camDevGetDevLicense", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camDevGetDevLicense(int devIndex, StringBuilder license);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camIsAutoAiCaptrue", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsAutoAiCaptrue(int devIndex);

        /// <summary>
        /// The callback delegate must stay referenced until translation is stopped with
        /// camStopFingleTranslate, or at least for as long as native code may call it.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camStartFingleTranslate", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartFingleTranslate(int devIndex, callbackFingleTranslate fun);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camStopFingleTranslate", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopFingleTranslate(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camIsFingleTrans", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsCanFingleTrans(int devIndex);

        /// <summary>
        /// Returns a 4-byte BOOL and also reports status through the ref int, so there are two
        /// separate results to check.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camIsExposureStable", CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean camIsExposureStable(int devIndex, ref int status);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetDiscoverType", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetDiscoverType(int type);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetLamp", CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean camSetLamp(int devIndex, int level);

        /// <summary>
        /// Like the other IntPtr-returning getters, read the result with Marshal.PtrToStringAnsi,
        /// which gives null when the pointer is zero.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevPassword", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevPassword(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevUserName", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevUserName(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevMacAddress", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevMacAddress(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevIpAddress", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevIpAddress(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevYuvFormat", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevYuvFormat(int devIndex, ref int yuvFormat);

        /// <summary>
        /// Two selector ints pick the parameter, and min, max, current value, default and flag all
        /// come back through refs.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetVideoParameter", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetVideoParameter(int devIndex, int para1, int para2, ref int min, ref int max, ref int lvalue, ref int ldefault, ref int flag);

        /// <summary>
        /// Takes the same two selector ints as camGetVideoParameter, plus the value and flag to
        /// write.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetVideoParameter", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetVideoParameter(int devIndex, int para1, int para2, int lvalue, int flag);

        /// <summary>
        /// Returns a 4-byte BOOL rather than an int status code, unlike most imports here.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "InitializeRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean InitializeRecord();

        [DllImport(SDK_DLL_PATH, EntryPoint = "camIsSetLamp", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsSetLamp(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "UnInitializeRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean UnInitializeRecord();

        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetRotate", CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean camSetRotate(int devIndex, int operationType);

        /// <summary>
        /// The window handle is passed as a raw IntPtr. camRemovePreviewWindow takes the same
        /// device index and handle.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetPreviewWindow", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetPreviewWindow(int devIndex, IntPtr wndHandle);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camRemovePreviewWindow", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camRemovePreviewWindow(int devIndex, IntPtr hPreviewWindow);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camOptimalPreview", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camOptimalPreview(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camOriginalPreview", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camOriginalPreview(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetLamp", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetLamp(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camIsDeviceRotate", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsDeviceRotate(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camIsDeviceScale", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsDeviceScale(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camIsDeviceBrightness", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsDeviceBrightness(int devIndex);

        [DllImport(SDK_DLL_PATH, EntryPoint = "camIsDeviceBacklightcomp", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsDeviceBacklightcomp(int devIndex);

        /// <summary>
        /// Binds the same native export as RotateCapture above.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageRotateMode", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetImageRotateMode(int devIndex, int rotateMode);

        //YUV显示
        [DllImport(SDK_DLL_PATH, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int camYUV420ToRGB(int devIndex, //设备索引
                                                        IntPtr pYUV, //YUV缓冲区
                                                        IntPtr pBGR24, //bitmap相关联的RGB缓冲区
                                                        int width, //图像宽度
                                                        int height, //图像高度
                                                        int isRotate); ///dmcamlib_rotateflags 图像旋转

        //镜面反转
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void FilpImage(IntPtr rgb, IntPtr filpRgb, int width, int height);

        /// <summary>
        /// Without an EntryPoint, the C# method name itself is the export looked up in the DLL.
        /// Renaming this method, or any of the following imports, changes which native symbol is
        /// sought, and a missing one throws EntryPointNotFoundException on first call.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camZooIn(int devIndex);

        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camZoomOut(int devIndex);

        /// <summary>
        /// Returns the rotation as a plain Int32.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 camGetRotate(int devIndex);

        /// <summary>
        /// Returns a 4-byte BOOL and takes a window handle as the last argument.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern Boolean camSetImageSize(int devIndex, int width, int height, IntPtr currentHwnd);

        /// <summary>
        /// Takes no device index. The url and output path are both marshaled as ANSI.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Int32 camStartRTSPRecord(string url, string outPath);

        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 camStopRTSPRecord();

        /// <summary>
        /// The flags and quality value are all passed as Int32. camStopUVCRecord takes the same
        /// device index.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Int32 camStartUVCRecord(Int32 devIndex, Int32 audioIndex, Int32 isRecordSubDev, string path, Int32 crf);


        /// <summary>
        /// The caller supplies the frame as a raw pointer with its dimensions, byte size and type.
        /// The memory must stay valid for the duration of the call.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Int32 camPushRecordFrame(Int32 devIndex, IntPtr data, Int32 width, Int32 height, Int32 size, Int32 dataType);

        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 camStopUVCRecord(Int32 devIndex);

        /// <summary>
        /// Here the region is given as left, top, width and height, unlike StartRecordScreen, which
        /// takes right and bottom.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Int32 camStartDesktopRecord(Int32 audioIndex, Int32 left, Int32 top, Int32 width, Int32 height, string path);

        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 camStopDesktopRecord();

        /// <summary>
        /// Returns the count directly, unlike camGetAudioDevCount, which reports it through a ref
        /// parameter.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 camGetAudioDevsCount();

        /// <summary>
        /// audioName must have enough capacity before the call, because native code writes into its
        /// buffer.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Int32 camGetAudioName(Int32 index, StringBuilder audioName);

        /// <summary>
        /// Returns void, so the caller gets no confirmation that the setting took effect.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void camSetDecodeByFFMPEG(Int32 devIndex, Int32 isDffmpeg);
        /// <summary>
        /// A static auto-property, so one value is shared by the whole process. It defaults to
        /// false until some caller sets it.
        /// </summary>
        public static bool IsUnit { get; set; }
    }
}
